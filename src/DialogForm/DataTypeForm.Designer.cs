namespace pledit.DialogForm {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;


    // NOTE: For loading designer in VS2003 or earlier, you must change base class from System.Windows.Forms.Form to System.Windows.Forms.UserControl
    /// <summary>
    /// This class provides the BPML data type definition form.
    /// </summary>
    partial class DataTypeForm : System.Windows.Forms.Form {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The Dispose method releases resources used by the class.
        /// </summary>
        /// <remarks>This method overrides dispose method in class Control.</remarks>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.txName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.rbStruct = new System.Windows.Forms.RadioButton();
            this.rbEnum = new System.Windows.Forms.RadioButton();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnConfirm = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txName
            // 
            this.txName.Location = new System.Drawing.Point(67, 72);
            this.txName.Name = "txName";
            this.txName.Size = new System.Drawing.Size(205, 21);
            this.txName.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(30, 76);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "名称:";
            // 
            // rbStruct
            // 
            this.rbStruct.AutoSize = true;
            this.rbStruct.Location = new System.Drawing.Point(89, 30);
            this.rbStruct.Name = "rbStruct";
            this.rbStruct.Size = new System.Drawing.Size(71, 16);
            this.rbStruct.TabIndex = 4;
            this.rbStruct.TabStop = true;
            this.rbStruct.Text = "数据组合";
            this.rbStruct.UseVisualStyleBackColor = true;
            // 
            // rbEnum
            // 
            this.rbEnum.AutoSize = true;
            this.rbEnum.Location = new System.Drawing.Point(180, 30);
            this.rbEnum.Name = "rbEnum";
            this.rbEnum.Size = new System.Drawing.Size(71, 16);
            this.rbEnum.TabIndex = 5;
            this.rbEnum.TabStop = true;
            this.rbEnum.Text = "选项集合";
            this.rbEnum.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(197, 136);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "取  消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnConfirm
            // 
            this.btnConfirm.Location = new System.Drawing.Point(118, 136);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new System.Drawing.Size(75, 23);
            this.btnConfirm.TabIndex = 8;
            this.btnConfirm.Text = "确  定";
            this.btnConfirm.UseVisualStyleBackColor = true;
            this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(5, 30);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 12);
            this.label2.TabIndex = 10;
            this.label2.Text = "数据形态:";
            // 
            // DataTypeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 181);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnConfirm);
            this.Controls.Add(this.rbEnum);
            this.Controls.Add(this.rbStruct);
            this.Controls.Add(this.txName);
            this.Controls.Add(this.label1);
            this.Name = "DataTypeForm";
            this.Text = "数据类型";
            this.Load += new System.EventHandler(this.DataTypeForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private TextBox txName;
        private Label label1;
        private RadioButton rbStruct;
        private RadioButton rbEnum;
        private Button btnCancel;
        private Button btnConfirm;
        private Label label2;

    }
}
