namespace pledit.CaseForm
{
    partial class SolutionExplorerForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SolutionExplorerForm));
            this.solutionExplorerTreeView = new System.Windows.Forms.TreeView();
            this.explorerImageList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // solutionExplorerTreeView
            // 
            this.solutionExplorerTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.solutionExplorerTreeView.ImageIndex = 0;
            this.solutionExplorerTreeView.ImageList = this.explorerImageList;
            this.solutionExplorerTreeView.Location = new System.Drawing.Point(0, 0);
            this.solutionExplorerTreeView.Name = "solutionExplorerTreeView";
            this.solutionExplorerTreeView.SelectedImageIndex = 0;
            this.solutionExplorerTreeView.Size = new System.Drawing.Size(284, 262);
            this.solutionExplorerTreeView.TabIndex = 0;
            this.solutionExplorerTreeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.solutionExplorerTreeView_AfterLabelEdit);
            this.solutionExplorerTreeView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.solutionExplorerTreeView_MouseClick);
            this.solutionExplorerTreeView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.solutionExplorerTreeView_MouseDoubleClick);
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
            // SolutionExplorerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.ControlBox = false;
            this.Controls.Add(this.solutionExplorerTreeView);
            this.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SolutionExplorerForm";
            this.Text = "SolutionExplorer";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TreeView solutionExplorerTreeView;
        private System.Windows.Forms.ImageList explorerImageList;
    }
}
