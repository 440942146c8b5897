/*
 * Evaluates the gates of the workspace's fault-tree graph for simulation and gathers which spare
 * parts serve which main parts. PassthrouthNodes scans the nodes for inputs under priority-AND,
 * cold spare and warm spare gates and returns a table keyed by spare name.
 * GetCspAndWspInfoForActiveTree runs that scan; when transit-alike gates exist, it draws the aux
 * flow first and clears it afterwards. GetSpeGateNodeStateInStaTree gives the state of the event
 * above a gate, and GetSpeGateNodeStateInDynTree also gives that event's happen time, using the
 * spare table for the spare gates and GetSpecSeqTimeInHappenList for the DecConst gate. Both
 * evaluators read input states from the shared m_htEventStateList first, then from the caller's
 * htEventState, and store each result there under the output event's name, with its time in
 * m_htEventHappenTimeList when m_bDynTree is set. So lower gates must be evaluated before the
 * gates above them for those results to be cached.
 */
using System;
using System.Collections;
using WeifenLuo.WinFormsUI.Docking;
using System.Collections.Generic;

using Alrerel.Graph;

using pledit.Flow;

namespace pledit.CaseForm
{
    partial class WorkspaceForm : DockContent
    {
        /// <summary>
        /// Builds a table keyed by spare part name (node text). Each value holds the part's sleep
        /// factor and htMainPartList, which maps each main part name to the gate type that pairs
        /// them. Only NodeType 0 bottom, unknown or sub-tree events under a
        /// priority-AND, cold spare or warm spare gate are considered.
        /// </summary>
        private Hashtable PassthrouthNodes()
        {
            // Working variables for the scan. TarPartData is filled field by field for the current
            // node, and is then either added as a new entry or replaced by the entry already
            // stored for the same spare name.
            int nNodeType = -1;
            int nGateType = -1;
            int nOrgEventType = -1;
            Alrerel.Graph.Node OrgNode;
            Alrerel.Graph.Link InLink;
            Alrerel.Graph.Link TarLink;
            int nOrgNodeType = -1;
            string sLinkName;
            Alrerel.Graph.Node.LinksCollection OutLinks;
            SparePartData TarPartData;

            // The result table maps spare name (node text) to its part data. Entries are only
            // added or extended and never removed, so a spare that sits under several qualifying
            // gates collects main parts from each of them.
            Hashtable htPassthrouthNodes = new Hashtable();
            // htSmall always points at the main-part table of the entry being built or extended;
            // it maps main part name to the gate type that links the two.
            Hashtable htSmall = new Hashtable();
            Alrerel.Graph.Node DstNode;
            string sTempLinkName;
            Alrerel.Graph.Link OutLink1;
            Alrerel.Graph.Link OutLink2;
            int nLinkNum;
            int nIndex;
            Alrerel.Graph.Node SrcNode;
            Alrerel.Graph.Node AnoSrcNode;
            string sSrcNodeName;
            double dNominalStateProb=0;
            double dAlterStateProb=0;

            // Each node is judged on its own by where it hangs under its parent gate. The visiting
            // order only decides which gate a spare's sleep factor comes from: the first one that
            // records the spare.
            foreach (Alrerel.Graph.Node node1 in WorkspaceCaseFlow.Nodes)
            {
                // Nodes whose NodeType property has no value are passed over before any conversion
                // is tried.
                if (node1.Properties["NodeType"].Value == null)
                {
                    continue;
                }
                else
                {

                    nNodeType = Convert.ToInt32(node1.Properties["NodeType"].Value);

                    //Index node form == 0
                    if ( nNodeType == 0 )
                    {
                        //get OrgEventType for Main Tree
                        nOrgEventType = Convert.ToInt32(node1.Properties["EventType"].Value);
                        if ( nOrgEventType == (int)Constants.YtEventType.BOTTOMEVENT
                        || nOrgEventType == (int)Constants.YtEventType.UNKNOWNEVENT
                        || nOrgEventType == (int)Constants.YtEventType.SONTREEEVENT 
                        )
                        {
                            //Get the InLink of the node
                            InLink = node1.InLinks[0];
                            //Get the node of the InLink
                            OrgNode = InLink.Org;

                            //Get the NodeType of the org node
                            nOrgNodeType = Convert.ToInt32(OrgNode.Properties["NodeType"].Value);
                            //The org node must be gate form for main tree
                            if ( nOrgNodeType == (int)Constants.YtNodeType.GATENODE )   
                            {
                                //get GateType for main tree
                                nGateType = Convert.ToInt32(OrgNode.Properties["GateType"].Value);
                                // Priority-AND gate: a spare is any input after the first one, and
                                // its main part is the input directly before it. That main part is
                                // found by matching names across adjacent pairs of out links.
                                if (nGateType == (int)Constants.YtLogicGateType.YTDYNPRIANDGATE )
                                {
                                    //Get the outlinks of org node
                                    OutLinks = OrgNode.OutLinks;
                                    // The gate's first out link leads to its first input. When
                                    // node1 hangs on that same link, it is the leading input and
                                    // is not recorded as a spare.
                                    TarLink = OutLinks[0];
                                    if( TarLink != InLink )
                                    {

                                        //Get the name of node
                                        sLinkName = node1.Text;
                                        TarPartData.sPartName = sLinkName;
                                        // Inputs of a priority-AND gate always get a sleep factor
                                        // of 0.
                                        TarPartData.dSleepFactor = 0;
                                        //Get the destination node of the link
                                        DstNode = TarLink.Dst;

                                        //Get the text of the destination node
                                        sTempLinkName = DstNode.Text;
                                        
                                        // Walk the adjacent out-link pairs (nIndex - 1, nIndex).
                                        // Example: with inputs A, B, C and node1 = C, the pair (B,
                                        // C) matches and B is recorded as C's main part; with
                                        // node1 = B, A is recorded instead.
                                        nLinkNum = OutLinks.Count;
                                        for (nIndex = 1; nIndex < nLinkNum; nIndex++)
                                        {
                                            OutLink1 = OutLinks[nIndex - 1];
                                            SrcNode = OutLink1.Dst;
                                            OutLink2 = OutLinks[nIndex];
                                            AnoSrcNode = OutLink2.Dst;

                                            //Get the node name of the same link
                                            sSrcNodeName = AnoSrcNode.Text;

                                            // Names are compared rather than links, so every later
                                            // input whose text equals node1's text counts as a
                                            // match, and the input before each match is recorded.
                                            if ( sSrcNodeName == sLinkName )
                                            {
                                                // This overwrites the first-input name taken above;
                                                // only the predecessor of the matching input is ever
                                                // stored for this gate type.
                                                sTempLinkName = SrcNode.Text;
                                                // Hashtable.Add throws on a duplicate key, so a
                                                // spare that is already present is extended rather
                                                // than added again. A main part already listed for
                                                // it is skipped, and the gate type recorded first
                                                // for that pair is kept.
                                                if (htPassthrouthNodes.ContainsKey(sLinkName))
                                                {
                                                    TarPartData = (SparePartData)htPassthrouthNodes[sLinkName];
                                                    htSmall = TarPartData.htMainPartList;
                                                    if(!htSmall.ContainsKey(sTempLinkName))
                                                    {
                                                        htSmall.Add(sTempLinkName, nGateType);
                                                        TarPartData.htMainPartList = htSmall;
                                                        // Write the entry back under the same spare name so
                                                        // the table holds the part data just updated.
                                                        htPassthrouthNodes[sLinkName] = TarPartData;
                                                    }
                                                }
                                                else
                                                {
                                                    // First time this spare is seen: start its main-part
                                                    // table with one entry and store it together with
                                                    // the name and sleep factor set above.
                                                    htSmall = new Hashtable();
                                                    htSmall.Add(sTempLinkName, nGateType);
                                                    TarPartData.htMainPartList = htSmall;
                                                    htPassthrouthNodes.Add(sLinkName, TarPartData);
                                                }
                                            }
                                        }
                                    }

                                }
                                else if( nGateType == (int)Constants.YtLogicGateType.YTDYNCOLDREPOGATE || nGateType == (int)Constants.YtLogicGateType.YTDYNWARMREPOGATE )
                                {
                                    // Cold and warm spare gates: the first out link leads to the
                                    // main part, and every other input of the gate is a spare of
                                    // that main part.
                                    OutLinks = OrgNode.OutLinks;
                                    TarLink = OutLinks[0];

                                    // Skips the main part itself, which hangs on the gate's first
                                    // out link.
                                    if( TarLink != InLink )
                                    {

                                        //Get the name of node
                                        sLinkName = node1.Text;
                                        TarPartData.sPartName = sLinkName;
                                        // Cold spare gates give the spare a sleep factor of 0.
                                        if (nGateType == (int)Constants.YtLogicGateType.YTDYNCOLDREPOGATE)
                                        {
                                            TarPartData.dSleepFactor = 0;
                                        }
                                        else
                                        {
                                            //Get the dNominalStateProb and dAlterStateProb of node
                                            dNominalStateProb = Convert.ToDouble(node1.Properties["Prob"].Value);
                                            // Warm spare gates use DormProb divided by Prob of the
                                            // spare node. Example: Prob 0.02 and DormProb 0.005
                                            // give 0.25. The division is done in double, so a Prob
                                            // of 0 yields infinity or NaN rather than an
                                            // exception.
                                            dAlterStateProb = Convert.ToDouble(node1.Properties["DormProb"].Value);
                                            TarPartData.dSleepFactor = dAlterStateProb / dNominalStateProb;
                                        }
                                        //Get the destination node of the link
                                        DstNode = TarLink.Dst;

                                        //Get the text of the destination node
                                        sTempLinkName = DstNode.Text;

                                        // When the spare was already recorded from another gate,
                                        // only the new main part is added. The stored sleep
                                        // factor, taken from the first gate that recorded the
                                        // spare, is not changed.
                                        if (htPassthrouthNodes.ContainsKey(sLinkName))
                                        {
                                            TarPartData = (SparePartData)htPassthrouthNodes[sLinkName];
                                            htSmall = TarPartData.htMainPartList;
                                            if (!htSmall.ContainsKey(sTempLinkName))
                                            {
                                                htSmall.Add(sTempLinkName, nGateType);
                                                TarPartData.htMainPartList = htSmall;
                                                htPassthrouthNodes[sLinkName] = TarPartData;
                                            }
                                        }
                                        else
                                        {
                                            htSmall = new Hashtable();
                                            htSmall.Add(sTempLinkName, nGateType);
                                            TarPartData.htMainPartList = htSmall;
                                            htPassthrouthNodes.Add(sLinkName, TarPartData);
                                        }
                                    }
                                }
                            }
                        } 
                    }
                }

            }

            // A graph with no qualifying gates gives an empty table, not null. Spares under any
            // other gate type never appear in it.
            return htPassthrouthNodes;

        }

