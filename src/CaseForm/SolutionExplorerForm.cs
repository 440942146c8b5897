/*
 * Runs the docked project explorer. It is a tree whose root node stands for the project and whose
 * child nodes stand for trees saved as files in the solution folder; each tree is known by a
 * numeric Index kept both in the node Tag and in the project XML at m_sPrjXmlPath. Mouse handlers
 * select nodes, set main-form menu states and attach context menus whose items call the add, open,
 * rename and delete handlers. Renames and deletes act in three places together: the file on disk,
 * the project XML, and any open WorkspaceForm with the same title. The XML helpers reload the file
 * on every call and keep no document between calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using pledit;
using pledit.FormToolUtils;
using pledit.DialogForm;
using WeifenLuo.WinFormsUI.Docking;
using pledit.ExplorerUtils;
using System.Xml;
using pledit.Config;

namespace pledit.CaseForm
{
    public partial class SolutionExplorerForm : DockContent
    {
        /// <summary>
        /// Set on every single click to the node under the cursor, so it is null after a click on
        /// empty space.
        /// </summary>
        public TreeNode m_tnSelectedNode;
        public int m_nDataMode;

        /// <summary>
        /// Full path of the project XML file that every XML helper below loads. It must be set
        /// before any of them runs, and the project rename in
        /// solutionExplorerTreeView_AfterLabelEdit moves it to the renamed file.
        /// </summary>
        public string m_sPrjXmlPath = "";
        /// <summary>
        /// Constructor
        /// </summary>
        public SolutionExplorerForm()
        {
            // The title is set after InitializeComponent, so this localized caption replaces the
            // designer's "SolutionExplorer" text.
            InitializeComponent();
            this.Text = "      工程";
        }

        #region 事件响应函数	
       


       /// <summary>
       /// 单击鼠标事件响应函数
       /// </summary>
       /// <param name="sender"></param>
       /// <param name="e"></param>
        private void solutionExplorerTreeView_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                // GetNodeAt uses client coordinates, which MouseEventArgs already gives, so no
                // conversion is needed.
                Point eventLocation = new Point(e.X, e.Y);
                TreeNode tn = this.solutionExplorerTreeView.GetNodeAt(eventLocation);

                // Tag is read as a number. Zero means the project root, and anything above zero is
                // a tree whose Index in the project XML is the same number. A click on empty space
                // gives a null node and the value 0.
                int nLeval = tn != null ? Convert.ToInt16(tn.Tag) : 0;
                // The field and the tree selection are both updated before the button test, so a
                // right click also moves the selection to the clicked node.
                this.m_tnSelectedNode = tn;
                this.solutionExplorerTreeView.SelectedNode = tn;
                if (tn != null)
                {
                    if (e.Button == MouseButtons.Right)
                    {
                        // The root gets the add-tree and rename items. Tree nodes get open, rename
                        // and delete, and all three act on the SelectedNode set above.
                        if (nLeval == 0)
                        {
                           // A fresh ContextMenuStrip is built on every right click and replaces
                           // whatever menu the node had before.
                           tn.ContextMenuStrip = createSolutionNodeContext();
                        }
                        else//file
                        {
                            tn.ContextMenuStrip = createFileNodeContext();
                        }
                    }
                    else if (e.Button == MouseButtons.Left)
                    {
                        this.solutionExplorerTreeView.SelectedNode = tn;

                        // Only the root has no parent, so a child node enables the tree-selection
                        // menu state and the root falls back to the open-project state.
                        if (tn.Parent != null)
                        {
                            ProjectInfo.Instance.mainForm.SetMenuState(Constants.YtOperation.YTSELECTTREE, 1);
                        }
                        else
                        {
                            ProjectInfo.Instance.mainForm.SetMenuState(Constants.YtOperation.YTOPENPROJECT, 0);
                        }
                        
                    }
                    // Runs for any mouse button once a node was hit, after the menu or menu-state
                    // work above.
                    MenuStripAndToolbarUtils.ClearAllSelLeaveNodeInTree();
                }
            }
            catch (Exception exc)
            {
                // Any exception in the handler is reported in a message box prefixed with the
                // handler name, and the form stays open.
                MessageBox.Show("solutionExplorerTreeView_MouseClick:" + exc.Message);
            }
        }


        /// <summary>
        /// Exposes the tree control so other code can fill or walk it directly.
        /// </summary>
        public TreeView getSolutionExplorerTreeView() { return solutionExplorerTreeView; }

        /// <summary>
        /// 建立解决方案上下文菜单
        /// </summary>
        /// <returns></returns>
        private ContextMenuStrip createSolutionNodeContext()
        {
            // Same items as createDirectoryNodeContext: add tree, then rename.
            return this.createContext();
        }

        /// <summary>
        /// 建立目录上下文菜单
        /// </summary>
        /// <returns></returns>
        private ContextMenuStrip createDirectoryNodeContext()
        {
            return this.createContext();
        }

        /// <summary>
        /// 创建文件菜单上下文
        /// </summary>
        /// <returns></returns>
        private ContextMenuStrip createFileNodeContext()
        {
            // Items appear in the order they are added: open, rename, delete.
            ContextMenuStrip cms = new ContextMenuStrip();
            this.createOpenContext(cms);
            this.createRenameContext(cms);
            this.createDelContext(cms);
            return cms;
        }

        /// <summary>
        /// 创建上下文
        /// </summary>
        /// <returns></returns>
        private ContextMenuStrip createContext()
        {
            // Add-tree first, then rename. Each create*Context helper appends to the strip it is
            // given and returns that same strip.
            ContextMenuStrip cms = new ContextMenuStrip();
            this.createFileContext(cms);
            this.createRenameContext(cms);
            return cms;
        }


        /// <summary>
        /// 创建创建子目录菜单
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        private ContextMenuStrip createFileContext(ContextMenuStrip context)
        {
            // Clicking this item runs AddNewFileNode, which places the new node under the
            // currently selected node.
            ToolStripMenuItem subFile = new ToolStripMenuItem("添加故障树");
            subFile.Click += new EventHandler(AddNewFile_Click);
            context.Items.Add(subFile);
            return context;
        }


        /// <summary>
        /// 创建删除菜单上下文
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        private ContextMenuStrip createDelContext(ContextMenuStrip context)
        {
            // The confirmation prompt lives in Delete_Click, so building this item deletes
            // nothing.
            ToolStripMenuItem delete = new ToolStripMenuItem("删除");
            delete.Click += new EventHandler(Delete_Click);
            context.Items.Add(delete);
            return context;
        }

        /// <summary>
        /// 创建重命名菜单上下文
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        private ContextMenuStrip createRenameContext(ContextMenuStrip context)
        {
            // Clicking this item puts the selected node into label editing, and the result is
            // checked in solutionExplorerTreeView_AfterLabelEdit.
            ToolStripMenuItem rename = new ToolStripMenuItem("重命名");
            rename.Click += new EventHandler(Rename_Click);
            context.Items.Add(rename);
            return context;
        }

        //打开
        private ContextMenuStrip createOpenContext(ContextMenuStrip context)
        {
            // Bound to OpenFile_Click, which builds the file path from the node text rather than
            // from the node Name.
            ToolStripMenuItem open = new ToolStripMenuItem("打开");
            open.Click += new EventHandler(OpenFile_Click);
            context.Items.Add(open);
            return context;
        }

        /// <summary>
        /// 创建分隔菜单上下文
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        private ContextMenuStrip createSeparatorContext(ContextMenuStrip context)
        {
            // Appends a visual separator only, with no click handler.
            ToolStripSeparator separator = new ToolStripSeparator();
            context.Items.Add(separator);
            return context;
        }

        /// <summary>
        /// 添加新文件菜单点击函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddNewFile_Click(object sender, System.EventArgs e)
        {
            // All of the work, including the dialog and the XML update, is done in AddNewFileNode.
            this.AddNewFileNode();
        }

        /// <summary>
        /// 删除菜单点击函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Delete_Click(object sender, System.EventArgs e)
        {
            // Works on SelectedNode. A right click has already moved the selection to the clicked
            // node before this menu opens.
            TreeNode tn = solutionExplorerTreeView.SelectedNode;
            string sNodeFileName = tn.Text;

            // The Index is read before the prompt so that DeleteFromPrj can find the matching
            // entry in the project XML after the node is gone.
            int nFileIndex = Convert.ToInt16(tn.Tag);

            if (MessageBox.Show("确认删除吗？", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                // The path is the solution folder, then the node text, then the file suffix. The
                // directory branch below uses this same suffixed path.
                string thePath = ProjectInfo.Instance.solutionFolder + "\\" + tn.Text + Constants.FILE_SUFFIX;
                if (tn.Tag.Equals(Constants.SolutionLevel.DIRECTORY))
                {
                    CEDirectory.RecursionDeleteDirectory(thePath);
                }
                else
                {
                    CEFile.DeleteFile(thePath);
                }
                
                // At most one workspace is closed: the first one whose title equals the node text.
                foreach(WorkspaceForm wsf in ProjectInfo.Instance.workspaceList)
                {
                    if (wsf.Text.Equals(tn.Text))
                    {
                        // The loop stops right after this removal, so the changed list is never
                        // enumerated again.
                        ProjectInfo.Instance.workspaceList.Remove(wsf);

                        wsf.Dispose();
                        break;
                    }
                }
                // The project XML is updated before the node is removed, while sNodeFileName and
                // nFileIndex still describe it.
                DeleteFromPrj(nFileIndex, sNodeFileName);

                tn.Remove();
            }
        }

        /// <summary>
        /// 重命名菜单点击函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Rename_Click(object sender, System.EventArgs e)
        {
            TreeNode tn = solutionExplorerTreeView.SelectedNode;
            // BeginEdit throws unless LabelEdit is true on the tree, so editing is turned on
            // first.
            solutionExplorerTreeView.LabelEdit = true;
            tn.BeginEdit();
        }

        /// <summary>
        /// 重命名菜单点击函数
        /// </summary>
        public void Rename()
        {
            // Public twin of Rename_Click for callers outside the context menu. It needs a
            // selected node, or tn is null.
            TreeNode tn = solutionExplorerTreeView.SelectedNode;
            solutionExplorerTreeView.LabelEdit = true;
            tn.BeginEdit();
        }

        /// <summary>
        /// 另存为典型模块
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveasPattern_Click(object sender, System.EventArgs e)
        {
            // Copies the file named by the node Name, which holds a full path, into the patternlib
            // folder under the application directory.
            TreeNode tn = solutionExplorerTreeView.SelectedNode;
            string sPatternPath = AppDomain.CurrentDomain.BaseDirectory;
            string sName = Path.GetFileNameWithoutExtension(tn.Name);
            // Example: a node Name ending in "Main" plus its suffix becomes BaseDirectory +
            // "patternlib\\Main" + PATTERN_SUFFIX.
            sPatternPath = sPatternPath + "patternlib\\" + sName + Constants.PATTERN_SUFFIX;
            // File.Copy without overwrite throws IOException when a pattern of that name already
            // exists.
            File.Copy(tn.Name, sPatternPath);
        }

        /// <summary>
        /// 打开菜单点击函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenFile_Click(object sender, System.EventArgs e)
        {
            TreeNode tn = this.solutionExplorerTreeView.SelectedNode;
            try
            {
                // The path is rebuilt from the solution folder and the node text, so it follows
                // renames that changed the label.
                String sPath = ProjectInfo.Instance.solutionFolder +"\\"+ tn.Text + Constants.FILE_SUFFIX;
                System.IO.FileInfo theFile = new FileInfo(sPath);

                int nFileIndex = 0;

                // FileInfo.Length throws when the file does not exist, so a missing file ends in
                // the catch below and nothing opens.
                if (theFile.Length != 0)
                {
                    nFileIndex = Convert.ToInt16(tn.Tag);
                    // A file with content is loaded through LoadFileFromPath together with its
                    // Index.
                    MenuStripAndToolbarUtils.LoadFileFromPath(sPath, nFileIndex);
                }
                else
                {
                    // An empty file has nothing to load, so a blank workspace is docked in its
                    // place. Unlike the double-click path, no existing workspace is reused here.
                    WorkspaceForm wsf = new WorkspaceForm();
                    wsf.Text = tn.Text;
                    wsf.Name = sPath;
                    wsf.m_nDataMode = ProjectInfo.Instance.m_nDataMode;
                    ProjectInfo.Instance.workspaceList.Add(wsf);
                    wsf.Show(ProjectInfo.Instance.mainForm.getDockPanel(), DockState.Document);
                }                
            }
            catch (Exception exc)
            {
                MessageBox.Show("OpenFile_Click:" + exc.Message);
            }
        }

        /// <summary>
        /// 添加根节点
        /// </summary>
        /// <param name="name"></param>
        public void AddRootNode(string name)
        {
            // The root node is built by TreeNodeUtils, and its Tag is expected to read as 0 in the
            // handlers above.
            TreeNodeUtils.CreateRootNode(this.solutionExplorerTreeView, name);
        }

        /// <summary>
        /// 获取配置文件中当前最大文件索引
        /// </summary>
        /// <returns></returns>
        public int GetCurrFileIndex()
        {
            // Starts at 0, so a project with no indexed children returns 0 and the first new tree
            // gets Index 1.
            int nCurrFileIndex = 0;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            // Clearing XmlResolver before Load stops the document from resolving external
            // resources such as a DTD.
            doc.Load(this.m_sPrjXmlPath);
            XmlNode ftaTreeNode = doc.SelectSingleNode("project");
            XmlNodeList nodelist = ftaTreeNode.ChildNodes;
            string sIndex;
            foreach (XmlNode node in nodelist)
            {
                // Each child of project is cast to XmlElement, so a comment or text child there
                // makes the cast throw.
                XmlElement ftaEle = (XmlElement)node;

                sIndex = ftaEle.GetAttribute("Index");

                // Children with no Index attribute give an empty string from GetAttribute and are
                // skipped.
                if (sIndex != null && sIndex!="")
                {
                    // Convert.ToInt16 throws OverflowException for values above 32767. Example:
                    // children with Index 1, 3 and 2 return 3.
                    int nIndex = Convert.ToInt16(sIndex);
                    if (nIndex > nCurrFileIndex)
                        nCurrFileIndex = nIndex;
                }
            }
            return nCurrFileIndex;
        }
    

        /// <summary>
        /// 添加新文件节点
        /// </summary>
        public void AddNewFileNode()
        {
            // The new Index is the largest one in the file plus one. Deleting the highest tree
            // lets its number be used again, for example 3 after deleting 3 leaves a maximum of 2.
            int nFileIndex = GetCurrFileIndex();
            NewFtaDlg newFtaDlg = new NewFtaDlg();
            // The dialog gets the project path, and m_bCreate and m_sFtaName carry its result
            // back.
            newFtaDlg.m_sPrjFilePath = this.m_sPrjXmlPath;
            newFtaDlg.ShowDialog();

            if (newFtaDlg.m_bCreate)
            {
                string sNewFtaName = newFtaDlg.m_sFtaName;
                // CreateFileNode attaches under the selected node, so the node right-clicked
                // before the menu opened becomes the parent.
                TreeNode ftaNode = TreeNodeUtils.CreateFileNode(this.solutionExplorerTreeView.SelectedNode, sNewFtaName, nFileIndex + 1);
                // The empty file is created at the new node's Name. An empty file is what the open
                // handlers treat as a new, blank tree.
                CEFile.CreateFile(ftaNode.Name);
                // Written last, after the node and the file exist. A failure here leaves both in
                // place without an XML entry.
                UpdatePrjCurrFileIndex(nFileIndex + 1, sNewFtaName);
            }
        }

        /// <summary>
        /// 更新配置文件的当前索引值
        /// </summary>
        /// <param name="nFileIndex"></param>
        public void UpdatePrjCurrFileIndex(int nFileIndex, string sFtaName)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(this.m_sPrjXmlPath);
            XmlNode projectNode = doc.SelectSingleNode("project");
            string sNewFileIndex = Convert.ToString(nFileIndex);

            XmlElement projectEle = (XmlElement)projectNode;
            // The project element's own Index attribute also records the latest index given out.
            projectEle.SetAttribute("Index", sNewFileIndex);

            // Example: index 4 with name "A" appends <FtaTree Index="4" Name="A"/> as the last
            // child of project.
            XmlNode fileNode = projectEle.AppendChild(doc.CreateElement("FtaTree"));
            XmlElement fileEle = (XmlElement)fileNode;
            fileEle.SetAttribute("Index", sNewFileIndex);
            fileEle.SetAttribute("Name", sFtaName);

            doc.Save(this.m_sPrjXmlPath);
        }

        /// <summary>
        /// 节点名称编辑完成时响应函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void solutionExplorerTreeView_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
        {
            // In AfterLabelEdit the node Text still holds the old label. The new one is only in
            // e.Label and is applied after the handler returns, unless CancelEdit is set.
            TreeNode editTn = e.Node;

            int nLength = 0;

            string sNewLabel = "";
            // Zero selects the project-rename branch. Any positive value renames the tree whose
            // project XML Index equals that Tag.
            int nLeval = Convert.ToInt16(editTn.Tag);

            int nIndex = 0;
            int endIndex = -1;
            string prjPathName = "";
            // e.Label is null when the user left the edit without changing the text; neither
            // branch runs and nothing is written.
            if (nLeval == 0 && e.Label != null)
            {
                sNewLabel = e.Label;

                if (sNewLabel.Length == 0)
                {
                    MessageBox.Show("名称不能为空!");
                    // An empty name cancels without calling BeginEdit, so the edit closes instead
                    // of reopening as it does for the checks below.
                    e.CancelEdit = true;
                    return;
                }

                // Any space rejects the name through the last else of this branch.
                endIndex = sNewLabel.IndexOf(' ');
                if (endIndex < 0)
                {
                    // Both the file-name and the path character sets are checked, because the
                    // label becomes part of a file name.
                    if (sNewLabel.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0
                        || sNewLabel.IndexOfAny(Path.GetInvalidPathChars()) >= 0)//判断文件名是否含有非法字符
                    {
                        MessageBox.Show("名称含有非法字符，请重新输入!");
                        e.CancelEdit = true;
                        // CancelEdit restores the old text, and BeginEdit reopens the editor so
                        // the user can try again right away.
                        editTn.BeginEdit();

                        return;
                    }
                    nLength = sNewLabel.Length;
                    // At most 30 characters, so 31 or more is refused.
                    if (nLength > 30)
                    {
                        MessageBox.Show("名称不能过长!");
                        e.CancelEdit = true;
                        editTn.BeginEdit();
                        return;
                    }

                    string prjPath1 = m_sPrjXmlPath;

                    // If the path has no backslash past its first character, nIndex is 0 or less.
                    // Then nothing is renamed and the new label is still accepted.
                    nIndex = prjPath1.LastIndexOf('\\');
                    if (nIndex > 0)
                    {
                        prjPathName = prjPath1.Substring(0, nIndex);

                        // The project file keeps its folder and gets the new label plus
                        // PROJECT_SUFFIX as its name.
                        string endPrjPath2 = prjPathName + "\\" + sNewLabel + Constants.PROJECT_SUFFIX;
                        if (!File.Exists(endPrjPath2))
                        {
                            CEFile.RenameFile(prjPath1, endPrjPath2);
                            // The field moves to the new file before UpdatePrjName runs, because
                            // that helper loads and saves m_sPrjXmlPath.
                            m_sPrjXmlPath = endPrjPath2;

                            UpdatePrjName(sNewLabel);

                            // The config is parsed again from the renamed file, so ProjectInfo's
                            // name and folder come from its contents rather than from the label.
                            ProjectConfig ci = ConfigUtils.ParseConfigFile(endPrjPath2);

                            ProjectInfo.Instance.solutionName = ci.Name;
                            ProjectInfo.Instance.solutionFolder = ci.PrjFolder;
                            ProjectInfo.Instance.prjFullPath = endPrjPath2;

                            foreach (WorkspaceForm wsf in ProjectInfo.Instance.workspaceList)
                            {
                                // Open workspaces are only repainted; their titles and paths stay
                                // as they were.
                                wsf.Refresh();
                            }
                        }
                        else
                        {
                            MessageBox.Show("已经存在同名节点，请更换！");
                            e.CancelEdit = true;
                            editTn.BeginEdit();
                            return;
                        }
                    }
                }
                else
                {
                    MessageBox.Show("名称修改失败！\r\n输入的节点名称中可能存在空格！");
                    e.CancelEdit = true;
                    editTn.BeginEdit();
                    return;
                }
            }
            else if((nLeval > 0)&& (e.Label != null))
            {
                string sEdit = e.Label;

                //非空

                nLength = sEdit.Length;
                // Same empty-name rule as the root branch: cancel without reopening the editor.
                if (nLength == 0)
                {
                    MessageBox.Show("名称不能为空!");
                    e.CancelEdit = true;
                    return;
                }

                //先检查这个名称可不可以用！
                endIndex = sEdit.IndexOf(' ');
                if (endIndex < 0)
                {
                    
                    if (sEdit.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || sEdit.IndexOfAny(Path.GetInvalidPathChars()) >= 0)//判断文件名是否含有非法字符
                    {
                        MessageBox.Show("名称含有非法字符，请重新输入!");
                        e.CancelEdit = true;
                        editTn.BeginEdit();

                        return;
                    }
                    nLength = sEdit.Length;
                    if (nLength > 30)
                    {
                        MessageBox.Show("名称不能过长!");
                        e.CancelEdit = true;
                        editTn.BeginEdit();
                        return;
                    }

                    //修改磁盘文件的名称
                    nIndex = m_sPrjXmlPath.LastIndexOf('\\');
                    if (nIndex > 0)
                    {
                        prjPathName = m_sPrjXmlPath.Substring(0, nIndex);
                        // The current file name comes from the project XML by Index, not from the
                        // node text, so the disk rename follows what the project file says.
                        string sOldNode = GetNodeNameByIndexFromPrjFile(nLeval, m_sPrjXmlPath);

                        // Both paths sit in the project XML's folder. The node Name set below uses
                        // ProjectInfo's solutionFolder instead.
                        string oldName = prjPathName + "\\" + sOldNode + Constants.FILE_SUFFIX;

                        string newFilename = prjPathName + "\\" + sEdit + Constants.FILE_SUFFIX;

                        // Giving back the same name skips the disk, the XML and the workspaces,
                        // and the label is simply accepted.
                        if (oldName != newFilename)
                        {
                            if (!File.Exists(newFilename))
                            {
                                int nRenamed = CEFile.RenameFile(oldName, newFilename);
                                // Only a successful rename updates the XML, the node path, the
                                // active-tree name and the open workspaces. Any other result
                                // cancels and reopens the editor.
                                if (nRenamed == UtilsConstants.SUCC)
                                {
                                    UpdateFtaNameInPrjFile(nLeval, sEdit, m_sPrjXmlPath);

                                    // The node Name keeps the full file path, which OpenFirstTree
                                    // and DeleteSelectTree use directly.
                                    editTn.Name = ProjectInfo.Instance.solutionFolder + "\\" + e.Label + Constants.FILE_SUFFIX; ;

                                    // The active-tree name follows the rename only when it pointed
                                    // at the old file name.
                                    if (ProjectInfo.Instance.m_sCurrActivedTreeName == sOldNode)
                                    {
                                        ProjectInfo.Instance.m_sCurrActivedTreeName = sEdit;
                                    }

                                    foreach (WorkspaceForm wsf in ProjectInfo.Instance.workspaceList)
                                    {
                                        // editTn.Text is still the old label here, so this finds
                                        // workspaces opened under the old name and moves them to
                                        // the new title and path.
                                        if (wsf.Text.Equals(editTn.Text))
                                        {
                                            wsf.Text = e.Label;
                                            wsf.Name = ProjectInfo.Instance.solutionFolder + "\\" + wsf.Text + Constants.FILE_SUFFIX;
                                            wsf.Refresh();
                                        }
                                    }
                                }
                                else
                                {
                                    MessageBox.Show("名称修改失败！\r\n输入的节点名称中可能存在空格能不被允许的字符！");
                                    e.CancelEdit = true;
                                    editTn.BeginEdit();

                                    return;
                                }
                            }
                            else
                            {
                                MessageBox.Show("已经存在同名节点，请更换！");

                                e.CancelEdit = true;
                                editTn.BeginEdit();
                                return;
                            }
                        }
                    }
                }
                else
                {
                    // Unlike the other failures, this one does not return, but it is the last
                    // statement of the handler.
                    MessageBox.Show("名称修改失败！\r\n输入的节点名称中可能存在空格！");
                    e.CancelEdit = true;
                    editTn.BeginEdit();
                }
            }
        }

        /// <summary>
        /// 鼠标双击响应函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void solutionExplorerTreeView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                Point eventLocation = new Point(e.X, e.Y);
                // The double-clicked node becomes the selection even when it is null, which clears
                // it.
                TreeNode tn = this.solutionExplorerTreeView.GetNodeAt(eventLocation);
                solutionExplorerTreeView.SelectedNode = tn;
                if (tn != null)
                {
                    int nLeval = Convert.ToInt16(tn.Tag);
                    // The root (0) opens nothing, but the menu state below is still set.
                    if (nLeval > 0)
                    {
                        String sPath = ProjectInfo.Instance.solutionFolder + "\\" + tn.Text + Constants.FILE_SUFFIX;

                        System.IO.FileInfo theFile = new FileInfo(sPath);

                        // File.Exists is checked first, and && stops evaluation, so Length is
                        // never read for a missing file.
                        if ((File.Exists(sPath)) && (theFile.Length != 0))
                        {
                            MenuStripAndToolbarUtils.LoadFileFromPath(sPath, nLeval);
                        }
                        else
                        {
                            if ((File.Exists(sPath)) && (theFile.Length == 0))
                            {
                                // An existing empty file whose workspace is already open, matched
                                // by full path in Name, is shown again instead of opening a second
                                // copy. The early return also skips the menu-state call.
                                foreach (WorkspaceForm wf in ProjectInfo.Instance.workspaceList)
                                {
                                    if (wf.Name.Equals(sPath))
                                    {
                                        wf.Show(ProjectInfo.Instance.mainForm.getDockPanel(), DockState.Document);
                                        return;
                                    }
                                }

                                WorkspaceForm wsf2 = new WorkspaceForm();
                                wsf2.Text = tn.Text;
                                wsf2.Name = sPath;
                                wsf2.WorkspaceCaseFlow.MultiSel = false;
                                wsf2.m_nDataMode = ProjectInfo.Instance.m_nDataMode;
                                // Only the empty-file case sets link style and file index from the
                                // Index. A missing file gets a workspace without them.
                                wsf2.m_lsLinkStyle = MenuStripAndToolbarUtils.GetLineStyleByFileIndex(nLeval);
                                wsf2.m_nFileIndex = Convert.ToInt16(tn.Tag);

                                ProjectInfo.Instance.workspaceList.Add(wsf2);
                                wsf2.Show(ProjectInfo.Instance.mainForm.getDockPanel(), DockState.Document);       
                            }
                            else
                            {
                                WorkspaceForm wsf2 = new WorkspaceForm();
                                wsf2.Text = tn.Text;
                                wsf2.Name = sPath;
                                wsf2.WorkspaceCaseFlow.MultiSel = false;
                                wsf2.m_nDataMode = ProjectInfo.Instance.m_nDataMode;

                                ProjectInfo.Instance.workspaceList.Add(wsf2);
                                wsf2.Show(ProjectInfo.Instance.mainForm.getDockPanel(), DockState.Document);
                            }
                        }
                    }
                }
                // Reached after loading or creating a workspace, and also after a double click on
                // the root or on empty space.
                ProjectInfo.Instance.mainForm.SetMenuState(Constants.YtOperation.YTOPENTREE, 1);

            }
            catch (Exception exc)
            {
                MessageBox.Show("solutionExplorerTreeView_MouseDoubleClick:" + exc.Message);
            }
        }

        /// <summary>
        /// Acts only when the tree has exactly one root with at least one child, and opens the
        /// first child.
        /// </summary>
        public void OpenFirstTree()
        {
            int nRootCount = this.solutionExplorerTreeView.Nodes.Count;
            if (nRootCount == 1)
            {
                TreeNode rootNode = this.solutionExplorerTreeView.Nodes[0];
                int nLeval = 0;
                nRootCount = rootNode.Nodes.Count;
                if (nRootCount>0)
                {
                    try
                    {
                        TreeNode tn = rootNode.Nodes[0];
                    
                        // Uses the node Name as the full path, unlike the double-click handler,
                        // which rebuilds the path from the node text.
                        System.IO.FileInfo theFile = new FileInfo(tn.Name);
                        nLeval = Convert.ToInt16(tn.Tag);

                        solutionExplorerTreeView.SelectedNode = tn;

                        if ((File.Exists(tn.Name)) && (theFile.Length != 0))
                        {
                            MenuStripAndToolbarUtils.LoadFileFromPath(tn.Name, nLeval);
                        }
                        else
                        {
                            if ((File.Exists(tn.Name)) && (theFile.Length == 0))
                            {
                                foreach (WorkspaceForm wf in ProjectInfo.Instance.workspaceList)
                                {
                                    if (wf.Name.Equals(tn.Name))
                                    {
                                        wf.Show(ProjectInfo.Instance.mainForm.getDockPanel(), DockState.Document);
                                        // Returning here skips both menu-state calls at the end of
                                        // the try block.
                                        return;
                                    }
                                }

                                WorkspaceForm wsf2 = new WorkspaceForm();
                                wsf2.Text = tn.Text;
                                wsf2.Name = tn.Name;
                                wsf2.WorkspaceCaseFlow.MultiSel = false;
                                wsf2.m_nDataMode = ProjectInfo.Instance.m_nDataMode;
                                wsf2.m_lsLinkStyle = MenuStripAndToolbarUtils.GetLineStyleByFileIndex(nLeval);
                                wsf2.m_nFileIndex = nLeval;

                                ProjectInfo.Instance.workspaceList.Add(wsf2);

                                wsf2.Show(ProjectInfo.Instance.mainForm.getDockPanel(), DockState.Document);
                            }
                            else
                            {
                                WorkspaceForm wsf2 = new WorkspaceForm();
                                wsf2.Text = tn.Text;
                                wsf2.Name = tn.Name;
                                wsf2.WorkspaceCaseFlow.MultiSel = false;
                                wsf2.m_nDataMode = ProjectInfo.Instance.m_nDataMode;

                                ProjectInfo.Instance.workspaceList.Add(wsf2);

                                wsf2.Show(ProjectInfo.Instance.mainForm.getDockPanel(), DockState.Document);
                            }
                        }
                        // Both the open-tree and select-tree states are turned on, because the
                        // first tree is now open and selected.
                        ProjectInfo.Instance.mainForm.SetMenuState(Constants.YtOperation.YTOPENTREE, 1);  
                        ProjectInfo.Instance.mainForm.SetMenuState(Constants.YtOperation.YTSELECTTREE, 1);             
                    }
                    catch (Exception exc)
                    {
                        // The message uses the OpenFile_Click prefix even though the failure
                        // happened in this method.
                        MessageBox.Show("OpenFile_Click:" + exc.Message);
                    }
                }
            }
        }


        /// <summary>
        /// Opens the selected node the same way a double click does, but without the root check. A
        /// null selection ends in the catch.
        /// </summary>
        public void OpenSelectedTree()
        {
            try
            {
                TreeNode tn = this.solutionExplorerTreeView.SelectedNode;
                // No test for 0, so the root node is also treated as a tree file named after its
                // text.
                int nLeval = Convert.ToInt16(tn.Tag);

                {
                    String sPath = ProjectInfo.Instance.solutionFolder + "\\" + tn.Text + Constants.FILE_SUFFIX;
                    System.IO.FileInfo theFile = new FileInfo(sPath);

                    if ((File.Exists(sPath)) && (theFile.Length != 0))
                    {
                        MenuStripAndToolbarUtils.LoadFileFromPath(sPath, nLeval);
                    }
                    else
                    {
                        if ((File.Exists(sPath)) && (theFile.Length == 0))
                        {
                            foreach (WorkspaceForm wf in ProjectInfo.Instance.workspaceList)
                            {
                                if (wf.Name.Equals(sPath))
                                {
                                    wf.Show(ProjectInfo.Instance.mainForm.getDockPanel(), DockState.Document);
                                    return;
                                }
                            }

                            WorkspaceForm wsf2 = new WorkspaceForm();
                            wsf2.Text = tn.Text;
                            wsf2.Name = sPath;
                            wsf2.WorkspaceCaseFlow.MultiSel = false;
                            wsf2.m_nDataMode = ProjectInfo.Instance.m_nDataMode;
                            wsf2.m_lsLinkStyle = MenuStripAndToolbarUtils.GetLineStyleByFileIndex(nLeval);
                            wsf2.m_nFileIndex = nLeval;

                            ProjectInfo.Instance.workspaceList.Add(wsf2);

                            wsf2.Show(ProjectInfo.Instance.mainForm.getDockPanel(), DockState.Document);
                        }
                        else
                        {
                            WorkspaceForm wsf2 = new WorkspaceForm();
                            wsf2.Text = tn.Text;
                            wsf2.Name = sPath;
                            wsf2.WorkspaceCaseFlow.MultiSel = false;
                            wsf2.m_nDataMode = ProjectInfo.Instance.m_nDataMode;

                            ProjectInfo.Instance.workspaceList.Add(wsf2);
                            wsf2.Show(ProjectInfo.Instance.mainForm.getDockPanel(), DockState.Document);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show("OpenFile_Click:" + exc.Message);
            }
        }

        /// <summary>
        /// Returns true only after the user confirms and the file, workspace, XML entry and node
        /// have all been handled. No selection or a No answer returns false.
        /// </summary>
        public bool DeleteSelectTree()
        {
            bool bDeleteSucc =false;
            string sName = "";
            int nLeval=-1;
            TreeNode tn = solutionExplorerTreeView.SelectedNode;

           

            if (tn != null)
            {
                string sNodeFileName = tn.Text;
                // Tag holds the Index that DeleteFromPrj looks up in the project XML.
                nLeval = Convert.ToInt16(tn.Tag);
                sName = "确认删除名称为《" + sNodeFileName + "》的故障树吗？";

                if (MessageBox.Show(sName, "提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                        // Deletes the path stored in the node Name, not a path rebuilt from the
                        // text as Delete_Click does.
                        CEFile.DeleteFile(tn.Name);
                        foreach (WorkspaceForm wsf in ProjectInfo.Instance.workspaceList)
                        {
                            if (wsf.Text.Equals(tn.Text))
                            {
                                ProjectInfo.Instance.workspaceList.Remove(wsf);

                                wsf.Dispose();
                                break;
                            }
                        }

                        DeleteFromPrj(nLeval, sNodeFileName);
                    tn.Remove();
                    // Clearing the selection and the open-tree state keeps the toolbar from acting
                    // on the removed node.
                    solutionExplorerTreeView.SelectedNode = null;

                    ProjectInfo.Instance.mainForm.SetMenuState(Constants.YtOperation.YTOPENTREE, 0);

                    bDeleteSucc = true;
                }
            }
            else
            {
                MessageBox.Show("请在窗口右侧的工程导航树种用鼠标点击要删除的故障树节点，\r\n然后在工具条上点击“删除”按钮！");
            }

            return bDeleteSucc;
        }

        public int GetTreeCount()
        {
            // Example: a root with three tree children counts 4 nodes, minus 1 for the root,
            // giving 3. An empty tree gives -1.
            int nTreeCount = 0;
            // Every node below the project root is a tree.
            nTreeCount = solutionExplorerTreeView.GetNodeCount(true) - 1;
          

            return nTreeCount;
        }

        /// <summary>
        /// 修改故障树配置文件中的工程名称
        /// </summary>
        /// <param name="sNewPrjName"></param>
        private void UpdatePrjName(string sNewPrjName)
        {
            // Needs a project/name element. SelectSingleNode returns null without one, and setting
            // InnerText then throws.
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(this.m_sPrjXmlPath);
            XmlNode ftaTreeNode = doc.SelectSingleNode("project/name");
            ftaTreeNode.InnerText = sNewPrjName;
            doc.Save(this.m_sPrjXmlPath);
        }

        /// <summary>
        /// 更改工程文件配置索引号为nNodeFileIndex的故障树节点的名称为sNewFtaName
        /// </summary>
        /// <param name="nNodeFileIndex"></param>
        /// <param name="sNewFtaName"></param>
        private void UpdateFtaNameInPrjFile(int nNodeFileIndex, string sNewFtaName,string sPrjPath)
        {
            // Loads sPrjPath but saves to m_sPrjXmlPath. The only call here passes m_sPrjXmlPath,
            // so both are the same file.
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(sPrjPath);
            string sNewFileIndex = "";

            XmlNode ftaTreeNode = doc.SelectSingleNode("project");
            int nIndex = -1;

            XmlElement projectEle = (XmlElement)ftaTreeNode;
            // The project element's Index attribute is cleared in memory and written out with the
            // rename when a match is found.
            projectEle.SetAttribute("Index", sNewFileIndex);

            XmlNodeList nodelist = ftaTreeNode.ChildNodes;
            bool bUpdateSucc = false;
            foreach (XmlNode node in nodelist)
            {
                XmlElement ftaEle = (XmlElement)node;

                sNewFileIndex = ftaEle.GetAttribute("Index");

                if (sNewFileIndex != null && sNewFileIndex != "")
                {
                    nIndex = Convert.ToInt16(sNewFileIndex);
                    // Only the first child whose Index equals nNodeFileIndex gets the new Name.
                    if (nIndex == nNodeFileIndex)
                    {
                        ftaEle.SetAttribute("Name", sNewFtaName);
                        bUpdateSucc = true;
                        break;
                    }
                }
            }
            // With no match, nothing is saved and the file on disk is unchanged.
            if (bUpdateSucc)
            {
                doc.Save(this.m_sPrjXmlPath);
            }
        }

        /// <summary>
        /// 从配置文件中删
        /// </summary>
        /// <param name="nFileIndex"></param>
        /// <param name="sFtaName"></param>
        public void DeleteFromPrj(int nFileIndex, string sFtaName)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(this.m_sPrjXmlPath);
            
          
            string sNewFileIndex = "";

            bool bUpdateSucc = false;
            XmlNode ftaTreeNode = doc.SelectSingleNode("project");
            int nIndex = -1;

            XmlElement projectEle = (XmlElement)ftaTreeNode;
            sNewFileIndex = Convert.ToString(nFileIndex);
            // The project Index attribute is set to the deleted tree's number, and this is saved
            // whenever a matching child is removed.
            projectEle.SetAttribute("Index", sNewFileIndex);

            XmlNodeList nodelist = ftaTreeNode.ChildNodes;
            foreach (XmlNode node in nodelist)
            {
                XmlElement ftaEle = (XmlElement)node;

                sNewFileIndex = ftaEle.GetAttribute("Index");

                if (sNewFileIndex != null && sNewFileIndex != "")
                {
                    nIndex = Convert.ToInt16(sNewFileIndex);
                    if (nIndex == nFileIndex)
                    {
                        // Removing during the foreach is followed straight away by break, so the
                        // changed child list is not enumerated further.
                        ftaTreeNode.RemoveChild(node);
                        bUpdateSucc = true;
                        break;
                    }
                }
            }
            if (bUpdateSucc)
            {
                doc.Save(this.m_sPrjXmlPath);
            }
        }

        /// <summary>
        /// Returns the Name attribute of the first child whose Index matches, or "" when none does.
        /// The document is never saved.
        /// </summary>
        private string GetNodeNameByIndexFromPrjFile(int nNodeFileIndex,string sPrjPath)
        {
            string sOldNodeName = "";

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(sPrjPath);
            string sNewFileIndex = "";

            XmlNode ftaTreeNode = doc.SelectSingleNode("project");
            int nIndex = -1;

            XmlElement projectEle = (XmlElement)ftaTreeNode;
            // This change stays in the in-memory copy only, because the method never saves the
            // document.
            projectEle.SetAttribute("Index", sNewFileIndex);

            XmlNodeList nodelist = ftaTreeNode.ChildNodes;
            foreach (XmlNode node in nodelist)
            {
                XmlElement ftaEle = (XmlElement)node;

                sNewFileIndex = ftaEle.GetAttribute("Index");

                if (sNewFileIndex != null && sNewFileIndex != "")
                {
                    // Example: children Index 1 "A" and Index 2 "B" with nNodeFileIndex 2 return
                    // "B".
                    nIndex = Convert.ToInt16(sNewFileIndex);
                    if (nIndex == nNodeFileIndex)
                    {
                        sOldNodeName = ftaEle.GetAttribute("Name");
                        break;
                    }
                }
            }

            // An empty result makes the rename handler build an old file name made of the suffix
            // alone.
            return sOldNodeName;
        }

        #endregion
    }
}
