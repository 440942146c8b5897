/*
 * Supports editing a fault tree drawn on workspaceCaseFlow. It copies a subtree from another tree
 * into an empty tree, finds related events, and places the sign nodes for 相似转移门 (alike transit
 * gates) and the nodes for transit events and 功能相关门. It also expands each alike transit gate into
 * a temporary copy of its target subtree and later removes that copy. DrawAllTheAuxFlow and
 * ClearAllTheAuxFlow share m_nAuxFlowDrawDepth, so each draw must be matched by one clear. They
 * also reload m_htAliasNameList for each alike event before working on it. Most lookups scan every
 * node in the flow and read string-valued Properties such as EventType, GateType and NodeType.
 */
using System;
using System.Collections.Generic;
using WeifenLuo.WinFormsUI.Docking;
using System.Drawing;
using Alrerel.Graph;
using pledit.CaseObjects;
using pledit.Flow;
using System.Windows.Forms;
using System.Collections;
namespace pledit.CaseForm
{
    public partial class WorkspaceForm : DockContent
    {
        #region 粘贴文件树事件

        /// <summary>
        /// 从空树空格开始增加第一个节点
        /// </summary>
        /// <param name="ndSonNode">父树的子树根节点</param>
        /// <returns>增加的节点</returns>
        public Node AddOneEventNodeToEmptyTree(
            Node ndSonNode
            )
        {
            // The method returns retNd, which nothing here assigns, so the result is null. The new
            // node can only be reached through workspaceCaseFlow.
            Node retNd = null;
            //获得父树子树根节点的属性
            string sEventName = ndSonNode.Text;
            // -1 is kept as the probability unless the source is an event of type 2 or 3.
            double pProb = -1;
            string sEventDesc = ndSonNode.Tooltip;
            //声明该事件节点所连接的逻辑门节点属性
            string sChildNodeName = "";
            // The child name and probability are filled only for 禁门 and 顺序与门, which carry a
            // condition event under the gate.
            double pChildNodeProb = -1;
            //声明创建该父树子树根节点所需属性
            Node ndNewEvent = null;
            // The type stays -1 when EventType has no value, and that sends the node to the
            // SONTREEEVENT branch.
            int nChildNodeType = -1;
            Constants.YtEventType emEventType = Constants.YtEventType.BOTTOMEVENT;
            //声明创建该父树子树根节点的孩子节点
            Node childNode = null;
            int nGateType = -1;
            // The gate defaults to an AND gate when the source event has no out-link.
            Constants.YtLogicGateType emGateType = Constants.YtLogicGateType.YTANDGATE;
            //声明创建逻辑门孩子节点需要的属性
            Link lnkTemp = null;
            Node ndGetNode = null;
            Point pLoc = new Point(200, 20);

            // A null EventType leaves the type at -1 instead of calling Convert on a null value.
            if (ndSonNode.Properties["EventType"].Value != null)
            {
                nChildNodeType = Convert.ToInt32(ndSonNode.Properties["EventType"].Value);
            }

            // Types 0 and 1 are both mapped to BASICEVENT, and only they read the gate beneath the
            // event.
            if (nChildNodeType == 0 || nChildNodeType == 1)
            {
                //声明该事件节点类型
                emEventType = Constants.YtEventType.BASICEVENT;

                Node.LinksCollection nlcOutLinks = ndSonNode.OutLinks;

                int nLinkSize = nlcOutLinks.Count;

                if (nLinkSize > 0)
                {
                    // Only the first out-link counts: its destination is taken to be the event's
                    // single logic gate.
                    lnkTemp = nlcOutLinks[0];

                    childNode = lnkTemp.Dst;

                    // The GateType code is read as an integer and mapped one to one onto
                    // YtLogicGateType. Codes 0 to 14 each have a case, and any other code falls
                    // back to an AND gate.
                    nGateType = Convert.ToInt32(childNode.Properties["GateType"].Value);

                    switch (nGateType)
                    {
                        case 0:// 与门
                            emGateType = Constants.YtLogicGateType.YTANDGATE;
                            break;
                        case 1:// 或门
                            emGateType = Constants.YtLogicGateType.YTORGATE;
                            break;
                        case 2:// 非门
                            emGateType = Constants.YtLogicGateType.YTNOTGATE;
                            break;
                        case 3:// 异或门
                            emGateType = Constants.YtLogicGateType.YTXORGATE;
                            break;
                        case 4:// 禁门
                            emGateType = Constants.YtLogicGateType.YTFORBIDGATE;
                            // For a 禁门 the condition event is the destination of the gate's first
                            // out-link. Its text and Prob are passed on so that CreateEventNode
                            // can rebuild it.
                            lnkTemp = childNode.OutLinks[0];
                            ndGetNode = lnkTemp.Dst;
                            sChildNodeName = ndGetNode.Text;
                            pChildNodeProb = Convert.ToDouble(ndGetNode.Properties["Prob"].Value);
                            break;
                        case 5:// 顺序与门
                            emGateType = Constants.YtLogicGateType.YTSEQANDGATE;
                            // Same as the 禁门 case: the first child of the 顺序与门 supplies the name
                            // and probability passed to CreateEventNode.
                            lnkTemp = childNode.OutLinks[0];
                            ndGetNode = lnkTemp.Dst;
                            sChildNodeName = ndGetNode.Text;
                            pChildNodeProb = Convert.ToDouble(ndGetNode.Properties["Prob"].Value);
                            break;
                        case 6:// 表决门
                            emGateType = Constants.YtLogicGateType.YTDECGATE;
                            break;
                        case 7:// 转移门
                            emGateType = Constants.YtLogicGateType.YTTRANSITGATE;
                            break;
                        case 8:// 相似转移门
                            emGateType = Constants.YtLogicGateType.YTALIKETRANSITGATE;
                            break;                            
                        case 9:// 动态优先与门
                            emGateType = Constants.YtLogicGateType.YTDYNPRIANDGATE;
                            break;
                        case 10:// 动态顺序与门
                            emGateType = Constants.YtLogicGateType.YTDYNSEQANDGATE;
                            break;
                        case 11:// 动态冷备份门
                            emGateType = Constants.YtLogicGateType.YTDYNCOLDREPOGATE;
                            break;
                        case 12:// 动态暖备份门
                            emGateType = Constants.YtLogicGateType.YTDYNWARMREPOGATE;
                            break;
                        case 13:// 动态热备份门
                            emGateType = Constants.YtLogicGateType.YTDYNHOTREPOGATE;
                            break;
                        case 14:// 动态功能相关门
                            emGateType = Constants.YtLogicGateType.YTDYNFUNCRELGATE;
                            break;
                        default:// 默认为与门
                            emGateType = Constants.YtLogicGateType.YTANDGATE;
                            break;
                    }
                }//if (nLinkSize > 0)
            }
            else if (nChildNodeType == 2 || nChildNodeType == 3)
            {
                // Type 2 is a bottom event and type 3 an unknown event. Both are leaves, so they
                // carry their own probability instead of a gate.
                if (nChildNodeType == 2)
                {
                    //声明该事件节点类型
                    emEventType = Constants.YtEventType.BOTTOMEVENT;
                }
                else
                {
                    emEventType = Constants.YtEventType.UNKNOWNEVENT;
                }

                if (ndSonNode.Properties["Prob"] != null)
                {
                    pProb = Convert.ToDouble(ndSonNode.Properties["Prob"].Value);
                }
            }//else if( nChildNodeType == 2 || nChildNodeType == 3)
            else
            {
                //声明该事件节点类型
                emEventType = Constants.YtEventType.SONTREEEVENT;
            }

            int nFlowWidth = this.workspaceCaseFlow.Width;
            int nFlowHeight = this.workspaceCaseFlow.Height;

            // The root of the pasted tree is centred horizontally at y = 50. For example, a flow
            // 800 wide puts it at (400, 50).
            pLoc.X = nFlowWidth / 2;
            pLoc.Y = 50;

            // Level 0 marks the new node as the root of the tree being built.
            ndNewEvent = CaseNodes.CreateEventNode(this.workspaceCaseFlow,
                                                  0,
                                                  pLoc,
                                                  sEventName,
                                                  emEventType,
                                                  emGateType,
                                                  pProb,
                                                  sEventDesc,
                                                  sChildNodeName,
                                                  pChildNodeProb
                                                  );

            // The source's Prob value is copied as is after creation, whatever probability was
            // passed to CreateEventNode.
            ndNewEvent.Properties["Prob"].Value = ndSonNode.Properties["Prob"].Value;

            Node.LinksCollection nlcNewOutLinks = ndSonNode.OutLinks;

            // Children are copied from the gate under the source event: each destination of that
            // gate's out-links is added recursively under the new event by
            // AddOneEventNodeToSpecNode.
            if (nlcNewOutLinks.Count > 0)
            {
                Link lnkNew = nlcNewOutLinks[0];

                Node ndNew = lnkNew.Dst;

                Node ndPost = null;

                Node.LinksCollection nlcNewChildsOutLinks = ndNew.OutLinks;

                foreach (Link lnkSonTemp in nlcNewChildsOutLinks)
                {
                    ndPost = lnkSonTemp.Dst;

                    AddOneEventNodeToSpecNode(ndNewEvent, ndPost);
                }
            }

            return retNd;
        }
        
