/*
 * Writes and reads a small XML project file that holds a project's location, name and data mode,
 * and creates the project's PATTEN_DIRECTORY subfolder. CreateConfigFile and InitPattenDirectory
 * both place their output under Path\Name. ParseConfigFile rebuilds a ProjectConfig from such a
 * file and also records where that file was found.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;
using pledit.ExplorerUtils;

namespace pledit.Config
{
    public class ConfigUtils
    {
        /// <summary>
        /// Produces a project element with Index="0" and path, name and mode children, indented one
        /// tab per level and with no XML declaration. It writes this to Path\Name\Name plus
        /// PROJECT_SUFFIX. File.WriteAllText does not create folders, so Path\Name must already
        /// exist, and an existing file is overwritten.
        /// </summary>
        public static void CreateConfigFile(ProjectConfig projectConfig)
        {
            XmlDocument projectConfigDocument = new XmlDocument();

            XmlElement projectNode = (XmlElement)projectConfigDocument.AppendChild(projectConfigDocument.CreateElement("project"));            
            projectNode.SetAttribute("Index", "0");
            XmlElement child;
            child = (XmlElement)projectNode.AppendChild(projectConfigDocument.CreateElement("path"));
            child.InnerText = projectConfig.Path;
            child = (XmlElement)projectNode.AppendChild(projectConfigDocument.CreateElement("name"));
            child.InnerText = projectConfig.Name;
            child = (XmlElement)projectNode.AppendChild(projectConfigDocument.CreateElement("mode"));
            child.InnerText = Convert.ToString (projectConfig.DataMode);

            StringBuilder sb = new StringBuilder();
            StringWriter sw = new StringWriter(sb);
            XmlTextWriter xw = new XmlTextWriter(sw);

            xw.Indentation = 1;
            xw.IndentChar = '\t';
            xw.Formatting = Formatting.Indented;
            projectConfigDocument.WriteContentTo(xw);

            string projectConfigPath = projectConfig.Path + "\\" + projectConfig.Name + "\\" + projectConfig.Name + Constants.PROJECT_SUFFIX;

            System.IO.File.WriteAllText(projectConfigPath, sb.ToString());
        }

        public static ProjectConfig ParseConfigFile(String configFilePath)
        {
            ProjectConfig projectConfig = new ProjectConfig();           
            
            XmlDocument configDocument = new XmlDocument();
            // With a null resolver, Load does not fetch external DTDs or entities.
            configDocument.XmlResolver = null;
            configDocument.Load(configFilePath);

            int iLastBackCon = -1;

            XmlNode projectConfigNode = configDocument.SelectSingleNode("project");
            
            projectConfig.PrjFullPath = configFilePath;
            // The path and name elements are required: if either is missing, SelectSingleNode
            // returns null and reading InnerText throws.
            projectConfig.Path = projectConfigNode.SelectSingleNode("path").InnerText;
            projectConfig.Name = projectConfigNode.SelectSingleNode("name").InnerText;
            // A missing or empty mode element gives 0. Any other text goes through
            // Convert.ToInt16, which throws if it is not a number within the Int16 range.
            if (projectConfigNode.SelectSingleNode("mode") != null)
            {
                String sMode = projectConfigNode.SelectSingleNode("mode").InnerText;

                int iInfoLen = sMode.Length;
                if (iInfoLen == 0)  { projectConfig.DataMode = 0; }
                else { projectConfig.DataMode = Convert.ToInt16(projectConfigNode.SelectSingleNode("mode").InnerText); }
            }
            else
            {
                projectConfig.DataMode = 0;
            }

            // PrjFolder is set to the text before the last backslash of the given path. If there
            // is no backslash after the first character, PrjFolder keeps its default value.
            iLastBackCon = configFilePath.LastIndexOf('\\');
            if (iLastBackCon > 0)
            {
                String sPrjFolderPath = configFilePath.Substring(0, iLastBackCon);
                projectConfig.PrjFolder = sPrjFolderPath;
            }
            
            return projectConfig;
        }

        /// <summary>
        /// The folder path is built from the stored Path and Name, not from PrjFolder.
        /// </summary>
        public static void InitPattenDirectory(ProjectConfig projectConfig)
        {
            string sPattenDirectroy;

            sPattenDirectroy = projectConfig.Path + "\\" + projectConfig.Name + "\\" + Constants.PATTEN_DIRECTORY;

            CEDirectory.CreateDirectory(sPattenDirectroy);
        }
    }
}
