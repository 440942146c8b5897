/*
 * Dialog that collects a trigger event and the events it triggers, for a gate titled 功能相关门. On
 * load it hides the probability fields and fills the name box and list view from public fields the
 * caller set beforehand. The trigger is either picked from an existing node through frmNodeTree or
 * defined through TriggerEventForm, which also reveals the probability fields. Triggered events
 * are added through frmNodeTree and refused when they repeat the trigger or a listed event. OK
 * validates, copies the rows back into the public name and index lists, sets m_nState to 1 and
 * closes, after which the caller reads those fields.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Alrerel.Graph;

namespace pledit.CaseForm
{
	public class FuncRelGateForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button btnSelNode;
		private System.Windows.Forms.TextBox txConNodeName;
		private System.Windows.Forms.Label lbConName;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListView lvEventList;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		internal System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonDelNode;
		private System.Windows.Forms.Button buttonAddNode;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Label lbProb;
		private System.Windows.Forms.TextBox txProb;

		/// <summary>
		/// 保存Condition节点的索引号
		/// </summary>
		public int   m_nTriggerNodeIndex = -1;

		/// <summary>
		/// 保存Condition节点的名字
		/// </summary>
		public string m_sTriggerNodeName = "";

		/// <summary>
		/// 保存Event节点的名字列表
		/// </summary>
		public System.Collections.Generic.List<string> m_lTriggeredNodeNameList = null;

		/// <summary>
		/// Node indexes kept position for position with m_lTriggeredNodeNameList; Load reads both
		/// with the same index, so a caller must fill them to equal length.
		/// </summary>
		public System.Collections.Generic.List<int>    m_lTriggeredNodeIndexList = null;

		/// <summary>
		/// 1表示设置完整
		/// </summary>
		public int   m_nState;

		/// <summary>
		/// 是否为叶结点
		/// </summary>
		public bool  m_bLeafTrigerNode = false;

		public string m_sNewTrigNodeName = "";
		/// <summary>
		/// Probability parsed from txProb by buttonOK_Click; it stays 0 when that box is empty.
		/// </summary>
		public double m_dNewTrigNodeProb = 0;
		private Button btnNew;

		public FuncRelGateForm()
		{
			//
			// Required for Windows Form Designer support
			//
            InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.btnSelNode = new System.Windows.Forms.Button();
			this.txConNodeName = new System.Windows.Forms.TextBox();
			this.lbConName = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.lvEventList = new System.Windows.Forms.ListView();
			this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonDelNode = new System.Windows.Forms.Button();
			this.buttonAddNode = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.lbProb = new System.Windows.Forms.Label();
			this.txProb = new System.Windows.Forms.TextBox();
			this.btnNew = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnSelNode
			// 
			this.btnSelNode.Font = new System.Drawing.Font("Humnst777 BlkCn BT", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnSelNode.Location = new System.Drawing.Point(269, 17);
			this.btnSelNode.Name = "btnSelNode";
			this.btnSelNode.Size = new System.Drawing.Size(30, 21);
			this.btnSelNode.TabIndex = 33;
			this.btnSelNode.Text = "...";
			this.btnSelNode.UseVisualStyleBackColor = true;
			this.btnSelNode.Click += new System.EventHandler(this.btnSelNode_Click);
			// 
			// txConNodeName
			// 
			this.txConNodeName.Location = new System.Drawing.Point(102, 17);
			this.txConNodeName.Name = "txConNodeName";
			this.txConNodeName.ReadOnly = true;
			this.txConNodeName.Size = new System.Drawing.Size(167, 21);
			this.txConNodeName.TabIndex = 32;
			// 
			// lbConName
			// 
			this.lbConName.AutoSize = true;
			this.lbConName.Location = new System.Drawing.Point(34, 20);
			this.lbConName.Name = "lbConName";
			this.lbConName.Size = new System.Drawing.Size(65, 12);
			this.lbConName.TabIndex = 31;
			this.lbConName.Text = "触发事件：";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(124, 84);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(89, 12);
			this.label1.TabIndex = 34;
			this.label1.Text = "被触发事件列表";
			// 
			// lvEventList
			// 
			this.lvEventList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeader7,
			this.columnHeader3});
			this.lvEventList.FullRowSelect = true;
			this.lvEventList.GridLines = true;
			this.lvEventList.Location = new System.Drawing.Point(31, 101);
			this.lvEventList.MultiSelect = false;
			this.lvEventList.Name = "lvEventList";
			this.lvEventList.Size = new System.Drawing.Size(268, 180);
			this.lvEventList.TabIndex = 35;
			this.lvEventList.UseCompatibleStateImageBehavior = false;
			this.lvEventList.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader7
			// 
			this.columnHeader7.Text = "序号";
			this.columnHeader7.Width = 40;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "事件名称";
			this.columnHeader3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.columnHeader3.Width = 230;
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(224, 323);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 24);
			this.buttonCancel.TabIndex = 37;
			this.buttonCancel.Text = "取消";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonDelNode
			// 
			this.buttonDelNode.Font = new System.Drawing.Font("Humnst777 BlkCn BT", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonDelNode.Location = new System.Drawing.Point(75, 287);
			this.buttonDelNode.Name = "buttonDelNode";
			this.buttonDelNode.Size = new System.Drawing.Size(41, 23);
			this.buttonDelNode.TabIndex = 40;
			this.buttonDelNode.Text = "删除";
			this.buttonDelNode.UseVisualStyleBackColor = true;
			this.buttonDelNode.Click += new System.EventHandler(this.buttonDelNode_Click);
			// 
			// buttonAddNode
			// 
			this.buttonAddNode.Font = new System.Drawing.Font("Humnst777 BlkCn BT", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonAddNode.Location = new System.Drawing.Point(30, 287);
			this.buttonAddNode.Name = "buttonAddNode";
			this.buttonAddNode.Size = new System.Drawing.Size(41, 23);
			this.buttonAddNode.TabIndex = 41;
			this.buttonAddNode.Text = "添加";
			this.buttonAddNode.UseVisualStyleBackColor = true;
			this.buttonAddNode.Click += new System.EventHandler(this.buttonAddNode_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(147, 324);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 42;
			this.buttonOK.Text = "确定";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// lbProb
			// 
			this.lbProb.AutoSize = true;
			this.lbProb.Location = new System.Drawing.Point(34, 53);
			this.lbProb.Name = "lbProb";
			this.lbProb.Size = new System.Drawing.Size(65, 12);
			this.lbProb.TabIndex = 44;
			this.lbProb.Text = "发生概率：";
			// 
			// txProb
			// 
			this.txProb.Location = new System.Drawing.Point(102, 50);
			this.txProb.Name = "txProb";
			this.txProb.ReadOnly = true;
			this.txProb.Size = new System.Drawing.Size(167, 21);
			this.txProb.TabIndex = 45;
			// 
			// btnNew
			// 
			this.btnNew.Location = new System.Drawing.Point(302, 17);
			this.btnNew.Name = "btnNew";
			this.btnNew.Size = new System.Drawing.Size(40, 21);
			this.btnNew.TabIndex = 43;
			this.btnNew.Text = "新建";
			this.btnNew.UseVisualStyleBackColor = true;
			this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
			// 
			// FuncRelGateForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(347, 355);
			this.Controls.Add(this.txProb);
			this.Controls.Add(this.lbProb);
			this.Controls.Add(this.btnNew);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonAddNode);
			this.Controls.Add(this.buttonDelNode);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.lvEventList);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnSelNode);
			this.Controls.Add(this.txConNodeName);
			this.Controls.Add(this.lbConName);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FuncRelGateForm";
			this.Text = "功能相关门";
			this.Load += new System.EventHandler(this.FuncRelGateForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// Closes without writing any result field, so m_nState keeps whatever value it had; the
		/// button's DialogResult is Cancel as well.
		/// </summary>
		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Picks an existing node as the trigger through frmNodeTree, refusing one that equals the
		/// current trigger or a listed triggered event.
		/// </summary>
		private void btnSelNode_Click(object sender, System.EventArgs e)
		{
			frmNodeTree frm = new frmNodeTree();
			frm.m_nSelType = 1;
			frm.ShowDialog();
			// Nothing changes when the tree dialog closes without a selection.
			if(frm.m_bSelNode == true)
			{
				string sNodeName = "";
				bool bRepeatedNode = false;

				sNodeName = frm.m_sSelNodeName;
				bRepeatedNode = IfRepeatedNode(sNodeName);
				if(bRepeatedNode==false)
				{
					// Marks the trigger as an existing node; this does not hide the probability
					// fields if btnNew_Click showed them.
					this.m_bLeafTrigerNode = true;
					txConNodeName.Text = frm.m_sSelNodeName;
					m_nTriggerNodeIndex = frm.m_nSelNodeIndex;
				}
			}
		}

		/// <summary>
		/// Returns true, after showing a message, when the name equals the trigger box text or any
		/// row's event name; an empty list leaves only the trigger comparison.
		/// </summary>
		private bool IfRepeatedNode(string sNodeName)
		{
			bool bResult = false;
			string sConName = txConNodeName.Text;

			if(sNodeName==sConName)
			{
				bResult = true;
				MessageBox.Show("同当前触发事件相同，选择无效！");
			}
			else
			{
				ListViewItem item = null;
				int nCount = lvEventList.Items.Count;
				string sEvent = "";

				for(int i=0;i<nCount;i++)
				{
					item = lvEventList.Items[i];
					// Column 1 holds the event name; column 0 is only the sequence number.
					sEvent = item.SubItems[1].Text;
					if(sEvent==sNodeName)
					{
						bResult = true;
						MessageBox.Show("同被触发事件相同，选择无效！");
						break;
					}
				}
			}

			return bResult;
		}

		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			
		}

		private void buttonDel_Click(object sender, System.EventArgs e)
		{
			int nSelCount = lvEventList.SelectedItems.Count;
			if(nSelCount>0)
			{
				int i = lvEventList.SelectedIndices[0];
				lvEventList.Items[i].Remove();
			}
			else
				MessageBox.Show("请先通过鼠标点击一行选中一个事件后才能够删除！");
		}

		private void buttonConfirm_Click(object sender, System.EventArgs e)
		{
			ListViewItem item     = null;
			string sName   = "";
			int    nCount  = lvEventList.Items.Count;
			int    nValue = -1;
			int    nTextLen = -1;

			m_sTriggerNodeName = txConNodeName.Text;
			nTextLen = m_sTriggerNodeName.Length;
			if(nTextLen==0)
			{
				MessageBox.Show("触发事件不能为空！");
				return;
			}
			if(nCount==0)
			{
				MessageBox.Show("请至少设定一个被触发事件！");
				return;
			}

			m_nState   = 1;
			if(m_lTriggeredNodeNameList==null)
				m_lTriggeredNodeNameList = new System.Collections.Generic.List<string>();
			else
				m_lTriggeredNodeNameList.Clear();
			if(m_lTriggeredNodeIndexList==null)
				m_lTriggeredNodeIndexList = new System.Collections.Generic.List<int>();
			else
				m_lTriggeredNodeIndexList.Clear();
			for(int i=0;i<nCount;i++)
			{
				item = lvEventList.Items[i];
				nValue = Convert.ToInt32(item.Tag);
				sName = item.SubItems[1].Text;
				m_lTriggeredNodeNameList.Add(sName);
				m_lTriggeredNodeIndexList.Add(nValue);
			}

			m_nState = 1;
			Close();
		}

		private void buttonDelNode_Click(object sender, System.EventArgs e)
		{
			int nSelCount = lvEventList.SelectedItems.Count;
			if(nSelCount>0)
			{
				int i = lvEventList.SelectedIndices[0];
				lvEventList.Items[i].Remove();
			}
			else
				MessageBox.Show("请先通过鼠标点击一行选中一个事件后才能够删除！");
		}

		/// <summary>
		/// Adds one triggered event chosen through frmNodeTree; a trigger must be set first, and
		/// repeats are refused by IfRepeatedNode.
		/// </summary>
		private void buttonAddNode_Click(object sender, System.EventArgs e)
		{
			int nTextLen = -1;

			string sTriNode = txConNodeName.Text;
			nTextLen = sTriNode.Length;
			if(nTextLen==0)
			{
				MessageBox.Show("请先设置触发节点！");
				return;
			}
			frmNodeTree    frm = new frmNodeTree();
			string sName   = "";
			int    nIndex  = -1;
			ListViewItem item  = new ListViewItem();
			bool   bRepeated = false;
			int nTotalCount = 0;

			frm.m_nSelType = 1;
			// Hands the trigger's index to the tree dialog; btnNew_Click never updates
			// m_nTriggerNodeIndex.
			frm.m_nCurrNodeIndex = m_nTriggerNodeIndex;
			frm.ShowDialog();
			if(frm.m_bSelNode == true)
			{
				sName  = frm.m_sSelNodeName;
				nIndex = frm.m_nSelNodeIndex;

				bRepeated = IfRepeatedNode(sName);
				if(bRepeated==false)
				{
					item = new ListViewItem();
					nTotalCount = lvEventList.Items.Count;
					// Sequence number is the row count plus one, so with two rows the new row is
					// numbered 3.
					item.Text = Convert.ToString(nTotalCount+1);
					item.SubItems.Add(sName);
					// Tag carries the node index that buttonOK_Click reads back with
					// Convert.ToInt32.
					item.Tag = nIndex;
					lvEventList.Items.Add(item);
				}
			}
		}

		/// <summary>
		/// Shows the caller's preset trigger name and triggered events, numbering rows from 1; the
		/// probability fields start hidden.
		/// </summary>
		private void FuncRelGateForm_Load(object sender, System.EventArgs e)
		{
			lbProb.Visible = false;
			txProb.Visible = false;

			txConNodeName.Text = this.m_sTriggerNodeName;

			if(this.m_lTriggeredNodeNameList!=null)
			{
				int nCount = m_lTriggeredNodeNameList.Count;
				string sName = "";
				int nIndex = -1;
				ListViewItem item = new ListViewItem();

				for(int i=0;i<nCount;i++)
				{
					sName  = m_lTriggeredNodeNameList[i];
					// Assumes m_lTriggeredNodeIndexList is non-null and at least as long as the
					// name list.
					nIndex = m_lTriggeredNodeIndexList[i];
					item = new ListViewItem();
					item.Text = Convert.ToString(i+1);
					item.SubItems.Add(sName);
					item.Tag = nIndex;
					lvEventList.Items.Add(item);
				}
			}
		}

		/// <summary>
		/// Validates that a trigger and at least one triggered event exist, then rebuilds the
		/// public lists from the rows in display order.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			ListViewItem item     = null;
			string sName   = "";
			int    nCount  = lvEventList.Items.Count;
			int    nValue = -1;
			int    nTextLen = -1;
			string sValue = "";

			sValue = txProb.Text;
			nTextLen = sValue.Length;
			if(nTextLen>0)
			{
				this.m_dNewTrigNodeProb = Convert.ToDouble(sValue);
			}

			m_sTriggerNodeName = txConNodeName.Text;
			nTextLen = m_sTriggerNodeName.Length;
			if(nTextLen==0)
			{
				MessageBox.Show("触发事件不能为空！");
				return;
			}
			if(nCount==0)
			{
				MessageBox.Show("请至少设定一个被触发事件！");
				return;
			}

			m_nState   = 1;
			// Existing lists are cleared and refilled rather than replaced, so references the
			// caller holds see the new content.
			if(m_lTriggeredNodeNameList==null)
				m_lTriggeredNodeNameList = new System.Collections.Generic.List<string>();
			else
				m_lTriggeredNodeNameList.Clear();
			if(m_lTriggeredNodeIndexList==null)
				m_lTriggeredNodeIndexList = new System.Collections.Generic.List<int>();
			else
				m_lTriggeredNodeIndexList.Clear();
			for(int i=0;i<nCount;i++)
			{
				item = lvEventList.Items[i];
				nValue = Convert.ToInt32(item.Tag);
				sName = item.SubItems[1].Text;
				m_lTriggeredNodeNameList.Add(sName);
				m_lTriggeredNodeIndexList.Add(nValue);
			}

			m_nState = 1;
			this.Close();		
		}

		/// <summary>
		/// Defines a new trigger through TriggerEventForm and shows its probability; only confirmed
		/// input is taken.
		/// </summary>
		private void btnNew_Click(object sender, EventArgs e)
		{
			TriggerEventForm frm = new TriggerEventForm();
			frm.ShowDialog();
			if(frm.m_bConfirmed == true)
			{
				this.m_bLeafTrigerNode = false;
				lbProb.Visible = true;
				txProb.Visible = true;

				// Only the name and probability text are copied; m_nTriggerNodeIndex stays as it
				// was.
				txConNodeName.Text = frm.tbName.Text;
				txProb.Text = frm.tbProb.Text;
			}
		}
	}
}