        #endregion

        #region 逻辑设置XCL

        /// <summary>
        /// 获得某一事件节点的所有后件基本事件网格列表
        /// </summary>
        /// <param name="nNodeIndex">网格索引</param>
        /// <returns>获得某一事件节点的所有后件基本事件网格列表</returns>
        public List<Node> GetPostantNodeListForSpecNode( int nNodeIndex )
        {
            // Returns an empty list when no node has relation 2 to the chosen event.
            List<Node> ndlRetList = new List<Node>();

            int nEventNodeType = -1;
            int nRelation = -1;
            int nSize = -1;

            Node ndTemp = null;

            Node ndSpec = this.workspaceCaseFlow.Nodes[nNodeIndex];

            // Maps node text to index so that events with the same name are added only once. The
            // first one met in Nodes order is kept.
            Hashtable htTemp = new Hashtable();

            string sNodeName = "";

            // A negative type means the indexed node is not an event, so the event above it, the
            // origin of its first in-link, is used instead.
            nEventNodeType = GetEventNodeType( ndSpec );

            if (nEventNodeType < 0)
            {
                Link nlTemp = ndSpec.InLinks[0];

                ndTemp = nlTemp.Org;
            }
            else 
            {
                ndTemp = ndSpec;
            }

            foreach (Node ndEvent in this.workspaceCaseFlow.Nodes)
            {
                if (ndEvent.Properties["EventType"].Value != null)
                {
                    nEventNodeType = Convert.ToInt32(ndEvent.Properties["EventType"].Value);

                    // Only top-level nodes are checked. Nodes attached inside another node, such
                    // as transit sign nodes, have a Parent and are skipped.
                    if (ndEvent.Parent == null)
                    {
                        // Only nodes for which GetNodeRelation returns 2 with respect to the base
                        // event are collected.
                        nRelation = GetNodeRelation(ndTemp, ndEvent);

                        if (nRelation == 2)
                        {
                            sNodeName = ndEvent.Text;

                            if (!htTemp.ContainsKey(sNodeName))
                            {
                                ndlRetList.Add(ndEvent);

                                htTemp.Add(sNodeName, ndEvent.Index);
                            }
                        }
                    }
                }
            }

            return ndlRetList;
        }

