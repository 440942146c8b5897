/*
 * Builds a numbered two-column list on Load from the nodes a matching workspace window supplies,
 * dropping repeated names, and on confirm copies the chosen row into the public result fields.
 * Callers must set the two input fields before the form loads, because Load reads them once and
 * builds the list only then. The result fields are filled only on confirm, so a caller that reads
 * them after cancel sees their defaults.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Alrerel.Graph;

namespace pledit.CaseForm
{
    /// <summary>
    /// 从当前激活的故障树中选择一个事件节点。
    /// m_nSelType 为 0（缺省）时列出转移门可用的目标事件（WorkspaceForm.GetTargetNodeListInActiveTree）；
    /// 为 1 时列出功能相关门可用的事件（WorkspaceForm.GetTriggeredNodeListInActiveTree）：
    /// m_nCurrNodeIndex 不大于 0 时列出可作触发事件的事件，大于 0 时列出该触发事件可关联的底事件。
    /// 确定后 m_bSelNode 为 true，结果在 m_sSelNodeName 和 m_nSelNodeIndex 中。
    /// </summary>
    public class frmNodeTree : Form
    {
        public int m_nSelType = 0;
        public int m_nCurrNodeIndex = -1;

        /// <summary>
        /// Stays false after cancel, Escape or the close box, so the name and index below keep
        /// their defaults of "" and -1.
        /// </summary>
        public bool m_bSelNode = false;
        public string m_sSelNodeName = "";
        public int m_nSelNodeIndex = -1;

        private System.ComponentModel.IContainer components = null;
        private ListView lvNodeList;
        private ColumnHeader colSeq;
        private ColumnHeader colName;
        private Button btnConfirm;
        private Button buttonCancel;

        public frmNodeTree()
        {
            InitializeComponent();
        }

        private void frmNodeTree_Load(object sender, EventArgs e)
        {
            // Starts empty, so if no workspace window matches, or no item is selected in target
            // mode, the dialog shows no rows.
            List<Node> nodeList = new List<Node>();
            string sTreeName = ProjectInfo.Instance.m_sCurrActivedTreeName;

            if (m_nSelType == 1)
            {
                this.Text = "选择功能相关事件";
            }
            else
            {
                this.Text = "选择转移目标结点";
            }

            foreach (WorkspaceForm frm in ProjectInfo.Instance.workspaceList)
            {
                // The first window that is activated or whose caption equals the active tree name
                // is used, and the loop stops there even if that window yields no nodes.
                if (frm.IsActivated || sTreeName == frm.Text)
                {
                    if (m_nSelType == 1)
                    {
                        nodeList = frm.GetTriggeredNodeListInActiveTree(m_nCurrNodeIndex);
                    }
                    else if (frm.WorkspaceCaseFlow.SelectedItems.Count > 0)
                    {
                        // 目标事件按与当前选中节点的关系筛选，没有选中节点时无从筛选。
                        nodeList = frm.GetTargetNodeListInActiveTree();
                    }
                    break;
                }
            }

            // 同名事件只列出第一次出现的节点。
            List<string> ltNames = new List<string>();
            // Counts only rows actually added, so numbering has no gaps where duplicates were
            // skipped: names A, B, A, C give rows 1 A, 2 B, 3 C.
            int i = 0;
            foreach (Node tmpNode in nodeList)
            {
                string sName = tmpNode.Text;
                if (ltNames.Contains(sName))
                {
                    continue;
                }
                ltNames.Add(sName);
                ListViewItem item = new ListViewItem();
                item.Text = Convert.ToString(i + 1);
                item.SubItems.Add(sName);
                // The node index travels in Tag and is read back on confirm; for a repeated name
                // it is the index of the first node with that name.
                item.Tag = tmpNode.Index;
                lvNodeList.Items.Add(item);
                i++;
            }
        }

        private void btnConfirm_Click(object sender, EventArgs e)
        {
            // With no row selected the dialog stays open and the result fields are left unchanged.
            if (lvNodeList.SelectedItems.Count == 0)
            {
                MessageBox.Show("请选择一个节点！");
                return;
            }
            ListViewItem item = lvNodeList.SelectedItems[0];
            m_sSelNodeName = item.SubItems[1].Text;
            m_nSelNodeIndex = Convert.ToInt32(item.Tag);
            m_bSelNode = true;
            this.Close();
        }

        private void lvNodeList_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking a row confirms it through the same checks as the confirm button.
            btnConfirm_Click(sender, e);
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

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
            this.lvNodeList = new System.Windows.Forms.ListView();
            this.colSeq = new System.Windows.Forms.ColumnHeader();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.btnConfirm = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // lvNodeList
            this.lvNodeList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colSeq,
            this.colName});
            this.lvNodeList.FullRowSelect = true;
            this.lvNodeList.GridLines = true;
            this.lvNodeList.HideSelection = false;
            this.lvNodeList.Location = new System.Drawing.Point(16, 10);
            this.lvNodeList.MultiSelect = false;
            this.lvNodeList.Name = "lvNodeList";
            this.lvNodeList.Size = new System.Drawing.Size(290, 320);
            this.lvNodeList.TabIndex = 0;
            this.lvNodeList.UseCompatibleStateImageBehavior = false;
            this.lvNodeList.View = System.Windows.Forms.View.Details;
            this.lvNodeList.DoubleClick += new System.EventHandler(this.lvNodeList_DoubleClick);
            // colSeq
            this.colSeq.Text = "序号";
            this.colSeq.Width = 40;
            // colName
            this.colName.Text = "名称";
            this.colName.Width = 240;
            // btnConfirm
            this.btnConfirm.Location = new System.Drawing.Point(150, 340);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new System.Drawing.Size(75, 21);
            this.btnConfirm.TabIndex = 1;
            this.btnConfirm.Text = "确定";
            this.btnConfirm.UseVisualStyleBackColor = true;
            this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click);
            // buttonCancel
            this.buttonCancel.Location = new System.Drawing.Point(231, 340);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 21);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "取消";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // frmNodeTree
            this.AcceptButton = this.btnConfirm;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(322, 373);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.btnConfirm);
            this.Controls.Add(this.lvNodeList);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmNodeTree";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "选择结点";
            this.Load += new System.EventHandler(this.frmNodeTree_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