        //For Standard Fault Tree and Markov Tree
		public Hashtable GetCspAndWspInfoForActiveTree( )
        {
            // Stays null when the flow has no nodes, so in that case callers get null rather than
            // an empty table.
            Hashtable htPassthrouthNodes = null;
            int nNodeCount = workspaceCaseFlow.Nodes.Count;

            if (nNodeCount > 0)
            {
                // With transit-alike gates, the aux flow is drawn before the scan and cleared
                // after it, so PassthrouthNodes sees the graph while the aux flow is in place.
                // m_bAutoSelfLayout is held false during drawing and is then set to true, not back
                // to its earlier value.
                if( m_bHaveLogicAlikeTransitGate )
                {
                    m_bAutoSelfLayout = false;
                    DrawAllTheAuxFlow();
                    m_bAutoSelfLayout = true;
                }
                htPassthrouthNodes = PassthrouthNodes();

                if( m_bHaveLogicAlikeTransitGate )
                {
                    // Clearing is guarded by the same flag that caused the drawing, so each
                    // drawing is paired with exactly one clear.
                    ClearAllTheAuxFlow();
                }

            } //end of if(nNodeCount>0)

            return htPassthrouthNodes;

        }

        //Get the time set in the specific sequence
        private double GetSpecSeqTimeInHappenList(List<double> ltHappenTimeList, int nSeq)
        {
            // dSpecSeqTime acts as the "nothing placed yet" marker while it is 0, and is
            // overwritten by the result at the end.
            double dSpecSeqTime = 0;
            double dTime;
            List<double> ltTempHappenTimeList = new List<double>();
            int nCount;
            int I;
            double dExistTime;
            int nInsertPos = 0;
            double dPreTime;

            // Builds an ascending copy of the times by insertion; the list passed in is not
            // changed. Example: the input {7, 2, 9, 4} grows as [7], then [2, 7], then [2, 7, 9],
            // then [2, 4, 7, 9].
            foreach ( double dTimeTemp in ltHappenTimeList )
            {
                dTime = dTimeTemp;
                // While the marker is still 0, the time is appended without ordering. After a
                // leading time of 0 the marker is still 0, so the next time is appended as well;
                // with non-negative times the list still comes out in order.
                if (dSpecSeqTime == 0)
                {
                    dSpecSeqTime = dTime;
                    ltTempHappenTimeList.Add(dSpecSeqTime);
                }
                else
                {
                    nCount = ltTempHappenTimeList.Count;
                    nInsertPos = nCount;
                    // Scan from the end for the slot where dTime is below the element there but
                    // not below the element before it. Equal times go after existing equal ones:
                    // inserting 2 into [2, 5] stops at I = 1 and gives [2, 2, 5].
                    for (I = nCount - 1; I >= 0; I--)
                    {
                        dExistTime = ltTempHappenTimeList[I];
                        if (dTime < dExistTime)
                        {
                            if (I == 0)
                            {
                                ltTempHappenTimeList.Insert(0, dTime);
                                nInsertPos = 0;
                                break;
                            }
                            dPreTime = ltTempHappenTimeList[I - 1];
                            if (dTime >= dPreTime)
                            {
                                ltTempHappenTimeList.Insert(I, dTime);
                                nInsertPos = I;
                                break;
                            }
                        }
                    }
                    // No insertion took place only when dTime is not below the last element, so it
                    // belongs at the end.
                    if (nInsertPos == nCount)
                    {
                        ltTempHappenTimeList.Add( dTime );
                    }
                }

            }
            // nSeq is zero-based: with the sorted list [2, 4, 7, 9], nSeq 1 returns 4. The list
            // must not be empty and nSeq must lie inside it, or the List indexer throws
            // ArgumentOutOfRangeException.
            dSpecSeqTime = ltTempHappenTimeList[nSeq];

            return dSpecSeqTime;
        }

