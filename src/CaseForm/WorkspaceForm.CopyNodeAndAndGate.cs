/*
 * Copies event nodes, with their gates and subtrees, from one place in the event/gate graph to
 * under another event. It also rebuilds transfer-sign bookkeeping and wavy links after a graph is
 * loaded, resolves transfer targets and alias tables, and builds AND-gate cut sets in which
 * several siblings can be replaced by one "Simu" substitute node. All of it works on the shared
 * workspaceCaseFlow graph, where EventType and GateType properties classify nodes and an event
 * reaches its gate through its first out-link. For cut sets, GetAndGateCutSet calls
 * GetMaxIndeSetInOrAndGate to choose siblings, then GetSimuOrAndIndeBrothersNode, which prices
 * them with GetAndBrothersProb or GetOrBrothersProb and registers the substitute. That chain reads
 * and updates the last entry of m_ltStepAuxDataList, so that list stands for the current
 * computation step.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Alrerel.Graph;
using pledit.Flow;


using pledit.CaseObjects;

namespace pledit.CaseForm
{
    public partial class WorkspaceForm : DockContent
    {
        /// <summary>
        /// 在选中的节点下增加事件节点
        /// </summary>
        /// <param name="ndFatherNode"></param>
        /// <param name="ndSonNode"></param>
        /// <returns></returns>
        public Alrerel.Graph.Node AddOneEventNodeToSpecNode(Alrerel.Graph.Node ndFatherNode, Alrerel.Graph.Node ndSonNode)
        {
            // A copy is refused when the target is a leaf event (EventType 2, 3 or 4) or when the
            // warm-standby checks fail; each refusal shows a message box and leaves the graph
            // unchanged. Otherwise a new event is created under the target's gate, and its event
            // kind and gate kind are derived from the source.
            Alrerel.Graph.Node ndNewGate = null;
            bool bCanAdd = false;
            Point ptNewEvent = new Point(300, 300);

            // Copies ndSonNode, with its failure data and subtree, as a new event under the gate
            // of ndFatherNode. For EventType 0 or 1 ndSonNode must have at least one out-link,
            // otherwise the indexer throws.
            Alrerel.Graph.Node ndEventNode = new Alrerel.Graph.Node();
            Alrerel.Graph.Node ndNewNode = new Alrerel.Graph.Node();
            // From here ndEventNode is the event being added under; a later step moves it up to
            // its parent event when the passed node is itself a gate.
            ndEventNode = ndFatherNode;

            
            bCanAdd = true;
             
            if (bCanAdd)
            {
                Alrerel.Graph.Link newLink = new Alrerel.Graph.Link();
                Alrerel.Graph.ShapeStyle sNodeStyle;
                sNodeStyle = ndEventNode.Shape.Style;
                //在此处取出节点存放的层次数
                int nLevel = Convert.ToInt32(ndEventNode.Properties["Level"].Value);
                //事件类型
                int nEventType = -1;
                // nEventType stays -1 when EventType has no value, for example on a gate node, and
                // such a node passes the leaf check below.
                if (ndEventNode.Properties["EventType"].Value != null)
                {
                    nEventType = Convert.ToInt32(ndEventNode.Properties["EventType"].Value);
                }
                newLink.ArrowDst.Style = ArrowStyle.None;
                if ((nEventType == 2) || (nEventType == 3) || (nEventType == 4))
                {
                    MessageBox.Show("当前事件为底事件，不能在其下面添加任何事件！");
                }
                else
                {
                    Alrerel.Graph.Node ndGateNode;
                    int nOldBrotherCount = 0;
                    Constants.YtEventType ytEventType;
                    string sEventNodeName = ndSonNode.Text;
                    string sEventNodeTooltip = ndSonNode.Tooltip;
                    Alrerel.Graph.Node ndGateOutNode = new Alrerel.Graph.Node();
                    int nGateTypeCode = -1;
                    int nParentGateType = -1;
                    double dProb = -1.0;
                    Alrerel.Graph.Node ndINode = new Alrerel.Graph.Node();
                    int nChildEventType = -1;
                    Constants.YtLogicGateType ytLogicGateType = Constants.YtLogicGateType.YTANDGATE;
                    int nFatherGateType = -1;
                    string sTransitSign = "";
                    double dTransitProb = 0.0;
                    Alrerel.Graph.Link ndOutLink01 ;
                    Alrerel.Graph.Node ndForbidEventNode ;
                    Alrerel.Graph.Link ndOutLink02 ;
                    int nOutLinksCount = -1;
                    int nSonInLinksCount = -1;
                    bool bAdd = true;
                    Alrerel.Graph.Node ndAddEventFather;

                    Alrerel.Graph.Link ndInLinkTmpFather;
                    double nTempAxis = 0;

                    // GetGateNodeForSpecNode returns the gate hanging under the event and fills
                    // nOldBrotherCount; the copy further down is created only when that count is
                    // 1.
                    ndGateNode = GetGateNodeForSpecNode(ndEventNode, ref nOldBrotherCount);
                    //为了实现温备件的功能，在此处增加判断说明：
                    //1）已有的是温备件关系(即是一个温备关系门结点的主件结点）, 则增加一个事件必须为温备件。必须是温储所标的备件。
                    //2）已有的是普通的备件，则不能增加温备件（只有温储才能增加）
                    int nGateType = -1;
                    bool bIsAWarmRepo = false;
                    nGateType =
                        Convert.ToInt32(ndGateNode.Properties["GateType"].Value);

                    // Gate type 12 marks the target gate as a warm-standby gate. Its child count
                    // is then kept in nOutLinksCount, where 0 means the gate is still empty; for
                    // any other gate type the count stays -1.
                    if (nGateType
                         == 12)
                    {
                        bIsAWarmRepo = true;

                        Alrerel.Graph.Node.LinksCollection inLinks;
                        //现用结点为温备件
                        inLinks = ndGateNode.OutLinks;
                        nOutLinksCount = inLinks.Count;
                    }

                    // The source's first in-link leads to the gate it currently hangs under; a
                    // source with no in-links, such as a root, is never treated as a spare.
                    nSonInLinksCount = ndSonNode.InLinks.Count;
                    bool bCurr = false;
                    if (nSonInLinksCount > 0)
                    {
                        ndAddEventFather = new Alrerel.Graph.Node();
                        ndInLinkTmpFather = ndSonNode.InLinks[0];
                        ndAddEventFather = ndInLinkTmpFather.Org;
                        nFatherGateType =
                            Convert.ToInt32(ndAddEventFather.Properties["GateType"].Value);

                        //随后将判断已有的和新增的兄弟结点是温备关系结点，还是备件结点来做相应的处理

                        if (nFatherGateType == Constants.YT_GATE_WARMSTANDBY)
                        {
                            Alrerel.Graph.Node.LinksCollection inLinks;
                            inLinks = ndAddEventFather.OutLinks;
                            Alrerel.Graph.Link ndInLink = inLinks[0];
                            //现用结点为备件
                            if (ndInLink != ndInLinkTmpFather)
                            {
                                bCurr = true;
                            }
                        }
                    }
                    // Outcomes: a spare dropped onto an empty warm gate is refused because it
                    // would become the primary; a non-spare dropped onto a warm gate that already
                    // has children is refused; a spare dropped onto any non-warm gate is refused.
                    // In every other case bAdd stays true.
                    if (bIsAWarmRepo == true)
                    {
                        if (bCurr == true)
                        {
                            if (nOutLinksCount <= 0)
                            { 
                                bAdd = false;
                                //禁止增加事件
                                MessageBox.Show("温备件不能作为主件！");
                            }
                        }
                        else
                        {
                            if (nOutLinksCount > 0)
                            {
                                bAdd = false;
                                //禁止增加事件
                                MessageBox.Show("非温备件不能作为温备件！");   
                            }
                        }
                    }                    
                    else
                    {
                        if (bCurr == true)
                        {
                            bAdd = false;
                            //禁止增加事件
                            MessageBox.Show("温备件仅可以作为温备件！");                            
                        }
                    }


                    if (bAdd)
                    { 
                        if (ndSonNode.Properties["EventType"].Value != null)
                        {
                            nChildEventType = Convert.ToInt32(ndSonNode.Properties["EventType"].Value);
                        }
                        // EventType 0 or 1 means the source has its own gate; that gate's GateType
                        // code picks the YtLogicGateType, so the copy gets the same kind of gate.
                        // Codes outside 0 to 14 fall back to the AND gate.
                        if ((nChildEventType == 0) || (nChildEventType == 1))
                        {
                            ytEventType = Constants.YtEventType.BASICEVENT;
                            ndOutLink01 = ndSonNode.OutLinks[0];
                            ndForbidEventNode = ndOutLink01.Dst;
                            nGateTypeCode = Convert.ToInt32(ndForbidEventNode.Properties["GateType"].Value);
                            int nSwitchGateCode = nGateTypeCode;
                            switch (nSwitchGateCode)
                            {
                                case 0:
                                    ytLogicGateType = Constants.YtLogicGateType.YTANDGATE;
                                    break;
                                case 1:
                                    ytLogicGateType = Constants.YtLogicGateType.YTORGATE;
                                    break;
                                case 2:
                                    ytLogicGateType = Constants.YtLogicGateType.YTNOTGATE;
                                    break;
                                case 3:
                                    ytLogicGateType = Constants.YtLogicGateType.YTXORGATE;
                                    break;
                                // For codes 4 and 5, the gate's first child is read as well: its
                                // Text becomes sTransitSign and its Prob becomes dTransitProb. For
                                // example, a first child with Text "X" and Prob 0.1 yields "X" and
                                // 0.1.
                                case 4:
                                    ytLogicGateType = Constants.YtLogicGateType.YTFORBIDGATE;
                                    //取出禁门描述字符串需要一定转化格式
                                    ndOutLink02 = ndForbidEventNode.OutLinks[0];
                                    ndINode = ndOutLink02.Dst;
                                    sTransitSign = ndINode.Text;
                                    dTransitProb = Convert.ToDouble(ndINode.Properties["Prob"].Value);
                                    break;
                                case 5:
                                    ytLogicGateType = Constants.YtLogicGateType.YTSEQANDGATE;
                                    //取出禁门描述字符串需要一定转化格式
                                    ndOutLink02 = ndForbidEventNode.OutLinks[0];
                                    ndINode = ndOutLink02.Dst;
                                    sTransitSign = ndINode.Text;
                                    dTransitProb = Convert.ToDouble(ndINode.Properties["Prob"].Value);
                                    break;
                                case 6:
                                    //表决门
                                    ytLogicGateType = Constants.YtLogicGateType.YTDECGATE;
                                    break;
                                case 7://转移门
                                    ytLogicGateType = Constants.YtLogicGateType.YTTRANSITGATE;
                                    break;
                                case 8://别名转移门
                                    ytLogicGateType = Constants.YtLogicGateType.YTALIKETRANSITGATE;
                                    break;
                                case 9://动态与
                                    ytLogicGateType = Constants.YtLogicGateType.YTDYNPRIANDGATE;
                                    break;
                                case 10://动态顺序与
                                    ytLogicGateType = Constants.YtLogicGateType.YTDYNSEQANDGATE;
                                    break;
                                case 11://动态冷贮备门
                                    ytLogicGateType = Constants.YtLogicGateType.YTDYNCOLDREPOGATE;
                                    break;
                                case 12://动态温贮备门
                                    ytLogicGateType = Constants.YtLogicGateType.YTDYNWARMREPOGATE;
                                    break;
                                case 13://动态热贮备门
                                    ytLogicGateType = Constants.YtLogicGateType.YTDYNHOTREPOGATE;
                                    break;
                                case 14://动态功能依赖门
                                    ytLogicGateType = Constants.YtLogicGateType.YTDYNFUNCRELGATE;
                                    break;
                                default:
                                    ytLogicGateType = Constants.YtLogicGateType.YTANDGATE;
                                    break;
                            }
                        }
                        else
                        {
                            // Type 2 becomes a bottom event and type 3 an unknown event; both
                            // carry their own probability.
                            if ((nChildEventType == 2) || (nChildEventType == 3))
                            {
                                if (nChildEventType == 2)
                                {
                                    ytEventType = Constants.YtEventType.BOTTOMEVENT;
                                }
                                else
                                {
                                    ytEventType = Constants.YtEventType.UNKNOWNEVENT;
                                }
                                if (ndSonNode.Properties["Prob"] != null)
                                {
                                    String sEventProbability = Convert.ToString(ndSonNode.Properties["Prob"].Value);
                                    int nLengthOfStr = sEventProbability.Length;
                                    if (nLengthOfStr > 0)
                                    {
                                        dProb = Convert.ToDouble(sEventProbability);
                                    }
                                }
                            }
                            else
                            {
                                // Every other child type, including a missing EventType (-1) and
                                // type 4, is created as a subtree event.
                                ytEventType = Constants.YtEventType.SONTREEEVENT;
                            }
                        }

                        // A target that carries a GateType value is itself a gate. Layout and
                        // level are then taken from the event above it, reached through the gate's
                        // first in-link. The link still starts at ndGateNode, which was found from
                        // the original node.
                        if (ndEventNode.Properties["GateType"].Value != null)
                        {
                            String sEventType = Convert.ToString(ndEventNode.Properties["GateType"].Value);
                            int nLengthOfStr = sEventType.Length;
                            if (nLengthOfStr > 0)
                            {
                                nParentGateType = Convert.ToInt32(sEventType);
                            }
                        }
                        if (nParentGateType >= 0)//处理父亲节点是动态门的情况
                        {
                            ndInLinkTmpFather = ndEventNode.InLinks[0];
                            ndEventNode = ndInLinkTmpFather.Org;
                        }

                        GetOldBrotherCount(ndEventNode);
                        int nMaxHoriCount = workspaceCaseFlow.Width / (Constants.YT_EVENT_NODE_WIDTH + Constants.YT_BROTHER_EVENT_GAP);

                        //这是上面的事件结点
                        nTempAxis = Convert.ToInt32(ndEventNode.Location.X);
                        nTempAxis = Convert.ToInt32(ndEventNode.Location.Y);

                        int nEventNodeWidth = Convert.ToInt32(ndEventNode.Rect.Height);
                        int nEdgeLine = Constants.YT_EVENT_GATE_SEP;
                        nEdgeLine = Constants.YT_GATE_NODE_HEIGHT;

                        //2009-08-25
                        //为了解决节点相互重合的现象，将计算结点坐标的方法改为先确定y再确定x
                        ptNewEvent.X = AutoOrgnizeSonEventsForAppend(ndEventNode, ytEventType);
                        ptNewEvent.Y = GetLocYForNewNode(ndEventNode);

                        // When the count is not 1, no node is created, but AutoLayoutForDelete
                        // below still runs.
                        if (nOldBrotherCount == 1)
                        {
                            ndNewNode = CaseNodes.CreateEventNode(workspaceCaseFlow,
                                                           nLevel + 1,
                                                           ptNewEvent,
                                                           sEventNodeName,
                                                           ytEventType,
                                                           ytLogicGateType,
                                                           dProb,
                                                           sEventNodeTooltip,
                                                           sTransitSign,
                                                           dTransitProb);

                            // Prob is copied as the raw stored value after creation, so it
                            // replaces whatever dProb was passed to CreateEventNode, including the
                            // -1.0 default.
                            ndNewNode.Properties["Prob"].Value =
                            ndSonNode.Properties["Prob"].Value;

                            //判断是否是冷贮备件。如果是冷贮备件，那么其处于贮备状态的失效概率也需要赋值
                            //如果它是温贮备件同样也要处理。因此使用了判断到底是不是数值型变量的方法。
                            if (bCurr == true)
                            {
                                ndNewNode.Properties["DormProb"].Value =
                                ndSonNode.Properties["DormProb"].Value;
                            }

                            ndNewNode.Properties["Lamda"].Value =
                            ndSonNode.Properties["Lamda"].Value;
                            ndNewNode.Properties["DormLamda"].Value =
                            ndSonNode.Properties["DormLamda"].Value;

                            ndNewNode.Properties["DistributeFun"].Value =
                            ndSonNode.Properties["DistributeFun"].Value;
                            ndNewNode.Properties["DormLifeAverage"].Value =
                            ndSonNode.Properties["DormLifeAverage"].Value;
                            ndNewNode.Properties["DormLifeFangCha"].Value =
                            ndSonNode.Properties["DormLifeFangCha"].Value;  

                            //自动画线
                            newLink.Line.Style = nSonInLinksCount > 0 ? ndSonNode.InLinks[0].Line.Style : m_lsLinkStyle;
                            // The new link runs from the gate node, not the event, and takes the
                            // line style of ndSonNode's first in-link (the tree's for a root).
                            workspaceCaseFlow.AddLink(newLink, ndGateNode, ndNewNode);
                            // The source's first out-link leads to its gate, and each child of
                            // that gate is copied under the new node by a recursive call. The
                            // subtree is therefore duplicated depth-first in child order, and
                            // every child goes through the same checks. Leaf sources have no
                            // out-links, so the recursion stops there.
                            Alrerel.Graph.Node.LinksCollection inLinksOfSon = ndSonNode.OutLinks;
                            if (inLinksOfSon.Count >= 1)
                            {
                                //ndGateNode(门结点) = 父 --- ndEventNode
                                //ndSonNode = ndGateNode的兄弟 - ndFatherNode
                                Alrerel.Graph.Link ndInLinkTmp = inLinksOfSon[0];
                                Alrerel.Graph.Node ndTempSonNode = ndInLinkTmp.Dst;
                                Alrerel.Graph.Node ndBroSonNode = null;
                                Alrerel.Graph.Node.LinksCollection cLinkOfNdSonNode = ndTempSonNode.OutLinks;
                                foreach (Alrerel.Graph.Link ndInLink in cLinkOfNdSonNode)
                                {
                                    ndBroSonNode = ndInLink.Dst;
                                    AddOneEventNodeToSpecNode(ndNewNode, ndBroSonNode);
                                }
                            }
                        }
                        // Layout is recomputed after every accepted add, so copying a subtree of
                        // five nodes runs it five times.
                        AutoLayoutForDelete();
                    }
                }
            }
            return ndNewGate;
        }

        /// <summary>
        /// 刷新图结点（在打开文件后刷新图结点：改变禁门连线，转移门连线，别名转移门连线等。）
        /// </summary>
        public void RefreshGraphNode()
        {
            Point ptNewEvent = new Point(300, 300);

            // Makes one pass over every node to record transfer signs and to queue repairs. Nodes
            // are deleted only after the loop, so the node collection is not changed while the
            // foreach walks it.
            Alrerel.Graph.Node ndEventNode = new Alrerel.Graph.Node();
            Alrerel.Graph.Node ndNewNode = new Alrerel.Graph.Node();

            List<Alrerel.Graph.Node> ltListNodesToDel = new List<Node>();
            List<Alrerel.Graph.Node> ltListNodesRedrawLine = new List<Node>();
            List<Alrerel.Graph.Node> ltListNodesToGetAliasName = new List<Node>();

            int nTempGateType = -1;
            foreach (Alrerel.Graph.Node nd in workspaceCaseFlow.Nodes)
            {
                if (nd.Properties["GateType"].Value != null)
                {
                    nTempGateType =
                        Convert.ToInt32(nd.Properties["GateType"].Value);
                    // For GateType 2 the gate is queued for a new wavy line, and its first child
                    // is queued for removal.
                    if (nTempGateType == 2)
                    {
                        //禁门
                        ptNewEvent.X = (int)nd.Location.X;
                        ptNewEvent.Y = (int)nd.Location.Y;
                        ltListNodesRedrawLine.Add(nd);
                        ltListNodesToDel.Add(nd.Children[0]);
                    }
                    else if (nTempGateType == 7)
                    {
                        //转移门
                        if (nd.Properties["TransitSign"].Value != null)
                        {
                            int nTransitSign =
                            Convert.ToInt32(nd.Properties["TransitSign"].Value);
                            // TransitSign 0 marks the node whose Text is the sign. Its parent's
                            // Text is mapped to that sign in
                            // m_htTransitData.htTransitNameSignList, and the first mapping for a
                            // given parent name wins.
                            if (nTransitSign == 0)
                            {
                                //记录转移符号名称
                                Hashtable htListAlias = null;
                                string sSignName = "";
                                Alrerel.Graph.Node ndFatherNodeToAdd = null;
                                htListAlias = m_htTransitData.htTransitNameSignList;
                                sSignName = nd.Text;
                                ndFatherNodeToAdd = (Alrerel.Graph.Node)nd.Parent;

                                //新版本，添加一段记录符号的代码
                                if (htListAlias == null)
                                {
                                    htListAlias = new Hashtable();
                                    htListAlias.Add(ndFatherNodeToAdd.Text, sSignName);
                                    m_htTransitData.sCurrSign = sSignName;
                                    m_htTransitData.htTransitNameSignList = htListAlias;
                                }
                                else
                                {
                                    //用当前记录的符号，和得到的符号作比较，用最大的符号做记录
                                    string sSignNameBefore = m_htTransitData.sCurrSign;
                                    // Convert.ToChar requires a string of exactly one character,
                                    // so a sign such as "AB" throws FormatException. sCurrSign
                                    // keeps the highest letter seen: signs "A", "C", "B" leave
                                    // "C".
                                    char cLetterCurr = Convert.ToChar(sSignName);
                                    char cLetterBefore = Convert.ToChar(sSignNameBefore);
                                    if (cLetterCurr > cLetterBefore)
                                    {
                                        m_htTransitData.sCurrSign = sSignName;
                                    }
                                    if (!htListAlias.ContainsKey(ndFatherNodeToAdd.Text))
                                    {
                                        htListAlias.Add(ndFatherNodeToAdd.Text, sSignName);
                                        m_htTransitData.htTransitNameSignList = htListAlias;
                                    }
                                }
                            }
                        }
                    }
                    else if (nTempGateType == 8)
                    {
                        //别名转移门
                        if (nd.Properties["AlikeTransitSign"].Value != null)
                        {
                            int nTransitSign =
                            Convert.ToInt32(nd.Properties["AlikeTransitSign"].Value);
                            // Alias transfer gates register into the same table and the same
                            // sCurrSign as plain transfer gates, and they also set
                            // m_bHaveLogicAlikeTransitGate.
                            if (nTransitSign == 0)
                            {
                                m_bHaveLogicAlikeTransitGate = true;

                                //记录转移符号名称
                                Hashtable htListAlias = null;
                                string sSignName = "";
                                Alrerel.Graph.Node ndFatherNodeToAdd = null;
                                htListAlias = m_htTransitData.htTransitNameSignList;
                                sSignName = nd.Text;
                                ndFatherNodeToAdd = (Alrerel.Graph.Node)nd.Parent;

                                //新版本，添加一段记录符号的代码
                                if (htListAlias == null)
                                {
                                    htListAlias = new Hashtable();
                                    htListAlias.Add(ndFatherNodeToAdd.Text, sSignName);
                                    m_htTransitData.sCurrSign = sSignName;
                                    m_htTransitData.htTransitNameSignList = htListAlias;
                                }
                                else
                                {
                                    //用当前记录的符号，和得到的符号作比较，用最大的符号做记录
                                    string sSignNameBefore = m_htTransitData.sCurrSign;
                                    char cLetterCurr = Convert.ToChar(sSignName);
                                    char cLetterBefore = Convert.ToChar(sSignNameBefore);
                                    if (cLetterCurr > cLetterBefore)
                                    {
                                        m_htTransitData.sCurrSign = sSignName;
                                    }
                                    if (!htListAlias.ContainsKey(ndFatherNodeToAdd.Text))
                                    {
                                        htListAlias.Add(ndFatherNodeToAdd.Text, sSignName);
                                        m_htTransitData.htTransitNameSignList = htListAlias;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Links are cleared before removal so that no edge still points at a deleted node; the
            // wavy lines are redrawn only when at least one node was deleted.
            if (ltListNodesToDel.Count != 0)
            {
                foreach (Node nodeToDel in ltListNodesToDel)
                {
                    nodeToDel.Links.Clear();
                    workspaceCaseFlow.Nodes.Remove(nodeToDel);
                }
                foreach (Alrerel.Graph.Node ndRedraw in ltListNodesRedrawLine)
                {
                    //重新画线
                    CaseNodes.ConstructWaveLineToNode(workspaceCaseFlow, ndRedraw);
                }
            }
        }

        /// <summary>
        /// 在指定的门结点中的事件结点数量
        /// </summary>
        /// <param name="ndGate"></param>
        /// <returns></returns>
        private static int GetPreEventCountForSpecGateNode(Alrerel.Graph.Node ndGate)
        {
            // Counts the gate's children whose EventType is 0 or more, and records each distinct
            // child Text in the static m_htWholeNameListInCutSet with value 1. Children without an
            // EventType are neither counted nor recorded. A repeated name is counted each time but
            // recorded once: children A(0), B(2), A(3) return 3 and add A and B.
            Alrerel.Graph.Node.LinksCollection inLinks = ndGate.OutLinks;
            int nEventCount = 0;
            int nEventType = -1;
            Alrerel.Graph.Node ndEventNode = null;

            string sAllFullName;
            foreach (Alrerel.Graph.Link ndInLink in inLinks)
            {
                ndEventNode = ndInLink.Dst;
                if (ndEventNode.Properties["EventType"].Value != null)
                {
                    nEventType = Convert.ToInt32(ndEventNode.Properties["EventType"].Value);
                    if (nEventType >= 0)
                    {
                        nEventCount++;
                        sAllFullName = ndEventNode.Text;
                        if (!m_htWholeNameListInCutSet.ContainsKey(sAllFullName))
                        {
                            m_htWholeNameListInCutSet.Add(sAllFullName, 1);
                        }
                    }
                }
            }
            return nEventCount;
        }

        /// <summary>
        /// 生成所有的条件组合
        /// </summary>
        /// <param name="strTempEN"></param>
        /// <param name="astrResultEN"></param>
        /// <param name="nWholeConCount"></param>
        /// <param name="nStep"></param>
        /// <param name="n"></param>
        /// <param name="m"></param>
        private static void GetAllConditionCombin(String strTempEN,
                                           String[] astrResultEN,
                                           int nWholeConCount,
                                           int nStep,
                                           int n,
                                           ref int m)
        {
            // Writes every increasing choice of nStep indices from 0 to nWholeConCount-1 as a
            // digit string into astrResultEN, starting at slot m, and advances m once per string
            // written. The array must hold C(nWholeConCount, nStep) more slots.
            int i = m;//为了实现数组清零的情况
            int j;
            string strTempEN1;
            int nLengthOfStr = strTempEN.Length;
            int nTemp;
            // The next level starts one past the last character of the prefix, so the output
            // equals the combination list only while nWholeConCount is at most 10. Worked case:
            // count 4, step 2, empty prefix gives "01","02","03","12","13","23", and m grows by 6.
            if (nLengthOfStr == 0)
            {
                i = 0;
            }
            else
            {
                nTemp = Convert.ToInt32(strTempEN[nLengthOfStr - 1]) - 48;
                i = nTemp + 1;
            }
            string sTemp = "";
            for (; n < nStep && i < nWholeConCount; ++i)
            {
                strTempEN1 = strTempEN;
                sTemp = Convert.ToString(i);
                if (strTempEN == "")
                {
                    strTempEN = sTemp;
                }
                else
                {
                    strTempEN = strTempEN + sTemp;
                }
                if (n == nStep - 1)
                {
                    j = m;
                    astrResultEN[j] = strTempEN;
                    m = m + 1;
                }
                if (n < nStep - 1)
                {
                    GetAllConditionCombin(strTempEN, astrResultEN, nWholeConCount, nStep, n + 1, ref m);
                }
                // The prefix is restored after each choice, so sibling iterations extend the same
                // parent prefix rather than the previous string.
                strTempEN = strTempEN1;
            }
        }

        /// <summary>
        /// 得到目标转移节点
        /// </summary>
        /// <param name="sSignName"></param>
        /// <returns></returns>
        public Alrerel.Graph.Node GetTransitDstNode(string sSignName, int nType)
        {
            // nType 0 searches nodes whose TransitSign is 0, and any other value searches nodes
            // whose AlikeTransitSign is 0; these are the same sign nodes that RefreshGraphNode
            // registers. The parent of the first node whose Text equals sSignName is returned, or
            // null when none matches.
            Alrerel.Graph.Node ndDstNode = null;
            int nTransitOrAlias = -1;

            foreach (Alrerel.Graph.Node ndNode in workspaceCaseFlow.Nodes)
            {
                if (nType == 0)
                {
                    if (ndNode.Properties["TransitSign"].Value != null)
                    {
                        nTransitOrAlias =
                            Convert.ToInt32(ndNode.Properties["TransitSign"].Value);
                        if (nTransitOrAlias == 0)
                        {
                            if (sSignName == ndNode.Text)
                            {
                                ndDstNode = (Alrerel.Graph.Node)ndNode.Parent;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    if (ndNode.Properties["AlikeTransitSign"].Value != null)
                    {
                        nTransitOrAlias =
                            Convert.ToInt32(ndNode.Properties["AlikeTransitSign"].Value);
                        if (nTransitOrAlias == 0)
                        {
                            if (sSignName == ndNode.Text)
                            {
                                ndDstNode = (Alrerel.Graph.Node)ndNode.Parent;
                                break;
                            }
                        }
                    }
                }
            }
            
            return ndDstNode;
        }

        /// <summary>
        /// 根据别名描述字符串得到别名的哈希表
        /// </summary>
        /// <param name="sAliasWholeStr"></param>
        /// <returns></returns>
        private Hashtable GetTableFromAliasListStr(string sAliasWholeStr)
        {
            // Parses a list such as "A==E1&&B==E2" into {A: E1, B: E2}. Each "&&" ends one pair,
            // and the text after the last "&&" (or the whole string when there is none) is always
            // parsed as the final pair.
            Hashtable htListAlias = null;
            int nLocOfAndLab = 0;
            int nOldLocOfAndLab = 0;
            int nSpecLocOfAndLab = 0;
            string sSignName = "";
            string sEventName = "";
            string sSumary = "";
            int nLocLen = 0;
            nLocOfAndLab = sAliasWholeStr.IndexOf("&&", 0);
            // The test is > 0, so a "&&" at position 0 ends the loop at once and the rest of the
            // string is parsed as one pair.
            while(nLocOfAndLab > 0)
            {
                sSumary = sAliasWholeStr.Substring(nSpecLocOfAndLab, nLocOfAndLab - nSpecLocOfAndLab);
                nOldLocOfAndLab = sSumary.IndexOf("==");
                sSignName = sSumary.Substring(0, nOldLocOfAndLab);
                nLocLen = sSumary.Length;
                sEventName = sSumary.Substring(nOldLocOfAndLab + 2, nLocLen - nOldLocOfAndLab - 2);
                if (htListAlias == null)
                {
                    htListAlias = new Hashtable();
                }
                htListAlias.Add(sSignName, sEventName);
                nSpecLocOfAndLab = nLocOfAndLab + 2;
                nLocOfAndLab = sAliasWholeStr.IndexOf("&&", nSpecLocOfAndLab);
            }

            nLocLen = sAliasWholeStr.Length;
            sSumary = sAliasWholeStr.Substring(nSpecLocOfAndLab, nLocLen - nSpecLocOfAndLab);
            // A segment without "==", including an empty string, makes Substring(0, -1) throw
            // ArgumentOutOfRangeException; a repeated sign makes Hashtable.Add throw
            // ArgumentException.
            nOldLocOfAndLab = sSumary.IndexOf("==");
            sSignName = sSumary.Substring(0, nOldLocOfAndLab);
            nLocLen = sSumary.Length;
            sEventName = sSumary.Substring(nOldLocOfAndLab + 2, nLocLen - nOldLocOfAndLab - 2);
            if (htListAlias == null)
            {
                htListAlias = new Hashtable();
            }
            htListAlias.Add(sSignName, sEventName);

            return htListAlias;
        }

        //在解析转移树的过程中，用到的方法（两个）
        /// <summary>
        /// 在解析转移树的过程中，用到的方法
        /// </summary>
        /// <param name="ndCurrNode"></param>
        /// <returns></returns>
        private string GetTransitAliasName(Alrerel.Graph.Node ndCurrNode)
        {
            // Walks upward from ndCurrNode through its in-links until it meets an alias transfer
            // gate. The node's own Text is then looked up in that gate's alias table, and the
            // mapped event name is returned. The result is "" when no such gate is found, when the
            // table lacks the name, or when the walk stops early.
            string sResult = "";

            int nInputCount = ndCurrNode.InLinks.Count;
            Alrerel.Graph.Link ndLink = new Alrerel.Graph.Link();
            Alrerel.Graph.Node ndParentNode = null;
            int nLogicGateType = -100;
            string sNodeName = ndCurrNode.Text;
            Alrerel.Graph.Node ndFatherNode = null;
            string sAliasWholeStr = "";
            Hashtable htListAlias = new Hashtable();
            ndParentNode = ndCurrNode;

            while (nInputCount > 0)
            {
                // With one in-link the walk follows it, with two it follows the second, and with
                // three or more it stops with no result.
                if (nInputCount == 1)
                {
                    ndLink = ndParentNode.InLinks[0];
                }
                else if (nInputCount == 2)
                {
                    ndLink = ndParentNode.InLinks[1];
                }
                else
                {
                    ndLink = null;
                    break;
                }
                ndParentNode = ndLink.Org;
                // Links whose Tag is null, or whose Tag is not -1, are simply climbed. A Tag of -1
                // ends the walk, and the alias table is read only if the link's origin has an
                // AlikeTransitSign value.
                if (ndLink.Tag != null)
                {
                    nLogicGateType = Convert.ToInt32(ndLink.Tag);
                    if (nLogicGateType != -1)
                    {
                        nInputCount = ndParentNode.InLinks.Count;
                        continue;
                    }
                    //找到别名转移门： 要取得这个门结点的别名描述字符串（字母转换字典）
                    //从下向上查找到了这条路径上的别名转移门，
                    if (ndParentNode.Properties["AlikeTransitSign"].Value != null)
                    {
                        // The alias description is stored on the parent of the alias gate node,
                        // not on the gate itself.
                        ndFatherNode = (Alrerel.Graph.Node)ndParentNode.Parent;
                        sAliasWholeStr = Convert.ToString(ndFatherNode.Properties["AliasWholeStr"].Value);
                        htListAlias = GetTableFromAliasListStr(sAliasWholeStr);
                        if (htListAlias.ContainsKey(sNodeName))
                        {
                            sResult = Convert.ToString(htListAlias[sNodeName]);
                        }
                        break;
                    }
                    else
                    {
                        break;
                    }
                }
                nInputCount = ndParentNode.InLinks.Count;
            }

            return sResult;
        }

        /// <summary>
        /// 得到和的关系的最小割			
        /// </summary>
        /// <param name="lsOriCutNodeSet"></param>
        /// <param name="pnCurrNode"></param>
        /// <param name="lcGateOut"></param>
        private List<YtAnlyProOneSet> GetAndGateCutSet(List<YtAnlyProOneSet> lsOriProcessCutSetList,
                                                   YtProcessNode pnCurrNode,
                                                   Alrerel.Graph.Node.LinksCollection lcGateOut,
                                                   List<YtProcessNode> lsOriCutNodeSet,
                                                   List<YtProcessNode> ltPostSet,
                                                   Hashtable htEventNameTable)
        {
            // Appends one new cut set to the caller's list and returns that same list.
            // resultCutSet and lsOriProcessCutSetList are one object, and cCurOriCutNodeSet is the
            // caller's lsOriCutNodeSet, so the caller sees all the additions.
            List<YtAnlyProOneSet> resultCutSet = lsOriProcessCutSetList;
            int nTempPatahI;

            YtAnlyProOneSet pnNewGateSet = new YtAnlyProOneSet();
            Alrerel.Graph.Link ndInLink;
            Alrerel.Graph.Node ndEventNode;
            YtProcessNode ndNewEventNode = new YtProcessNode();
            YtPKeyData ytTempPKeyData = new YtPKeyData();
            List<YtPKeyData> pnLastFactorString = pnCurrNode.ltAncePKeyList;
            int nLength = -1;
            string sTempFactorStr;
            bool bIsQuadraticNode = false;
            List<YtProcessNode> cCurOriCutNodeSet = lsOriCutNodeSet;
            Hashtable htIndeSetBroList = GetMaxIndeSetInOrAndGate(lcGateOut);
            int nIsTransParent = htIndeSetBroList.Count;
            YtSimuNodeData ytSimuNodeData = new YtSimuNodeData();
            ytSimuNodeData.sName = "";

            // A substitute is considered only when some siblings, but not all of them, qualify:
            // two qualifying children out of five can be merged, while five out of five keep their
            // own entries.
            if (nIsTransParent > 0)
            {
                if (nIsTransParent < lcGateOut.Count)
                {
                    //如果这次求最小割包含的模拟结点与m_ndProbImpoRateNode中的一致，则不求替代模拟结点
                    //否则将替代模拟结点作为识别符号
                    if (m_ndProbImpoRateNode != null)
                    {
                        bool bIsPost = false;
                        bool bIsEqu = false;
                        Alrerel.Graph.Node ndCauAnceNode;
                        foreach (int nBroIdex in htIndeSetBroList.Keys)
                        {
                            ndCauAnceNode =
                            workspaceCaseFlow.Nodes[Convert.ToInt32(nBroIdex)];
                            if (m_ndProbImpoRateNode.Text == ndCauAnceNode.Text)
                            {
                                bIsEqu = true;
                                break;
                            }
                            bIsPost = IfPostOfSpecNode(this.m_ndProbImpoRateNode, ndCauAnceNode);
                            if (bIsPost)
                            {
                                bIsEqu = true;
                                break;
                            }
                        }
                        if (!bIsEqu)
                        {
                            //取一个兄弟结点，来得到模拟结点，所有之前的兄弟结点都作为模拟结点的识别符号
                            //识别符号做存储
                            ytSimuNodeData = GetSimuOrAndIndeBrothersNode(htIndeSetBroList, 0);
                        }
                    }
                    else
                    { 
                        ytSimuNodeData = GetSimuOrAndIndeBrothersNode(htIndeSetBroList, 0);
                    }
                }
            }

            string sSimuName = ytSimuNodeData.sName;

            pnNewGateSet.nGoDownSign = 0;
            ndNewEventNode.sPIndexStr = "";
            ndNewEventNode.nPElemIndex = -1;
            ndNewEventNode.ltAncePKeyList = pnLastFactorString;
            int nLinkOutLength = lcGateOut.Count;
            string sNameOldNode;
            for (int i = 0; i < nLinkOutLength; i++)
            {
                ndInLink = lcGateOut[i];
                ndEventNode = ndInLink.Dst;
                m_ndLastNodeAddedToCutSet = ndEventNode;
                sNameOldNode = ndEventNode.Text;
                //如果当前进程不进入替代模拟结点，则直接将兄弟结点并入当前进程的最小割中
                //否则：不并入最小割。如果替换结点已经并入最小割，则不再重复并入
                if (sSimuName == "" || !htIndeSetBroList.ContainsKey(ndEventNode.Index))
                {
                    //这个判定考虑到：任意一个兄弟及节点已经和其他进程中的任意兄弟及节点相同，则此兄弟结点位置的最小割不必添加								
                    if (!htEventNameTable.ContainsKey(sNameOldNode))
                    {
                        ndNewEventNode.nNodeIndex = (ushort)(ndEventNode.Index);
                        ndNewEventNode.nState = 0;
                        cCurOriCutNodeSet.Add(ndNewEventNode);
                        if (pnLastFactorString != null)
                        {
                            nLength = pnLastFactorString.Count;
                        }
                        else
                        {
                            nLength = 0;
                        }
                        if (nLength > 0)
                        {
                            if (ndEventNode.Properties["EventType"].Value != null)
                            {
                                int nEvType =
                                    Convert.ToInt32(ndEventNode.Properties["EventType"].Value);
                                // Only for a bottom or unknown event at child position 0, each
                                // ancestor key with nIndex 0 maps its key string to this node's
                                // index in m_htDynGateDataIndex; the first mapping for a key is
                                // kept.
                                if (nEvType == 2 || nEvType == 3)
                                {
                                    if (i == 0)
                                    {
                                        for (nTempPatahI = 0; nTempPatahI < nLength; nTempPatahI++)
                                        {
                                            ytTempPKeyData = pnLastFactorString[nTempPatahI];
                                            if (ytTempPKeyData.nIndex == 0)
                                            {
                                                sTempFactorStr = ytTempPKeyData.sKeyStr;
                                                bIsQuadraticNode = m_htDynGateDataIndex.ContainsKey(sTempFactorStr);//判断是否含有这个key 
                                                if (!bIsQuadraticNode)
                                                {
                                                    m_htDynGateDataIndex.Add(sTempFactorStr, ndEventNode.Index);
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

            if (sSimuName != "")
            {
                if (!htEventNameTable.ContainsKey(sSimuName))
                {
                    // The substitute is entered as index 10000 plus its number, so the second
                    // substitute of a step appears as 10002, apart from the real node indices.
                    ndNewEventNode.nNodeIndex = (ushort)(10000 + ytSimuNodeData.nIndex);
                    ndNewEventNode.nState = 0;
                    cCurOriCutNodeSet.Add(ndNewEventNode);
                }
            }

            int nPostCount = ltPostSet.Count;
            for (nTempPatahI = 0; nTempPatahI < nPostCount; nTempPatahI++)
            {
                cCurOriCutNodeSet.Add(ltPostSet[nTempPatahI]);
            }

            pnNewGateSet.lsCutNodeSet = cCurOriCutNodeSet;
            pnNewGateSet.nSetIndex = resultCutSet.Count;
            // Post-set nodes go at the end, and nBeginIndex marks where they start: three child
            // entries plus two post nodes give a count of 5 and nBeginIndex 3. nSetIndex is the
            // new set's position in the result list.
            if (nPostCount > 0)
            {
                pnNewGateSet.nBeginIndex = cCurOriCutNodeSet.Count - nPostCount;
            }
            resultCutSet.Add(pnNewGateSet);

            return resultCutSet;
        }

        /// <summary>
        /// 得到和门下的兄弟集合中转移概率最不确定的事件分解下去
        /// </summary>
        /// <param name="lcGateOut"></param>
        /// <returns></returns>
        private Hashtable GetMaxIndeSetInOrAndGate(Alrerel.Graph.Node.LinksCollection lcGateOut)
        {
            // Picks up to 12 children of a gate that may be merged into a substitute, keyed by
            // node Index with Text as the value. The state of the current step is read from the
            // last entry of m_ltStepAuxDataList; with an empty list the result is empty, and no
            // substitute is built.
            Hashtable htIndeBroList = new Hashtable();
            Hashtable htSimuNodeList = new Hashtable();
            Hashtable htComLinkList = new Hashtable();
            int nListLen = m_ltStepAuxDataList.Count;
            YtStepProbCompAuxData cCurrAuxData;
#region GetHashLinkTable
            if (nListLen > 0)
            {
                cCurrAuxData = m_ltStepAuxDataList[nListLen - 1];
                htSimuNodeList = cCurrAuxData.htSimuNodeList;
                htComLinkList = cCurrAuxData.htMultiCauseAnceEventList;
                Alrerel.Graph.Node ndLinkDst;
                int nCurrEvType;
                Alrerel.Graph.Node ndEveFather;
                foreach (Alrerel.Graph.Link linkTmp in lcGateOut)
                {
                    ndLinkDst = linkTmp.Dst;
                    nCurrEvType = Convert.ToInt32(ndLinkDst.Properties["EventType"].Value);
                    // Bottom and unknown events qualify unless they appear in
                    // htMultiCauseAnceEventList. Events with a missing EventType convert to 0 and
                    // are ignored, like any other type except 1.
                    if (nCurrEvType == 2 || nCurrEvType == 3)
                    {
                        //对于每个事件结点，判定一下这个结点是否是之前加过的公共事件
                        //如果不是前面加过的，则这个事件可以作为待替代的模拟结点的识别符号
                        //对待替代的模拟结点进行判定时，根据转移结点的数量进行筛选。替代转移符的转移结点在前十二位时进行替代计算，超过12位时候不进行替代计算
                        if (htComLinkList.ContainsKey(ndLinkDst.Index))
                        {
                            continue;
                        }
                        htIndeBroList.Add(ndLinkDst.Index, ndLinkDst.Text);
                        if (htIndeBroList.Count >= 12)
                        {
                            break;
                        }
                    }
                    else if (nCurrEvType == 1)
                    {
                        // An intermediate event (type 1) qualifies only when its gate, reached
                        // through its first out-link, is already a simulated node of this step and
                        // the event itself is not a common one.
                        ndEveFather = linkTmp.Dst.OutLinks[0].Dst;
                        if (htSimuNodeList.ContainsKey(ndEveFather.Index) && !htComLinkList.ContainsKey(ndLinkDst.Index))
                        {
                            htIndeBroList.Add(ndLinkDst.Index, ndLinkDst.Text);
                            if (htIndeBroList.Count >= 12)
                            {
                                break;
                            }
                        }
                    }
                }
            }
#endregion
            return htIndeBroList;
        }

        /// <summary>
        /// 得到或兄弟结点的概率
        /// </summary>
        /// <param name="htBroList"></param>
        /// <returns></returns>
        private double GetOrBrothersProb(Hashtable htBroList)
        {
            // Each sibling's probability comes from GetNodeProb; a value of 0 or less is counted
            // as 0.5. The list is combined by ComputeCombinProb only when it has at most 12
            // entries; otherwise the result stays -1.0.
            double dFallRate = -1.0;
            double dPathMaxProb;
            Alrerel.Graph.Node ndTmp;
            List<double> ltPossAndNotPoss = new List<double>();
            foreach (int nIndex in htBroList.Keys)
            {
                ndTmp = workspaceCaseFlow.Nodes[nIndex];
                dPathMaxProb = GetNodeProb(ndTmp, false);
                if (dPathMaxProb > 0.0)
                {
                    ltPossAndNotPoss.Add(dPathMaxProb);
                }
                else
                {
                    //不一定，则按预测失效率考虑
                    ltPossAndNotPoss.Add(0.5);
                }
            }
            int nMergeLen = ltPossAndNotPoss.Count;
            if (nMergeLen <= 12)
            {
                dFallRate = ComputeCombinProb(ltPossAndNotPoss);
            }
            return dFallRate;
        }

        /// <summary>
        /// 得到和的兄弟结点的概率
        /// </summary>
        /// <param name="htBroList"></param>
        /// <returns></returns>
        private double GetAndBrothersProb(Hashtable htBroList)
        {
            // Multiplies GetNodeProb over siblings with distinct Text, so a repeated name counts
            // once: A 0.1, B 0.2 and a second A give 0.02. An empty table gives 1.0.
            double dFallRate = 1.0;
            List<double> ltPossPro = new List<double>();
            double dPathMaxProb;
            Alrerel.Graph.Node ndTmp;
            Hashtable htCutEveList = new Hashtable();
            string sNodeName;
            foreach (int nIndex in htBroList.Keys)
            {
                ndTmp = workspaceCaseFlow.Nodes[nIndex];
                sNodeName = ndTmp.Text;
                if (!htCutEveList.ContainsKey(sNodeName))
                {
                    dPathMaxProb = GetNodeProb(ndTmp, false);
                    dFallRate = dFallRate * dPathMaxProb;
                    htCutEveList.Add(sNodeName, dPathMaxProb);
                }
            }
            return dFallRate;
        }

        /// <summary>
        /// 得到模拟结点的名称
        /// </summary>
        /// <param name="htBroList"></param>
        /// <param name="nGateIndex"></param>
        /// <returns></returns>
        private YtSimuNodeData GetSimuOrAndIndeBrothersNode(Hashtable htBroList, int nGateIndex)
        {
            // Builds and registers one substitute for at least two siblings. With fewer than two
            // siblings, or with no step data, sName stays "", which callers read as "no
            // substitute".
            YtSimuNodeData retYtSimuNodeData = new YtSimuNodeData();
            string sSimuName = "Simu";
            double dFallRate;
            int nListCount = htBroList.Count;
            int nTopLevel = -1;
            retYtSimuNodeData.sName = "";
            if (nListCount > 1)
            {
                // The level is taken from whichever key the Hashtable enumerates first, and that
                // order is unspecified, so with siblings on different levels the chosen level is
                // not fixed.
                foreach (int nIndex in htBroList.Keys)
                {
                    Alrerel.Graph.Node ndTmpNode = WorkspaceCaseFlow.Nodes[nIndex];
                    nTopLevel = Convert.ToInt16(ndTmpNode.Properties["Level"].Value);
                    break;
                }
                // Names are sorted before joining so the same siblings always give the same name:
                // {B, A} becomes "Simu_A_B".
                ArrayList aryBroList = new ArrayList(htBroList.Values);
                aryBroList.Sort();
                foreach (string sName in aryBroList)
                {
                    sSimuName = sSimuName + "_" + sName;
                }
                int nListLen = m_ltStepAuxDataList.Count;
                YtStepProbCompAuxData cCurrAuxData;
                if (nListLen > 0)
                {
                    cCurrAuxData = m_ltStepAuxDataList[nListLen - 1];
                    Hashtable htOrSimuNodeList = cCurrAuxData.htOrSimuNodeList;
                    int nSubNameCount = htOrSimuNodeList.Count + 1;
                    if (nGateIndex == 0)
                    { 
                        dFallRate = GetAndBrothersProb(htBroList);
                    }
                    else
                    {
                        dFallRate = GetOrBrothersProb(htBroList);
                    }
                    
                    retYtSimuNodeData.dProb = dFallRate;
                    retYtSimuNodeData.sName = sSimuName;
                    // The substitute gets the next number in htOrSimuNodeList, starting at 1. The
                    // entry is written back into the list so that the stored step holds the update
                    // even if YtStepProbCompAuxData is a value type.
                    retYtSimuNodeData.nIndex = htOrSimuNodeList.Count + 1;
                    retYtSimuNodeData.nLevel = nTopLevel;
                    htOrSimuNodeList.Add(nSubNameCount, retYtSimuNodeData);
                    cCurrAuxData.htOrSimuNodeList = htOrSimuNodeList;
                    m_ltStepAuxDataList[nListLen - 1] = cCurrAuxData;
                }
            }
            return retYtSimuNodeData;
        }
    }
}
