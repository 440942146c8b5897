/*
 * Checks a fault-tree workspace against the self-service limits, and gathers the event nodes used
 * to compute the top event's happen time. GetSelfServiceTreeValidState walks every node of
 * WorkspaceCaseFlow once. It sorts gates (NodeType 1) and events (NodeType 0) into problem lists,
 * stores counts and flags in member fields, and turns the lists into a return code and message
 * text. GetCurrModelBottomEventCount and GetCurrModelDynGateCount only read the counts stored by
 * its last run. GetTopEnventHappenTime resets its member time tables and runs its preparation
 * calls, then hands the bottom, unknown and sub-tree events to PassThroughOneLevelNodeForTime.
 * GetSonEventList lists the nodes under an event's single gate, leaving out the first operand for
 * four gate types.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Collections;

using WeifenLuo.WinFormsUI.Docking;
using WeifenLuo.WinFormsUI;
using DockState = WeifenLuo.WinFormsUI.Docking.DockState;
using DockPanel = WeifenLuo.WinFormsUI.Docking.DockPanel;

using Alrerel.Graph;



namespace pledit.CaseForm
{
    public partial class WorkspaceForm : DockContent
    {
        // 获取顶事件的发生时间
        public double GetTopEnventHappenTime(Hashtable htEventHappenTime, Hashtable htSharedPartList)
        {
            // Works in a fixed order. It clears the two member time tables, then runs
            // GetFdepEventList and GetFunRelGateTriggerEventData with the caller's two tables, and
            // then clears m_ndTargetNode. Only after that does it collect the events and pass
            // them, with the same two tables, to PassThroughOneLevelNodeForTime, whose result is
            // returned unchanged. The clears come first so that entries left by an earlier call
            // are not carried into this one. The initial -1.0 is always overwritten by that final
            // call.
            double dTopEventHappenTime = -1.0;

            int nType = -1;             // 节点类型

            // Keyed by the node's Index, so each node is entered at most once whatever the node
            // order.
            Hashtable htEventList = new Hashtable();                // 记录子树某节点事件是否登记过列表

            m_htEventHappenTimeList.Clear();
            m_htConTriggerEventHappenTimeList.Clear();

            GetFdepEventList();

            GetFunRelGateTriggerEventData(htEventHappenTime, htSharedPartList);

            m_ndTargetNode = null;

            int nCount = WorkspaceCaseFlow.Nodes.Count;
            for (int i = 0; i < nCount; i++)
            {
                Node nd = WorkspaceCaseFlow.Nodes[i];

                // 获取节点类型
                if (nd.Properties["NodeType"].Value != null)
                {
                    // Nodes whose NodeType is missing are skipped by the check above. Of the rest,
                    // only type 0 (events) is considered here, so gate nodes never reach the list.
                    nType = Convert.ToInt32(nd.Properties["NodeType"].Value);
                    if (nType == 0)
                    {
                        // 获取节点的事件类型
                        int nEventType = Convert.ToInt32(nd.Properties["EventType"].Value);
                        // Only bottom, unknown and sub-tree events are collected; every other
                        // event type is left out of the list handed on.
                        if (nEventType == (int)(Constants.YtEventType.BOTTOMEVENT) || nEventType == (int)(Constants.YtEventType.UNKNOWNEVENT)
                            || nEventType == (int)(Constants.YtEventType.SONTREEEVENT))
                        {
                            int nEventIndex = nd.Index;

                            // The guard matters because Hashtable.Add throws ArgumentException on
                            // a key that is already present.
                            if (!htEventList.ContainsKey(nEventIndex))
                            {
                                htEventList.Add(nEventIndex, nd);
                            }
                        }
                    }
                }
            }

            // The collected events and both caller tables go in together; the result is the value
            // this method returns.
            dTopEventHappenTime = PassThroughOneLevelNodeForTime(htEventList, htEventHappenTime, htSharedPartList);

            return dTopEventHappenTime;
        }

        private string GetGateTypeStringByTypeIndex(int nGateTypeIndex)
        {
            // Maps a gate-type number to its display name, for example YTANDGATE gives "与门" and
            // YTDYNFUNCRELGATE gives "功能相关门". A number matching no case falls through the switch,
            // so the empty starting value is returned.
            string sKindName = "";

            int nIndex = nGateTypeIndex;
            switch (nIndex)
            {
                case (int)(Constants.YtLogicGateType.YTANDGATE):
                    sKindName = "与门";
                    break;
                case (int)(Constants.YtLogicGateType.YTORGATE):
                    sKindName = "或门";
                    break;
                case (int)(Constants.YtLogicGateType.YTNOTGATE):
                    sKindName = "非门";
                    break;
                case (int)(Constants.YtLogicGateType.YTXORGATE):
                    sKindName = "异或门";
                    break;
                case (int)(Constants.YtLogicGateType.YTFORBIDGATE):
                    sKindName = "禁门";
                    break;
                case (int)(Constants.YtLogicGateType.YTSEQANDGATE):
                    sKindName = "顺序与门";
                    break;
                case (int)(Constants.YtLogicGateType.YTDECGATE):
                    sKindName = "选举门";
                    break;
                case (int)(Constants.YtLogicGateType.YTTRANSITGATE):
                    sKindName = "相同转移门";
                    break;
                case (int)(Constants.YtLogicGateType.YTALIKETRANSITGATE):
                    sKindName = "相似转移门";
                    break;
                case (int)(Constants.YtLogicGateType.YTDYNPRIANDGATE):
                    sKindName = "优先与门";
                    break;
                case (int)(Constants.YtLogicGateType.YTDYNSEQANDGATE):
                    sKindName = "顺序相关";
                    break;
                case (int)(Constants.YtLogicGateType.YTDYNCOLDREPOGATE):
                    sKindName = "冷备件门";
                    break;
                case (int)(Constants.YtLogicGateType.YTDYNWARMREPOGATE):
                    sKindName = "温备件门";
                    break;
                case (int)(Constants.YtLogicGateType.YTDYNHOTREPOGATE):
                    sKindName = "热备件门";
                    break;
                case (int)(Constants.YtLogicGateType.YTDYNFUNCRELGATE):
                    sKindName = "功能相关门";
                    break;
            }

            return sKindName;
        }
    
        /*
        返回值表达：
        1： 可分析
        0： 存在一些问题，无法进行分析
        2： 存在缺少数据的事件
        3： 动态故障树中存在非指数分布的底事件
        20：包含子树节点（仅自助服务，nAnlyProcStyle 为 0；综合分析对子树照常分析）

        自助平台中的故障树不支持如下的模型结构和门类型：
        (1)  动态故障树中存在静态门中的顺序与门 GateType 5;
        (2)  底事件数量超过500;
       */
        public int GetSelfServiceTreeValidState(int nAnlyProcStyle)
        {
            // Makes one pass over all nodes, filling problem lists and flags, then ranks the
            // findings into the return code. The ranking is 0 (structural problems or more than
            // 500 bottom events), then 2 (missing data), then 3 (dynamic gate with a
            // non-exponential event), then 20 (sub-tree in self-service), then 1. The pass also
            // has side effects: it rebuilds m_htFdepTable, sets m_bDynTree, m_bHaveGateNotAndOr
            // and m_bIfStaticDynTree, and writes StructLevel onto every event node.
            int nRetValue = 1;
            int nBottomEventCount = 0;            // 底事件数量
            int nType = -1;                       // 节点类型
            int nCount = -1;

            int nOutLinkCount = 0;                // 节点的输出连接线数
            Hashtable htFatherEventList = new Hashtable();
            Hashtable htNoDstLinkList = new Hashtable();
            Hashtable htXorExceptionList = new Hashtable();
            Hashtable htVoteConstExceptionList = new Hashtable();

            string sName = "";
            Node ndOrigin = null;                // 连接线的侯选节点
            Link lkCurr = null;                  // 连接线信息
            string sLine1 = "";
            string sLine2 = "";
            string sLine3 = "";
            string sLine4 = "";

            string sLine5 = "";

            int nLen = 0;
            int nGateType = -1;
            int nEventType = -1;
            bool bHaveDynGate = false;
            bool bNoHappenTimeGate = false;
            bool bInHappenTimeGateSet = false;
            int nIndex = 0;

            Node ndFatherGate = null;
            Link lkFirstOut = null;
            string sDormProbEventList = "";

            Alrerel.Graph.Node.LinksCollection lkOutLinks;          // 出连接线集合信息
            Node ndDst = null;

            SparePartData spData = new SparePartData();
            Hashtable htMainPartList = new Hashtable();

            // Keyed by gate text. It is consulted only by the spare-gate check further down, which
            // reads each entry's htMainPartList.
            Hashtable htGateInfoList = GetSparePartInfoForActiveTree();

            Hashtable htSparePartException = new Hashtable();
            string sSparePartLine = "";

            bool bSubTreeExist = false;
            bool bSeqAndGateExist = false;
            int nDynGateCount = 0;
            int nDistFun = 0;
            string sLamda = "";
            string sLamdaEventList = "";

            string sLifeAverage = "";
            string sLifeFangCha = "";
            bool bHaveNoExopDistFun = false;
            string sDormLamdaEventList = "";
            string sLifeAverageEventList = "";
            string sLifeFangChaEventList = "";
            bool bIndependent = false;

            // Cleared so that the functional-dependency entries come only from this pass. The gate
            // loop below adds to this table without creating it.
            if (m_htFdepTable != null)
            {
                m_htFdepTable.Clear();
            }
            // Cleared as well, and set again below by a dynamic gate.
            m_bDynTree = false;

            // The count of events that appear more than once is kept in a member field, and the
            // list is later passed to IfIndependentSonTree. This method only ever sets
            // m_bHaveMultiCauseEvent to true and never clears it.
            Hashtable htMultiAppearEventNodeList = ExtractMultiAppearEventNodeInTree();
            nCount = htMultiAppearEventNodeList.Count;
            if (nCount > 0)
            {
                m_bHaveMultiCauseEvent = true;
                m_nMultiCaseEventAppearCount = htMultiAppearEventNodeList.Count;
            }

            // 顶事件下的门类型
            Node ndTopEvent = workspaceCaseFlow.Nodes[0];
            // Node 0 is taken as the top event, and the destination of its first out link as the
            // top gate. An empty node collection, or a top event with no out link, makes this
            // indexing throw. Only the top gate's type is kept, to tell later whether dynamic
            // gates sit under a static top gate.
            Link lkTopLink = ndTopEvent.OutLinks[0];
            Node ndTopGate = lkTopLink.Dst;
            int nTopGateType = Convert.ToInt32(ndTopGate.Properties["GateType"].Value);

            // Single pass over every node. Type 1 nodes get the gate checks and type 0 nodes get
            // the event checks; nodes with no NodeType value are ignored.
            foreach (Node nd in WorkspaceCaseFlow.Nodes)
            {
                if (nd.Properties["NodeType"].Value != null)
                {
                    nType = Convert.ToInt32(nd.Properties["NodeType"].Value);
                    if (nType == 0 || nType == 1)
                    {
                        // 登记缺少目标的连接线
                        foreach (Link lk in nd.OutLinks)
                        {
                            // A link with no destination records its source node's text. Assigning
                            // through the indexer means a node with several such links, or two
                            // nodes sharing a name, is listed once.
                            if (lk.Dst == null)
                            {
                                sName = nd.Text;
                                htNoDstLinkList[sName] = 1;
                            }
                        }

                        if (nType == 1)
                        {
                            nGateType = Convert.ToInt32(nd.Properties["GateType"].Value);
                            // Dynamic status is decided by numeric order: any gate type whose
                            // value is at or above YTDYNPRIANDGATE counts as dynamic and adds to
                            // nDynGateCount.
                            if (nGateType >= (int)(Constants.YtLogicGateType.YTDYNPRIANDGATE))
                            {
                                bHaveDynGate = true;
                                m_bDynTree = true;
                                nDynGateCount++;
                            }
                            // Any gate type numbered above YTORGATE sets this member flag. It is
                            // set true here and never reset by this method.
                            if (nGateType > (int)(Constants.YtLogicGateType.YTORGATE))
                            {
                                m_bHaveGateNotAndOr = true;
                            }

                            // IfInSimuHappenTimeGateSet is asked until the first gate outside that
                            // set is found. After that bNoHappenTimeGate stays true and the check
                            // is skipped for the remaining gates.
                            if (!bNoHappenTimeGate)
                            {
                                bInHappenTimeGateSet = IfInSimuHappenTimeGateSet(nGateType);
                                if (!bInHappenTimeGateSet)
                                {
                                    GetGateTypeStringByTypeIndex(nGateType);
                                    bNoHappenTimeGate = true;
                                }
                            }

                            lkOutLinks = nd.OutLinks;

                            // 功能相关门：登记触发事件与相关事件
                            if (nGateType == (int)(Constants.YtLogicGateType.YTDYNFUNCRELGATE))
                            {
                                string sTriggerName = "";
                                List<string> ltNameList = new List<string>();
                                YtNameListData ytData = new YtNameListData();
                                string sDependName = "";
                                List<int> ltNodeIndexList = new List<int>();
                                int nOriIndex = -1;

                                // Position decides the role: out link 0 is the trigger and every
                                // later out link is a dependent event. For example, a gate with
                                // links T, A, B makes A and B each map to [T]. If a second gate
                                // with trigger U also lists A, A becomes [T, U].
                                nIndex = 0;
                                foreach (Link lk in lkOutLinks)
                                {
                                    ndDst = lk.Dst;
                                    // A link with no destination is skipped but still advances
                                    // nIndex, so positions keep matching link order. If the first
                                    // link has no destination, sTriggerName stays "" and nOriIndex
                                    // stays -1 for the dependents that follow.
                                    if (ndDst == null)
                                    {
                                        nIndex++;
                                        continue;
                                    }
                                    if (nIndex == 0)
                                    {
                                        sTriggerName = ndDst.Text;
                                        // OriIndex is read only when that property exists on the
                                        // trigger node; otherwise -1 is recorded for it.
                                        if (ndDst.Properties["OriIndex"] != null)
                                        {
                                            nOriIndex = Convert.ToInt32(ndDst.Properties["OriIndex"].Value);
                                        }
                                    }
                                    else
                                    {
                                        sDependName = ndDst.Text;
                                        ltNameList = new List<string>();
                                        // An existing entry gets the trigger appended to both of
                                        // its lists. The name list and the index list grow in
                                        // step, so position k in each refers to the same trigger.
                                        if (m_htFdepTable.ContainsKey(sDependName))
                                        {
                                            ytData = (YtNameListData)m_htFdepTable[sDependName];
                                            ltNameList = ytData.ltNameList;
                                            ltNameList.Add(sTriggerName);
                                            ytData.ltNameList = ltNameList;
                                            ltNodeIndexList = ytData.ltNodeIndexList;
                                            ltNodeIndexList.Add(nOriIndex);
                                            ytData.ltNodeIndexList = ltNodeIndexList;
                                            m_htFdepTable[sDependName] = ytData;
                                        }
                                        else
                                        {
                                            ytData = new YtNameListData();
                                            ltNodeIndexList = new List<int>();
                                            ltNameList.Add(sTriggerName);
                                            ltNodeIndexList.Add(nOriIndex);
                                            ytData.ltNameList = ltNameList;
                                            ytData.ltNodeIndexList = ltNodeIndexList;
                                            m_htFdepTable.Add(sDependName, ytData);
                                        }
                                    }
                                    nIndex++;
                                }
                            }

                            // Sorts the gate by its number of out links. Because this is an
                            // else-if chain, each gate falls into one branch only.
                            nOutLinkCount = nd.OutLinks.Count;
                            // A childless gate, other than the two transfer gate types, puts its
                            // parent event in htFatherEventList. The parent is the origin of the
                            // gate's first in link, so this branch requires at least one in link
                            // or the indexing throws.
                            if (nOutLinkCount == 0 && nGateType != (int)(Constants.YtLogicGateType.YTTRANSITGATE) && nGateType != (int)(Constants.YtLogicGateType.YTALIKETRANSITGATE))
                            {
                                lkCurr = nd.InLinks[0];
                                ndOrigin = lkCurr.Org;
                                sName = ndOrigin.Text;
                                htFatherEventList[sName] = 1;
                            }
                            else if (nOutLinkCount == 1)
                            {
                                // With exactly one child, XOR gates and dynamic gates are reported
                                // just like a childless gate; every other gate type with one child
                                // passes unrecorded.
                                if (nGateType == (int)(Constants.YtLogicGateType.YTXORGATE))
                                {
                                    lkCurr = nd.InLinks[0];
                                    ndOrigin = lkCurr.Org;
                                    sName = ndOrigin.Text;
                                    htFatherEventList[sName] = 1;
                                }
                                else if (nGateType >= (int)(Constants.YtLogicGateType.YTDYNPRIANDGATE))
                                {
                                    lkCurr = nd.InLinks[0];
                                    ndOrigin = lkCurr.Org;
                                    sName = ndOrigin.Text;
                                    htFatherEventList[sName] = 1;
                                }
                            }
                            else if (nOutLinkCount == 2 || nGateType == (int)(Constants.YtLogicGateType.YTDECGATE))
                            {
                                // This branch takes every gate with exactly two out links, and
                                // vote gates with three or more. A vote gate with one out link
                                // already stopped at the branch above without being checked. A
                                // spare gate with two out links also ends here and is not checked.
                                if (nGateType == (int)(Constants.YtLogicGateType.YTXORGATE))
                                {
                                    lkCurr = nd.InLinks[0];
                                    ndOrigin = lkCurr.Org;
                                    sName = ndOrigin.Text;
                                    htXorExceptionList[sName] = 1;
                                }
                                else if (nGateType == (int)(Constants.YtLogicGateType.YTDECGATE))
                                {
                                    // The vote constant must be present, non-empty and not above
                                    // the link count; with two out links it must be below it, so 1
                                    // passes and 2 fails.
                                    lkCurr = nd.InLinks[0];
                                    ndOrigin = lkCurr.Org;
                                    sName = ndOrigin.Text;
                                    // Worked case: with three out links, a constant of 3 passes
                                    // and 4 is recorded. Text that is not a number makes
                                    // Convert.ToInt32 throw FormatException.
                                    if (nd.Properties["DecConst"].Value == null)
                                    {
                                        htVoteConstExceptionList[sName] = 1;
                                    }
                                    else
                                    {
                                        string sDecConst = Convert.ToString(nd.Properties["DecConst"].Value);
                                        nLen = sDecConst.Length;
                                        if (nLen == 0)
                                        {
                                            htVoteConstExceptionList[sName] = 1;
                                        }
                                        else
                                        {
                                            int nDecConst = Convert.ToInt32(sDecConst);
                                            if (nDecConst > nOutLinkCount || (nDecConst == nOutLinkCount && nOutLinkCount == 2))
                                            {
                                                htVoteConstExceptionList[sName] = 1;
                                            }
                                        }
                                    }
                                }
                            }
                            else if (nGateType == (int)(Constants.YtLogicGateType.YTDYNCOLDREPOGATE) || nGateType == (int)(Constants.YtLogicGateType.YTDYNWARMREPOGATE)
                                || nGateType == (int)(Constants.YtLogicGateType.YTDYNHOTREPOGATE))
                            {
                                // 共享备件所在的门中不允许包含其它备件门
                                nIndex = 0;
                                // Reached only by cold, warm or hot spare gates with three or more
                                // out links, since the counts 0 to 2 were taken above. Links after
                                // the first are treated as spares. A spare whose entry in
                                // htGateInfoList holds more than one main part is recorded under
                                // the spare's name. A spare link with no destination would throw
                                // at ndDst.Text.
                                foreach (Link lk in lkOutLinks)
                                {
                                    ndDst = lk.Dst;
                                    if (nIndex > 0)
                                    {
                                        sName = ndDst.Text;
                                        if (htGateInfoList.ContainsKey(sName))
                                        {
                                            spData = (SparePartData)htGateInfoList[sName];
                                            htMainPartList = spData.htMainPartList;
                                            nCount = htMainPartList.Count;
                                            if (nCount > 1 && !htSparePartException.ContainsKey(sName))
                                            {
                                                htSparePartException[sName] = 1;
                                            }
                                        }
                                    }
                                    nIndex++;
                                }
                            }

                            // The flag alone changes nothing; it causes a rejection only when
                            // combined with a dynamic gate, in the summary below.
                            if (nGateType == (int)(Constants.YtLogicGateType.YTSEQANDGATE))
                            {
                                bSeqAndGateExist = true;
                            }

                            // m_bIfStaticDynTree is only ever cleared here. Under a static top
                            // gate, a dynamic gate in this type range clears it when
                            // IfIndependentSonTree finds its subtree is not independent. Under a
                            // dynamic top gate, any such gate clears it.
                            if (nGateType >= (int)(Constants.YtLogicGateType.YTDYNPRIANDGATE) && nGateType <= (int)(Constants.YtLogicGateType.YTDYNHOTREPOGATE))
                            {
                                if (nTopGateType < (int)(Constants.YtLogicGateType.YTDYNPRIANDGATE))
                                {
                                    bIndependent = IfIndependentSonTree(nd, htMultiAppearEventNodeList);
                                    if (!bIndependent)
                                    {
                                        m_bIfStaticDynTree = false;
                                    }
                                }
                                else
                                {
                                    m_bIfStaticDynTree = false;
                                }
                            }
                        }
                        else if (nType == 0)
                        {
                            // Every event node gets its StructLevel property rewritten as a string
                            // on each validation run, whatever its event type.
                            nEventType = Convert.ToInt32(nd.Properties["EventType"].Value);
                            int nStructLevel = GetEventStructLevel(nd);
                            nd.Properties["StructLevel"].Value = Convert.ToString(nStructLevel);
                            if (nEventType == (int)(Constants.YtEventType.BOTTOMEVENT) || nEventType == (int)(Constants.YtEventType.UNKNOWNEVENT))
                            {
                                nBottomEventCount++;
                                // Any DistributeFun other than 0 sets bHaveNoExopDistFun, and
                                // together with a dynamic gate that yields code 3. Value 1
                                // additionally requires the life mean and variance.
                                nDistFun = Convert.ToInt32(nd.Properties["DistributeFun"].Value);
                                if (nDistFun == 0)
                                {
                                    // m_nDataMode 0 requires Prob and any other mode requires
                                    // Lamda; a null value and an empty string are treated alike.
                                    // Names are concatenated with no separator, each wrapped in
                                    // 《》, so two events A and B give 《A》《B》.
                                    if (m_nDataMode == 0)
                                    {
                                        if (nd.Properties["Prob"].Value == null)
                                        {
                                            nLen = sLine3.Length;
                                            if (nLen == 0)
                                            {
                                                sLine3 = "《" + nd.Text + "》";
                                            }
                                            else
                                            {
                                                sLine3 = sLine3 + "《" + nd.Text + "》";
                                            }
                                        }
                                        else
                                        {
                                            sLine5 = Convert.ToString(nd.Properties["Prob"].Value);
                                            nLen = sLine5.Length;
                                            if (nLen == 0)
                                            {
                                                nLen = sLine3.Length;
                                                if (nLen == 0)
                                                {
                                                    sLine3 = "《" + nd.Text + "》";
                                                }
                                                else
                                                {
                                                    sLine3 = sLine3 + "《" + nd.Text + "》";
                                                }
                                            }
                                        }
                                    }
                                    else if (nd.Properties["Lamda"].Value == null)
                                    {
                                        nLen = sLamdaEventList.Length;
                                        if (nLen == 0)
                                        {
                                            sLamdaEventList = "《" + nd.Text + "》";
                                        }
                                        else
                                        {
                                            sLamdaEventList = sLamdaEventList + "《" + nd.Text + "》";
                                        }
                                    }
                                    else
                                    {
                                        sLamda = Convert.ToString(nd.Properties["Lamda"].Value);
                                        nLen = sLamda.Length;
                                        if (nLen == 0)
                                        {
                                            nLen = sLamdaEventList.Length;
                                            if (nLen == 0)
                                            {
                                                sLamdaEventList = "《" + nd.Text + "》";
                                            }
                                            else
                                            {
                                                sLamdaEventList = sLamdaEventList + "《" + nd.Text + "》";
                                            }
                                        }
                                    }
                                }
                                else if (nDistFun == 1)
                                {
                                    // Convert.ToString returns an empty string for a null value,
                                    // so a missing property counts as empty here. The mean and the
                                    // variance are checked separately, so one event can appear in
                                    // both lists.
                                    sLifeAverage = Convert.ToString(nd.Properties["LifeAverage"].Value);
                                    nLen = sLifeAverage.Length;
                                    if (nLen == 0)
                                    {
                                        nLen = sLifeAverageEventList.Length;
                                        if (nLen == 0)
                                        {
                                            sLifeAverageEventList = "《" + nd.Text + "》";
                                        }
                                        else
                                        {
                                            sLifeAverageEventList = sLifeAverageEventList + "《" + nd.Text + "》";
                                        }
                                    }

                                    sLifeFangCha = Convert.ToString(nd.Properties["LifeFangCha"].Value);
                                    nLen = sLifeFangCha.Length;
                                    if (nLen == 0)
                                    {
                                        nLen = sLifeFangChaEventList.Length;
                                        if (nLen == 0)
                                        {
                                            sLifeFangChaEventList = "《" + nd.Text + "》";
                                        }
                                        else
                                        {
                                            sLifeFangChaEventList = sLifeFangChaEventList + "《" + nd.Text + "》";
                                        }
                                    }
                                    bHaveNoExopDistFun = true;
                                }
                                else
                                {
                                    bHaveNoExopDistFun = true;
                                }

                                // 温备件门下的备件需要休眠态数据
                                lkCurr = nd.InLinks[0];
                                ndFatherGate = lkCurr.Org;
                                nGateType = Convert.ToInt32(ndFatherGate.Properties["GateType"].Value);
                                if (nGateType == (int)(Constants.YtLogicGateType.YTDYNWARMREPOGATE))
                                {
                                    lkFirstOut = ndFatherGate.OutLinks[0];
                                    // Reference comparison of link objects: an event on the warm
                                    // spare gate's first out link is exempt, and every later one
                                    // is a spare. Only spares with DistributeFun 0 need dormant
                                    // data, DormProb in data mode 0 and DormLamda otherwise.
                                    if (lkCurr != lkFirstOut && nDistFun == 0)
                                    {
                                        if (m_nDataMode == 0)
                                        {
                                            sLine5 = Convert.ToString(nd.Properties["DormProb"].Value);
                                            nLen = sLine5.Length;
                                            if (nLen == 0)
                                            {
                                                nLen = sDormProbEventList.Length;
                                                if (nLen == 0)
                                                {
                                                    sDormProbEventList = "《" + nd.Text + "》";
                                                }
                                                else
                                                {
                                                    sDormProbEventList = sDormProbEventList + "《" + nd.Text + "》";
                                                }
                                            }
                                        }
                                        else
                                        {
                                            sLamda = Convert.ToString(nd.Properties["DormLamda"].Value);
                                            nLen = sLamda.Length;
                                            if (nLen == 0)
                                            {
                                                nLen = sDormLamdaEventList.Length;
                                                if (nLen == 0)
                                                {
                                                    sDormLamdaEventList = "《" + nd.Text + "》";
                                                }
                                                else
                                                {
                                                    sDormLamdaEventList = sDormLamdaEventList + "《" + nd.Text + "》";
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (nEventType == (int)(Constants.YtEventType.SONTREEEVENT))
                            {
                                // A sub-tree event does not count toward the bottom-event limit
                                // and gets no data checks; it only affects the code-20 decision
                                // below.
                                bSubTreeExist = true;
                            }
                        }
                    }
                }
            }

            // Stored whatever code is returned, including when the size limit stops the checks.
            m_bHaveNoExopDistFun = bHaveNoExopDistFun;
            // 20 is only a starting value. The checks below can still turn it into 0, 2 or 3, but
            // the sub-tree message is shown first either way. 综合分析 takes sub-trees as the
            // ordinary analyses do.
            if (bSubTreeExist && nAnlyProcStyle == 0)
            {
                nRetValue = 20;
                MessageBox.Show("自助服务不能对包含《子树》节点的故障树进行《定量》、《仿真》以及子树关联分析！\r\n欢迎使用正式版！");
            }
            // The size check overrides 20 and skips every later check. So 501 bottom events return
            // 0, leaving m_bHaveDynGate and m_sVioStr untouched, while exactly 500 continues.
            if (nBottomEventCount > 500)
            {
                MessageBox.Show("自助服务不能对底事件数量超过500的故障树模型进行分析！\r\n欢迎使用正式版！");
                nRetValue = 0;
            }

            if (nRetValue != 0)
            {
                nIndex = 0;
                // Hashtable enumeration order is not insertion order, so names appear in hash
                // order rather than tree order. They are joined with commas, as in 《A》,《B》.
                foreach (string sKey in htFatherEventList.Keys)
                {
                    if (nIndex == 0)
                    {
                        sLine1 = "《" + sKey + "》";
                    }
                    else
                    {
                        sLine1 = sLine1 + ",《" + sKey + "》";
                    }
                    nIndex++;
                }
                if (nIndex > 0)
                {
                    sLine1 = "存在缺少底事件的基本事件：" + sLine1;
                    sLine4 = sLine1;
                    nRetValue = 0;
                }

                // Each of the structural lists below is joined the same way and forces code 0 when
                // it holds at least one name.
                nIndex = 0;
                foreach (string sKey in htXorExceptionList.Keys)
                {
                    if (nIndex == 0)
                    {
                        sLine1 = "《" + sKey + "》";
                    }
                    else
                    {
                        sLine1 = sLine1 + ",《" + sKey + "》";
                    }
                    nIndex++;
                }
                if (nIndex > 0)
                {
                    sLine1 = "存在仅有一个算子的异或门：" + sLine1;
                    sLine4 = sLine1;
                    nRetValue = 0;
                }

                nIndex = 0;
                foreach (string sKey in htVoteConstExceptionList.Keys)
                {
                    if (nIndex == 0)
                    {
                        sLine1 = "《" + sKey + "》";
                    }
                    else
                    {
                        sLine1 = sLine1 + ",《" + sKey + "》";
                    }
                    nIndex++;
                }
                if (nIndex > 0)
                {
                    sLine1 = "存在表决常数不正确的表决门：" + sLine1;
                    sLine4 = sLine1;
                    nRetValue = 0;
                }

                nIndex = 0;
                foreach (string sKey in htNoDstLinkList.Keys)
                {
                    if (nIndex == 0)
                    {
                        sLine2 = "《" + sKey + "》";
                    }
                    else
                    {
                        sLine2 = sLine2 + ",《" + sKey + "》";
                    }
                    nIndex++;
                }
                if (nIndex > 0)
                {
                    sLine2 = "存在缺少目标的连接线：" + sLine2;
                    // The destination-less link message is placed on a new line after whatever
                    // structural message came before it.
                    sLine4 = sLine4 + "\r\n" + sLine2;
                    nRetValue = 0;
                }

                nIndex = 0;
                foreach (string sKey in htSparePartException.Keys)
                {
                    if (nIndex == 0)
                    {
                        sSparePartLine = "《" + sKey + "》";
                    }
                    else
                    {
                        sSparePartLine = sSparePartLine + ",《" + sKey + "》";
                    }
                    nIndex++;
                }
                if (nIndex > 0)
                {
                    sSparePartLine = "在当前版本中，要求共享备件所在的门中不允许包含其它备件门：" + sSparePartLine;
                    sLine4 = sLine4 + "\r\n" + sSparePartLine;
                    nRetValue = 0;
                }

                // The sequential AND gate is rejected only when a dynamic gate exists too, and its
                // message is put in front of the others.
                if (bSeqAndGateExist)
                {
                    if (bHaveDynGate)
                    {
                        sLine4 = "当前版本不允许在动态故障树中使用静态门中的《顺序与门》，建议将其修改为优先与门！\r\n" + sLine4;
                        nRetValue = 0;
                    }
                }

                // Only the data checks run from here on. Code 3 is set first and any missing-data
                // list then overwrites it with 2. For example, a dynamic tree with a DistributeFun
                // 1 event and an empty LifeAverage returns 2, not 3.
                if (nRetValue > 0)
                {
                    if (bHaveDynGate)
                    {
                        if (bHaveNoExopDistFun)
                        {
                            nRetValue = 3;
                        }
                    }

                    // Only the primary data list matching the current m_nDataMode is reported. The
                    // pass above filled only that one, since it took the same branch.
                    if (m_nDataMode == 0)
                    {
                        nLen = sLine3.Length;
                        if (nLen > 0)
                        {
                            nRetValue = 2;
                            sLine4 = sLine4 + "\r\n存在缺少概率数据的底事件：" + sLine3;
                        }
                    }
                    else
                    {
                        nLen = sLamdaEventList.Length;
                        if (nLen > 0)
                        {
                            nRetValue = 2;
                            sLine4 = sLine4 + "\r\n存在缺少故障率数据的底事件：" + sLamdaEventList;
                        }
                    }

                    nLen = sDormProbEventList.Length;
                    if (nLen > 0)
                    {
                        nRetValue = 2;
                        sLine4 = sLine4 + "\r\n存在缺少休眠态概率数据的温备件事件：" + sDormProbEventList;
                    }

                    nLen = sDormLamdaEventList.Length;
                    if (nLen > 0)
                    {
                        nRetValue = 2;
                        sLine4 = sLine4 + "\r\n存在缺少休眠态故障率数据的温备件事件：" + sDormLamdaEventList;
                    }

                    nLen = sLifeAverageEventList.Length;
                    if (nLen > 0)
                    {
                        nRetValue = 2;
                        sLine4 = sLine4 + "\r\n存在缺少寿命均值的事件：" + sLifeAverageEventList;
                    }

                    nLen = sLifeFangChaEventList.Length;
                    if (nLen > 0)
                    {
                        nRetValue = 2;
                        sLine4 = sLine4 + "\r\n存在缺少寿命方差的事件：" + sLifeFangChaEventList;
                    }
                }

                // Written on every path except the over-500 case, which leaves the earlier value
                // in place.
                m_bHaveDynGate = bHaveDynGate;
                // The violation text is stored only for code 0; for other codes m_sVioStr keeps
                // whatever it held before this call.
                if (nRetValue == 0)
                {
                    sLine4 = "模型不符要求！\r\n" + sLine4;
                    m_sVioStr = sLine4;
                }
            }

            // Both counts are stored on every path, including the over-500 rejection, for the two
            // getters below.
            m_nBottomEventCount = nBottomEventCount;
            m_nDynGateCount = nDynGateCount;
            return nRetValue;
        }

        public int GetCurrModelBottomEventCount()
        {
            // Returns the bottom and unknown event count stored by the latest
            // GetSelfServiceTreeValidState run.
            return m_nBottomEventCount;
        }

        public int GetCurrModelDynGateCount()
        {
            // Returns the number of gates at or above YTDYNPRIANDGATE found by the latest
            // GetSelfServiceTreeValidState run.
            return m_nDynGateCount;
        }

        // 获取某事件节点的子集
        public List<Node> GetSonEventList(Node ndCurrEvent)
        {
            // Only an event with exactly one out link is expanded. Events with no out link, or
            // with several, return an empty list.
            List<Node> lt = new List<Node>();

            Node.LinksCollection lkOutLinks = ndCurrEvent.OutLinks;
            int nLinkCount = lkOutLinks.Count;
            if (nLinkCount == 1)
            {
                Node ndGate = lkOutLinks[0].Dst;

                int nGateType = Convert.ToInt32(ndGate.Properties["GateType"].Value);

                int i = 0;
                // Despite its name, this holds the gate's out links, which are the event's
                // children in order.
                Node.LinksCollection inlinks = ndGate.OutLinks;
                foreach (Link cur in inlinks)
                {
                    // For XOR, forbid, sequential AND and vote gates the first out link is left
                    // out. For example, a forbid gate with links C, A returns [A], while an AND
                    // gate with links A, B returns [A, B].
                    if (i == 0)
                    {
                        if(nGateType!=(int)(Constants.YtLogicGateType.YTXORGATE)
                            && nGateType != (int)(Constants.YtLogicGateType.YTFORBIDGATE)
                            && nGateType != (int)(Constants.YtLogicGateType.YTSEQANDGATE)
                            && nGateType != (int)(Constants.YtLogicGateType.YTDECGATE))
                        {
                            Node ndSon = cur.Dst;
                            lt.Add(ndSon);
                        }
                    }
                    else
                    {
                        // The destination is added as it is, so a link without a destination adds
                        // a null entry to the list.
                        Node ndSon = cur.Dst;
                        lt.Add(ndSon);
                    }
                    ++i;
                }
            }

            return lt;
        }
    }
}
