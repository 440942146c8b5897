namespace pledit.CaseForm
{
    partial class GateNodeProp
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
            this.tbNote = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cbGateType = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.txConNodeProb = new System.Windows.Forms.TextBox();
            this.lbConNodeProb = new System.Windows.Forms.Label();
            this.txConNodeName = new System.Windows.Forms.TextBox();
            this.lbConName = new System.Windows.Forms.Label();
            this.lbDecConst = new System.Windows.Forms.Label();
            this.tbDecConst = new System.Windows.Forms.TextBox();
            this.btnSelNode = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // tbNote
            // 
            this.tbNote.Location = new System.Drawing.Point(100, 148);
            this.tbNote.Multiline = true;
            this.tbNote.Name = "tbNote";
            this.tbNote.Size = new System.Drawing.Size(166, 42);
            this.tbNote.TabIndex = 18;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(51, 151);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(41, 12);
            this.label5.TabIndex = 17;
            this.label5.Text = "说明：";
            // 
            // cbGateType
            // 
            this.cbGateType.FormattingEnabled = true;
            this.cbGateType.Location = new System.Drawing.Point(100, 23);
            this.cbGateType.Name = "cbGateType";
            this.cbGateType.Size = new System.Drawing.Size(166, 20);
            this.cbGateType.TabIndex = 14;
            this.cbGateType.SelectedIndexChanged += new System.EventHandler(this.cbGateType_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(15, 26);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(77, 12);
            this.label4.TabIndex = 13;
            this.label4.Text = "逻辑门类型：";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(190, 206);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 21);
            this.buttonCancel.TabIndex = 21;
            this.buttonCancel.Text = "取消";
            // 
            // txConNodeProb
            // 
            this.txConNodeProb.Location = new System.Drawing.Point(100, 85);
            this.txConNodeProb.Name = "txConNodeProb";
            this.txConNodeProb.Size = new System.Drawing.Size(90, 21);
            this.txConNodeProb.TabIndex = 27;
            this.txConNodeProb.Visible = false;
            // 
            // lbConNodeProb
            // 
            this.lbConNodeProb.AutoSize = true;
            this.lbConNodeProb.Location = new System.Drawing.Point(31, 88);
            this.lbConNodeProb.Name = "lbConNodeProb";
            this.lbConNodeProb.Size = new System.Drawing.Size(65, 12);
            this.lbConNodeProb.TabIndex = 26;
            this.lbConNodeProb.Text = "发生概率：";
            this.lbConNodeProb.Visible = false;
            // 
            // txConNodeName
            // 
            this.txConNodeName.Location = new System.Drawing.Point(99, 53);
            this.txConNodeName.Name = "txConNodeName";
            this.txConNodeName.Size = new System.Drawing.Size(167, 21);
            this.txConNodeName.TabIndex = 25;
            this.txConNodeName.Visible = false;
            // 
            // lbConName
            // 
            this.lbConName.AutoSize = true;
            this.lbConName.Location = new System.Drawing.Point(31, 56);
            this.lbConName.Name = "lbConName";
            this.lbConName.Size = new System.Drawing.Size(65, 12);
            this.lbConName.TabIndex = 24;
            this.lbConName.Text = "触发条件：";
            this.lbConName.Visible = false;
            // 
            // lbDecConst
            // 
            this.lbDecConst.AutoSize = true;
            this.lbDecConst.Location = new System.Drawing.Point(31, 118);
            this.lbDecConst.Name = "lbDecConst";
            this.lbDecConst.Size = new System.Drawing.Size(65, 12);
            this.lbDecConst.TabIndex = 28;
            this.lbDecConst.Text = "表决常数：";
            this.lbDecConst.Visible = false;
            // 
            // tbDecConst
            // 
            this.tbDecConst.Location = new System.Drawing.Point(99, 115);
            this.tbDecConst.Name = "tbDecConst";
            this.tbDecConst.Size = new System.Drawing.Size(90, 21);
            this.tbDecConst.TabIndex = 29;
            this.tbDecConst.Visible = false;
            // 
            // btnSelNode
            // 
            this.btnSelNode.Font = new System.Drawing.Font("Humnst777 BlkCn BT", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSelNode.Location = new System.Drawing.Point(266, 53);
            this.btnSelNode.Name = "btnSelNode";
            this.btnSelNode.Size = new System.Drawing.Size(30, 21);
            this.btnSelNode.TabIndex = 30;
            this.btnSelNode.Text = "...";
            this.btnSelNode.UseVisualStyleBackColor = true;
            this.btnSelNode.Visible = false;
            this.btnSelNode.Click += new System.EventHandler(this.btnSelNode_Click);
            // 
            // btnOK
            // 
            this.btnOK.Font = new System.Drawing.Font("Humnst777 BlkCn BT", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOK.Location = new System.Drawing.Point(100, 206);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(84, 21);
            this.btnOK.TabIndex = 31;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.button1_Click);
            // 
            // GateNodeProp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(301, 232);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnSelNode);
            this.Controls.Add(this.tbDecConst);
            this.Controls.Add(this.lbDecConst);
            this.Controls.Add(this.txConNodeProb);
            this.Controls.Add(this.lbConNodeProb);
            this.Controls.Add(this.txConNodeName);
            this.Controls.Add(this.lbConName);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.tbNote);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.cbGateType);
            this.Controls.Add(this.label4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GateNodeProp";
            this.Text = "逻辑门节点信息";
            this.Load += new System.EventHandler(this.GateNodeProp_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox tbNote;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cbGateType;
        private System.Windows.Forms.Label label4;
        internal System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.TextBox txConNodeProb;
        private System.Windows.Forms.Label lbConNodeProb;
        private System.Windows.Forms.TextBox txConNodeName;
        private System.Windows.Forms.Label lbConName;
        private System.Windows.Forms.Label lbDecConst;
        private System.Windows.Forms.TextBox tbDecConst;
        private System.Windows.Forms.Button btnSelNode;
        private System.Windows.Forms.Button btnOK;
    }
}
