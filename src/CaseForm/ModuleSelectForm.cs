/*
 * Shows a dialog where the user picks a module from the project tree and previews its diagram. On
 * load it reads the project config from the current solution, fills the tree, and adds the diagram
 * control. If a module name was set beforehand, it also opens that module. Double-clicking a
 * module node with a non-empty file loads that file's XML into the diagram, records the file path
 * and name, and recolours the nodes. Call the setters before the form is shown, because Load reads
 * the module name and the recolouring reads the node type. After the dialog closes, callers read
 * m_strModuleFilePath and GetModuleName.
 */
using System;
using System.Windows.Forms;
using Alrerel.Graph;
using System.Xml;

namespace pledit.CaseForm
{
    public class ModuleSelectForm : System.Windows.Forms.Form
    {
        #region member vars
        /// <summary>
        /// Diagram control that displays the selected module. It is only placed on the form by
        /// InitEnv, and each file load replaces its content.
        /// </summary>
        private pledit.Flow.CaseFlow moduleCaseFlow = new pledit.Flow.CaseFlow();

        private String m_prjPath;
        /// <summary>
        /// Chooses which node tooltip ResetColors paints red: 1 for Goal, 2 for Context, 3 for
        /// Solution.
        /// </summary>
        private Int32 m_nNodeType;
        private String m_strModuleIden;
        private Alrerel.Graph.Node m_ndTobeUsed;
        /// <summary>
        /// Set by RecursiveFindSpecNode to the first tree node whose file name matches the
        /// requested module.
        /// </summary>
        private TreeNode m_tndModule;
        private String m_strModuleName;
        /// <summary>
        /// Load overwrites this with the root it builds, so a value passed to setTreeRoot before
        /// loading is replaced.
        /// </summary>
        private TreeNode m_tvRoot;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Stays empty until a module is double-clicked. btnConfirm_Click refuses to close while it
        /// is empty.
        /// </summary>
        public String m_strModuleFilePath;
        #endregion

        #region BASE
        public ModuleSelectForm()
        {
            m_strModuleName = "";
            m_strModuleFilePath = "";
            InitializeComponent();
        }
       
        public void setProjPath(String prjPath)
        {
            this.m_prjPath = prjPath;
        }


        public void setModuleName(String strModuleName)
        {
            this.m_strModuleName = strModuleName;
        }

        public void setNodeType(Int32 nType)
        {
            this.m_nNodeType = nType;
        }

        public void setTreeRoot(TreeNode ndRoot)
        {
            this.m_tvRoot = ndRoot;
        }
        #endregion

        #region FORM EVENTS
        private void ModuleSelectForm_Load(object sender, EventArgs e)
        {
            TreeNode ndRoot;
            // The path is made as solutionPath\name\name plus the suffix, e.g. solutionPath "D:\w"
            // and name "demo" give "D:\w\demo\demo" followed by PROJECT_SUFFIX.
            String strPrjFilePath = pledit.ProjectInfo.ProjectInfo.Instance.solutionPath+"\\"+
                pledit.ProjectInfo.ProjectInfo.Instance.solutionName+"\\"+
                pledit.ProjectInfo.ProjectInfo.Instance.solutionName + Constants.PROJECT_SUFFIX;

            pledit.Config.ProjectConfig prjConfig = pledit.Config.ConfigUtils.ParseConfigFile(strPrjFilePath);
           
                ndRoot = pledit.FormToolUtils.MenuStripAndToolbarUtils.LoadModuleProjectFromPath(prjConfig, this.trvPrjModule);

                this.m_tvRoot = ndRoot;
           

            InitEnv();
            // A preset module only fills the diagram. It does not set m_strModuleFilePath, so the
            // user still has to double-click before Confirm will close the form.
            if (this.m_strModuleName != "")
            {
                this.openSpecialModule(this.m_strModuleName);
            }
        }

