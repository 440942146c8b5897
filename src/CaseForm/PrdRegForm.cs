/*
 * Lets the user type or import a registration code, checks its length against the layout fields
 * the caller sets, writes it to the registration file, and then asks the main form whether the
 * product now counts as registered. The file's previous bytes are read before the write so that a
 * rejected code can be undone: the old content is written back, or the new file is deleted if none
 * existed. m_bComplete is the only result the caller can read after the dialog closes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace pledit.CaseForm
{
    /// <summary>
    /// 产品注册。用户输入（或从文件导入）注册码，注册码写入 m_sRegFilePath 指定的注册文件。
    /// 是否注册成功只由主窗体的 GetProductState 判断：注册文件须与本机信息相符。
    /// 不相符时恢复原注册文件，m_bComplete 保持 false。
    /// </summary>
    public class PrdRegForm : Form
    {
        /// <summary>
        /// 注册文件路径（程序目录下的 order.shl，主窗体 GetProductState 读取的同一文件）。
        /// </summary>
        public string m_sRegFilePath = "";
        /// <summary>
        /// 注册文件的总长度。
        /// </summary>
        public int m_nWholeLen = 0;
        /// <summary>
        /// 第一、第二部分在注册文件中的起始位置，与 GetProductState 比较的位置相同。
        /// </summary>
        public int m_nFirstPartPos = 0;
        /// <summary>
        /// With the default zeros every code fails the layout check in btnOK_Click, so the caller
        /// must set m_nWholeLen and both positions, with first &lt; second &lt; whole, before
        /// showing the form.
        /// </summary>
        public int m_nSecondPartPos = 0;
        /// <summary>
        /// 只有写入的注册文件经 GetProductState 确认与本机相符后为 true。
        /// </summary>
        public bool m_bComplete = false;

        private System.ComponentModel.IContainer components = null;
        private Label lblCode;
        private TextBox txRegCode;
        private Button btnImport;
        private Button btnOK;
        private Button btnCancel;

        public PrdRegForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 由主窗体 GetProductState 检查当前注册文件：1 为正式版，0 为试用版。
        /// </summary>
        public int GetPrdState()
        {
            // Starts at 0, so a missing main form counts as not registered, and btnOK_Click then
            // restores the old file.
            int nState = 0;
            Mainform mainForm = ProjectInfo.Instance.mainForm;
            if (mainForm != null)
            {
                nState = mainForm.GetProductState();
            }
            return nState;
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "注册文件(*.shl)|*.shl|所有文件(*.*)|*.*";
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The whole file becomes the text box content, including any trailing newline,
                    // which btnOK_Click trims.
                    txRegCode.Text = File.ReadAllText(ofd.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("读取注册文件失败：" + ex.Message);
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string sCode = txRegCode.Text;
            // 粘贴或导入时可能带上末尾的换行。
            if (sCode.Length != m_nWholeLen)
            {
                // Trimming happens only when the length is already wrong, so a code of exactly
                // m_nWholeLen characters is kept as it is; for example, with m_nWholeLen 64, a
                // 66-character paste ending in "\r\n" becomes 64 characters and passes.
                sCode = sCode.TrimEnd('\r', '\n');
            }
            if (sCode.Length == 0)
            {
                MessageBox.Show("请输入注册码！");
                return;
            }
            // The position checks reject a layout where the second part would not lie inside the
            // code or would not come after the first part.
            if (sCode.Length != m_nWholeLen || m_nSecondPartPos >= m_nWholeLen || m_nFirstPartPos >= m_nSecondPartPos)
            {
                MessageBox.Show("注册码不完整或格式不正确，请检查后重新输入！");
                return;
            }

            // 先保存原注册文件，注册码与本机不符时恢复。
            bool bHadFile = File.Exists(m_sRegFilePath);
            byte[] abOldContent = null;
            try
            {
                if (bHadFile)
                {
                    // The old bytes are read before anything is written, so if reading fails the
                    // method returns with the file unchanged.
                    abOldContent = File.ReadAllBytes(m_sRegFilePath);
                }
                // Written without a byte order mark, so the file holds only the code's characters.
                File.WriteAllText(m_sRegFilePath, sCode, new UTF8Encoding(false));
            }
            catch (Exception ex)
            {
                MessageBox.Show("写入注册文件失败：" + ex.Message);
                return;
            }

            // The check reads the file that was just written, so the write must come first.
            if (GetPrdState() == 1)
            {
                m_bComplete = true;
                MessageBox.Show("注册成功！");
                this.Close();
                return;
            }

            try
            {
                if (bHadFile)
                {
                    // Puts back exactly the bytes read earlier; if no file existed before, the new
                    // one is deleted so that nothing is left behind.
                    File.WriteAllBytes(m_sRegFilePath, abOldContent);
                }
                else
                {
                    File.Delete(m_sRegFilePath);
                }
            }
            catch (Exception ex)
            {
                // A failed restore is reported, and the mismatch message below is still shown
                // after it.
                MessageBox.Show("恢复注册文件失败：" + ex.Message);
            }
            MessageBox.Show("注册码与本机不符，注册失败！");
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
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
            this.lblCode = new System.Windows.Forms.Label();
            this.txRegCode = new System.Windows.Forms.TextBox();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // lblCode
            this.lblCode.AutoSize = true;
            this.lblCode.Location = new System.Drawing.Point(12, 12);
            this.lblCode.Name = "lblCode";
            this.lblCode.TabIndex = 0;
            this.lblCode.Text = "请输入注册码，或从注册文件导入：";
            // txRegCode
            this.txRegCode.Location = new System.Drawing.Point(14, 32);
            this.txRegCode.Multiline = true;
            this.txRegCode.Name = "txRegCode";
            this.txRegCode.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txRegCode.Size = new System.Drawing.Size(420, 100);
            this.txRegCode.TabIndex = 1;
            // btnImport
            this.btnImport.Location = new System.Drawing.Point(14, 144);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(110, 23);
            this.btnImport.TabIndex = 2;
            this.btnImport.Text = "导入注册文件...";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // btnOK
            this.btnOK.Location = new System.Drawing.Point(278, 144);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "注册";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // btnCancel
            this.btnCancel.Location = new System.Drawing.Point(359, 144);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // PrdRegForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(448, 180);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.txRegCode);
            this.Controls.Add(this.lblCode);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PrdRegForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "产品注册";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
