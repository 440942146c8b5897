/*
 * A dockable panel that hosts one PropertyGrid filling its client area. Other code reaches the
 * grid through the PropertyGrid property to choose what it displays.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Alrerel.Graph;
using WeifenLuo.WinFormsUI.Docking;

namespace pledit.CaseForm
{
	/// <summary>
	/// Summary description for PropertyForm.
	/// </summary>
	public class PropertyForm : DockContent
	{
        public PropertyForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Runs after InitializeComponent, so this title replaces the designer's Text value.
			this.Text = "属性";
		}

        /// <summary>
        /// Returns the grid created in InitializeComponent, which is null until the constructor has
        /// run it.
        /// </summary>
        public System.Windows.Forms.PropertyGrid PropertyGrid
		{
			get
			{
                return propertyGrid;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.SuspendLayout();
            // 
            // propertyGrid
            // 
            this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid.Location = new System.Drawing.Point(0, 0);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.Size = new System.Drawing.Size(288, 262);
            this.propertyGrid.TabIndex = 0;
            // 
            // PropertyForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(288, 262);
            this.Controls.Add(this.propertyGrid);
            this.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Name = "PropertyForm";
            this.Text = "Propertites";
            this.ResumeLayout(false);

        }
		#endregion

		#region sub member defines

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PropertyGrid propertyGrid;
        #endregion
    }
}
