namespace pledit.DialogForm {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;


    // NOTE: For loading designer in VS2003 or earlier, you must change base class from System.Windows.Forms.Form to System.Windows.Forms.UserControl
    /// <summary>
    /// This class provides the BPML enumeration data element add form.
    /// </summary>
    partial class EnumElemForm : System.Windows.Forms.Form {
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
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnConfirm = new System.Windows.Forms.Button();
            this.txName = new System.Windows.Forms.TextBox();
            this.lblElemName = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(186, 142);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "取  消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnConfirm
            // 
            this.btnConfirm.Location = new System.Drawing.Point(107, 142);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new System.Drawing.Size(75, 23);
            this.btnConfirm.TabIndex = 12;
            this.btnConfirm.Text = "确  定";
            this.btnConfirm.UseVisualStyleBackColor = true;
            this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click);
            // 
            // txName
            // 
            this.txName.Location = new System.Drawing.Point(84, 49);
            this.txName.Name = "txName";
            this.txName.Size = new System.Drawing.Size(177, 21);
            this.txName.TabIndex = 11;
            // 
            // lblElemName
            // 
            this.lblElemName.AutoSize = true;
            this.lblElemName.Location = new System.Drawing.Point(22, 53);
            this.lblElemName.Name = "lblElemName";
            this.lblElemName.Size = new System.Drawing.Size(59, 12);
            this.lblElemName.TabIndex = 10;
            this.lblElemName.Text = "选项名称:";
            // 
            // EnumElemForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 177);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnConfirm);
            this.Controls.Add(this.txName);
            this.Controls.Add(this.lblElemName);
            this.Name = "EnumElemForm";
            this.Text = "选项";
            this.Load += new System.EventHandler(this.EnumElemForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private Button btnCancel;
        private Button btnConfirm;
        private TextBox txName;
        private Label lblElemName;

    }
}
