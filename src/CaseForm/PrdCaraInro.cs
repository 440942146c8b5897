/*
 * Dialog that lists the product's main features in a rich text box and closes on its button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace pledit.CaseForm
{
    public class PrdCaraInro : Form
    {
        public PrdCaraInro()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the numbered feature list at load time, with each item separated by a blank line
        /// (two CR LF pairs). It replaces whatever text the box holds.
        /// </summary>
        private void PrdCaraInro_Load(object sender, EventArgs e)
        {
            string strIntro = "1 支持单棵大型复杂故障树的建模及分析；";
            strIntro += "\r\n" + "\r\n" + "2 支持经由《子树》节点关联起来的多颗关联故障树的建模以及相应的一次性分析；";
            strIntro += "\r\n" + "\r\n" + "3 支持以故障发生概率为数据基础的故障树分析，也支持以故障率为数据基础的故障树分析；";
            strIntro += "\r\n" + "\r\n" + "4 支持对包含指数分布函数、正态分布函数等多种寿命分布函数的底事件构成的故障树进行故障树分析；";
            strIntro += "\r\n" + "\r\n" + "5 支持对复杂故障树进行海量仿真次数的蒙特卡洛仿真；";
            strIntro += "\r\n" + "\r\n" + "6 支持包含小概率事件的故障树的计算及仿真；";
            strIntro += "\r\n" + "\r\n" + "7 支持GJB768A中定义的全部逻辑门类型的建模及分析；";
            strIntro += "\r\n" + "\r\n" + "8 支持动态故障树定义的全部逻辑门类型的建模及分析；";
            strIntro += "\r\n" + "\r\n" + "9 建模便捷，编辑功能强，故障树模型准确美观；";
            strIntro += "\r\n" + "\r\n" + "10 故障树分析及仿真准确高效；";
            strIntro += "\r\n" + "\r\n" + "11 支持故障树分析即服务（FTAAAS）；";
            rtIntro.Text = strIntro;
        }

        /// <summary>
        /// Closing is the only action; the dialog keeps no result for the caller.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.RichTextBox rtIntro;
        private System.Windows.Forms.Button btnClose;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Centers the dialog on its parent and hooks the Load handler that fills the text.
        /// </summary>
        private void InitializeComponent()
        {
            this.rtIntro = new System.Windows.Forms.RichTextBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // rtIntro
            this.rtIntro.Location = new System.Drawing.Point(12, 12);
            this.rtIntro.Name = "rtIntro";
            this.rtIntro.Size = new System.Drawing.Size(452, 385);
            this.rtIntro.TabIndex = 0;
            this.rtIntro.Text = "";
            // btnClose
            this.btnClose.Location = new System.Drawing.Point(389, 401);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "关  闭";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // PrdCaraInro
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(476, 423);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.rtIntro);
            this.MinimizeBox = false;
            this.Name = "PrdCaraInro";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "主要特点简介";
            this.Load += new System.EventHandler(this.PrdCaraInro_Load);
            this.ResumeLayout(false);
        }
    }
}
