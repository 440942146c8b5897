/*
 * Static helpers behind the menu strip and toolbar of a tree-diagram editor. They read and write
 * the project file, which is an XML "project" element whose indexed child elements carry Index,
 * Name and LineStyle attributes. They open tree files into docked WorkspaceForm tabs and send edit
 * commands to the right workspace. Most commands scan ProjectInfo.Instance.workspaceList for the
 * form that is activated, or whose Text equals m_sCurrActivedTreeName, and wrap graph changes in
 * BeginAction/EndAction on its WorkspaceCaseFlow. Copy, Cut and PasteAsSon share three static
 * fields, so a copy must be recorded before PasteAsSon can add anything. Line styles are stored as
 * codes 0, 1 and 2: SaveProject writes them and GetLineStyleByFileIndex reads them back when a
 * file opens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;
using Alrerel.Graph;
using WeifenLuo.WinFormsUI.Docking;
using pledit.CaseForm;
using pledit.ExplorerUtils;
using pledit.Config;

namespace pledit.FormToolUtils
{
	/// <summary>
	/// Utils for menu strip and toolBar.
	/// </summary>
	public static class MenuStripAndToolbarUtils
	{
		/// <summary>
		/// Position of the last copied node in m_wfCopiedWf's node collection. A value of -1 means
		/// no copy, and PasteAsSon adds nothing while it is negative. Cut recomputes it after
		/// deleting, because removing nodes shifts the positions of the nodes after them.
		/// </summary>
		private static int        m_nCopiedNodeIndex  = -1;
		/// <summary>
		/// Name of the form the copied node came from. PasteAsSon compares it with the target
		/// form's Name to choose between the same-tree ancestor check and the cross-tree name
		/// checks.
		/// </summary>
		private static string     m_sSrcWfNameForPaste = "";
		/// <summary>
		/// Form that holds the copied node. PasteAsSon reads the node back from this form's live
		/// graph by index, so what gets pasted is whatever sits at that index when the paste
		/// happens.
		/// </summary>
		private static WorkspaceForm m_wfCopiedWf      = null;

		#region Normal operators.

		/// <summary>
		/// Writes a minimal project file with only path, name and mode elements, indented one tab
		/// per level. The file goes to Path\Name\Name plus PROJECT_SUFFIX. The Path\Name folder
		/// must already exist. File.WriteAllText replaces any earlier file, so indexed file entries
		/// that were in it are not carried over.
		/// </summary>
		public static void CreateConfigFile(ProjectConfig projectConfig)
		{
			XmlDocument doc = new XmlDocument();
			XmlElement projectNode = (XmlElement)doc.AppendChild(doc.CreateElement("project"));
			projectNode.AppendChild(doc.CreateElement("path"   )).InnerText = projectConfig.Path;
			projectNode.AppendChild(doc.CreateElement("name"   )).InnerText = projectConfig.Name;
			projectNode.AppendChild(doc.CreateElement("mode"   )).InnerText = Convert.ToString(projectConfig.DataMode);
			StringBuilder sb = new StringBuilder();
			StringWriter sw = new StringWriter(sb);
			XmlTextWriter xw = new XmlTextWriter(sw);
			xw.Indentation = 1;
			xw.IndentChar = '\t';
			xw.Formatting = System.Xml.Formatting.Indented;
			// WriteContentTo sends the document's children through the indented writer into sb,
			// whose text is then written to disk in one call.
			doc.WriteContentTo(xw); 
			// Example: Path "C:\work" and Name "pump" give C:\work\pump\pump followed by
			// PROJECT_SUFFIX.
			string sProjFileName = projectConfig.Path + "\\" + projectConfig.Name + "\\" + projectConfig.Name + Constants.PROJECT_SUFFIX;
			File.WriteAllText(sProjFileName, sb.ToString());
		}

		/// <summary>
		/// Reads path, name and data mode from a project file. The path and name elements are
		/// required: if either is missing, SelectSingleNode returns null and reading InnerText
		/// throws. PrjFolder is not set here, so callers that need it must fill it in themselves.
		/// </summary>
		public static ProjectConfig ParseConfigFile(string configFilePath)
		{
			ProjectConfig projectConfig = new ProjectConfig();
			XmlDocument doc = new XmlDocument();
			doc.Load(configFilePath);
			XmlNode node = doc.SelectSingleNode("project");
			projectConfig.Path = node.SelectSingleNode("path").InnerText;
			projectConfig.Name = node.SelectSingleNode("name").InnerText;
			if (node.SelectSingleNode("mode") != null)
			{
				string sMode = node.SelectSingleNode("mode").InnerText;
				// The empty case is handled apart because Convert.ToInt16("") throws. Non-numeric
				// text in mode still throws a FormatException at the parse below.
				int nLen = sMode.Length;
				if (nLen == 0)
				{
					projectConfig.DataMode = 0;
				}
				else
				{
					projectConfig.DataMode = Convert.ToInt16(node.SelectSingleNode("mode").InnerText);
				}
			}
			else
			{
				// A project file with no mode element loads with data mode 0.
				projectConfig.DataMode = 0;
			}
			return projectConfig;
		}

		/// <summary>
		/// Copies the configuration into the ProjectInfo singleton and then builds the explorer
		/// tree: a root node named after the project, one file node per indexed entry in the
		/// project file, and finally the first tree opened. prjFullPath must be set here, because
		/// GetLineStyleByFileIndex and SaveProject load the project file through it.
		/// </summary>
		public static void LoadProjectFromPath(ProjectConfig projectConfig, string sPrjFilePath, int nPrdState)
		{
			ProjectInfo.Instance.solutionName   = projectConfig.Name;
			ProjectInfo.Instance.solutionFolder = projectConfig.PrjFolder;
			ProjectInfo.Instance.prjFullPath    = sPrjFilePath;
			ProjectInfo.Instance.m_nProductState = nPrdState;
			ProjectInfo.Instance.m_nDataMode = projectConfig.DataMode;

			string dirPath       = projectConfig.PrjFolder;
			// The root node is created in the solution explorer's own tree view, and
			// CreateAllTreeNodeInPrj hangs the file nodes under it.
			TreeNode rootNode    = TreeNodeUtils.CreateRootNode(ProjectInfo.Instance.solutionExplorer.getSolutionExplorerTreeView(), projectConfig.Name);
			CreateAllTreeNodeInPrj(rootNode, sPrjFilePath);
			ProjectInfo.Instance.solutionExplorer.OpenFirstTree();
		}

		// get all files belong to folder recursion.
		private static void RecursionCreateTreeView(TreeNode rootNode, string rootPath)
		{
			// A missing folder adds no nodes.
			if (!Directory.Exists(rootPath))
				return;
			bool bHaveSetSel = false;
			TreeNode SubNd = null;
			// Only the direct entries of rootPath are listed. Subfolders never match the model
			// suffix and add nothing, so the method does not go down into subfolders despite its
			// name.
			foreach (string path in Directory.GetFileSystemEntries(rootPath)) // get all files and subFolders.
			{
				File.GetAttributes(path);
				string sName = "";
				string sNdPath = "";
				// string.Equals is an ordinal, case-sensitive comparison, so an extension that
				// differs only in letter case is skipped.
				if (Path.GetExtension(path).Equals(Constants.MODEL_FILE_SUFFIX))
				{
					sName = Path.GetFileNameWithoutExtension(path);
					sNdPath = path;
					// Each model file becomes a node named after its file name without extension,
					// with index -1.
					SubNd = TreeNodeUtils.CreateFileNode(rootNode, sName,-1); 
					if (!bHaveSetSel)
					{
						string sSelTreeName = SubNd.Name;
						bHaveSetSel = true;
					}
				}
			}
		}

		/// <summary>
		/// Get line style of the file from the project file.
		/// </summary>
		/// <returns> File's line style. 实线，虚线，阴线三种线形交替.</returns>
		public static LineStyle GetLineStyleByFileIndex(int nFileIndex)
		{
			// Solid is returned when no entry has this index, or when the matching entry has no
			// LineStyle attribute.
			LineStyle nLinkStyle = LineStyle.Solid;
			int nStyleIndex = 0;

			XmlDocument doc = new XmlDocument();
			string sPrjFilePath = ProjectInfo.Instance.prjFullPath;
			// The project file is read from disk on every call. The result therefore reflects the
			// last SaveProject, not styles that open forms hold but have not saved.
			doc.Load(sPrjFilePath);
			string sPrjFileIndex = "";
			XmlElement el;
			XmlNode node = doc.SelectSingleNode("project");
			int nPrjFileIndex = -1;
		    	XmlElement projectNode = (XmlElement)node;
			XmlNodeList nodeList = node.ChildNodes;
			string sStyleIndex = "";
			foreach (XmlNode childNode in nodeList)
			{
				// Each child of project is cast to XmlElement. The path, name and mode elements
				// have no Index attribute, so GetAttribute returns "" for them and they are passed
				// over.
				el = (XmlElement)childNode;
				sPrjFileIndex = el.GetAttribute("Index");
				if (sPrjFileIndex != null && sPrjFileIndex != "")
				{
					// Index is parsed as Int16. The first entry whose index matches decides the
					// result, and the loop breaks after it.
					nPrjFileIndex = Convert.ToInt16(sPrjFileIndex);
					if (nPrjFileIndex == nFileIndex)
					{
						sStyleIndex = el.GetAttribute("LineStyle");
						int nLen = sStyleIndex.Length;
						if (nLen > 0)
						{
							nStyleIndex = Convert.ToInt16(sStyleIndex);
							// Mapping from the stored code to a line style; this is the reverse of
							// the switch in SaveProject. For example, LineStyle="1" gives
							// ShadowLine, and any code other than 0, 1 or 2 falls back to Solid.
							switch (nStyleIndex)
							{
								case 0:
									nLinkStyle = LineStyle.Solid;
									break;
								case 1:
									nLinkStyle = LineStyle.ShadowLine;
									break;
								case 2:
									nLinkStyle = LineStyle.DotLine;
									break;
								default:
									nLinkStyle = LineStyle.Solid;
									break;
							}
						}
						else
						{
							nLinkStyle = LineStyle.Solid;
						}
						break;
					}
				}
			}
			return nLinkStyle;
		}

		/// <summary>
		/// Load file from treeView, and create ntcase form.
		/// </summary>
		public static void LoadFileFromPath(string filePath, int nFileIndex)
		{
			string fileName = Path.GetFileNameWithoutExtension(filePath);
			// The selected explorer node supplies both the tab title and the key used to detect a
			// tree that is already open.
			TreeNode slctNode = ProjectInfo.Instance.solutionExplorer.getSolutionExplorerTreeView().SelectedNode;
			// If file treeNode opened again, only switch to this form.
			foreach (WorkspaceForm workspace in ProjectInfo.Instance.workspaceList)
			{
				// An open form whose Text equals the selected node's text is only shown, and
				// nothing is read from disk. With no selected node this test is false for every
				// form, so a new form is always created.
				if ((slctNode!=null) && (workspace.Text.Equals(slctNode.Text)))
				{
					workspace.Show();
					return;
				}
			}

			WorkspaceForm newWorkspace = new WorkspaceForm();
			if (slctNode==null)
			{
				// With no selection, the full file path becomes the tab title.
				newWorkspace.Text = filePath;
			}
			else
			{
				newWorkspace.Text = slctNode.Text;
			}
						
			// Verify existing file.
			string fileUrl = filePath;
			newWorkspace.m_strTreeFilePath = filePath;
			// A missing file only produces a message. The new form is then neither added to
			// workspaceList nor shown.
			if (File.Exists(fileUrl))
			{
				LineStyle nLinkStyle = LineStyle.Solid;
				newWorkspace.Name = filePath;
				newWorkspace.m_nDataMode = ProjectInfo.Instance.m_nDataMode;  // 保证新文件树与全局数据模式一样.
				// The style comes from the saved project file entry for nFileIndex, not from the
				// tree file itself.
				nLinkStyle = GetLineStyleByFileIndex(nFileIndex);
				newWorkspace.m_lsLinkStyle = nLinkStyle;
				newWorkspace.m_nFileIndex = nFileIndex;

				// The form joins workspaceList before it is shown, so commands that scan the list
				// can find it.
				ProjectInfo.Instance.workspaceList.Add(newWorkspace);
				newWorkspace.Show(ProjectInfo.Instance.mainForm.getDockPanel(), DockState.Document);
				// Undo history is reset and any nodes are cleared before reading, so the form
				// starts from exactly the file's contents.
				newWorkspace.WorkspaceCaseFlow.ResetUndoRedo();
				newWorkspace.WorkspaceCaseFlow.Nodes.Clear();
				XmlTextReader reader = new XmlTextReader(filePath);
				// Whitespace nodes are dropped, so the indentation written by this class's
				// indented writers does not reach ReadXml.
				reader.WhitespaceHandling = WhitespaceHandling.None;
				newWorkspace.WorkspaceCaseFlow.ReadXml(reader);
				reader.Close();
				// The changed flag is cleared after loading, so a freshly opened tree does not
				// count as modified.
				newWorkspace.WorkspaceCaseFlow.SetChangedFlag(false);
				newWorkspace.Activate();
				// RefreshGraphNode and LoadSonTree run only after ReadXml, because they work on
				// the loaded nodes.
				newWorkspace.RefreshGraphNode();
				newWorkspace.LoadSonTree();
				newWorkspace.Show();
				newWorkspace.Activate();
				// The toolbar's line-type control is set to match the tree just opened.
				ProjectInfo.Instance.mainForm.SetTreeLineType(nLinkStyle);  // set treeView's lineType(toolBar) equal the active tree's lineType.
			}
			else
			{
				string sMessage = "《" + newWorkspace.Text + "》不存在！";
				MessageBox.Show(sMessage);
			}
		}

		/// <summary>
		/// Sets the singleton fields for a new project and writes its configuration through
		/// ConfigUtils.CreateConfigFile, not this class's CreateConfigFile. It then adds a root
		/// node named after the project. Example: path "C:\work" and name "plant" give the folder
		/// C:\work\plant and the project file C:\work\plant\plant followed by PROJECT_SUFFIX.
		/// </summary>
		public static void NewProject(string path, string name, int nDataMode)
		{
			ProjectInfo.Instance.solutionName   = name;
			ProjectInfo.Instance.solutionFolder = path + "\\" + name;
			ProjectInfo.Instance.prjFullPath    = path + "\\" + name + "\\" + name + Constants.PROJECT_SUFFIX;
			ProjectInfo.Instance.m_nDataMode      = nDataMode;

			ProjectConfig projectConfig = new ProjectConfig();
			projectConfig.Path       = path;
			projectConfig.Name       = name;
			projectConfig.DataMode   = nDataMode;
			projectConfig.PrjFolder = path + "\\" + name;
			ConfigUtils.CreateConfigFile(projectConfig);
			ProjectInfo.Instance.solutionExplorer.AddRootNode(name);
			ProjectInfo.Instance.solutionExplorer.Show();
		}

		/// <summary>
		/// New file.
		/// </summary>
		public static void NewFile()
		{
			// A selected explorer node is required, because its Tag is read below.
			TreeNode selNode = ProjectInfo.Instance.solutionExplorer.getSolutionExplorerTreeView().SelectedNode;
			// The new file takes the next index after the explorer's current one; for example, 4
			// gives 5.
			int nFileIndex = ProjectInfo.Instance.solutionExplorer.GetCurrFileIndex();
			// The selected explorer node must not be null. When it is a file node (its Tag is the
			// file index; only the root's Tag is SolutionLevel.ROOT), its parent is used, so the new
			// file sits beside it.
			if(!selNode.Tag.Equals(Constants.SolutionLevel.ROOT))
			{
				selNode = selNode.Parent;
			}
			// With a null name, TreeNodeUtils chooses the node's name. fileNode.Name then serves
			// both as CEFile.CreateFile's argument and as the form's Name, the role the file path
			// plays for forms opened by LoadFileFromPath.
			TreeNode fileNode = TreeNodeUtils.CreateFileNode(selNode,null,nFileIndex+1); // Create file treeNode.
			CEFile.CreateFile(fileNode.Name);
			// Advances the project's file counter to the index just used.
			ProjectInfo.Instance.solutionExplorer.UpdatePrjCurrFileIndex(nFileIndex+1,fileNode.Name);
			// create new form.
			WorkspaceForm form = new WorkspaceForm();
			// The form's Name and Text match the tree node, which is what the Text- and Name-based
			// lookups in this class rely on.
			form.Name = fileNode.Name;
			form.Text = fileNode.Text;
			form.WorkspaceCaseFlow.MultiSel = false;
			form.m_nDataMode = ProjectInfo.Instance.m_nDataMode; 
			// Nothing is read into the graph, because the file was just created. The form is
			// registered and docked as a document tab.
			ProjectInfo.Instance.workspaceList.Add(form);
			form.Show(ProjectInfo.Instance.mainForm.getDockPanel(), DockState.Document);
		}

		/// <summary>
		/// New file.
		/// </summary>
		public static void NewFile(string sNodeName)
		{
			// Works like the parameterless overload, except that the tree node gets sNodeName and
			// the explorer counter is updated with sNodeName instead of fileNode.Name.
			TreeNode selNode = ProjectInfo.Instance.solutionExplorer.getSolutionExplorerTreeView().SelectedNode;
			int nFileIndex = ProjectInfo.Instance.solutionExplorer.GetCurrFileIndex();
			if(!selNode.Tag.Equals(Constants.SolutionLevel.ROOT))
			{
				selNode = selNode.Parent;
			}
			TreeNode fileNode = TreeNodeUtils.CreateFileNode(selNode,sNodeName,nFileIndex+1); // Create file treeNode.
			CEFile.CreateFile(fileNode.Name);
			// The index just used, nFileIndex+1, becomes the project's current file index.
			ProjectInfo.Instance.solutionExplorer.UpdatePrjCurrFileIndex(nFileIndex+1,sNodeName);
			// create new form.
			WorkspaceForm form = new WorkspaceForm();
			form.Name = fileNode.Name;
			form.Text = fileNode.Text;
			form.WorkspaceCaseFlow.MultiSel = false;
			form.m_nDataMode = ProjectInfo.Instance.m_nDataMode; 
			ProjectInfo.Instance.workspaceList.Add(form);
			form.Show(ProjectInfo.Instance.mainForm.getDockPanel(), DockState.Document);
		}

		/// <summary>
		/// Close solution.
		/// </summary>
		public static void CloseProject()
		{
			// SaveProject runs first, while the forms it writes out are still open. The forms are
			// then closed and the explorer tree is emptied.
			if (ProjectInfo.Instance != null) 
			{
				SaveProject();
				FormUtils.CloseWorkspaceForm();
				ProjectInfo.Instance.solutionExplorer.getSolutionExplorerTreeView().Nodes.Clear();
			}
		}

		public static void CloseFile(string filePath)
		{
			// Only the first activated form is written and closed; the break stops after it.
			foreach (WorkspaceForm activeWorkspace in ProjectInfo.Instance.workspaceList)
			{
				if (activeWorkspace.IsActivated)
				{
					// A null encoding makes XmlTextWriter use UTF-8. An existing file at filePath
					// is overwritten.
					XmlTextWriter writer = new XmlTextWriter(filePath, null);
					writer.Formatting = System.Xml.Formatting.Indented;
					activeWorkspace.WorkspaceCaseFlow.WriteXml(writer);
					writer.Close();
					
					// Clear the changed flag before closing the form.
					activeWorkspace.WorkspaceCaseFlow.SetChangedFlag(false);
					activeWorkspace.Close();
					break;
				}
			}
		}

		public static void SaveProject()
		{
			// Each tree is saved in the solution folder, next to the project file.
			string sSaveFolder = ProjectInfo.Instance.solutionFolder;
			string sSaveFile = "";
			string sWfName;
			// get prj file name and full path.
			string sFilePath = ProjectInfo.Instance.prjFullPath;
			XmlDocument doc = new XmlDocument();
			// The project file is loaded once. Its LineStyle attributes are updated in memory for
			// each open form and written back with a single Save at the end.
			doc.Load(sFilePath);
			string	   sPrjName;
			XmlElement el;

			XmlNode node = doc.SelectSingleNode("project");
			string sPrjFileIndex = "";
		    XmlElement projectNode = (XmlElement)node;
			XmlNodeList nodeList = node.ChildNodes;
			string sFileName = "";
			LineStyle nLinkStyle = LineStyle.Solid;
			string sStyleIndex = "0";
			// Each form is saved to solutionFolder\Text plus FILE_SUFFIX, so the file name comes
			// from the tab text. For example, Text "pump" gives solutionFolder\pump followed by
			// FILE_SUFFIX.
			foreach (WorkspaceForm workspace in ProjectInfo.Instance.workspaceList)
			{
				// save each file.
				sWfName = workspace.Text;
				sSaveFile = sSaveFolder + "\\" + sWfName + Constants.FILE_SUFFIX;
				XmlTextWriter writer = new XmlTextWriter(sSaveFile, null);
				writer.Formatting = System.Xml.Formatting.Indented;
				workspace.WorkspaceCaseFlow.WriteXml(writer);
				writer.Close();
				// The changed flag is cleared only after the file has been written.
				workspace.WorkspaceCaseFlow.SetChangedFlag(false);

				// save line type for each file.
				sFileName = sWfName;
				nLinkStyle = workspace.m_lsLinkStyle;
				// Style to code: Solid 0, ShadowLine 1, DotLine 2, anything else 0.
				// GetLineStyleByFileIndex reverses this mapping.
				switch (nLinkStyle)
				{
					case LineStyle.Solid:
						sStyleIndex = "0";
						break;
					case LineStyle.ShadowLine:
						sStyleIndex = "1";
						break;
					case LineStyle.DotLine:
						sStyleIndex = "2";
						break;
					default:
						sStyleIndex = "0";
						break;
				}

				// Project entries are matched by their Name attribute against the form's Text.
				// Only the first match gets the LineStyle attribute. A form with no matching entry
				// leaves the project file unchanged for that form.
				foreach (XmlNode childNode in nodeList)
				{
					el = (XmlElement)childNode;
					sPrjFileIndex = el.GetAttribute("Index");
					if (sPrjFileIndex != null && sPrjFileIndex != "")
					{
						sPrjName = el.GetAttribute("Name");
						if (sPrjName == sFileName)
						{
							el.SetAttribute("LineStyle", sStyleIndex);						
							break;
						}
					}
				}
			}
			// The whole document is written back, including the path, name and mode elements and
			// entries that did not change.
			doc.Save(sFilePath);
		}

		/// <summary>
		/// Save file.
		/// </summary>
		public static void SaveFile(string filePath)
		{
			// This loop does not break, so each activated form is written to filePath in turn.
			foreach (WorkspaceForm activeWorkspace in ProjectInfo.Instance.workspaceList)
			{
				if (activeWorkspace.IsActivated)
				{
					XmlTextWriter writer = new XmlTextWriter(filePath, null);
					writer.Formatting = System.Xml.Formatting.Indented;
					activeWorkspace.WorkspaceCaseFlow.WriteXml(writer);
					writer.Close();
					activeWorkspace.WorkspaceCaseFlow.SetChangedFlag(false);
				}
			}
		}
		
		/// <summary>
		/// Copies only the first selected item of the active form; with nothing selected it copies
		/// nothing. The node's index and its form are kept as well as the clipboard data, because
		/// PasteAsSon reads the node back from that form by index.
		/// </summary>
		public static void Copy()
		{
			// The stream that receives the serialized graph is the one placed on the clipboard.
			MemoryStream stream = new MemoryStream();
			XmlTextWriter xw = new XmlTextWriter(stream, null);
						
			int nNodeType = 0;
			Item item;
			Node node;
			foreach (WorkspaceForm activeForm in ProjectInfo.Instance.workspaceList)
			{
				// Only an activated form with at least one selected item takes part.
				if (activeForm.IsActivated && activeForm.WorkspaceCaseFlow.SelectedItems.Count > 0)
				{
					item=(Item)(activeForm.WorkspaceCaseFlow.SelectedItems[0]);
					if(item is Alrerel.Graph.Node)
					{
						node=(Alrerel.Graph.Node)item;
						// NodeType is read from the node's properties. Only NODE_EVENT nodes are
						// recorded. Other nodes, and links, show a message and leave the previous
						// copy's fields as they were.
						nNodeType=Convert.ToInt32(node.Properties["NodeType"].Value);
						if(nNodeType == (int)Constants.YtNodeType.NODE_EVENT)
						{
							// 记录被复制的节点ID，是要避免找到多个同名节点.
							Node ndCopiedNode = (Alrerel.Graph.Node)item;
							// The index and source form are recorded so that PasteAsSon can find
							// this exact node, even when other nodes share its name.
							m_nCopiedNodeIndex = ndCopiedNode.Index;
							m_sSrcWfNameForPaste = activeForm.Name;
							m_wfCopiedWf = activeForm;
							// The graph is serialized through xw into stream, then stored under
							// the "AddFlow.XMLFormat" format that Paste and PasteAsSon test for.
							activeForm.WorkspaceCaseFlow.WriteXml(xw,true,false);
							DataObject dataObject = new DataObject();
							dataObject.SetData("AddFlow.XMLFormat",stream);
							// Passing true asks Windows Forms to keep the data on the clipboard
							// after the application exits.
							Clipboard.SetDataObject(dataObject,true);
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

        public static void Paste()
        {
			MemoryStream stream = new MemoryStream();
			new XmlTextWriter(stream, null);

			foreach (WorkspaceForm activeForm in ProjectInfo.Instance.workspaceList)
			{
				// The paste goes into every activated form, and only when the clipboard holds the
				// AddFlow format.
				if (activeForm.IsActivated)
				{
					IDataObject dataObject = Clipboard.GetDataObject();
					if (dataObject != null && dataObject.GetDataPresent("AddFlow.XMLFormat"))
					{
						// The selection is cleared first, so that after ReadXml, SelectedItems
						// holds only what was just read in. The loop below offsets exactly those
						// items.
						activeForm.WorkspaceCaseFlow.SelectedItems.Clear();
						MemoryStream streamxml = (MemoryStream)dataObject.GetData("AddFlow.XMLFormat");
						// Action code 0x3eb groups the read and the moves below into one paste
						// action, closed by EndAction.
						activeForm.WorkspaceCaseFlow.BeginAction(0x3eb); // Paste.
						XmlTextReader reader = new XmlTextReader(streamxml);
						reader.WhitespaceHandling = WhitespaceHandling.None;
						activeForm.WorkspaceCaseFlow.ReadXml(reader,true,false,false);
						reader.Close();
						// Pasted items shift by one grid cell in each direction. With a 10x10
						// grid, a node at (40,60) moves to (50,70).
						float xOffset = activeForm.WorkspaceCaseFlow.Grid.Size.Width;
						float yOffset = activeForm.WorkspaceCaseFlow.Grid.Size.Height;
						foreach (Item item in activeForm.WorkspaceCaseFlow.SelectedItems)
						{
							if (item is Alrerel.Graph.Node)
							{
								Node node = (Node)item;
								node.Location = new PointF(node.Location.X + xOffset, node.Location.Y + yOffset);
							}
							else
							{
								Link link = (Link)item;
								// A link's end points move only when AdjustOrg or AdjustDst is
								// set. Its inner points, at positions 1 to Count-2, always move; a
								// two-point link has none.
								if (link.AdjustOrg)
								{
									PointF point = link.Points[0];
									link.Points[0] = new PointF(point.X + xOffset, point.Y + yOffset);
								}
								for (int i = 1; i < link.Points.Count - 1; i++)
								{
									PointF point = link.Points[i];
									link.Points[i] = new PointF(point.X + xOffset, point.Y + yOffset);
								}
								if (link.AdjustDst)
								{
									PointF point = link.Points[link.Points.Count - 1];
									link.Points[link.Points.Count - 1] = new PointF(point.X + xOffset, point.Y + yOffset);
								}
							}
						}
						activeForm.WorkspaceCaseFlow.EndAction();
					}
				}
			}
		}


		/// <summary>
		/// Judge the relation of nodes for paste as son operation.
		/// </summary>
		/// <param name="ndCurrNode"> current selected node. </param>
		/// <param name="ndTargetNode"> target node. </param>
		/// <returns>
		/// -1:无关联（默认值）; 1:ndCurrNode是ndTargetNode的直系家族前置事件; 
		/// 2： ndTargetNode是ndCurrNode的直系家族前置事件
		/// </returns>
		private static int GetNodeRelation(Node ndCurrNode, Node ndTargetNode)
        {
			// -1 is kept when neither node lies on the other's first-in-link chain.
			int nRelation = -1;
			Node.LinksCollection colOutLinks = null;
			Link link = new Link();
			// Climbs from ndCurrNode through InLinks[0] only, moving to that link's Org at each
			// step, until a node with no in-links is reached. Meeting ndTargetNode on the way
			// gives 1. Example: with links A->B and B->C, GetNodeRelation(C, A) goes from C to B
			// to A and returns 1.
			colOutLinks = ndCurrNode.InLinks;
			int nAncestorCount = colOutLinks.Count;
			Node org = new Node();
			while (nAncestorCount > 0)
			{
				link = (Link)colOutLinks[0];
				org = link.Org;
				if (org == ndTargetNode)
				{
					nRelation = 1;
					break;
				}
				Node.LinksCollection colInLinks = org.InLinks;
				nAncestorCount = colInLinks.Count;
				colOutLinks = org.InLinks;
			}

			// Only if the first climb failed: climb from ndTargetNode in the same way, and return
			// 2 if ndCurrNode is met. With the chain above, GetNodeRelation(A, C) returns 2.
			if ( nRelation < 0)
			{
				// check if ndCurrNode is ancestor of ndTargetNode.
				colOutLinks = ndTargetNode.InLinks;
				nAncestorCount = colOutLinks.Count;
				while (nAncestorCount > 0 )
				{
					link = (Link)colOutLinks[0];
					org = link.Org;
					if (org == ndCurrNode)
					{
						nRelation = 2;
						break;
					}
					else
					{
						Node.LinksCollection colInLinks = org.InLinks;
						nAncestorCount = colInLinks.Count;
						colOutLinks = org.InLinks;
					}
				}
			}

			return nRelation;
		}

		/// <summary>
		/// get Node Name In NewSonTree.
		/// </summary>
		/// <param name="ndRoot"> root node of the son tree. </param>
		/// <returns></returns>
		private static Hashtable GetAllNodeNameInSonTree(Node ndRoot)
		{
			// Node texts are collected as Hashtable keys. The value 1 only marks presence, so
			// duplicate names count once.
			Hashtable htRtnNodeList = new Hashtable(); 
			Node.LinksCollection colOutLinks = null;
			htRtnNodeList.Add(ndRoot.Text,1);
			colOutLinks = ndRoot.OutLinks;
			if (colOutLinks.Count > 0)
			{
				Node ndDescendant;
				Hashtable htDescendantNodeList;
				//first judgment node and all its descendant sons if have same name WITH ancestors.
				Link linkToSucc = colOutLinks[0];
				Node ndSucc = linkToSucc.Dst;
				// Convert.ToInt32 of a null property value gives 0, so a gate with no GateType is
				// treated as type 0.
				int nNdGtType = Convert.ToInt32(ndSucc.Properties["GateType"].Value);
				Node.LinksCollection colOutLinksOfSucc = ndSucc.OutLinks;
				int nIndex = 0;
				bool bNecessary;
				foreach (Link link in colOutLinksOfSucc)
				{
					ndDescendant = link.Dst;
					bNecessary = false;
					// Under a NOT, RIF, VOT or XOR gate, the first child's subtree is skipped.
					// Every later child, and all children under other gate types, are scanned.
					// Example: a VOT gate with children X, Y and Z adds names from Y and Z only.
					if (nIndex == 0)
					{
						if ((int)Constants.YtLogicGateType.GT_NOT != nNdGtType
							&& (int)Constants.YtLogicGateType.GT_RIF != nNdGtType
							&& (int)Constants.YtLogicGateType.GT_VOT != nNdGtType
							&& (int)Constants.YtLogicGateType.GT_XOR != nNdGtType)
						{
							bNecessary = true;
						}								
					}
					else
					{
						bNecessary = true;
					}
					if (bNecessary)
					{
						htDescendantNodeList = GetAllNodeNameInSonTree(ndDescendant);
						foreach(string str in htDescendantNodeList.Keys)
						{
							// ContainsKey is checked before Add because Hashtable.Add throws on a
							// duplicate key.
							if (!htRtnNodeList.ContainsKey(str))
							{
								htRtnNodeList.Add(str,1);
							}
						}
					}
					nIndex++;
				}
			}
			return htRtnNodeList;
		}
		
		/// <summary>
		/// Judge if ndCurrNode or its descendant has same name with ancestors.
		/// </summary>
		/// <param name="wf"> the current selected file. </param>
		/// <param name="ndCurrNode"> current selected node. </param>
		/// <param name="ndSrcNode"> source node. </param>
		/// <returns> true: have same name with ancestors(Paste operation don't have); false: don't have</returns>
		private static bool IfHaveSameNameAsAnceInSonTree(WorkspaceForm wf, Node ndCurrNode, Node ndSrcNode)
		{
			bool bRtn = false;
				
			// The source having the same text as the target is rejected at once, without building
			// the name table.
			if (ndSrcNode.Text == ndCurrNode.Text)
			{
				bRtn = true;
			}
			else
			{
				// Otherwise, every name in the source's subtree is tested. Each must differ from
				// the target's text and must fail the form's IfPostOfSpecNodeByName test for the
				// target; any hit returns true.
				Hashtable htNewSonTreeNodeList = GetAllNodeNameInSonTree(ndSrcNode);
				bool bIfPost = false;
				foreach(string strName in htNewSonTreeNodeList.Keys)
				{
					bIfPost = strName == ndCurrNode.Text || wf.IfPostOfSpecNodeByName(ndCurrNode,strName);
					if (bIfPost)
					{
						bRtn =true;
						break;
					}
				}
			}
			return bRtn;
		}
		
		/// <summary>
		/// judge if ndSrcNode have same name as new brothers.
		/// </summary>
		/// <param name="ndCurrNode"></param>
		/// <param name="ndSrcNode"></param>
		/// <returns></returns>
		private static bool IfHaveSameNameAsNewBrothers(Node ndCurrNode, Node ndSrcNode)
		{
			bool bRtn = false;
			//first judgment node and all its descendant sons if have same name WITH brothers.
			Node.LinksCollection colOutLinksOfCurrNode = ndCurrNode.OutLinks;
			// A node with no out-links has no gate and so no brothers, which gives false.
			if (colOutLinksOfCurrNode.Count > 0)
			{
				Link linkToSucc = colOutLinksOfCurrNode[0];
				Node ndSucc = linkToSucc.Dst;
				int nNdGtType = Convert.ToInt32(ndSucc.Properties["GateType"].Value);
				Node.LinksCollection colOutLinksOfSucc = ndSucc.OutLinks;
				Node ndBrother;
				// The brothers are the children of the target's gate, the destination of its first
				// out-link. A brother with the same text as the source returns true.
				foreach (Link link in colOutLinksOfSucc)
				{
					ndBrother = link.Dst;
					if (ndBrother.Text == ndSrcNode.Text)
					{
							bRtn = true;
							break;
					}
					else
					{
						bRtn = false;
					}
				}
			}
			return bRtn;
		}
		
		public static void PasteAsSon()
		{
			MemoryStream stream = new MemoryStream();
			new XmlTextWriter(stream, null);
			Item item;
			int nNodeType = -1;
			string sCopiedNdName = "";
			string sNdNameInfo = "";
			WorkspaceForm wfCopied = new WorkspaceForm();
			bool bIfHaveWffs = false;
			// The active tree name is read once, before the loop, for the fallback pass after it.
			string sCurrActivedTreeName = ProjectInfo.Instance.m_sCurrActivedTreeName;
			int nRelation = -1;
			Link linktest;
			bool bIfSameNameWithTree;
			foreach (WorkspaceForm activeForm in ProjectInfo.Instance.workspaceList)
			{
				// Each activated form is handled. A form with nodes pastes under its selected
				// node; an empty form receives the copied node as its first event.
				if (activeForm.IsActivated)
				{
					if (activeForm.WorkspaceCaseFlow.Nodes.Count > 0)
					{
						// This flag marks that an activated form had nodes, and it starts the
						// fallback pass below.
						bIfHaveWffs = true;
						sNdNameInfo = activeForm.Name;
						IDataObject dataObject = Clipboard.GetDataObject();
						if (dataObject != null && dataObject.GetDataPresent("AddFlow.XMLFormat"))
						{
							// At least one selected item is assumed here; only the first one is
							// used.
							item=(Item)(activeForm.WorkspaceCaseFlow.SelectedItems[0]);
							if(item is Alrerel.Graph.Node)
							{
								Node ndCurrSelNode = (Alrerel.Graph.Node)item;
								nNodeType=Convert.ToInt32(ndCurrSelNode.Properties["NodeType"].Value);
								// A selected base event is replaced by the Org of its first
								// in-link, so the paste targets the event above it.
								if (nNodeType == (int)Constants.YtNodeType.NODE_BASEEVENT)
								{
									linktest = ndCurrSelNode.InLinks[0];
									ndCurrSelNode = linktest.Org;
								}
								// Only a node with the Gate_Annotation shape style accepts a
								// paste. Any other node gets a message and the graph is not
								// touched.
								if (ndCurrSelNode.Shape.Style != ShapeStyle.Gate_Annotation)
								{
									MessageBox.Show("顶事件或中间事件下才能粘贴事件！");
								}
								else
								{
									activeForm.WorkspaceCaseFlow.SelectedItems.Clear();
									MemoryStream streamxml = (MemoryStream)dataObject.GetData("AddFlow.XMLFormat");
									activeForm.WorkspaceCaseFlow.BeginAction(0x3eb); // Paste.

									Node ndCopiedNode;
									sCopiedNdName = m_sSrcWfNameForPaste;
									// The node to paste is read back from m_wfCopiedWf by
									// m_nCopiedNodeIndex. Nothing is added while no copy is
									// recorded.
									if (m_nCopiedNodeIndex >= 0)
									{
										ndCopiedNode = m_wfCopiedWf.WorkspaceCaseFlow.Nodes[m_nCopiedNodeIndex];
										//判断前置事件是否已经是当前节点的直系祖先（避免形成闭环）.
										if (sCopiedNdName == sNdNameInfo)
										{
											// Within one tree, any relation other than -1 means
											// the source and the target share a first-in-link
											// chain, and the paste is refused.
											nRelation = GetNodeRelation(ndCopiedNode,ndCurrSelNode);
											if (nRelation < 0)
											{
												// The copy is added under the target and under every
												// other node with the same Text, as returned by
												// GetNodeListWithSameName.
												List <Node> ndRtnLst = activeForm.GetNodeListWithSameName(ndCurrSelNode.Text);
												foreach (Node ndSelNode in ndRtnLst)
												{
													activeForm.AddOneEventNodeToSpecNode(ndSelNode,ndCopiedNode);
												}
											}
											else
											{
												MessageBox.Show("不能粘贴到直系家族成员的前置事件！");
											}															
										}
										else
										{
											//先判断被复制的父树中，是否存在与潜在的祖先节点重名.
											bIfSameNameWithTree = IfHaveSameNameAsAnceInSonTree(activeForm,ndCurrSelNode,ndCopiedNode);
											if (!bIfSameNameWithTree)
											{
												//再判断被复制的父树中，是否存在与潜在的兄弟节点重名.
												bIfSameNameWithTree = IfHaveSameNameAsNewBrothers(ndCurrSelNode,ndCopiedNode);
												if (!bIfSameNameWithTree)
												{
													List <Node> ndRtnLst = activeForm.GetNodeListWithSameName(ndCurrSelNode.Text);
													foreach (Node ndSelNode in ndRtnLst)
													{
														activeForm.AddOneEventNodeToSpecNode(ndSelNode,ndCopiedNode);
													}													
												}
												else
												{
													MessageBox.Show("复制节点不能与潜在的兄弟节点同名!");
												}
											}
											else
											{
												MessageBox.Show("复制的节点集合中的节点不能与潜在的前辈节点同名!");
											}
										}
									}
									// EndAction also runs when a check refused the paste, closing
									// the action opened above.
									activeForm.WorkspaceCaseFlow.EndAction();
								}
							}	
							else
							{
								MessageBox.Show("只能给事件节点下添加前置事件节点！请点击事件节点！");
							}
						}
					}
					else
					{
						// In an empty tree, the copied node becomes the first event through
						// AddOneEventNodeToEmptyTree, without any clipboard check.
						activeForm.WorkspaceCaseFlow.BeginAction(0x3eb); // Paste.

						Node ndCopiedNode;
						sCopiedNdName = m_sSrcWfNameForPaste;
						if (m_nCopiedNodeIndex >= 0)
						{
							ndCopiedNode = m_wfCopiedWf.WorkspaceCaseFlow.Nodes[m_nCopiedNodeIndex];
							activeForm.AddOneEventNodeToEmptyTree(ndCopiedNode);
						}
						activeForm.WorkspaceCaseFlow.EndAction();
					}
				}
			}

			// Fallback pass: look up the form whose Name, not Text, equals the active tree name
			// captured above. If its graph is empty, the copied node is added as its first event;
			// otherwise a message asks the user to click a target node.
			if (bIfHaveWffs)
			{
				foreach (WorkspaceForm wfSel in ProjectInfo.Instance.workspaceList)
				{
					string sIpstFileName = wfSel.Name;
					if (sIpstFileName == sCurrActivedTreeName)
					{
						if (wfSel.WorkspaceCaseFlow.Nodes.Count == 0)
						{
							wfSel.WorkspaceCaseFlow.BeginAction(0x3eb); // Paste.
							Node ndCopiedNode;
							sCopiedNdName = m_sSrcWfNameForPaste; 
							if (m_nCopiedNodeIndex >= 0)
							{
								ndCopiedNode= m_wfCopiedWf.WorkspaceCaseFlow.Nodes[m_nCopiedNodeIndex];
								wfSel.AddOneEventNodeToEmptyTree(ndCopiedNode);
							}	
							wfSel.WorkspaceCaseFlow.EndAction();
						}
						else
						{
							MessageBox.Show("请通过鼠标点击选择要粘贴到的结果事件节点！");
						}						
						break;
					}
				}
			}
		}

		/// <summary>
		/// delete current selected node and output connected nodes.
		/// </summary>
		/// <param name="wf">the tree form</param>
		/// <param name="ndCurrNode">current selected node</param>
		private static void DelSubItems(WorkspaceForm wf, Node ndCurrNode)
		{	
			// Removes ndCurrNode, every node reached through its out-links (depth first), and its
			// Children.
			Node.LinksCollection colOutLinks = ndCurrNode.OutLinks;
			Node ndOneBro;
			int nCountLinks = 0 ;
			int nChildStyle = -1;
			if( colOutLinks!=null)
			{
				nCountLinks = colOutLinks.Count;
			}
			if(ndCurrNode.Children!=null)
			{
				int nCountCld =ndCurrNode.Children.Count;
			}
			List<Node> lsItemOnlyInSon = new List<Node>();
			List<Node> lsItem          = new List<Node>();

			// If the first successor is a transit gate, NormalizeDstNodeForDelOper runs on
			// ndCurrNode before anything is removed.
			if(nCountLinks > 0)
			{
				ndOneBro = colOutLinks[0].Dst;
				if(ndOneBro.Properties["GateType"].Value != null)
				{
					nChildStyle = Convert.ToInt32(ndOneBro.Properties["GateType"].Value);
					if(nChildStyle == (int)Constants.YtLogicGateType.GT_TRANSIT)
					{
						wf.NormalizeDstNodeForDelOper(ndCurrNode);
					}
				}
				// The destinations are copied into a list first, because removing nodes during the
				// recursion changes the OutLinks collection, and enumerating a changed collection
				// throws.
				List<Node> lsDstNodes = new List<Node>();
				foreach(Link nd in colOutLinks)
				{
					lsDstNodes.Add(nd.Dst);
				}
				foreach(Node ndDst in lsDstNodes)
				{
					ndOneBro = ndDst;
					DelSubItems(wf,ndOneBro);
				}					
				// Children are copied out before removal, for the same reason.
				foreach(Node tmpNode in ndCurrNode.Children)
				{
					lsItem.Add(tmpNode);
				}
				foreach (Node ndItemTest in lsItem)
				{
					wf.WorkspaceCaseFlow.Nodes.Remove(ndItemTest);
				}
				
				// The node itself goes last, after all its descendants have been removed.
				wf.WorkspaceCaseFlow.Nodes.Remove(ndCurrNode);
			}
			else
			{
				// In a leaf with no out-links, only its Children and the node itself are removed.
				if(ndCurrNode.Children!=null)
				{
					foreach(Node imt in ndCurrNode.Children)
					{
						lsItem.Add(imt);
					}
					foreach (Node ndItemTest in lsItem)
					{
						wf.WorkspaceCaseFlow.Nodes.Remove(ndItemTest);
					}
				}
				wf.WorkspaceCaseFlow.Nodes.Remove(ndCurrNode);
			}
		}

		public static void Delete()
		{
			bool bIfInTree = false;
			string sDeletedNode = "";
			string sWarningMessage = "";
			foreach (WorkspaceForm wf in ProjectInfo.Instance.workspaceList)
			{
				// Only activated forms are handled. bIfInTree records that the command applied to
				// a tree and not to the explorer.
				if (wf.IsActivated)
				{
					int nEventType = -1, nGateType = -1;
					bIfInTree = true;
					// Selection-change events are off while nodes are removed, and are turned back
					// on after the node loop.
					wf.WorkspaceCaseFlow.SendSelectionChangeEvent=false;
					foreach( Node node in wf.WorkspaceCaseFlow.Nodes)
					{
						// Only the first selected node in node order is handled. The loop breaks
						// after it, whether or not the user confirmed.
						if(node.Selected)
						{
							nGateType = -1;
							nEventType = -1;
							// A node without EventType or GateType keeps -1 for that value.
							if((node.Properties["EventType"].Value)!=null)
							{
								nEventType = Convert.ToInt32(node.Properties["EventType"].Value);
							}
							if((node.Properties["GateType"].Value)!=null)
							{
								nGateType = Convert.ToInt32(node.Properties["GateType"].Value);
							}
							Node ndMsgNode = null;					
							// A node with an EventType is the event itself, and its gate type
							// comes from its first successor. A gate node is reported through its
							// parent at InLinks[0]; a functional-dependency gate has no parent and
							// is removed by itself, with the copies of its events.
							if (nEventType >= 0)
							{
								ndMsgNode = node;
								Node.LinksCollection colOutLinks = node.OutLinks;
								if( colOutLinks.Count > 0)
								{
									Link linkTmp;
									Node ndSucc;
									linkTmp = (Link)colOutLinks[0];
									ndSucc = linkTmp.Dst;
									if((ndSucc.Properties["GateType"].Value)!=null)
									{
										nGateType = Convert.ToInt32(ndSucc.Properties["GateType"].Value);
									}
								}
							}
							else
							{
								nGateType = Convert.ToInt32(node.Properties["GateType"].Value);
								Node.LinksCollection colInLinks = node.InLinks;
								ndMsgNode = colInLinks.Count > 0 ? ((Link)colInLinks[0]).Org : node;
							}
							sDeletedNode = ndMsgNode.Text;
							if (nGateType != (int)Constants.YtLogicGateType.GT_TRANSIT && nGateType != (int)Constants.YtLogicGateType.YTDYNFUNCRELGATE)
							{
								sWarningMessage = "确认删除《" + sDeletedNode + "》节点吗？\r\n《提示：如果存在同名节点，也将一并删除！》";
							}
							else
							{
								sWarningMessage = "确认删除《" + sDeletedNode + "》节点吗？" ;
							}
							DialogResult result = MessageBox.Show(sWarningMessage,"提示",MessageBoxButtons.YesNo);
							// Answering No leaves the graph untouched, and no action has been
							// opened.
							if (result != DialogResult.Yes)
                                break;
							// Action code 0x3ed groups the whole deletion, plus the re-layout,
							// into one action.
							wf.WorkspaceCaseFlow.BeginAction(0x3ed); //EventDelete.
							List <Node> ndRtnLst = new List<Node>();
							bool bIfInFuncRelGate = false;
							// A non-transit deletion removes every node with the same name, as the
							// warning says; a transit or FDEP deletion removes only that one node.
							if (nGateType != (int)Constants.YtLogicGateType.GT_TRANSIT && nGateType != (int)Constants.YtLogicGateType.YTDYNFUNCRELGATE)
							{
								ndRtnLst = wf.GetNodeListWithSameName(ndMsgNode.Text);
							}
							else
							{
								ndRtnLst.Add(ndMsgNode);
							}
							// If any candidate is a son of a functional-relation gate, as
							// IfSonOfFunRelGate reports, none of them is deleted and a message is
							// shown.
							foreach (Node ndRtn in ndRtnLst)
							{
								bIfInFuncRelGate = wf.IfSonOfFunRelGate(ndRtn);
								if (bIfInFuncRelGate)
								{
									break;
								}
							}
							if (!bIfInFuncRelGate)
							{
								foreach (Node ndRtn in ndRtnLst)
								{
									DelSubItems(wf,ndRtn);
								}
							}
							else
							{
								MessageBox.Show("要删除的节点是《功能相关门》的子节点,\r\n请先修改功能相关门！");
							}
							// AutoLayoutForDelete runs inside the same action, even when the
							// deletion was refused.
							wf.AutoLayoutForDelete();
							wf.WorkspaceCaseFlow.EndAction();
							break;
						}
					}
					wf.WorkspaceCaseFlow.SendSelectionChangeEvent=true;
				}
			}
			// With no activated form, the command applies to the explorer and deletes the selected
			// tree.
			if (!bIfInTree)
			{
				ProjectInfo.Instance.solutionExplorer.DeleteSelectTree();
			}
		}

		public static void Cut()
		{
			// Copy records the node's index and form. Delete then asks for confirmation and
			// removes the selected node together with its subtree.
			Copy();
			Node ndCut = null;
			if (m_nCopiedNodeIndex >= 0 && m_wfCopiedWf != null && m_nCopiedNodeIndex < m_wfCopiedWf.WorkspaceCaseFlow.Nodes.Count)
			{
				// The node object is taken before Delete, because removal shifts the indexes of
				// the nodes after it.
				ndCut = m_wfCopiedWf.WorkspaceCaseFlow.Nodes[m_nCopiedNodeIndex];
			}
			Delete();
			if (ndCut != null)
			{
				// The index is looked up again by identity. If the node was removed, no match is
				// found and the index stays -1. If the user declined, the index follows the node
				// to its current position.
				m_nCopiedNodeIndex = -1;
				foreach (Node ndLeft in m_wfCopiedWf.WorkspaceCaseFlow.Nodes)
				{
					if (ndLeft == ndCut)
					{
						m_nCopiedNodeIndex = ndLeft.Index;
						break;
					}
				}
			}
		}
		
		public static void SelectAll()
		{
			foreach (WorkspaceForm activeFile in ProjectInfo.Instance.workspaceList)
			{
				if (activeFile.IsActivated)
				{
					// Every item, node or link, is selected while selection events are off, and
					// events are turned back on afterwards.
					activeFile.WorkspaceCaseFlow.SendSelectionChangeEvent = false;
					foreach (Item item in activeFile.WorkspaceCaseFlow.Items)
					{
						item.Selected = true;
					}
					activeFile.WorkspaceCaseFlow.SendSelectionChangeEvent = true;
				}
			}
		}

		public static void Group()
		{
			foreach (WorkspaceForm activeFile in ProjectInfo.Instance.workspaceList)
			{
				if (activeFile.IsActivated)
				{
					float left = 0;
					float top = 0;
					float right = 0;
					float bottom = 0;
					bool first = false;
					first = true;
					// The group rectangle is the union of the selected nodes' rectangles; links
					// are ignored. Example: (0,0,10,10) and (20,5,10,10) give left 0, top 0, right
					// 30 and bottom 15, so the group is (0,0,30,15).
					foreach (Item item in activeFile.WorkspaceCaseFlow.SelectedItems)
					{
						if (item is Alrerel.Graph.Node)
						{
							Node node = (Node)item;
							RectangleF rect = node.Rect;
							if (first)
							{
								first = false;
								left = rect.Left;
								top = rect.Top;
								right = rect.Left + rect.Width;
								bottom = rect.Top + rect.Height;
							}
							else {
								if (rect.Left < left)
									left = rect.Left;
								if (rect.Top < top)
									top = rect.Top;
								if (rect.Right > right)
									right = rect.Right;
								if (rect.Bottom > bottom)
									bottom = rect.Bottom;
							}
						}
					}
					// first is still true when no node was selected, and then nothing is added.
					if (!first)
					{
						// The group is a hidden, fixed-size node with the Gate_Annotation style.
						// Each selected node becomes its child.
						Node node = new Node(left, top, right - left, bottom - top);
						node.Hidden = true;
						node.XSizeable = false;
						node.YSizeable = false;
						node.RemoveChildren = false;
						node.Shape.Style = ShapeStyle.Gate_Annotation;
						activeFile.WorkspaceCaseFlow.Nodes.Add(node);
						foreach (Item item in activeFile.WorkspaceCaseFlow.SelectedItems)
						{
							if (item is Alrerel.Graph.Node)
							{
								Node nodeChild = (Node)item;
								nodeChild.Parent = node;
							}
						}
						// The group node becomes the selection, so an UnGroup right after a Group
						// removes that node.
						activeFile.WorkspaceCaseFlow.SelectedItem = node;
					}
				}
			}
		}

		public static void UnGroup()
		{
			foreach (WorkspaceForm activeFile in ProjectInfo.Instance.workspaceList)
			{
				if (activeFile.IsActivated)
				{
					// Whatever single node is selected is removed, if the selected item is a node.
					if (activeFile.WorkspaceCaseFlow.SelectedItem is Alrerel.Graph.Node)
					{
						activeFile.WorkspaceCaseFlow.Nodes.Remove((Node)activeFile.WorkspaceCaseFlow.SelectedItem);
					}
				}
			}
		}

		public static void UnDo()
		{
			foreach (WorkspaceForm activeFile in ProjectInfo.Instance.workspaceList)
			{
				if (activeFile.IsActivated)
				{
					// Undo runs on every activated form's graph, and ReDo below does the same for
					// Redo.
					activeFile.WorkspaceCaseFlow.Undo();
				}
			}
		}
		
		public static void ReDo()
		{
			foreach (WorkspaceForm activeFile in ProjectInfo.Instance.workspaceList)
			{
				if (activeFile.IsActivated)
				{
					activeFile.WorkspaceCaseFlow.Redo();
				}
			}
		}

		public static void MultiDifferOption()
		{

		}
        #endregion

		#region tool strip operators.
		public static int NewPattern(string patternName)
		{
			string filePath = AppDomain.CurrentDomain.BaseDirectory;
			int resultNewPattern = 0;//Success

			// Pattern files live in the patternlib folder under the application's base directory,
			// named patternName plus PATTERN_SUFFIX.
			filePath = filePath + "patternlib\\" + patternName + Constants.PATTERN_SUFFIX; // pattern file.

			// The return value is CEFile.CreateFile's own result; the starting 0 is overwritten by
			// it.
			resultNewPattern = CEFile.CreateFile(filePath);

			return resultNewPattern;
		}

		public static void SavePattern(string patternName)
		{
			string filePath = AppDomain.CurrentDomain.BaseDirectory;
			filePath = filePath + "patternlib\\" + patternName + Constants.PATTERN_SUFFIX;

			foreach (WorkspaceForm activeWorkspace in ProjectInfo.Instance.workspaceList)
			{
				// Only the first activated form is written to the pattern file; the break stops
				// after it.
				if (!activeWorkspace.IsActivated)
					continue;
				XmlTextWriter writer = new XmlTextWriter(filePath, null);
				writer.Formatting = System.Xml.Formatting.Indented;
				activeWorkspace.WorkspaceCaseFlow.WriteXml(writer);
				writer.Close();

				activeWorkspace.WorkspaceCaseFlow.SetChangedFlag(false);
				break;
			}
		}

		/// <summary>
		/// just for quik button properities.
		/// </summary>
		/// <param name="sEventName"></param>
		/// <param name="nEventType"></param>
		/// <param name="nGateType"></param>
		/// <param name="fProb"></param>
		/// <param name="sNote"></param>
		/// <param name="lsLineType"></param>
		public static void ConstructEvent(string sEventName, Constants.YtEventType nEventType, 
			Constants.YtLogicGateType nGateType, double fProb, string sNote, LineStyle lsLineType)
		{
			// The target is the first form that is activated or whose Text equals the active tree
			// name. The same lookup is used by the node-building commands below.
			string sCurrActivedTreeName = ProjectInfo.Instance.m_sCurrActivedTreeName;
			foreach (WorkspaceForm activeWorkspace in ProjectInfo.Instance.workspaceList)
			{
				if (activeWorkspace.IsActivated || sCurrActivedTreeName == activeWorkspace.Text)
				{
					// Action code 1004 groups the node and its links into one create action.
					activeWorkspace.WorkspaceCaseFlow.BeginAction(1004); // Create node/link.
					// The line style is set on the form before CreateEventNode runs.
					activeWorkspace.m_lsLinkStyle = lsLineType;
					activeWorkspace.CreateEventNode(sEventName,nEventType,nGateType,fProb,sNote,"",0);
					activeWorkspace.WorkspaceCaseFlow.EndAction();
					break;
				}
			}
		}

		/// <summary>
		/// construct event and base event. 
		/// </summary>
		/// <param name="nEventType"></param>
		/// <param name="nGateType"></param>
		/// <param name="ebdEvent"></param>
		/// <param name="lsLineType"></param>
		public static void ConstructBaseEvent(Constants.YtEventType nEventType, 
			Constants.YtLogicGateType nGateType, YtEventBaseData ebdEvent, LineStyle lsLineType)
		{
			string sCurrActivedTreeName = ProjectInfo.Instance.m_sCurrActivedTreeName;
			foreach (WorkspaceForm activeWorkspace in ProjectInfo.Instance.workspaceList)
			{
				if (activeWorkspace.IsActivated || sCurrActivedTreeName == activeWorkspace.Text)
				{
					activeWorkspace.WorkspaceCaseFlow.BeginAction(1004); // Create node/link.
					activeWorkspace.m_lsLinkStyle = lsLineType;

					//先创建选定节点的子节点，然后将选定节点的其他同名节点当成选定节点，同样的操作轮询一遍.
					int nOper = activeWorkspace.CreateBaseEventNode(nEventType,nGateType,ebdEvent,"",0,true);
					if (nOper == 1)
					{
						Node ndSelNode = activeWorkspace.GetCurrSelNode();
						if (ndSelNode !=null)
						{
							int nSelNodeTypeInfo = Convert.ToInt32(ndSelNode.Properties["NodeType"].Value);
							if (nSelNodeTypeInfo == (int)Constants.YtNodeType.NODE_BASEEVENT)
							{
								// A selected base event is replaced by its parent, the Org of its
								// first in-link, so the name lookup uses the event above it.
								ndSelNode = ndSelNode.InLinks[0].Org;
							}
							List <Node> ndRtnLst = activeWorkspace.GetNodeListWithSameName(ndSelNode.Text);
							ndSelNode.Selected = false; // 只是为了避免重复处理选定节点.
							foreach (Node ndNode in ndRtnLst)
							{
								// Each other same-named node is selected alone while
								// CreateBaseEventNode(false) runs; the Index comparison skips the
								// original node.
								if (ndNode.Index != ndSelNode.Index)
								{
									ndNode.Selected = true;
									activeWorkspace.CreateBaseEventNode(nEventType,nGateType,ebdEvent,"",0,false);
									ndNode.Selected = false;
								}
							}
							ndSelNode.Selected = true; // 只是为了不改变原状态.
						}
					}
					activeWorkspace.WorkspaceCaseFlow.EndAction();
					break;
				}
			}
		}

		/// <summary>
		/// construct event and base event with consume node.
		/// </summary>
		/// <param name="nEventType"></param>
		/// <param name="nGateType"></param>
		/// <param name="ebdEvent"></param>
		/// <param name="lsLineType"></param>
		public static void ConEventWithConNode(Constants.YtEventType nEventType, 
			Constants.YtLogicGateType nGateType, YtEventBaseData ebdEvent, LineStyle lsLineType, string sConNodeName, double dConNodeProb)
		{
			// Works like ConstructBaseEvent, but passes sConNodeName and dConNodeProb through. A
			// selected base event is not replaced by its parent before the same-name lookup.
			string sCurrActivedTreeName = ProjectInfo.Instance.m_sCurrActivedTreeName;
			int nOper = 0;
			List <Node> ndRtnLst = null;
		
			foreach (WorkspaceForm activeWorkspace in ProjectInfo.Instance.workspaceList)
			{
				if (activeWorkspace.IsActivated || sCurrActivedTreeName == activeWorkspace.Text)
				{
					activeWorkspace.WorkspaceCaseFlow.BeginAction(1004); // Create node/link.
					activeWorkspace.m_lsLinkStyle = lsLineType;

					//先创建选定节点的子节点，然后将选定节点的其他同名节点当成选定节点，同样的操作轮询一遍.
					nOper = activeWorkspace.CreateBaseEventNode(nEventType,nGateType,ebdEvent,sConNodeName,dConNodeProb,true);
					if (nOper == 1)
					{
						Node ndSelNode = activeWorkspace.GetCurrSelNode();
						if (ndSelNode !=null)
						{
							ndRtnLst = activeWorkspace.GetNodeListWithSameName(ndSelNode.Text);
							ndSelNode.Selected = false; // 只是为了避免重复处理选定节点.
							foreach (Node ndNode in ndRtnLst)
							{
								if (ndNode.Index != ndSelNode.Index)
								{
									ndNode.Selected = true;
									activeWorkspace.CreateBaseEventNode(nEventType,nGateType,ebdEvent,sConNodeName,dConNodeProb,false);
									ndNode.Selected = false;
								}
							}
							ndSelNode.Selected = true; // 只是为了不改变原状态.
						}
					}
					activeWorkspace.WorkspaceCaseFlow.EndAction();
					break;
				}
			}
		}

		public static int GetNodesCountInTree()
		{
			// 0 is returned when no form matches.
			int nCount = 0;

			string sCurrActivedTreeName = ProjectInfo.Instance.m_sCurrActivedTreeName;
			foreach (WorkspaceForm activeWorkspace in ProjectInfo.Instance.workspaceList)
			{
				if (activeWorkspace.IsActivated || sCurrActivedTreeName == activeWorkspace.Text)
				{
					nCount = activeWorkspace.WorkspaceCaseFlow.Nodes.Count;
					break;
				}
			}
			return nCount;
		}

		/// <summary>
		/// return a name of not exist node name in current active tree.
		/// </summary>
		public static string GetNewEventNodeName()
		{
            string sNewNdName = "";
			int nIndex = 0;
			string sCurrActivedTreeName = ProjectInfo.Instance.m_sCurrActivedTreeName;
			string sOldEvtName = "";
			Hashtable htTestedName = new Hashtable();
			foreach (WorkspaceForm activeWorkspace in ProjectInfo.Instance.workspaceList)
			{
				if (activeWorkspace.IsActivated || sCurrActivedTreeName == activeWorkspace.Text)
				{
					string sNewName = "";
					int nLen;
					int nType;
					foreach (Node node in activeWorkspace.WorkspaceCaseFlow.Nodes)
					{
						// NodeType is read as text. Nodes with an empty value are skipped before
						// the integer parse.
						sNewName = Convert.ToString(node.Properties["NodeType"].Value);
						nLen = sNewName.Length;
						if (nLen > 0)
						{
							nType = Convert.ToInt32(sNewName);
							if (nType == (int)Constants.YtNodeType.NODE_EVENT)
							{
								// nIndex counts every NODE_EVENT node, including ones with
								// duplicate names, while the table keeps each name once.
								nIndex++;
								sOldEvtName = node.Text;
								if (!htTestedName.ContainsKey(sOldEvtName))
								{
									htTestedName.Add(sOldEvtName,nIndex);
								}
							}
						}
					}
					break;
				}
			}
			// The candidate starts at the event count plus one and rises until it is unused.
			// Example: three events, one of them already named with the number 4, make 4 taken, so
			// the result ends in 5.
			int nTest = 1;
			int nNew = nIndex + nTest;
			sNewNdName = "事件" + nNew;
			while (htTestedName.ContainsKey(sNewNdName))
			{
				nNew = nNew + 1;
				sNewNdName = "事件" + nNew;
			}
			return sNewNdName;
		}

		/// <summary>
		/// set active tree's linkstyle. 
		/// </summary>
		/// <param name="ls"></param>
		public static void SetActiveTreeLinkStyles(LineStyle ls)
		{
			string sCurrActivedTreeName = ProjectInfo.Instance.m_sCurrActivedTreeName;
			// An empty active tree name changes nothing, even when a form is activated.
			int nLen = sCurrActivedTreeName.Length;
			if (nLen > 0)
			{
				foreach (WorkspaceForm activeWorkspace in ProjectInfo.Instance.workspaceList)
				{
					if (activeWorkspace.IsActivated || sCurrActivedTreeName == activeWorkspace.Text)
					{
						activeWorkspace.ChangeLinkStyles(ls);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Close Active File.
		/// </summary>
		public static void CloseActiveFile()
		{
			string sWorkspaceName;
			int nFormCounts = ProjectInfo.Instance.workspaceList.Count;
			int nIndex = 0;
			foreach (WorkspaceForm activeWorkspace in ProjectInfo.Instance.workspaceList)
			{
				if (activeWorkspace.IsActivated)
				{
					// The form's Name is used as the output path; for trees opened by
					// LoadFileFromPath, that is the file path.
					sWorkspaceName = activeWorkspace.Name;
					XmlTextWriter writer = new XmlTextWriter(sWorkspaceName, null);
					writer.Formatting = System.Xml.Formatting.Indented;
					activeWorkspace.WorkspaceCaseFlow.WriteXml(writer);
					writer.Close();
					
					// Clear the changed flag before closing the form.
					activeWorkspace.WorkspaceCaseFlow.SetChangedFlag(false);
					activeWorkspace.Close();
					// nIndex counts list positions from 0. The entry whose Name matches the closed
					// form is removed.
					foreach (WorkspaceForm wf in ProjectInfo.Instance.workspaceList)
					{
						if((wf.Name).Equals(sWorkspaceName))
						{
							ProjectInfo.Instance.workspaceList.RemoveAt(nIndex);
							// Both loops break right after RemoveAt, so the changed list is not
							// enumerated again.
							break;
						}
						nIndex ++;
					}
					break;
				}
			}
			string sCurrActivedTreeName = ProjectInfo.Instance.m_sCurrActivedTreeName;
		}

		public static void SetFont(Font ftIndex)
		{
			int nCountSel;
			Item item;
			foreach (WorkspaceForm activeWorkspace in ProjectInfo.Instance.workspaceList)
			{
				if (activeWorkspace.IsActivated)
				{
					nCountSel = activeWorkspace.WorkspaceCaseFlow.SelectedItems.Count;
					// With exactly one selected item, only that node gets the font. With none or
					// several selected, every node in the tree gets it.
					if (nCountSel == 1)
					{
						item = activeWorkspace.WorkspaceCaseFlow.SelectedItems[0];
						Node node = (Node)item;
						node.Font = ftIndex;
						break;
					}
					foreach (Node node in activeWorkspace.WorkspaceCaseFlow.Nodes)
					{
						node.Font = ftIndex;
					}					
					break;
				}
			}
		}

		public static void SetTextColor(Color clIndex)
		{
			int nCountSel;
			Item item;
			foreach (WorkspaceForm activeWorkspace in ProjectInfo.Instance.workspaceList)
			{
				if (activeWorkspace.IsActivated)
				{
					nCountSel = activeWorkspace.WorkspaceCaseFlow.SelectedItems.Count;
					// Same rule as SetFont: a single selection recolors only that node, otherwise
					// every node is recolored.
					if (nCountSel == 1)
					{
						item = activeWorkspace.WorkspaceCaseFlow.SelectedItems[0];
						Node node = (Node)item;
						node.TextColor = clIndex;
						break;
					}
					foreach (Node node in activeWorkspace.WorkspaceCaseFlow.Nodes)
					{
						node.TextColor = clIndex; 
					}					
					break;
				}
			}
		}

		public static void OpenSelectedTree()
		{
			ProjectInfo.Instance.solutionExplorer.OpenSelectedTree();
		}

		public static void ClearAllSelLeaveNodeInTree()
		{
			// Selection is cleared in every open form, not only in the active one.
			foreach (WorkspaceForm activeWorkspace in ProjectInfo.Instance.workspaceList)
			{
				activeWorkspace.ClearSelNode();
			}
		}

		/// <summary>
		/// zoom current tree by yourself.
		/// </summary>
		/// <param name="fRate"></param>
		public static void ZoomActiveTree(float fRate)
		{
			string sCurrActivedTreeName = ProjectInfo.Instance.m_sCurrActivedTreeName;
			int nLen = sCurrActivedTreeName.Length;
			if (nLen > 0)
			{
				foreach (WorkspaceForm activeWorkspace in ProjectInfo.Instance.workspaceList)
				{
					// There is no break here, so every form that is activated or named as the
					// active tree is zoomed.
					if (activeWorkspace.IsActivated || sCurrActivedTreeName == activeWorkspace.Text)
					{
						activeWorkspace.Zoom(fRate);
					}
				}
			}
		}

		/// <summary>
		/// 主要是处理形成闭环的操作.
		/// </summary>
		/// <param name="nEventType"></param>
		/// <param name="nGateType"></param>
		/// <param name="ebdEvent"></param>
		/// <param name="lsLineType"></param>
		/// <param name="sDstNodeName"></param>
		/// <param name="nSelNodeIndex"></param>
		/// <param name="sWholeAliasStr"></param>
		public static void ConstructEventWithTransitGate(Constants.YtEventType nEventType, 
			Constants.YtLogicGateType nGateType, YtEventBaseData ebdEvent, LineStyle lsLineType, string sDstNodeName,
			int nSelNodeIndex, string sWholeAliasStr)
		{
			string sCurrActivedTreeName = ProjectInfo.Instance.m_sCurrActivedTreeName;
			foreach (WorkspaceForm activeWorkspace in ProjectInfo.Instance.workspaceList)
			{
				if (activeWorkspace.IsActivated || sCurrActivedTreeName == activeWorkspace.Text)
				{
					activeWorkspace.WorkspaceCaseFlow.BeginAction(1004); // Create node/link.
					activeWorkspace.m_lsLinkStyle = lsLineType;
					// The destination node at nSelNodeIndex is normalized before the transit event
					// is created, inside the same action.
					activeWorkspace.NormalizeTransitDstNode(nSelNodeIndex);
					activeWorkspace.CreateTransitEventNode(nEventType,nGateType,ebdEvent,sDstNodeName,sWholeAliasStr);
					activeWorkspace.WorkspaceCaseFlow.EndAction();
					break;
				}
			}
		}

		public static void ModifyNode()
		{
			foreach (WorkspaceForm activeWorkspace in ProjectInfo.Instance.workspaceList)
			{
				if (activeWorkspace.IsActivated)
				{
					// Only the first activated form's selected node is modified.
					activeWorkspace.WorkspaceCaseFlow.ModifySelNode();	
					break;
				}
			}
		}

		/// <summary>
		/// Create function relative gate.
		/// </summary>
		/// <param name="nTriggerNodeIndex"></param>
		/// <param name="lNodeIndexList"></param>
		public static void CreateFuncRelGate(int nTriggerNodeIndex, List<int> lNodeIndexList)
		{
			string sCurrActivedTreeName = ProjectInfo.Instance.m_sCurrActivedTreeName;
			foreach (WorkspaceForm wsFuncGate in ProjectInfo.Instance.workspaceList)
			{
				if (wsFuncGate.IsActivated || sCurrActivedTreeName == wsFuncGate.Text)
				{
					// The gate node is built inside one create action on the first matching form.
					wsFuncGate.WorkspaceCaseFlow.BeginAction(1004); // Create node/link.
					wsFuncGate.CreateFuncRelGateNode(nTriggerNodeIndex,lNodeIndexList);
					wsFuncGate.WorkspaceCaseFlow.EndAction();
					break;
				}
			}
		}

		/// <summary>
		/// create all file tree.
		/// </summary>
		/// <param name="rootNode">root</param>
		/// <param name="sPrjPath">project file path.</param>
		private static void CreateAllTreeNodeInPrj(TreeNode rootNode, string sPrjPath)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(sPrjPath);
			string sPrjFileIndex = "";
			XmlElement el;
			XmlNode node = doc.SelectSingleNode("project");
			int nFileIndex = -1;
			string sPrjName = "";
		    XmlElement projectNode = (XmlElement)node;
			XmlNodeList nodeList = node.ChildNodes;
			// Each child element with a non-empty Index becomes a file node, in document order,
			// named by its Name attribute. Index is parsed as Int16, so text outside -32768 to
			// 32767 throws OverflowException.
			foreach (XmlNode childNode in nodeList)
			{
				el = (XmlElement)childNode;
				sPrjFileIndex = el.GetAttribute("Index");
				if (sPrjFileIndex != null && sPrjFileIndex != "")
				{
					sPrjName = el.GetAttribute("Name");
					nFileIndex = Convert.ToInt16(sPrjFileIndex);
					TreeNodeUtils.CreateFileNode(rootNode, sPrjName, nFileIndex); 
				}
			}
		}

		/// <summary>
		/// 创建与基本事件相关的事件节点.
		/// </summary>
		/// <param name="ebdEvent">节点属性信息</param>
		/// <param name="lsLineType">相应连接线类型</param>
		public static void ConstructWspEventNode(YtEventBaseData ebdEvent, LineStyle lsLineType)
		{
			string sCurrActivedTreeName = ProjectInfo.Instance.m_sCurrActivedTreeName;
			foreach (WorkspaceForm activeWorkspace in ProjectInfo.Instance.workspaceList)
			{
				if (activeWorkspace.IsActivated || sCurrActivedTreeName == activeWorkspace.Text)
				{
					// The event is built on the first matching form, with the line style set
					// first.
					activeWorkspace.WorkspaceCaseFlow.BeginAction(1004); // Create node/link.
					activeWorkspace.m_lsLinkStyle = lsLineType;
					activeWorkspace.CreateWspEventNode(ebdEvent);
					activeWorkspace.WorkspaceCaseFlow.EndAction();
					break;
				}
			}
		}

		/// <summary>
		/// Get current copied node index, if don't do copy operator, return -1.
		/// </summary>
		/// <returns></returns>
		public static int GetCurrCopiedNodeIndex()
		{
			// -1 until a copy is made. It is also -1 after a Cut whose node was removed.
			return m_nCopiedNodeIndex;
		}

		public static void CreateFuncRelGateWithNewTriggerNode(string sNodeName, double dProb, List<int> lNodeIndexList)
		{
			string sCurrActivedTreeName = ProjectInfo.Instance.m_sCurrActivedTreeName;
			foreach (WorkspaceForm wsFuncGate in ProjectInfo.Instance.workspaceList)
			{
				if (wsFuncGate.IsActivated || sCurrActivedTreeName == wsFuncGate.Text)
				{
					// Like CreateFuncRelGate, but the form creates a new trigger node from
					// sNodeName and dProb.
					wsFuncGate.WorkspaceCaseFlow.BeginAction(1004); // Create node/link.
					wsFuncGate.CreateFuncRelGateNodeWithIndeTrigNode(sNodeName,dProb,lNodeIndexList);
					wsFuncGate.WorkspaceCaseFlow.EndAction();
					break;
				}
			}
		}

		public static string GetSonTreeValidCheckStr(string sSonTreeName, int nStage, ref int nResult)
		{
			string sRtnStr = "";
			bool bFind = false;
			// Only open forms are searched, matched by Text. The found form's check sets nResult,
			// and 0 adds a failure prefix to its text.
			foreach (WorkspaceForm wsSel in ProjectInfo.Instance.workspaceList)
			{
				if (sSonTreeName == wsSel.Text)
				{
					bFind = true;
					sRtnStr = wsSel.GetSonTreeValidCheckStr(nStage,ref nResult);
					if (nResult == 0)
					{
						sRtnStr = "《" + sSonTreeName + "》子树不合格！\r\n" + sRtnStr;
					}
					break;
				}
			}
			// A sub-tree that is not open counts as undefined and sets nResult to 0.
			if(!bFind )
			{
				sRtnStr = "《" + sSonTreeName + "》子树未定义！";
				nResult = 0;
			}
			return sRtnStr;
		}

		/// <summary>
		/// 查找指定名字的文件.
		/// </summary>
		/// <param name="sSonTreeName"></param>
		public static void LoadSpecTreeByName(string sSonTreeName, int nActiveState)
		{
			// The file path is built from the solution folder: solutionFolder\sSonTreeName plus
			// FILE_SUFFIX.
			string filePath = ProjectInfo.Instance.solutionFolder + "\\" + sSonTreeName + Constants.FILE_SUFFIX;
			string fileName = Path.GetFileNameWithoutExtension(filePath);

			// If file treeNode opened again, only switch to this form.
			foreach (WorkspaceForm workspace in ProjectInfo.Instance.workspaceList)
			{
				// An open form whose Text equals the name is only shown, and nothing is read from
				// disk.
				if (workspace.Text.Equals(sSonTreeName))
				{
					workspace.Show();
					return;
				}
			}

			WorkspaceForm newWorkspace = new WorkspaceForm();
			newWorkspace.Text = sSonTreeName;
			// Verify existing file.
			string fileUrl = filePath;
			newWorkspace.m_strTreeFilePath = filePath;
			// Unlike LoadFileFromPath, this path sets no line style or file index and does not
			// update the toolbar. It activates the form only when nActiveState is 1.
			if (File.Exists(fileUrl))
			{
				newWorkspace.Name = filePath;
				newWorkspace.m_nDataMode = ProjectInfo.Instance.m_nDataMode;  // 保证新文件树与全局数据模式一样.
				ProjectInfo.Instance.workspaceList.Add(newWorkspace);
				newWorkspace.Show(ProjectInfo.Instance.mainForm.getDockPanel(), DockState.Document);
				newWorkspace.WorkspaceCaseFlow.ResetUndoRedo();
				newWorkspace.WorkspaceCaseFlow.Nodes.Clear();
				XmlTextReader reader = new XmlTextReader(filePath);
				reader.WhitespaceHandling = WhitespaceHandling.None;
				newWorkspace.WorkspaceCaseFlow.ReadXml(reader);
				reader.Close();
				newWorkspace.WorkspaceCaseFlow.SetChangedFlag(false);
				if (nActiveState == 1)
				{
					newWorkspace.Activate();
				}
				newWorkspace.RefreshGraphNode();
				newWorkspace.LoadSonTree();
			}
			else
			{
				string sMessage = "《" + sSonTreeName + "》不存在！";
				MessageBox.Show(sMessage);
			}
		}

		/// <summary>
		/// 判断子树中当前活动树中是否含有动态门.
		/// </summary>
		/// <returns></returns>
		public static bool CheckSonTreeIfHaveDynGate(string sSonTreeName)
		{
			bool bRtn = false;
			string filePath = ProjectInfo.Instance.solutionFolder + "\\" + sSonTreeName + Constants.FILE_SUFFIX;
			string fileName = Path.GetFileNameWithoutExtension(filePath);

			// Only open forms are checked, so a sub-tree that is not open gives false.
			foreach (WorkspaceForm workspace in ProjectInfo.Instance.workspaceList)
			{
				if (workspace.Text.Equals(sSonTreeName))
				{
					bRtn = workspace.IfHaveDynGate();
					break;
				}
			}
			return bRtn;
		}

		public static double ComputeSpecTreeTopProb(string sSonTreeName, double dTimePoint)
		{
			double dRtnProb = 0;

			bool bFind = false;
			bool bTreeIfHaveDynGate = false;
			string sWfName;
			int nDataMode = ProjectInfo.Instance.m_nDataMode;
			foreach (WorkspaceForm wsSel in ProjectInfo.Instance.workspaceList)
			{
				sWfName = wsSel.Text;
				if (sWfName == sSonTreeName)
				{
					int nFileIndex2 = wsSel.m_nFileIndex;
					// Minimal cut sets are computed on the form first; GetCutSetHashTable then
					// returns them for ComputeProb.
					wsSel.GetMinCurrSetForActiveTree(false);
					Hashtable htMinCurSet = wsSel.GetCutSetHashTable();
					ComputeProb cp = new ComputeProb();
					cp.m_htMinCurSet = htMinCurSet;
					cp.m_nCutSetType = 1; // ComputeProb.m_htMinCurSet is MCS.
					cp.m_dTimePoint = dTimePoint; 
					cp.m_nDataMode = nDataMode;
					cp.m_nFileIndex = nFileIndex2;
					cp.m_sCurrTreeName = sSonTreeName;
					bTreeIfHaveDynGate = wsSel.IfHaveDynGateInCurrTree();
					// A tree with dynamic gates also hands its spare-part table to ComputeProb
					// before the same top-event computation runs.
					if (bTreeIfHaveDynGate)
					{
						Hashtable htSparePartList = wsSel.GetSparePartInfoForActiveTree();
						cp.m_htSpareList = htSparePartList;
						cp.ComputeStaticTreeTopEventProb();
						bFind = cp.m_bComplete;
					}
					else
					{
						cp.ComputeStaticTreeTopEventProb();
						bFind = cp.m_bComplete;
					}
					// 0 is returned when the tree is not open or the computation did not complete,
					// which is the same value as a computed probability of zero.
					if (bFind)
					{
						dRtnProb = cp.m_dTopEventProb;
					}
					break;
				}
			}
			return dRtnProb;
		}

		/// <summary>
		/// 判断当前活动树是否含有动态门.
		/// </summary>
		/// <returns></returns>
		public static bool GetIfCurrActiveTreeIsDynTree()
		{
			bool bRtn = false;
			string sCurrActivedTreeName = ProjectInfo.Instance.m_sCurrActivedTreeName;
			foreach (WorkspaceForm wfSel in ProjectInfo.Instance.workspaceList)
			{
				// The first form that is activated or named as the active tree decides the result;
				// false if none matches.
				if (wfSel.IsActivated || (wfSel.Text == sCurrActivedTreeName))
				{
					bRtn = wfSel.IfHaveDynGateInCurrTree();
					break;
				}
			}
			return bRtn;
		}

		public static int SimuSpecTreeHapStateAndOccTime(string sSonTreeName, double dTimePoint, double dProbTimePoint, ref double dHappenTime)
		{
			int nSimuState = 0;
			bool bModelIfHaveDyn;
			foreach (WorkspaceForm wsSel in ProjectInfo.Instance.workspaceList)
			{
				if (wsSel.Text.Equals(sSonTreeName))
				{
					SimulateEventHappenOnce semk = new SimulateEventHappenOnce();
					bModelIfHaveDyn = wsSel.IfHaveDynGateInCurrTree();
					if (bModelIfHaveDyn)
					{
						// Spare-part information is supplied only for trees with dynamic gates.
						semk.m_htSparePartList = wsSel.GetSparePartInfoForActiveTree();
					}
					semk.m_sCurrTreeName = sSonTreeName;
					semk.m_dTimePoint = dTimePoint;
					semk.m_dProbTimePoint = dProbTimePoint;
					// One event-driven run fills the state and happen-time tables and returns the
					// top event's state.
					nSimuState = semk.SimulateStaticTreeByEventDrivernOnce(ref dHappenTime);
					// Gates of a static tree give no time: its top event happened at the first of its
					// happened events' own times at which the top event is in state 1.
					if (!bModelIfHaveDyn && nSimuState == 1)
					{
						List<double> ltTimes = new List<double>();
						foreach (double t in semk.m_htEventHappenTimeList.Values)
						{
							ltTimes.Add(t);
						}
						// Times are sorted in ascending order, so the first time at which the top
						// event is in state 1 is the earliest.
						ltTimes.Sort();
						foreach (double t in ltTimes)
						{
							Hashtable htState = new Hashtable();
							foreach (string sName in semk.m_htEventStateList.Keys)
							{
								// At time t, an event counts as happened only if its state is 1
								// and its own time is at most t. Example: with A at 2.0 and B at
								// 5.0, and a top that needs both, t=2 fails and t=5 sets
								// dHappenTime to 5.
								htState[sName] = (Convert.ToInt32(semk.m_htEventStateList[sName]) == 1 && Convert.ToDouble(semk.m_htEventHappenTimeList[sName]) <= t) ? 1 : 0;
							}
							double dTopTime = 0;
							if (wsSel.GetTopEnventState(htState, semk.m_htEventHappenTimeList, semk.m_htSparePartList, t, ref dTopTime) == 1)
							{
								dHappenTime = t;
								break;
							}
						}
					}
					break;
				}
			}
			return nSimuState;
		}

		public static void MoveNodeLoc(int nDir, int nDist)
		{
			string sCurrActivedTreeName = ProjectInfo.Instance.m_sCurrActivedTreeName;
			foreach (WorkspaceForm wfSel in ProjectInfo.Instance.workspaceList)
			{
				if ((wfSel.IsActivated) || (wfSel.Text == sCurrActivedTreeName))
				{
					// The move goes only to the first matching form.
					wfSel.MoveLoc(nDir,nDist);
					break;
				}
			}
		}

		public static void MoveSonTreeLoc(int nDir, int nDist)
		{
			string sCurrActivedTreeName = ProjectInfo.Instance.m_sCurrActivedTreeName;
			foreach (WorkspaceForm wfSel in ProjectInfo.Instance.workspaceList)
			{
				if ((wfSel.IsActivated) || (wfSel.Text == sCurrActivedTreeName))
				{
					// Sub-tree moves are delegated in the same way to the first matching form.
					wfSel.MoveSonTreeLoc(nDir,nDist);
					break;
				}
			}
		}

		public static int GetCurrSelNodeType()
		{
			// -1 is returned when no form matches.
			int nRtnType = -1;
			string sCurrActivedTreeName = ProjectInfo.Instance.m_sCurrActivedTreeName;
			foreach (WorkspaceForm wfSel in ProjectInfo.Instance.workspaceList)
			{
				if ((wfSel.IsActivated) || (wfSel.Text == sCurrActivedTreeName))
				{
					nRtnType = wfSel.GetSelNodeType();
						break;
				}
			}
			return nRtnType;
		}
		#endregion
	}
}
