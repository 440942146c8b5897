/*
 * Builds a fault-tree analysis report as one RTF document and shows it in the form's read-only
 * rich text box, with an option to save its text to a file. The caller fills the public flags and
 * counts and hands over result tables through the Set methods before the form is shown, because
 * the Load handler reads all of them in one pass. ResultForm_Load chooses between a full report
 * and a masked one, either by comparing a decrypted pair of stored strings or by m_nState, and
 * after a successful comparison it records the code in an XML file below the startup folder.
 * InsertResult then appends sections in a fixed order (header, cut sets, quantitative results,
 * simulation results), and each helper numbers its section through a counter passed by ref.
 * Masking hides most of each value behind '?' characters, and ToUnicodeRtf rewrites every
 * non-ASCII character as an RTF Unicode escape before the text reaches the control.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Alrerel.Graph;
using pledit.CommonUse;
using System.Security;
using System.Text;
using System.Security.Cryptography;

namespace pledit.CaseForm
{
    public partial class ResultForm : Form
    {
        /// <summary>
        /// Cell width in twips, read only by the curve table in GetSimuMTBFAndCurveStr; every other
        /// table uses the nCellWidth argument instead. InsertResult overwrites it with (width / 3)
        /// * 15 when AutoSize is true, so the starting value of 1000 is kept only when that flag is
        /// false.
        /// </summary>
        public int m_nCellWidth = 1000;
        public ResultForm()
        {
            // InitializeComponent hooks ResultForm_Load and OnResultResize, so every public field
            // and Set method the report reads has to be filled after construction and before the
            // form is shown; Load builds the whole report from them in one pass.
            InitializeComponent();
        }
        #region 修改工程中记录的服务辅助文件数据

        /**
        * @brief 更新记录提取码的文件
        * @param [in]  sPrjName    工程名称
        * @param [in]  sModelName  工程中故障树分析模型名称
        * @param [in]  sExtractCode  提取码
        * @return 无
        */
        private void UpdateAuxExtractCodeFiles(string sPrjName, string sModelName, string sExtractCode)
        {
            // The auxiliary file sits at a fixed path below the executable's folder, joined with
            // backslashes, so its location follows wherever the program is started from.
            string temp = Application.StartupPath;

            string tempDir = temp + "\\examples\\poweroff\\auxfiles";
            string strFile = tempDir + "\\prj_serv_aux.data";

            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            // With no resolver set, Load does not fetch DTDs or other external resources that the
            // file refers to.
            xmlDoc.XmlResolver = null;
            System.Xml.XmlNode xmlNodeProject = null, xmlNodeModel, xmlNodeRoot;
            System.Xml.XmlElement xmlElmt;
            System.Xml.XmlNodeList xmlNodeList;
            string sProjName, sCurrModelName;

            // The three flags record how far the search got (matching project, matching model
            // inside it, identical code inside that model), and the append step at the end picks
            // its branch from them.
            bool bFoundProject = false;
            bool bFoundModel = false;
            bool bFoundExtractCodeData = false;

            // First use: there is no file yet, so the whole Data/Project/Model/ExtCode chain is
            // built for this project and model, saved, and the search below is skipped.
            if (!System.IO.File.Exists(strFile))
            {
                xmlElmt = (System.Xml.XmlElement)xmlDoc.AppendChild(xmlDoc.CreateElement("Data"));
                xmlNodeProject = xmlElmt.AppendChild(xmlDoc.CreateElement("Project"));
                xmlElmt = (System.Xml.XmlElement)xmlNodeProject;

                xmlElmt.SetAttribute("Name", sPrjName);

                xmlNodeModel = xmlElmt.AppendChild(xmlDoc.CreateElement("Model"));

                xmlElmt = (System.Xml.XmlElement)xmlNodeModel;

                xmlElmt.SetAttribute("Name", sModelName);
                xmlElmt.AppendChild(xmlDoc.CreateElement("ExtCode")).InnerText = sExtractCode;

                xmlDoc.Save(strFile);
                return;
            }

            // Data is expected as the document element; xmlNodeRoot starts there so that, when no
            // project matches, the new Project element is appended directly under it.
            xmlDoc.Load(strFile);
            xmlNodeRoot = xmlDoc.SelectSingleNode("Data");

            xmlElmt = (System.Xml.XmlElement)xmlNodeRoot;
            xmlNodeList = xmlElmt.ChildNodes;
            // 顶节点下子节点循环，查找工程节点
            foreach (System.Xml.XmlNode tempNode in xmlNodeList)
            {
                xmlElmt = (System.Xml.XmlElement)tempNode;
                sProjName = xmlElmt.GetAttribute("Name");
                // Only the first Project element whose Name attribute matches exactly is used;
                // later elements with the same name are never looked at.
                if (sProjName == sPrjName)
                {
                    xmlNodeProject = tempNode;
                    bFoundProject = true;
                    break;
                }
            }
            // 若找到工程文件节点，则继续查找模型节点
            if (bFoundProject)
            {
                // xmlNodeRoot moves to the project, so a missing model is appended under this
                // project rather than under Data.
                xmlNodeRoot = xmlNodeProject;
                xmlNodeList = xmlNodeProject.ChildNodes;

                string sExtCode; // 提取码服务文本
                // 工程节点下子节点循环，查找模型节点
                foreach (System.Xml.XmlNode tempNode in xmlNodeList)
                {
                    xmlElmt = (System.Xml.XmlElement)tempNode;
                    sCurrModelName = xmlElmt.GetAttribute("Name");
                    // Model names compare case-sensitively; on a match xmlNodeRoot moves again, to
                    // the model, which is where a new code would be appended.
                    if (sModelName == sCurrModelName)
                    {
                        xmlNodeModel = tempNode;
                        bFoundModel = true;
                        xmlNodeRoot = xmlNodeModel;
                        xmlNodeList = xmlNodeModel.ChildNodes;
                        // 如果找到模型节点，则在其下遍历其服务，并查找有无重复服务
                        foreach (System.Xml.XmlNode subNode in xmlNodeList)
                        {
                            // Every child of the model is compared by its inner text, whatever its
                            // element name, so a code already stored under any child counts as
                            // present and is not added a second time.
                            sExtCode = subNode.InnerText;
                            if (sExtCode == sExtractCode)
                            {
                                bFoundExtractCodeData = true;
                                break;
                            }
                        }
                        // Leaves the model loop after the first matching model, whether or not the
                        // code was found inside it.
                        break;
                    }
                }
            }

            // Nothing is appended when the code already exists. Otherwise the deepest node found
            // decides: a matched model gets one more child holding the code, a matched project
            // gets a new Model carrying the code, and with neither a new Project and Model are
            // built under Data.
            if (!bFoundExtractCodeData)
            {
                xmlElmt = (System.Xml.XmlElement)xmlNodeRoot;
                if (bFoundModel)
                {
                    xmlElmt.AppendChild(xmlDoc.CreateElement("ExtCode")).InnerText = sExtractCode;
                }
                else if (bFoundProject)
                {
                    xmlNodeModel = xmlElmt.AppendChild(xmlDoc.CreateElement("Model"));
                    xmlElmt = (System.Xml.XmlElement)xmlNodeModel;
                    xmlElmt.SetAttribute("Name", sModelName);
                    xmlElmt.AppendChild(xmlDoc.CreateElement("ExtCode")).InnerText = sExtractCode;
                }
                else
                {
                    xmlNodeProject = xmlElmt.AppendChild(xmlDoc.CreateElement("Project"));
                    xmlElmt = (System.Xml.XmlElement)xmlNodeProject;
                    xmlElmt.SetAttribute("Name", sPrjName);

                    xmlNodeModel = xmlElmt.AppendChild(xmlDoc.CreateElement("Model"));
                    xmlElmt = (System.Xml.XmlElement)xmlNodeModel;
                    xmlElmt.SetAttribute("Name", sModelName);
                    xmlElmt.AppendChild(xmlDoc.CreateElement("Serv")).InnerText = sExtractCode;
                }
            }

            // The file is written back in every case that reaches here, including when the code
            // was already present and the document was not changed.
            xmlDoc.Save(strFile);
        }
        #endregion

        /// <summary>
        /// 强制修改提示信息
        /// </summary>
        private void ResultForm_Load(object sender, EventArgs e)
        {
            // Lengths of the two stored strings checked below; m_sP4 and m_sP7 receive the s8 and
            // s5 arguments of SetParamerters.
            int nLen = m_sP4.Length;
            int nLen1 = m_sP7.Length;

            // Two gates decide between a full and a masked report: when m_nAnlyProcStyle is 0 the
            // decrypted pair of strings decides, but only for m_nResultStyle 1; for any other
            // analysis style m_nState alone decides.
            if (m_nAnlyProcStyle == 0)
            {
                if (m_nResultStyle == 1)
                {
                    // Both strings must be non-empty before decrypting; if either is empty the
                    // report goes straight to the masked preview with a warning title.
                    if ((nLen > 0) && (nLen1 > 0))
                    {
                        // Decrypt3Des turns any decryption failure into an empty string, which
                        // then goes through the same length and content checks as a real result.
                        string sTestOptainProjCode = Decrypt3Des(m_sP4, "<TEST_SERV_KEY>", CipherMode.ECB, "<IV>");
                        string sEncodeServ = Decrypt3Des(m_sP7, "<SERV_KEY>", CipherMode.ECB, "<IV>");

                        nLen = sTestOptainProjCode.Length;
                        nLen1 = sEncodeServ.Length;

                        // The two decrypted strings must be the same length; the rotation below
                        // also needs at least five characters for its Substring calls.
                        if (nLen == nLen1)
                        {
                            // Rotates the decrypted m_sP7 text left by five characters before
                            // comparing it with the decrypted m_sP4 text; for example ABCDEFGH
                            // becomes FGHABCDE.
                            string sActualEncodeServ = sEncodeServ.Substring(5, nLen - 5) +
                                                        sEncodeServ.Substring(0, 5);

                            if (sActualEncodeServ == sTestOptainProjCode)
                            {
                                // On a match the report is built without masking first, and
                                // afterwards the still-encrypted m_sP7 string is recorded against
                                // the current project and model names in the auxiliary XML file.
                                lbResultStyle.Text = "故障树分析报告";
                                InsertResult(3, 2, true, false);
                                UpdateAuxExtractCodeFiles(m_sPrjName, m_sFtaModelName, m_sP7);
                                return;
                            }
                            else
                            {
                                // A content mismatch keeps the report visible but masks its
                                // numbers and marks the title as a preview.
                                lbResultStyle.Text = "故障树分析报告（服务提取码不正确,预览!）";
                                InsertResult(3, 2, true, true);
                                return;
                            }
                        }
                        else
                        {
                            // A length mismatch is treated the same as a content mismatch: masked
                            // report and preview title.
                            lbResultStyle.Text = "故障树分析报告（服务提取码不正确,预览!）";
                            InsertResult(3, 2, true, true);
                            return;
                        }
                    }
                    else
                    {
                        lbResultStyle.Text = "故障树分析报告（服务提取码不正确,预览）";
                        InsertResult(3, 2, true, true);
                        return;
                    }
                }
                else
                {
                    // Other result styles keep the designer's preview title and get the masked
                    // report, with no code check at all.
                    InsertResult(3, 2, true, true);
                }
            }
            else
            {
                // For non-zero analysis styles, m_nState equal to 1 is the only value that gives
                // the unmasked report; any other value masks it and points to the full version in
                // the title.
                if (m_nState == 1)
                {
                    lbResultStyle.Text = "故障树分析报告";
                    InsertResult(3, 2, true, false);
                }
                else
                {
                    lbResultStyle.Text = "故障树分析报告预览（正式版或者《自助服务》可查看完整报告）";
                    InsertResult(3, 2, true, true);
                }
            }
        }

        #region 成员变量
        /// <summary>
        /// Eleven strings filled by SetParamerters; within this form only m_sP4 and m_sP7 are read,
        /// by ResultForm_Load.
        /// </summary>
        private string m_sP1 = "";
        private string m_sP2 = "";
        private string m_sP3 = "";
        private string m_sP4 = "";
        private string m_sP5 = "";
        private string m_sP6 = "";
        private string m_sP7 = "";
        private string m_sP8 = "";
        private string m_sP9 = "";
        private string m_sP10 = "";
        private string m_sP11 = "";
        #endregion
        #region 公共函数
        /// <summary>
        /// 设置参数
        /// </summary>
        public void SetParamerters(string s1, string s2, string s3, string s4,
                string s5, string s6, string s7, string s8,
                string s9, string s10, string s11, string s12)
        {
            // Arguments are stored in reverse order: s11 goes to m_sP1 and s1 to m_sP11, so s8
            // ends up in m_sP4 and s5 in m_sP7, the two values the Load check uses.
            m_sP1 = s11;
            m_sP2 = s10;
            m_sP3 = s9;
            m_sP4 = s8;
            m_sP5 = s7;
            m_sP6 = s6;
            m_sP7 = s5;
            m_sP8 = s4;
            m_sP9 = s3;
            m_sP10 = s2;
            m_sP11 = s1;
        }
        /// <summary>
        /// 设置最小割集数据列表
        /// </summary>
        public void SetAllCutsetDataList(List<YtCutSetData> ltAllCutsetDataList)
        {
            // Keeps a reference to the caller's list rather than a copy; InsertResult reads it
            // later, and a list left null simply produces no cut set rows.
            m_ltAllCutsetDataList = ltAllCutsetDataList;
        }

        #region 文本解密
        /// <summary>
        /// 使用3DES的方式进行解密
        /// </summary>
        /// <param name="aStrString">需要解密的字符串</param>
        /// <param name="aStrKey">加密的Key值</param>
        /// <returns></returns>
        public static string Decrypt3Des(string aStrString, string aStrKey, CipherMode mode = CipherMode.ECB, string iv = "12345678")
        {
            // Any exception inside, such as invalid Base64, a key whose UTF-8 bytes are not a
            // valid Triple DES key length of 16 or 24 bytes, or padding that does not check out,
            // is caught, so callers only ever see string.Empty for a failure.
            try
            {
                //指定加密的运算模式

                //8.获取或设置加密算法的初始化向量 IV
                // 注意：知道使用这种运算模式的人就知道，init vector 的长度是 8， 所以必须是8

                TripleDESCryptoServiceProvider DES = new TripleDESCryptoServiceProvider();
                //取得3DES加密的KEY
                DES.Key = System.Text.Encoding.UTF8.GetBytes(aStrKey);
                // In ECB mode the IV is not used, so the iv argument only matters when CBC is
                // requested; ResultForm_Load passes ECB.
                DES.Mode = mode;
                // TransformFinalBlock strips PKCS7 padding from the last block; data padded
                // another way fails there and lands in the catch.
                DES.Padding = PaddingMode.PKCS7;
                if (mode == CipherMode.CBC)
                {
                    DES.IV = System.Text.Encoding.UTF8.GetBytes(iv);
                }
                ICryptoTransform DESEncrypt = DES.CreateDecryptor();
                string sOutString = "";
                // The input must be Base64 text of the cipher bytes; the decrypted bytes are read
                // back as UTF-8 text.
                byte[] Buffer = System.Convert.FromBase64String(aStrString);
                //得到解密字符串
                sOutString = System.Text.Encoding.UTF8.GetString(DESEncrypt.TransformFinalBlock(Buffer, 0, Buffer.Length));
                return sOutString;
            }
            catch (Exception ex)
            {
                return string.Empty;
            }
        }

        #endregion
        /// <summary>
        /// 得到底事件节点列表
        /// </summary>
        /// <returns> 节点列表 </returns>
        private List<Node> GetAllBotEventNodeList()
        {
            // Stays empty when no workspace qualifies, so callers get an empty list rather than
            // null.
            List<Node> ltAllBotEvetnNodeList = new List<Node>();

            string sCurrActiveTreeName = ProjectInfo.Instance.m_sCurrActivedTreeName;
            foreach (WorkspaceForm wsForm in ProjectInfo.Instance.workspaceList)
            {
                // A workspace qualifies if it is active or its caption equals the current tree
                // name; when several qualify, the last one in workspaceList wins because each
                // match overwrites the result.
                if ((wsForm.IsActivated) || (sCurrActiveTreeName == wsForm.Text))
                {
                    ltAllBotEvetnNodeList = wsForm.GetAllBottomEventList();
                }
            }

            return ltAllBotEvetnNodeList;
        }
        /// <summary>
        /// 判断在产生定量分析阶段是否需要补全概率未重要度数证表
        /// </summary>
        /// <returns> True 需要补全 False 不需要补全 </returns>
        private bool IfNeedMakeupMiddleEventProbImpoRate()
        {
            // Compares how many events have a probability importance value with how many distinct
            // bottom event names the active tree has. For example 6 distinct names against 5
            // entries returns true, which lets GetProbRateStr list entries found in
            // m_htMiddleEvetnList; false drops those entries from the table.
            bool bNeedMakeupMiddleEventProbImpo = false;

            int nProbImpoCount = 0;
            List<Node> ltAllBotEvetnNodeList = GetAllBotEventNodeList();
            Hashtable htAllBotEventNameList = new Hashtable();

            // The absolute list is counted when it is requested, otherwise the relative one, so
            // m_htRelProbImpoList must be set whenever m_bGetProbRate is false.
            if (m_bGetProbRate)
            {
                nProbImpoCount = m_htProbImpoList.Count;
            }
            else
            {
                nProbImpoCount = m_htRelProbImpoList.Count;
            }

            // Names go into a Hashtable so that several nodes sharing one name are counted once.
            foreach (Node node in ltAllBotEvetnNodeList)
            {
                if (!htAllBotEventNameList.ContainsKey(node.Text))
                {
                    htAllBotEventNameList.Add(node.Text, 1);
                }
            }
            int nAllBotEventCount = htAllBotEventNameList.Count;
            if (nProbImpoCount < nAllBotEventCount)
            {
                bNeedMakeupMiddleEventProbImpo = true;
            }

            return bNeedMakeupMiddleEventProbImpo;
        }
        /// <summary>
        /// 得到底事件概率重要度相对概率重要度字符串
        /// </summary>
        private StringBuilder GetProbRateStr(int nCellWidth, bool bMask, ref int nQuantiAnlyIndex)
        {
            StringBuilder buffer = new StringBuilder();
            string sThemeLineStr = "", sThemeLineStr2, sProbImpoStr;
            string sProbImpo = "", sRelProbImpo = "";
            // Computed once per table; for every key that is also in m_htMiddleEvetnList it
            // decides whether that row is shown with a note or dropped.
            bool bMiddleEvent = IfNeedMakeupMiddleEventProbImpoRate();
            bool bDo = false;
            int nActualIndex = 0;
            bool bVirtualEvent = false;

            #region 标题
            // The section number comes from the caller's running counter and is advanced through
            // ref, so the next quantitative section continues the numbering.
            buffer.Append("\\par");
            string sIndex = System.Convert.ToString(nQuantiAnlyIndex);
            nQuantiAnlyIndex++;
            buffer.Append("(" + sIndex + ")定量分析----概率重要度列表" + "\\par");
            buffer.Append("\\trowd\\intbl" + "\\kerning2\\f1\\fs20 ");
            // Five right-hand cell boundaries in twips: with nCellWidth 2220 they fall at 555,
            // 4440, 6660, 8880 and 11100, a narrow serial column followed by wider ones.
            buffer.Append("\\cellx" + (nCellWidth / 4).ToString());
            buffer.Append("\\cellx" + (nCellWidth * 2).ToString());
            buffer.Append("\\cellx" + (nCellWidth * 3).ToString());
            buffer.Append("\\cellx" + (nCellWidth * 4).ToString());
            buffer.Append("\\cellx" + (nCellWidth * 5).ToString());
            // The header follows the two flags; InsertResult only builds this table when at least
            // one of them is set, so a header row is written.
            if (m_bGetProbRate && m_bGetRelProbRate)
            {
                buffer.Append("序号" + "\\cell " + "底事件" + "\\cell " + "概率重要度" + "\\cell " + "相对概率重要度" + "\\cell " + "备注" + "\\cell " + "\\row");
            }
            else if (m_bGetProbRate)
            {
                buffer.Append("序号" + "\\cell " + "底事件" + "\\cell " + "概率重要度" + "\\cell " + "备注" + "\\cell " + "\\row");
            }
            else if (m_bGetRelProbRate)
            {
                buffer.Append("序号" + "\\cell " + "底事件" + "\\cell " + "相对概率重要度" + "\\cell " + "备注" + "\\cell " + "\\row");
            }
            #endregion
            // Rows follow the key order of m_htProbImpoList, which a Hashtable does not sort, even
            // when only the relative value is shown; the relative table is looked up by these same
            // keys.
            foreach (string sEventName in m_htProbImpoList.Keys)
            {
                // 如果底事件不是虚底事件,则继续显示概率重要度列表
                bVirtualEvent = IfVirtualNode(sEventName);
                // Virtual bottom events produce no row and use up no serial number, because
                // nActualIndex only advances when a row is appended.
                if (!bVirtualEvent)
                {
                    sThemeLineStr2 = "\\intbl\\kerning2\\f1\\fs18 ";
                    // bDo records whether this key produced a row; it starts false so a middle
                    // event dropped below leaves the serial number unchanged.
                    bDo = false;
                    // 只对第一个处理
                    if (nActualIndex == 0)
                    {
                        // 保存概率重要度和相对概率重要度字符串
                        if (m_bGetProbRate)
                        {
                            // The first shown row, picked by nActualIndex rather than by key
                            // position, is only partly masked (one significant digit hidden);
                            // later rows keep just their last character.
                            sProbImpo = System.Convert.ToString(m_htProbImpoList[sEventName]);
                        }
                        if (m_bGetRelProbRate)
                        {
                            sRelProbImpo = System.Convert.ToString(m_htRelProbImpoList[sEventName]);
                        }
                        // 若以保护模式进行输出，则将第一个底事件的概率重要度显示的部分进行掩盖
                        if (bMask)
                        {
                            // Both strings are masked here whatever the flags; an unrequested
                            // empty string becomes ??? but never reaches the row, which only uses
                            // requested values.
                            sProbImpo = GetPartMaskNumberStr(sProbImpo);
                            sRelProbImpo = GetPartMaskNumberStr(sRelProbImpo);
                        }
                        // A key that is also a middle event gets a note in the last cell, but only
                        // when bMiddleEvent is true; otherwise bDo stays false and the key is
                        // skipped.
                        if (m_htMiddleEvetnList.ContainsKey(sEventName))
                        {
                            if (bMiddleEvent)
                            {
                                if (m_bGetProbRate && m_bGetRelProbRate)
                                {
                                    sThemeLineStr = sThemeLineStr2 + System.Convert.ToString(nActualIndex + 1) + "\\cell " + sEventName + "\\cell " + sProbImpo + "\\cell " + sRelProbImpo + "\\cell " + "中间事件(可独立分析) " + "\\cell " + "\\row";
                                }
                                else if (m_bGetProbRate)
                                {
                                    sThemeLineStr = sThemeLineStr2 + System.Convert.ToString(nActualIndex + 1) + "\\cell " + sEventName + "\\cell " + sProbImpo + "\\cell " + " 中间事件(可独立分析) " + "\\cell " + "\\row";
                                }
                                else
                                {
                                    sThemeLineStr = sThemeLineStr2 + System.Convert.ToString(nActualIndex + 1) + "\\cell " + sEventName + "\\cell " + sRelProbImpo + "\\cell " + " 中间事件(可独立分析) " + "\\cell " + "\\row";
                                }
                                bDo = true;
                            }
                        }
                        else
                        {
                            // 构造主题行
                            if (m_bGetProbRate && m_bGetRelProbRate)
                            {
                                sThemeLineStr = sThemeLineStr2 + System.Convert.ToString(nActualIndex + 1) + "\\cell " + sEventName + "\\cell " + sProbImpo + "\\cell " + sRelProbImpo + "\\cell " + "\\row";
                            }
                            else if (m_bGetProbRate)
                            {
                                sThemeLineStr = sThemeLineStr2 + System.Convert.ToString(nActualIndex + 1) + "\\cell " + sEventName + "\\cell " + sProbImpo + "\\cell " + " " + "\\row";
                            }
                            else
                            {
                                sThemeLineStr = sThemeLineStr2 + System.Convert.ToString(nActualIndex + 1) + "\\cell " + sEventName + "\\cell " + sRelProbImpo + "\\cell " + " " + "\\row";
                            }
                            bDo = true;
                        }
                    }
                    else
                    {
                        if (m_bGetProbRate)
                        {
                            // Later rows: each requested value is cut down to ??? plus its last
                            // character, so 0.00345 is shown as ???5.
                            sProbImpo = System.Convert.ToString(m_htProbImpoList[sEventName]);
                            // 若以保护模式进行输出，则将概率重要度进行掩盖
                            if (bMask)
                            {
                                sProbImpo = GetMaskNumberStr(sProbImpo);
                            }
                        }
                        if (m_bGetRelProbRate)
                        {
                            sRelProbImpo = System.Convert.ToString(m_htRelProbImpoList[sEventName]);
                            // 若以保护模式进行输出，则将相对概率重要度进行掩盖
                            if (bMask)
                            {
                                sRelProbImpo = GetMaskNumberStr(sRelProbImpo);
                            }
                        }
                        // Same middle-event rule as for the first row: noted when bMiddleEvent
                        // holds, skipped otherwise.
                        if (m_htMiddleEvetnList.ContainsKey(sEventName))
                        {
                            if (bMiddleEvent)
                            {
                                if (m_bGetProbRate && m_bGetRelProbRate)
                                {
                                    sThemeLineStr = sThemeLineStr2 + System.Convert.ToString(nActualIndex + 1) + "\\cell " + sEventName + "\\cell " + sProbImpo + "\\cell " + sRelProbImpo + "\\cell " + "中间事件(可独立分析) " + "\\cell " + "\\row";
                                }
                                else if (m_bGetProbRate)
                                {
                                    sThemeLineStr = sThemeLineStr2 + System.Convert.ToString(nActualIndex + 1) + "\\cell " + sEventName + "\\cell " + sProbImpo + "\\cell " + " 中间事件(可独立分析) " + "\\cell " + "\\row";
                                }
                                else
                                {
                                    sThemeLineStr = sThemeLineStr2 + System.Convert.ToString(nActualIndex + 1) + "\\cell " + sEventName + "\\cell " + sRelProbImpo + "\\cell " + " 中间事件(可独立分析) " + "\\cell " + "\\row";
                                }
                                bDo = true;
                            }
                        }
                        else
                        {
                            // 构造主题行
                            if (m_bGetProbRate && m_bGetRelProbRate)
                            {
                                sThemeLineStr = sThemeLineStr2 + System.Convert.ToString(nActualIndex + 1) + "\\cell " + sEventName + "\\cell " + sProbImpo + "\\cell " + sRelProbImpo + "\\cell " + "\\row";
                            }
                            else if (m_bGetProbRate)
                            {
                                sThemeLineStr = sThemeLineStr2 + System.Convert.ToString(nActualIndex + 1) + "\\cell " + sEventName + "\\cell " + sProbImpo + "\\cell " + " " + "\\row";
                            }
                            else
                            {
                                sThemeLineStr = sThemeLineStr2 + System.Convert.ToString(nActualIndex + 1) + "\\cell " + sEventName + "\\cell " + sRelProbImpo + "\\cell " + " " + "\\row";
                            }
                            bDo = true;
                        }
                    }
                    // Only appended rows advance nActualIndex, keeping serial numbers contiguous
                    // after skipped events.
                    if (bDo)
                    {
                        buffer.Append(sThemeLineStr);
                        nActualIndex++;
                    }
                }
            }

            // \pard ends the table rows so that following text is laid out as ordinary paragraphs.
            buffer.Append("\\pard");
            return buffer;
        }
        /// <summary>
        /// 得到仿真底事件概率重要度相对概率重要度字符串
        /// </summary>
        private StringBuilder GetSimuProbRateStr(int nCellWidth, bool bMask, ref int nSimuAnlyIndex)
        {
            StringBuilder buffer = new StringBuilder();
            string sThemeLineStr, sThemeLineStr2, sProbImpoStr;
            string sProbImpo = "", sRelProbImpo = "";
            int nCount = 0;

            buffer.Append("\\par");
            string sIndex = System.Convert.ToString(nSimuAnlyIndex);
            nSimuAnlyIndex++;
            // Numbered from the simulation counter, which InsertResult passes as nSimuAnlyIndex,
            // not from the quantitative one.
            buffer.Append("(" + sIndex + ")仿真----概率重要度" + "\\par");
            string sSimuCount = "    仿真次数：" + m_nSimuProbCount.ToString() + "\\par";
            buffer.Append(sSimuCount);
            buffer.Append("\\trowd\\intbl" + "\\kerning2\\f1\\fs20 ");
            buffer.Append("\\cellx" + (nCellWidth / 4).ToString());
            buffer.Append("\\cellx" + (nCellWidth * 2).ToString());
            buffer.Append("\\cellx" + (nCellWidth * 3).ToString());
            buffer.Append("\\cellx" + (nCellWidth * 4).ToString());
            buffer.Append("\\cellx" + (nCellWidth * 5).ToString());
            if (m_bSimuProbImpoRate && m_bSimuRelProbImpoRate)
            {
                buffer.Append("序号" + "\\cell " + "底事件" + "\\cell " + "概率重要度" + "\\cell " + "相对概率重要度" + "\\cell " + "备注" + "\\cell " + "\\row");
            }
            else if (m_bSimuProbImpoRate)
            {
                buffer.Append("序号" + "\\cell " + "底事件" + "\\cell " + "概率重要度" + "\\cell " + "备注" + "\\cell " + "\\row");
            }
            else if (m_bSimuRelProbImpoRate)
            {
                buffer.Append("序号" + "\\cell " + "底事件" + "\\cell " + "相对概率重要度" + "\\cell " + "备注" + "\\cell " + "\\row");
            }

            // Every key of m_htSimuProbImpoList yields one row: there is no virtual or
            // middle-event filtering here, and the relative list is looked up by the same keys, so
            // a key missing there gives null and Convert.ToString makes it an empty cell.
            foreach (string sEventName in m_htSimuProbImpoList.Keys)
            {
                sThemeLineStr2 = "\\intbl\\kerning2\\f1\\fs18 ";
                // 只对第一个处理
                if (nCount == 0)
                {
                    // 保存概率重要度和相对概率重要度字符串
                    if (m_bSimuProbImpoRate)
                    {
                        sProbImpo = System.Convert.ToString(m_htSimuProbImpoList[sEventName]);
                        // 若以保护模式进行输出，则将第一个底事件的概率重要度显示的部分进行掩盖
                        if (bMask)
                        {
                            sProbImpo = GetPartMaskNumberStr(sProbImpo);
                        }
                    }
                    if (m_bSimuRelProbImpoRate)
                    {
                        sRelProbImpo = System.Convert.ToString(m_htSimuRelProbImpoList[sEventName]);
                        // 若以保护模式进行输出，则将第一个底事件的相对概率重要度显示的部分进行掩盖
                        if (bMask)
                        {
                            sRelProbImpo = GetPartMaskNumberStr(sRelProbImpo);
                        }
                    }
                    // 若以保护模式进行输出，则将第一个底事件的概率重要度显示的部分进行掩盖
                    if (bMask)
                    {
                        // With bMask the first row's values pass through GetPartMaskNumberStr a
                        // second time, so two significant digits are hidden: 0.00345 becomes
                        // 0.00?45 and then 0.00??5, because '?' is not a digit from 1 to 9.
                        sProbImpo = GetPartMaskNumberStr(sProbImpo);
                        sRelProbImpo = GetPartMaskNumberStr(sRelProbImpo);
                    }
                    // 构造主题行
                    if (m_bSimuProbImpoRate && m_bSimuRelProbImpoRate)
                    {
                        sThemeLineStr = sThemeLineStr2 + System.Convert.ToString(nCount + 1) + "\\cell " + sEventName + "\\cell " + sProbImpo + "\\cell " + sRelProbImpo + "\\cell " + "\\row";
                    }
                    else if (m_bSimuProbImpoRate)
                    {
                        sThemeLineStr = sThemeLineStr2 + System.Convert.ToString(nCount + 1) + "\\cell " + sEventName + "\\cell " + sProbImpo + "\\cell " + " " + "\\row";
                    }
                    else
                    {
                        sThemeLineStr = sThemeLineStr2 + System.Convert.ToString(nCount + 1) + "\\cell " + sEventName + "\\cell " + sRelProbImpo + "\\cell " + " " + "\\row";
                    }
                }
                else
                {
                    // 保存概率重要度和相对概率重要度字符串
                    if (m_bSimuProbImpoRate)
                    {
                        sProbImpo = System.Convert.ToString(m_htSimuProbImpoList[sEventName]);
                        // 若以保护模式进行输出，则将概率重要度进行掩盖
                        if (bMask)
                        {
                            sProbImpo = GetMaskNumberStr(sProbImpo);
                        }
                    }
                    if (m_bSimuRelProbImpoRate)
                    {
                        sRelProbImpo = System.Convert.ToString(m_htSimuRelProbImpoList[sEventName]);
                        // 若以保护模式进行输出，则将相对概率重要度进行掩盖
                        if (bMask)
                        {
                            sRelProbImpo = GetMaskNumberStr(sRelProbImpo);
                        }
                    }
                    // 构造主题行
                    if (m_bSimuProbImpoRate && m_bSimuRelProbImpoRate)
                    {
                        sThemeLineStr = sThemeLineStr2 + System.Convert.ToString(nCount + 1) + "\\cell " + sEventName + "\\cell " + sProbImpo + "\\cell " + sRelProbImpo + "\\cell " + "\\row";
                    }
                    else if (m_bSimuProbImpoRate)
                    {
                        sThemeLineStr = sThemeLineStr2 + System.Convert.ToString(nCount + 1) + "\\cell " + sEventName + "\\cell " + sProbImpo + "\\cell " + " " + "\\row";
                    }
                    else
                    {
                        sThemeLineStr = sThemeLineStr2 + System.Convert.ToString(nCount + 1) + "\\cell " + sEventName + "\\cell " + sRelProbImpo + "\\cell " + " " + "\\row";
                    }
                }
                // nCount advances for every key, so the first key in enumeration order is the one
                // that is only partly masked.
                buffer.Append(sThemeLineStr);
                nCount++;
            }

            buffer.Append("\\pard");
            return buffer;
        }
        /// <summary>
        /// 得到仿真顶事件的平均时间间隔字符串
        /// </summary>
        private StringBuilder GetSimuMTBFAndCurveStr(int nCellWidth, bool bMask, ref int nSimuAnlyIndex)
        {
            // Holds up to four optional subsections; each takes the next simulation number only
            // when it is actually written, so numbering stays contiguous.
            StringBuilder buffer = new StringBuilder();

            // An empty MTBF string means no top-event time result, and this subsection is left
            // out.
            if (m_sSimuTopEventMTBFStr != "")
            {
                buffer.Append("\\kerning2\\f1\\fs22\\par ");
                string sIndex = System.Convert.ToString(nSimuAnlyIndex);
                nSimuAnlyIndex++;
                buffer.Append("(" + sIndex + ")仿真---顶事件发生时间" + "\\par");
                string sTopEventName = "    事件名称：" + m_sTopEventName + "\\par";
                buffer.Append(sTopEventName);
                string sSimuCount = "    仿真次数：" + m_nSimuMTBFCount.ToString() + "\\par";
                buffer.Append(sSimuCount);
                string sProbStr;
                if (!bMask)
                {
                    sProbStr = "    发生时间：" + m_sSimuTopEventMTBFStr + "\\par";
                }
                else
                {
                    // Masked output keeps only the last character of the time text, as ??? plus
                    // that character.
                    string sMaskTime = GetMaskNumberStr(m_sSimuTopEventMTBFStr);
                    sProbStr = "    发生时间：" + sMaskTime + "\\par";
                }
                buffer.Append(sProbStr);
                buffer.Append("\\pard");
            }

            // The fault-rate subsection uses m_dSystemFaultRate formatted by
            // StrOper.GetNormalizedValStr, then masked the same way as the time value.
            if (m_bSimuSystemFaultRate)
            {
                buffer.Append("\\kerning2\\f1\\fs22\\par ");
                string sIndex = System.Convert.ToString(nSimuAnlyIndex);
                nSimuAnlyIndex++;
                buffer.Append("(" + sIndex + ")仿真---顶事件故障率" + "\\par");
                string sTopEventName = "    事件名称：" + m_sTopEventName + "\\par";
                buffer.Append(sTopEventName);
                string sSimuCount = "    仿真次数：" + m_nSimuMTBFCount.ToString() + "\\par";
                buffer.Append(sSimuCount);
                buffer.Append(sSimuCount);
                string sProbStr;
                string sOri = StrOper.GetNormalizedValStr(m_dSystemFaultRate);
                if (!bMask)
                {
                    sProbStr = "   故障率：" + sOri + "\\par";
                }
                else
                {
                    string sMaskRate = GetMaskNumberStr(sOri);
                    sProbStr = "   故障率：" + sMaskRate + "\\par";
                }
                buffer.Append(sProbStr);
                buffer.Append("\\pard");
            }

            if (m_bSimuCurve)
            {
                // The curve table needs at least one sample; with an empty m_ltSampleProbList
                // nothing is written, not even the title.
                int nCount = m_ltSampleProbList.Count;
                if (nCount > 0)
                {
                    buffer.Append("\\kerning2\\f1\\fs22\\par ");
                    string sIndex = System.Convert.ToString(nSimuAnlyIndex);
                    nSimuAnlyIndex++;
                    buffer.Append("(" + sIndex + ")仿真---不可靠度曲线（数据）" + "\\par");
                    string sTopEventName = "    仿真次数：" + m_nSimuMTBFCount.ToString() + "\\par";
                    buffer.Append(sTopEventName);

                    // Three columns sized from the m_nCellWidth field rather than the nCellWidth
                    // argument: with 3690 the boundaries fall at 922, 3690 and 7380 twips.
                    buffer.Append("\\trowd\\intbl" + "\\kerning2\\f1\\fs20 ");
                    buffer.Append("\\cellx" + (m_nCellWidth / 4).ToString());
                    buffer.Append("\\cellx" + m_nCellWidth.ToString());
                    buffer.Append("\\cellx" + (2 * m_nCellWidth).ToString());
                    buffer.Append("序号" + "\\cell " + "横坐标" + "\\cell " + "纵坐标" + "\\cell " + "\\row");
                    for (int i = 0; i < nCount; i++)
                    {
                        double dProb = m_ltSampleProbList[i];
                        string sProb = StrOper.GetNormalizedValStr(dProb);
                        // The first sample is partly masked and every later one keeps only its
                        // last character.
                        if (bMask)
                        {
                            if (i == 0)
                            {
                                sProb = GetPartMaskNumberStr(sProb);
                            }
                            else
                            {
                                sProb = GetMaskNumberStr(sProb);
                            }
                        }

                        string sThemeLineStr2 = "\\intbl\\kerning2\\f1\\fs18 ";
                        // Both the serial cell and the abscissa cell show i + 1, so the x value is
                        // the sample's position; its scale is given by the unit line after the
                        // table.
                        string sThemeLineStr = sThemeLineStr2 + System.Convert.ToString((i + 1)) + "\\cell " + System.Convert.ToString(i + 1) + "\\cell " + sProb + "\\cell " + "\\row";
                        buffer.Append(sThemeLineStr);
                    }
                    buffer.Append("\\pard");
                    string sUnit = "";
                    // Shortens the spacing text to its first non-zero decimal digit plus two more:
                    // 0.000123456 finds that digit at i = 5 and becomes 0.000123, so the unit line
                    // reads (1x0.000123). Text without a '.' (an integer, or a culture that writes
                    // a decimal comma) is used as is.
                    string sSpace = System.Convert.ToString(m_dXUnitSpace);
                    int nPos = sSpace.IndexOf('.');
                    if (nPos > 0)
                    {
                        int nSpaceLen = sSpace.Length;
                        int i = nPos + 1;
                        for (; i < nSpaceLen; i++)
                        {
                            if (sSpace[i] != '0')
                            {
                                break;
                            }
                        }
                        // Shortens only when more than three characters follow that position;
                        // 0.0125 (i = 3, length 6) stays whole.
                        if (i < nSpaceLen - 3)
                        {
                            sSpace = sSpace.Substring(0, i + 3);
                        }
                    }
                    sUnit += "(1x" + sSpace + ")";

                    buffer.Append("单位：" + sUnit);
                }
            }

            // Middle-event time table; every value must be a boxed double, because each is cast to
            // double before formatting.
            if (m_bSimuMiddleEventMTBF)
            {
                string sIndex = System.Convert.ToString(nSimuAnlyIndex);
                nSimuAnlyIndex++;
                buffer.Append("\\kerning2\\f1\\fs22\\par ");
                buffer.Append("(" + sIndex + ")仿真----中间事件发生时间" + "\\par");
                string sTopEventName = "    仿真次数：" + m_nSimuMTBFCount.ToString() + "\\par";
                buffer.Append(sTopEventName);

                buffer.Append("\\trowd\\intbl" + "\\kerning2\\f1\\fs20 ");
                // Four boundaries: with nCellWidth 2220 they fall at 555, 4440, 6660 and 11100,
                // leaving the remark column widest.
                buffer.Append("\\cellx" + (nCellWidth / 4).ToString());
                buffer.Append("\\cellx" + (nCellWidth * 2).ToString());
                buffer.Append("\\cellx" + (nCellWidth * 3).ToString());
                buffer.Append("\\cellx" + (nCellWidth * 5).ToString());
                buffer.Append("序号" + "\\cell " + "中间事件" + "\\cell " + "发生时间" + "\\cell " + " 备注" + "\\cell " + "\\row");
                int nCount = 0;
                // Hashtable enumeration order decides which event is the partly masked first row.
                foreach (string sEventName in m_htSimuMiddleEventHappenTimeList.Keys)
                {
                    string sThemeLineStr2 = "\\intbl\\kerning2\\f1\\fs18 ";
                    string sHappenTime = StrOper.GetNormalizedValStr((double)m_htSimuMiddleEventHappenTimeList[sEventName]);
                    if (nCount == 0)
                    {
                        if (bMask)
                        {
                            sHappenTime = GetPartMaskNumberStr(sHappenTime);
                        }
                    }
                    else
                    {
                        if (bMask)
                        {
                            sHappenTime = GetMaskNumberStr(sHappenTime);
                        }
                    }
                    string sThemeLineStr = sThemeLineStr2 + System.Convert.ToString(nCount + 1) + "\\cell " + sEventName + "\\cell " + sHappenTime + "\\cell " + " " + "\\row";
                    buffer.Append(sThemeLineStr);
                    nCount++;
                }
            }

            return buffer;
        }
        /// <summary>
        /// 得到仿真单元重要度模式重要度字符串
        /// </summary>
        private StringBuilder GetSimuUnitImpoRateStr(int nCellWidth, bool bMask, ref int nSimuAnlyIndex)
        {
            StringBuilder buffer = new StringBuilder();
            string sThemeLineStr, sThemeLineStr2, sProbImpoStr;
            string sUnitImpo = "", sPatternImpo = "";
            int nCount = 0;

            #region 标题
            // Same layout as the simulated probability table, but keyed by unit importance with an
            // optional pattern importance column.
            buffer.Append("\\par");
            string sIndex = System.Convert.ToString(nSimuAnlyIndex);
            nSimuAnlyIndex++;
            buffer.Append("(" + sIndex + ")仿真----单元重要度" + "\\par");
            string sSimuCount = "    仿真次数：" + m_nSimuProbCount.ToString() + "\\par";
            buffer.Append(sSimuCount);
            buffer.Append("\\trowd\\intbl" + "\\kerning2\\f1\\fs20 ");
            buffer.Append("\\cellx" + (nCellWidth / 4).ToString());
            buffer.Append("\\cellx" + (nCellWidth * 2).ToString());
            buffer.Append("\\cellx" + (nCellWidth * 3).ToString());
            buffer.Append("\\cellx" + (nCellWidth * 4).ToString());
            buffer.Append("\\cellx" + (nCellWidth * 5).ToString());
            // Header chosen by the two flags; InsertResult only calls this when at least one of
            // them is set.
            if (m_bSimuUnitImpoRate && m_bSimuPatternImpoRate)
            {
                buffer.Append("序号" + "\\cell " + "底事件" + "\\cell " + "单元重要度" + "\\cell " + "模式重要度" + "\\cell " + "备注" + "\\cell " + "\\row");
            }
            else if (m_bSimuUnitImpoRate)
            {
                buffer.Append("序号" + "\\cell " + "底事件" + "\\cell " + "单元重要度" + "\\cell " + "备注" + "\\cell " + "\\row");
            }
            else if (m_bSimuPatternImpoRate)
            {
                buffer.Append("序号" + "\\cell " + "底事件" + "\\cell " + "模式重要度" + "\\cell " + "备注" + "\\cell " + "\\row");
            }
            #endregion
            // Rows come from the unit importance keys; the pattern value is looked up by the same
            // key, and a key missing from m_htSimuPatternImpoList yields null, which
            // Convert.ToString turns into an empty cell.
            foreach (string sEventName in m_htSimuUnitImpoList.Keys)
            {
                sThemeLineStr2 = "\\intbl\\kerning2\\f1\\fs18 ";
                // 只对第一个处理
                if (nCount == 0)
                {
                    // 保存单元重要度和模式重要度字符串
                    if (m_bSimuUnitImpoRate)
                    {
                        sUnitImpo = System.Convert.ToString(m_htSimuUnitImpoList[sEventName]);
                        // 若以保护模式进行输出，则将第一个底事件的单元重要度显示的部分进行掩盖
                        if (bMask)
                        {
                            sUnitImpo = GetPartMaskNumberStr(sUnitImpo);
                        }
                    }
                    if (m_bSimuPatternImpoRate)
                    {
                        sPatternImpo = System.Convert.ToString(m_htSimuPatternImpoList[sEventName]);
                        // 若以保护模式进行输出，则将第一个底事件的模式重要度显示的部分进行掩盖
                        if (bMask)
                        {
                            sPatternImpo = GetPartMaskNumberStr(sPatternImpo);
                        }
                    }
                    // 若以保护模式进行输出，则将第一个底事件的重要度显示的部分进行掩盖
                    if (bMask)
                    {
                        // As in the simulated probability table, with bMask the first row passes
                        // through the partial mask twice and loses two significant digits.
                        sUnitImpo = GetPartMaskNumberStr(sUnitImpo);
                        sPatternImpo = GetPartMaskNumberStr(sPatternImpo);
                    }
                    // 构造主题行
                    if (m_bSimuUnitImpoRate && m_bSimuPatternImpoRate)
                    {
                        sThemeLineStr = sThemeLineStr2 + System.Convert.ToString(nCount + 1) + "\\cell " + sEventName + "\\cell " + sUnitImpo + "\\cell " + sPatternImpo + "\\cell " + "\\row";
                    }
                    else if (m_bSimuUnitImpoRate)
                    {
                        sThemeLineStr = sThemeLineStr2 + System.Convert.ToString(nCount + 1) + "\\cell " + sEventName + "\\cell " + sUnitImpo + "\\cell " + " " + "\\row";
                    }
                    else
                    {
                        sThemeLineStr = sThemeLineStr2 + System.Convert.ToString(nCount + 1) + "\\cell " + sEventName + "\\cell " + sPatternImpo + "\\cell " + " " + "\\row";
                    }
                }
                else
                {
                    // 保存单元重要度和模式重要度字符串
                    if (m_bSimuUnitImpoRate)
                    {
                        sUnitImpo = System.Convert.ToString(m_htSimuUnitImpoList[sEventName]);
                        // 若以保护模式进行输出，则将单元重要度进行掩盖
                        if (bMask)
                        {
                            sUnitImpo = GetMaskNumberStr(sUnitImpo);
                        }
                    }
                    if (m_bSimuPatternImpoRate)
                    {
                        sPatternImpo = System.Convert.ToString(m_htSimuPatternImpoList[sEventName]);
                        // 若以保护模式进行输出，则将模式重要度进行掩盖
                        if (bMask)
                        {
                            sPatternImpo = GetMaskNumberStr(sPatternImpo);
                        }
                    }
                    // 构造主题行
                    if (m_bSimuUnitImpoRate && m_bSimuPatternImpoRate)
                    {
                        sThemeLineStr = sThemeLineStr2 + System.Convert.ToString(nCount + 1) + "\\cell " + sEventName + "\\cell " + sUnitImpo + "\\cell " + sPatternImpo + "\\cell " + "\\row";
                    }
                    else if (m_bSimuUnitImpoRate)
                    {
                        sThemeLineStr = sThemeLineStr2 + System.Convert.ToString(nCount + 1) + "\\cell " + sEventName + "\\cell " + sUnitImpo + "\\cell " + " " + "\\row";
                    }
                    else
                    {
                        sThemeLineStr = sThemeLineStr2 + System.Convert.ToString(nCount + 1) + "\\cell " + sEventName + "\\cell " + sPatternImpo + "\\cell " + " " + "\\row";
                    }
                }
                buffer.Append(sThemeLineStr);
                // Counts every key, so serial numbers match the enumeration position exactly.
                nCount++;
            }

            buffer.Append("\\pard");
            return buffer;
        }

        /// <summary>
        /// 得到一个节点是否为虚拟节点
        /// </summary>
        private bool IfVirtualNode(string sEventName)
        {
            // Stays false when no workspace qualifies, so events are then treated as ordinary and
            // listed.
            bool bVirtualNode = false;

            string sCurrActiveTreeName = ProjectInfo.Instance.m_sCurrActivedTreeName;
            foreach (WorkspaceForm wsForm in ProjectInfo.Instance.workspaceList)
            {
                // Same workspace choice as GetAllBotEventNodeList: active or matching caption,
                // with the last qualifying workspace deciding.
                if ((wsForm.IsActivated) || (sCurrActiveTreeName == wsForm.Text))
                {
                    bVirtualNode = wsForm.IfVirtualNode(sEventName);
                }
            }
            return bVirtualNode;
        }
        /// <summary>
        /// 得到结构重要度字符串
        /// </summary>
        private StringBuilder GetStructImpoRateStr(int nCellWidth, bool bMask, ref int nQuantiAnlyIndex)
        {
            StringBuilder buffer = new StringBuilder();
            // 显示的索引
            string sIndex = System.Convert.ToString(nQuantiAnlyIndex);
            int nCount = 0;
            int nFlag = -1;
            bool bVirtualEvent = false;

            // 实际的索引
            nQuantiAnlyIndex++;
            buffer.Append("(" + sIndex + ")定量分析----结构重要度" + "\\par");
            buffer.Append("\\trowd\\intbl" + "\\kerning2\\f1\\fs20 ");
            // Four boundaries for the four header cells; with nCellWidth 2220 they fall at 555,
            // 4440, 6660 and 8880 twips.
            buffer.Append("\\cellx" + (nCellWidth / 4).ToString());
            buffer.Append("\\cellx" + (nCellWidth * 2).ToString());
            buffer.Append("\\cellx" + (nCellWidth * 3).ToString());
            buffer.Append("\\cellx" + (nCellWidth * 4).ToString());
            // A non-empty m_htStruEventSeqList switches the table to ranking mode: the third
            // column is titled as a rank and rows come from that list instead of
            // m_htStructImpoList.
            nFlag = m_htStruEventSeqList.Count;
            if (nFlag == 0)
            {
                buffer.Append("序号" + "\\cell " + "底事件" + "\\cell " + "结构重要度" + "\\cell " + "备注" + "\\cell " + "\\row");
            }
            else
            {
                buffer.Append("序号" + "\\cell " + "底事件" + "\\cell " + "结构重要度排名" + "\\cell " + "备注" + "\\cell " + "\\row");
            }

            // Count is never negative, so this branch is exactly the case of an empty ranking
            // list.
            if (nFlag <= 0)
            {
                // Default mode: every non-virtual event is listed, and events found in
                // m_htCondensedSonTreeProbList or m_htMiddleEvetnList get the independent-analysis
                // note in the last cell.
                if (!m_bUseStruProbPattern)
                {
                    foreach (string sEventName in m_htStructImpoList.Keys)
                    {
                        // 如果底事件不是虚底事件,则继续显示结构重要度列表
                        bVirtualEvent = IfVirtualNode(sEventName);
                        if (!bVirtualEvent)
                        {
                            string sThemeLineStr2 = "\\intbl\\kerning2\\f1\\fs18 ";
                            string sStructImpo = System.Convert.ToString(m_htStructImpoList[sEventName]);
                            // First listed row is partly masked, later ones reduced to ??? plus
                            // the last character; nCount only advances for written rows.
                            if (bMask)
                            {
                                if (nCount == 0)
                                {
                                    sStructImpo = GetPartMaskNumberStr(sStructImpo);
                                }
                                else
                                {
                                    sStructImpo = GetMaskNumberStr(sStructImpo);
                                }
                            }

                            string sThemeLineStr;
                            if (m_htCondensedSonTreeProbList.ContainsKey(sEventName))
                            {
                                sThemeLineStr = sThemeLineStr2 + System.Convert.ToString(nCount + 1) + "\\cell " + sEventName + "\\cell " + sStructImpo + "\\cell " + "中间事件(可独立分析) " + "\\cell " + "\\row";
                            }
                            else if (m_htMiddleEvetnList.ContainsKey(sEventName))
                            {
                                sThemeLineStr = sThemeLineStr2 + System.Convert.ToString(nCount + 1) + "\\cell " + sEventName + "\\cell " + sStructImpo + "\\cell " + "中间事件(可独立分析) " + "\\cell " + "\\row";
                            }
                            else
                            {
                                sThemeLineStr = sThemeLineStr2 + System.Convert.ToString(nCount + 1) + "\\cell " + sEventName + "\\cell " + sStructImpo + "\\cell " + "\\row";
                            }
                            buffer.Append(sThemeLineStr);
                            nCount++;
                        }
                    }
                }
                else
                {
                    // With m_bUseStruProbPattern set, middle events are dropped before the
                    // virtual-node check and no row carries a note.
                    foreach (string sEventName in m_htStructImpoList.Keys)
                    {
                        if (!m_htMiddleEvetnList.ContainsKey(sEventName))
                        {
                            // 如果底事件不是虚底事件,则继续显示结构重要度列表
                            bVirtualEvent = IfVirtualNode(sEventName);
                            if (!bVirtualEvent)
                            {
                                string sThemeLineStr2 = "\\intbl\\kerning2\\f1\\fs18 ";
                                string sStructImpo = System.Convert.ToString(m_htStructImpoList[sEventName]);
                                if (bMask)
                                {
                                    if (nCount == 0)
                                    {
                                        sStructImpo = GetPartMaskNumberStr(sStructImpo);
                                    }
                                    else
                                    {
                                        sStructImpo = GetMaskNumberStr(sStructImpo);
                                    }
                                }

                                string sThemeLineStr;
                                sThemeLineStr = sThemeLineStr2 + System.Convert.ToString(nCount + 1) + "\\cell " + sEventName + "\\cell " + sStructImpo + "\\cell " + "\\row";
                                buffer.Append(sThemeLineStr);
                                nCount++;
                            }
                        }
                    }
                }
            }
            else
            {
                // Ranking mode lists every key in Hashtable order, with no virtual or middle-event
                // filtering.
                foreach (string sEventName in m_htStruEventSeqList.Keys)
                {
                    string sThemeLineStr2 = "\\intbl\\kerning2\\f1\\fs18 ";
                    string sStructImpo = System.Convert.ToString(m_htStruEventSeqList[sEventName]);
                    if (bMask)
                    {
                        if (nCount == 0)
                        {
                            sStructImpo = GetPartMaskNumberStr(sStructImpo);
                        }
                        else
                        {
                            sStructImpo = GetMaskNumberStr(sStructImpo);
                        }
                    }

                    string sThemeLineStr;
                    sThemeLineStr = sThemeLineStr2 + System.Convert.ToString(nCount + 1) + "\\cell " + sEventName + "\\cell " + sStructImpo + "\\cell " + "\\row";
                    buffer.Append(sThemeLineStr);
                    nCount++;
                }
            }
            // Ends the table and adds an empty paragraph, which separates it from the title of the
            // next section, since that title is appended without its own leading \par.
            buffer.Append("\\pard");
            buffer.Append("\\par");
            return buffer;
        }
        /// <summary>
        /// 得到中间事件发生概率列表
        /// </summary>
        private StringBuilder GetMiddleEventHappenProbStr(int nCellWidth, bool bMask, ref int nQuantiAnlyIndex)
        {
            StringBuilder buffer = new StringBuilder();
            // 实际的索引
            string sIndex = System.Convert.ToString(nQuantiAnlyIndex);
            // nCount only advances for written rows, so skipping the top event leaves no gap in
            // the serial numbers.
            int nCount = 0;

            nQuantiAnlyIndex++;
            buffer.Append("(" + sIndex + ")定量分析----中间事件概率列表" + "\\par");
            buffer.Append("\\trowd\\intbl" + "\\kerning2\\f1\\fs20 ");
            buffer.Append("\\cellx" + (nCellWidth / 4).ToString());
            buffer.Append("\\cellx" + (nCellWidth * 2).ToString());
            buffer.Append("\\cellx" + (nCellWidth * 3).ToString());
            buffer.Append("序号" + "\\cell " + "中间事件" + "\\cell " + "发生概率" + "\\cell " + "\\row");

            // The top event may share this table; it is skipped so that only middle events are
            // listed.
            foreach (string sEventName in m_htMiddleEventProbList.Keys)
            {
                if (sEventName != m_sTopEventName)
                {
                    string sThemeLineStr2 = "\\intbl\\kerning2\\f1\\fs18 ";
                    // Every value must be a boxed double, since it is cast before formatting.
                    string sProb = StrOper.GetNormalizedValStr((double)m_htMiddleEventProbList[sEventName]);

                    if (bMask)
                    {
                        if (nCount == 0)
                        {
                            sProb = GetPartMaskNumberStr(sProb);
                        }
                        else
                        {
                            sProb = GetMaskNumberStr(sProb);
                        }
                    }
                    string sThemeLineStr = sThemeLineStr2 + System.Convert.ToString(nCount + 1) + "\\cell " + sEventName + "\\cell " + sProb + "\\cell " + "  " + "\\row";
                    buffer.Append(sThemeLineStr);
                    nCount++;
                }
            }
            buffer.Append("\\pard");

            return buffer;
        }

        /// <summary>
        /// Simulated middle-event probability table, numbered from the simulation counter; same
        /// three-column layout as the analytic table, but long values are shortened first.
        /// </summary>
        private StringBuilder GetSimuMiddleEventHappenProb(int nCellWidth, bool bMask, ref int nSimuIndex)
        {
            StringBuilder buffer = new StringBuilder();
            string sIndex = System.Convert.ToString(nSimuIndex);
            int nCount = 0;
            string sThemeLineStr2;
            string sProb;
            string sPower = "";

            buffer.Append("\\kerning2\\f1\\fs22\\par ");
            nSimuIndex++;
            buffer.Append("(" + sIndex + ")仿真---中间事件发生概率" + "\\par");
            string sTopEventName = "    仿真次数：" + m_nSimuProbCount.ToString() + "\\par";
            buffer.Append(sTopEventName);

            buffer.Append("\\trowd\\intbl" + "\\kerning2\\f1\\fs20 ");
            buffer.Append("\\cellx" + (nCellWidth / 4).ToString());
            buffer.Append("\\cellx" + (nCellWidth * 2).ToString());
            buffer.Append("\\cellx" + (nCellWidth * 3).ToString());
            buffer.Append("序号" + "\\cell " + "中间事件" + "\\cell " + "概率" + "\\cell " + "\\row");

            nCount = 0;
            foreach (string sEventName in m_htSimuMiddleEventProbList.Keys)
            {
                if (sEventName != m_sTopEventName)
                {
                    sThemeLineStr2 = "\\intbl\\kerning2\\f1\\fs18 ";
                    sProb = StrOper.GetNormalizedValStr((double)m_htSimuMiddleEventProbList[sEventName]);
                    // Text longer than eight characters is cut: the mantissa keeps at most eight
                    // characters and any exponent part is put back. 1.23456789E-05 (length 14, E
                    // at index 10) becomes 1.234567E-05, and 0.123456789 becomes 0.123456.
                    int nLen = sProb.Length;
                    if (nLen > 8)
                    {
                        int nPos = sProb.IndexOf('E');
                        if (nPos > 0)
                        {
                            sPower = sProb.Substring(nPos, nLen - nPos);
                        }
                        if ((nPos > 8) || (nPos < 0))
                        {
                            sProb = sProb.Substring(0, 8);
                        }
                        else
                        {
                            sProb = sProb.Substring(0, nPos);
                        }
                        sProb += sPower;
                        // sPower is cleared so an exponent cannot carry over into a later row that
                        // has none.
                        sPower = "";
                    }
                    // Masking follows the shortening, so the partial mask hides a digit of the
                    // already shortened text.
                    if (bMask)
                    {
                        if (nCount == 0)
                        {
                            sProb = GetPartMaskNumberStr(sProb);
                        }
                        else
                        {
                            sProb = GetMaskNumberStr(sProb);
                        }
                    }
                    string sThemeLineStr = sThemeLineStr2 + System.Convert.ToString(nCount + 1) + "\\cell " + sEventName + "\\cell " + sProb + "\\cell " + "  " + "\\row";
                    buffer.Append(sThemeLineStr);
                    nCount++;
                }
            }
            buffer.Append("\\pard");

            return buffer;
        }
        /// <summary>
        /// 将概率表和相对概率列表插入到窗体
        /// </summary>
        /// <param name="col">有效的列</param>
        /// <param name="row">有效的行</param>
        /// <param name="AutoSize">是否自动设置单元格宽度</param>
        private void InsertResult(int col, int row, bool AutoSize, bool bMask)
        {
            StringBuilder buffer = new StringBuilder();
            YtCutSetData cutSetData;
            string sCutSet = "", sProbStr = "", sThemeLineStr = "";
            int nCutSetCount = 0;
            // Usable width in pixels, 20 less than the box's client area; multiplying by 15 below
            // converts pixels to twips at 96 DPI.
            int nWidth = rtResultInfo.ClientSize.Width - 20;
            // Integer division comes first: a width of 740 gives 740 / 5 = 148 and 148 * 15 = 2220
            // twips, the unit the section helpers multiply into cell boundaries.
            int nCellWidth = nWidth / 5 * 15;
            string sString;
            string sInfo = "";
            string sMaskInfo = "";
            int i = 0;
            bool bExistVirtualEvent = false;
            int nQuantiAnlyIndex = 1;
            string sIndex;
            int nSimuAnlyIndex = 1;
            string sSimuStr = "";

            // A list never set stays null and counts as zero cut sets, so the cut set loop writes
            // nothing.
            if (m_ltAllCutsetDataList != null)
            {
                nCutSetCount = m_ltAllCutsetDataList.Count;
            }

            buffer.Append(@"{\rtf1\ansi\ansicpg936\deff0\deflang1033\deflangfe2052" +
                           @"{\fonttbl{\f0\fnil\fprq2\fcharset134 " + "\\'cb\\'ce\\'cc\\'e5;}" +
                           @"{\f1\fnil\fcharset134 \'cb\'ce\'cc\'e5;}}\viewkind4" +
                           @"\uc1\trowd\trgaph108\trleft-108\trbrdrt\brdrs\brdrw10 \trbrdrl\brdrs\brdrw10 " +
                           @"\trbrdrb\brdrs\brdrw10 \trbrdrb\brdrs\brdrw10");

            if (AutoSize)
            {
                // AutoSize recomputes the curve table's width from the box: a usable width of 740
                // gives (740 / 3) * 15 = 3690 twips.
                m_nCellWidth = (nWidth / 3) * 15;
            }

            sString = "\\f1\\fs20\\" + "工程名称:" + m_sPrjName + "\\par";
            buffer.Append(sString);
            sString = "\\f1\\fs20\\" + "模型名称:" + m_sFtaModelName + "\\par";
            buffer.Append(sString);
            buffer.Append("\\f1\\fs18\\" + "----------------------------------------------------------------------------------------------------------------------\\par");
            // 若有最小割集，则在窗体中填入最小割集
            if (m_bExtractMinCutSet)
            {
                buffer.Append("*定性分析\\par");
                // Dynamic trees get the ordered cut set title; the rows below are written the same
                // way for both kinds of tree.
                if (m_bIfDynTree)
                {
                    buffer.Append("\\f1\\fs20\\ (1)定性分析---最小割序集列表\\par");
                }
                else
                {
                    buffer.Append("\\f1\\fs20\\ (1)定性分析---最小割集列表\\par");
                }
                buffer.Append("\\f1\\fs18\\ " + "----------------------------------------------------------------------------------------------------\\par");
                for (int index = 0; index < nCutSetCount; index++)
                {
                    cutSetData = m_ltAllCutsetDataList[index];
                    sCutSet = cutSetData.sCutSetStr;
                    // A '{' anywhere in a cut set marks a bracketed event; seeing one turns on the
                    // explanatory note after the list.
                    if (sCutSet.IndexOf('{') >= 0)
                    {
                        bExistVirtualEvent = true;
                    }
                    sProbStr = cutSetData.sProbStr;
                    sInfo = "         序号:" + System.Convert.ToString(index + 1) + "\\par";
                    buffer.Append(sInfo);
                    // Unmasked: braces are shown as square brackets, and the probability line
                    // appears only when m_nDataMode is 0.
                    if (!bMask)
                    {
                        sCutSet = sCutSet.Replace('{', '[');
                        sCutSet = sCutSet.Replace('}', ']');
                        sInfo = "   底事件序列*:" + sCutSet + "\\par";
                        buffer.Append(sInfo);
                        if (m_nDataMode == 0)
                        {
                            sInfo = "         概率:" + sProbStr + "\\par";
                            buffer.Append(sInfo);
                        }
                    }
                    else if (index == 0)
                    {
                        // Masked, first cut set: it is shown in full when there are several cut
                        // sets and masked when it is the only one; its probability is not masked
                        // either way.
                        if (nCutSetCount > 1)
                        {
                            sInfo = "   底事件序列:" + sCutSet + "\\par";
                        }
                        else
                        {
                            sInfo = "   底事件序列:" + GetMaskSetStr(sCutSet) + "\\par";
                        }
                        buffer.Append(sInfo);
                        if (m_nDataMode == 0)
                        {
                            sInfo = "         概率:" + sProbStr + "\\par";
                            buffer.Append(sInfo);
                        }
                    }
                    else
                    {
                        // Masked, later cut sets: the set keeps only its last element, so A;B;C
                        // becomes ???;C, and the probability keeps only its last character.
                        sMaskInfo = GetMaskSetStr(sCutSet);
                        sInfo = "   底事件序列:" + sMaskInfo + "\\par";
                        buffer.Append(sInfo);
                        if (m_nDataMode == 0)
                        {
                            sMaskInfo = GetMaskNumberStr(sProbStr);
                            sInfo = "         概率:" + sMaskInfo + "\\par";
                            buffer.Append(sInfo);
                        }
                    }
                    buffer.Append("----------------------------------------------------------------------------------------------------\\par");
                }
                // The bracket note is only written unmasked, since masked sets keep their braces
                // and mostly hide the names.
                if (!bMask)
                {
                    if (bExistVirtualEvent)
                    {
                        sInfo = "         说明：[...]说明中括号内的事件为中间事件，可通过“复制/粘贴”功能构建独立故障树对其进行详细分析！\\par";
                        buffer.Append(sInfo);
                    }
                }
            }
            #region 定量分析结果
            // The heading depends on four flags; m_bComputeMiddleEventProb on its own produces its
            // table without this heading.
            if (m_bComputeTopEventProb || m_bComputeStrcutImpo || m_bGetProbRate || m_bGetRelProbRate)
            {
                buffer.Append("\\kerning2\\f1\\fs22\\par ");
                buffer.Append("*定量分析\\par");
            }
            // 结构重要度
            if (m_bComputeStrcutImpo)
            {
                // Quantitative sections share nQuantiAnlyIndex, so their numbers follow this call
                // order: structure importance, top event probability, middle event probability,
                // probability importance.
                StringBuilder structImpoStr = GetStructImpoRateStr(nCellWidth, bMask, ref nQuantiAnlyIndex);
                buffer = buffer.Append(structImpoStr);
            }
            // 定量分析结果---顶事件发生概率
            if (m_bComputeTopEventProb)
            {
                sIndex = System.Convert.ToString(nQuantiAnlyIndex);
                nQuantiAnlyIndex++;
                buffer.Append("(" + sIndex + ")定量分析----顶事件发生概率" + "\\par");
                sProbStr = "      事件名称：" + m_sTopEventName + "\\par";
                buffer.Append(sProbStr);
                // Unmasked output shows the top event string as given; masked output keeps ???
                // plus its last character.
                if (!bMask)
                {
                    sInfo = "      发生概率：" + m_sTopEventProbStr + "\\par";
                }
                else
                {
                    sMaskInfo = GetMaskNumberStr(m_sTopEventProbStr);
                    sInfo = "      发生概率：" + sMaskInfo + "\\par";
                }
                buffer.Append(sInfo);
            }

            // 中间事件发生概率
            if (m_bComputeMiddleEventProb)
            {
                StringBuilder middleEventProbStr = GetMiddleEventHappenProbStr(nCellWidth, bMask, ref nQuantiAnlyIndex);
                buffer = buffer.Append(middleEventProbStr);
            }
            // 定量分析结果----概率重要度/相对概率重要度
            if (m_bGetProbRate || m_bGetRelProbRate)
            {
                // Probability importance appears for static trees, or for dynamic ones only when
                // m_bStaDynTree is set.
                if (!m_bIfDynTree || m_bStaDynTree)
                {
                    StringBuilder probRateStr = GetProbRateStr(nCellWidth, bMask, ref nQuantiAnlyIndex);
                    buffer = buffer.Append(probRateStr);
                }
            }
            #endregion
            #region 仿真分析结果
            // Simulation results appear only when a probability or a time simulation ran at least
            // once, and they restart numbering at 1 through nSimuAnlyIndex.
            if ((m_nSimuProbCount > 0) || (m_nSimuMTBFCount > 0))
            {
                buffer.Append("\\kerning2\\f1\\fs22\\par ");
                buffer.Append("\\kerning2\\f1\\fs22 *仿真\\par ");
                buffer.Append("    算法：蒙特卡洛\\par");
                // 仿真分析结果---顶事件发生概率
                if (m_sSimuTopEventProbStr != "")
                {
                    sSimuStr = System.Convert.ToString(nSimuAnlyIndex);
                    nSimuAnlyIndex++;
                    buffer.Append("(" + sSimuStr + ")仿真---顶事件发生概率" + "\\par");
                    sProbStr = "      事件名称：" + m_sTopEventName + "\\par";
                    buffer.Append(sProbStr);
                    sString = "      仿真次数：" + m_nSimuProbCount.ToString() + "\\par";
                    buffer.Append(sString);
                    // A result of exactly "0" is replaced by a hint to run more simulations, in
                    // masked and unmasked output alike.
                    if (m_sSimuTopEventProbStr == "0")
                    {
                        sInfo = "      发生概率：" + "(数据不足，需增加仿真次数,可参照顶事件发生概率设定。)" + "\\par";
                    }
                    else if (!bMask)
                    {
                        sInfo = "      发生概率：" + m_sSimuTopEventProbStr + "\\par";
                    }
                    else
                    {
                        sMaskInfo = GetMaskNumberStr(m_sSimuTopEventProbStr);
                        sInfo = "      发生概率：" + sMaskInfo + "\\par";
                    }
                    buffer.Append(sInfo);
                }
                // 仿真分析结果----中间事件发生概率列表
                if (m_bSimuMiddleEventProb)
                {
                    // Simulation sections share nSimuAnlyIndex in this order: middle-event
                    // probability, probability importance, unit importance, then the time,
                    // fault-rate and curve subsections.
                    StringBuilder middleEventStr = GetSimuMiddleEventHappenProb(nCellWidth, bMask, ref nSimuAnlyIndex);
                    buffer = buffer.Append(middleEventStr);
                }
                // 仿真分析结果---概率重要度/相对概率重要度
                if (m_bSimuProbImpoRate || m_bSimuRelProbImpoRate)
                {
                    StringBuilder probRateStr = GetSimuProbRateStr(nCellWidth, bMask, ref nSimuAnlyIndex);
                    buffer = buffer.Append(probRateStr);
                }
                // 仿真分析结果---单元重要度
                if (m_bSimuUnitImpoRate || m_bSimuPatternImpoRate)
                {
                    StringBuilder unitImpoRateStr = GetSimuUnitImpoRateStr(nCellWidth, bMask, ref nSimuAnlyIndex);
                    buffer = buffer.Append(unitImpoRateStr);
                }
                // 仿真分析结果---顶事件发生时间
                if (m_bSimuCurve || (m_sSimuTopEventMTBFStr != "") || m_bSimuSystemFaultRate || m_bSimuMiddleEventMTBF)
                {
                    // Entered when any of its four subsections has data; GetSimuMTBFAndCurveStr
                    // checks each condition again and writes only those that hold.
                    StringBuilder mtbfAndCurveStr = GetSimuMTBFAndCurveStr(nCellWidth, bMask, ref nSimuAnlyIndex);
                    buffer = buffer.Append(mtbfAndCurveStr);
                }
            }
            #endregion
            // The final brace closes the document group opened by {\rtf1.
            buffer.Append("}");
            // SelectedRtf inserts at the current selection; the box starts with empty text, so
            // after Load it holds just this report.
            rtResultInfo.SelectedRtf = ToUnicodeRtf(buffer.ToString());
        }
        /// <summary>
        /// 汉字写成 RTF 的 \uN? 形式（文档头已有 \uc1）：直接写入的汉字只在按代码页 936 转换的
        /// 系统上能读出，Mono 的 RichTextBox 显示为“?”。紧跟在汉字前的单个“\”换成空格，作控制字的分隔。
        /// </summary>
        private static string ToUnicodeRtf(string sRtf)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char ch in sRtf)
            {
                if (ch > 127)
                {
                    int n = sb.Length;
                    // A lone backslash right before the character would start a broken control
                    // word, so it becomes a space; a doubled backslash is an escaped literal and
                    // is left alone.
                    if (n > 0 && sb[n - 1] == '\\' && (n < 2 || sb[n - 2] != '\\'))
                    {
                        sb[n - 1] = ' ';
                    }
                    sb.Append("\\u" + (int)(short)ch + "?");
                }
                else
                {
                    // ASCII characters, including the RTF control words, pass through unchanged.
                    sb.Append(ch);
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// 关闭
        /// </summary>
        private void btCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion
        #region 成员函数
        /// <summary>
        /// 得到掩盖底事件序列的字符串
        /// </summary>
        /// <param name="sOriSetStr">没有掩盖的底事件序列 </param> 
        /// <returns> 掩盖好的字符串 </returns>
        private string GetMaskSetStr(string sOriSetStr)
        {
            string sFinalStr = "";
            int pos = -1;
            // 脱掉外层括号
            string sStr = sOriSetStr;
            int nNameLen = sStr.Length;
            // The input must be non-empty, since its last character is read; one trailing closing
            // brace is dropped before the search.
            if (sOriSetStr[nNameLen - 1] == '}')
            {
                sStr = sStr.Substring(0, nNameLen - 1);
            }
            nNameLen = sStr.Length;
            // Keeps everything from the last ';' on: A;B;C} becomes A;B;C and then ???;C.
            pos = sStr.LastIndexOf(';');
            if (pos > 0)
            {
                sFinalStr += "???";
                sFinalStr += sStr.Substring(pos, nNameLen - pos);
            }
            else
            {
                // Without a ';' the last '<' marks where the kept tail starts, when it is not the
                // first character.
                pos = sStr.LastIndexOf('<');
                if (pos > 0)
                {
                    sFinalStr += "???";
                    sFinalStr += sStr.Substring(pos, nNameLen - pos);
                }
                else
                {
                    // Otherwise only the last character survives: AB becomes ???B.
                    sFinalStr = "???" + sStr.Substring(nNameLen - 1, 1);
                }
            }
            return sFinalStr;
        }
        /// <summary>
        /// 使字符串最后是数字，其余部分是“？”
        /// </summary>
        /// <param name="sOriStr">原始字符串</param>
        /// <returns>最后是数值的新字符串</returns>
        private string GetMaskNumberStr(string sOriStr)
        {
            string sFinalStr = "";
            int nNameLen = sOriStr.Length;
            // Keeps only the last character behind ???: 0.00345 becomes ???5; text of length 0 or
            // 1 becomes ??? alone.
            if (nNameLen > 1)
            {
                sFinalStr += "???";
                sFinalStr += sOriStr.Substring(nNameLen - 1, 1);
            }
            else
            {
                sFinalStr = "???";
            }
            return sFinalStr;
        }
        /// <summary>
        /// 将部分字符串掩盖
        /// </summary>
        /// <param name="sOriStr">原始字符串</param>
        /// <returns>返回掩盖后的字符串</returns>
        private string GetPartMaskNumberStr(string sOriStr)
        {
            string sFinalStr = "";
            int nNameLen = sOriStr.Length;
            int i = 0;
            if (nNameLen > 1)
            {
                // Finds the first digit from 1 to 9 before the last character, passing over '0',
                // '.', '-' and '?'. 0.00345 becomes 0.00?45 and 1.2E-05 becomes ?.2E-05.
                for (i = 0; i < (nNameLen - 1); i++)
                {
                    if ((sOriStr[i]) > '0' && (sOriStr[i] <= '9'))
                    {
                        break;
                    }
                }
                // When no such digit is found, i stops at the last position and that character is
                // replaced instead: 0.0 becomes 0.?.
                sFinalStr = sOriStr.Substring(0, i);
                sFinalStr = sFinalStr + "?" + sOriStr.Substring(i + 1, nNameLen - i - 1);
            }
            else
            {
                // Text of length 0 or 1 becomes ??? alone.
                sFinalStr = "???";
            }
            return sFinalStr;
        }


        /// <summary>
        /// 设置顶事件发生概率
        /// </summary>
        /// <param name="sProbStr">顶事件概率字符串</param>
        public void SetTopProbStr(string sProbStr)
        {
            // Shown unchanged in the top event section, or reduced to ??? plus its last character
            // when masked.
            m_sTopEventProbStr = sProbStr;
        }
        /// <summary>
        /// 设置结构重要度列表
        /// </summary>
        /// <param name="htStructImpoList">结构重要度列表</param>
        public void SetStructImpoList(Hashtable htStructImpoList)
        {
            // Replaces the empty table created with the field; rows are listed in this table's key
            // order unless a ranking list is present.
            m_htStructImpoList = htStructImpoList;
        }
        /// <summary>
        /// 设置概率重要度列表
        /// </summary>
        /// <param name="htProbImpoList">概率重要度列表</param>
        public void SetProbImpoList(Hashtable htProbImpoList)
        {
            // The field starts null and GetProbRateStr enumerates it, so this must be called
            // whenever m_bGetProbRate or m_bGetRelProbRate is set.
            m_htProbImpoList = htProbImpoList;
        }
        /// <summary>
        /// 设置相对概率重要度列表
        /// </summary>
        /// <param name="htRelProbImpoList">相对概率重要度列表</param>
        public void SetRelProbImpoList(Hashtable htRelProbImpoList)
        {
            // Needed when m_bGetRelProbRate is set, and also when m_bGetProbRate is false, because
            // IfNeedMakeupMiddleEventProbImpoRate then counts this table.
            m_htRelProbImpoList = htRelProbImpoList;
        }
        /// <summary>
        /// 设置仿真顶事件发生概率
        /// </summary>
        /// <param name="sSimuProb">仿真顶事件字符串</param>
        public void SetSimuTopEventProbStr(string sSimuProb)
        {
            // An empty string leaves the simulated top-event section out; "0" writes the hint to
            // increase the simulation count.
            m_sSimuTopEventProbStr = sSimuProb;
        }
        /// <summary>
        /// 设置仿真概率重要度列表
        /// </summary>
        /// <param name="htProbImpoList">概率重要度列表</param>
        public void SetSimuProbImpoList(Hashtable htProbImpoList)
        {
            // Its keys define the rows of the simulated probability importance table, so it must
            // be set when either simulation importance flag is on.
            m_htSimuProbImpoList = htProbImpoList;
        }
        /// <summary>
        /// 设置相对概率重要度列表
        /// </summary>
        /// <param name="htRelProbImpoList">相对概率重要度列表</param>
        public void SetSimuRelProbImpoList(Hashtable htRelProbImpoList)
        {
            // Looked up by the keys of the simulated probability table, and only when
            // m_bSimuRelProbImpoRate is set.
            m_htSimuRelProbImpoList = htRelProbImpoList;
        }

        /// <summary>
        /// 窗体变化时随之变化
        /// </summary>
        private void OnResultResize(object sender, EventArgs e)
        {
            // Only the vertical layout follows the form: the box is 100 pixels shorter than the
            // form's outer height and, since it starts at y = 25, the buttons and note land 5
            // pixels below its bottom edge; widths and horizontal positions stay as designed.
            rtResultInfo.Height = this.Height - 100;
            btCancel.Top = rtResultInfo.Height + 30;
            lblNote.Top = rtResultInfo.Height + 30;
            btnOutput.Top = rtResultInfo.Height + 30;
        }
        /// <summary>
        /// 设置仿真顶事件发生时间
        /// </summary>
        public void SetSimuTopEventMTBFStr(string sSimuMTBF)
        {
            // A non-empty string turns on the simulated time subsection and is enough by itself
            // for InsertResult to call GetSimuMTBFAndCurveStr.
            m_sSimuTopEventMTBFStr = sSimuMTBF;
        }
        /// <summary>
        /// 另存为报告文件
        /// </summary>
        private void btnOutput_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveDialog = new SaveFileDialog();
            string sPath = Application.StartupPath;
            saveDialog.InitialDirectory = sPath;
            // The filter is labelled *.txt but its pattern is *.*, so every file in the folder is
            // listed, and no extension is forced on the name.
            saveDialog.Filter = "(*.txt)|*.*";
            saveDialog.RestoreDirectory = true;

            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                string sFileName = saveDialog.FileName;
                // PlainText writes only the displayed text, without any of the RTF formatting or
                // table borders.
                rtResultInfo.SaveFile(sFileName, RichTextBoxStreamType.PlainText);
            }
        }
        /// <summary>
        /// 设置仿真单元重要度列表
        /// </summary>
        /// <param name="htUnitImpoRateList">仿真单元重要度列表</param>
        public void SetSimuUnitImpoRateList(Hashtable htUnitImpoRateList)
        {
            // Its keys define the rows of the unit importance table, so it must hold every event
            // to be listed.
            m_htSimuUnitImpoList = htUnitImpoRateList;
        }
        /// <summary>
        /// 设置仿真模式重要度列表
        /// </summary>
        /// <param name="htPatternImpoRateList">仿真模式重要度列表</param>
        public void SetSimuPatternImpoRateList(Hashtable htPatternImpoRateList)
        {
            // Looked up by the unit importance keys; an event missing here shows an empty pattern
            // cell.
            m_htSimuPatternImpoList = htPatternImpoRateList;
        }

        #endregion
    }
}
