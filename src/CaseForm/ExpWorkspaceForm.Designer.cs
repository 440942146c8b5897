using Alrerel.Graph;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using WeifenLuo.WinFormsUI.Docking;
using System.IO;
using pledit;
using pledit.Flow;
using pledit.CaseObjects;
using pledit.FormToolUtils;

namespace pledit.CaseForm
{
    public class ExpWorkspaceForm : DockContent
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private static IntPtr SendMessage(
            int hWnd,                             // handle to destination window
            int Msg,                               // message
            IntPtr wParam,                       // first message parameter
            IntPtr lParam                        // second message parameter
        ) => Win32Messages.User32.SendMessage(hWnd, Msg, wParam, lParam);

        private static int FindWindow(string lpClassName, string
                                                lpWindowName) => Win32Messages.User32.FindWindow(lpClassName, lpWindowName);

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ExpWorkspaceForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(499, 262);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Name = "ExpWorkspaceForm";
            this.Text = "Workspace";
            this.Activated += new System.EventHandler(this.WorkspaceForm_Activated);
            this.Load += new System.EventHandler(this.WorkspaceForm_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Collections.Hashtable m_htAliasNameList = new System.Collections.Hashtable();
        static System.Collections.Hashtable m_htLevelCutSet = new System.Collections.Hashtable();
        private static System.Collections.Hashtable m_htWholeNameListInCutSet = new System.Collections.Hashtable();
        public System.Collections.Hashtable m_htWholeVarList = new System.Collections.Hashtable();
        public System.Collections.Hashtable m_htAllSelfFunList = new System.Collections.Hashtable();
        public string m_sVioStr = "";
        private System.Collections.Hashtable m_htLevelNodeList = new System.Collections.Hashtable();
        private System.Collections.Hashtable m_htLevelList = new System.Collections.Hashtable();
        private XmlDocument m_xmlExp = new XmlDocument();
        public LineStyle m_lsLinkStyle = LineStyle.VH;

        private ExpFlow workspaceCaseFlow = new ExpFlow();
        public ExpFlow WorkspaceCaseFlow
        {
            get { return workspaceCaseFlow; }
            set { workspaceCaseFlow = value; }
        }

        public string m_strPatternName = "";
        public string m_strTreeFilePath = "";
        public int m_nMaxDepth;
        private int m_nPrdState;
        private Hashtable m_htTreeNodeNameTable = new Hashtable();
        public int m_nDataMode;
        public bool m_bHaveNoExopDistFun;
        public int m_nFileIndex;
        /// <summary>
        /// 是否为当前活动的表达式。停靠库靠 Windows 的焦点钩子置 IsActivated，Mono 下没有这个钩子，
        /// 所以文档区里当前显示的表达式（所在窗格的 ActiveContent）也算活动。
        /// </summary>
        public new bool IsActivated
        {
            get { return base.IsActivated || (DockState == DockState.Document && Pane != null && Pane.ActiveContent == this); }
        }

        public const int YT_PARSE_CUTSET_LEVEL_MESSAGE = 1045;
        public const int YT_PARSE_CUTSET_SEQ_MESSAGE = 1046;
        public const int YT_PARSE_CUTSET_CLEAR_REDUNDENT_MESSAGE = 1047;
        public const int YT_PARSE_CUTSET_CHECK_SPEC_CUT_MESSAGE = 1048;

        public void SendMsgToMainForm(int MSG, int WParam, int LParam
           )
        {
            int nHwnd = FindWindow(null, "ParseTreeProcess");
            if (nHwnd == 0)
            {
                throw new Exception("Could not find Main window!");
            }
            IntPtr retVal = SendMessage(nHwnd, MSG, new IntPtr(WParam), new IntPtr(
              LParam
                         ));
            Int64 nRetVal = retVal.ToInt64();
        }

        public ExpWorkspaceForm()
        {
            InitializeComponent();
            this.Text = "工作区";
        }

        private void WorkspaceForm_Load(object sender, EventArgs e)
        {
            InitWorkspace();
            m_nPrdState = ExpProjectInfo.Instance.m_nProductState;
        }
        private void WorkspaceForm_Activated(object sender, EventArgs e)
        {
            ExpProjectInfo.Instance.m_sCurrActivedTreeName = this.Text;
            ExpProjectInfo.Instance.mainForm.SetMenuState(Constants.YtOperation.YTOPENTREE, 0);
            string curESRStr = ExpMenuStripAndToolbarUtils.GetCurrWfExpStr();
            if (curESRStr != null && curESRStr.Length > 0
                && ExpProjectInfo.Instance.info != null)
            {
                ExpProjectInfo.Instance.info.EmptyInfo();
                ExpProjectInfo.Instance.info.ShowPureInfo(curESRStr);
            };
        }

        /// <summary>
        /// 初始化工作区
        /// </summary>
        private void InitWorkspace()
        {
            workspaceCaseFlow.Dock = System.Windows.Forms.DockStyle.Fill;
            workspaceCaseFlow.AutoScroll = true;
            workspaceCaseFlow.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            workspaceCaseFlow.BackColor = System.Drawing.SystemColors.Window;
            workspaceCaseFlow.AllowDrop = true;
            workspaceCaseFlow.CanUndoRedo = true;
            workspaceCaseFlow.DragEnter += new System.Windows.Forms.DragEventHandler(this.workspaceCaseFlow_DragEnter);
            workspaceCaseFlow.MouseDown += new System.Windows.Forms.MouseEventHandler(this.workspaceCaseFlow_MouseDown);
            workspaceCaseFlow.AfterResize += new Alrerel.Graph.TalGraph.AfterResizeEventHandler(this.workspaceCaseFlow_AfterResize);
            workspaceCaseFlow.AfterMove += new Alrerel.Graph.TalGraph.AfterMoveEventHandler(this.workspaceCaseFlow_AfterMove);
            this.Controls.Add(workspaceCaseFlow);
            workspaceCaseFlow.KeyDown += new System.Windows.Forms.KeyEventHandler(this.workspaceCaseFlow_KeyDown);
        }
        /// <summary>
        /// 鼠标单击计算某点是否在所点击的图形内部
        /// </summary>
        /// <param name="ptClick"></param>
        /// <param name="ndCompare"></param>
        /// <returns></returns>
        private bool pointInShape(PointF ptClick, Node ndCompare)
        {
            bool bInThisNode = false;
            if (ptClick.X > ndCompare.Location.X
                && ptClick.X < ndCompare.Location.X + ndCompare.Size.Width)
            {
                if (ptClick.Y > ndCompare.Location.Y
                && ptClick.Y < ndCompare.Location.Y + ndCompare.Size.Height)
                {
                    bInThisNode = true;
                }
            }
            return bInThisNode;
        }

        //工作区移动一个与门节点后改变门的位置
        /// <summary>
        /// 工作区移动一个与门节点后改变门的位置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void workspaceCaseFlow_AfterMove(object sender, System.EventArgs e)
        {
            Node ndCurr = new Node();
            if (this.WorkspaceCaseFlow.SelectedItem is Node)
            {
                ndCurr = (Node)this.WorkspaceCaseFlow.SelectedItem;
                int nNodeType = Convert.ToInt32(ndCurr.Properties["NodeType"].Value);
                if (nNodeType == 1) //0表示事件  1表示门
                {
                    Link linkCurr = new Link();
                    Node ndParent = new Node();
                    PointF newPoint = new PointF();
                    PointF newPointForParent = new PointF();
                    PointF newPointForSon = new PointF();
                    int nGap = Constants.YT_EVENT_NODE_WIDTH / 2
                        - Constants.YT_GATE_NODE_WIDTH / 2;
                    int nYLimit = Constants.YT_EVENT_NODE_HEIGHT
                        + Constants.YT_EVENT_GATE_SEP;
                    bool bReachLimit = false;
                    int nGateType = Convert.ToInt32(ndCurr.Properties["GateType"].Value);
                    if (nGateType == 14)
                    {
                        return;
                    }
                    linkCurr = ndCurr.InLinks[0];
                    ndParent = linkCurr.Org;
                    newPoint.X = ndCurr.Location.X;
                    newPoint.Y = ndCurr.Location.Y;
                    if (ndCurr.Location.X <= nGap)
                    {
                        bReachLimit = true;
                        newPoint.X = nGap;
                    }
                    if (ndCurr.Location.Y <= nYLimit)
                    {
                        bReachLimit = true;
                        newPoint.Y = nYLimit;
                    }
                    if (bReachLimit)
                    {
                        ndCurr.Location = newPoint;
                        switch (nGateType)
                        {
                            case 0:
                                Node ndSigle = ((Item)ndCurr).Children[0];
                                newPointForSon.X = newPoint.X + Constants.YT_GATE_NODE_WIDTH / 2 - 3;
                                newPointForSon.Y = newPoint.Y + Constants.YT_GATE_NODE_HEIGHT / 2 - 3;
                                ndSigle.Location = newPointForSon;
                                break;
                            case 1:
                                Node ndDouble = ((Item)ndCurr).Children[0];//门的第一个子节点
                                newPointForSon.X = newPoint.X + Constants.YT_GATE_NODE_WIDTH / 2 - 3;//X坐标_门的宽度/2-3
                                newPointForSon.Y = newPoint.Y + Constants.YT_GATE_NODE_HEIGHT / 3;//Y坐标 _为门的高度/3
                                ndDouble.Location = newPointForSon;
                                Node ndDouble1 = ((Item)ndCurr).Children[1];//门的第二个子节点
                                newPointForSon.X = newPoint.X + Constants.YT_GATE_NODE_WIDTH / 2;// X坐标 _为门的宽度/2
                                newPointForSon.Y = newPoint.Y + Constants.YT_GATE_NODE_HEIGHT / 3 - 3;// Y坐标 _为门的高度/3-3
                                ndDouble1.Location = newPointForSon;
                                break;
                            case 2:
                                Node ndTriple = ((Item)ndCurr).Children[0];
                                newPointForSon.X = newPoint.X + Constants.YT_GATE_NODE_WIDTH / 2 - 18;
                                newPointForSon.Y = newPoint.Y + Constants.YT_GATE_NODE_HEIGHT / 2 - 3;
                                ndTriple.Location = newPointForSon;
                                break;
                            default:
                                break;
                        }
                    }
                    newPointForParent.X = ndCurr.Location.X - nGap;
                    newPointForParent.Y = ndCurr.Location.Y - nYLimit;
                    ndParent.Location = newPointForParent;
                }
            }
        }

        /// <summary>
        /// 工作区按键事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void workspaceCaseFlow_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            Keys curKey = e.KeyCode;
            if (e.Control && curKey == Keys.A)
            {
                foreach (Node ndCurr in workspaceCaseFlow.Nodes)
                {
                    ndCurr.Selected = true;
                    foreach (Link linkInCurr in ndCurr.InLinks)
                    {
                        linkInCurr.Selected = true;
                    }
                }
            }
            if (e.KeyCode == Keys.Delete)
            {
                DelNode();
            }
        }

