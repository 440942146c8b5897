/*
 * Window helpers that work through the shared ProjectInfo instance. They check whether a project
 * is loaded by looking at the solution explorer tree, validate names for new projects and fault
 * trees, find an open workspace form by title, and close every workspace form.
 */
using System.IO;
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

			// A project counts as open when the solution explorer tree has at least one node.
			if (treeView.Nodes.Count != 0)
			{
				return true;
			}

			return false;
        }

        /// <summary>
        /// 新建工程或故障树的名称（sKind 为“工程”或“故障树”）：规则与工程浏览器中重命名相同，
        /// 不含空格和非法字符，不超过 30 个字符；不合规时提示并返回 false。
        /// </summary>
        public static bool IfValidName(string sName, string sKind)
        {
            // The checks run in order, and only the first failure shows a message, e.g. "a b"
            // reports the space and never reaches the character test.
            if (sName.Length == 0)
            {
                MessageBox.Show(sKind + "名称不能为空！");
                return false;
            }
            if (sName.IndexOf(' ') >= 0)
            {
                MessageBox.Show(sKind + "名称中不能含有空格！");
                return false;
            }
            if (sName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0
                || sName.IndexOfAny(Path.GetInvalidPathChars()) >= 0
                || sName.IndexOf('\\') >= 0 || sName.IndexOf('/') >= 0)
            {
                MessageBox.Show("名称含有非法字符，请重新输入!");
                return false;
            }
            // Length is counted in characters, so 30 passes and 31 fails.
            if (sName.Length > 30)
            {
                MessageBox.Show("名称不能过长!");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 打开的故障树中名为 sTreeName 的工作空间；没有时为 null。
        /// </summary>
        public static WorkspaceForm GetWorkspaceByTreeName(string sTreeName)
        {
            foreach (WorkspaceForm wf in ProjectInfo.Instance.workspaceList)
            {
                // Titles are compared with an exact, case-sensitive match, and the first matching
                // form is returned.
                if (sTreeName == wf.Text)
                {
                    return wf;
                }
            }
            return null;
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
			// The list is emptied only after every form is closed and disposed, so it keeps no
			// disposed forms.
			ProjectInfo.Instance.workspaceList.Clear();
        }

    }
}