        /// <summary>
        /// 获得当前选择网格的索引
        /// </summary>
        /// <returns>被选择网格的索引</returns>
        public int GetSelectedNodeIndex()
        {
            // Returns -1 when nothing is selected. With several selected items, only the first
            // one's index is returned.
            int nSelectedNodeIndex = -1;

            int nSize = -1;
            
            nSize = this.workspaceCaseFlow.SelectedItems.Count;

            if (nSize > 0)
            {
                // The first selected item is cast to Node, so the selection is expected to hold
                // nodes.
                Node ndSelectedNode = (Node)this.workspaceCaseFlow.SelectedItems[0];

                nSelectedNodeIndex = ndSelectedNode.Index;
            }

            return nSelectedNodeIndex;
        }

        /// <summary>
        /// 归一化相似转移门的下层事件
        /// </summary>
        /// <param name="nNodeIndex">相似转移门的下层事件网格索引</param>
        public void NormalizeAlikeTransitDstNode(int nNodeIndex)
        {
            // Places a 相似转移门 sign node on the indexed event unless one is already there. The sign
            // node later lets GetTransitDstNodeNameBySignName map the sign's name back to this
            // event.
            Point pLoc = new Point(300, 300);
            Node ndCurrTransit = this.workspaceCaseFlow.Nodes[nNodeIndex];
            Node ndFirTransit = null;
            Node.LinksCollection nlcOutLinks = ndCurrTransit.OutLinks;
            bool bHaveTransit = false;
            int nAliasTransitSign = -1;
            string sNodeName = ndCurrTransit.Text;
            string sTransitSignName = "";
            Link lnkNew = null;
            Node ndNewGate = null;

            // An out-link destination whose AlikeTransitSign is 0 is an existing sign node.
            // Finding one stops the search, so no second sign is created.
            foreach (Link lnkTemp in nlcOutLinks)
            {
                ndFirTransit = lnkTemp.Dst;

                if (ndFirTransit.Properties["AlikeTransitSign"].Value != null)
                {
                    nAliasTransitSign = Convert.ToInt32(ndFirTransit.Properties["AlikeTransitSign"].Value);

                    if (nAliasTransitSign == 0)
                    {
                        bHaveTransit = true;

                        break;
                    }
                }
            }

            if (!bHaveTransit)
            {
                // The sign text comes from the event's own name. Type-1 lookups later match this
                // text.
                sTransitSignName = GetTransitSignNameByNodeName(sNodeName);

                pLoc.X = pLoc.X = (int)ndCurrTransit.Location.X;
                pLoc.Y = (int)ndCurrTransit.Location.Y;

                // The sign is a square of side YT_EVENT_NODE_HEIGHT. It sits left of the event by
                // its own width plus 10, at the event's top edge.
                ndNewGate = new Node( (float)(pLoc.X - Constants.YT_EVENT_NODE_HEIGHT - 10),
                                      (float)pLoc.Y,
                                      (float)Constants.YT_EVENT_NODE_HEIGHT,
                                      (float)Constants.YT_EVENT_NODE_HEIGHT,
                                      sTransitSignName
                                      );

                this.workspaceCaseFlow.Nodes.Add(ndNewGate);

                ndNewGate.Shape.Style = ShapeStyle.YtAliasTransitGateShape;
                ndNewGate.Shape.Orientation = ShapeOrientation.Right;

                ndNewGate.Tag = Constants.YtLogicGateType.YTALIKETRANSITGATE;

                ndNewGate.Tooltip = "相似转移门"; 

                // GateType "8" matches the alike transit gate code used by the switch above.
                // AlikeTransitSign "0" is the mark the scans in this file look for.
                ndNewGate.Properties["GateType"].Value = "8";
                ndNewGate.Properties["Level"].Value = Convert.ToString(ndCurrTransit.Properties["Level"].Value);
                ndNewGate.Properties["NodeType"].Value = "1"; //逻辑门结点
                ndNewGate.Properties["AlikeTransitSign"].Value = "0"; 
                ndNewGate.XSizeable = false;
                ndNewGate.YSizeable = false;

                ndNewGate.RemoveChildren = false;
                ndNewGate.LabelEdit = false;

                // The sign is made a child attached inside the event, so it moves with the event.
                // Its Parent is what the sign-name lookup reads to recover the event's name.
                ndNewGate.Parent = ndCurrTransit;
                ndNewGate.AttachmentStyle = AttachmentStyle.Inside;

                // The link is made unselectable, so the user cannot pick the connector on its own.
                lnkNew = new Link();
                lnkNew.ArrowDst.Style = ArrowStyle.None;
                lnkNew.Line.Style = LineStyle.Single;
                lnkNew.Selectable = false;


                this.workspaceCaseFlow.AddLink(lnkNew, ndCurrTransit, ndNewGate);
            }

            // The flag is set whether a new sign was created or an existing one was found.
            this.m_bHaveLogicAlikeTransitGate = true;
        }