        private void openSpecialModule(String mdName)
        {
            Boolean bFlag = false;
            bFlag = this.RecursiveFindSpecNode(this.m_tvRoot, mdName);
            // The search matches on file name only, so this also checks that the matched node is
            // tagged as a module before reading its file.
            if (bFlag && m_tndModule != null && m_tndModule.Tag.Equals(Constants.SolutionLevel.MODULE))
            {
                System.IO.FileInfo fInfo = new System.IO.FileInfo(this.m_tndModule.Name);
                if (System.IO.File.Exists(m_tndModule.Name) && fInfo.Length != 0)
                {
                    XmlTextReader reader = new XmlTextReader(m_tndModule.Name);
                    reader.WhitespaceHandling = WhitespaceHandling.None;
                    this.moduleCaseFlow.ReadXml(reader);
                    reader.Close();
                    this.moduleCaseFlow.SetChangedFlag(false);
                    ResetColors();
                }
            }
        }


        /// <summary>
        /// Depth-first search over the children of ndPara using FirstNode/NextNode. Each node's
        /// Name is treated as a file path and compared without its extension, e.g. "C:\p\m1.xml"
        /// matches "m1". The first match wins and stops the search.
        /// </summary>
        private Boolean RecursiveFindSpecNode(TreeNode ndPara, String mdName)
        {
            TreeNode tnd;
            Int32 nCnt;
            Boolean bFlag = false;
            String strModuleName;
            tnd = ndPara.FirstNode;
            nCnt = ndPara.Nodes.Count;
            for (Int32 i = 0; i < nCnt; i++)
            {
                strModuleName = System.IO.Path.GetFileNameWithoutExtension(tnd.Name);
                if (strModuleName == mdName)
                {
                    bFlag = true;
                    this.m_tndModule = tnd;
                }
                else if (tnd.Nodes.Count > 0)
                {
                    // A failed subtree search returns false, so the loop moves on to the next
                    // sibling.
                    bFlag = this.RecursiveFindSpecNode(tnd, mdName);
                }
                tnd = tnd.NextNode;
                if (bFlag)
                {
                    break;
                }
            }
            return bFlag;
        }

        private void InitEnv()
        {
            this.moduleCaseFlow.AutoScroll = true;
            // Puts the diagram to the right of the tree. The tree ends at x=150 (12+138), and the
            // diagram starts at 160.
            System.Drawing.Size curFSize = new System.Drawing.Size(500, 400);
            System.Drawing.Point curFLocation = new System.Drawing.Point(160, 25);
            this.moduleCaseFlow.Size = curFSize;
            this.moduleCaseFlow.Location = curFLocation;
            this.moduleCaseFlow.BackColor = System.Drawing.SystemColors.Window;

            this.moduleCaseFlow.AllowDrop = true;
            this.Controls.Add(this.moduleCaseFlow);
            // The double-click handler is attached here and not in the designer code, so it only
            // takes effect after Load has run InitEnv.
            this.trvPrjModule.MouseDoubleClick += new MouseEventHandler(trvPrjModule_MouseDoubleClick);


        }

        private void trvPrjModule_MouseDoubleClick(object sender, MouseEventArgs e)
        {

            System.Drawing.Point curPoint = new System.Drawing.Point(e.X, e.Y);
            // Maps the mouse position to a node. A click on empty space gives null, which exits
            // before anything is loaded.
            TreeNode curNode = this.trvPrjModule.GetNodeAt(curPoint);
            trvPrjModule.SelectedNode = curNode;
            if (curNode == null)
            {
                return;
            }
         
            if (curNode != null && curNode.Tag.Equals(Constants.SolutionLevel.MODULE))
            {
                System.IO.FileInfo fInfo = new System.IO.FileInfo(curNode.Name);
                if (System.IO.File.Exists(curNode.Name) && fInfo.Length != 0)
                {
                    // This is set together with the file path, only for a module that is loaded.
                    this.m_strModuleIden = System.IO.Path.GetFileNameWithoutExtension(curNode.Name);
                    this.m_strModuleFilePath = curNode.Name;
                    XmlTextReader reader = new XmlTextReader(curNode.Name);
                    reader.WhitespaceHandling = WhitespaceHandling.None;
                    this.moduleCaseFlow.ReadXml(reader);
                    reader.Close();
                    // Clearing the changed flag right after ReadXml marks the freshly loaded
                    // diagram as unmodified.
                    this.moduleCaseFlow.SetChangedFlag(false);
                    ResetColors();
                }
            }
        }

