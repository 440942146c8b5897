/*
 * Shows a project's expressions as a tree in a dockable panel, with one project node and one child
 * node per expression file. Each expression opens in a workspace document form, and these forms
 * are shared with the rest of the program through ExpProjectInfo.Instance.workspaceList. Clicks
 * select a node and set the main form's menu state, and right-clicks attach a context menu whose
 * items add, open, rename or delete expressions. Double-clicks and the Open* methods reuse a
 * matching open form when there is one; otherwise they load the file or create a blank form.
 * Renaming checks the typed label, renames the file on disk and updates any matching forms.
 * m_tnRootNode must be set by AddRootNode or LoadOldExpTreeByExpDataList before nodes are added or
 * counted, and m_sPrjFolder and m_sPrjXmlPath tell the handlers where the files are.
 */
using Alrerel.Graph;
using pledit.ExplorerUtils;
using pledit.FormToolUtils;
using pledit.Config;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using WeifenLuo.WinFormsUI.Docking;
using System.Drawing;

namespace pledit.CaseForm
{
    /// <summary>
    /// Hosted as dockable content; InitializeComponent turns its close button off, so this panel
    /// stays open while workspace documents open and close.
    /// </summary>
    public class ExpSolutionExplorerForm : DockContent
    {
        private IContainer components;
        /// <summary>
        /// Folder holding the expression files; the double-click, rename, delete and open handlers
        /// build paths as this folder + "\" + node text + suffix, so it must be set before they
        /// run.
        /// </summary>
        public string m_sPrjFolder = "";
        /// <summary>
        /// Read only by AddNewFile_Click: when it is JUDGE, a second expression under the root is
        /// refused.
        /// </summary>
        public Constants.NodeTag m_ntCurrNodeType = Constants.NodeTag.PROCESS;
        /// <summary>
        /// Set on every click to the node under the mouse, or to null when the click hits empty
        /// space.
        /// </summary>
        public TreeNode m_tnSelectedNode;
        /// <summary>
        /// Project node whose direct children are the expressions; AddNewFileNode, GetNewFileName,
        /// GetExpCount and GetExpNameList all read it.
        /// </summary>
        public TreeNode m_tnRootNode;
        public int m_nDataMode;
        /// <summary>
        /// Path of the project XML file; the project rename takes its folder from the text before
        /// the last backslash, and UpdatePrjName writes the new name into this file.
        /// </summary>
        public string m_sPrjXmlPath = "123";
        private TreeView solutionExplorerTreeView;
        private ImageList explorerImageList;

        public ExpSolutionExplorerForm()
        {
            this.InitializeComponent();
            this.Text = "      工程";
        }

        /// <summary>
        /// Selects the clicked node, then reacts by button: right builds a context menu, left
        /// updates the main form's menu state.
        /// </summary>
        private void solutionExplorerTreeView_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                Point p = new Point(e.X, e.Y);
                
                TreeNode tn = solutionExplorerTreeView.GetNodeAt(p);
                // The Tag is turned into a number so it can be compared with SolutionLevel values;
                // Convert.ToInt16 gives 0 for a null Tag, and a click on empty space also gives 0.
                int nodeTypeTag = tn != null ? Convert.ToInt16(tn.Tag) : 0;

                m_tnSelectedNode = tn;
                // Selecting the hit node first means the context menu commands, which all read
                // SelectedNode, act on the node that was clicked and not on an earlier selection.
                solutionExplorerTreeView.SelectedNode = tn;