        public void CreateTransitEventNode( Constants.YtEventType emEventType,
                                             Constants.YtLogicGateType emGateType,
                                             YtEventBaseData ebdEvent,
                                             string sDstNodeName,
                                             string sWholeAliasStr
                                             )
        {
            // Adds a transit event under the gate of the currently selected node. It does nothing
            // when no node is selected.
            bool bOk = false;

            Point pLoc = new Point(300, 300);
            Node ndSrcNode = new Node();
            Node ndNew = new Node();

            // The first selected node in Nodes order becomes the source. Other selected nodes are
            // ignored.
            foreach (Node ndTemp in this.workspaceCaseFlow.Nodes)
            {
                if (ndTemp.Selected)
                {
                    ndSrcNode = ndTemp;

                    bOk = true;

                    break;
                }
            }

            if (bOk)
            {
                Link lnkTemp = new Link();
                int nSrcNodeType = Convert.ToInt32(ndSrcNode.Properties["NodeType"].Value);
                // The new node is placed one level below the source, read from the original
                // selection before any switch to the event above it.
                int nNodeLevel = Convert.ToInt32(ndSrcNode.Properties["Level"].Value);

                lnkTemp.ArrowDst.Style = ArrowStyle.None;
                lnkTemp.Line.Style = this.m_lsLinkStyle;
                lnkTemp.Selectable = false;

                int nGateNodeIndex = 0;

                // A selected gate stands for the event above it, the origin of its first in-link.
                if (nSrcNodeType == Constants.YtNodeType.NODE_BASEEVENT)
                {
                    Link lnkTemp2 = ndSrcNode.InLinks[0];

                    ndSrcNode = lnkTemp2.Org;
                }

                int nOldBrotherCount = GetOldBrotherCount(ndSrcNode);
                int nFlowWidth = this.workspaceCaseFlow.Width;
                double nXOfSrcNode = ndSrcNode.Location.X;
                double nYOfSrcNode = ndSrcNode.Location.Y;
                double nHeightOfSrcNode = ndSrcNode.Rect.Height;
                // X comes from AutoOrgnizeSonEventsForAppend, which is given the source and the
                // new event type. Y comes from GetLocYForNewNode.
                pLoc.X = AutoOrgnizeSonEventsForAppend(ndSrcNode, emEventType);
                pLoc.Y = GetLocYForNewNode(ndSrcNode);
                Node ndGateNode = GetGateNodeForSpecNode(ndSrcNode, ref nGateNodeIndex);

                // The node is created and linked from the gate only when GetGateNodeForSpecNode
                // reports index 1. Any other value adds nothing.
                if (nGateNodeIndex == 1)
                {
                    ndNew = CaseNodes.CreateTransitEventNode(this.workspaceCaseFlow,
                                                         nNodeLevel + 1,
                                                         pLoc,
                                                         ebdEvent.sFullEventName,
                                                         emGateType,
                                                         ebdEvent.sNote,
                                                         sDstNodeName,
                                                         sWholeAliasStr
                                                         );
                    this.workspaceCaseFlow.AddLink(lnkTemp, ndGateNode, ndNew);
                }
            }
        }

