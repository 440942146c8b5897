using System;
using System.Collections.Generic;
using pledit.CaseForm;

namespace pledit
{
    public class ProjectInfo
    {
        public ToolboxForm toolbox;
        public WelcomeForm welcomePage;
        public InformationForm info;
        public SolutionExplorerForm solutionExplorer;
        public PropertyForm property;
        public Mainform mainForm ;

        public string solutionName = String.Empty;
        public string solutionFolder = String.Empty;
        public string prjFullPath = String.Empty;

        public int m_nProductState;
        public int m_nDataMode;
        /// <summary>
        /// Both indexes start empty, never null.
        /// </summary>
        public Dictionary<string, NodeInfo> DirectoryNodeList = new Dictionary<string, NodeInfo>();
        public Dictionary<string, NodeInfo> FileNodeList = new Dictionary<string, NodeInfo>();
                       
        //All workspaces which in this project are managed by the list
        public List<WorkspaceForm> workspaceList = new List<WorkspaceForm>();
        public string m_sCurrActivedTreeName = "";

        private static ProjectInfo instance;
        /// <summary>
        /// Private so Instance is the only way to get an object.
        /// </summary>
        private ProjectInfo()
        {
        }
        /// <summary>
        /// Created on first read and the same object returned afterward, so all forms share these
        /// fields.
        /// </summary>
        public static ProjectInfo Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ProjectInfo();
                }
                return instance;
            }
        }
    }
}
