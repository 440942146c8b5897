/*
 * Collects a new fault-tree name and rejects it if the project file already lists a tree with that
 * name or a tree file with that name sits in the project's folder. The caller sets m_sPrjFilePath
 * before showing the dialog. On OK the trimmed name must first pass FormUtils.IfValidName and then
 * both duplicate checks, and only then are m_sFtaName and m_bCreate set and the dialog closed.
 * Cancel closes with m_bCreate false.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace pledit.CaseForm
{
    /// <summary>
    /// 新建故障树对话框：输入故障树名称。名称不能与工程文件（m_sPrjFilePath）中已登记的故障树
    /// 或工程文件夹下已有的树文件重名。确定后 m_bCreate 为 true，名称在 m_sFtaName 中。
    /// </summary>
    public class NewFtaDlg : Form
    {
        /// <summary>
        /// 当前工程文件（.pl）的完整路径，由调用方设置。
        /// </summary>
        public string m_sPrjFilePath = "";
        /// <summary>
        /// Becomes true only after the name has passed every check in btnOK_Click; the caller reads
        /// it after the dialog closes.
        /// </summary>
        public bool m_bCreate = false;
        /// <summary>
        /// Holds the trimmed, accepted name; it stays empty unless m_bCreate is true.
        /// </summary>
        public string m_sFtaName = "";

        private System.ComponentModel.IContainer components = null;
        private Label lblName;
        private TextBox txName;
        private Button btnOK;
        private Button btnCancel;

        public NewFtaDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 工程文件中是否已登记同名故障树（project/FtaTree 的 Name 属性）。
        /// </summary>
        private bool IfNameInPrjFile(string sName)
        {
            bool bFound = false;
            // With no project path or no such file there is nothing to compare against, so the
            // name counts as unused; this also keeps doc.Load from being called on a missing file.
            if (m_sPrjFilePath.Length == 0 || !File.Exists(m_sPrjFilePath))
            {
                return false;
            }
            XmlDocument doc = new XmlDocument();
            // A null resolver means external resources referenced by the project file are not
            // fetched while loading.
            doc.XmlResolver = null;
            doc.Load(m_sPrjFilePath);
            // The path is relative to the document, so it matches only FtaTree elements directly
            // under a root element named project; the Name comparison below is exact and
            // case-sensitive.
            XmlNodeList ftaNodes = doc.SelectNodes("project/FtaTree");
            foreach (XmlNode ftaNode in ftaNodes)
            {
                XmlElement ftaEle = (XmlElement)ftaNode;
                if (ftaEle.GetAttribute("Name") == sName)
                {
                    bFound = true;
                    break;
                }
            }
            return bFound;
        }

        /// <summary>
        /// 工程文件夹下是否已有同名的树文件。
        /// </summary>
        private bool IfTreeFileExists(string sName)
        {
            // The folder is everything before the last backslash, so "C:\work\a.pl" gives
            // "C:\work". A path with no backslash, or one only at index 0, skips this check and
            // returns false.
            int nIndex = m_sPrjFilePath.LastIndexOf('\\');
            if (nIndex <= 0)
            {
                return false;
            }
            string sTreeFile = m_sPrjFilePath.Substring(0, nIndex) + "\\" + sName + Constants.FILE_SUFFIX;
            return File.Exists(sTreeFile);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Both duplicate checks and the stored name use the trimmed text, so " A " and "A"
            // count as the same name.
            string sName = txName.Text.Trim();
            if (!FormToolUtils.FormUtils.IfValidName(sName, "故障树"))
            {
                return;
            }
            // The file check runs only when the project file has no match.
            if (IfNameInPrjFile(sName) || IfTreeFileExists(sName))
            {
                MessageBox.Show("已经存在同名节点，请更换！");
                return;
            }
            m_sFtaName = sName;
            m_bCreate = true;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closing without accepting leaves m_sFtaName unchanged.
            m_bCreate = false;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblName = new System.Windows.Forms.Label();
            this.txName = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // lblName
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(14, 22);
            this.lblName.Name = "lblName";
            this.lblName.TabIndex = 0;
            this.lblName.Text = "故障树名称：";
            // txName
            this.txName.Location = new System.Drawing.Point(96, 18);
            this.txName.Name = "txName";
            this.txName.Size = new System.Drawing.Size(240, 21);
            this.txName.TabIndex = 1;
            // btnOK
            this.btnOK.Location = new System.Drawing.Point(180, 56);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // btnCancel
            this.btnCancel.Location = new System.Drawing.Point(261, 56);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // NewFtaDlg
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(352, 92);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txName);
            this.Controls.Add(this.lblName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewFtaDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "新建故障树";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