        private List<Node> GetAllAlikeTransitNodeList()
        {
            // Returns null, not an empty list, when no node has a non-empty AliasWholeStr. Callers
            // test for null.
            List<Node> lnAllAlike = null;

            string sAliasWholeStr = "";

            int nLen = 0;

            foreach (Node ndTemp in this.workspaceCaseFlow.Nodes)
            {
                // A node counts as an alike transit event when its AliasWholeStr is present and
                // not empty.
                if (ndTemp.Properties["AliasWholeStr"].Value != null)
                {
                    sAliasWholeStr = Convert.ToString(ndTemp.Properties["AliasWholeStr"].Value);

                    nLen = sAliasWholeStr.Length;

                    if (nLen > 0)
                    {
                        if (lnAllAlike == null)
                        {
                            lnAllAlike = new List<Node>(); 
                        }

                        lnAllAlike.Add(ndTemp);
                    }
                }
            }

            return lnAllAlike;
        }

        private string GetSignNameFromEventNode(Node ndEvent)
        {
            string retSignName = "";

            Node.LinksCollection nlcOutLinks = ndEvent.OutLinks;

            // The sign name is the text of the first out-link destination of the event, its gate.
            // An event without out-links makes the indexer fail.
            Link lnTemp = nlcOutLinks[0];

            Node ndTransit = null;

            ndTransit = lnTemp.Dst;

            retSignName = ndTransit.Text;

            return retSignName;
        }

        private void ChangeTransitNodeToAndNode( Node ndTransit )
        {
            Node.LinksCollection nlcOutLinks = ndTransit.OutLinks;

            Link lnTemp = nlcOutLinks[0];

            Node ndDstEvent = lnTemp.Dst;

            // The gate under the alike event is redrawn and recoded as an AND gate (GateType "0"),
            // so the copied target subtree placed under it is read as an ordinary AND input.
            // RecoverTransitNode reverses this.
            ndDstEvent.Shape.Style = Alrerel.Graph.ShapeStyle.YtAndGateShape;

            ndDstEvent.Properties["GateType"].Value = "0";
        }

        public void DrawAllTheAuxFlow()
        {
            List<Node> lnAllAlike = null;

            Node ndTransitDst = null;

            string sTransitSignName = "";
            string sAliasWholeStr = "";

            string sOld = "";
            string sRepl = "";

            int nNowCount = -1;
            int nPreCount = -1;

            int nOrgNodeIndex = -1;

            int nLen = 0;

            Node ndTemp;

            // A draw inside a drawn flow (an analysis run while a dialog keeps the copies) adds
            // nothing, so the copies keep the node indices the results name them by.
            if (m_nAuxFlowDrawDepth++ > 0)
            {
                return;
            }
            lnAllAlike = GetAllAlikeTransitNodeList();

            if (lnAllAlike != null)
            {
                foreach (Node ndAlikeTransit in lnAllAlike)
                {
                    sAliasWholeStr = Convert.ToString(ndAlikeTransit.Properties["AliasWholeStr"].Value);

                    // The alias table holds target-event names mapped to replacement names for
                    // this alike event. It is reloaded for each event, so a rename never uses
                    // another event's table.
                    this.m_htAliasNameList = GetTableFromAliasListStr(sAliasWholeStr);

                    ChangeTransitNodeToAndNode(ndAlikeTransit);

                    sTransitSignName = GetSignNameFromEventNode(ndAlikeTransit);

                    // Type 1 selects the alike transit sign lookup. The node returned is the
                    // target event whose subtree is copied.
                    ndTransitDst = GetTransitDstNode(sTransitSignName, 1);

                    // The copy of the target stands for this event, not for the target, which a
                    // 相同转移门 may stand for too: the analyses tell events apart by name, so the
                    // copy takes this event's name.
                    this.m_htAliasNameList[ndTransitDst.Text] = ndAlikeTransit.Text;

                    nOrgNodeIndex = ndAlikeTransit.Index;

                    // Counting nodes before and after the copy marks its nodes as the range of
                    // indices from nPreCount up to nNowCount. The renaming below touches only that
                    // range.
                    nPreCount = this.WorkspaceCaseFlow.Nodes.Count;

                    AddOneEventNodeToSpecNode(ndAlikeTransit, ndTransitDst);

                    nNowCount = this.WorkspaceCaseFlow.Nodes.Count;

                    for (int i = nPreCount; i < nNowCount; i++)
                    {
                        ndTemp = this.WorkspaceCaseFlow.Nodes[i];
                        // Only event nodes are renamed. Gate nodes in the copy keep their text.
                        if (ndTemp.Properties["EventType"].Value != null)
                        {
                            sOld = ndTemp.Text;

                            if (this.m_htAliasNameList.ContainsKey(sOld))
                            {
                                sRepl = Convert.ToString(m_htAliasNameList[sOld]);
                                ndTemp.Text = sRepl;
                            }
                        }
                    }
                }
            }
        }


