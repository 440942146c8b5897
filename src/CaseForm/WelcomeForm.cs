/*
 * Shows a fixed start page, a bold title and usage guide text, as a docked document. The
 * FormClosed handler wired in InitializeComponent clears m_bShow however the page is closed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace pledit.CaseForm
{
    /// <summary>
    /// 起始页。主窗体把它作为文档页显示，新建或打开工程后通过 m_bShow 判断并关闭它一次。
    /// </summary>
    public class WelcomeForm : DockContent
    {
        /// <summary>
        /// 起始页是否仍在显示。关闭（包括用户自己关闭）后为 false，调用方据此不再重复关闭。
        /// </summary>
        public bool m_bShow = true;

        private System.ComponentModel.IContainer components = null;
        private Label lblTitle;
        private Label lblGuide;

        public WelcomeForm()
        {
            InitializeComponent();
        }

        private void WelcomeForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Cleared here so callers that check m_bShow skip closing a page that is already
            // closed.
            m_bShow = false;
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
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblGuide = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // lblTitle
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("宋体", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblTitle.Location = new System.Drawing.Point(40, 40);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "欢迎使用故障树分析工具";
            // lblGuide
            this.lblGuide.AutoSize = true;
            this.lblGuide.Location = new System.Drawing.Point(44, 90);
            this.lblGuide.Name = "lblGuide";
            this.lblGuide.TabIndex = 1;
            this.lblGuide.Text = "开始：\r\n\r\n"
                + "    “文件”->“新建工程”：输入工程名称与存放位置，创建一个新的故障树工程；\r\n\r\n"
                + "    “文件”->“打开工程”：打开已有的故障树工程。\r\n\r\n"
                + "工程打开后，可在右侧的工程浏览器中添加、打开故障树，\r\n"
                + "在编辑区中绘制故障树，并进行定性、定量与仿真分析。";
            // WelcomeForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(600, 400);
            this.Controls.Add(this.lblGuide);
            this.Controls.Add(this.lblTitle);
            this.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Name = "WelcomeForm";
            this.Text = "起始页";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WelcomeForm_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