                if (tn != null)
                {
                    if (e.Button == MouseButtons.Right)
                    {
                        #region 响应右键
                        if (nodeTypeTag == (int)Constants.SolutionLevel.SOLUTION)
                        {
                            // A new strip is built on every right-click and replaces the node's
                            // previous one; the project node is offered only "add expression".
                            tn.ContextMenuStrip = this.createSolutionNodeContext();
                        }
                        else
                        {
                            // Any node that is not the project node gets open, rename and delete.
                            tn.ContextMenuStrip = this.createFileNodeContext();
                        }
                        #endregion 响应右键
                    }
                    else if (e.Button == MouseButtons.Left)
                    {
                        #region 响应左键
                        solutionExplorerTreeView.SelectedNode = tn;
                        // A node with a parent is an expression and a node without one is the
                        // project node, and the main form switches its menu items to match.
                        if (tn.Parent != null)
                        {
                            ExpProjectInfo.Instance.mainForm.SetMenuState(Constants.YtOperation.YTSELECTTREE, 1);
                        }
                        else
                        {
                            ExpProjectInfo.Instance.mainForm.SetMenuState(Constants.YtOperation.YTSELECTPROJECT, 0);
                        }
                        #endregion 响应左键
                    }

                    ExpMenuStripAndToolbarUtils.ClearAllSelLeaveNodeInTree();
                }
            }
            catch (Exception ex)
            {
                // An exception in the handler ends in a message box with the handler's name
                // instead of leaving the event.
                MessageBox.Show("solutionExplorerTreeView_MouseClick:" + ex.Message);
            }
        }

        #region toolMethod

        public TreeView getSolutionExplorerTreeView()
        {
            return this.solutionExplorerTreeView;
        }

        /// <summary>
        /// Project and directory nodes share one menu layout, built by createContext.
        /// </summary>
        private ContextMenuStrip createSolutionNodeContext()
        {
            return createContext();
        }
        private ContextMenuStrip createDirectoryNodeContext()
        {
            return createContext();
        }

        /// <summary>
        /// The items appear in the order they are appended: open, rename, delete.
        /// </summary>
        private ContextMenuStrip createFileNodeContext()
        {
            #region 创建上下文
            ContextMenuStrip context = new ContextMenuStrip();
            this.createOpenContext(context);
            this.createRenameContext(context); 
            this.createDelContext(context);
            #endregion

            return context;
        }

        #region 创建子菜单项
        private ContextMenuStrip createContext()
        {
            #region 创建上下文
            ContextMenuStrip context = new ContextMenuStrip();
            createFileContext(context);
            #endregion

            return context;
        }

        /// <summary>
        /// Each create*Context helper appends one item with its click handler to the given strip
        /// and returns that same strip, so several helpers can fill one menu in turn.
        /// </summary>
        private ContextMenuStrip createFileContext(ContextMenuStrip context)
        {
            ToolStripMenuItem fileItem = new ToolStripMenuItem("添加表达式");
            fileItem.Click += new EventHandler(AddNewFile_Click);
            context.Items.Add(fileItem);
            return context;
        }
        private ContextMenuStrip createDelContext(ContextMenuStrip context)
        {
            ToolStripMenuItem closeItem = new ToolStripMenuItem("删除");
            closeItem.Click += new EventHandler(Delete_Click);
            context.Items.Add(closeItem);
            return context;
        }

        private ContextMenuStrip createRenameContext(ContextMenuStrip context)
        {
            ToolStripMenuItem propItem = new ToolStripMenuItem("重命名");
            propItem.Click += new EventHandler(Rename_Click);
            context.Items.Add(propItem);
            return context;

        }

        private ContextMenuStrip createOpenContext(ContextMenuStrip context)
        {
            ToolStripMenuItem openItem = new ToolStripMenuItem("打开");
            openItem.Click += new EventHandler(OpenFile_Click);
            context.Items.Add(openItem);
            return context;
        }

        /// <summary>
        /// Appends a divider in the same way the item helpers append items.
        /// </summary>
        private ContextMenuStrip createSeparatorContext(ContextMenuStrip context)
        {
            context.Items.Add(new ToolStripSeparator());
            return context;
        }
        #endregion 创建子菜单项
        #endregion toolMethod

        #region LeftEvent

        /// <summary>
        /// A JUDGE current node allows only one expression under the root: with GetExpCount at 0 a
        /// node is added, and at 1 or more a warning is shown and nothing changes. Other node types
        /// add with no limit.
        /// </summary>
        private void AddNewFile_Click(object sender, EventArgs e)
        {
            if (m_ntCurrNodeType == Constants.NodeTag.JUDGE)
            {
                int nExpCount = GetExpCount();
                if (nExpCount < 1)
                {
                    AddNewFileNode();
                }
                else
                {
                    MessageBox.Show("判断节点仅允许一个表达式!");
                }

                return;
            }
            else
            {
                AddNewFileNode();
            }
        }

        /// <summary>
        /// After a Yes answer it removes the selected node's file or directory on disk, then the
        /// first open form with the same title, then the tree node itself.
        /// </summary>
        private void Delete_Click(object sender, EventArgs e)
        {
            #region
            TreeNode tn = solutionExplorerTreeView.SelectedNode;
            string sCurrNodeName = tn.Text;
            string sFileMidPath = "";
            int nNodeType = Convert.ToInt16(tn.Tag);
            if (MessageBox.Show("确认删除吗？",
                "提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                // The path is built from the node's text with FILE_SUFFIX under m_sPrjFolder, not
                // from the node's Name.
                sFileMidPath = m_sPrjFolder + "\\" + tn.Text + Constants.FILE_SUFFIX;

                // Equals on the boxed Tag is true only when the Tag holds that exact enum value;
                // such nodes have their directory deleted recursively, and every other node has
                // one file deleted.
                if(tn.Tag.Equals(Constants.SolutionLevel.DIRECTORY))
                {
                    CEDirectory.RecursionDeleteDirectory(sFileMidPath);
                }
                else
                {
                    CEFile.DeleteFile(sFileMidPath);
                }

                // Forms are matched by title. Leaving the loop right after Remove keeps the
                // foreach from going on over the collection it has just changed, so only the first
                // match is disposed.
                foreach (ExpWorkspaceForm efForm in ExpProjectInfo.Instance.workspaceList)
                {
                    if (efForm.Text.Equals(tn.Text))
                    {
                        ExpProjectInfo.Instance.workspaceList.Remove(efForm);
                        efForm.Dispose();
                        break;
                    }
                }

                tn.Remove();
            }
            #endregion
        }

        private void Rename_Click(object sender, EventArgs e)
        {
            TreeNode tn = solutionExplorerTreeView.SelectedNode;

            // TreeNode.BeginEdit throws InvalidOperationException while LabelEdit is false, so it
            // is turned on first; the typed name is then checked in
            // solutionExplorerTreeView_AfterLabelEdit.
            solutionExplorerTreeView.LabelEdit = true;
            tn.BeginEdit();
        }
        /// <summary>
        /// 供程序而非用户左键双击函数调用的函数
        /// </summary>
        public void Rename()
        {
            // Same steps as Rename_Click, so it too needs a selected node.
            TreeNode tn = solutionExplorerTreeView.SelectedNode;

            solutionExplorerTreeView.LabelEdit = true;
            tn.BeginEdit();
        }

        private void OpenFile_Click(object sender, EventArgs e)
        {
            #region
            // The path comes from ExpProjectInfo.Instance.solutionFolder, which is a different
            // field from the m_sPrjFolder used by the other open paths.
            TreeNode pNode = solutionExplorerTreeView.SelectedNode;

            try
            {
                string sFilePath = ExpProjectInfo.Instance.solutionFolder + "\\" + pNode.Text + Constants.FILE_SUFFIX;
                // FileInfo.Length throws FileNotFoundException for a missing file, and the catch
                // below reports it in a message box.
                FileInfo fi = new FileInfo(sFilePath);
                int nFileIndex = 0;

                // A file with content is loaded by LoadFileFromPath, with the node's Tag as file
                // index; an empty file gets a new blank workspace form that takes the shared data
                // mode.
                if (fi.Length != 0)
                {
                    nFileIndex = Convert.ToInt16(pNode.Tag);

                    ExpMenuStripAndToolbarUtils.LoadFileFromPath(sFilePath, nFileIndex);
                }
                else
                {
                    ExpWorkspaceForm efForm = new ExpWorkspaceForm();
                    efForm.Text = pNode.Text;
                    efForm.Name = pNode.Name;

                    efForm.m_nDataMode = ExpProjectInfo.Instance.m_nDataMode;

                    ExpProjectInfo.Instance.workspaceList.Add(efForm);
                    efForm.Show(ExpProjectInfo.Instance.mainForm.getDockPanel(), DockState.Document);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("OpenFile_Click:" + ex.Message);
            }
            #endregion
        }
        #endregion LeftEvent

        #region ProjectTree
        /// <summary>
        /// Creates the project node, and also one first expression when sFirstExpName is not empty;
        /// only its length is read, and the new node takes a generated name from GetNewFileName.
        /// </summary>
        public void AddRootNode(string name, string sFirstExpName)
        {
            TreeNode tnRootNode = ExpTreeNodeUtils.CreateRootNode(solutionExplorerTreeView, name);
            // Must be stored before AddNewFileNode below, which adds under m_tnRootNode.
            m_tnRootNode = tnRootNode;

            int nFirstNameLen = sFirstExpName.Length;
            if (nFirstNameLen > 0)
            {
                TreeNode tmp = AddNewFileNode();
                string sCurrNodeName = tmp.Name;
                // AddNewFileNode has already run LoadOneEmptyTree, which leaves a form named
                // tmp.Name in workspaceList, so this search reaches that form, shows it and
                // returns.
                foreach (ExpWorkspaceForm efForm in ExpProjectInfo.Instance.workspaceList)
                {
                    if (efForm.Name.Equals(sCurrNodeName))
                    {
                        efForm.Show(ExpProjectInfo.Instance.mainForm.getDockPanel(), DockState.Document);
                        return;
                    }
                }

                {
                    // Reached only when no listed form carries tmp.Name; it builds one with the
                    // same defaults as LoadOneEmptyTree and selects the new node.
                    ExpWorkspaceForm efForm = new ExpWorkspaceForm();
                    efForm.Text = tmp.Text;
                    efForm.Name = tmp.Name;

                    efForm.WorkspaceCaseFlow.MultiSel = false;
                    efForm.m_nDataMode = 0;
                    efForm.m_lsLinkStyle = LineStyle.JoinedBezier;
                    efForm.m_nFileIndex = Convert.ToInt16(1);
                    ExpProjectInfo.Instance.workspaceList.Add(efForm);
                    efForm.Show(ExpProjectInfo.Instance.mainForm.getDockPanel(), DockState.Document);

                    solutionExplorerTreeView.SelectedNode = tmp;
                }
            }
        }
        /// <summary>
        /// Returns 1 on every call, so AddNewFileNode passes 1 + 1 = 2 as the new node's index.
        /// </summary>
        public int GetCurrFileIndex()
        {
            int nMaxFileIndex = 1;
            return nMaxFileIndex;
        }
        /// <summary>
        /// 是否存在同名节点
        /// </summary>
        private bool IfHaveSameNameNodeAsBrother(TreeNode tnParent, string sCurrName)
        {
            // Compares the name with the Text of tnParent's direct children only, using
            // case-sensitive ordinal equality; deeper nodes are not checked.
            bool bHave = false;
            string sTmpName;
            foreach(TreeNode tnTmp in tnParent.Nodes)
            {
                 sTmpName = tnTmp.Text;

                if (sCurrName == sTmpName)
                {
                    bHave = true;
                    break;
                }
            }

            return bHave;
        }

        /// <summary>
        /// Builds the default name 表达式N. N starts at the root's child count plus one and goes up
        /// until no child of tnParent has that text: with children 表达式1 and 表达式3, a count of 2
        /// gives 3, which is taken, so the result is 表达式4. A null tnParent gives the empty string.
        /// </summary>
        private string GetNewFileName(TreeNode tnParent)
        {
            string sName = "";

            int nIndex;

            string sInitDefaultName = "表达式";
            bool bHaveSameName = false;

            if (tnParent != null)
            {
                string sNewName;
                int nVal = 0;

                // The starting number comes from m_tnRootNode, while the clash check uses
                // tnParent; AddNewFileNode passes the root, so there both are the same node.
                nIndex = m_tnRootNode.Nodes.Count;

                nVal = nIndex + 1;
                sNewName = sInitDefaultName + nVal;
                
                
                bHaveSameName = IfHaveSameNameNodeAsBrother(tnParent, sNewName);

                while (bHaveSameName)
                {
                    nVal = nVal + 1;
                    sNewName = sInitDefaultName + nVal;
                    bHaveSameName = IfHaveSameNameNodeAsBrother(tnParent, sNewName);
                }

                sName = sNewName;

            }

            return sName;
        }
        /// <summary>
        /// 当前节点必须是树根节点
        /// </summary>
        public TreeNode AddNewFileNode()
        {
            // Adds the node under m_tnRootNode, creates its file at the node's Name, then opens or
            // reuses a blank workspace form keyed by that Name; the node is returned so callers
            // can select or show it.
            int nCurrentChildCount = GetCurrFileIndex();
            string sID = GetNewFileName(m_tnRootNode);
            TreeNode tn = ExpTreeNodeUtils.CreateFileNode(m_tnRootNode, sID, nCurrentChildCount + 1, m_sPrjFolder);

            // The node's Name is used here as the path of the file to create.
            CEFile.CreateFile(tn.Name);

            // The Tag given to the node by CreateFileNode becomes the form's file index.
            int nFileIndex = Convert.ToInt16(tn.Tag);
            LoadOneEmptyTree(tn.Text, tn.Name, nFileIndex);

            return tn;
        }

        /// <summary>
        /// The body is empty, so a call changes nothing.
        /// </summary>
        public void UpdatePrjCurrFileIndex(int nFileIndex, string sFtaName)
        {
        }

        /// <summary>
        /// Checks a finished label edit and carries the new name to disk. The checks run in order:
        /// null label, empty, any space, invalid file or path characters, then more than 30
        /// characters. Each failure cancels the edit, and most also reopen the editor so the user
        /// can try again. Project nodes and expression nodes (Tag above 0) take separate branches.
        /// </summary>
        private void solutionExplorerTreeView_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
        {
            TreeNode currTreeNode = e.Node;
            string sOldName = "";
            string sFullPath = currTreeNode.FullPath;
            int nn = 0;
            // During AfterLabelEdit the node's Text still holds the old name; the new one exists
            // only in e.Label and is applied after the handler returns, unless CancelEdit is set.
            sOldName = currTreeNode.Text;

            string sNewNodeName = "";
            int nNodeType = Convert.ToInt16(currTreeNode.Tag);

            int nPathLength = 0;
            int nIndexOf = -1;

            string s3 = "";
            #region 节点重命名操作
            if (nNodeType == (int)Constants.SolutionLevel.SOLUTION)
            {
                #region 重命名工程
                // e.Label is null when the edit ended with no change or was cancelled, and then
                // this branch does nothing.
                if (e.Label != null)
                {
                    sNewNodeName = e.Label;

                    nPathLength = sNewNodeName.Length;

                    if (nPathLength > 0)
                    {
                        nIndexOf = sNewNodeName.IndexOf(' ');

                        // A single space anywhere rejects the name; for example "my exp" fails
                        // here.
                        if (nIndexOf < 0)
                        {
                            if (sNewNodeName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 ||
                                sNewNodeName.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
                            {
                                MessageBox.Show("名称含有非法字符，请重新输入!");
                                e.CancelEdit = true;
                                currTreeNode.BeginEdit() ;
                                return;
                            }
                            else
                            {
                                nPathLength = sNewNodeName.Length;
                                // A 31-character name is rejected, and 30 characters pass.
                                if (nPathLength > 30)
                                {
                                    MessageBox.Show("名称不能过长!");
                                    e.CancelEdit = true;
                                    currTreeNode.BeginEdit();
                                    return;
                                }


                                string oldPath = m_sPrjXmlPath;
                                // The new project file stays in the old file's folder: for dir\old
                                // plus its suffix, the folder is dir and the new path is dir\ +
                                // new name + PROJECT_SUFFIX. When there is no backslash after the
                                // first character, no file is renamed and the edited label is
                                // still kept.
                                int nSeparatorPosition = oldPath.LastIndexOf('\\');
                                if (nSeparatorPosition > 0)
                                {
                                    s3 = oldPath.Substring(0, nSeparatorPosition);
                                    string newPath = s3 + "\\" + sNewNodeName + Constants.PROJECT_SUFFIX;
                                    // If a file with the target name already exists, the edit is
                                    // cancelled and that file is left untouched.
                                    if (!File.Exists(newPath))
                                    {
                                        CEFile.RenameFile(m_sPrjXmlPath, newPath);
                                        // The field must move to the new path before UpdatePrjName
                                        // runs, because that method opens m_sPrjXmlPath, and the
                                        // old path no longer exists after the rename.
                                        m_sPrjXmlPath = newPath;

                                        UpdatePrjName(sNewNodeName);

                                        // The renamed file is parsed again so the shared project
                                        // info takes its name and folder from the file; after
                                        // that, each open workspace form is redrawn.
                                        ExpProjectConfig prjCfg = ExpConfigUtils.ParseConfigFile(newPath);
                                        ExpProjectInfo.Instance.solutionName = prjCfg.Name;
                                        ExpProjectInfo.Instance.solutionFolder = prjCfg.PrjFolder;
                                        ExpProjectInfo.Instance.prjFullPath = newPath;

                                        foreach (ExpWorkspaceForm efForm in ExpProjectInfo.Instance.workspaceList)
                                        {
                                            efForm.Refresh();
                                        }
                                    }
                                    else
                                    {
                                        MessageBox.Show("已经存在同名节点，请更换！");
                                        e.CancelEdit = true;
                                        currTreeNode.BeginEdit();
                                        return;
                                    }

                                }
                            }
                        }
                        else
                        {
                            MessageBox.Show("名称修改失败！\r\n输入的节点名称中可能存在空格！");
                            e.CancelEdit = true;
                            currTreeNode.BeginEdit();
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("名称修改失败！\r\n名称不允许为空！");
                        e.CancelEdit = true;
                        // An empty project name cancels the edit without reopening the editor,
                        // unlike the other failures here.
                        return;
                    }

                    
                }

                #endregion
            }
            else if (nNodeType > 0)
            {

                // Expression nodes: their file in m_sPrjFolder with EXP_FILE_SUFFIX is renamed to
                // the new label.
                if (e.Label != null)
                {
                    sNewNodeName = e.Label;

                    nPathLength = sNewNodeName.Length;

                    if (nPathLength == 0)
                    {
                        MessageBox.Show("名称不能为空!");
                        e.CancelEdit = true;
                        return;
                    }

                    nIndexOf = sNewNodeName.IndexOf(' ');

                    if (nIndexOf < 0)
                    {
                        if (sNewNodeName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 ||
                            sNewNodeName.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
                        {
                            MessageBox.Show("名称含有非法字符，请重新输入!");
                            e.CancelEdit = true;
                            currTreeNode.BeginEdit();
                            return;
                        }
                        else
                        { 
                            nPathLength = sNewNodeName.Length;
                            if (nPathLength > 30)
                            {
                                MessageBox.Show("名称不能过长!");
                                e.CancelEdit = true;
                                currTreeNode.BeginEdit();
                                return;
                            }

                            s3 = m_sPrjFolder;

                            string sOldPath = s3 + "\\" + sOldName + Constants.EXP_FILE_SUFFIX ;
                            string sNewPath = s3 + "\\" + sNewNodeName + Constants.EXP_FILE_SUFFIX;

                            // Keeping the same name makes the two paths equal, so no file is
                            // touched and the edit simply ends.
                            if (sOldPath != sNewPath)
                            {
                                if (!File.Exists(sNewPath))
                                {
                                    nn = CEFile.RenameFile(sOldPath, sNewPath);
                                    // Only a SUCC result from RenameFile updates the node and the
                                    // open forms; any other result shows an error and cancels the
                                    // edit.
                                    if (nn == UtilsConstants.SUCC)
                                    {

                                        // Name keeps the full file path, which OpenFirstTree and
                                        // DeleteSelectTree later use directly.
                                        currTreeNode.Name = s3 + "\\" + sNewNodeName + Constants.EXP_FILE_SUFFIX;

                                        foreach (ExpWorkspaceForm efForm in ExpProjectInfo.Instance.workspaceList)
                                        {
                                            // Forms are matched against the old title, because
                                            // Text has not changed yet; each match takes the new
                                            // title and a Name rebuilt from it.
                                            if (efForm.Text.Equals(currTreeNode.Text))
                                            {
                                                efForm.Text = e.Label;

                                                efForm.Name = s3 + "\\" + efForm.Text + Constants.EXP_FILE_SUFFIX; ;

                                                efForm.Refresh();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        MessageBox.Show("名称修改失败！\r\n输入的节点名称中可能存在空格能不被允许的字符！");
                                        e.CancelEdit = true;
                                        currTreeNode.BeginEdit();
                                        return;
                                    }
                                }
                                else
                                {
                                    MessageBox.Show("已经存在同名节点，请更换！");
                                    e.CancelEdit = true;
                                    currTreeNode.BeginEdit();
                                    return;
                                }
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show("名称修改失败！\r\n输入的节点名称中可能存在空格！");
                        e.CancelEdit = true;
                        currTreeNode.BeginEdit();
                        return;
                    }

                   
                }
                else
                {
                    // Unlike the project branch, a null label here shows a message and cancels the
                    // edit.
                    MessageBox.Show("名称修改失败！\r\n名称不允许为空！");
                    e.CancelEdit = true;
                }
            }
            #endregion 节点重命名操作
        }

        /// <summary>
        /// Shows the open form whose Name equals sNodeFilePath when there is one. Otherwise it
        /// makes a blank form with single selection, data mode 0, joined Bézier links and the given
        /// file index, adds it to workspaceList and docks it as a document.
        /// </summary>
        private void LoadOneEmptyTree(string sTreeName, string sNodeFilePath, int nFileIndex)
        {
            foreach (ExpWorkspaceForm efForm in ExpProjectInfo.Instance.workspaceList)
            {
                if (efForm.Name.Equals(sNodeFilePath))
                {
                    efForm.Show(ExpProjectInfo.Instance.mainForm.getDockPanel(), DockState.Document);
                    return;
                }
            }

            {
                ExpWorkspaceForm efForm = new ExpWorkspaceForm();
                efForm.Text = sTreeName;
                efForm.Name = sNodeFilePath;

                efForm.WorkspaceCaseFlow.MultiSel = false;

                efForm.m_nDataMode = 0;
                efForm.m_lsLinkStyle = LineStyle.JoinedBezier;
                efForm.m_nFileIndex = Convert.ToInt16(nFileIndex);
                ExpProjectInfo.Instance.workspaceList.Add(efForm);
                efForm.Show(ExpProjectInfo.Instance.mainForm.getDockPanel(), DockState.Document);
            }
        }

        /// <summary>
        /// Double-clicking a node with a Tag above 0 opens its expression: an open form with the
        /// same title is brought forward, and otherwise the state of the file decides how it opens.
        /// </summary>
        private void solutionExplorerTreeView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                Point p = new Point(e.X, e.Y);

                TreeNode currTreeNode = solutionExplorerTreeView.GetNodeAt(p);
                solutionExplorerTreeView.SelectedNode = currTreeNode;

                if (currTreeNode != null)
                {
                    // Nodes whose Tag converts to 0 or less are not opened.
                    int nModuleID = Convert.ToInt16(currTreeNode.Tag);
                    if (nModuleID > 0)
                    {
                        #region 打开文件节点

                        foreach (ExpWorkspaceForm efForm in ExpProjectInfo.Instance.workspaceList)
                        {
                            if (efForm.Text == currTreeNode.Text)
                            {
                                efForm.Show(ExpProjectInfo.Instance.mainForm.getDockPanel(), DockState.Document);
                                return;
                            }
                        }

                        {
                            string sFileMidPath = m_sPrjFolder + "\\" + currTreeNode.Text + Constants.EXP_FILE_SUFFIX;
                            // Building a FileInfo does not read the disk, and && short-circuits so
                            // Length is read only after File.Exists has returned true; a missing
                            // file therefore does not throw here.
                            FileInfo fi = new FileInfo(sFileMidPath);
                            // Three cases: a file with content is parsed by LoadFileFromPath; an
                            // empty file gets a blank form through LoadOneEmptyTree; no file gets
                            // a blank form that keeps the default link style and file index.
                            if (File.Exists(sFileMidPath) && fi.Length != 0)
                            {
                                ExpMenuStripAndToolbarUtils.LoadFileFromPath(sFileMidPath, nModuleID);
                            }
                            else if (File.Exists(sFileMidPath) && fi.Length == 0)
                            {
                                LoadOneEmptyTree(currTreeNode.Text, sFileMidPath, nModuleID);
                            }
                            else
                            {
                                ExpWorkspaceForm efForm = new ExpWorkspaceForm();
                                efForm.Text = currTreeNode.Text;
                                efForm.Name = sFileMidPath;

                                efForm.WorkspaceCaseFlow.MultiSel = false;
                                efForm.m_nDataMode = ExpProjectInfo.Instance.m_nDataMode;
                                ExpProjectInfo.Instance.workspaceList.Add(efForm);
                                efForm.Show(ExpProjectInfo.Instance.mainForm.getDockPanel(), DockState.Document);
                            }


                            // Once the expression is open, the current workspace's expression text
                            // is shown in the info panel.
                            string sExpStr = ExpMenuStripAndToolbarUtils.GetCurrWfExpStr();
                            ExpProjectInfo.Instance.info.ShowPureInfo(sExpStr);
                        }
                        #endregion 打开文件节点
                    }
                }

                // This runs after every double-click, including those on empty space or on nodes
                // that are not opened.
                ExpProjectInfo.Instance.mainForm.SetMenuState(Constants.YtOperation.YTOPENTREE, 1);

            }
            catch (Exception ex)
            {
                MessageBox.Show("solutionExplorerTreeView_MouseDoubleClick:" + ex.Message);
            }
        }

        /// <summary>
        /// Opens the first expression when the tree has exactly one top-level node with at least
        /// one child, and otherwise does nothing. Unlike the double-click path, it uses the node's
        /// Name directly as the file path and takes the link style from the file index.
        /// </summary>
        public void OpenFirstTree()
        {
            int nCount = solutionExplorerTreeView.Nodes.Count;
            if (nCount == 1)
            {
                TreeNode pNode = solutionExplorerTreeView.Nodes[0];
                int nFileIndex = 0;
                nCount = pNode.Nodes.Count;

                if (nCount > 0)
                {
                    try
                    {
                        #region 打开文件节点
                        TreeNode currTreeNode = pNode.Nodes[0];
                        FileInfo fi = new FileInfo(currTreeNode.Name);
                        // Convert.ToInt16 throws for a Tag outside the Int16 range, for example
                        // 40000, and the catch reports it.
                        nFileIndex = Convert.ToInt16(currTreeNode.Tag);

                        solutionExplorerTreeView.SelectedNode = currTreeNode;

                        if (File.Exists(currTreeNode.Name) && fi.Length != 0)
                        {
                            ExpMenuStripAndToolbarUtils.LoadFileFromPath(pNode.Nodes[0].Name, nFileIndex);
                        }
                        else if (File.Exists(currTreeNode.Name) && fi.Length == 0)
                        {
                            // An open form whose Name is this path is reused, and the method
                            // returns before the menu states below are set.
                            foreach (ExpWorkspaceForm efForm in ExpProjectInfo.Instance.workspaceList)
                            {
                                if (efForm.Name.Equals(currTreeNode.Name))
                                {
                                    efForm.Show(ExpProjectInfo.Instance.mainForm.getDockPanel(), DockState.Document);
                                    return;
                                }
                            }

                            {
                                ExpWorkspaceForm efForm = new ExpWorkspaceForm();
                                efForm.Text = currTreeNode.Text;
                                efForm.Name = currTreeNode.Name;

                                efForm.WorkspaceCaseFlow.MultiSel = false;

                                efForm.m_nDataMode = ExpProjectInfo.Instance.m_nDataMode;
                                efForm.m_lsLinkStyle = ExpMenuStripAndToolbarUtils.GetLineStyleByFileIndex(nFileIndex);
                                efForm.m_nFileIndex = nFileIndex;
                                ExpProjectInfo.Instance.workspaceList.Add(efForm);
                                efForm.Show(ExpProjectInfo.Instance.mainForm.getDockPanel(), DockState.Document);

                            }
                        }
                        else
                        {
                            ExpWorkspaceForm efForm = new ExpWorkspaceForm();
                            efForm.Text = currTreeNode.Text;
                            efForm.Name = currTreeNode.Name;

                            efForm.WorkspaceCaseFlow.MultiSel = false;
                            efForm.m_nDataMode = ExpProjectInfo.Instance.m_nDataMode;
                            ExpProjectInfo.Instance.workspaceList.Add(efForm);
                            efForm.Show(ExpProjectInfo.Instance.mainForm.getDockPanel(), DockState.Document);
                        }

                        #endregion 打开文件节点

                        // Both menu states are set only when the open finishes without an early
                        // return or an exception.
                        ExpProjectInfo.Instance.mainForm.SetMenuState(Constants.YtOperation.YTOPENTREE, 1);
                        ExpProjectInfo.Instance.mainForm.SetMenuState(Constants.YtOperation.YTSELECTTREE, 1);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("OpenFile_Click:" + ex.Message);
                    }
                }
            }
        }


        /// <summary>
        /// Opens the selected node's file, built from m_sPrjFolder and FILE_SUFFIX, with the same
        /// three-way choice as OpenFirstTree; with nothing selected, the NullReferenceException
        /// that follows is shown by the catch.
        /// </summary>
        public void OpenSelectedTree()
        {
            try
            {
                TreeNode currTreeNode = solutionExplorerTreeView.SelectedNode;

                int nFileIndex = Convert.ToInt16(currTreeNode.Tag);
                string strFileName = m_sPrjFolder + "\\" + currTreeNode.Text + Constants.FILE_SUFFIX;
                FileInfo fi = new FileInfo(strFileName);
                #region 打开文件节点
                if (File.Exists(strFileName) && fi.Length != 0)
                {
                    ExpMenuStripAndToolbarUtils.LoadFileFromPath(strFileName, nFileIndex);
                }
                else if (File.Exists(strFileName) && fi.Length == 0)
                {
                    foreach (ExpWorkspaceForm efForm in ExpProjectInfo.Instance.workspaceList)
                    {
                        if (efForm.Name.Equals(strFileName))
                        {
                            efForm.Show(ExpProjectInfo.Instance.mainForm.getDockPanel(), DockState.Document);
                            return;
                        }
                    }

                    {
                        ExpWorkspaceForm efForm = new ExpWorkspaceForm();
                        efForm.Text = currTreeNode.Text;
                        efForm.Name = strFileName;
                        efForm.WorkspaceCaseFlow.MultiSel = false;
                        efForm.m_nDataMode = ExpProjectInfo.Instance.m_nDataMode;

                        efForm.m_lsLinkStyle = ExpMenuStripAndToolbarUtils.GetLineStyleByFileIndex(nFileIndex);
                        efForm.m_nFileIndex = nFileIndex;
                        ExpProjectInfo.Instance.workspaceList.Add(efForm);
                        efForm.Show(ExpProjectInfo.Instance.mainForm.getDockPanel(), DockState.Document);

                    }
                }
                else
                {
                    ExpWorkspaceForm efForm = new ExpWorkspaceForm();
                    efForm.Text = currTreeNode.Text;
                    efForm.Name = strFileName;

                    efForm.WorkspaceCaseFlow.MultiSel = false;

                    efForm.m_nDataMode = ExpProjectInfo.Instance.m_nDataMode;
                    ExpProjectInfo.Instance.workspaceList.Add(efForm);
                    efForm.Show(ExpProjectInfo.Instance.mainForm.getDockPanel(), DockState.Document);
                }

                #endregion 打开文件节点
            }
            catch (Exception ex)
            {
                MessageBox.Show("OpenFile_Click:" + ex.Message);
            }
        }

        /// <summary>
        /// Deletes the selected expression after confirmation and returns true only then; with no
        /// selection it tells the user how to select one and returns false.
        /// </summary>
        public bool DeleteSelectTree()
        {
            bool bDeleted = false;

            string sInfo = "";

            TreeNode tn = solutionExplorerTreeView.SelectedNode;

            if (tn != null)
            {
                string sCurrNodeName = tn.Text;
                int nNodeType = Convert.ToInt16(tn.Tag);

                sInfo = "确认删除名称为《" + sCurrNodeName + "》的表达式吗？";

                if (MessageBox.Show(sInfo,
                    "提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // The file path comes from the node's Name here, not from the folder and Text
                    // as in Delete_Click.
                    CEFile.DeleteFile(tn.Name);

                    foreach (ExpWorkspaceForm efForm in ExpProjectInfo.Instance.workspaceList)
                    {
                            if (efForm.Text.Equals(tn.Text))
                            {
                                ExpProjectInfo.Instance.workspaceList.Remove(efForm);
                                efForm.Dispose();
                                break;
                            }
                    }

                    tn.Remove();

                    // Once the node is gone, the selection and the open-tree menu state are
                    // cleared and the main form's copied expression name is blanked.
                    solutionExplorerTreeView.SelectedNode = null;

                    ExpProjectInfo.Instance.mainForm.SetMenuState(Constants.YtOperation.YTOPENTREE, 0);

                    bDeleted = true;

                    ExpProjectInfo.Instance.mainForm.m_sCurrCopiedExpName = "";
                }
            }
            else
            {
                MessageBox.Show("请在窗口右侧的工程导航树种用鼠标点击要删除的表达式节点，\r\n然后在工具条上点击“删除”按钮！");
            }

            return bDeleted;
        }
        
        /// <summary>
        /// GetNodeCount(true) counts nodes at every depth, so the result is everything except one
        /// node; for example, a root with three children gives 4 − 1 = 3.
        /// </summary>
        public int GetTreeCount()
        {
            int nCount = 0;

            // Counts the nodes below the root: 0 with only the root, and -1 for an empty tree.
            nCount = solutionExplorerTreeView.GetNodeCount(true) - 1;
            return nCount;
        }

        /// <summary>
        /// Sets the text of the project/name element in the file at m_sPrjXmlPath and saves it back
        /// to the same path; if that element is missing, SelectSingleNode returns null and setting
        /// InnerText throws.
        /// </summary>
        private void UpdatePrjName(string sNewPrjName)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(m_sPrjXmlPath);

            XmlNode xnChilds = doc.SelectSingleNode("project/name");
            xnChilds.InnerText = sNewPrjName;
            doc.Save(m_sPrjXmlPath);
        }
        /// <summary>
        /// 返回找到的节点名称；若没有找到，则返回空字符串
        /// </summary>
        private string GetNodeNameByIndexFromPrjFile(int nNodeFileIndex, string sPrjPath)
        {
            string sName = "";

            XmlDocument doc = new XmlDocument();
            doc.Load(sPrjPath);
            string sIndex = "";

            XmlNode xmln = doc.SelectSingleNode("project");
            int nIndex = -1;
            XmlElement xmle1;

            
            // The Index attribute set here changes only the in-memory document, which this method
            // does not save.
            XmlElement xmleFile = (XmlElement)xmln;

            xmleFile.SetAttribute("Index", sIndex);

            XmlNodeList al = xmln.ChildNodes;
            // GetAttribute returns the empty string for a missing attribute, so children without
            // Index are skipped; the first child whose Index converts to nNodeFileIndex supplies
            // its Name, for example Index "3" when nNodeFileIndex is 3.
            foreach (XmlNode n in al)
            {
                xmle1 = (XmlElement)n;
                sIndex = xmle1.GetAttribute("Index");
                if (sIndex != null && sIndex != "")
                {
                    nIndex = Convert.ToInt16(sIndex);
                    if (nIndex == nNodeFileIndex)
                    {
                        sName = xmle1.GetAttribute("Name");
                        break;
                    }
                }

            }

            return sName;
        }

        /// <summary>
        /// Returns the titles of the root's direct children in tree order, keeping any duplicates.
        /// </summary>
        public List<string> GetExpNameList()
        {
            List<string> retValue = new List<string>();
            foreach (TreeNode tnChild in m_tnRootNode.Nodes)
            {
                retValue.Add(tnChild.Text);
            }
            return retValue;
        }


        /// <summary>
        /// Parses sMidFixStr as XML with an ExpStr root, uses its Name attribute as the node title,
        /// adds a file node with index 1 and opens a new workspace form that rebuilds the tree from
        /// the same XML. The returned flag stays false on every path.
        /// </summary>
        private bool LoadOneExpTreeByXmlStr(YtExpressionData edExp)
        {
            bool bFinded = false;

            XmlElement xe;
            string sName;

            XmlDocument doc = new XmlDocument();
            string strXmlContent = edExp.sMidFixStr;

            doc.LoadXml(strXmlContent);
            
            XmlNode xmln = doc.SelectSingleNode("ExpStr");
            xe = (XmlElement)xmln;

            sName = xe.GetAttribute("Name");
            
            // The new node's parent is the currently selected node, not m_tnRootNode.
            TreeNode tmp = ExpTreeNodeUtils.CreateFileNode(solutionExplorerTreeView.SelectedNode, sName, 1, m_sPrjFolder);

            int nIndex = m_tnRootNode.Nodes.Count;
            
            ExpWorkspaceForm flowPro = new ExpWorkspaceForm();
            flowPro.Text = tmp.Text;
            flowPro.Name = tmp.Name;

            flowPro.WorkspaceCaseFlow.MultiSel = false;
            flowPro.m_nDataMode = 0;

            flowPro.m_lsLinkStyle = LineStyle.JoinedBezier;
            flowPro.m_nFileIndex = Convert.ToInt16(1);
            ExpProjectInfo.Instance.workspaceList.Add(flowPro);
            flowPro.Show(ExpProjectInfo.Instance.mainForm.getDockPanel(), DockState.Document);

            // The XML is loaded into the form after Show, once the form is docked.
            flowPro.LoadExpTreeByPureNodeXmlStr(strXmlContent);

            return bFinded;
        }
        /// <summary>
        /// 从pl中加载表达式节点
        /// </summary>
        public int LoadOldExpTreeByExpDataList(List<YtExpressionData> ltExpDataList)
        {
            // Creates the root 表达式集合, stores it in m_tnRootNode, then adds one node and one form
            // per list item in list order; an empty list leaves only the root. The result is 0 in
            // every case.
            int nRet = 0;

            int nCnt = ltExpDataList.Count;

            TreeNode root = ExpTreeNodeUtils.CreateRootNode(solutionExplorerTreeView, "表达式集合");
            m_tnRootNode = root;
            
            for (int i = 0; i < nCnt; i++)
            {

                YtExpressionData edExp = ltExpDataList[i];
                LoadOneExpTreeByXmlStr(edExp);
               
            }
            
            return nRet;
        }

        /// <summary>
        /// Counts only the direct children of m_tnRootNode; AddNewFile_Click compares this count
        /// with 1 for JUDGE nodes.
        /// </summary>
        public int GetExpCount()
        {
            int nCount = 0;
            nCount = m_tnRootNode.Nodes.Count;
            return nCount;
        }
        /// <summary>
        /// 获取当前选中节点的名称
        /// </summary>
        public string GetSelNodeName()
        {
            string retValue="";
            TreeNode tnSelected = solutionExplorerTreeView.SelectedNode;
            // With nothing selected, the empty string is returned.
            if (tnSelected != null)
            {
                retValue = tnSelected.Text;
            }

            return retValue;
        }
        #endregion

        /// <summary>
        /// The designer container's components are released only on an explicit dispose;
        /// DockContent then releases the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExpSolutionExplorerForm));
            this.solutionExplorerTreeView = new System.Windows.Forms.TreeView();
            this.explorerImageList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // solutionExplorerTreeView
            // 
            this.solutionExplorerTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.solutionExplorerTreeView.Location = new System.Drawing.Point(0, 0);
            this.solutionExplorerTreeView.Name = "solutionExplorerTreeView";
            this.solutionExplorerTreeView.Size = new System.Drawing.Size(284, 262);
            this.solutionExplorerTreeView.TabIndex = 0;
            this.solutionExplorerTreeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.solutionExplorerTreeView_AfterLabelEdit);
            this.solutionExplorerTreeView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.solutionExplorerTreeView_MouseClick);
            this.solutionExplorerTreeView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.solutionExplorerTreeView_MouseDoubleClick);
            // 
            // explorerImageList
            // 
            this.explorerImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("explorerImageList.ImageStream")));
            this.explorerImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.explorerImageList.Images.SetKeyName(0, "Desktop.png");
            this.explorerImageList.Images.SetKeyName(1, "Folder.png");
            this.explorerImageList.Images.SetKeyName(2, "Document 1.png");
            this.explorerImageList.Images.SetKeyName(3, "File.png");
            // 
            // ExpSolutionExplorerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this.solutionExplorerTreeView);
            this.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Name = "ExpSolutionExplorerForm";
            this.Text = "SolutionExplorer";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
