/*
 * Hosts a fault-tree diagram editor as a dockable document window: a CaseFlow control fills the
 * form, and the form reacts to that control's mouse, keyboard, drag, move and resize events.
 * WorkspaceForm_Load calls InitWorkspace, which configures whatever control WorkspaceCaseFlow
 * holds at that moment, subscribes the handlers and adds the control to the form, so nothing
 * reacts to the diagram before Load. Moving a logic gate clamps it inside the drawing area and
 * pulls its parent event along with it, while Delete and Ctrl+A act on the current selection of
 * nodes and links. The private geometry helpers walk nodes through their OutLinks, InLinks and
 * Children to redraw link markers, shift subtrees sideways and compare node positions. Many fields
 * are per-tree analysis state kept as Hashtables and flags. IsActivated widens the docking
 * library's activation test, and SendMsgToMainForm forwards a message to a window it finds by
 * title.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Data;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Alrerel.Graph;
using pledit.Flow;
using System.Runtime.InteropServices;

namespace pledit.CaseForm
{
	/// <summary>
	/// 用于显示工作区的窗口
	/// </summary>
	public partial class WorkspaceForm : DockContent
	{
		#region 成员

        /// <summary>
        /// Four consecutive message codes, 1045 to 1048; SendMsgToMainForm passes any such code on
        /// unchanged as the message number.
        /// </summary>
        public const int YT_PARSE_CUTSET_LEVEL_MESSAGE = 1045;
        public const int YT_PARSE_CUTSET_SEQ_MESSAGE = 1046;
        public const int YT_PARSE_CUTSET_CLEAR_REDUNDENT_MESSAGE = 1047;
        public const int YT_PARSE_CUTSET_CHECK_SPEC_CUT_MESSAGE = 1048;
        //动态树解析顶事件域显示层数
        public int m_nMaxDepth;
        //节点输入连线类型
        public LineStyle m_lsLinkStyle;

        /// <summary>
        /// Setting this after WorkspaceForm_Load replaces only the backing field: the new control
        /// is not configured, subscribed or added to Controls, because InitWorkspace runs from Load
        /// on whatever instance is set at that time.
        /// </summary>
        public CaseFlow WorkspaceCaseFlow
        {
            get { return workspaceCaseFlow; }
            set { workspaceCaseFlow = value; }
        }
        /// <summary>
        /// Created together with the form, so WorkspaceCaseFlow is already non-null when the
        /// constructor and Load run, unless a caller assigns null first.
        /// </summary>
        private CaseFlow workspaceCaseFlow = new Flow.CaseFlow();

        public string m_strPatternName = "";
        //树文件绝对路径
        public string m_strTreeFilePath = "";
        /// <summary>
        /// 首先分配树结构节点的名字一一映射到树节点对象再映射到树节点的名字上
        /// </summary>        
        private Hashtable m_htTreeNodeNameTable = new Hashtable();

        //示态转移数据结构体
        public YtTransitData m_htTransitData = new YtTransitData();

        //别名列表
        private Hashtable m_htAliasNameList = new Hashtable();
        //用户是否自己布局顶事件域
        private bool m_bAutoSelfLayout = true;

        //是否包含与或门之外的门
        public bool m_bHaveLogicAlikeTransitGate = false;
        //相似转移门的辅助流图已画几层（只有最外层画出和清除）
        private int m_nAuxFlowDrawDepth = 0;
        //动静混合
        public bool m_bDynTree = false;
        public bool m_bHaveDynGate = false;
        //是否包含多结果元件
        public bool m_bHaveMultiResultEvent = false;

        //当前对哪个节点进行应力分析，供应力分析模块使用
        private Node m_ndTargetNode = null;

        //动静形式还是不动的形式
        private int m_nPrdState;

        //底事件数
        private int m_nBottomEventCount = 0;
        //存放动态门数据的结构
        private Hashtable m_htDynGateDataIndex = new Hashtable();
        //存放所有的FDEP触发事件及被触发事件列表
        public Hashtable m_htFdepTable = new Hashtable();
        //是否包含动态逻辑门
        private int m_nDynGateCount = 0;
        //原始数据类型:0.静态导入树,1.动态导入树,2.模型定制树，3.核级树,5.简易树
        public int m_nDataMode;
        //在解析树的过程中判断是否含有未定义的分布函数的事件，如果存在，则相应菜单的使能性要不变，否则，相应菜单的使能不可打开
        public bool m_bHaveNoExopDistFun = false;
        //文件的索引，第几个文件
        public int m_nFileIndex = 0;
        /// <summary>
        /// 是否为当前活动的故障树。停靠库靠 Windows 的焦点钩子置 IsActivated，Mono 下没有这个钩子，
        /// 所以文档区里当前显示的故障树（所在窗格的 ActiveContent）也算活动，除非焦点在别的停靠窗
        /// （如工程浏览器）里，与焦点钩子的结果相同。
        /// </summary>
        public new bool IsActivated
        {
            get
            {
                if (base.IsActivated) return true;
                // The conditions short-circuit from left to right, so Pane.ActiveContent is read
                // only when the form is docked as a document and Pane is non-null.
                if (DockState != DockState.Document || Pane == null || Pane.ActiveContent != this) return false;
                foreach (IDockContent content in DockPanel.Contents)
                {
                    // This form itself is skipped so that its own focus does not count against it;
                    // any other content in the dock panel whose form contains the focus makes the
                    // result false.
                    if (content != this && content.DockHandler.Form.ContainsFocus) return false;
                }
                return true;
            }
        }
        //是否在点击启真求出所有的最小割集后就求出实际割集
        public bool m_bGetActualCutSet = false;
        //存放所有中间事件列表
        private Hashtable m_htAllMiddleEventList = new Hashtable();
        //需要凝聚的子树
        private bool m_bNeedCondensed = false;
        private Node m_ndSonTreeTopNodeEvent;
        private bool m_bGettingSonTreeProb;
        private bool m_bNeedLimitEventCount;
        //存放底事件对应的公式列表号
        private Hashtable m_htSparePartList = new Hashtable();
        //存放所有事件的状态
        public Hashtable m_htEventStateList = new Hashtable();
        //存放所有故障事件的发生时刻列表
        public Hashtable m_htEventHappenTimeList = new Hashtable();
        //存放所有条件触发故障事件的发生时刻列表
        private Hashtable m_htConTriggerEventHappenTimeList = new Hashtable();
        //故障分析的时间节点
        private double m_dTimePoint = -1;

        //存放所有FDEP被触发的事件列表
        private Hashtable m_htFdepEventList = new Hashtable();
        // Cut sets (member indexes and the forced member's position) already expanded by an FDEP trigger in this run.
        private Hashtable m_htFdepExpandedSetList = new Hashtable();
        //存放所有FDEP触发的事件列表
        private Hashtable m_htFdepTriggerEventList = new Hashtable();
        //存放FDEP事件的发生时刻
        private Hashtable m_htFdepTriggerEventHappenDataList = new Hashtable();
        //定量计算中取定状态的FDEP触发事件：1 触发事件及其被触发事件发生；2 仅触发事件发生；0 均取自身概率
        private Hashtable m_htFdepTriggerStateList = new Hashtable();

        //违反最小化割集条件的运行状态，不再要求最大的修复时间，在求割集过程中求出
        public string m_sVioStr = "";
        //用于绘制割集
        private Hashtable m_htLevelNodeList = new Hashtable();
        //用于绘制割集
        private Hashtable m_htLevelList = new Hashtable();
        public Hashtable m_htSimuNodeList = new Hashtable();
        //for mtm
        private Hashtable m_htPassedGateNode = new Hashtable();                //储存所有条件门的列表
        public Hashtable m_htDependentGateNodeList = new Hashtable();

        //存放多状态下的复合事件
        private Hashtable m_htMultiCauseEventList = new Hashtable();
        public Hashtable m_htCondensedSonTreeProbList = new Hashtable();
        //动静混合树是那种
        public bool m_bIfStaticDynTree = true;
        //存放未凝聚前树的中间事件的最小割集列表,for TSD
        public Hashtable m_htCondenseTreeEventMinCutSetList = new Hashtable();
        public Hashtable m_htMiddleEventProbList = new Hashtable();
        public Hashtable m_htDependentMidEveNodeList = new Hashtable();
        //存放每个子树的中间事件属性,凝聚的时候用
        private Hashtable m_htPartSonTreeDataList = new Hashtable();

        //2016-11-21 FMEA分析存放全部字符事件的列表
        private Hashtable m_htEventNameList = new Hashtable();
        //存放所有的底事件节点
        private Hashtable m_ltBaseEventNodeList = new Hashtable();

        #region 重要性分析

        //重要度分析
        //存放重要度分析重复的元件
        private Hashtable m_htRepNameEventList = new Hashtable();
        //工作区树的重要度列表
        public Hashtable m_htProbImpoRateList = new Hashtable();
        public Hashtable m_htRelProbImpoRateList = new Hashtable();
        //重要度分析凝聚后的重要度列表
        private Hashtable m_htProbImpoCondensedList = new Hashtable();    

        #endregion

        //分析发生阶跃变化时控制指标的变化
        private List<YtStepProbCompAuxData> m_ltStepAuxDataList = new List<YtStepProbCompAuxData>();

        //非与或门的门数
        public bool m_bHaveGateNotAndOr = false;
        //含有多原因事件，前后处理有用
        public bool m_bHaveMultiCauseEvent = false;

        //求最小基根插入符集时用到，记录最后压入的节点，出错时有用
        private Node m_ndLastNodeAddedToCutSet;
        //核级树求割集序列时的层控制
        public YtAnlyProLevelNodeSet m_apnsWholeLevelCutSetList;
        //显示实际割集时割集序列是否包含中间事件接口
        public bool m_bHaveMiddleEventInCutSet = false;
        
        //子树顶节点
        private Node m_ndSonPartTreeTopNode = null;
        //分析的数据来源类型
        public int m_nAnlySrcType;
        //2015-11-19
        public int m_nMultiCaseEventAppearCount = 0;
        //2012-7-19 控制重要度分析时只取辅助割集，不需要判断下属节点的状态
        private bool m_bGetAuxCutSetForProbImpoRate = false;
        //2013-4-2 凝聚树时使用
        private Node m_ndProbImpoRateNode = null;

        private System.ComponentModel.IContainer components;
        #endregion

        #region test send msg to main form, if find main form then send msg to it.
        /// <summary>
        /// Thin forwarders to the Win32Messages.User32 wrappers, with window handles typed as int.
        /// </summary>
        private static IntPtr SendMessage(int hWnd, int msg, IntPtr wParam, IntPtr lParam) => Win32Messages.User32.SendMessage(hWnd, msg, wParam, lParam);
        private static int FindWindow(string lpClassName, string lpWindowName) => Win32Messages.User32.FindWindow(lpClassName, lpWindowName);
        /// <summary>
        /// Looks up the target window again on every call, so nothing is cached and a window that
        /// appears later is found by the next call; the int wParam and lParam are wrapped in IntPtr
        /// before sending.
        /// </summary>
        public void SendMsgToMainForm(int MSG, int WParam, int LParam)
        {
            // A null class name makes FindWindow match on the window title alone; a result of 0
            // means no top-level window has that title, and the message is then dropped without
            // any error.
            int nHWindowHandle = FindWindow(null, "ParseTreeProcess");
            if (nHWindowHandle == 0)
            {
                return;
            }

            IntPtr lngResult = SendMessage(nHWindowHandle, MSG, new IntPtr(WParam), new IntPtr(LParam));
            Int64 nResult = lngResult.ToInt64();
        }
        #endregion 

        public WorkspaceForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Sets the initial caption; WorkspaceForm_Activated publishes Text as the current tree
            // name, so a caller that renames the form changes that name as well.
            this.Text = "工作区";


        }

        #region InitWorkspace
        //初始化工作区
        private void InitWorkspace()
        {
            // Called from WorkspaceForm_Load; a second call would attach every handler again, so
            // each event would then run its handler twice.
            WorkspaceCaseFlow.Dock = DockStyle.Fill;
            WorkspaceCaseFlow.AutoScroll = true;
            WorkspaceCaseFlow.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            WorkspaceCaseFlow.BackColor = SystemColors.Window;
            // AllowDrop must be true for WinForms to raise DragEnter and DragDrop on the control;
            // without it neither drag handler below would run.
            WorkspaceCaseFlow.AllowDrop = true;
            WorkspaceCaseFlow.CanUndoRedo = true;

            // The handlers are attached to the flow control, not to the form, because the control
            // fills the form and is what receives the input; their sender is the control.
            WorkspaceCaseFlow.DragEnter += new System.Windows.Forms.DragEventHandler(workspaceCaseFlow_DragEnter);
            WorkspaceCaseFlow.DragDrop += new System.Windows.Forms.DragEventHandler(workspaceCaseFlow_DragDrop);
            WorkspaceCaseFlow.MouseDown += new MouseEventHandler(workspaceCaseFlow_MouseDown);
            WorkspaceCaseFlow.AfterResize += new Alrerel.Graph.TalGraph.AfterResizeEventHandler(workspaceCaseFlow_AfterResize);
            WorkspaceCaseFlow.AfterMove += new Alrerel.Graph.TalGraph.AfterMoveEventHandler(workspaceCaseFlow_AfterMove);
            WorkspaceCaseFlow.MouseDoubleClick += new MouseEventHandler(workspaceCaseFlow_MouseDoubleClick);

            //两者的父子关系是工作区--流程控件Flow
            this.Controls.Add(WorkspaceCaseFlow);
            // KeyDown is raised only while the flow control has keyboard focus, so Ctrl+A and
            // Delete act only when the diagram is focused.
            WorkspaceCaseFlow.KeyDown += new KeyEventHandler(workspaceCaseFlow_KeyDown);
        }
        #endregion

        #region workspace mouse Dbl click
        //工作区双击鼠标
        private void workspaceCaseFlow_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // e.X and e.Y are relative to the flow control and are compared directly with node
            // locations. Only the first selected node in Nodes order is examined; the loop stops
            // there whether or not the click falls inside it, so other selected nodes are never
            // tested.
            Point ptClick = new Point(e.X, e.Y);

            foreach (Node ndItem in WorkspaceCaseFlow.Nodes)
            {

                if (ndItem.Selected)
                {
                    if (!pointInShape((PointF)ptClick, ndItem))
                    {
                        break;
                    }

                    string sNodeName = ndItem.Tooltip;

                    break;
                }
            }
        }
        #endregion

        #region 判断点击鼠标点是否在节点源上
        /// <summary>
        /// 判断点击鼠标点是否在节点源上
        /// </summary>
        private bool pointInShape(PointF ptClick, Node ndCompare)
        {
            bool bResult = false;
            // The test is strict on every side, so a click exactly on the border counts as
            // outside: for a node at (10, 20) of size 40 x 30, the point (30, 35) is inside, but
            // (10, 35) and (50, 35) are not.
            if (ptClick.X > ndCompare.Location.X && ptClick.X < ndCompare.Location.X + ndCompare.Size.Width)
            {
                if (ptClick.Y > ndCompare.Location.Y && ptClick.Y < ndCompare.Location.Y + ndCompare.Size.Height)
                {
                    bResult = true;
                }
            }
            return bResult;
        }
        #endregion

        #region 工作区的事件
        /// <summary>
        /// Runs after a drag in the diagram and handles only SelectedItem, so when several items
        /// are dragged together only that one gate is clamped and has its parent event re-placed. A
        /// missing NodeType value converts to 0, and the node is then ignored like any other
        /// non-gate.
        /// </summary>
        private void workspaceCaseFlow_AfterMove(object sender, System.EventArgs e)
        {
            Node ndSiblingGate = new Node();
            if (WorkspaceCaseFlow.SelectedItem is Node)
            {
                ndSiblingGate = (Node)WorkspaceCaseFlow.SelectedItem;
                int nNodeType = Convert.ToInt32(ndSiblingGate.Properties["NodeType"].Value);
                //判断是否是“逻辑门”节点
                if (nNodeType == 1)
                {
                    Link lkConIn = new Link();
                    Node ndParent = new Node();
                    PointF ptGateLtCorner = new PointF();
                    PointF ptTransitLtCorner = new PointF();
                    PointF ptTransitNotGate = new PointF();
                    // nXGap is the left offset that centres a gate under an event of standard
                    // width, and nYGap is the vertical distance from an event's top to the gate
                    // below it; integer division truncates each half separately.
                    int nXGap = Constants.YT_EVENT_NODE_WIDTH / 2 - Constants.YT_GATE_NODE_WIDTH / 2;
                    int nYGap = Constants.YT_EVENT_NODE_HEIGHT + Constants.YT_EVENT_GATE_SEP;
                    bool bMove = false;
                    int nGateType = Convert.ToInt32(ndSiblingGate.Properties["GateType"].Value);
                    // FDEP gates are exempt from both the clamping and the re-placement of their
                    // parent.
                    if (nGateType == Constants.YT_GATE_FDEP)
                    {
                        return;
                    }
                    // A gate without an incoming link has no parent event and is left where it
                    // was dropped; otherwise the first link's origin is taken as the parent event.
                    if (ndSiblingGate.InLinks.Count == 0)
                    {
                        return;
                    }
                    // Only InLinks[0] is followed, so if a gate has several incoming links, only
                    // the origin of the first one is moved.
                    lkConIn = ndSiblingGate.InLinks[0];
                    ndParent = lkConIn.Org;
                    ptGateLtCorner.X = ndSiblingGate.Location.X;
                    ptGateLtCorner.Y = ndSiblingGate.Location.Y;
                    // Clamping keeps the parent, which is later placed at the gate position minus
                    // the gaps, at X >= 0 and Y >= 0. With, say, an event 80 wide and a gate 40
                    // wide, nXGap is 20, and a gate dropped at X = 5 is pushed to X = 20, which
                    // puts its parent at X = 0. The test uses <=, so a gate sitting exactly on the
                    // limit also counts as moved.
                    if (ndSiblingGate.Location.X <= nXGap)
                    {
                        bMove = true;
                        ptGateLtCorner.X = nXGap;
                    }
                    if (ndSiblingGate.Location.Y <= nYGap)
                    {
                        bMove = true;
                        ptGateLtCorner.Y = nYGap;
                    }
                    if (bMove)
                    {
                        ndSiblingGate.Location = ptGateLtCorner;
                        // Symbol children are re-placed only when clamping changed the gate's
                        // location. Their offsets from the gate's corner are those CaseNodes gives
                        // each gate's symbol: the AND dot, the OR plus sign (two bars), the NOT wave.
                        switch ((Constants.YtLogicGateType)Convert.ToInt32(ndSiblingGate.Properties["GateType"].Value))
                        {
                            case Constants.YtLogicGateType.YTANDGATE:
                                Node ndChild1 = ndSiblingGate.Children[0];
                                ptTransitLtCorner.X = ptGateLtCorner.X + Constants.YT_GATE_NODE_WIDTH / 2 - 3;
                                ptTransitLtCorner.Y = ptGateLtCorner.Y + Constants.YT_GATE_NODE_HEIGHT / 2 - 3;
                                ndChild1.Location = ptTransitLtCorner;
                                break;
                            case Constants.YtLogicGateType.YTORGATE:
                                Node ndChild2 = ndSiblingGate.Children[0];
                                ptTransitLtCorner.X = ptGateLtCorner.X + Constants.YT_GATE_NODE_WIDTH / 2 - 3;
                                ptTransitLtCorner.Y = ptGateLtCorner.Y + Constants.YT_GATE_NODE_HEIGHT / 3;
                                ndChild2.Location = ptTransitLtCorner;
                                Node ndChild3 = ndSiblingGate.Children[1];
                                ptTransitLtCorner.X = ptGateLtCorner.X + Constants.YT_GATE_NODE_WIDTH / 2;
                                ptTransitLtCorner.Y = ptGateLtCorner.Y + Constants.YT_GATE_NODE_HEIGHT / 3 - 3;
                                ndChild3.Location = ptTransitLtCorner;
                                break;
                            case Constants.YtLogicGateType.YTNOTGATE:
                                Node ndChild4 = ndSiblingGate.Children[0];
                                ptTransitLtCorner.X = ptGateLtCorner.X + Constants.YT_GATE_NODE_WIDTH / 2 - 18;
                                ptTransitLtCorner.Y = ptGateLtCorner.Y + Constants.YT_GATE_NODE_HEIGHT / 2 - 3;
                                ndChild4.Location = ptTransitLtCorner;
                                break;
                            default:
                                break;
                        }
                    }
                    //调整父节点的位置
                    ptTransitNotGate.X = ndSiblingGate.Location.X - nXGap;
                    ptTransitNotGate.Y = ndSiblingGate.Location.Y - nYGap;
                    ndParent.Location = ptTransitNotGate;
                }
            }
        }
        #endregion

        #region 按键
        private void workspaceCaseFlow_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+A selects every node together with each node's incoming links.
            if (e.Control)
            {
                if (e.KeyCode == Keys.A)
                {
                    foreach (Node ndItem in WorkspaceCaseFlow.Nodes)
                    {
                        ndItem.Selected = true;
                        foreach (Link lkItem in ndItem.InLinks)
                        {
                            lkItem.Selected = true;
                        }
                    }
                }
            }
            // Delete is checked separately from Ctrl, so Ctrl+Delete deletes as well.
            if (e.KeyCode == Keys.Delete)
            {
                DelNode();
            }
        }
        public void DelNode()
        {
            // During the scan, selected nodes are only collected, and they are removed afterwards,
            // so the Nodes collection is not changed while it is being enumerated. Selected
            // incoming links of unselected nodes are removed as the scan reaches them.
            List<Node> ndDelNodeList = new List<Node>();
            bool bBreak = false;
            foreach (Node ndItem in WorkspaceCaseFlow.Nodes)
            {
                if (ndItem.Selected)
                {
                    ndDelNodeList.Add(ndItem);
                }
                else
                {
                    foreach (Link lkItem in ndItem.InLinks)
                    {
                        if (lkItem.Selected)
                        {
                            // A selected link whose Tooltip marks it as a multiplicity or
                            // simple-optional link ends the whole scan once it is removed, so
                            // nodes later in Nodes order are neither collected for deletion nor
                            // have their selected links removed on this pass.
                            if (lkItem.Tooltip == Constants.P_MULTIPLICITY || lkItem.Tooltip == Constants.P_SIMPLEOPTIONAL)
                            {
                                ndItem.Links.Remove(lkItem);
                                bBreak = true;
                                break;
                            }
                            ndItem.Links.Remove(lkItem);
                        }
                    }
                }
                if (bBreak)
                {
                    break;
                }
            }
            if (ndDelNodeList.Count != 0)
            {
                foreach (Node ndItem in ndDelNodeList)
                {
                    // The node's links are cleared before the node is removed, so no link is left
                    // attached to a deleted node.
                    ndItem.Links.Clear();
                    WorkspaceCaseFlow.Nodes.Remove(ndItem);
                }
            }
        }
        #endregion

        #region workspace resize
        private void workspaceCaseFlow_AfterResize(object sender, System.EventArgs e)
        {
            Node nd;
            foreach (Node ndItem in WorkspaceCaseFlow.Nodes)
            {
                if (ndItem.Selected)
                {
                    nd = ndItem;
                    break;
                }
            }
        }
        #endregion

        #region workspace mouse down
        private void workspaceCaseFlow_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Each selected node is passed to RefreshProperty in Nodes order, so when several
            // nodes are selected, the last one is refreshed last.
            foreach (Node ndItem in WorkspaceCaseFlow.Nodes)
            {
                if (ndItem.Selected)
                {
                    RefreshProperty(ndItem);
                }
            }
        }
        #endregion
        
        #region workspace drag event
        private void workspaceCaseFlow_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // DragEventArgs carries screen coordinates, so they are converted with the form's
            // PointToClient.
            Point ptClient = new Point(e.X, e.Y);
            ptClient = this.PointToClient(ptClient);
            // Only a TreeNode payload is recognised; DragEnter accepts other data, but this
            // handler ignores it.
            if (e.Data.GetDataPresent(typeof(TreeNode)))
            {
                TreeNode tvClicked = (TreeNode)e.Data.GetData(typeof(TreeNode));
            }
        }

        private void workspaceCaseFlow_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // Every drag is accepted as a copy without checking its data, so the cursor shows a
            // copy for any payload and DragDrop does the filtering.
            e.Effect = DragDropEffects.Copy;
        }
        #endregion
        
        #region other events
        private void WorkspaceForm_Load(object sender, EventArgs e)
        {
            // Because InitWorkspace runs at Load, a control assigned through WorkspaceCaseFlow
            // before the form loads is the one that gets configured.
            InitWorkspace();

            // The product state is copied once at load, and later changes to ProjectInfo do not
            // reach this field through this assignment.
            m_nPrdState = ProjectInfo.Instance.m_nProductState;
        }
        private void WorkspaceForm_Activated(object sender, EventArgs e)
        {
            // Each activation records this form's caption as the current tree name and asks the
            // main form to set its menu state for the open-tree operation with argument 0; this
            // requires ProjectInfo.Instance.mainForm to be set.
            ProjectInfo.Instance.m_sCurrActivedTreeName = this.Text;
            ProjectInfo.Instance.mainForm.SetMenuState(Constants.YtOperation.YTOPENTREE, 0);
        }

        private void RefreshProperty(object obj)
        {
        }

        //重新调整每个preGate之前的关系连线
        private void RePositionPatterLink(Link linkPattern)
        {
            // Redraws the marker on a link from parent Org to child Dst. It finds where the line
            // between the two node centres crosses each node's rectangle and places a 16 x 16
            // ellipse one eighth of the way from the child's crossing point toward the parent's.
            Node ndParent = linkPattern.Org;
            Node ndChild = linkPattern.Dst;
            float nDX; float nDY; float nR; float nPntX; float nPntY; float nAngleTan;
            float nParentDX; float nParentDY; float nParentAngleTan; float nParentR;
            Node ndPattern;
            float nParentCtr_X = ndParent.Location.X + ndParent.Size.Width / 2;
            float nParentCtr_Y = ndParent.Location.Y + ndParent.Size.Height / 2;
            float nChildCtr_X = ndChild.Location.X + ndChild.Size.Width / 2;
            float nChildCtr_Y = ndChild.Location.Y + ndChild.Size.Height / 2;
   

            // Removes the link's first child node, which is where an earlier call left its marker,
            // before a new marker is added; the loop breaks after one item.
            foreach (Node ndChildren in linkPattern.Children)
            {
                WorkspaceCaseFlow.Nodes.Remove(ndChildren);
                break;
            }

            // nAngleTan is the slope of the line between the centres. When the centres are
            // vertically aligned, the float division gives infinity, which takes the top/bottom
            // branches below and leaves X at the shared centre.
            nAngleTan = (nChildCtr_Y - nParentCtr_Y) / (nChildCtr_X - nParentCtr_X);
            nParentAngleTan = ndChild.Size.Height / ndChild.Size.Width;
            // Comparing the slope with the child's height-to-width ratio decides whether the line
            // crosses the child's top or bottom edge or one of its sides; despite their names,
            // nParentDX and nParentR hold this crossing point on the child's rectangle.
            if (Math.Abs(nAngleTan) > nParentAngleTan)
            {
                if (nChildCtr_Y > nParentCtr_Y)
                {
                    nParentR = ndChild.Location.Y;
                }
                else
                {
                    nParentR = ndChild.Location.Y + ndChild.Size.Height;
                }
                nParentDX = nParentCtr_X + (nParentR - nParentCtr_Y) / nAngleTan;
            }
            else
            {
                if (nChildCtr_X > nParentCtr_X)
                {
                    nParentDX = ndChild.Location.X;
                }
                else
                {
                    nParentDX = ndChild.Location.X + ndChild.Size.Width;
                }
                nParentR = nParentCtr_Y + (nParentDX - nParentCtr_X) * nAngleTan;
            }



            // The same test is applied to the parent's rectangle and gives its crossing point
            // (nDX, nR).
            nParentAngleTan = ndParent.Size.Height / ndParent.Size.Width;
            if (Math.Abs(nAngleTan) > nParentAngleTan)
            {
                if (nChildCtr_Y > nParentCtr_Y)
                {
                    nR = ndParent.Location.Y + ndParent.Size.Height;
                }
                else
                {
                    nR = ndParent.Location.Y;
                }
                nDX = nParentCtr_X + (nR - nParentCtr_Y) / nAngleTan;
            }
            else
            {
                if (nChildCtr_X > nParentCtr_X)
                {
                    nDX = ndParent.Location.X + ndParent.Size.Width;
                }
                else
                {
                    nDX = ndParent.Location.X;
                }
                nR = nParentCtr_Y + (nDX - nParentCtr_X) * nAngleTan;
            }
            // Example: a parent at (60, 30) and a child at (60, 180), both 80 x 40, have centres
            // (100, 50) and (100, 200). The child crossing is (100, 180) and the parent crossing
            // is (100, 70), so the marker centre is (100, 180 - 110 / 8) = (100, 166.25) and its
            // corner is (92, 158.25).
            nPntX = nParentDX - (nParentDX - nDX) / 8;
            nPntY = nParentR - (nParentR - nR) / 8;
            ndPattern = new Node(nPntX - 8, nPntY - 8, 16, 16);
            ndPattern.Shape.Style = ShapeStyle.Ellipse;
            ndPattern.Transparent = false;
            ndPattern.Selectable = false;
            WorkspaceCaseFlow.Nodes.Add(ndPattern);
            ndPattern.Parent = linkPattern;//
            // A simple-optional link keeps an unfilled marker with no label and returns here; any
            // other tooltip gets the black multiplicity marker with an "n" label.
            if (linkPattern.Tooltip == Constants.P_SIMPLEOPTIONAL)
            {
                ndPattern.Tooltip = Constants.P_SIMPLEOPTIONAL;
                ndPattern.Tag = Constants.NodeTag.P_SIMPLEOPTIONAL;
                return;
            }
            ndPattern.Tooltip = Constants.P_MULTIPLICITY;
            ndPattern.Tag = Constants.NodeTag.P_MULTIPLICITY;
            ndPattern.FillColor = Color.Black;
            // The label sits directly below the marker, has the same size, is parented to the
            // marker and cannot be moved or resized.
            Node ndOmega = new Node(ndPattern.Location.X, ndPattern.Location.Y + ndPattern.Size.Height, ndPattern.Size.Width, ndPattern.Size.Height, "n");
            WorkspaceCaseFlow.Nodes.Add(ndOmega);
            ndOmega.Shape.Style = ShapeStyle.Text;
            ndOmega.XMoveable = false;
            ndOmega.YMoveable = false;
            ndOmega.XSizeable = false;
            ndOmega.YSizeable = false;
            ndOmega.LabelEdit = false;
            ndOmega.Parent = ndPattern;//
            ndOmega.DrawColor = Color.Transparent;
            ndOmega.TextColor = Color.Black;
            ndOmega.Transparent = true;
            ndOmega.Logical = false;
            ndOmega.Selectable = false;
            ndOmega.AutoSize = Alrerel.Graph.AutoSize.Grow;
            ndOmega.AttachmentStyle = AttachmentStyle.Index;
            ndOmega.LabelEdit = true;
        }

        //计算结点左右移位的邻近节点,这是动静线树特有的
        private int GetOldBrotherCount(Node ndCurr)
        {
            // Counts nodes under the first gate below ndCurr. It follows only OutLinks[0] to that
            // gate, then counts the gate's out-link destinations that are not the gate's own child
            // nodes and have an EventType of 0 or more. A node with no out-links returns 0, and
            // destinations with no EventType value add nothing.
            int nBrotherCount = 0;
            Node.LinksCollection colLink = ndCurr.OutLinks;
            int nLinkNumber = colLink.Count;
            if (nLinkNumber > 0)
            {
                Link lk;
                Node ndSonGate;
                Node ndSon = null;
                int nEventType = -1;
                lk = colLink[0];
                ndSonGate = lk.Dst;
                Node.LinksCollection gateColLink = ndSonGate.OutLinks;
                foreach (Link lkTemp in gateColLink)
                {
                    ndSon = lkTemp.Dst;
                    nEventType = -1;
                    // The gate's own child nodes are skipped; in AfterMove, a gate's Children are
                    // its symbol nodes.
                    if (ndSon.Parent != ndSonGate)
                    {
                        if (ndSon.Properties["EventType"].Value != null)
                        {
                            nEventType = Convert.ToInt32(ndSon.Properties["EventType"].Value);
                        }
                        if (nEventType >= 0)
                        {
                            nBrotherCount++;
                        }
                    }
                }
            }
            return nBrotherCount;
        }

        //水平移动含参转移逻辑门及其事件节点
        private void HorMoveSpecNodeAndSonNode(Node ndCurr, int nXGap)
        {
            // Shifts ndCurr and everything linked below it by nXGap. An event of type 0 or 1
            // passes the shift on to every out-link destination. Any other node moves its child
            // nodes with it and passes the shift on only to destinations that are not its own
            // children and have an EventType of 0 or more. A gate reached from an event therefore
            // moves its symbol children and then the events below it.
            Node.LinksCollection colLink;
            PointF ptLoc = new PointF(100f, 100f);
            int nLinkNumber;
            Node ndSon;
            int nIndex;
            Link lk;
            int nXLoc, nEventType = -1, nLinkIndex;
            Node ndTemp;
            Item.ChildrenCollection colChildren;
            int nLogicCode;
            Node ndThreeNode;
            PointF ptThree;

            colLink = ndCurr.OutLinks;
            nXLoc = (int)(ndCurr.Location.X + nXGap);//转移逻辑门移动的水平位置
            nEventType = -1;
            // If the shift would push ndCurr past the left edge, the subtree from Nodes[0] is
            // first shifted right by -nXLoc + 1. With ndCurr at X = 10 and nXGap = -30, nXLoc is
            // -20 and the correction is 21; if ndCurr lies under Nodes[0], it goes to 31 and then
            // to 1 after its own shift.
            if (nXLoc < 0)//有节点负向移动超出了工作区的左边需要修正所有节点
            {
                ndTemp = WorkspaceCaseFlow.Nodes[0];
                HorMoveSpecNodeAndSonNode(ndTemp, -nXLoc + 1);
            }
            ptLoc.X = ndCurr.Location.X + nXGap;
            ptLoc.Y = ndCurr.Location.Y;
            ndCurr.Location = ptLoc;
            //判断非转移类事件
            if (ndCurr.Properties["EventType"].Value != null)
            {
                nEventType = Convert.ToInt32(ndCurr.Properties["EventType"].Value);
            }
            //判断是转移类事件直接穿越转移逻辑门向下判断
            if (nEventType == 0 || nEventType == 1)
            {
                nLinkNumber = colLink.Count;
                for (nIndex = 0; nIndex < nLinkNumber; nIndex++)
                {
                    lk = colLink[nIndex];
                    ndSon = lk.Dst;
                    HorMoveSpecNodeAndSonNode(ndSon, nXGap);
                }
            }
            //下层不是转移类，仍然需要通过叠层结构判断是否有更下层转移类
            else
            {
                colChildren = ndCurr.Children;
                nLogicCode = -1;
                ndThreeNode = null;
                ptThree = new PointF(0, 0);
                foreach (Node ndChild in colChildren)
                {
                    ptLoc.X = ndChild.Location.X + nXGap;
                    ptLoc.Y = ndChild.Location.Y;
                    ndChild.Location = ptLoc;
                    //是含参转移，这个时候不用判断它是不是底事件节点，因为含参转移逻辑门的子节点
                    //会紧接着出现转移类节点
                    if (ndChild.Properties["AlikeTransitSign"].Value != null)
                    {
                        nLogicCode = Convert.ToInt32(ndChild.Properties["AlikeTransitSign"].Value);
                        if (nLogicCode == 1)
                        {
                            ndThreeNode = ndChild.Children[0];
                            ptThree.X = ndThreeNode.Location.X + nXGap;
                            ptThree.Y = ndThreeNode.Location.Y;
                            ndThreeNode.Location = ptThree;
                        }
                    }
                }
                nLinkNumber = colLink.Count;
                if (nLinkNumber > 0)
                {
                    for (nIndex = 0; nIndex < nLinkNumber; nIndex++)
                    {
                        lk = colLink[nIndex];
                        ndSon = lk.Dst;
                        nEventType = -1;
                        //没有转移并且还是结果层，不需要移动
                        if (ndSon.Parent != ndCurr)
                        {
                            if (ndSon.Properties["EventType"].Value != null)
                            {
                                nEventType = Convert.ToInt32(ndSon.Properties["EventType"].Value);
                            }
                            if (nEventType >= 0)
                            {
                                HorMoveSpecNodeAndSonNode(ndSon, nXGap);
                            }
                        }
                    }
                }   
            }
        }

        //顶部节点是被分割出子树前顶事件的节点，如果被分割的开关在此节点的下面，就不处理
        //返回值，部件在顶部节点的哪边，0：左边，1：右边，如果不在其上面，则为-1
        private YtTopPartNode GetNodePart(Node ndBase, Node ndNode)
        {
            // Decides left or right by sibling order under a common father. The GetFatherNode
            // results for both nodes are checked first: if either has a Tag that converts to 0 or
            // less, the answer is -1, and a null Tag converts to 0.
            YtTopPartNode topNode = new YtTopPartNode();
            //找到最靠顶层的逻辑门
            Node ndBaseFather = GetFatherNode(ndBase);
            if (Convert.ToInt32(ndBaseFather.Tag) <= 0)
            {
                topNode.nPart = -1;
            }
            else
            {
                //找到最靠顶层的逻辑门
                Node ndNodeFather = GetFatherNode(ndNode);
                if (Convert.ToInt32(ndNodeFather.Tag) <= 0)
                {
                    topNode.nPart = -1;
                }
                else
                {
                    Node ndPreTopNode = new Node();
                    topNode.nPart = -1;
                    // Under a shared father, the father's out-links are scanned in order, and
                    // whichever node's first incoming link appears first decides the side: ndBase
                    // first gives 1, ndNode first gives 0. If neither link is found, nPart stays
                    // -1. Both nodes need at least one InLink.
                    if (ndBaseFather == ndNodeFather)
                    {
                        Node.LinksCollection colOutLinks = ndBaseFather.OutLinks;
                        int nOutLinksCount = colOutLinks.Count;
                        Link lkBaseIn = ndBase.InLinks[0];
                        Link lkNodeIn = ndNode.InLinks[0];
                        for (int i = 0; i < nOutLinksCount; i++)
                        {
                            Link lkTemp = colOutLinks[i];
                            if (lkTemp == lkBaseIn)
                            {
                                topNode.nPart = 1;
                                topNode.ndNode = ndNode;
                                break;
                            }
                            else if (lkTemp == lkNodeIn)
                            {
                                topNode.nPart = 0;
                                topNode.ndNode = ndNode;
                                break;
                            }
                        }
                    }
                    else
                    {
                        //判断ndNode和ndBase是否是在顶事件树的左右两边
                        topNode = GetNodePart(ndBaseFather, ndNodeFather);     
                    }
 
                }
            }
            return topNode;
        }
        #endregion

    }
}
