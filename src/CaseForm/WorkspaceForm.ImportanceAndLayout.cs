/*
 * Computes probability importance rates for fault-tree events and lays out the tree diagram of the
 * workspace flow. GetProbRateForAllBottomEvent scans every node, records same-named events with
 * different fathers, then calls GetProbImpoRateForSpeEvent once per bottom-event name. That method
 * marks which sub-trees can be condensed and runs the cut-set computation with
 * m_bGetAuxCutSetForProbImpoRate and m_ndProbImpoRateNode set. It stores a rate only when the
 * event appears in the deepest cut-set level, or 0.0 for a static tree. AutoLayoutForDelete splits
 * the tree into levels in m_htLevelNodeList starting from node 0, then per level aligns Y, fixes
 * horizontal gaps and balances rightmost brothers under their parent. The layout helpers share
 * that level table and expect it to have been rebuilt first; moves go through MoveOneSonTree,
 * ReLocGateNode or the HorMove helpers so a node drags its sub-tree along.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Resources;
using System.Drawing;
using System.Drawing.Drawing2D;

using WeifenLuo.WinFormsUI.Docking;
using Alrerel.Graph;
using pledit.Flow;
using pledit.CaseForm;


namespace pledit.CaseForm
{
    /// <summary> Workspace document window </summary>
    public partial class WorkspaceForm : DockContent
    {
        /// <summary>
        /// Looks only at the deepest cut-set level, the entry keyed Count - 1, so the keys of
        /// htMinCurSet are expected to run 0..Count-1. A match is by node Text, not by index, so
        /// any node sharing ndEvent's name counts; the first hit ends both loops and returns true,
        /// otherwise false.
        /// </summary>
        private bool IfEventNodeInMinCutSet(Node ndEvent, Hashtable htMinCurSet)
        {
            bool bFlag = false;
            YtAnlyProOneSet acutset = new YtAnlyProOneSet();
            YtProcessNode ndTemp = new YtProcessNode();
            List<YtAnlyProOneSet> lscutset = null;
            List<YtProcessNode> lscutnode = null;
         
            int nUpLimit = 0, nDownLimit = 0;
            int nIndex = 0, nLevel = 0;
            YtAnlyProLevelNodeSet apnsDeepestLevel;

            Node ndTemp2;

            // nLevel first holds the number of levels and is then reused as the inner loop counter
            // below.
            nLevel = htMinCurSet.Count;

            apnsDeepestLevel = (YtAnlyProLevelNodeSet)htMinCurSet[nLevel - 1];
            lscutset = apnsDeepestLevel.lsProcessCutSetList;

            for (nIndex = 0, nUpLimit = lscutset.Count; nIndex < nUpLimit; ++nIndex)
            {
                acutset = lscutset[nIndex];
                lscutnode = acutset.lsCutNodeSet;

                for (nDownLimit = lscutnode.Count, nLevel = 0; nLevel < nDownLimit; ++nLevel)
                {
                    ndTemp = lscutnode[nLevel];
                    int nNodeIndex = ndTemp.nNodeIndex;

                    // Cut-set entries with an nNodeIndex of 10000 or more are skipped without
                    // being looked up; only smaller indexes are used as positions in
                    // WorkspaceCaseFlow.Nodes.
                    if (nNodeIndex >= 10000)
                    {
                        continue;
                    }

                    ndTemp2 = this.WorkspaceCaseFlow.Nodes[nNodeIndex];

                    if (ndTemp2.Text == ndEvent.Text)
                    {
                        bFlag = true;
                        break;
                    }
                }
                if (bFlag)
                {
                    break;
                }
            }
            return bFlag;
        }

        /// <summary>
        /// Returns 0 in every path; the result is left in m_htProbImpoRateList, either by
        /// ComputProbImpoRateForSpeCutSet or by the 0.0 entry below. Callers should skip names
        /// already in that table, since the static-tree branch uses Hashtable.Add, which throws on
        /// a duplicate key.
        /// </summary>
        public int GetProbImpoRateForSpeEvent(Node ndSpeNode, double dTopEventProb, double dTimePoint, bool bStructureAux)
        {
            int nErrorCode = 0;
            int NodeNum = this.WorkspaceCaseFlow.Nodes.Count;
            Node TopEvent;
            string sNodeName = ndSpeNode.Text;
            Hashtable htNodeRelation = new Hashtable();

            TopEvent = this.workspaceCaseFlow.Nodes[0];

            Hashtable htTargetNodeList = new Hashtable();

            // Both tables are per-event working state and are emptied on every call, so entries
            // from the previous event are gone before this one is processed.
            this.m_htSimuNodeList.Clear();

            this.m_htProbImpoCondensedList.Clear();

            Node ndTemp1;
            Node ndTemp2;

            bool bIsPost = false;
            string sCutName;
            Node.LinksCollection ltLink = null;

            int nListCount = this.m_ltStepAuxDataList.Count;

            YtStepProbCompAuxData auxData = new YtStepProbCompAuxData();

            // The node set comes from the most recent step aux data; with no aux data,
            // htTargetNodeList stays empty and no sub-tree is condensed.
            if (nListCount > 0)
            {
                auxData = this.m_ltStepAuxDataList[nListCount - 1];
                htTargetNodeList = auxData.htSimuNodeList;
            }


            List<Node> lsNodeSameWithSpecNode = new List<Node>();

            // Events only: the signs of the transfer gates are letters (A, B, ...) an event may
            // be named with too.
            lsNodeSameWithSpecNode = this.GetNodeListWithSameName(sNodeName).FindAll(nd => nd.Properties["EventType"].Value != null);


            // Example: if target node 7 is downstream of no event named like ndSpeNode, no FDEP
            // trigger reaches outside its sub-tree, and its first in-link starts at a node named
            // G3, then G3 is added to the condensed list with value 1.
            foreach (int nNodeIndex in htTargetNodeList.Keys)
            {
                ndTemp1 = this.workspaceCaseFlow.Nodes[nNodeIndex];

                bIsPost = false;

                //***********效果只有改正上游事件的条件影响。
                foreach (Node ndspec in lsNodeSameWithSpecNode)
                {
                    // IfPostOfSpecNode is tried against each same-named event; one positive result
                    // is enough to keep ndTemp1 out of the condensed list.
                    bIsPost = this.IfPostOfSpecNode(ndspec, ndTemp1);

                    if (bIsPost)
                    {
                        break;
                    }
                }

                // A node is condensed only when it lies downstream of none of the same-named
                // events, and no FDEP trigger ties its sub-tree to the rest. It is keyed by the
                // name of its first in-link's origin, so each such node needs at least one
                // in-link. A name is added once.
                if (!bIsPost && !IfFdepTriggerReachesOutside(ndTemp1))
                {
                    ltLink = ndTemp1.InLinks;

                    ndTemp2 = ltLink[0].Org;
                    sCutName = ndTemp2.Text;

                    if (!this.m_htProbImpoCondensedList.ContainsKey(sCutName))
                    {
                        this.m_htProbImpoCondensedList.Add(sCutName, 1);
                    }
                }

            }

            // The flag and m_ndProbImpoRateNode are set just before GetMinCurrSetForActiveTree and
            // cleared after the result is stored, so they hold only for this one computation.
            m_bGetAuxCutSetForProbImpoRate = true;

            this.m_ndProbImpoRateNode = ndSpeNode;
            GetMinCurrSetForActiveTree(false);


            bool bIsInMinCutSet = false;

            // m_htLevelCutSet is read after the cut-set run; if ndSpeNode's name appears in its
            // deepest level, the rate is computed from those cut sets.
            bIsInMinCutSet = this.IfEventNodeInMinCutSet(ndSpeNode, m_htLevelCutSet);

            if (bIsInMinCutSet)
            {
                this.ComputProbImpoRateForSpeCutSet(m_htLevelCutSet, m_bDynTree, dTopEventProb, dTimePoint, bStructureAux);
            }
            //--对不在任何割集中的事件处理。
            else
            {
                // For a dynamic tree nothing is stored when the event is in no cut set, so the
                // name stays absent from m_htProbImpoRateList and GetProbRateForAllBottomEvent
                // calls again for the next node with that name.
                if (!m_bDynTree)
                {
                    this.m_htProbImpoRateList.Add(ndSpeNode.Text, 0.0);
                }
            }



            this.m_ndProbImpoRateNode = null;

            m_bGetAuxCutSetForProbImpoRate = false;
            GC.Collect();

            return nErrorCode;
        }

        /// <summary>
        /// Rebuilds both importance tables from scratch: it classifies every node, hands same-named
        /// events with different fathers to GetMultiCauseAnceList, then computes one rate per
        /// bottom-event name. Returns 0 in every path.
        /// </summary>
        public int GetProbRateForAllBottomEvent(double dTopEventProb, double dTimePoint, bool bStructureAux)
        {
            int nErrorCode = 0;
            int NodeNum = this.WorkspaceCaseFlow.Nodes.Count;
            int nIndex;
            Node EventNode;
            Hashtable htExitEventList = new Hashtable();
            Hashtable htExitBottomEventList = new Hashtable();
            Hashtable htNodeRelation = new Hashtable();
            bool bIsBro = false;

            //--每次都重新初始化。
            this.m_htProbImpoRateList.Clear();
            this.m_htRelProbImpoRateList.Clear();

            // Nodes without a NodeType property are skipped, and EventType is read only for event
            // nodes.
            for (nIndex = 0; nIndex < NodeNum; ++nIndex)
            {
                EventNode = this.WorkspaceCaseFlow.Nodes[nIndex];

                if (EventNode.Properties["NodeType"].Value != null)
                {
                    int nType = Convert.ToInt32(EventNode.Properties["NodeType"].Value);

                    if (nType == (int)Constants.YtNodeType.NODE_EVENT)//--事件
                    {
                        int nEventType = Convert.ToInt32(EventNode.Properties["EventType"].Value);
                        int nNodeIndex = EventNode.Index;
                        string sNodeName = EventNode.Text;


                        // Event types 2, 3 and 4 are collected here as bottom events;
                        // GetAllBottomEventList takes only 2 and 3.
                        if (nEventType == 2 || nEventType == 3 || nEventType == 4) //--底事件
                        {
                            if (!htExitBottomEventList.ContainsKey(nNodeIndex))
                            {
                                htExitBottomEventList.Add(nNodeIndex, EventNode);
                            }

                            // htExitEventList keeps the first node index seen for each name, so
                            // every later duplicate is compared only against that first node.
                            if (!htExitEventList.ContainsKey(sNodeName))//--之前没有同名事件
                            {
                                htExitEventList.Add(sNodeName, nNodeIndex);
                            }
                            else//--父节点名称重复
                            {
                                int nPreNodeIndex = Convert.ToInt32(htExitEventList[sNodeName]);

                                // Same-named nodes whose fathers share a name are left out;
                                // otherwise both the new index and the first index are recorded.
                                // Example: X at index 5 under father A and X at index 9 under
                                // father B give entries 9 and 5, both mapped to X.
                                bIsBro = this.IfHaveSameFatherEventName(nPreNodeIndex, nNodeIndex);

                                if (!bIsBro)
                                {
                                    htNodeRelation.Add(nNodeIndex, sNodeName);

                                    if (!htNodeRelation.ContainsKey(nPreNodeIndex))
                                    {
                                        htNodeRelation.Add(nPreNodeIndex, sNodeName);
                                    }
                                }
                            }
                        }
                        else if (nEventType == 1)//--中间事件
                        {
                            if (!htExitEventList.ContainsKey(sNodeName))//--之前没有同名事件
                            {
                                htExitEventList.Add(sNodeName, nNodeIndex);
                            }
                            else//--父节点名称重复
                            {
                                int nPreNodeIndex = Convert.ToInt32(htExitEventList[sNodeName]);

                                bIsBro = this.IfHaveSameFatherEventName(nPreNodeIndex, nNodeIndex);

                                if (!bIsBro)
                                {
                                    htNodeRelation.Add(nNodeIndex, sNodeName);

                                    if (!htNodeRelation.ContainsKey(nPreNodeIndex))
                                    {
                                        htNodeRelation.Add(nPreNodeIndex, sNodeName);
                                    }
                                }
                            }

                            // m_htAllMiddleEventList is not cleared here, so it keeps indexes from
                            // earlier calls and only indexes not yet present are added.
                            if (!m_htAllMiddleEventList.ContainsKey(nNodeIndex))
                            {
                                this.m_htAllMiddleEventList.Add(nNodeIndex, sNodeName);
                            }
                        }
                    }
                }
            }

            // GetMultiCauseAnceList gets the complete relation table once, before any per-event
            // rate is computed.
            GetMultiCauseAnceList(htNodeRelation);

            // Hashtable key order is not defined, so which node of a name is computed first can
            // vary; the ContainsKey check keeps a name that already has a rate from being computed
            // again.
            foreach (int nNodeIndex in htExitBottomEventList.Keys)
            {
                EventNode = this.WorkspaceCaseFlow.Nodes[nNodeIndex];


                if (!this.m_htProbImpoRateList.ContainsKey(EventNode.Text))
                {
                    GetProbImpoRateForSpeEvent(EventNode, dTopEventProb, dTimePoint, bStructureAux);
                }
            }

            return nErrorCode;
        }

        //--判断是否为动态子树中的topevent节点
        public bool IfDynSonTree(string sNodeName)
        {
            // Only the first node with the given name decides: if its EventType is not BASICEVENT
            // the result is false, otherwise it depends on the gate its first out-link leads to. A
            // name that matches no node gives false.
            bool bFlag = false;

            foreach (Node ndSim in this.workspaceCaseFlow.Nodes)
            {
                string sTemp = ndSim.Text;

                if (sTemp == sNodeName)
                {
                    // Convert.ToInt32 turns a null EventType into 0.
                    int nType = Convert.ToInt32(ndSim.Properties["EventType"].Value);

                    if (nType != (int)Constants.YtEventType.BASICEVENT)
                    {
                        break;
                    }
                    else//--对中间事件，判断其所在子树是否为动态子树。
                    {
                        Node.LinksCollection ltOutLink = ndSim.OutLinks;

                        // A middle event's first out-link goes to its gate, so the event must have
                        // at least one out-link. Gate types from YTDYNPRIANDGATE, the first dynamic
                        // gate, upward count as dynamic.
                        Node ndTemp0 = ltOutLink[0].Dst;

                        int nGateType = Convert.ToInt32(ndTemp0.Properties["GateType"].Value);

                        if (nGateType < (int)Constants.YtLogicGateType.YTDYNPRIANDGATE)
                        {
                            break;
                        }
                        else
                        {
                            bFlag = true;
                            break;
                        }
                    }
                }
            }

            return bFlag;
        }

        /// <summary>
        /// Returns event nodes of EventType 2 or 3 in Nodes order; type 4, which
        /// GetProbRateForAllBottomEvent also treats as bottom, is not included. An empty list comes
        /// back when nothing matches.
        /// </summary>
        public List<Node> GetAllBottomEventList()
        {
            List<Node> lsBottomEvent = new List<Node>();

            foreach (Node ndTemp in this.WorkspaceCaseFlow.Nodes)
            {
                if (ndTemp.Properties["NodeType"].Value != null)
                {
                    int nType = Convert.ToInt32(ndTemp.Properties["NodeType"].Value);

                    if (nType == (int)Constants.YtNodeType.NODE_EVENT)//--事件
                    {
                        int nEventType = Convert.ToInt32(ndTemp.Properties["EventType"].Value);

                        if (nEventType == 2 || nEventType == 3)
                        {
                            lsBottomEvent.Add(ndTemp);

                        }
                    }
                }
            }
            return lsBottomEvent;
        }
        
        /// <summary>
        /// Collects event nodes whose EventType equals BASICEVENT, the same test IfDynSonTree makes
        /// before checking the gate; order follows Nodes.
        /// </summary>
        public List<Node> GetAllMiddleEventList()
        {
            List<Node> lsMiddleEvent = new List<Node>();

            foreach (Node ndTemp in this.WorkspaceCaseFlow.Nodes)
            {
                if (ndTemp.Properties["NodeType"].Value != null)
                {
                    int nType = Convert.ToInt32(ndTemp.Properties["NodeType"].Value);

                    if (nType == (int)Constants.YtNodeType.NODE_EVENT)//--事件
                    {
                        int nEventType = Convert.ToInt32(ndTemp.Properties["EventType"].Value);

                        if (nEventType == (int)Constants.YtEventType.BASICEVENT)
                        {
                            lsMiddleEvent.Add(ndTemp);
                        }
                    }
                }
            }
            return lsMiddleEvent;
        }


        /// <summary>
        /// Moves ndTemp by ptOffset, then recurses into its Children and into each out-link target.
        /// htMovedNode is local to one call and holds only direct children, so a target that is
        /// also a child is not moved a second time from this node; the recursion expects no cycles
        /// through out-links.
        /// </summary>
        private void MoveOneSonTree(Node ndTemp, PointF ptOffset)
        {
            Hashtable htMovedNode = new Hashtable();

            // ptOffset is a delta: every caller in this file builds it from distances, never from
            // target positions.
            ndTemp.MoveToSpecLoc(ptOffset);
            // 当前节点子节点先移动
            foreach (Node ndSon in ndTemp.Children)
            {
                MoveOneSonTree(ndSon, ptOffset);

                htMovedNode.Add(ndSon.Index, 1);
            }
            // 输出节点移动
            Node.LinksCollection ltOutLink = ndTemp.OutLinks;

            if (ltOutLink != null)
            {
                int nCount = ltOutLink.Count;

                if (nCount > 0)
                {
                    Node ndDst = null;
                    foreach (Link link in ltOutLink)
                    {
                        ndDst = link.Dst;

                        if (!htMovedNode.ContainsKey(ndDst.Index))
                        {
                            MoveOneSonTree(ndDst, ptOffset);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shifts the selected node and its sub-tree by nDis: nDir 0 moves along Y, any other value
        /// along X. Returns 0 even when nothing, or something other than a node, is selected.
        /// </summary>
        public int MoveSonTreeLoc(int nDir, int nDis)
        {
            int nErrorCode = 0;

            //将子节点一起平移
            Item item = this.WorkspaceCaseFlow.SelectedItem;
            if (item != null && item is Node)
            {
                Node node = (Node)item;

                float fNewValue = 0.0f;

                PointF ptNodeLoc = node.Location;

                PointF ptOffset = new PointF();

                //--水平
                if (nDir == 0)
                {
                    ptOffset.X = 0;
                    ptOffset.Y = nDis;

                    fNewValue = ptNodeLoc.Y + nDis;

                    if (fNewValue > 0)
                    {
                        ptNodeLoc.Y = fNewValue;
                    }
                    else
                    {
                        ptNodeLoc.Y = 0.0f;
                    }
                }
                //--垂直
                else
                {
                    ptOffset.X = nDis;

                    ptOffset.Y = 0;

                    fNewValue = ptNodeLoc.X + nDis;

                    if (fNewValue > 0)
                    {
                        ptNodeLoc.X = fNewValue;
                    }
                    else
                    {
                        ptNodeLoc.X = 0.0f;
                    }
                }

                MoveOneSonTree(node, ptOffset);

            }



            return nErrorCode;
        }

        /// <summary>
        /// Returns the NodeType of the first selected item, or -1 when nothing is selected or that
        /// item has no NodeType. The first selected item is cast directly to Node.
        /// </summary>
        public int GetSelNodeType()
        {
            int nReturn = -1;
            int nItem = -1;

            nItem = this.workspaceCaseFlow.SelectedItems.Count;

            if (nItem > 0)
            {
                Node node;
                node = (Node)this.workspaceCaseFlow.SelectedItems[0];

                if (node.Properties["NodeType"].Value != null)
                {
                    nReturn = Convert.ToInt32(node.Properties["NodeType"].Value);
                }
            }

            return nReturn;
        }


        /// <summary>
        /// Builds the next level by appending each current node's son events in order, with no
        /// duplicates removed. An empty input gives an empty list, which ends the level loop in
        /// AutoLayoutForDelete.
        /// </summary>
        private List<Node> GetOneLevelNodeList(int nLevel, List<Node> ltCurrLevelNode)
        {
            List<Node> ltOneLevelNodeList = new List<Node>();
            Hashtable htSelSonNodeGate = new Hashtable();

            Node ndTemp = new Node();
            int nSon, nUpLimiit;
            List<Node> ltSonEventNode;

            foreach (Node ndCurrLevel in ltCurrLevelNode)
            {
                //当前节点所有事件子节点
                ltSonEventNode = this.GetSonEventList(ndCurrLevel);

                // 事件节点依次加入当下一层事件节点集合中
                for (nUpLimiit = ltSonEventNode.Count, nSon = 0; nSon < nUpLimiit; ++nSon)
                {
                    ltOneLevelNodeList.Add(ltSonEventNode[nSon]);
                }
            }

            return ltOneLevelNodeList;
        }



        /// <summary>
        /// True only when the node returned by GetParentNode has exactly one out-link; no parent,
        /// or no out-links, gives false.
        /// </summary>
        private bool IfOnlyChild(Node ndCurr)
        {
            bool bFlag = false;
            Node ndTemp = this.GetParentNode(ndCurr);
            if (ndTemp != null)
            {

                Node.LinksCollection ltOutLink = ndTemp.OutLinks;

                if (ltOutLink != null)
                {
                    int nNumLink = ltOutLink.Count;

                    if (nNumLink == 1)
                    {
                        bFlag = true;
                    }
                }
            }

            return bFlag;
        }

        /// <summary>
        /// True when both nodes have parents with the same Index and ndLeft lies strictly left of
        /// ndRight; equal X gives false.
        /// </summary>
        private bool IfLetIsYongBrother(Node ndLeft, Node ndRight)
        {
            bool bFlag = false;
            Node ndTempFather = this.GetParentNode(ndLeft);

            Node ndTempFather2 = this.GetParentNode(ndRight);

            if (ndTempFather != null && ndTempFather2 != null)
            {
                //--兄弟关系
                if (ndTempFather.Index == ndTempFather2.Index)
                {
                    if (ndLeft.Location.X < ndRight.Location.X)
                    {
                        bFlag = true;
                    }
                }
            }

            return bFlag;
        }

        private bool IfEldestBrother(Node ndCurr)
        {
            bool bFlag = false;

            return bFlag;
        }

        /// <summary>
        /// Classifies ndCurr among its parent's sons by X: 0 when the leftmost and rightmost X are
        /// equal (one brother, or all at one X), 1 for leftmost, 3 for rightmost, 2 in between, and
        /// -1 with no parent. X values are truncated to int, and 100000 and -1 are the start values
        /// for the minimum and maximum.
        /// </summary>
        private int GetBrotherPostion(Node ndCurr)
        {
            int nPosType = -1;

            Node ndParent = this.GetParentNode(ndCurr);

            if (ndParent != null)
            {
                List<Node> ltBrother = new List<Node>();

                //--父节点下的所有兄弟节点
                ltBrother = this.GetSonEventNodeListByGateNode(ndParent);

                Node ndLeft = null;
                Node ndRight = null;

                int nLeft = 100000;
                int nRight = -1;

                foreach (Node ndTemp in ltBrother)
                {
                    //--最左
                    if (ndTemp.Location.X < nLeft)
                    {
                        nLeft = (int)ndTemp.Location.X;
                        ndLeft = ndTemp;
                    }

                    //--最右
                    if (ndTemp.Location.X > nRight)
                    {
                        nRight = (int)ndTemp.Location.X;
                        ndRight = ndTemp;
                    }
                }

                // Example: brothers at X 40, 120 and 200 give nLeft 40 and nRight 200; the node at
                // 120 matches neither end and gets 2.
                if (nLeft == nRight)
                {
                    nPosType = 0;//--当前是独子结点
                }
                else if (nLeft < 100000 && ndLeft.Index == ndCurr.Index)
                {
                    nPosType = 1;//--当前是最左节点
                }
                else if (nLeft >= 0 && ndRight.Index == ndCurr.Index)
                {
                    nPosType = 3;//--当前是最右节点
                }
                else
                {
                    nPosType = 2;//--当前是中间节点
                }
            }

            return nPosType;
        }

        /// <summary>
        /// Returns the sibling, reached through the parent's out-links, with the smallest X below
        /// ndCurr's own X. It returns null when ndCurr is already leftmost or has no parent, and a
        /// sibling at the same X is not returned because the test is strict.
        /// </summary>
        private Node GetEldestBrother(Node ndCurr)
        {

            Node ndReturn = null;

            Node ndParent = this.GetParentNode(ndCurr);

            int nLeft = (int)ndCurr.Location.X;

            if (ndParent != null)
            {
                Node.LinksCollection ltOutLink = ndParent.OutLinks;

                Node ndSibling;

                foreach (Link link in ltOutLink)
                {
                    ndSibling = link.Dst;

                    if ((int)ndSibling.Location.X < nLeft)
                    {
                        ndReturn = ndSibling;

                        nLeft = (int)ndSibling.Location.X;
                    }
                }
            }

            return ndReturn;
        }

        /// <summary>
        /// Moves, by (fXGap, fYGap), the gate reached through ndCurr's first out-link, that gate's
        /// children, and the first child of any gate child flagged YT_LOGIC_ALIKE_TRANSIFT_KS.
        /// ndCurr itself is not moved here; LayoutOneLevelNode moves it first and then calls this
        /// with the same delta. Deeper levels are not touched, and 0 is returned.
        /// </summary>
        private int ReLocGateNode(Node ndCurr, float fXGap, float fYGap)
        {
            int nErrorCode = 0;

            Node.LinksCollection ltOutLink = ndCurr.OutLinks;

            if (ltOutLink != null)
            {
                int nNumOutLink = ltOutLink.Count;

                if (nNumOutLink > 0)
                {
                    Link link = ltOutLink[0];

                    Node ndGate = link.Dst;


                    Item.ChildrenCollection ltGateSon = ndGate.Children;

                    int nAlikeTransitFlag = -1;

                    //--alike中间节点，位于相似转移替换符里面
                    Node ndAlikeTransit = null;

                    PointF pointZero = new PointF(0.0f, 0.0f);

                    //--父节点一起平移
                    PointF pt = new PointF();
                    pt.X = ndGate.Location.X + fXGap;
                    pt.Y = ndGate.Location.Y + fYGap;
                    ndGate.Location = pt;

                    foreach (Node ndTemp in ltGateSon)
                    {
                        //--子节点也平移
                        pt = new PointF();

                        pt.X = ndTemp.Location.X + fXGap;
                        pt.Y = ndTemp.Location.Y + fYGap;
                        ndTemp.Location = pt;

                        //--如果是相似转移符，内部子节点也位移

                        if (ndTemp.Properties["AlikeTransitSign"].Value != null)
                        {
                            nAlikeTransitFlag = Convert.ToInt32(ndTemp.Properties["AlikeTransitSign"].Value);

                            if (nAlikeTransitFlag == (int)Constants.YtLogicAlikeTransitSign.YT_LOGIC_ALIKE_TRANSIFT_KS)
                            {
                                // A flagged child needs at least one child of its own, because
                                // Children[0] is read without a check.
                                ndAlikeTransit = ndTemp.Children[0];

                                pointZero.X = ndAlikeTransit.Location.X + fXGap;
                                pointZero.Y = ndAlikeTransit.Location.Y + fYGap;

                                ndAlikeTransit.Location = pointZero;
                            }
                        }
                    }
                }
            }

            return nErrorCode;
        }

        /// <summary>
        /// Lays out one level from m_htLevelNodeList, which must hold a list for nLevel. Each node
        /// is aligned to the Y of the leftmost node, then spaced from its left neighbour, or
        /// centred under its father when it is an only child. Every move changes positions that
        /// later nodes in the same pass read.
        /// </summary>
        private void LayoutOneLevelNode(int nLevel)
        {
            Node ndCurr = new Node();
            int nCount;
            int nFir = 0;
            int nSec = 0;
            int nNewXGap = 0;
            int nIndex, nXGapAbsolu = 0;
            Node ndPre;
            PointF pointDec;

            pointDec = new PointF();

            List<Node> ltCurrNode = (List<Node>)m_htLevelNodeList[nLevel];

            nCount = ltCurrNode.Count;

            if (nCount > 0)
            {
                Node ndLeft;
                bool bOnlyChild = false;

                // GetMostLeftNodeInOneLevel returns null if every X is 100000 or more; a non-empty
                // level is expected to yield a node here.
                Node ndMostLeftNode = this.GetMostLeftNodeInOneLevel(nLevel);

                float fYDis;

                PointF locTemp = new PointF();

                int nEventType;

                nEventType = Convert.ToInt32(ndMostLeftNode.Properties["EventType"].Value);



                //-----第一步:Y坐标对齐，如果有两个节点在相同层，那么再第一次进入弹性布局程序时，将出发所有节点的Y坐标对齐。
                //不得不周期性的进行Y坐标对齐。

                foreach (Node ndTemp in ltCurrNode)
                {
                    //---对齐Y坐标
                    if (ndTemp.Index != ndMostLeftNode.Index)
                    {
                        locTemp = ndTemp.Location;

                        // fYDis is taken before the node moves, so the gate and its children get
                        // the same vertical shift. Example: leftmost at Y 200 and node at Y 180
                        // give fYDis 20, so node, gate and gate children all move by +20 in Y.
                        fYDis = ndMostLeftNode.Location.Y - locTemp.Y;

                        locTemp.Y = ndMostLeftNode.Location.Y;

                        ndTemp.Location = locTemp;

                        this.ReLocGateNode(ndTemp, 0, fYDis);
                    }

                    bOnlyChild = this.IfOnlyChild(ndTemp);

                    //-----第一步：判断当前节点与左侧节点最近情况

                    if (!bOnlyChild)//--不是独子节点
                    {
                        ndLeft = this.GetLeftNeighborNode(ndTemp, ltCurrNode);

                        if (ndLeft != null)
                        {
                            Node ndFatherLeft = GetParentNode(ndLeft);

                            // nFir is the left neighbour's right edge and nNewXGap the free space
                            // up to this node. Example: neighbour at X 100 with width 60 and node
                            // at X 170 give a gap of 10; if that is below YT_BROTHER_EVENT_GAP,
                            // the shortfall is pushed to the right.
                            nFir = (int)(ndLeft.Location.X + ndLeft.Rect.Width);

                            nSec = (int)ndTemp.Location.X;

                            nNewXGap = nSec - nFir;

                            if (nNewXGap < Constants.YT_BROTHER_EVENT_GAP)
                            {
                                nXGapAbsolu = Constants.YT_BROTHER_EVENT_GAP - nNewXGap;

                                // When GetAnceYongBrother finds a node, that node is pushed
                                // instead of ndTemp; either way the brothers on the same level are
                                // pushed by the same amount.
                                ndPre = this.GetAnceYongBrother(ndLeft, ndTemp);

                                if (ndPre != null)
                                {
                                    this.HorMoveSpecNodeAndSonNode(ndPre, nXGapAbsolu);

                                    this.HorMoveBroInSameLevelForSpecNode(ndPre, nXGapAbsolu, 1);
                                }
                                else
                                {
                                    this.HorMoveSpecNodeAndSonNode(ndTemp, nXGapAbsolu);

                                    this.HorMoveBroInSameLevelForSpecNode(ndTemp, nXGapAbsolu, 1);
                                }
                            }
                            //--离左侧太远
                            else if (nNewXGap > Constants.YT_BROTHER_EVENT_GAP)
                            {

                                // nIndex is the nearest left-side gap (type 0) for ndTemp across
                                // the later levels, as given by GetNearestGapForAllPostLevel. The
                                // node moves left only as far as that gap allows while keeping
                                // YT_BROTHER_EVENT_GAP; if the gap is below nNewXGap and not above
                                // YT_BROTHER_EVENT_GAP, nothing moves.
                                nIndex = this.GetNearestGapForAllPostLevel(nLevel, ndTemp, 0);

                                if (nIndex < nNewXGap)
                                {
                                    if (nIndex > Constants.YT_BROTHER_EVENT_GAP)
                                    {
                                        pointDec.Y = 0;
                                        pointDec.X = Constants.YT_BROTHER_EVENT_GAP - nIndex;

                                        this.MoveOneSonTree(ndTemp, pointDec);
                                    }
                                }
                                else
                                {
                                    pointDec.Y = 0;
                                    // Example: a gap of 50 with enough room below gives a shift of
                                    // YT_BROTHER_EVENT_GAP - 50, a negative X move that closes the
                                    // gap to exactly YT_BROTHER_EVENT_GAP.
                                    pointDec.X = Constants.YT_BROTHER_EVENT_GAP - nNewXGap;

                                    this.MoveOneSonTree(ndTemp, pointDec);
                                }
                            }
                        }
                    }
                    else
                    {
                        //---强制使得独子节点与父节点居中对齐
                        ndPre = this.GetFatherEventNode(ndTemp);

                        // nNewXGap is the father's centre minus the node's centre. Example: father
                        // at X 100 with width 80 (centre 140) and node at X 150 with width 40
                        // (centre 170) give -30; the 30-unit move left is then cut to the
                        // left-side gap if that is smaller.
                        nNewXGap = (int)(ndPre.Location.X + ndPre.Rect.Width / 2 - (ndTemp.Location.X + ndTemp.Rect.Width / 2));

                        pointDec.Y = 0;

                        // A positive value means the node must go right, and the right-side gap
                        // (type 1) caps that move.
                        if (nNewXGap > 0)
                        {
                            nIndex = this.GetNearestGapForAllPostLevel(nLevel, ndTemp, 1);

                            if (nIndex < nNewXGap)//--右侧有空间，节点调整为左对齐父节点间距节点
                            {
                                nNewXGap = nIndex;
                            }
                        }
                        else
                        {
                            nIndex = this.GetNearestGapForAllPostLevel(nLevel, ndTemp, 0);

                            nXGapAbsolu = -nNewXGap;

                            if (nIndex < nXGapAbsolu)
                            {
                                nNewXGap = -nIndex;
                            }
                        }

                        pointDec.X = nNewXGap;

                        this.MoveOneSonTree(ndTemp, pointDec);
                    }
                    nCount++;
                }
            }

        }


        
        /// <summary>
        /// Returns the node in ltNodeList at the smallest strictly positive X distance to the right
        /// of ndCurr, or null. Nodes at the same X are never picked, and nodes 100000 or more to
        /// the right are not found.
        /// </summary>
        private Node GetRightNeighborForSpecNode(Node ndCurr, List<Node> ltNodeList)
        {
            Node ndReturn = null;

            float fGap = 100000;
            float fTest;

            foreach (Node ndTemp in ltNodeList)
            {
                if (ndTemp.Location.X > ndCurr.Location.X)
                {
                    fTest = ndTemp.Location.X - ndCurr.Location.X;

                    if (fTest < fGap)
                    {
                        ndReturn = ndTemp;
                        fGap = fTest;
                    }
                }
            }

            return ndReturn;
        }

        /// <summary>
        /// True only when both nodes have a parent and the two parents share an Index.
        /// </summary>
        private bool IfBrothers(Node ndFirst, Node ndSecond)
        {
            bool bFlag = false;

            Node ndFirstParent = this.GetParentNode(ndFirst);
            Node ndSecondParent = this.GetParentNode(ndSecond);

            if (ndFirstParent != null && ndSecondParent != null && ndFirstParent.Index == ndSecondParent.Index)
            {
                bFlag = true;
            }

            return bFlag;
        }

        /// <summary>
        /// Follows right neighbours one by one from ndBaseCurr, so the list is in increasing X and
        /// excludes ndBaseCurr. Each step looks strictly to the right, so the walk ends once no
        /// node lies further right.
        /// </summary>
        private List<Node> GetSequencedRightPartList(Node ndBaseCurr, List<Node> ltNodeList)
        {
            List<Node> ltReturn = new List<Node>();

            Node ndBasePrevious = ndBaseCurr;

            Node ndNext = this.GetRightNeighborForSpecNode(ndBaseCurr, ltNodeList);

            while (ndNext != null)
            {
                ltReturn.Add(ndNext);

                ndBasePrevious = ndNext;

                ndNext = this.GetRightNeighborForSpecNode(ndBasePrevious, ltNodeList);
            }

            return ltReturn;
        }

        /// <summary>
        /// Moves ndBaseCurr's sub-tree right by nOriGap, then walks the nodes to its right. A
        /// brother of the previous node gets the current shift, while a non-brother is shifted only
        /// when its free space to the previous node is YT_BROTHER_EVENT_GAP or less. The first
        /// non-brother with more room stops the walk and leaves everything after it in place.
        /// </summary>
        private void RePosRightPartNodeList(Node ndBaseCurr, List<Node> ltNodeList, int nOriGap)
        {
            List<Node> ltNeedReLoc = this.GetSequencedRightPartList(ndBaseCurr, ltNodeList);

            bool bIsBro = false;
            double dTest;
            PointF pt;
            pt = new PointF();
            Node ndBasePrevious = ndBaseCurr;

            int nMaxXNeeded = nOriGap;

            int nCount = ltNeedReLoc.Count;

            //--左起点
            pt.Y = 0;
            pt.X = nMaxXNeeded;

            this.MoveOneSonTree(ndBasePrevious, pt);

            foreach (Node ndTemp in ltNeedReLoc)
            {
                bIsBro = this.IfBrothers(ndBasePrevious, ndTemp);

                if (bIsBro)
                {
                    pt = new PointF();
                    pt.Y = 0;
                    pt.X = nMaxXNeeded;

                    this.MoveOneSonTree(ndTemp, pt);
                }
                else
                {
                    // dTest is measured after the previous node has moved. Example: a previous
                    // right edge at 300 after its shift and this node at X 310 give dTest 10, so
                    // this node moves right by YT_BROTHER_EVENT_GAP - 10.
                    dTest = ndTemp.Location.X - (ndBasePrevious.Location.X + ndBasePrevious.Rect.Width);

                    if (dTest > Constants.YT_BROTHER_EVENT_GAP)
                    {
                        break;
                    }
                    else
                    {
                        // nMaxXNeeded carries over to following nodes that are brothers of this
                        // one, so a sibling group moves together.
                        nMaxXNeeded = (int)(Constants.YT_BROTHER_EVENT_GAP - dTest);

                        pt = new PointF();
                        pt.Y = 0;
                        pt.X = nMaxXNeeded;

                        this.MoveOneSonTree(ndTemp, pt);
                    }
                }

                ndBasePrevious = ndTemp;
            }
        }

        /// <summary>
        /// Walks the level from its last list entry to the first. For each rightmost brother whose
        /// X lies left of the parent's centre plus half of YT_BROTHER_EVENT_GAP, the brothers from
        /// the eldest one rightward are shifted to reach that point. When any shift happened and
        /// bReLayoutUpLevel is set, levels 1 up to nCurrLevel - 1 are laid out again.
        /// </summary>
        private void BanlanceGraph(int nCurrLevel, bool bReLayoutUpLevel)
        {
            int nIndex;
            List<Node> ltCurrLevel = (List<Node>)this.m_htLevelNodeList[nCurrLevel];

            int nCount = ltCurrLevel.Count;

            Node ndSpec, ndParent, ndEldestBro;

            int nGapToContain, nBroPos;

            //----平衡树形状


            bool bNeedReLayoutUpLevel = false;

            for (nIndex = nCount - 1; nIndex >= 0; nIndex--)
            {
                ndSpec = ltCurrLevel[nIndex];

                //--------------将最右子节点事件右移
                nBroPos = this.GetBrotherPostion(ndSpec);

                if (nBroPos == 3)
                {
                    ndParent = this.GetParentNode(ndSpec);

                    // Example: a parent at X 100 with width 80 has centre 140; with the rightmost
                    // son at X 130, nGapToContain is 10 plus half the brother gap, and that amount
                    // goes to RePosRightPartNodeList.
                    nGapToContain = (int)(ndParent.Location.X + ndParent.Rect.Width / 2.0f + Constants.YT_BROTHER_EVENT_GAP / 2 - ndSpec.Location.X);

                    if (nGapToContain > 0)
                    {
                        //---从最左兄弟节点起，所有兄弟节点均向右侧移动

                        ndEldestBro = this.GetEldestBrother(ndSpec);

                        // A null eldest brother means no sibling lies left of ndSpec, and no shift
                        // is made.
                        if (ndEldestBro != null)
                        {
                            bNeedReLayoutUpLevel = true;

                            this.RePosRightPartNodeList(ndEldestBro, ltCurrLevel, nGapToContain);
                        }
                    }
                }
            }

            if (bNeedReLayoutUpLevel)
            {
                //--如果这一层平衡，那么所有层整体平移，那么执行下面的代码：
                if (bReLayoutUpLevel)
                {
                    int nTempLevel;

                    // Re-layout starts at level 1, so the root level is never redone here, and
                    // nothing happens when nCurrLevel is 0 or 1.
                    nTempLevel = 1;

                    if (nTempLevel < nCurrLevel)
                    {
                        while (this.m_htLevelNodeList.ContainsKey(nTempLevel))
                        {
                            this.LayoutOneLevelNode(nTempLevel);
                            nTempLevel++;

                            if (nTempLevel == nCurrLevel)
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }



        //-----获得同一层的比specnode小或者大的节点列表列表

        private List<Node> GetFullPartNodeListInSameLevel(int nCurrLevel, Node ndCurrNode, int nType)
        {
            // nType 0 returns the level's nodes strictly left of ndCurrNode and 1 those strictly
            // right; nodes at the same X, and any other nType, are not returned.
            List<Node> ltNodeList = new List<Node>();

            List<Node> ltNodePart = (List<Node>)m_htLevelNodeList[nCurrLevel];


            foreach (Node ndTemp in ltNodePart)
            {
                if (nType == 0)
                {
                    if (ndTemp.Location.X < ndCurrNode.Location.X)
                    {
                        ltNodeList.Add(ndTemp);
                    }
                }
                else if (nType == 1)
                {
                    if (ndTemp.Location.X > ndCurrNode.Location.X)
                    {
                        ltNodeList.Add(ndTemp);
                    }
                }
            }

            return ltNodeList;
        }

        /// <summary>
        /// Returns the first node with the smallest X in the level, or null when the level is
        /// missing or empty, or every X is 100000 or more.
        /// </summary>
        private Node GetMostLeftNodeInOneLevel(int nLevel)
        {

            Node ndRight = null;

            float fLeft = 100000.0f;

            if (m_htLevelNodeList.ContainsKey(nLevel))
            {
                List<Node> ltNodeList = (List<Node>)m_htLevelNodeList[nLevel];

                foreach (Node ndTemp in ltNodeList)
                {
                    if (ndTemp.Location.X < fLeft)
                    {
                        ndRight = ndTemp;

                        fLeft = ndTemp.Location.X;
                    }
                }
            }

            return ndRight;
        }

        //----因为之前要根据左右子树的最小间隔来进行整体左右移动，容易造成越距离根节点越远，左右下层移动子树相差越大。

        private Node GetMostLevelNodeInSonTree(Node ndRoot)
        {
            // Recursively returns the leftmost node reachable from ndRoot through out-links, or
            // ndRoot itself when nothing lies further left; on equal X the node found earlier is
            // kept.
            Node ndReturn = ndRoot;

            Node.LinksCollection ltSonLink = ndRoot.OutLinks;

            if (ltSonLink != null)
            {
                int nSize = ltSonLink.Count;

                if (nSize > 0)
                {
                    Node ndFlLeft;
                    Node ndSec;

                    foreach (Link linkTemp in ltSonLink)
                    {
                        ndFlLeft = linkTemp.Dst;

                        if (ndFlLeft.Location.X < ndReturn.Location.X)
                        {
                            ndReturn = ndFlLeft;
                        }

                        ndSec = GetMostLevelNodeInSonTree(ndFlLeft);

                        if (ndSec.Location.X < ndReturn.Location.X)
                        {
                            ndReturn = ndSec;
                        }
                    }
                }
            }

            return ndReturn;
        }

        /// <summary>
        /// Rebuilds m_htLevelNodeList with node 0 as level 0 and lays the tree out, but only when
        /// there are at least two nodes and m_bAutoSelfLayout is set. Returns 0 in every path.
        /// </summary>
        public int AutoLayoutForDelete()
        {
            int nErrorCode = 0;
            int nNodeCount = 0;
            int nLevel = 0;


            List<Node> lsNodeTemp = new List<Node>();

            this.m_htLevelNodeList.Clear();

            this.m_htLevelNodeList.Add(0, lsNodeTemp);//----第0层只有一个根节点

            nNodeCount = WorkspaceCaseFlow.Nodes.Count;


            if (nNodeCount > 1)
            {
                Node nodeTemp = WorkspaceCaseFlow.Nodes[0];

                lsNodeTemp.Add(nodeTemp);

                if (m_bAutoSelfLayout)
                {
                    // Each pass derives the next level from the previous one; the loop stops at
                    // the first empty level, which is still stored, so the last key holds an empty
                    // list. Example: a root with two sons and no grandsons gives level 0 (root),
                    // level 1 (two sons) and level 2 (empty).
                    while (nNodeCount > 0)
                    {
                        lsNodeTemp = this.GetOneLevelNodeList(nLevel, lsNodeTemp);

                        nNodeCount = lsNodeTemp.Count;

                        nLevel++;

                        this.m_htLevelNodeList.Add(nLevel, lsNodeTemp);
                    }


                    //---自左至右层级遍历,一轮排版
                    nLevel = 0;
                    while (this.m_htLevelNodeList.ContainsKey(nLevel))
                    {
                        this.LayoutOneLevelNode(nLevel);


                        // Each level is laid out and balanced before the next one, and upper
                        // levels are laid out again after a balancing shift.
                        this.BanlanceGraph(nLevel, true);

                        nLevel++;
                    }

                    // nLevel - 1 is the last stored key, the empty level left by the build loop.
                    this.ReLayoutUpLevelNode(nLevel - 1);

                    nLevel = 0;

                    // The second balancing pass over all levels runs without laying out upper
                    // levels again, so it only makes the rightmost-brother shifts.
                    while (this.m_htLevelNodeList.ContainsKey(nLevel))
                    {
                        this.BanlanceGraph(nLevel, false);

                        nLevel++;
                    }
                }
            }

            return nErrorCode;
        }

        //--函数功能：判断左右两个事件节点是否拥有相同的父事件名称

        //--目前使用：主要用于解决在中间节点重复时，只有前面的节点允许编辑其子树，而后面的节点只能继承子树且不能编辑
        private bool IfHaveSameFatherEventName(int nNodeIndexFirst, int nNodeIndexSecond)
        {
            // Both arguments are positions in WorkspaceCaseFlow.Nodes; the fathers are compared by
            // Text only, and false comes back when either node has no father event.
            bool bFlag = false;
            string sNameTempFi;
            string sNameTempSec;
            Node ndFatherFirst;
            Node ndFatherSec;

            Node ndTemp = this.WorkspaceCaseFlow.Nodes[nNodeIndexFirst];

            Node ndTemp2 = this.WorkspaceCaseFlow.Nodes[nNodeIndexSecond];
          
            ndFatherFirst = this.GetFatherEventNode(ndTemp);
            ndFatherSec = this.GetFatherEventNode(ndTemp2);

            if (ndFatherFirst != null && ndFatherSec != null)
            {
                sNameTempFi = ndFatherFirst.Text;

                sNameTempSec = ndFatherSec.Text;

                if (sNameTempFi == sNameTempSec)
                {
                    bFlag = true;
                }
            }

            return bFlag;
        }
    }
}
