/*
 * Fills the product-name label when the form loads and closes the fixed-size dialog on OK or
 * Enter, since OK is also the accept button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace pledit.CaseForm
{
    /// <summary>
    /// “关于”对话框。程序名称与版本取自主窗体标题（主窗体按产品状态设置它）。
    /// </summary>
    public class frmAbout : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label lblName;
        private Label lblNote;
        private Button btnOK;

        public frmAbout()
        {
            InitializeComponent();
        }

        private void frmAbout_Load(object sender, EventArgs e)
        {
            // Used only when no main form is registered or its caption is empty; otherwise the
            // main form's caption replaces it.
            string sName = Application.ProductName + " " + Application.ProductVersion;
            Mainform mainForm = ProjectInfo.Instance.mainForm;
            if (mainForm != null && mainForm.Text.Length > 0)
            {
                sName = mainForm.Text;
            }
            this.lblName.Text = sName;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Disposes the designer container, when one exists, before the base form releases its own
        /// resources.
        /// </summary>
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
            this.lblNote = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // lblName
            this.lblName.AutoSize = true;
            this.lblName.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblName.Location = new System.Drawing.Point(24, 24);
            this.lblName.Name = "lblName";
            this.lblName.TabIndex = 0;
            // lblNote
            this.lblNote.AutoSize = true;
            this.lblNote.Location = new System.Drawing.Point(26, 60);
            this.lblNote.Name = "lblNote";
            this.lblNote.TabIndex = 1;
            this.lblNote.Text = "故障树建模与分析：定性分析、定量分析、重要度分析、蒙特卡罗仿真。";
            // btnOK
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(320, 100);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // frmAbout
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(420, 136);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblNote);
            this.Controls.Add(this.lblName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAbout";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "关于";
            this.Load += new System.EventHandler(this.frmAbout_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