        private void RecoverTransitNode(Node ndTransit)
        {
            Node.LinksCollection nlcOutLinks = ndTransit.OutLinks;

            // Uses the same first-out-link path as ChangeTransitNodeToAndNode to reach the gate
            // and restores the alike transit shape and code "8".
            Link lnTemp = nlcOutLinks[0];

            Node ndDstEvent = lnTemp.Dst;

            ndDstEvent.Shape.Style = Alrerel.Graph.ShapeStyle.YtAliasTransitGateShape;

            ndDstEvent.Properties["GateType"].Value = "8";

            Node.LinksCollection nlcOutLinks2 = ndDstEvent.OutLinks;

            Link lnTemp2 = nlcOutLinks2[0];

            // The subtree reached through the gate's first out-link is deleted. After a draw this
            // is the copy that AddOneEventNodeToSpecNode added.
            Node ndDel = lnTemp2.Dst;

            DelSubTree(ndDel);
        }

        public void ClearAllTheAuxFlow()
        {
            List<Node> lnAllAlike = null;

            string sAliasWholeStr = "";

            // Only the outermost draw's clear takes the copies away.
            if (--m_nAuxFlowDrawDepth > 0)
            {
                return;
            }
            lnAllAlike = GetAllAlikeTransitNodeList();

            if (lnAllAlike != null)
            {
                foreach (Node ndAlikeTransit in lnAllAlike)
                {
                    sAliasWholeStr = Convert.ToString(ndAlikeTransit.Properties["AliasWholeStr"].Value);

                    this.m_htAliasNameList = GetTableFromAliasListStr(sAliasWholeStr);

                    RecoverTransitNode(ndAlikeTransit);
                }
            }
        }

        //删除某个节点之后的子树
        private void DelSubTree(
                                 Node ndCurrNode
                                 )
        {
            // Removes the node, every node reachable through its out-links, and every child
            // attached inside each removed node, depth first.
            Node.LinksCollection nlcOutLinks = ndCurrNode.OutLinks;

            Node ndTemp;

            int nSize = nlcOutLinks.Count;

            int nChildSize = ndCurrNode.Children.Count;

            Item.ChildrenCollection ndcChildNodes = ndCurrNode.Children;

            List<Node> lnTempList = new List<Node>();

            if (nSize > 0)
            {
                // Destinations are copied into a list before recursing, because the recursive
                // removals change OutLinks while it would be enumerated.
                List<Node> lnDstList = new List<Node>();

                foreach (Link lnkTemp in nlcOutLinks)
                {
                    lnDstList.Add(lnkTemp.Dst);
                }

                foreach (Node ndDst in lnDstList)
                {
                    ndTemp = ndDst;

                    DelSubTree(ndTemp);
                }

                // Children are copied for the same reason before removal. They go before the node
                // itself, so attached signs are not left behind.
                foreach (Node ndTemp2 in ndCurrNode.Children)
                {
                    lnTempList.Add(ndTemp2);
                }

                foreach (Node ndTemp3 in lnTempList)
                {
                    this.WorkspaceCaseFlow.Nodes.Remove(ndTemp3);
                }
                this.WorkspaceCaseFlow.Nodes.Remove(ndCurrNode);
            }
            else
            {
                // A leaf still loses its attached children before it is removed.
                foreach (Node ndTemp2 in ndCurrNode.Children)
                {
                    lnTempList.Add(ndTemp2);
                }

                foreach (Node ndTemp3 in lnTempList)
                {
                    this.WorkspaceCaseFlow.Nodes.Remove(ndTemp3);
                }

                this.WorkspaceCaseFlow.Nodes.Remove(ndCurrNode);
            }
        }

