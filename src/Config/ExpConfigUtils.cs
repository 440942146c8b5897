/*
 * Writes and reads the small XML project file that records a project's path, name and data mode,
 * and derives the project's folder paths. CreateConfigFile stores Path, Name and DataMode under a
 * single project element. ParseConfigFile reads them back, defaulting the mode to 0.
 * InitPattenDirectory builds the pattern folder path under Path\Name.
 */
using System;
using System.Text;

using System.IO;
using System.Xml;

using pledit.ExplorerUtils;

namespace pledit.Config
{
    public class ExpConfigUtils
    {
        /// <summary>
        /// Serialises the config as tab-indented XML and writes it to Path\Name\Name plus
        /// PROJECT_SUFFIX. The Path\Name folder must already exist, and an existing file is
        /// overwritten. No XML declaration node is created, so the text starts directly with the
        /// project element.
        /// </summary>
        public static void CreateConfigFile(ExpProjectConfig projectConfig)
        {
            XmlDocument root = new XmlDocument();

            XmlElement child = (XmlElement)root.AppendChild(root.CreateElement("project"));
            // Index is always written as "0", and ParseConfigFile never reads it.
            child.SetAttribute("Index", "0");

            child.AppendChild(root.CreateElement("path")).InnerText = projectConfig.Path;
            child.AppendChild(root.CreateElement("name")).InnerText = projectConfig.Name;
            child.AppendChild(root.CreateElement("mode")).InnerText = Convert.ToString(projectConfig.DataMode);

            StringBuilder sb = new StringBuilder();

            StringWriter sw = new StringWriter(sb);

            XmlTextWriter formatter = new XmlTextWriter(sw);

            formatter.Indentation = 1;
            formatter.IndentChar = '\t';
            formatter.Formatting = Formatting.Indented; //格式标签

            root.WriteContentTo(formatter);

            String sPath = projectConfig.Path + @"\" + projectConfig.Name + @"\" + projectConfig.Name + Constants.PROJECT_SUFFIX;
            File.WriteAllText(sPath, sb.ToString());
        }

        /// <summary>
        /// Loads the file with XmlResolver set to null, so no external DTD or entity is fetched. A
        /// missing path or name element makes SelectSingleNode return null, and the InnerText
        /// access then throws. A missing or empty mode gives DataMode 0, and a non-numeric one
        /// makes Convert.ToInt16 throw.
        /// </summary>
        public static ExpProjectConfig ParseConfigFile(String configFilePath)
        {
            ExpProjectConfig projectConfig = new ExpProjectConfig();
            
            XmlDocument root = new XmlDocument();
            root.XmlResolver = null;
            root.Load(configFilePath);
            int nPos=-1;
            
            XmlNode xn = root.SelectSingleNode("project");
          
            projectConfig.PrjFullPath = configFilePath;
            projectConfig.Path = xn.SelectSingleNode("path").InnerText;
            projectConfig.Name = xn.SelectSingleNode("name").InnerText;

            if (xn.SelectSingleNode("mode")!=null)
                {
                String sTest=xn.SelectSingleNode("mode").InnerText;
                int nTest = sTest.Length;
                if (nTest == 0)
                {
                    projectConfig.DataMode = 0;
                    
                }
                else
                {
                    projectConfig.DataMode = Convert.ToInt16(xn.SelectSingleNode("mode").InnerText);
                }
                
                }
            else
                {
                projectConfig.DataMode = 0;
                }

            
            // PrjFolder is the directory of the file actually opened, which can differ from the
            // stored path. If there is no backslash after index 0, PrjFolder is left unset.
            nPos=configFilePath.LastIndexOf('\\');
            if(nPos>0)
            {
              String path = configFilePath.Substring(0, nPos);
              projectConfig.PrjFolder = path;
            }
            
            
            return projectConfig;
             
        }

        public static void InitPattenDirectory(ExpProjectConfig projectConfig)
        {
            // Builds Path\Name\PATTEN_DIRECTORY, inside the same project folder that
            // CreateConfigFile writes into.
            string sPath = projectConfig.Path + @"\" + projectConfig.Name + @"\" + Constants.PATTEN_DIRECTORY;
            CEDirectory.CreateDirectory(sPath);
        }
    }
}
