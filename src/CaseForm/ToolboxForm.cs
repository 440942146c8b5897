using System;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace pledit.CaseForm
{
    /// <summary>
    /// 工具箱停靠面板。ProjectInfo.toolbox 保存它的引用；目前没有代码创建或显示它。
    /// </summary>
    public class ToolboxForm : DockContent
    {
        private System.ComponentModel.IContainer components = null;

        public ToolboxForm()
        {
            InitializeComponent();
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
            this.SuspendLayout();
            // ToolboxForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(200, 400);
            this.Name = "ToolboxForm";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockLeft;
            this.Text = "工具箱";
            this.ResumeLayout(false);
        }
    }
}
