/*
 * Holds the state that the expression editor's forms share: references to its docked windows and
 * main form, the open solution's name, folder and project path, two mode flags, the list of open
 * workspace windows and the active tree name. All of it is reached through the single lazily
 * created Instance.
 */
using System;
using System.Collections.Generic;
using pledit.CaseForm;

namespace pledit
{
    /// <summary>
    /// 表达式编辑器的工程信息：与 ProjectInfo 相同的单例，供表达式编辑器的各窗体共享。
    /// </summary>
    public class ExpProjectInfo
    {
        public WelcomeForm welcomePage;
        public ExpInformationForm info;
        public ExpSolutionExplorerForm solutionExplorer;
        public PropertyForm property;
        public ExpMainform mainForm;

        public string solutionName = String.Empty;
        public string solutionFolder = String.Empty;
        public string prjFullPath = String.Empty;

        public int m_nProductState;
        public int m_nDataMode;

        //表达式编辑器中打开的全部工作区窗口
        public List<ExpWorkspaceForm> workspaceList = new List<ExpWorkspaceForm>();
        public string m_sCurrActivedTreeName = "";

        private static ExpProjectInfo instance;
        /// <summary>
        /// The private constructor makes Instance the only way to get an object, so every form
        /// reads and writes the same fields.
        /// </summary>
        private ExpProjectInfo()
        {
        }
        /// <summary>
        /// Created on first read and the same object returned afterward.
        /// </summary>
        public static ExpProjectInfo Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ExpProjectInfo();
                }
                return instance;
            }
        }
    }
}
