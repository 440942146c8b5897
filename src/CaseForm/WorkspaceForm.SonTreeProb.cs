/*
 * Computes probabilities, independence data and layout positions over the event graph held in
 * WorkspaceCaseFlow.Nodes. In that graph node 0 leads through its first out-link to the top gate,
 * and event nodes hang below gates. GetAllPartSonTreeList walks the top gate's event children,
 * fills the shared name, index and repeated-name tables, and caches one YtPartSonTreeData per
 * intermediate event name through recursive GetOnePartSonTreeData calls before deriving
 * independence states. GetSpecMiddleEventProbByBTVT saves the member simulation tables, gathers
 * the basic events tied to one event, pushes step data, runs PassThroughOneLevelNodeForBTVT and
 * then restores the saved state.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Management;
using WeifenLuo.WinFormsUI.Docking;

using pledit.Flow;

using Alrerel.Graph;
using WeifenLuo.WinFormsUI.Docking;
using pledit.CaseForm;


using System.Resources;
using System.Drawing.Text;



namespace pledit.CaseForm
{
    public partial class WorkspaceForm : WeifenLuo.WinFormsUI.Docking.DockContent
    {
        // add on 2013-11-10, to get the probability of specified multi-mode event
        // here we will use BTVT
        public double GetSpecMiddleEventProbByBTVT(Node ndSpecEventNode, double dTimePoint)
        {
            double dEventProb = -1;
            int nNodeType = -1;
            int nFlagState = -1;
            string sEventName = "";
            // htNormalEventMsg maps an event name to the node index first seen with it.
            // htRepNeedEventList maps a node index to its name for every copy of a repeated name
            // that is handled as a multi-cause event. htNormEventList maps a node index to the
            // node for the basic events that pass the filter below.
            Hashtable htNormalEventMsg = new Hashtable();
            Hashtable htRepNeedEventList = new Hashtable();
            Hashtable htNormalFlgNodeMsg = new Hashtable();
            Hashtable htRepNeedFlgList = new Hashtable();
            Hashtable htNormEventList = new Hashtable();
            int nAllNodeCount = 0;
            int i;
            int nCurNodeInx = -1;
            Node ndTemp;
            int nFatherNodeInx = -1;

            // Shallow clones of the three member tables are kept so that the caller's simulation
            // state, which the clears below wipe, can be put back once the sub-tree probability is
            // known. The restore reassigns these clones rather than copying entries back.
            Hashtable htHistSimuNodeList = (Hashtable)m_htSimuNodeList.Clone();
            Hashtable htHistPassedGateNode = (Hashtable)m_htPassedGateNode.Clone();
            Hashtable htHistDepenGateNodeList = (Hashtable)m_htDependentGateNodeList.Clone();

            YtStepProbCompAuxData stepAuxData = new YtStepProbCompAuxData();
            List<Node> ltMultiCauseEventList;
            bool bIfParEvent = false;

            // The flag and the top event stay set for the whole computation, and the flag is
            // cleared again just before returning.
            m_bGettingSonTreeProb = true;
            m_ndSonTreeTopNodeEvent = ndSpecEventNode;
            // refresh the simulation node list
            m_htSimuNodeList.Clear();

            // refresh the passed gate node list
            // atfer the simulation, clean it out.
            m_htPassedGateNode.Clear();

            // refresh the passed gate node list
            // atfer the simulation, clean it out.
            m_htDependentGateNodeList.Clear();
            GetFdepEventList();
            // The requested time point is stored in the member field as well as passed on.
            // GetSpecDynGateSparePartList divides by m_dTimePoint when it turns probabilities into
            // rates.
            m_dTimePoint = dTimePoint;

            m_ndTargetNode = null;

            // Every node in the flow is scanned, not just those reachable from the requested
            // event. IfPostOfSpecNode(ndTemp, ndSpecEventNode) decides which nodes take part.
            nAllNodeCount = WorkspaceCaseFlow.Nodes.Count;

            for (i = 0; i < nAllNodeCount; i++)
            {
                ndTemp = WorkspaceCaseFlow.Nodes[i];
                // add on 2015-11-25
                bIfParEvent = IfPostOfSpecNode(ndTemp, ndSpecEventNode);
                if (bIfParEvent)
                {
                    // now get all the events
                    if (((Node)ndTemp).Properties["NodeType"].Value != null)
                    {
                        // Only event nodes are collected; gate nodes pass through this test
                        // without effect, and a node with no NodeType value is skipped by the
                        // check above.
                        nNodeType = Convert.ToInt32(((Node)ndTemp).Properties["NodeType"].Value);
                        // event node is the base event node of event tree
                        // gate node is the middle event or middle gate node of event tree
                        if (nNodeType == Constants.YT_EVENT_NODE)
                        {
                            sEventName = ((Node)ndTemp).Text;
                            nCurNodeInx = (int)ndTemp.Index;
                            // EventType splits events into basic ones (terminator, normal or
                            // dynamic), which are collected by index, and intermediate ones, which
                            // only take part in the repeated-name bookkeeping.
                            nFlagState = Convert.ToInt32(((Node)ndTemp).Properties["EventType"].Value);

                            // basic event
                            if ((nFlagState == Constants.YT_NODE_STATE_TERMINATOR) ||
                                (nFlagState == Constants.YT_NODE_STATE_NORMAL) ||
                                (nFlagState == Constants.YT_NODE_STATE_DYNAMIC))
                            {
                                // Hashtable.Add throws ArgumentException on an existing key, so
                                // each node index must reach this line at most once.
                                htNormEventList.Add(nCurNodeInx, ndTemp);

                                // add to event name list
                                if (!(htNormalEventMsg.ContainsKey(sEventName)))
                                {
                                    // The first node seen with a name becomes the reference entry;
                                    // later nodes with the same name fall to the else branch.
                                    htNormalEventMsg.Add(sEventName, nCurNodeInx);
                                }
                                else
                                {
                                    // A repeated name whose first-seen index is already in
                                    // htRepNeedEventList has been expanded before, so the group is
                                    // handled once no matter how many further copies appear.
                                    nFatherNodeInx = Convert.ToInt32(htNormalEventMsg[sEventName]);
                                    if (!(htRepNeedEventList.ContainsKey(nFatherNodeInx)))
                                    {
                                        // When IfHaveSameFatherEventName reports the two copies as
                                        // sharing a parent name, the name is not treated as a
                                        // multi-cause event; otherwise every node with that name
                                        // is examined.
                                        bIfParEvent = IfHaveSameFatherEventName(nFatherNodeInx, nCurNodeInx);
                                        if (!bIfParEvent)
                                        {
                                            ltMultiCauseEventList = GetNodeListWithSameName(sEventName);
                                            foreach (Node ndEvent in ltMultiCauseEventList)
                                            {
                                                // The two copies already met are added
                                                // unconditionally, and other copies only if they
                                                // pass the same IfPostOfSpecNode filter. For
                                                // example, with name A at indices 3, 7 and 12,
                                                // reaching 7 after 3 adds 3 and 7, and 12 joins only
                                                // if it passes the filter.
                                                if ((ndEvent.Index != nCurNodeInx) && (ndEvent.Index != nFatherNodeInx))
                                                {
                                                    bIfParEvent = IfPostOfSpecNode(ndEvent, ndSpecEventNode);
                                                    if (bIfParEvent)
                                                    {
                                                        htRepNeedEventList.Add(ndEvent.Index, sEventName);
                                                    }
                                                }
                                                else
                                                {
                                                    htRepNeedEventList.Add(ndEvent.Index, sEventName);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (nFlagState == Constants.YT_NODE_STATE_INTERMEDIATE)
                            {
                                // add to event name list
                                if (!(htNormalEventMsg.ContainsKey(sEventName)))
                                {
                                    // Intermediate events follow the same repeated-name rules as
                                    // basic events but are never added to htNormEventList, so only
                                    // basic events are fed to the level pass.
                                    htNormalEventMsg.Add(sEventName, nCurNodeInx);
                                }
                                else
                                {
                                    nFatherNodeInx = Convert.ToInt32(htNormalEventMsg[sEventName]);
                                    if (!(htRepNeedEventList.ContainsKey(nFatherNodeInx)))
                                    {
                                        bIfParEvent = IfHaveSameFatherEventName(nFatherNodeInx, nCurNodeInx);
                                        if (!bIfParEvent)
                                        {
                                            ltMultiCauseEventList = GetNodeListWithSameName(sEventName);
                                            foreach (Node ndEvent in ltMultiCauseEventList)
                                            {
                                                if ((ndEvent.Index != nCurNodeInx) && (ndEvent.Index != nFatherNodeInx))
                                                {
                                                    bIfParEvent = IfPostOfSpecNode(ndEvent, ndSpecEventNode);
                                                    if (bIfParEvent)
                                                    {
                                                        htRepNeedEventList.Add(ndEvent.Index, sEventName);
                                                    }
                                                }
                                                else
                                                {
                                                    htRepNeedEventList.Add(ndEvent.Index, sEventName);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            {
                // The repeated events found above are expanded by GetMultiCauseAnceList into one
                // table, which is both stored in the step data and passed to the level pass.
                Hashtable htMultiCauseAnceEventList = GetMultiCauseAnceList(htRepNeedEventList);

                // Fresh tables give the nested pass its own working state. The entry is appended
                // to m_ltStepAuxDataList and removed again after the pass, so the list behaves as
                // a stack of nested sub-tree computations.
                stepAuxData.htSimuNodeList = new Hashtable();
                stepAuxData.htDepentSonTreeNodeList = new Hashtable();
                stepAuxData.ndTopMode = ndSpecEventNode;
                stepAuxData.htPassedGateNode = new Hashtable();
                stepAuxData.htMultiCauseAnceEventList = htMultiCauseAnceEventList;
                stepAuxData.htOrSimuNodeList = new Hashtable();
                m_ltStepAuxDataList.Add(stepAuxData);

                // The basic-event table is passed for both of the first two parameters and the
                // last argument is false; the returned value becomes the result of this method.
                dEventProb = PassThroughOneLevelNodeForBTVT(htNormEventList, htNormEventList, htMultiCauseAnceEventList, dTimePoint, false);

                // Reassigning the saved clones puts back the caller's tables and drops whatever
                // the pass left in the cleared ones.
                m_htPassedGateNode = htHistPassedGateNode;
                m_htSimuNodeList = htHistSimuNodeList;
                m_htDependentGateNodeList = htHistDepenGateNodeList;
                m_bGettingSonTreeProb = false;
                nAllNodeCount = m_ltStepAuxDataList.Count;
                // RemoveAt on Count - 1 pops the entry appended above. That holds only if the pass
                // leaves the list with the length it found; an empty list here would throw
                // ArgumentOutOfRangeException.
                m_ltStepAuxDataList.RemoveAt(nAllNodeCount - 1);

                return dEventProb;
            }
        }

        #region Algorithms for tree maintain process
        /// <summary>
        /// Returns the Y coordinate for a new child of ndParEventNode, or 0 when that node has no
        /// out-links. It follows the first out-link to the gate below. When that gate already has
        /// children it aligns with the last of them; otherwise it borrows the Y of a nearby cousin
        /// pair, and as a last resort it places the node one level below the parent.
        /// </summary>
        private int GetLocYForNewNode(Node ndParEventNode)
        {
            int nLocY = 0;
            int nCount = 0;
            Node ndDown;
            Node.LinksCollection ltLink = ndParEventNode.OutLinks;
            PointF ptLoc;
            int nGateType;
            NodePair parAndBrother;
            Node ndFather;
            Node ndBrohter;
            Link firstLink;
            PointF ptCareLoc;
            RectangleF rcGraph;
            int w, h;

            nCount = ltLink.Count;
            if (nCount > 0)
            {
                firstLink = ltLink[0];
                ndDown = firstLink.Dst;
                Node.LinksCollection m_ltLink = ndDown.OutLinks;
                // A missing GateType converts to 0. An FDEP gate with a single child is treated
                // like an empty gate, so that one child is not used for alignment.
                nGateType = Convert.ToInt32(ndDown.Properties["GateType"].Value);
                nCount = m_ltLink.Count;
                if ((nCount > 1) || ((nCount == 1) && (nGateType != Constants.YT_GATE_FDEP)))
                {
                    // The last out-link's destination gives the row, so the new node lines up with
                    // the siblings already under the gate.
                    Link firstLastLink = m_ltLink[nCount - 1];
                    Node firstLastNode = firstLastLink.Dst;
                    ptLoc = firstLastNode.Location;
                    nLocY = (int)ptLoc.Y;
                }
                else
                {
                    // now try to get the cousin node of current node
                    parAndBrother = GetNearestCousionNode(ndParEventNode);
                    // A node's Tag must hold a boxed int, since the casts below unbox it and throw
                    // on null or any other type. The father is tried first, and the brother only
                    // while no non-zero Y has been found.
                    ndFather = parAndBrother.ndFirst;
                    ndBrohter = parAndBrother.ndSecond;
                    if ((int)ndFather.Tag > 0)
                    {
                        ptCareLoc = ndFather.Location;
                        nLocY = (int)ptCareLoc.Y;
                    }
                    if ((nLocY == 0) && ((int)ndBrohter.Tag > 0))
                    {
                        ptCareLoc = ndBrohter.Location;
                        nLocY = (int)ptCareLoc.Y;
                    }
                    // The fallback stacks the parent's top, its height, the event-to-gate gap, the
                    // gate height and one tree level. A parent at Y 100 with height 40 gives 140
                    // plus those three constants. A borrowed Y of exactly 0 also falls through to
                    // this case.
                    if (nLocY == 0)
                    {
                        ptCareLoc = ndParEventNode.Location;
                        w = Convert.ToInt32(ptCareLoc.Y);
                        rcGraph = ndParEventNode.Rect;
                        h = Convert.ToInt32(rcGraph.Height);
                        nLocY = w + h + Constants.YT_EVENT_GATE_SEP + Constants.YT_GATE_NODE_HEIGHT;
                        nLocY = nLocY + Constants.YT_TREE_LEVELHEITH;
                    }
                }
            }

            return nLocY;
        }
        #endregion
        
        #region Algorithm for new dynamic gate items

        // get the spare part list for the specified hot standby or spare part gate
        private Hashtable GetSpecDynGateSparePartList(Node ndCurrDynGate, int nGateType)
        {
            // Builds a table from spare-part name to SparePartData for a sequence-AND, hot
            // standby, warm standby or spare gate; any other gate type returns an empty table. The
            // first child of the gate is its main part, and every later child is recorded as a
            // spare.
            SparePartData spa;
            Hashtable htSpareList = new Hashtable();
            Hashtable htMainPartList = new Hashtable();

            Node ndTemp;
            string sPartName;
            Node ndPart;
            double p = 0, q = 0, sp = 0, sq = 0;
            string sMainPartName;
            Node.LinksCollection ltLink = ndCurrDynGate.OutLinks;
            int nCount = 0;

            // spa is a value type, since its fields are assigned without construction. Each Add
            // below therefore stores a boxed copy, and later changes to spa do not reach entries
            // already in the table.
            spa.sPartName = "";
            spa.dSleepFactor = 0;
            spa.htMainPartList = htMainPartList;

            if ((nGateType == (int)Constants.YtLogicGateType.YTDYNSEQANDGATE) ||
                (nGateType == Constants.YT_GATE_HOTSTANDBY) ||
                (nGateType == Constants.YT_GATE_WARMSTANDBY) ||
                (nGateType == Constants.YT_GATE_SPARESPARE))
            {
                foreach (Link l in ltLink)
                {
                    // The first child seeds the main-part table carried by the first spare. Each
                    // later spare's main-part table names the part just before it: children P, S1,
                    // S2 give S1 -> {P} and S2 -> {S1}.
                    if (nCount == 0)
                    {
                        ndTemp = l.Dst;
                        sMainPartName = ndTemp.Text;
                        htMainPartList.Add(sMainPartName, nGateType);
                        spa.htMainPartList = htMainPartList;
                    }
                    else
                    {
                        ndPart = l.Dst;
                        sPartName = ndPart.Text;
                        spa.sPartName = sPartName;

                        if (nGateType == Constants.YT_GATE_WARMSTANDBY)
                        {
                            if (m_nDataMode == Constants.YT_DATA_MODE_PROB)
                            {
                                p = Convert.ToDouble(((Node)ndPart).Properties["Prob"].Value);
                                // In probability mode the probability at the time point is turned
                                // into a constant rate with -ln(1 - p) / t. With p = 0.1 and t =
                                // 1000 this gives about 1.054e-4. A p of 1 or a zero time point
                                // yields infinity or NaN rather than an exception.
                                sp = -Math.Log(1 - p) / m_dTimePoint;

                                // The dormant probability is converted the same way, and the sleep
                                // factor is dormant rate over active rate. With q = 0.05 and the
                                // values above, that is about 5.13e-5 / 1.054e-4, or roughly 0.49.
                                q = Convert.ToDouble(((Node)ndPart).Properties["DormProb"].Value);
                                sq = -Math.Log(1 - q) / m_dTimePoint;
                            }
                            // for the failure rate data mode
                            else
                            {
                                // In rate mode the active and dormant rates are read directly from
                                // Lamda and DormLamda, with no time point involved.
                                sp = Convert.ToDouble(((Node)ndPart).Properties["Lamda"].Value);
                                sq = Convert.ToDouble(((Node)ndPart).Properties["DormLamda"].Value);
                            }
                            // calculate the sleep factor for current spare part
                            spa.dSleepFactor = sq / sp;
                        }
                        else
                        {
                            // Gate types other than warm standby get a sleep factor of 0.
                            spa.dSleepFactor = 0;
                        }

                        // Keys are part names, so two spares with the same name under one gate
                        // make Hashtable.Add throw ArgumentException.
                        htSpareList.Add(sPartName, spa);
                        // The next spare takes over from this one: its main part is this spare.
                        htMainPartList = new Hashtable();
                        htMainPartList.Add(sPartName, nGateType);
                        spa.htMainPartList = htMainPartList;
                    }
                    // From here on nCount stays 1, so only the first link is taken as the gate's
                    // main part.
                    nCount = nCount = 1;
                }
            }

            return htSpareList;
        }

        /// <summary>
        /// For every choice of nLevel sets from lsBaseAllCombine, takes the product of the
        /// probabilities of all events in the union of the chosen sets, and sums these products;
        /// each set lists indices into ltEventProbList. The sum has the form of the nLevel-th term
        /// of an inclusion–exclusion expansion with independent events. Returns -1 when
        /// GetCombinationList yields no combination.
        /// </summary>
        private double ComSpecLevStepValForDecGate(int nLevel,
            List<List<short>> lsBaseAllCombine, List<double> ltEventProbList)
        {
            double dResult = 0;
            int i = 0;
            short nEventInx = 0;
            List<short> ltTempCombin = new List<short>();
            List<short> ltTempEvents = new List<short>();
            int j;
            int nEventCount = 0;
            double x = 0;
            int m;
            List<short> ltCurEvents;
            
            nEventCount = lsBaseAllCombine.Count;

            // Set positions 0 to Count - 1 are listed, so GetCombinationList chooses which sets to
            // combine, not which events.
            for (nEventInx = 0; nEventInx < nEventCount; nEventInx++)
                ltTempCombin.Add(nEventInx);

            List<List<short>> ltCareList = GetCombinationList(ltTempCombin, nLevel);
            Hashtable htThisCombin = new Hashtable();
            i = ltCareList.Count;
            if (i > 0)
            {
                for (nEventInx = 0; nEventInx < i; nEventInx++)
                {
                    ltTempEvents = ltCareList[nEventInx];
                    // htThisCombin is cleared for each combination and used as a set, so an event
                    // shared by two chosen sets is multiplied in only once. With sets {0,1} and
                    // {1,2} and probabilities 0.1, 0.2, 0.3, level 1 gives 0.02 + 0.06 = 0.08, and
                    // level 2 gives the single union {0,1,2}, which is 0.006.
                    htThisCombin.Clear();
                    for (j = 0; j < nLevel; j++)
                    {
                        m = ltTempEvents[j];
                        ltCurEvents = lsBaseAllCombine[m];
                        for (int k = 0; k < ltCurEvents.Count; k++)
                        {
                            int nKey = ltCurEvents[k];
                            if (!htThisCombin.ContainsKey(nKey))
                                htThisCombin.Add(nKey, 1);
                        }
                    }
                    x = 1;
                    foreach (int nEvenInx in htThisCombin.Keys)
                    {
                        double dValue = ltEventProbList[nEvenInx];
                        x = x * dValue;
                    }
                    dResult = dResult + x;
                }
            }
            else
            {
                // -1 marks a level with no combinations; a real sum of probabilities in [0, 1] is
                // never negative, so callers can tell the two apart.
                dResult = -1;
            }
            
            // ltCareList is local, so clearing and trimming it only releases the combination lists
            // early and does not affect callers.
            ltCareList.Clear();
            ltCareList.TrimExcess();
            ltCareList = null;

            return dResult;
        }
        #endregion

        #region To get the son tree independence

        
        

        // merge the keys of the second hashtable into the first one
        // and return the first one.
        private Hashtable CombinTwoStrKeyHashtable(Hashtable htTable1, Hashtable htTable2)
        {
            // htReturn is the same object as htTable1, so the first table is changed in place and
            // every reference to it sees the merged keys. On a shared key the first table's value
            // is kept. Every key of htTable2 must be a string, or the foreach cast throws.
            Hashtable htReturn = htTable1;
            foreach (string sKey in htTable2.Keys)
            {
                if (!htTable1.ContainsKey(sKey))
                    htReturn.Add(sKey, htTable2[sKey]);
            }

            return htReturn;
        }
        // add on 2013-10-24
        // to get the event list below this node
        private YtPartSonTreeData GetOnePartSonTreeData(Node ndCurrSonTop)
        {
            // Returns the cached son-tree data for the name of ndCurrSonTop, building it on the
            // first request. Building follows the first out-link to the gate below and registers
            // every basic-event child in the shared base, name and repeated-name tables and in the
            // bottom-name list. It recurses into intermediate children and merges their bottom
            // names. A later request for a name already cached only appends the node's index.
            int nTemInx = (int)ndCurrSonTop.Index;
            YtPartSonTreeData sonTreeData;
            List<int> ltNodeIndexList;
            int nGateType;
            string sEventName = ((Node)ndCurrSonTop).Text;
            int nNodeType, nFlagState;
            Node ndSonTempTop;
            Hashtable htDownEventList = new Hashtable();
            Hashtable htBotEvenyList = new Hashtable();
            int nIndeState;
            int nInx;
            int nOutCount;
            Link ndLink;
            Node ndSonRoot;

            if (!(m_htPartSonTreeDataList.ContainsKey(sEventName)))
            {
                Node.LinksCollection ltOutLink = ndCurrSonTop.OutLinks;
                nOutCount = ltOutLink.Count;

                htDownEventList = new Hashtable();
                htBotEvenyList = new Hashtable();

                // ltOutLink[0] requires at least one out-link; an uncached event with none makes
                // the indexer throw.
                Link ndFirstLink = ltOutLink[0];
                ndSonRoot = ndFirstLink.Dst;
                Node.LinksCollection ltFirstLevelLink = ndSonRoot.OutLinks;
                foreach (Link ndFirstLink1 in ltFirstLevelLink)
                {
                    ndSonTempTop = ndFirstLink1.Dst;
                    if (((Node)ndSonTempTop).Properties["NodeType"].Value != null)
                    {
                        nNodeType = Convert.ToInt32(((Node)ndSonTempTop).Properties["NodeType"].Value);

                        if (((Node)ndSonTempTop).Properties["NodeType"].Value != null)
                        {
                            nNodeType = Convert.ToInt32(((Node)ndSonTempTop).Properties["NodeType"].Value);
                            if (nNodeType == Constants.YT_EVENT_NODE)
                            {
                                nFlagState = Convert.ToInt32(((Node)ndSonTempTop).Properties["EventType"].Value);
                                nTemInx = (int)ndSonTempTop.Index;
                                sEventName = ((Node)ndSonTempTop).Text;

                                // basic event
                                if ((nFlagState == Constants.YT_NODE_STATE_TERMINATOR) ||
                                    (nFlagState == Constants.YT_NODE_STATE_NORMAL) ||
                                    (nFlagState == Constants.YT_NODE_STATE_DYNAMIC))
                                {
                                    // Shared tables are filled behind ContainsKey guards, so
                                    // meeting the same node through several parents does not
                                    // throw.
                                    if (!(m_ltBaseEventNodeList.ContainsKey(nTemInx)))
                                        m_ltBaseEventNodeList.Add(nTemInx, ndSonTempTop);
                                    if (!(m_htEventNameList.ContainsKey(sEventName)))
                                    {
                                        m_htEventNameList.Add(sEventName, nTemInx);
                                    }
                                    else
                                    {
                                        // For a repeated name both the current index and the
                                        // first-seen index are recorded, so every occurrence ends
                                        // up in m_htRepNameEventList: name B met at 5 and then at
                                        // 9 leaves {5: B, 9: B}.
                                        if (!(m_htRepNameEventList.ContainsKey(nTemInx)))
                                        {
                                            m_htRepNameEventList.Add(nTemInx, sEventName);
                                        }
                                        nInx = Convert.ToInt32(m_htEventNameList[sEventName]);
                                        if (!(m_htRepNameEventList.ContainsKey(nInx)))
                                        {
                                            m_htRepNameEventList.Add(nInx, sEventName);
                                        }
                                    }
                                    // htDownEventList keeps one index per name, the first one met
                                    // under this gate.
                                    if (!(htDownEventList.ContainsKey(sEventName)))
                                    {
                                        htDownEventList.Add(sEventName, nTemInx);
                                    }
                                }
                                else if (nFlagState == Constants.YT_NODE_STATE_INTERMEDIATE)
                                {
                                    if (!(m_htEventNameList.ContainsKey(sEventName)))
                                    {
                                        m_htEventNameList.Add(sEventName, nTemInx);
                                    }
                                    else
                                    {
                                        if (!(m_htRepNameEventList.ContainsKey(nTemInx)))
                                        {
                                            m_htRepNameEventList.Add(nTemInx, sEventName);
                                        }
                                        nInx = Convert.ToInt32(m_htEventNameList[sEventName]);
                                        if (!(m_htRepNameEventList.ContainsKey(nInx)))
                                        {
                                            m_htRepNameEventList.Add(nInx, sEventName);
                                        }
                                    }
                                    // Recursion caches the child's data before this node's entry
                                    // is added, so deeper names reach m_htPartSonTreeDataList
                                    // first. The child's bottom names are merged in without
                                    // overwriting names already present.
                                    sonTreeData = GetOnePartSonTreeData(ndSonTempTop);
                                    htBotEvenyList = sonTreeData.htBotEventNameList;
                                    htDownEventList = CombinTwoStrKeyHashtable
                                        (htDownEventList, htBotEvenyList);
                                }
                            }
                        }
                    }
                }

                // sEventName and nTemInx were reused for the children, so the top node's name and
                // index are read again before the entry is built.
                sEventName = ((Node)ndCurrSonTop).Text;
                nTemInx = (int)ndCurrSonTop.Index;

                sonTreeData = new YtPartSonTreeData();
                sonTreeData.bIfDyn = false;
                // nIndeState starts at -1, meaning not yet determined; GetSpeMidEventNodeIndState
                // returns any cached value of 0 or more as it stands.
                sonTreeData.nIndeState = -1;
                sonTreeData.sEventName = sEventName;

                ltNodeIndexList = new List<int>();
                ltNodeIndexList.Add(nTemInx);
                sonTreeData.ltNodeIndexList = ltNodeIndexList;

                // add on 2013-10-31
                sonTreeData.htBotEventNameList = htDownEventList;

                m_htPartSonTreeDataList.Add(sEventName, sonTreeData);
            }
            else
            {
                // A name seen again from another position adds that node's index to the existing
                // list, so the list holds the indices where the name was met.
                sonTreeData = (YtPartSonTreeData)m_htPartSonTreeDataList[sEventName];

                ltNodeIndexList = sonTreeData.ltNodeIndexList;
                ltNodeIndexList.Add(nTemInx);
                ltNodeIndexList.Add(nTemInx);
                sonTreeData.ltNodeIndexList = ltNodeIndexList;

                // Writing the value back keeps the cache current even if YtPartSonTreeData is a
                // value type, since the cast above would then give a copy.
                m_htPartSonTreeDataList[sEventName] = sonTreeData;

            }
            return sonTreeData;
        }

        /// <summary>
        /// Returns the independence state for the son tree named by ndMiddEvent. That is the cached
        /// state when it is 0 or more; otherwise it is derived from the first of the name's indexed
        /// nodes that has an out-link. Returns -1 when the name has no cached data or no rule below
        /// applies.
        /// </summary>
        private int GetSpeMidEventNodeIndState(Node ndMiddEvent)
        {
            int nIndeState = -1;
            string sEventName = ((Node)ndMiddEvent).Text;
            sEventName = ((Node)ndMiddEvent).Text;
            if (m_htPartSonTreeDataList.ContainsKey(sEventName))
            {
                YtPartSonTreeData sonTree = (YtPartSonTreeData)(m_htPartSonTreeDataList[sEventName]);
                if (sonTree.nIndeState >= 0)
                    nIndeState = sonTree.nIndeState;
                else
                {
                    List<int> ltNodeIndexList = sonTree.ltNodeIndexList;

                    Node.LinksCollection ltOutLink;
                    Link firstLink;
                    Node ndTemSon, ndGMNode;
                    int nOutCount;
                    int nSubEventType;
                    int nInx;
                    string sName;
                    int nState;
                    YtPartSonTreeData stTemp;
                    bool bIfSameBranch = false;
                    List<int> ltMCause;
                    Node ndFEvent;
                    bool bIfParEvent = false;

                    foreach (int nInx1 in ltNodeIndexList)
                    {
                        // Nodes are looked up by their stored index, so the indices cached by
                        // GetOnePartSonTreeData must still match positions in the flow.
                        ndGMNode = workspaceCaseFlow.Nodes[nInx1];
                        ltOutLink = ndGMNode.OutLinks;
                        nOutCount = ltOutLink.Count;

                        if (nOutCount > 0)
                        {
                            // because the OutLink had been verified
                            firstLink = ltOutLink[0];
                            ndTemSon = firstLink.Dst;
                            nSubEventType = Convert.ToInt32(ndGMNode.Properties["EventType"].Value);
                            nInx = (int)ndGMNode.Index;
                            sName = ((Node)ndGMNode).Text;
                            nState = -1;
                            // get current son tree
                            if (m_htPartSonTreeDataList.ContainsKey(sName))
                            {
                                stTemp = (YtPartSonTreeData)(m_htPartSonTreeDataList[sName]);
                                nState = stTemp.nIndeState;
                                // A different name whose state is still -1 is resolved
                                // recursively; the name of ndMiddEvent itself is excluded so the
                                // same entry is not entered again.
                                if ((nState == -1) && (sName != ((Node)ndMiddEvent).Text))
                                {
                                    nState = GetSpeMidEventNodeIndState(ndGMNode);
                                }
                            }
                            // A node that is itself a multi-cause event, or whose son tree already
                            // has state 0, starts as MULTI. It is lowered to SAME when
                            // IfInOneBigFamily finds its same-named multi-cause copies outside the
                            // family of the node under it.
                            if (m_htMultiCauseEventList.ContainsKey(nInx) ||
                                (nState == 0))
                            {
                                nIndeState = Constants.YT_TREE_INDE_STATE_MULTI;
                                // sEventName still holds ndMiddEvent's name here; the loop below
                                // overwrites it with each multi-cause event's name.
                                ltMCause = GetAllSameNameEventList(sEventName, m_htMultiCauseEventList);
                                bIfSameBranch = IfInOneBigFamily(ltMCause, (int)ndTemSon.Index, m_htMultiCauseEventList);
                                if (!bIfSameBranch)
                                {
                                    nIndeState = Constants.YT_TREE_INDE_STATE_SAME;
                                }
                                break;
                            }
                            else
                            {
                                // to get the independence state
                                if (nSubEventType == Constants.YT_NODE_STATE_INTERMEDIATE)
                                {
                                    // Each multi-cause event for which IfPostOfSpecNode(event,
                                    // node) holds is checked in turn. The first one whose copies
                                    // are not in one family sets SAME and ends the scan.
                                    foreach (int nMultiInx in m_htMultiCauseEventList.Keys)
                                    {
                                        ndFEvent = WorkspaceCaseFlow.Nodes[nMultiInx];
                                        bIfParEvent = IfPostOfSpecNode(ndFEvent, ndGMNode);
                                        if (bIfParEvent)
                                        {
                                            // A son tree already marked SAME is raised to MULTI
                                            // when such an event exists, before the family check
                                            // may set SAME again.
                                            if (nState == Constants.YT_TREE_INDE_STATE_SAME)
                                            {
                                                nIndeState = Constants.YT_TREE_INDE_STATE_MULTI;
                                            }
                                            sEventName = ((Node)ndFEvent).Text;
                                            ltMCause = GetAllSameNameEventList(sEventName, m_htMultiCauseEventList);
                                            bIfSameBranch =
                                                IfInOneBigFamily(ltMCause, (int)ndTemSon.Index, m_htMultiCauseEventList);
                                            if (!bIfSameBranch)
                                            {
                                                nIndeState = Constants.YT_TREE_INDE_STATE_SAME;
                                                break;
                                            }
                                        }
                                    }
                                }
                                // Only the first indexed node with an out-link is examined,
                                // whichever branch ran.
                                break;
                            }
                        }
                    }
                }
            }
            return nIndeState;
        }
        /// <summary>
        /// Computes the independence state of each event directly under the top gate (the first
        /// out-link target of node 0) whose name has cached son-tree data. Node 0 must exist; when
        /// it has no out-links nothing is done.
        /// </summary>
        private void GetAllMidEventIndeState()
        {
            int nNodeType;
            Node ndSrcEvent = WorkspaceCaseFlow.Nodes[0];
            Node.LinksCollection ltOutLink = ndSrcEvent.OutLinks;
            
            int nCount = ltOutLink.Count;
            string sNodeName;

            if (nCount > 0)
            {
                Node ndMajorGate = ltOutLink[0].Dst;
                foreach (Link l in ndMajorGate.OutLinks)
                {
                    Node ndCurrGMNode = l.Dst;
                    if (((Node)ndCurrGMNode).Properties["NodeType"].Value != null)
                    {
                        nNodeType = Convert.ToInt32(((Node)ndCurrGMNode).Properties["NodeType"].Value);
                        if (nNodeType == Constants.YT_EVENT_NODE)
                        {
                            sNodeName = ((Node)ndCurrGMNode).Text;
                            if (m_htPartSonTreeDataList.ContainsKey(sNodeName))
                                GetSpeMidEventNodeIndState(ndCurrGMNode);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Builds the shared event tables and son-tree cache from the top gate's event children,
        /// then computes their independence states. It runs only while m_ltBaseEventNodeList is
        /// empty, so once any basic event is registered a later call returns at once without
        /// rebuilding. Returns 0 in both cases.
        /// </summary>
        public int GetAllPartSonTreeList()
        {
            int nReCode = 0;

            int nNodeType;
            int nFlagState;
            Node ndTemp;
            int nTempInx;
            string sEventName;
            int i;
            int nInx;

            if (m_ltBaseEventNodeList.Count == 0)
            {
                Node endMajorGate = WorkspaceCaseFlow.Nodes[0];
                Node.LinksCollection ltOutLink = endMajorGate.OutLinks;
                int nCount = ltOutLink.Count;
                Link firstLink;
                Node ndTempSon;
                Hashtable htDownEventList = new Hashtable();
                if (nCount > 0)
                {
                    firstLink = ltOutLink[0];
                    ndTempSon = firstLink.Dst;
                    Node.LinksCollection ltGateLink = ndTempSon.OutLinks;
                    Node ndCurrSon;
                    foreach (Link ndSonLink in ltGateLink)
                    {
                        ndCurrSon = ndSonLink.Dst;
                        if (((Node)ndCurrSon).Properties["NodeType"].Value != null)
                        {
                            nNodeType = Convert.ToInt32(((Node)ndCurrSon).Properties["NodeType"].Value);
                            if (nNodeType == Constants.YT_EVENT_NODE)
                            {
                                nFlagState = Convert.ToInt32(((Node)ndCurrSon).Properties["EventType"].Value);
                                nTempInx = (int)ndCurrSon.Index;
                                sEventName = ((Node)ndCurrSon).Text;

                                //basic event
                                if ((nFlagState == Constants.YT_NODE_STATE_TERMINATOR) ||
                                    (nFlagState == Constants.YT_NODE_STATE_NORMAL) ||
                                    (nFlagState == Constants.YT_NODE_STATE_DYNAMIC))
                                {
                                    // Basic events are registered the same way as in
                                    // GetOnePartSonTreeData, with ContainsKey guards on every
                                    // shared table.
                                    if (!(m_ltBaseEventNodeList.ContainsKey(nTempInx)))
                                        m_ltBaseEventNodeList.Add(nTempInx, ndCurrSon);
                                    if (!(m_htEventNameList.ContainsKey(sEventName)))
                                    {
                                        m_htEventNameList.Add(sEventName, nTempInx);
                                    }
                                    else
                                    {
                                        if (!(m_htRepNameEventList.ContainsKey(nTempInx)))
                                        {
                                            m_htRepNameEventList.Add(nTempInx, sEventName);
                                        }
                                        i = Convert.ToInt32(m_htEventNameList[sEventName]);
                                        if (!(m_htRepNameEventList.ContainsKey(i)))
                                        {
                                            m_htRepNameEventList.Add(i, sEventName);
                                        }
                                    }
                                }
                                else if (nFlagState == Constants.YT_NODE_STATE_INTERMEDIATE)
                                {
                                    if (!(m_htEventNameList.ContainsKey(sEventName)))
                                    {
                                        m_htEventNameList.Add(sEventName, nTempInx);
                                    }
                                    else
                                    {
                                        if (!(m_htRepNameEventList.ContainsKey(nTempInx)))
                                        {
                                            m_htRepNameEventList.Add(nTempInx, sEventName);
                                        }
                                        nInx = Convert.ToInt32(m_htEventNameList[sEventName]);
                                        if (!(m_htRepNameEventList.ContainsKey(nInx)))
                                        {
                                            m_htRepNameEventList.Add(nInx, sEventName);
                                        }
                                    }
                                    // The returned data is not needed here; the call fills
                                    // m_htPartSonTreeDataList and the shared tables for the whole
                                    // branch below.
                                    GetOnePartSonTreeData(ndCurrSon);
                                }
                            }
                        }
                    }
                }

                // Independence states are computed only after every son tree is cached, since the
                // state lookup reads other names' entries.
                GetAllMidEventIndeState();
            }
            return nReCode;
        }
        #endregion

        #region To get the structure importance factor
        
        /// <summary>
        /// Makes sure the son-tree cache and shared tables exist by calling GetAllPartSonTreeList,
        /// then visits each event child of the top gate and skips those that are not basic events.
        /// Returns 0.
        /// </summary>
        public int GetStrcutImpoRateList()
        {
            int nReCode = 0;
            GetAllPartSonTreeList();
            Node endMajorGate = workspaceCaseFlow.Nodes[0];
            Node.LinksCollection ltOutLink = endMajorGate.OutLinks;
            int nCount = ltOutLink.Count;
            if (nCount > 0)
            {
                Link firstLink = ltOutLink[0];
                Node ndTempSon = firstLink.Dst;
                Node.LinksCollection ltGateLink = ndTempSon.OutLinks;

                Node ndCurrSon;
                int nNodeType;
                int nFlagState;
                int nTempInx;
                string sEventName;

                foreach (Link ndSonLink in ltGateLink)
                {
                    ndCurrSon = ndSonLink.Dst;
                    if (((Node)ndCurrSon).Properties["NodeType"].Value != null)
                    {
                        nNodeType = Convert.ToInt32(((Node)ndCurrSon).Properties["NodeType"].Value);
                        if (nNodeType == Constants.YT_EVENT_NODE)
                        {
                            nFlagState = Convert.ToInt32(((Node)ndCurrSon).Properties["EventType"].Value);
                            nTempInx = (int)ndCurrSon.Index;
                            sEventName = ((Node)ndCurrSon).Text;

                            // for the event node which is the child of the first level gate
                            if ((nFlagState != Constants.YT_NODE_STATE_TERMINATOR) &&
                                (nFlagState != Constants.YT_NODE_STATE_DYNAMIC) &&
                                (nFlagState != Constants.YT_NODE_STATE_NORMAL))
                            {
                                continue;
                            }
                        }
                    }
                }
            }
            return nReCode;
        }
        #endregion
        public int GetMultiCaseEventAppearCount()
        {
            return m_nMultiCaseEventAppearCount;
        }
        /// <summary>
        /// When exactly two nodes carry ndSrc's name, removes from the flow the node at the end of
        /// the other copy's last out-link; with any other count nothing changes. Returns 0.
        /// </summary>
        public int NormalizeDstNodeForDelOper(Node ndSrc)
        {
            int nReCode = 0;

            int nCount;
            List<Node> ltNodes = GetNodeListWithSameName(((Node)ndSrc).Text);
            Node ndDst;
            Node.LinksCollection ltLink;
            int nOutCount;

            nCount = ltNodes.Count;
            switch (nCount)
            {
                // here 2 just means there two same event exist
                case 2:
                    foreach (Node ndTemp in ltNodes)
                    {
                        // The break stops at the first node that is not ndSrc itself, so at most
                        // one node is removed.
                        if (ndTemp.Index != ndSrc.Index)
                        {
                            ltLink = ndTemp.OutLinks;
                            nOutCount = ltLink.Count;
                            if (nOutCount > 0)
                            {
                                ndDst = ltLink[(nOutCount - 1)].Dst;
                                WorkspaceCaseFlow.Nodes.Remove(ndDst);
                            }
                            break;

                        }
                    }
                    break;
                default:
                    break;
            }
            return nReCode;
        }
        
        /// <summary>
        /// True only when node 0 has exactly one out-link and the gate it reaches has a GateType of
        /// 9 or more; a missing GateType gives false.
        /// </summary>
        public bool IfRootDynTree()
        {
            bool bReturn = false;
            Node ndTemp, ndDynGate;
            int nOutCount;
            int nGateType = -1;

            ndTemp = WorkspaceCaseFlow.Nodes[0];
            Node.LinksCollection ltOutLink = ndTemp.OutLinks;
            nOutCount = ltOutLink.Count;
            if (nOutCount == 1)
            {
                ndDynGate = ltOutLink[0].Dst;
                if (((Node)ndDynGate).Properties["GateType"].Value != null)
                {
                    nGateType = Convert.ToInt32(((Node)ndDynGate).Properties["GateType"].Value);
                    if (nGateType >= 9)
                    {
                        bReturn = true;
                    }
                }
            }

            return bReturn;
        }

        /// <summary>
        /// Collects the distinct names of intermediate event nodes anywhere in the flow, each
        /// mapped to 0. A node without a NodeType value converts to 0 and is compared as such.
        /// </summary>
        public Hashtable GetMiddleEventList()
        {
            Hashtable htMidEventList = new Hashtable();
            int nNodeType;
            int nState;
            string sName;

            foreach (Node ndTemp in WorkspaceCaseFlow.Nodes)
            {
                sName = ((Node)ndTemp).Text;
                nNodeType = Convert.ToInt32(((Node)ndTemp).Properties["NodeType"].Value);
                if (nNodeType == Constants.YT_EVENT_NODE)
                {
                    nState = Convert.ToInt32(((Node)ndTemp).Properties["EventType"].Value);
                    if (nState == Constants.YT_NODE_STATE_INTERMEDIATE)
                    {
                        if (!htMidEventList.ContainsKey(sName))
                            htMidEventList.Add(sName, 0);
                    }
                }
            }
            return htMidEventList;
        }
        /// <summary>
        /// Applies the same offset to a node and, recursively, to every node in its Children, so a
        /// whole subtree moves together.
        /// </summary>
        private void MoveOneNode(Node ndTemp, PointF ptOffset)
        {
            ndTemp.MoveToSpecLoc(ptOffset);
            foreach (Node ndChile in ndTemp.Children)
            {
                MoveOneNode(ndChile, ptOffset);
            }
        }
        /// <summary>
        /// Shifts the selected node and its descendants by nDis: vertically when nDir is
        /// YT_MOVE_LOC_VERI, and horizontally for any other value. A horizontal move of -20 gives
        /// the offset (-20, 0). Nothing moves when the selection is empty or not a node. Returns 0.
        /// </summary>
        public int MoveLoc(int nDir, int nDis)
        {
            int nReCode = 0;

            Item selItem = WorkspaceCaseFlow.SelectedItem;

            if (selItem != null)
            {
                if (selItem is Node)
                {
                    Node ndNode = (Node)selItem;
                    PointF ptLoc = ndNode.Location;
                    PointF ptOffset;
                    ptOffset = new PointF();
                    float nRes;
                    if (nDir == Constants.YT_MOVE_LOC_VERI)
                    {
                        ptOffset.X = 0;
                        ptOffset.Y = nDis;
                        nRes = ptLoc.Y + nDis;
                        if (nRes > 0)
                            ptLoc.Y = nRes;
                        else
                            ptLoc.Y = 0;
                    }
                    else
                    {
                        ptOffset.X = nDis;
                        ptOffset.Y = 0;
                        nRes = ptLoc.X + nDis;
                        if (nRes > 0)
                            ptLoc.X = nRes;
                        else
                            ptLoc.X = 0;
                    }
                    MoveOneNode(ndNode, ptOffset);
                }
            }
            return nReCode;
        }
        // based on intuition snap
        private int GetAllIndeSonTreeForSpecEvent(Node ndSpecNode, Node ndCurr, 
            Hashtable htMultiCauseEventList)
        {
            // Walks the gate under ndCurr and, for each intermediate child other than ndSpecNode,
            // either records it or descends into it. A child for which
            // IfPostOfSpecNode(ndSpecNode, child) is false has its son tree tested by
            // GetSonTreeIndependentState, and its name is added to m_htProbImpoCondensedList
            // unless the state is SAME. Otherwise the method recurses into that child. Returns 0.
            int nReCode = 0;

            // OutLinks[0] requires ndCurr, and every intermediate child recursed into, to have at
            // least one out-link.
            Link ndLink = ndCurr.OutLinks[0];
            Node ndGate = ndLink.Dst;
            Node.LinksCollection ltLink1 = ndGate.OutLinks;
            Node ndTemp;
            int nState;
            bool bPostFather = false;
            int nIndeState;
            Node ndSonTemp;
            foreach (Link ndTempLink in ltLink1)
            {
                ndTemp = ndTempLink.Dst;
                if (ndTemp.Index == ndSpecNode.Index)
                    continue;
                nState = Convert.ToInt32(((Node)ndTemp).Properties["EventType"].Value);
                if (nState == Constants.YT_NODE_STATE_INTERMEDIATE)
                {
                    bPostFather = IfPostOfSpecNode(ndSpecNode, ndTemp);
                    if (!bPostFather)
                    {
                        ndSonTemp = ndTemp.OutLinks[0].Dst;
                        nIndeState = GetSonTreeIndependentState(ndSonTemp, htMultiCauseEventList);
                        if (nIndeState != Constants.YT_TREE_INDE_STATE_SAME)
                        {
                            // Hashtable.Add throws if the same name is reached twice, for example
                            // through two same-named copies.
                            m_htProbImpoCondensedList.Add(((Node)ndTemp).Text, 1);
                        }
                    }
                    else
                    {
                        GetAllIndeSonTreeForSpecEvent(ndSpecNode, ndTemp, htMultiCauseEventList);
                    }
                }
            }
            return nReCode;
        }
        /// <summary>
        /// Hands the minimal cut sets and the form's current data to a QuantAnlyProcessForm dialog
        /// and waits for it to close. When the dialog reports completion, merges its probability
        /// and relative probability importance tables into the member tables. Returns 0.
        /// </summary>
        private int 
            ComputProbImpoRateForSpeCutSet(Hashtable htMinCurSet, bool bIfDynTree, double dTopEventProb, double dTimePoint, bool bStructureAux)
        {
            int nReCode = 0;
            QuantAnlyProcessForm qtComForm = new QuantAnlyProcessForm();
            bool bApprove = false;

            // Only a dynamic tree sets the cut set type; otherwise the dialog keeps its own value.
            if (bIfDynTree)
            {
                qtComForm.m_nCutSetType = Constants.YT_CUT_SET_TYPE_DYNAMIC;
            }
            qtComForm.m_htMinCurSet = htMinCurSet;
            qtComForm.m_nDataMode = m_nDataMode;
            qtComForm.m_nFileIndex = m_nFileIndex;
            qtComForm.m_wfCurrSpace = this;
            qtComForm.m_htSpareList = m_htSparePartList;
            qtComForm.m_dTopEventProb = dTopEventProb;
            qtComForm.m_htMiddleEventProbList = m_htMiddleEventProbList;
            // A time point of 0 or less leaves the dialog's own time point in place.
            if (dTimePoint > 0)
                qtComForm.m_dTimePoint = dTimePoint;

            qtComForm.m_bGetAcutalImpoRate = true;
            qtComForm.m_bStructureAux = bStructureAux;

            // Shown on the UI thread: this runs on ParseTreeProcessForm's worker, and Mono can show a
            // form only on the thread that runs the windows.
            this.Invoke((MethodInvoker)delegate { qtComForm.ShowDialog(); });
            // Control.Invoke runs the delegate synchronously and ShowDialog is modal, so
            // m_bComplete is read only after the dialog has closed.
            bApprove = qtComForm.m_bComplete;

            if (bApprove)
            {
                Hashtable htResult1 = qtComForm.m_htProbImpoList;
                Hashtable htResult2 = qtComForm.m_htRelProbImpoList;

                // Existing keys are kept, so a name already rated by an earlier call is not
                // overwritten by a later one.
                foreach (string strKey in htResult1.Keys)
                {
                    if (!m_htProbImpoRateList.ContainsKey(strKey))
                        m_htProbImpoRateList.Add(strKey, htResult1[strKey]);
                }
                foreach (string strKey in htResult2.Keys)
                {
                    if (!m_htRelProbImpoRateList.ContainsKey(strKey))
                        m_htRelProbImpoRateList.Add(strKey, htResult2[strKey]);
                }
            }
            return nReCode;
        }
    }
}
