namespace pledit.CaseForm
{
    partial class MinCurSetForm
    {
        private System.ComponentModel.IContainer components = null;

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
            this.btnClose = new System.Windows.Forms.Button();
            this.lvCutResult = new System.Windows.Forms.ListView();
            this.Seq = new System.Windows.Forms.ColumnHeader();
            this.CutSetStr = new System.Windows.Forms.ColumnHeader();
            this.Prob = new System.Windows.Forms.ColumnHeader();
            this.lblNote = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(478, 559);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "关  闭";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lvCutResult
            // 
            this.lvCutResult.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Seq,
            this.CutSetStr,
            this.Prob});
            this.lvCutResult.FullRowSelect = true;
            this.lvCutResult.GridLines = true;
            this.lvCutResult.Location = new System.Drawing.Point(66, 23);
            this.lvCutResult.MultiSelect = false;
            this.lvCutResult.Name = "lvCutResult";
            this.lvCutResult.Size = new System.Drawing.Size(487, 490);
            this.lvCutResult.TabIndex = 2;
            this.lvCutResult.UseCompatibleStateImageBehavior = false;
            this.lvCutResult.View = System.Windows.Forms.View.Details;
            this.lvCutResult.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvCutResult_ColumnClick);
            this.lvCutResult.SelectedIndexChanged += new System.EventHandler(this.lvCutResult_OnIndexChanged);
            // 
            // Seq
            // 
            this.Seq.Text = "序号";
            // 
            // CutSetStr
            // 
            this.CutSetStr.Text = "底事件序列";
            this.CutSetStr.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.CutSetStr.Width = 300;
            // 
            // Prob
            // 
            this.Prob.Text = "概率(点击排序)";
            this.Prob.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Prob.Width = 120;
            // 
            // lblNote
            // 
            this.lblNote.AutoSize = true;
            this.lblNote.Location = new System.Drawing.Point(27, 531);
            this.lblNote.Name = "lblNote";
            this.lblNote.Size = new System.Drawing.Size(581, 12);
            this.lblNote.TabIndex = 3;
            this.lblNote.Text = "说明：{...}说明大括号内的事件为中间事件，可通过“复制/粘贴”功能构建独立故障树对其进行详细分析！";
            this.lblNote.Visible = false;
            // 
            // MinCurSetForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(626, 589);
            this.Controls.Add(this.lblNote);
            this.Controls.Add(this.lvCutResult);
            this.Controls.Add(this.btnClose);
            this.Name = "MinCurSetForm";
            this.Text = "最小割集列表";
            this.Load += new System.EventHandler(this.MinCurSetForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.ListView lvCutResult;
        private System.Windows.Forms.ColumnHeader Seq;
        private System.Windows.Forms.ColumnHeader CutSetStr;
        private System.Windows.Forms.ColumnHeader Prob;
        private System.Windows.Forms.Label lblNote;
    }
}
