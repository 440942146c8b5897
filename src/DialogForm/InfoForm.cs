/*
 * Shows read-only text that the caller assigns to m_sInfo before ShowDialog. Load copies the text
 * into the multiline box, and the close button, which is also the form's CancelButton so Esc
 * triggers it, shuts the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace pledit.DialogForm
{
    /// <summary>
    /// 显示一段文字的对话框（如最小割集列表中一个割集的完整内容）。调用方在 ShowDialog 前设置 m_sInfo。
    /// </summary>
    public class InfoForm : Form
    {
        public string m_sInfo = "";

        private System.ComponentModel.IContainer components = null;
        private TextBox txInfo;
        private Button btnClose;

        public InfoForm()
        {
            InitializeComponent();
        }

        private void InfoForm_Load(object sender, EventArgs e)
        {
            // Load runs once, before the form is first shown, so changes to m_sInfo after that are
            // not displayed.
            txInfo.Text = m_sInfo;
            // Leaves the caret at the start of the text with nothing selected.
            txInfo.SelectionStart = 0;
            txInfo.SelectionLength = 0;
        }

        private void btnClose_Click(object sender, EventArgs e)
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
            this.txInfo = new System.Windows.Forms.TextBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // txInfo
            this.txInfo.Location = new System.Drawing.Point(12, 12);
            this.txInfo.Multiline = true;
            this.txInfo.Name = "txInfo";
            this.txInfo.ReadOnly = true;
            this.txInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txInfo.Size = new System.Drawing.Size(400, 200);
            this.txInfo.TabIndex = 0;
            // btnClose
            this.btnClose.Location = new System.Drawing.Point(337, 222);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "关  闭";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // InfoForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(424, 257);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.txInfo);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InfoForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "详细信息";
            this.Load += new System.EventHandler(this.InfoForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