        //For Standard Fault Tree and Markov Tree
        private int GenAuxEventStateForStaTree(double dProb)
        {
            // The state is 1 when the value from GetARandVal(0) is below dProb, else 0.
            int nState = 0;
            double dRand;
            dRand = GetARandVal(0);
            if (dRand < dProb)
            {
                nState = 1;
            }

            return nState;
        }
        
        
        /*Active Tree*/
        private int GetSpeGateNodeStateInStaTree(int nNodeIndex, Hashtable htEventState, Hashtable htOriEventHappenTime, Hashtable htSharedPartList, ref double dGateHappenTime)
        {
            // The state stays -1 for a null gate, an unmatched gate type, or a transit gate whose
            // TransitSign is not 1. That -1 is cached like any other state when all inputs were
            // found.
            int nGateState = -1;
            Alrerel.Graph.Node TargetNode = WorkspaceCaseFlow.Nodes[nNodeIndex];
            Alrerel.Graph.Link InLink;
            Alrerel.Graph.Node InNode;
            string sOutput;
            Hashtable htEventHappenTime = htOriEventHappenTime;

            // The gate's output event is the node above it, reached through the gate's first
            // in-link. Its text is the cache key, so nodes that share a text also share one cached
            // state.
            InLink = TargetNode.InLinks[0];
            InNode = InLink.Org;
            sOutput = InNode.Text;


            // A state cached earlier is returned as it is, without reading the inputs again.
            if (m_htEventStateList.ContainsKey(sOutput))
            {
                nGateState = Convert.ToInt16(m_htEventStateList[sOutput]);
            }
            else
            {
                Alrerel.Graph.Node.LinksCollection OutLinks;
                int nOutLinkNum = 0;
                Alrerel.Graph.Node SrcNode;
                List<int> ltOutLinkState = new List<int>();
                string sInput;
                int nState;
                int nGateType = Convert.ToInt32(TargetNode.Properties["GateType"].Value);

                int nTotalOutLinkNum = -1;
                int nDifOutLinkNum = -2;

                int I = 0;
                List<string> ltOrgInLinkNameList = new List<string>();
                bool bAllInputIsEvent = true;
                List<string> ltDepandPartList = new List<string>();
                double dProb;
                int nTransitSign;
                Alrerel.Graph.Node SrcTranstiveNode = null;
                string sSigSrcTranstiveNode;
                string sCurEventName;
                string sDecConst;
                int nHappenNum;
                int nDecConst;
                bool bSetMainItemState = true;

                OutLinks = TargetNode.OutLinks;
                nTotalOutLinkNum = OutLinks.Count;
                // The gate's out links lead to its inputs, which are read in link order. Position
                // 0 is the one that gets special handling for the FDEP, PAND and inhibit gates
                // below.
                foreach (Alrerel.Graph.Link OutLink in OutLinks)
                {
                    // For gate type 3, the first out link is passed over and not counted.
                    // bSetMainItemState is true only on that first pass of the loop.
                    if (bSetMainItemState && nGateType == 3)
                    {

                    }
                    else
                    {
                        SrcNode = OutLink.Dst;
                        sInput = SrcNode.Text;
                        ltOrgInLinkNameList.Add(sInput);

                        // Inputs are looked up first among evaluated outputs, then in
                        // htEventState. The first input of an FDEP, PAND or inhibit gate is
                        // drawn from its Prob when neither table holds it, and that draw is not
                        // stored in any table.
                        if (m_htEventStateList.ContainsKey(sInput))
                        {
                            nState = (int)m_htEventStateList[sInput];
                            ltOutLinkState.Add(nState);
                        }
                        else if (htEventState.ContainsKey(sInput))
                        {
                            nState = Convert.ToInt16(htEventState[sInput]);
                            ltOutLinkState.Add(nState);

                        }
                        else if (nOutLinkNum == 0 && nGateType == (int)Constants.YtLogicGateType.YTDYNFUNCRELGATE)
                        {
                            dProb = Convert.ToDouble(SrcNode.Properties["Prob"].Value);
                            nState = GenAuxEventStateForStaTree(dProb);
                            ltOutLinkState.Add(nState);
                        }
                        else if (nOutLinkNum == 0 && (nGateType == (int)Constants.YtLogicGateType.YTSEQANDGATE || nGateType == (int)Constants.YtLogicGateType.YTFORBIDGATE))
                        {
                            dProb = Convert.ToDouble(SrcNode.Properties["Prob"].Value);
                            nState = GenAuxEventStateForStaTree(dProb);
                            ltOutLinkState.Add(nState);
                        }
                        else
                        {
                            // An input with no state yet stops the scan. The switch below still
                            // runs on the inputs read so far, but the result is returned without
                            // being cached.
                            bAllInputIsEvent = false;
                            break;
                        }
                        ltDepandPartList.Add(sInput);
                        nOutLinkNum++;
                    }
                    bSetMainItemState = false;
                }

                nDifOutLinkNum = ltOutLinkState.Count;
                // The state list and nOutLinkNum grow together for each input read. From here on,
                // nTotalOutLinkNum counts only the inputs read, which may be fewer than the gate's
                // out links.
                if (nDifOutLinkNum == nOutLinkNum)
                {
                    nTotalOutLinkNum = nOutLinkNum;

                    switch (nGateType)
                    {
                        // Null gate: no rule applies, so the state stays -1.
                        case (int)Constants.YtLogicGateType.YTNULLGATE:   //null gate
                            #region
                            break;
                            #endregion
                        case (int)Constants.YtLogicGateType.YTANDGATE: //and gate
                            #region

                            // AND: starts at 1, and only an input in state evNGT clears it. The
                            // loop does not stop early, which gives the same result as stopping at
                            // the first evNGT.
                            nGateState = 1;
                            for (I = 0; I < nTotalOutLinkNum; I++)
                            {
                                nState = ltOutLinkState[I];
                                if (nState == (int)EventStateTypeCode.evNGT)
                                {
                                    nGateState = 0;
                                }
                            }
                            break;
                            #endregion
                        case (int)Constants.YtLogicGateType.YTORGATE://or gate
                            #region
                            // OR: starts at 0, and any input in state evHT sets it to 1; inputs in
                            // other states leave it unchanged.
                            nGateState = 0;
                            for (I = 0; I < nTotalOutLinkNum; I++)
                            {
                                nState = ltOutLinkState[I];
                                if (nState == (int)EventStateTypeCode.evHT)
                                {
                                    nGateState = 1;
                                }
                            }
                            break;
                            #endregion
                        case (int)Constants.YtLogicGateType.YTNOTGATE://not gate
                            #region
                            // NOT: only the first input read counts; evHT gives 0 and any other
                            // state gives 1.
                            nState = ltOutLinkState[0];
                            if (nState == (int)EventStateTypeCode.evHT)
                            {
                                nGateState = 0;
                            }
                            else
                            {
                                nGateState = 1;
                            }
                            break;
                            #endregion
                        case (int)Constants.YtLogicGateType.YTXORGATE://xor gate
                            #region
                            // XOR: compares the first two inputs read, so at least two must be
                            // present or the List indexer throws. Equal states give 0, different
                            // states give 1.
                            int nXorInState1 = ltOutLinkState[0];
                            int nXorInState2 = ltOutLinkState[1];
                            if (nXorInState1 == nXorInState2)
                            {
                                nGateState = 0;
                            }
                            else
                            {
                                nGateState = 1;
                            }

                            break;
                            #endregion
                            case (int)Constants.YtLogicGateType.YTDYNFUNCRELGATE://fdep gate
                            #region
                            // FDEP in the static form: the same rule as AND, but it stops at the
                            // first evNGT input. No trigger timing is checked here.
                            nGateState = 1;
                            for (I = 0; I < nTotalOutLinkNum; I++)
                            {
                                nState = ltOutLinkState[I];
                                if (nState == (int)EventStateTypeCode.evNGT)
                                {
                                    nGateState = 0;
                                    break;
                                }
                            }
                            break;
                            #endregion
                        case (int)Constants.YtLogicGateType.YTFORBIDGATE://inhibit gate
                        case (int)Constants.YtLogicGateType.YTSEQANDGATE://pans/pand gate
                            #region

                            // Inhibit and PAND in the static form: input order is not checked; the
                            // gate is 1 exactly when no input read is evNGT.
                            nGateState = 1;
                            for (I = 0; I < nTotalOutLinkNum; I++)
                            {
                                nState = ltOutLinkState[I];
                                if (nState == (int)EventStateTypeCode.evNGT)
                                {
                                    nGateState = 0;
                                    break;
                                }
                            }
                            break;
                            #endregion
                        case (int)Constants.YtLogicGateType.YTDECGATE:
                            #region
                            // DecConst is read from the gate's properties as text and converted to
                            // an int. The gate is 1 when at least that many inputs are evHT.
                            // Example: DecConst 2 with inputs evHT, evNGT, evHT counts 2 and gives
                            // 1; with only one evHT it gives 0.
                            sDecConst = Convert.ToString(TargetNode.Properties["DecConst"].Value);
                            nHappenNum = 0;
                            nDecConst = Convert.ToInt32(sDecConst);
                            nGateState = 1;
                            for (I = 0; I < nTotalOutLinkNum; I++)
                            {
                                nState = ltOutLinkState[I];
                                if (nState == (int)EventStateTypeCode.evHT)
                                {
                                    nHappenNum++;
                                }
                            }
                            if (nHappenNum < nDecConst)
                            {
                                nGateState = 0;
                            }
                            break;
                            #endregion
                        case (int)Constants.YtLogicGateType.YTTRANSITGATE:
                            #region
                            // Only TransitSign 1 is followed. The state is then copied from the
                            // source node returned by GetTransitSrcNode for this gate's text: from
                            // the cache when present, otherwise by evaluating it through
                            // GetSpecEventState, after which m_ndTargetNode is reset to null.
                            nTransitSign = Convert.ToUInt16(TargetNode.Properties["TransitSign"].Value);
                            if (nTransitSign == 1)
                            {
                                sCurEventName = TargetNode.Text;
                                SrcTranstiveNode = GetTransitSrcNode(sCurEventName);
                                sSigSrcTranstiveNode = SrcTranstiveNode.Text;
                                if (m_htEventStateList.ContainsKey(sSigSrcTranstiveNode))
                                {
                                    nGateState = Convert.ToInt16(m_htEventStateList[sSigSrcTranstiveNode]);
                                }
                                else
                                {
                                    nGateState = GetSpecEventState(SrcTranstiveNode, htEventState, htEventHappenTime, htSharedPartList, ref dGateHappenTime);
                                    m_ndTargetNode = null;
                                }
                            }
                            break;
                            #endregion

                        default:
                            break;
                    }

                    if (bAllInputIsEvent)
                    {
                        // Cached under the output event's name. In this static form
                        // dGateHappenTime is set only by the transit branch, so the time stored
                        // otherwise is the value the caller passed in.
                        m_htEventStateList.Add(sOutput, nGateState);

                        if (m_bDynTree)
                        {
                            m_htEventHappenTimeList.Add(sOutput, dGateHappenTime);
                        }
                    }
                }
            }

            return nGateState;

        }



