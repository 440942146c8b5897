using System;
using System.Windows.Forms;

namespace pledit.FormToolUtils
{
    /// <summary>
    /// 树节点工具类：解决方案浏览器（根、故障树文件）及数据类型树（类别、类型、成员）的节点
    /// </summary>
    public static class TreeNodeUtils
    {
        /// <summary>
        /// 创建根节点并选中。Tag 为 SolutionLevel.ROOT（层号 0），Name 为工程目录。
        /// </summary>
        public static TreeNode CreateRootNode(TreeView treeView, string nodeName)
        {
            TreeNode node = new TreeNode(nodeName);
            node.Tag = Constants.SolutionLevel.ROOT;
            node.ImageIndex = 0;
            node.SelectedImageIndex = 0;
            node.StateImageIndex = 0;
            node.Name = ProjectInfo.Instance.solutionFolder;
            treeView.Nodes.Add(node);
            treeView.SelectedNode = node;
            return node;
        }

        /// <summary>
        /// 创建故障树文件节点。nodeName 为 null 时取默认名“故障树n”（n 为 nFileIndex + 1）。
        /// Tag 为文件索引（字符串），Name 为文件全路径：工程目录\名称 加 FILE_SUFFIX。
        /// </summary>
        public static TreeNode CreateFileNode(TreeNode parentNode, string nodeName, int nFileIndex)
        {
            if (nodeName == null)
            {
                nodeName = "故障树" + (nFileIndex + 1);
            }
            TreeNode node = new TreeNode(nodeName);
            node.Tag = Convert.ToString(nFileIndex);
            node.ImageIndex = 2;
            node.SelectedImageIndex = 2;
            node.StateImageIndex = 2;
            node.Name = ProjectInfo.Instance.solutionFolder + "\\" + nodeName + Constants.FILE_SUFFIX;

            parentNode.Nodes.Add(node);
            parentNode.ExpandAll();

            return node;
        }

        /// <summary>
        /// 创建数据类型类别节点（基础类型、自定义类型……）。类别记在 Name 中；不设 Tag，
        /// 因而不能被当作类型选中。
        /// </summary>
        public static TreeNode CreateTypeClassNode(TreeNode parentNode, string nodeName, Constants.YtDataTypeClass typeClass)
        {
            TreeNode node = new TreeNode(nodeName);
            node.Name = typeClass.ToString();
            parentNode.Nodes.Add(node);
            parentNode.Expand();
            return node;
        }

        /// <summary>
        /// 创建数据类型节点。Tag 为类型样式 nStyle（int，不小于 0：结构或枚举）。
        /// </summary>
        public static TreeNode CreateTypeNode(TreeNode parentNode, string nodeName, int nStyle)
        {
            TreeNode node = new TreeNode(nodeName);
            node.Tag = nStyle;
            parentNode.Nodes.Add(node);
            parentNode.Expand();
            return node;
        }

        /// <summary>
        /// 创建成员（叶子）节点。Tag 为 -1，成员的数据类型记在 ToolTipText 中。
        /// </summary>
        public static TreeNode CreateMemberNode(TreeNode parentNode, string nodeName, string sType)
        {
            TreeNode node = new TreeNode(nodeName);
            node.Tag = -1;
            node.ToolTipText = sType;
            parentNode.Nodes.Add(node);
            parentNode.Expand();
            return node;
        }
    }
}
