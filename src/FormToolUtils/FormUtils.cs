using System.Windows.Forms;
using pledit.CaseForm;

namespace pledit.FormToolUtils
{
    public static class FormUtils
    {
		// 在未开启工程的情况下，忽略本函数的操作
        public static bool CloseProjectTips()
        {
			TreeView treeView = ProjectInfo.Instance.solutionExplorer.getSolutionExplorerTreeView();

			// Any node in the solution explorer tree is taken as an open project.
			if (treeView.Nodes.Count != 0)
			{
				return true;
			}

			return false;
        }

        /// <summary>
        /// 关闭所有的子窗口
        /// </summary>
        public static void CloseWorkspaceForm()
        {
			foreach (WorkspaceForm a in ProjectInfo.Instance.workspaceList)
			{
				a.Close();
				a.Dispose();
			}
			// Emptied only after the loop, since removing entries inside foreach would throw.
			ProjectInfo.Instance.workspaceList.Clear();
        }

    }
}
