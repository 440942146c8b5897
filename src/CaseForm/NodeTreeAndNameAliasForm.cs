/*
 * Dialog that picks a transfer target node from the workspace tree and builds an alias for each
 * node listed after it. On load it lists parentless nodes with an EventType value from each
 * workspace that is activated or named as the current tree, keeping the first node per name and
 * mapping name to index in m_htNameList. Selecting a row asks the first matching workspace for
 * that node's postant node list and fills the alias list with generated aliases sharing one random
 * number. Confirm copies the selected index and name and each original and alias pair into public
 * fields for the caller.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Alrerel.Graph;


namespace pledit.CaseForm
{
	/// <summary>
	/// NodeTreeAndNameAliasForm 的摘要说明。
	/// </summary>
	public class NodeTreeAndNameAliasForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView lvNodeList;
		private System.Windows.Forms.ColumnHeader colSeq;
		private System.Windows.Forms.ColumnHeader colName;
		private System.Windows.Forms.Button btnConfirm;
		private System.Windows.Forms.ListView lvAliasList;
		private System.Windows.Forms.ColumnHeader seq;
		private System.Windows.Forms.ColumnHeader colOriName;
		private System.Windows.Forms.ColumnHeader colAlias;
		internal System.Windows.Forms.Button buttonCancel;

		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		public int m_nSelNodeIndex = -1;
		public string m_sSelNodeName = "";
		public bool m_bSelNode = false;
		/// <summary>
		/// Maps each listed node name to its node Index; filled in Load and read by the selection
		/// and confirm handlers.
		/// </summary>
		private Hashtable m_htNameList = new Hashtable();
		/// <summary>
		/// Filled by btnConfirm_Click, which appends to it without clearing.
		/// </summary>
		public System.Collections.Generic.List<YtAliasNameData> m_htNameAliasList = new System.Collections.Generic.List<YtAliasNameData>();
		public int m_nStage = -1;

		public NodeTreeAndNameAliasForm()
		{
			//
			// Windows 窗体设计器支持所必需的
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
			this.lvNodeList = new System.Windows.Forms.ListView();
			this.colSeq = new System.Windows.Forms.ColumnHeader();
			this.colName = new System.Windows.Forms.ColumnHeader();
			this.btnConfirm = new System.Windows.Forms.Button();
			this.lvAliasList = new System.Windows.Forms.ListView();
			this.seq = new System.Windows.Forms.ColumnHeader();
			this.colOriName = new System.Windows.Forms.ColumnHeader();
			this.colAlias = new System.Windows.Forms.ColumnHeader();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lvNodeList
			// 
			this.lvNodeList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.colSeq,
			this.colName});
			this.lvNodeList.FullRowSelect = true;
			this.lvNodeList.GridLines = true;
			this.lvNodeList.Location = new System.Drawing.Point(16, 10);
			this.lvNodeList.MultiSelect = false;
			this.lvNodeList.Name = "lvNodeList";
			this.lvNodeList.Size = new System.Drawing.Size(290, 320);
			this.lvNodeList.TabIndex = 4;
			this.lvNodeList.UseCompatibleStateImageBehavior = false;
			this.lvNodeList.View = System.Windows.Forms.View.Details;
			this.lvNodeList.SelectedIndexChanged += new System.EventHandler(this.lvNodeList_SelectedIndexChanged);
			// 
			// colSeq
			// 
			this.colSeq.Text = "序号";
			this.colSeq.Width = 40;
			// 
			// colName
			// 
			this.colName.Text = "名称";
			this.colName.Width = 240;
			// 
			// btnConfirm
			// 
			this.btnConfirm.Location = new System.Drawing.Point(472, 346);
			this.btnConfirm.Name = "btnConfirm";
			this.btnConfirm.Size = new System.Drawing.Size(75, 21);
			this.btnConfirm.TabIndex = 3;
			this.btnConfirm.Text = "确定";
			this.btnConfirm.UseVisualStyleBackColor = true;
			this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click);
			// 
			// lvAliasList
			// 
			this.lvAliasList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.seq,
			this.colOriName,
			this.colAlias});
			this.lvAliasList.FullRowSelect = true;
			this.lvAliasList.GridLines = true;
			this.lvAliasList.Location = new System.Drawing.Point(334, 12);
			this.lvAliasList.MultiSelect = false;
			this.lvAliasList.Name = "lvAliasList";
			this.lvAliasList.Size = new System.Drawing.Size(290, 320);
			this.lvAliasList.TabIndex = 5;
			this.lvAliasList.UseCompatibleStateImageBehavior = false;
			this.lvAliasList.View = System.Windows.Forms.View.Details;
			// 
			// seq
			// 
			this.seq.Text = "序号";
			this.seq.Width = 40;
			// 
			// colOriName
			// 
			this.colOriName.Text = "名称";
			this.colOriName.Width = 125;
			// 
			// colAlias
			// 
			this.colAlias.Text = "别名";
			this.colAlias.Width = 120;
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(549, 346);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 21);
			this.buttonCancel.TabIndex = 22;
			this.buttonCancel.Text = "取消";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// NodeTreeAndNameAliasForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(637, 373);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.lvAliasList);
			this.Controls.Add(this.lvNodeList);
			this.Controls.Add(this.btnConfirm);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NodeTreeAndNameAliasForm";
			this.Text = "选择转移目标结点并设置事件别名";
			this.Load += new System.EventHandler(this.NodeTreeAndNameAliasForm_Load);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Rebuilds the alias list for the newly selected target node; a cleared selection leaves
		/// the alias list unchanged.
		/// </summary>
		private void lvNodeList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(lvNodeList.SelectedItems.Count==0)
				return;

			int i = 0;
			string sName = "";
			ListViewItem item = new ListViewItem();
			System.Collections.Generic.List<Node> postList = new System.Collections.Generic.List<Node>();
			int nIndex = -1;
			string sTreeName = ProjectInfo.Instance.m_sCurrActivedTreeName;

			i = lvNodeList.SelectedIndices[0];
			item = lvNodeList.Items[i];
			sName = item.SubItems[1].Text;
			int nNodeIndex = -1;

			foreach(WorkspaceForm frm in ProjectInfo.Instance.workspaceList)
			{
				// Uses the first matching workspace and stops, unlike Load, which scans every
				// match.
				if(frm.IsActivated || sTreeName==frm.Text )
				{
					// A name missing from the map leaves postList empty, so the alias list ends up
					// cleared.
					if(m_htNameList.ContainsKey(sName))
					{
						nNodeIndex = Convert.ToInt32(m_htNameList[sName]);
						postList = frm.GetPostantNodeListForSpecNode(nNodeIndex);
					}
					nIndex = frm.GetSelectedNodeIndex();
					break;
				}
			}


			i = 0;
			int nCount = postList.Count;
			string sAlias = "";
			int nRand = -1;
			double random = -1;

			random = GetARandVal();
			// GetARandVal returns a value in (0,1), so nRand runs from 0 to 19999; for example 0.5
			// gives 10000.
			nRand = (int)(random*20000);
			
			lvAliasList.Items.Clear();
			foreach(Node tmpNode in postList)
			{
				item = new ListViewItem();
				item.Text = Convert.ToString(i+1);
				sName = tmpNode.Text;
				item.SubItems.Add(sName);
				// The alias column is added only when the workspace has a selected node (index 0,
				// the first event, included). Otherwise rows carry just two subitems.
				if(nIndex>=0)
				{
					// With nRand 10000, the second node named B gets YT_10000_2_B.
					sAlias = "YT_"+Convert.ToString(nRand)+"_"+ Convert.ToString(i+1)+"_"+sName;
					item.SubItems.Add(sAlias);
				}
				lvAliasList.Items.Add(item);
				i++;
			}
		}

		/// <summary>
		/// Lists candidate target nodes and records each one's index by name for the other
		/// handlers.
		/// </summary>
		private void NodeTreeAndNameAliasForm_Load(object sender, System.EventArgs e)
		{
			int i = 0;
			string sName = "";

			ListViewItem item = new ListViewItem();
			System.Collections.Generic.List<Node> nodeList = new System.Collections.Generic.List<Node>();
			string sTreeName = ProjectInfo.Instance.m_sCurrActivedTreeName;

			foreach(WorkspaceForm frm in ProjectInfo.Instance.workspaceList)
			{
				if(frm.IsActivated || sTreeName==frm.Text )
				{
					nodeList = frm.GetTargetNodeListInActiveTree();
	
					foreach(Node tmpNode in nodeList)
					{
						if(tmpNode.Properties["EventType"].Value!=null && tmpNode.Parent==null)
						{
							sName = tmpNode.Text;
							// A repeated name keeps the first node's index, and later nodes with
							// that text are not listed.
							if(m_htNameList.ContainsKey(sName)==false)
							{
								m_htNameList.Add(sName,tmpNode.Index);
								item = new ListViewItem();
								item.Text = Convert.ToString(i+1);
								item.SubItems.Add(sName);
								lvNodeList.Items.Add(item);
								i++;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Seeds a new Random from a fresh GUID's hash and draws again while the value is 0, so the
		/// result lies strictly between 0 and 1.
		/// </summary>
		private double GetARandVal()
		{
			Random ro = new Random(System.Guid.NewGuid().GetHashCode());
			double ran = ro.NextDouble();
			while (ran == 0)
				ran = ro.NextDouble();
			return ran;
		}

		/// <summary>
		/// Requires a selected target and a non-empty alias list before copying results and
		/// closing.
		/// </summary>
		private void btnConfirm_Click(object sender, System.EventArgs e)
		{
			ListViewItem item = new ListViewItem();
			string sName = "";
			int nCount = lvNodeList.SelectedItems.Count;

			if(nCount==0)
			{
				MessageBox.Show("请选择一个节点作为转移目标结点！");
				return;
			}
			item = lvNodeList.SelectedItems[0];
			sName = item.SubItems[1].Text;
			// The index comes from the name-to-index map built in Load.
			this.m_nSelNodeIndex = Convert.ToInt32(m_htNameList[sName]);
			this.m_sSelNodeName = sName;
			m_bSelNode = true;

			nCount = lvAliasList.Items.Count;
			int i=0;
			YtAliasNameData yTmpData = new YtAliasNameData();
			if(nCount==0)
			{
				MessageBox.Show("相似转移节点名称对照列表不能为空，\r\n请用鼠标点击左侧的目标结点,右侧会列出对照表！");
				return;
			}
			for(i=0;i<nCount;i++)
			{
				yTmpData.sOriName   = lvAliasList.Items[i].SubItems[1].Text;
				yTmpData.sAliasName = lvAliasList.Items[i].SubItems[2].Text;
				m_htNameAliasList.Add(yTmpData);
			}

			this.Close();
		}

		/// <summary>
		/// Closes without setting m_bSelNode, which stays false for a fresh form; the button's
		/// DialogResult is Cancel too.
		/// </summary>
		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
