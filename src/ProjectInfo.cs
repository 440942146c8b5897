/*
 * Holds one shared record of the open project, reached through the lazily created Instance
 * property: its tool and main windows, solution and project paths, node lookup tables, open
 * workspaces and custom data types.
 */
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

        /// <summary>
        /// Names and paths start as empty strings rather than null until they are assigned.
        /// </summary>
        public string solutionName = String.Empty;
        public string solutionFolder = String.Empty;
        public string prjFullPath = String.Empty;

        public int m_nProductState;
        public int m_nDataMode;
        public Dictionary<string, NodeInfo> DirectoryNodeList = new Dictionary<string, NodeInfo>();
        public Dictionary<string, NodeInfo> FileNodeList = new Dictionary<string, NodeInfo>();
                       
        //All workspaces which in this project are managed by the list
        public List<WorkspaceForm> workspaceList = new List<WorkspaceForm>();
        public string m_sCurrActivedTreeName = "";
        /// <summary>
        /// 工程的自定义数据类型，以及类型名到其生成代码类型名的对照表；都从空开始，不为 null。
        /// </summary>
        public List<YtDataTypeData> m_lSelfDefTypeList = new List<YtDataTypeData>();
        public System.Collections.Hashtable m_htSelDefTypeMapList = new System.Collections.Hashtable();

        private static ProjectInfo instance;
        /// <summary>
        /// With the constructor private, Instance is the only way to obtain an object, so every
        /// caller shares these fields.
        /// </summary>
        private ProjectInfo()
        {
        }
        public static ProjectInfo Instance
        {
            get
            {
                // The first read creates the object and later reads return that same one, so state
                // set through one form is seen by all.
                if (instance == null)
                {
                    instance = new ProjectInfo();
                }
                return instance;
            }
        }
    }
}
