/*
 * Finds the currently selected node in the workspace flow and checks whether a name belongs to a
 * node of the latest step, alongside the designer setup and disposal for this docked form. The
 * name check reads only the last entry of m_ltStepAuxDataList. The form is created without a close
 * button or control box, and its Activated and Load handlers are wired in InitializeComponent.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Alrerel.Graph;
using pledit.CaseObjects;
using pledit.Flow;


namespace pledit.CaseForm
{
	/// <summary>
	/// 工作空间
	/// </summary>
	
	public partial class WorkspaceForm : DockContent
	{
		private Hashtable m_htLevelCutSet=new Hashtable();
		/// <summary>
		/// Static, so every WorkspaceForm instance shares this one table.
		/// </summary>
		private static Hashtable m_htWholeNameListInCutSet=new Hashtable();


		/// <summary>
		/// Returns the first selected node in workspaceCaseFlow.Nodes in enumeration order, or null
		/// when no node is selected.
		/// </summary>
		public Node GetCurrSelNode()
		{
			Node retnode=null;

			foreach(Node node in this.workspaceCaseFlow.Nodes)
				if(node.Selected)
				{
					retnode=node;
					break;
				}

			return retnode;
		}

		//判断某个虚拟节点是否存在
		public bool IfVirtualNode(string sName)
		{
			bool bfind = false;
			YtSimuNodeData ymnd = new YtSimuNodeData();
			YtStepProbCompAuxData spcad = new YtStepProbCompAuxData();

			int nStepNum = m_ltStepAuxDataList.Count;
			if (nStepNum > 0)
			{
				// Only the last step's aux data is searched, so an empty step list makes the
				// method return false.
				spcad = (YtStepProbCompAuxData) m_ltStepAuxDataList[nStepNum-1];
				Hashtable htOrSimuNodeList = spcad.htOrSimuNodeList;	//当前步骤中的所有节点

				foreach (int key in htOrSimuNodeList.Keys)
				{
					ymnd = (YtSimuNodeData)htOrSimuNodeList[key];		
					// Matching uses exact string equality on sName, and the scan stops at the
					// first hit.
					if (ymnd.sName == sName)
					{
						bfind = true;
						break;
					}
				}
			}

			return bfind;
		}

		#region "Component Designer generated code"
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            // 
            // WorkspaceForm
            // 
			this.SuspendLayout();
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(499, 262);
			this.CloseButton=false;
			this.CloseButtonVisible = false;
			this.ControlBox = false;
			this.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WorkspaceForm";
			this.Text = "Workspace";
			this.Activated += new System.EventHandler(this.WorkspaceForm_Activated);
			this.Load += new System.EventHandler(this.WorkspaceForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
	}
}
