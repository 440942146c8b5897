/*
 * Shows a read-only agreement text with agree and disagree buttons and records the user's choice
 * in a field the caller reads after the form closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace pledit.CaseForm
{
    /// <summary>
    /// 自助服务协议。用户点击“同意”后 GetConfirmState 返回 1，其它方式关闭返回 0。
    /// </summary>
    public class frmAgreement : Form
    {
        /// <summary>
        /// Stays 0 unless agree is clicked, so disagree, Escape (the cancel button is disagree) and
        /// the window's close box all leave it at 0.
        /// </summary>
        private int m_nConfirmState = 0;

        private System.ComponentModel.IContainer components = null;
        private TextBox txAgreement;
        private Button btnAgree;
        private Button btnDisagree;

        public frmAgreement()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 1：同意协议；0：未同意。
        /// </summary>
        public int GetConfirmState()
        {
            return m_nConfirmState;
        }

        private void btnAgree_Click(object sender, EventArgs e)
        {
            // Set before closing, so the value is already in place when the caller regains
            // control.
            m_nConfirmState = 1;
            this.Close();
        }

        private void btnDisagree_Click(object sender, EventArgs e)
        {
            m_nConfirmState = 0;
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
            this.txAgreement = new System.Windows.Forms.TextBox();
            this.btnAgree = new System.Windows.Forms.Button();
            this.btnDisagree = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // txAgreement
            this.txAgreement.Location = new System.Drawing.Point(12, 12);
            this.txAgreement.Multiline = true;
            this.txAgreement.Name = "txAgreement";
            this.txAgreement.ReadOnly = true;
            this.txAgreement.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txAgreement.Size = new System.Drawing.Size(456, 260);
            this.txAgreement.TabIndex = 0;
            this.txAgreement.Text = "                         《故障树分析自助服务协议》\r\n\r\n"
                + "1. 自助服务是收费服务。服务对当前激活的故障树模型进行您所选择的分析（最小割集、定量计算、重要度、仿真等），分析在本机完成。\r\n\r\n"
                + "2. 未付费时，分析报告以预览方式显示，报告中的部分结果被遮盖。\r\n\r\n"
                + "3. 分析结果取决于您所建立的故障树模型及其数据，请在分析前确认模型与数据正确。\r\n\r\n"
                + "4. 分析所需时间随模型规模和仿真次数增加，大模型可能需要较长时间。\r\n\r\n"
                + "点击“同意”表示您已阅读并接受以上条款，继续选择服务内容；点击“不同意”退出自助服务。";
            // btnAgree
            this.btnAgree.Location = new System.Drawing.Point(312, 284);
            this.btnAgree.Name = "btnAgree";
            this.btnAgree.Size = new System.Drawing.Size(75, 23);
            this.btnAgree.TabIndex = 1;
            this.btnAgree.Text = "同意";
            this.btnAgree.UseVisualStyleBackColor = true;
            this.btnAgree.Click += new System.EventHandler(this.btnAgree_Click);
            // btnDisagree
            this.btnDisagree.Location = new System.Drawing.Point(393, 284);
            this.btnDisagree.Name = "btnDisagree";
            this.btnDisagree.Size = new System.Drawing.Size(75, 23);
            this.btnDisagree.TabIndex = 2;
            this.btnDisagree.Text = "不同意";
            this.btnDisagree.UseVisualStyleBackColor = true;
            this.btnDisagree.Click += new System.EventHandler(this.btnDisagree_Click);
            // frmAgreement
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnDisagree;
            this.ClientSize = new System.Drawing.Size(480, 319);
            this.Controls.Add(this.btnDisagree);
            this.Controls.Add(this.btnAgree);
            this.Controls.Add(this.txAgreement);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAgreement";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "自助服务协议";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