        /// <summary>
        /// Like the static evaluator, this returns and caches the state of the event above the
        /// gate, and it also sets dGateHappenTime from the input times. Times are looked up in
        /// htOriEventHappenTime first, then in m_htEventHappenTimeList. htSharedPartList is the
        /// spare table that the spare gates consult.
        /// </summary>
        private int GetSpeGateNodeStateInDynTree(int nNodeIndex, Hashtable htEventState, Hashtable htOriEventHappenTime, Hashtable htSharedPartList, ref double dGateHappenTime)
        {
            int nGateState = -1;
            Alrerel.Graph.Node TargetNode = WorkspaceCaseFlow.Nodes[nNodeIndex];
            Alrerel.Graph.Link InLink;
            Alrerel.Graph.Node InNode;
            string sOutput;
            // htEventHappenTime refers to the same Hashtable as htOriEventHappenTime, not a copy.
            // FDEP trigger times written through it below change the caller's table.
            Hashtable htEventHappenTime = htOriEventHappenTime;

            InLink = TargetNode.InLinks[0];
            InNode = InLink.Org;
            sOutput = InNode.Text;


            if (m_htEventStateList.ContainsKey(sOutput))
            {
                nGateState = Convert.ToInt16(m_htEventStateList[sOutput]);
                dGateHappenTime = Convert.ToDouble(m_htEventHappenTimeList[sOutput]);
            }
            else
            {
                Alrerel.Graph.Node.LinksCollection OutLinks;
                int nOutLinkNum = 0;
                Alrerel.Graph.Node SrcNode;
                List<int> ltOutLinkState = new List<int>();
                string sInput;
                int nState;
                int nGateType = Convert.ToInt32(TargetNode.Properties["GateType"].Value);

                int nTotalOutLinkNum = -1;
                int nDifOutLinkNum = -2;

                int I = 0;
                List<string> ltOrgInLinkNameList = new List<string>();
                double dEventHappenTime = 0;
                double dMaxEventHappenTime = 0;
                double dMinEventHappenTime = 0;
                bool bAllInputIsEvent = true;
                double dFirstTime = -1;
                double dSecondTime = -1;
                List<string> ltDepandPartList = new List<string>();
                string sTempPartName = "";
                SparePartData TempPartData;
                Hashtable htParentList = null;
                int nPartParentNum = 0;
                string sInputBak = "";
                double dParentPartHappenTime = 0;
                double dExistSTSpareTime = 0;
                bool bEffectiveParent = false;
                // Used by the cold spare gate: records each spare that another main part has
                // taken, keyed by spare name with that main part's name as the value.
                Hashtable htTempFDEPParentPartList = new Hashtable();
                int J = 0;
                int nMinTimeIndex = -1;
                int nTransitSign;
                Alrerel.Graph.Node SrcTranstiveNode = null;
                string sSigSrcTranstiveNode;
                string sCurEventName;
                double dProb;
                string sDecConst;
                int nHappenNum;
                int nDecConst;
                List<double> ltHappenTimeList;

                // Holds the last trigger time set while inputs are read; the FDEP and PAND cases
                // test it afterwards. It stays 0 if no branch set it.
                double dConTriggerEventHappenTime = 0;
                YtEventHappenTime FdepEventHappenTime;
                bool bSetMainItemState = true;

                OutLinks = TargetNode.OutLinks;
                nTotalOutLinkNum = OutLinks.Count;
                foreach (Alrerel.Graph.Link OutLink in OutLinks)
                {
                    // For an XOR gate the first out link is passed over, so the two inputs
                    // compared later are the gate's second and third out links.
                    if (bSetMainItemState && nGateType == (int)Constants.YtLogicGateType.YTXORGATE)
                    {

                    }
                    else
                    {
                        SrcNode = OutLink.Dst;
                        sInput = SrcNode.Text;
                        ltOrgInLinkNameList.Add(sInput);

                        if (m_htEventStateList.ContainsKey(sInput))
                        {
                            nState = (int)m_htEventStateList[sInput];
                            ltOutLinkState.Add(nState);
                        }
                        else if (htEventState.ContainsKey(sInput))
                        {
                            nState = (int)htEventState[sInput];
                            // An input listed in m_htFdepEventList is tied to a trigger event.
                            // When that trigger has happen data, an input still in state evNGT
                            // takes the trigger's nHappenState, and the input's time in the
                            // caller's table is lowered to the trigger time if it was later.
                            // Example: an input time of 120 with trigger time 80 becomes 80; with
                            // trigger time 150 it stays 120.
                            if (m_htFdepEventList.ContainsKey(sInput))
                            {
                                sCurEventName = Convert.ToString(m_htFdepEventList[sInput]);
                                if (m_htFdepTriggerEventHappenDataList.ContainsKey(sCurEventName))
                                {
                                    FdepEventHappenTime = (YtEventHappenTime)m_htFdepTriggerEventHappenDataList[sCurEventName];
                                    if (nState == (int)EventStateTypeCode.evNGT)
                                    {
                                        nState = FdepEventHappenTime.nHappenState;
                                    }

                                    dConTriggerEventHappenTime = FdepEventHappenTime.dHappenTime;
                                    if (htOriEventHappenTime.ContainsKey(sInput))
                                    {
                                        dEventHappenTime = (double)htOriEventHappenTime[sInput];
                                        if (dEventHappenTime > dConTriggerEventHappenTime)
                                        {
                                            htOriEventHappenTime[sInput] = dConTriggerEventHappenTime;
                                        }
                                    }

                                }
                            }
                            ltOutLinkState.Add(nState);
                        }
                        else if (nOutLinkNum == 0 && nGateType == (int)Constants.YtLogicGateType.YTDYNFUNCRELGATE)
                        {

                            // The first input of an FDEP gate, when it is in neither state table,
                            // is taken as its trigger. A stored trigger time is reused; otherwise
                            // GenConEventTriggerTimeList makes one from the node's Prob.
                            if (m_htConTriggerEventHappenTimeList.ContainsKey(sInput))
                            {
                                dConTriggerEventHappenTime = Convert.ToDouble(m_htConTriggerEventHappenTimeList[sInput]);
                            }
                            else
                            {
                                dProb = Convert.ToDouble(SrcNode.Properties["Prob"].Value);

                                dConTriggerEventHappenTime = GenConEventTriggerTimeList(sInput, dProb);
                            }

                            // Counts as happened only when the trigger time is strictly before
                            // m_dTimePoint: 40 against 100 gives 1, while 100 against 100 gives 0.
                            if (dConTriggerEventHappenTime < m_dTimePoint)
                            {
                                nState = 1;
                            }
                            else
                            {
                                nState = 0;
                            }

                            ltOutLinkState.Add(nState);
                        }
                        else if (nOutLinkNum == 0 && nGateType == (int)Constants.YtLogicGateType.YTSEQANDGATE)
                        {
                            if (m_htConTriggerEventHappenTimeList.ContainsKey(sInput))
                            {
                                dConTriggerEventHappenTime = Convert.ToDouble(m_htConTriggerEventHappenTimeList[sInput]);
                            }
                            else
                            {
                                dProb = Convert.ToDouble(SrcNode.Properties["Prob"].Value);
                                // With no stored trigger time, the first input gets time 0 when
                                // GetARandVal(dProb) is below dProb, otherwise m_dTimePoint + 1. The
                                // latter always fails the check below. Time 0 passes it only when
                                // m_dTimePoint is positive.
                                double dTempRand = GetARandVal(dProb);
                                if (dTempRand < dProb)
                                {
                                    dConTriggerEventHappenTime = 0;
                                }
                                else
                                {
                                    dConTriggerEventHappenTime = m_dTimePoint + 1;
                                }
                            }
                            if (dConTriggerEventHappenTime < m_dTimePoint)
                            {
                                nState = 1;
                            }
                            else
                            {
                                nState = 0;
                            }
                            ltOutLinkState.Add(nState);
                        }
                        else
                        {
                            // As in the static form, an input with no state stops the scan. The
                            // partial result is returned but not cached.
                            bAllInputIsEvent = false;
                            break;
                        }
                        ltDepandPartList.Add(sInput);
                        nOutLinkNum++;
                    }
                    bSetMainItemState = false;
                }

                nDifOutLinkNum = ltOutLinkState.Count;
                // From here on, nTotalOutLinkNum is the number of inputs actually read.
                if (nDifOutLinkNum == nOutLinkNum )
                {
                    nTotalOutLinkNum = nOutLinkNum;

                    switch (nGateType)
                    {
                        case (int)Constants.YtLogicGateType.YTNULLGATE:	    //null gate 
                            #region
                            break;
                            #endregion

                        case (int)Constants.YtLogicGateType.YTANDGATE:	    //and gate 
                            #region
                            // AND: the time is the latest time over all inputs read, happened or
                            // not, with 0 as the floor. An input found in neither time table
                            // reuses the time read for the input before it. Example: times 3, 8, 5
                            // give 8.
                            nGateState = 1;
                            for (I = 0; I < nTotalOutLinkNum; I++)
                            {
                                nState = ltOutLinkState[I];
                                if (nState == (int)EventStateTypeCode.evNGT)
                                {
                                    nGateState = 0;
                                }
                                sInput = ltOrgInLinkNameList[I];
                                if (htOriEventHappenTime.ContainsKey(sInput))
                                {
                                    dEventHappenTime = (double)htOriEventHappenTime[sInput];
                                }
                                else if (m_htEventHappenTimeList.ContainsKey(sInput))
                                {
                                    dEventHappenTime = (double)m_htEventHappenTimeList[sInput];
                                }
                                if (dEventHappenTime > dMaxEventHappenTime)
                                {
                                    dMaxEventHappenTime = dEventHappenTime;
                                }

                            }
                            dGateHappenTime = dMaxEventHappenTime;
                            break;
                            #endregion
                        case (int)Constants.YtLogicGateType.YTORGATE:	    //or gate 
                            #region
                            // OR: the time is the earliest time among the evHT inputs, and 0 marks
                            // the minimum as unset. Example: happened times 6, 2, 9 give 2. If no
                            // input happened, the state is 0 and the time is set to 0.
                            nGateState = 0;
                            for (I = 0; I < nTotalOutLinkNum; I++)
                            {
                                nState = ltOutLinkState[I];
                                if (nState == (int)EventStateTypeCode.evHT)
                                {
                                    nGateState = 1;
                                    sInput = ltOrgInLinkNameList[I];
                                    if (htOriEventHappenTime.ContainsKey(sInput))
                                    {
                                        dEventHappenTime = (double)htOriEventHappenTime[sInput];
                                    }
                                    else if (m_htEventHappenTimeList.ContainsKey(sInput))
                                    {
                                        dEventHappenTime = (double)m_htEventHappenTimeList[sInput];
                                    }
                                    if (dMinEventHappenTime == 0)
                                    {
                                        dMinEventHappenTime = dEventHappenTime;
                                    }
                                    else if (dEventHappenTime < dMinEventHappenTime)
                                    {
                                        dMinEventHappenTime = dEventHappenTime;
                                    }
                                }
                            }

                            dGateHappenTime = dMinEventHappenTime;
                            break;
                            #endregion
                        case (int)Constants.YtLogicGateType.YTNOTGATE://not gate
                            #region
                            // NOT: state 1 when the input is not evHT, and then the gate takes
                            // that input's time. On state 0, dGateHappenTime is left as the caller
                            // passed it.
                            nState = ltOutLinkState[0];
                            if (nState == (int)EventStateTypeCode.evHT)
                            {
                                nGateState = 0;
                            }
                            else
                            {
                                nGateState = 1;

                                sInput = ltOrgInLinkNameList[0];
                                if (htOriEventHappenTime.ContainsKey(sInput))
                                {
                                    dEventHappenTime = (double)htOriEventHappenTime[sInput];
                                }
                                else if (m_htEventHappenTimeList.ContainsKey(sInput))
                                {
                                    dEventHappenTime = (double)m_htEventHappenTimeList[sInput];
                                }
                                dGateHappenTime = dEventHappenTime;
                            }
                            break;
                            #endregion
                        case (int)Constants.YtLogicGateType.YTXORGATE://xor gate
                            #region
                            // XOR: with different states, the gate time is the later of the two
                            // input times. Equal states give 0 and leave dGateHappenTime
                            // unchanged.
                            int nXorInState1 = ltOutLinkState[0];
                            int nXorInState2 = ltOutLinkState[1];
                            if (nXorInState1 == nXorInState2)
                            {
                                nGateState = 0;
                            }
                            else
                            {
                                nGateState = 1;
                                double dXorInOutputTime1 = -1;
                                double dXorInOutputTime2 = -1;
                                sInput = ltOrgInLinkNameList[0];
                                if (htOriEventHappenTime.ContainsKey(sInput))
                                {
                                    dEventHappenTime = (double)htOriEventHappenTime[sInput];
                                }
                                else if (m_htEventHappenTimeList.ContainsKey(sInput))
                                {
                                    dEventHappenTime = (double)m_htEventHappenTimeList[sInput];
                                }
                                dXorInOutputTime1 = dEventHappenTime;
                                sInput = ltOrgInLinkNameList[1];
                                if (htOriEventHappenTime.ContainsKey(sInput))
                                {
                                    dEventHappenTime = (double)htOriEventHappenTime[sInput];
                                }
                                else if (m_htEventHappenTimeList.ContainsKey(sInput))
                                {
                                    dEventHappenTime = (double)m_htEventHappenTimeList[sInput];
                                }
                                dXorInOutputTime2 = dEventHappenTime;
                                if (dXorInOutputTime1 < dXorInOutputTime2)
                                {
                                    dGateHappenTime = dXorInOutputTime2;
                                }
                                else
                                {
                                    dGateHappenTime = dXorInOutputTime1;
                                }
                            }
                            break;
                            #endregion
                        case (int)Constants.YtLogicGateType.YTDYNFUNCRELGATE:   //fdep gate 
                            #region
                            // FDEP: evaluated only when no time point is set (m_dTimePoint is 0)
                            // or the trigger time is before it. Otherwise the gate is 0 and
                            // dGateHappenTime is left unchanged.
                            if (m_dTimePoint == 0 || dConTriggerEventHappenTime < m_dTimePoint)
                            {
                                nGateState = 1;
                                // The minimum restarts at 10000000, so the first time that does
                                // not raise the maximum becomes the minimum.
                                dMinEventHappenTime = 10000000;
                                for (I = 0; I < nTotalOutLinkNum; I++)
                                {
                                    nState = ltOutLinkState[I];
                                    if (nState == (int)EventStateTypeCode.evNGT)
                                    {
                                        nGateState = 0;
                                        break;
                                    }
                                    sInput = ltOrgInLinkNameList[I];
                                    if (htOriEventHappenTime.ContainsKey(sInput))
                                    {
                                        dEventHappenTime = (double)htOriEventHappenTime[sInput];
                                    }
                                    else if (m_htEventHappenTimeList.ContainsKey(sInput))
                                    {
                                        dEventHappenTime = (double)m_htEventHappenTimeList[sInput];
                                    }
                                    else if (m_htConTriggerEventHappenTimeList.ContainsKey(sInput))
                                    {
                                        dEventHappenTime = (double)m_htConTriggerEventHappenTimeList[sInput];
                                    }
                                    // Each time either raises the maximum or, failing that, may
                                    // lower the minimum and record its index. Example: times 5, 3,
                                    // 8 set max 5, then min 3 at index 1, then max 8; index 1 then
                                    // clears the state below. Times 5, 8, 9 only raise the
                                    // maximum, so the state stays 1 with time 9.
                                    if (dEventHappenTime > dMaxEventHappenTime)
                                    {
                                        dMaxEventHappenTime = dEventHappenTime;
                                    }
                                    else if (dEventHappenTime < dMinEventHappenTime)
                                    {
                                        dMinEventHappenTime = dEventHappenTime;
                                        nMinTimeIndex = I;
                                    }

                                }
                                // A minimum recorded at any index after the first clears the gate.
                                // The gate time is set to the maximum in every case, including
                                // after an evNGT break.
                                if (nMinTimeIndex > 0)
                                {
                                    nGateState = 0;
                                }

                                dGateHappenTime = dMaxEventHappenTime;

                            }
                            else
                            {
                                nGateState = 0;
                            }
                            break;
                            #endregion
                        case (int)Constants.YtLogicGateType.YTSEQANDGATE:   //pans/pand gate 
                            #region
                            // PAND uses the same time-point test as the FDEP gate; when that test
                            // fails, the gate is 0 and its time is left unchanged.
                            if (m_dTimePoint == 0 || dConTriggerEventHappenTime < m_dTimePoint)
                            {
                                nGateState = 1;
                                // The state is 1 when every input happened, the first one too:
                                // it may be an event drawn in the state tables, which the
                                // trigger-time check above does not see. The time is the latest
                                // of their times.
                                for (I = 0; I < nTotalOutLinkNum; I++)
                                {
                                    nState = ltOutLinkState[I];
                                    if (nState == (int)EventStateTypeCode.evNGT)
                                    {
                                        nGateState = 0;
                                        break;
                                    }
                                    sInput = ltOrgInLinkNameList[I];
                                    if (htOriEventHappenTime.ContainsKey(sInput))
                                    {
                                        dEventHappenTime = (double)htOriEventHappenTime[sInput];
                                    }
                                    else if (m_htEventHappenTimeList.ContainsKey(sInput))
                                    {
                                        dEventHappenTime = (double)m_htEventHappenTimeList[sInput];
                                    }
                                    else if (m_htConTriggerEventHappenTimeList.ContainsKey(sInput))
                                    {
                                        dEventHappenTime = (double)m_htConTriggerEventHappenTimeList[sInput];
                                    }
                                    // Input order is not checked here. Example: times 2, 7, 4 give
                                    // state 1 and time 7.
                                    if (dEventHappenTime > dMaxEventHappenTime)
                                    {
                                        dMaxEventHappenTime = dEventHappenTime;
                                    }

                                }
                                dGateHappenTime = dMaxEventHappenTime;
                            }
                            else
                            {
                                nGateState = 0;
                            }

                            break;
                            #endregion
                        case (int)Constants.YtLogicGateType.YTDECGATE:
                            #region
                            // DecConst gate: collects the times of evHT inputs only. A happened
                            // input missing from htOriEventHappenTime must be in
                            // m_htEventHappenTimeList, because the unboxing cast of a missing
                            // entry fails.
                            sDecConst = Convert.ToString(TargetNode.Properties["DecConst"].Value);
                            nHappenNum = 0;
                            nDecConst = Convert.ToInt32(sDecConst);
                            ltHappenTimeList = new List<double>();
                            nGateState = 1;
                            for (I = 0; I < nTotalOutLinkNum; I++)
                            {
                                nState = ltOutLinkState[I];
                                if (nState == (int)EventStateTypeCode.evHT)
                                {
                                    nHappenNum++;
                                    sInput = ltOrgInLinkNameList[I];
                                    if (htOriEventHappenTime.ContainsKey(sInput))
                                    {
                                        dEventHappenTime = (double)htOriEventHappenTime[sInput];
                                    }
                                    else
                                    {
                                        dEventHappenTime = (double)m_htEventHappenTimeList[sInput];
                                    }
                                    ltHappenTimeList.Add(dEventHappenTime);
                                }
                            }
                            if (nHappenNum < nDecConst)
                            {
                                nGateState = 0;
                            }
                            else
                            {
                                // The gate time is the DecConst-th earliest happened time.
                                // Example: DecConst 2 with happened times 7, 2, 9 sorts to [2, 7,
                                // 9] and takes index 1, giving 7. When fewer inputs happened, the
                                // state is 0 and the time is left unchanged.
                                dGateHappenTime = GetSpecSeqTimeInHappenList(ltHappenTimeList, nDecConst - 1);
                            }
                            break;
                            #endregion

                            case (int)Constants.YtLogicGateType.YTTRANSITGATE:
                            #region
                            // Same as the static transit branch, except that a cached source state
                            // is returned together with its cached time.
                            nTransitSign = Convert.ToUInt16(TargetNode.Properties["TransitSign"].Value);
                            if (nTransitSign == 1)
                            {
                                sCurEventName = TargetNode.Text;
                                SrcTranstiveNode = GetTransitSrcNode(sCurEventName);
                                sSigSrcTranstiveNode = SrcTranstiveNode.Text;
                                if (m_htEventStateList.ContainsKey(sSigSrcTranstiveNode))
                                {
                                    nGateState = Convert.ToInt16(m_htEventStateList[sSigSrcTranstiveNode]);
                                    dGateHappenTime = Convert.ToDouble(m_htEventHappenTimeList[sSigSrcTranstiveNode]);
                                }
                                else
                                {
                                    nGateState = GetSpecEventState(SrcTranstiveNode, htEventState, htEventHappenTime, htSharedPartList, ref dGateHappenTime);
                                    m_ndTargetNode = null;
                                }
                            }
                            break;
                            #endregion

                            case (int)Constants.YtLogicGateType.YTFORBIDGATE:
                            #region
                            // Inhibit: every input read must be non-evNGT. dFirstTime takes the
                            // first input's time, and dSecondTime takes the time of the last input
                            // after it.
                            dFirstTime = -1;
                            dSecondTime = -1;
                            nGateState = 1;
                            for (I = 0; I < nTotalOutLinkNum; I++)
                            {
                                nState = ltOutLinkState[I];
                                if (nState == (int)EventStateTypeCode.evNGT)
                                {
                                    nGateState = 0;
                                    break;
                                }
                                sInput = ltOrgInLinkNameList[I];
                                if (htOriEventHappenTime.ContainsKey(sInput))
                                {
                                    dEventHappenTime = (double)htOriEventHappenTime[sInput];
                                }
                                else if (m_htEventHappenTimeList.ContainsKey(sInput))
                                {
                                    dEventHappenTime = (double)m_htEventHappenTimeList[sInput];
                                }
                                if (I == 0)
                                {
                                    dFirstTime = dEventHappenTime;
                                }
                                else
                                {
                                    dSecondTime = dEventHappenTime;
                                }
                            }
                            // The order test runs only when the state equals evHT and both times
                            // are positive. First 2 and second 5 give 1; first 6 and second 5 give
                            // 0. The gate time is dSecondTime either way, which is -1 when only
                            // one input was read.
                            if (nGateState == (int)EventStateTypeCode.evHT)
                            {
                                if (dFirstTime > 0 && dSecondTime > 0)
                                {
                                    if (dFirstTime < dSecondTime)
                                    {
                                        nGateState = 1;
                                    }
                                    else
                                    {
                                        nGateState = 0;
                                    }

                                }
                                dGateHappenTime = dSecondTime;
                            }
                            break;
                            #endregion

                            case (int)Constants.YtLogicGateType.YTDYNPRIANDGATE:
                            #region
                            nGateState = 1;		//True
                            for (I = 0; I < nTotalOutLinkNum; I++)
                            {
                                nState = ltOutLinkState[I];
                                if (nState == (int)EventStateTypeCode.evNGT)
                                {
                                    nGateState = 0;		//False
                                    break;
                                }
                                // The inputs must have happened in their order.
                                dEventHappenTime = GetSpecEventHappenTime(htOriEventHappenTime, ltOrgInLinkNameList[I]);
                                // Ties pass: times 2, 5, 5 keep the state at 1, while times 2, 6,
                                // 4 clear it at the third input.
                                if (dEventHappenTime < dMaxEventHappenTime)
                                {
                                    nGateState = 0;
                                    break;
                                }
                                dMaxEventHappenTime = dEventHappenTime;
                            }

                            if (nGateState == 1)
                            {
                                // The gate time is the last input's time. When the gate did not
                                // happen, dEventHappenTime is left as the scan set it and is
                                // still copied.
                                sInput = ltOrgInLinkNameList[nTotalOutLinkNum - 1];
                                if (htOriEventHappenTime.ContainsKey(sInput))
                                {
                                    dEventHappenTime = (double)htOriEventHappenTime[sInput];
                                }
                                else if (m_htEventHappenTimeList.ContainsKey(sInput))
                                {
                                    dEventHappenTime = (double)m_htEventHappenTimeList[sInput];
                                }

                            }
                            dGateHappenTime = dEventHappenTime;
                            break;
                            #endregion

                            case (int)Constants.YtLogicGateType.YTDYNSEQANDGATE:
                            case (int)Constants.YtLogicGateType.YTDYNCOLDREPOGATE:
                            #region
                            // Shared by YTDYNSEQANDGATE and the cold spare gate. Input 0 is the
                            // main part, and every later input is a spare.
                            nGateState = 1;		//True
                            for (I = 0; I < nTotalOutLinkNum; I++)
                            {
                                nState = ltOutLinkState[I];
                                if (nState == (int)EventStateTypeCode.evNGT || I > 0)
                                {
                                    // A failed main part (index 0) fails the gate at once. A spare,
                                    // happened or not, counts as lost to another main part sharing
                                    // it, if that main part happened earlier than this gate's main
                                    // part. The spare is then recorded as taken. If no such main
                                    // part exists, a spare that has not happened keeps the gate
                                    // from happening.
                                    sTempPartName = ltDepandPartList[I];
                                    if (I == 0)
                                    {				//Main Part
                                        nGateState = 0;
                                        break;
                                    }

                                    //Spare Part: get the Shared Part Info
                                    TempPartData = (SparePartData)htSharedPartList[sTempPartName];
                                    htParentList = TempPartData.htMainPartList;
                                    nPartParentNum = htParentList.Count;
                                    // A spare with at most one main part cannot have been taken by
                                    // another main part. If it happened it is skipped; if not, the
                                    // gate fails.
                                    if (nPartParentNum <= 1 && nState != (int)EventStateTypeCode.evNGT) continue;
                                    if (nPartParentNum <= 1)
                                    {
                                        nGateState = 0;			//no parents
                                        break;
                                    }

                                    // Example: main A happened at 10, and spare S is shared by A
                                    // and B, with B happening at 4. B is earlier, so S is recorded
                                    // as taken by B and the gate stays 1.
                                    bEffectiveParent = false;
                                    sInputBak = ltDepandPartList[0];
                                    dParentPartHappenTime = GetSpecEventHappenTime(htOriEventHappenTime, sInputBak);
                                    foreach (string sKey in htParentList.Keys)
                                    {
                                        if (sKey != sInputBak)
                                        {
                                            dExistSTSpareTime = GetSpecEventHappenTime(htOriEventHappenTime, sKey);
                                            if (dExistSTSpareTime < dParentPartHappenTime)
                                            {
                                                // Hashtable.Add throws on a duplicate key, so the
                                                // same spare name recorded twice for one gate would
                                                // throw here.
                                                htTempFDEPParentPartList.Add(sTempPartName, sKey);
                                                bEffectiveParent = true;
                                                break;
                                            }
                                        }
                                    }
                                    if (!bEffectiveParent && nState == (int)EventStateTypeCode.evNGT)
                                    {
                                        nGateState = 0;			//no parents
                                        break;
                                    }
                                }
                            }
                            if (nGateState == 1)
                            {
                                //find the last output not taken by another parent
                                for (J = nTotalOutLinkNum - 1; J >= 0; J--)
                                {
                                    sInput = ltOrgInLinkNameList[J];
                                    if (!htTempFDEPParentPartList.ContainsKey(sInput))
                                    {
                                        dEventHappenTime = GetSpecEventHappenTime(htOriEventHappenTime, sInput);
                                        break;
                                    }
                                }
                            }
                            dGateHappenTime = dEventHappenTime;
                            break;
                            #endregion

                            case (int)Constants.YtLogicGateType.YTDYNWARMREPOGATE:
                            case (int)Constants.YtLogicGateType.YTDYNHOTREPOGATE:
                            #region
                            // Shared by the warm and hot spare gates. A spare that has not
                            // happened is tolerated only when another of its main parts happened
                            // earlier than this gate's main part; otherwise the gate fails. Unlike
                            // the cold gate, nothing is recorded as taken.
                            nGateState = 1;		//True
                            // The gate time becomes the latest of the main part's time and the
                            // times of happened spares that no other main part has taken.
                            dMaxEventHappenTime = 0;
                            for (I = 0; I < nTotalOutLinkNum; I++)
                            {
                                nState = ltOutLinkState[I];
                                sTempPartName = ltDepandPartList[I];
                                if (nState == (int)EventStateTypeCode.evNGT)
                                {
                                    if (I == 0)
                                    {				//Main Part
                                        nGateState = 0;
                                        break;
                                    }

                                    //Spare Part: get the Shared Part Info
                                    TempPartData = (SparePartData)htSharedPartList[sTempPartName];
                                    htParentList = TempPartData.htMainPartList;
                                    nPartParentNum = htParentList.Count;
                                    if (nPartParentNum <= 1)
                                    {
                                        nGateState = 0;			//no parents
                                        break;
                                    }

                                    bEffectiveParent = false;
                                    sInputBak = ltDepandPartList[0];
                                    dParentPartHappenTime = GetSpecEventHappenTime(htOriEventHappenTime, sInputBak);
                                    foreach (string sKey in htParentList.Keys)
                                    {
                                        if (sKey != sInputBak)
                                        {
                                            dExistSTSpareTime = GetSpecEventHappenTime(htOriEventHappenTime, sKey);
                                            if (dExistSTSpareTime < dParentPartHappenTime)
                                            {
                                                bEffectiveParent = true;
                                                break;
                                            }
                                        }
                                    }
                                    if (!bEffectiveParent)
                                    {
                                        nGateState = 0;			//no parents
                                        break;
                                    }
                                }
                                else
                                {				//nState == evHT
                                    // Example: main A at 10 and a spare S used only by A that
                                    // happened at 15 give time 15. If S is also shared with B,
                                    // which happened at 4, S's time is ignored and the time stays
                                    // 10.
                                    dEventHappenTime = GetSpecEventHappenTime(htOriEventHappenTime, sTempPartName);
                                    if (I == 0)
                                    {
                                        dMaxEventHappenTime = dEventHappenTime;
                                    }
                                    else
                                    {
                                        // Happened spares are looked up without a count check, so
                                        // they too must have an entry in htSharedPartList.
                                        TempPartData = (SparePartData)htSharedPartList[sTempPartName];
                                        htParentList = TempPartData.htMainPartList;
                                        bEffectiveParent = false;
                                        sInputBak = ltDepandPartList[0];
                                        dParentPartHappenTime = GetSpecEventHappenTime(htOriEventHappenTime, sInputBak);
                                        foreach (string sKey in htParentList.Keys)
                                        {
                                            if (sKey != sInputBak)
                                            {
                                                dExistSTSpareTime = GetSpecEventHappenTime(htOriEventHappenTime, sKey);
                                                if (dExistSTSpareTime < dParentPartHappenTime)
                                                {
                                                    bEffectiveParent = true;
                                                    break;
                                                }
                                            }
                                        }
                                        if (!bEffectiveParent && dEventHappenTime > dMaxEventHappenTime)
                                        {
                                            dMaxEventHappenTime = dEventHappenTime;
                                        }
                                    }
                                }
                            }
                            // The time is set only when the state equals evHT; otherwise
                            // dGateHappenTime is left as the caller passed it.
                            if (nGateState == (int)EventStateTypeCode.evHT)
                            {
                                dGateHappenTime = dMaxEventHappenTime;
                            }
                            break;
                            #endregion


                        default:
                            break;
                    }

                    if (bAllInputIsEvent)
                    {
                        // Cached as in the static form. With m_bDynTree set, the time is cached
                        // too, so a later cache hit at the top of this method returns both.
                        m_htEventStateList.Add(sOutput, nGateState);

                        if (m_bDynTree)
                        {
                            m_htEventHappenTimeList.Add(sOutput, dGateHappenTime);
                        }
                    }
                }
            }

            return nGateState;
        }
    }
}
