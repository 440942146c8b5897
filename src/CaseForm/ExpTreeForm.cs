/*
 * Lets the user build arithmetic expression trees as nodes on a TalGraph canvas. A toolbar button
 * places a top node, and the operator and operand buttons add a child under the selected node,
 * after which the whole tree is laid out again. Each node stores its depth as a string in the
 * "Level" property, and each added child is joined to its parent by one out link, so parents,
 * children and branch order are all read from links. Layout walks the tree breadth-first from
 * Nodes[0], keeps each level's node list in m_htLevelNodeList, then centres parents over their
 * children from the deepest level upward. Node Tag also serves as a found marker: -1 on
 * placeholder nodes, 1000 on real hits.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Alrerel.Graph;
namespace pledit.CaseForm
{
    /// <summary>
    /// 表达式建模窗口
    /// </summary>
    public class ExpTreeForm : System.Windows.Forms.Form
    {
        //操作类型：0新建1修改2查看
        public int m_nOperType = 0;
        //当前节点名称
        public string m_sCurrNodeName;
        /// <summary>
        /// 当前最大的表达式序号
        /// </summary>
        public int m_nMaxExpSeq = 0;
        /// <summary>
        /// 层次节点列表
        /// </summary>
        private Hashtable m_htLevelNodeList = new Hashtable();
        /// <summary>
        /// 变量清单列表
        /// </summary>
        public System.Collections.Generic.List<YtVariantData> m_ltVariantList = new System.Collections.Generic.List<YtVariantData>();
        /// <summary>
        /// 全局变量清单
        /// </summary>
        public Hashtable m_htWholeVarList = new Hashtable();
        /// <summary>
        /// 表达式清单列表
        /// </summary>
        public Hashtable m_htExpList = new Hashtable();

        /// <summary>
        /// Designer container for non-visual components; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The canvas that holds every node and link of the tree. The layout methods read and move
        /// nodes only through its Nodes collection, and treat Nodes[0] as the root.
        /// </summary>
        private Alrerel.Graph.TalGraph AddFlowExp;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button button2;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButtonNewNode;
        private ToolStripButton toolStripButtonFuHao;
        private ToolStripButton toolStripButtonDel;
        /// <summary>
        /// Names of the expressions created in this form; txName_OnLeave takes the text of its
        /// selected item as the name to rename.
        /// </summary>
        private ListBox ltExp;
        private ToolStripButton toolStripNewExp;
        private ToolStripButton toolStripButton2;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Leaving this box triggers txName_OnLeave, which moves the selected expression's entry in
        /// m_htExpList to the typed name.
        /// </summary>
        private System.Windows.Forms.TextBox txName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txNote;
        /// <summary>
        /// 构造函数
        /// </summary>
        public ExpTreeForm()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
            // Canvas behaviour: grid lines drawn and snapping on, so node positions set by the
            // layout code snap to the grid.
            this.AddFlowExp.AutoScroll = true;
            this.AddFlowExp.AllowDrop = true;
            this.AddFlowExp.BackColor = Color.White;
            this.AddFlowExp.Grid.Draw = true;
            this.AddFlowExp.Grid.Style = Alrerel.Graph.GridStyle.Line;
            this.AddFlowExp.Grid.Snap = true;
            this.AddFlowExp.Grid.Color = System.Drawing.Color.Gray;
            // turn off basic stuff in the control
            this.AddFlowExp.OwnerDraw = false;
            this.AddFlowExp.CanMoveNode = false;				// Нельзя двигать ноды мышкой
            // Nodes cannot be drawn by hand; they are made only by the toolbar handlers, which
            // also set the "Level" property the layout depends on.
            this.AddFlowExp.CanDrawNode = false;
            this.AddFlowExp.LinkCreationMode = Alrerel.Graph.LinkCreationMode.None;	// Линки нельзя рисовать "тягая" концы за нужные ноды 
            this.AddFlowExp.LinkHandleSize = Alrerel.Graph.HandleSize.Large;
            this.AddFlowExp.DoubleClick += new EventHandler(CaseFlow_DoubleClick);
            // With single selection, the create methods' first-selected-node scan finds at most
            // the one node the user picked.
            this.AddFlowExp.MultiSel = false;
        }
        private void CaseFlow_DoubleClick(object sender, System.EventArgs e)
        {
        }
        /// <summary>
        /// Builds a name from the current node name, the fixed infix and the next sequence number,
        /// without changing m_nMaxExpSeq. Example: m_sCurrNodeName "N" and m_nMaxExpSeq 2 give
        /// "N_表达式_3". A null m_sCurrNodeName adds nothing to the concatenation, so the result is
        /// "_表达式_3".
        /// </summary>
        private string GetNewExpName()
        {
            string sRetNewVarName = "";
            sRetNewVarName = m_sCurrNodeName + "_表达式_" + (m_nMaxExpSeq + 1);
            return sRetNewVarName;
        }
        private void ExpTreeForm_Load(object sender, System.EventArgs e)
        {
            //如果是新建表达式的话
            if (this.m_nOperType == 0)
            {
                GetNewExpName();
            }
        }
        /// <summary>
        /// Opens the operand dialog. It shares this form's global variable table by reference, and
        /// only a confirmed dialog adds an operand node under the selected canvas node.
        /// </summary>
        private void toolStripButtonNewNode_Click(object sender, EventArgs e)
        {
            OperantForm operantForm = new OperantForm();
            operantForm.m_htWholeVarList = this.m_htWholeVarList;
            operantForm.ShowDialog();
            if (operantForm.m_bConfirm)
            {
                string sOperant = operantForm.m_sOperantStr;
                CreateOperantNode(sOperant);
            }
        }

        /// <summary>
        /// 通过下表来获取操作符名称
        /// </summary>
        /// <param name="emFuHaoType"></param>
        /// <returns></returns>
        private static string GetFuHaoNameByIndex(Constants.YtFuHaoType emFuHaoType)
        {
            string sRetStr = "";
            switch (emFuHaoType)
            {
                case Constants.YtFuHaoType.YT_ADD_OPERATOR: sRetStr = "加"; break;
                case Constants.YtFuHaoType.YT_SUB_OPERATOR: sRetStr = "减"; break;
                case Constants.YtFuHaoType.YT_MUL_OPERATOR: sRetStr = "乘"; break;
                case Constants.YtFuHaoType.YT_DIV_OPERATOR: sRetStr = "除"; break;
                default:
                    sRetStr = ""; break;
            }
            return sRetStr;
        }
        /// <summary>
        /// 某个节点及其子节点水平移动
        /// </summary>
        /// <param name="ndCurr">本节点</param>
        /// <param name="nXGap">移动的水平间隙</param>
        private void HorMoveSpecNodeAndSonNode(Alrerel.Graph.Node ndCurr, int nXGap)
        {
            Alrerel.Graph.Node.LinksCollection ltOutLinks;
            PointF pt = new PointF(100, 100);
            Alrerel.Graph.Node ndNext = null;
            // The check uses the X before the root shift, because the root shift itself may move
            // this node.
            int nChange = (int)(ndCurr.Location.X + nXGap);
            if (nChange < 0)
            {
                Alrerel.Graph.Node ndRoot = AddFlowExp.Nodes[0];
                this.HorMoveSpecNodeAndSonNode(ndRoot, -nChange);
            }
            pt.X = ndCurr.Location.X + nXGap;
            pt.Y = ndCurr.Location.Y;
            ndCurr.Location = pt;
            // Each out link is followed, so a node reached by two paths would move twice. The
            // create methods give each added node a single in link.
            ltOutLinks = ndCurr.OutLinks;
            if (ltOutLinks != null)
            {
                foreach (Alrerel.Graph.Link LinkItem in ltOutLinks)
                {
                    ndNext = LinkItem.Dst;
                    this.HorMoveSpecNodeAndSonNode(ndNext, nXGap);
                }
            }
        }
        /// <summary>
        /// 为本节点移动与之存在祖先关系的节点
        /// </summary>
        /// <param name="ndCurrNode"></param>
        /// <param name="xGap"></param>
        /// <param name="nType">0左侧移动1右侧移动</param>
        /// <returns></returns>
        private int HorMoveBroInSameLevelForSpecNode(Alrerel.Graph.Node ndCurrNode, int xGap, int nType)
        {
            int nMoveCount = 0;
            int nLevel = 0;
            int nLocalLevel = 0;
            int nCurrNodeX = 0;
            int nTempX = 0;
            int nHaveAnce = -1;
            // Level is read from the string property set when the node was created. nType 0
            // selects the same-level nodes left of ndCurrNode, and 1 those right of it, among
            // those that share an ancestor with it (GetNodePart gives -1 for the others). They are
            // compared with the X taken here, before any move. Returns the number of nodes moved.
            nLevel = Convert.ToInt32(ndCurrNode.Properties["Level"].Value);
            nCurrNodeX = Convert.ToInt32(ndCurrNode.Location.X);
            foreach (Alrerel.Graph.Node ndItem in this.AddFlowExp.Nodes)
            {
                if (ndItem.Properties["Level"] != null)
                {
                    nHaveAnce = -1;
                    nLocalLevel = Convert.ToInt32(ndItem.Properties["Level"].Value);
                    // Only nodes on the same level are candidates. ndCurrNode itself matches, but
                    // its X equals nCurrNodeX, so neither branch moves it.
                    if (nLocalLevel == nLevel)
                    {
                        nHaveAnce = this.GetNodePart(ndCurrNode, ndItem).nPart;
                        if (nHaveAnce >= 0)
                        {
                            nTempX = Convert.ToInt32(ndItem.Location.X);
                            if (nType == 0)
                            {
                                // Positions are read live, so a node already shifted earlier in
                                // this loop, as part of another candidate's subtree, is compared
                                // at its new X.
                                if (nCurrNodeX > nTempX)
                                {
                                    this.HorMoveSpecNodeAndSonNode(ndItem, xGap);
                                    nMoveCount++;
                                }
                            }
                            else
                            {
                                if (nCurrNodeX < nTempX)
                                {
                                    this.HorMoveSpecNodeAndSonNode(ndItem, xGap);
                                    nMoveCount++;
                                }
                            }
                        }
                    }
                }
            }
            return nMoveCount;
        }
        /// <summary>
        /// 获取父节点
        /// </summary>
        /// <param name="ndCurr"></param>
        /// <returns></returns>
        private Alrerel.Graph.Node GetFatherNode(Alrerel.Graph.Node ndCurr)
        {
            Node ndRet = new Node();
            Alrerel.Graph.Node.LinksCollection ltInLinks = ndCurr.InLinks;
            int iCount = 0;
            Alrerel.Graph.Link LinkItem = new Link();
            ndRet.Tag = -1;
            if (ltInLinks != null)
            {
                iCount = ltInLinks.Count;
                LinkItem = new Link();
                ndRet.Tag = -1;
                if (iCount > 0)
                {
                    LinkItem = (Link)(ltInLinks[0]);
                    ndRet = LinkItem.Org;
                    // The found parent's own Tag is overwritten with 1000. It replaces the event
                    // type stored there by CreateBaseNode or toolStripNewExp_Click.
                    ndRet.Tag = 1000;
                }
            }

            return ndRet;
        }
        /// <summary>
        /// 获取本条支线
        /// </summary>
        /// <param name="ndBase"></param>
        /// <param name="ndNode"></param>
        /// <returns></returns>
        private YtTopPartNode GetNodePart(Alrerel.Graph.Node ndBase, Alrerel.Graph.Node ndNode)
        {
            YtTopPartNode ytRet = new YtTopPartNode();
            Node ndTop = this.GetFatherNode(ndBase);
            Node ndNodeTop = null;
            if ((int)ndTop.Tag > 0)
            {
                ndNodeTop = this.GetFatherNode(ndNode);
                if ((int)ndNodeTop.Tag > 0)
                {
                    Node ndRootNode = new Node();
                    ytRet.nPart = -1;
                    // With the same parent, out-link order decides: whichever of the two in links
                    // appears first in the parent's list settles the result. ytRet.ndNode is the
                    // ndNode of this call, which after recursion is the ancestor on ndNode's side
                    // just below the shared ancestor.
                    if (ndTop == ndNodeTop)
                    {
                        Alrerel.Graph.Node.LinksCollection ltOutLinks = ndTop.OutLinks;
                        int nCount = ltOutLinks.Count;
                        int i = 0;
                        Alrerel.Graph.Link LinkItem = new Link();
                        // Both nodes have a parent here, so InLinks[0] exists on each. If ndBase
                        // and ndNode are the same node, its link is met first and 1 is returned.
                        Alrerel.Graph.Link LinkBaseIn = ndBase.InLinks[0];
                        Alrerel.Graph.Link LinkNodeIn = ndNode.InLinks[0];

                        for (i = 0; i < nCount; i++)
                        {
                            LinkItem = (Alrerel.Graph.Link)(ltOutLinks[i]);
                            if (LinkItem == LinkBaseIn)
                            {
                                ytRet.nPart = 1;
                                ytRet.ndNode = ndNode;
                                break;
                            }
                            if (LinkItem == LinkNodeIn)
                            {
                                ytRet.nPart = 0;
                                ytRet.ndNode = ndNode;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Different parents: the two parents are compared in the same way, one
                        // level higher. A side that reaches the root first ends the climb with -1.
                        ytRet = this.GetNodePart(ndTop, ndNodeTop);
                    }
                }
                else
                {
                    ytRet.nPart = -1;
                }
            }
            else
            {
                ytRet.nPart = -1;
            }
            return ytRet;
        }
        /// <summary>
        /// 获取最近的堂兄妹节点
        /// </summary>
        /// <param name="ndCurr"></param>
        /// <returns></returns>
        private NodePair GetNearestCousionNode(Alrerel.Graph.Node ndCurr)
        {
            NodePair npRetNode = new NodePair();
            Alrerel.Graph.Node.LinksCollection ltInLinks = ndCurr.InLinks;
            int nCount = ltInLinks.Count;

            int nLevel = Convert.ToInt32(ndCurr.Properties["Level"].Value);
            int i = 0, nLocalX = 0, nLocalLevel = 0;
            Alrerel.Graph.Link LinkItem = new Link();
            Alrerel.Graph.Node ndFirst = new Node(), ndSecond = new Node(), ndTopNode = new Node();
            // Placeholders with Tag -1 stand for "none found", so callers always receive nodes and
            // must check Tag > 0 before using them or their ndTop fields.
            ndFirst.Tag = -1;
            ndSecond.Tag = -1;
            npRetNode.ndFirst = ndFirst;
            npRetNode.ndSecond = ndSecond;
            foreach (Alrerel.Graph.Node ndItem in this.AddFlowExp.Nodes)
            {
                if (ndItem.Properties["Level"] != null)
                {
                    nLocalLevel = Convert.ToInt32(ndItem.Properties["Level"].Value);
                    if (nLocalLevel == nLevel + 1)
                    {
                        nLocalX = (int)ndItem.Location.X;
                        ndTopNode = this.GetFatherNode(ndItem);
                        if (ndTopNode != ndCurr)
                        {
                            YtTopPartNode ytTopNode = this.GetNodePart(ndCurr, ndTopNode);
                            int nPart = ytTopNode.nPart;
                            if (nPart == 0)
                            {
                                // A later left candidate replaces the current one only if it lies
                                // further right. Example: candidates at X 40, then 80, then 60
                                // keep 80.
                                if ((int)ndFirst.Tag >= 0 && !(nLocalX > ndFirst.Location.X))
                                {
                                    continue;
                                }
                                else
                                {
                                    ndFirst = ndItem;
                                    // Marking the found node with 1000 lets the loop and callers
                                    // tell it from the placeholder. The node's own Tag is
                                    // overwritten.
                                    ndFirst.Tag = 1000;
                                    npRetNode.ndFirst = ndFirst;
                                    npRetNode.ndTopFirst = ytTopNode.ndNode;
                                }
                            }
                            else if (nPart == 1)
                            {
                                // Mirror of the left case: a right candidate replaces the current
                                // one only if it lies further left.
                                if ((int)ndSecond.Tag >= 0 && !(nLocalX < ndSecond.Location.X))
                                {
                                    continue;
                                }
                                else
                                {
                                    ndSecond = ndItem;
                                    ndSecond.Tag = 1000;
                                    npRetNode.ndSecond = ndSecond;
                                    npRetNode.ndTopSecond = ytTopNode.ndNode;
                                }
                            }
                        }
                    }
                }
            }
            return npRetNode;
        }
        /// <summary>
        /// 为添加新节点自动组织节点间的空间
        /// </summary>
        /// <param name="ndCurr"></param>
        /// <param name="emEventType"></param>
        /// <returns></returns>
        private int AutoOrgnizeSonEventsForAppend(Alrerel.Graph.Node ndCurr, Constants.YtEventType emEventType)
        {
            int nNewEventX = 0;
            Alrerel.Graph.Node.LinksCollection ltOutLinks = ndCurr.OutLinks;
            int nCount = 0, nMostLeft = 0, nMostRight = 0, nLocalGap = 0;
            nCount = ltOutLinks.Count;
            NodePair ndPlaceForOverLap = this.GetNearestCousionNode(ndCurr);
            int nLocalX = 0;
            Alrerel.Graph.Node ndFirst = ndPlaceForOverLap.ndFirst;
            Alrerel.Graph.Node ndSecond = ndPlaceForOverLap.ndSecond;
            int nOffSet = Constants.YT_EVENT_NODE_WIDTH + Constants.YT_BROTHER_EVENT_GAP;
            nCount = ltOutLinks.Count;
            // Example: with nOffSet 120 and two existing children, nYGap is 40. Existing children
            // then shift 40 left, and the new node goes one nOffSet right of the last child.
            int nYGap = nOffSet / (nCount + 1);
            Alrerel.Graph.Node ndNewEvent = new Node();
            int nLastChildX = 0;
            int nLoc = 0;
            if (nCount > 0)
            {
                ndNewEvent = new Node();
                PointF pt = new PointF(100, 100);
                nLocalX = 0;
                nLocalX = ltOutLinks.Count;
                if (nLocalX > 0)
                {
                    Alrerel.Graph.Link ltNew = null;
                    ltNew = (Link)(ltOutLinks[0]);
                    ndNewEvent = ltNew.Dst;
                    // Left edge the first child will have after the shift, used to check for
                    // overlap with the nearest left cousin.
                    nLastChildX = (int)ndNewEvent.Location.X - nYGap;
                    if ((int)ndFirst.Tag > 0)
                    {
                        nLocalX = (int)ndFirst.Location.X;
                        // nLoc > 0 means the left cousin's right edge plus the sibling gap would
                        // pass that edge. The left branch and everything left of it then move
                        // left, by nYGap if nLoc is below nYGap, otherwise by nYGap plus nLoc.
                        nLoc = nLocalX + Constants.YT_EVENT_NODE_WIDTH + Constants.YT_BROTHER_EVENT_GAP - nLastChildX;
                        if (nLoc > 0)
                        {
                            Alrerel.Graph.Node ndRel = ndPlaceForOverLap.ndTopFirst;
                            if ((int)ndRel.Tag > 0)
                            {
                                if (nLoc < nYGap)
                                {
                                    this.HorMoveSpecNodeAndSonNode(ndRel, -nYGap);
                                    this.HorMoveBroInSameLevelForSpecNode(ndRel, -nYGap, 0);
                                }
                                else
                                {
                                    this.HorMoveSpecNodeAndSonNode(ndRel, -nYGap - nLoc);
                                    this.HorMoveBroInSameLevelForSpecNode(ndRel, -nYGap - nLoc, 0);
                                }
                            }
                        }
                    }

                    // Every existing child subtree moves left by nYGap. After the loop ndNewEvent
                    // is the last link's target, and the new X is placed one nOffSet to its right.
                    foreach (Alrerel.Graph.Link LinkChildren in ltOutLinks)
                    {
                        ndNewEvent = LinkChildren.Dst;
                        this.HorMoveSpecNodeAndSonNode(ndNewEvent, -nYGap);
                    }
                    // Example: children at 100 and 220 with nYGap 40 end at 60 and 180, so with
                    // nOffSet 120 the new X is 300.
                    nNewEventX = (int)ndNewEvent.Location.X + nOffSet;
                    if ((int)ndSecond.Tag > 0)
                    {
                        nLocalX = (int)ndSecond.Location.X;
                        // A negative nLoc means the nearest right cousin would sit closer than one
                        // node width plus gap to the new X. The right branch and everything right
                        // of it then move right by nYGap.
                        nLoc = nLocalX - Constants.YT_EVENT_NODE_WIDTH - Constants.YT_BROTHER_EVENT_GAP - nNewEventX;
                        if (nLoc < 0)
                        {
                            Alrerel.Graph.Node ndRel = ndPlaceForOverLap.ndTopSecond;
                            if ((int)ndRel.Tag > 0)
                            {
                                this.HorMoveSpecNodeAndSonNode(ndRel, nYGap);
                                this.HorMoveBroInSameLevelForSpecNode(ndRel, nYGap, 1);
                            }
                        }
                    }
                }
                else
                {
                    nLastChildX = (int)ndCurr.Location.X;
                    if ((int)ndFirst.Tag > 0)
                    {
                        nLocalX = (int)ndFirst.Location.X;
                        nLoc = nLocalX + Constants.YT_EVENT_NODE_WIDTH + Constants.YT_BROTHER_EVENT_GAP - nLastChildX;
                        if (nLoc > 0)
                        {
                            Alrerel.Graph.Node ndRel = ndPlaceForOverLap.ndTopFirst;
                            if ((int)ndRel.Tag > 0)
                            {
                                if (nLoc < nYGap)
                                {
                                    this.HorMoveSpecNodeAndSonNode(ndRel, -nYGap);
                                    this.HorMoveBroInSameLevelForSpecNode(ndRel, -nYGap, 0);
                                }
                                else
                                {
                                    this.HorMoveSpecNodeAndSonNode(ndRel, -nYGap - nLoc);
                                    this.HorMoveBroInSameLevelForSpecNode(ndRel, -nYGap - nLoc, 0);
                                }
                            }
                        }
                    }
                    if ((int)ndSecond.Tag > 0)
                    {
                        nLocalX = (int)ndSecond.Location.X;
                        nLoc = nLocalX - Constants.YT_EVENT_NODE_WIDTH - Constants.YT_BROTHER_EVENT_GAP - nNewEventX;
                        if (nLoc < 0)
                        {
                            Alrerel.Graph.Node ndRel = ndPlaceForOverLap.ndTopSecond;
                            if ((int)ndRel.Tag > 0)
                            {
                                this.HorMoveSpecNodeAndSonNode(ndRel, nYGap);
                                this.HorMoveBroInSameLevelForSpecNode(ndRel, nYGap, 1);
                            }
                        }
                    }
                    if (emEventType == Constants.YtEventType.BOTTOMEVENT)
                    {
                        nNewEventX = (int)ndCurr.Location.X + (Constants.YT_EVENT_NODE_WIDTH - Constants.YT_BOTTOM_EVENT_NODE_SIZE) / 2;
                    }
                    else
                    {
                        nNewEventX = (int)ndCurr.Location.X;
                    }
                }

            }
            else
            {
                // No existing children: nYGap equals the full nOffSet, and the overlap test uses
                // ndCurr's own X as the left edge of the new child.
                nMostLeft = (int)ndCurr.Location.X;
                if ((int)ndFirst.Tag > 0)
                {
                    nLocalX = (int)ndFirst.Location.X;
                    nLoc = nLocalX + Constants.YT_EVENT_NODE_WIDTH + Constants.YT_BROTHER_EVENT_GAP - nMostLeft;
                    if (nLoc > 0)
                    {
                        Alrerel.Graph.Node ndRel = ndPlaceForOverLap.ndTopFirst;
                        if ((int)ndRel.Tag > 0)
                        {
                            if (nLoc < nYGap)
                            {
                                this.HorMoveSpecNodeAndSonNode(ndRel, -nYGap);
                                this.HorMoveBroInSameLevelForSpecNode(ndRel, -nYGap, 0);
                            }
                            else
                            {
                                this.HorMoveSpecNodeAndSonNode(ndRel, -nYGap - nLoc);
                                this.HorMoveBroInSameLevelForSpecNode(ndRel, -nYGap - nLoc, 0);
                            }
                        }
                    }
                }
                if ((int)ndSecond.Tag > 0)
                {
                    nLocalX = (int)ndSecond.Location.X;
                    nLoc = nLocalX - Constants.YT_EVENT_NODE_WIDTH - Constants.YT_BROTHER_EVENT_GAP - nNewEventX;
                    if (nLoc < 0)
                    {
                        Alrerel.Graph.Node ndRel = ndPlaceForOverLap.ndTopSecond;
                        if ((int)ndRel.Tag > 0)
                        {
                            this.HorMoveSpecNodeAndSonNode(ndRel, nYGap);
                            this.HorMoveBroInSameLevelForSpecNode(ndRel, nYGap, 1);
                        }
                    }
                }
                // A first child is placed directly under its parent's X.
                nNewEventX = (int)ndCurr.Location.X;
            }
            return nNewEventX;
        }
        /// <summary>
        /// 获取新节点垂直位置
        /// </summary>
        /// <param name="ndParEventNode"></param>
        /// <returns></returns>
        private int GetLocYForNewNode(Alrerel.Graph.Node ndParEventNode)
        {
            int nLocY = 0;
            int nLst = 0;
            Alrerel.Graph.Node.LinksCollection ltInLinks = ndParEventNode.OutLinks;
            nLst = ltInLinks.Count;

            if (nLst > 0)
            {
                Alrerel.Graph.Link LinkItem = ltInLinks[nLst - 1];
                Alrerel.Graph.Node ndLast = LinkItem.Dst;
                nLocY = (int)ndLast.Location.Y;
            }
            else
            {
                NodePair npPair = this.GetNearestCousionNode(ndParEventNode);
                Alrerel.Graph.Node ndLeft = npPair.ndFirst;
                Alrerel.Graph.Node ndRight = npPair.ndSecond;
                if ((int)ndLeft.Tag > 0)
                {
                    nLocY = (int)ndLeft.Location.Y;
                }
                // A Y of 0 is treated as "not found", so a cousin sitting exactly at Y 0 is passed
                // over like a missing one.
                if (nLocY == 0 && (int)ndRight.Tag > 0)
                {
                    nLocY = (int)ndRight.Location.Y;
                }
                int nTemp = 0;
                if (nLocY == 0)
                {
                    nTemp = Convert.ToInt32(ndParEventNode.Location.Y) + Convert.ToInt32(ndParEventNode.Rect.Height);
                    nLocY = nTemp + Constants.YT_EXP_TREE_LEVELHEITH;
                }
            }
            return nLocY;
        }

        /// <summary>
        /// 获得下一层梯度的节点
        /// </summary>
        /// <param name="ndCurrEvent"></param>
        /// <returns></returns>
        private System.Collections.Generic.List<Alrerel.Graph.Node> GetSonList(Alrerel.Graph.Node ndCurrEvent)
        {

            System.Collections.Generic.List<Alrerel.Graph.Node> ltSonList = new System.Collections.Generic.List<Alrerel.Graph.Node>();
            Alrerel.Graph.Node.LinksCollection ltOutLinks = ndCurrEvent.OutLinks;
            if (ltOutLinks != null)
            {
                Alrerel.Graph.Node ndTemp = null;
                int nLocalIndex = 0;
                foreach (Alrerel.Graph.Link LinkItem in ltOutLinks)
                {
                    if (nLocalIndex == 0)
                    {
                        ndTemp = LinkItem.Dst;
                        ltSonList.Add(ndTemp);
                    }
                    else
                    {
                        ndTemp = LinkItem.Dst;
                        ltSonList.Add(ndTemp);
                    }
                    nLocalIndex++;
                }
            }

            return ltSonList;
        }
        /// <summary>
        /// 获取最深的相亲节点
        /// </summary>
        /// <param name="ndLeft"></param>
        /// <param name="ndRight"></param>
        /// <returns></returns>
        private Alrerel.Graph.Node GetAnceYongBrother(Alrerel.Graph.Node ndLeft, Alrerel.Graph.Node ndRight)
        {
            Alrerel.Graph.Node ndRet = null;
            Alrerel.Graph.Node ndLeftFather, ndRightFather, ndBro = null;

            ndLeftFather = this.GetFatherNode(ndLeft);
            ndRightFather = this.GetFatherNode(ndRight);
            while (ndLeftFather.Index != ndRightFather.Index)
            {
                // InLinks[0] is read directly, so both fathers need an in link here, which holds
                // for any node below the root.
                Alrerel.Graph.Link LinkItem = ndLeftFather.InLinks[0];
                ndLeft = LinkItem.Org;
                LinkItem = ndRightFather.InLinks[0];
                ndBro = LinkItem.Org;
                ndLeftFather = this.GetFatherNode(ndLeft);
                ndRightFather = this.GetFatherNode(ndBro);

                if (ndLeftFather == null || ndRightFather == null)
                {
                    break;
                }
            }
            if (ndLeftFather.Index == ndRightFather.Index)
            {
                ndRet = ndBro;
            }
            return ndRet;
        }
        /// <summary>
        /// 为每一层的各个节点布局
        /// </summary>
        /// <param name="nLevel"></param>
        /// <param name="ltCurrLevelNode"></param>
        /// <returns></returns>
        private System.Collections.Generic.List<Alrerel.Graph.Node> LayoutOneLevel(int nLevel,
            System.Collections.Generic.List<Alrerel.Graph.Node> ltCurrLevelNode)
        {
            System.Collections.Generic.List<Alrerel.Graph.Node> ltNextSetList = new System.Collections.Generic.List<Alrerel.Graph.Node>();
            Alrerel.Graph.Node ndCurrNodeBased = new Node();
            int j = 0;
            int nListCount = 0;
            System.Collections.Generic.List<Alrerel.Graph.Node> ltSonList;
            int nLocalIndex = 0;
            int nLeftX = 0, nRightX = 0, nLocalGap = 0, nBaseRight = 0;
            int nMoveSpace = 0;
            Alrerel.Graph.Node ndCurrEventProc = new Node();
            foreach (Alrerel.Graph.Node ndItem in ltCurrLevelNode)
            {
                if (nLocalIndex > 0)
                {
                    nLeftX = (int)(ndCurrNodeBased.Location.X + ndCurrNodeBased.Rect.Width);
                    nRightX = (int)ndItem.Location.X;
                    nLocalGap = nRightX - nLeftX;
                    //判断堂兄是否相隔太近
                    if (nLocalGap < Constants.YT_BROTHER_EVENT_GAP)
                    {
                        //给双方补差异
                        nMoveSpace = Constants.YT_BROTHER_EVENT_GAP - nLocalGap;
                        ndCurrEventProc = this.GetAnceYongBrother(ndCurrNodeBased, ndItem);
                        if (ndCurrEventProc != null)
                        {
                            // The ancestor found by GetAnceYongBrother is moved, along with the
                            // related nodes to its right, so that whole branches shift together
                            // rather than one node alone.
                            this.HorMoveSpecNodeAndSonNode(ndCurrEventProc, nMoveSpace);
                            this.HorMoveBroInSameLevelForSpecNode(ndCurrEventProc, nMoveSpace, 1);
                        }
                        else
                        {
                            this.HorMoveSpecNodeAndSonNode(ndItem, nMoveSpace);
                            this.HorMoveBroInSameLevelForSpecNode(ndItem, nMoveSpace, 1);
                        }
                    }
                }
                //将节点的下级节点装入列表中返回前台
                ltSonList = this.GetSonList(ndItem);
                nListCount = ltSonList.Count;
                for (j = 0; j < nListCount; j++)
                {
                    ltNextSetList.Add(ltSonList[j]);
                }
                ndCurrNodeBased = ndItem;
                nLocalIndex++;
            }
            return ltNextSetList;
        }
        /// <summary>
        /// 为父节点进行重新布局
        /// </summary>
        /// <param name="nSonCount"></param>
        /// <param name="ndMostLeft"></param>
        /// <param name="ndMostRight"></param>
        /// <param name="nCurrLevel"></param>
        private void ReLayoutMotherNode(int nSonCount, Alrerel.Graph.Node ndMostLeft,
            Alrerel.Graph.Node ndMostRight, int nCurrLevel)
        {
            //获取父节点
            Alrerel.Graph.Node ndFather = this.GetFatherNode(ndMostLeft);
            int nOldX = 0;
            int nMove = 0;
            PointF ptMostLeft = new PointF(100, 100);
            PointF ptMostRight = new PointF(100, 100);
            PointF pt = new PointF(100, 100);
            System.Collections.Generic.List<Alrerel.Graph.Node> ltCurrLevelNode = (System.Collections.Generic.List<Alrerel.Graph.Node>)m_htLevelNodeList[nCurrLevel - 1];
            Alrerel.Graph.Node ndLeft = null, ndRight = null;
            int nCount = ltCurrLevelNode.Count;
            int i = 0;
            Alrerel.Graph.Node ndNew;
            bool bIsNoNearOtherBrother = false;
            int nSpared = 0;
            int nLocalLoc = -1;
            ndFather = (Alrerel.Graph.Node)(AddFlowExp.Nodes[ndFather.Index]);
            for (i = 0; i < nCount; i++)
            {
                ndNew = ltCurrLevelNode[i];
                if (ndNew.Index == ndFather.Index)
                {
                    break;
                }
            }
            nOldX = (int)ndFather.Location.X;
            ndMostLeft = (Alrerel.Graph.Node)(AddFlowExp.Nodes[ndMostLeft.Index]);
            // One child: the father's centre is placed over the child's centre, with X clamped at
            // 0.
            if (nSonCount == 1)
            {
                ptMostLeft.X = ndMostLeft.Location.X + ndMostLeft.Rect.Width / 2 - ndFather.Rect.Width / 2;
                if (ptMostLeft.X < 0) ptMostLeft.X = 0;
            }
            else
            {
                ndMostRight = (Alrerel.Graph.Node)(AddFlowExp.Nodes[ndMostRight.Index]);
                // Several children: the father is centred between the leftmost child's left edge
                // and the rightmost child's right edge. Example: children at 100 and 300, 80 wide,
                // with an 80-wide father give (100 + 300 + 80) / 2 - 40 = 200.
                ptMostLeft.X = (ndMostLeft.Location.X + ndMostRight.Location.X + ndMostRight.Rect.Width) / 2 - ndFather.Rect.Width / 2;
            }
            if (nCount > 1)
            {
                bIsNoNearOtherBrother = false;

                // First in the level: only the right neighbour can clash. An overlap is stored in
                // nSpared as a positive amount, with nLocalLoc 1 so that the nodes on the right
                // move right.
                if (i == 0)//是第一个节点
                {
                    ndRight = ltCurrLevelNode[i + 1];
                    if (ptMostLeft.X + ndFather.Rect.Width + Constants.YT_BROTHER_EVENT_GAP > ndRight.Location.X)
                    {
                        bIsNoNearOtherBrother = false;
                        nLocalLoc = 1;
                        nSpared = (int)((ptMostLeft.X + ndFather.Rect.Width + Constants.YT_BROTHER_EVENT_GAP) - ndRight.Location.X);
                    }
                    else
                    {
                        bIsNoNearOtherBrother = true;
                    }
                }
                else if (i == nCount - 1)//是最后一个节点
                {
                    ndLeft = ltCurrLevelNode[i - 1];
                    if (ndLeft.Location.X + ndLeft.Rect.Width + Constants.YT_BROTHER_EVENT_GAP > ptMostLeft.X)
                    {
                        bIsNoNearOtherBrother = false;
                        nLocalLoc = 0;
                        nSpared = (int)(ptMostLeft.X - (ndLeft.Location.X + ndLeft.Rect.Width + Constants.YT_BROTHER_EVENT_GAP));
                    }
                    else
                    {
                        bIsNoNearOtherBrother = true;
                    }
                }
                else//是中间节点
                {
                    ndLeft = ltCurrLevelNode[i - 1];
                    if (ndLeft.Location.X + ndLeft.Rect.Width + Constants.YT_BROTHER_EVENT_GAP > ptMostLeft.X)
                    {
                        bIsNoNearOtherBrother = false;
                    }
                    else
                    {
                        ndRight = ltCurrLevelNode[i + 1];
                        if (ptMostLeft.X + ndFather.Rect.Width + Constants.YT_BROTHER_EVENT_GAP > ndRight.Location.X)
                        {
                            bIsNoNearOtherBrother = false;
                        }
                        else
                        {
                            bIsNoNearOtherBrother = true;
                        }
                    }
                }
                // No clash: the father moves to the target, and the nodes in its Children
                // collection move by the same delta.
                if (bIsNoNearOtherBrother)
                {
                    ptMostLeft.Y = ndFather.Location.Y;
                    ndFather.Location = ptMostLeft;
                    nMove = (int)(ptMostLeft.X) - nOldX;
                    Alrerel.Graph.Item.ChildrenCollection rcFather = ndFather.Children;
                    pt = new PointF(0, 0);
                    foreach (Alrerel.Graph.Node ndChild in rcFather)
                    {
                        pt.X = ndChild.Location.X + nMove;
                        pt.Y = ndChild.Location.Y;
                        ndChild.Location = pt;
                    }
                }
                else
                {
                    if (nSpared != 0)
                    {
                        ptMostLeft.Y = ndFather.Location.Y;
                        ndFather.Location = ptMostLeft;
                        nMove = (int)(ptMostLeft.X) - nOldX;
                        Alrerel.Graph.Item.ChildrenCollection rcFather = ndFather.Children;
                        pt = new PointF(0, 0);
                        foreach (Alrerel.Graph.Node ndChild in rcFather)
                        {
                            pt.X = ndChild.Location.X + nMove;
                            pt.Y = ndChild.Location.Y;
                            ndChild.Location = pt;
                        }
                        // Moves the clashing same-level nodes on the side given by nLocalLoc by
                        // nSpared, after the father has been placed.
                        this.HorMoveBroInSameLevelForSpecNode(ndFather, nSpared, nLocalLoc);
                    }
                }
            }
            else if (nCount == 1)
            {
                // The father is alone on its level, so it is placed without any neighbour check.
                ptMostLeft.Y = ndFather.Location.Y;
                ndFather.Location = ptMostLeft;
                nMove = (int)(ptMostLeft.X) - nOldX;
                Alrerel.Graph.Item.ChildrenCollection rcFather = ndFather.Children;
                pt = new PointF(0, 0);
                foreach (Alrerel.Graph.Node ndChild in rcFather)
                {
                    pt.X = ndChild.Location.X + nMove;
                    pt.Y = ndChild.Location.Y;
                    ndChild.Location = pt;
                }
            }


        }
        /// <summary>
        /// 重新布局树，如果父亲的下级节点只有一个的话则父节点水平居中于该节点
        /// 如果父亲的下级节点多于一个的话，则父节点的位置应为
        /// (左面第一个节点的水平位置加上最后一个节点的右侧位置)/2
        /// </summary>
        /// <param name="nCurrLevel"></param>

        public void ReLayoutUpLevelNode(int nCurrLevel)
        {
            int nCount = 0;
            int i = 0;
            Alrerel.Graph.Node ndItem = null;
            Alrerel.Graph.Node ndLeft = null;
            Alrerel.Graph.Node ndRight = null;
            int nCounter = 0;
            Alrerel.Graph.Node ndMotherNode = null;
            Alrerel.Graph.Node ndFatherNode = null;
            PointF ptLeft = new PointF(100, 100);
            PointF ptRight = new PointF(100, 100);
            System.Collections.Generic.List<Alrerel.Graph.Node> ltCurrNode = (System.Collections.Generic.List<Alrerel.Graph.Node>)m_htLevelNodeList[nCurrLevel];
            nCount = ltCurrNode.Count;
            for (i = 0; i < nCount; i++)
            {
                ndItem = ltCurrNode[i];
                ndFatherNode = this.GetFatherNode(ndItem);
                // Father changed: the previous group is closed. Example: [a1, a2, b1] with fathers
                // A, A, B gives ReLayoutMotherNode(2, a1, a2) here, then (1, b1, a2) after the
                // loop. ndRight is not reset, and a count of 1 makes ReLayoutMotherNode ignore it.
                if (ndMotherNode != null && ndFatherNode.Index != ndMotherNode.Index)
                {
                    this.ReLayoutMotherNode(nCounter, ndLeft, ndRight, nCurrLevel);
                    ndLeft = ndItem;
                    nCounter = 0;
                    ndMotherNode = ndFatherNode;
                }
                else if (ndMotherNode == null)
                {
                    ndMotherNode = ndFatherNode;
                    nCounter = 0;
                    ndLeft = ndItem;
                }
                else
                {
                    ndRight = ndItem;
                }
                nCounter++;
            }
            // AutoLayoutForAppend passes its last key, whose list is empty, so that call does
            // nothing at that level and goes straight to the level above.
            if (nCount > 0)
            {
                this.ReLayoutMotherNode(nCounter, ndLeft, ndRight, nCurrLevel);
            }
            if (nCurrLevel > 1)
            {
                this.ReLayoutUpLevelNode(nCurrLevel - 1);
            }

        }
        /// <summary>
        /// 为增加节点而进行的自动布局
        /// </summary>
        /// <returns></returns>
        public int AutoLayoutForAppend()
        {
            int nRet = 0;
            int nLocalCount = 0;
            int nLevelResuit = 0;
            System.Collections.Generic.List<Alrerel.Graph.Node> ltFirstLevel = new System.Collections.Generic.List<Alrerel.Graph.Node>();
            this.m_htLevelNodeList.Clear();
            this.m_htLevelNodeList.Add(0, ltFirstLevel);
            nLocalCount = this.AddFlowExp.Nodes.Count;
            if (nLocalCount > 1)
            {
                Alrerel.Graph.Node ndFirst = AddFlowExp.Nodes[0];
                ltFirstLevel.Add(ndFirst);
                // Each pass lays out the current level and stores its children under the next key.
                // The loop ends after storing an empty list. Example: a root with two leaf
                // children fills keys 0, 1 and 2, with key 2 empty, and then
                // ReLayoutUpLevelNode(2) centres the root over the two children.
                while (nLocalCount > 0)
                {
                    ltFirstLevel = this.LayoutOneLevel(nLevelResuit, ltFirstLevel);
                    nLocalCount = ltFirstLevel.Count;
                    nLevelResuit++;
                    this.m_htLevelNodeList.Add(nLevelResuit, ltFirstLevel);
                }
                this.ReLayoutUpLevelNode(nLevelResuit);
            }


            return nRet;
        }
        /// <summary>
        /// 创建基本节点
        /// </summary>
        /// <param name="nLevel"></param>
        /// <param name="pt"></param>
        /// <param name="sNodeName"></param>
        /// <param name="nType">0一般变量1表达式</param>
        /// <returns></returns>
        private Alrerel.Graph.Node CreateBaseNode(int nLevel, System.Drawing.Point pt, string sNodeName, int nType, string sNote)
        {
            Alrerel.Graph.Node ndBaseEvent = null;
            ndBaseEvent = new Alrerel.Graph.Node((float)pt.X, (float)pt.Y, Constants.YT_EVENT_NODE_WIDTH,
                Constants.YT_EVENT_NODE_HEIGHT, sNodeName);
            Alrerel.Graph.Link baselLink = new Link();
            baselLink.ArrowDst.Style = Alrerel.Graph.ArrowStyle.None;
            if (nType == 0)
            {
                ndBaseEvent.Shape.Style = Alrerel.Graph.ShapeStyle.RoundRect;
            }
            else
            {
                ndBaseEvent.Shape.Style = Alrerel.Graph.ShapeStyle.Ellipse;
            }

            baselLink.Selectable = false;
            ndBaseEvent.Tag = Constants.YtEventType.BASICEVENT;
            ndBaseEvent.Tooltip = sNote;
            ndBaseEvent.Properties["Level"].Value = Convert.ToString(nLevel);
            ndBaseEvent.LabelEdit = false;
            AddFlowExp.Nodes.Add(ndBaseEvent);
            return ndBaseEvent;
        }

        /// <summary>
        /// 创建基本的表达式中的符号节点
        /// </summary>
        /// <param name="emFuHaoType"></param>
        private void CreateBaseFuHaoNode(Constants.YtFuHaoType emFuHaoType)
        {
            bool bIsSelected = false;
            System.Drawing.Point pt = new System.Drawing.Point(300, 300);
            int nVSize = 0;
            Alrerel.Graph.Node ndMotherEvent = new Node();
            Alrerel.Graph.Node ndBasicEvent = new Node();
            int nCount = 0;
            int nLevel = 0;
            int nLocXForNewEvent = 0;
            int nSep = 0;
            int nGateNodeHeight = 0;
            int nLocYForNewEvent = 0;
            string sFuHaoName = GetFuHaoNameByIndex(emFuHaoType);
            foreach (Alrerel.Graph.Node ndItem in AddFlowExp.Nodes)
            {
                if (ndItem.Selected)
                {
                    ndMotherEvent = ndItem;
                    bIsSelected = true;
                    break;
                }
            }
            if (bIsSelected)
            {
                Alrerel.Graph.Link lkNew = new Link();
                // The parent must carry a "Level" property; the new node is one level deeper.
                nLevel = Convert.ToInt32(ndMotherEvent.Properties["Level"].Value);

                lkNew.ArrowDst.Style = Alrerel.Graph.ArrowStyle.None;
                lkNew.Selectable = false;
                nVSize = AddFlowExp.Width / (Constants.YT_EVENT_NODE_WIDTH + Constants.YT_BROTHER_EVENT_GAP);
                nLocXForNewEvent = (int)(ndMotherEvent.Location.X);
                int nLocalX = 0;
                int nLocalY = 0;
                nLocalX = Convert.ToInt32(ndMotherEvent.Location.X);
                nLocalY = Convert.ToInt32(ndMotherEvent.Location.Y);
                int nLocalHeight = 0;
                nLocalHeight = Convert.ToInt32(ndMotherEvent.Rect.Height);
                nSep = Constants.YT_EVENT_GATE_SEP;

                nGateNodeHeight = Constants.YT_GATE_NODE_HEIGHT;

                // X and Y are computed before the node is created and linked.
                // AutoOrgnizeSonEventsForAppend counts the existing out links and shifts nodes,
                // and GetLocYForNewNode reads the last existing child. With the new link already
                // present both would see the new node.
                pt.X = (int)(this.AutoOrgnizeSonEventsForAppend(ndMotherEvent, Constants.YtEventType.BASICEVENT));
                pt.Y = GetLocYForNewNode(ndMotherEvent);
                ndBasicEvent = CreateBaseNode(nLevel + 1, pt, sFuHaoName, 0, "");
                // Linking before AutoLayoutForAppend lets the breadth-first pass reach the new
                // node through its parent's out links.
                AddFlowExp.AddLink(lkNew, ndMotherEvent, ndBasicEvent);
                this.AutoLayoutForAppend();
            }
        }
        /// <summary>
        /// 创建操作数节点
        /// </summary>
        /// <param name="sOperandStr"></param>
        private void CreateOperantNode(string sOperandStr)
        {
            bool bIsSelected = false;
            System.Drawing.Point pt = new System.Drawing.Point(300, 300);
            int nVSize = 0;
            Alrerel.Graph.Node ndMotherEvent = new Node();
            Alrerel.Graph.Node ndBasicEvent = new Node();
            int nCount = 0;
            int nLevel = 0;
            int nLocXForNewEvent = 0;
            int nSep = 0;
            int nGateNodeHeight = 0;
            int nLocYForNewEvent = 0;
            foreach (Alrerel.Graph.Node ndItem in AddFlowExp.Nodes)
            {
                if (ndItem.Selected)
                {
                    ndMotherEvent = ndItem;
                    bIsSelected = true;
                    break;
                }
            }
            if (bIsSelected)
            {
                Alrerel.Graph.Link lkNew = new Link();
                nLevel = Convert.ToInt32(ndMotherEvent.Properties["Level"].Value);

                lkNew.ArrowDst.Style = Alrerel.Graph.ArrowStyle.None;
                lkNew.Selectable = false;
                nVSize = AddFlowExp.Width / (Constants.YT_EVENT_NODE_WIDTH + Constants.YT_BROTHER_EVENT_GAP);
                nLocXForNewEvent = (int)(ndMotherEvent.Location.X);
                int nLocalX = 0;
                int nLocalY = 0;
                nLocalX = Convert.ToInt32(ndMotherEvent.Location.X);
                nLocalY = Convert.ToInt32(ndMotherEvent.Location.Y);
                int nLocalHeight = 0;
                nLocalHeight = Convert.ToInt32(ndMotherEvent.Rect.Height);
                nSep = Constants.YT_EVENT_GATE_SEP;

                nGateNodeHeight = Constants.YT_GATE_NODE_HEIGHT;

                pt.X = (int)(this.AutoOrgnizeSonEventsForAppend(ndMotherEvent, Constants.YtEventType.BASICEVENT));
                pt.Y = GetLocYForNewNode(ndMotherEvent);
                ndBasicEvent = CreateBaseNode(nLevel + 1, pt, sOperandStr, 1, "");
                AddFlowExp.AddLink(lkNew, ndMotherEvent, ndBasicEvent);
                this.AutoLayoutForAppend();
            }
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }



        /// <summary>
        /// Opens the operator dialog; only on confirmation is the chosen operator added under the
        /// selected node.
        /// </summary>
        private void toolStripButtonFuHao_Click(object sender, EventArgs e)
        {
            OperatorForm operatorForm = new OperatorForm();
            operatorForm.ShowDialog();
            if (operatorForm.m_bConfirm)
            {
                Constants.YtFuHaoType emFuHaoType = operatorForm.m_emOperator;
                CreateBaseFuHaoNode(emFuHaoType);
            }
        }
        /// <summary>
        /// Removes a node's subtree depth-first: each out-link target is removed recursively before
        /// the node itself, together with the nodes in each node's Children collection.
        /// </summary>
        public void DelSubTree(Alrerel.Graph.Node ndCurrNode)
        {
            Alrerel.Graph.Node.LinksCollection ltOutls = ndCurrNode.OutLinks;
            Alrerel.Graph.Node ndTem;
            int nCount = ltOutls.Count;
            int nSonCount = ndCurrNode.Children.Count;
            Alrerel.Graph.Item.ChildrenCollection rcChildren = (Alrerel.Graph.Item.ChildrenCollection)ndCurrNode.Children;
            System.Collections.Generic.List<Alrerel.Graph.Node> ltChildren = new System.Collections.Generic.List<Alrerel.Graph.Node>();
            if (nCount > 0)
            {
                foreach (Alrerel.Graph.Link LinkItem in ltOutls)
                {
                    ndTem = LinkItem.Dst;
                    DelSubTree(ndTem);
                }
                // The Children collection is first copied into a list, so the removal loop does
                // not run over the collection it changes.
                foreach (Alrerel.Graph.Node item in rcChildren)
                {
                    ltChildren.Add(item);
                }
                foreach (Alrerel.Graph.Node ndChItem in ltChildren)
                {
                    this.AddFlowExp.Nodes.Remove(ndChItem);
                }
                AddFlowExp.Nodes.Remove(ndCurrNode);
            }
            else//叶子节点
            {
                foreach (Alrerel.Graph.Node item in rcChildren)
                {
                    ltChildren.Add(item);
                }
                foreach (Alrerel.Graph.Node ndChItem in ltChildren)
                {
                    this.AddFlowExp.Nodes.Remove(ndChItem);
                }
                AddFlowExp.Nodes.Remove(ndCurrNode);
            }
        }
        /// <summary>
        /// Links are created with Selectable false, so the selected item cast here is expected to
        /// be a node. Deletion needs a Yes answer, and a leaf is removed directly.
        /// </summary>
        private void toolStripButtonDel_Click(object sender, EventArgs e)
        {
            Alrerel.Graph.Node ndCurrNode = (Alrerel.Graph.Node)(AddFlowExp.SelectedItem);
            if (ndCurrNode != null)
            {
                if (MessageBox.Show("确认删除选择的节点吗？", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    Alrerel.Graph.Node.LinksCollection ltOutls = ndCurrNode.OutLinks;
                    int nCount = ltOutls.Count;
                    if (nCount > 0)
                    {
                        this.DelSubTree(ndCurrNode);
                    }
                    else
                    {
                        AddFlowExp.Nodes.Remove(ndCurrNode);
                    }
                }
            }
        }
        /// <summary>
        /// 保存变量名的变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txName_OnLeave(object sender, System.EventArgs e)
        {
            // The old name is the text of the list box's selected item, so the rename applies to
            // whichever expression is selected there.
            int nSelectedIndex = ltExp.SelectedIndex;
            string sOldName = ltExp.GetItemText(ltExp.SelectedItem);
            string sNewName = this.txName.Text;
            if (sNewName != sOldName)
            {
                // Renaming moves the entry to the new key. Only an entry found under the old name
                // is renamed, and only to a name no other expression uses.
                if (this.m_htExpList.ContainsKey(sOldName) && !this.m_htExpList.ContainsKey(sNewName))
                {
                    YtExpData ytTempExp = (YtExpData)m_htExpList[sOldName];
                    ytTempExp.sName = sNewName;
                    this.m_htExpList.Remove(sOldName);
                    this.m_htExpList.Add(sNewName, ytTempExp);
                }
            }
        }
        /// <summary>
        /// 创建新的表达式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripNewExp_Click(object sender, EventArgs e)
        {
            int nWidth = this.AddFlowExp.Width;
            int nHeight = this.AddFlowExp.Height;
            System.Drawing.Point ptnewExpBase;
            ptnewExpBase = new System.Drawing.Point();
            ptnewExpBase.X = nWidth / 2;
            ptnewExpBase.Y = 50;
            Alrerel.Graph.Node ndBaseEvent = new Alrerel.Graph.Node((float)(ptnewExpBase.X - Constants.YT_EVENT_NODE_WIDTH / 2),
                (float)ptnewExpBase.Y, Constants.YT_EVENT_NODE_WIDTH,
                Constants.YT_EVENT_NODE_HEIGHT, ("表达式1"));
            Alrerel.Graph.Link baselLink = new Link();
            baselLink.ArrowDst.Style = Alrerel.Graph.ArrowStyle.None;
            baselLink.Selectable = false;
            ndBaseEvent.Shape.Style = Alrerel.Graph.ShapeStyle.RoundSquareTopArrow;
            ndBaseEvent.Tag = Constants.YtEventType.TOPEVENT;
            ndBaseEvent.Tooltip = "";
            ndBaseEvent.Properties["Level"].Value = "0";
            AddFlowExp.Nodes.Add(ndBaseEvent);
            // GetNewExpName does not advance m_nMaxExpSeq, so it is advanced here and the next click
            // gets the next name.
            string sNewExpName = GetNewExpName();
            m_nMaxExpSeq++;
            this.ltExp.Items.Add(sNewExpName);
            // Index 0 selects the first entry in the list, which is the new one only when the list
            // had been empty.
            this.ltExp.SelectedIndex = 0;
            this.txName.Text = sNewExpName;
            this.txNote.Text = "";
            YtExpData ytExpData = new YtExpData();
            ytExpData.sName = sNewExpName;
            ytExpData.nIndex = 0;
            ytExpData.nStyle = 0;
            ytExpData.sMidFixStr = "";
            // Hashtable.Add throws if the name is already a key, for instance when an earlier
            // expression was renamed to the name generated now.
            this.m_htExpList.Add(sNewExpName, ytExpData);

        }
        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 释放所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Standard dispose pattern: managed components are released only on an explicit
            // Dispose, never from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExpTreeForm));
            this.AddFlowExp = new Alrerel.Graph.TalGraph();
            this.btnCancel = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripNewExp = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonFuHao = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonNewNode = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonDel = new System.Windows.Forms.ToolStripButton();
            this.ltExp = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txNote = new System.Windows.Forms.TextBox();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // AddFlowExp
            // 
            this.AddFlowExp.Location = new System.Drawing.Point(149, 42);
            this.AddFlowExp.Name = "AddFlowExp";
            this.AddFlowExp.Size = new System.Drawing.Size(465, 479);
            this.AddFlowExp.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(497, 532);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 12;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(416, 533);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 11;
            this.button2.Text = "确定";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripNewExp,
            this.toolStripButton2,
            this.toolStripSeparator1,
            this.toolStripButtonFuHao,
            this.toolStripButtonNewNode,
            this.toolStripSeparator2,
            this.toolStripButtonDel});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(615, 39);
            this.toolStrip1.TabIndex = 13;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripNewExp
            // 
            this.toolStripNewExp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripNewExp.Image = ((System.Drawing.Image)(resources.GetObject("toolStripNewExp.Image")));
            this.toolStripNewExp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripNewExp.Name = "toolStripNewExp";
            this.toolStripNewExp.Size = new System.Drawing.Size(36, 36);
            this.toolStripNewExp.Text = "添加表达式";
            this.toolStripNewExp.ToolTipText = "创建表达式";
            this.toolStripNewExp.Click += new System.EventHandler(this.toolStripNewExp_Click);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton2.Image")));
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(36, 36);
            this.toolStripButton2.Text = "打开表达式";
            this.toolStripButton2.ToolTipText = "toolStripButtonOpenExp";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 39);
            // 
            // toolStripButtonFuHao
            // 
            this.toolStripButtonFuHao.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonFuHao.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonFuHao.Image")));
            this.toolStripButtonFuHao.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonFuHao.Name = "toolStripButtonFuHao";
            this.toolStripButtonFuHao.Size = new System.Drawing.Size(36, 36);
            this.toolStripButtonFuHao.Text = "添加操作符";
            this.toolStripButtonFuHao.Click += new System.EventHandler(this.toolStripButtonFuHao_Click);
            // 
            // toolStripButtonNewNode
            // 
            this.toolStripButtonNewNode.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonNewNode.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonNewNode.Image")));
            this.toolStripButtonNewNode.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonNewNode.Name = "toolStripButtonNewNode";
            this.toolStripButtonNewNode.Size = new System.Drawing.Size(36, 36);
            this.toolStripButtonNewNode.Text = "添加操作数";
            this.toolStripButtonNewNode.Click += new System.EventHandler(this.toolStripButtonNewNode_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 39);
            // 
            // toolStripButtonDel
            // 
            this.toolStripButtonDel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDel.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDel.Image")));
            this.toolStripButtonDel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDel.Name = "toolStripButtonDel";
            this.toolStripButtonDel.Size = new System.Drawing.Size(36, 36);
            this.toolStripButtonDel.Text = "删除";
            this.toolStripButtonDel.Click += new System.EventHandler(this.toolStripButtonDel_Click);
            // 
            // ltExp
            // 
            this.ltExp.FormattingEnabled = true;
            this.ltExp.ItemHeight = 12;
            this.ltExp.Location = new System.Drawing.Point(0, 42);
            this.ltExp.Name = "ltExp";
            this.ltExp.Size = new System.Drawing.Size(148, 424);
            this.ltExp.TabIndex = 14;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 475);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 12);
            this.label1.TabIndex = 15;
            this.label1.Text = "名称";
            // 
            // txName
            // 
            this.txName.Location = new System.Drawing.Point(46, 471);
            this.txName.Name = "txName";
            this.txName.Size = new System.Drawing.Size(100, 21);
            this.txName.TabIndex = 16;
            this.txName.Leave += new System.EventHandler(this.txName_OnLeave);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 502);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 12);
            this.label2.TabIndex = 17;
            this.label2.Text = "说明";
            // 
            // txNote
            // 
            this.txNote.Location = new System.Drawing.Point(46, 498);
            this.txNote.Name = "txNote";
            this.txNote.Size = new System.Drawing.Size(100, 21);
            this.txNote.TabIndex = 18;
            // 
            // ExpTreeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(615, 562);
            this.Controls.Add(this.txNote);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ltExp);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.AddFlowExp);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExpTreeForm";
            this.Text = "表达式建模";
            this.Load += new System.EventHandler(this.ExpTreeForm_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        #endregion
        }
    }
}
