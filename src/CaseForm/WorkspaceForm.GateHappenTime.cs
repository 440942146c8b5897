/*
 * Validates the workspace's gate-and-event tree before analysis and derives event times from it.
 * IfHaveDynGate and IfHaveDynGateInCurrTree look for gates of type 9 or above; only the first of
 * them also asks each linked sub-tree event. GetSonTreeValidCheckStr gathers structural and data
 * problems into one prompt, and while doing so rebuilds m_htFdepTable and the dynamic-gate flags.
 * GetAliasFdepTriggerdEventCutSet appends two cut sets for an FDEP trigger, using
 * IfForcedByTrigger to drop forced events. The timing region climbs from events to their parent
 * gates: PassThroughOneLevelNodeForTime calls GetSpeGateNodeHappenTime level by level, resolved
 * outputs are cached in m_htEventHappenTimeList, and trigger times stored by
 * GetFunRelGateTriggerEventData cap the times of the events they force.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using WeifenLuo.WinFormsUI.Docking;

using pledit.Flow;

namespace pledit.CaseForm
{
	public partial class WorkspaceForm : WeifenLuo.WinFormsUI.Docking.DockContent
	{
        /// <summary>
        /// Returns true as soon as one node marks the tree as dynamic. That node can be a gate
        /// (NodeType 1) with GateType 9 or above, a node with no NodeType but such a GateType, or
        /// an EventType 4 event whose named sub-tree CheckSonTreeIfHaveDynGate reports as dynamic.
        /// Nodes are visited in collection order and the loop stops at the first hit, so later
        /// sub-trees are not asked. An empty tree returns false.
        /// </summary>
        public bool IfHaveDynGate()
        {
            bool bDynTree = false;

            int nGateType = -1;
            int nNodeType = -1;
            int nEventType = -1;
            foreach (Alrerel.Graph.Node nde in workspaceCaseFlow.Nodes)
            {
                //Item的属性都要用Null来作初始判断，不能没有判断就使用；
                if (nde.Properties["NodeType"].Value != null)
                {
                    nNodeType = System.Convert.ToInt32(nde.Properties["NodeType"].Value);
                    if (nNodeType == 0)
                    {
                        // Convert.ToInt32 turns a null object into 0, so an event with no
                        // EventType value is read as type 0 and matches nothing below.
                        nEventType = System.Convert.ToInt32(nde.Properties["EventType"].Value);
                        if (nEventType == 4)
                        {
                            string sEventName = nde.Text;
                            // The event's text is passed on as the sub-tree name, so the sub-tree
                            // is found by the event's name.
                            bDynTree = pledit.FormToolUtils.MenuStripAndToolbarUtils.CheckSonTreeIfHaveDynGate(sEventName);
                            if (bDynTree)
                            {
                                break;
                            }
                        }
                    }
                    else if (nNodeType == 1)
                    {
                        nGateType = System.Convert.ToInt32(nde.Properties["GateType"].Value);
                        // GateType is read without a null check; an unset value converts to 0,
                        // which is below the dynamic threshold.
                        if (nGateType >= 9)
                        {
                            bDynTree = true;
                            break;
                        }
                    }
                }
                else
                {
                    // Nodes with no NodeType are still judged by GateType alone, so an untyped
                    // node with GateType 9 or above also makes the result true.
                    if (nde.Properties["GateType"].Value != null)
                    {
                        nGateType = System.Convert.ToInt32(nde.Properties["GateType"].Value);
                        if (nGateType >= 9)
                        {
                            bDynTree = true;
                            break;
                        }
                    }
                }
            }
            return bDynTree;
        }

        //处理FDEP时，由于存在一些子事件可能不存在于原MCS的子事件列表中，需要补充新的子事件；
        private List<YtAnlyProOneSet> GetAliasFdepTriggerdEventCutSet(List<YtAnlyProOneSet> lsOriProcessCutSetList,
            YtProcessNode pnCurrNode, string sTriggerEventName, List<YtProcessNode> lsOriCutNodeSet, List<YtProcessNode> ltPostSet, Hashtable htEventNameTable)
        {
            // The returned list is the caller's list, so lsOriProcessCutSetList grows in place.
            // Pass 0 adds the current node and pass 1 adds the first node named sTriggerEventName.
            // Each is followed by ltPostSet. Pass 1 leaves out the other events the trigger forces
            // too, since they fail with it.
            List<YtAnlyProOneSet> lsAnlyCutSetList = lsOriProcessCutSetList;
            //下面是为了支持FDEP触发事件相关子事件仅出现在CutSet的尾部，并且对独立FDEP而言是必须的。
            //现在处理为最多有正触发和负触发两类MCS出现。
            int nIndex, i;
            // The same set and extra-node variables are filled again in both passes; only the node
            // list, nSetIndex and the extra node's index change from one pass to the next.
            YtAnlyProOneSet anProSet = new YtAnlyProOneSet();
            Alrerel.Graph.Node nodProcessNode;
            // The extra node stands for the event being added. It has no parent index string,
            // element index -1 and state 0, takes the current node's ancestor key list, and gets
            // its node index in each pass.
            YtProcessNode pnPreNode = new YtProcessNode();
            List<YtPKeyData> ltAncePKeyDataList = pnCurrNode.ltAncePKeyList;
            int nNodeNum;
            List<YtProcessNode> lsCutSetNode = lsOriCutNodeSet;
            anProSet.nGoDownSign = 0;
            pnPreNode.sPIndexStr = "";
            pnPreNode.nPElemIndex = -1;
            pnPreNode.ltAncePKeyList = ltAncePKeyDataList;
            // Exactly two sets are appended per call, one for each value of nIndex.
            for (nIndex = 0; nIndex < 2; nIndex++)
            {
                // Each pass starts from a fresh list, so the two appended sets never share a node
                // list. The original cut-set nodes are copied in order, and only pass 1 leaves
                // some out.
                lsCutSetNode = new List<YtProcessNode>();
                nNodeNum = lsOriCutNodeSet.Count;

                for (i = 0; i < nNodeNum; ++i)
                {
                    if (!IfForcedByTrigger(lsOriCutNodeSet[i], nIndex, sTriggerEventName))
                        lsCutSetNode.Add(lsOriCutNodeSet[i]);
                }
                if (nIndex == 0)
                {
                    nodProcessNode = WorkspaceCaseFlow.Nodes[(int)pnCurrNode.nNodeIndex];
                }
                else
                {
                    // If no node has the trigger's name, GetFirstNodeWithSpecName returns a newly
                    // created node, and its Text and Index are used as they are.
                    nodProcessNode = GetFirstNodeWithSpecName(sTriggerEventName);
                }
                string sSrcNodeName = nodProcessNode.Text;
                // An event whose name is already a key of htEventNameTable is not added again. In
                // that case the pass holds only the filtered original nodes followed by the post
                // set.
                if (!htEventNameTable.ContainsKey(sSrcNodeName))
                {
                    pnPreNode.nNodeIndex = (ushort)nodProcessNode.Index;
                    pnPreNode.nState = 0;
                    lsCutSetNode.Add(pnPreNode);
                }
                // The post set always follows the added event, filtered by the same rule as the
                // original nodes.
                nNodeNum = ltPostSet.Count;
                for (i = 0; i < nNodeNum; ++i)
                {
                    if (!IfForcedByTrigger(ltPostSet[i], nIndex, sTriggerEventName))
                        lsCutSetNode.Add(ltPostSet[i]);
                }
                anProSet.lsCutNodeSet = lsCutSetNode;
                // nSetIndex is the list count before the add, so sets are numbered by their
                // position. For example, appending to a list of 3 sets gives indexes 3 and 4.
                anProSet.nSetIndex = lsAnlyCutSetList.Count;
                lsAnlyCutSetList.Add(anProSet);
            }
            return lsAnlyCutSetList;
        }
        //第二遍（触发事件代替被触发事件）时，该割集元素是否也被同一触发事件触发
        private bool IfForcedByTrigger(YtProcessNode pnNode, int nPass, string sTriggerEventName)
        {
            // Only pass 1 filters anything. A node whose nNodeIndex is 10000 or more is kept
            // without a lookup. For any other node, its name is looked up in m_htFdepEventList,
            // which maps an event name to the trigger name that forces it; the node is left out
            // when that trigger equals sTriggerEventName.
            return nPass == 1 && pnNode.nNodeIndex < 10000
                && Convert.ToString(m_htFdepEventList[WorkspaceCaseFlow.Nodes[pnNode.nNodeIndex].Text]) == sTriggerEventName;
        }
        /// <summary>
        /// Scans the nodes in collection order and returns the first whose Text equals sNodeName
        /// exactly, using ordinal, case-sensitive comparison. When none matches it returns a newly
        /// created Node rather than null, so callers never get null but may get a node that is not
        /// in the workspace.
        /// </summary>
        public Alrerel.Graph.Node GetFirstNodeWithSpecName(string sNodeName)
        {
            Alrerel.Graph.Node nodFun = new Alrerel.Graph.Node();
            string sOneNodeName;
            foreach (Alrerel.Graph.Node nodOne in WorkspaceCaseFlow.Nodes)
            {
                sOneNodeName = nodOne.Text;
                if (sOneNodeName == sNodeName)
                {
                    nodFun = nodOne;
                    break;
                }
            }
            return nodFun;
        }

        /// <summary>
        /// Walks every node of the active tree once, collecting problem names into one table per
        /// kind, then turns the tables into a single prompt whose parts are separated by \r\n.
        /// nStage selects which checks run, as the branches at the end show. nResult ends as 0 when
        /// any report was made and as -1 when none was. As side effects it rebuilds m_htFdepTable
        /// and sets m_bDynTree and m_bHaveDynGate.
        /// </summary>
        public string GetSonTreeValidCheckStr(int nStage, ref int nResult)
        {
            string sCheckPrompt = "";
            int nResultFlag = -1;

            int nBottomEvents = 0;

            int nGroupEvents = 0;

            int nItemIndex = -1;

            int nGateType=-1;

            int nNodeType = -1;

            // The problem tables are used as sets: the key is a node name and the value is always
            // 1, so a name found twice is reported once. For gate problems, the name recorded is
            // that of the event above the gate, reached through the gate's first in-link.
            Hashtable htGateOutTable = new Hashtable();
            Hashtable htGateInputTable = new Hashtable();

            Hashtable htGateDegreeOneTable = new Hashtable();
            Hashtable htGateConstTable = new Hashtable();

            string sNodeName = "";
            Alrerel.Graph.Node node=null;
            Alrerel.Graph.Link InLink = null;

            string sDegreeNoOneItems = "";
            string sGateInputLessItems = "";
            string sLackProbItems = "";

            int nStrLength = 0;

            int nEventType = -1;

            int i;
            bool bDynTree = false;
            Alrerel.Graph.Node nodeCurr;

            string sProb = "";
            Alrerel.Graph.Link OutLink;
            SparePartData wholeSpare = new SparePartData();
            Hashtable htSpartMainPart = new Hashtable();
            Hashtable htSpareGate = new Hashtable();

            // Spare-part info for the tree, keyed by spare event name. Only each entry's main-part
            // list is read here, to find spares shared by more than one main part.
            Hashtable htSparePartInfo = GetSparePartInfoForActiveTree();

            int nMainPartNum = 0;

            string sSpareGateItems = "";
            // Cleared first so that the FDEP table holds only this tree's gates, and m_bDynTree
            // so that it is set below only by this tree's dynamic gates.
            m_htFdepTable.Clear();
            m_bDynTree = false;
            foreach (Alrerel.Graph.Node nd in WorkspaceCaseFlow.Nodes)
            {
                if (nd.Properties["NodeType"].Value != null)
                {
                    nNodeType = System.Convert.ToInt32(nd.Properties["NodeType"].Value);
                    if (nNodeType == 0 || nNodeType == 1)
                    {
                        // Any out-link without a destination marks this event or gate as having a
                        // dangling link. The name is recorded once, however many such links it
                        // has.
                        foreach (Alrerel.Graph.Link link in nd.OutLinks)
                        {
                            if (link.Dst == null)
                            {
                                sNodeName = ((Alrerel.Graph.Item)nd).Text;
                                htGateOutTable[sNodeName] = 1;
                            }
                        }
                        if (nNodeType == 1)
                        {
                            nGateType = System.Convert.ToInt32(nd.Properties["GateType"].Value);
                            // Types 9 and above are the dynamic gates, the same threshold that
                            // IfHaveDynGate uses.
                            if (nGateType >= 9)
                            {
                                bDynTree = true;
                                // m_bHaveDynGate is assigned at the end from this tree alone.
                                m_bDynTree = true;
                            }
                            Alrerel.Graph.Node.LinksCollection outlkCollection = nd.OutLinks;
                            // For an FDEP gate the order of the out-links matters. The destination
                            // of the first out-link becomes sFdepEventName, and each later
                            // destination is used as a key of m_htFdepTable. Under that key, the
                            // first name and its OriIndex are appended to two parallel lists, so a
                            // name reached from two FDEP gates ends with two names and two
                            // indexes.
                            if (nGateType == Constants.YT_GATE_FDEP)
                            {
                                string sFdepEventName = "";
                                List<string> lsFdepList = new List<string>();
                                string sTriggerEvent = "";
                                List<Int32> lsTriggerEventIndex = new List<Int32>();
                                YtNameListData tmpData = new YtNameListData();
                                int nNameIndex = -1;
                                i = 0;
                                // i counts every out-link, including ones with no destination, so
                                // only the very first link can supply sFdepEventName.
                                foreach (Alrerel.Graph.Link OutLk in outlkCollection)
                                {
                                    node = OutLk.Dst;
                                    if (node == null)
                                    {
                                        ++i;
                                        continue;
                                    }
                                    if (i == 0)
                                    {
                                        sFdepEventName = node.Text;
                                        // nNameIndex stays -1 unless the first destination has an
                                        // OriIndex property; a null value there converts to 0.
                                        if (node.Properties["OriIndex"] != null)
                                        {
                                            nNameIndex = System.Convert.ToInt32(node.Properties["OriIndex"].Value);
                                        }
                                    }
                                    else
                                    {
                                        sTriggerEvent = node.Text;
                                        lsFdepList = new List<string>();
                                        lsTriggerEventIndex = new List<Int32>();
                                        // An existing entry's lists are extended and the entry is
                                        // stored back. Storing it back keeps the change whether
                                        // YtNameListData is a class or a struct.
                                        if (m_htFdepTable.ContainsKey(sTriggerEvent))
                                        {
                                            tmpData = (YtNameListData)m_htFdepTable[sTriggerEvent];
                                            lsFdepList = tmpData.ltNameList;
                                            lsFdepList.Add(sFdepEventName);
                                            tmpData.ltNameList = lsFdepList;
                                            lsTriggerEventIndex = tmpData.ltNodeIndexList;
                                            lsTriggerEventIndex.Add(nNameIndex);
                                            tmpData.ltNodeIndexList = lsTriggerEventIndex;
                                            m_htFdepTable[sTriggerEvent] = tmpData;
                                        }
                                        else
                                        {
                                            lsFdepList.Add(sFdepEventName);
                                            lsTriggerEventIndex.Add(nNameIndex);
                                            tmpData.ltNameList = lsFdepList;
                                            tmpData.ltNodeIndexList = lsTriggerEventIndex;
                                            m_htFdepTable.Add(sTriggerEvent, tmpData);
                                        }
                                    }
                                    ++i;
                                }
                            }
                            // A gate's out-links lead to its inputs, so this is the gate's input
                            // count.
                            nGroupEvents = nd.OutLinks.Count;
                            // A gate with no inputs is reported against the event above it, except
                            // gate types 7 and 8. The gate's first in-link must exist for this
                            // lookup to work.
                            if ((nGroupEvents == 0) && (nGateType != 7) && (nGateType != 8))
                            {
                                InLink = nd.InLinks[0];
                                node = InLink.Org;

                                sNodeName = node.Text;
                                htGateInputTable[sNodeName] = 1;
                            }
                            else if (nGroupEvents == 1)
                            {
                                // Gate type 3 and types 9 and above with a single input go into
                                // the same report as gates with no inputs.
                                if (nGateType == 3)
                                {
                                    InLink = nd.InLinks[0];
                                    node = InLink.Org;
                                    sNodeName = node.Text;
                                    htGateInputTable[sNodeName] = 1;
                                }
                                else if (nGateType >= 9)
                                {
                                    InLink = nd.InLinks[0];
                                    node = InLink.Org;
                                    sNodeName = node.Text;
                                    htGateInputTable[sNodeName] = 1;
                                }
                            }
                            else if (nGroupEvents == 2 || nGateType == 6)
                            {
                                // With two inputs, gate type 3 is listed as a one-operand gate.
                                // For gate type 6, DecConst is flagged when it is missing, empty,
                                // or above the input count, or with 2 inputs not below it.
                                // Example: with 2 inputs a constant of 2 is flagged and 1 passes.
                                // Non-numeric text makes Convert.ToInt32 throw FormatException.
                                if (nGateType == 3)
                                {
                                    InLink = nd.InLinks[0];
                                    node = InLink.Org;
                                    sNodeName = node.Text;
                                    htGateDegreeOneTable[sNodeName] = 1;
                                }
                                else if (nGateType == 6)
                                {
                                    InLink = nd.InLinks[0];
                                    node = InLink.Org;
                                    sNodeName = ((Alrerel.Graph.Item)node).Text;
                                    if (((Alrerel.Graph.Item)nd).Properties["DecConst"].Value == null)
                                    {
                                        htGateConstTable[sNodeName] = 1;
                                    }
                                    else
                                    {
                                        string sVotGroudNum = System.Convert.ToString(nd.Properties["DecConst"].Value);
                                        nStrLength = sVotGroudNum.Length;
                                        if (nStrLength == 0)
                                        {
                                            htGateConstTable[sNodeName] = 1;
                                        }
                                        else
                                        {
                                            int nGroudNum = System.Convert.ToInt32(sVotGroudNum);
                                            if (nGroudNum > nGroupEvents || (nGroudNum == nGroupEvents && nGroupEvents == 2))
                                            {
                                                htGateConstTable[sNodeName] = 1;
                                            }
                                        }
                                    }
                                }
                            }
                            else if (nGateType == 11
                                || nGateType == 12
                                || nGateType == 13)
                            {
                                // Gate types 11 to 13 reach this branch only with three or more
                                // inputs, because counts of 0, 1 and 2 take the branches above.
                                // Inputs after the first are spares. A spare whose info lists more
                                // than one main part is shared, and its name is collected for the
                                // spare-gate report.
                                i = 0;
                                foreach (Alrerel.Graph.Link OutLk in outlkCollection)
                                {
                                    nodeCurr = OutLk.Dst;
                                    if (i > 0)
                                    {
                                        nodeCurr = OutLk.Dst;
                                        sNodeName = nodeCurr.Text;
                                        if (htSparePartInfo.ContainsKey(sNodeName))
                                        {
                                            wholeSpare = (SparePartData)htSparePartInfo[sNodeName];
                                            htSpartMainPart = wholeSpare.htMainPartList;
                                            nMainPartNum = htSpartMainPart.Count;
                                            if (nMainPartNum > 1)
                                            {
                                                if (!htSpareGate.ContainsKey(sNodeName))
                                                {
                                                    htSpareGate[sNodeName] = 1;
                                                }
                                            }
                                        }
                                    }
                                    ++i;
                                }
                            }
                        }
                        else if (nNodeType == 0)
                        {
                            // An unset EventType converts to 0 and matches neither branch.
                            nEventType = System.Convert.ToInt32(nd.Properties["EventType"].Value);
                            // EventType 2 and 3 count toward the 24-event limit and need a
                            // non-empty Prob (Lamda outside probability mode, as the main tree's
                            // check). Missing names are joined in 《》 with no separator.
                            if (nEventType == 2 || nEventType == 3)
                            {
                                ++nBottomEvents;
                                string sDataName = (m_nDataMode == Constants.YtDataMode.PROBMODE) ? "Prob" : "Lamda";
                                if (nd.Properties[sDataName].Value == null)
                                {
                                    nStrLength = sLackProbItems.Length;
                                    if (nStrLength == 0)
                                    {
                                        sLackProbItems = "《" + nd.Text + "》";
                                    }
                                    else
                                    {
                                        sLackProbItems = sLackProbItems + "《" + nd.Text + "》";
                                    }
                                }
                                else
                                {
                                    sProb = System.Convert.ToString(nd.Properties[sDataName].Value);
                                    nStrLength = sProb.Length;
                                    if (nStrLength == 0)
                                    {
                                        nStrLength = sLackProbItems.Length;
                                        if (nStrLength == 0)
                                        {
                                            sLackProbItems = "《" + nd.Text + "》";
                                        }
                                        else
                                        {
                                            sLackProbItems = sLackProbItems + "《" + nd.Text + "》";
                                        }
                                    }
                                }

                                // Each event of type 2 or 3 must have an in-link. That link leads
                                // to the parent gate, and the gate's type decides whether dormant
                                // data is needed.
                                InLink = nd.InLinks[0];
                                node = InLink.Org;
                                nGateType = System.Convert.ToInt32(node.Properties["GateType"].Value);
                                if (nGateType == Constants.YT_GATE_WARMSTANDBY)
                                {
                                    OutLink = node.OutLinks[0];
                                    // The link into this event is compared with the gate's first
                                    // out-link, so the first input of a warm standby gate is
                                    // exempt. Every later input needs a DormProb, and a missing or
                                    // empty one is reported.
                                    if (InLink != OutLink)
                                    {
                                        sProb = System.Convert.ToString(nd.Properties["DormProb"].Value);
                                        nStrLength = sProb.Length;
                                        if (nStrLength == 0)
                                        {
                                            nStrLength = sGateInputLessItems.Length;
                                            if (nStrLength == 0)
                                            {
                                                sGateInputLessItems = "《" + nd.Text + "》";
                                            }
                                            else
                                            {
                                                sGateInputLessItems = sGateInputLessItems + "《" + nd.Text + "》";
                                            }
                                        }
                                    }
                                }
                            }
                            else if (nEventType == 4)
                            {
                                // The sub-tree named by this event is validated through
                                // MenuStripAndToolbarUtils with the same stage, and nResult is
                                // passed on to that call.
                                pledit.FormToolUtils.MenuStripAndToolbarUtils.GetSonTreeValidCheckStr(nd.Text, nStage, ref nResult);
                            }
                        }
                    }
                }
            }
            // nResultFlag is still -1 at this point, so these four reports are built on every
            // call.
            if (nResultFlag != 0)
            {
                nItemIndex = 0;

                // Names are wrapped in 《》 and joined by commas in Hashtable enumeration order,
                // which does not follow node order.
                foreach (string key in htGateInputTable.Keys)
                {
                    if (nItemIndex == 0)
                    {
                        sDegreeNoOneItems = "《" + key + "》";
                    }
                    else
                    {
                        sDegreeNoOneItems = sDegreeNoOneItems + ",《" + key + "》";
                    }
                    nItemIndex++;
                }
                if (nItemIndex > 0)
                {
                    sDegreeNoOneItems = "存在缺少底事件的中间事件：" + sDegreeNoOneItems;
                    sCheckPrompt = sDegreeNoOneItems;
                    nResultFlag = 0;
                }

                nItemIndex = 0;
                foreach (string key in htGateDegreeOneTable.Keys)
                {
                    if (nItemIndex == 0)
                    {
                        sDegreeNoOneItems = "《" + key + "》";
                    }
                    else
                    {
                        sDegreeNoOneItems = sDegreeNoOneItems + ",《" + key + "》";
                    }
                    nItemIndex++;
                }
                if (nItemIndex > 0)
                {
                    sDegreeNoOneItems = "存在仅有一个算子的异或门：" + sDegreeNoOneItems;
                    sCheckPrompt = sDegreeNoOneItems;
                    nResultFlag = 0;
                }

                nItemIndex = 0;
                foreach (string key in htGateConstTable.Keys)
                {
                    if (nItemIndex == 0)
                    {
                        sDegreeNoOneItems = "《" + key + "》";
                    }
                    else
                    {
                        sDegreeNoOneItems = sDegreeNoOneItems + ",《" + key + "》";
                    }
                    nItemIndex++;
                }
                if (nItemIndex > 0)
                {
                    sDegreeNoOneItems = "存在表决常数不正确的表决门：" + sDegreeNoOneItems;
                    sCheckPrompt = sDegreeNoOneItems;
                    nResultFlag = 0;
                }

                nItemIndex = 0;
                foreach (string key in htGateOutTable.Keys)
                {
                    if (nItemIndex == 0)
                    {
                        sDegreeNoOneItems = "《" + key + "》";
                    }
                    else
                    {
                        sDegreeNoOneItems = sDegreeNoOneItems + ",《" + key + "》";
                    }
                    nItemIndex++;
                }
                if (nItemIndex > 0)
                {
                    sDegreeNoOneItems = "存在缺少目标的连接线：" + sDegreeNoOneItems;
                    // This report is appended after a line break, so the prompt starts with \r\n
                    // when no earlier report set it.
                    sCheckPrompt = sCheckPrompt + "\r\n" + sDegreeNoOneItems;
                    nResultFlag = 0;
                }

            }

            nItemIndex = 0;
            // Stage 2 skips the shared-spare check. Stage 0 reports it with the qualitative
            // wording, and any other stage with the quantitative wording.
            if (nStage != 2)
            {
                foreach (string key in htSpareGate.Keys)
                {
                    if (nItemIndex == 0)
                    {
                        sSpareGateItems = "《" + key + "》";
                    }
                    else
                    {
                        sSpareGateItems = sSpareGateItems + ",《" + key + "》";
                    }
                    nItemIndex++;
                }
                if (nItemIndex > 0)
                {
                    if (nStage == 0)
                    {
                        sSpareGateItems = "在当前版本中，<定性分析>要求共享备件所在的门中不允许包含其它备件门：" + sSpareGateItems;
                    }
                    else
                    {
                        sSpareGateItems = "在当前版本中，<定量分析>要求共享备件所在的门中不允许包含其它备件门：" + sSpareGateItems;
                    }
                    sCheckPrompt = sCheckPrompt + "\r\n" + sSpareGateItems;
                    nResultFlag = 0;
                }
            }

            // More than 24 events of type 2 or 3 is reported at every stage; exactly 24 passes.
            if (nBottomEvents > 24)
            {
                sCheckPrompt = sCheckPrompt + "\r\n" + "当前版本底事件个数不能超过24个！请联系开发方！";
                nResultFlag = 0;
            }

            // Missing probability and dormant data are only reported from stage 1 up, so stage 0
            // passes trees that lack them.
            if (nStage > 0)
            {
                nStrLength = sLackProbItems.Length;
                if (nStrLength > 0)
                {
                    nResultFlag = 0;
                    sCheckPrompt = sCheckPrompt + "\r\n" + "存在缺少概率数据的底事件：" + sLackProbItems;
                }

                nStrLength = sGateInputLessItems.Length;
                if (nStrLength > 0)
                {
                    nResultFlag = 0;
                    sCheckPrompt = sCheckPrompt + "\r\n" + "存在缺少休眠态概率数据的温备件事件：" + sGateInputLessItems;
                }
            }
            // The dynamic-gate flag reflects only the gates of this tree. nResult is 0 if any
            // report above was made, and -1 otherwise.
            m_bHaveDynGate = bDynTree;
            nResult = nResultFlag;
            return sCheckPrompt;

        }

        /// <summary>
        /// Asks MenuStripAndToolbarUtils to load, with argument 0, every sub-tree named by an
        /// EventType 4 event of this tree, in node order. Only this tree's own nodes are scanned,
        /// and the return value is always 0.
        /// </summary>
        public int LoadSonTree()
        {
            int nResultFlag = 0;

            int nNodeType = -1;

            int nEventType = -1;

            foreach (Alrerel.Graph.Node nd in WorkspaceCaseFlow.Nodes)
            {
                //Item的属性都要用Null来作初始判断，不能没有判断就使用；
                if (nd.Properties["NodeType"].Value != null)
                {
                    nNodeType = System.Convert.ToInt32(nd.Properties["NodeType"].Value);
                    if (nNodeType == 0)
                    {
                        nEventType = System.Convert.ToInt32(nd.Properties["EventType"].Value);
                        if (nEventType == 4)
                        {
                            string sEventName = nd.Text;
                            pledit.FormToolUtils.MenuStripAndToolbarUtils.LoadSpecTreeByName(sEventName, 0);
                        }
                    }
                }
            }           
            return nResultFlag;
        }

        /// <summary>
        /// Unlike IfHaveDynGate, this reads only GateType on this tree's nodes, whatever their
        /// NodeType, and never asks sub-trees. It stops at the first gate of type 9 or above.
        /// </summary>
        public bool IfHaveDynGateInCurrTree()
        {
            bool bDynTree = false;

            int nGateType = -1;
            foreach (Alrerel.Graph.Node nde in workspaceCaseFlow.Nodes)
            {
                //Item的属性都要用Null来作初始判断，不能没有判断就使用；
                if (nde.Properties["GateType"].Value != null)
                {
                    nGateType = System.Convert.ToInt32(nde.Properties["GateType"].Value);
                    if (nGateType >= 9)
                    {
                        bDynTree = true;
                        break;
                    }
                }
            }
            return bDynTree;
        }

        public void SetPrdState(int nState)
        {
            m_nPrdState = nState;
        }

        #region 实现设定模块直接输出的事件时间

        /// <summary>
        /// Resolves the time of the event directly above gate nNodeIndex from the times of the
        /// gate's inputs. An input's time is looked up first in htOriEventHappenTime and then in
        /// m_htEventHappenTimeList, and the result is cached in m_htEventHappenTimeList under the
        /// parent event's name. Types 0, 1, 4, 9 and 10 stop at the first input with no time and
        /// then skip the cache: 9 and 10 return -1, while 0, 1 and 4 return the value found so far.
        /// </summary>
        private double GetSpeGateNodeHappenTime(int nNodeIndex, Hashtable htOriEventHappenTime, Hashtable htSharedPartList)
        {
            double dRetHappenTime = -1;

            Alrerel.Graph.Node nodFun = WorkspaceCaseFlow.Nodes[nNodeIndex];
            // The gate's first in-link comes from the event it feeds, and that event's name is the
            // cache key.
            Alrerel.Graph.Link OutLk = nodFun.InLinks[0];
            Alrerel.Graph.Node node= OutLk.Org;
            string sNodeName = node.Text;
            string sSelfNodeName = sNodeName;
            //初始
            Hashtable htEventHappenTime = htOriEventHappenTime;
            //结束
            double dSelfHappenTime = -1;
            // A parent that is already cached returns at once, so the inputs and FDEP caps below
            // are not touched.
            if (m_htEventHappenTimeList.ContainsKey(sNodeName))
            {
                //当前节点已经输出，直接给返回；
                dSelfHappenTime = System.Convert.ToDouble(m_htEventHappenTimeList[sNodeName]);
            }
            else
            {
                int nEventNum = 0;
                List<int> ltEventStateOrder = new List<int>();

                int nGateType = System.Convert.ToInt32(nodFun.Properties["GateType"].Value);
                int nDegree = -1;

                int nInputIndex = 0;

                List<string> ltFunInputList = new List<string>();

                double dHappenTime = 0;//事件发生时间；
                double dMixTime = 0;//门输出最大的发生时间；
                double dMinTime = 0;//门输出最小的发生时间；
                bool bFilled = true;

                SparePartData tmpSparePartInfo;
                Hashtable htMainPartList = null;

                bool bTriggeredEventIsMaxProb = false;
                Hashtable htEventOtherProbList = new Hashtable();
                int nReverseIndex = 0;
                string sFdepEventName;
                double dFdepTargetHappenTime;
                YtEventHappenTime ytEvendData;
                //自身门事件的处理————开始
                foreach (Alrerel.Graph.Link OutLink in nodFun.OutLinks)
                {
                    // Inputs are collected in out-link order, which cases 9, 10, 11 and 13 depend
                    // on.
                    node = OutLink.Dst;
                    sNodeName = node.Text;
                    ltFunInputList.Add(sNodeName);
                    if (m_htFdepEventList.ContainsKey(sNodeName))
                    {
                        // If this input is forced by an FDEP trigger that has stored data, its
                        // time is capped at the trigger's time. The cap is written into the
                        // caller's table, because htEventHappenTime is the same Hashtable object.
                        // For example, an input at 8.0 with a trigger at 5.0 is set to 5.0, while
                        // an input at 3.0 stays at 3.0. An input with no time in that table is not
                        // given one.
                        sFdepEventName = System.Convert.ToString(m_htFdepEventList[sNodeName]);

                        if (m_htFdepTriggerEventHappenDataList.ContainsKey(sFdepEventName))
                        {
                            ytEvendData = (YtEventHappenTime)m_htFdepTriggerEventHappenDataList[sFdepEventName];
                            dFdepTargetHappenTime = ytEvendData.dHappenTime;
                            if (htEventHappenTime.ContainsKey(sNodeName))
                            {
                                dHappenTime = (double)htEventHappenTime[sNodeName];
                                if (dHappenTime > dFdepTargetHappenTime)
                                {
                                    htEventHappenTime[sNodeName] = dFdepTargetHappenTime;
                                }
                            }
                        }
                    }
                    // An input counts as happened (1) once it has a time in either table.
                    ltEventStateOrder.Add(htEventHappenTime.ContainsKey(sNodeName) || m_htEventHappenTimeList.ContainsKey(sNodeName) ? 1 : 0);
                    ++nEventNum;
                }

                int nm = nGateType;
                switch (nm)
                {
                    // The output is the latest input time: inputs at 2.0, 7.5 and 4.0 give 7.5. A
                    // gate with no inputs gets 0, which is cached.
                    case 0:
                        nDegree = 0;
                        for (; nDegree < nEventNum; ++nDegree)
                        {
                            sNodeName = ltFunInputList[nDegree];
                            if (htEventHappenTime.ContainsKey(sNodeName))
                            {
                                dHappenTime = (double)htEventHappenTime[sNodeName];
                            }
                            else if (m_htEventHappenTimeList.ContainsKey(sNodeName))
                            {
                                dHappenTime = (double)m_htEventHappenTimeList[sNodeName];
                            }
                            else
                            {
                                bFilled = false;
                                break;
                            }
                            if (dHappenTime > dMixTime)
                                dMixTime = dHappenTime;
                        }
                        dSelfHappenTime = dMixTime;
                        break;
                    // The output is the earliest input time: inputs at 6.0, 2.5 and 9.0 give 2.5.
                    // dMinTime uses 0 to mean that no input has been read yet.
                    case 1:
                        nDegree = 0;
                        for (; nDegree < nEventNum; ++nDegree)
                        {
                            sNodeName = ltFunInputList[nDegree];
                            if (htEventHappenTime.ContainsKey(sNodeName))
                            {
                                dHappenTime = (double)htEventHappenTime[sNodeName];
                            }
                            else if (m_htEventHappenTimeList.ContainsKey(sNodeName))
                            {
                                dHappenTime = (double)m_htEventHappenTimeList[sNodeName];
                            }
                            else
                            {
                                bFilled = false;
                                break;
                            }
                            if (dMinTime == 0)
                            {
                                dMinTime = dHappenTime;
                            }
                            else if (dHappenTime < dMinTime)
                            {
                                dMinTime = dHappenTime;
                            }
                        }
                        dSelfHappenTime = dMinTime;
                        break;
                    // Like type 0, this returns the latest input time. An input may also take its
                    // time from m_htConTriggerEventHappenTimeList, which is checked last.
                    case 4:
                        dMinTime = (double)1e7;
                        nDegree = 0;
                        for (; nDegree < nEventNum; ++nDegree)
                        {
                            sNodeName = ltFunInputList[nDegree];
                            if (htEventHappenTime.ContainsKey(sNodeName))
                            {
                                dHappenTime = (double)htEventHappenTime[sNodeName];
                            }
                            else if (m_htEventHappenTimeList.ContainsKey(sNodeName))
                            {
                                dHappenTime = (double)m_htEventHappenTimeList[sNodeName];
                            }
                            else if (m_htConTriggerEventHappenTimeList.ContainsKey(sNodeName))
                            {
                                dHappenTime = (double)m_htConTriggerEventHappenTimeList[sNodeName];
                            }
                            else
                            {
                                bFilled = false;
                                break;
                            }

                            if (dHappenTime > dMixTime)
                            {
                                dMixTime = dHappenTime;
                            }
                            else if (dHappenTime < dMinTime)
                            {
                                dMinTime = dHappenTime;
                            }
                        }
                        dSelfHappenTime = dMixTime;//考虑a ั b多出的时间；
                        break;
                    // The output is the DecConst-th earliest time among the inputs that have
                    // happened; an input without a time yet is left out.
                    case 6:
                        // DecConst must be numeric here, because it is read without the checks
                        // used during validation. bFilled stays true, so the result is cached even
                        // when fewer inputs have happened than DecConst. For example, DecConst 2
                        // with happened inputs at 4.0, 1.0 and 7.0 passes position 1 to
                        // GetSpecSeqTimeInHappenList.
                        string sVOTNum = System.Convert.ToString(nodFun.Properties["DecConst"].Value);
                        int nVOTNum = 0;
                        int nCurrVOTNum = System.Convert.ToInt32(sVOTNum);
                        List<double> ltTmpTimeList = new List<double>();
                        nDegree = 0;
                        for (; nDegree < nEventNum; ++nDegree)
                        {
                            nInputIndex = ltEventStateOrder[nDegree];
                            if (nInputIndex == 1)
                            {
                                nVOTNum++;
                                sNodeName = ltFunInputList[nDegree];
                                if (htEventHappenTime.ContainsKey(sNodeName))
                                {
                                    dHappenTime = (double)htEventHappenTime[sNodeName];
                                }
                                else
                                {
                                    dHappenTime = (double)m_htEventHappenTimeList[sNodeName];
                                }
                                ltTmpTimeList.Add(dHappenTime);
                            }
                        }
                        dSelfHappenTime = GetSpecSeqTimeInHappenList(ltTmpTimeList, nCurrVOTNum - 1);
                        break;
                    // A gate with TransitSign 1 takes the time of the source node that
                    // GetTransitSrcNode finds by the gate's own name, provided that source has an
                    // entry in m_htEventStateList. Otherwise m_ndTargetNode is cleared, which
                    // changes how PassThroughOneLevelNodeForTime selects nodes, and -1 is cached.
                    case 7:
                        int nTransitSign = System.Convert.ToUInt16(nodFun.Properties["TransitSign"].Value);
                        if (nTransitSign == 1)
                        {
                            string sTransitName = nodFun.Text;
                            Alrerel.Graph.Node nodTmpTransit = GetTransitSrcNode(sTransitName);
                            string sTransitSrcName = nodTmpTransit.Text;
                            if (m_htEventStateList.ContainsKey(sTransitSrcName))
                            {
                                dSelfHappenTime = System.Convert.ToDouble(m_htEventHappenTimeList[sTransitSrcName]);
                            }
                            else
                            {
                                m_ndTargetNode = null;
                            }
                        }
                        break;
                    // Every input must have a time, and the output is then the time of the last
                    // input in link order. For example, inputs at 3.0 then 1.0 give 1.0. A missing
                    // input leaves -1, which is returned uncached.
                    case 9:
                        nDegree = 0;
                        for (; nDegree < nEventNum; ++nDegree)
                        {
                            sNodeName = ltFunInputList[nDegree];
                            if (htEventHappenTime.ContainsKey(sNodeName))
                            {
                                dHappenTime = (double)htEventHappenTime[sNodeName];
                            }
                            else if (m_htEventHappenTimeList.ContainsKey(sNodeName))
                            {
                                dHappenTime = (double)m_htEventHappenTimeList[sNodeName];
                            }
                            else
                            {
                                bFilled = false;
                                break;
                            }
                        }
                        if (bFilled)
                        {
                            dSelfHappenTime = dHappenTime;
                        }
                        break;
                    // Only the last input is read. If it has no time, break leaves the switch with
                    // the result still -1 and nothing cached.
                    case 10:
                        sNodeName = ltFunInputList[nEventNum - 1];
                        if (htEventHappenTime.ContainsKey(sNodeName))
                        {
                            dHappenTime = (double)htEventHappenTime[sNodeName];
                        }
                        else if (m_htEventHappenTimeList.ContainsKey(sNodeName))
                        {
                            dHappenTime = (double)m_htEventHappenTimeList[sNodeName];
                        }
                        else
                        {
                            bFilled = false;
                            break;
                        }
                        dSelfHappenTime = dHappenTime;
                        break;
                    // htEventOtherProbList is created empty in this method, so the reverse scan
                    // stops at the last input, and the output is that input's time from
                    // GetSpecEventHappenTime.
                    case 11:
                        nReverseIndex = nEventNum - 1;
                        for (; nReverseIndex >= 0; --nReverseIndex)
                        {
                            sNodeName = ltFunInputList[nReverseIndex];
                            if (!htEventOtherProbList.ContainsKey(sNodeName))
                            {
                                dHappenTime = GetSpecEventHappenTime(htEventHappenTime, sNodeName);
                                break;
                            }
                        }
                        dSelfHappenTime = dHappenTime;
                        break;
                    // The first input is the main part and sets the base time. Each later input is
                    // a spare that must have an entry in htSharedPartList listing the main parts
                    // that share it. If any other main part happened before this gate's main part,
                    // the spare is skipped; otherwise the latest time wins. Example: main A at 5.0
                    // and spare S at 8.0 shared with B. With B at 3.0, S is skipped and the result
                    // is 5.0; with B at 9.0 the result is 8.0.
                    case 13:
                        dMixTime = 0;
                        for (int i = 0; i < nEventNum; ++i)
                        {
                            nInputIndex = ltEventStateOrder[i];
                            sNodeName = ltFunInputList[i];
                            dHappenTime = GetSpecEventHappenTime(htEventHappenTime, sNodeName);
                            if (i == 0)
                            {
                                dMixTime = dHappenTime;
                            }
                            else
                            {
                                //查看是否是共享备件；是否存在别的备件在先发生；如果存在则当前事件无效；
                                tmpSparePartInfo = (SparePartData)htSharedPartList[sNodeName];
                                htMainPartList = tmpSparePartInfo.htMainPartList;
                                bTriggeredEventIsMaxProb = false;
                                string sMainPartName = ltFunInputList[0];
                                double dMainPartHappenTime = GetSpecEventHappenTime(htEventHappenTime, sMainPartName);
                                double dMainPartPostTime;
                                foreach (string key in htMainPartList.Keys)
                                {
                                    if (key != sMainPartName)
                                    {
                                        dMainPartPostTime = GetSpecEventHappenTime(htEventHappenTime, key);
                                        if (dMainPartPostTime < dMainPartHappenTime)
                                        {
                                            bTriggeredEventIsMaxProb = true;
                                            break;
                                        }
                                    }
                                }

                                if (!bTriggeredEventIsMaxProb)
                                {
                                    if (dHappenTime > dMixTime)
                                    {
                                        dMixTime = dHappenTime;
                                    }
                                }
                            }
                        }
                        dSelfHappenTime = dMixTime;
                        break;
                    // Types with no case, such as 12, leave -1, and it is cached because bFilled
                    // is still true.
                    default:
                        break;
                }
                // Only complete results are cached, so an incomplete gate is computed again on a
                // later call, once more inputs have times.
                if (bFilled)
                {
                    m_htEventHappenTimeList.Add(sSelfNodeName, dSelfHappenTime);
                }
            }
            dRetHappenTime = dSelfHappenTime;

            return dRetHappenTime;
        }
        //该函数的原作用是在Transit当设定中直接输出是对其进行重置；
        private double PassThroughOneLevelNodeForTime(Hashtable htEventNodeList, Hashtable htEventHappenTime, Hashtable htSharedPartList)
        {
            // Climbs the tree one level per recursive call. htEventNodeList maps a key to an event
            // node. For each selected event, the parent gate's time is computed and the event
            // above that gate is queued for the next level. The recursion ends when a level queues
            // nothing, and the last time computed is returned, or -1 if none was. When
            // m_ndTargetNode is set, reaching it stops the level, and other events are followed
            // only if IfPostOfSpecNode accepts them with the target.
            double dTmpResultTIme = -1;
            double dTmpResultHappenTime = -1;
            Alrerel.Graph.Node node;
            int nNextGateIndex = -1;
            Alrerel.Graph.Node srcNode;
            Hashtable htCurLevelEvents = new Hashtable();
            Alrerel.Graph.Link InLk;
            string sSrcNodeName;
            int nSrcNodeGateType;
            bool bContinueTargetCompare = false;

            foreach (int key in htEventNodeList.Keys)
            {
                node = (Alrerel.Graph.Node)htEventNodeList[key];
                sSrcNodeName = node.Text;
                bContinueTargetCompare = false;
                if (m_ndTargetNode != null)
                {
                    if (m_ndTargetNode.Index == node.Index)
                    {
                        // Reaching the target ends this level at once, and the events of this
                        // level not yet visited are dropped.
                        break;
                    }
                    else
                    {
                        bContinueTargetCompare = IfPostOfSpecNode(node, m_ndTargetNode);
                    }
                }
                else
                {
                    // With no target, an event is followed only if its parent gate is not FDEP, so
                    // FDEP-dependent events do not drive the climb. The event needs an in-link
                    // here.
                    InLk = node.InLinks[0];
                    srcNode = InLk.Org;
                    nSrcNodeGateType = System.Convert.ToInt32(srcNode.Properties["GateType"].Value);
                    if (nSrcNodeGateType != Constants.YT_GATE_FDEP)
                    {
                        bContinueTargetCompare = true;
                    }
                }
                if (bContinueTargetCompare)
                {
                    Alrerel.Graph.Node.LinksCollection inlinks = node.InLinks;
                    int nNum = inlinks.Count;
                    if (nNum > 0)
                    {
                        InLk = inlinks[0];
                        srcNode = InLk.Org;
                        nNextGateIndex = srcNode.Index;
                        // Passing the shared tables through lets GetSpeGateNodeHappenTime apply
                        // the FDEP caps and fill the cache that later levels read.
                        dTmpResultHappenTime = GetSpeGateNodeHappenTime(nNextGateIndex, htEventHappenTime, htSharedPartList);
                        // A negative result means the gate's time is not resolved yet, so the node
                        // stays queued for the next pass, unless that result is already cached and
                        // so final. Otherwise the gate's own parent is queued, keyed by its node
                        // index.
                        if (dTmpResultHappenTime < 0)
                        {
                            if (!htCurLevelEvents.ContainsKey(key) && !m_htEventHappenTimeList.ContainsKey(((Alrerel.Graph.Item)srcNode.InLinks[0].Org).Text))
                            {
                                htCurLevelEvents.Add(key, node);
                            }
                        }
                        else
                        {
                            inlinks = srcNode.InLinks;
                            nNum = inlinks.Count;
                            if (nNum > 0)
                            {
                                InLk = inlinks[0];

                                node = InLk.Org;
                                // The event above the gate is keyed by its node index, so two
                                // events under the same gate queue it only once.
                                nNextGateIndex = node.Index;
                                if (!htCurLevelEvents.ContainsKey(nNextGateIndex))
                                {
                                    htCurLevelEvents.Add(nNextGateIndex, node);
                                }
                            }
                        }
                    }
                    else if (m_htEventHappenTimeList.ContainsKey(sSrcNodeName))
                    {
                        // An event without in-links is the top of the tree: its cached time
                        // becomes the result and the level stops.
                        dTmpResultHappenTime = System.Convert.ToDouble(m_htEventHappenTimeList[sSrcNodeName]);
                        break;
                    }
                }
            }
            // The next level goes into a new table, so the table being enumerated is never changed
            // during its loop.
            int nNum2 = htCurLevelEvents.Count;
            if (nNum2 > 0)
            {
                dTmpResultTIme = PassThroughOneLevelNodeForTime(htCurLevelEvents, htEventHappenTime, htSharedPartList);
            }
            else
            {
                // With nothing left to climb, the last gate time computed at this level is the
                // result; a level where no event qualified returns -1.
                dTmpResultTIme = dTmpResultHappenTime;
            }
            return dTmpResultTIme;
        }

        /// <summary>
        /// Fills m_htFdepTriggerEventHappenDataList, the trigger data that GetSpeGateNodeHappenTime
        /// uses to cap forced events. Each value of m_htFdepTriggerEventList names a trigger, which
        /// is looked up in the main tree. Hashtable.Add throws ArgumentException on a name already
        /// present, for example when two entries name the same trigger.
        /// </summary>
        private void GetFunRelGateTriggerEventData(Hashtable htEventHappenTime, Hashtable htSharedPartList)
        {
            string sTriggerEvent;
            Alrerel.Graph.Node nodTriggerEvent;
            int nNodeType = -1;
            double dTriggerHappenTime = 0;
            foreach (string key in m_htFdepTriggerEventList.Keys)
            {
                sTriggerEvent = System.Convert.ToString(m_htFdepTriggerEventList[key]);
                nodTriggerEvent = (Alrerel.Graph.Node)GetSpecTriggerNodeInMainTree(sTriggerEvent);
                // Triggers of any EventType other than 1 get no entry, so the events they force
                // are never capped.
                nNodeType = System.Convert.ToInt32(nodTriggerEvent.Properties["EventType"].Value);
                if (nNodeType == 1)
                {
                    dTriggerHappenTime = GetSpecEventHappenTime(htEventHappenTime, sTriggerEvent);
                    // Every field is assigned before the value is stored, as C# requires for a
                    // struct local declared without new. The trigger's state is -1 and its
                    // probability 0, and the table holds a boxed copy.
                    YtEventHappenTime ytEvendData;
                    ytEvendData.sFullEventName = sTriggerEvent;
                    ytEvendData.nHappenState = -1;
                    ytEvendData.dHappenTime = dTriggerHappenTime;
                    ytEvendData.dProb = 0;
                    m_htFdepTriggerEventHappenDataList.Add(sTriggerEvent, ytEvendData);
                }
            }


        }

        #endregion

    }
}
