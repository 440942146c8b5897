/*
 * Collects a project name, a parent folder and a data mode, then creates the project folder
 * "folder\name" on OK. The location defaults to the application start folder and can be changed by
 * typing or through the Browse button. btnOK_Click validates the name, normalises and checks the
 * folder, refuses an existing target folder and creates it. Only after that succeeds are
 * solutionPath, solutionName, m_nDataMode and create published for the caller.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using pledit.ExplorerUtils;

namespace pledit.CaseForm
{
    /// <summary>
    /// 新建工程对话框：输入工程名称、存放位置和数据模式。
    /// 确定后创建“位置\名称”文件夹，create 置为 true，调用方读取 solutionPath、solutionName、m_nDataMode。
    /// </summary>
    public class NewSolutionDialogForm : Form
    {
        /// <summary>
        /// 只有在文件夹已创建、可以写入工程文件时为 true。
        /// </summary>
        public bool create = false;
        /// <summary>
        /// 工程所在的上级文件夹，工程文件写在 solutionPath\solutionName\ 下。
        /// </summary>
        public string solutionPath = "";
        /// <summary>
        /// Trimmed project name; it is also the name of the created folder.
        /// </summary>
        public string solutionName = "";
        /// <summary>
        /// 0：失效概率；1：故障率（全指数分布）；2：故障率（指数分布与正态分布）。
        /// </summary>
        public int m_nDataMode = 0;

        private System.ComponentModel.IContainer components = null;
        private Label lblName;
        private TextBox txName;
        private Label lblPath;
        private TextBox txPath;
        private Button btnBrowse;
        private GroupBox gbDataMode;
        private RadioButton rbProb;
        private RadioButton rbExpoRate;
        private RadioButton rbMixRate;
        private Button btnOK;
        private Button btnCancel;

        public NewSolutionDialogForm()
        {
            InitializeComponent();
            // The start-up folder is only a default; btnOK_Click checks whatever the box holds at
            // confirm time.
            this.txPath.Text = Application.StartupPath;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.Description = "选择工程的存放位置";
            // The browser preselects the typed path only when that path exists; otherwise it opens
            // at its own default.
            if (Directory.Exists(txPath.Text))
            {
                fbd.SelectedPath = txPath.Text;
            }
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                txPath.Text = fbd.SelectedPath;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string sName = txName.Text.Trim();
            string sPath = txPath.Text.Trim();

            if (!FormToolUtils.FormUtils.IfValidName(sName, "工程"))
            {
                return;
            }
            // 去掉末尾的分隔符，调用方以 path + "\\" + name 拼接路径。
            sPath = sPath.TrimEnd('\\', '/');
            // Trimming runs first, so "C:\work\" becomes "C:\work", and a location of just "\"
            // becomes empty and is rejected here.
            if (sPath.Length == 0 || !Directory.Exists(sPath))
            {
                MessageBox.Show("存放位置不存在，请重新选择！");
                return;
            }

            string sFolder = sPath + "\\" + sName;
            // An existing folder is refused rather than reused, so a new project never lands among
            // another folder's files.
            if (Directory.Exists(sFolder))
            {
                MessageBox.Show("存放位置下已经存在名为《" + sName + "》的文件夹，请更换工程名称或存放位置！");
                return;
            }
            // Any result other than SUCC stops here with create still false and the public fields
            // untouched.
            if (CEDirectory.CreateDirectory(sFolder) != UtilsConstants.SUCC)
            {
                MessageBox.Show("无法创建工程文件夹：" + sFolder);
                return;
            }

            // rbProb starts checked, so the mode is 0 unless another button is chosen; the values
            // match the field's documented meanings.
            if (rbExpoRate.Checked)
            {
                m_nDataMode = 1;
            }
            else if (rbMixRate.Checked)
            {
                m_nDataMode = 2;
            }
            else
            {
                m_nDataMode = 0;
            }
            // These are assigned only after the folder exists, so the caller can rely on
            // solutionPath + "\\" + solutionName being a real folder.
            solutionPath = sPath;
            solutionName = sName;
            create = true;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancelling creates nothing and leaves the public fields as they were.
            create = false;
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
            this.lblPath = new System.Windows.Forms.Label();
            this.txPath = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.gbDataMode = new System.Windows.Forms.GroupBox();
            this.rbProb = new System.Windows.Forms.RadioButton();
            this.rbExpoRate = new System.Windows.Forms.RadioButton();
            this.rbMixRate = new System.Windows.Forms.RadioButton();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gbDataMode.SuspendLayout();
            this.SuspendLayout();
            // lblName
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(14, 20);
            this.lblName.Name = "lblName";
            this.lblName.TabIndex = 0;
            this.lblName.Text = "工程名称：";
            // txName
            this.txName.Location = new System.Drawing.Point(84, 16);
            this.txName.Name = "txName";
            this.txName.Size = new System.Drawing.Size(300, 21);
            this.txName.TabIndex = 1;
            // lblPath
            this.lblPath.AutoSize = true;
            this.lblPath.Location = new System.Drawing.Point(14, 52);
            this.lblPath.Name = "lblPath";
            this.lblPath.TabIndex = 2;
            this.lblPath.Text = "存放位置：";
            // txPath
            this.txPath.Location = new System.Drawing.Point(84, 48);
            this.txPath.Name = "txPath";
            this.txPath.Size = new System.Drawing.Size(300, 21);
            this.txPath.TabIndex = 3;
            // btnBrowse
            this.btnBrowse.Location = new System.Drawing.Point(390, 47);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(60, 23);
            this.btnBrowse.TabIndex = 4;
            this.btnBrowse.Text = "浏览...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // rbProb
            this.rbProb.AutoSize = true;
            this.rbProb.Checked = true;
            this.rbProb.Location = new System.Drawing.Point(16, 22);
            this.rbProb.Name = "rbProb";
            this.rbProb.TabIndex = 0;
            this.rbProb.TabStop = true;
            this.rbProb.Text = "失效概率";
            this.rbProb.UseVisualStyleBackColor = true;
            // rbExpoRate
            this.rbExpoRate.AutoSize = true;
            this.rbExpoRate.Location = new System.Drawing.Point(16, 46);
            this.rbExpoRate.Name = "rbExpoRate";
            this.rbExpoRate.TabIndex = 1;
            this.rbExpoRate.Text = "故障率（寿命分布为全指数分布）";
            this.rbExpoRate.UseVisualStyleBackColor = true;
            // rbMixRate
            this.rbMixRate.AutoSize = true;
            this.rbMixRate.Location = new System.Drawing.Point(16, 70);
            this.rbMixRate.Name = "rbMixRate";
            this.rbMixRate.TabIndex = 2;
            this.rbMixRate.Text = "故障率（寿命分布为指数分布或正态分布）";
            this.rbMixRate.UseVisualStyleBackColor = true;
            // gbDataMode
            this.gbDataMode.Controls.Add(this.rbProb);
            this.gbDataMode.Controls.Add(this.rbExpoRate);
            this.gbDataMode.Controls.Add(this.rbMixRate);
            this.gbDataMode.Location = new System.Drawing.Point(16, 84);
            this.gbDataMode.Name = "gbDataMode";
            this.gbDataMode.Size = new System.Drawing.Size(434, 100);
            this.gbDataMode.TabIndex = 5;
            this.gbDataMode.TabStop = false;
            this.gbDataMode.Text = "底事件数据模式";
            // btnOK
            this.btnOK.Location = new System.Drawing.Point(294, 196);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // btnCancel
            this.btnCancel.Location = new System.Drawing.Point(375, 196);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // NewSolutionDialogForm
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(466, 232);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.gbDataMode);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txPath);
            this.Controls.Add(this.lblPath);
            this.Controls.Add(this.txName);
            this.Controls.Add(this.lblName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewSolutionDialogForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "新建工程";
            this.gbDataMode.ResumeLayout(false);
            this.gbDataMode.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
