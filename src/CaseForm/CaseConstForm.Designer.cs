using System.ComponentModel;
using System.Windows.Forms;

namespace pledit.CaseForm
{
    partial class CaseConstForm
    {
        /// <summary>
        ///Required designer variable.
        /// </summary>
        private IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        ///Required method for Designer support - do not modify
        ///the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rbChar = new System.Windows.Forms.RadioButton();
            this.rbEnum = new System.Windows.Forms.RadioButton();
            this.rbDigit = new System.Windows.Forms.RadioButton();
            this.txConstOperantStr = new System.Windows.Forms.TextBox();
            this.lbData = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnConfirm = new System.Windows.Forms.Button();
            this.lblEnumType = new System.Windows.Forms.Label();
            this.cbEnumType = new System.Windows.Forms.ComboBox();
            this.lblEnumItem = new System.Windows.Forms.Label();
            this.lbEnumItemList = new System.Windows.Forms.ListBox();
            this.rbDefault = new System.Windows.Forms.RadioButton();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            //
            //label2
            //
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 36);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(89, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "选项数据类型：";
            //
            //groupBox2
            //
            this.groupBox2.Controls.Add(this.rbDefault);
            this.groupBox2.Controls.Add(this.rbChar);
            this.groupBox2.Controls.Add(this.rbEnum);
            this.groupBox2.Controls.Add(this.rbDigit);
            this.groupBox2.Location = new System.Drawing.Point(98, 17);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(286, 48);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            //
            //rbChar
            //
            this.rbChar.AutoSize = true;
            this.rbChar.Location = new System.Drawing.Point(68, 18);
            this.rbChar.Name = "rbChar";
            this.rbChar.Size = new System.Drawing.Size(47, 16);
            this.rbChar.TabIndex = 2;
            this.rbChar.TabStop = true;
            this.rbChar.Text = "字符";
            this.rbChar.UseVisualStyleBackColor = true;
            //
            //rbEnum
            //
            this.rbEnum.AutoSize = true;
            this.rbEnum.Location = new System.Drawing.Point(126, 18);
            this.rbEnum.Name = "rbEnum";
            this.rbEnum.Size = new System.Drawing.Size(71, 16);
            this.rbEnum.TabIndex = 1;
            this.rbEnum.TabStop = true;
            this.rbEnum.Text = "枚举元素";
            this.rbEnum.UseVisualStyleBackColor = true;
            this.rbEnum.MouseClick += new System.Windows.Forms.MouseEventHandler(this.rbEnum_OnMouseClicked);
            //
            //rbDigit
            //
            this.rbDigit.AutoSize = true;
            this.rbDigit.Location = new System.Drawing.Point(9, 17);
            this.rbDigit.Name = "rbDigit";
            this.rbDigit.Size = new System.Drawing.Size(47, 16);
            this.rbDigit.TabIndex = 0;
            this.rbDigit.TabStop = true;
            this.rbDigit.Text = "整数";
            this.rbDigit.UseVisualStyleBackColor = true;
            //
            //txConstOperantStr
            //
            this.txConstOperantStr.Location = new System.Drawing.Point(98, 114);
            this.txConstOperantStr.Multiline = true;
            this.txConstOperantStr.Name = "txConstOperantStr";
            this.txConstOperantStr.Size = new System.Drawing.Size(155, 25);
            this.txConstOperantStr.TabIndex = 5;
            //
            //lbData
            //
            this.lbData.AutoSize = true;
            this.lbData.Location = new System.Drawing.Point(54, 117);
            this.lbData.Name = "lbData";
            this.lbData.Size = new System.Drawing.Size(41, 12);
            this.lbData.TabIndex = 4;
            this.lbData.Text = "数据：";
            //
            //btnCancel
            //
            this.btnCancel.Location = new System.Drawing.Point(305, 208);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 16;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            //
            //btnConfirm
            //
            this.btnConfirm.Location = new System.Drawing.Point(224, 209);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new System.Drawing.Size(75, 23);
            this.btnConfirm.TabIndex = 15;
            this.btnConfirm.Text = "确定";
            this.btnConfirm.UseVisualStyleBackColor = true;
            this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click);
            //
            //lblEnumType
            //
            this.lblEnumType.AutoSize = true;
            this.lblEnumType.Location = new System.Drawing.Point(30, 82);
            this.lblEnumType.Name = "lblEnumType";
            this.lblEnumType.Size = new System.Drawing.Size(65, 12);
            this.lblEnumType.TabIndex = 17;
            this.lblEnumType.Text = "选项类型：";
            //
            //cbEnumType
            //
            this.cbEnumType.FormattingEnabled = true;
            this.cbEnumType.Location = new System.Drawing.Point(98, 80);
            this.cbEnumType.Name = "cbEnumType";
            this.cbEnumType.Size = new System.Drawing.Size(95, 20);
            this.cbEnumType.TabIndex = 18;
            this.cbEnumType.SelectedIndexChanged += new System.EventHandler(this.cbEnumType_OnSelectedIndexChanged);
            //
            //lblEnumItem
            //
            this.lblEnumItem.AutoSize = true;
            this.lblEnumItem.Location = new System.Drawing.Point(207, 84);
            this.lblEnumItem.Name = "lblEnumItem";
            this.lblEnumItem.Size = new System.Drawing.Size(65, 12);
            this.lblEnumItem.TabIndex = 19;
            this.lblEnumItem.Text = "选项数据：";
            //
            //lbEnumItemList
            //
            this.lbEnumItemList.FormattingEnabled = true;
            this.lbEnumItemList.ItemHeight = 12;
            this.lbEnumItemList.Location = new System.Drawing.Point(276, 80);
            this.lbEnumItemList.Name = "lbEnumItemList";
            this.lbEnumItemList.Size = new System.Drawing.Size(103, 112);
            this.lbEnumItemList.TabIndex = 20;
            //
            //rbDefault
            //
            this.rbDefault.AutoSize = true;
            this.rbDefault.Location = new System.Drawing.Point(207, 18);
            this.rbDefault.Name = "rbDefault";
            this.rbDefault.Size = new System.Drawing.Size(71, 16);
            this.rbDefault.TabIndex = 3;
            this.rbDefault.TabStop = true;
            this.rbDefault.Text = "缺省选项";
            this.rbDefault.UseVisualStyleBackColor = true;
            this.rbDefault.MouseClick += new System.Windows.Forms.MouseEventHandler(this.rbDefault_OnMouseClicked);
            //
            //CaseConstForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(396, 234);
            this.Controls.Add(this.lbEnumItemList);
            this.Controls.Add(this.lblEnumItem);
            this.Controls.Add(this.cbEnumType);
            this.Controls.Add(this.lblEnumType);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnConfirm);
            this.Controls.Add(this.txConstOperantStr);
            this.Controls.Add(this.lbData);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.groupBox2);
            this.Name = "CaseConstForm";
            this.Text = "选项设置";
            this.Load += new System.EventHandler(this.CaseConstForm_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private Label label2;
        private GroupBox groupBox2;
        private RadioButton rbChar;
        private RadioButton rbEnum;
        private RadioButton rbDigit;
        private TextBox txConstOperantStr;
        private Label lbData;
        private Button btnCancel;
        private Button btnConfirm;
        private Label lblEnumType;
        private ComboBox cbEnumType;
        private Label lblEnumItem;
        private ListBox lbEnumItemList;
        private RadioButton rbDefault;
    }
}