        /// <summary>
        /// 删除工作区节点
        /// </summary>
        public void DelNode()
        {
            List<Node> delNodeList = new List<Node>();//删除节点的集合
            bool bHaveElemDelLink = false;
            foreach (Node ndCurr in workspaceCaseFlow.Nodes)
            {
                if (ndCurr.Selected)//选中了也算节点
                {
                    delNodeList.Add(ndCurr);
                    continue;
                }
                foreach (Link linkInCurr in ndCurr.InLinks)//入线直接选中了也删除
                {
                    if (linkInCurr.Selected)
                    {
                        if (linkInCurr.Tooltip == Constants.P_MULTIPLICITY
                            || linkInCurr.Tooltip == Constants.P_SIMPLEOPTIONAL)
                        {
                            ndCurr.Links.Remove(linkInCurr);
                            bHaveElemDelLink = true;
                            break;
                        }
                        ndCurr.Links.Remove(linkInCurr);
                    }
                }
                if (bHaveElemDelLink)
                {
                    break;
                }
            }
            if (delNodeList.Count != 0)
            {
                foreach (Node ndCurr in delNodeList)
                {
                    ndCurr.Links.Clear();
                    workspaceCaseFlow.Nodes.Remove(ndCurr);
                }
            }
        }
        /// <summary>
        /// 工作区节点大小改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void workspaceCaseFlow_AfterResize(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// 改变连接线
        /// </summary>
        /// <param name="ls"></param>
        public void ChangeLinkStyles(LineStyle ls)
        {
            Node nd = new Node();
            workspaceCaseFlow.m_lsLineType = ls;
            foreach (Item item in workspaceCaseFlow.Items)
            {
                if (item is Link)
                {
                    Link link = (Link)item;
                    int nType = -1;
                    int nEventType = -1;
                    Node nd1 = null;
                    nd = link.Org;
                    nType = Convert.ToInt32(nd.Properties["NodeType"].Value);
                    if (nType == 1)
                    {
                        nd1 = link.Dst;
                        if (nd1.Properties["NodeType"].Value != null)
                        {
                            nEventType = Convert.ToInt32(nd1.Properties["EventType"].Value);
                        }
                        if (nEventType >= 0 && nd1.Parent != nd)
                        {
                            link.Line.Style = ls;
                            if (ls == LineStyle.Polyline)
                            {
                                link.Points.Clear();
                            }
                        }
                    }
                }
            }
            //工作区的线的样子必须在改变的基础上，放下的新线才改变，，否则Undo的时候应该不会消除这里的改变
            workspaceCaseFlow.DefLinkProp.Line.Style = ls;
            m_lsLinkStyle = ls;
        }
        //工作区的鼠标按下事件：当节点选中时修改节点属性
        private void workspaceCaseFlow_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            foreach (Node ndCurr in workspaceCaseFlow.Nodes)
            {
                if (ndCurr.Selected)
                {
                    RefreshProperty(ndCurr);
                }
            }
        }
        /// <summary>
        /// 工作区拖拽事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void workspaceCaseFlow_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            e.Effect = DragDropEffects.Copy;
        }

        private void RefreshProperty(Object obj)
        {
        }
        /// <summary>
        /// 水平移动指定节点和后代节点
        /// </summary>
        /// <param name="ndCurr"></param>
        /// <param name="nXGap"></param>
        private void HorMoveSpecNodeAndSonNode(Node ndCurr, int nXGap)
        {
            Node.LinksCollection nodeLinks;
            PointF pointCurr = new PointF(100, 100);
            Node ndSon;
            Link linkSon;
            int i;
            int nCount;
            int x;
            int nNodeType;
            x = (int)(ndCurr.Location.X + nXGap);
            nNodeType = Convert.ToInt16(ndCurr.Properties["Type"].Value);
            if (x < 0)
            {
                Node ndBaseTop = workspaceCaseFlow.Nodes[0];
                HorMoveSpecNodeAndSonNode(ndBaseTop, -x);
            }
            pointCurr.X = ndCurr.Location.X + nXGap;
            pointCurr.Y = ndCurr.Location.Y;
            ndCurr.Location = pointCurr;
            nodeLinks = ndCurr.OutLinks;
            if (nNodeType == 0)
            {
                nCount = nodeLinks.Count;
                for (i = 0; i < nCount; i++)
                {
                    linkSon = nodeLinks[i];
                    ndSon = linkSon.Dst;
                    HorMoveSpecNodeAndSonNode(ndSon, nXGap);
                }
            }
        }
        /// <summary>
        /// 得到该节点对应的一个顶级门节点
        /// </summary>
        /// <param name="ndBase"></param>
        /// <param name="ndNode"></param>
        /// <returns></returns>
        private YtTopPartNode GetNodePart(Node ndBase, Node ndNode)
        {
            YtTopPartNode partNode = new YtTopPartNode();
            Node ndBaseFather = GetFatherNode(ndBase);
            if ((int)ndBaseFather.Tag > 0)
            {
                Node ndNodeFather = GetFatherNode(ndNode);
                if ((int)ndNodeFather.Tag > 0)
                {
                    partNode.nPart = -1;
                    if (ndBaseFather == ndNodeFather)
                    {
                        Node.LinksCollection linksOutCurr = ndBaseFather.OutLinks;
                        int nCount = linksOutCurr.Count;
                        //再判断这两个门节点到每一个儿子门节点各自处于哪一个分支上。
                        Link linkTempCurr;//临时的线专门绑定用于判断的。
                        Link linkTrueBaseCurr = ndBase.InLinks[0];
                        Link linkTrueChildCurr = ndNode.InLinks[0];
                        for (int i = 0; i < nCount; i++)
                        {
                            linkTempCurr = linksOutCurr[i];
                            if (linkTempCurr == linkTrueBaseCurr)
                            {
                                partNode.nPart = 1;
                                partNode.ndNode = ndNode;
                                break;
                            }
                            else if (linkTempCurr == linkTrueChildCurr)
                            {
                                partNode.nPart = 0;
                                partNode.ndNode = ndNode;
                                break;
                            }
                        }
                    }
                    else
                    {
                        partNode = GetNodePart(ndBaseFather, ndNodeFather);
                    }
                }
                else
                {
                    partNode.nPart = -1;
                }
            }
            else
            {
                partNode.nPart = -1;
            }
            return partNode;
        }
        /// <summary>
        /// 獲得下一層左右最近的節點
        /// </summary>
        /// <param name="ndCurr"></param>
        /// <returns></returns>
        private NodePair GetNearestCousionNode(Node ndCurr)
        {
            NodePair ndPair = new NodePair();
            Node ndFirst = new Node();
            Node ndSecond = new Node();
            ndFirst.Tag = -1;
            ndSecond.Tag = -1;
            ndPair.ndFirst = ndFirst;
            ndPair.ndSecond = ndSecond;
            int i;
            int j, k;
            int nLevelCurr = Convert.ToInt32(ndCurr.Properties["Level"].Value);
            Node ndFather;
            YtTopPartNode ndTopPart = new YtTopPartNode();
            int counter = -1;
            foreach (Node nd in workspaceCaseFlow.Nodes)
            {
                if (nd.Properties["Level"] != null)
                {
                    counter = -1;
                    i = Convert.ToInt32(nd.Properties["Level"].Value);
                    if (nd.Properties["Type"].Value != null)
                    {
                        counter = Convert.ToInt32(nd.Properties["Type"].Value);
                    }
                    if (i == nLevelCurr + 1 && counter >= 0) //下一层的节点
                    {
                        j = (int)nd.Location.X;
                        ndFather = GetFatherNode(nd);
                        if (ndFather != ndCurr)
                        {
                            ndTopPart = GetNodePart(ndCurr, ndFather);
                            k = ndTopPart.nPart;
                            if (k == 0)
                            {
                                if ((int)ndFirst.Tag >= 0)
                                {
                                    if (j <= ndFirst.Location.X)
                                    {
                                        continue;
                                    }
                                }
                                ndFirst = nd;
                                ndFirst.Tag = 1000;
                                ndPair.ndFirst = ndFirst;
                                ndPair.ndTopFirst = ndTopPart.ndNode;
                            }
                            else if (k == 1)
                            {
                                if ((int)ndSecond.Tag >= 0)
                                {
                                    if (j >= ndSecond.Location.X)
                                    {
                                        continue;
                                    }
                                }
                                ndSecond = nd;
                                ndSecond.Tag = 1000;
                                ndPair.ndSecond = ndSecond;
                                ndPair.ndTopSecond = ndTopPart.ndNode;
                            }
                        }
                    }
                }
            }
            return ndPair;
        }
        /// <summary>
        /// 为特定节点的同层兄弟节点附加特定水平方向上的偏移
        /// </summary>
        /// <param name="ndCurrNode"></param>
        /// <param name="xGap"></param>
        /// <param name="nType"></param>
        /// <returns></returns>
        private int HorMoveBroInSameLevelForSpecNode(Node ndCurrNode, int xGap, int nType)
        {
            int n = 0;
            int i;
            int nLevelCurr = Convert.ToInt32(ndCurrNode.Properties["Level"].Value);
            int nXCurr = 0;
            int nXOther = 0;
            int counter = -1;
            nXCurr = Convert.ToInt32(ndCurrNode.Location.X);
            foreach (Node nd in this.workspaceCaseFlow.Nodes)
            {
                if (nd.Properties["Level"] != null)
                {
                    counter = -1;
                    if (nd.Properties["Type"].Value != null)
                    {
                        counter = Convert.ToInt32(nd.Properties["Type"].Value);
                    }
                    i = Convert.ToInt32(nd.Properties["Level"].Value);
                    if (i == nLevelCurr && counter >= 0)
                    {
                        nXOther = Convert.ToInt32(nd.Location.X);
                        if (nType == 0)
                        {
                            if (nXCurr > nXOther)
                            {
                                HorMoveSpecNodeAndSonNode(nd, xGap);
                                n++;
                            }
                        }
                        else
                        {
                            if (nXCurr < nXOther)
                            {
                                HorMoveSpecNodeAndSonNode(nd, xGap);
                                n++;
                            }
                        }
                    }
                }
            }
            return n;
        }
        /// <summary>
        /// 获得指定节点对应的门节点
        /// </summary>
        /// <param name="ndCurr"></param>
        /// <param name="nState"></param>
        /// <returns></returns>
        private Node GetGateNodeForSpecNode(Node ndCurr, ref int nState)
        {
            Node.LinksCollection nodeLinks = ndCurr.OutLinks;
            int nNumber;
            Link linkOutCurr;
            Node ndResult = new Node();
            ndResult.Tag = -1;
            nNumber = nodeLinks.Count;
            if (nNumber > 0)
            {
                linkOutCurr = nodeLinks[0];
                ndResult = linkOutCurr.Dst;
                nState = 1;
            }
            return ndResult;
        }
        /// <summary>
        /// 工作区中是否有同名的节点
        /// </summary>
        /// <param name="sName"></param>
        /// <returns></returns>
        private bool IfHaveNodeWithSameName(string sName)
        {
            bool bResult = false;
            string sNameTemp;
            foreach (Node ndCurr in workspaceCaseFlow.Nodes)
            {
                sNameTemp = ndCurr.Text;
                if (sNameTemp == sName)
                {
                    bResult = true;
                    break;
                }
            }
            return bResult;
        }
        /// <summary>
        /// 通过序号获得操作符串
        /// </summary>
        /// <param name="emFuHaoType"></param>
        /// <returns></returns>
        private static string GetFuHaoNameByIndex(Constants.YtFuHaoType emFuHaoType)
        {
            string sRetStr = "";
            switch (emFuHaoType)
            {
                case Constants.YtFuHaoType.YT_FUNUSE_OPERATOR:
                    {
                        sRetStr = Constants.YT_FUNUSE_OPERATOR_STR;
                        break;
                    }
                case Constants.YtFuHaoType.YT_ELEM_OPERATOR:
                    {
                        sRetStr = Constants.YT_ELEM_OPERATOR_STR;
                        break;
                    }
                case Constants.YtFuHaoType.YT_CONTRA_OPERATOR:
                    {
                        sRetStr = Constants.YT_CONTRA_OPERATOR_STR;
                        break;
                    }
                case Constants.YtFuHaoType.YT_BIT_CONTRA_OPERATOR:
                    {
                        sRetStr = Constants.YT_BIT_CONTRA_OPERATOR_STR;
                        break;
                    }
                case Constants.YtFuHaoType.YT_MUL_OPERATOR:
                    {
                        sRetStr = Constants.YT_MUL_OPERATOR_STR;
                        break;
                    }
                case Constants.YtFuHaoType.YT_DIV_OPERATOR:
                    {
                        sRetStr = Constants.YT_DIV_OPERATOR_STR;
                        break;
                    }
                case Constants.YtFuHaoType.YT_MOD_OPERATOR:
                    {
                        sRetStr = Constants.YT_MOD_OPERATOR_STR;
                        break;
                    }
                case Constants.YtFuHaoType.YT_ADD_OPERATOR:
                    {
                        sRetStr = Constants.YT_ADD_OPERATOR_STR;
                        break;
                    }
                case Constants.YtFuHaoType.YT_SUB_OPERATOR:
                    {
                        sRetStr = Constants.YT_SUB_OPERATOR_STR;
                        break;
                    }
                case Constants.YtFuHaoType.YT_BIGGER_OPERATOR:
                    {
                        sRetStr = Constants.YT_BIGGER_OPERATOR_STR;
                        break;
                    }
                case Constants.YtFuHaoType.YT_SMALLER_OPERATOR:
                    {
                        sRetStr = Constants.YT_SMALLER_OPERATOR_STR;
                        break;
                    }
                case Constants.YtFuHaoType.YT_EUQUAL_OR_BIGGER_OPERATOR:
                    {
                        sRetStr = Constants.YT_EUQUAL_OR_BIGGER_OPERATOR_STR;
                        break;
                    }
                case Constants.YtFuHaoType.YT_EUQUAL_OR_SMALLER_OPERATOR:
                    {
                        sRetStr = Constants.YT_EUQUAL_OR_SMALLER_OPERATOR_STR;
                        break;
                    }
                case Constants.YtFuHaoType.YT_EQUAL_OPERATOR:
                    {
                        sRetStr = Constants.YT_EQUAL_OPERATOR_STR;
                        break;
                    }
                case Constants.YtFuHaoType.YT_NOT_EQUAL_OPERATOR:
                    {
                        sRetStr = Constants.YT_NOT_EQUAL_OPERATOR_STR;
                        break;
                    }
                case Constants.YtFuHaoType.YT_BIT_AND_OPERATOR:
                    {
                        sRetStr = Constants.YT_BIT_AND_OPERATOR_STR;
                        break;
                    }
                case Constants.YtFuHaoType.YT_BIT_OR_OPERATOR:
                    {
                        sRetStr = Constants.YT_BIT_OR_OPERATOR_STR;
                        break;
                    }
                case Constants.YtFuHaoType.YT_AND_OPERATOR:
                    {
                        sRetStr = Constants.YT_AND_OPERATOR_STR;
                        break;
                    }
                case Constants.YtFuHaoType.YT_OR_OPERATOR:
                    {
                        sRetStr = Constants.YT_OR_OPERATOR_STR;
                        break;
                    }
                case Constants.YtFuHaoType.YT_ASSIGN_OPERATOR:
                    {
                        sRetStr = Constants.YT_ASSIGN_OPERATOR_STR;
                        break;
                    }
            }
            return sRetStr;
        }
        /// <summary>
        /// 创建一个基本操作符节点
        /// </summary>
        /// <param name="emFuHaoType"></param>
        /// <returns></returns>
        public Node CreateBaseFuHaoNode(Constants.YtFuHaoType emFuHaoType)
        {
            bool bIfHaveValidNode = false;
            Point pt = new Point(300, 300);
            Node ndSel = null; //当前选中节点
            Node ndCurr = new Node(); //新创建节点
            foreach (Node ndCurrNode in workspaceCaseFlow.Nodes)
            {
                if (ndCurrNode.Selected)
                {
                    ndSel = ndCurrNode;
                    bIfHaveValidNode = true;
                    break;
                }
            }
            int nLevel;
            int nEventType = Convert.ToInt16(emFuHaoType);

            //创建新的操作符节点，操作数节点等，必须在创建线之后创建，否则线的起点与终点无法确定
            if (bIfHaveValidNode)
            {
                Link lnk = new Link();
                lnk.ArrowDst.Style = ArrowStyle.Arrow;//带压力方向的箭头
                lnk.Line.Style = m_lsLinkStyle;
                lnk.Selectable = false;//连线不能选中
                nLevel = Convert.ToInt32(ndSel.Properties["Level"].Value);
                string sNodeName = GetFuHaoNameByIndex(emFuHaoType);

                //找到该父节点的最近兄弟事件节点，并根据最近兄弟结点在该父节点的左、右情况，开始新节点的创建
                //为父节点找到兄弟节点
                //最近兄弟节点在父节点的左边，则新建节点的创建必须从最近兄弟节点开始
                //最近兄弟节点在父节点的右边。则新建节点创建位置x从父节点开始
                //为新创建节点附加连线时，必须从父节点发出
                pt.X = AutoOrgnizeSonEventsForAppend(ndSel, Constants.YtEventType.BASICEVENT);
                //被附加到节点的子节点个数
                pt.Y = GetLocYForNewNode(ndSel);
                ndCurr = pledit.CaseObjects.ExpCaseNodes.CreateBaseNode(workspaceCaseFlow, nLevel + 1, pt, sNodeName, 0, nEventType, "");
                workspaceCaseFlow.AddLink(lnk, ndSel, ndCurr);
                AutoLayoutForAppend();

            }
            else
            {
                int nNodeCount = workspaceCaseFlow.Nodes.Count;
                int x = 0;
                if (nNodeCount == 0)
                {
                    string sNodeName = GetFuHaoNameByIndex(emFuHaoType);
                    x = workspaceCaseFlow.Width;
                    pt.X = x / 2 - Constants.YT_EVENT_NODE_WIDTH / 2;
                    pt.Y = 50;
                    ndCurr = pledit.CaseObjects.ExpCaseNodes.CreateBaseNode(workspaceCaseFlow, 1, pt, sNodeName, 0, nEventType, "");
                }
            }
            if (ndSel != null)
            {
                ndSel.Selected = false;
            }
            ndCurr.Selected = true;
            ExpProjectInfo.Instance.mainForm.SetMenuState(Constants.YtOperation.YTACTIVATETREENODE, 0);
            return ndCurr;
        }
        /// <summary>
        /// 刷新整个图形
        /// </summary>
        public void RefreshGraphNode()
        {
            List<Node> delNodeList = new List<Node>();//删除节点的集合
            List<Node> levelNodeList = new List<Node>();
            if (delNodeList.Count != 0)
            {
                foreach (Node ndCurr in delNodeList)
                {
                    ndCurr.Links.Clear();
                    workspaceCaseFlow.Nodes.Remove(ndCurr);
                }

                foreach (Node ndCurr in levelNodeList)
                {
                    pledit.CaseObjects.ExpCaseNodes.ConstructWaveLineToNode(workspaceCaseFlow, ndCurr);
                }
            }
        }
        /// <summary>
        /// 获得别名哈希表从一个相关项目字符串
        /// </summary>
        /// <param name="sAliasWholeStr"></param>
        /// <returns></returns>
        private Hashtable GetTableFromAliasListStr(string sAliasWholeStr)
        {
            Hashtable htAliasList = null;
            int i = 0;
            int j = 0;
            int jTemp = 0;
            string sID = "";
            string sAlias = "";
            string sTemp = "";
            int nLength = 0;
            i = sAliasWholeStr.IndexOf("&&", 0);
            while (i > 0)
            {
                sTemp = sAliasWholeStr.Substring(jTemp, i - jTemp);
                j = sTemp.IndexOf("==");
                sID = sTemp.Substring(0, j);
                nLength = sTemp.Length;
                sAlias = sTemp.Substring(j + 2, nLength - j - 2);
                if (htAliasList == null)
                {
                    htAliasList = new Hashtable();
                }
                htAliasList.Add(sID, sAlias);
                jTemp = i + 2;
                i = sAliasWholeStr.IndexOf("&&", jTemp);
            }
            nLength = sAliasWholeStr.Length;
            sTemp = sAliasWholeStr.Substring(jTemp, nLength - jTemp);
            j = sTemp.IndexOf("==");
            sID = sTemp.Substring(0, j);
            nLength = sTemp.Length;
            sAlias = sTemp.Substring(j + 2, nLength - j - 2);
            if (htAliasList == null)
            {
                htAliasList = new Hashtable();
            }
            htAliasList.Add(sID, sAlias);
            return htAliasList;
        }
        /// <summary>
        /// 是深度更深的一层：事件类型
        /// </summary>
        /// <param name="ndPre"></param>
        /// <param name="ndCurr"></param>
        /// <returns></returns>
        private bool IfRuntoDeeperLevel(Node ndPre, Node ndCurr)
        {
            bool bTrue = false;
            if (ndPre != null)
            {
                int nLevelPre = Convert.ToInt16(ndPre.Properties["Level"].Value);
                int nLevelCurr = Convert.ToInt16(ndCurr.Properties["Level"].Value);
                if (nLevelCurr > nLevelPre)
                {
                    bTrue = true;
                }
            }
            else
            {
                bTrue = true;
            }
            return bTrue;
        }
        /// <summary>
        /// 清除节点
        /// </summary>
        public void ClearSelNode()
        {
            workspaceCaseFlow.SelectedItems.Clear();
        }
        /// <summary>
        /// 缩放
        /// </summary>
        /// <param name="dZoomRate"></param>
        public void Zoom(float dZoomRate)
        {
            WorkspaceCaseFlow.Zoom = new Alrerel.Graph.Zoom(dZoomRate, dZoomRate);
        }
        /// <summary>
        /// 判断节点关系，0：表示两个是同一个，1：目标的子节点，2：目标的父节点，-1：无关系
        /// </summary>
        /// <param name="ndCurrNode"></param>
        /// <param name="ndTargetNode"></param>
        /// <returns></returns>
        public int GetNodeRelation(Node ndCurrNode, Node ndTargetNode)
        {
            int nReturn = -1;
            Link currLinkCurr = new Link();
            Node.LinksCollection nodeLinksInPre = ndCurrNode.InLinks;
            int nInLinkCount = nodeLinksInPre.Count;
            Node ndCurrPre = new Node();
            if (ndCurrNode == ndTargetNode)
            {
                nReturn = 0;
            }
            else
            {
                while (nInLinkCount > 0)
                {
                    currLinkCurr = nodeLinksInPre[0];
                    ndCurrPre = currLinkCurr.Org;
                    if (ndCurrPre == ndTargetNode)
                    {
                        nReturn = 1;
                        break;
                    }
                    else
                    {
                        nodeLinksInPre = ndCurrPre.InLinks;
                        nInLinkCount = nodeLinksInPre.Count;
                    }
                }
                if (nReturn < 0)
                {
                    nodeLinksInPre = ndTargetNode.InLinks;
                    nInLinkCount = nodeLinksInPre.Count;
                    while (nInLinkCount > 0)
                    {
                        currLinkCurr = nodeLinksInPre[0];
                        ndCurrPre = currLinkCurr.Org;
                        if (ndCurrPre == ndCurrNode)
                        {
                            nReturn = 2;
                            break;
                        }
                        else
                        {
                            nodeLinksInPre = ndCurrPre.InLinks;
                            nInLinkCount = nodeLinksInPre.Count;
                        }
                    }
                }
            }
            return nReturn;
        }
        /// <summary>
        /// 获得选择节点的序号
        /// </summary>
        /// <returns></returns>
        public int GetSelectedNodeIndex()
        {
            int nReturn = -1;
            int nSelCount = -1;
            nSelCount = this.workspaceCaseFlow.SelectedItems.Count;
            if (nSelCount > 0)
            {
                Node ndSel = (Node)this.workspaceCaseFlow.SelectedItems[0];
                nReturn = ndSel.Index;
            }
            return nReturn;
        }
        /// <summary>
        /// 工作区中删除指定节点的树
        /// </summary>
        /// <param name="ndCurrNode"></param>
        private void DelSubTree(Node ndCurrNode)
        {
            Node ndNext;
            Node.LinksCollection linksOut = ndCurrNode.OutLinks;
            int nNumberOut = linksOut.Count;
            List<Node> ltDelNode = new List<Node>();
            if (nNumberOut > 0)
            {
                foreach (Link linkCurr in linksOut)
                {
                    ndNext = linkCurr.Dst;
                    DelSubTree(ndNext);
                }
                foreach (Node ndCurr in ndCurrNode.Children)
                {
                    ltDelNode.Add(ndCurr);
                }
                foreach (Node ndCurr in ltDelNode)
                {
                    this.WorkspaceCaseFlow.Nodes.Remove(ndCurr);
                }
                this.WorkspaceCaseFlow.Nodes.Remove(ndCurrNode);
            }
            else
            {
                foreach (Node ndCurr in ndCurrNode.Children)
                {
                    ltDelNode.Add(ndCurr);
                }
                foreach (Node ndCurr in ltDelNode)
                {
                    this.WorkspaceCaseFlow.Nodes.Remove(ndCurr);
                }
                this.WorkspaceCaseFlow.Nodes.Remove(ndCurrNode);
            }
        }
        /// <summary>
        /// 获得指定名称的节点
        /// </summary>
        /// <param name="sNodeName"></param>
        /// <returns></returns>
        public List<Node> GetNodeListWithSameName(string sNodeName)
        {
            List<Node> ltResult = new List<Node>();
            string sNameTemp;
            foreach (Node ndCurr in this.WorkspaceCaseFlow.Nodes)
            {
                sNameTemp = ndCurr.Text;
                if (sNameTemp == sNodeName)
                {
                    ltResult.Add(ndCurr);
                }
            }
            return ltResult;
        }
        public int GetPIndex()
        {
            Random rnd = new Random(Guid.NewGuid().GetHashCode());
            int nResult = rnd.Next();
            while (nResult == 0)
            {
                nResult = rnd.Next();
            }
            return nResult;
        }

        private double GetARandVal(double lam)
        {
            Random rnd = new Random(Guid.NewGuid().GetHashCode());
            double fResult = rnd.NextDouble();
            while (fResult == 0)
            {
                fResult = rnd.NextDouble();
            }
            return fResult;
        }

        /// <summary>
        /// 判断指定节点是否为某一个节点的后代
        /// </summary>
        /// <param name="ndCurrNode"></param>
        /// <param name="ndAnceNode"></param>
        /// <returns></returns>
        private bool IfPostOfSpecNode(Node ndCurrNode, Node ndAnceNode)
        {
            bool bRet = false;
            Node.LinksCollection nodeLinksInGate;
            int nNumberGateIn = 0;
            nodeLinksInGate = ndCurrNode.InLinks;
            nNumberGateIn = nodeLinksInGate.Count;
            if (nNumberGateIn > 0)
            {
                Link linkTemp = nodeLinksInGate[0];
                Node ndGateFather = linkTemp.Org;
                if (ndGateFather.Index == ndAnceNode.Index)
                {
                    bRet = true;
                }
                else
                {
                    bRet = IfPostOfSpecNode(ndGateFather, ndAnceNode);
                }
            }
            return bRet;
        }
        /// <summary>
        /// 获得第一个出现的同名元素
        /// </summary>
        /// <param name="sNodeName"></param>
        /// <returns></returns>
        public Node GetFirstNodeWithSpecName(string sNodeName)
        {
            Node ndRet = new Node();
            string sNameTemp;
            foreach (Node ndCurr in this.WorkspaceCaseFlow.Nodes)
            {
                sNameTemp = ndCurr.Text;
                if (sNameTemp == sNodeName)
                {
                    ndRet = ndCurr;
                    break;
                }
            }
            return ndRet;
        }
        /// <summary>
        /// 装入子树
        /// </summary>
        /// <returns></returns>
        public int LoadSonTree()
        {
            int nResult = 0;
            int nType = -1;
            int nEventType = -1;
            foreach (Node nd in this.WorkspaceCaseFlow.Nodes)
            {
                if (nd.Properties["NodeType"].Value != null)
                {
                    nType = Convert.ToInt32(nd.Properties["NodeType"].Value);
                    if (nType == 0)
                    {
                        nEventType = Convert.ToInt32(nd.Properties["EventType"].Value);
                        //特定事件
                        if (nEventType == 4)
                        {
                            ExpMenuStripAndToolbarUtils.LoadSpecTreeByName(nd.Text, 0);
                        }
                    }
                }
            }
            return nResult;
        }
        /// <summary>
        /// 设置产品状态
        /// </summary>
        /// <param name="nState"></param>
        public void SetPrdState(int nState)
        {
            m_nPrdState = nState;
        }
        /// <summary>
        /// 获得子事件列表
        /// </summary>
        /// <param name="ndCurrEvent"></param>
        /// <returns></returns>
        private List<Node> GetSonEventList(Node ndCurrEvent)
        {
            List<Node> ltResult = new List<Node>();
            Node.LinksCollection nodeLinksCollection = ndCurrEvent.OutLinks;
            if (nodeLinksCollection.Count == 1)
            {
                Node ndGate = nodeLinksCollection[0].Dst;
                int nTypeTemp = Convert.ToInt32(ndGate.Properties["GateType"].Value);
                Node.LinksCollection linksGateOut = ndGate.OutLinks;
                int nNNodeCounter = 0;
                //只需要取得子事件信息，所以门的节点不用加入
                foreach (Link linkCurr in linksGateOut)
                {
                    if (nNNodeCounter == 0)
                    {
                        if (nTypeTemp != 4
                            && nTypeTemp != 5
                            && nTypeTemp != 6)
                        {
                            ltResult.Add(linkCurr.Dst);
                        }
                    }
                    else
                    {
                        ltResult.Add(linkCurr.Dst);
                    }
                    ++nNNodeCounter;
                }
            }
            return ltResult;
        }
        /// <summary>
        /// 得到节点的父节点
        /// </summary>
        /// <param name="ndCurr"></param>
        /// <returns></returns>
        private Node GetParentNode(Node ndCurr)
        {
            Node ndRetVal = null;
            int nIndex = ndCurr.Index;//节点序号
            if (nIndex > 0)
            {
                Link linkFirstIn = ndCurr.InLinks[0];//获取第一个连接线
                ndRetVal = linkFirstIn.Org;
            }
            return ndRetVal;
        }
        /// <summary>
        /// 是否有相同的哈希表
        /// </summary>
        /// <param name="htFirstList"></param>
        /// <param name="hSecondList"></param>
        /// <returns></returns>
        private bool IfSameHashList(Hashtable htFirstList, Hashtable hSecondList)
        {
            bool bTrue = true;
            if (htFirstList.Count == hSecondList.Count)
            {
                foreach (int i in htFirstList.Keys)
                {
                    if (!hSecondList.ContainsKey(i))
                    {
                        bTrue = false;
                        break;
                    }
                }
            }
            else
            {
                bTrue = false;
            }
            return bTrue;
        }
        /// <summary>
        /// 获得父亲节点
        /// </summary>
        /// <param name="ndCurr"></param>
        /// <returns></returns>
        private Node GetFatherNode(Node ndCurr)
        {
            Node ndRet = new Node();
            Node.LinksCollection nodeLinksIn = ndCurr.InLinks;
            ndRet.Tag = -1;
            if (nodeLinksIn != null)
            {
                int nNumberIn = nodeLinksIn.Count;
                ndRet.Tag = -1;
                if (nNumberIn > 0)
                {
                    Link linkInFirst = nodeLinksIn[0];
                    ndRet = linkInFirst.Org;
                    ndRet.Tag = 1000;
                }
            }
            return ndRet;
        }
        /// <summary>
        /// 为事件节点附加后代节点
        /// </summary>
        /// <param name="ndCurr"></param>
        /// <param name="emEventType"></param>
        /// <returns></returns>
        private int AutoOrgnizeSonEventsForAppend(Node ndCurr, Constants.YtEventType emEventType)
        {
            int nXResult = 0;
            Node.LinksCollection nodeLinksOut = ndCurr.OutLinks;
            int nNumberOut;
            NodePair ndSonPair = GetNearestCousionNode(ndCurr);
            Node ndInnerTemp = ndSonPair.ndFirst;//在左边
            Node ndOuterTemp = ndSonPair.ndSecond;//在右边
            int nXInner, nXGap, nXOuter;
            Node ndTempTopPart;
            Node ndTopFirst;
            Node ndTopSecond;
            PointF ptTemp;
            int nWidthAdd = Constants.YT_EVENT_NODE_WIDTH + Constants.YT_BROTHER_EVENT_GAP;
            nNumberOut = nodeLinksOut.Count;
            int nSinglePlus = nWidthAdd / (nNumberOut + 1);
            //父节点已有子节点：nXResult为子节点最右侧的横坐标加上节点宽度与间距
            if (nNumberOut > 0)
            {
                Node ndFirstSon;
                //获得父节点的第一个子节点
                Link linkTempLeftMost = nodeLinksOut[0];
                Node ndLeftMostSon = linkTempLeftMost.Dst;
                int nGoLeft = (int)ndLeftMostSon.Location.X - nSinglePlus;
                ndFirstSon = new Node();
                if ((int)ndInnerTemp.Tag > 0)//获得左边兄弟节点后，判断其是否有效，有效则：x坐标移位到左兄弟节点。
                {
                    ptTemp = ndInnerTemp.Location;
                    nXInner = (int)ptTemp.X;
                    nXGap = nXInner + Constants.YT_EVENT_NODE_WIDTH + Constants.YT_BROTHER_EVENT_GAP - nGoLeft;
                    if (nXGap > 0)
                    {
                        ndTempTopPart = ndSonPair.ndTopFirst;
                        if ((int)ndTempTopPart.Tag > 0)
                        {
                            if (nXGap < nSinglePlus)
                            {
                                HorMoveSpecNodeAndSonNode(ndTempTopPart, -nSinglePlus);
                                HorMoveBroInSameLevelForSpecNode(ndTempTopPart, -nSinglePlus, 0);
                            }
                            else
                            {
                                HorMoveSpecNodeAndSonNode(ndTempTopPart, -nSinglePlus - nXGap);
                                HorMoveBroInSameLevelForSpecNode(ndTempTopPart, -nSinglePlus - nXGap, 0);
                            }
                        }
                    }
                }
                //ndCurr 保持不动
                foreach (Link linkCurr in nodeLinksOut)//移动所有的子节点
                {
                    ndFirstSon = linkCurr.Dst;
                    HorMoveSpecNodeAndSonNode(ndFirstSon, -nSinglePlus);
                }
                ptTemp = ndFirstSon.Location;
                nXResult = (int)ptTemp.X + nWidthAdd;
                if ((int)ndOuterTemp.Tag > 0)
                {
                    ptTemp = ndOuterTemp.Location;
                    nXOuter = (int)ptTemp.X;
                    nXGap = nXOuter - Constants.YT_EVENT_NODE_WIDTH - Constants.YT_BROTHER_EVENT_GAP - nXResult;
                    if (nXGap < 0)
                    {
                        ndTopSecond = ndSonPair.ndTopSecond;
                        if ((int)ndTopSecond.Tag > 0)
                        {
                            HorMoveSpecNodeAndSonNode(ndTopSecond, nSinglePlus);
                            //可以确定ndOuterTemp就是一个Gate事件节点，检查所有与此同层的Event节点
                            HorMoveBroInSameLevelForSpecNode(ndTopSecond, nSinglePlus, 1);
                        }
                    }
                }
            }
            else
            {
                ptTemp = ndCurr.Location;
                int nXBase = (int)ptTemp.X;
                if ((int)ndInnerTemp.Tag > 0)
                {
                    ptTemp = ndInnerTemp.Location;
                    nXInner = (int)ptTemp.X;
                    nXGap = nXInner + Constants.YT_EVENT_NODE_WIDTH + Constants.YT_BROTHER_EVENT_GAP - nXBase;
                    if (nXGap > 0)
                    {
                        ndTopFirst = ndSonPair.ndTopFirst;
                        if ((int)ndTopFirst.Tag > 0)
                        {
                            if (nXGap < nSinglePlus)
                            {
                                HorMoveSpecNodeAndSonNode(ndTopFirst, -nSinglePlus);
                                HorMoveBroInSameLevelForSpecNode(ndTopFirst, -nSinglePlus, 0);
                            }
                            else
                            {
                                HorMoveSpecNodeAndSonNode(ndTopFirst, -nSinglePlus - nXGap);
                                HorMoveBroInSameLevelForSpecNode(ndTopFirst, -nSinglePlus - nXGap, 0);
                            }
                        }
                    }
                }
                if ((int)ndOuterTemp.Tag > 0)
                {
                    ptTemp = ndOuterTemp.Location;
                    nXOuter = (int)ptTemp.X;
                    nXGap = nXOuter - Constants.YT_EVENT_NODE_WIDTH - Constants.YT_BROTHER_EVENT_GAP - nXBase;
                    if (nXGap < 0)
                    {
                        ndTopSecond = ndSonPair.ndTopSecond;
                        if ((int)ndTopSecond.Tag > 0)
                        {
                            HorMoveSpecNodeAndSonNode(ndTopSecond, nSinglePlus);
                            HorMoveBroInSameLevelForSpecNode(ndTopSecond, nSinglePlus, 1);
                        }
                    }
                }
                ptTemp = ndCurr.Location;
                nXResult = (int)ptTemp.X;
            }
            return nXResult;
        }
        /// <summary>
        /// 获得子节点子表
        /// </summary>
        /// <param name="ndCurrEvent"></param>
        /// <returns></returns>
        private List<Node> GetSonList(Node ndCurrEvent)
        {
            List<Node> ltResult = new List<Node>();
            Node.LinksCollection nodeLinksCollection = ndCurrEvent.OutLinks;
            if (nodeLinksCollection != null)
            {
                Node ndTarget;
                int nCounter = 0;
                foreach (Link linkCurr in nodeLinksCollection)
                {
                    if (nCounter == 0)
                    {
                        ndTarget = linkCurr.Dst;
                        ltResult.Add(ndTarget);
                    }
                    else
                    {
                        ndTarget = linkCurr.Dst;
                        ltResult.Add(ndTarget);
                    }
                    ++nCounter;
                }
            }
            return ltResult;
        }
        /// <summary>
        /// 获得祖先兄弟节点
        /// </summary>
        /// <param name="ndLeft"></param>
        /// <param name="ndRight"></param>
        /// <returns></returns>
        private Node GetAnceYongBrother(Node ndLeft, Node ndRight)
        {
            Node ndResult = null;
            Node ndFatherLeft;
            Node ndFatherRight = null;
            int nSaveFatherIndex = -1;
            ndFatherLeft = GetFatherNode(ndLeft);
            ndFatherRight = GetFatherNode(ndRight);
            while (ndFatherLeft.Index != ndFatherRight.Index)
            {
                nSaveFatherIndex = ndFatherRight.Index;
                ndFatherLeft = GetFatherNode(ndFatherLeft);
                ndFatherRight = GetFatherNode(ndFatherRight);
                if (ndFatherLeft == null || ndFatherRight == null)
                {
                    break;
                }
            }
            if (ndFatherLeft.Index == ndFatherRight.Index && nSaveFatherIndex >= 0)
            {
                ndResult = this.WorkspaceCaseFlow.Nodes[nSaveFatherIndex];
            }
            return ndResult;
        }
        /// <summary>
        /// 布局某一层
        /// </summary>
        /// <param name="nLevel"></param>
        /// <param name="ltCurrLevelNode"></param>
        /// <returns></returns>
        private List<Node> LayoutOneLevel(int nLevel, List<Node> ltCurrLevelNode)
        {
            List<Node> ltResult = new List<Node>();
            Node ndLeftMotherNode = new Node();
            int j, i;
            List<Node> ltCurrSon;
            int nCounter = 0;
            int nXPre;
            int nGoLeft;
            int nXCurr, nXGap;
            Node ndAnceYong;
            foreach (Node ndCurrOutNode in ltCurrLevelNode)
            {
                if (nCounter > 0) //从第二个开始，第一个作为参考节点
                {
                    nXPre = (int)(ndLeftMotherNode.Location.X + ndLeftMotherNode.Rect.Width);
                    nXCurr = (int)ndCurrOutNode.Location.X;
                    nXGap = nXCurr - nXPre;
                    if (nXGap < Constants.YT_BROTHER_EVENT_GAP)
                    {
                        nGoLeft = Constants.YT_BROTHER_EVENT_GAP - nXGap;
                        ndAnceYong = GetAnceYongBrother(ndLeftMotherNode, ndCurrOutNode);
                        if (ndAnceYong != null)
                        {
                            HorMoveSpecNodeAndSonNode(ndAnceYong, nGoLeft);
                            HorMoveBroInSameLevelForSpecNode(ndAnceYong, nGoLeft, 1);
                        }
                        else
                        {
                            HorMoveSpecNodeAndSonNode(ndCurrOutNode, nGoLeft);
                            HorMoveBroInSameLevelForSpecNode(ndCurrOutNode, nGoLeft, 1);
                        }
                    }
                }
                ltCurrSon = GetSonList(ndCurrOutNode);
                for (j = ltCurrSon.Count, i = 0; i < j; i++)
                {
                    ltResult.Add(ltCurrSon[i]);
                }
                ndLeftMotherNode = ndCurrOutNode;
                ++nCounter;
            }
            return ltResult;
        }
        /// <summary>
        /// 重新布局父节点
        /// </summary>
        /// <param name="nSonCount"></param>
        /// <param name="ndMostLeft"></param>
        /// <param name="ndMostRight"></param>
        /// <param name="nCurrLevel"></param>
        private void ReLayoutMotherNode(int nSonCount, Node ndMostLeft, Node ndMostRight, int nCurrLevel)
        {
            Node ndMotherCurr = GetFatherNode(ndMostLeft);
            PointF ptTemp;
            PointF ptNew = new PointF(100, 100);
            List<Node> ltTemp = (List<Node>)m_htLevelNodeList[(nCurrLevel - 1)];
            Node ndPre = null;
            Node ndNext = null;
            int nCountLevel = ltTemp.Count;
            int i = 0;
            Node ndCurr;
            bool bInvalidPostionGap = false;
            int nWayDirType = -1;  //取值：0 表示往左移，1 表示往右移
            int nMoveGap = 0;
            ndMotherCurr = workspaceCaseFlow.Nodes[ndMotherCurr.Index];
            for (i = 0; i < nCountLevel; i++)
            {
                ndCurr = ltTemp[i];
                if (ndCurr.Index == ndMotherCurr.Index)
                {
                    break;
                }
            }
            ndMostLeft = workspaceCaseFlow.Nodes[ndMostLeft.Index];
            if (nSonCount == 1)
            {
                ptNew.X = ndMostLeft.Location.X + ndMostLeft.Rect.Width / 2 - ndMotherCurr.Rect.Width / 2;
                if (ptNew.X < 0)
                {
                    ptNew.X = 0;
                }
            }
            else //necessarily nSonCount > 1
            {
                ndMostRight = workspaceCaseFlow.Nodes[ndMostRight.Index];
                ptNew.X = (ndMostLeft.Location.X + ndMostRight.Location.X + ndMostRight.Rect.Width) / 2 - ndMotherCurr.Rect.Width / 2;
            }
            if (nCountLevel > 1)
            {
                bInvalidPostionGap = false;
                if (i == 0)
                {
                    ndNext = (Node)ltTemp[i + 1];
                    if (ptNew.X + ndMotherCurr.Rect.Width + Constants.YT_BROTHER_EVENT_GAP > ndNext.Location.X)
                    {
                        bInvalidPostionGap = false;
                        nWayDirType = 1;
                        nMoveGap = (int)(ptNew.X + ndMotherCurr.Rect.Width + Constants.YT_BROTHER_EVENT_GAP - ndNext.Location.X);
                    }
                    else
                    {
                        bInvalidPostionGap = true;
                    }
                }
                else if (i == nCountLevel - 1)//第二种情况：最右端的儿节点前移，
                {
                    ndPre = (Node)ltTemp[i - 1];
                    if (ndPre.Location.X + ndPre.Rect.Width + Constants.YT_BROTHER_EVENT_GAP > ptNew.X)
                    {
                        bInvalidPostionGap = false;
                        nWayDirType = 0;
                        nMoveGap = (int)(ptNew.X - (ndPre.Location.X + ndPre.Rect.Width + Constants.YT_BROTHER_EVENT_GAP));
                    }
                    else
                    {
                        bInvalidPostionGap = true;
                    }
                }
                else
                {
                    ndPre = (Node)ltTemp[i - 1];
                    if (ndPre.Location.X + ndPre.Rect.Width + Constants.YT_BROTHER_EVENT_GAP > ptNew.X)
                    {
                        bInvalidPostionGap = false;
                    }
                    else
                    {
                        ndNext = (Node)ltTemp[i + 1];
                        if (ptNew.X + ndMotherCurr.Rect.Width + Constants.YT_BROTHER_EVENT_GAP > ndNext.Location.X)
                        {
                            bInvalidPostionGap = false;
                        }
                        else
                        {
                            bInvalidPostionGap = true;
                        }
                    }
                }
                if (bInvalidPostionGap)
                {
                    ptTemp = ndMotherCurr.Location;
                    ptNew.Y = ptTemp.Y;
                    ndMotherCurr.Location = ptNew;
                    return;
                }
                if (nMoveGap != 0)
                {
                    ptTemp = ndMotherCurr.Location;
                    ptNew.Y = ptTemp.Y;
                    ndMotherCurr.Location = ptNew;
                    HorMoveBroInSameLevelForSpecNode(ndMotherCurr, nMoveGap, nWayDirType);
                }
            }
            else if (nCountLevel == 1)
            {
                ptTemp = ndMotherCurr.Location;
                ptNew.Y = ptTemp.Y;
                ndMotherCurr.Location = ptNew;
            }
        }
        /// <summary>
        /// 重新布局
        /// </summary>
        /// <param name="nCurrLevel"></param>
        public void ReLayoutUpLevelNode(int nCurrLevel)
        {
            int nSonCount = 0;
            int nCountInDepth;
            int i;
            Node ndTemp;
            Node ndMostLeft = null;
            Node ndMostRight = null;
            Node ndSaveFather = null;
            Node ndFatherNew;
            List<Node> ltLevelCurr = (List<Node>)m_htLevelNodeList[nCurrLevel];
            nCountInDepth = ltLevelCurr.Count;
            for (i = 0; i < nCountInDepth; i++)
            {
                ndTemp = ltLevelCurr[i];
                ndFatherNew = GetFatherNode(ndTemp);
                if (ndSaveFather != null && ndFatherNew.Index != ndSaveFather.Index)
                {
                    ReLayoutMotherNode(nSonCount, ndMostLeft, ndMostRight, nCurrLevel);
                    ndMostLeft = ndTemp;
                    nSonCount = 0;
                    ndSaveFather = ndFatherNew;
                }
                else
                {
                    if (ndSaveFather == null)
                    {
                        ndSaveFather = ndFatherNew;
                        nSonCount = 0;
                        ndMostLeft = ndTemp;
                    }
                    else
                    {
                        ndMostRight = ndTemp;
                    }
                }
                ++nSonCount;
            }
            if (nCountInDepth > 0)
            {
                ReLayoutMotherNode(nSonCount, ndMostLeft, ndMostRight, nCurrLevel);
            }
            if (nCurrLevel > 1)
            {
                ReLayoutUpLevelNode(nCurrLevel - 1);
            }
        }
        /// <summary>
        /// 追加节点后自动布局
        /// </summary>
        /// <returns></returns>
        public int AutoLayoutForAppend()
        {
            int nResult = 0;
            List<Node> ltResult;
            int nCounter;
            int i = 0;

            ltResult = new List<Node>();
            m_htLevelNodeList.Clear();
            m_htLevelNodeList.Add(i, ltResult);
            nCounter = this.workspaceCaseFlow.Nodes.Count;
            if (nCounter > 1)
            {
                Node ndbase = this.workspaceCaseFlow.Nodes[0];
                ltResult.Add(ndbase);
                while (nCounter > 0)
                {
                    ltResult = LayoutOneLevel(i, ltResult);
                    nCounter = ltResult.Count;
                    ++i;
                    m_htLevelNodeList.Add(i, ltResult);
                }
                ReLayoutUpLevelNode(i);
            }
            return nResult;
        }
        /// <summary>
        /// 获得附加后代节点的定位坐标
        /// </summary>
        /// <param name="ndParEventNode"></param>
        /// <returns></returns>
        private int GetLocYForNewNode(Node ndParEventNode)
        {
            int nY = 0;
            Node.LinksCollection linksOut = ndParEventNode.OutLinks;
            Node ndLast;
            Link linkTemp;
            Node ndTopInner;
            Node ndTopOuter;
            int nLastIndex = linksOut.Count;
            int nYtemp;
            NodePair ndPair;
            if (nLastIndex > 0)
            {
                linkTemp = linksOut[nLastIndex - 1];
                ndLast = linkTemp.Dst;
                nY = (int)ndLast.Location.Y;
            }
            else
            {
                ndPair = GetNearestCousionNode(ndParEventNode);
                ndTopInner = ndPair.ndFirst;
                ndTopOuter = ndPair.ndSecond;
                if ((int)ndTopInner.Tag > 0)
                {
                    nY = (int)ndTopInner.Location.Y;
                }
                if (nY == 0)
                {
                    if ((int)ndTopOuter.Tag > 0)
                    {
                        nY = (int)ndTopOuter.Location.Y;
                    }
                }
                if (nY == 0)
                {
                    nYtemp = Convert.ToInt32(ndParEventNode.Location.Y) + Convert.ToInt32(ndParEventNode.Rect.Height);
                    nY = nYtemp + Constants.YT_EXP_TREE_LEVELHEITH;
                }
            }
            return nY;
        }
        /// <summary>
        /// 创建基本操作数节点
        /// </summary>
        /// <param name="nLevel"></param>
        /// <param name="pt"></param>
        /// <param name="sNodeName"></param>
        /// <param name="nType"></param>
        /// <param name="sNote"></param>
        /// <param name="otOperantType"></param>
        /// <returns></returns>
        private Node CreateBaseOperantNode(int nLevel, Point pt, string sNodeName, int nType, string sNote, Constants.YtOperantType otOperantType)
        {
            Node ndChild = null;
            ndChild = new Node(pt.X, pt.Y, Constants.YT_EVENT_NODE_WIDTH, Constants.YT_EVENT_NODE_HEIGHT, sNodeName);
            int nEventType = Convert.ToInt16(otOperantType);
            if (nType == 0)
            {
                ndChild.Shape.Style = ShapeStyle.RoundRectangle;
            }
            else
            {
                ndChild.Shape.Style = ShapeStyle.Vee;
            }
            ndChild.Tag = Constants.YtEventType.BASICEVENT;//暂时定义为基本事件类型
            ndChild.Tooltip = sNote;
            ndChild.Properties["Level"].Value = Convert.ToString(nLevel);
            ndChild.Properties["Type"].Value = "1"; //操作数节点
            ndChild.Properties["Style"].Value = Convert.ToString(nEventType);
            ndChild.LabelEdit = false;//标签不能去修改
            this.WorkspaceCaseFlow.Nodes.Add(ndChild);//将该节点添加到工作区画布上
            return ndChild;
        }
        /// <summary>
        /// 创建与当前选择节点相连的操作数节点
        /// </summary>
        /// <param name="sOperandStr"></param>
        /// <param name="otOperantType"></param>
        /// <returns></returns>
        public Node CreateOperantNode(string sOperandStr, Constants.YtOperantType otOperantType)
        {
            Node ndRet = null;
            //当前已选择节点（可被附加节点）
            bool bIfHaveValidNode = false;
            Point pt = new Point(300, 300);
            Node ndSel = new Node(); //当前选中节点
            Node ndCurr = new Node(); //新创建节点
            foreach (Node ndCurrNode in workspaceCaseFlow.Nodes)
            {
                if (ndCurrNode.Selected)
                {
                    ndSel = ndCurrNode;
                    bIfHaveValidNode = true;
                    break;
                }
            }
            int nLevel;
            //创建新的操作符节点，操作数节点等，必须在创建线之后创建，否则线的起点与终点无法确定
            if (bIfHaveValidNode)
            {
                Link lnk = new Link();
                nLevel = Convert.ToInt32(ndSel.Properties["Level"].Value);
                lnk.ArrowDst.Style = ArrowStyle.Arrow;//带压力方向的箭头
                lnk.Line.Style = m_lsLinkStyle;
                lnk.Selectable = false;//连线不能选中
                string sNodeName = sOperandStr;
                //找到该父节点的最近兄弟事件节点，并根据最近兄弟结点在该父节点的左、右情况，开始新节点的创建
                //为父节点找到兄弟节点
                //最近兄弟节点在父节点的左边，则新建节点的创建必须从最近兄弟节点开始
                //最近兄弟节点在父节点的右边。则新建节点创建位置x从父节点开始
                //为新创建节点附加连线时，必须从父节点发出
                pt.X = AutoOrgnizeSonEventsForAppend(ndSel, Constants.YtEventType.BASICEVENT);
                //被附加到节点的子节点个数
                pt.Y = GetLocYForNewNode(ndSel);
                ndCurr = CreateBaseOperantNode(nLevel + 1, pt, sNodeName, 1, "", otOperantType);
                workspaceCaseFlow.AddLink(lnk, ndSel, ndCurr);
                AutoLayoutForAppend();
                ndRet = ndCurr;
            }
            return ndRet;
        }
        /// <summary>
        /// 附加表达式节点
        /// </summary>
        /// <param name="ndCurr"></param>
        /// <param name="eNode"></param>
        private void AppendNodeStr(Node ndCurr, XmlElement eNode)
        {
            Node.LinksCollection linksOut = ndCurr.OutLinks;
            XmlElement eNext;
            int nOutLinkNumber = linksOut.Count;
            string sName;
            string sNote;
            int nType;
            string strEventType;
            Node ndNext;
            if (nOutLinkNumber > 0)
            {
                foreach (Link linkOut in linksOut)
                {
                    ndNext = linkOut.Dst;
                    sName = ndNext.Text;
                    sNote = ndNext.Tooltip;
                    nType = Convert.ToInt16(ndNext.Properties["Type"].Value);
                    if (nType == 0)
                    {
                        eNext = (XmlElement)eNode.AppendChild(m_xmlExp.CreateElement("Operator"));
                    }
                    else
                    {
                        eNext = (XmlElement)eNode.AppendChild(m_xmlExp.CreateElement("Operant"));
                    }
                    eNext.SetAttribute("Name", sName);
                    eNext.SetAttribute("Note", sNote);
                    if (nType == 0)
                    {
                        strEventType = Convert.ToString(ndNext.Properties["EnumIndex"].Value);
                        eNext.SetAttribute("EnumIndex", strEventType);
                    }
                    else
                    {
                        strEventType = Convert.ToString(ndNext.Properties["Style"].Value);
                        eNext.SetAttribute("Style", strEventType);
                    }
                    AppendNodeStr(ndNext, eNext);
                }
            }
        }
        /// <summary>
        /// 得到表达式树的XML字符串
        /// </summary>
        /// <returns></returns>
        public string GetSpacePureXmlStr()
        {
            string strXml = "";
            m_xmlExp.RemoveAll();
            XmlElement eNode = (XmlElement)m_xmlExp.AppendChild(this.m_xmlExp.CreateElement("ExpStr"));
            eNode.SetAttribute("Name", this.Text);
            Node ndFirst = this.WorkspaceCaseFlow.Nodes[0];
            XmlElement eFirst = (XmlElement)eNode.AppendChild(m_xmlExp.CreateElement("Operator"));
            eFirst.SetAttribute("Name", ndFirst.Text);
            eFirst.SetAttribute("Note", ndFirst.Tooltip);
            string strEventType = Convert.ToString(ndFirst.Properties["EnumIndex"].Value);
            eFirst.SetAttribute("EnumIndex", strEventType);
            AppendNodeStr(ndFirst, eFirst);
            StringBuilder sb = new StringBuilder();
            System.IO.StringWriter writer = new System.IO.StringWriter(sb);
            XmlTextWriter wr = new XmlTextWriter(writer);
            wr.Indentation = 1;
            wr.IndentChar = '\t';
            wr.Formatting = System.Xml.Formatting.Indented;
            m_xmlExp.WriteContentTo(wr);
            strXml = sb.ToString();
            return strXml;
        }
        /// <summary>
        /// 创建基本操作节点通过名字
        /// </summary>
        /// <param name="sFuHaoName"></param>
        /// <returns></returns>
        public Node CreateBaseFuHaoNodeByName(string sFuHaoName)
        {
            Node ndRet = null;
            bool bIfHaveValidNode = false;
            //当前已选择节点（可被附加节点）
            Point pt = new Point(300, 300);
            Node ndSel = null; //当前选中节点
            Node ndCurr = new Node(); //新创建节点
            foreach (Node ndCurrNode in workspaceCaseFlow.Nodes)
            {
                if (ndCurrNode.Selected)
                {
                    ndSel = ndCurrNode;
                    bIfHaveValidNode = true;
                    break;
                }
            }
            int nLevel;
            int nEventType = 0;
            //创建新的操作符节点
            if (bIfHaveValidNode)
            {
                Link lnk = new Link();
                lnk.ArrowDst.Style = ArrowStyle.Arrow;
                lnk.Line.Style = m_lsLinkStyle;
                lnk.Selectable = false;
                nLevel = Convert.ToInt32(ndSel.Properties["Level"].Value);
                //创建该新节点的步骤为：1.得到其父亲节点的目标位置（易并排）2.得到创建该节点所需的左右坐标偏差，以便创建左右兄弟节点
                string sNodeName = sFuHaoName;
                //找到该父节点的最近兄弟事件节点，并根据最近兄弟结点在该父节点的左、右情况，开始新节点的创建
                //为父节点找到兄弟节点
                //最近兄弟节点在父节点的左边，则新建节点的创建必须从最近兄弟节点开始
                //最近兄弟节点在父节点的右边。则新建节点创建位置x从父节点开始
                //为新创建节点附加连线时，必须从父节点发出
                pt.X = AutoOrgnizeSonEventsForAppend(ndSel, Constants.YtEventType.BASICEVENT);
                //被附加到节点的子节点个数
                pt.Y = GetLocYForNewNode(ndSel);
                nEventType = 0; //后台表达式中的节点
                ndCurr = pledit.CaseObjects.ExpCaseNodes.CreateBaseNode(
                    workspaceCaseFlow, nLevel + 1, pt, sNodeName, 0, nEventType, "");
                workspaceCaseFlow.AddLink(lnk, ndSel, ndCurr);
                AutoLayoutForAppend();
            }
            else
            {
                int nNodeCount = workspaceCaseFlow.Nodes.Count;
                int x = 0;
                if (nNodeCount == 0)
                {
                    x = workspaceCaseFlow.Width;
                    pt.X = x / 2 - Constants.YT_EVENT_NODE_WIDTH / 2;
                    pt.Y = 50;
                    ndCurr = pledit.CaseObjects.ExpCaseNodes.CreateBaseNode(workspaceCaseFlow,
                        1, pt, sFuHaoName, 0, nEventType, "");
                }
            }
            ndRet = ndCurr;
            return ndRet;
        }
        /// <summary>
        /// 通过节点装入函数使用子fomula节点
        /// </summary>
        /// <param name="sFunName"></param>
        /// <param name="xnFunNameNode"></param>
        /// <param name="ndCurrNode"></param>
        /// <returns></returns>
        private Node LoadFunUseNode(String sFunName, XmlNode xnFunNameNode, Node ndCurrNode)
        {
            Node ndRet = null;
            WorkspaceCaseFlow.BeginAction(1006);
            ndRet = CreateBaseFuHaoNodeByName(sFunName);
            ndCurrNode.Selected = false;
            ndRet.Selected = true;
            foreach (XmlNode xmlNodeSon in xnFunNameNode.ChildNodes)
            {
                XmlElement xmlNodeSonE = (XmlElement)xmlNodeSon;
                string name = xmlNodeSonE.GetAttribute("Name");
                int emOperantStyle = Convert.ToInt16(xmlNodeSonE.GetAttribute("Style"));
                Constants.YtOperantType otOperantType = (Constants.YtOperantType)emOperantStyle;
                Node ndSon = CreateOperantNode(name, otOperantType);
                ndSon.Selectable = false;
            }
            WorkspaceCaseFlow.EndAction();
            return ndRet;
        }
        /// <summary>
        /// 创建子节点
        /// </summary>
        /// <param name="xnCurrNode"></param>
        /// <param name="ndCurrNode"></param>
        /// <returns></returns>
        private int CreateSonNodes(XmlNode xnCurrNode, Node ndCurrNode)
        {
            int nRet = 0;
            XmlElement nodeE;
            string sName;
            string sNodeTypeName;
            int nEnumIndex = -1;
            Constants.YtFuHaoType emFuHaoType;
            Node ndSon;
            foreach (XmlNode xmlNodeSon in xnCurrNode.ChildNodes)
            {
                nodeE = (XmlElement)xmlNodeSon;
                sName = nodeE.GetAttribute("Name");
                sNodeTypeName = nodeE.Name;
                ndCurrNode.Selected = true;
                if (sNodeTypeName == "Operator")//用XML的依据
                {
                    nEnumIndex = Convert.ToInt16(nodeE.GetAttribute("EnumIndex"));
                    emFuHaoType = (Constants.YtFuHaoType)nEnumIndex;
                    if (emFuHaoType == Constants.YtFuHaoType.YT_FUNUSE_OPERATOR)
                    {
                        ndSon = LoadFunUseNode(sName, xmlNodeSon, ndCurrNode);
                    }
                    else
                    {
                        //自底向上创建子树的那种，都不可能把函数使用操作符也搞进去
                        ndSon = CreateBaseFuHaoNode(emFuHaoType);
                        ndCurrNode.Selected = false;
                        CreateSonNodes(xmlNodeSon, ndSon);
                    }
                }
                else
                {
                    int emOperantStyle = Convert.ToInt16(nodeE.GetAttribute("Style"));
                    Constants.YtOperantType otOperantType = (Constants.YtOperantType)emOperantStyle;
                    CreateOperantNode(sName, otOperantType);
                }
                ndCurrNode.Selected = false;
            }
            return nRet;
        }
        /// <summary>
        /// 通过纯的节点XML字符串装入表达式树
        /// </summary>
        /// <param name="sNodeXmlStr"></param>
        /// <returns></returns>
        public int LoadExpTreeByPureNodeXmlStr(String sNodeXmlStr)
        {
            int nRet = 0;
            XmlDocument xmlExpDoc = new XmlDocument();
            xmlExpDoc.XmlResolver = null;
            xmlExpDoc.LoadXml(sNodeXmlStr);
            XmlNode xnExpStr = xmlExpDoc.SelectSingleNode("ExpStr");
            int nTemp = xnExpStr.ChildNodes.Count;
            if (nTemp == 1)
            {
                int nEnumIndex;
                Constants.YtFuHaoType emFuHaoType;
                //表达式XML标签统一。
                foreach (XmlNode xnCurTempChild in xnExpStr.ChildNodes)
                {
                    XmlElement xnClildE = (XmlElement)xnCurTempChild;
                    string sNodeName = xnClildE.GetAttribute("Name");
                    nEnumIndex = Convert.ToInt16(xnClildE.GetAttribute("EnumIndex"));
                    emFuHaoType = (Constants.YtFuHaoType)nEnumIndex;
                    Node nd;
                    if (emFuHaoType == Constants.YtFuHaoType.YT_FUNUSE_OPERATOR)
                    {
                        nd = CreateBaseFuHaoNodeByName(sNodeName);
                    }
                    else
                    {
                        nd = CreateBaseFuHaoNode(emFuHaoType);
                    }
                    nd.Selected = true;
                    nRet = CreateSonNodes(xnCurTempChild, nd);
                    Item currItem = WorkspaceCaseFlow.SelectedItem;
                    if (currItem != null)
                    {
                        Node ndSelCurr = (Node)currItem;
                        ndSelCurr.Selected = false;
                    }
                    nd.Selected = true;
                    ExpProjectInfo.Instance.mainForm.SetMenuState(Constants.YtOperation.YTACTIVATETREENODE, 0);
                }
            }
            return nRet;
        }
        /// <summary>
        /// 获得指定操作符的操作数最小、最大个数
        /// </summary>
        /// <param name="fhOperator"></param>
        /// <param name="nMin"></param>
        /// <param name="nMax"></param>
        /// <returns></returns>
        private int GetOperatorOperantCount(Constants.YtFuHaoType fhOperator, ref int nMin, ref int nMax)
        {
            int nReturn = -1;
            switch (fhOperator)
            {
                case Constants.YtFuHaoType.YT_FUNUSE_OPERATOR:
                    {
                        nMin = 0;
                        nMax = -1;
                        break;
                    }
                case Constants.YtFuHaoType.YT_CAST_OPERATOR:
                    {
                        nMin = 2;
                        nMax = 2;
                        break;
                    }
                case Constants.YtFuHaoType.YT_CONTRA_OPERATOR:
                    {
                        nMin = 1;
                        nMax = 1;
                        break;
                    }
                case Constants.YtFuHaoType.YT_BIT_CONTRA_OPERATOR:
                    {
                        nMin = 1;
                        nMax = 1;
                        break;
                    }
                case Constants.YtFuHaoType.YT_MUL_OPERATOR:
                    {
                        nMin = 2;
                        nMax = -1;
                        break;
                    }
                case Constants.YtFuHaoType.YT_DIV_OPERATOR:
                    {
                        nMin = 2;
                        nMax = -1;
                        break;
                    }
                case Constants.YtFuHaoType.YT_MOD_OPERATOR:
                    {
                        nMin = 2;
                        nMax = -1;
                        break;
                    }
                case Constants.YtFuHaoType.YT_ADD_OPERATOR:
                    {
                        nMin = 2;
                        nMax = -1;
                        break;
                    }
                case Constants.YtFuHaoType.YT_SUB_OPERATOR:
                    {
                        nMin = 2;
                        nMax = -1;
                        break;
                    }
                case Constants.YtFuHaoType.YT_BIGGER_OPERATOR:
                    {
                        nMin = 2;
                        nMax = 2;
                        break;
                    }
                case Constants.YtFuHaoType.YT_SMALLER_OPERATOR:
                    {
                        nMin = 2;
                        nMax = 2;
                        break;
                    }
                case Constants.YtFuHaoType.YT_EUQUAL_OR_BIGGER_OPERATOR:
                    {
                        nMin = 2;
                        nMax = 2;
                        break;
                    }
                case Constants.YtFuHaoType.YT_EUQUAL_OR_SMALLER_OPERATOR:
                    {
                        nMin = 2;
                        nMax = 2;
                        break;
                    }
                case Constants.YtFuHaoType.YT_EQUAL_OPERATOR:
                    {
                        nMin = 2;
                        nMax = 2;
                        break;
                    }
                case Constants.YtFuHaoType.YT_NOT_EQUAL_OPERATOR:
                    {
                        nMin = 2;
                        nMax = 2;
                        break;
                    }
                case Constants.YtFuHaoType.YT_BIT_AND_OPERATOR:
                    {
                        nMin = 2;
                        nMax = -1;
                        break;
                    }
                case Constants.YtFuHaoType.YT_BIT_OR_OPERATOR:
                    {
                        nMin = 2;
                        nMax = -1;
                        break;
                    }
                case Constants.YtFuHaoType.YT_AND_OPERATOR:
                    {
                        nMin = 2;
                        nMax = -1;
                        break;
                    }
                case Constants.YtFuHaoType.YT_OR_OPERATOR:
                    {
                        nMin = 2;
                        nMax = -1;
                        break;
                    }
                case Constants.YtFuHaoType.YT_ASSIGN_OPERATOR:
                    {
                        nMin = 2;
                        nMax = 2;
                        break;
                    }
                default:
                    {
                        nMin = 2;
                        nMax = 2;
                        break;
                    }
            }
            return nReturn;
        }
        /// <summary>
        /// 判断后代子节点个数是否足够
        /// </summary>
        /// <param name="ndCurrNode"></param>
        /// <returns></returns>
        public bool IfSpecNodeHaveEnoughSonNodes(Node ndCurrNode)
        {
            bool bRet = false;
            int nNodeType = Convert.ToInt16(ndCurrNode.Properties["Type"].Value);
            int nEnumIndex;
            Constants.YtFuHaoType emFuHaoType;
            int nCurrMinCount = -1;
            int nCurrMaxCount = -1;
            if (nNodeType == 0)//操作符节点
            {
                Node.LinksCollection nodeLinksCurr = ndCurrNode.OutLinks;
                int nNumberOutLinks = nodeLinksCurr.Count;
                nEnumIndex = Convert.ToInt16(ndCurrNode.Properties["EnumIndex"].Value);
                emFuHaoType = (Constants.YtFuHaoType)nEnumIndex;
                if (emFuHaoType != Constants.YtFuHaoType.YT_FUNUSE_OPERATOR)
                {
                    GetOperatorOperantCount(emFuHaoType, ref nCurrMinCount, ref nCurrMaxCount);
                    if (nCurrMaxCount > 0 && nNumberOutLinks >= nCurrMaxCount)
                    {
                        bRet = true;
                    }
                }
                else
                {
                    bRet = true;
                }
            }
            else
            {
                bRet = true;
            }
            return bRet;
        }
        /// <summary>
        /// 判断指定节点是否缺少后代节点数
        /// </summary>
        /// <param name="ndCurrNode"></param>
        /// <returns></returns>
        public bool IfSpecNodeLackOfSonNodes(Node ndCurrNode)
        {
            bool bRet = false;
            int nNodeType = Convert.ToInt16(ndCurrNode.Properties["Type"].Value);
            int nEnumIndex;
            Constants.YtFuHaoType emFuHaoType;
            int nCurrMinCount = -1;
            int nCurrMaxCount = -1;
            if (nNodeType == 0)//操作符节点
            {
                Node.LinksCollection nodeLinksCurr = ndCurrNode.OutLinks;
                int nNumberOutLinks = nodeLinksCurr.Count;
                nEnumIndex = Convert.ToInt16(ndCurrNode.Properties["EnumIndex"].Value);
                emFuHaoType = (Constants.YtFuHaoType)nEnumIndex;
                GetOperatorOperantCount(emFuHaoType, ref nCurrMinCount, ref nCurrMaxCount);
                if (nCurrMinCount > 0 && nNumberOutLinks < nCurrMinCount)
                {
                    bRet = true;
                }
            }
            return bRet;
        }
        /// <summary>
        /// 判断当前选中节点是否有足够的子节点数目
        /// </summary>
        /// <returns></returns>
        public bool IfSelNodeHaveEnoughSonNodes()
        {
            bool bRet = false;
            Item selItem = workspaceCaseFlow.SelectedItem;
            if (selItem != null && selItem is Node)
            {
                Node ndCurrNode = (Node)selItem;
                bRet = IfSpecNodeHaveEnoughSonNodes(ndCurrNode);
            }
            return bRet;
        }

        //禁止的函数类型
        public bool IfDenyFuHao()
        {
            bool bRet = false;

            Item selItem = workspaceCaseFlow.SelectedItem;
            if (selItem != null && selItem is Node)
            {
                Node ndCurrNode = (Node)selItem;
                int nNodeType = Convert.ToInt16(ndCurrNode.Properties["Type"].Value);
                if (nNodeType == 0)//操作符节点
                {
                    int nEnumIndex = Convert.ToInt16(ndCurrNode.Properties["EnumIndex"].Value);
                    Constants.YtFuHaoType emFuHaoType = (Constants.YtFuHaoType)nEnumIndex;
                    if (emFuHaoType == Constants.YtFuHaoType.YT_ELEM_OPERATOR)
                    {
                        Node.LinksCollection nodeLinksCurr = ndCurrNode.OutLinks;
                        int nNumberOutLinks = nodeLinksCurr.Count;
                        if (nNumberOutLinks == 1)
                        {
                            bRet = true;
                        }

                    }
                }
            }

            return bRet;
        }

        /// <summary>
        /// 判断当前选中节点是否缺少后代节点数
        /// </summary>
        /// <returns></returns>
        public bool IfSelNodeLackOfSonNodes()
        {
            bool bRet = false;

            Item selItem = workspaceCaseFlow.SelectedItem;
            if (selItem != null && selItem is Node)
            {
                Node ndCurrNode = (Node)selItem;
                bRet = IfSpecNodeLackOfSonNodes(ndCurrNode);
            }
            return bRet;
        }
        /// <summary>
        /// 检查表达式
        /// </summary>
        /// <returns></returns>
        public int CheckExpModel()
        {
            int nRet = 1;
            int nType;
            string expName = this.Text;
            bool bLack = false;
            string sMsg;
            int nCounter = this.WorkspaceCaseFlow.Nodes.Count;
            if (nCounter > 0)
            {
                foreach (Node ndCurrNode in this.WorkspaceCaseFlow.Nodes)
                {
                    nType = Convert.ToInt16(ndCurrNode.Properties["Type"].Value);
                    if (nType == 0)//操作符节点
                    {
                        bLack = IfSpecNodeLackOfSonNodes(ndCurrNode);
                        if (bLack)
                        {
                            sMsg = "表达式不合规：《" + expName + "》中的《"
                                + ndCurrNode.Text + "》操作符缺少操作数！";
                            MessageBox.Show(sMsg);
                            nRet = 0;
                        }
                    }
                }
            }
            else
            {
                sMsg = "表达式不合规：《" + expName + "》模型为空！";
                MessageBox.Show(sMsg);
                nRet = 0;
            }
            return nRet;
        }
        /// <summary>
        /// 创建函数使用节点
        /// </summary>
        public Node CreateFunUseNode(String sFunName, List<string> ltParamList, List<int> ltParamDataStyeList)
        {
            bool bIfHaveValidNode = false;
            //当前已选择节点（可被附加节点）
            Point pt = new Point(300, 300);
            Node ndSel = new Node(); //当前选中节点
            Node ndCurr = new Node(); //新创建节点
            Node ndSon;
            int nCounter = 0;
            int nEventType = 0;
            Constants.YtOperantType otOperantType;
            foreach (Node ndCurrNode in workspaceCaseFlow.Nodes)
            {
                if (ndCurrNode.Selected)
                {
                    ndSel = ndCurrNode;
                    bIfHaveValidNode = true;
                    break;
                }
            }
            int nLevel;
            //创建新的操作符节点
            if (bIfHaveValidNode)
            {
                Link lnk = new Link();

                lnk.ArrowDst.Style = ArrowStyle.Arrow;
                lnk.Line.Style = m_lsLinkStyle;
                lnk.Selectable = false;

                nLevel = Convert.ToInt32(ndSel.Properties["Level"].Value);
                //创建该新节点的步骤为：1.得到其父亲节点的目标位置（易并排）2.得到创建该节点所需的左右坐标偏差，以便创建左右兄弟节点
                string sNodeName = sFunName;

                //找到该父节点的最近兄弟事件节点，并根据最近兄弟结点在该父节点的左、右情况，开始新节点的创建
                //为父节点找到兄弟节点
                //最近兄弟节点在父节点的左边，则新建节点的创建必须从最近兄弟节点开始
                //最近兄弟节点在父节点的右边。则新建节点创建位置x从父节点开始
                //为新创建节点附加连线时，必须从父节点发出
                pt.X = AutoOrgnizeSonEventsForAppend(ndSel, Constants.YtEventType.BASICEVENT);
                //被附加到节点的子节点个数
                pt.Y = GetLocYForNewNode(ndSel);
                ndCurr = pledit.CaseObjects.ExpCaseNodes.CreateBaseNode(
                    workspaceCaseFlow, nLevel + 1, pt, sNodeName, 0, nEventType, "");
                workspaceCaseFlow.AddLink(lnk, ndSel, ndCurr);
                AutoLayoutForAppend();
                ndSel.Selected = false;
                ndCurr.Selected = true;
                foreach (String sParam in ltParamList)
                {
                    otOperantType = (Constants.YtOperantType)ltParamDataStyeList[nCounter];
                    ndSon = CreateOperantNode(sParam, otOperantType);
                    ndSon.Selectable = false;
                    ++nCounter;
                }
            }
            else
            {
                int nNodeCount = workspaceCaseFlow.Nodes.Count;
                int x = 0;
                if (nNodeCount == 0)
                {
                    string sNodeName = sFunName;
                    x = workspaceCaseFlow.Width;
                    pt.X = x / 2 - Constants.YT_EVENT_NODE_WIDTH / 2;
                    pt.Y = 50;
                    ndCurr = pledit.CaseObjects.ExpCaseNodes.CreateBaseNode(workspaceCaseFlow, 1, pt, sNodeName, 0, nEventType, "");
                    ndCurr.Selected = true;
                    //创造操作数节点
                    foreach (String sParam in ltParamList)
                    {
                        otOperantType = (Constants.YtOperantType)ltParamDataStyeList[nCounter];
                        ndSon = CreateOperantNode(sParam, otOperantType);
                        ndSon.Selectable = false;
                        ++nCounter;
                    }
                }
            }
            ExpProjectInfo.Instance.mainForm.SetMenuState(Constants.YtOperation.YTACTIVATETREENODE, 0);
            return ndCurr;
        }
        /// <summary>
        /// 更新当前选择节点文本
        /// </summary>
        /// <param name="sOperantStr"></param>
        /// <param name="otOperantType"></param>
        public void UpdateSelNodeText(string sOperantStr, Constants.YtOperantType otOperantType)
        {
            if (this.WorkspaceCaseFlow.SelectedItem != null)
            {
                Item selItem = WorkspaceCaseFlow.SelectedItem;
                Node ndCurr = (Node)selItem;
                ndCurr.Text = sOperantStr;
                int nOperantStyle = Convert.ToInt16(otOperantType);
                ndCurr.Properties["Style"].Value = Convert.ToString(nOperantStyle);
            }

        }
        /// <summary>
        /// 创建类型变换节点
        /// </summary>
        /// <param name="sCateType"></param>
        /// <param name="sOperant"></param>
        public Node CreateCastNode(string sCateType, string sOperant)
        {
            bool bIfHaveValidNode = false;
            Point pt = new Point(300, 300);
            Node ndSel = new Node(); //当前选中节点
            Node ndCurr = new Node(); //新创建节点
            Node ndSon;
            int nEventType = 2;
            foreach (Node ndCurrNode in workspaceCaseFlow.Nodes)
            {
                if (ndCurrNode.Selected)
                {
                    ndSel = ndCurrNode;
                    bIfHaveValidNode = true;
                    break;
                }
            }
            int nLevel;
            //创建新的操作符节点
            if (bIfHaveValidNode)
            {
                Link lnk = new Link();
                lnk.ArrowDst.Style = ArrowStyle.Arrow;
                lnk.Line.Style = m_lsLinkStyle;
                lnk.Selectable = false;//连线不能选中
                nLevel = Convert.ToInt32(ndSel.Properties["Level"].Value);
                pt.X = AutoOrgnizeSonEventsForAppend(ndSel, Constants.YtEventType.BASICEVENT);
                pt.Y = GetLocYForNewNode(ndSel);
                ndCurr = pledit.CaseObjects.ExpCaseNodes.CreateBaseNode(
                    workspaceCaseFlow, nLevel + 1, pt, Constants.YT_CAST_OPERATOR_STR, 0, nEventType, "");
                workspaceCaseFlow.AddLink(lnk, ndSel, ndCurr);
                AutoLayoutForAppend();
                ndSel.Selected = false;
                ndCurr.Selected = true;
                ndSon = CreateOperantNode(sCateType, Constants.YtOperantType.YT_CONST_STR_OPERANT);
                ndSon.Selectable = false;
                ndSon = CreateOperantNode(sOperant, Constants.YtOperantType.YT_VAR_OPERANT);
                ndSon.Selectable = false;
            }
            else
            {
                int nNodeCount = workspaceCaseFlow.Nodes.Count;
                int x = 0;
                if (nNodeCount == 0)
                {
                    x = workspaceCaseFlow.Width;
                    pt.X = x / 2 - Constants.YT_EVENT_NODE_WIDTH / 2;
                    pt.Y = 50;
                    ndCurr = pledit.CaseObjects.ExpCaseNodes.CreateBaseNode(
                        workspaceCaseFlow, 1, pt, Constants.YT_CAST_OPERATOR_STR,
                        0, nEventType, "");
                    ndCurr.Selected = true;
                    //创造操作数节点
                    ndSon = CreateOperantNode(sCateType, Constants.YtOperantType.YT_CONST_STR_OPERANT);
                    ndSon.Selectable = false;
                    ndSon = CreateOperantNode(sOperant, Constants.YtOperantType.YT_VAR_OPERANT);
                    ndSon.Selectable = false;
                }
            }
            ExpProjectInfo.Instance.mainForm.SetMenuState(Constants.YtOperation.YTACTIVATETREENODE, 0);
            return ndCurr;
        }
        /// <summary>
        /// 用于插入新的操作符
        /// 初始默认主树为当前选中节点与其父节点
        /// </summary>
        public void ReSelectNode()
        {
            Item selItem = WorkspaceCaseFlow.SelectedItem;
            if (selItem != null && selItem is Node)
            {
                ExpProjectInfo.Instance.mainForm.SetMenuState(Constants.YtOperation.YTACTIVATETREENODE, 0);
            }
        }

        /******************************************************
         * 在目前这个版本中，数据类别只包括整数、字符、实数、逻辑
         * 四种类别
         ********************************************************/
        private string GetMemberDataTypeOfCompType(string sMembeName, string sBaseType)
        {
            string sResult = "";
            List<YtDataTypeData> ltTypeList = ProjectInfo.Instance.m_lSelfDefTypeList;
            foreach (YtDataTypeData typeCurr in ltTypeList)
            {
                if (typeCurr.sName == sBaseType)
                {
                    List<YtVariantData> ltMemberList = typeCurr.ltMemberList;
                    foreach (YtVariantData varCurr in ltMemberList)
                    {
                        if (varCurr.sName == sMembeName)
                        {
                            sResult = varCurr.sType;
                            break;
                        }
                    }
                    break;
                }
            }
            return sResult;
        }
        //已知类型是复合类型后，再已知其引用串是由.连接的子串，再分解后，查找到所
        //属数据的类型
        private string GetDataTypeOfCompType(string sRemainStr, string sBaseType)
        {
            string sResult = "";
            int nLen = 0;
            int nIndex = sRemainStr.IndexOf(".");
            string sFirstStr;
            string sType;
            int nCount = sRemainStr.Length;
            if (nIndex < 0)
            {
                sFirstStr = sRemainStr;
                sResult = GetMemberDataTypeOfCompType(sFirstStr, sBaseType);
            }
            else
            {
                sFirstStr = sRemainStr.Substring(0, nIndex);
                string sNext = sRemainStr.Substring(nIndex + 1, nCount - nIndex - 1);
                sType = GetMemberDataTypeOfCompType(sFirstStr, sBaseType);
                nLen = sType.Length;
                if (nLen > 0)
                {
                    nLen = sRemainStr.Length;
                    sResult = GetDataTypeOfCompType(sNext, sType);
                }
            }
            return sResult;
        }
        //已知类型，判断类型是否复合类型
        private bool IfCompositeType(string sType)
        {
            bool bResult = false;
            List<YtDataTypeData> ltTypeList = ProjectInfo.Instance.m_lSelfDefTypeList;
            foreach (YtDataTypeData typeCurr in ltTypeList)
            {
                if (typeCurr.sName == sType)
                {
                    if (typeCurr.nStyle != 0)
                    {
                        break;
                    }
                    bResult = true;
                    break;
                }
            }
            return bResult;
        }
        //得到变量操作数的数据类型
        private string GetVarOperantDataTypeByName(string sOperand)
        {
            string sResult = "";
            if (m_htWholeVarList.ContainsKey(sOperand))
            {
                sResult = ((YtVariantData)m_htWholeVarList[sOperand]).sType;
            }
            else
            {
                int i = sOperand.IndexOf('.');
                if (i > 0)//有可能为复合类型
                {
                    string sVarFather = sOperand.Substring(0, i);
                    if (m_htWholeVarList.ContainsKey(sVarFather))
                    {
                        string sVarFatherType;
                        int nStrLen = sOperand.Length;
                        bool bIfComp = false;
                        sVarFatherType = ((YtVariantData)m_htWholeVarList[sVarFather]).sType;
                        bIfComp = IfCompositeType(sVarFatherType);
                        if (bIfComp)
                        {
                            string sOther = sOperand.Substring(i + 1, nStrLen - i - 1);
                            sResult = GetDataTypeOfCompType(sOther, sVarFatherType);
                        }
                        else
                        {
                            sResult = sVarFatherType;
                        }
                    }
                }
            }
            return sResult;
        }
        //得到普通的二元算术操作符类型（两个参数的数据类型同类）
        private string GetDataTypeForCommonAlgOperator(Node ndCurrFuHaoNode)
        {
            string sResult = "";
            Node.LinksCollection nodeLinksOut = ndCurrFuHaoNode.OutLinks;
            Link linkTemp = null;
            int nNumberOut = nodeLinksOut.Count;
            Node ndOperantNode = null;
            int nOperantOrFuhaoType = -1;
            if (nNumberOut > 0)
            {
                //取第一个孩子节点
                //要求孩子节点的类型都一致，除了用户自定义错误
                linkTemp = nodeLinksOut[0];
                ndOperantNode = linkTemp.Dst;
                nOperantOrFuhaoType = Convert.ToInt16(ndOperantNode.Properties["Type"].Value);
                if (nOperantOrFuhaoType == 0)
                {
                    sResult = GetExpDataTypeByFuHaoNode(ndOperantNode);
                }
                else
                {
                    sResult = GetExpDataByOperantNode(ndOperantNode);
                }
            }
            return sResult;
        }
        //得到下标引用类型
        private string GetElemDataType(Node ndCurrFuHaoNode)
        {
            string sResult = "";
            Node.LinksCollection nodeLinksOut = ndCurrFuHaoNode.OutLinks;
            Link linkTemp = null;
            int nNumberOut = nodeLinksOut.Count;
            Node ndOperantNode = null;

            if (nNumberOut > 0)
            {
                //取第一个孩子节点
                linkTemp = nodeLinksOut[0];
                ndOperantNode = linkTemp.Dst;
                string strMiddle = GetSpecNodeDataType(ndOperantNode);
                int nStrLen = strMiddle.Length;
                if (nStrLen > 0 && strMiddle.IndexOf('[') >= 0)
                {
                    int nIndex;
                    nIndex = strMiddle.IndexOf('[');
                    string strFirst = strMiddle.Substring(0, nIndex);
                    nIndex = strMiddle.IndexOf(']');
                    if (nIndex < (nStrLen - 1))
                    {
                        string strLast = strMiddle.Substring(nIndex + 1, nStrLen - nIndex - 1);
                        sResult = strFirst + strLast;
                    }
                    else
                    {
                        sResult = strFirst;
                    }
                }
            }
            return sResult;
        }
        //得到表达式中符号节点的数据类型
        private string GetExpDataTypeByFuHaoNode(Node ndCurrFuHaoNode)
        {
            string sResult = "";
            int nEnumIndex = Convert.ToInt16(ndCurrFuHaoNode.Properties["EnumIndex"].Value);
            Constants.YtFuHaoType emFuHaoType = (Constants.YtFuHaoType)nEnumIndex;
            Node.LinksCollection nodeLinksOut = ndCurrFuHaoNode.OutLinks;
            Node ndTemp;
            int nNumberOut = nodeLinksOut.Count;
            switch (emFuHaoType)
            {
                //以下都为正常类型，如果操作数不正常则以参加错误计数
                case Constants.YtFuHaoType.YT_FUNUSE_OPERATOR://函数使用
                    {
                        //函数调用不由本部分负责检查
                        break;
                    }
                case Constants.YtFuHaoType.YT_ELEM_OPERATOR://下标调用
                    {
                        sResult = GetElemDataType(ndCurrFuHaoNode);
                        break;
                    }
                case Constants.YtFuHaoType.YT_CAST_OPERATOR://类型转换
                    {
                        if (nNumberOut > 0)
                        {
                            ndTemp = nodeLinksOut[0].Dst;
                            sResult = ndTemp.Text;
                        }
                        break;
                    }
                case Constants.YtFuHaoType.YT_CONTRA_OPERATOR://逻辑非
                    {
                        sResult = Constants.YT_STR_BASE_TYPE_LOGIC;
                        break;
                    }
                case Constants.YtFuHaoType.YT_BIT_CONTRA_OPERATOR://按位取反（~）
                    {
                        sResult = Constants.YT_STR_BASE_TYPE_INT;
                        break;
                    }
                case Constants.YtFuHaoType.YT_MUL_OPERATOR:
                    {
                        sResult = GetDataTypeForCommonAlgOperator(ndCurrFuHaoNode);
                        break;
                    }
                case Constants.YtFuHaoType.YT_DIV_OPERATOR://除法
                    {
                        sResult = GetDataTypeForCommonAlgOperator(ndCurrFuHaoNode);
                        break;
                    }
                case Constants.YtFuHaoType.YT_MOD_OPERATOR://求余
                    {
                        sResult = Constants.YT_STR_BASE_TYPE_INT;
                        break;
                    }
                case Constants.YtFuHaoType.YT_ADD_OPERATOR://加法
                    {
                        sResult = GetDataTypeForCommonAlgOperator(ndCurrFuHaoNode);
                        break;
                    }
                case Constants.YtFuHaoType.YT_SUB_OPERATOR: //减法
                    {
                        sResult = GetDataTypeForCommonAlgOperator(ndCurrFuHaoNode);
                        break;
                    }
                case Constants.YtFuHaoType.YT_BIGGER_OPERATOR:     //大于
                    {
                        sResult = Constants.YT_STR_BASE_TYPE_LOGIC;
                        break;
                    }
                case Constants.YtFuHaoType.YT_SMALLER_OPERATOR://小于
                    {
                        sResult = Constants.YT_STR_BASE_TYPE_LOGIC;
                        break;
                    }
                case Constants.YtFuHaoType.YT_EUQUAL_OR_BIGGER_OPERATOR://大于等于
                    {
                        sResult = Constants.YT_STR_BASE_TYPE_LOGIC;
                        break;
                    }
                case Constants.YtFuHaoType.YT_EUQUAL_OR_SMALLER_OPERATOR://小于等于
                    {
                        sResult = Constants.YT_STR_BASE_TYPE_LOGIC;
                        break;
                    }
                case Constants.YtFuHaoType.YT_EQUAL_OPERATOR://等于
                    {
                        sResult = Constants.YT_STR_BASE_TYPE_LOGIC;
                        break;
                    }
                case Constants.YtFuHaoType.YT_NOT_EQUAL_OPERATOR://不等于
                    {
                        sResult = Constants.YT_STR_BASE_TYPE_LOGIC;
                        break;
                    }
                case Constants.YtFuHaoType.YT_BIT_AND_OPERATOR://位与
                    {
                        sResult = Constants.YT_STR_BASE_TYPE_INT;
                        break;
                    }
                case Constants.YtFuHaoType.YT_BIT_OR_OPERATOR://位或
                    {
                        sResult = Constants.YT_STR_BASE_TYPE_INT;
                        break;
                    }
                case Constants.YtFuHaoType.YT_AND_OPERATOR://逻辑与
                    {
                        sResult = Constants.YT_STR_BASE_TYPE_LOGIC;
                        break;
                    }
                case Constants.YtFuHaoType.YT_OR_OPERATOR://逻辑或
                    {
                        sResult = Constants.YT_STR_BASE_TYPE_LOGIC;
                        break;
                    }
                //Warning: Assignment操作符只作为脚本的根节点起作用，一定要避免其它情
                //况的使用，所以这个类型对检查表达式是无用的。
                case Constants.YtFuHaoType.YT_ASSIGN_OPERATOR://赋值算符=
                    {
                        break;
                    }
            }
            return sResult;
        }
        //得到操作数类型
        private string GetExpDataByOperantNode(Node ndOperantNode)
        {
            string sResult = "";
            Constants.YtOperantType otOperantType;
            int nEnumIndex = Convert.ToInt16(ndOperantNode.Properties["Style"].Value);
            otOperantType = (Constants.YtOperantType)nEnumIndex;
            if (otOperantType == Constants.YtOperantType.YT_VAR_OPERANT)
            {
                string sOperantName = ndOperantNode.Text;
                sResult = GetVarOperantDataTypeByName(sOperantName);
            }
            else
            {
                sResult = TypeOper.GetOperantStyleNameByStyleIndex(otOperantType);
            }
            return sResult;
        }
        //获取指定节点对应的子树的数据类型
        public string GetSpecNodeDataType(Node ndCurrNode)
        {
            string sRet = "";
            int nType = Convert.ToInt16(ndCurrNode.Properties["Type"].Value);
            m_htWholeVarList = ExpProjectInfo.Instance.mainForm.m_htWholeVarList;
            if (nType == 0) //操作符
            {
                sRet = GetExpDataTypeByFuHaoNode(ndCurrNode);
            }
            else
            {
                sRet = GetExpDataByOperantNode(ndCurrNode);
            }
            return sRet;
        }
        //检查当前表达式系统
        public List<YtErrorData> CheckCurrExp()
        {
            List<YtErrorData> ltRetErrorInfo = new List<YtErrorData>();
            return ltRetErrorInfo;
        }
        //得到当前工作区对应的表达式字符串
        public string GetCurrExpStr()
        {
            string sRetStr = "";
            int nNodeCount = this.workspaceCaseFlow.Nodes.Count;
            if (nNodeCount > 0)
            {
                Node ndTop = this.workspaceCaseFlow.Nodes[0];
                sRetStr = this.workspaceCaseFlow.GenExpByDft(ndTop, 0);
            }
            return sRetStr;
        }
    }
}
