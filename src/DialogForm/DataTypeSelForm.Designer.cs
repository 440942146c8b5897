namespace pledit.DialogForm
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    // NOTE: For loading designer in VS2003 or earlier, you must change base class from System.Windows.Forms.Form to System.Windows.Forms.UserControl
    /// <summary>
    /// This class provides the BPML data type select form.
    /// </summary>
    partial class DataTypeSelForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// The Dispose method releases resources used by the class.
        /// </summary>
        /// <remarks>This method overrides dispose method in class Control.</remarks>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataTypeSelForm));
            this.treeViewDataType = new System.Windows.Forms.TreeView();
            this.explorerImageList = new System.Windows.Forms.ImageList(this.components);
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnConfirm = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.lblRow = new System.Windows.Forms.Label();
            this.lblCol = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblDimSel = new System.Windows.Forms.Label();
            this.tbRows = new System.Windows.Forms.TextBox();
            this.tbCols = new System.Windows.Forms.TextBox();
            this.rbSingleData = new System.Windows.Forms.RadioButton();
            this.rbCollect = new System.Windows.Forms.RadioButton();
            this.cbDim = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // treeViewDataType
            // 
            this.treeViewDataType.ImageIndex = 0;
            this.treeViewDataType.ImageList = this.explorerImageList;
            this.treeViewDataType.Location = new System.Drawing.Point(-1, 25);
            this.treeViewDataType.Name = "treeViewDataType";
            this.treeViewDataType.SelectedImageIndex = 0;
            this.treeViewDataType.Size = new System.Drawing.Size(308, 258);
            this.treeViewDataType.TabIndex = 4;
            this.treeViewDataType.MouseClick += new System.Windows.Forms.MouseEventHandler(this.treeViewDataType_OnMouseClick);
            // 
            // explorerImageList
            // 
            this.explorerImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("explorerImageList.ImageStream")));
            this.explorerImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.explorerImageList.Images.SetKeyName(0, "Desktop.png");
            this.explorerImageList.Images.SetKeyName(1, "Folder.png");
            this.explorerImageList.Images.SetKeyName(2, "Document 1.png");
            this.explorerImageList.Images.SetKeyName(3, "File.png");
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(231, 403);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnConfirm
            // 
            this.btnConfirm.Location = new System.Drawing.Point(149, 404);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new System.Drawing.Size(75, 23);
            this.btnConfirm.TabIndex = 8;
            this.btnConfirm.Text = "确定";
            this.btnConfirm.UseVisualStyleBackColor = true;
            this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(2, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(113, 12);
            this.label1.TabIndex = 10;
            this.label1.Text = "单元数据类型设定：";
            // 
            // lblRow
            // 
            this.lblRow.AutoSize = true;
            this.lblRow.Location = new System.Drawing.Point(114, 351);
            this.lblRow.Name = "lblRow";
            this.lblRow.Size = new System.Drawing.Size(53, 12);
            this.lblRow.TabIndex = 12;
            this.lblRow.Text = "元素个数";
            this.lblRow.Visible = false;
            // 
            // lblCol
            // 
            this.lblCol.AutoSize = true;
            this.lblCol.Location = new System.Drawing.Point(138, 377);
            this.lblCol.Name = "lblCol";
            this.lblCol.Size = new System.Drawing.Size(29, 12);
            this.lblCol.TabIndex = 13;
            this.lblCol.Text = "列数";
            this.lblCol.Visible = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(-1, 288);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(309, 3);
            this.pictureBox1.TabIndex = 14;
            this.pictureBox1.TabStop = false;
            // 
            // lblDimSel
            // 
            this.lblDimSel.AutoSize = true;
            this.lblDimSel.Location = new System.Drawing.Point(114, 325);
            this.lblDimSel.Name = "lblDimSel";
            this.lblDimSel.Size = new System.Drawing.Size(53, 12);
            this.lblDimSel.TabIndex = 15;
            this.lblDimSel.Text = "维度设定";
            this.lblDimSel.Visible = false;
            // 
            // tbRows
            // 
            this.tbRows.Location = new System.Drawing.Point(179, 348);
            this.tbRows.Name = "tbRows";
            this.tbRows.Size = new System.Drawing.Size(102, 21);
            this.tbRows.TabIndex = 16;
            this.tbRows.Visible = false;
            // 
            // tbCols
            // 
            this.tbCols.Location = new System.Drawing.Point(179, 373);
            this.tbCols.Name = "tbCols";
            this.tbCols.Size = new System.Drawing.Size(102, 21);
            this.tbCols.TabIndex = 17;
            this.tbCols.Visible = false;
            // 
            // rbSingleData
            // 
            this.rbSingleData.AutoSize = true;
            this.rbSingleData.Location = new System.Drawing.Point(53, 297);
            this.rbSingleData.Name = "rbSingleData";
            this.rbSingleData.Size = new System.Drawing.Size(59, 16);
            this.rbSingleData.TabIndex = 18;
            this.rbSingleData.TabStop = true;
            this.rbSingleData.Text = "单数据";
            this.rbSingleData.UseVisualStyleBackColor = true;
            // 
            // rbCollect
            // 
            this.rbCollect.AutoSize = true;
            this.rbCollect.Location = new System.Drawing.Point(180, 297);
            this.rbCollect.Name = "rbCollect";
            this.rbCollect.Size = new System.Drawing.Size(71, 16);
            this.rbCollect.TabIndex = 19;
            this.rbCollect.TabStop = true;
            this.rbCollect.Text = "集合数据";
            this.rbCollect.UseVisualStyleBackColor = true;
            this.rbCollect.CheckedChanged += new System.EventHandler(this.rbCollect_OnCheckedChanged);
            // 
            // cbDim
            // 
            this.cbDim.FormattingEnabled = true;
            this.cbDim.Location = new System.Drawing.Point(179, 322);
            this.cbDim.Name = "cbDim";
            this.cbDim.Size = new System.Drawing.Size(102, 20);
            this.cbDim.TabIndex = 20;
            this.cbDim.Visible = false;
            this.cbDim.SelectedIndexChanged += new System.EventHandler(this.cbDim_OnSelectedIndexChanged);
            // 
            // DataTypeSelForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(306, 435);
            this.Controls.Add(this.cbDim);
            this.Controls.Add(this.rbCollect);
            this.Controls.Add(this.rbSingleData);
            this.Controls.Add(this.tbCols);
            this.Controls.Add(this.tbRows);
            this.Controls.Add(this.lblDimSel);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lblCol);
            this.Controls.Add(this.lblRow);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnConfirm);
            this.Controls.Add(this.treeViewDataType);
            this.Name = "DataTypeSelForm";
            this.Text = "确定数据类型";
            this.Load += new System.EventHandler(this.DataTypeSelForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private TreeView treeViewDataType;
        private ImageList explorerImageList;
        private Button btnCancel;
        private Button btnConfirm;
        private Label label1;
        private Label lblRow;
        private Label lblCol;
        private PictureBox pictureBox1;
        private Label lblDimSel;
        private TextBox tbRows;
        private TextBox tbCols;
        private RadioButton rbSingleData;
        private RadioButton rbCollect;
        private ComboBox cbDim;


    }
}
