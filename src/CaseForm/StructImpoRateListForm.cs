/*
 * Shows the structural importance of the bottom events of one fault tree, picked from the open
 * workspaces by matching its title against m_sCurrTreeName. Load counts the distinct bottom
 * events. Below 20, it first runs ParseTreeProcessForm for the actual cut sets and hands them to
 * StructImpoCompProcForm; otherwise it runs that computation form directly. If the computation
 * yields nothing and no cut set search has run, it searches once and runs a second computation.
 * Results fill the list view, either as ranked cut sequences or as one importance value per event,
 * and column clicks sort them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Alrerel.Graph;

namespace pledit.CaseForm
{
    public class StructImpoRateListForm : Form
    {//结构重要度列表

        /// <summary>
        /// Compared with each WorkspaceForm's Text; only the first match is processed.
        /// </summary>
        public string m_sCurrTreeName = "";
        /// <summary>
        /// Handed unchanged to each ParseTreeProcessForm this form opens.
        /// </summary>
        public System.Collections.Hashtable  m_htCurrWsFdepTable = new System.Collections.Hashtable ();  //当前树的函数表
        /// <summary>
        /// Forwarded, with m_nDataMode and m_nFileIndex, to every StructImpoCompProcForm this form
        /// opens; not read otherwise.
        /// </summary>
        public int m_nCutSetType = 0;
        public int m_nDataMode = 0;
        public int m_nFileIndex = 0;
        /// <summary>
        /// Only 1 allows sorting a list of any size; any other value allows sorting only up to 6
        /// rows.
        /// </summary>
        public int m_nProductState = 0;  //是否为正式版 1代表正式版 
        public StructImpoRateListForm()
        {
            InitializeComponent();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Collects the names of nodes whose NodeType is 0 and EventType is 1, treated as middle
        /// events. The table is used as a set: the value 1 carries no meaning and a repeated name
        /// is stored once. DisplayStrcutImpo uses it to put such names in braces.
        /// </summary>
        private System.Collections.Hashtable GetMiddleEventList(WorkspaceForm wf)
        {
            System.Collections.Hashtable htMiddleEvnetList = new System.Collections.Hashtable();
            string sCurrName;
            int nNodeType = 0, nEventType = 0;
            foreach (Node node in wf.WorkspaceCaseFlow.Nodes)
            {
                sCurrName = node.Text;
                nNodeType = Convert.ToInt32(node.Properties["NodeType"].Value);
                if (nNodeType == 0)
                {
                    nEventType = Convert.ToInt32(node.Properties["EventType"].Value);
                    if (nEventType == 1)
                    {
                        if (!htMiddleEvnetList.ContainsKey(sCurrName))
                        {
                            htMiddleEvnetList.Add(sCurrName, 1);
                        }
                    }

                }
            }
            return htMiddleEvnetList;
        }

        private int GetStrcutImpoRate()
        {
            int nResult = 0;
            foreach (WorkspaceForm wf in ProjectInfo.Instance.workspaceList)
            {
                if (m_sCurrTreeName == wf.Text)
                {
                    break;
                }
            }
            return nResult;
        }

        /// <summary>
        /// Fills the list view in one of two ways. With an empty sequence list, each key of
        /// htStructImpoList becomes a row: middle events appear as {name}, and other events as
        /// plain names unless the workspace reports them as virtual, in which case they are left
        /// out. Row numbers count only rows actually added, so if keys enumerate as A (virtual), B,
        /// M (middle) the rows are 1 B and 2 {M}. Otherwise each sequence key is listed with its
        /// value as text.
        /// </summary>
        private void DisplayStrcutImpo(System.Collections.Hashtable htStruEventSeqList, System.Collections.Hashtable htStructImpoList,
            System.Collections.Hashtable htNameSet, System.Collections.Hashtable htMiddleEvetnList, WorkspaceForm wf)
        {
            ListViewItem lvItem = new ListViewItem();
            int nCount = 0;
            string sRate;
            bool bVirtualNode = false;
            if (htStruEventSeqList.Count == 0)
            {
                if (htStructImpoList.Count > 0)
                {
                    foreach (string sCurrName in htStructImpoList.Keys)
                    {
                        lvItem = new ListViewItem();
                        lvItem.Text = Convert.ToString(nCount + 1);
                        if (!htMiddleEvetnList.ContainsKey(sCurrName))
                        {
                            bVirtualNode = wf.IfVirtualNode(sCurrName);
                            if (!bVirtualNode)
                            {

                                lvItem.SubItems.Add(sCurrName);
                                // Values are converted to double before the shared helper formats
                                // them, so a string value such as the "0.0" padding added in Load
                                // is parsed first.
                                sRate = pledit.CommonUse.StrOper.GetNormalizedValStr(Convert.ToDouble(htStructImpoList[sCurrName]));
                                lvItem.SubItems.Add(sRate);
                                lvStruImpo.Items.Add(lvItem);
                                nCount++;
                            }
                        }
                        else
                        {
                            lvItem.SubItems.Add("{" + sCurrName + "}");
                            sRate = pledit.CommonUse.StrOper.GetNormalizedValStr(Convert.ToDouble(htStructImpoList[sCurrName]));
                            lvItem.SubItems.Add(sRate);
                            lvStruImpo.Items.Add(lvItem);
                            nCount++;
                        }
                    }
                }
            }
            else
            {

                foreach (string sSeq in htStruEventSeqList.Keys)
                {
                    // Sequence values are shown as given, without that formatting.
                    sRate = Convert.ToString(htStruEventSeqList[sSeq]);
                    lvItem = new ListViewItem();
                    lvItem.Text = Convert.ToString(nCount + 1);
                    lvItem.SubItems.Add(sSeq);
                    lvItem.SubItems.Add(sRate);
                    this.lvStruImpo.Items.Add(lvItem);
                    // Renaming the third header switches the column-click sort to its ranking
                    // mode, since the click handler checks this exact text.
                    this.lvStruImpo.Columns[2].Text = "重要度排名";
                    nCount++;
                }

            }
        }

        private void StructImpoRateListForm_Load(object sender, EventArgs e)
        {

            YtAnlyProLevelNodeSet apnsWholeLevelCutSetList;
            bool bHaveMiddleEventInCutSet = false;
            List<Node> btmList = new List<Node>();
            System.Collections.Hashtable htSolidEventList = new System.Collections.Hashtable();
            Int32 bottomCount = 0;
            System.Collections.Hashtable htMiddleEvnetList = new System.Collections.Hashtable();

            ListViewItem lvItem = new ListViewItem();
            System.Collections.Hashtable htStruEventSeqList = new System.Collections.Hashtable();
            bool bHaveCut = false;
            foreach (WorkspaceForm wf in ProjectInfo.Instance.workspaceList)
            {
                if (m_sCurrTreeName == wf.Text)
                {
                    pledit.CaseForm.StructImpoCompProcForm stcImproForm = new pledit.CaseForm.StructImpoCompProcForm();
                    htMiddleEvnetList = this.GetMiddleEventList(wf);
                    btmList = wf.GetAllBottomEventList();
                    foreach (Node bottomNode in btmList)
                    {
                        if (!htSolidEventList.ContainsKey(bottomNode.Text))
                        {
                            htSolidEventList.Add(bottomNode.Text, 1);
                        }
                    }
                    // The count is of distinct names, so a bottom event used in several places
                    // counts once. It decides whether the cut sets are searched before the
                    // computation.
                    bottomCount = htSolidEventList.Count;
                    // For example, a tree with 12 distinct events is searched first, while one
                    // with 25 goes straight to the computation form.
                    if (bottomCount < 20)
                    {
                        pledit.CaseForm.ParseTreeProcessForm parseWholeTree = new pledit.CaseForm.ParseTreeProcessForm();
                        parseWholeTree.m_htCurrWsFdepTable = this.m_htCurrWsFdepTable;
                        parseWholeTree.m_wfCurrSpace = wf;
                        parseWholeTree.m_bGetAcutalCutSet = true;
                        // ShowDialog blocks until the parse form closes. Its results are copied to
                        // the computation form only if it completed.
                        parseWholeTree.ShowDialog();
                        if (parseWholeTree.m_bComplete)
                        {
                            htStruEventSeqList = parseWholeTree.m_htCutSetList;
                            System.Collections.Hashtable ht1 = parseWholeTree.m_htCondensedEventNodeProbList;
                            bHaveMiddleEventInCutSet = parseWholeTree.m_bHaveMiddleEventInCutSet;
                            apnsWholeLevelCutSetList = parseWholeTree.m_apnsWholeLevelCutSetList;
                            stcImproForm.m_htMinCurSet = htStruEventSeqList;
                            stcImproForm.m_nCutSetType = this.m_nCutSetType;
                            stcImproForm.m_nDataMode = this.m_nDataMode;
                            stcImproForm.m_nFileIndex = this.m_nFileIndex;
                            stcImproForm.m_bHaveMiddleEventInCutSet = bHaveMiddleEventInCutSet;
                            stcImproForm.m_apnsWholeLevelCutSetList = apnsWholeLevelCutSetList;
                        }
                        // Set even when the search did not complete, so the fallback search below
                        // is never tried for trees under 20 events.
                        bHaveCut = true;
                    }
                    else
                    {
                        // For large trees no cut set list is given, and the computation form is
                        // told the cut sets contain middle events.
                        stcImproForm.m_bHaveMiddleEventInCutSet = true;
                    }
                    // The computation form runs whether or not the parse form completed.
                    stcImproForm.ShowDialog();
                    if (stcImproForm.m_bComplete)
                    {
                        System.Collections.Hashtable htAllStructImpoList = stcImproForm.m_htStructImpoList;
                        System.Collections.Hashtable htAllNameSet = stcImproForm.m_htNameSet;
                        int nStructCount = htAllStructImpoList.Count;
                        htStruEventSeqList = stcImproForm.m_htStruEventSeqList;
                        // Results are shown if either the sequence list or the per-event list is
                        // non-empty.
                        if (htStruEventSeqList.Count > 0 || nStructCount > 0)
                        {
                            // For static trees, each distinct bottom event missing from the
                            // computed list is added with "0.0" so that every one gets a row. With
                            // events A, B, C and values only for A and B, C is shown as zero.
                            if (nStructCount > 0 && !wf.m_bDynTree)
                            {
                                foreach (string currHtKey in htSolidEventList.Keys)
                                {
                                    if (!htAllStructImpoList.ContainsKey(currHtKey))
                                    {
                                        htAllStructImpoList.Add(currHtKey, "0.0");
                                    }
                                }
                            }
                            DisplayStrcutImpo(htStruEventSeqList, htAllStructImpoList, htAllNameSet, htMiddleEvnetList, wf);
                        }
                        else
                        {
                            // Runs only for trees that skipped the search above. It runs the
                            // actual cut set search and continues only if the resulting cut sets
                            // have no middle events.
                            if (!bHaveCut)
                            {
                                pledit.CaseForm.ParseTreeProcessForm parseWholeTree = new pledit.CaseForm.ParseTreeProcessForm();
                                //获取函数表
                                parseWholeTree.m_htCurrWsFdepTable = this.m_htCurrWsFdepTable;
                                //设置当前树
                                parseWholeTree.m_wfCurrSpace = wf;
                                //设置获取的是实际割集
                                parseWholeTree.m_bGetAcutalCutSet = true;
                                parseWholeTree.ShowDialog();
                                if (parseWholeTree.m_bComplete)
                                {
                                    bHaveMiddleEventInCutSet = parseWholeTree.m_bHaveMiddleEventInCutSet;
                                    if (!bHaveMiddleEventInCutSet)
                                    {
                                        htStruEventSeqList = parseWholeTree.m_htCutSetList;
                                        System.Collections.Hashtable ht1 = parseWholeTree.m_htCondensedEventNodeProbList;
                                        apnsWholeLevelCutSetList = parseWholeTree.m_apnsWholeLevelCutSetList;
                                        //割集重要度 给初值
                                        pledit.CaseForm.StructImpoCompProcForm compForm = new pledit.CaseForm.StructImpoCompProcForm();
                                        compForm.m_htMinCurSet = htStruEventSeqList;
                                        compForm.m_nCutSetType = this.m_nCutSetType;
                                        compForm.m_nDataMode = this.m_nDataMode;
                                        compForm.m_nFileIndex = this.m_nFileIndex;
                                        compForm.m_bHaveMiddleEventInCutSet = bHaveMiddleEventInCutSet;
                                        compForm.m_apnsWholeLevelCutSetList = apnsWholeLevelCutSetList;
                                        // A second computation form gets these cut sets, and its
                                        // results replace the earlier empty ones before display.
                                        compForm.ShowDialog();
                                        if (compForm.m_bComplete)
                                        {
                                            htAllStructImpoList = compForm.m_htStructImpoList;
                                            htAllNameSet = compForm.m_htNameSet;
                                            htStruEventSeqList = compForm.m_htStruEventSeqList;
                                            DisplayStrcutImpo(htStruEventSeqList, htAllStructImpoList, htAllNameSet, htMiddleEvnetList, wf);
                                        }
                                    }

                                }
                            }
                        }
                    }
                    // Stops after the first workspace with the matching title.
                    break;
                }

            }
        }
        /// <summary>
        /// In the full version only the third column sorts. The comparer's second argument is 1
        /// when the header reads 重要度排名 (the sequence display) and 0 otherwise. In other versions, a
        /// click on any column sorts by the third column, but only when there are 6 rows or fewer.
        /// </summary>
        private void lvStruImpo_OnColumnClick(object sender, ColumnClickEventArgs e)
        {
            int nColumnIndex = e.Column;
            if (this.m_nProductState == 1)
            {
                if (nColumnIndex == 2)
                {
                    string strHeadText = lvStruImpo.Columns[2].Text;

                    if (strHeadText.Equals("重要度排名"))
                    {
                        lvStruImpo.ListViewItemSorter = new ListViewItemComparer(2, 1);
                    }
                    else
                    {
                        lvStruImpo.ListViewItemSorter = new ListViewItemComparer(2, 0);
                    }
                    lvStruImpo.Sort();
                }
            }
            else
            {
                int nCount = lvStruImpo.Items.Count;
                if (nCount <= 6)
                {
                    lvStruImpo.ListViewItemSorter = new ListViewItemComparer(2, 0);
                    lvStruImpo.Sort();
                }
                else
                {
                    MessageBox.Show("试用版不支持对容量超过6的集和进行排序，欢迎使用正式版！");
                }
            }


        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListView lvStruImpo;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label lblNote1;
        private System.Windows.Forms.Label lblNote;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out three columns (number, event, importance) and adds both note labels hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.lvStruImpo = new System.Windows.Forms.ListView();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.btnClose = new System.Windows.Forms.Button();
            this.lblNote1 = new System.Windows.Forms.Label();
            this.lblNote = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // lvStruImpo
            this.lvStruImpo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader8,
            this.columnHeader1,
            this.columnHeader2});
            this.lvStruImpo.GridLines = true;
            this.lvStruImpo.Location = new System.Drawing.Point(12, 22);
            this.lvStruImpo.Name = "lvStruImpo";
            this.lvStruImpo.Size = new System.Drawing.Size(339, 234);
            this.lvStruImpo.TabIndex = 2;
            this.lvStruImpo.UseCompatibleStateImageBehavior = false;
            this.lvStruImpo.View = System.Windows.Forms.View.Details;
            this.lvStruImpo.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvStruImpo_OnColumnClick);
            // columnHeader8
            this.columnHeader8.Text = "序号";
            this.columnHeader8.Width = 40;
            // columnHeader1
            this.columnHeader1.Text = "底事件";
            this.columnHeader1.Width = 170;
            // columnHeader2
            this.columnHeader2.Text = "重要度(点击排序)";
            this.columnHeader2.Width = 120;
            // btnClose
            this.btnClose.Location = new System.Drawing.Point(276, 297);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "关  闭";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // lblNote1
            this.lblNote1.AutoSize = true;
            this.lblNote1.Location = new System.Drawing.Point(46, 276);
            this.lblNote1.Name = "lblNote1";
            this.lblNote1.Size = new System.Drawing.Size(299, 12);
            this.lblNote1.TabIndex = 16;
            this.lblNote1.Text = "“复制/粘贴”操作构建独立故障树对其进行详细分析！";
            this.lblNote1.Visible = false;
            // lblNote
            this.lblNote.AutoSize = true;
            this.lblNote.Location = new System.Drawing.Point(14, 260);
            this.lblNote.Name = "lblNote";
            this.lblNote.Size = new System.Drawing.Size(287, 12);
            this.lblNote.TabIndex = 15;
            this.lblNote.Text = "说明：{...}说明大括号内的事件为中间事件，可通过";
            this.lblNote.Visible = false;
            // StructImpoRateListForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(363, 323);
            this.Controls.Add(this.lblNote1);
            this.Controls.Add(this.lblNote);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lvStruImpo);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StructImpoRateListForm";
            this.Text = "结构重要度";
            this.Load += new System.EventHandler(this.StructImpoRateListForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
