/*
 * Hosts a docking editor where expression trees of operator and operand nodes are built, one tree
 * per workspace window. Load creates the explorer and info windows, publishes them and the shared
 * workspaceList through ExpProjectInfo.Instance, and either seeds a first expression or rebuilds
 * the list from m_ltExpDataList. Toolbar handlers find the active workspace, check the selected
 * node against operator rules, gather input through OperatorForm, FunSelForm or OperantForm, and
 * hand creation to ExpMenuStripAndToolbarUtils; SetMenuState then recomputes the enabled buttons.
 * Check-and-save copies every expression back into m_ltExpDataList, sets m_bConfirm, deletes the
 * project's expression files and closes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.IO;
using System.Collections.Generic;



using System.Xml;


using Alrerel.Graph;
using WeifenLuo.WinFormsUI.Docking;
using pledit.FormToolUtils;
using pledit.ExpUtil;
using System.Management;
using pledit.DialogForm;
using pledit.ExplorerUtils;
namespace pledit.CaseForm
{
    /// <summary>
    /// Summary description for Form1.
    /// </summary>
    public class ExpMainform : Form
    {
        /// <summary>
        /// Toolbar items built by InitializeComponent. Their Enabled flags are not fixed:
        /// InValidateAllMenuAndButton clears most of them, and SetMenuState turns the right ones
        /// back on after each operation, so a new button that should follow the editing state needs
        /// handling in both places.
        /// </summary>
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButtonSave;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton toolStripButton1Undo;
        private System.Windows.Forms.ToolStripButton toolStripButton1Redo;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton toolStripButtonAddEvent;
        /// <summary>
        /// A classic MenuItem whose Checked flag records whether the straight link style is chosen.
        /// The line-style handlers and SetTreeLineType keep it in step with m_lsLineType, and
        /// SetMenuState toggles its Enabled flag together with the toolbar.
        /// </summary>
        private System.Windows.Forms.MenuItem menuItemViewLinkStyleLine;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton toolStripButtonAddTree;
        /// <summary>
        /// The names are crossed. toolStripSplitButtonZoomOut carries the 100%, 75%, 50%, 40% and
        /// 30% items, and toolStripSplitButtonZoomIn carries 100% to 200%. The item fields likewise
        /// use ZoomIn for the shrinking scales and ZoomOut for the enlarging ones.
        /// </summary>
        private System.Windows.Forms.ToolStripSplitButton toolStripSplitButtonZoomOut;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemZoomIn40;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemZooIn30;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemZoomIn100;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemZoomIn75;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemZooIn50;
        private System.Windows.Forms.ToolStripSplitButton toolStripSplitButtonZoomIn;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemZoomOut100;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemZooOut125;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemZoomOut150;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemZooOut175;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemZooOut200;
        private System.Windows.Forms.ToolStripButton toolStripButtonRename;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton toolStripButtonExit;
        private System.Windows.Forms.ToolStripButton toolStripButtonModifyNode;
        private System.Windows.Forms.ToolStripButton toolStripButtonAddOperant;
        private System.Windows.Forms.ToolStripButton toolStripButtonCopy;
        private System.Windows.Forms.ToolStripButton toolStripButtonPaste;
        /// <summary>
        /// Kept invisible by the designer. Its one Edit item, Delete, has Keys.Delete as its
        /// shortcut, and its handler runs the same delete-then-refresh path as the toolbar delete
        /// button.
        /// </summary>
        private MenuStrip menuStripAux;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripMenuItem toolStripMenuItemEditDel;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Hosts the welcome page, solution explorer, info pane and the expression workspaces. It
        /// is filled in Load and exposed to other code through getDockPanel.
        /// </summary>
        private WeifenLuo.WinFormsUI.Docking.DockPanel dockPanel;

        #region Fields 基础字段...
        /// <summary>
        /// References to the docked child windows. Load also stores each one in
        /// ExpProjectInfo.Instance, and the handlers below mostly reach them through that singleton
        /// rather than through these fields.
        /// </summary>
        private WelcomeForm welcomePage;
        private ExpInformationForm info;
        private ExpSolutionExplorerForm solutionExplorer;
        private PropertyForm property;
        /// <summary>
        /// Read only by the caption and save-dialog helpers. FileTitle and SaveFileDlg treat a
        /// strFileName of one character or less as having no name.
        /// </summary>
        private string strProgName;
        private string strFileName;
        /// <summary>
        /// The link style most recently chosen, set by the line-style handlers and by
        /// SetTreeLineType.
        /// </summary>
        private Alrerel.Graph.LineStyle m_lsLineType;
        /// <summary>
        /// Gates several actions. A negative value stops NewProject, and both NewExpTree and
        /// ExportToImg run only when the value is exactly 1; any other value shows a message
        /// instead.
        /// </summary>
        private int m_nProductState;
        public int m_nOperType;
        public string m_sCurrNodeName;
        public int m_nMaxExpSeq;
        /// <summary>
        /// Set to true only on the check-and-save path, right after m_ltExpDataList is refreshed.
        /// The Cancel/Exit path closes without touching it, so after the form closes it tells
        /// whether the list holds checked, saved data.
        /// </summary>
        public bool m_bConfirm;

        /// <summary>
        /// 加密key
        /// </summary>
        private String m_sKeyStr = "ENCRYPTION_KEY_PLACEHOLDER";

        /// <summary>
        /// 全部可访问变量列表
        /// </summary>
        public Hashtable m_htWholeVarList = new Hashtable();
        /// <summary>
        /// 当前路径下(同一级别的同名变量只需要包含一个变量)所有可用变量（包括内嵌） hashtable<结构名(如果是全局应该加全局标识，如果是局部应该加该表达式属性包标识)，变量数据>
        /// 该变量数据不是从任何文件读取的，只能通过程序传递
        /// 如果是指针则需要增加一个标识以表明用户是需要该指针本身还是指针指向的数据
        /// 结构数据采用 全局. 全局. 结构名. 元素 方式进行协议
        /// </summary>
        public Hashtable m_htExpList = new Hashtable();

        private SizeF m_pagesize = SizeF.Empty;

        /// <summary>
        /// This same list instance is handed to ExpProjectInfo.Instance.workspaceList in Load. Most
        /// handlers iterate it through the singleton, while ExportToImg iterates this field; both
        /// see the same workspaces.
        /// </summary>
        private List<ExpWorkspaceForm> workspaceList = new List<ExpWorkspaceForm>();

        /// <summary>
        /// 界面显示时的工程文件夹位置( 和m_sTotalChildrenName中的前半部分对应，除了默认的内容外，还有表达式文件和测点公式文件)
        /// </summary>
        public string m_sPrjFolder = "";

        /// <summary>
        /// 可以操作的功能表(hashtable<功能名，功能描述实体>)
        /// </summary>
        public Hashtable m_htFunList = new Hashtable();

        /// <summary>
        /// 当前复制的表达式名称
        /// </summary>
        public string m_sCurrCopiedExpName = "";

        #endregion

        #region Contructor & Destructor 构造函数与析构函数....
        /// <summary>
        /// Selects the rule set. JUDGE forbids the assignment operator, allows only one expression
        /// and keeps the add-expression button off, while PROCESS requires the top operator of an
        /// empty tree to be an assignment or a function call. Load copies the value into the
        /// solution explorer, so it must be set before the form loads.
        /// </summary>
        public Constants.NodeTag m_ntCurrNodeType = Constants.NodeTag.PROCESS;
        /// <summary>
        /// 表达式实体信息存储
        /// </summary>
        public List<YtExpressionData> m_ltExpDataList = new List<YtExpressionData>();

        /// <summary>
        /// InitializeComponent runs first because it creates every control; the title is then set
        /// after it, replacing the caption the designer assigns.
        /// </summary>
        public ExpMainform()
        {
            InitializeComponent();

            this.Text = "表达式编辑器";

        }

        /// <summary>
        /// Standard designer disposal: the container of designer components is released only on an
        /// explicit dispose, not during finalization.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Win Forms Events 界面控件事件...
        /// <summary>
        /// Builds the docked layout in a fixed order. The welcome page opens first, then the
        /// explorer is created, configured and docked right, then the welcome page closes, then the
        /// expression tree is seeded or rebuilt, and finally the info pane is added beside an
        /// existing pane. The info pane must come after the explorer because it is placed relative
        /// to dockPanel.Panes.
        /// </summary>
        private void Mainform_Load(object sender, EventArgs e)
        {
            dockPanel.Dock = DockStyle.Fill;
            dockPanel.BackColor = Color.Beige;
            dockPanel.BringToFront();

            this.welcomePage = new WelcomeForm();
            welcomePage = new WelcomeForm();
            // The welcome page is registered in the singleton before it is shown, so other code
            // can find it while it is open; it is closed again a few steps later.
            ExpProjectInfo.Instance.welcomePage = welcomePage;
            welcomePage.Show(this.dockPanel, DockState.Document);

            this.property = new PropertyForm();
            ExpProjectInfo.Instance.property = property;

            this.solutionExplorer = new ExpSolutionExplorerForm();
            // These values are copied rather than linked. Assigning a new m_sPrjFolder or
            // m_ntCurrNodeType on this form after Load does not reach the explorer.
            this.solutionExplorer.m_sPrjFolder = m_sPrjFolder;
            this.solutionExplorer.m_ntCurrNodeType = m_ntCurrNodeType;
            ExpProjectInfo.Instance.solutionExplorer = solutionExplorer;
            // Sharing the list reference means workspaces added elsewhere through
            // ExpProjectInfo.Instance.workspaceList also appear in this form's workspaceList.
            ExpProjectInfo.Instance.workspaceList = workspaceList;
            ExpProjectInfo.Instance.mainForm = this;

            this.Text = "表达式编辑器";


            solutionExplorer.Show(this.dockPanel, DockState.DockRight);
            // The explorer's dock width is set to one sixth of the dock panel. NewProject and the
            // new-project menu handler repeat this after reshowing the explorer.
            this.solutionExplorer.DockPanel.DockRightPortion = 1.0 / 6;

            if (welcomePage != null)
            {
                welcomePage.Close();
            }
            // The utility class keeps its own static copy of the project folder, used alongside
            // this form's m_sPrjFolder.
            ExpMenuStripAndToolbarUtils.m_sPrjFolder = m_sPrjFolder;
            int nExpCount = 0;
            nExpCount = m_ltExpDataList.Count;
            // With no expression data passed in, a root named "表达式集合" is created holding one
            // expression "表达式1", and the select-tree menu state is applied with nState 0.
            // Otherwise the tree is rebuilt from m_ltExpDataList and the buttons keep their
            // designer defaults until a later SetMenuState call.
            if (nExpCount == 0)
            {
                solutionExplorer.AddRootNode("表达式集合", "表达式1");

                SetMenuState(Constants.YtOperation.YTSELECTTREE, 0);
            }
            else
            {
                solutionExplorer.LoadOldExpTreeByExpDataList(this.m_ltExpDataList);
            }

            info = new ExpInformationForm();
            ExpProjectInfo.Instance.info = info;
            // Splits dockPanel.Panes[1] and docks the info window at its bottom, taking 0.25 of
            // that pane's height. An exception is thrown if fewer than two panes exist at this
            // point.
            info.Show(dockPanel.Panes[1], DockAlignment.Bottom, 0.25);

            // The info pane starts with the active workspace's expression text when there is one.
            // An empty string shows the usage hint instead.
            String sExpStr = ExpMenuStripAndToolbarUtils.GetCurrWfExpStr();
            int nLength = sExpStr.Length;
            if (nLength > 0)
            {
                info.ShowPureInfo(sExpStr);
            }
            else
            {
                String sInfoBoot = "表达式操作提示：按照中缀表达式顺序，先点击《添加操作符》按钮添加操作符，然后点击《添加操作数》按钮按顺序添加操作符对应的操作数，直至表达式完成。";
                info.ShowPureInfo(sInfoBoot);
            }
            
            
        }

        public WeifenLuo.WinFormsUI.Docking.DockPanel getDockPanel()
        {
            return dockPanel;
        }

        /// <summary>
        /// Cancels the close only when OkToTrash returns false.
        /// </summary>
        private void afEdit_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!OkToTrash())
            {
                e.Cancel = true;
            }
        }

        private void ToolBar1_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            string tag = (string)e.Button.Tag;
            switch (tag)
            {
                case "New":     // 拦截新建
                    break;
                case "Open":    // 拦截打开
                    break;
                case "Save":    // 拦截保存
                    break;
                case "Undo":    // 拦截撤销
                    break;
                case "Redo":    // 拦截恢复
                    break;
            }

        }
        
        /// <summary>
        /// Saves through MenuStripAndToolbarUtils, not ExpMenuStripAndToolbarUtils, and only when
        /// at least one workspace is open. The method returns 0 on every path.
        /// </summary>
        private int SaveAndExit()
        {
            int nRet = 0;
            int nLength = ExpProjectInfo.Instance.workspaceList.Count;

            if (nLength > 0)
            {
                //SaveProject
                MenuStripAndToolbarUtils.SaveProject();
            }

            return nRet;
            
        }

        /// <summary>
        /// Forwards the graph selection-change event to SelectionChangeHandle.
        /// </summary>
        private void addFlow1_SelectionChange(object sender, EventArgs e)
        {
            SelectionChangeHandle();
            
        }

        // 保存对话框  即另存为
        private bool SaveFileDlg()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            // A stored name of one character or less counts as no name, so the dialog is prefilled
            // with the "*.xml" pattern instead.
            if (strFileName.Length > 1)
            {
                saveFileDialog.FileName = strFileName;
            }
            else
            {
                saveFileDialog.FileName = "*.xml";
            }
            saveFileDialog.Filter = "AddFlow Diagrams(*.xml)|*.xml|All Files(*.*)|*.*";
            saveFileDialog.InitialDirectory = Application.StartupPath;
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // strFileName is updated before SaveFile and MakeCaption because both read it.
                // Cancelling the dialog leaves the name unchanged and returns false.
                strFileName = saveFileDialog.FileName;
                SaveFile();
                this.MakeCaption();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Only records the path and refreshes the caption; nothing is read from the file here.
        /// </summary>
        private void LoadFile(string strFileName)
        {
            this.strFileName = strFileName;
            MakeCaption();
        }

        // 保存文件  另存为
        private void SaveFile()
        {
            XmlTextWriter xtw = new XmlTextWriter(strFileName, null);
            xtw.Formatting = Formatting.Indented;
        }

        /// <summary>
        /// Joins strProgName, " - " and FileTitle. For example, with strFileName "D:\\work\\a.xml"
        /// the caption ends in " - a.xml".
        /// </summary>
        private void MakeCaption()
        {
            this.Text = strProgName + " - " + FileTitle();
        }

        /// <summary>
        /// Path.GetFileName drops the directory part, so "D:\\work\\a.xml" gives "a.xml". A name of
        /// one character or less gives "Untitled".
        /// </summary>
        private string FileTitle()
        {
            if (strFileName.Length > 1)
            {
                return Path.GetFileName(strFileName);
            }
            else
            {
                return "Untitled";
            }
        }

        private bool OkToTrash()
        {
            return true;
        }



        // 返回一个动作的名称
        private string ActionName(Alrerel.Graph.Action code)
        {
            // Maps a graph action code to a short English label. Any action without a case,
            // including new codes added to the enum, maps to the empty string.
            switch (code)
            {
                case Alrerel.Graph.Action.AddNode:
                    return "node creation";
                case Alrerel.Graph.Action.CropNode:
                    return "node resize";
                case Alrerel.Graph.Action.DeleteSelection:
                    return "delete selection";
                case Alrerel.Graph.Action.UpdatePlacements:
                    return "move items";
                case Alrerel.Graph.Action.AddLink:
                    return "link creation";
                case Alrerel.Graph.Action.ChangeLinkStretch:
                    return "link stretch";
                case Alrerel.Graph.Action.ChangeLinkOrg:
                    return "link origin change";
                case Alrerel.Graph.Action.ChangeLinkDst:
                    return "link destination change";
                case Alrerel.Graph.Action.ChangeNodeText:
                    return "node text change";
                case Alrerel.Graph.Action.ChangeNodeProps:
                    return "node properties change";
                case Alrerel.Graph.Action.ChangeLinkProps:
                    return "link properties change";
                case Alrerel.Graph.Action.PasteItems:
                    return "paste";
                case Alrerel.Graph.Action.SendBackDelta:
                    return "ZOrder";
                case 
                    Alrerel.Graph.Action.AddEvent://增加状态切换
                    return "Add Event";
                case 
                    Alrerel.Graph.Action.DelEvent://删除状态切换
                    return "Del Event";
                case 
                    Alrerel.Graph.Action.CreateFunUse://增加功能调用节点
                    return "Add FunUse Node";
                default:
                    return "";
            }
        }

        private void SelectionChangeHandle()
        {
        }

        #endregion

        #region .aflow Manipulation ".aflow"的操作
        /// <summary>
        /// Stops as soon as FormUtils.CloseProjectTips returns true. The explorer is reshown and
        /// resized whether or not the dialog created a project.
        /// </summary>
        private void toolStripMenuItemNewPrj_Click(object sender, EventArgs e)
        {
            if (FormUtils.CloseProjectTips())
            {
                return;
            }
            //新建解决方案
            NewSolutionDialogForm dialog_newSolution = new NewSolutionDialogForm();
            dialog_newSolution.ShowDialog();
            if (dialog_newSolution.create)
            {
                ExpMenuStripAndToolbarUtils.NewProject(dialog_newSolution.solutionPath, dialog_newSolution.solutionName);
            }
            solutionExplorer.Show(this.dockPanel, DockState.DockRight);
            this.solutionExplorer.DockPanel.DockRightPortion = 1.0 / 6;
        }



        /// <summary>
        /// Creating a file hides the solution explorer; it comes back only when one of the
        /// new-project paths reshows it.
        /// </summary>
        private void toolStripMenuItemNewFile_Click(object sender, EventArgs e)
        {
            ExpMenuStripAndToolbarUtils.NewFile();
            solutionExplorer.Hide();
        }

        #endregion

        #region Toolstrip关联方法
        private void toolStripButtonSave_Click(object sender, EventArgs e)//保存并退出
        {
            // CheckAllExp must return exactly 1 for anything to happen. Any other result leaves
            // the form open with nothing saved, cleared or confirmed.
            int nCheckResult = 0;
            
            nCheckResult = ExpMenuStripAndToolbarUtils.CheckAllExp();
            if(nCheckResult == 1)
            {
                // The expression list is taken first, then m_bConfirm is set, and only then are
                // the expression files removed and the form closed. The form therefore keeps the
                // expressions in memory after ClearAllExpFile deletes the files.
                this.m_ltExpDataList = ExpMenuStripAndToolbarUtils.GetAllExpDataList();
                m_bConfirm = true;
                this.ClearAllExpFile();
                this.Close();
            }
        }

        private void toolStripButtonDelete_Click(object sender, EventArgs e)
        {
            // After the delete, YTNODEADDORDEL re-enables the operator button and sets both zoom
            // buttons from whether the active tree is now empty.
            ExpMenuStripAndToolbarUtils.Delete(true);
            this.SetMenuState(Constants.YtOperation.YTNODEADDORDEL, 0);
        }
        /// <summary>
        /// Undo and redo are passed straight to the utility class; no button state is recomputed
        /// afterwards.
        /// </summary>
        private void toolStripButton1Undo_Click(object sender, EventArgs e)
        {
            ExpMenuStripAndToolbarUtils.UnDo();

        }

        private void toolStripButton1Redo_Click(object sender, EventArgs e)
        {
            ExpMenuStripAndToolbarUtils.ReDo();
        }


        #endregion

        #region Toolstrip以及material tree中添加节点

        /// <summary>
        /// 创建新表达式工程
        /// </summary>
        private void NewProject()
        {
            // A negative m_nProductState shows a message and returns before any dialog opens.
            if (this.m_nProductState < 0)
            {
                MessageBox.Show("talfta(试用版)已过试用期，欢迎使用正版软件！");
                return;
            }

            NewSolutionDialogForm dialog_newSolution = new NewSolutionDialogForm();
            dialog_newSolution.ShowDialog();
            if (dialog_newSolution.create)
            {
                String sPrjXmlPath = "";
                ExpMenuStripAndToolbarUtils.NewProject(dialog_newSolution.solutionPath, dialog_newSolution.solutionName);
                // Builds the project file path from the dialog's values. For example, solutionPath
                // "D:\\p" and solutionName "s" give "D:\\p\\s\\s.pl".
                sPrjXmlPath = dialog_newSolution.solutionPath + "\\" + dialog_newSolution.solutionName + "\\" + dialog_newSolution.solutionName + ".pl";
                solutionExplorer.m_sPrjXmlPath = sPrjXmlPath;
                solutionExplorer.Show(this.dockPanel, DockState.DockRight);
                this.solutionExplorer.DockPanel.DockRightPortion = 1.0 / 6;

                this.toolStrip1.Focus();
                // SetMenuState has no branch for YTNEWPROJECT, so this call falls through its
                // default branch and leaves the buttons as they were. The YTOPENTREE call that
                // follows NewFile is the one that sets them.
                this.SetMenuState(Constants.YtOperation.YTNEWPROJECT, 1);
                ExpMenuStripAndToolbarUtils.NewFile(dialog_newSolution.solutionName);
                this.SetMenuState(Constants.YtOperation.YTOPENTREE, 1);

                if (welcomePage != null)
                {
                    welcomePage.Close();
                }
            }
        }

        /// <summary>
        /// Toolbar entry point for creating a project; all the work is in NewProject.
        /// </summary>
        private void toolStripButtonNew_Click(object sender, EventArgs e)
        {
            //新建解决方案
            NewProject();

        }

        /// <summary>
        /// 验证添加的符号是否合理
        /// </summary>
        /// <param name="emFuHaoType"></param>
        /// <returns></returns>
        private bool IfValidFuHao(ExpWorkspaceForm wf, Constants.YtFuHaoType emFuHaoType)
        {
            // Starts from valid, and each failed rule shows its own message. Because the JUDGE and
            // PROCESS checks exclude each other, at most one message appears per call.
            bool bRet = true;
            int nFlowNodesCount = 0;
            nFlowNodesCount = wf.WorkspaceCaseFlow.Nodes.Count;

            // A judge expression must stay a pure condition, so the assignment operator is
            // rejected there whatever the tree holds.
            if (m_ntCurrNodeType == Constants.NodeTag.JUDGE)
            {
                if (emFuHaoType == Constants.YtFuHaoType.YT_ASSIGN_OPERATOR)
                {
                    bRet = false;
                    System.Windows.Forms.MessageBox.Show("判断表达式中不允许使用赋值符号！");
                }
            }

            // In a data-processing expression the first node of an empty tree must be an
            // assignment or a function call. For example, choosing an addition operator on an
            // empty PROCESS tree returns false; the same choice is accepted once the tree has a
            // node.
            if (m_ntCurrNodeType == Constants.NodeTag.PROCESS
                && nFlowNodesCount == 0
                && emFuHaoType != Constants.YtFuHaoType.YT_ASSIGN_OPERATOR
                && emFuHaoType != Constants.YtFuHaoType.YT_FUN_USE)
            {
                bRet = false;
                System.Windows.Forms.MessageBox.Show("数据操作表达式顶层符号必须是赋值符号或者功能调用符号！");
            }

            return bRet;
        }

        /// <summary>
        /// 添加符号
        /// </summary>
        private void AddFuHao()
        {
            // Adds an operator node under the selected node, or as the top node of an empty tree.
            // It validates the selection, opens OperatorForm, re-checks the choice with
            // IfValidFuHao, then creates a function-call, cast or plain operator node and
            // refreshes the info pane with the new expression text.
            int nFlowNodesCount = 0;
            Boolean bMayBeInner = false;
            Node ndSelNode = null;
            int nSelNodeType = -1;
            String sCurrSelTreename = ExpProjectInfo.Instance.m_sCurrActivedTreeName;
            ExpWorkspaceForm wfCurr = null;
            int nNodeHadOutLinkCount = 0;
            int nEnumIndex = -1;
            Constants.YtFuHaoType emFuHaoType = Constants.YtFuHaoType.YT_ASSIGN_OPERATOR;

            Boolean bIfSpecNodeHaveEnoughSonNodes = false;
            bool ifValidFuHao = true;

            String sOperantDataType = "";

            // The target workspace is the first one that is activated or whose Text equals the
            // current tree name. The outer loop breaks after handling it, so at most one workspace
            // is processed per call.
            foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
            {
                if (wf.IsActivated || sCurrSelTreename == wf.Text)
                {
                    wfCurr = wf;
                    nFlowNodesCount = wf.WorkspaceCaseFlow.Nodes.Count;
                    // Only the first selected node counts. bMayBeInner records that a selection
                    // exists, which means the new operator will be an inner one.
                    foreach (Node nd in wf.WorkspaceCaseFlow.Nodes)
                    {
                        if (nd.Selected)
                        {
                            bMayBeInner = true;
                            ndSelNode = nd;
                            // Type 1 marks an operand, as ModifyNode's check shows. For any
                            // non-zero type the scan stops here, so emFuHaoType keeps its
                            // assignment default and no capacity check runs.
                            nSelNodeType = Convert.ToInt32(ndSelNode.Properties["Type"].Value);
                            if (nSelNodeType != 0)
                            {
                                
                                break;
                            }
                            nEnumIndex = Convert.ToInt32(ndSelNode.Properties["EnumIndex"].Value);
                            emFuHaoType = (Constants.YtFuHaoType)nEnumIndex;

                            // An assignment takes exactly two operands. With two children already
                            // present the request is refused; in every case the break skips the
                            // generic capacity check.
                            if (emFuHaoType == Constants.YtFuHaoType.YT_ASSIGN_OPERATOR)
                            {
                                nNodeHadOutLinkCount = ndSelNode.OutLinks.Count;
                                if (nNodeHadOutLinkCount == 2)
                                {
                                    ifValidFuHao = false;
                                    System.Windows.Forms.MessageBox.Show("赋值操作仅允许两个操作数!");
                                }
                                break;
                            }

                            // An element operator takes an inner operator only while it has no
                            // children. With one child the next slot is the element-number
                            // operand, which must not contain an operator; with two children the
                            // operator is full.
                            if (emFuHaoType == Constants.YtFuHaoType.YT_ELEM_OPERATOR)
                            {
                                nNodeHadOutLinkCount = ndSelNode.OutLinks.Count;
                                if (nNodeHadOutLinkCount == 2)
                                {
                                    ifValidFuHao = false;
                                    System.Windows.Forms.MessageBox.Show("取元素操作仅允许两个操作数!");
                                    break;
                                }
                                else if (nNodeHadOutLinkCount == 1)
                                {
                                    ifValidFuHao = false;
                                    System.Windows.Forms.MessageBox.Show("元素号操作数中不能包含任何操作符!");
                                    break;
                                }

                                break;
                            }

                            // For every other operator, the workspace decides whether the node
                            // already has its full number of operands.
                            bIfSpecNodeHaveEnoughSonNodes = wf.IfSpecNodeHaveEnoughSonNodes(nd);
                            if (bIfSpecNodeHaveEnoughSonNodes)
                            {
                                ifValidFuHao = false;
                                System.Windows.Forms.MessageBox.Show("当前节点的操作数数量已经达到上限!\r\n不能在添加任何操作数！");
                            }
                            break;
                        }
                    }
                    // Once a tree has nodes, a new operator needs a selected parent. An empty tree
                    // needs no selection because the new node becomes the top operator.
                    if (!bMayBeInner && nFlowNodesCount > 0)
                    {
                        ifValidFuHao = false;
                        System.Windows.Forms.MessageBox.Show("添加内层符号节点需要明确外层符号,\r\n请点击要处理的符号节点以使其处于活动状态！");
                    }
                    if (!ifValidFuHao)
                    {
                        break;
                    }

                    OperatorForm dlg = new OperatorForm();
                    // The dialog is told whether it is choosing the top operator, which is exactly
                    // the case of an empty tree.
                    if (nFlowNodesCount == 0)
                    {
                        dlg.m_bTopOperator = true;
                    }
                    else
                    {
                        dlg.m_bTopOperator = false;
                    }
                    dlg.m_ntNodeType = this.m_ntCurrNodeType;
                    dlg.m_emFatherOperator = emFuHaoType;
                    dlg.m_htSelfFunList = this.m_htFunList;
                    
                    // When the parent already has children, the data type of its first child (the
                    // left operand) is passed to the dialog so it can offer matching operators.
                    // The same type is later used for a cast node.
                    if (bMayBeInner)
                    {
                        int nBrotherOldCount = 0;
                        nBrotherOldCount = ndSelNode.OutLinks.Count;
                        dlg.m_nOldBrotherCount = nBrotherOldCount;
                        if (nBrotherOldCount > 0)
                        {
                            Link lnkOne = ndSelNode.OutLinks[0];
                            Node ndOne = lnkOne.Dst;
                            // The workspace receives the current variable table before
                            // GetSpecNodeDataType is called, so the type lookup works on this
                            // form's m_htWholeVarList.
                            wf.m_htWholeVarList = this.m_htWholeVarList;
                            sOperantDataType = wf.GetSpecNodeDataType(ndOne);
                            dlg.m_sLeftOperantDataType = sOperantDataType;
                        }
                    }
                    dlg.ShowDialog();
                    if (dlg.m_bConfirm)
                    {
                        Constants.YtFuHaoType emNewFuHaoType = dlg.m_emOperator;
                        // The operator chosen in the dialog is checked against the JUDGE and
                        // PROCESS rules only now; a rejected choice ends the call without creating
                        // a node.
                        bool bIfValidFuHao = this.IfValidFuHao(wfCurr, emNewFuHaoType);
                        if (!bIfValidFuHao)
                        {
                            break;
                        }

                        // A function call needs a function and its parameters from FunSelForm, and
                        // a cast needs a variable operand from OperantForm. Every other operator
                        // is created directly from its enum value.
                        if (emNewFuHaoType == Constants.YtFuHaoType.YT_FUN_USE)
                        {
                            FunSelForm frmFunSel = new FunSelForm();
                            frmFunSel.m_htSelfFunList = this.m_htFunList;
                            frmFunSel.m_htWholeVarList = this.m_htWholeVarList;
                            frmFunSel.ShowDialog();
                            if (frmFunSel.m_bConfirm)
                            {
                                String sFunName = frmFunSel.m_sSelFunName;
                                List<string> ltParamDataList = frmFunSel.m_ltParamDataList;
                                List<int> ltParamDataStyleList = frmFunSel.m_ltParamDataStyleList;
                                ExpMenuStripAndToolbarUtils.CreateFunUseNode(sFunName, ltParamDataList, ltParamDataStyleList);
                            }
                        }
                        else if (emNewFuHaoType == Constants.YtFuHaoType.YT_CAST_OPERATOR)
                        {
                            OperantForm frmOperant = new OperantForm();
                            frmOperant.m_htWholeVarList = this.m_htWholeVarList;
                            frmOperant.m_sLeftOperantDataType = sOperantDataType;
                            frmOperant.m_bVarOnly = true;
                            // The var-only flag makes the operand dialog accept only variable data
                            // for a cast, and this text is the message it uses to explain that
                            // rule.
                            frmOperant.m_sVarOnlyStr = "类型转换的操作数仅允许是可变数据！";
                            frmOperant.m_emFatherOperator = Constants.YtFuHaoType.YT_CAST_OPERATOR;
                            frmOperant.ShowDialog();
                            if (frmOperant.m_bConfirm)
                            {
                                String sOperantStr = frmOperant.m_sOperantStr;
                                ExpMenuStripAndToolbarUtils.CreateCastNode(sOperantDataType, sOperantStr);
                            }
                        }
                        else
                        {
                            ExpMenuStripAndToolbarUtils.CreateBaseFuHaoNode(emNewFuHaoType);
                            
                        }

                        // The info pane is cleared and refilled from the workspace's current
                        // expression whenever the operator dialog was confirmed, even if the
                        // function or cast sub-dialog was then cancelled.
                        String sNewExpStr = ExpMenuStripAndToolbarUtils.GetCurrWfExpStr();
                        ExpProjectInfo.Instance.info.EmptyInfo();
                        ExpProjectInfo.Instance.info.ShowPureInfo(sNewExpStr);
                    }
                    break;
                }
            }

        }

        /// <summary>
        /// The toolbar's add-operator button; all the logic is in AddFuHao.
        /// </summary>
        private void toolStripButtonAddEvent_Click(object sender, EventArgs e)
        {
            AddFuHao();
        }

        /// <summary>
        /// Returns true only when the matching workspace has no nodes. When no workspace matches,
        /// the result is false.
        /// </summary>
        private Boolean IfEmptyTree()
        {
            Boolean bRet = false;
            String sCurrSelTreename = ExpProjectInfo.Instance.m_sCurrActivedTreeName;
            foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
            {
                if (wf.IsActivated || sCurrSelTreename == wf.Text)
                {
                    int nFlowNodesCount = wf.WorkspaceCaseFlow.Nodes.Count;
                    if (nFlowNodesCount == 0)
                    {
                        bRet = true;
                    }

                    break;
                }
            }
            return bRet;
        }

        /// <summary>
        /// True only when the explorer reports exactly zero trees.
        /// </summary>
        private Boolean IfEmptyProject()
        {
            Boolean bRet = false;
            int nTreeCount = -1;
            nTreeCount = ExpProjectInfo.Instance.solutionExplorer.GetTreeCount();

            if (nTreeCount == 0)
            {
                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// True when at least one workspace is open in the shared list.
        /// </summary>
        private Boolean IfHaveOpendTree()
        {
            Boolean bRet = false;
            int nOpendTreeCount = ExpProjectInfo.Instance.workspaceList.Count;
            if (nOpendTreeCount > 0)
            {
                bRet = true;
            }
            return bRet;
        }


        /// <summary>
        /// Counts every selected graph item in the matching workspace, links as well as nodes.
        /// </summary>
        private Boolean IfHaveSeletedNodeInCurrWf()
        {
            Boolean bRet = false;
            String sCurrSelTreename = ExpProjectInfo.Instance.m_sCurrActivedTreeName;
            int nSelNodesCount = -1;
            foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
            {
                if (wf.IsActivated || wf.Text == sCurrSelTreename)
                {
                    nSelNodesCount = wf.WorkspaceCaseFlow.SelectedItems.Count;
                    if (nSelNodesCount > 0)
                    {
                        bRet = true;
                    }

                    break;
                }
            }
            return bRet;
        }

        /// <summary>
        /// 将所有菜单和按钮置为不可用
        /// </summary>
        private void InValidateAllMenuAndButton()
        {
            // Disables the editing buttons but not Save or Exit. The SetMenuState branches that
            // call this then switch Save back on themselves.
            this.toolStripButtonAddTree.Enabled = false;
            this.toolStripButtonDelete.Enabled = false;
            this.toolStripButtonModifyNode.Enabled = false;
            this.toolStripButtonAddEvent.Enabled = false;
            this.toolStripButton1Redo.Enabled = false;
            this.toolStripButton1Undo.Enabled = false;
            this.toolStripSplitButtonZoomIn.Enabled = false;
            this.toolStripSplitButtonZoomOut.Enabled = false;
            this.toolStripButtonRename.Enabled = false;
            this.menuItemViewLinkStyleLine.Enabled = false;
            this.toolStripButtonAddOperant.Enabled = false;
            this.toolStripButtonCopy.Enabled = false;
            this.toolStripButtonPaste.Enabled = false;
        }

        /// <summary>
        /// 设置菜单的显示状态
        /// </summary>
        /// <param name="yoOper"></param>
        public void SetMenuState(Constants.YtOperation yoOper, int nState)
        {
            // Central switch for button enabling after an operation. Most branches first disable
            // everything, then enable what fits the current state. YTNODEADDORDEL and
            // YTSLEEPENALLNODES only adjust a few buttons and keep the rest, and YTCLOSETREE
            // recurses into another state. nState matters only for YTSELECTTREE, where 1 means a
            // newly created expression.
            bool bIfEmptyTree = false;
            bool bIfIfHaveOpendTree = false;
            switch (yoOper)
            {
                // After a tree is opened, an empty tree offers only the add-operator button for
                // editing, and a non-empty tree offers zoom instead. Rename and save are on in
                // both cases, and add-expression is on unless the expression is a JUDGE.
                case Constants.YtOperation.YTOPENTREE:
                    this.InValidateAllMenuAndButton();
                    this.menuItemViewLinkStyleLine.Enabled = true;//连接线显示模式              
                    this.toolStripButtonSave.Enabled = true;//保存并退出              
                    bIfEmptyTree = this.IfEmptyTree();
                    if (bIfEmptyTree)
                    {
                        this.toolStripButtonAddEvent.Enabled = true;
                    }
                    if (!bIfEmptyTree)
                    {
                        this.toolStripSplitButtonZoomOut.Enabled = true;              
                        this.toolStripSplitButtonZoomIn.Enabled = true;

                    }
                    this.toolStripButtonSave.Enabled = true;
                    this.toolStripButtonRename.Enabled = true;
                    if (m_ntCurrNodeType != Constants.NodeTag.JUDGE)
                    {
                        this.toolStripButtonAddTree.Enabled = true;
                    }
                    break;
                // Activating a node enables delete, undo and redo, then inspects the selected item
                // to decide whether the modify, add-operator and add-operand buttons should come
                // back on.
                case Constants.YtOperation.YTACTIVATETREENODE:
                    this.InValidateAllMenuAndButton();
                    this.toolStripButtonDelete.Enabled = true;//删除节点
                    this.toolStripButton1Redo.Enabled = true;
                    this.toolStripButton1Undo.Enabled = true;
                    if (m_ntCurrNodeType != Constants.NodeTag.JUDGE)
                    {
                        this.toolStripButtonAddTree.Enabled = true;
                    }
                    // GetDataObject gives null for an empty clipboard under Mono.
                    IDataObject iClipData = Clipboard.GetDataObject();
                    if (iClipData != null && iClipData.GetDataPresent("AddFlow.XMLFormat"))
                    {
                        int nCopiedStartIndex = -1;
                        nCopiedStartIndex = ExpMenuStripAndToolbarUtils.GetCurrCopiedNodeIndex();
                    }

                    // These defaults stand if no workspace matches or the selection is not a node.
                    // In that case only the enough-children flag computed before the cast affects
                    // the add buttons.
                    String sCurrSelTreename = ExpProjectInfo.Instance.m_sCurrActivedTreeName;
                    bool ifSelNodeHaveEnoughSonNodes = false;
                    bool bIfDenyFuHao = false;
                    int nOutLinkCount = 0;
                    String sOperantDataType = "";


                    int nSelNodeType = 0;

                    foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
                    {
                        if (wf.IsActivated || sCurrSelTreename == wf.Text)
                        {
                            ifSelNodeHaveEnoughSonNodes = wf.IfSelNodeHaveEnoughSonNodes();
                            bIfDenyFuHao = wf.IfDenyFuHao();//检查当前是否允许添加符号


                            Alrerel.Graph.Item itm = wf.WorkspaceCaseFlow.SelectedItem;
                            // A selected link, or no selection at all, ends the inspection here
                            // before the out-link count and operand type are read.
                            if (!(itm is Node))
                                break;
                            Node nd = (Node)itm;


                            Alrerel.Graph.Node.LinksCollection linkCollect = nd.OutLinks;
                            nOutLinkCount = linkCollect.Count;

                            // The first child is the left operand, and its data type is used to
                            // decide whether the node is ready for more operands.
                            if (nOutLinkCount > 0)
                            {
                                Alrerel.Graph.Link lnkOne = nd.OutLinks[0];
                                Node ndOne = lnkOne.Dst;
                                wf.m_htWholeVarList = this.m_htWholeVarList;
                                sOperantDataType = wf.GetSpecNodeDataType(ndOne);
                            }
                            nSelNodeType = Convert.ToInt32(nd.Properties["Type"].Value);
                            // A selected operand (Type 1) enables modify and ends the inspection.
                            // Operator nodes leave the modify button disabled.
                            if (nSelNodeType == 1)
                            {
                                this.toolStripButtonModifyNode.Enabled = true;
                                break;
                            }
                            int nEnumIndex = Convert.ToInt32(nd.Properties["EnumIndex"].Value);
                            Constants.YtFuHaoType emFuHaoType = (Constants.YtFuHaoType)nEnumIndex;
                            if (emFuHaoType == Constants.YtFuHaoType.YT_FUN_USE)
                            {
                                break;
                            }
                            break;
                        }
                    }
                    // Adding stays disabled when the node already has enough children, or when it
                    // has children but the left operand's type is still empty. For example, an
                    // assignment whose only child has no type yet keeps both add buttons off.
                    // Otherwise the add-operand button is enabled, and the add-operator button
                    // only when IfDenyFuHao returns false.
                    if (ifSelNodeHaveEnoughSonNodes || ((nOutLinkCount > 0) && (sOperantDataType == "")))// 条件： 当前节点的出连接节点已经够多或者节点已足够且数据类型为空则不添加操作符和操作数
                    {
                        
                    }  
                    else
                    {
                        if (!bIfDenyFuHao)//false表示当前是允许添加符号的
                        {
                            this.toolStripButtonAddEvent.Enabled = true;
                        }
                        this.toolStripButtonAddOperant.Enabled = true;
                    }
                    break;
                // Only the modify button is turned off; every other button keeps its state.
                case Constants.YtOperation.YTSLEEPENALLNODES:
                    this.toolStripButtonModifyNode.Enabled = false;
                    break;
                case Constants.YtOperation.YTSELECTTREE:
                    #region
                    // For a new expression, only delete, rename and copy are offered for editing.
                    // Otherwise zoom, the link-style item and add-operator are enabled. Save comes
                    // back on in both cases, and add-expression too unless the expression is a
                    // JUDGE.
                    if (nState == 1)//为1时表示是新建表达式
                    {
                        this.InValidateAllMenuAndButton();
                        this.toolStripButtonDelete.Enabled = true;
                        this.toolStripButtonRename.Enabled = true;
                        this.toolStripButtonCopy.Enabled = true;
                    }
                    else
                    {
                        InValidateAllMenuAndButton();
                        this.toolStripSplitButtonZoomIn.Enabled = true;
                        this.toolStripSplitButtonZoomOut.Enabled = true;
                        IDataObject iClipData2 = Clipboard.GetDataObject();
                        if (iClipData2 != null && iClipData2.GetDataPresent("AddFlow.XMLFormat"))
                        {
                            int nCopiedStartIndex = -1;
                            nCopiedStartIndex = ExpMenuStripAndToolbarUtils.GetCurrCopiedNodeIndex();
                        }
                        this.menuItemViewLinkStyleLine.Enabled = true;//连接线显示模式
                        bIfEmptyTree = this.IfEmptyTree();
                        this.toolStripButtonAddEvent.Enabled = true;
                    }
                    
                    this.toolStripButtonSave.Enabled = true;//保存并退出
                    if (m_ntCurrNodeType != Constants.NodeTag.JUDGE)
                    {
                        this.toolStripButtonAddTree.Enabled = true;
                    }
                    #endregion
                    break;
                case Constants.YtOperation.YTNODEADDORDEL:
                    // Zoom is possible only while the tree has nodes. Add-operator is re-enabled
                    // after every add or delete.
                    bIfEmptyTree = this.IfEmptyTree();
                    if (!bIfEmptyTree)
                    {
                       this.toolStripSplitButtonZoomOut.Enabled = true;               
                       this.toolStripSplitButtonZoomIn.Enabled = true;
                    }
                    else
                    {
                        this.toolStripSplitButtonZoomOut.Enabled = false;
                        this.toolStripSplitButtonZoomIn.Enabled = false;
                    }
                    this.toolStripButtonAddEvent.Enabled = true;
                    break;
                case Constants.YtOperation.YTCLOSETREE:
                    // Closing a tree falls back to the select-tree state with nState 0 while other
                    // trees remain open, and otherwise to the new-project state.
                    bIfIfHaveOpendTree = this.IfHaveOpendTree();
                    if (bIfIfHaveOpendTree)
                    {
                        this.SetMenuState(Constants.YtOperation.YTSELECTTREE, 0);
                    }                    
                    else
                    {
                        this.SetMenuState(Constants.YtOperation.YTNEWPROJECT, 0);
                    }
                    break;
                case Constants.YtOperation.YTSELECTPROJECT:
                    // In the project state, paste is offered only while an expression name is held
                    // from a copy.
                    int nCopyStringLength = 0;
                    this.InValidateAllMenuAndButton();
                    nCopyStringLength = m_sCurrCopiedExpName.Length;
                    if (nCopyStringLength > 0)
                    {

                        toolStripButtonPaste.Enabled = true;
                    }

                    this.toolStripButtonSave.Enabled = true;
                    if (m_ntCurrNodeType != Constants.NodeTag.JUDGE)
                    {
                        this.toolStripButtonAddTree.Enabled = true;
                    }
                    
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Each line-style handler follows the same pattern: set the menu item's Checked flag,
        /// which is true only for the straight style, record the style in m_lsLineType, and apply
        /// it to the active tree.
        /// </summary>
        private void menuItemViewLinkStyleOrthLine_Click(object sender, EventArgs e)
        {
            this.menuItemViewLinkStyleLine.Checked = false;
            m_lsLineType = LineStyle.zhezian;
            ExpMenuStripAndToolbarUtils.SetActiveTreeLinkStyles(Alrerel.Graph.LineStyle.zhezian);
        }

        /// <summary>
        /// Opens the tree currently selected in the explorer.
        /// </summary>
        private void toolStripButtonOpenTree_Click(object sender, EventArgs e)
        {
            ExpMenuStripAndToolbarUtils.OpenSelectedTree();
        }

        private void toolStripButtonStraightLine_Click(object sender, EventArgs e)
        {
            this.menuItemViewLinkStyleLine.Checked = true;//连接线显示模式
            m_lsLineType = LineStyle.straight;
            ExpMenuStripAndToolbarUtils.SetActiveTreeLinkStyles(Alrerel.Graph.LineStyle.straight);
        }

        private void toolStripButtonZheXian_Click(object sender, EventArgs e)
        {
            this.menuItemViewLinkStyleLine.Checked = false;//连接线显示模式
            m_lsLineType = LineStyle.zhezian;
            ExpMenuStripAndToolbarUtils.SetActiveTreeLinkStyles(Alrerel.Graph.LineStyle.zhezian);
        }

        private void toolStripButtonCurve_Click(object sender, EventArgs e)
        {
            this.menuItemViewLinkStyleLine.Checked = false;//连接线显示模式
            m_lsLineType = LineStyle.curve;
            ExpMenuStripAndToolbarUtils.SetActiveTreeLinkStyles(Alrerel.Graph.LineStyle.curve);
        }

        private void toolStripButtonAddTree_Click(object sender, EventArgs e)
        {
            // A judge expression may hold only one tree. A second add shows a message instead.
            // Every other kind of expression may have any number of trees, subject to NewExpTree's
            // own check.
            if (m_ntCurrNodeType == Constants.NodeTag.JUDGE)
            {
                int nFlowNodesCount = ExpProjectInfo.Instance.solutionExplorer.GetExpCount();
                if (nFlowNodesCount < 1)
                {
                    this.NewExpTree();
                }
                else
                {
                    MessageBox.Show("判断节点仅允许一个表达式!");
                }
            }
            else
            {
                this.NewExpTree();
            }

            
        }

        private void toolStripButtonZoomIn_Click(object sender, EventArgs e)
        {
            // Each zoom handler passes its scale as a fraction of natural size: 0.75f shows 75%, 1
            // restores 100%, and 2 doubles it. Values below 1 shrink the active tree and values
            // above 1 enlarge it.
            ExpMenuStripAndToolbarUtils.ZoomActiveTree(0.75f);
        }



        private void toolStripMenuItemZoomIn_Click(object sender, EventArgs e)
        {
            ExpMenuStripAndToolbarUtils.ZoomActiveTree(0.5f);
        }

        /// <summary>
        /// Uses the same 0.4 scale as the 40% item.
        /// </summary>
        private void toolStripMenuItem3_Click(object sender, EventArgs e)
        {
            ExpMenuStripAndToolbarUtils.ZoomActiveTree(0.4f);
        }

        private void toolStripMenuItemZoomIn100_Click(object sender, EventArgs e)
        {
            ExpMenuStripAndToolbarUtils.ZoomActiveTree(1);
        }

        private void toolStripMenuItemZooIn30_Click(object sender, EventArgs e)
        {
            ExpMenuStripAndToolbarUtils.ZoomActiveTree(0.3f);
        }

        private void toolStripMenuItemZoomIn40_Click(object sender, EventArgs e)
        {
            ExpMenuStripAndToolbarUtils.ZoomActiveTree(0.4f);
        }

        private void toolStripMenuItemZoomIn75_Click(object sender, EventArgs e)
        {
            ExpMenuStripAndToolbarUtils.ZoomActiveTree(0.75f);
        }

        private void toolStripMenuItemZooIn50_Click(object sender, EventArgs e)
        {
            ExpMenuStripAndToolbarUtils.ZoomActiveTree(0.5f); 
        }

        private void toolStripMenuItemZoomOut100_Click(object sender, EventArgs e)
        {
            ExpMenuStripAndToolbarUtils.ZoomActiveTree(1);
        }

        private void toolStripMenuItemZooOut125_Click(object sender, EventArgs e)
        {
            ExpMenuStripAndToolbarUtils.ZoomActiveTree(1.25f);
        }

        private void toolStripMenuItemZoomOut150_Click(object sender, EventArgs e)
        {
            ExpMenuStripAndToolbarUtils.ZoomActiveTree(1.5f);
        }

        private void toolStripMenuItemZooOut175_Click(object sender, EventArgs e)
        {
            ExpMenuStripAndToolbarUtils.ZoomActiveTree(1.75f);
        }

        private void toolStripMenuItemZooOut200_Click(object sender, EventArgs e)
        {
            ExpMenuStripAndToolbarUtils.ZoomActiveTree(2);
        }

        /// <summary>
        /// Sets the polyline (zhezian) style in the same way as the other line-style handlers.
        /// </summary>
        private void ToolStripMenuItemLineTypeZheZian_Click(object sender, EventArgs e)
        {
            menuItemViewLinkStyleLine.Checked = false;//连接线显示模式
            m_lsLineType = LineStyle.zhezian;
            ExpMenuStripAndToolbarUtils.SetActiveTreeLinkStyles(Alrerel.Graph.LineStyle.zhezian);
        }

        /// <summary>
        /// Saves through SaveAndExit when a workspace is open, then closes the form.
        /// </summary>
        private void toolStripButtonExit_Click(object sender, EventArgs e)
        {
            this.SaveAndExit();
            this.Close();
        }

        private void ExportToImg()
        {
            // Export is available only when m_nProductState is exactly 1.
            if (this.m_nProductState != 1)
            {
                MessageBox.Show("正式版才能使用该功能！");
                return;
            }
            SaveFileDialog saveFileDialog;
            String sCurrSelTreeName = ExpProjectInfo.Instance.m_sCurrActivedTreeName;
            // There is no break after a match, so every workspace that is activated or named like
            // the current tree gets its own save dialog.
            foreach (ExpWorkspaceForm wf in workspaceList)
            {
                if (wf.IsActivated || sCurrSelTreeName == wf.Text)
                {
                    saveFileDialog = new SaveFileDialog();
                    saveFileDialog.Title = "Export as Image";
                    saveFileDialog.DefaultExt = ".wmf";
                    saveFileDialog.AddExtension = true;
                    saveFileDialog.Filter = "Bitmap format(*.bmp)|*.bmp|Enhanced Windows metafile format (*.emf)|*.emf|W3C Portable Network Graphics format (*png)|*png|Windows metafile format (*.wmf)|*.wmf";

                    if (saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        // The diagram is exported as an image (a metafile where GDI+ can record
                        // one) and then re-encoded in the chosen format.
                        System.Drawing.Image mf = wf.WorkspaceCaseFlow.ExportMetafile(false, true, false);

                        System.Drawing.Imaging.ImageFormat imf = System.Drawing.Imaging.ImageFormat.Bmp;
                        // FilterIndex is 1-based and follows the order of the filter string: 1 is
                        // BMP, 2 EMF, 3 PNG and 4 WMF. Any other value keeps the BMP default.
                        switch (saveFileDialog.FilterIndex)
                        {
                            case 1:
                                imf = System.Drawing.Imaging.ImageFormat.Bmp;
                                break;
                            case 2:
                                imf = System.Drawing.Imaging.ImageFormat.Emf;
                                break;
                            case 3:
                                imf = System.Drawing.Imaging.ImageFormat.Png;
                                break;
                            case 4:
                                imf = System.Drawing.Imaging.ImageFormat.Wmf;
                                break;
                        }

                        mf.Save(saveFileDialog.FileName, imf);
                    }
                }
            }
        }

        /// <summary>
        /// Renaming is handled entirely by the solution explorer.
        /// </summary>
        private void toolStripButtonRename_Click(object sender, EventArgs e)
        {
            ExpProjectInfo.Instance.solutionExplorer.Rename();
        }

        /// <summary>
        /// Delegates to ModifyNode, which applies only to operand nodes.
        /// </summary>
        private void toolStripButtonModifyNode_Click(object sender, EventArgs e)
        {
            this.ModifyNode();
        }

        /// <summary>
        /// Lets the user replace the value of operand ndCurr under operator ndParent. It works out
        /// whether ndCurr is the parent's left operand and offers only the variables that fit that
        /// slot. For an assignment's right side, it also refuses a value equal to the left
        /// operand's text before updating the node.
        /// </summary>
        private void ModifyOperantVal(Node ndCurr, Node ndParent)
        {
            String sCurrSelTreeName = ExpProjectInfo.Instance.m_sCurrActivedTreeName;
            int nOitLinkCount = 0;
            Constants.YtFuHaoType emOperatorType = Constants.YtFuHaoType.YT_ASSIGN_OPERATOR;
            bool bRetIfCurrNodeIsOperatorLeftOperant = false;
            Node ndOperatorLeftOperant = null;
            String sOperantDataType = "";
            foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
            {
                if (wf.IsActivated || sCurrSelTreeName == wf.Text)
                {
                    int nSelNodeType = Convert.ToInt32(ndParent.Properties["Type"].Value);
                    int nEnumIndex = Convert.ToInt32(ndParent.Properties["EnumIndex"].Value);
                    emOperatorType = (Constants.YtFuHaoType)nEnumIndex;
                    Alrerel.Graph.Node.LinksCollection linkParentOutCollect = ndParent.OutLinks;
                    
                    nOitLinkCount = linkParentOutCollect.Count;
                    if (emOperatorType == Constants.YtFuHaoType.YT_ASSIGN_OPERATOR || emOperatorType == Constants.YtFuHaoType.YT_ELEM_OPERATOR)
                    {
                        // ndCurr is one of ndParent's children, so OutLinks has at least one entry
                        // here. The first out-link's target is treated as the left operand.
                        ndOperatorLeftOperant = linkParentOutCollect[0].Dst;//评价赋值符号左操作数
                        if (ndOperatorLeftOperant == ndCurr)
                        {
                            bRetIfCurrNodeIsOperatorLeftOperant = true;
                        }
                    }
                    
                    if (nOitLinkCount > 0)
                    {
                        Link lnkOne = ndParent.OutLinks[0];
                        Node ndOne = lnkOne.Dst;
                        wf.m_htWholeVarList = this.m_htWholeVarList;
                        // The left operand's data type is resolved against this form's variable
                        // table and passed to the operand dialog.
                        sOperantDataType = wf.GetSpecNodeDataType(ndOne);
                    }
                    break;
                }
            }

            // Filters m_htWholeVarList into a fresh table according to the slot. An assignment's
            // left side excludes parameter-scope variables. An element operator's left side keeps
            // only array types. Its right side keeps only int. Arithmetic operators drop logic,
            // char and string, logic operators drop int, char and float, and any other operator
            // gets the whole table.
            OperantForm frmOperant = new OperantForm();
            Hashtable htWholeVarList = new Hashtable();
            frmOperant.m_sLeftOperantDataType = sOperantDataType;
            if (emOperatorType == Constants.YtFuHaoType.YT_ASSIGN_OPERATOR && bRetIfCurrNodeIsOperatorLeftOperant != false)//赋值符号左操作数限制
            {
                foreach (String s in m_htWholeVarList.Keys)
                {
                    YtVariantData variant = (YtVariantData)m_htWholeVarList[s];
                    Constants.YtScopeType emScopeType = (Constants.YtScopeType)variant.nScopeType;
                    if (emScopeType != Constants.YtScopeType.YT_PARAM_SCOPE)
                    {
                        htWholeVarList.Add(s, variant);
                    }
                }
                frmOperant.m_htWholeVarList = htWholeVarList;
            }
            else if (emOperatorType == Constants.YtFuHaoType.YT_ELEM_OPERATOR && bRetIfCurrNodeIsOperatorLeftOperant != false)
            {
                foreach (String s in m_htWholeVarList.Keys)
                {
                    YtVariantData variant = (YtVariantData)m_htWholeVarList[s];
                    // Reusing sOperantDataType inside these loops does not change the dialog,
                    // which already received the left operand's type above.
                    sOperantDataType = variant.sType;
                    // A type counts as an array when '[' appears after its first character. For
                    // example, "int[5]" has '[' at 3 and is kept, while "int" gives -1 and is
                    // dropped.
                    int nIndexPos = sOperantDataType.IndexOf('[');
                    if (nIndexPos > 0)
                    {
                        htWholeVarList.Add(s, variant);
                    }
                }
                frmOperant.m_htWholeVarList = htWholeVarList;
            } else if (emOperatorType == Constants.YtFuHaoType.YT_ELEM_OPERATOR)//取元素操作符制一下限定条件：左操作数必须是int
            {
                foreach (String s in m_htWholeVarList.Keys)
                {
                    YtVariantData variant = (YtVariantData)m_htWholeVarList[s];
                    sOperantDataType = variant.sType;
                    if (sOperantDataType.Equals(Constants.YT_STR_BASE_TYPE_INT))
                    {
                        htWholeVarList.Add(s, variant);
                    }
                }
                frmOperant.m_htWholeVarList = htWholeVarList;
            }
            else
            {
                //show only  that which is different from the given type
                bool bIfArithOperator = DataUtil.IfArithOperator(emOperatorType);
                bool bIfLogicOperator = DataUtil.IfLogicOperator(emOperatorType);
                if (bIfArithOperator)
                {
                    foreach (String s in m_htWholeVarList.Keys)
                    {
                        YtVariantData variant = (YtVariantData)m_htWholeVarList[s];
                        sOperantDataType = variant.sType;
                        // The mix of && and & gives the same result here, because the Equals calls
                        // have no side effects.
                        if (!sOperantDataType.Equals(Constants.YT_STR_BASE_TYPE_LOGIC) && !sOperantDataType.Equals(Constants.YT_STR_BASE_TYPE_CHAR) & !sOperantDataType.Equals(Constants.YT_STR_BASE_TYPE_STRING))
                        {
                            htWholeVarList.Add(s, variant);
                        }
                    }
                    frmOperant.m_htWholeVarList = htWholeVarList;
                }
                else if (bIfLogicOperator)
                {
                    foreach (String s in m_htWholeVarList.Keys)
                    {
                        YtVariantData variant = (YtVariantData)m_htWholeVarList[s];
                        sOperantDataType = variant.sType;
                        if (!sOperantDataType.Equals(Constants.YT_STR_BASE_TYPE_INT) && !sOperantDataType.Equals(Constants.YT_STR_BASE_TYPE_CHAR) && !sOperantDataType.Equals(Constants.YT_STR_BASE_TYPE_FLOAT))
                        {
                            htWholeVarList.Add(s, variant);
                        }
                    }
                    frmOperant.m_htWholeVarList = htWholeVarList;
                }
                else
                {
                    frmOperant.m_htWholeVarList = this.m_htWholeVarList;
                }
            }


            // Only the left operand of an assignment or element operator is limited to variable
            // data. The text set next is the dialog's message for that rule.
            frmOperant.m_bVarOnly = bRetIfCurrNodeIsOperatorLeftOperant;
            frmOperant.m_sVarOnlyStr = "赋值操作符左操作数只能是可变数据！";
            frmOperant.m_emFatherOperator = emOperatorType;
            frmOperant.ShowDialog();
            if (frmOperant.m_bConfirm)
            {
                String sNewOperantStr = frmOperant.m_sOperantStr;
                Constants.YtOperantType emNewOperantType = frmOperant.m_otOperantType;

                bool ifValideChange = true;
                // For an assignment's right operand, the new text is compared with the left
                // operand's text. For example, left "a" and new value "a" is refused, so an
                // assignment cannot read "a = a".
                if (emOperatorType == Constants.YtFuHaoType.YT_ASSIGN_OPERATOR && bRetIfCurrNodeIsOperatorLeftOperant == false)
                {
                    Alrerel.Graph.Node.LinksCollection linkCollect = ndParent.OutLinks;
                    ndOperatorLeftOperant = linkCollect[0].Dst;//评价赋值符号左操作数
                    String sLeftNodeText = ndOperatorLeftOperant.Text;
                    if (sLeftNodeText == sNewOperantStr)
                    {
                        MessageBox.Show("赋值表达式左右两侧不能是相同的操作数！");
                        ifValideChange = false;
                    }
                }
                if (ifValideChange)
                {
                    ExpMenuStripAndToolbarUtils.UpdateSelNodeText(sNewOperantStr, emNewOperantType);
                }
            }
        }

        /// <summary>
        /// 修改节点
        /// </summary>
        private void ModifyNode()
        {
            // Finds the selected item in the active workspace and takes its first in-link's origin
            // as the parent. Only operands that have a parent are edited; for operator nodes,
            // function calls included, nothing changes here.
            String sCurrSelTreename = ExpProjectInfo.Instance.m_sCurrActivedTreeName;
            Node ndSelNode = null;
            Node ndParent = null;
            foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
            {
                if (wf.IsActivated || sCurrSelTreename == wf.Text)
                {
                    Alrerel.Graph.Item itm = wf.WorkspaceCaseFlow.SelectedItem;
                    // With nothing selected, ndSelNode stays null and the message below asks the
                    // user to select a node.
                    if (itm == null)
                        break;
                    ndSelNode = (Node)itm;
                    Alrerel.Graph.Node.LinksCollection linkCollect = ndSelNode.InLinks;
                    if (linkCollect.Count > 0)
                    {
                        ndParent = linkCollect[0].Org;
                    }
                    break;
                }
            }
            if (ndSelNode != null)
            {
                int nSelNodeType = Convert.ToInt32(ndSelNode.Properties["Type"].Value);
                if (nSelNodeType == 1)//操作数
                {
                    if (ndSelNode != null && ndParent != null)
                    {
                        this.ModifyOperantVal(ndSelNode, ndParent);
                    }
                }
                else
                {
                    int nEnumIndex = Convert.ToInt32(ndSelNode.Properties["EnumIndex"].Value);
                    Constants.YtFuHaoType emFuHaoType = (Constants.YtFuHaoType)nEnumIndex;
                    if (emFuHaoType == Constants.YtFuHaoType.YT_FUN_USE)
                    {
                        return;
                    }
                }
            }
            else
            {
                MessageBox.Show("请点击要修改的节点使其处于激活正态！");
            }
        }
        #endregion

        #region 表达式树切换操作
        /// <summary>
        /// Deletes, in the project folder only and not its subfolders, every entry whose extension
        /// equals Constants.EXP_FILE_SUFFIX. Path.GetExtension keeps the leading dot, and
        /// string.Equals compares ordinally and case-sensitively. Nothing happens if the folder
        /// does not exist.
        /// </summary>
        private void ClearAllExpFile()
        {
            if (Directory.Exists(this.m_sPrjFolder))
            {
                FileAttributes fileAttributes;
                String[] sSubFiles;
                sSubFiles = Directory.GetFileSystemEntries(m_sPrjFolder);
                String sExtensionName = "";

                foreach (string subItem in sSubFiles)
                {
                    fileAttributes = File.GetAttributes(subItem);
                    sExtensionName = Path.GetExtension(subItem);
                    if (sExtensionName.Equals(Constants.EXP_FILE_SUFFIX))
                    {
                        CEFile.DeleteFile(subItem);
                    }
                }
            }
        }

        // 退出程序
        private void toolStripButtonExit_Click_1(object sender, EventArgs e)
        {

            // This is the handler the designer wires to the Cancel/Exit button. It deletes the
            // expression files and closes without checking or saving, leaving m_bConfirm
            // unchanged.
            ClearAllExpFile();
            this.Close();
        }

        private void toolStrip1_MouseMove(object sender, MouseEventArgs e)
        {
        }

        #endregion
        /// <summary>
        /// 新建表达式树
        /// </summary>
        private void NewExpTree()
        {
            // Adding a tree is allowed only when m_nProductState is exactly 1. Any other value
            // shows a message and adds nothing.
            if (this.m_nProductState == 1)
            {
                ExpMenuStripAndToolbarUtils.NewExpTree();
                // The new tree is empty, so YTOPENTREE leaves add-operator as the only editing
                // button on, and the info pane shows the usage hint.
                this.SetMenuState(Constants.YtOperation.YTOPENTREE, 1);
                String sInfoBoot = "表达式操作提示：按照中缀表达式顺序，先点击《添加操作符》按钮添加操作符，然后点击《添加操作数》给操作符添加操作数，直至表达式完成。";
                info.ShowPureInfo(sInfoBoot);
            }
            else
            {
                MessageBox.Show("试用版仅能编辑一个表达式，欢迎使用正式版！");
            }
        }

        /// <summary>
        /// Records the style and syncs the menu item. Only the straight style and the default
        /// branch mark it checked; the polyline and curve styles clear it.
        /// </summary>
        public void SetTreeLineType(Alrerel.Graph.LineStyle lsStyle)
        {
            m_lsLineType = lsStyle;
            switch (lsStyle)
            {
                case LineStyle.straight:
                    this.menuItemViewLinkStyleLine.Checked = true;
                    break;
                case LineStyle.zhezian:
                    this.menuItemViewLinkStyleLine.Checked = false;
                    break;
                case LineStyle.curve:
                    this.menuItemViewLinkStyleLine.Checked = false;
                    break;
                default:
                    this.menuItemViewLinkStyleLine.Checked = true;
                    break;
            }
        }


        /// <summary>
        /// 获取当前节点的左操作数选项
        /// </summary>
        /// <param name="fhType"></param>
        /// <param name="bVarOnly"></param>
        /// <param name="wfCurr"></param>
        /// <param name="ndSelNode"></param>
        /// <returns></returns>
        private Hashtable GetOperantOptionalVarList(Constants.YtFuHaoType fhType, Boolean bVarOnly, ExpWorkspaceForm wfCurr, Node ndSelNode)
        {
            // Builds the variables offered for a new operand under operator fhType, with the same
            // slot rules as ModifyOperantVal. The difference is the element operator's left side:
            // when the selected operator is not its parent's first child, only arrays whose
            // element type matches the parent's left operand are kept. The last branch returns
            // m_htWholeVarList itself rather than a filtered copy.
            Hashtable htRetList = new Hashtable();
            string sJustElemType = "";
            if (fhType == Constants.YtFuHaoType.YT_ASSIGN_OPERATOR && bVarOnly != false)
            {
                foreach (String s in m_htWholeVarList.Keys)
                {
                    YtVariantData variant = (YtVariantData)m_htWholeVarList[s];
                    Constants.YtScopeType emScopeType = (Constants.YtScopeType)variant.nScopeType;
                    if (emScopeType != Constants.YtScopeType.YT_PARAM_SCOPE)
                    {
                        htRetList.Add(s, variant);
                    }
                }
            }
            else if (fhType == Constants.YtFuHaoType.YT_ELEM_OPERATOR && bVarOnly != false)
            {
                //getParent
                Alrerel.Graph.Node.LinksCollection inLinkSelNode = ndSelNode.InLinks;
                // The parent is read only when the selected operator has exactly one in-link. A
                // root node or a node with several in-links skips the element-type narrowing, so
                // any array variable is offered.
                if (inLinkSelNode != null && inLinkSelNode.Count == 1)
                {
                    Link lnkParent2Curr = inLinkSelNode[0];
                    Node ndParent = lnkParent2Curr.Org;
                    //getsiblingOrder
                    Alrerel.Graph.Node.LinksCollection lnksParentOut = ndParent.OutLinks;
                    int nIndex = 0;
                    Node ndParentCp;
                    foreach (Link lnkParent2Child in lnksParentOut)
                    {
                        ndParentCp = lnkParent2Child.Dst;
                        if (ndParentCp.Index == ndSelNode.Index)
                        {
                            break;
                        }
                        nIndex++;
                    }
                    // nIndex is the selected node's position among its parent's children. When it
                    // is not the first child, the parent's left operand type is cut at its first
                    // '.': "rec.field" gives "rec", and a type without a dot is used whole.
                    if (nIndex != 0)
                    {
                        Link lnkParenet2LeftChild = lnksParentOut[0];
                        Node ndLeftChild = lnkParenet2LeftChild.Dst;
                        String sLeftChildType = wfCurr.GetSpecNodeDataType(ndLeftChild);
                        int nIndexPos = sLeftChildType.IndexOf('.');
                        if (nIndexPos > 0)
                        {
                            sJustElemType = sLeftChildType.Substring(0, nIndexPos);
                        }
                        else
                        {
                            sJustElemType = sLeftChildType;
                            
                        }
                    }
                }
                foreach (String s in m_htWholeVarList.Keys)
                {
                    YtVariantData variant = (YtVariantData)m_htWholeVarList[s];
                    String sVarList;
                    sVarList = variant.sType;
                    int nIndexPos = sVarList.IndexOf('[');

                    // Only array types are considered. They are kept when no element type was
                    // found, or when the text before '[' equals it. For example, with element type
                    // "float", "float[10]" is kept and "int[3]" is dropped.
                    if (nIndexPos > 0)
                    {
                        if (sJustElemType != "")
                        {
                            string variantElemType = sVarList.Substring(0, nIndexPos);
                            if (variantElemType == sJustElemType)
                            {
                                htRetList.Add(s, variant);
                            }
                        }
                        else
                        {
                            htRetList.Add(s, variant);
                        }

                    }
                }
            }
            else if (fhType == Constants.YtFuHaoType.YT_ELEM_OPERATOR)//取元素操作符制一下限定条件：左操作数必须是int
            {
                foreach (String s in m_htWholeVarList.Keys)
                {
                    YtVariantData variant = (YtVariantData)m_htWholeVarList[s];
                    String sVarList;
                    sVarList = variant.sType;

                    if (sVarList.Equals(Constants.YT_STR_BASE_TYPE_INT))
                    {
                        htRetList.Add(s, variant);
                    }
                }
            }
            else
            {
                //show only  that which is different from the given type
                bool bIfArithOperator = DataUtil.IfArithOperator(fhType);
                bool bIfLogicOperator = DataUtil.IfLogicOperator(fhType);
                if (bIfArithOperator)
                {
                    foreach (String s in m_htWholeVarList.Keys)
                    {
                        YtVariantData variant = (YtVariantData)m_htWholeVarList[s];
                        String sVarList;
                        sVarList = variant.sType;
                        if (!sVarList.Equals(Constants.YT_STR_BASE_TYPE_LOGIC) && !sVarList.Equals(Constants.YT_STR_BASE_TYPE_CHAR) & !sVarList.Equals(Constants.YT_STR_BASE_TYPE_STRING))
                        {
                            htRetList.Add(s, variant);
                        }
                    }
                }
                else if (bIfLogicOperator)
                {
                    foreach (String s in m_htWholeVarList.Keys)
                    {
                        YtVariantData variant = (YtVariantData)m_htWholeVarList[s];
                        String sVarList;
                        sVarList = variant.sType;
                        if (!sVarList.Equals(Constants.YT_STR_BASE_TYPE_INT) && !sVarList.Equals(Constants.YT_STR_BASE_TYPE_CHAR) && !sVarList.Equals(Constants.YT_STR_BASE_TYPE_FLOAT))
                        {
                            htRetList.Add(s, variant);
                        }
                    }
                }
                else
                {
                    // This shares the form's table with the dialog; no copy is made.
                    htRetList = m_htWholeVarList;
                }
            }

            return htRetList;
        }

        

        private void toolStripButtonAddOperant_Click(object sender, EventArgs e)
        {
            // Adds an operand under the selected operator in the active workspace. It requires an
            // operator node to be selected and checks the operator's capacity and the completeness
            // of its left operand. It then opens OperantForm with filtered variables, refuses an
            // assignment whose two sides would match, and finally creates the node and refreshes
            // the info pane.
            Boolean bMayBeInner = false;
            Node ndSelNode = null;
            int nSelNodeType = -1;
            String sCurrSelTreename = ExpProjectInfo.Instance.m_sCurrActivedTreeName;
            int nEnumIndex = -1;
            Constants.YtFuHaoType emFuHaoType = Constants.YtFuHaoType.YT_ASSIGN_OPERATOR;
            int nTreeFirstNodeChildCount = 0;
            bool bIfSelNodeHaveEnoughSonNodes = false;
            Node ndOperantExpLeftOperantNode = null;
            bool bVarOnly = false;
            bool ifValidAddOperant = true;
            String sLeftOperantDataType = "";

            ExpWorkspaceForm wfOne = null;

            foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
            {
                if (wf.IsActivated || sCurrSelTreename == wf.Text)
                {
                    wfOne = wf;
                    foreach (Node nd in wf.WorkspaceCaseFlow.Nodes)
                    {
                        if (nd.Selected)
                        {
                            bMayBeInner = true;
                            ndSelNode = nd;
                            nSelNodeType = Convert.ToInt32(ndSelNode.Properties["Type"].Value);
                            // EnumIndex is read before the node's type is checked, so an operand
                            // selection also sets emFuHaoType. That selection is refused further
                            // down in any case.
                            nEnumIndex = Convert.ToInt32(ndSelNode.Properties["EnumIndex"].Value);
                            emFuHaoType = (Constants.YtFuHaoType)nEnumIndex;
                            nTreeFirstNodeChildCount = ndSelNode.OutLinks.Count;
                            // An assignment or element operator with no children is receiving its
                            // left operand, so only variable data is allowed. These two operators
                            // skip the generic capacity check.
                            if (emFuHaoType == Constants.YtFuHaoType.YT_ASSIGN_OPERATOR || emFuHaoType == Constants.YtFuHaoType.YT_ELEM_OPERATOR)
                            {
                                if (nTreeFirstNodeChildCount == 0)
                                {
                                    bVarOnly = true;
                                }
                            }
                            else
                            {
                                bIfSelNodeHaveEnoughSonNodes = wf.IfSpecNodeHaveEnoughSonNodes(nd);
                                if (bIfSelNodeHaveEnoughSonNodes)
                                {
                                    ifValidAddOperant = false;
                                    System.Windows.Forms.MessageBox.Show("当前节点的操作数数量已经达到上限!\r\n不能在添加任何操作数！");
                                }
                            }

                            // Once an operator has children, its left operand must already have a
                            // data type. An empty type blocks adding any right operand.
                            if (nTreeFirstNodeChildCount > 0)
                            {
                                Alrerel.Graph.Link lnkOne = nd.OutLinks[0];
                                Node ndOne = lnkOne.Dst;
                                wf.m_htWholeVarList = this.m_htWholeVarList;
                                sLeftOperantDataType = wf.GetSpecNodeDataType(ndOne);
                                int nLength = sLeftOperantDataType.Length;
                                if (nLength == 0)
                                {
                                    ifValidAddOperant = false;
                                    System.Windows.Forms.MessageBox.Show("左操作数未完成的情况下不能添加右操作数!\r\n请先完善左操作数！");
                                }
                                break;
                            }
                            break;
                        }
                    }
                    // An operand always needs a selected operator, even in an empty tree; add an
                    // operator first.
                    if (!bMayBeInner)
                    {
                        ifValidAddOperant = false;
                        System.Windows.Forms.MessageBox.Show("操作数需要具有明确的操作符号！\r\n请创建并点击相应的操作符节点以使其处于选中状态。");
                        break;
                    }

                    // Operand nodes are leaves in this editor, so nothing may be added beneath
                    // them.
                    if (nSelNodeType == 1)//当前选择节点为操作数则其下不应该允许任何节点不过表达式的编辑器允许树的扩展
                    {
                        ifValidAddOperant = false;
                        System.Windows.Forms.MessageBox.Show("操作数节点下不能添加操作数！\r\n请创建并点击相应的操作符节点以使其处于选中状态。");
                        break;
                    }
                    break;
                }
            }
            if (ifValidAddOperant)
            {
                OperantForm dlg = new OperantForm();
                Hashtable htWholeVarList = new Hashtable();
                dlg.m_sLeftOperantDataType = sLeftOperantDataType;
                // The candidate variables depend on the parent operator and on whether this is a
                // var-only left operand. GetOperantOptionalVarList applies those rules.
                htWholeVarList = this.GetOperantOptionalVarList(emFuHaoType, bVarOnly, wfOne, ndSelNode);
                dlg.m_htWholeVarList = htWholeVarList;
                dlg.m_bVarOnly = bVarOnly;
                dlg.m_sVarOnlyStr = "赋值操作符左操作数只能是可变数据！";
                dlg.m_emFatherOperator = emFuHaoType;
                dlg.ShowDialog();
                if (dlg.m_bConfirm)
                {
                    String sOperantStr = dlg.m_sOperantStr;
                    Constants.YtOperantType emOperantType = dlg.m_otOperantType;
                    bool ifValideChange = true;
                    // When the assignment already has its left operand, the new right operand must
                    // not have the same text. A match shows a message and creates nothing.
                    if (emFuHaoType == Constants.YtFuHaoType.YT_ASSIGN_OPERATOR && bVarOnly == false)
                    {
                        Alrerel.Graph.Node.LinksCollection linkCollect = ndSelNode.OutLinks;
                        ndOperantExpLeftOperantNode = linkCollect[0].Dst;
                        String sLeftNodeText = ndOperantExpLeftOperantNode.Text;
                        if (sLeftNodeText == sOperantStr)
                        {
                            MessageBox.Show("赋值表达式左右两侧不能是相同的操作数！");
                            ifValideChange = false;
                        }
                    }
                    if (ifValideChange)
                    {
                        ExpMenuStripAndToolbarUtils.CreateBaseOperantNode(sOperantStr, emOperantType);
                        String sNewExpStr = ExpMenuStripAndToolbarUtils.GetCurrWfExpStr();
                        ExpProjectInfo.Instance.info.EmptyInfo();
                        ExpProjectInfo.Instance.info.ShowPureInfo(sNewExpStr);
                    }
                }
            }
        }

        /// <summary>
        /// Pasting works only after a copy has recorded an expression name. The name is kept after
        /// pasting, so the same expression can be pasted again.
        /// </summary>
        private void PasteExp()
        {
            int nCopyStringLength = 0;
            nCopyStringLength = m_sCurrCopiedExpName.Length;
            if (nCopyStringLength > 0)
            {
                ExpMenuStripAndToolbarUtils.PasteNewExpTree(m_sCurrCopiedExpName);
            }
        }

        /// <summary>
        /// Records the expression selected in the explorer and copies its tree. The stored name
        /// also enables paste in the YTSELECTPROJECT menu state.
        /// </summary>
        private void CopyExp()
        {
            m_sCurrCopiedExpName = ExpProjectInfo.Instance.solutionExplorer.GetSelNodeName();
            ExpMenuStripAndToolbarUtils.CopyOneExpTree(m_sCurrCopiedExpName);
        }

        private void toolStripButtonCopy_Click(object sender, EventArgs e)
        {
            this.CopyExp();
        }

        private void toolStripButtonPaste_Click(object sender, EventArgs e)
        {
            this.PasteExp();
        }

      
        /// <summary>
        /// Reached through the hidden menu's Delete shortcut item. It deletes the selection and
        /// then refreshes the zoom and add-operator buttons, like the toolbar delete button.
        /// </summary>
        private void toolStripMenuItemEditDel_Click(object sender, EventArgs e)
        {
            //如果存在选择的节点则删除选择的节点
            ExpMenuStripAndToolbarUtils.Delete(true);
            this.SetMenuState(Constants.YtOperation.YTNODEADDORDEL, 0);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Designer-generated setup. It builds the dock panel theme, a 50-pixel toolbar of 32x32
        /// image buttons, the two zoom split buttons and the hidden Edit menu, and wires Load and
        /// FormClosing. The designer disables rename, add-operator, modify, undo, redo, delete,
        /// both zoom buttons and save; SetMenuState then drives their state. The Cancel button is
        /// wired to the handler that clears the expression files and closes.
        /// </summary>
        private void InitializeComponent()
        {
            WeifenLuo.WinFormsUI.Docking.DockPanelSkin dockPanelSkin1 = new WeifenLuo.WinFormsUI.Docking.DockPanelSkin();
            WeifenLuo.WinFormsUI.Docking.AutoHideStripSkin autoHideStripSkin1 = new WeifenLuo.WinFormsUI.Docking.AutoHideStripSkin();
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient1 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient1 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPaneStripSkin dockPaneStripSkin1 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripSkin();
            WeifenLuo.WinFormsUI.Docking.DockPaneStripGradient dockPaneStripGradient1 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient2 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient2 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient3 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPaneStripToolWindowGradient dockPaneStripToolWindowGradient1 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripToolWindowGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient4 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient5 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient3 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient6 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient7 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExpMainform));
            this.menuItemViewLinkStyleLine = new System.Windows.Forms.MenuItem();
            this.dockPanel = new WeifenLuo.WinFormsUI.Docking.DockPanel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonAddTree = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRename = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonAddEvent = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonAddOperant = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonModifyNode = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonCopy = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonPaste = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1Undo = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1Redo = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSplitButtonZoomIn = new System.Windows.Forms.ToolStripSplitButton();
            this.toolStripMenuItemZoomOut100 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemZooOut125 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemZoomOut150 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemZooOut175 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemZooOut200 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSplitButtonZoomOut = new System.Windows.Forms.ToolStripSplitButton();
            this.toolStripMenuItemZoomIn100 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemZoomIn75 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemZooIn50 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemZoomIn40 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemZooIn30 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonExit = new System.Windows.Forms.ToolStripButton();
            this.menuStripAux = new System.Windows.Forms.MenuStrip();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemEditDel = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1.SuspendLayout();
            this.menuStripAux.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuItemViewLinkStyleLine
            // 
            this.menuItemViewLinkStyleLine.Index = -1;
            this.menuItemViewLinkStyleLine.Text = "";
            // 
            // dockPanel
            // 
            this.dockPanel.Location = new System.Drawing.Point(0, 28);
            this.dockPanel.Name = "dockPanel";
            this.dockPanel.Size = new System.Drawing.Size(824, 375);
            dockPanelGradient1.EndColor = System.Drawing.SystemColors.ControlLight;
            dockPanelGradient1.StartColor = System.Drawing.SystemColors.ControlLight;
            autoHideStripSkin1.DockStripGradient = dockPanelGradient1;
            tabGradient1.EndColor = System.Drawing.SystemColors.Control;
            tabGradient1.StartColor = System.Drawing.SystemColors.Control;
            tabGradient1.TextColor = System.Drawing.SystemColors.ControlDarkDark;
            autoHideStripSkin1.TabGradient = tabGradient1;
            autoHideStripSkin1.TextFont = new System.Drawing.Font("宋体", 9F);
            dockPanelSkin1.AutoHideStripSkin = autoHideStripSkin1;
            tabGradient2.EndColor = System.Drawing.SystemColors.ControlLightLight;
            tabGradient2.StartColor = System.Drawing.SystemColors.ControlLightLight;
            tabGradient2.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripGradient1.ActiveTabGradient = tabGradient2;
            dockPanelGradient2.EndColor = System.Drawing.SystemColors.Control;
            dockPanelGradient2.StartColor = System.Drawing.SystemColors.Control;
            dockPaneStripGradient1.DockStripGradient = dockPanelGradient2;
            tabGradient3.EndColor = System.Drawing.SystemColors.ControlLight;
            tabGradient3.StartColor = System.Drawing.SystemColors.ControlLight;
            tabGradient3.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripGradient1.InactiveTabGradient = tabGradient3;
            dockPaneStripSkin1.DocumentGradient = dockPaneStripGradient1;
            dockPaneStripSkin1.TextFont = new System.Drawing.Font("宋体", 9F);
            tabGradient4.EndColor = System.Drawing.SystemColors.ActiveCaption;
            tabGradient4.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient4.StartColor = System.Drawing.SystemColors.GradientActiveCaption;
            tabGradient4.TextColor = System.Drawing.SystemColors.ActiveCaptionText;
            dockPaneStripToolWindowGradient1.ActiveCaptionGradient = tabGradient4;
            tabGradient5.EndColor = System.Drawing.SystemColors.Control;
            tabGradient5.StartColor = System.Drawing.SystemColors.Control;
            tabGradient5.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripToolWindowGradient1.ActiveTabGradient = tabGradient5;
            dockPanelGradient3.EndColor = System.Drawing.SystemColors.ControlLight;
            dockPanelGradient3.StartColor = System.Drawing.SystemColors.ControlLight;
            dockPaneStripToolWindowGradient1.DockStripGradient = dockPanelGradient3;
            tabGradient6.EndColor = System.Drawing.SystemColors.InactiveCaption;
            tabGradient6.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient6.StartColor = System.Drawing.SystemColors.GradientInactiveCaption;
            tabGradient6.TextColor = System.Drawing.SystemColors.InactiveCaptionText;
            dockPaneStripToolWindowGradient1.InactiveCaptionGradient = tabGradient6;
            tabGradient7.EndColor = System.Drawing.Color.Transparent;
            tabGradient7.StartColor = System.Drawing.Color.Transparent;
            tabGradient7.TextColor = System.Drawing.SystemColors.ControlDarkDark;
            dockPaneStripToolWindowGradient1.InactiveTabGradient = tabGradient7;
            dockPaneStripSkin1.ToolWindowGradient = dockPaneStripToolWindowGradient1;
            dockPanelSkin1.DockPaneStripSkin = dockPaneStripSkin1;
            this.dockPanel.Theme = new PlainDockTheme(dockPanelSkin1);
            this.dockPanel.TabIndex = 18;
            // 
            // toolStrip1
            // 
            this.toolStrip1.AutoSize = false;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator4,
            this.toolStripButtonAddTree,
            this.toolStripButtonRename,
            this.toolStripSeparator1,
            this.toolStripButtonAddEvent,
            this.toolStripButtonAddOperant,
            this.toolStripButtonModifyNode,
            this.toolStripSeparator2,
            this.toolStripButtonCopy,
            this.toolStripButtonPaste,
            this.toolStripButton1Undo,
            this.toolStripButton1Redo,
            this.toolStripButtonDelete,
            this.toolStripSeparator3,
            this.toolStripSplitButtonZoomIn,
            this.toolStripSplitButtonZoomOut,
            this.toolStripSeparator6,
            this.toolStripButtonSave,
            this.toolStripButtonExit});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(784, 50);
            this.toolStrip1.TabIndex = 21;
            this.toolStrip1.Text = "toolStrip1";
            this.toolStrip1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.toolStrip1_MouseMove);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 50);
            // 
            // toolStripButtonAddTree
            // 
            this.toolStripButtonAddTree.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAddTree.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonAddTree.Image")));
            this.toolStripButtonAddTree.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonAddTree.Name = "toolStripButtonAddTree";
            this.toolStripButtonAddTree.Size = new System.Drawing.Size(36, 47);
            this.toolStripButtonAddTree.Tag = "new_tree";
            this.toolStripButtonAddTree.Text = "添加表达式";
            this.toolStripButtonAddTree.Click += new System.EventHandler(this.toolStripButtonAddTree_Click);
            // 
            // toolStripButtonRename
            // 
            this.toolStripButtonRename.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRename.Enabled = false;
            this.toolStripButtonRename.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonRename.Image")));
            this.toolStripButtonRename.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonRename.Name = "toolStripButtonRename";
            this.toolStripButtonRename.Size = new System.Drawing.Size(36, 47);
            this.toolStripButtonRename.Text = "重命名";
            this.toolStripButtonRename.Click += new System.EventHandler(this.toolStripButtonRename_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 50);
            // 
            // toolStripButtonAddEvent
            // 
            this.toolStripButtonAddEvent.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAddEvent.Enabled = false;
            this.toolStripButtonAddEvent.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonAddEvent.Image")));
            this.toolStripButtonAddEvent.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonAddEvent.Name = "toolStripButtonAddEvent";
            this.toolStripButtonAddEvent.Size = new System.Drawing.Size(36, 47);
            this.toolStripButtonAddEvent.Text = "添加操作符";
            this.toolStripButtonAddEvent.ToolTipText = "添加表达式的操作符号";
            this.toolStripButtonAddEvent.Click += new System.EventHandler(this.toolStripButtonAddEvent_Click);
            // 
            // toolStripButtonAddOperant
            // 
            this.toolStripButtonAddOperant.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAddOperant.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonAddOperant.Image")));
            this.toolStripButtonAddOperant.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonAddOperant.Name = "toolStripButtonAddOperant";
            this.toolStripButtonAddOperant.Size = new System.Drawing.Size(36, 47);
            this.toolStripButtonAddOperant.Text = "添加操作数";
            this.toolStripButtonAddOperant.Click += new System.EventHandler(this.toolStripButtonAddOperant_Click);
            // 
            // toolStripButtonModifyNode
            // 
            this.toolStripButtonModifyNode.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonModifyNode.Enabled = false;
            this.toolStripButtonModifyNode.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonModifyNode.Image")));
            this.toolStripButtonModifyNode.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonModifyNode.Name = "toolStripButtonModifyNode";
            this.toolStripButtonModifyNode.Size = new System.Drawing.Size(36, 47);
            this.toolStripButtonModifyNode.Text = "修改节点";
            this.toolStripButtonModifyNode.Click += new System.EventHandler(this.toolStripButtonModifyNode_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 50);
            // 
            // toolStripButtonCopy
            // 
            this.toolStripButtonCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonCopy.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonCopy.Image")));
            this.toolStripButtonCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonCopy.Name = "toolStripButtonCopy";
            this.toolStripButtonCopy.Size = new System.Drawing.Size(36, 47);
            this.toolStripButtonCopy.Text = "复制";
            this.toolStripButtonCopy.ToolTipText = "复制表达式";
            this.toolStripButtonCopy.Click += new System.EventHandler(this.toolStripButtonCopy_Click);
            // 
            // toolStripButtonPaste
            // 
            this.toolStripButtonPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonPaste.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonPaste.Image")));
            this.toolStripButtonPaste.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonPaste.Name = "toolStripButtonPaste";
            this.toolStripButtonPaste.Size = new System.Drawing.Size(36, 47);
            this.toolStripButtonPaste.Text = "粘贴";
            this.toolStripButtonPaste.ToolTipText = "粘贴创建新表达式";
            this.toolStripButtonPaste.Click += new System.EventHandler(this.toolStripButtonPaste_Click);
            // 
            // toolStripButton1Undo
            // 
            this.toolStripButton1Undo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1Undo.Enabled = false;
            this.toolStripButton1Undo.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1Undo.Image")));
            this.toolStripButton1Undo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1Undo.Name = "toolStripButton1Undo";
            this.toolStripButton1Undo.Size = new System.Drawing.Size(36, 47);
            this.toolStripButton1Undo.Text = "撤销";
            this.toolStripButton1Undo.Click += new System.EventHandler(this.toolStripButton1Undo_Click);
            // 
            // toolStripButton1Redo
            // 
            this.toolStripButton1Redo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1Redo.Enabled = false;
            this.toolStripButton1Redo.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1Redo.Image")));
            this.toolStripButton1Redo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1Redo.Name = "toolStripButton1Redo";
            this.toolStripButton1Redo.Size = new System.Drawing.Size(36, 47);
            this.toolStripButton1Redo.Text = "恢复";
            this.toolStripButton1Redo.Click += new System.EventHandler(this.toolStripButton1Redo_Click);
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDelete.Enabled = false;
            this.toolStripButtonDelete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDelete.Image")));
            this.toolStripButtonDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Size = new System.Drawing.Size(36, 47);
            this.toolStripButtonDelete.Text = "删除";
            this.toolStripButtonDelete.Click += new System.EventHandler(this.toolStripButtonDelete_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 50);
            // 
            // toolStripSplitButtonZoomIn
            // 
            this.toolStripSplitButtonZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSplitButtonZoomIn.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemZoomOut100,
            this.toolStripMenuItemZooOut125,
            this.toolStripMenuItemZoomOut150,
            this.toolStripMenuItemZooOut175,
            this.toolStripMenuItemZooOut200});
            this.toolStripSplitButtonZoomIn.Enabled = false;
            this.toolStripSplitButtonZoomIn.Image = ((System.Drawing.Image)(resources.GetObject("toolStripSplitButtonZoomIn.Image")));
            this.toolStripSplitButtonZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripSplitButtonZoomIn.Name = "toolStripSplitButtonZoomIn";
            this.toolStripSplitButtonZoomIn.Size = new System.Drawing.Size(48, 47);
            this.toolStripSplitButtonZoomIn.Text = "放大";
            // 
            // toolStripMenuItemZoomOut100
            // 
            this.toolStripMenuItemZoomOut100.Name = "toolStripMenuItemZoomOut100";
            this.toolStripMenuItemZoomOut100.Size = new System.Drawing.Size(108, 22);
            this.toolStripMenuItemZoomOut100.Text = "100%";
            this.toolStripMenuItemZoomOut100.Click += new System.EventHandler(this.toolStripMenuItemZoomOut100_Click);
            // 
            // toolStripMenuItemZooOut125
            // 
            this.toolStripMenuItemZooOut125.Name = "toolStripMenuItemZooOut125";
            this.toolStripMenuItemZooOut125.Size = new System.Drawing.Size(108, 22);
            this.toolStripMenuItemZooOut125.Text = "125%";
            this.toolStripMenuItemZooOut125.Click += new System.EventHandler(this.toolStripMenuItemZooOut125_Click);
            // 
            // toolStripMenuItemZoomOut150
            // 
            this.toolStripMenuItemZoomOut150.Name = "toolStripMenuItemZoomOut150";
            this.toolStripMenuItemZoomOut150.Size = new System.Drawing.Size(108, 22);
            this.toolStripMenuItemZoomOut150.Text = "150%";
            this.toolStripMenuItemZoomOut150.Click += new System.EventHandler(this.toolStripMenuItemZoomOut150_Click);
            // 
            // toolStripMenuItemZooOut175
            // 
            this.toolStripMenuItemZooOut175.Name = "toolStripMenuItemZooOut175";
            this.toolStripMenuItemZooOut175.Size = new System.Drawing.Size(108, 22);
            this.toolStripMenuItemZooOut175.Text = "175%";
            this.toolStripMenuItemZooOut175.Click += new System.EventHandler(this.toolStripMenuItemZooOut175_Click);
            // 
            // toolStripMenuItemZooOut200
            // 
            this.toolStripMenuItemZooOut200.Name = "toolStripMenuItemZooOut200";
            this.toolStripMenuItemZooOut200.Size = new System.Drawing.Size(108, 22);
            this.toolStripMenuItemZooOut200.Text = "200%";
            this.toolStripMenuItemZooOut200.Click += new System.EventHandler(this.toolStripMenuItemZooOut200_Click);
            // 
            // toolStripSplitButtonZoomOut
            // 
            this.toolStripSplitButtonZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSplitButtonZoomOut.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemZoomIn100,
            this.toolStripMenuItemZoomIn75,
            this.toolStripMenuItemZooIn50,
            this.toolStripMenuItemZoomIn40,
            this.toolStripMenuItemZooIn30});
            this.toolStripSplitButtonZoomOut.Enabled = false;
            this.toolStripSplitButtonZoomOut.Image = ((System.Drawing.Image)(resources.GetObject("toolStripSplitButtonZoomOut.Image")));
            this.toolStripSplitButtonZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripSplitButtonZoomOut.Name = "toolStripSplitButtonZoomOut";
            this.toolStripSplitButtonZoomOut.Size = new System.Drawing.Size(48, 47);
            this.toolStripSplitButtonZoomOut.Text = "缩小";
            // 
            // toolStripMenuItemZoomIn100
            // 
            this.toolStripMenuItemZoomIn100.Name = "toolStripMenuItemZoomIn100";
            this.toolStripMenuItemZoomIn100.Size = new System.Drawing.Size(108, 22);
            this.toolStripMenuItemZoomIn100.Text = "100%";
            this.toolStripMenuItemZoomIn100.Click += new System.EventHandler(this.toolStripMenuItemZoomIn100_Click);
            // 
            // toolStripMenuItemZoomIn75
            // 
            this.toolStripMenuItemZoomIn75.Name = "toolStripMenuItemZoomIn75";
            this.toolStripMenuItemZoomIn75.Size = new System.Drawing.Size(108, 22);
            this.toolStripMenuItemZoomIn75.Text = "75%";
            this.toolStripMenuItemZoomIn75.Click += new System.EventHandler(this.toolStripMenuItemZoomIn75_Click);
            // 
            // toolStripMenuItemZooIn50
            // 
            this.toolStripMenuItemZooIn50.Name = "toolStripMenuItemZooIn50";
            this.toolStripMenuItemZooIn50.Size = new System.Drawing.Size(108, 22);
            this.toolStripMenuItemZooIn50.Text = "50%";
            this.toolStripMenuItemZooIn50.Click += new System.EventHandler(this.toolStripMenuItemZooIn50_Click);
            // 
            // toolStripMenuItemZoomIn40
            // 
            this.toolStripMenuItemZoomIn40.Name = "toolStripMenuItemZoomIn40";
            this.toolStripMenuItemZoomIn40.Size = new System.Drawing.Size(108, 22);
            this.toolStripMenuItemZoomIn40.Text = "40%";
            this.toolStripMenuItemZoomIn40.Click += new System.EventHandler(this.toolStripMenuItemZoomIn40_Click);
            // 
            // toolStripMenuItemZooIn30
            // 
            this.toolStripMenuItemZooIn30.Name = "toolStripMenuItemZooIn30";
            this.toolStripMenuItemZooIn30.Size = new System.Drawing.Size(108, 22);
            this.toolStripMenuItemZooIn30.Text = "30%";
            this.toolStripMenuItemZooIn30.Click += new System.EventHandler(this.toolStripMenuItemZooIn30_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 50);
            // 
            // toolStripButtonSave
            // 
            this.toolStripButtonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSave.Enabled = false;
            this.toolStripButtonSave.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSave.Image")));
            this.toolStripButtonSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSave.Name = "toolStripButtonSave";
            this.toolStripButtonSave.Size = new System.Drawing.Size(36, 47);
            this.toolStripButtonSave.Text = "检查并保存退出";
            this.toolStripButtonSave.ToolTipText = "检查并保存退出";
            this.toolStripButtonSave.Click += new System.EventHandler(this.toolStripButtonSave_Click);
            // 
            // toolStripButtonExit
            // 
            this.toolStripButtonExit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonExit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonExit.Image")));
            this.toolStripButtonExit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonExit.Name = "toolStripButtonExit";
            this.toolStripButtonExit.Size = new System.Drawing.Size(36, 47);
            this.toolStripButtonExit.Text = "取消";
            this.toolStripButtonExit.ToolTipText = "退出";
            this.toolStripButtonExit.Click += new System.EventHandler(this.toolStripButtonExit_Click_1);
            // 
            // menuStripAux
            // 
            this.menuStripAux.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1});
            this.menuStripAux.Location = new System.Drawing.Point(0, 0);
            this.menuStripAux.Name = "menuStripAux";
            this.menuStripAux.Size = new System.Drawing.Size(784, 25);
            this.menuStripAux.TabIndex = 24;
            this.menuStripAux.Text = "menuStrip1";
            this.menuStripAux.Visible = false;
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemEditDel});
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(44, 21);
            this.toolStripMenuItem1.Text = "编辑";
            // 
            // toolStripMenuItemEditDel
            // 
            this.toolStripMenuItemEditDel.Name = "toolStripMenuItemEditDel";
            this.toolStripMenuItemEditDel.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.toolStripMenuItemEditDel.Size = new System.Drawing.Size(145, 22);
            this.toolStripMenuItemEditDel.Text = "删除";
            this.toolStripMenuItemEditDel.Click += new System.EventHandler(this.toolStripMenuItemEditDel_Click);
            // 
            // ExpMainform
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStripAux);
            this.Controls.Add(this.dockPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.Name = "ExpMainform";
            this.Text = "数据处理器";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.afEdit_FormClosing);
            this.Load += new System.EventHandler(this.Mainform_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.menuStripAux.ResumeLayout(false);
            this.menuStripAux.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
