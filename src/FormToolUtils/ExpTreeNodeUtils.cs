/*
 * Builds TreeView nodes for the solution tree: a root node that is added to the view and selected,
 * and file nodes added under a given parent. The Tag marks the node's kind, using the ROOT level
 * constant for the root and the file index as a string for a file. The Name holds a path.
 */
using System;
using System.Windows.Forms;


namespace pledit.FormToolUtils
{
    /// <summary>
    /// 树节点工具类
    /// 创建基本类型的节点
    /// </summary>
    public static class ExpTreeNodeUtils
    {
        /// <summary>
        /// 创建根节点目录的节点
        /// </summary>
        public static TreeNode CreateRootNode(TreeView treeView, string nodeName)
        {
            TreeNode node = new TreeNode(nodeName);
            node.Tag = Constants.SolutionLevel.ROOT;
            node.ImageIndex = 0;
            node.SelectedImageIndex = 0;
            node.StateImageIndex = 0;
            node.Name = ExpProjectInfo.Instance.solutionFolder;
            treeView.Nodes.Add(node);
            treeView.SelectedNode = node;
            return node;
        }
        /// <summary>
        /// 创建文件节点目录的节点
        /// </summary>
        public static TreeNode CreateFileNode(TreeNode parentNode, string nodeName, int nFileIndex, string sPrjFolder)
        {
            if (nodeName == null)
            {
                // A null name gets a default label numbered from one, so index 0 gets suffix 1.
                nodeName = "故障树" + (nFileIndex + 1);
            }
            TreeNode node = new TreeNode(nodeName);
            node.Tag = Convert.ToString(nFileIndex);
            node.ImageIndex = 2;
            node.SelectedImageIndex = 2;
            node.StateImageIndex = 2;
            // The path is the project folder, a backslash, the node name and the file suffix; a
            // generated default name is used here as well.
            node.Name = sPrjFolder + "\\" + nodeName + Constants.EXP_FILE_SUFFIX;
            

            parentNode.Nodes.Add(node);
            parentNode.ExpandAll();
              
            return node;
        }
    
    }
}