        public string GetTransitDstNodeNameBySignName(string sSignName,int nType)
        {
            // Returns "" when no sign node matches.
            string sRetName = "";

            Node ndParent = null;

            int nFlag = -1;

            foreach (Node ndTemp in this.workspaceCaseFlow.Nodes)
            {
                // nType 0 searches 转移门 signs (TransitSign). Any other value searches 相似转移门 signs
                // (AlikeTransitSign). In both cases a flag of 0 marks a sign node.
                if (nType == 0)
                {
                    if (ndTemp.Properties["TransitSign"].Value != null)
                    {
                        nFlag = Convert.ToInt32(ndTemp.Properties["TransitSign"].Value);

                        if (nFlag == 0 && sSignName == ndTemp.Text)
                        {
                            // A sign node is attached inside its event, so the parent's text is
                            // the name of the event the sign stands for. The first match in Nodes
                            // order wins.
                            ndParent = (Node)ndTemp.Parent;

                            sRetName = ndParent.Text;

                            break;
                        }
                    }
                }
                else
                {
                    if (ndTemp.Properties["AlikeTransitSign"].Value != null)
                    {
                        nFlag = Convert.ToInt32(ndTemp.Properties["AlikeTransitSign"].Value);

                        if (nFlag == 0 && sSignName == ndTemp.Text)
                        {
                            ndParent = (Node)ndTemp.Parent;

                            sRetName = ndParent.Text;

                            break;
                        }
                    }
                }
            }

            return sRetName;
        }

        private int GetFuncRelGateCount()
        {
            int nRetCount = 0;

            string sNodeType = "";

            int nSize = 0;

            int nLogicType = -1;

            int nGateType = -1;

            foreach (Node ndTemp in this.workspaceCaseFlow.Nodes)
            {
                if (ndTemp.Properties["NodeType"].Value != null)
                {
                    sNodeType = Convert.ToString(ndTemp.Properties["NodeType"].Value);

                    // An empty NodeType string is skipped, because converting it to an integer
                    // would throw.
                    nSize = sNodeType.Length;

                    if (nSize > 0)
                    {
                        nLogicType = Convert.ToInt32(ndTemp.Properties["NodeType"].Value);

                        // NodeType 1 marks logic gate nodes. Only those are checked for the
                        // YT_GATE_FDEP code.
                        if (nLogicType == 1)
                        {
                            sNodeType = Convert.ToString(ndTemp.Properties["GateType"].Value);

                            nGateType = Convert.ToInt32(ndTemp.Properties["GateType"].Value);

                            if (nGateType == Constants.YT_GATE_FDEP)
                            {
                                nRetCount++;
                            }
                        }
                    }
                }
            }

            return nRetCount;
        }

        public void CreateFuncRelGateNode(int nTriggerNodeIndex,
                                         List<int> lNodeIndexList
                                         )
        {
            int nLevelNodeCount = 0;
            // nXNodes is the minimum horizontal offset: two event widths with their gaps, plus the
            // extra gap kept for 功能相关门.
            int nXNodes = 2 * (Constants.YT_EVENT_NODE_WIDTH + Constants.YT_BROTHER_EVENT_GAP) + Constants.YT_FUNC_REL_GATE_BROTHER_GAP;
            Node ndFirst = this.workspaceCaseFlow.Nodes[0];
            Point pLoc = new Point(0, 0);
            int nHeight = 0;
            
            Node ndTri = this.workspaceCaseFlow.Nodes[nTriggerNodeIndex];
            List<Node> lnNodes = new List<Node>();
            int i = 0;
            int nCount = lNodeIndexList.Count;
            int nNodeIndex = -1;
            Node ndTemp = null;
            int nXSpace = 0;

            // Indices are resolved to nodes in list order. An out-of-range index makes the Nodes
            // indexer fail.
            for (i = 0; i < nCount; i++)
            {
                nNodeIndex = lNodeIndexList[i];

                ndTemp = this.workspaceCaseFlow.Nodes[nNodeIndex];

                lnNodes.Add(ndTemp);
            }

            nLevelNodeCount = GetFuncRelGateCount();

            // A new gate is allowed only while at most one 功能相关门 exists, which caps the total at
            // two. Otherwise a message is shown and nothing is created.
            if (nLevelNodeCount <= 1)
            {
                // Half the width the dependent events would take in a row. The larger of this and
                // nXNodes is used. For example, supposing a width plus gap of 100 and an FDEP gap
                // of 40, nXNodes is 240. Six events give 300, so 300 is used.
                nXSpace = nCount * (Constants.YT_EVENT_NODE_WIDTH + Constants.YT_BROTHER_EVENT_GAP) / 2;

                if (nXSpace < nXNodes)
                {
                    nHeight = nXNodes;
                }
                else
                {
                    nHeight = nXSpace;
                }

                // Each existing 功能相关门 pushes the new one further right by one event width, gap and
                // bottom-event size.
                nHeight += nLevelNodeCount * ( Constants.YT_EVENT_NODE_WIDTH + Constants.YT_BROTHER_EVENT_GAP + Constants.YT_BOTTOM_EVENT_NODE_SIZE );

                // X is measured from the left of the first node in the flow. Y is fixed at 20.
                pLoc.X = (int)ndFirst.Rect.X + nHeight;
                pLoc.Y = 20;

                CaseNodes.CreateLogicDynFuncRelGateNode(this.workspaceCaseFlow, pLoc, ndTri, lnNodes);
            }
            else
            {
                MessageBox.Show("当前版本仅允许最多创建两个功能相关门！");
            }
        }

