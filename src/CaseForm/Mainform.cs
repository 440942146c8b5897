/*
 * Main window of a fault-tree editor. It builds the menu bar, tool strip and dock panel, and hosts
 * the welcome, information, property and project-explorer panes. Most commands go either to
 * MenuStripAndToolbarUtils or to local routines that open analysis, simulation and service dialogs
 * on the active tree. Each routine finds the active tree by scanning the workspace list shared
 * through ProjectInfo.Instance for a form that is activated or whose caption equals the current
 * tree name. SetMenuState recomputes which commands are enabled after project, tree, node and
 * clipboard changes. A registration file checked at load sets the product state, which gates
 * creation, opening, image export, life-time simulation and the combined analysis.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Alrerel.Graph;
using pledit;
using pledit.CommonUse;
using pledit.Config;
using pledit.DialogForm;
using pledit.ExplorerUtils;
using pledit.FormToolUtils;
using WeifenLuo.WinFormsUI.Docking;

namespace pledit.CaseForm
{
	/// <summary>
	/// Form that owns workspaceList and publishes itself and its panes on the ProjectInfo singleton
	/// during Load. It also keeps the link style used when new nodes are built and the product
	/// state checked before restricted features open.
	/// </summary>
	public class Mainform : System.Windows.Forms.Form
	{
    /// <summary>
    /// Open tree editors. The same list object is handed to ProjectInfo.Instance.workspaceList
    /// during Load, so code reading either reference sees one collection; ExportActiveTreeToImg
    /// walks this field while the other routines walk the ProjectInfo one.
    /// </summary>
    private List<WorkspaceForm> workspaceList = new List<WorkspaceForm>();
    // 编辑页面 请不要修改大小
    private SizeF m_pagesize = SizeF.Empty;
    // welcome page
    private WelcomeForm welcomePage;
    /// <summary>
    /// Information pane. ShowTipInfo writes to it through ProjectInfo.Instance.info, which only
    /// works after Mainform_Load has assigned it.
    /// </summary>
    private InformationForm info;
    /// <summary>
    /// Project explorer pane. NewProject and OpenProject store the project file path on it before
    /// docking it on the right.
    /// </summary>
    private SolutionExplorerForm solutionExplorer;
    private PropertyForm property;

    /// <summary>
    /// Link style passed to every node-construction call in AddEvent. It starts as orthogonal and
    /// is changed by the line-style menu items, the tool-strip style handlers and SetTreeLineType.
    /// </summary>
    private LineStyle m_lsLineType = LineStyle.Orth;

    // 程序名
    private string strProgName;
    // 文件名
    private string strFileName;

    /// <summary>
    /// Functional-dependency table of the last workspace passed to ValidateTreeModel. AttrAnly and
    /// QuantityCompute read it right after validating, so it only describes the current tree once
    /// that validation has run.
    /// </summary>
    private Hashtable m_htCurrWsFdepTable;

    /// <summary>
    /// Digit string that GetCodedStr cycles through; each character must parse as a number, since
    /// it is converted one character at a time.
    /// </summary>
    private string m_sKeyStr = "000000";
    /// <summary>
    /// Product state. Load treats a negative value as an expired trial, 0 as trial and 1 as
    /// registered; creation, opening, image export, life-time simulation and the combined analysis
    /// all test it.
    /// </summary>
    private int m_nProductState;

    //update::v2.0.1
    public int m_nProbRateEventCount = 23;

    private IContainer components;
    private MainMenu MainMenu1;
    private MenuItem MenuItemFile;
    private MenuItem MenuItemFileNew;
    private MenuItem MenuItemFileOpen;
    private MenuItem MenuItemFileSave;
    private MenuItem MenuItem1;
    private MenuItem MenuFileSafeAsImage;
    private MenuItem MenuItemFileSeparator2;
    private MenuItem MenuItemFileExit;
    private MenuItem MenuItemEdit;
    private MenuItem MenuItemEditUndo;
    private MenuItem MenuItemEditRedo;
    private MenuItem MenuItemEditSeparator3;
    private MenuItem MenuItemEditCopy;
    private MenuItem MenuItemEditPaste;
    private MenuItem MenuItemEditDelete;
    private MenuItem MenuItemHelp;
    private MenuItem MenuItemHelpAbout;
    private MenuItem menuItemClose;
    private DockPanel dockPanel;
    private ToolStrip toolStrip1;
    private ToolStripButton toolStripButtonSave;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripButton toolStripButtonCopy;
    private ToolStripButton toolStripButtonPaste;
    private ToolStripButton toolStripButtonDelete;
    private ToolStripSeparator toolStripSeparator2;
    private ToolStripButton toolStripButton1Undo;
    private ToolStripButton toolStripButton1Redo;
    private ToolStripSeparator toolStripSeparator3;
    private ToolStripButton toolStripButtonNew;
    private ToolStripButton toolStripButtonOpen;
    private ToolStripButton toolStripButtonAddEvent;
    private MenuItem menuItem2;
    private MenuItem menuItem3;
    private MenuItem menuItemAttrAnly;
    private MenuItem mnuSimulation;
    private MenuItem menuItem4;
    private MenuItem menuItemViewLinkStyle;
    private MenuItem menuItemViewLinkStyleLine;
    private MenuItem menuItemViewLinkStyleCurve;
    private MenuItem menuItemViewLinkStyleOrthLine;
    private ToolStripButton toolStripButtonFont;
    private ToolStripButton toolStripButtonColor;
    private ToolStripButton toolStripButtonOpenTree;
    private ToolStripSeparator toolStripSeparator4;
    private ToolStripButton toolStripButtonAddTree;
    private ToolStripButton toolStripButtonCloseTree;
    private ToolStripSplitButton toolStripSplitButtonZoomOut;
    private ToolStripMenuItem toolStripMenuItemZoomIn40;
    private ToolStripMenuItem toolStripMenuItemZooIn30;
    private ToolStripMenuItem toolStripMenuItemZoomIn100;
    private ToolStripMenuItem toolStripMenuItemZoomIn75;
    private ToolStripMenuItem toolStripMenuItemZooIn50;
    private ToolStripSplitButton toolStripSplitButtonZoomIn;
    private ToolStripMenuItem toolStripMenuItemZoomOut100;
    private ToolStripMenuItem toolStripMenuItemZooOut125;
    private ToolStripMenuItem toolStripMenuItemZoomOut150;
    private ToolStripMenuItem toolStripMenuItemZooOut175;
    private ToolStripMenuItem toolStripMenuItemZooOut200;
    private MenuItem menuItemConfigBasic;
    private ToolStripSeparator toolStripSeparator5;
    private ToolStripButton toolStripButtonAttrAnly;
    private ToolStripButton toolStripButtonQuantityAnly;
    private ToolStripButton toolStripButtonSimu;
    private ToolStripButton toolStripButtonSaveAsImg;
    private ToolStripButton toolStripButtonRename;
    private ToolStripSeparator toolStripSeparator6;
    private ToolStripButton toolStripButtonExit;
    private ToolStripButton toolStripButtonModifyNode;
    private MenuItem menuItem5;
    private MenuItem menuItemAddEvent;
    private MenuItem menuItemModifyNode;
    private MenuItem menuItemAddTree;
    private MenuItem MenuItemFileOpenTree;
    private MenuItem menuItemFileChangeName;
    private ToolStripButton toolStripButtonFuncGate;
    private MenuItem mnuPrdReg;
    private MenuItem menuItemViewZoomIn;
    private MenuItem menuItemViewZoomOut;
    private MenuItem mnuZoomIn100;
    private MenuItem mnuZoomIn125;
    private MenuItem mnuZoomIn150;
    private MenuItem mnuZoomOut100;
    private MenuItem mnuZoomOut75;
    private MenuItem mnuZoomOut50;
    private MenuItem mnuConfigFont;
    private MenuItem mnuConfigColor;
    private MenuItem menuItem8;
    private MenuItem menuItem9;
    private MenuItem mnuSimuLifeTime;
    private ToolStripDropDownButton toolStripMenuItemLineStyle;
    private ToolStripMenuItem toolStripMenuItemStright;
    private ToolStripMenuItem toolStripMenuItemVertice;
    private ToolStripMenuItem toolStripMenuItemCurve;
    private ToolStripButton toolStripButtonSimuHappenTime;
    private MenuItem menuItem10;
    private MenuItem menuItemAddFdep;
    private MenuItem mnuRepoSyn;
    private MenuItem menuItem12;
    private MenuItem mnuSelfAnlyService;
    private ToolStripButton toolStripButtonSelfService;
    private MenuItem menuItemQuantity;
    private MenuItem menuItemStructImpo;
    private MenuItem menuItemTopProb;
    private ToolStripButton toolStripButtonStructImpoRate;
    private MenuItem menuItem11;
    private MenuItem menuItemInfoPanel;
    private ToolStripDropDownButton toolStripDropDownButtonMoveNode;
    private ToolStripMenuItem ToolStripMenuItemMoveUp;
    private ToolStripMenuItem ToolStripMenuItemMoveDown;
    private ToolStripMenuItem ToolStripMenuItemMoveLeft;
    private ToolStripMenuItem ToolStripMenuItemMoveRight;
    private MenuItem menuItemMoveNode;
    private MenuItem menuItemMoveUp;
    private MenuItem menuItemMoveDown;
    private MenuItem menuItemMoveLeft;
    private MenuItem menuItemMoveRight;
    private MenuItem menuItem13;
    private MenuItem menuItem14;
    private MenuItem menuItemMoveSonTree;
    private MenuItem menuItemSonTreeMoveUp;
    private MenuItem menuItemSonTreeMoveDown;
    private MenuItem menuItemSonTreeMoveLeft;
    private MenuItem menuItemSonTreeMoveRight;

		/// <summary>
		/// Builds the controls. The title set here is replaced in Mainform_Load once the product
		/// state is known.
		/// </summary>
		public Mainform()
		{
			
			InitializeComponent();

      this.Text="talftaV2.5.0";

		}

    /// <summary>
    /// Reads an optional XML file and overrides m_nProbRateEventCount from the ProbRateEventCount
    /// element under Ability. The value is kept only if it is all digits and lies between 23 and
    /// 31: "30" becomes 30, while "40" or "2x" leaves the initial 23 in place.
    /// </summary>
    private void GetAnlyAbilityData()
    {
      XmlDocument myDoc = new XmlDocument();
      // Parses the file without resolving external DTD or entity references.
      myDoc.XmlResolver = null;

      string strPath = System.Windows.Forms.Application.StartupPath;
      string sAuxFilesFolderPath = strPath + "\\examples\\poweroff\\auxfiles";
      string sFdepFilePath = sAuxFilesFolderPath + "\\ability.data";

      // A missing file leaves the field at its initial value. Mainform_Load creates the folder
      // beforehand, but not this file.
      if (System.IO.File.Exists(sFdepFilePath))
      {
        myDoc.Load(sFdepFilePath);

        //获取节点的引用
        XmlNode Ability_Node = myDoc.SelectSingleNode("Ability");
        XmlElement Ability_Element = (XmlElement)Ability_Node;


        XmlNode ProbRateEventCount_Node = Ability_Element.SelectSingleNode("ProbRateEventCount");
        string sProbRateEventCount = ProbRateEventCount_Node.InnerText;
        if (StrOper.IfAllDightStr(sProbRateEventCount))
        {
          // Convert.ToInt16 throws for digit strings above 32767, such as "99999", before the
          // range check below can reject them.
          int nProbRateEventCount = Convert.ToInt16(sProbRateEventCount);
          // Lower bound inclusive, upper bound exclusive: 23 is accepted, 32 is not.
          if (nProbRateEventCount < 32 && nProbRateEventCount >= 23)
          {
            this.m_nProbRateEventCount = nProbRateEventCount;
          }
        }


      }


    }

    /// <summary>
    /// Runs once when the form is first shown. The panes are created and published on ProjectInfo
    /// first. The product state is then read to pick the caption, and the auxiliary folder is
    /// ensured. Only after that are the tips shown and the ability file read, because ShowTipInfo
    /// writes through ProjectInfo.Instance.info and GetAnlyAbilityData reads from that folder.
    /// </summary>
    private void Mainform_Load(object sender, System.EventArgs e)
		{
      this.dockPanel.Dock = DockStyle.Fill;
      this.dockPanel.BackColor = Color.Beige;
      this.dockPanel.BringToFront();
     
      welcomePage = new WelcomeForm();
      ProjectInfo.Instance.welcomePage = welcomePage;
      // The welcome page is the first document. NewProject and OpenProject close it through its
      // m_bShow flag.
      welcomePage.Show(this.dockPanel, DockState.Document);

      // Each pane, the workspace list and the form itself are stored on ProjectInfo.Instance, the
      // shared holder through which routines such as ShowTipInfo and IfEmptyProject reach them.
      info = new InformationForm();
      ProjectInfo.Instance.info = info;

      property = new PropertyForm();
      ProjectInfo.Instance.property = property;

      solutionExplorer = new SolutionExplorerForm();
      ProjectInfo.Instance.solutionExplorer = solutionExplorer;
      ProjectInfo.Instance.workspaceList = this.workspaceList;
      ProjectInfo.Instance.mainForm = this;

      //版本控制
      m_nProductState = GetProductState();
      // An expired state still lets the form open, but NewProject and OpenProject refuse to go
      // further while the value is negative.
      if (m_nProductState < 0)
      {
        MessageBox.Show("talfta(试用版)已过试用期，欢迎使用正版软件！");
        this.Text = "talftaV2.5.0(试用版已过期)";
      }
      else if (m_nProductState == 0)
      {
        this.Text = "talftaV2.5.0(试用版)";
      }
      else
      {
        this.Text = "talftaV2.5.0";
      }
      //update::v2.0.1
      string strPath11 = System.Windows.Forms.Application.StartupPath;
      string sAuxFilesFolderPath11 = strPath11 + "\\examples\\poweroff\\auxfiles";
      // Creates the auxiliary folder under the startup path when it is missing, before
      // GetAnlyAbilityData looks inside it.
      if (!System.IO.Directory.Exists(sAuxFilesFolderPath11))
      {
        FileOperate.FolderCreate(sAuxFilesFolderPath11);
      }
      ShowTipInfo();
      GetAnlyAbilityData();
    
    }

    /// <summary>
    /// Gives other code the dock panel, so it can show documents inside this window.
    /// </summary>
    public DockPanel getDockPanel()
    {
      return this.dockPanel;
    }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer-style dispose: the component container is released only on explicit
			// disposal, not when called with disposing false.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}



		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private  void InitializeComponent()
		{
      this.components = new Container();
      ComponentResourceManager resources = new ComponentResourceManager(typeof(Mainform));
      DockPanelSkin skin = new DockPanelSkin();
      AutoHideStripSkin autoHideStripSkin = new AutoHideStripSkin();
      DockPanelGradient dockPanelGradient1 = new DockPanelGradient();
      TabGradient tabGradient1 = new TabGradient();
      DockPaneStripSkin dockPaneStripSkin1 = new DockPaneStripSkin();
      DockPaneStripGradient dockPaneStripGradient1 = new DockPaneStripGradient();
      TabGradient tabGradient2 = new TabGradient();
      DockPanelGradient dockPanelGradient2 = new DockPanelGradient();
      TabGradient tabGradient3 = new TabGradient();
      DockPaneStripToolWindowGradient dockPaneStripToolWindowGradient1 = new DockPaneStripToolWindowGradient();
      TabGradient tabGradient4 = new TabGradient();
      TabGradient tabGradient5 = new TabGradient();
      DockPanelGradient dockPanelGradient3 = new DockPanelGradient();
      TabGradient tabGradient6 = new TabGradient();
      TabGradient tabGradient7 = new TabGradient();
      this.MainMenu1 = new MainMenu(this.components);

      this.MenuItemFile = new MenuItem();
      this.MenuItemFileNew = new MenuItem();
      this.MenuItemFileOpen = new MenuItem();
      this.MenuItemFileSave = new MenuItem();
      this.MenuItem1 = new MenuItem();
      this.menuItemAddTree = new MenuItem();
      this.MenuItemFileOpenTree = new MenuItem();
      this.menuItemFileChangeName = new MenuItem();
      this.menuItemClose = new MenuItem();
      this.MenuFileSafeAsImage = new MenuItem();
      this.MenuItemFileSeparator2 = new MenuItem();
      this.MenuItemFileExit = new MenuItem();

      this.MenuItemEdit = new MenuItem();
      this.MenuItemEditUndo = new MenuItem();
      this.MenuItemEditRedo = new MenuItem();
      this.MenuItemEditSeparator3 = new MenuItem();
      this.MenuItemEditCopy = new MenuItem();
      this.MenuItemEditPaste = new MenuItem();
      this.MenuItemEditDelete = new MenuItem();
      this.menuItem5 = new MenuItem();
      this.menuItemAddEvent = new MenuItem();
      this.menuItemAddFdep = new MenuItem();
      this.menuItemModifyNode = new MenuItem();

      this.menuItem4 = new MenuItem();
      this.menuItemViewLinkStyle = new MenuItem();
      this.menuItemViewLinkStyleLine = new MenuItem();
      this.menuItemViewLinkStyleOrthLine = new MenuItem();
      this.menuItemViewLinkStyleCurve = new MenuItem();
      this.menuItem11 = new MenuItem();
      this.menuItemViewZoomIn = new MenuItem();
      this.mnuZoomIn100 = new MenuItem();
      this.mnuZoomIn125 = new MenuItem();
      this.mnuZoomIn150 = new MenuItem();
      this.menuItemViewZoomOut = new MenuItem();
      this.mnuZoomOut100 = new MenuItem();
      this.mnuZoomOut75 = new MenuItem();
      this.mnuZoomOut50 = new MenuItem();
      this.menuItem13 = new MenuItem();
      this.menuItemMoveNode = new MenuItem();
      this.menuItemMoveUp = new MenuItem();
      this.menuItemMoveDown = new MenuItem();
      this.menuItemMoveLeft = new MenuItem();
      this.menuItemMoveRight = new MenuItem();
      this.menuItemMoveSonTree = new MenuItem();
      this.menuItemSonTreeMoveUp = new MenuItem();
      this.menuItemSonTreeMoveDown = new MenuItem();
      this.menuItemSonTreeMoveLeft = new MenuItem();
      this.menuItemSonTreeMoveRight = new MenuItem();
      this.menuItem14 = new MenuItem();
      this.menuItemInfoPanel = new MenuItem();

      this.menuItem3 = new MenuItem();
      this.menuItemAttrAnly = new MenuItem();
      this.menuItemQuantity = new MenuItem();
      this.menuItemStructImpo = new MenuItem();
      this.menuItemTopProb = new MenuItem();
      this.mnuRepoSyn = new MenuItem();
      this.menuItem9 = new MenuItem();
      this.mnuSimulation = new MenuItem();
      this.mnuSimuLifeTime = new MenuItem();

      this.menuItem2 = new MenuItem();
      this.menuItemConfigBasic = new MenuItem();
      this.menuItem10 = new MenuItem();
      this.mnuConfigFont = new MenuItem();
      this.mnuConfigColor = new MenuItem();
      
      this.menuItem12 = new MenuItem();
      this.mnuSelfAnlyService = new MenuItem();
      this.menuItem8 = new MenuItem();
      this.mnuPrdReg = new MenuItem();
      this.MenuItemHelp = new MenuItem();
      this.MenuItemHelpAbout = new MenuItem();
      
      this.dockPanel = new DockPanel();
      this.toolStrip1 = new ToolStrip();
      this.toolStripButtonNew = new ToolStripButton();
      this.toolStripButtonOpen = new ToolStripButton();
      this.toolStripButtonSave = new ToolStripButton();
      this.toolStripSeparator4 = new ToolStripSeparator();
      this.toolStripButtonAddTree = new ToolStripButton();
      this.toolStripButtonOpenTree = new ToolStripButton();
      this.toolStripButtonSaveAsImg = new ToolStripButton();
      this.toolStripButtonCloseTree = new ToolStripButton();
      this.toolStripButtonRename = new ToolStripButton();
      this.toolStripSeparator1 = new ToolStripSeparator();
      this.toolStripButtonAddEvent = new ToolStripButton();
      this.toolStripButtonFuncGate = new ToolStripButton();
      this.toolStripButtonModifyNode = new ToolStripButton();
      this.toolStripSeparator2 = new ToolStripSeparator();
      this.toolStripButtonCopy = new ToolStripButton();
      this.toolStripButtonPaste = new ToolStripButton();
      this.toolStripButton1Undo = new ToolStripButton();
      this.toolStripButton1Redo = new ToolStripButton();
      this.toolStripButtonDelete = new ToolStripButton();
      this.toolStripSeparator3 = new ToolStripSeparator();
      this.toolStripButtonAttrAnly = new ToolStripButton();
      this.toolStripButtonStructImpoRate = new ToolStripButton();
      this.toolStripButtonQuantityAnly = new ToolStripButton();
      this.toolStripButtonSimu = new ToolStripButton();
      this.toolStripButtonSimuHappenTime = new ToolStripButton();
      this.toolStripButtonSelfService = new ToolStripButton();
      this.toolStripSeparator5 = new ToolStripSeparator();
      this.toolStripButtonFont = new ToolStripButton();
      this.toolStripButtonColor = new ToolStripButton();
      this.toolStripMenuItemLineStyle = new ToolStripDropDownButton();
      this.toolStripMenuItemStright = new ToolStripMenuItem();
      this.toolStripMenuItemVertice = new ToolStripMenuItem();
      this.toolStripMenuItemCurve = new ToolStripMenuItem();
      this.toolStripDropDownButtonMoveNode = new ToolStripDropDownButton();
      this.ToolStripMenuItemMoveUp = new ToolStripMenuItem();
      this.ToolStripMenuItemMoveDown = new ToolStripMenuItem();
      this.ToolStripMenuItemMoveLeft = new ToolStripMenuItem();
      this.ToolStripMenuItemMoveRight = new ToolStripMenuItem();
      this.toolStripSplitButtonZoomIn = new ToolStripSplitButton();
      this.toolStripMenuItemZoomOut100 = new ToolStripMenuItem();
      this.toolStripMenuItemZooOut125 = new ToolStripMenuItem();
      this.toolStripMenuItemZoomOut150 = new ToolStripMenuItem();
      this.toolStripMenuItemZooOut175 = new ToolStripMenuItem();
      this.toolStripMenuItemZooOut200 = new ToolStripMenuItem();
      this.toolStripSplitButtonZoomOut = new ToolStripSplitButton();
      this.toolStripMenuItemZoomIn100 = new ToolStripMenuItem();
      this.toolStripMenuItemZoomIn75 = new ToolStripMenuItem();
      this.toolStripMenuItemZooIn50 = new ToolStripMenuItem();
      this.toolStripMenuItemZoomIn40 = new ToolStripMenuItem();
      this.toolStripMenuItemZooIn30 = new ToolStripMenuItem();
      this.toolStripSeparator6 = new ToolStripSeparator();
      this.toolStripButtonExit = new ToolStripButton();
      
      this.toolStrip1.SuspendLayout();
      
      this.SuspendLayout();
      
      this.MainMenu1.MenuItems.AddRange(
        new MenuItem[] 
        {
          this.MenuItemFile, 
          this.MenuItemEdit, 
          this.menuItem4, 
          this.menuItem3, 
          this.menuItem9, 
          this.menuItem2, 
          this.menuItem12, 
          this.menuItem8, 
          this.MenuItemHelp
        }
       );

      this.MenuItemFile.Index = 0;
      this.MenuItemFile.MenuItems.AddRange(
        new MenuItem[] 
        {
          this.MenuItemFileNew,
          this.MenuItemFileOpen,
          this.MenuItemFileSave, 
          this.MenuItem1,
          this.menuItemAddTree,
          this.MenuItemFileOpenTree,
          this.menuItemFileChangeName,
          this.menuItemClose,
          this.MenuFileSafeAsImage,
          this.MenuItemFileSeparator2,
          this.MenuItemFileExit
        }
       );
      this.MenuItemFile.Text = "&文件";
      this.MenuItemFile.Click += new EventHandler(this.MenuItemFileNew_Click);

      //MenuItemFileNew
      this.MenuItemFileNew.Index = 0;
      this.MenuItemFileNew.Text = "新建工程";
      this.MenuItemFileNew.Click += new EventHandler(this.menuItemNewFile_Click);

      //MenuItemFileOpen
      this.MenuItemFileOpen.Index = 1;
      this.MenuItemFileOpen.Text = "打开工程...";
      this.MenuItemFileOpen.Click += new EventHandler(this.MenuItemFileOpen_Click);
      
      //MenuItemFileSave
      this.MenuItemFileSave.Enabled = false;
      this.MenuItemFileSave.Index = 2;
      this.MenuItemFileSave.Text = "保存";
      this.MenuItemFileSave.Click += new EventHandler(this.MenuItemFileSave_Click);
      
      //MenuItem1
      this.MenuItem1.Index = 3;
      this.MenuItem1.Text = "-";

      this.menuItemAddTree.Enabled = false;
      this.menuItemAddTree.Index = 4;
      this.menuItemAddTree.Text = "添加故障树";
      this.menuItemAddTree.Click += new EventHandler(this.menuItemAddTree_Click);

      this.MenuItemFileOpenTree.Enabled = false;
      this.MenuItemFileOpenTree.Index = 5;
      this.MenuItemFileOpenTree.Text = "打开故障树";
      this.MenuItemFileOpenTree.Click += new EventHandler(this.MenuItemFileOpenTree_Click);

      this.menuItemFileChangeName.Enabled = false;
      this.menuItemFileChangeName.Index = 6;
      this.menuItemFileChangeName.Text = "修改名称";
      this.menuItemFileChangeName.Click += new EventHandler(this.menuItemFileChangeName_Click);

      //menuItemClose
      this.menuItemClose.Enabled = false;
      this.menuItemClose.Index = 7;
      this.menuItemClose.Text = "关闭故障树";
      this.menuItemClose.Click += new EventHandler(this.menuItemClose_Click);

      //MenuFileSafeAsImage
      this.MenuFileSafeAsImage.Enabled = false;
      this.MenuFileSafeAsImage.Index = 8;
      this.MenuFileSafeAsImage.Text = "存为图像...";
      this.MenuFileSafeAsImage.Click += new EventHandler(this.MenuFileSafeAsImage_Click);

      //MenuItemFileSeparator2
      this.MenuItemFileSeparator2.Index = 9;
      this.MenuItemFileSeparator2.Text = "-";
      
      //MenuItemFileExit
      this.MenuItemFileExit.Index = 10;
      this.MenuItemFileExit.Text = "退出";
      this.MenuItemFileExit.Click += new EventHandler(this.MenuItemFileExit_Click);


      //MenuItemEdit
      this.MenuItemEdit.Index = 1;
      this.MenuItemEdit.MenuItems.AddRange(
        new MenuItem[] 
        {
          this.MenuItemEditUndo,
          this.MenuItemEditRedo,
          this.MenuItemEditSeparator3,
          this.MenuItemEditCopy,
          this.MenuItemEditPaste,
          this.MenuItemEditDelete,
          this.menuItem5,
          this.menuItemAddEvent,
          this.menuItemAddFdep,
          this.menuItemModifyNode
        }
       );
      this.MenuItemEdit.Text = "编辑";
      this.MenuItemEdit.Popup += new EventHandler(this.MenuItemEdit_Popup);
      
      //MenuItemEditUndo
      this.MenuItemEditUndo.Enabled = false;
      this.MenuItemEditUndo.Index = 0;
      this.MenuItemEditUndo.Text = "撤销";
      this.MenuItemEditUndo.Click += new EventHandler(this.MenuItemEditUndo_Click);
      
      //MenuItemEditRedo
      this.MenuItemEditRedo.Enabled = false;
      this.MenuItemEditRedo.Index = 1;
      this.MenuItemEditRedo.Text = "恢复";
      this.MenuItemEditRedo.Click += new EventHandler(this.MenuItemEditRedo_Click);
      
      //MenuItemEditSeparator3
      this.MenuItemEditSeparator3.Index = 2;
      this.MenuItemEditSeparator3.Text = "-";
      
      //MenuItemEditCopy
      this.MenuItemEditCopy.Enabled = false;
      this.MenuItemEditCopy.Index = 3;
      this.MenuItemEditCopy.Shortcut = Shortcut.CtrlC;
      this.MenuItemEditCopy.Text = "复制";
      this.MenuItemEditCopy.Click += new EventHandler(this.MenuItemEditCopy_Click);

      //MenuItemEditPaste
      this.MenuItemEditPaste.Enabled = false;
      this.MenuItemEditPaste.Index = 4;
      this.MenuItemEditPaste.Shortcut = Shortcut.CtrlV;
      this.MenuItemEditPaste.Text = "粘贴";
      this.MenuItemEditPaste.Click += new EventHandler(this.MenuItemEditPaste_Click);
      
      //this.MenuItemEditDelete
      this.MenuItemEditDelete.Enabled = false;
      this.MenuItemEditDelete.Index = 5;
      this.MenuItemEditDelete.Shortcut = Shortcut.Del;
      this.MenuItemEditDelete.Text = "删除";
      this.MenuItemEditDelete.Click += new EventHandler(this.MenuItemEditDelete_Click);

      //this.menuItem5
      this.menuItem5.Index = 6;
      this.menuItem5.Text = "-";

      //this.menuItemAddEvent
      this.menuItemAddEvent.Enabled = false;
      this.menuItemAddEvent.Index = 7;
      this.menuItemAddEvent.Text = "添加事件";
      this.menuItemAddEvent.Click += new EventHandler(this.menuItemAddEvent_Click);

      this.menuItemAddFdep.Enabled = false;
      this.menuItemAddFdep.Index = 8;
      this.menuItemAddFdep.Text = "添加功能相关门";
      this.menuItemAddFdep.Click += new EventHandler(this.menuItemAddFdep_Click);

      this.menuItemModifyNode.Enabled = false;
      this.menuItemModifyNode.Index = 9;
      this.menuItemModifyNode.Text = "修改节点";
      this.menuItemModifyNode.Click += new EventHandler(this.menuItemModifyNode_Click);

      

      //menuItem4
      this.menuItem4.Index = 2;
      this.menuItem4.MenuItems.AddRange(
        new MenuItem[] 
        {
          this.menuItemViewLinkStyle,
          this.menuItem11,
          this.menuItemViewZoomIn,
          this.menuItemViewZoomOut,
          this.menuItem13,
          this.menuItemMoveNode,
          this.menuItemMoveSonTree,
          this.menuItem14,
          this.menuItemInfoPanel
        }
       );
      this.menuItem4.Text = "视图";
      //menu viewlinnkstyle
      this.menuItemViewLinkStyle.Enabled = false;
      this.menuItemViewLinkStyle.Index = 0;
      this.menuItemViewLinkStyle.MenuItems.AddRange(
        new MenuItem[] 
        {
          this.menuItemViewLinkStyleLine,
          this.menuItemViewLinkStyleOrthLine,
          this.menuItemViewLinkStyleCurve
        }
       );
      this.menuItemViewLinkStyle.Text = "连接线类型";
      //menuItemViewLinkStyleLine
      this.menuItemViewLinkStyleLine.DefaultItem = true;
      this.menuItemViewLinkStyleLine.Index = 0;
      this.menuItemViewLinkStyleLine.Text = "直线";
      this.menuItemViewLinkStyleLine.Click += new EventHandler(this.menuItemViewLinkStyleLine_Click);
      //menuItemViewLinkStyleOrthLine
      this.menuItemViewLinkStyleOrthLine.Index = 1;
      this.menuItemViewLinkStyleOrthLine.Text = "垂直折线";
      this.menuItemViewLinkStyleOrthLine.Click += new EventHandler(this.menuItemViewLinkStyleOrthLine_Click);
       //menuItemViewLinkStyleCurve
      this.menuItemViewLinkStyleCurve.Index = 2;
      this.menuItemViewLinkStyleCurve.Text = "曲线";
      this.menuItemViewLinkStyleCurve.Click += new EventHandler(this.menuItemViewLinkStyleCurve_Click);


       //menu item 11
      this.menuItem11.Index = 1;
      this.menuItem11.Text = "-";
      //this.menuItemViewZoomIn
      this.menuItemViewZoomIn.Enabled = false;
      this.menuItemViewZoomIn.Index = 2;
      this.menuItemViewZoomIn.MenuItems.AddRange(
        new MenuItem[] 
        {
          this.mnuZoomIn100,
          this.mnuZoomIn125,
          this.mnuZoomIn150
        }
       );
      this.menuItemViewZoomIn.Text = "放大";
      //mnuZoomIn100
      this.mnuZoomIn100.Index = 0;
      this.mnuZoomIn100.Text = "100%";
      this.mnuZoomIn100.Click += new EventHandler(this.mnuZoomIn100_Click);
      //mnuZoomIn125
      this.mnuZoomIn125.Index = 1;
      this.mnuZoomIn125.Text = "120%";
      this.mnuZoomIn125.Click += new EventHandler(this.mnuZoomIn125_Click);
      //mnuZoomIn150
      this.mnuZoomIn150.Index = 2;
      this.mnuZoomIn150.Text = "140%";
      this.mnuZoomIn150.Click += new EventHandler(this.mnuZoomIn150_Click);

      //this.menuItemViewZoomOut
      this.menuItemViewZoomOut.Enabled = false;
      this.menuItemViewZoomOut.Index = 3;
      this.menuItemViewZoomOut.MenuItems.AddRange(
        new MenuItem[] 
        {
          this.mnuZoomOut100,
          this.mnuZoomOut75,
          this.mnuZoomOut50
        }
       );
      this.menuItemViewZoomOut.Text = "缩小";
      //mnuZoomOut100
      this.mnuZoomOut100.Index = 0;
      this.mnuZoomOut100.Text = "100%";
      this.mnuZoomOut100.Click += new EventHandler(this.mnuZoomOut100_Click);
      //mnuZoomOut75
      this.mnuZoomOut75.Index = 1;
      this.mnuZoomOut75.Text = "80%";
      this.mnuZoomOut75.Click += new EventHandler(this.mnuZoomOut75_Click);
      //mnuZoomOut50
      this.mnuZoomOut50.Index = 2;
      this.mnuZoomOut50.Text = "60%";
      this.mnuZoomOut50.Click += new EventHandler(this.mnuZoomOut50_Click);

      //this.menu item 13
      this.menuItem13.Index = 4;
      this.menuItem13.Text = "-";

      //menuItemMoveNode
      this.menuItemMoveNode.Enabled = false;
      this.menuItemMoveNode.Index = 5;
      this.menuItemMoveNode.MenuItems.AddRange(
        new MenuItem[] 
        {
          this.menuItemMoveUp,
          this.menuItemMoveDown,
          this.menuItemMoveLeft,
          this.menuItemMoveRight
        }
       );
      this.menuItemMoveNode.Text = "移动节点";
      //menuItemMoveUp
      this.menuItemMoveUp.Index = 0;
      this.menuItemMoveUp.Shortcut = Shortcut.AltUpArrow;
      this.menuItemMoveUp.Text = "上移";
      this.menuItemMoveUp.Click += new EventHandler(this.menuItemMoveUp_Click);
      //
      this.menuItemMoveDown.Index = 1;
      this.menuItemMoveDown.Shortcut = Shortcut.AltDownArrow;
      this.menuItemMoveDown.Text = "下移";
      this.menuItemMoveDown.Click += new EventHandler(this.menuItemMoveDown_Click);
      //
      this.menuItemMoveLeft.Index = 2;
      this.menuItemMoveLeft.Shortcut = Shortcut.AltLeftArrow;
      this.menuItemMoveLeft.Text = "左移";
      this.menuItemMoveLeft.Click += new EventHandler(this.menuItemMoveLeft_Click);
      //
      this.menuItemMoveRight.Index = 3;
      this.menuItemMoveRight.Shortcut = Shortcut.AltRightArrow;
      this.menuItemMoveRight.Text = "右移";
      this.menuItemMoveRight.Click += new EventHandler(this.menuItemMoveRight_Click);

      //menuItemMoveSonTree

      this.menuItemMoveSonTree.Enabled = false;
      this.menuItemMoveSonTree.Index = 6;
      this.menuItemMoveSonTree.MenuItems.AddRange(
        new MenuItem[] 
        {
          this.menuItemSonTreeMoveUp,
          this.menuItemSonTreeMoveDown,
          this.menuItemSonTreeMoveLeft,
          this.menuItemSonTreeMoveRight
        }
       );
      this.menuItemMoveSonTree.Text = "移动子树";
      //menuItemSonTreeMoveUp
      this.menuItemSonTreeMoveUp.Index = 0;
      this.menuItemSonTreeMoveUp.Text = "上移    Ctrl+Up";
      this.menuItemSonTreeMoveUp.Click += new EventHandler(this.menuItemSonTreeMoveUp_Click);
      //
      this.menuItemSonTreeMoveDown.Index = 1;
      this.menuItemSonTreeMoveDown.Text = "下移    Ctrl+Down";
      this.menuItemSonTreeMoveDown.Click += new EventHandler(this.menuItemSonTreeMoveDown_Click);
      //
      this.menuItemSonTreeMoveLeft.Index = 2;
      this.menuItemSonTreeMoveLeft.Text = "左移    Ctrl+Left";
      this.menuItemSonTreeMoveLeft.Click += new EventHandler(this.menuItemSonTreeMoveLeft_Click);
      //
      this.menuItemSonTreeMoveRight.Index = 3;
      this.menuItemSonTreeMoveRight.Text = "右移    Ctrl+Right";
      this.menuItemSonTreeMoveRight.Click += new EventHandler(this.menuItemSonTreeMoveRight_Click);

      
       //menu item 14
      this.menuItem14.Index = 7;
      this.menuItem14.Text = "-";
      //this.menuItemInfoPanel
      this.menuItemInfoPanel.Enabled = false;
      this.menuItemInfoPanel.Index = 8;
      this.menuItemInfoPanel.Text = "信息面板";
      this.menuItemInfoPanel.Click += new EventHandler(this.menuItemInfoPanel_Click); 


      //menuItem3
      this.menuItem3.Index = 3;
      this.menuItem3.MenuItems.AddRange(
        new MenuItem[] 
        {
          this.menuItemAttrAnly,
          this.menuItemQuantity,
          this.mnuRepoSyn
        }
       );
      this.menuItem3.Text = "分析";
      //this.menuItemAttrAnly
      this.menuItemAttrAnly.Enabled = false;
      this.menuItemAttrAnly.Index = 0;
      this.menuItemAttrAnly.Text = "定性分析";
      this.menuItemAttrAnly.Click += new EventHandler(this.menuItemAttrAnly_Click);
      //this.menuItemQuantity
      this.menuItemQuantity.Enabled = false;
      this.menuItemQuantity.Index = 1;
      this.menuItemQuantity.MenuItems.AddRange(
        new MenuItem[] 
        {
          this.menuItemStructImpo,
          this.menuItemTopProb
        }
       );
      this.menuItemQuantity.Text = "定量分析";
      //this.menuItemStructImpo
      this.menuItemStructImpo.Enabled = false;
      this.menuItemStructImpo.Index = 0;
      this.menuItemStructImpo.Text = "结构重要度";
      this.menuItemStructImpo.Click += new EventHandler(this.menuItemStructImpo_Click_1);
      //this.menuItemTopProb
      this.menuItemTopProb.Enabled = false;
      this.menuItemTopProb.Index = 1;
      this.menuItemTopProb.Text = "顶事件发生概率";
      this.menuItemTopProb.Click +=new EventHandler(this.menuItemTopProb_Click); 
      //this.mnuRepoSyn
      this.mnuRepoSyn.Enabled = false;
      this.mnuRepoSyn.Index = 2;
      this.mnuRepoSyn.Text = "综合分析";
      this.mnuRepoSyn.Click += new EventHandler(this.mnuRepoSyn_Click);

      //新增仿真   simulation
      //menuItem9
      this.menuItem9.Index = 4;
      this.menuItem9.MenuItems.AddRange(
        new MenuItem[] 
        { 
          this.mnuSimulation,
          this.mnuSimuLifeTime
        }
       );
      this.menuItem9.Text = "仿真";
      //this.mnuSimulation
      this.mnuSimulation.Enabled = false;
      this.mnuSimulation.Index = 0;
      this.mnuSimulation.Text = "发生概率仿真/重要度仿真";
      this.mnuSimulation.Click += new EventHandler(this.mnuSimulation_Click);
      //this.mnuSimuLifeTime
      this.mnuSimuLifeTime.Enabled = false;
      this.mnuSimuLifeTime.Index = 1;
      this.mnuSimuLifeTime.Text = "无故障时间仿真/不可靠度曲线仿真/故障率仿真";
      this.mnuSimuLifeTime.Click +=new EventHandler(this.mnuSimuLifeTime_Click);


      //menu set
      this.menuItem2.Index = 5;
      this.menuItem2.MenuItems.AddRange(
        new MenuItem[] 
        {
          this.menuItemConfigBasic,
          this.menuItem10,
          this.mnuConfigFont,
          this.mnuConfigColor
        }
       );
      this.menuItem2.Text = "设置";
      //this.menuItemConfigBasic
      this.menuItemConfigBasic.Enabled = true;
      this.menuItemConfigBasic.Index = 0;
      this.menuItemConfigBasic.Text = "基础设置";
      this.menuItemConfigBasic.Click += new EventHandler(this.menuItemConfigBasic_Click);

      //menu item 10
      this.menuItem10.Index = 1;
      this.menuItem10.Text = "-";
      //this.mnuConfigFont
      this.mnuConfigFont.Enabled = false;
      this.mnuConfigFont.Index = 2;
      this.mnuConfigFont.Text = "字体";
      this.mnuConfigFont.Click += new EventHandler(this.mnuConfigFont_Click);
      //this.mnuConfigColor
      this.mnuConfigColor.Enabled = false;
      this.mnuConfigColor.Index = 3;
      this.mnuConfigColor.Text = "颜色";
      this.mnuConfigColor.Click += new EventHandler(this.mnuConfigColor_Click);

     
      //self service
      //menuItem12      
      this.menuItem12.Index = 6;      
      this.menuItem12.MenuItems.AddRange(        
        new MenuItem[]         
        {           
          this.mnuSelfAnlyService
        }       
       );      
      this.menuItem12.Text = "自助服务(收费）";
      //this.mnuSelfAnlyService      
      this.mnuSelfAnlyService.Enabled = false;     
      this.mnuSelfAnlyService.Index = 0;    
      this.mnuSelfAnlyService.Text = "故障树分析自助服务";     
      this.mnuSelfAnlyService.Click += new EventHandler(this.mnuSelfAnlyService_Click);

      
      
      //产品注册
      //menuItem8
      this.menuItem8.Index = 7;
      this.menuItem8.MenuItems.AddRange(
        new MenuItem[] 
        {
          this.mnuPrdReg
        }
       );
      this.menuItem8.Text = "产品注册";
      //this.mnuPrdReg
      this.mnuPrdReg.Index = 0;
      this.mnuPrdReg.Text = "产品注册";
      this.mnuPrdReg.Click += new EventHandler(this.mnuPrdReg_Click); 
      
      //help
      //MenuItemHelp
      this.MenuItemHelp.Index = 8;
      this.MenuItemHelp.MenuItems.AddRange(
        new MenuItem[] 
        {
          this.MenuItemHelpAbout
        }
       );
      this.MenuItemHelp.Text = "关于";

      //MenuItemHelpAbout
      this.MenuItemHelpAbout.Index = 0;
      this.MenuItemHelpAbout.Text = "&关于...";
      this.MenuItemHelpAbout.Click += new System.EventHandler(this.MenuItemHelpAbout_Click);
      
      // dockpanel
      this.dockPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("dockPanel.BackgroundImage")));
      this.dockPanel.Location = new System.Drawing.Point(0, 28);
      this.dockPanel.Name = "dockPanel";
      this.dockPanel.Size = new System.Drawing.Size(824, 375);
      dockPanelGradient1.EndColor = SystemColors.ControlLight;
      dockPanelGradient1.StartColor = SystemColors.ControlLight;
      autoHideStripSkin.DockStripGradient = dockPanelGradient1;
      tabGradient1.EndColor = SystemColors.Control;
      tabGradient1.StartColor = SystemColors.Control;
      tabGradient1.TextColor = SystemColors.ControlDarkDark;
      autoHideStripSkin.TabGradient = tabGradient1;
      autoHideStripSkin.TextFont = new Font("宋体", 9F);
      skin.AutoHideStripSkin = autoHideStripSkin;
      tabGradient2.EndColor = SystemColors.ControlLightLight;
      tabGradient2.StartColor = SystemColors.ControlLightLight;
      tabGradient2.TextColor = SystemColors.ControlText;
      dockPaneStripGradient1.ActiveTabGradient = tabGradient2;
      dockPanelGradient2.EndColor = SystemColors.Control;
      dockPanelGradient2.StartColor = SystemColors.Control;
      dockPaneStripGradient1.DockStripGradient = dockPanelGradient2;
      tabGradient3.EndColor = SystemColors.ControlLight;
      tabGradient3.StartColor = SystemColors.ControlLight;
      tabGradient3.TextColor = SystemColors.ControlText;
      dockPaneStripGradient1.InactiveTabGradient = tabGradient3;
      dockPaneStripSkin1.DocumentGradient = dockPaneStripGradient1;
      dockPaneStripSkin1.TextFont = new Font("宋体", 9F);
      tabGradient4.EndColor = SystemColors.ActiveCaption;
      tabGradient4.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
      tabGradient4.StartColor = SystemColors.GradientActiveCaption;
      tabGradient4.TextColor = SystemColors.ActiveCaptionText;
      dockPaneStripToolWindowGradient1.ActiveCaptionGradient = tabGradient4;
      tabGradient5.EndColor = SystemColors.Control;
      tabGradient5.StartColor = SystemColors.Control;
      tabGradient5.TextColor = SystemColors.ControlText;
      dockPaneStripToolWindowGradient1.ActiveTabGradient = tabGradient5;
      dockPanelGradient3.EndColor = SystemColors.ControlLight;
      dockPanelGradient3.StartColor = SystemColors.ControlLight;
      dockPaneStripToolWindowGradient1.DockStripGradient = dockPanelGradient3;
      tabGradient6.EndColor = SystemColors.InactiveCaption;
      tabGradient6.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
      tabGradient6.StartColor = SystemColors.GradientInactiveCaption;
      tabGradient6.TextColor = SystemColors.InactiveCaptionText;
      dockPaneStripToolWindowGradient1.InactiveCaptionGradient = tabGradient6;
      tabGradient7.EndColor = Color.Transparent;
      tabGradient7.StartColor = Color.Transparent;
      tabGradient7.TextColor = SystemColors.ControlDarkDark;
      dockPaneStripToolWindowGradient1.InactiveTabGradient = tabGradient7;
      dockPaneStripSkin1.ToolWindowGradient = dockPaneStripToolWindowGradient1;
      skin.DockPaneStripSkin = dockPaneStripSkin1;
      this.dockPanel.Theme = new PlainDockTheme(skin);
      this.dockPanel.TabIndex = 18;


      //toolstrip
      this.toolStrip1.AutoSize = false;
      this.toolStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
      this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNew,
            this.toolStripButtonOpen,
            this.toolStripButtonSave,
            this.toolStripSeparator4,
            this.toolStripButtonAddTree,
            this.toolStripButtonOpenTree,
            this.toolStripButtonSaveAsImg,
            this.toolStripButtonCloseTree,
            this.toolStripButtonRename,
            this.toolStripSeparator1,
            this.toolStripButtonAddEvent,
            this.toolStripButtonFuncGate,

            this.toolStripButtonModifyNode,
            this.toolStripSeparator2,
            this.toolStripButtonCopy,
            this.toolStripButtonPaste,
            this.toolStripButton1Undo,
            this.toolStripButton1Redo,
            this.toolStripButtonDelete,
            this.toolStripSeparator3,

            this.toolStripButtonAttrAnly,
            this.toolStripButtonStructImpoRate,
            this.toolStripButtonQuantityAnly,
            this.toolStripButtonSimu,
            this.toolStripButtonSimuHappenTime,
            this.toolStripButtonSelfService,
            this.toolStripSeparator5,
            this.toolStripButtonFont,
            this.toolStripButtonColor,
            this.toolStripMenuItemLineStyle,

            this.toolStripDropDownButtonMoveNode,
            this.toolStripSplitButtonZoomIn,
            this.toolStripSplitButtonZoomOut,
            this.toolStripSeparator6,
            this.toolStripButtonExit});

      this.toolStrip1.Location = new System.Drawing.Point(0, 0);
      this.toolStrip1.Name = "toolStrip1";
      this.toolStrip1.Size = new System.Drawing.Size(1186, 50);
      this.toolStrip1.TabIndex = 21;
      this.toolStrip1.Text = "toolStrip1";

      this.toolStrip1.MouseMove += new MouseEventHandler(this.toolStrip1_MouseMove);
      //
      // toolStripButtonNew
      //
      this.toolStripButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonNew.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonNew.Image")));
      this.toolStripButtonNew.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonNew.Name = "toolStripButtonNew";
      this.toolStripButtonNew.Size = new System.Drawing.Size(36, 47);
      this.toolStripButtonNew.Text = "新建工程";
      this.toolStripButtonNew.Click += new System.EventHandler(this.toolStripButtonNew_Click);
      // 
      // toolStripButtonOpen
      // 
      this.toolStripButtonOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonOpen.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonOpen.Image")));
      this.toolStripButtonOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonOpen.Name = "toolStripButtonOpen";
      this.toolStripButtonOpen.Size = new System.Drawing.Size(36, 47);
      this.toolStripButtonOpen.Text = "打开工程";
      this.toolStripButtonOpen.Click += new System.EventHandler(this.toolStripButtonOpen_Click);
      // 
      // toolStripButtonSave
      // 
      this.toolStripButtonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonSave.Enabled = false;
      this.toolStripButtonSave.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSave.Image")));
      this.toolStripButtonSave.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonSave.Name = "toolStripButtonSave";
      this.toolStripButtonSave.Size = new System.Drawing.Size(36, 47);
      this.toolStripButtonSave.Text = "保存";
      this.toolStripButtonSave.Click += new System.EventHandler(this.toolStripButtonSave_Click);

      this.toolStripSeparator4.Name = "toolStripSeparator4";
      this.toolStripSeparator4.Size = new System.Drawing.Size(6, 50);

      // 
      // toolStripButtonAddTree
      // 
      this.toolStripButtonAddTree.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonAddTree.Enabled = false;
      this.toolStripButtonAddTree.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonAddTree.Image")));
      this.toolStripButtonAddTree.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonAddTree.Name = "toolStripButtonAddTree";
      this.toolStripButtonAddTree.Size = new System.Drawing.Size(36, 47);
      this.toolStripButtonAddTree.Tag = "new_tree";
      this.toolStripButtonAddTree.Text = "添加故障树";
      this.toolStripButtonAddTree.Click += new System.EventHandler(this.toolStripButtonAddTree_Click);
      // 
      // toolStripButtonOpenTree
      // 
      this.toolStripButtonOpenTree.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonOpenTree.Enabled = false;
      this.toolStripButtonOpenTree.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonOpenTree.Image")));
      this.toolStripButtonOpenTree.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonOpenTree.Name = "toolStripButtonOpenTree";
      this.toolStripButtonOpenTree.Size = new System.Drawing.Size(36, 47);
      this.toolStripButtonOpenTree.Text = "打开故障树";
      this.toolStripButtonOpenTree.Click += new System.EventHandler(this.toolStripButtonOpenTree_Click);

      // 
      // toolStripButtonSaveAsImg
      // 
      this.toolStripButtonSaveAsImg.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonSaveAsImg.Enabled = false;
      this.toolStripButtonSaveAsImg.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSaveAsImg.Image")));
      this.toolStripButtonSaveAsImg.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonSaveAsImg.Name = "toolStripButtonSaveAsImg";
      this.toolStripButtonSaveAsImg.Size = new System.Drawing.Size(36, 47);
      this.toolStripButtonSaveAsImg.Text = "存为图形";
      this.toolStripButtonSaveAsImg.Click += new System.EventHandler(this.toolStripButtonSaveAsImg_Click);


      // 
      // toolStripButtonCloseTree
      // 
      this.toolStripButtonCloseTree.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonCloseTree.Enabled = false;
      this.toolStripButtonCloseTree.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonCloseTree.Image")));
      this.toolStripButtonCloseTree.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonCloseTree.Name = "toolStripButtonCloseTree";
      this.toolStripButtonCloseTree.Size = new System.Drawing.Size(36, 47);
      this.toolStripButtonCloseTree.Text = "关闭故障树";
      this.toolStripButtonCloseTree.Click += new System.EventHandler(this.toolStripButtonCloseTree_Click);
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
      this.toolStripButtonAddEvent.Text = "添加事件";
      this.toolStripButtonAddEvent.ToolTipText = "添加事件（顶事件/中间事件/底事件）";
      this.toolStripButtonAddEvent.Click += new System.EventHandler(this.toolStripButtonAddEvent_Click);

      this.toolStripButtonFuncGate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonFuncGate.Enabled = false;
      this.toolStripButtonFuncGate.Image = global::pledit.Properties.Resources.toolStripButton1_Image;
      this.toolStripButtonFuncGate.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonFuncGate.Name = "toolStripButtonFuncGate";
      this.toolStripButtonFuncGate.Size = new System.Drawing.Size(36, 47);
      this.toolStripButtonFuncGate.Text = "功能相关门";
      this.toolStripButtonFuncGate.Click += new System.EventHandler(this.toolStripButtonFuncGate_Click);
      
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
      
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      this.toolStripSeparator2.Size = new System.Drawing.Size(6, 50);
      // 
      // toolStripButtonCopy
      // 
      this.toolStripButtonCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonCopy.Enabled = false;
      this.toolStripButtonCopy.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonCopy.Image")));
      this.toolStripButtonCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonCopy.Name = "toolStripButtonCopy";
      this.toolStripButtonCopy.Size = new System.Drawing.Size(36, 47);
      this.toolStripButtonCopy.Text = "复制";
      this.toolStripButtonCopy.Click += new System.EventHandler(this.toolStripButtonCopy_Click);
      // 
      // toolStripButtonPaste
      // 
      this.toolStripButtonPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonPaste.Enabled = false;
      this.toolStripButtonPaste.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonPaste.Image")));
      this.toolStripButtonPaste.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonPaste.Name = "toolStripButtonPaste";
      this.toolStripButtonPaste.Size = new System.Drawing.Size(36, 47);
      this.toolStripButtonPaste.Text = "粘贴";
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
      
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      this.toolStripSeparator3.Size = new System.Drawing.Size(6, 50);


      // 
      // toolStripButtonAttrAnly
      // 
      this.toolStripButtonAttrAnly.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonAttrAnly.Enabled = false;
      this.toolStripButtonAttrAnly.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonAttrAnly.Image")));
      this.toolStripButtonAttrAnly.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonAttrAnly.Name = "toolStripButtonAttrAnly";
      this.toolStripButtonAttrAnly.Size = new System.Drawing.Size(36, 47);
      this.toolStripButtonAttrAnly.Text = "定性分析";
      this.toolStripButtonAttrAnly.Click += new System.EventHandler(this.toolStripButtonAttrAnly_Click);
      //
      // this.toolStripButtonStructImpoRate
      //
      this.toolStripButtonStructImpoRate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonStructImpoRate.Enabled = false;
      this.toolStripButtonStructImpoRate.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonStructImpoRate.Image")));
      this.toolStripButtonStructImpoRate.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonStructImpoRate.Name = "toolStripButtonStructImpoRate";
      this.toolStripButtonStructImpoRate.Size = new System.Drawing.Size(36, 47);
      this.toolStripButtonStructImpoRate.Text = "结构重要度";
      this.toolStripButtonStructImpoRate.Click += new System.EventHandler(this.toolStripButtonStructImpoRate_Click);


      //
      // toolStripButtonQuantityAnly
      // 
      this.toolStripButtonQuantityAnly.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonQuantityAnly.Enabled = false;
      this.toolStripButtonQuantityAnly.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonQuantityAnly.Image")));
      this.toolStripButtonQuantityAnly.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonQuantityAnly.Name = "toolStripButtonQuantityAnly";
      this.toolStripButtonQuantityAnly.Size = new System.Drawing.Size(36, 47);
      this.toolStripButtonQuantityAnly.Text = "顶事件发生概率/概率重要度/相对概率重要度/中间事件发生概率";
      this.toolStripButtonQuantityAnly.ToolTipText = "顶事件发生概率/概率重要度/相对概率重要度/中间事件发生概率/中间事件发生概率";
      this.toolStripButtonQuantityAnly.Click += new System.EventHandler(this.toolStripButtonQuantityAnly_Click);

      //
      // toolStripButtonSimu
      // 
      this.toolStripButtonSimu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonSimu.Enabled = false;
      this.toolStripButtonSimu.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSimu.Image")));
      this.toolStripButtonSimu.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonSimu.Name = "toolStripButtonSimu";
      this.toolStripButtonSimu.Size = new System.Drawing.Size(36, 47);
      this.toolStripButtonSimu.Text = "发生概率仿真/重要度仿真";
      this.toolStripButtonSimu.Click += new System.EventHandler(this.toolStripButtonSimu_Click);

 
      // 
      // toolStripButtonSimuHappenTime
      // 
      this.toolStripButtonSimuHappenTime.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonSimuHappenTime.Enabled = false;
      this.toolStripButtonSimuHappenTime.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSimuHappenTime.Image")));
      this.toolStripButtonSimuHappenTime.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonSimuHappenTime.Name = "toolStripButtonSimuHappenTime";
      this.toolStripButtonSimuHappenTime.Size = new System.Drawing.Size(36, 47);
      this.toolStripButtonSimuHappenTime.Text = "无故障时间仿真/不可靠度曲线仿真";
      this.toolStripButtonSimuHappenTime.Click += new System.EventHandler(this.toolStripButtonSimuHappenTime_Click);


      // 
      // toolStripButtonSelfService
      //
      this.toolStripButtonSelfService.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonSelfService.Enabled = false;
      this.toolStripButtonSelfService.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSelfService.Image")));
      this.toolStripButtonSelfService.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonSelfService.Name = "toolStripButtonSelfService";
      this.toolStripButtonSelfService.Size = new System.Drawing.Size(36, 47);
      this.toolStripButtonSelfService.Text = "自助服务";
      this.toolStripButtonSelfService.ToolTipText = "自助服务";
      this.toolStripButtonSelfService.Click += new System.EventHandler(this.toolStripButtonSelfService_Click);

      this.toolStripSeparator5.Name = "toolStripSeparator5";
      this.toolStripSeparator5.Size = new System.Drawing.Size(6, 50);


      // 
      // toolStripButtonFont
      // 
      this.toolStripButtonFont.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonFont.Enabled = false;
      this.toolStripButtonFont.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonFont.Image")));
      this.toolStripButtonFont.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonFont.Name = "toolStripButtonFont";
      this.toolStripButtonFont.Size = new System.Drawing.Size(36, 47);
      this.toolStripButtonFont.Text = "字体";
      this.toolStripButtonFont.Click += new System.EventHandler(this.toolStripButtonFont_Click);
      // 
      // toolStripButtonColor
      // 
      this.toolStripButtonColor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonColor.Enabled = false;
      this.toolStripButtonColor.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonColor.Image")));
      this.toolStripButtonColor.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonColor.Name = "toolStripButtonColor";
      this.toolStripButtonColor.Size = new System.Drawing.Size(36, 47);
      this.toolStripButtonColor.Text = "字体颜色";
      this.toolStripButtonColor.Click += new System.EventHandler(this.toolStripButton1_Click);

      this.toolStripMenuItemLineStyle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripMenuItemLineStyle.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemStright,
            this.toolStripMenuItemVertice,
            this.toolStripMenuItemCurve});
      this.toolStripMenuItemLineStyle.Enabled = false;
      this.toolStripMenuItemLineStyle.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemLineStyle.Image")));
      this.toolStripMenuItemLineStyle.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripMenuItemLineStyle.Name = "toolStripMenuItemLineStyle";
      this.toolStripMenuItemLineStyle.Size = new System.Drawing.Size(45, 47);
      this.toolStripMenuItemLineStyle.Text = "线型";

      this.toolStripMenuItemStright.Name = "toolStripMenuItemStright";
      this.toolStripMenuItemStright.Size = new System.Drawing.Size(100, 22);
      this.toolStripMenuItemStright.Text = "直线";
      this.toolStripMenuItemStright.Click += new System.EventHandler(this.toolStripMenuItemStright_Click);
      // 
      // toolStripMenuItemVertice
      // 
      this.toolStripMenuItemVertice.Name = "toolStripMenuItemVertice";
      this.toolStripMenuItemVertice.Size = new System.Drawing.Size(100, 22);
      this.toolStripMenuItemVertice.Text = "折线";
      this.toolStripMenuItemVertice.Click += new System.EventHandler(this.toolStripMenuItemVertice_Click);
      // 
      // toolStripMenuItemCurve
      // 
      this.toolStripMenuItemCurve.Name = "toolStripMenuItemCurve";
      this.toolStripMenuItemCurve.Size = new System.Drawing.Size(100, 22);
      this.toolStripMenuItemCurve.Text = "曲线";
      this.toolStripMenuItemCurve.Click += new System.EventHandler(this.toolStripMenuItemCurve_Click);
      //
      // toolStripDropDownButtonMoveNode
      //
      this.toolStripDropDownButtonMoveNode.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripDropDownButtonMoveNode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItemMoveUp,
            this.ToolStripMenuItemMoveDown,
            this.ToolStripMenuItemMoveLeft,
            this.ToolStripMenuItemMoveRight});
      this.toolStripDropDownButtonMoveNode.Enabled = false;
      this.toolStripDropDownButtonMoveNode.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButtonMoveNode.Image")));
      this.toolStripDropDownButtonMoveNode.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripDropDownButtonMoveNode.Name = "toolStripDropDownButtonMoveNode";
      this.toolStripDropDownButtonMoveNode.Size = new System.Drawing.Size(45, 47);
      this.toolStripDropDownButtonMoveNode.Text = "移动选中的节点";
      // 
      // ToolStripMenuItemMoveUp
      // 
      this.ToolStripMenuItemMoveUp.Name = "ToolStripMenuItemMoveUp";
      this.ToolStripMenuItemMoveUp.Size = new System.Drawing.Size(100, 22);
      this.ToolStripMenuItemMoveUp.Text = "上移";
      this.ToolStripMenuItemMoveUp.Click += new System.EventHandler(this.ToolStripMenuItemMoveUp_Click);
      // 
      // ToolStripMenuItemMoveDown
      // 
      this.ToolStripMenuItemMoveDown.Name = "ToolStripMenuItemMoveDown";
      this.ToolStripMenuItemMoveDown.Size = new System.Drawing.Size(100, 22);
      this.ToolStripMenuItemMoveDown.Text = "下移";
      this.ToolStripMenuItemMoveDown.Click += new System.EventHandler(this.ToolStripMenuItemMoveDown_Click);
      // 
      // ToolStripMenuItemMoveLeft
      // 
      this.ToolStripMenuItemMoveLeft.Name = "ToolStripMenuItemMoveLeft";
      this.ToolStripMenuItemMoveLeft.Size = new System.Drawing.Size(100, 22);
      this.ToolStripMenuItemMoveLeft.Text = "左移";
      this.ToolStripMenuItemMoveLeft.Click += new System.EventHandler(this.ToolStripMenuItemMoveLeft_Click);
      // 
      // ToolStripMenuItemMoveRight
      // 
      this.ToolStripMenuItemMoveRight.Name = "ToolStripMenuItemMoveRight";
      this.ToolStripMenuItemMoveRight.Size = new System.Drawing.Size(100, 22);
      this.ToolStripMenuItemMoveRight.Text = "右移";
      this.ToolStripMenuItemMoveRight.Click += new System.EventHandler(this.ToolStripMenuItemMoveRight_Click);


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
      this.toolStripMenuItemZooOut125.Text = "120%";
      this.toolStripMenuItemZooOut125.Click += new System.EventHandler(this.toolStripMenuItemZooOut125_Click);
      // 
      // toolStripMenuItemZoomOut150
      // 
      this.toolStripMenuItemZoomOut150.Name = "toolStripMenuItemZoomOut150";
      this.toolStripMenuItemZoomOut150.Size = new System.Drawing.Size(108, 22);
      this.toolStripMenuItemZoomOut150.Text = "140%";
      this.toolStripMenuItemZoomOut150.Click += new System.EventHandler(this.toolStripMenuItemZoomOut150_Click);
      // 
      // toolStripMenuItemZooOut175
      // 
      this.toolStripMenuItemZooOut175.Name = "toolStripMenuItemZooOut175";
      this.toolStripMenuItemZooOut175.Size = new System.Drawing.Size(108, 22);
      this.toolStripMenuItemZooOut175.Text = "160%";
      this.toolStripMenuItemZooOut175.Click += new System.EventHandler(this.toolStripMenuItemZooOut175_Click);
      // 
      // toolStripMenuItemZooOut200
      // 
      this.toolStripMenuItemZooOut200.Name = "toolStripMenuItemZooOut200";
      this.toolStripMenuItemZooOut200.Size = new System.Drawing.Size(108, 22);
      this.toolStripMenuItemZooOut200.Text = "180%";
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
      this.toolStripMenuItemZoomIn75.Text = "80%";
      this.toolStripMenuItemZoomIn75.Click += new System.EventHandler(this.toolStripMenuItemZoomIn75_Click);
      // 
      // toolStripMenuItemZooIn50
      // 
      this.toolStripMenuItemZooIn50.Name = "toolStripMenuItemZooIn50";
      this.toolStripMenuItemZooIn50.Size = new System.Drawing.Size(108, 22);
      this.toolStripMenuItemZooIn50.Text = "60%";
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
      this.toolStripMenuItemZooIn30.Text = "20%";
      this.toolStripMenuItemZooIn30.Click += new System.EventHandler(this.toolStripMenuItemZooIn30_Click);
      // 
      // toolStripSeparator6
      // 
      this.toolStripSeparator6.Name = "toolStripSeparator6";
      this.toolStripSeparator6.Size = new System.Drawing.Size(6, 50);
      
      // 
      // toolStripButtonExit
      // 
      this.toolStripButtonExit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonExit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonExit.Image")));
      this.toolStripButtonExit.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonExit.Name = "toolStripButtonExit";
      this.toolStripButtonExit.Size = new System.Drawing.Size(36, 47);
      this.toolStripButtonExit.Text = "退出";
      this.toolStripButtonExit.Click += new System.EventHandler(this.toolStripButtonExit_Click_1);
      
      
      //Mainform
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(1186, 629);
      this.Controls.Add(this.toolStrip1);
      this.Controls.Add(this.dockPanel);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.IsMdiContainer = true;
      this.KeyPreview = true;
      this.Menu = this.MainMenu1;
      this.Name = "Mainform";
      this.Text = "故障树分析";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.afEdit_FormClosing);
      this.Load += new EventHandler(this.Mainform_Load);
      //up::添加移动节点和移动树的响应函数 2013-6-26  
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Mainform_OnKeyDown);
      this.toolStrip1.ResumeLayout(false);
      this.toolStrip1.PerformLayout();
      this.ResumeLayout(false);
    }
    #endregion

    /// <summary>
    /// Cancels closing only when OkToTrash says no. As written, OkToTrash saves open trees and
    /// returns true, so the form always closes after that save.
    /// </summary>
    private void afEdit_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
    {
      if (!OkToTrash()) e.Cancel = true;
    }

    /// <summary>
    /// Maps a toolbar button's string Tag to the matching menu handler. Tags other than the seven
    /// listed are ignored, and a Tag that is not a string fails the cast.
    /// </summary>
    private void ToolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
    {
      string name = (string)e.Button.Tag;
      switch (name)
      {
        case "New": MenuItemFileNew_Click(sender, e); break;
        case "Open": MenuItemFileOpen_Click(sender, e); break;
        case "Save": MenuItemFileSave_Click(sender, e); break;
        case "Copy": MenuItemEditCopy_Click(sender, e); break;
        case "Paste": MenuItemEditPaste_Click(sender, e); break;
        case "Undo": MenuItemEditUndo_Click(sender, e); break;
        case "Redo": MenuItemEditRedo_Click(sender, e); break;
      }
    }

    private void MenuItemFileNew_Click(object sender, System.EventArgs e)
    {
      NewProject();
    }

    private void MenuItemFileOpen_Click(object sender, System.EventArgs e)
    {
      OpenProject();
    }

    private void MenuItemFileSave_Click(object sender, System.EventArgs e)
    {
      // Delegates the whole project save to the utilities. The item starts disabled and is enabled
      // by SetMenuState for the open-tree state.
      MenuStripAndToolbarUtils.SaveProject();
    }

    private void MenuItemFileSaveAs_Click(object sender, System.EventArgs e)
    {
      SaveFileDlg();
    }

    //add::导出图像文件功能
    private void MenuFileSafeAsImage_Click(object sender, System.EventArgs e)
    {
      ExportToImg();
    }

    //manage application saving processing
    private int SaveAndExit()
    {
      // Saves the project only when at least one tree is open, i.e. the workspace list is
      // non-empty. The return value is always 0.
      int retVal = 0;
      int nFileCount = ProjectInfo.Instance.workspaceList.Count;
      if (nFileCount > 0)
      {
        MenuStripAndToolbarUtils.SaveProject();
      }
      return retVal;
    }

    private void MenuItemFileExit_Click(object sender, System.EventArgs e)
    {
      // Close raises FormClosing, whose handler calls OkToTrash and therefore SaveAndExit again,
      // so with open trees the save runs a second time on this path.
      SaveAndExit();
      this.Close();
    }

    private void MenuItemEdit_Popup(object obj, System.EventArgs ea)
    {
    }

    private void MenuItemEditUndo_Click(object sender, System.EventArgs e)
    {
      MenuStripAndToolbarUtils.UnDo();
    }

    private void MenuItemEditRedo_Click(object sender, System.EventArgs e)
    {
      MenuStripAndToolbarUtils.ReDo();
    }

    private void MenuItemEditCut_Click(object sender, System.EventArgs e)
    {
      MenuStripAndToolbarUtils.Cut();
    }

    private void MenuItemEditCopy_Click(object sender, System.EventArgs e)
    {
      MenuStripAndToolbarUtils.Copy();
    }

    private void MenuItemEditPaste_Click(object sender, System.EventArgs e)
    {
      // Paste goes through PastEvent's selection check, unlike the other edit commands, which call
      // the utilities directly.
      PastEvent();
    }

    private void MenuItemEditDelete_Click(object sender, System.EventArgs e)
    {
      MenuStripAndToolbarUtils.Delete();
    }

    private void MenuItemEditSelectAll_Click(object sender, System.EventArgs e)
    {
      MenuStripAndToolbarUtils.SelectAll();
    }

    private void MenuItemEditGroup_Click(object sender, System.EventArgs e)
    {
      MenuStripAndToolbarUtils.Group();
    }

    private void MenuItemEditUngroup_Click(object sender, System.EventArgs e)
    {
      MenuStripAndToolbarUtils.UnGroup();
    }

    private void MenuItemViewZoom100_Click(object sender, System.EventArgs e)
    {
    }

    private void MenuItemViewZoom150_Click(object sender, System.EventArgs e)
    {
    }

    private void MenuItemViewZoom75_Click(object sender, System.EventArgs e)
    {
    }

    private void MenuItemViewZoomRectangle_Click(object sender, System.EventArgs e)
    {
    }

    private void MenuItemPropertiesWindow_Click(object sender, System.EventArgs e)
    {
    }

    private void MenuItemHelpAbout_Click(object sender, System.EventArgs e)
    {
      frmAbout frm = new frmAbout();
      frm.ShowDialog();
    }

    private void addFlow1_SelectionChange(object sender, System.EventArgs e)
    {
      SelectionChangeHandle();
    }

    /// <summary>
    /// Asks for an XML target name, pre-filling the current name when it is longer than one
    /// character and "*.xml" otherwise. On OK it stores the name, calls SaveFile, refreshes the
    /// caption and returns true. On cancel it returns false and changes nothing.
    /// </summary>
    private bool SaveFileDlg()
    {
      SaveFileDialog sfd = new SaveFileDialog();

      if (strFileName.Length > 1)
        sfd.FileName = strFileName;
      else
        sfd.FileName = "*.xml";

      sfd.Filter = "AddFlow Diagrams(*.xml)|*.xml|All Files(*.*)|*.*";
      sfd.InitialDirectory = Application.StartupPath;

      if (sfd.ShowDialog() == DialogResult.OK)
      {
        strFileName = sfd.FileName;
        SaveFile();
        MakeCaption();
        return true;
      }
      else
        return false;
    }

    /// <summary>
    /// Records the file name and refreshes the caption; no file content is read here.
    /// </summary>
    private void LoadFile(String strFileName)
    {
      this.strFileName = strFileName;
      MakeCaption();
    }

    private void SaveFile()
    {
      // save XML format
      System.Xml.XmlTextWriter xmlOut =
        new System.Xml.XmlTextWriter(strFileName, null);
      xmlOut.Formatting = System.Xml.Formatting.Indented;
    }

    private void MakeCaption()
    {
      // The caption is the program name, " - ", then FileTitle. For example, program name P and
      // file C:\a\tree.xml give "P - tree.xml".
      this.Text = strProgName + " - " + FileTitle();
    }

    private string FileTitle()
    {
      // A name of length 0 or 1 counts as untitled, so "C:\x\t.xml" yields "t.xml" and "" yields
      // "Untitled".
      if (strFileName.Length > 1)
        return Path.GetFileName(strFileName);
      else
        return "Untitled";
    }
  #region UnImplement

    /// <summary>
    /// Called from FormClosing. Saves through SaveAndExit and always permits the close.
    /// </summary>
    private bool OkToTrash()
    {
      // 关闭文件时自动保存项目

      SaveAndExit();
      return true;
    }

    /// <summary>
    /// Turns a graph action code into its English label; codes not listed yield an empty string.
    /// </summary>
    private string ActionName(Alrerel.Graph.Action code)
    {

      switch (code)
      {
        case Alrerel.Graph.Action.NODE_DELETE:
          return "delete selection";
        case Alrerel.Graph.Action.NODE_MOVE:
          return "move items";
        case Alrerel.Graph.Action.LINK_CREATE:
          return "link creation";
        case Alrerel.Graph.Action.LINK_STRETCH:
          return "link stretch";
        case Alrerel.Graph.Action.LINK_ORIGIN_MOVE:
          return "link origin change";
        case Alrerel.Graph.Action.LINK_DESTINATION_MOVE:
          return "link destination change";
        case Alrerel.Graph.Action.NODE_CREATE:
          return "node creation";
        case Alrerel.Graph.Action.NODE_RESIZE:
          return "node resize";
        case Alrerel.Graph.Action.NODE_TEXT_CHANGE:
          return "node text change";
        case Alrerel.Graph.Action.NODE_ZORDER_CHANGE:
          return "ZOrder";

        case Alrerel.Graph.Action.YT_PROP_NODE_CHANGE:
          return "node properties change";
        case Alrerel.Graph.Action.YT_PROP_LINK_CHANGE:
          return "link properties change";
        case Alrerel.Graph.Action.YT_PASTE:
          return "paste";
        case Alrerel.Graph.Action.YT_ADD_EVENT:
          return "Add Event";
        case Alrerel.Graph.Action.YT_DELE_EVENT:
          return "Del Event";
        default: return "";
      }
    }
    #endregion
    private void SelectionChangeHandle()
    {

    }

    private void menuItemNewFile_Click(object sender, EventArgs e)
    {
      NewProject();
    }

    private void menuItemClose_Click(object sender, EventArgs e)
    {
        // Closes the active tree file without refreshing menu state, unlike
        // toolStripButtonCloseTree_Click, which follows the close with YTCLOSETREE.
        MenuStripAndToolbarUtils.CloseActiveFile();
    }

    /// <summary>
    /// Alternative new-project flow. It does nothing when CloseProjectTips returns true, whereas
    /// NewProject takes that result as the cue to close the old project first. Here the explorer is
    /// docked even when the dialog is cancelled.
    /// </summary>
    private void toolStripMenuItemNewPrj_Click(object sender, EventArgs e)
    {
      if (FormUtils.CloseProjectTips())
      {
        return;
      }
      NewSolutionDialogForm newProForm = new NewSolutionDialogForm();
      newProForm.ShowDialog();
      if (newProForm.create)
      {
        MenuStripAndToolbarUtils.NewProject(newProForm.solutionPath, newProForm.solutionName, newProForm.m_nDataMode);
      }
      solutionExplorer.Show(this.dockPanel, DockState.DockRight);
      this.solutionExplorer.DockPanel.DockRightPortion = 1 / 6.0;
    }

    private void toolStripMenuItemNewFile_Click(object sender, EventArgs e)
    {
      // Creates a tree file through the utilities and then hides the explorer.
      MenuStripAndToolbarUtils.NewFile();
      solutionExplorer.Hide();
    }

    private void toolStripButtonSave_Click(object sender, EventArgs e)
    {
        MenuStripAndToolbarUtils.SaveProject();
    }

    private void toolStripButtonCut_Click(object sender, EventArgs e)
    {
        MenuStripAndToolbarUtils.Cut();
    }

    private void toolStripButtonCopy_Click(object sender, EventArgs e)
    {
        MenuStripAndToolbarUtils.Copy();
    }
    //update::v2.0.1    
    private void PastEvent()
    {
      // Checks only the first workspace that is activated or named as the current tree. If that
      // tree has nodes but nothing is selected, the paste is refused with a prompt. An empty tree
      // accepts the paste, which is how a copied middle event seeds a blank model as a sub-tree.
      // With no matching workspace, the paste still goes ahead.
      int nNodeCount;
      int nSelectNodeCount;
      bool bCanPaste = true;
      string text = pledit.ProjectInfo.Instance.m_sCurrActivedTreeName;

      foreach (WorkspaceForm wf in ProjectInfo.Instance.workspaceList)
      {
        if (wf.IsActivated || text == wf.Text)
        {
          nNodeCount = wf.WorkspaceCaseFlow.Nodes.Count;
          nSelectNodeCount = wf.WorkspaceCaseFlow.SelectedItems.Count;
          if (nNodeCount > 0 && nSelectNodeCount == 0)
          {
            bCanPaste = false;
            MessageBox.Show("请点击要处理的事件节点以使其处于活动状态！");
            break;
          }
          break;
        }
      }
      if (bCanPaste)
      {
        // Pastes the clipboard content as a child of the current selection.
        MenuStripAndToolbarUtils.PasteAsSon();
      }
    }

    private void toolStripButtonPaste_Click(object sender, EventArgs e)
    {
      PastEvent();
    }

    private void toolStripButtonDelete_Click(object sender, EventArgs e)
    {
        MenuStripAndToolbarUtils.Delete();
        // Refreshes enabled states after the deletion, since emptying the tree must switch off
        // analysis and zoom buttons.
        SetMenuState(Constants.YtOperation.YTNODEADDORDEL, 0);
    }

    private void toolStripButton1Undo_Click(object sender, EventArgs e)
    {
        MenuStripAndToolbarUtils.UnDo();
    }

    private void toolStripButton1Redo_Click(object sender, EventArgs e)
    {
        MenuStripAndToolbarUtils.ReDo();
    }

    private void NewProject()
    {
      // Refuses while the trial is expired. Otherwise it asks whether an open project must be
      // closed and shows the new-project dialog. Only after the user confirms does it close the
      // old project, create the new one, derive its file path, dock the explorer, create a first
      // tree named after the project and switch the menus to the open-tree state.
      if (m_nProductState < 0)
      {
        MessageBox.Show("talfta(试用版)已过试用期，欢迎使用正版软件！");
        return;
      }

      // 如果已打开工程 关闭工程
      bool bNeedClosePrj = false;
      // The answer is only noted here. The old project stays open if the dialog below is
      // cancelled.
      if (FormUtils.CloseProjectTips())
      {
        bNeedClosePrj = true;
      }

      NewSolutionDialogForm newProForm = new NewSolutionDialogForm();
      newProForm.ShowDialog();
      if (newProForm.create)
      {
        //关闭当前工程
        string sTempXmlPath = "";
        if (bNeedClosePrj)
        {
          pledit.FormToolUtils.MenuStripAndToolbarUtils.CloseProject();
        }
        pledit.FormToolUtils.MenuStripAndToolbarUtils.NewProject(newProForm.solutionPath, newProForm.solutionName, newProForm.m_nDataMode);
        // The path is folder\name\name.pl; for folder "D:\work" and name "pump" it is
        // "D:\work\pump\pump.pl".
        sTempXmlPath = newProForm.solutionPath + "\\" + newProForm.solutionName + "\\" + newProForm.solutionName + ".pl";
        this.solutionExplorer.m_sPrjXmlPath = sTempXmlPath;
        this.solutionExplorer.m_nDataMode = newProForm.m_nDataMode;
        solutionExplorer.Show(this.dockPanel, DockState.DockRight);
        // A portion below 1 is taken as a fraction of the panel width, so 1 / 6.0 gives the
        // explorer one sixth.
        this.solutionExplorer.DockPanel.DockRightPortion = 1 / 6.0;
        this.toolStrip1.Focus();
        // The later YTOPENTREE call resets everything through InValidateAllMenuAndButton, so the
        // final menus are those of an open, empty tree.
        SetMenuState(Constants.YtOperation.YTNEWPROJECT, 1);
        pledit.FormToolUtils.MenuStripAndToolbarUtils.NewFile(newProForm.solutionName);
        SetMenuState(Constants.YtOperation.YTOPENTREE, 1);
        // Closes the welcome page only if it is still shown, and clears the flag first so both
        // stay in step.
        if (this.welcomePage.m_bShow)
        {
          this.welcomePage.m_bShow = false;
          this.welcomePage.Close();
        }
      }

    }

    private void toolStripButtonNew_Click(object sender, EventArgs e)
    {
      NewProject();
    }

    private int OpenProject()
    {
      // Returns 1 when a project file was chosen and loaded, and 0 when the trial has expired or
      // the dialog is cancelled. The previous project is closed only after a file is picked, so
      // cancelling keeps it open.
      int retVal = 0;
      // 版本控制
      if (m_nProductState < 0)
      {
        MessageBox.Show("talfta(试用版)已过试用期，欢迎使用正版软件！");
      }
      else
      {
        // 如果已打开工程 关闭工程
        bool bNeedClosePrj = false;
        if (FormUtils.CloseProjectTips())
        {
          bNeedClosePrj = true;
        }

        OpenFileDialog ofd = new OpenFileDialog();
        ofd.InitialDirectory = Application.StartupPath;
        // Filter and default name both use Constants.PROJECT_SUFFIX, so only project files show by
        // default, with an "All Files" fallback.
        ofd.Filter = "TalFta Project(*" + Constants.PROJECT_SUFFIX + ")|*" + Constants.PROJECT_SUFFIX + "|All Files(*.*)|*.*";
        ofd.FileName = "*" + Constants.PROJECT_SUFFIX;
        if (ofd.ShowDialog() == DialogResult.OK)
        {
          if (bNeedClosePrj)
          {
            pledit.FormToolUtils.MenuStripAndToolbarUtils.CloseProject();
          }
          // The program splits the project folder from the file name at the last backslash
          // (ParseConfigFile, renaming); Mono's file dialog gives a path with forward slashes.
          string sPrjFilePath = System.IO.Path.GetDirectoryName(ofd.FileName) + "\\" + System.IO.Path.GetFileName(ofd.FileName);
          ProjectConfig projectConfig = pledit.Config.ConfigUtils.ParseConfigFile(sPrjFilePath);
          // The parsed config and the same rebuilt path go to the loader together with the product
          // state, and the explorer receives that path too.
          pledit.FormToolUtils.MenuStripAndToolbarUtils.LoadProjectFromPath(projectConfig, sPrjFilePath, this.m_nProductState);
          SetMenuState(Constants.YtOperation.YTOPENPROJECT, 1);
          this.solutionExplorer.m_sPrjXmlPath = sPrjFilePath;
          solutionExplorer.Show(this.dockPanel, DockState.DockRight);
          this.solutionExplorer.DockPanel.DockRightPortion = 1 / 6.0;

          if (this.welcomePage != null && this.welcomePage.m_bShow)
          {
            this.welcomePage.m_bShow = false;
            this.welcomePage.Close();
          }

          retVal = 1;
        }
      }
      return retVal;
    }

    private void toolStripButtonOpen_Click(object sender, EventArgs e)
    {
      OpenProject();
    }

    //update::added 2012-06-15
    private void NomalizeTransitDstNode(int nNodeIndex)
    {
        // Normalizes every workspace that is activated or named as the current tree. There is no
        // early exit, so each match is processed.
        string text = pledit.ProjectInfo.Instance.m_sCurrActivedTreeName;
        foreach (WorkspaceForm wf in ProjectInfo.Instance.workspaceList)
        {
            if (wf.IsActivated || text == wf.Text)
            {
                wf.NormalizeTransitDstNode(nNodeIndex);
            }
        }
    }

    private void NomalizeAlikeTransitDstNode(int nNodeIndex)
    {
        // Same matching rule as NomalizeTransitDstNode, applied to similar-transfer targets.
        string text = pledit.ProjectInfo.Instance.m_sCurrActivedTreeName;
        foreach (WorkspaceForm wf in ProjectInfo.Instance.workspaceList)
        {
            if (wf.IsActivated || text == wf.Text)
            {
                wf.NormalizeAlikeTransitDstNode(nNodeIndex);
            }
        }
    }

    /// <summary>
    /// Checks where a new event may go, then opens EventProp and builds the node. The first
    /// workspace that is activated or named as the current tree is examined. Its first selected
    /// node, the gate that governs it (the node itself when it is a gate, otherwise the single gate
    /// it feeds) and that gate's input count decide whether adding is allowed. An empty tree skips
    /// these checks, so its first event can be created. On confirmation, the dialog's data chooses
    /// one of four construction routes.
    /// </summary>
    private void AddEvent()
    {
      int nNodeCount;
      bool bSel = false;
      bool bCanAdd = true;
      Node selectedNode = null;
      int nSelectedNodeType = -1;
      string text = pledit.ProjectInfo.Instance.m_sCurrActivedTreeName;
      int nSelectedNodeGateType = -1;
      int nChildNodeCount = 0;
      foreach (WorkspaceForm wf in ProjectInfo.Instance.workspaceList)
      {
        if (wf.IsActivated || text == wf.Text)
        {
          nNodeCount = wf.WorkspaceCaseFlow.Nodes.Count;
          // Only the first selected node in node order is used when several are selected.
          foreach (Node nd in wf.WorkspaceCaseFlow.Nodes)
          {
            if (nd.Selected)
            {
              bSel = true;
              selectedNode = nd;
              // Convert.ToInt32 turns a null NodeType value into 0.
              nSelectedNodeType = Convert.ToInt32(selectedNode.Properties["NodeType"].Value);
              break;
            }
          }
          // Nodes exist but none is selected: refused. With no nodes the loop exits with bCanAdd
          // still true and the gate type at -1, so the dialog builds the first event.
          if (!bSel && nNodeCount > 0)
          {
            bCanAdd = false;
            MessageBox.Show("添加前导事件需要有明确的结果事件,\r\n请点击要处理的事件节点以使其处于活动状态！");
            break;
          }
          else if (!bSel)
          {
            break;
          }
          int nSelNodeType = -1;
          int nSelectedNodeGateType2 = -1;
          // When the selected node is itself a gate, its inputs are its out links, and its own
          // EventType is the one checked below.
          if (nSelectedNodeType == (int)Constants.YtNodeType.YT_GATE_NODE && selectedNode.Properties["GateType"].Value != null)
          {
            nSelectedNodeGateType2 = Convert.ToInt32(selectedNode.Properties["GateType"].Value);
            nSelectedNodeGateType = nSelectedNodeGateType2;
            if (nSelectedNodeGateType2 >= 0)
            {
              Link inLink = selectedNode.InLinks[0];
              Node parentNode = inLink.Org;
              nSelNodeType = Convert.ToInt32(selectedNode.Properties["EventType"].Value);
              if (nSelectedNodeGateType2 != (int)Constants.YtLogicGateType.YTXOR)
              {
                nChildNodeCount = selectedNode.OutLinks.Count;
              }
              else
              {
                // For XOR gates one out link is not counted as an input. A XOR with 3 out links
                // therefore counts as 2 inputs, and the limit check below blocks another.
                nChildNodeCount = selectedNode.OutLinks.Count - 1;
              }
            }

          }
          else
          {
            nSelNodeType = Convert.ToInt32(selectedNode.Properties["EventType"].Value);
            // A non-gate event with exactly one out link is treated as sitting above a gate. With
            // zero or several out links the gate type stays -1 and no gate limit applies.
            nNodeCount = selectedNode.OutLinks.Count;
            if (nNodeCount == 1)
            {
              Link outLink = selectedNode.OutLinks[0];
              Node outNode = outLink.Dst;
              if (outNode.Properties["GateType"].Value != null)
              {
                nSelectedNodeGateType = Convert.ToInt32(outNode.Properties["GateType"].Value);
                nSelectedNodeGateType2 = nSelectedNodeGateType;
                if (nSelectedNodeGateType != (int)Constants.YtLogicGateType.YTXOR)
                {
                  nChildNodeCount = outNode.OutLinks.Count;
                }
                else
                {
                  nChildNodeCount = outNode.OutLinks.Count - 1;
                }

              }
            }
          }
          //顶事件和中间事件可以添加前导事件
          if (nSelNodeType >= 2)
          {
            bCanAdd = false;
            MessageBox.Show("顶事件或者中间事件才能添加前导事件！");
            break;
          }
          //与门无限制可以添加前导事件，非门只可以添加一个前导事件，异或门只可以添加两个前导事件，其他不可以添加
          if (nSelectedNodeGateType2 == (int)Constants.YtLogicGateType.YTNOT)
          {
            // A NOT gate accepts an input only when it has none, so a second one is refused.
            if (nChildNodeCount == 0)
            {
            }
            else
            {
              bCanAdd = false;
              MessageBox.Show("非门只能存在一个前导事件！");
              break;
            }

          }
          else if (nSelectedNodeGateType2 == (int)Constants.YtLogicGateType.YTXOR)
          {
            // XOR is refused at exactly two counted inputs; at 0 or 1 the add proceeds.
            if (nChildNodeCount != 2)
            {
            }
            else
            {
              bCanAdd = false;
              MessageBox.Show("异或门只能存在两个前导事件！");
              break;
            }
            
          }
          else if (nSelectedNodeGateType2 == (int)Constants.YtLogicGateType.YTFORBIDGATE)//add::2012/5/21
          {
              // A forbid gate proceeds only when its count is exactly 1; at 0 or 2 it is refused
              // with the one-input message.
              if (nChildNodeCount == 1)
              {
              }
              else
              {
                  bCanAdd = false;
                  MessageBox.Show("禁止门只能存在一个前导事件！");
                  break;
              }
          }
          else if (nSelectedNodeGateType2 == (int)Constants.YtLogicGateType.YTTRANSITGATE)
          {
              // Both kinds of transfer gate never take inputs here.
              bCanAdd = false;
              MessageBox.Show("转移门不能在有前导事件！");
              break;
          }
          else if (nSelectedNodeGateType2 == (int)Constants.YtLogicGateType.YTALIKETRANSITGATE)//add::2012/6/12
          {
              bCanAdd = false;
              MessageBox.Show("相似转移门不能在有前导事件！");
              break;
          }
          else if (nSelectedNodeGateType2 == (int)Constants.YtLogicGateType.YTSEQANDGATE)
          {
              // Priority-AND allows 0 or 1 existing inputs and refuses at 2 or more.
              if (nChildNodeCount >= 2)
              {
                  bCanAdd = false;
                  MessageBox.Show("优先与门只能有两个前导事件！");
                  break;
              }
          }

          // Any other gate, such as AND, has no limit. Every path stops the loop after the first
          // matching workspace.
          break;
        }
      }

      if (bCanAdd)
      {
        EventProp propForm = new EventProp();
        // The tree's node count and a proposed new name are read before the dialog opens and
        // handed to it.
        int nTreeEventCount = MenuStripAndToolbarUtils.GetNodesCountInTree();
        string sNewlyNodeName = MenuStripAndToolbarUtils.GetNewEventNodeName();

        propForm.m_nTreeEventCount = nTreeEventCount;
        // The dialog receives the governing gate type (-1 when there is none) and that gate's
        // current input count.
        propForm.m_nParentGateType = nSelectedNodeGateType;
        propForm.m_nOldBrotherCount = nChildNodeCount;
        //update::其实应该用triState属性
        propForm.m_nDataMode = ProjectInfo.Instance.m_nDataMode;

        propForm.m_sEventName = sNewlyNodeName;
        propForm.ShowDialog();
        // m_nFormState 1 means the user confirmed. Any other value creates nothing, yet the menu
        // refresh below still runs.
        if (propForm.m_nFormState == 1)
        {
          string sEventName;
          string sNote;
          Constants.YtEventType emEventType;
          Constants.YtLogicGateType emLogicGateType;
          double dProb;
          string sKeyPercentPreEventGate;
          int nDistribteFun;
          double dLifeAverage;
          double dLifeFangCha;
          double dLifeSleepAverage;
          double dLifeSleepFangCha;

          sEventName = propForm.m_sEventName;
          sNote = propForm.m_sNote;
          emEventType = propForm.m_emEventType;
          emLogicGateType = propForm.m_emLogicGateType;
          dProb = propForm.m_dProb;
          // Stays empty except for similar transfers, where it collects the alias pairs.
          sKeyPercentPreEventGate = "";
          nDistribteFun = propForm.m_nDistribteFun;
          dLifeAverage = propForm.m_dLifeAverage;
          dLifeFangCha = propForm.m_dLifeFangCha;
          dLifeSleepAverage = propForm.m_dLifeSleepAverage;
          dLifeSleepFangCha = propForm.m_dLifeSleepFangCha;
          YtEventBaseData ytData = new YtEventBaseData();
          ytData.sFullEventName = sEventName;
          ytData.sNote = sNote;
          ytData.nDistributeFun = nDistribteFun; //分布函数
          ytData.dLifeAverage = dLifeAverage; //寿命均值
          ytData.dLifeFangCha = dLifeFangCha; //寿命方差
          ytData.dDormLifeAverage = propForm.m_dLifeSleepAverage; //休眠分布均值
          ytData.dDormLifeFangCha = propForm.m_dLifeSleepFangCha; //休眠分布方差

          ytData.dLamda = propForm.m_dLamda;  //工作λ^,工作概率 
          ytData.dProb = propForm.m_dProb;

          ytData.dDormLamda = propForm.m_dDormLamda;  //休眠λ^,工作概率 
          ytData.dDormProb = propForm.m_dDormProb;

          // The six gate types listed take a connected node name from the dialog and go through
          // one of the two connected-node builders below.
          if (emLogicGateType == Constants.YtLogicGateType.YTFORBIDGATE || emLogicGateType == Constants.YtLogicGateType.YTSEQANDGATE || emLogicGateType == Constants.YtLogicGateType.YTDECGATE || emLogicGateType == Constants.YtLogicGateType.YTTRANSITGATE || emLogicGateType == Constants.YtLogicGateType.YTALIKETRANSITGATE  || emLogicGateType == Constants.YtLogicGateType.YTDYNFUNCRELGATE)
          {
            string sConNodeName = propForm.m_sConNodeName;
            // Stays -1 on the similar-transfer route, which carries alias pairs instead of a
            // number.
            double dConNodeProb = -1.0;
            if (emLogicGateType == Constants.YtLogicGateType.YTDECGATE)
            {
                // For YTDECGATE the integer m_nDecConst travels in the probability slot.
                dConNodeProb = propForm.m_nDecConst;
            }
            else if(emLogicGateType == Constants.YtLogicGateType.YTALIKETRANSITGATE)//add::2012/6/12
            {
                int nAliasSelIndex = propForm.m_nSelNodeIndex;

                // A selection index of 0 or less skips normalization and leaves the alias string
                // empty.
                if (nAliasSelIndex > 0)
                {
                    NomalizeAlikeTransitDstNode(nAliasSelIndex);
                    string sOriEventName = "";
                    string sAliasEventName = "";
                    List<YtAliasNameData> htAliasNameList = propForm.m_htAliasNameList;
                    int nCount = htAliasNameList.Count;
                    for (int i = 0; i < nCount; i++)
                    {
                        YtAliasNameData aliasData = htAliasNameList[i];
                        sOriEventName = aliasData.sOriName;
                        sAliasEventName = aliasData.sAliasName;
                        // Pairs are written as original==alias and chained with &&, so pairs (A,
                        // A1) and (B, B1) give "A==A1&&B==B1".
                        string sAliasData = sOriEventName + "==" + sAliasEventName;
                        if (i == 0)
                        {
                            sKeyPercentPreEventGate = sAliasData;
                        }
                        else
                        {
                            sKeyPercentPreEventGate = sKeyPercentPreEventGate + "&&" + sAliasData;
                        }
                    }
                }
            }
            else
            {
                dConNodeProb = propForm.m_dConNodeProb;
            }
            
            if (emLogicGateType == Constants.YtLogicGateType.YTTRANSITGATE || emLogicGateType == Constants.YtLogicGateType.YTALIKETRANSITGATE)
            {
                // Transfers need the index of the node they refer to plus the alias string. The
                // remaining connected gates get the node name and its value instead.
                int nSelNodeIndex = propForm.m_nSelNodeIndex;
                MenuStripAndToolbarUtils.ConstructEventWithTransitGate(emEventType, emLogicGateType, ytData, m_lsLineType, sConNodeName, nSelNodeIndex, sKeyPercentPreEventGate);
            }
            else
            {
                MenuStripAndToolbarUtils.ConEventWithConNode(emEventType, emLogicGateType, ytData, m_lsLineType, sConNodeName, dConNodeProb);
            }
          }
          else if (nSelectedNodeGateType == Constants.YT_GATE_WARMSTANDBY && nChildNodeCount > 0)
          {
            // This test looks at the existing parent gate, not the gate chosen in the dialog.
            // Under a warm-standby gate that already has inputs, the new event is built as a spare
            // node.
            MenuStripAndToolbarUtils.ConstructWspEventNode(ytData, m_lsLineType);
          }
          else
          {
            // All remaining events are built as plain events with the chosen gate type and the
            // current link style.
            MenuStripAndToolbarUtils.ConstructBaseEvent(emEventType, emLogicGateType, ytData, m_lsLineType);
          }
        }//add::2012-02-18
        // Runs after every allowed attempt, confirmed or not, so zoom and analysis come back once
        // the tree has nodes.
        SetMenuState(Constants.YtOperation.YTNODEADDORDEL, 0);
      }//end canadd
    }

    private void toolStripButtonAddEvent_Click(object sender, EventArgs e)
    {
      AddEvent();
    }

    private void menuItemAttrAnly_Click(object sender, EventArgs e)
    {
      AttrAnly();
    }

    private bool ValidateTreeModel(WorkspaceForm wf, int nStage)
    {
      // Asks the workspace whether its tree is valid for the given stage. Callers pass 0 for
      // qualitative analysis, 1 for quantity, 2 for simulation, 3 for life-time simulation and 5
      // for structural importance. The result is false only when that check yields 0. As a side
      // effect, the workspace's dependency table is stored in m_htCurrWsFdepTable even when
      // validation fails.
      bool bValidate = true;
      int nValidateState = -1;
      nValidateState = wf.GetTreeValidState(nStage);
      //update
      Hashtable htFdepTable = wf.m_htFdepTable;
      m_htCurrWsFdepTable = htFdepTable;
      if (nValidateState == 0)
      {
          bValidate = false;
      }
      return bValidate;
    }
    //仿真
    private void mnuSimulation_Click(object sender, EventArgs e)
    {
      MonteCarloSimulate();
    }
    //update::v2.0.1
    private bool IfEmptyTree()
    {
      // True only when the first matching workspace has no nodes. With no matching workspace the
      // result is false, so callers treat "no active tree" like a non-empty one.
      bool bRetVal = false;
      string text = pledit.ProjectInfo.Instance.m_sCurrActivedTreeName;
      foreach (WorkspaceForm wf in ProjectInfo.Instance.workspaceList)
      {
        if (wf.IsActivated || text == wf.Text)
        {
          if (wf.WorkspaceCaseFlow.Nodes.Count == 0)
          {
            bRetVal = true;
          }
          break;
        }
      }
      return bRetVal;
    }
     //update::v2.0.1
    private bool IfEmptyProject()
    {
      bool bRetVal = false;
      int nTreeCount = -1;
      // True only when the explorer reports exactly zero trees.
      nTreeCount = ProjectInfo.Instance.solutionExplorer.GetTreeCount();
      if (nTreeCount == 0)
      {
        bRetVal = true;
      }
      return bRetVal;
    }
    //update::v2.0.1
    private bool IfHaveOpendTree()
    {
      bool bRetVal = false;
      // True when at least one tree editor is open.
      int nOpendTree = ProjectInfo.Instance.workspaceList.Count;
      if (nOpendTree > 0)
      {
        bRetVal = true;
      }
      return bRetVal;
    }
    //update::v2.0.1
    private bool IfHaveSeletedNodeInCurrWf()
    {
      bool bRetVal = false;
      // True when the first matching workspace has at least one selected item; false when nothing
      // matches.
      string text = pledit.ProjectInfo.Instance.m_sCurrActivedTreeName;
      int nNodeCount = -1;
      
      foreach (WorkspaceForm wf in ProjectInfo.Instance.workspaceList)
      {
        if (wf.IsActivated || wf.Text == text)
        {
          nNodeCount = wf.WorkspaceCaseFlow.SelectedItems.Count;
          if (nNodeCount > 0)
          {
            bRetVal = true;
          }
          break;
        }
      }
      return bRetVal;
    }
    //update::v2.0.1
    private void InValidateAllMenuAndButton()
    {
      //第二层工具栏按钮
      this.toolStripButtonAddTree.Enabled = false;
      // Baseline for most SetMenuState cases: tree, node, analysis, zoom and style commands are
      // switched off, so each case only enables what it needs. New, Open, Save, basic
      // configuration, registration and the zoom sub-items are not touched here.
      this.toolStripButtonOpenTree.Enabled = false;
      this.toolStripButtonDelete.Enabled = false;
      this.toolStripButtonRename.Enabled = true;
      this.toolStripButtonModifyNode.Enabled = false;
      this.toolStripButtonCloseTree.Enabled = false;
      this.toolStripButtonSaveAsImg.Enabled = false;
      this.toolStripButtonAddEvent.Enabled = false;
      this.toolStripButton1Redo.Enabled = false;
      this.toolStripButton1Undo.Enabled = false;
      this.toolStripButtonCopy.Enabled = false;
      this.toolStripButtonPaste.Enabled = false;
      this.toolStripButtonFont.Enabled = false;
      this.toolStripButtonColor.Enabled = false;
      this.toolStripSplitButtonZoomIn.Enabled = false;
      this.toolStripSplitButtonZoomOut.Enabled = false;
      this.toolStripButtonAttrAnly.Enabled = false;
      this.toolStripButtonStructImpoRate.Enabled = false;
      this.toolStripButtonQuantityAnly.Enabled = false;
      this.toolStripButtonSimu.Enabled = false;
      this.toolStripButtonSimuHappenTime.Enabled = false;
      // This second assignment overrides the true set above, so Rename ends disabled.
      this.toolStripButtonRename.Enabled = false;
      this.toolStripButtonFuncGate.Enabled = false;
      this.toolStripMenuItemLineStyle.Enabled = false;
      this.toolStripButtonSelfService.Enabled = false;
      this.toolStripDropDownButtonMoveNode.Enabled = false;

      //这是第一层下菜单
      //menu file pull
      this.menuItemAddTree.Enabled = false;
      this.MenuItemFileOpenTree.Enabled = false;
      //menu edit pull
      this.MenuItemEditRedo.Enabled = false;
      this.MenuItemEditUndo.Enabled = false;
      this.MenuItemEditCopy.Enabled = false;
      this.MenuItemEditPaste.Enabled = false;
      this.menuItemModifyNode.Enabled = false;
      //menu 分析 pull
      this.menuItemAttrAnly.Enabled = false;
      this.menuItemQuantity.Enabled = false;
      this.mnuRepoSyn.Enabled = false;
      this.menuItemStructImpo.Enabled = false;
      this.menuItemTopProb.Enabled = false;
      //menu 仿真 pull
      this.mnuSimulation.Enabled = false;
      this.mnuSimuLifeTime.Enabled = false;

      this.menuItemClose.Enabled = false;
      //others
      this.MenuFileSafeAsImage.Enabled = false;
      this.menuItemAddEvent.Enabled = false;
      this.menuItemAddFdep.Enabled = false;
      this.MenuItemEditDelete.Enabled = false;
      this.menuItemFileChangeName.Enabled = false;
      this.mnuConfigColor.Enabled = false;
      this.mnuConfigFont.Enabled = false;
      this.mnuSelfAnlyService.Enabled = false;//自助服务

      this.menuItemInfoPanel.Enabled = false;
      this.menuItemMoveNode.Enabled = false;
      this.menuItemMoveSonTree.Enabled = false;
      this.menuItemViewLinkStyle.Enabled = false;
      this.menuItemViewZoomIn.Enabled = false;
      this.menuItemViewZoomOut.Enabled = false;

    }
    /// <summary>
    /// 设置界面的菜单以及工具栏
    /// </summary>
    /// <param name="yoOper">操作类型</param>
    /// <param name="nState">状态</param>

    public void SetMenuState(Constants.YtOperation yoOper, int nState)
    {
      // Each case names a UI situation. nState is read only by YTSELECTTREE: 1 enables open,
      // delete and rename for the tree chosen in the explorer, any other value enables editing and
      // analysis of the active editor. YTCLOSETREE calls back into this method.
      bool bHaveOpendTree = false;
      bool bEmptyTree = false;
      IDataObject iData;
      int nCopiedNodeIndex;
      switch (yoOper)
      {
        // New project: only project-level commands remain, plus tree creation, rename, combined
        // analysis and the info panel. Save is switched off because no tree is open yet.
        case Constants.YtOperation.YTNEWPROJECT:
          //第二层工具栏按钮
          InValidateAllMenuAndButton();
          //menu file pull
          toolStripButtonAddTree.Enabled = true;
          this.menuItemAddTree.Enabled = true;
          toolStripButtonOpen.Enabled = true;
          toolStripButtonNew.Enabled = true;
          MenuItemFileNew.Enabled = true;
          MenuItemFileOpen.Enabled = true;
          toolStripButtonRename.Enabled = true;
          menuItemFileChangeName.Enabled = true;
          toolStripButtonSave.Enabled = false;
          //update::以新要求单独成立
          this.mnuRepoSyn.Enabled = true;
          this.menuItemInfoPanel.Enabled = true;
          break;
        // Open project: same as a new project, except that combined analysis stays disabled and
        // Save is left as it was.
        case Constants.YtOperation.YTOPENPROJECT:
          //第二层button
          InValidateAllMenuAndButton();
          //menu file pull
          toolStripButtonAddTree.Enabled = true;
          this.menuItemAddTree.Enabled = true;
          toolStripButtonOpen.Enabled = true;
          toolStripButtonNew.Enabled = true;
          MenuItemFileNew.Enabled = true;
          MenuItemFileOpen.Enabled = true;
          toolStripButtonRename.Enabled = true;
          menuItemFileChangeName.Enabled = true;
          //update::以新要求单独成立
          this.menuItemInfoPanel.Enabled = true;
          break;
        // Open tree: file, view, style and font commands are enabled. An empty tree is offered
        // only event creation; a tree with nodes gets the dependency gate, analysis, simulation,
        // self-service and zoom tool buttons instead.
        case Constants.YtOperation.YTOPENTREE:
          InValidateAllMenuAndButton();
          MenuItemFileSave.Enabled = true;
          this.menuItemTopProb.Enabled = true;
          MenuFileSafeAsImage.Enabled = true;
          this.menuItemViewLinkStyle.Enabled = true;
          menuItemClose.Enabled = true;
          this.mnuConfigColor.Enabled = true;
          this.mnuConfigFont.Enabled = true;

          toolStripButtonSave.Enabled = true;
          this.menuItemViewZoomIn.Enabled = true;
          this.menuItemViewZoomOut.Enabled = true;
          bEmptyTree = IfEmptyTree();
          if (bEmptyTree)
          {
            //第二层button
            toolStripButtonAddEvent.Enabled = true;
            //menu 编辑 pull
            menuItemAddEvent.Enabled = true;
          }
          else
          {
            //第二层button
            this.toolStripButtonFuncGate.Enabled = true;

            //menu 编辑 pull
            menuItemAddFdep.Enabled = true;
            //menu 分析 pull
            this.mnuSelfAnlyService.Enabled = true;
            this.menuItemAttrAnly.Enabled = true;
            this.menuItemQuantity.Enabled = true;
            this.menuItemTopProb.Enabled = true;
            this.menuItemStructImpo.Enabled = true;
            this.mnuRepoSyn.Enabled = true;
            //menu 仿真 pull
            this.mnuSimulation.Enabled = true;
            this.mnuSimuLifeTime.Enabled = true;
          }
          this.menuItemInfoPanel.Enabled = true;
          //
          toolStripButtonCloseTree.Enabled = true;
          toolStripButtonFont.Enabled = true;
          toolStripButtonColor.Enabled = true;
          this.toolStripMenuItemLineStyle.Enabled = true;
          if (!bEmptyTree)
          {
            //第二层button
            toolStripSplitButtonZoomOut.Enabled = true;
            toolStripSplitButtonZoomIn.Enabled = true;
            toolStripButtonAttrAnly.Enabled = true;
            toolStripButtonStructImpoRate.Enabled = true;
            toolStripButtonQuantityAnly.Enabled = true;
            toolStripButtonSimu.Enabled = true;
            toolStripButtonSimuHappenTime.Enabled = true;
            toolStripButtonSelfService.Enabled = true;
          }
          toolStripButtonSaveAsImg.Enabled = true;
          //menu file pull
          toolStripButtonSave.Enabled = true;
          toolStripButtonRename.Enabled = true;
          menuItemFileChangeName.Enabled = true;
          break;
        // A node was activated: edit, move and analysis commands are enabled. Paste is enabled
        // only when the clipboard holds the graph XML format and the utilities report a copied
        // node index of 0 or more. Sub-tree moving is enabled only when the selected node has the
        // root type.
        case Constants.YtOperation.YTACTIVATETREENODE:
          //第二层button
          InValidateAllMenuAndButton();
          MenuItemEditCopy.Enabled = true;
          MenuItemEditDelete.Enabled = true;
          //update::add new
          this.MenuItemEditUndo.Enabled = true;
          this.MenuItemEditRedo.Enabled = true;

          //菜单编辑pull
          this.menuItemAddEvent.Enabled = true;
          this.menuItemModifyNode.Enabled = true;

          this.menuItemAttrAnly.Enabled = true;
          this.menuItemQuantity.Enabled = true;
          this.menuItemTopProb.Enabled = true;
          this.menuItemStructImpo.Enabled = true;
          //update::修改
          this.mnuRepoSyn.Enabled = true;
          //update::add new
          this.mnuSimulation.Enabled = true;
          this.mnuSimuLifeTime.Enabled = true;
          this.menuItemInfoPanel.Enabled = true;

          //update::第二层button
          toolStripButtonCopy.Enabled = true;
          toolStripButtonDelete.Enabled = true;
          toolStripButton1Redo.Enabled = true;
          toolStripButton1Undo.Enabled = true;
          toolStripButtonModifyNode.Enabled = true;
          // Same clipboard probe as in YTSELECTTREE; a clipboard without that format keeps Paste
          // disabled.
          iData = System.Windows.Forms.Clipboard.GetDataObject();
          if (iData != null && iData.GetDataPresent("AddFlow.XMLFormat"))
          {
            nCopiedNodeIndex = pledit.FormToolUtils.MenuStripAndToolbarUtils.GetCurrCopiedNodeIndex();
            if (nCopiedNodeIndex >= 0)
            {
              MenuItemEditPaste.Enabled = true;
              toolStripButtonPaste.Enabled = true;
            }
          }

          //update
          this.toolStripButtonAddEvent.Enabled = true;
          this.toolStripButtonFuncGate.Enabled = true;
          //菜单
          this.menuItemAddFdep.Enabled = true;

          this.toolStripButtonAttrAnly.Enabled = true;
          this.toolStripButtonStructImpoRate.Enabled = true;
          this.toolStripButtonQuantityAnly.Enabled = true;
          this.toolStripButtonSimu.Enabled = true;
          this.toolStripButtonSimuHappenTime.Enabled = true;
          this.toolStripButtonSelfService.Enabled = true;

          //update::ADD MENU
          this.toolStripDropDownButtonMoveNode.Enabled = true;
          //update::add menu
          this.menuItemMoveNode.Enabled = true;
          int nCurrSelNodeType = pledit.FormToolUtils.MenuStripAndToolbarUtils.GetCurrSelNodeType();
          switch (nCurrSelNodeType)
          { 
              case (int)Constants.YtNodeType.YT_ROOT_NODE:
                  this.menuItemMoveSonTree.Enabled = true;
                  break;
              default:
                  break;
          }
          break;

        //add new
        case Constants.YtOperation.YTSLEEPENALLNODES:
          // No node is active: only copy, delete, paste and node modification are switched off;
          // every other command keeps its current state.
          MenuItemEditCopy.Enabled = false;
          MenuItemEditDelete.Enabled = false;
          MenuItemEditPaste.Enabled = false;
          this.toolStripButtonCopy.Enabled = false;
          this.toolStripButtonDelete.Enabled = false;
          this.toolStripButtonPaste.Enabled = false;

          //update::add new
          this.toolStripButtonModifyNode.Enabled = false;
          break;
        case Constants.YtOperation.YTSELECTTREE:
          if (nState == 1)
          {
            //第二层菜单
            InValidateAllMenuAndButton();
            toolStripButtonOpenTree.Enabled = true;
            toolStripButtonDelete.Enabled = true;
            toolStripButtonRename.Enabled = true;

            toolStripButtonRename.Enabled = true;
            MenuItemFileOpenTree.Enabled = true;
            MenuItemEditDelete.Enabled = true;
            menuItemFileChangeName.Enabled = true;           
          }
          else
          {
            //第二层菜单
            InValidateAllMenuAndButton();
            toolStripButtonFont.Enabled = true;
            toolStripButtonColor.Enabled = true;
            this.toolStripSplitButtonZoomIn.Enabled = true;
            this.toolStripSplitButtonZoomOut.Enabled = true;
            //复制粘贴
            iData = System.Windows.Forms.Clipboard.GetDataObject();
            if (iData != null && iData.GetDataPresent("AddFlow.XMLFormat"))
            {
              nCopiedNodeIndex = pledit.FormToolUtils.MenuStripAndToolbarUtils.GetCurrCopiedNodeIndex();
              if (nCopiedNodeIndex >= 0)
              {
                MenuItemEditPaste.Enabled = true;
                toolStripButtonPaste.Enabled = true;
              }
            }
            this.menuItemViewLinkStyle.Enabled = true;

            this.toolStripMenuItemLineStyle.Enabled = true;
            // Analysis items need a tree with nodes. An empty tree keeps only edit, style, font
            // and view commands.
            bEmptyTree = IfEmptyTree();
            if (!bEmptyTree)
            {
              this.menuItemAttrAnly.Enabled = true;
              this.menuItemQuantity.Enabled = true;
              this.menuItemStructImpo.Enabled = true;
              this.menuItemTopProb.Enabled = true;
              this.mnuSimulation.Enabled = true;
              this.mnuSimuLifeTime.Enabled = true;
              this.mnuSelfAnlyService.Enabled = true;
                
              this.mnuRepoSyn.Enabled = true;

              this.toolStripButtonAttrAnly.Enabled = true;
              this.toolStripButtonStructImpoRate.Enabled = true;
              this.toolStripButtonQuantityAnly.Enabled = true;
              this.toolStripButtonSimu.Enabled = true;
              this.toolStripButtonSimuHappenTime.Enabled = true;
              this.toolStripButtonFuncGate.Enabled = true;
              this.toolStripButtonSelfService.Enabled = true;
            }
            //
            toolStripButtonCloseTree.Enabled = true;
            this.menuItemClose.Enabled = true;
            this.toolStripButtonSaveAsImg.Enabled = true;
            this.MenuFileSafeAsImage.Enabled = true;
            //
            this.toolStripButtonCloseTree.Enabled = true;
            this.menuItemClose.Enabled = true;
            //菜单编辑
            this.menuItemAddEvent.Enabled = true;
            this.menuItemAddFdep.Enabled = true;
            this.toolStripButtonAddEvent.Enabled = true;
            //设置
            this.mnuConfigColor.Enabled = true;
            this.mnuConfigFont.Enabled = true;

            this.menuItemViewZoomIn.Enabled = true;
            this.menuItemViewZoomOut.Enabled = true;
          }
          // Save and the info panel are enabled for both values of nState.
          this.toolStripButtonSave.Enabled = true;
          this.menuItemInfoPanel.Enabled = true;
          break;
        //add
        case Constants.YtOperation.YTNODEADDORDEL:
          // After adding or deleting a node, zoom buttons, zoom sub-items and analysis and
          // simulation buttons follow whether the tree is now empty. Adding an event stays enabled
          // either way.
          bEmptyTree = IfEmptyTree();
          if (!bEmptyTree)
          {
            this.toolStripSplitButtonZoomOut.Enabled = true;
            this.toolStripSplitButtonZoomIn.Enabled = true;
            this.toolStripButtonAttrAnly.Enabled = true;
            this.toolStripButtonStructImpoRate.Enabled = true;
            this.toolStripButtonQuantityAnly.Enabled = true;
            this.toolStripButtonSimu.Enabled = true;
            this.toolStripButtonSimuHappenTime.Enabled = true;
            this.toolStripButtonFuncGate.Enabled = true;
            this.menuItemAddFdep.Enabled = true;

            this.mnuZoomIn100.Enabled = true;
            this.mnuZoomIn125.Enabled = true;
            this.mnuZoomIn150.Enabled = true;
            this.mnuZoomOut100.Enabled = true;
            this.mnuZoomOut75.Enabled = true;
            this.mnuZoomOut50.Enabled = true;
          }
          else
          {
            this.toolStripSplitButtonZoomOut.Enabled = false;
            this.toolStripSplitButtonZoomIn.Enabled = false;
            this.toolStripButtonAttrAnly.Enabled = false;
            this.toolStripButtonStructImpoRate.Enabled = false;
            this.toolStripButtonQuantityAnly.Enabled = false;
            this.toolStripButtonSimu.Enabled = false;
            this.toolStripButtonSimuHappenTime.Enabled = false;

            this.mnuZoomIn100.Enabled = false;
            this.mnuZoomIn125.Enabled = false;
            this.mnuZoomIn150.Enabled = false;
            this.mnuZoomOut100.Enabled = false;
            this.mnuZoomOut75.Enabled = false;
            this.mnuZoomOut50.Enabled = false;

          }
          this.menuItemAddEvent.Enabled = true;
          this.toolStripButtonAddEvent.Enabled = true;
          break;
        case Constants.YtOperation.YTCLOSETREE:
          // Closing a tree: if another editor remains, menus are rebuilt as for an active editor
          // (nState 0); otherwise as for a freshly created project.
          bHaveOpendTree = IfHaveOpendTree();
          if (bHaveOpendTree)
          {
            
            SetMenuState(Constants.YtOperation.YTSELECTTREE, 0);
          }
          else
          {
            
            SetMenuState(Constants.YtOperation.YTNEWPROJECT, 0);
          }
          break;
        // Any other operation, including YTSELECTPROJECT and YTCOPYEVENT below, changes nothing.
        default:
          break;
        //update::
        case Constants.YtOperation.YTSELECTPROJECT:
          
          break;
        case Constants.YtOperation.YTCOPYEVENT:
          
          break;
      }
    }

    //update::added 2012-06-28

    private void menuItemViewLinkStyleLine_Click(object sender, EventArgs e)
    {
        // Keeps the three style items mutually exclusive, records the style for links that
        // AddEvent creates later, and restyles the active tree. The other style handlers in this
        // form follow the same three steps.
        this.menuItemViewLinkStyleLine.Checked = true;
        this.menuItemViewLinkStyleCurve.Checked = false;
        this.menuItemViewLinkStyleOrthLine.Checked = false;
        this.m_lsLineType = LineStyle.Straight;
        MenuStripAndToolbarUtils.SetActiveTreeLinkStyles(LineStyle.Straight);
    }

    private void menuItemViewLinkStyleCurve_Click(object sender, EventArgs e)
    {
        this.menuItemViewLinkStyleCurve.Checked = true;
        this.menuItemViewLinkStyleOrthLine.Checked = false;
        this.menuItemViewLinkStyleLine.Checked = false;
        this.m_lsLineType = LineStyle.Curve;
        MenuStripAndToolbarUtils.SetActiveTreeLinkStyles(LineStyle.Curve);
    }

    private void menuItemViewLinkStyleOrthLine_Click(object sender, EventArgs e)
    {
        this.menuItemViewLinkStyleOrthLine.Checked = true;
        this.menuItemViewLinkStyleCurve.Checked = false;
        this.menuItemViewLinkStyleLine.Checked = false;
        this.m_lsLineType = LineStyle.Orth;
        MenuStripAndToolbarUtils.SetActiveTreeLinkStyles(LineStyle.Orth);
    }

    private void toolStripButtonFont_Click(object sender, EventArgs e)
    {
      FontDialog fontDialog = new FontDialog();
      // The font is applied through the utilities only when the dialog returns OK; cancel changes
      // nothing.
      if (fontDialog.ShowDialog() == DialogResult.OK)
      {
        Font font = fontDialog.Font;
        //update::2012-04-06
        MenuStripAndToolbarUtils.SetFont(font);
      }
    }

    private void toolStripButton1_Click(object sender, EventArgs e)
    {
      // Wired to the font-colour tool button despite its name. Same rule: only OK applies the
      // colour.
      ColorDialog colorDlg = new ColorDialog();
      if (colorDlg.ShowDialog() == DialogResult.OK)
      {
        Color color = colorDlg.Color;
        //update::2012-04-06
        MenuStripAndToolbarUtils.SetTextColor(color);
      }
    }

    private void toolStripButtonOpenTree_Click(object sender, EventArgs e)
    {
      // Opens whichever tree is selected in the explorer.
      MenuStripAndToolbarUtils.OpenSelectedTree();
    }

    private void toolStripButtonStraightLine_Click(object sender, EventArgs e)
    {
      this.menuItemViewLinkStyleLine.Checked = true;
      this.menuItemViewLinkStyleCurve.Checked = false;
      this.menuItemViewLinkStyleOrthLine.Checked = false;
      this.m_lsLineType = LineStyle.Straight;
      MenuStripAndToolbarUtils.SetActiveTreeLinkStyles(LineStyle.Straight);
    }

    private void toolStripButtonZheXian_Click(object sender, EventArgs e)
    {
      this.menuItemViewLinkStyleLine.Checked = false;
      this.menuItemViewLinkStyleCurve.Checked = false;
      this.menuItemViewLinkStyleOrthLine.Checked = true;
      this.m_lsLineType = LineStyle.Orth;
      MenuStripAndToolbarUtils.SetActiveTreeLinkStyles(LineStyle.Orth);
    }

    private void toolStripButtonCurve_Click(object sender, EventArgs e)
    {
      this.menuItemViewLinkStyleLine.Checked = false;
      this.menuItemViewLinkStyleCurve.Checked = true;
      this.menuItemViewLinkStyleOrthLine.Checked = false;
      this.m_lsLineType = LineStyle.Curve;
      MenuStripAndToolbarUtils.SetActiveTreeLinkStyles(LineStyle.Curve);
    }

    //update::added new
    private void toolStripButtonAddTree_Click(object sender, EventArgs e)
    {
        // Same path as the File menu's add-tree item.
        this.NewFtaTree();
    }

    private void toolStripButtonCloseTree_Click(object sender, EventArgs e)
    {
        // The close comes first because YTCLOSETREE checks how many editors remain afterwards.
        MenuStripAndToolbarUtils.CloseActiveFile();
        SetMenuState(Constants.YtOperation.YTCLOSETREE, 1);//add::2012-02-02
    }

    private void toolStripButtonZoomIn_Click(object sender, EventArgs e)
    {

    }

    private void toolStripMenuItemZoomIn_Click(object sender, EventArgs e)
    {

    }

    private void toolStripMenuItem3_Click(object sender, EventArgs e)
    {
      // The factor is passed to ZoomActiveTree unchanged; 1.0 is actual size.
      MenuStripAndToolbarUtils.ZoomActiveTree(0.4f);
    }

    private void toolStripMenuItemZoomIn100_Click(object sender, EventArgs e)
    {
        // The in-named items on the zoom-out button give 1.0 down to 0.2, the last one labelled
        // 20% although its name ends in 30. The out-named items on the zoom-in button give 1.0 up
        // to 1.8.
        MenuStripAndToolbarUtils.ZoomActiveTree(1.0f);
    }
    private void toolStripMenuItemZooIn30_Click(object sender, EventArgs e)
    {
        MenuStripAndToolbarUtils.ZoomActiveTree(0.2f);
    }

    private void toolStripMenuItemZoomIn40_Click(object sender, EventArgs e)
    {
        MenuStripAndToolbarUtils.ZoomActiveTree(0.4f);
    }

    private void toolStripMenuItemZoomIn75_Click(object sender, EventArgs e)
    {
        MenuStripAndToolbarUtils.ZoomActiveTree(0.8f);
    }
    private void toolStripMenuItemZooIn50_Click(object sender, EventArgs e)
    {
        MenuStripAndToolbarUtils.ZoomActiveTree(0.6f);
    }

    private void toolStripMenuItemZoomOut100_Click(object sender, EventArgs e)
    {
        MenuStripAndToolbarUtils.ZoomActiveTree(1.0f);
    }
    private void toolStripMenuItemZooOut125_Click(object sender, EventArgs e)
    {
        MenuStripAndToolbarUtils.ZoomActiveTree(1.2f);
    }
    private void toolStripMenuItemZoomOut150_Click(object sender, EventArgs e)
    {
        MenuStripAndToolbarUtils.ZoomActiveTree(1.4f);
    }

    private void toolStripMenuItemZooOut175_Click(object sender, EventArgs e)
    {
        MenuStripAndToolbarUtils.ZoomActiveTree(1.6f);
    }
    private void toolStripMenuItemZooOut200_Click(object sender, EventArgs e)
    {
        MenuStripAndToolbarUtils.ZoomActiveTree(1.8f);
    }
    private void ToolStripMenuItemLineTypeZheZian_Click(object sender, EventArgs e)
    {
        this.menuItemViewLinkStyleLine.Checked = false;
        this.menuItemViewLinkStyleCurve.Checked = false;
        this.menuItemViewLinkStyleOrthLine.Checked = true;
        this.m_lsLineType = LineStyle.Orth;
        MenuStripAndToolbarUtils.SetActiveTreeLinkStyles(LineStyle.Orth);
    }
    //update:::08/26
    private void menuItemConfigBasic_Click(object sender, EventArgs e)
    {
        // Basic configuration dialog. This item is enabled in every menu state, because
        // InValidateAllMenuAndButton does not touch it.
        BasicConfigForm dlg = new BasicConfigForm();
        dlg.ShowDialog();
    }


    //add::分析
    private void AttrAnly()
    {
        // Qualitative analysis of the active tree. After stage-0 validation, ParseTreeProcessForm
        // computes the cut sets. If it completes, its cut sets, dynamic-gate indexes, spare parts,
        // condensed probabilities and level data go to MinCurSetForm for display. A failed
        // validation does not end the loop, so a later workspace matching the tree name would
        // still be tried.
        bool bValidate = false;
        string targetTreeName = ProjectInfo.Instance.m_sCurrActivedTreeName;
        foreach (WorkspaceForm wf in ProjectInfo.Instance.workspaceList)
        {
            if (wf.IsActivated || targetTreeName == wf.Text)
            {
                bValidate = ValidateTreeModel(wf, 0);
                if (bValidate)
                {
                    bool bIfDynTree = false;
                    //add--for dyntree
                    int nFileIndex = wf.m_nFileIndex;

                    Hashtable htMinCurSet = new Hashtable();
                    Hashtable htDynGateDataIndex;
                    Hashtable htSparePartList = new Hashtable();
                    Hashtable htCondensedEventNodeProbList = new Hashtable();
                    ParseTreeProcessForm minCurSetForm = new ParseTreeProcessForm();
                    minCurSetForm.m_bGetAcutalCutSet = true;
                    //update::
                    minCurSetForm.m_htCurrWsFdepTable = m_htCurrWsFdepTable;
                    minCurSetForm.m_wfCurrSpace = wf;

                    minCurSetForm.ShowDialog();
                    if (!minCurSetForm.m_bComplete)
                    {
                        // Leaves before normalization, so there is nothing to restore.
                        break;
                    }
                    // As for the simulation: the cut sets name the nodes of the similar transfers'
                    // copies by index, so the copies are drawn again (at the same places) until
                    // the list is closed.
                    bool bNeedKeepCurrFlowGraph = wf.NormalizeCurrFlowGraph();
                    htMinCurSet = minCurSetForm.m_htCutSetList;
                    htDynGateDataIndex = minCurSetForm.m_htDynGateDataIndex;
                    //add
                    bIfDynTree = minCurSetForm.m_bIfDynTree;
                    htSparePartList = minCurSetForm.m_htSparePartList;
                    htCondensedEventNodeProbList = minCurSetForm.m_htCondensedEventNodeProbList;
                    //add::2012-07-15 for whole level cutset data
                    YtAnlyProLevelNodeSet wholeLevelCutSetData = minCurSetForm.m_apnsWholeLevelCutSetList;
                    //add::2012-07-15
                    MinCurSetForm minCurSetShowForm = new MinCurSetForm(wf.m_strTreeFilePath);
                    minCurSetShowForm.m_htMinCurSet = htMinCurSet;
                    minCurSetShowForm.SetAuxCutSeqDataList(htDynGateDataIndex);
                    //add
                    if (bIfDynTree)
                    {
                        // Dynamic trees switch the viewer to cut-set type 1 and pass the spare
                        // parts and the static-dynamic flag; static trees keep the viewer's
                        // defaults.
                        minCurSetShowForm.m_nCutSetType = 1;
                        minCurSetShowForm.m_htSparePartList = htSparePartList;
                        minCurSetShowForm.m_bIfStaDynTree = minCurSetForm.m_bIfStaticDynTree;
                    }
                    minCurSetShowForm.m_nProductState = m_nProductState;
                    //update::2012-01-30
                    minCurSetShowForm.m_nFileIndex = nFileIndex;
                    //update::2012-03-30
                    minCurSetShowForm.m_htCondensedEventNodeProbList = htCondensedEventNodeProbList;
                    //add::2012-07-15 for whole level cutset data
                    minCurSetShowForm.m_apnsWholeLevelCutSetList = wholeLevelCutSetData;
                    minCurSetShowForm.m_bHaveMiddleEventInCutSet = minCurSetForm.m_bHaveMiddleEventInCutSet;
                    minCurSetShowForm.ShowDialog();
                    if (bNeedKeepCurrFlowGraph)
                    {
                        wf.RetrunToOriginCurrFlowGraph();
                    }
                    break;
                }
            }
        }
    }

    private void toolStripButtonAttrAnly_Click(object sender, EventArgs e)
    {
        AttrAnly();
    }
    private void QuantityCompute()
    {
      // Quantitative analysis of the first matching workspace after stage-1 validation. The first
      // node in the graph supplies the top event name, and dynamic trees also pass cut-set type 1
      // and the spare-part table. Unlike AttrAnly, it stops at the first match whether validation
      // passes or not.
      bool bValidate = false;
      string targetTreeName = ProjectInfo.Instance.m_sCurrActivedTreeName;
      foreach (WorkspaceForm wf in ProjectInfo.Instance.workspaceList)
      {
        if (wf.IsActivated || targetTreeName == wf.Text)
        {
          bValidate = ValidateTreeModel(wf, 1);
          if (!bValidate)
          {
            break;
          }

          bool bIfDynTree = false;

          int nFileIndex = wf.m_nFileIndex;

          //modify::以顶事件为定性分析结果，便于程序处理

          //update
          Node topNode;
          QuantityAnlyForm quantityForm = new QuantityAnlyForm();
          topNode = wf.WorkspaceCaseFlow.Nodes[0];
          quantityForm.m_sTopEventName = topNode.Text;
          quantityForm.m_sCurrTreeName = targetTreeName;
          quantityForm.m_nProductState = m_nProductState;
          quantityForm.m_nDataMode = ProjectInfo.Instance.m_nDataMode;
          //update::2012-01-30
          quantityForm.m_nFileIndex = nFileIndex;
          // Filled by the ValidateTreeModel call above.
          quantityForm.m_htCurrWsFdepTable = m_htCurrWsFdepTable;
          bIfDynTree = wf.m_bDynTree;
          //add
          if (bIfDynTree)
          {
            quantityForm.m_nCutSetType = 1;
            Hashtable htSparePartList = wf.GetSparePartInfoForActiveTree();
            quantityForm.m_htSpareList = htSparePartList;
          }
          // As for the simulation: the pass and the importances run on the similar transfers'
          // copies, drawn until the dialog is closed.
          bool bNeedKeepCurrFlowGraph = wf.NormalizeCurrFlowGraph();
          quantityForm.ShowDialog();
          if (bNeedKeepCurrFlowGraph)
          {
            wf.RetrunToOriginCurrFlowGraph();
          }

          break;
        }
      }
    }
    private void toolStripButtonQuantityAnly_Click(object sender, EventArgs e)
    {
      QuantityCompute();
    }

    private void MonteCarloSimulate()
    {
        // Probability and importance simulation after stage-2 validation. The cut-set table handed
        // over is always a new empty one. Spare parts are passed in every case, and the graph is
        // normalized before the form is built.
        bool bValidate = false;
        string targetTreeName = ProjectInfo.Instance.m_sCurrActivedTreeName;
        foreach (WorkspaceForm wf in ProjectInfo.Instance.workspaceList)
        {
            if (wf.IsActivated || targetTreeName == wf.Text)
            {
                bValidate = ValidateTreeModel(wf, 2);
                if (!bValidate)
                {
                    break;
                }
                Hashtable htMinCurSet = new Hashtable();
                //update::
                bool bIfDynTree = false;
                bool bNeedKeepCurrFlowGraph = false;
                // Dynamic gates are detected from the graph itself here, not from m_bDynTree as in
                // QuantityCompute.
                bIfDynTree = wf.IfHaveDynGate();
                bNeedKeepCurrFlowGraph = wf.NormalizeCurrFlowGraph();
                MengtekaluoForm mengtekaluoForm = new MengtekaluoForm();
                //update::
                Hashtable htSparePartList = wf.GetSparePartInfoForActiveTree();
                //add
                int nFileIndex = wf.m_nFileIndex;

                Node topNode;
                topNode = wf.WorkspaceCaseFlow.Nodes[0];
                mengtekaluoForm.m_sTopEventName = topNode.Text;

                mengtekaluoForm.m_htMinCurSet = htMinCurSet;
                mengtekaluoForm.m_sCurrTreeName = targetTreeName;
                //update::
                if (bIfDynTree)
                {
                    mengtekaluoForm.m_nCutSetType = 1;
                }
                mengtekaluoForm.m_htSparePartList = htSparePartList;
                mengtekaluoForm.m_nProductState = m_nProductState;
                mengtekaluoForm.m_nDataMode = ProjectInfo.Instance.m_nDataMode;
                //update::2012-01-30
                mengtekaluoForm.m_nFileIndex = nFileIndex;
                mengtekaluoForm.ShowDialog();

                // Both branches leave the loop; they differ only in whether the graph is restored
                // first.
                if (!bNeedKeepCurrFlowGraph)
                {
                    break;
                }
                wf.RetrunToOriginCurrFlowGraph();

                break;
            }
        }
    }
    
    private void toolStripButtonSimu_Click(object sender, EventArgs e)
    {
      //add::
      MonteCarloSimulate();

    }

    private void toolStripButtonExit_Click(object sender, EventArgs e)
    {
      SaveAndExit();
      this.Close();
    }

    //add::存为图像文件功能 update::   update::2012-06-07 recompute
    private void ExportToImg()
    {
      // Image export is limited to product state 1; trial and expired states get a message
      // instead.
      if (this.m_nProductState != 1)
      {
        MessageBox.Show("正式版才能使用该功能！");
        return ;
      }
      ExportActiveTreeToImg();
    }

    //正式版：把当前故障树存为所选格式的图像文件
    private void ExportActiveTreeToImg()
    {
      // Every workspace that is activated or named as the current tree gets its own save dialog.
      // The tree is exported as a metafile image and written in the format of the chosen filter.
      string targetTreeName = ProjectInfo.Instance.m_sCurrActivedTreeName;
      
      foreach (WorkspaceForm wf in this.workspaceList)
      {
        if (wf.IsActivated || targetTreeName == wf.Text)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Title = "Export as Image";
            sfd.DefaultExt = ".wmf";
            sfd.AddExtension = true;
            sfd.Filter = "Bitmap format(*.bmp)|*.bmp|Enhanced Windows metafile format (*.emf)|*.emf|W3C Portable Network Graphics format (*.png)|*.png|Windows metafile format (*.wmf)|*.wmf";
            if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                System.Drawing.Image metFile = wf.WorkspaceCaseFlow.ExportMetafile(false, true, true);
                System.Drawing.Imaging.ImageFormat imgFormat = System.Drawing.Imaging.ImageFormat.Bmp;
                // FilterIndex is 1-based and follows the filter order: 1 BMP, 2 EMF, 3 PNG, 4 WMF.
                // The format comes from the filter, not from the typed extension, so "tree.png"
                // saved under the bitmap filter holds BMP data.
                switch (sfd.FilterIndex)
                {
                    case 1:
                        imgFormat = System.Drawing.Imaging.ImageFormat.Bmp;
                        break;
                    case 2:
                        imgFormat = System.Drawing.Imaging.ImageFormat.Emf;
                        break;
                    case 3:
                        imgFormat = System.Drawing.Imaging.ImageFormat.Png;
                        break;
                    case 4:
                        imgFormat = System.Drawing.Imaging.ImageFormat.Wmf;
                        break;
                    default:
                        break;
                }
                metFile.Save(sfd.FileName, imgFormat);
            }
        }
      }
    }

    private void toolStripButtonSaveAsImg_Click(object sender, EventArgs e)
    {
      ExportToImg();
    }

    private void toolStripButtonRename_Click(object sender, EventArgs e)
    {
      // Rename is delegated to the explorer's current selection.
      ProjectInfo.Instance.solutionExplorer.Rename();
    }

    //update::v2.0.1
    private void toolStripButtonModifyNode_Click(object sender, EventArgs e)
    {
        ModifyNode();
    }
    //update::
    private void menuItemAddEvent_Click(object sender, EventArgs e)
    {
      AddEvent();
    }

    private void ModifyNode()
    {
        // Same selection rule as PastEvent. A tree with nodes but nothing selected is refused with
        // a prompt; an empty tree, or no matching workspace, lets the utilities handle the
        // request.
        int nNodeCount;
        int nSelectedCount;
        bool bCanModify = true;
        string text = pledit.ProjectInfo.Instance.m_sCurrActivedTreeName;

        foreach (WorkspaceForm wf in ProjectInfo.Instance.workspaceList)
        {
            if (wf.IsActivated || text == wf.Text)
            {
                nNodeCount = wf.WorkspaceCaseFlow.Nodes.Count;
                nSelectedCount = wf.WorkspaceCaseFlow.SelectedItems.Count;
                if (nNodeCount > 0 && nSelectedCount == 0)
                {
                    bCanModify = false;
                    MessageBox.Show("请点击要处理的事件节点以使其处于活动状态！");
                }
                break;
            }
        }
        if (bCanModify)
        {
            MenuStripAndToolbarUtils.ModifyNode();
        }

    }

    private void menuItemModifyNode_Click(object sender, EventArgs e)
    {
        ModifyNode();
    }

    private void menuItemAddTree_Click(object sender, EventArgs e)
    {
      NewFtaTree();
    }

    private void MenuItemFileOpenTree_Click(object sender, EventArgs e)
    {
      MenuStripAndToolbarUtils.OpenSelectedTree();
    }

    private void toolStripButtonExit_Click_1(object sender, EventArgs e)
    {
      // Relies on FormClosing for saving: OkToTrash calls SaveAndExit before the form goes away.
      Close();
    }

    //add::2013-1-5 for not active double type combo box disapper
    private void toolStrip1_MouseMove(object sender, MouseEventArgs e)
    {
    }

    private void menuItemFileChangeName_Click(object sender, System.EventArgs e)
    {
      ProjectInfo.Instance.solutionExplorer.Rename();
    }

    private void AddNewFdep()
    {
      // Creates a functional-dependency gate when FuncRelGateForm returns state 1. A trigger that
      // is an existing leaf is passed by index; otherwise a new trigger node is made from the
      // entered name and probability. In both cases the triggered nodes go over as an index list.
      FuncRelGateForm frgForm = new FuncRelGateForm();//2012-10-25
      frgForm.ShowDialog();
      if (frgForm.m_nState == 1)
      {
        List<int> lTriggeredNodeIndexList = frgForm.m_lTriggeredNodeIndexList;
        if (frgForm.m_bLeafTrigerNode)
        {
          int nTriggerNodeIndex = frgForm.m_nTriggerNodeIndex;
          MenuStripAndToolbarUtils.CreateFuncRelGate(nTriggerNodeIndex, lTriggeredNodeIndexList);
        }
        else
        { 
          string sTriggerNodeName = frgForm.m_sTriggerNodeName;
          double dNewTrigNodeProb = frgForm.m_dNewTrigNodeProb;
          MenuStripAndToolbarUtils.CreateFuncRelGateWithNewTriggerNode(sTriggerNodeName, dNewTrigNodeProb, lTriggeredNodeIndexList);
        }
      }
    }

    private void toolStripButtonFuncGate_Click(object sender, EventArgs e)
    {
      AddNewFdep();
    }

    private void MenuItemMarcovTestClick(object sender, EventArgs e)
    {
      MarkovChainDeal.Markov testMarkov = new MarkovChainDeal.Markov();
      List<string> DynGateDealflow = new List<string>();
    }

    private void NewFtaTree()
    {
      // Asks for a tree name within the project the explorer points at. On confirmation the tree
      // is created and opened and the menus switch to the open-tree state; otherwise nothing
      // changes.
      NewFtaDlg newFtaForm = new NewFtaDlg();
      string sCurrSelPrjXmlPath = ProjectInfo.Instance.solutionExplorer.m_sPrjXmlPath;
      newFtaForm.m_sPrjFilePath = sCurrSelPrjXmlPath;
      newFtaForm.ShowDialog();
      //update::
      if (newFtaForm.m_bCreate)
      {
        string ftaName = newFtaForm.m_sFtaName;
        MenuStripAndToolbarUtils.NewFile(ftaName);
        SetMenuState(Constants.YtOperation.YTOPENTREE, 1);
      }

    }

    //update::2013-09-30 for 产品注册
    private void mnuPrdReg_Click(object sender, EventArgs e)
    {
      // Registration is offered only while the state is not 1. The dialog gets the file path and
      // the same layout GetProductState checks: total length 163, first part at offset 14, second
      // at 70.
      if (this.m_nProductState != 1)
      {
        PrdRegForm dlg = new PrdRegForm();
        //ref::获取TalftaReg msi在安装tralfta2.0时候所复制的文件
        string strPath = System.Windows.Forms.Application.StartupPath;
        string sFilePath = strPath + "\\order.shl";
        dlg.m_sRegFilePath = sFilePath;
        //注册文件总长度(L)
        dlg.m_nWholeLen = 163;
        //第一部分起始地址::startPosition::TaskID + SerialNumber::20
        dlg.m_nFirstPartPos = 14;
        //第二部分起始地址::endPosition::CPUId + Mainboard::16
        dlg.m_nSecondPartPos = 70;
        dlg.ShowDialog();
        //ref:2013-11-13 need inherit license pos
        if (dlg.m_bComplete)
        {
          // A completed dialog updates both this form and the ProjectInfo copy, so later checks
          // see the new state without a restart.
          this.m_nProductState = dlg.GetPrdState();
          ProjectInfo.Instance.m_nProductState = this.m_nProductState;
        }
      }
      else
      {
        MessageBox.Show("当前软件已经是正式版，无需再次注册！");
      }

    }
    //update::2013-09-30 for:: talfta-V2.0 button active after add tree 
    internal int GetProductState()
    {
      // Returns 1 only when the registration file next to the program has exactly 163 characters
      // and both encoded slices match values derived from this machine. A missing file, another
      // length, too-short machine strings or any mismatch give 0.
      int nRetVal = 0;
      string sRegFilePath;
      string strPath = System.Windows.Forms.Application.StartupPath;
      long lNowDateTicks = DateTime.Now.Ticks;
      sRegFilePath = strPath + "\\order.shl";
      if (System.IO.File.Exists(sRegFilePath))
      {
        string sFileContent = FileOperate.ReadFile(sRegFilePath);
        int nLen = sFileContent.Length;
        if (nLen == 163)
        {
          //update::2013-11-13
          string sFirstPart = sFileContent.Substring(14, 20);
          string sSecondPart = sFileContent.Substring(70, 16);
          //ref::获得猜对机器加密字符串::CPUId + Mainboard   44 chars

          MachineInfo mcInfo = new MachineInfo();
          int nStrLen1;
          int nStrLen2;
          string sPart1Str = mcInfo.GetPart1Str();
          char chIndex = Convert.ToChar(48);//表示无法获取硬盘序列号的情况,comstr
          string sPart2Str = mcInfo.GetPart2Str();
          nStrLen1 = sPart1Str.Length;
          nStrLen2 = sPart2Str.Length;
          // If either machine string is under 6 characters, the result stays 0 and no comparison
          // is made.
          if (!(nStrLen1 < 6 || nStrLen2 < 6))
          {
            string sFirstStr = "";
            string sSecondStr = "";
            if (nStrLen1 > 20)
            {
              sPart1Str = sPart1Str.Substring(0, 20);
            }
            else if (nStrLen1 < 20)
            {
              // A short first string is doubled until it reaches 20 characters and then cut: 8
              // characters grow to 16, then 32, and the first 20 are kept.
              while (nStrLen1 < 20)
              {
                sPart1Str = sPart1Str + sPart1Str;
                nStrLen1 = sPart1Str.Length;
              }
              sPart1Str = sPart1Str.Substring(0, 20);
            }
            sFirstStr = GetCodedStr(sPart1Str);
            if (sFirstStr == sFirstPart)
            {
              if (nStrLen2 > 16)
              {
                sPart2Str = sPart2Str.Substring(0, 16);
              }
              else if (nStrLen2 < 16)
              {
                // A short second string is padded with "C" up to 16, so a 10-character string gets
                // 6 appended.
                for (int i = nStrLen2; i < 16; i++)
                {
                  sPart2Str = sPart2Str + "C";
                }
              }
              sSecondStr = GetCodedStr(sPart2Str);
              // The second part is compared only after the first matched; both must match for
              // state 1.
              if (sSecondStr == sSecondPart)
              {
                nRetVal = 1;
              }
              else
              {
                nRetVal = 0;
              }



            }
            else
            {
              nRetVal = 0;
            }
          }
        }
      }
      else
      {
        nRetVal = 0;
      }
      return nRetVal;
    }
    private string GetCodedStr(string sOriStr)
    {
      // The output has the same length as the input. Each character's code is lowered by the digit
      // of m_sKeyStr at position i modulo the key length, so with a six-character key the seventh
      // character reuses the first digit.
      string sRetStr = "";

      int nStrLen = sOriStr.Length;
      int nKeyStrLen = this.m_sKeyStr.Length;
      int nKeyIndex;
      int nKeyValue = 0;
      int nAsciiCode;
      for (int i = 0; i < nStrLen; i++)
      {
        string sTempChar = sOriStr.Substring(i, 1);
        nAsciiCode = MachineInfo.Asc(sTempChar);
        nKeyIndex = i % nKeyStrLen;
        nKeyValue = Convert.ToInt16(this.m_sKeyStr.Substring(nKeyIndex, 1));
        nAsciiCode = nAsciiCode - nKeyValue;
        sRetStr = sRetStr + MachineInfo.Chr(nAsciiCode);
      }

      return sRetStr;
    }
    private void mnuConfigFont_Click(object sender, EventArgs e)
    {
      // Same steps as toolStripButtonFont_Click, reached from the settings menu.
      FontDialog fontDialog = new FontDialog();
      if (fontDialog.ShowDialog() == DialogResult.OK)
      {
        Font font = fontDialog.Font;
        //update::2012-04-06
        MenuStripAndToolbarUtils.SetFont(font);
      }
    }

    private void mnuConfigColor_Click(object sender, EventArgs e)
    {
      ColorDialog colorDlg = new ColorDialog();
      if (colorDlg.ShowDialog() == DialogResult.OK)
      {
        Color color = colorDlg.Color;
        //update::2012-04-06
        MenuStripAndToolbarUtils.SetTextColor(color);
      }
    }


    private void mnuZoomIn100_Click(object sender, EventArgs e)
    {
      // View-menu zoom items pass 1.0, 1.2 and 1.4 under zoom in and 1.0, 0.8 and 0.6 under zoom
      // out, matching their labels.
      MenuStripAndToolbarUtils.ZoomActiveTree(1.0f);
    }

    private void mnuZoomIn125_Click(object sender, EventArgs e)
    {
      MenuStripAndToolbarUtils.ZoomActiveTree(1.2f);
    }

    private void mnuZoomIn150_Click(object sender, EventArgs e)
    {
      MenuStripAndToolbarUtils.ZoomActiveTree(1.4f);
    }

    private void mnuZoomOut100_Click(object sender, EventArgs e)
    {
      MenuStripAndToolbarUtils.ZoomActiveTree(1.0f);
    }

    private void mnuZoomOut75_Click(object sender, EventArgs e)
    {
      MenuStripAndToolbarUtils.ZoomActiveTree(0.8f);
    }

    private void mnuZoomOut50_Click(object sender, EventArgs e)
    {
      MenuStripAndToolbarUtils.ZoomActiveTree(0.6f);
    }
    //updaet::无故障仿真
    private void SimulateHappenTime()
    {
      // Life-time simulation is limited to product state 1. After stage-3 validation and graph
      // normalization, it hands SimuLifeTimeForm the top event (first node), spare parts, product
      // state and data mode, then restores the graph if it was changed.
      if (this.m_nProductState == 1)
      {
        bool bValidate = false;
        string targetTreeName = ProjectInfo.Instance.m_sCurrActivedTreeName;
        foreach (WorkspaceForm wf in ProjectInfo.Instance.workspaceList)
        {
          if (wf.IsActivated || targetTreeName == wf.Text)
          {
            bValidate = ValidateTreeModel(wf, 3);
            if (!bValidate)
            {
              break;
            }
            Hashtable htMinCurSet = new Hashtable();
            bool bNeedKeepCurrFlowGraph = false;
            bNeedKeepCurrFlowGraph = wf.NormalizeCurrFlowGraph();
            SimuLifeTimeForm simuForm = new SimuLifeTimeForm();
            Hashtable htSparePartList = wf.GetSparePartInfoForActiveTree();

            Node topNode;
            topNode = wf.WorkspaceCaseFlow.Nodes[0];
            simuForm.m_sTopEventName = topNode.Text;
            simuForm.m_sCurrTreeName = targetTreeName;
            simuForm.m_htSparePartList = htSparePartList;
            simuForm.m_nProductState = m_nProductState;
            simuForm.m_nDataMode = ProjectInfo.Instance.m_nDataMode;
            simuForm.ShowDialog();

            if (!bNeedKeepCurrFlowGraph)
            {
              break;
            }
            wf.RetrunToOriginCurrFlowGraph();

            break;
          }
        }
      }
      else
      {
        MessageBox.Show("试用版不能使用<无故障时间仿真/不可靠度曲线仿真>功能！\r\n欢迎使用正式版或《自助服务》功能！");
      }
    }

    private void mnuSimuLifeTime_Click(object sender, EventArgs e)
    {
      SimulateHappenTime();
    }

    private void toolStripMenuItemStright_Click(object sender, EventArgs e)
    {
        this.menuItemViewLinkStyleLine.Checked = true;
        this.menuItemViewLinkStyleCurve.Checked = false;
        this.menuItemViewLinkStyleOrthLine.Checked = false;
        this.m_lsLineType = LineStyle.Straight;
        MenuStripAndToolbarUtils.SetActiveTreeLinkStyles(LineStyle.Straight);
    }

    private void toolStripMenuItemVertice_Click(object sender, EventArgs e)
    {
        this.menuItemViewLinkStyleLine.Checked = false;
        this.menuItemViewLinkStyleCurve.Checked = false;
        this.menuItemViewLinkStyleOrthLine.Checked = true;
        this.m_lsLineType = LineStyle.Orth;
        MenuStripAndToolbarUtils.SetActiveTreeLinkStyles(LineStyle.Orth);
    }

    private void toolStripMenuItemCurve_Click(object sender, EventArgs e)
    {
        this.menuItemViewLinkStyleLine.Checked = false;
        this.menuItemViewLinkStyleCurve.Checked = true;
        this.menuItemViewLinkStyleOrthLine.Checked = false;
        this.m_lsLineType = LineStyle.Curve;
        MenuStripAndToolbarUtils.SetActiveTreeLinkStyles(LineStyle.Curve);
    }
    private void toolStripButtonSimuHappenTime_Click(object sender, EventArgs e)
    {
      SimulateHappenTime();
    }

    private void menuItemAddFdep_Click(object sender, EventArgs e)
    {
      AddNewFdep();
    }
    //contemporize analy
    private int SynAnly()
    {
        // Combined analysis. It shows ServiceFrom in processing style 1 and, on confirmation,
        // requires product state 1 and a positive service type before running
        // SelfServiceProcessForm. The report is shown only when the run completes. The return
        // value is always 0.
        int retVal = 0;
        int nConfirmState = 0;
        int nDataMode = ProjectInfo.Instance.m_nDataMode;
        ServiceFrom serviceForm = new ServiceFrom();
        serviceForm.m_nDataMode = nDataMode;
        serviceForm.m_nAnlyProcStyle = 1;
        serviceForm.ShowDialog();
        nConfirmState = serviceForm.GetConfirmState();
        if (nConfirmState == 1)
        {
            //add::2013-09-30
          if (this.m_nProductState == 1)
          {
            int nServiceType = serviceForm.GetServiceType();
            if (nServiceType > 0)
            {
              SelfServiceProcessForm processForm = NewServiceProcessForm(serviceForm, nDataMode, nServiceType);
              //announce the state
              processForm.m_nState = this.m_nProductState;
              //add::v5.5.4
              processForm.m_nAnlyProcStyle = 1;
              
              processForm.ShowDialog();

              if (processForm.m_bComplete == true)
              {
                processForm.ShowResultReport();
              }
              else
              {
                MessageBox.Show("分析失败");
              }
            }
          }
          else
          {
            MessageBox.Show("试用版不提供此功能，欢迎使用正式版或者《自助服务》！");
          }
        }

        return retVal;
    }

    private void mnuRepoSyn_Click(object sender, EventArgs e)
    {
      SynAnly();
    }

    //创建内置的自助服务 added:2012-05-18
    private void SelfService()
    {
      //ref::同步分析：报告生成至少放在最后(SelfServiceProsseForm ShowResultReport)
      int nConfirmState = 0;
      // The agreement must be confirmed before the service form opens. Unlike SynAnly, no
      // product-state check is made, the processing form gets no state or style, and no report
      // call follows the run.
      int nDataMode = ProjectInfo.Instance.m_nDataMode;

      frmAgreement agreeDlg = new frmAgreement();
      agreeDlg.ShowDialog();
      nConfirmState = agreeDlg.GetConfirmState();
      if (nConfirmState == 1)
      {
        ServiceFrom serviceForm = new ServiceFrom();
        serviceForm.m_nDataMode = nDataMode;
        serviceForm.ShowDialog();
        nConfirmState = serviceForm.GetConfirmState();
        if (nConfirmState == 1)
        {
          int nServiceType = serviceForm.GetServiceType();
          if (nServiceType > 0)
          {
            NewServiceProcessForm(serviceForm, nDataMode, nServiceType).ShowDialog();
          }
        }//end confirm state
      }
    }

    //综合分析与自助服务共用：把 ServiceFrom 中选定的分析内容交给执行窗体
    private SelfServiceProcessForm NewServiceProcessForm(ServiceFrom serviceForm, int nDataMode, int nServiceType)
    {
      // Copies the service form's selections onto a new processing form that is not yet shown;
      // callers set anything further and show it. m_nModelType is set to 1 only for dynamic trees;
      // otherwise the processing form's own default stays.
      int nProbSimuCount = serviceForm.GetProbSimuCount();
      int nMTBFSimuCount = serviceForm.GetMTBFSimuCount();
      int nBottomEventCount = serviceForm.GetBottomEventCount();
      int nDynGateCount = serviceForm.GetDynGateCount();
      int nFileIndex = serviceForm.m_nFileIndex;
      int nMultiCaseEventAppearCount = serviceForm.m_nMultiCaseEventAppearCount;

      SelfServiceProcessForm processForm = new SelfServiceProcessForm();

      processForm.m_nServiceType = nServiceType;
      processForm.m_nSimuProbCount = nProbSimuCount;
      processForm.m_bIfComputeTopProb = serviceForm.m_bComputeTopProb;
      //update::
      processForm.m_bExtractMinCutSet = serviceForm.m_bGetMinCutSet;
      processForm.SetBottomEventCount(nBottomEventCount);
      processForm.SetDynLogicGateCount(nDynGateCount);
      processForm.m_dTimePoint = serviceForm.m_dTimePoint;
      processForm.m_bSimuMTBF = serviceForm.m_bSimuMTBF;
      //update::
      processForm.m_bGetProbRate = serviceForm.m_bGetProbRate;
      processForm.m_bGetRelProbRate = serviceForm.m_bGetRelProbRate;
      processForm.m_bSimuTopEventProb = serviceForm.m_bSimuTopEventProb;
      if (serviceForm.m_bDynTree)
      {
        processForm.m_nModelType = 1;
      }
      processForm.m_nDataMode = nDataMode;
      processForm.m_nFileIndex = nFileIndex;
      //update::
      processForm.m_bIfDynTree = serviceForm.m_bDynTree;

      processForm.m_bComputeStrcutImpo = serviceForm.m_bGetStructImpoRate;
      //add::2013-1-6 for ref  if have gate type which not and ,or
      processForm.m_bHaveGateNotAndOr = serviceForm.m_bHaveGateNotAndOr;
      processForm.m_nMultiCaseEventAppearCount = nMultiCaseEventAppearCount;
      processForm.m_nSimuMTBFCount = nMTBFSimuCount;
      //add 2013-4-1
      processForm.m_bComputeMiddleEventProb = serviceForm.m_bComputeMiddleEventProb;
      processForm.m_bSimuMiddleEventProb = serviceForm.m_bSimuMiddleEventProb;
      //add::v4.1
      processForm.m_bSimuProbImpoRate = serviceForm.m_bSimuProbImpoRate;
      processForm.m_bSimuRelProbImpoRate = serviceForm.m_bSimuRelProbImpoRate;
      processForm.m_bSimuCurve = serviceForm.m_bSimuCurve;
      processForm.m_bSimuPatternImpoRate = serviceForm.m_bSimuPatternImpoRate;
      processForm.m_bSimuUnitImpoRate = serviceForm.m_bSimuUnitImpoRate;
      processForm.m_bSimuSystemFaultRate = serviceForm.m_bSimuSystemFaultRate;
      processForm.m_dFaultRateTimePoint = serviceForm.m_dFaultRateTimePoint;
      //add::2013-08-06
      processForm.m_bSimuMiddleEventMTBF = serviceForm.m_bSimuMiddleEventMTBF;
      return processForm;
    }
    private void mnuSelfAnlyService_Click(object sender, EventArgs e)
    {
      SelfService();
    }
    private void toolStripButtonSelfService_Click(object sender, EventArgs e)
    {
      SelfService();
    }

    public void SetTreeLineType(LineStyle lsStyle)
    {
        // Syncs the style menu checks with a style set from outside this form's menus. A value not
        // listed checks the straight item, but m_lsLineType still keeps the value passed in.
        this.m_lsLineType = lsStyle;
        switch (lsStyle)
        { 
            case LineStyle.Straight:
                this.menuItemViewLinkStyleLine.Checked = true;
                this.menuItemViewLinkStyleCurve.Checked = false;
                this.menuItemViewLinkStyleOrthLine.Checked = false;
                break;
            case LineStyle.Orth:
                this.menuItemViewLinkStyleLine.Checked = false;
                this.menuItemViewLinkStyleCurve.Checked = false;
                this.menuItemViewLinkStyleOrthLine.Checked = true;
                break;
            case LineStyle.Curve:
                this.menuItemViewLinkStyleLine.Checked = false;
                this.menuItemViewLinkStyleCurve.Checked = true;
                this.menuItemViewLinkStyleOrthLine.Checked = false;
                break;
            default:
                this.menuItemViewLinkStyleLine.Checked = true;
                this.menuItemViewLinkStyleCurve.Checked = false;
                this.menuItemViewLinkStyleOrthLine.Checked = false;
                break;
        }
    }

    private void menuItemTopProb_Click(object sender, EventArgs e)
    {
      QuantityCompute();
    }

    private void StructImpoRateAnly()
    {
      // Structural importance after stage-5 validation. Cut-set type is 1 for dynamic trees and 0
      // otherwise, and the dependency table is read from the workspace directly. There is no
      // break, so each matching workspace gets its own dialog.
      bool bValidate = false;
      string targetTreeName = ProjectInfo.Instance.m_sCurrActivedTreeName;
      foreach (WorkspaceForm wf in ProjectInfo.Instance.workspaceList)
      {
        if (wf.IsActivated || targetTreeName == wf.Text)
        {
          bValidate = ValidateTreeModel(wf, 5);
          if (bValidate)
          {
            StructImpoRateListForm structimpoForm = new StructImpoRateListForm();
            if (wf.m_bDynTree)
            {
              structimpoForm.m_nCutSetType = 1;
            }
            else
            {
              structimpoForm.m_nCutSetType = 0;
            }
            structimpoForm.m_htCurrWsFdepTable = wf.m_htFdepTable;
            structimpoForm.m_sCurrTreeName = targetTreeName;
            structimpoForm.m_nProductState = m_nProductState;
            structimpoForm.m_nDataMode = ProjectInfo.Instance.m_nDataMode;
            // As for 定量分析: the importances name the similar transfers' copies by index, so
            // the copies stay drawn until the dialog is closed.
            bool bNeedKeepCurrFlowGraph = wf.NormalizeCurrFlowGraph();
            structimpoForm.ShowDialog();
            if (bNeedKeepCurrFlowGraph)
            {
              wf.RetrunToOriginCurrFlowGraph();
            }
          }
        }
      
      }

    }
    private void menuItemStructImpo_Click_1(object sender, EventArgs e)
    {
      StructImpoRateAnly();
    }

    private void toolStripButtonStructImpoRate_Click(object sender, EventArgs e)
    {
      StructImpoRateAnly();
    }

    private void ShowInfoPanel()
    {
      //dockpanel::
      int nSolutionPaneIndex = 0;
      for (int i = 0; i < this.dockPanel.Panes.Count; i++)
      {
        string sCaption = this.dockPanel.Panes[i].CaptionText;
        sCaption = sCaption.Trim();
        if (!sCaption.Equals("工程") && !sCaption.Equals("信息面板"))
        {
          nSolutionPaneIndex = i;
          break;
        }
      }
      if (this.menuItemInfoPanel.Checked)
      {
        this.info.Show(this.dockPanel.Panes[nSolutionPaneIndex].DockPanel, DockState.DockBottomAutoHide);
        this.menuItemInfoPanel.Checked = false;
      }
      else
      {
        this.info.Show(this.dockPanel.Panes[nSolutionPaneIndex], DockAlignment.Bottom, 0.2);
        this.menuItemInfoPanel.Checked = true;
      }
    }
    private void menuItemInfoPanel_Click(object sender, EventArgs e)
    {
      ShowInfoPanel();
    }
    private void ShowTipInfo()
    {
      // Builds the usage tips with CRLF line breaks and shows them in the info panel. It must run
      // after Load has assigned ProjectInfo.Instance.info.
      string sText = "                             《操作技巧》\r\n";
      sText = sText + "\r\n技巧1(拖动节点)：点击节点，使其处于选中状态，外围会出现虚线轮廓，";
      sText = sText + "在虚线轮廓处按住鼠标左键，可拖动节点。";
      sText = sText + "\r\n\r\n技巧2(改变节点形状)：点击节点，使其处于选中状态，节点外围会出现小方框，";
      sText = sText + "用鼠标拖动连线上的小方框，可改变节点形状。";
      sText = sText + "\r\n\r\n技巧3(粘贴创建子树模型)：创建一个空白模型后，回到母模型，点击某个中间事件节点，使其处于选中状态，";
      sText = sText + "\r\n                         复制该中间事件节点，回到空白模型，点击编辑窗口，执行粘贴操作，可创建子树。";
      sText = sText + "\r\n\r\n技巧4(激活模型)：定性、定量、仿真分析以及自助服务等很多基于模型的操作需要在模型被激活的状态才能使用，";
      sText = sText + "\r\n                 用鼠标在模型编辑区点击模型上的任意节点或者编辑区的空白区域任何一点，即可激活模型！";
      sText = sText + "\r\n\r\n技巧5(移动节点)：左手按住ALT键，右手按方向键，可移动节点。";
      sText = sText + "\r\n\r\n技巧6(移动子树)：左手按住CTRL键，右手按方向键，可移动子树。";
      ProjectInfo.Instance.info.ShowPureInfo(sText);

    }

    //add::2013-06-26
    private void ToolStripMenuItemMoveUp_Click(object sender, EventArgs e)
    {
      // MoveNodeLoc takes an axis and a step. Axis 0 with -1 moves up and with +1 down; axis 1
      // with -1 moves left and with +1 right. MoveSonTreeLoc uses the same mapping.
      MenuStripAndToolbarUtils.MoveNodeLoc(0, -1);
    }

    private void ToolStripMenuItemMoveDown_Click(object sender, EventArgs e)
    {

      MenuStripAndToolbarUtils.MoveNodeLoc(0, 1);
    }

    private void ToolStripMenuItemMoveLeft_Click(object sender, EventArgs e)
    {
      MenuStripAndToolbarUtils.MoveNodeLoc(1, -1);
    }

    private void ToolStripMenuItemMoveRight_Click(object sender, EventArgs e)
    {
      MenuStripAndToolbarUtils.MoveNodeLoc(1, 1);
    }

    private void menuItemMoveUp_Click(object sender, EventArgs e)
    {
      // These menu items carry Alt+arrow shortcuts, so those keys reach the handlers through the
      // menu.
      MenuStripAndToolbarUtils.MoveNodeLoc(0, -1);
    }

    private void menuItemMoveDown_Click(object sender, EventArgs e)
    {
      MenuStripAndToolbarUtils.MoveNodeLoc(0, 1);
    }

    private void menuItemMoveLeft_Click(object sender, EventArgs e)
    {
      MenuStripAndToolbarUtils.MoveNodeLoc(1, -1);
    }

    private void menuItemMoveRight_Click(object sender, EventArgs e)
    {
      MenuStripAndToolbarUtils.MoveNodeLoc(1, 1);
    }

    private void menuItemSonTreeMoveUp_Click(object sender, EventArgs e)
    {
      // Sub-tree moves have no menu shortcut; the Ctrl+arrow keys shown in their captions are
      // handled by Mainform_OnKeyDown.
      MenuStripAndToolbarUtils.MoveSonTreeLoc(0, -1);
    }

    private void menuItemSonTreeMoveDown_Click(object sender, EventArgs e)
    {
      MenuStripAndToolbarUtils.MoveSonTreeLoc(0, 1);
    }

    private void menuItemSonTreeMoveLeft_Click(object sender, EventArgs e)
    {
      MenuStripAndToolbarUtils.MoveSonTreeLoc(1, -1);
    }

    private void menuItemSonTreeMoveRight_Click(object sender, EventArgs e)
    {
      MenuStripAndToolbarUtils.MoveSonTreeLoc(1, 1);
    }

    private void Mainform_OnKeyDown(object sender, KeyEventArgs e)
    {
      // KeyPreview is set on the form, so keys arrive here before the focused control sees them.
      // Ctrl+arrow moves the sub-tree, but only while the selected node has the root type; other
      // keys and node types are ignored.
      int nSelNodeType = MenuStripAndToolbarUtils.GetCurrSelNodeType();
      if ((int)Constants.YtNodeType.YT_ROOT_NODE == nSelNodeType)
      {
        if (e.KeyCode==Keys.Up && e.Control)
        {//Up= 38
          
          MenuStripAndToolbarUtils.MoveSonTreeLoc(0,-1);
        }
        else if (e.KeyCode == Keys.Down && e.Control)
        {
          
          MenuStripAndToolbarUtils.MoveSonTreeLoc(0, 1);
        }
        else if (e.KeyCode == Keys.Left && e.Control)
        {
          
          MenuStripAndToolbarUtils.MoveSonTreeLoc(1, -1);
        }
        else if (e.KeyCode == Keys.Right && e.Control)
        {
          
          MenuStripAndToolbarUtils.MoveSonTreeLoc(1, 1);
        }
        
      }
    }


	}
}