        /// <summary>
        /// Recolours after each load. Nodes with other tooltips turn black. A Goal, Context or
        /// Solution node that does not match m_nNodeType keeps the colour it had in the file.
        /// </summary>
        private void ResetColors()
        {
            Alrerel.Graph.Node nd;
            foreach (object obj in this.moduleCaseFlow.Nodes)
            {
                if (obj is Alrerel.Graph.Node)
                {
                    nd = (Alrerel.Graph.Node)obj;
                    switch (nd.Tooltip)
                    {
                        case "Goal":
                            if (this.m_nNodeType == 1)
                            {
                                nd.DrawColor = System.Drawing.Color.Red;
                            }
                            break;
                        case "Context":
                            if (this.m_nNodeType == 2)
                            {
                                nd.DrawColor = System.Drawing.Color.Red;
                            }
                            break;
                        case "Solution":
                            if (this.m_nNodeType == 3)
                            {
                                nd.DrawColor = System.Drawing.Color.Red;
                            }
                            break;
                        default:
                            nd.DrawColor = System.Drawing.Color.Black;
                            break;
                    }
                }
            }
        }
        private void btnConfirm_Click(object sender, EventArgs e)
        {
            // With nothing picked, this shows a message box and keeps the dialog open.
            if (this.m_strModuleFilePath == "")
            {
                MessageBox.Show("没有选中的模块，请在左边模块列表中双击选中模块！");
                return;
            }
            this.Close();
        }
        public Alrerel.Graph.Node GetUsefulNode()
        {
            return this.m_ndTobeUsed;
        }
        public String GetModuleName()
        {
            return this.m_strModuleIden;
        }

        /// <summary>
        /// Closes without clearing m_strModuleFilePath, so a module double-clicked earlier stays
        /// readable by the caller.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion


        #region Dispose Vars
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases designer components only when called from Dispose(), not from the
            // finalizer.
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
            this.label1 = new System.Windows.Forms.Label();
            this.trvPrjModule = new System.Windows.Forms.TreeView();
            this.btnConfirm = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(28, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "模块选择";
            // 
            // trvPrjModule
            // 
            this.trvPrjModule.Location = new System.Drawing.Point(12, 30);
            this.trvPrjModule.Name = "trvPrjModule";
            this.trvPrjModule.Size = new System.Drawing.Size(138, 415);
            this.trvPrjModule.TabIndex = 3;
            // 
            // btnConfirm
            // 
            this.btnConfirm.Location = new System.Drawing.Point(251, 430);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new System.Drawing.Size(75, 23);
            this.btnConfirm.TabIndex = 4;
            this.btnConfirm.Text = "确定";
            this.btnConfirm.UseVisualStyleBackColor = true;
            this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(388, 431);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(388, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 6;
            this.label2.Text = "模块结构图";
            // 
            // ModuleSelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(663, 457);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnConfirm);
            this.Controls.Add(this.trvPrjModule);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.Name = "ModuleSelectForm";
            this.Text = "模块内容选择";
            this.Load += new System.EventHandler(this.ModuleSelectForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Node Name holds the module file path and Tag holds the solution level. Both loading
        /// paths depend on these.
        /// </summary>
        private TreeView trvPrjModule;
        private Button btnConfirm;
        private Button btnCancel;
        private Label label2;

        #endregion
        #endregion
    }
}
