/*
 * Expands fault-tree cut sets level by level, replacing one member event at a time with the inputs
 * of the gate beneath it. AnlyOneLevelMinCutSet walks every set of a level held in
 * m_htLevelCutSet[0]. For each set, AnlyOneCutSet picks a member to expand, starting at the set's
 * nBeginIndex. AnlyCutSetForSpecTreeNode then splits the set around that member and dispatches on
 * the gate type, calling GetAndGateCutSet, GetOrGateCutSet or GetPriAndGateCutSet, or building
 * XOR, NOT-like and DEC sets inline, and appends the results to the list in m_htLevelCutSet[1] for
 * level nLevel + 1. Sets that are not expanded are moved into that list unchanged, and
 * m_htLevelList records which levels have a list. Members with nNodeIndex of 10000 or more stand
 * for virtual nodes, found at index minus 10000 in the latest m_ltStepAuxDataList entry;
 * independent sub-trees can be condensed into probabilities in m_htCondensedSonTreeProbList
 * instead of being expanded.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Collections;
using Alrerel.Graph;
using WeifenLuo.WinFormsUI.Docking;
using pledit.Flow;

namespace pledit.CaseForm
{
    public partial class WorkspaceForm : DockContent
    {
        /// <summary>
        /// Builds one new set per OR input: it copies lsOriCutNodeSet, adds that input in state 0
        /// and appends ltPostSet. Each set is added to lsOriProcessCutSetList, and that same list
        /// is returned. An input whose text is already a key of htEventNameTable is left out of its
        /// set, but the set is still added. Inputs found independent of the rest may be merged into
        /// one virtual node, which then gets a single set of its own.
        /// </summary>
        private List<YtAnlyProOneSet> GetOrGateCutSet(List<YtAnlyProOneSet> lsOriProcessCutSetList,
                                                      YtProcessNode pnCurrNode,
                                                      Node.LinksCollection lcGateOut,
                                                      List<YtProcessNode> lsOriCutNodeSet,
                                                      List<YtProcessNode> ltPostSet,
                                                      Hashtable htEventNameTable)
        {
            // The incoming list is extended in place, so the caller's list and the returned list
            // are the same object.
            List<YtAnlyProOneSet> lsProcessCutSetList = lsOriProcessCutSetList;
            int i, nElemCount, j, n;
            // apSet and ptNode are filled in again for every set added below; only the fields set
            // before each Add differ between sets.
            YtAnlyProOneSet apSet = new YtAnlyProOneSet();
            Link lkOut;
            Node pd = null;
            YtProcessNode ptNode = new YtProcessNode();
            // Every node this OR expansion adds carries the replaced member's ancestor key list
            // unchanged and no path key of its own (sPIndexStr empty, nPElemIndex -1).
            List<YtPKeyData> eAncePKeyList = pnCurrNode.ltAncePKeyList;
            List<YtProcessNode> lsCutNodeSet;

            // nOriCutSetNodeCount is reused as the loop bound first for the prefix and then for
            // the post set.
            int nOriCutSetNodeCount = lsOriCutNodeSet.Count;

            Hashtable htCondensedIndeNodeSet;
            
            // GetMaxIndeSetInOrAndGate returns the mergeable inputs keyed by workspace node index.
            // Merging is tried only when it returns some but not all of the gate's inputs, e.g. 2
            // of 3 inputs; with 0 or all 3, no virtual node is made.
            htCondensedIndeNodeSet = GetMaxIndeSetInOrAndGate(lcGateOut);
            int nIndeCount = htCondensedIndeNodeSet.Count;

            // ysnd starts with an empty name and keeps it, meaning no merge, unless
            // GetSimuOrAndIndeBrothersNode is called below.
            YtSimuNodeData ysnd = new YtSimuNodeData();
            ysnd.sName = "";
            if (nIndeCount > 0 && nIndeCount < lcGateOut.Count)
            {
                // When a probability-importance node is set, merging is refused if any independent
                // input has the same text as that node or IfPostOfSpecNode reports a relation from
                // it to the input. In that case every input keeps its own set.
                if (m_ndProbImpoRateNode != null)
                {
                    Node nd = null;
                    bool bIfGrandFaher = false;
                    bool bIfPostOfSpec = false;

                    foreach (int nIndex in htCondensedIndeNodeSet.Keys)
                    {
                        // Keys are workspace node indices; Convert.ToInt32 turns the boxed key
                        // back into an index into Nodes.
                        nd = workspaceCaseFlow.Nodes[Convert.ToInt32(nIndex)];
                        if (m_ndProbImpoRateNode.Text == nd.Text)
                        {
                            bIfPostOfSpec = true;
                            break;
                        }
                        // IfPostOfSpecNode is called with the importance node first and the
                        // candidate input second.
                        bIfGrandFaher = IfPostOfSpecNode(m_ndProbImpoRateNode, nd);
                        if (bIfGrandFaher)
                        {
                            bIfPostOfSpec = true;
                            break;
                        }
                    }
                    if (!bIfPostOfSpec)
                    {
                        // The second argument 1 is passed as it stands. The returned record
                        // supplies both the virtual name tested below and nIndex, which is used to
                        // encode the virtual member.
                        ysnd = GetSimuOrAndIndeBrothersNode(htCondensedIndeNodeSet, 1);
                    }
                }
                else
                {
                    ysnd = GetSimuOrAndIndeBrothersNode(htCondensedIndeNodeSet, 1);
                }
            }
            // A non-empty name means the independent inputs were merged: they are skipped in the
            // loop and represented by one extra set added after it.
            string sVirualIndeName = ysnd.sName;

            // nGoDownSign is 0 for every set this method adds.
            apSet.nGoDownSign = 0;
            ptNode.sPIndexStr = "";
            ptNode.nPElemIndex = -1;
            ptNode.ltAncePKeyList = eAncePKeyList;
            // Each pass starts a fresh copy of the prefix, so sets never share a member list.
            // Example without merging: prefix [A], inputs B, C, D and post set [E] give [A,B,E],
            // [A,C,E] and [A,D,E].
            for (nElemCount = lcGateOut.Count, i = 0; i < nElemCount; i++)
            {
                lsCutNodeSet = new List<YtProcessNode>();
                nOriCutSetNodeCount = lsOriCutNodeSet.Count;
                for (j = 0; j < nOriCutSetNodeCount; j++)
                {
                    lsCutNodeSet.Add(lsOriCutNodeSet[j]);
                }

                lkOut = lcGateOut[i];
                pd = lkOut.Dst;
                // Inputs outside the merged group get their own set here, as do all inputs when
                // nothing was merged. For example, with C and D merged only B gets a set in this
                // loop.
                if (sVirualIndeName == "" || !htCondensedIndeNodeSet.ContainsKey(pd.Index))
                {
                    // After the loop, m_ndLastNodeAddedToCutSet is the last input that took this
                    // branch.
                    m_ndLastNodeAddedToCutSet = pd;
                    // A name already present elsewhere in the set is not added twice; the set is
                    // then just the prefix plus the post set.
                    if (!htEventNameTable.ContainsKey(pd.Text))
                    {
                        ptNode.nNodeIndex = (ushort)pd.Index;
                        ptNode.nState = 0;
                        lsCutNodeSet.Add(ptNode);
                    }
                    // The post set is appended after the new input so that nBeginIndex can be
                    // found by counting back from the end.
                    nOriCutSetNodeCount = ltPostSet.Count;
                    for (j = 0; j < nOriCutSetNodeCount; j++)
                    {
                        lsCutNodeSet.Add(ltPostSet[j]);
                    }
                    apSet.lsCutNodeSet = lsCutNodeSet;

                    // nSetIndex is the position the set takes in the list, counted before it is
                    // added.
                    apSet.nSetIndex = lsProcessCutSetList.Count;
                    // nBeginIndex marks the first post-set member, which is where AnlyOneCutSet
                    // starts scanning. For example, a prefix of 1, the new input and a post set of
                    // 1 give 3 members and nBeginIndex 2. With an empty post set, nBeginIndex is
                    // not assigned here.
                    if (nOriCutSetNodeCount > 0)
                        apSet.nBeginIndex = lsCutNodeSet.Count - nOriCutSetNodeCount;
                    
                    lsProcessCutSetList.Add(apSet);
                }
            }
            // The merged group becomes a single set made of prefix, virtual member and post set.
            // With inputs B, C, D and C, D merged, the sets are [A,B,E] and [A,V,E].
            if (sVirualIndeName != "")
            {
                lsCutNodeSet = new List<YtProcessNode>();
                nOriCutSetNodeCount = lsOriCutNodeSet.Count;
                for (j = 0; j < nOriCutSetNodeCount; j++)
                {
                    lsCutNodeSet.Add(lsOriCutNodeSet[j]);
                }

                // pd here is the last gate input seen by the loop, not the virtual node.
                m_ndLastNodeAddedToCutSet = pd;
                // The duplicate test uses the virtual name, the same way AnlyCutSetForSpecTreeNode
                // enters virtual members into its name table.
                if (!htEventNameTable.ContainsKey(sVirualIndeName))
                {
                    // A virtual member is encoded as 10000 plus its index, and the rest of the
                    // analysis separates members with nNodeIndex < 10000. The sum must stay within
                    // ushort range.
                    ptNode.nNodeIndex = (ushort)(10000 + ysnd.nIndex);
                    ptNode.nState = 0;
                    lsCutNodeSet.Add(ptNode);
                }
                nOriCutSetNodeCount = ltPostSet.Count;
                for (n = 0; n < nOriCutSetNodeCount; n++)
                {
                    lsCutNodeSet.Add(ltPostSet[n]);
                }
                apSet.lsCutNodeSet = lsCutNodeSet;

                apSet.nSetIndex = lsProcessCutSetList.Count;
                if (nOriCutSetNodeCount > 0)
                    apSet.nBeginIndex = lsCutNodeSet.Count - nOriCutSetNodeCount;

                lsProcessCutSetList.Add(apSet);
            }
            return lsProcessCutSetList;
        }

        /// <summary>
        /// Returns the name stored under nIndex in the given virtual-node table, or an empty string
        /// when that key is absent. The key is compared as a boxed int.
        /// </summary>
        private string GetVirualNodeNameByIndex(int nIndex, Hashtable htVirtualNodeList)
        {
            string sName = "";
            YtSimuNodeData ysnd = new YtSimuNodeData();

            if (htVirtualNodeList.ContainsKey(nIndex))
            {
                ysnd = (YtSimuNodeData)htVirtualNodeList[nIndex];
                sName = ysnd.sName;
            }
            return sName;
        }

        /// <summary>
        /// Reads the probability of virtual node nIndex from the OR-merged node table of the latest
        /// m_ltStepAuxDataList entry. Returns -1 when there are no step entries or the index is not
        /// in that table.
        /// </summary>
        public double GetVirualNodeProbByIndex(int nIndex)
        {
            double dProb = -1;
            YtSimuNodeData ysnd = new YtSimuNodeData();

            YtStepProbCompAuxData ysp = new YtStepProbCompAuxData();
            int nCount = m_ltStepAuxDataList.Count;
            if (nCount > 0)
            {
                ysp = m_ltStepAuxDataList[nCount - 1];
                Hashtable htMiddleNodeList = ysp.htOrSimuNodeList;
                if (htMiddleNodeList.ContainsKey(nIndex))
                {
                    ysnd = (YtSimuNodeData)htMiddleNodeList[nIndex];
                    dProb = ysnd.dProb;
                }
            }
            return dProb;
        }
        /// <summary>
        /// Returns the latest step's OR-merged node record for nIndex. When there are no step
        /// entries or no such key, it returns a newly created YtSimuNodeData, so callers get a
        /// record with default fields.
        /// </summary>
        public YtSimuNodeData GetVirualNodeDataByIndex(int nIndex)
        {
            YtSimuNodeData ysnd = new YtSimuNodeData();

            YtStepProbCompAuxData ysp = new YtStepProbCompAuxData();
            int nCount = m_ltStepAuxDataList.Count;
            if (nCount > 0)
            {
                ysp = m_ltStepAuxDataList[nCount - 1];
                Hashtable htSimuNodes = ysp.htOrSimuNodeList;
                if (htSimuNodes.ContainsKey(nIndex))
                {
                    ysnd = (YtSimuNodeData)htSimuNodes[nIndex];
                }
            }
            return ysnd;
        }

        /// <summary>
        /// Replaces the member at nNodeIndex with the expansion of the gate beneath it and appends
        /// the new sets to m_htLevelCutSet index 1. Returns the gate's pre-event count when it was
        /// expanded, and 1 for an event forced by an FDEP trigger the first time its set expands it.
        /// Returns 0 for another leaf, a conditional probability gate, an already condensed gate or
        /// a dynamic sub-tree condensed into a probability.
        /// </summary>
        private int AnlyCutSetForSpecTreeNode(Node ndCurrNode, int nLevel, int nSetIndex, int nNodeIndex, List<YtProcessNode> ltOriCutSetNodeList)
        {
            // nRet stays 0 unless a gate with pre-events is expanded, a transit target returns a
            // count, or an FDEP leaf is expanded.
            int nRet = 0;
            Node.LinksCollection linkCollection = ndCurrNode.OutLinks;
            Node node;
            Link lk;
            bool bIfExist = false;

            // apSet and ptNode are refilled for each set that the inline gate cases add.
            YtAnlyProOneSet apSet = new YtAnlyProOneSet();
            YtProcessNode ptNode = new YtProcessNode();
            YtProcessNode ptCurr = new YtProcessNode();

            List<YtAnlyProOneSet> lsProcessCutSetList = null;
            List<YtProcessNode> lsCutNodeSet = null;
            YtAnlyProLevelNodeSet insap;


            int nLevelLinkCount, i, nRow, j, nColAddSum;
            Node nd;
            List<YtProcessNode> ltPreSet = new List<YtProcessNode>();
            Hashtable htNameCode = new Hashtable();

            YtProcessNode pd1;

            // This value is overwritten once the replaced member is read below.
            List<YtPKeyData> eAncePKeyList = ptCurr.ltAncePKeyList;

            Hashtable htCurrLevelMidNodes = new Hashtable();
            Hashtable htCurrLevelCutNodes = new Hashtable();
            Hashtable htCurrLevelOrSimuNodes = new Hashtable();
            string sVirtualName = "";

            // Tables come from the latest step entry and stay empty when there is none. In
            // probability-importance mode htCurrLevelMidNodes stays empty, so gates already
            // condensed in that step are expanded again.
            YtStepProbCompAuxData ysp = new YtStepProbCompAuxData();
            int nCount = m_ltStepAuxDataList.Count;
            if (nCount > 0)
            {
                ysp = m_ltStepAuxDataList[nCount - 1];
                if (!m_bGetAuxCutSetForProbImpoRate)
                {
                    htCurrLevelMidNodes = ysp.htSimuNodeList;
                }
                htCurrLevelCutNodes = ysp.htMultiCauseAnceEventList;
                htCurrLevelOrSimuNodes = ysp.htOrSimuNodeList;
            }

            apSet.nGoDownSign = 0;

            // Members before nNodeIndex form the prefix of every new set. The names of all other
            // members go into htNameCode so that no expansion adds an event the set already has.
            // Virtual members are named through the OR-merged table at index minus 10000.
            for (nColAddSum = 0, i = 0; i < nNodeIndex; i++)
            {
                pd1 = ltOriCutSetNodeList[i];
                ltPreSet.Add(pd1);

                if (pd1.nNodeIndex < 10000)
                {
                    nd = this.WorkspaceCaseFlow.Nodes[pd1.nNodeIndex];
                    string sName = nd.Text;
                    if(!htNameCode.ContainsKey(nd.Text))
                        htNameCode.Add(nd.Text, 1);
                }
                else
                {
                    sVirtualName = GetVirualNodeNameByIndex(pd1.nNodeIndex - 10000, htCurrLevelOrSimuNodes);
                    if (!htNameCode.ContainsKey(sVirtualName))
                        htNameCode.Add(sVirtualName, 1);
                }
            }

            // The replaced member is left out of both the prefix and the suffix; only its ancestor
            // key list is carried on.
            ptCurr = ltOriCutSetNodeList[nNodeIndex];
            eAncePKeyList = ptCurr.ltAncePKeyList;

            List<YtProcessNode> ltProcessNodeSet1 = new List<YtProcessNode>();
            nRow = ltOriCutSetNodeList.Count;
            // Members after nNodeIndex form the suffix appended to each new set.
            for (i = nNodeIndex + 1; i < nRow; i++)
            {
                pd1 = ltOriCutSetNodeList[i];
                ltProcessNodeSet1.Add(pd1);
                if (pd1.nNodeIndex < 10000)
                {
                    nd = this.WorkspaceCaseFlow.Nodes[pd1.nNodeIndex];
                    string sName = nd.Text;
                    if (!htNameCode.ContainsKey(nd.Text))
                        htNameCode.Add(nd.Text, 1);
                }
                else
                {
                    sVirtualName = GetVirualNodeNameByIndex(pd1.nNodeIndex - 10000, htCurrLevelOrSimuNodes);
                    if (!htNameCode.ContainsKey(sVirtualName))
                        htNameCode.Add(sVirtualName, 1);
                }
            }

            // A member with out-links is expanded through the gate at the end of its first
            // out-link; a member with none is a leaf, handled in the else branch.
            nLevelLinkCount = linkCollection.Count;
            if (nLevelLinkCount > 0)
            {
                //门
                int nGateType = -1;

                lk = linkCollection[0];
                node = lk.Dst;
                nGateType = Convert.ToInt32(node.Properties["GateType"].Value);

                // linkCollectionNext holds the gate's inputs. nNodeOutLinkCount is their count
                // until the XOR case replaces it with the number of event inputs.
                Node.LinksCollection linkCollectionNext = node.OutLinks;
                int nEventType = -1;
                int nNodeOutLinkCount = linkCollectionNext.Count;

                int nDecConst = -1;

                bool bIfCounteredOK = false;

                //条件概率
                if (nGateType == (int)Constants.YtLogicGateType.YTTRANSITGATE)
                {
                    string sNodeLabel = node.Text;
                    // The transit target is expanded in place of this node with the same position
                    // and level, and the count it returns is passed on.
                    Node pd = GetTransitDstNode(sNodeLabel, 0);
                    // If no transit target is found, nRet stays 0 and nothing is added.
                    if (pd != null)
                    {
                        nRet = AnlyCutSetForSpecTreeNode(pd, nLevel, nSetIndex,
                                                                nNodeIndex, ltOriCutSetNodeList);
                    }
                }
                else
                {
                    // A gate is expanded only if GetPreEventCountForSpecGateNode reports inputs
                    // and the gate is not already a condensed node of the latest step. The count
                    // becomes the return value even for gate types that end up adding no set.
                    int nNodePreEventCount = GetPreEventCountForSpecGateNode(node);
                    bool bIfSimuNodeExisted = htCurrLevelMidNodes.ContainsKey(node.Index);
                    if (nNodePreEventCount > 0 && !bIfSimuNodeExisted)
                    {
                        nRet = nNodePreEventCount;
                        // If m_htLevelList has nLevel + 1, the list in m_htLevelCutSet[1] is
                        // extended; otherwise a new list starts. m_htLevelCutSet[1] holds the next
                        // level and m_htLevelCutSet[0] the level being scanned.
                        bIfExist = m_htLevelList.ContainsKey(nLevel + 1);

                        if (bIfExist)
                        {
                            insap = (YtAnlyProLevelNodeSet)this.m_htLevelCutSet[1];
                            lsProcessCutSetList = insap.lsProcessCutSetList;
                        }
                        else
                        {
                            lsProcessCutSetList = new List<YtAnlyProOneSet>();
                        }
                        

                        // As in the OR expansion, nodes added inline here carry no path key of
                        // their own, only the replaced member's ancestor keys.
                        ptNode.sPIndexStr = "";
                        ptNode.nPElemIndex = -1;
                        ptNode.ltAncePKeyList = eAncePKeyList;

                        //1表示或门
                        switch (nGateType)
                        {
                            case (int)Constants.YtLogicGateType.YTANDGATE:
                                // The AND and OR expansions receive the replaced member, the
                                // gate's inputs, the prefix, the suffix and the name table, and
                                // return the extended list.
                                lsProcessCutSetList = GetAndGateCutSet(lsProcessCutSetList,
                                                                        ptCurr, linkCollectionNext,
                                                                        ltPreSet, ltProcessNodeSet1,
                                                                        htNameCode);
                                break;
                            case (int)Constants.YtLogicGateType.YTORGATE:
                                lsProcessCutSetList = GetOrGateCutSet(lsProcessCutSetList,
                                                                        ptCurr, linkCollectionNext,
                                                                        ltPreSet, ltProcessNodeSet1,
                                                                        htNameCode);
                                break;
                            case (int)Constants.YtLogicGateType.YTXORGATE:
                                // Only inputs whose EventType is set and not negative count as XOR
                                // inputs. Every input, counted or not, becomes
                                // m_ndLastNodeAddedToCutSet in turn.
                                List<Node> ltNodeList = new List<Node>();
                                for (i = 0; i < nNodeOutLinkCount; i++)
                                {
                                    lk = linkCollectionNext[i];
                                    nd = lk.Dst;
                                    m_ndLastNodeAddedToCutSet = nd;
                                    if (nd.Properties["EventType"].Value != null)
                                    {
                                        nEventType = Convert.ToInt32(
                                                    nd.Properties["EventType"].Value);
                                        if (nEventType >= 0)
                                            ltNodeList.Add(nd);
                                    }
                                }

                                nNodeOutLinkCount = ltNodeList.Count;
                                // XOR gates are expanded only when they have exactly two
                                // event inputs. Each input yields one set in which it has state 0
                                // and the other input has state 1. With any other count no set is
                                // added.
                                if (nNodeOutLinkCount == 2)
                                {
                                    for (i = 0; i < nNodeOutLinkCount; i++)
                                    {
                                        lsCutNodeSet = new List<YtProcessNode>();
                                        nRow = ltPreSet.Count;
                                        for (j = 0; j < nRow; j++)
                                        {
                                            lsCutNodeSet.Add(ltPreSet[j]);
                                        }

                                        nd = ltNodeList[i];
                                        // If the state-0 input is already in the set, that whole
                                        // set is dropped, so a repeated input leaves only the
                                        // other set.
                                        if (!htNameCode.ContainsKey(nd.Text))
                                        {
                                            ptNode.nNodeIndex = (ushort)nd.Index;
                                            ptNode.nState = 0;
                                            lsCutNodeSet.Add(ptNode);

                                            if (nNodeOutLinkCount == 2)
                                            {
                                                if (i == 0)
                                                {
                                                    nd = ltNodeList[1];
                                                    ptNode.nNodeIndex = (ushort)nd.Index;
                                                    ptNode.nState = 1;
                                                    lsCutNodeSet.Add(ptNode);
                                                }
                                                else
                                                {
                                                    nd = ltNodeList[0];
                                                    ptNode.nNodeIndex = (ushort)nd.Index;
                                                    ptNode.nState = 1;
                                                    lsCutNodeSet.Add(ptNode);
                                                }
                                            }

                                            nColAddSum = ltProcessNodeSet1.Count;
                                            for (j = 0; j < nColAddSum; j++)
                                            {
                                                lsCutNodeSet.Add(ltProcessNodeSet1[j]);
                                            }

                                            // Example: inputs P and Q with prefix [A] and suffix
                                            // [E] give [A,P0,Q1,E] and [A,Q0,P1,E], where the
                                            // digit is nState. nBeginIndex is not assigned in this
                                            // case.
                                            apSet.lsCutNodeSet = lsCutNodeSet;
                                            apSet.nSetIndex = lsProcessCutSetList.Count;
                                            lsProcessCutSetList.Add(apSet);
                                        }

                                    }
                                }
                                break;
                            case (int)Constants.YtLogicGateType.YTNOTGATE:
                            case (int)Constants.YtLogicGateType.YTFORBIDGATE:
                            case (int)Constants.YtLogicGateType.YTSEQANDGATE:
                                // These gates are treated like AND: all new inputs, the
                                // condition event of an inhibition or sequential-AND gate with
                                // them, go into one set; the input of a NOT gate goes in with
                                // state 1 (not failed).
                                lsCutNodeSet = ltPreSet;
                                // lsCutNodeSet is ltPreSet itself, so the prefix list is extended
                                // directly and exactly one set results. Inputs already named in
                                // the set are skipped.
                                for (i = 0; i < nNodeOutLinkCount; i++)
                                {
                                    lk = linkCollectionNext[i];
                                    nd = lk.Dst;
                                    m_ndLastNodeAddedToCutSet = nd;
                                    if (!htNameCode.ContainsKey(nd.Text))
                                    {
                                        ptNode.nNodeIndex = (ushort)nd.Index;
                                        // Only the input of a NOT gate gets state 1; inputs of
                                        // FORBID and SEQAND gates get 0.
                                        ptNode.nState = nGateType == (int)Constants.YtLogicGateType.YTNOTGATE ? 1 : 0;

                                        lsCutNodeSet.Add(ptNode);
                                    }
                                }
                                nColAddSum = ltProcessNodeSet1.Count;
                                for (i = 0; i < nColAddSum; i++)
                                {
                                    lsCutNodeSet.Add(ltProcessNodeSet1[i]);
                                }

                                apSet.lsCutNodeSet = lsCutNodeSet;
                                apSet.nSetIndex = lsProcessCutSetList.Count;
                                lsProcessCutSetList.Add(apSet);
                                break;
                            case (int)Constants.YtLogicGateType.YTDECGATE:
                                // Without a DecConst value on the gate no set is added, but nRet
                                // is still the pre-event count and the next level is still
                                // recorded.
                                if (node.Properties["DecConst"].Value != null)
                                {
                                    int nPassIndex = 0;
                                    int nLevelLinkCount1 = linkCollectionNext.Count;
                                    // 2 to the power of the input count bounds the number of
                                    // combinations that GetAllConditionCombin can write; for
                                    // example, 3 inputs give 8 slots.
                                    int nCombinCountSum = (int)Math.Pow(2, nLevelLinkCount1);
                                    string[] sCombinPassCode = new string[nCombinCountSum];
                            
                                    string sCounter = "";
                                    string sCurr = "";
                                    int nCurrLen = 0;
                                    Link ll = null;
                                    int nIndex;

                                    nDecConst = Convert.ToInt32(node.Properties["DecConst"].Value);
                                    // GetAllConditionCombin fills sCombinPassCode from slot 0 with
                                    // strings of input positions, using nDecConst and advancing
                                    // nPassIndex. The loop below stops at the first unfilled or
                                    // empty slot.
                                    GetAllConditionCombin(sCounter, sCombinPassCode, nLevelLinkCount1,
                                        nDecConst, 0, ref nPassIndex);

                                    //针对每一个通过的项进行处理
                                    for (i = 0; i < nCombinCountSum; i++)
                                    {
                                        sCurr = sCombinPassCode[i];
                                        if (sCurr == null)
                                            break;
                                        nCurrLen = sCurr.Length;
                                        if (nCurrLen <= 0)
                                            break;

                                        lsCutNodeSet = new List<YtProcessNode>();
                                        nRow = ltPreSet.Count;
                                        for (j = 0; j < nRow; j++)
                                        {
                                            lsCutNodeSet.Add(ltPreSet[j]);
                                        }
                                        for (j = 0; j < nCurrLen; j++)
                                        {
                                            // Each character minus 48, the code of '0', is an
                                            // input position, so "02" selects the first and third
                                            // inputs. Only one digit is read per position.
                                            nIndex = (Convert.ToInt32(sCurr[j]-48));
                                            ll = linkCollectionNext[nIndex];
                                            nd = ll.Dst;
                                            m_ndLastNodeAddedToCutSet = nd;
                                            // Inputs already in the set are left out, but the set
                                            // is still added.
                                            if (!htNameCode.ContainsKey(nd.Text))
                                            {
                                                ptNode.nNodeIndex = (ushort)nd.Index;
                                                ptNode.nState = 0;

                                                lsCutNodeSet.Add(ptNode);
                                            }
                                        }

                                        nColAddSum = ltProcessNodeSet1.Count;
                                        for (j = 0; j < nColAddSum; j++)
                                        {
                                            lsCutNodeSet.Add(ltProcessNodeSet1[j]);
                                        }

                                        apSet.lsCutNodeSet = lsCutNodeSet;
                                        apSet.nSetIndex = lsProcessCutSetList.Count;
                                        lsProcessCutSetList.Add(apSet);
                                        
                                    }
                                }
                                break;
                            case (int)Constants.YtLogicGateType.YTDYNPRIANDGATE:
                            case (int)Constants.YtLogicGateType.YTDYNSEQANDGATE:
                            case (int)Constants.YtLogicGateType.YTDYNCOLDREPOGATE:
                            case (int)Constants.YtLogicGateType.YTDYNWARMREPOGATE:
                            case (int)Constants.YtLogicGateType.YTDYNFUNCRELGATE:
                                // Reaching a dynamic gate switches on condensed mode for later
                                // scans, unless actual cut sets are being computed.
                                if (!m_bGetActualCutSet && !m_bNeedCondensed)
                                    m_bNeedCondensed = true;
                                // A non-zero result from GetSonTreeIndependentState, checked
                                // against the latest step's multi-cause ancestor events, makes
                                // this gate's sub-tree a candidate for condensing.
                                int nSonTreeRet =
                                    GetSonTreeIndependentState(node, htCurrLevelCutNodes);
                                if (nSonTreeRet != 0)
                                {
                                    // The top gate is the node at the end of the first out-link of
                                    // workspace node 0. nState holds its gate type, not a state.
                                    Node ndRoot = workspaceCaseFlow.Nodes[0];
                                    lk = ndRoot.OutLinks[0];
                                    Node ndTop = lk.Dst;
                                    int nState = Convert.ToInt32(ndTop.Properties["GateType"].Value);

                                    // Static gate types are those below YTDYNPRIANDGATE, the first
                                    // dynamic gate. Only under a static top gate is an independent
                                    // dynamic sub-tree condensed into one probability instead of being
                                    // expanded.
                                    if (nState < (int)Constants.YtLogicGateType.YTDYNPRIANDGATE)
                                    {
                                        // When actual cut sets are wanted the probability is not
                                        // computed, yet the sub-tree is still not expanded. The
                                        // probability is taken for ndCurrNode at m_dTimePoint; a
                                        // value of 0 or less is not stored, and an index already
                                        // present keeps its first value.
                                        if (!m_bGetActualCutSet)
                                        {
                                            double dTemp = GetSpecMiddleEventProbByBTVT(ndCurrNode, m_dTimePoint);
                                            if (dTemp > 0 && !m_htCondensedSonTreeProbList.ContainsKey(ndCurrNode.Index))
                                            {
                                                m_htCondensedSonTreeProbList.Add(ndCurrNode.Index, dTemp);
                                            }
                                        }
                                        // This break leaves the switch. With bIfCounteredOK set
                                        // the level tables are not touched, nRet is 0 and the
                                        // member stays in its set.
                                        bIfCounteredOK = true;
                                        nRet = 0;
                                        break;
                                    }
                                }

                                if (!bIfCounteredOK)
                                {
                                    // Otherwise all of the dynamic gate's inputs go into one set
                                    // with path keys, and the tree is flagged as dynamic and as
                                    // not static-dynamic.
                                    lsProcessCutSetList = GetPriAndGateCutSet(lsProcessCutSetList,
                                                                            ptCurr, linkCollectionNext,
                                                                            ltPreSet, ltProcessNodeSet1,
                                                                            htNameCode);
                                    m_bDynTree = true;
                                    m_bIfStaticDynTree = false;
                                }

                                break;
                            case (int)Constants.YtLogicGateType.YTDYNHOTREPOGATE:
                                // Hot spare gates are multiplied out like AND gates but still mark
                                // the tree dynamic.
                                lsProcessCutSetList = GetAndGateCutSet(lsProcessCutSetList,
                                                                        ptCurr, linkCollectionNext,
                                                                        ltPreSet, ltProcessNodeSet1,
                                                                        htNameCode);
                                m_bDynTree = true;
                                break;
                            default:
                                break;
                        }

                        // Every expanded gate stores its list back as the next level in
                        // m_htLevelCutSet[1] and marks nLevel + 1 in m_htLevelList. This includes
                        // gate types that added nothing.
                        if (!bIfCounteredOK)
                        {
                            insap.lsProcessCutSetList = lsProcessCutSetList;
                            insap.nLevel = nLevel + 1;

                            if (bIfExist)
                            {
                                // The value stored in m_htLevelList is 1 either way; only the
                                // presence of the key is ever tested.
                                m_htLevelList[nLevel + 1] = 1;
                            }
                            else
                            {
                                m_htLevelList.Add(nLevel + 1, 1);
                            }
                            m_htLevelCutSet[1] = insap;
                        }
                    }
                }
            }
            else
            {
                string ndLabel = ndCurrNode.Text;

                // A node without out-links is expanded only when m_htFdepEventList maps its name
                // to its trigger, once for each cut set (its first set stands again), and counts
                // as expanded.
                string sExpandedKey = m_htFdepEventList.ContainsKey(ndLabel) ? string.Join(",", ltOriCutSetNodeList.ConvertAll(pn => pn.nNodeIndex.ToString())) + "@" + nNodeIndex : null;
                // The key joins every member's node index with commas and adds '@' and the
                // position; for example, members 3, 7, 12 at position 1 give "3,7,12@1".
                // m_htFdepExpandedSetList then blocks a second expansion of the same member in an
                // identical set.
                if (sExpandedKey != null && !m_htFdepExpandedSetList.ContainsKey(sExpandedKey))
                {
                    // The key is recorded before expanding, and nRet is 1 even if no set is built
                    // from the trigger text.
                    m_htFdepExpandedSetList.Add(sExpandedKey, 1);
                    nRet = 1;
                    // The value stored under the event's name is passed as text to
                    // GetAliasFdepTriggerdEventCutSet, which builds the new sets from it together
                    // with the prefix and suffix.
                    string sDepEvents = Convert.ToString(m_htFdepEventList[ndLabel]);
            
                    ptNode.sPIndexStr = "";
                    ptNode.nPElemIndex = -1;
                    ptNode.ltAncePKeyList = eAncePKeyList;

                    bIfExist = m_htLevelList.ContainsKey(nLevel + 1);
                    if (bIfExist)
                    {
                        insap = (YtAnlyProLevelNodeSet)this.m_htLevelCutSet[1];
                        lsProcessCutSetList = insap.lsProcessCutSetList;
                    }
                    else
                    {
                        lsProcessCutSetList = new List<YtAnlyProOneSet>();
                    }
                    
                    lsProcessCutSetList = GetAliasFdepTriggerdEventCutSet(lsProcessCutSetList,
                                                                        ptCurr, sDepEvents, ltPreSet,
                                                                        ltProcessNodeSet1, htNameCode);
                    insap.lsProcessCutSetList = lsProcessCutSetList;
                    insap.nLevel = nLevel + 1;

                    if (bIfExist)
                    {
                        m_htLevelList[nLevel + 1] = 1;
                    }
                    else
                    {
                        m_htLevelList.Add(nLevel + 1, 1);
                    }
                    m_htLevelCutSet[1] = insap;
                }
            }
            return nRet;
        }
        /// <summary>
        /// Expands a dynamic gate into a single set. Every input not already named in
        /// htEventNameTable is appended to lsCutNodeSet with a path key recording its position
        /// among the gate's inputs, and ltPostSet follows. lsCutNodeSet is extended in place, and
        /// the one set is added to lsOriProcessCutSetList, which is returned.
        /// </summary>
        private List<YtAnlyProOneSet> GetPriAndGateCutSet(List<YtAnlyProOneSet> lsOriProcessCutSetList,
                                             YtProcessNode pnCurrNode,
                                             Node.LinksCollection lcGateOut,
                                             List<YtProcessNode> lsCutNodeSet,
                                             List<YtProcessNode> ltPostSet,
                                             Hashtable htEventNameTable)
        {
            List<YtAnlyProOneSet> lsProcessCutSetList = lsOriProcessCutSetList;
            int i, nEleSum, nAleSum, nAceSum;
            YtAnlyProOneSet apSet = new YtAnlyProOneSet();
            Link lkOut;
            Node pd;
            YtProcessNode ptNode = new YtProcessNode();
            YtPKeyData keyPair, keyNew;
            List<YtPKeyData> eCurrKey = pnCurrNode.ltAncePKeyList;
            List<YtPKeyData> eAncePKeyList1 = null;
            int nAncePair = -1;

            string sPIndexStr;

            bool bIfExist = false;

            // The gate is found again from the workspace, at the end of the first out-link of the
            // replaced member's node. Its type only chooses the key prefix.
            Node ndSource = workspaceCaseFlow.Nodes[pnCurrNode.nNodeIndex];
            Link lkAfterSource = ndSource.OutLinks[0];
            Node ndGate = lkAfterSource.Dst;
            
            //获取门的类型
            int nDynGateType = -1;

            apSet.nGoDownSign = 0;

            nDynGateType = Convert.ToInt32(ndGate.Properties["GateType"].Value);

            nEleSum = lcGateOut.Count;
            // The path key is the current time text plus the sequence from GetPIndex; warm spare
            // gates get the YT_WSP_ prefix.
            string sPIndex1 = System.DateTime.Now.ToString();
            // The key text is shared by all inputs of this gate; the nIndex and nElemCount of each
            // key tell the inputs apart.
            int nPIndexSeq = GetPIndex();
            if (nDynGateType != (int)Constants.YtLogicGateType.YTDYNWARMREPOGATE)
                sPIndexStr = sPIndex1 + "_" + Convert.ToString(nPIndexSeq);
            else
                sPIndexStr = "YT_WSP_" + sPIndex1 + "_" + Convert.ToString(nPIndexSeq);

            for (i = 0; i < nEleSum; i++)
            {
                lkOut = lcGateOut[i];
                pd = lkOut.Dst;

                if (!htEventNameTable.ContainsKey(pd.Text))
                {
                    // Each input records its position i and the input count, so 3 inputs get
                    // positions 0, 1 and 2 with nElemCount 3. The casts to short and ushort limit
                    // both values.
                    ptNode.nNodeIndex = (ushort)pd.Index;
                    ptNode.nState = 0;
                    ptNode.sPIndexStr = sPIndexStr;
                    ptNode.nPElemIndex = (short)i;
                    ptNode.nElemCount = (ushort)nEleSum;

                    keyNew = new YtPKeyData();
                    keyNew.sKeyStr = sPIndexStr;
                    keyNew.nIndex = (short)i;
                    keyNew.nElemCount = (short)nEleSum;

                    // The ancestor key list is copied before the new key is added, so the replaced
                    // member's list is left unchanged and each input gets its own list. For
                    // example, two ancestor keys plus this gate's key give nAncePair 3.
                    if (eCurrKey == null)
                    {
                        eAncePKeyList1 = new List<YtPKeyData>();
                    }
                    else
                    {
                        eAncePKeyList1 = new List<YtPKeyData>(eCurrKey);
                    }

                    eAncePKeyList1.Add(keyNew);
                    ptNode.ltAncePKeyList = eAncePKeyList1;

                    nAncePair = eAncePKeyList1.Count;


                    if (pd.Properties["EventType"].Value != null)
                    {
                        int nEventType = Convert.ToInt32(pd.Properties["EventType"].Value);
                        //遍历此列表，将在此节点为故障触发，且出现过的时间加入
                        if ((nEventType == (int)Constants.YtEventType.BOTTOMEVENT ||
                            nEventType == (int)Constants.YtEventType.UNKNOWNEVENT))
                        {
                            //只加在第一个路经中
                            if (i == 0)
                            {
                                // This runs only for the first input, and only when it is a bottom
                                // or unknown event. Every key in its list whose position is 0,
                                // this gate's key included, is tied to the event's workspace index
                                // in m_htDynGateDataIndex unless already present. Example:
                                // ancestor keys at positions 0 and 1 plus this gate's key map the
                                // first key and this gate's key.
                                for (nAleSum = 0; nAleSum < nAncePair; nAleSum++)
                                {
                                    keyPair = eAncePKeyList1[nAleSum];
                                    if(keyPair.nIndex == 0)
                                    {
                                        string sKey = keyPair.sKeyStr;
                                        bIfExist = m_htDynGateDataIndex.ContainsKey(sKey);
                                        if(!bIfExist)
                                        {
                                            /*将路经编码与相关顶事件关联上*/
                                            m_htDynGateDataIndex.Add(sKey, pd.Index);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The input goes straight onto the caller's prefix list.
                    lsCutNodeSet.Add(ptNode);
                }
            }

            // nBeginIndex is not assigned for this set.
            nAceSum = ltPostSet.Count;
            for (i = 0; i < nAceSum; i++)
            {
                lsCutNodeSet.Add(ltPostSet[i]);
            }
            apSet.lsCutNodeSet = lsCutNodeSet;
            apSet.nSetIndex = lsProcessCutSetList.Count;
            lsProcessCutSetList.Add(apSet);
            return lsProcessCutSetList;
        }

        /// <summary>
        /// Keeps the entries of htBaseSimuNodeList for which IfPostOfSpecNode against
        /// m_ndProbImpoRateNode is false for every node sharing the parent event's name, and whose
        /// sub-tree no FDEP trigger ties to the rest. Each key must be a workspace node index with
        /// at least one in-link.
        /// </summary>
        private Hashtable GetSimuNodeListForProbRate(Hashtable htBaseSimuNodeList)
        {
            Hashtable htRet = new Hashtable();

            Node ndScan;
            bool bFind = false;
            List<Node> ltNodeList = null;
            string sCurrName;
            Node ndPre;

            foreach(int nKey in htBaseSimuNodeList.Keys)
            {
                ndScan = WorkspaceCaseFlow.Nodes[nKey];
                // The parent event is the origin of the first in-link. Every node sharing its text
                // is tested, because GetNodeListWithSameName can return several placements of the
                // same event.
                ndPre = ndScan.InLinks[0].Org;
                sCurrName = ndPre.Text;
                ltNodeList = GetNodeListWithSameName(sCurrName);

                bFind = false;
                foreach (Node nd1 in ltNodeList)
                {
                    bFind = IfPostOfSpecNode(m_ndProbImpoRateNode, nd1);
                    if (bFind)
                        break;
                }

                // Kept entries are copied with their original values; the input table is not
                // changed.
                if (!bFind && !IfFdepTriggerReachesOutside(ndScan))
                {
                    htRet.Add(nKey, htBaseSimuNodeList[nKey]);
                }
            }
            return htRet;
        }

        /// <summary>
        /// Scans set nSetIndex of level nLevel, from its nBeginIndex, for a member it can expand.
        /// Returns 1 once AnlyCutSetForSpecTreeNode has appended an expansion that ends the scan.
        /// Returns 0 when the level is not registered or no such expansion happens. Virtual members
        /// are never expanded here.
        /// </summary>
        private int AnlyOneCutSet(int nLevel, int nSetIndex)
        {
            int nRet = 0;
            bool bIfExist = false;
            YtAnlyProOneSet apSet = new YtAnlyProOneSet();
            YtProcessNode pn;
            List<YtAnlyProOneSet> lsProcessCutSetList = null;
            List<YtProcessNode> LTPCutSet = null;
            YtAnlyProLevelNodeSet insap;
            int nLevelLinkCount, i;
            Node nd;
            double dSimuProb = 0;
            int nBeginIndex = 0;
            int nOutLinkCount = 0;
            bool bSimuOrNode = false;

            Hashtable htCondensedMidNodeList = new Hashtable();
            Hashtable htMultiCauseAnceMidNodeList = new Hashtable();

            // With no step entries both tables stay empty, so no gate counts as condensed.
            int nCount = m_ltStepAuxDataList.Count;
            YtStepProbCompAuxData ysp = new YtStepProbCompAuxData();
            if (nCount > 0)
            {
                // In probability-importance mode only the step's condensed nodes that
                // GetSimuNodeListForProbRate keeps count as condensed here.
                ysp = m_ltStepAuxDataList[nCount - 1];
                if (!m_bGetAuxCutSetForProbImpoRate)
                {
                    htCondensedMidNodeList = ysp.htSimuNodeList;
                }
                else
                {
                    //获得此时源事件发生概率度量所需的原先的htSimuNodeList
                    htCondensedMidNodeList = GetSimuNodeListForProbRate(ysp.htSimuNodeList);
                }
                htMultiCauseAnceMidNodeList = ysp.htMultiCauseAnceEventList;
            }


            // The level's sets are held in m_htLevelCutSet[0]; nSetIndex must be a valid position
            // in that list.
            bIfExist = m_htLevelList.ContainsKey(nLevel);
            if (bIfExist)
            {
                insap = (YtAnlyProLevelNodeSet)m_htLevelCutSet[0];
                lsProcessCutSetList = insap.lsProcessCutSetList;
                apSet = lsProcessCutSetList[nSetIndex];
                LTPCutSet = apSet.lsCutNodeSet;
                nLevelLinkCount = LTPCutSet.Count;
                nBeginIndex = apSet.nBeginIndex;

                // Members before nBeginIndex are not scanned; AnlyOneLevelMinCutSet can move
                // nBeginIndex back to reach them.
                for (i = nBeginIndex; i < nLevelLinkCount; i++)
                {
                    pn = LTPCutSet[i];
                    if (pn.nNodeIndex < 10000)
                    {
                        int nSum;
                        nd = this.WorkspaceCaseFlow.Nodes[pn.nNodeIndex];
                        Node.LinksCollection lc = nd.OutLinks;
                        nOutLinkCount = lc.Count;

                        // In condensed mode a member with a gate takes one of two paths. It is
                        // expanded when the sub-tree of the gate beneath it is not independent;
                        // otherwise it keeps its place and its probability at m_dTimePoint is
                        // stored.
                        if (m_bNeedCondensed)
                        {
                            if (nOutLinkCount > 0)
                            {

                                Link lk = lc[0];

                                Node ndGateAfterPri = lk.Dst;

                                int ntmpRet = GetSonTreeIndependentState(
                                                        ndGateAfterPri, htMultiCauseAnceMidNodeList);

                                //0表示不是相互独立
                                if (ntmpRet == 0)
                                {
                                    nSum = AnlyCutSetForSpecTreeNode(nd, nLevel, nSetIndex,
                                                                        i, LTPCutSet);
                                    // An expansion ends the scan only when its gate is not in the
                                    // condensed list. Otherwise the scan goes on to later members
                                    // of the same set with nRet unchanged.
                                    if (nSum > 0)
                                    {
                                        lk = lc[0];
                                        Node ndOut = lk.Dst;
                                        //0表示还没有此中间事件节点
                                        if (htCondensedMidNodeList.ContainsKey(ndOut.Index))
                                        {
                                            continue;
                                        }
                                        else
                                        {
                                            nRet = 1;
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    // The probability is computed once per node index; later scans
                                    // reuse the stored value.
                                    if (!m_htCondensedSonTreeProbList.ContainsKey(nd.Index))
                                    {
                                        dSimuProb = GetSpecMiddleEventProbByBTVT(nd, m_dTimePoint);
                                        m_htCondensedSonTreeProbList.Add(nd.Index, dSimuProb);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Outside condensed mode every workspace member is tried. The
                            // exception is probability-importance mode, which skips members whose
                            // text is in m_htProbImpoCondensedList or whose index already has a
                            // condensed probability.
                            bSimuOrNode = true;
                            if (m_bGetAuxCutSetForProbImpoRate)
                            {
                                if (m_htProbImpoCondensedList.ContainsKey(nd.Text))
                                    bSimuOrNode = false;
                                else if (m_htCondensedSonTreeProbList.ContainsKey(nd.Index))
                                    bSimuOrNode = false;
                            }
                            if (!bSimuOrNode)
                                continue;

                            nSum = AnlyCutSetForSpecTreeNode(nd, nLevel, nSetIndex,
                                                                        i, LTPCutSet);
                            // A leaf expanded through an FDEP trigger has no out-link, so its
                            // expansion ends the scan with 1.
                            if (nSum > 0)
                            {
                                //0表示还没有此中间事件节点; an event forced by an FDEP trigger has no gate
                                if (nOutLinkCount > 0 && htCondensedMidNodeList.ContainsKey(lc[0].Dst.Index))
                                {
                                    continue;
                                }
                                else
                                {
                                    nRet = 1;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return nRet;
        }
        /// <summary>
        /// Returns the position of the first member before nBeginIndex whose Level is greater than
        /// that of the member at nBeginIndex, or -1 if there is none. Example: levels 3, 5, 2 with
        /// nBeginIndex 2 return 0, since 3 exceeds 2. nBeginIndex must be a valid member position.
        /// Virtual members take nLevel from the latest step's OR-merged table, or the default level
        /// when absent.
        /// </summary>
        private int GetFirstDeeperNodeInCutSet(YtAnlyProOneSet apSet)
        {
            int nFirstDeeperIndex = -1;

            YtProcessNode ydn;
            int i;
            List<YtProcessNode> ltCurrCutSet = apSet.lsCutNodeSet;
            int nBeginIndex = apSet.nBeginIndex;
            int nLevel, nScanLevel;

            Node nd;

            ydn = ltCurrCutSet[nBeginIndex];
            if (ydn.nNodeIndex < 10000)
            {
                nd = this.WorkspaceCaseFlow.Nodes[ydn.nNodeIndex];
                nLevel = Convert.ToInt16(nd.Properties["Level"].Value);
            }
            else
            {
                nLevel = GetVirualNodeDataByIndex(ydn.nNodeIndex-10000).nLevel;
            }

            for (i = 0; i < nBeginIndex; i++)
            {
                ydn = ltCurrCutSet[i];
                if (ydn.nNodeIndex < 10000)
                {
                    nd = this.WorkspaceCaseFlow.Nodes[ydn.nNodeIndex];
                    nScanLevel = Convert.ToInt16(nd.Properties["Level"].Value);
                }
                else
                {
                    nScanLevel = GetVirualNodeDataByIndex(ydn.nNodeIndex - 10000).nLevel;
                }

                if (nScanLevel > nLevel)
                {
                    nFirstDeeperIndex = i;
                    break;
                }
            }
            return nFirstDeeperIndex;
        }
        /// <summary>
        /// Processes every set of level nLevel in order. A set that AnlyOneCutSet expands is
        /// represented in the next level by its expansion; any other set moves there as it stands.
        /// Returns 1 when another pass is needed, because some set was expanded or had its
        /// nBeginIndex moved back. Returns 0 otherwise, including for a missing or empty level.
        /// </summary>
        private int AnlyOneLevelMinCutSet(int nLevel)
        {
            int nRet = 0;
            bool bIfExist = false;
            YtAnlyProOneSet apSet = new YtAnlyProOneSet();
            List<YtAnlyProOneSet> lsProcessCutSetList = null;
            YtAnlyProLevelNodeSet insap;
            YtAnlyProLevelNodeSet closeap;
            List<YtAnlyProOneSet> LSCloseProcessCutSet = null;
            int nListRow, i;
            int nRetTmp;
            int nFirstDeeperIndex = -1;

            bIfExist = m_htLevelList.ContainsKey(nLevel);
            if (bIfExist)
            {
                insap = (YtAnlyProLevelNodeSet)m_htLevelCutSet[0];
                lsProcessCutSetList = insap.lsProcessCutSetList;
                nListRow = lsProcessCutSetList.Count;
                if (nListRow > 0)
                {
                    // The level message is sent once per non-empty level, and the progress message
                    // after every 500th set, e.g. at sets 500 and 1000 of 1200.
                    this.SendMsgToMainForm(WorkspaceForm.YT_PARSE_CUTSET_LEVEL_MESSAGE, nLevel, 0);
                    for (int j = 0; j < nListRow; j++)
                    {
                        if((j+1)%500 == 0)
                            this.SendMsgToMainForm(WorkspaceForm.YT_PARSE_CUTSET_SEQ_MESSAGE,nListRow, j + 1);
                        apSet = lsProcessCutSetList[j];
                        // Expansions triggered by AnlyOneCutSet are appended to the next level
                        // directly, so only sets it leaves alone are moved below.
                        nRetTmp = AnlyOneCutSet(nLevel, j);
                        if (nRetTmp > 0)
                            nRet = 1;
                        else
                        {
                            // Outside condensed mode, and only while no earlier set of this pass
                            // has returned 1, a deeper member before nBeginIndex moves nBeginIndex
                            // back to it and requests another pass.
                            if (!m_bNeedCondensed && nRet == 0)
                            {
                                nFirstDeeperIndex = GetFirstDeeperNodeInCutSet(apSet);
                                if (nFirstDeeperIndex >= 0)
                                {
                                    // The moved nBeginIndex is kept in the set carried to the next
                                    // level.
                                    apSet.nBeginIndex = nFirstDeeperIndex;
                                    nRet = 1;
                                }
                            }

                            // The unexpanded set is appended to the next level's list, which is
                            // created and registered in m_htLevelList on first use.
                            // m_htLevelCutSet[1] is then set to the updated holder.
                            if (m_htLevelList.ContainsKey(nLevel + 1))
                            {
                                closeap = (YtAnlyProLevelNodeSet)m_htLevelCutSet[1];
                                LSCloseProcessCutSet = closeap.lsProcessCutSetList;
                            }
                            else
                            {
                                LSCloseProcessCutSet = new List<YtAnlyProOneSet>();
                                closeap = new YtAnlyProLevelNodeSet();
                                m_htLevelList.Add(nLevel + 1, 1);
                            }
                            LSCloseProcessCutSet.Add(apSet);
                            
                            closeap.lsProcessCutSetList = LSCloseProcessCutSet;

                            m_htLevelCutSet[1] = closeap;
                        }
                    }
                }
            }
            return nRet;
        }

        /// <summary>
        /// Returns true when ndPre is null or when ndCurr's Level is greater than ndPre's; e.g.
        /// levels 2 then 3 give true, and 3 then 3 give false. Levels are read with
        /// Convert.ToInt16, so they must fit a short.
        /// </summary>
        private bool IfRuntoDeeperLevel(Node ndPre, Node ndCurr)
        {
            bool bIfRet = false;
            int nLevel1, nLevel2;

            if (ndPre != null)
            {
                nLevel1 = Convert.ToInt16(ndPre.Properties["Level"].Value);
                nLevel2 = Convert.ToInt16(ndCurr.Properties["Level"].Value);
                if (nLevel2 > nLevel1)
                    bIfRet = true;
            }
            else
                bIfRet = true;
            return bIfRet;
        }
    }
}