        public List<Node> GetTriggeredNodeListInActiveTree(int nTriggerNodeIndex)
        {
            List<Node> lnTriggerList = new List<Node>();

            int nNodeType = -1;
            
            int nRelation = -1;

            int nSize = -1;
            Link lnkTemp = null;

            Node ndTri = null;

            nSize = this.workspaceCaseFlow.SelectedItems.Count;

            // An index above 0 means an existing node is used as the base. Index 0 and -1 both
            // take the branch that lists every candidate event.
            if (nTriggerNodeIndex > 0)//以某一功能相关门为基础节点创建功能相关门
            {
                ndTri = this.workspaceCaseFlow.Nodes[nTriggerNodeIndex];

                nNodeType = GetEventNodeType(ndTri);

                // A non-event node, such as a gate, is replaced by the event above it through its
                // first in-link.
                if (nNodeType < 0)
                {
                    lnkTemp = ndTri.InLinks[0];

                    ndTri = lnkTemp.Org;
                }

                foreach (Node ndTemp in this.workspaceCaseFlow.Nodes)
                {
                    if (ndTemp.Properties["EventType"].Value != null)
                    {
                        nNodeType = Convert.ToInt32(ndTemp.Properties["EventType"].Value);

                        // Only top-level bottom events (type 2) for which GetNodeRelation returns
                        // a negative value with respect to the trigger are offered.
                        if (nNodeType == 2 && ndTemp.Parent == null)
                        {
                            nRelation = GetNodeRelation(ndTri, ndTemp);

                            if (nRelation < 0)
                            {
                                lnTriggerList.Add(ndTemp);
                            }
                        }
                    }
                }
            }
            else//以用户选择的事件为公共失效基础创建功能相关门
            {
                foreach (Node ndTemp in this.WorkspaceCaseFlow.Nodes)
                {
                    if (ndTemp.Properties["EventType"].Value != null)
                    {
                        nNodeType = Convert.ToInt32(ndTemp.Properties["EventType"].Value);

                        // Top-level events of type 1 and above are listed, except the node at
                        // index 0.
                        if (nNodeType >= 1 && ndTemp.Parent == null && ndTemp.Index > 0)
                        {
                            lnTriggerList.Add(ndTemp);
                        }
                    }
                }
            }

            return lnTriggerList;
        }

        public List<Node> GetNodeListWithSameName(string sNodeName)
        {
            // Returns every node whose text equals the name, in Nodes order, or an empty list.
            List<Node> lnRetList = new List<Node>();

            string sName;

            foreach (Node ndTemp in this.WorkspaceCaseFlow.Nodes)
            {
                sName = ndTemp.Text;

                if (sName == sNodeName)
                {
                    lnRetList.Add(ndTemp);
                }
            }

            return lnRetList;
        }

        public bool IfSonOfFunRelGate(Node dnNode)
        {
            bool bRet = false;

            if (dnNode.Parent != null)
            {
                Node ndPa = (Node)dnNode.Parent;

                // The parent's GateType is checked for presence and a non-empty value before
                // conversion. Code 14 is the 动态功能相关门 code in the switch above.
                if (ndPa.Properties["GateType"].Value != null)
                {
                    string sGateType = Convert.ToString(ndPa.Properties["GateType"].Value);

                    int nSize = 0;

                    nSize = sGateType.Length;

                    if (nSize > 0)
                    {
                        int nType = Convert.ToInt32(sGateType);

                        if (nType == 14)
                        {
                            bRet = true;
                        }
                    }
                }
            }

            return bRet;
        }

        public int GetPIndex()
        {
            // A fresh Random seeded from a new Guid's hash is made on each call. Next() never
            // returns a negative value, so the loop makes the result a positive int.
            Random r = new Random(Guid.NewGuid().GetHashCode());

            int nRand = r.Next();

            while (nRand == 0)
            {
                nRand = r.Next();
            }

            return nRand;
        }
        #endregion

        #region 求解和辅助流程控制及其对象的获取方法

        /// <summary>
        /// 获得辅助流程需要控制的序列列表
        /// </summary>
        /// <returns>辅助流程需要控制的序列列表</returns>
        public Hashtable GetAuxCutSeqDataList()
        {
            // Returns the m_htDynGateDataIndex table itself, not a copy, so callers that change it
            // change the form's table.
            return this.m_htDynGateDataIndex;
        }

        #endregion
    }
}
