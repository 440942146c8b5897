/*
 * Provides the static actions behind the menu and toolbar commands of a tree-based expression
 * editor. It writes and reads the small project XML file, rebuilds the solution-explorer tree from
 * the project file, and opens, creates, saves, copies, pastes and edits expression-tree workspace
 * windows. Most commands find their target by scanning ExpProjectInfo.Instance.workspaceList for a
 * window whose IsActivated is true, or whose Text equals m_sCurrActivedTreeName, and then act on
 * that window's WorkspaceCaseFlow graph. Graph edits are wrapped in BeginAction/EndAction pairs so
 * that each forms one undo step. Copy state lives in static fields shared between calls, and
 * m_sPrjFolder is passed to every file-node creation, so it should hold the project folder before
 * any tree is built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using pledit.CaseForm;
using pledit.Config;
using Alrerel.Graph;
using System.IO;
using System.Text;
using pledit.ExplorerUtils;
using WeifenLuo.WinFormsUI.Docking;

namespace pledit.FormToolUtils
{
    /// <summary>
    /// Has no instance state. All shared state sits in the static fields below and in the
    /// ExpProjectInfo singleton, so every window and command sees the same copy state.
    /// </summary>
    static public class ExpMenuStripAndToolbarUtils
    {
        //获取当前复制的Node所在的序号
        static int m_nCopiedNodeIndex=-1;

        // 暂存的主从结构
        static string m_sSrcWfNameForPaste = "";

        //当前复制的Workspace
        static ExpWorkspaceForm m_wfCopiedWf = null;

        /// <summary>
        /// 解决方案文件夹路径
        /// </summary>
        public static string m_sPrjFolder = "";

        /// <summary>
        /// 创建解决方案配置文件.xml
        /// </summary>
        /// <param name="projectConfig"></param>
        static public void CreateConfigFile(ExpProjectConfig projectConfig)
        {
            // Builds <project> with the children <path>, <name> and <mode> in memory. It then
            // writes them to Path\Name\Name plus PROJECT_SUFFIX, so the Name subfolder must
            // already exist or File.WriteAllText throws DirectoryNotFoundException.
            XmlDocument xmldoc = new XmlDocument();
            XmlNode rootNode, const_root_node;
            // create the root element <project>
            rootNode = xmldoc.AppendChild(xmldoc.CreateElement("project"));

            // select the root element
            const_root_node = rootNode;
            // create and append the Path element <path></path>
            XmlElement pathElement;
            // AppendChild returns the node it appended, so the cast yields the element that was
            // just created and its text can be set directly.
            pathElement = (XmlElement)const_root_node.AppendChild(xmldoc.CreateElement("path"));
            pathElement.InnerText = projectConfig.Path;

            // create and append the  Name element <Name></Name>
            XmlElement nameElement;
            nameElement = (XmlElement)const_root_node.AppendChild(xmldoc.CreateElement("name"));
            nameElement.InnerText = projectConfig.Name;

            // create and append the mode element <mode></mode>
            XmlElement modeElement;
            // DataMode is written as its decimal string, for example 1 becomes "1".
            // ParseConfigFile turns it back into a number with Convert.ToInt16.
            modeElement = (XmlElement)const_root_node.AppendChild(xmldoc.CreateElement("mode"));
            //DataMode: 0-完整，1－运行（不带文件夹和表达式信息等）
            modeElement.InnerText = System.Convert.ToString(projectConfig.DataMode);

            // save to file xml file
            StringBuilder mysb = new StringBuilder();
            // The XML goes into a StringBuilder first and is written to disk in one call. No XML
            // declaration node is created, so the output starts directly with <project>.
            StringWriter sw = new StringWriter(mysb);
            XmlTextWriter xw = new XmlTextWriter(sw);
            // With Formatting.Indented, an Indentation of 1 and a tab IndentChar give one tab per
            // nesting level. The three child elements therefore appear on their own lines, each
            // indented by a single tab.
            xw.Indentation = 1;
            xw.IndentChar = '\t';
            xw.Formatting = Formatting.Indented;
            xmldoc.WriteContentTo(xw);
            // File.WriteAllText replaces any existing file at this path and writes UTF-8 without a
            // byte-order mark.
            File.WriteAllText(projectConfig.Path + "\\" + projectConfig.Name + "\\" + projectConfig.Name + Constants.PROJECT_SUFFIX, mysb.ToString());
        }

        /// <summary>
        /// 从.xml文件中加载解决方案名称等信息
        /// </summary>
        /// <param name="configFilePath"></param>
        /// <returns></returns>
        static public ExpProjectConfig ParseConfigFile(string configFilePath)
        {
            // Returns a fresh config each call. PrjFolder is left at whatever ExpProjectConfig
            // gives it by default.
            ExpProjectConfig projectconfig = new ExpProjectConfig();
            XmlDocument xmldoc = new XmlDocument();
            string sNodeValue = "";
            int nValueLen = 0;
            // Load throws if the file is missing or not well-formed XML.
            xmldoc.Load(configFilePath);

            // The root must be named "project". Otherwise rootNode is null and the next line
            // throws NullReferenceException, and the same happens if <path> or <name> is missing.
            XmlNode rootNode = xmldoc.SelectSingleNode("project");
            projectconfig.Path = rootNode.SelectSingleNode("path").InnerText;
            projectconfig.Name = rootNode.SelectSingleNode("name").InnerText;

            // <mode> is optional. A missing element and an empty one both give DataMode 0, and any
            // other text is parsed as Int16, so "1" gives 1 and "x" throws FormatException.
            if (rootNode.SelectSingleNode("mode") != null)
            {
                sNodeValue = rootNode.SelectSingleNode("mode").InnerText;
                nValueLen = sNodeValue.Length;

                if (nValueLen == 0)
                {
                    projectconfig.DataMode = 0;
                }
                else
                {
                    projectconfig.DataMode = System.Convert.ToInt16(rootNode.SelectSingleNode("mode").InnerText);
                }
            }
            else
            {
                projectconfig.DataMode = 0;
            }

            return projectconfig;
        }

        /// <summary>
        /// 从path路径下加载解决方案.prj文件
        /// </summary>
        /// <param name="projectConfig"></param>
        /// <param name="sPrjFilePath"></param>
        static public void LoadProjectFromPath(ExpProjectConfig projectConfig, string sPrjFilePath,int nPrdState)
        {
            // Pushes the project settings into the ExpProjectInfo singleton before the tree is
            // built. Later calls such as GetLineStyleByFileIndex, LoadFileFromPath and
            // LoadSpecTreeByName read prjFullPath, solutionFolder and m_nDataMode from it rather
            // than from projectConfig.
            ExpProjectInfo.Instance.solutionName = projectConfig.Name;
            ExpProjectInfo.Instance.solutionFolder = projectConfig.PrjFolder;
            ExpProjectInfo.Instance.prjFullPath = sPrjFilePath;
            ExpProjectInfo.Instance.m_nProductState = nPrdState;
            ExpProjectInfo.Instance.m_nDataMode = projectConfig.DataMode;

            //生成父树节点
            TreeNode rootNode = TreeNodeUtils.CreateRootNode(ExpProjectInfo.Instance.solutionExplorer.getSolutionExplorerTreeView(), projectConfig.Name);
            // Reads sPrjFilePath, not the config file, and adds one explorer child under the new
            // root for each indexed element in it.
            CreateAllTreeNodeInPrj(rootNode, sPrjFilePath);
        }

        /// <summary>
        /// 为解决方案创建树节点目录
        /// </summary>
        /// <param name="rootNode"></param>
        /// <param name="rootPath"></param>
        static private void RecursionCreateTreeView(TreeNode rootNode, string rootPath)
        {
            // Looks only at the direct entries of rootPath and does not descend into subfolders.
            // Each entry whose extension matches MODEL_FILE_SUFFIX becomes a file node with index
            // -1, and a folder that does not exist leaves the tree unchanged.
            if (Directory.Exists(rootPath))
            {
                bool bSetActiveTree = false;
                TreeNode childNode = null;
                string[] childNames = Directory.GetFileSystemEntries(rootPath);
                foreach (string childname in childNames)
                {
                    FileAttributes attributs = File.GetAttributes(childname);
                    // Path.GetExtension includes the leading dot and Equals compares ordinally and
                    // case-sensitively. The suffix constant must therefore match the file's
                    // extension exactly, dot included, and case differences are skipped.
                    if (Path.GetExtension(childname).Equals(Constants.MODEL_FILE_SUFFIX))
                    {
                        childNode = ExpTreeNodeUtils.CreateFileNode(rootNode, Path.GetFileNameWithoutExtension(childname), -1, m_sPrjFolder);
                        if (bSetActiveTree == false)
                        {
                            bSetActiveTree = true;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// 获取当前选中的树节点线样式
        /// </summary>
        /// <param name="nFileIndex"></param>
        /// <returns></returns>
        static public Alrerel.Graph.LineStyle GetLineStyleByFileIndex(int nFileIndex)
        {
            // Polyline is the result when no element carries the requested Index, and also when
            // the matching element has no LineStyle attribute.
            Alrerel.Graph.LineStyle lineStyle=Alrerel.Graph.LineStyle.Polyline;
            int nLinkStyle=0;

            XmlDocument xmldoc = new XmlDocument();
            string sSolutionFilePath = ExpProjectInfo.Instance.prjFullPath;
            // Reloads the project file from disk on every call. The style therefore reflects what
            // was last saved, not any unsaved state in the explorer.
            xmldoc.Load(sSolutionFilePath);
            string sNodeIndex = "";

            XmlElement nodeIterator;
            XmlNode rootNode = xmldoc.SelectSingleNode("project");
            int nTreeIndex = -1;
            XmlElement elementY = (XmlElement)rootNode;
    
            //读出解决方案数据
            XmlNodeList prjList = rootNode.ChildNodes;
            string sLinkStyle="";
            int nValueLen=0;
            // The cast below expects every child of <project> to be an element.
            foreach (XmlNode ndIterator in prjList)
            {
                nodeIterator = (XmlElement)ndIterator;
                // GetAttribute returns "" when the attribute is absent. Elements such as path,
                // name and mode therefore fail the test below and are skipped.
                sNodeIndex = nodeIterator.GetAttribute("Index");
               
                if ((sNodeIndex != null) && (sNodeIndex!=""))
                {
                    // Index is parsed as Int16, which limits it to -32768..32767. Text that is not
                    // numeric throws FormatException.
                    nTreeIndex = System.Convert.ToInt16(sNodeIndex);
                    if (nTreeIndex == nFileIndex)
                    {
                        sLinkStyle = nodeIterator.GetAttribute("LineStyle");
                        nValueLen = sLinkStyle.Length;
                        // The first element with a matching Index decides the result and returns
                        // at once. For example, Index="3" LineStyle="2" asked for index 3 gives
                        // Bezier, and LineStyle="7" falls to the default, Polyline.
                        if (nValueLen > 0)
                        {
                            nLinkStyle = System.Convert.ToInt16(sLinkStyle);

                            switch (nLinkStyle)
                            {
                                case 0:
                                    lineStyle = Alrerel.Graph.LineStyle.Polyline;
                                    break;
                                case 1:
                                    lineStyle = Alrerel.Graph.LineStyle.VHV;
                                    break;
                                case 2:
                                    lineStyle = Alrerel.Graph.LineStyle.Bezier;
                                    break;
                                default:
                                    lineStyle = Alrerel.Graph.LineStyle.Polyline;
                                    break;
                            }
                            return lineStyle;
                        }
                        else
                        {
                            lineStyle = Alrerel.Graph.LineStyle.Polyline;
                            return lineStyle;
                        }
                      
                    }

                }
            }

            return lineStyle;
        }

        /// <summary>
        /// 从解决方案目录，加载表达式的情况
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="nFileIndex"></param>
        static public void LoadFileFromPath(string filePath, int nFileIndex)
        {
                string sFullName = Path.GetFileNameWithoutExtension(filePath);

                // The open-window check below compares window titles with the explorer's selected
                // node, not with filePath.
                TreeNode selectedNode = ExpProjectInfo.Instance.solutionExplorer.getSolutionExplorerTreeView().SelectedNode;
      
                // When a window whose Text equals the selected node's text is already in the list,
                // that window is shown and the file is not read again. With no selected node, a
                // new window is always created.
                foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
                {
                    //节点列表中是否已经存在要打开的树，则显示
                    if((selectedNode != null) && (wf.Text.Equals(selectedNode.Text)))
                    {
                        wf.Show();
                        return;
                    }
                }
                
                //创建新ExpWorkspaceForm窗口
                ExpWorkspaceForm wfCase = new ExpWorkspaceForm();

                // The title is the selected node's text, or the full path when nothing is
                // selected. Later lookups by Text, such as GetAllExpXmlStr, then match on that
                // title.
                if (selectedNode == null)
                {
                    wfCase.Text = filePath;
                }
                else
                {
                    wfCase.Text = selectedNode.Text;
                }
 
                // 读取从打开树的xml文档
                   if (File.Exists(filePath))
                   {
                    // The line style is looked up by nFileIndex in the project file. It is stored
                    // on the window and, at the end, also pushed to the main form's tree-line
                    // setting.
                    Alrerel.Graph.LineStyle lsLineStyle=Alrerel.Graph.LineStyle.Polyline;
                       wfCase.m_strTreeFilePath = filePath;
                       wfCase.Name = filePath;
                       wfCase.m_nDataMode = ExpProjectInfo.Instance.m_nDataMode;
                       lsLineStyle = GetLineStyleByFileIndex(nFileIndex);
                       wfCase.m_lsLinkStyle = lsLineStyle;
                       wfCase.m_nFileIndex = nFileIndex;
                       // The window is registered and docked before its content is loaded. The
                       // undo history and node set are reset first, so the file's contents replace
                       // anything a fresh graph starts with.
                       ExpProjectInfo.Instance.workspaceList.Add(wfCase);
                    wfCase.Show(ExpProjectInfo.Instance.mainForm.getDockPanel(), DockState.Document);
                       wfCase.WorkspaceCaseFlow.ResetUndoRedo();
                       wfCase.WorkspaceCaseFlow.Nodes.Clear();
                       //新建文档流程资源
                       XmlTextReader reader = new XmlTextReader(filePath);
                       // Ignoring whitespace lets the indented files written by the save methods
                       // read back as elements only.
                       reader.WhitespaceHandling = WhitespaceHandling.None;

                       //读取表达式数据
                       wfCase.WorkspaceCaseFlow.ReadXml(reader);

                       reader.Close();
                       // The changed flag is cleared after ReadXml, so freshly loaded content does
                       // not count as an unsaved edit.
                       wfCase.WorkspaceCaseFlow.SetChangedFlag(false);
                       wfCase.Activate();
                       //绘制树线
                       wfCase.RefreshGraphNode();

                    // 创建子树节点
                    wfCase.LoadSonTree();

                    wfCase.Show();
                    wfCase.Activate();

                    ExpProjectInfo.Instance.mainForm.SetTreeLineType(lsLineStyle);
                }
                   //表达式文件不存在
                   else
                   {
                       // In this branch the new window is neither added to workspaceList nor
                       // shown. Only a message naming the intended title appears.
                       string sInfo = "《" + wfCase.Text + "》不存在！";
                       MessageBox.Show(sInfo);
                   }
    } 
        /// <summary>
        /// 新建一个解决方案
        /// </summary>
        /// <param name="path">解决方案路径</param>
        /// <param name="name">解决方案名称</param>
        static public void NewProject(string path, string name)
        {
            // Paths are joined with backslashes. For example, path "root" and name "A" give folder
            // root\A and project file root\A\A plus PROJECT_SUFFIX, the same layout
            // CreateConfigFile in this class writes to.
            ExpProjectInfo.Instance.solutionName = name;
            ExpProjectInfo.Instance.solutionFolder = path + "\\" +name;
            ExpProjectInfo.Instance.prjFullPath = path + "\\" + name + "\\" + name + Constants.PROJECT_SUFFIX;
            // A new project always starts in data mode 0, both in the singleton and in the config
            // handed to ExpConfigUtils.
            ExpProjectInfo.Instance.m_nDataMode = 0;
            ExpProjectConfig projectconfig = new ExpProjectConfig();
            projectconfig.Path = path;
            projectconfig.Name = name;
            projectconfig.DataMode = 0;
            projectconfig.PrjFolder = path+"\\" +name;
            // Calls ExpConfigUtils.CreateConfigFile, not the method of the same name in this
            // class. The folder and file layout it produces is decided there.
            ExpConfigUtils.CreateConfigFile(projectconfig);
            ExpProjectInfo.Instance.solutionExplorer.AddRootNode(name, "");
            ExpProjectInfo.Instance.solutionExplorer.Show();
        }

        /// <summary>
        /// 增加一个树节点即文件，生成表达式
        /// </summary>
        static public void NewFile()
        {
            // Requires a selected node in the solution explorer. With none, nodeCurrent.Tag throws
            // NullReferenceException.
            TreeNode nodeCurrent = ExpProjectInfo.Instance.solutionExplorer.getSolutionExplorerTreeView().SelectedNode;
            int nCurrFileIndex = ExpProjectInfo.Instance.solutionExplorer.GetCurrFileIndex();
            
            //保证树节点为父节点
            if (nodeCurrent.Tag.Equals(Constants.SolutionLevel.FILE))
            {
                // When a file node is selected, its parent is used instead, so the new file
                // becomes a sibling rather than a child of that file.
                nodeCurrent = nodeCurrent.Parent;
            }

            // The new node gets nCurrFileIndex + 1, the same value the project counter is then
            // advanced to.
            TreeNode fileNode = ExpTreeNodeUtils.CreateFileNode(nodeCurrent, null, nCurrFileIndex + 1,m_sPrjFolder);
            // A null name is passed above, so the node's Name comes from CreateFileNode. That Name
            // is used for CEFile.CreateFile, the project index update and the window Name.
            string flowName = fileNode.Name;

            // The file is created before the project's index counter is advanced.
            CEFile.CreateFile(flowName);
            //更新解决方案文件
            ExpProjectInfo.Instance.solutionExplorer.UpdatePrjCurrFileIndex(nCurrFileIndex + 1, flowName);

            //新建ExpWorkspaceForm窗口
            ExpWorkspaceForm wfCase = new ExpWorkspaceForm();
            // The window Name doubles as the save path for CloseActiveFile, which writes to
            // wf.Name.
            wfCase.Name = flowName;
            wfCase.Text = fileNode.Text;
            // New trees start with multiple selection turned off.
            wfCase.WorkspaceCaseFlow.MultiSel = false;
            wfCase.m_nDataMode = ExpProjectInfo.Instance.m_nDataMode;
            ExpProjectInfo.Instance.workspaceList.Add(wfCase);

            wfCase.Show(ExpProjectInfo.Instance.mainForm.getDockPanel(), DockState.Document);
        }

        /// <summary>
        /// 创建和更新解决方案树和表达式树，但不创建表达式
        /// </summary>
        public static void NewExpTree()
        {
           // Only delegates to the explorer. Nothing in this method creates a file or a workspace
           // window itself.
           ExpProjectInfo.Instance.solutionExplorer.AddNewFileNode();
        }

        /// <summary>
        /// 生成表达式，只用于解决方案解析
        /// </summary>
        static public void NewFile(string sNodeName)
        {
            // Same steps as the parameterless NewFile, but the caller's name goes to
            // CreateFileNode. That name, rather than the node's Name, is also what
            // UpdatePrjCurrFileIndex records.
            TreeNode nodeCurrent = ExpProjectInfo.Instance.solutionExplorer.getSolutionExplorerTreeView().SelectedNode;
            int nCurrFileIndex = ExpProjectInfo.Instance.solutionExplorer.GetCurrFileIndex();
            
            //保证树节点为父节点
            if (nodeCurrent.Tag.Equals(Constants.SolutionLevel.FILE))
            {
                // Climbs to the parent when a file node is selected, just as the other overload
                // does.
                nodeCurrent = nodeCurrent.Parent;
            }

            TreeNode fileNode = ExpTreeNodeUtils.CreateFileNode(nodeCurrent, sNodeName, nCurrFileIndex + 1, m_sPrjFolder);
            string flowName = fileNode.Name;

            CEFile.CreateFile(flowName);

            //更新解决方案文件
            ExpProjectInfo.Instance.solutionExplorer.UpdatePrjCurrFileIndex(nCurrFileIndex + 1, sNodeName);

            //新建ExpWorkspaceForm窗口
            ExpWorkspaceForm wfCase = new ExpWorkspaceForm();
            wfCase.Name = flowName;
            wfCase.Text = fileNode.Text;
            wfCase.WorkspaceCaseFlow.MultiSel = false;
            wfCase.m_nDataMode = ExpProjectInfo.Instance.m_nDataMode;

            ExpProjectInfo.Instance.workspaceList.Add(wfCase);
            wfCase.Show(ExpProjectInfo.Instance.mainForm.getDockPanel(), DockState.Document);
        }

        /// <summary>
        /// 关闭文件
        /// </summary>
        static public void CloseFile(string filePath)
        {
            //获取父窗体列表
            foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
            {
                if (wf.IsActivated == true)
                {
                    // Writes the first activated window to filePath, whatever file that window was
                    // loaded from, and then closes it. Passing a null encoding makes XmlTextWriter
                    // write UTF-8 with no encoding attribute.
                    XmlTextWriter writer=new XmlTextWriter(filePath, null);
                        writer.Formatting = Formatting.Indented;
                        wf.WorkspaceCaseFlow.WriteXml(writer);
                        writer.Close();
                        wf.WorkspaceCaseFlow.SetChangedFlag(false);
                        // The closed window is not removed from workspaceList here, unlike in
                        // CloseActiveFile.
                        wf.Close();
                        break;
                }
            }
        }

        /// <summary>
        /// 获取当前窗口所有的纯表达式
        /// </summary>
        /// <returns></returns>
       static public List<string> GetAllExpXmlStr()
        {
            // The result follows the order of the explorer's name list, not the window order. A
            // name with no open window adds nothing, so the list can be shorter than the names,
            // and the first window with a matching Text wins.
            List<string> ltGetExpXmlStr = new List<string>();
            string sTreeName = "";
            string sExpMidStr = "";
            List<string> ltTempExpName = ExpProjectInfo.Instance.solutionExplorer.GetExpNameList();

            foreach (string sNodeName in ltTempExpName)
            {
                //循环匹配树，并且获取表达式
                foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
                {
                     sTreeName = wf.Text;
                     if (sNodeName == sTreeName)
                     {

                         sExpMidStr = wf.GetSpacePureXmlStr();
                         ltGetExpXmlStr.Add(sExpMidStr);
                         break;
                     }

                }
               
            }
            return ltGetExpXmlStr;
        }

       /// <summary>
       /// Matches names to windows the same way as GetAllExpXmlStr, but wraps each result with its
       /// name and a running index.
       /// </summary>
       static public List<YtExpressionData> GetAllExpDataList()
       {
           List<YtExpressionData> ltGetExpDataList = new List<YtExpressionData>();
           string sTreeName = "";
           string sExpMidStr = "";
           YtExpressionData stTempExpData;
           int nTreeIndex = 0;

           List<string> ltTempExpName = ExpProjectInfo.Instance.solutionExplorer.GetExpNameList();

           foreach (string sNodeName in ltTempExpName)
           {
               //循环匹配树，并且获取表达式
               foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
               {
                   sTreeName = wf.Text;
                   if (sNodeName == sTreeName)
                   {
                       stTempExpData = new YtExpressionData();
                       sExpMidStr = wf.GetSpacePureXmlStr();
                       stTempExpData.sName = sNodeName;
                       stTempExpData.sMidFixStr = sExpMidStr;
                       // The index counts only matched trees, starting at 0. For names [A, B, C]
                       // with only A and C open, A gets 0 and C gets 1.
                       stTempExpData.nIndex = nTreeIndex;
                       stTempExpData.nStyle = 0;
                       stTempExpData.sNote = "";
                       
                       ltGetExpDataList.Add(stTempExpData);
                       //执行序号
                       nTreeIndex++;
                       break;
                   }

               }

           }

           return ltGetExpDataList;
       }

        /// <summary>
        /// 保存文件
        /// </summary>
        static public void SaveFile(string filePath)
        {
            //获取父窗体列表
            foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
            {
                // This loop has no break. If several windows report IsActivated, each one rewrites
                // filePath and the last one written stays on disk.
                if (wf.IsActivated == true)
                {
                        XmlTextWriter writer = new XmlTextWriter(filePath, null);

                        writer.Formatting = Formatting.Indented;
                        wf.WorkspaceCaseFlow.WriteXml(writer);
                        writer.Close();

                        wf.WorkspaceCaseFlow.SetChangedFlag(false);
                }
            }
        }

        /// <summary>
        /// 复制
        /// </summary>
       static public void Copy()
       {
           // Needs an activated window with at least one selected item, because SelectedItems[0]
           // is read directly.
           MemoryStream currentMemoryStream = new MemoryStream();

           XmlTextWriter writer = new XmlTextWriter(currentMemoryStream, null);
           int nTypeTemp = 0;

           //获取父窗体列表
           foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
           {
               if (wf.IsActivated == true)
               {
                   Item curItem = wf.WorkspaceCaseFlow.SelectedItems[0];
                   // Only event nodes can be copied. Those are Nodes whose "NodeType" property
                   // converts to the ndEvent value, and anything else only shows a message.
                   if (curItem is Alrerel.Graph.Node)
                   {
                       Node ndTempNode = (Alrerel.Graph.Node)curItem;
                       nTypeTemp = Convert.ToInt32(ndTempNode.Properties["NodeType"].Value);
                       if (nTypeTemp == (int)Constants.YtNodeType.ndEvent)
                       {
                           Node ndCurr = (Alrerel.Graph.Node)curItem;
                           // The three static fields are filled before the clipboard is set. The
                           // node index, the source window and its Name can then be read back
                           // through this class during a later paste.
                           m_nCopiedNodeIndex = ndCurr.Index;
                           m_sSrcWfNameForPaste = wf.Name;
                           m_wfCopiedWf = wf;
                           //复制整个表达式树
                           wf.WorkspaceCaseFlow.WriteXml(writer, true, false);

                           DataObject tempDataObject = new DataObject();
                           // The stream is stored under the custom format name
                           // "AddFlow.XMLFormat", which PasteNewExpTree checks for. Passing true
                           // to SetDataObject keeps the data on the clipboard after the
                           // application exits.
                           tempDataObject.SetData("AddFlow.XMLFormat", currentMemoryStream);
                           Clipboard.SetDataObject(tempDataObject, true);
                       }
                       else
                       {
                           MessageBox.Show("只能够复制事件节点！");
                       }
                   }
                   else
                   {
                       MessageBox.Show("只能够复制事件节点！");
                   }

               }
           }

       }

    /// <summary>
    /// 获取两个节点的关系：-1－没有联系，1－当前节点指向目标节点，2－目标节点指向当前节点
    /// </summary>
    /// <param name="ndCurrNode"></param>
    /// <param name="ndTargetNode"></param>
    /// <returns></returns>
       static private int GetNodeRelation(Node ndCurrNode, Node ndTargetNode)
       {
           // Climbs from ndCurrNode through the Org of only the first in-link at each step, until
           // it reaches the target or a node with no in-links. Reaching the target returns 1, and
           // the reverse walk from ndTargetNode then yields 2. Otherwise the result is -1.
           int nRlations = -1;
           Link lnCurrLink = new Link();
           Node.LinksCollection nlCurrLink = ndCurrNode.InLinks;
           int nNum = nlCurrLink.Count;
           Node ndOppNode = new Node();

           while (nNum > 0)
           {
               // For a chain R→A→B, GetNodeRelation(B, R) steps B→A→R and returns 1, while
               // GetNodeRelation(R, B) fails the first walk and returns 2. A cycle along first
               // in-links would keep this loop running forever.
               lnCurrLink = nlCurrLink[0];
               ndOppNode = lnCurrLink.Org;

               if (ndOppNode == ndTargetNode)
               {
                   nRlations = 1;
                   break;
               }
               else
               {
                   nlCurrLink = ndOppNode.InLinks;
                   nNum = nlCurrLink.Count;
               }
           }

           //相反查找
           if (nRlations < 0)
           {
               nlCurrLink = ndTargetNode.InLinks;
               nNum = nlCurrLink.Count;
               while (nNum > 0)
               {
                   lnCurrLink = nlCurrLink[0];
                   ndOppNode = lnCurrLink.Org;

                   if (ndOppNode == ndCurrNode)
                   {
                       nRlations = 2;
                       break;
                   }
                   else
                   {
                       nlCurrLink = ndOppNode.InLinks;
                       nNum = nlCurrLink.Count;
                   }
               }
           }
          
           return nRlations;
       }

       /// <summary>
       /// 递归删除所有子孙节点
       /// </summary>
       /// <param name="wf"></param>
       /// <param name="ndCurrNode"></param>
       static private void DelSubItems(ExpWorkspaceForm wf, Node ndCurrNode)
       {
           // Deletes in post-order. The subtrees reached through out-links go first, then the
           // nodes in this node's Children collection, then the node itself.
           Node.LinksCollection nlCurrLink=ndCurrNode.OutLinks;

           Node ndOppNode;
           int nNum = 0;

           //判断有无孩子节点
           if (nlCurrLink != null)
           {
               nNum = nlCurrLink.Count;
           }

           //保存EventNode对应的residentnode
           if (ndCurrNode.Children != null)
           {
               int nCount = ndCurrNode.Children.Count;
               Node.ChildrenCollection tempItems = ndCurrNode.Children;
           }
           List<Node> nodesToRemoveList = new List<Node>();
           List<Node> ltTemp = new List<Node>();

           if (nNum > 0)
           {
               //删除孩子节点
               List<Link> ltLinks = new List<Link>();
               // The out-links are copied into a list first, so the recursion does not enumerate
               // the live OutLinks collection while nodes are being removed.
               foreach (Link currLink in nlCurrLink)
               {
                   ltLinks.Add(currLink);
               }
               foreach (Link currLink in ltLinks)
               {
                   ndOppNode = currLink.Dst;
                   DelSubItems(wf, ndOppNode);
               }

               // EventNode对应的residentnode保存
               foreach (Node tempNode in ndCurrNode.Children)
               {
                   ltTemp.Add(tempNode);
               }
               // EventNode对应的residentnode删除
               foreach (Node tempItemNode in ltTemp)
               {
                   wf.WorkspaceCaseFlow.Nodes.Remove(tempItemNode);
               }
               //删除自己节点
               wf.WorkspaceCaseFlow.Nodes.Remove(ndCurrNode);
           }
           else
           {
               // A leaf takes the same Children cleanup as an inner node, but here a null Children
               // is checked before it is used.
               if (ndCurrNode.Children != null)
               {
                   // EventNode对应的residentnode保存
                   foreach (Node tempNode in ndCurrNode.Children)
                   {
                       ltTemp.Add(tempNode);
                   }
                   // EventNode对应的residentnode删除
                   foreach (Node tempItemNode in ltTemp)
                   {
                       wf.WorkspaceCaseFlow.Nodes.Remove(tempItemNode);
                   }
               }
               //删除自己节点（即叶节点）
               wf.WorkspaceCaseFlow.Nodes.Remove(ndCurrNode);
           }
        
        
       }

       /// <summary>
       /// 删除
       /// </summary>
       /// <param name="bNeedConfirm">是否需要接受用户确认</param>
       static public void Delete(bool bNeedConfirm)
       {
           // In the activated window, deletes only the first selected node found, with its
           // descendants, as one UT_DELETE undo step. Any other selected nodes are left in place.
           bool bTreeOpened = false;

           string nameToRemove ="";
           string sHint="";

           foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
           {
               if (wf.IsActivated == true)
               {
                   bTreeOpened = true;
                   // Selection-change events are muted while nodes are removed and turned back on
                   // below for that window.
                   wf.WorkspaceCaseFlow.SendSelectionChangeEvent = false;
                   foreach (Node ndTemp in wf.WorkspaceCaseFlow.Nodes)
                   {
                       if (ndTemp.Selected == true)
                       {
                          Node nodeToRemove = ndTemp;
                          nameToRemove = nodeToRemove.Text;
                           
                           if(bNeedConfirm)
                           {
                               sHint = "确认删除当前选中的《" + nameToRemove + "》节点吗？";
                                 // Answering No also breaks out, so nothing in this window is
                                 // deleted.
                                 if (MessageBox.Show(sHint, "提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
                                { 
                                       wf.WorkspaceCaseFlow.BeginAction((int)Constants.YtUndoType.UT_DELETE);
                                       
                                       DelSubItems(wf, ndTemp);
                                    
                                    // The re-layout runs inside the same BeginAction/EndAction
                                    // pair as the removal.
                                    wf.AutoLayoutForAppend();
                                    
                                    wf.WorkspaceCaseFlow.EndAction();

                                    //对复制的参数节点，需要置空
                                    if (wf.Text == ExpProjectInfo.Instance.mainForm.m_sCurrCopiedExpName)
                                    {
                                        ExpProjectInfo.Instance.mainForm.m_sCurrCopiedExpName = "";
                                    }
                                    // Breaking right after the removal also stops the foreach over
                                    // Nodes from continuing over a collection that has just
                                    // changed.
                                    break;
                                }
                                 else
                                 {
                                     break;
                                 }
                           }
                          // 无需删除确认
                           else
                           {
                                   wf.WorkspaceCaseFlow.BeginAction((int)Constants.YtUndoType.UT_DELETE);
                                       DelSubItems(wf, ndTemp);
                                   wf.AutoLayoutForAppend();
                                   wf.WorkspaceCaseFlow.EndAction();
                                   //对复制的参数节点，需要置空
                                   if (wf.Text == ExpProjectInfo.Instance.mainForm.m_sCurrCopiedExpName)
                                   {
                                       ExpProjectInfo.Instance.mainForm.m_sCurrCopiedExpName = "";
                                   }
                                   break;
                           }
                       }
                   }
               
                 wf.WorkspaceCaseFlow.SendSelectionChangeEvent = true;
                 }
           }

           // When no window is activated, the delete applies to the tree selected in the solution
           // explorer instead.
           if (bTreeOpened == false)
           {
               //删除解决方案树
               ExpProjectInfo.Instance.solutionExplorer.DeleteSelectTree();
           }

         
       }

       /// <summary>
       /// 全选
       /// </summary>
       static public void SelectAll()
       {
           foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
           {
               if (wf.IsActivated == true)
               {
                   // Every item, links included, is selected while change events are muted, so
                   // listeners are not notified once per item.
                   wf.WorkspaceCaseFlow.SendSelectionChangeEvent = false;
                   foreach (Item item in wf.WorkspaceCaseFlow.Items)
                   {
                       item.Selected = true;
                   }
                   wf.WorkspaceCaseFlow.SendSelectionChangeEvent = true;
               }
           }
       }

       /// <summary>
       /// 成组
       /// </summary>
       static public void Group()
       {
           foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
           {
               if (wf.IsActivated == true)
               {

                   // A true bFinished means no node has been seen yet. After the assignments below
                   // it starts out true, so the first selected node seeds the bounds.
                   float nLeft = 0, nTop = 0, nRight = 0, nBottom = 0;
                   bool bFinished = false;
                   bFinished = false;
                   bFinished = true;
                   foreach (Item it in wf.WorkspaceCaseFlow.SelectedItems)
                   {
                       if (it is Node)
                       {
                           Node nd = (Node)it;
                           RectangleF r = nd.Rect;
                           if (bFinished)
                           {
                               bFinished = false;
                               // For nodes at (10,20,30×40) and (50,5,10×10), the first gives left
                               // 10, top 20, right 40, bottom 60. The second lowers top to 5 and
                               // raises right to 60, giving a group rectangle of (10,5,50,55).
                               nLeft = r.Left;
                               nTop = r.Top;
                               nRight = r.Left + r.Width;
                               nBottom = r.Top + r.Height;
                           }
                           else
                           {
                               if (r.Left < nLeft)
                                   nLeft = r.Left;
                               if (r.Top < nTop)
                                   nTop = r.Top;
                               if (r.Right > nRight)
                                   nRight = r.Right;
                               if (r.Bottom > nBottom)
                                   nBottom = r.Bottom;
                           }
                       }
                   }
                   // When the selection holds no Node, for example links only, no group is
                   // created.
                   if (!bFinished)
                   {
                       // The group is a hidden, fixed-size node with a dotted shape. Each selected
                       // node is made its child, and the group then becomes the only selection.
                       Node ndGroup = new Node(nLeft, nTop, nRight - nLeft, nBottom - nTop);
                       ndGroup.Hidden = true;
                       ndGroup.XSizeable = false;
                       ndGroup.YSizeable = false;
                       // UnGroup simply removes the selected node from Nodes, so this
                       // RemoveChildren setting governs what happens to the grouped nodes at that
                       // point.
                       ndGroup.RemoveChildren = false;
                       ndGroup.Shape.Style = ShapeStyle.Dot;
                       wf.WorkspaceCaseFlow.Nodes.Add(ndGroup);
                       foreach (Item it in wf.WorkspaceCaseFlow.SelectedItems)
                       {
                           if (it is Node)
                           {
                               Node nd = (Node)it;
                               nd.Parent = ndGroup;
                           }
                       }
                       wf.WorkspaceCaseFlow.SelectedItem = ndGroup;
                   }

               }
           }
       }

       /// <summary>
       /// 解组
       /// </summary>
       static public void UnGroup()
       {
           foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
           {
               if (wf.IsActivated == true)
               {
                   // Removes any selected Node, not only group nodes.
                   if (wf.WorkspaceCaseFlow.SelectedItem is Node)
                   {
                       wf.WorkspaceCaseFlow.Nodes.Remove((Node)wf.WorkspaceCaseFlow.SelectedItem);
                   }
               }
           }
       }  

       /// <summary>
       /// 撤销
       /// </summary>
       static public void UnDo()
       {
           foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
           {
               if (wf.IsActivated == true)
               {
                   // There is no break here or in ReDo, so every window reporting IsActivated
                   // takes the undo step.
                   wf.WorkspaceCaseFlow.Undo();
               }
           }
       }

       /// <summary>
       /// 重做
       /// </summary>
       static public void ReDo ()
       {
           foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
           {
               if (wf.IsActivated == true)
               {
                   wf.WorkspaceCaseFlow.Redo();
               }
           }
       }

        /// <summary>
        /// 多个不同的执行节点选项
        /// </summary>
       static public void MultiDifferOption()
       {

       }

        /// <summary>
        /// 新建模式
        /// </summary>
        /// <param name="patternName"></param>
        /// <returns></returns>
       static public int NewPattern(string patternName)
       {
           // The pattern file goes under the application base directory as patternlib\ + name +
           // PATTERN_SUFFIX. CEFile.CreateFile's return code is passed back unchanged.
           string sPatternDir = AppDomain.CurrentDomain.BaseDirectory;
           int nRetCode = 0;

           sPatternDir = sPatternDir + "patternlib\\" + patternName + Constants.PATTERN_SUFFIX;//设置保存文件名称

           //新增模式创建文件
           nRetCode = CEFile.CreateFile(sPatternDir);
           return nRetCode;
       }

        /// <summary>
        /// 保存模式
        /// </summary>
        /// <param name="patternName"></param>
       public static void SavePattern(string patternName)
       {
           string sPatternDir = AppDomain.CurrentDomain.BaseDirectory;
           sPatternDir = sPatternDir + "patternlib\\" + patternName + Constants.PATTERN_SUFFIX;//设置保存文件名称
           //获取父窗体列表
           foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
           {
               // Skips windows that are neither activated nor named as the current tree. The first
               // remaining window overwrites the pattern file and is marked unchanged.
               if ((wf.IsActivated != true) && (ExpProjectInfo.Instance.m_sCurrActivedTreeName != wf.Text))
               {
                   continue;
               }
               XmlTextWriter writer = new XmlTextWriter(sPatternDir, null);

               writer.Formatting = Formatting.Indented;
               wf.WorkspaceCaseFlow.WriteXml(writer);
               writer.Close();

               wf.WorkspaceCaseFlow.SetChangedFlag(false);
               break;
           } 
       }
        /// <summary>
        /// 创建基本符号节点
        /// </summary>
        /// <param name="emFuHaoType"></param>
       static public void CreateBaseFuHaoNode(Constants.YtFuHaoType emFuHaoType)
       {
           // The target is the first window that is activated or whose Text equals
           // m_sCurrActivedTreeName, so a tree can be reached by name even when its window is not
           // activated. The creation then runs as one UT_INSERT undo step.
           string sTempTreeName = ExpProjectInfo.Instance.m_sCurrActivedTreeName;
           foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
           {
               if ((wf.IsActivated == true) || (sTempTreeName== wf.Text))
               {
                   wf.WorkspaceCaseFlow.BeginAction((int)Constants.YtUndoType.UT_INSERT);
                   wf.CreateBaseFuHaoNode(emFuHaoType);
                   wf.WorkspaceCaseFlow.EndAction();
                   break;
               }
           }
       }

        /// <summary>
        /// 创建函数结构节点
        /// </summary>
        /// <param name="sFunUseName"></param>
        /// <param name="ltParamDataList"></param>
       static public void CreateFunUseNode(string sFunUseName,List<string> ltParamDataList,List<int> ltParamDataStyeList)
       {
           string sTempTreeName = ExpProjectInfo.Instance.m_sCurrActivedTreeName;
           foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
           {
               if ((wf.IsActivated == true) || (sTempTreeName == wf.Text))
               {
                   // This action code is the literal 1006 rather than a named YtUndoType value,
                   // and CreateCastNode uses the same number.
                   wf.WorkspaceCaseFlow.BeginAction(1006);
                   wf.CreateFunUseNode(sFunUseName, ltParamDataList, ltParamDataStyeList);
                   wf.WorkspaceCaseFlow.EndAction();
                   break;
               }
           }
       }

        /// <summary>
        /// 创建类型转换节点
        /// </summary>
        /// <param name="sCastType"></param>
        /// <param name="sOperant"></param>
       static public void CreateCastNode(string sCastType,string sOperant)
       {
           string sTempTreeName = ExpProjectInfo.Instance.m_sCurrActivedTreeName;
           foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
           {
               if ((wf.IsActivated == true) || (sTempTreeName == wf.Text))
               {
                   wf.WorkspaceCaseFlow.BeginAction(1006);
                   wf.CreateCastNode(sCastType, sOperant);
                   wf.WorkspaceCaseFlow.EndAction();
                   break;
               }
           }
       }

        /// <summary>
        ///  创建操作数节点
        /// </summary>
        /// <param name="sOperantStr"></param>
        /// <param name="otOperantType"></param>
       static public void CreateBaseOperantNode(string sOperantStr,Constants.YtOperantType otOperantType)
       {
           string sTempTreeName = ExpProjectInfo.Instance.m_sCurrActivedTreeName;
           foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
           {
               if ((wf.IsActivated == true) || (sTempTreeName == wf.Text))
               {
                   // Operand creation uses the same target rule and is also recorded as UT_INSERT.
                   wf.WorkspaceCaseFlow.BeginAction((int)Constants.YtUndoType.UT_INSERT);
                   wf.CreateOperantNode(sOperantStr, otOperantType);
                   wf.WorkspaceCaseFlow.EndAction();
                   break;
               }
           }
       }

       /// <summary>
       /// Returns 0 when no window matches. Otherwise every node is counted, including hidden group
       /// nodes made by Group.
       /// </summary>
       static public int GetNodesCountInTree()
       {
           int nCountInTree = 0;
           string sTempTreeName = ExpProjectInfo.Instance.m_sCurrActivedTreeName;
           foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
           {
               if ((wf.IsActivated == true) || (sTempTreeName == wf.Text))
               {
                   nCountInTree = wf.WorkspaceCaseFlow.Nodes.Count;
                   break;
               }
           }
           return nCountInTree;
       }

        /// <summary>
        /// 获取新事件节点的名称
        /// </summary>
        /// <returns></returns>
       static public string GetNewEventNodeName()
       {
           // Counts the event nodes in the target tree and collects their distinct texts. It then
           // tries the fixed prefix followed by count+1, stepping up until a name is unused.
           string sEventName = "";
           int nEventNo = 0;
           int nEventNoTemp = 0;
           int nNodeType = 0;
           string sTemp="";
           string sTreeName = ExpProjectInfo.Instance.m_sCurrActivedTreeName;
           
           Hashtable hashEventName = new Hashtable();

           foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
           {
               if ((wf.IsActivated == true) || (sTreeName == wf.Text))
               {
                   //遍历所有节点，获取节点索引号
                   foreach (Node nNode in wf.WorkspaceCaseFlow.Nodes)
                   {
                       // Nodes whose NodeType converts to an empty string are skipped. A value
                       // that is not numeric would throw in Convert.ToInt32.
                       sTemp = Convert.ToString(nNode.Properties["NodeType"].Value);
                       if (sTemp.Length > 0)
                       {
                           nNodeType = Convert.ToInt32(sTemp);
                           if (nNodeType == (int)Constants.YtNodeType.ndEvent)
                           {
                               //获取最大的节点数目
                               nEventNoTemp++;
                               string sNodeName = nNode.Text;
                               if (!hashEventName.ContainsKey(sNodeName))
                               {
                                   // Only the keys are consulted later. The stored running count
                                   // is never read.
                                   hashEventName.Add(sNodeName, nEventNoTemp);
                               }

                           }
                       }
                   }
                   break;
               }
           }

           //保证序号唯一性
           int nIndex=1;
           // Three event nodes named prefix1, prefix2 and prefix4 give a first try of prefix4,
           // which is taken, so prefix5 is returned.
           nEventNo = nEventNoTemp + nIndex;
            sEventName = "事件" + nEventNo;
            while (hashEventName.ContainsKey(sEventName))
            {
                nEventNo ++;
                sEventName = "事件" + nEventNo;
            }

            return sEventName;
       }

        /// <summary>
        /// 设置当前活动窗口连线方式
        /// </summary>
        /// <param name="ls"></param>
       static public void SetActiveTreeLinkStyles(LineStyle ls)
       {
           // Does nothing while no tree name is current, even if a window is activated. Otherwise
           // it changes only the first matching window.
           string sTreeName = ExpProjectInfo.Instance.m_sCurrActivedTreeName;
           int nLen = sTreeName.Length;
           if (nLen > 0)
           {
               foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
               {
                   if ((wf.IsActivated == true) || (sTreeName == wf.Text))
                   {
                       wf.ChangeLinkStyles(ls);
                       break;
                   }
               }
           }
         
       }

        /// <summary>
        /// 关闭当前活动窗口
        /// </summary>
       static public void CloseActiveFile()
       {
           //关闭当前活动窗口保存
          string sFileName="";
           int nCount=ExpProjectInfo.Instance.workspaceList.Count;
           int nIndex = 0;
           //获取父窗体列表
           foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
           {
               if (wf.IsActivated == true)
               {
                   sFileName=wf.Name;
                   // Saves to wf.Name, which LoadFileFromPath sets to the full file path and
                   // NewFile sets to the node's Name.
                   XmlTextWriter writer = new XmlTextWriter(sFileName, null);
                   writer.Formatting = Formatting.Indented;
                   wf.WorkspaceCaseFlow.WriteXml(writer);
                   writer.Close();
                   wf.WorkspaceCaseFlow.SetChangedFlag(false);
                   wf.Close();
                   // Removes the first list entry whose Name equals the saved name, found by
                   // counting positions with nIndex.
                   foreach(ExpWorkspaceForm searchwf in ExpProjectInfo.Instance.workspaceList)
                   {
                     if(searchwf.Name.Equals(sFileName))
                     {
                       ExpProjectInfo.Instance.workspaceList.RemoveAt(nIndex);
                       break;
                     }
                     nIndex++;
                   }
                   // The outer foreach stops right after the list has been changed, so enumeration
                   // over workspaceList never resumes.
                   break;
               }
           }
           string sReCloseTree = ExpProjectInfo.Instance.m_sCurrActivedTreeName;
       }

        /// <summary>
        /// 设置化学式和注解字体
        /// </summary>
        /// <param name="ftIndex"></param>
       static public void SetFont(Font ftIndex)
       {
           foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
           {
               if (wf.IsActivated == true)
               {
                   int nSelNodeNum = wf.WorkspaceCaseFlow.SelectedItems.Count;
                   
                   // With exactly one selected item, only that item changes, and it must be a Node
                   // for the cast to succeed. With zero or several selected, every node in the
                   // tree gets the font.
                   if (nSelNodeNum == 1)
                   {
                       //选中节点设置
                       Item itemTemp = wf.WorkspaceCaseFlow.SelectedItems[0];
                       Node ndCurrTemp = (Node)itemTemp; 
                       ndCurrTemp.Font = ftIndex;
                   }
                   else
                   {
                      //整个树设置
                       foreach (Node node in wf.WorkspaceCaseFlow.Nodes)
                       {
                           node.Font = ftIndex;
                       }
                   }
                   break;
               }
           }
       }

        /// <summary>
        /// 设置化学式和注解颜色
        /// </summary>
        /// <param name="clIndex"></param>
       static public void SetTextColor(Color clIndex)
        {
           foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
           {
               if (wf.IsActivated == true)
               {
                   int nSelNodeNum = wf.WorkspaceCaseFlow.SelectedItems.Count;
                   
                   // Follows the same rule as SetFont: a single selected item, which must be a
                   // Node, or else all nodes.
                   if (nSelNodeNum == 1)
                   {
                       //选中节点设置
                       Item itemTemp = wf.WorkspaceCaseFlow.SelectedItems[0];
                      
                       Node ndCurrTemp = (Node)itemTemp; 
                      
                       ndCurrTemp.TextColor = clIndex;
                   }
                   else
                   {
                      //整个树设置
                       foreach (Node node in wf.WorkspaceCaseFlow.Nodes)
                       {
                           node.TextColor = clIndex;
                       }
                   }
                   break;
               }
           }
       }

        /// <summary>
        /// 打开选中树节点
        /// </summary>
       static public void OpenSelectedTree()
       {
           ExpProjectInfo.Instance.solutionExplorer.OpenSelectedTree();
       }

        /// <summary>
        /// 清除所有树中的已经选择的叶节点
        /// </summary>
       static public void ClearAllSelLeaveNodeInTree()
       {
           //遍历，清除
           foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
           {
               // Calls ClearSelNode on every open window, activated or not.
               wf.ClearSelNode();
           }
       }

        /// <summary>
        /// 缩放当前表达式树
        /// </summary>
        static public void ZoomActiveTree(float fRate)
       {
           string sTreeName = ExpProjectInfo.Instance.m_sCurrActivedTreeName;

           int nLen = sTreeName.Length;
           if (nLen > 0)
           {
               foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
               {
                   // There is no break here. Both the activated window and a different window
                   // named as the current tree are zoomed if both exist.
                   if ((wf.IsActivated == true) || (sTreeName == wf.Text))
                   {
                       wf.Zoom(fRate);
                   }
               }
           }
       }

        /// <summary>
        /// 修改选中的树节点，不进行节点移动，以保证表达式一致性
        /// </summary>
       static public void ModifyNode()
       {
           foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
           {
               // Only the activated window is used here. The name-based fallback the other
               // commands allow is not applied.
               if ((wf.IsActivated == true) )
               {
                   wf.WorkspaceCaseFlow.ModifySelNode();
                   break;
               }
           }
       }

        /// <summary>
        /// 创建所有树节点目录（用于打开解决方案进行树目录打开操作）
        /// </summary>
        /// <param name="rootNode"></param>
        /// <param name="sPrjPath"></param>
        static private void CreateAllTreeNodeInPrj(TreeNode rootNode,string sPrjPath)
        {
            // Turns each child element of <project> that has a non-empty Index into an explorer
            // file node, in document order. Each node takes its Name attribute and the Index
            // parsed as Int16.
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.Load(sPrjPath);
            string sTreeIndexLabel = "";

            XmlElement nodeIterator;
            XmlNode rootXNode = xmldoc.SelectSingleNode("project");
            int nTreeIndex = -1;
            XmlElement elementY = (XmlElement)rootXNode;

            //读出解决方案数据
            XmlNodeList prjList = rootXNode.ChildNodes;
            int nFileNamePos = sPrjPath.LastIndexOf('\\');
            string sPath=sPrjPath.Substring(0, nFileNamePos);
            string sFileName="";
            foreach (XmlNode ndIterator in prjList)
            {
                nodeIterator = (XmlElement)ndIterator;
                sTreeIndexLabel = nodeIterator.GetAttribute("Index");
                if ((sTreeIndexLabel != null) && (sTreeIndexLabel != ""))
                {
                    sFileName = nodeIterator.GetAttribute("Name");
                    nTreeIndex = System.Convert.ToInt16(sTreeIndexLabel);
                    ExpTreeNodeUtils.CreateFileNode(rootNode, sFileName, nTreeIndex, m_sPrjFolder);
                }
            }

        }

        /// <summary>
        /// 获取当前复制节点的所以序号
        /// </summary>
        /// <returns></returns>
        static public int GetCurrCopiedNodeIndex()
        {
            // Returns -1 until Copy has stored an event node's index.
            return m_nCopiedNodeIndex;
        }

        /// <summary>
        /// 从名称打开子树结构
        /// </summary>
        /// <param name="sSonTreeName"></param>
        /// <param name="nActiveState">为子树激活状态时，打开后激活子树窗口</param>
        static public void LoadSpecTreeByName(string sSonTreeName, int nActiveState)
        {
            //子树将子树名字当作全路径
            string filePath = ExpProjectInfo.Instance.solutionFolder + "\\" + sSonTreeName + Constants.FILE_SUFFIX;

            string sFullName = Path.GetFileNameWithoutExtension(filePath);

            // Sub-trees are matched by window Text equal to the sub-tree name. An open one is just
            // shown and nothing is read again.
            foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
            {
                if (wf.Text.Equals(sSonTreeName))
                {
                    wf.Show();
                    return;
                }
            }
            
            //创建新ExpWorkspaceForm窗口
            ExpWorkspaceForm wfCase = new ExpWorkspaceForm();

            //子树获取
            wfCase.Text = sSonTreeName;

            // 读取树的xml文档
            if (File.Exists(filePath))
            {
                // Loads the same way as LoadFileFromPath, but no line style is read from the
                // project file.
                wfCase.m_strTreeFilePath = filePath;
                wfCase.Name = filePath;
                //子树的模式跟随整体
                wfCase.m_nDataMode = ExpProjectInfo.Instance.m_nDataMode;
                ExpProjectInfo.Instance.workspaceList.Add(wfCase);
                wfCase.Show(ExpProjectInfo.Instance.mainForm.getDockPanel(), DockState.Document);
                wfCase.WorkspaceCaseFlow.ResetUndoRedo();
                wfCase.WorkspaceCaseFlow.Nodes.Clear();
                //新建文档流程资源
                XmlTextReader reader = new XmlTextReader(filePath);
                reader.WhitespaceHandling = WhitespaceHandling.None;

                //读取表达式数据
                wfCase.WorkspaceCaseFlow.ReadXml(reader);

                reader.Close();
                wfCase.WorkspaceCaseFlow.SetChangedFlag(false);

                //点击解决方案中的子树结构就激活此时
                if (nActiveState == (int)Constants.YtTreeActiveState.Sub_Tree_Actived)
                {
                    // The window is activated only for Sub_Tree_Actived, so other callers can load
                    // a sub-tree without taking focus from the current window.
                    wfCase.Activate();
                }

                //绘制树线
                wfCase.RefreshGraphNode();

                // 创建子树节点
                wfCase.LoadSonTree();

                return;
            }
            //表达式文件不存在
            else
            {

                // In this branch the window is not added to workspaceList. Only the message is
                // shown.
                string sInfo = "《" + sSonTreeName + "》不存在！";
                MessageBox.Show(sInfo);
            }

       
        }

        /// <summary>
        /// 检查所有树的合法性（不检查符号节点）
        /// </summary>
        /// <returns></returns>
        static public int CheckAllExp()
        {
            // Checks windows in list order and stops at the first one returning NODE_MIDFIX.
            // Otherwise the last window's result is returned, or 0 when no window is open.
            int nCurrSavedFlag=0;
            foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
            {
                 nCurrSavedFlag=wf.CheckExpModel();
                 if (nCurrSavedFlag == (int)Constants.YtTreeStyleFlag.NODE_MIDFIX)
                 {
                     break; 
                 }
            }
            
            return nCurrSavedFlag;
        }

        /// <summary>
        /// 当前选择节点改变更新，带联想功能
        /// </summary>
        /// <param name="sOperantStr"></param>
        /// <param name="otOperantType"></param>
        static public void UpdateSelNodeText(string sOperantStr, Constants.YtOperantType otOperantType)
        {
            string sTempTreeName = ExpProjectInfo.Instance.m_sCurrActivedTreeName;

            foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
            {
                if ((wf.IsActivated == true) || (sTempTreeName == wf.Text))
                {
                    // The text change is recorded as one UT_RENAME undo step on the first matching
                    // window.
                    wf.WorkspaceCaseFlow.BeginAction((int)Constants.YtUndoType.UT_RENAME);
                    wf.UpdateSelNodeText(sOperantStr, otOperantType);
                    wf.WorkspaceCaseFlow.EndAction();
                    break;
                }
            }
        }

        /// <summary>
        /// 获取当前表达式树某节点类型
        /// </summary>
        /// <param name="ndCurr"></param>
        /// <returns></returns>
        static public string GetCurrWfSpecNodeDataType(Node ndCurr)
        {
            // Returns "" when no window is activated or named as the current tree.
            string sNodeDataType = "";
            string sTempTreeName = ExpProjectInfo.Instance.m_sCurrActivedTreeName;

            foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
            {
                if ((wf.IsActivated == true) || (sTempTreeName == wf.Text))
                {
                    sNodeDataType = wf.GetSpecNodeDataType(ndCurr);
                    break;
                }
            }
            return sNodeDataType;
        }

        /// <summary>
        /// 获取当前表达式树的表达式
        /// </summary>
        /// <returns></returns>
        static public string GetCurrWfExpStr()
        {
            // Also returns "" when no window matches.
            string sExpStr = "";
            string sTempTreeName = ExpProjectInfo.Instance.m_sCurrActivedTreeName;

            foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
            {
                if ((wf.IsActivated == true) || (sTempTreeName == wf.Text))
                {
                    sExpStr = wf.GetCurrExpStr();
                    break;
                }
            }
            return sExpStr;
        }

        /// <summary>
        /// 复制一个表达式树
        /// </summary>
        /// <param name="sSrcExpName"></param>
        static public void CopyOneExpTree(string sSrcExpName)
        {
            MemoryStream currentMemoryStream = new MemoryStream();

            XmlTextWriter writer = new XmlTextWriter(currentMemoryStream, null);
            foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
            {
                if (sSrcExpName == wf.Text)
                {
                    // Nodes[0] is read directly, so the named tree must hold at least one node.
                    Node ndCurrNode = (Node)wf.WorkspaceCaseFlow.Nodes[0];
                    // Links are made selectable for a moment, so that selecting every item before
                    // the write also covers them.
                    foreach (Item item in wf.WorkspaceCaseFlow.Items)
                    {
                        if (item is Link)
                        {
                            item.Selectable = true;
                        }
                        item.Selected = true;
                    }
                    //复制整个表达式树：写出全图而不只是选中项，功能调用的参数节点不可选中，否则会丢掉
                    wf.WorkspaceCaseFlow.WriteXml(writer, false, false);

                    DataObject tempDataObject = new DataObject();
                    // Uses the same clipboard format and persistence as Copy, so PasteNewExpTree
                    // accepts either source.
                    tempDataObject.SetData("AddFlow.XMLFormat", currentMemoryStream);
                    Clipboard.SetDataObject(tempDataObject, true);

                    // Everything is deselected afterwards and every link is left unselectable,
                    // whatever its state was before the copy.
                    foreach (Item item in wf.WorkspaceCaseFlow.Items)
                    {
                        if (item is Link)
                        {
                            item.Selectable = false;
                        }
                        item.Selected = false;
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// 粘贴为一个新表达式树
        /// </summary>
        /// <param name="sSrcExpName"></param>
        static public void PasteNewExpTree(string sSrcExpName)
        {
           //创建新节点树
           TreeNode node = ExpProjectInfo.Instance.solutionExplorer.AddNewFileNode();

           // The new explorer node's Text is used to find its workspace window. If no window with
           // that Text is in workspaceList, nothing is pasted.
           string sNewTreeName = node.Text;

           MemoryStream currentMemoryStream = new MemoryStream();

           XmlTextWriter writer = new XmlTextWriter(currentMemoryStream, null);

           foreach (ExpWorkspaceForm wf in ExpProjectInfo.Instance.workspaceList)
           {
               if(wf.Text==sNewTreeName)
               {
                   // Pasting happens only when the clipboard holds "AddFlow.XMLFormat" data. The
                   // existing selection is cleared first.
                   IDataObject tempDataObject = Clipboard.GetDataObject();

                   //存在与其他框架兼容的剪贴板。
                   if (tempDataObject.GetDataPresent("AddFlow.XMLFormat"))
                   {
                       wf.WorkspaceCaseFlow.SelectedItems.Clear();

                       // The data is cast to MemoryStream, so it must be the stream form that Copy
                       // or CopyOneExpTree put there.
                       MemoryStream tempStream = (MemoryStream)(tempDataObject.GetData("AddFlow.XMLFormat"));

                       // The whole read counts as one UT_PASTE undo step.
                       wf.WorkspaceCaseFlow.BeginAction((int)Constants.YtUndoType.UT_PASTE);
                       
                       //树两外一份的结构拷贝
                       XmlTextReader tempReader = new XmlTextReader(tempStream);
                       tempReader.WhitespaceHandling = WhitespaceHandling.None;


                       wf.WorkspaceCaseFlow.ReadXml(tempReader, true, false, false);
                       tempReader.Close();
                       
                       //无选中的item
                        foreach (Item item in wf.WorkspaceCaseFlow.Items)
                        {
                            if (item is Link)
                            {
                                item.Selectable = false;
                            }
                            item.Selected = false;
                        }
     
                       wf.WorkspaceCaseFlow.EndAction();
                   }
               }
           }
        }

     }
}
