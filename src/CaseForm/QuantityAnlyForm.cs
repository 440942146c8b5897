/*
 * Shows a fault tree's quantitative results. On Compute it reads a time point when the data mode
 * or a dynamic tree needs one, finds the workspace whose title matches m_sCurrTreeName, hands it
 * the dependency table, and runs a ParseTreeProcessForm in mode 1 as a modal dialog. When that
 * dialog reports completion, the top event probability goes into a text box, the middle event
 * probabilities are read from the workspace's m_htMiddleEventProbList, and the two importance
 * tables returned by the dialog fill two lists. The tab control stays hidden until the first
 * successful computation, and the importance lists can be sorted by their value column, depending
 * on the product state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using pledit.CommonUse;

namespace pledit.CaseForm
{
    /// <summary>
    /// 定量分析：计算 m_sCurrTreeName 所指故障树的顶事件发生概率、中间事件发生概率、
    /// 底事件概率重要度和相对概率重要度。计算由 ParseTreeProcessForm（模式 1）在工作线程中
    /// 调用 WorkspaceForm.GetTopEventProbByBTVT 与 GetProbRateForAllBottomEvent 完成
    /// （动态门和子树部分由它们交给 QuantAnlyProcessForm 计算）。
    /// 故障率模式或动态树需要输入时间点。
    /// </summary>
    public class QuantityAnlyForm : Form
    {
        /// <summary>
        /// Shown read-only in the form and compared with the keys of the workspace's middle event
        /// probabilities, so the top event is left out of that list.
        /// </summary>
        public string m_sTopEventName = "";
        /// <summary>
        /// 与 WorkspaceForm.Text 比较，找到要分析的故障树。
        /// </summary>
        public string m_sCurrTreeName = "";
        /// <summary>
        /// 1 为正式版：重要度列表可任意排序；试用版只能对不超过 6 行的列表排序。
        /// </summary>
        public int m_nProductState = 0;
        /// <summary>
        /// 0：失效概率；其它：故障率，需要时间点。
        /// </summary>
        public int m_nDataMode = 0;
        public int m_nFileIndex = 0;
        /// <summary>
        /// 当前树所依赖的功能相关表，计算前交给工作空间。
        /// </summary>
        public Hashtable m_htCurrWsFdepTable = new Hashtable();
        /// <summary>
        /// 1 表示含动态门的树，需要时间点。
        /// </summary>
        public int m_nCutSetType = 0;
        /// <summary>
        /// 动态树的备件信息（主窗体从工作空间取得；计算时工作空间使用自己的备件表）。
        /// </summary>
        public Hashtable m_htSpareList;

        private System.ComponentModel.IContainer components = null;
        private Label lblTopEvent;
        private TextBox txTopEventName;
        private Label lblTimePoint;
        private TextBox txTimePoint;
        private Button btnCompute;
        private TabControl tcQuantity;
        private TabPage tabPageTopEventProb;
        private Label lblTopProb;
        private TextBox txTopProb;
        private TabPage tabPageMiddleEventProb;
        private ListView lvMiddleEventProb;
        private TabPage tabPageProbImpo;
        private ListView lvProbImpo;
        private TabPage tabPageRelProbImpo;
        private ListView lvRelProbImpo;
        private Label lblNote;
        private Button btnClose;

        public QuantityAnlyForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Load and btnCompute_Click both call this, so the time point box is read exactly when it
        /// is visible.
        /// </summary>
        private bool IfNeedTimePoint()
        {
            return (m_nDataMode != 0 || m_nCutSetType == 1);
        }

        private void QuantityAnlyForm_Load(object sender, EventArgs e)
        {
            txTopEventName.Text = m_sTopEventName;
            lblTimePoint.Visible = IfNeedTimePoint();
            txTimePoint.Visible = IfNeedTimePoint();
            tcQuantity.Visible = false;
        }

        /// <summary>
        /// 读取时间点，不合法时提示并返回 false。
        /// </summary>
        private bool GetTimePoint(ref double dTimePoint)
        {
            string sTimePoint = txTimePoint.Text;
            // Only return code 0 parses the text; codes 1 to 4 and any other value each show their
            // own message and leave dTimePoint unchanged.
            int nRetCode = StrOper.IfValidTimePoint(sTimePoint);
            switch (nRetCode)
            {
                case 0:
                    dTimePoint = Convert.ToDouble(sTimePoint);
                    return true;
                case 1:
                    MessageBox.Show("时间点不能为空！");
                    break;
                case 2:
                    MessageBox.Show("时间点必须不能是负数！");
                    break;
                case 3:
                    MessageBox.Show("时间点应该是个数字！");
                    break;
                case 4:
                    MessageBox.Show("时间点应该是个正确的数字！");
                    break;
                default:
                    MessageBox.Show("时间点不能为0且不能过大！");
                    break;
            }
            return false;
        }

        /// <summary>
        /// 把“名称-值”表填入列表。中间事件以 {名称} 显示，虚事件不显示。
        /// </summary>
        private void FillImpoList(ListView lvList, Hashtable htValueList, Hashtable htMiddleEventList, WorkspaceForm wf)
        {
            // Cleared first, so a repeated computation replaces the rows rather than adding to
            // them; a null table leaves the list empty.
            lvList.Items.Clear();
            if (htValueList == null)
            {
                return;
            }
            int nCount = 0;
            foreach (string sName in htValueList.Keys)
            {
                string sShowName = sName;
                // The middle event check comes first, so a name that is both a middle event and
                // virtual is still shown, in braces; only other virtual names are skipped.
                if (htMiddleEventList.ContainsKey(sName))
                {
                    sShowName = "{" + sName + "}";
                }
                else if (wf.IfVirtualNode(sName))
                {
                    continue;
                }
                ListViewItem lvItem = new ListViewItem();
                // The sequence number comes from nCount, which grows only for rows that are shown,
                // so skipped names leave no gaps: if the enumeration yields X (virtual), A and B,
                // the rows are numbered 1 and 2.
                lvItem.Text = Convert.ToString(nCount + 1);
                lvItem.SubItems.Add(sShowName);
                lvItem.SubItems.Add(StrOper.GetNormalizedValStr(htValueList[sName]));
                lvList.Items.Add(lvItem);
                nCount++;
            }
        }

        private void btnCompute_Click(object sender, EventArgs e)
        {
            // Stays 0.0 when no time point is needed, and that value is still passed on to the
            // computation.
            double dTimePoint = 0.0;
            if (IfNeedTimePoint() && !GetTimePoint(ref dTimePoint))
            {
                return;
            }
            WorkspaceForm wf = FormToolUtils.FormUtils.GetWorkspaceByTreeName(m_sCurrTreeName);
            if (wf == null)
            {
                MessageBox.Show("没有找到故障树《" + m_sCurrTreeName + "》！");
                return;
            }

            if (m_htCurrWsFdepTable != null)
            {
                // Set on the workspace before the computation dialog runs, so the calculation uses
                // the dependency table this form was given rather than whatever the workspace
                // held.
                wf.m_htFdepTable = m_htCurrWsFdepTable;
            }
            ParseTreeProcessForm computeForm = new ParseTreeProcessForm();
            computeForm.m_wfCurrSpace = wf;
            computeForm.m_nMode = 1;
            computeForm.m_bIfDynTree = (m_nCutSetType == 1);
            computeForm.m_nDataMode = m_nDataMode;
            computeForm.m_dTimePoint = dTimePoint;
            computeForm.m_htCurrWsFdepTable = m_htCurrWsFdepTable;
            computeForm.ShowDialog();
            // The dialog is modal, so its fields are read only after it closes; an incomplete run
            // leaves the earlier results and tab visibility as they were.
            if (!computeForm.m_bComplete)
            {
                MessageBox.Show("定量计算失败！");
                return;
            }

            txTopProb.Text = StrOper.GetNormalizedValStr(computeForm.m_dTopEvnetProp);

            // 中间事件：工作空间在计算顶事件概率时记录了每个中间事件的概率。
            Hashtable htMiddleEventList = wf.GetMiddleEventList();
            lvMiddleEventProb.Items.Clear();
            int nCount = 0;
            // Unlike the importance lists, these names are shown without braces, and both the top
            // event and virtual nodes are skipped.
            foreach (string sName in wf.m_htMiddleEventProbList.Keys)
            {
                if (sName == m_sTopEventName || wf.IfVirtualNode(sName))
                {
                    continue;
                }
                ListViewItem lvItem = new ListViewItem();
                lvItem.Text = Convert.ToString(nCount + 1);
                lvItem.SubItems.Add(sName);
                lvItem.SubItems.Add(StrOper.GetNormalizedValStr(wf.m_htMiddleEventProbList[sName]));
                lvMiddleEventProb.Items.Add(lvItem);
                nCount++;
            }

            FillImpoList(lvProbImpo, computeForm.m_htProbImpoRateList, htMiddleEventList, wf);
            FillImpoList(lvRelProbImpo, computeForm.m_htRelProbImpoRateList, htMiddleEventList, wf);

            tcQuantity.Visible = true;
            tcQuantity.SelectedIndex = 0;
            MessageBox.Show("计算完成！");
        }

        private void lvImpo_OnColumnClick(object sender, ColumnClickEventArgs e)
        {
            ListView lvList = (ListView)sender;
            // Only a click on column 2, the value column laid out by CreateValueListView, sorts
            // the list.
            if (e.Column != 2)
            {
                return;
            }
            // The full version sorts any list; otherwise only lists of six rows or fewer are
            // sorted, and larger ones get a message instead.
            if (m_nProductState == 1 || lvList.Items.Count <= 6)
            {
                lvList.ListViewItemSorter = new ListViewItemComparer(2, 0);
                lvList.Sort();
            }
            else
            {
                MessageBox.Show("试用版不支持对容量超过6的集和进行排序，欢迎使用正式版！");
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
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

        /// <summary>
        /// All three result lists are built here, so each has sequence, name and value in columns
        /// 0, 1 and 2, which lvImpo_OnColumnClick relies on.
        /// </summary>
        private static ListView CreateValueListView(string sName, string sNameCol, string sValueCol)
        {
            ListView lvList = new ListView();
            ColumnHeader colSeq = new ColumnHeader();
            ColumnHeader colName = new ColumnHeader();
            ColumnHeader colValue = new ColumnHeader();
            colSeq.Text = "序号";
            colSeq.Width = 40;
            colName.Text = sNameCol;
            colName.Width = 190;
            colValue.Text = sValueCol;
            colValue.Width = 130;
            lvList.Columns.AddRange(new ColumnHeader[] { colSeq, colName, colValue });
            lvList.FullRowSelect = true;
            lvList.GridLines = true;
            lvList.Location = new System.Drawing.Point(6, 6);
            lvList.Name = sName;
            lvList.Size = new System.Drawing.Size(384, 222);
            lvList.UseCompatibleStateImageBehavior = false;
            lvList.View = System.Windows.Forms.View.Details;
            return lvList;
        }

        /// <summary>
        /// The tab pages are added in the order top event, middle events, importance, relative
        /// importance; btnCompute_Click selects index 0 after each computation, and the two
        /// importance lists share one column-click handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTopEvent = new System.Windows.Forms.Label();
            this.txTopEventName = new System.Windows.Forms.TextBox();
            this.lblTimePoint = new System.Windows.Forms.Label();
            this.txTimePoint = new System.Windows.Forms.TextBox();
            this.btnCompute = new System.Windows.Forms.Button();
            this.tcQuantity = new System.Windows.Forms.TabControl();
            this.tabPageTopEventProb = new System.Windows.Forms.TabPage();
            this.lblTopProb = new System.Windows.Forms.Label();
            this.txTopProb = new System.Windows.Forms.TextBox();
            this.tabPageMiddleEventProb = new System.Windows.Forms.TabPage();
            this.lvMiddleEventProb = CreateValueListView("lvMiddleEventProb", "中间事件", "概率值");
            this.tabPageProbImpo = new System.Windows.Forms.TabPage();
            this.lvProbImpo = CreateValueListView("lvProbImpo", "底事件", "重要度(点击排序)");
            this.tabPageRelProbImpo = new System.Windows.Forms.TabPage();
            this.lvRelProbImpo = CreateValueListView("lvRelProbImpo", "底事件", "重要度(点击排序)");
            this.lblNote = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.tcQuantity.SuspendLayout();
            this.tabPageTopEventProb.SuspendLayout();
            this.tabPageMiddleEventProb.SuspendLayout();
            this.tabPageProbImpo.SuspendLayout();
            this.tabPageRelProbImpo.SuspendLayout();
            this.SuspendLayout();
            // lblTopEvent
            this.lblTopEvent.AutoSize = true;
            this.lblTopEvent.Location = new System.Drawing.Point(14, 18);
            this.lblTopEvent.Name = "lblTopEvent";
            this.lblTopEvent.Text = "顶事件：";
            // txTopEventName
            this.txTopEventName.Location = new System.Drawing.Point(74, 14);
            this.txTopEventName.Name = "txTopEventName";
            this.txTopEventName.ReadOnly = true;
            this.txTopEventName.Size = new System.Drawing.Size(150, 21);
            this.txTopEventName.TabIndex = 0;
            // lblTimePoint
            this.lblTimePoint.AutoSize = true;
            this.lblTimePoint.Location = new System.Drawing.Point(14, 50);
            this.lblTimePoint.Name = "lblTimePoint";
            this.lblTimePoint.Text = "时间点：";
            // txTimePoint
            this.txTimePoint.Location = new System.Drawing.Point(74, 46);
            this.txTimePoint.Name = "txTimePoint";
            this.txTimePoint.Size = new System.Drawing.Size(150, 21);
            this.txTimePoint.TabIndex = 1;
            // btnCompute
            this.btnCompute.Location = new System.Drawing.Point(250, 13);
            this.btnCompute.Name = "btnCompute";
            this.btnCompute.Size = new System.Drawing.Size(75, 23);
            this.btnCompute.TabIndex = 2;
            this.btnCompute.Text = "开始计算";
            this.btnCompute.UseVisualStyleBackColor = true;
            this.btnCompute.Click += new System.EventHandler(this.btnCompute_Click);
            // lblTopProb
            this.lblTopProb.AutoSize = true;
            this.lblTopProb.Location = new System.Drawing.Point(14, 24);
            this.lblTopProb.Name = "lblTopProb";
            this.lblTopProb.Text = "发生概率：";
            // txTopProb
            this.txTopProb.Location = new System.Drawing.Point(86, 20);
            this.txTopProb.Name = "txTopProb";
            this.txTopProb.ReadOnly = true;
            this.txTopProb.Size = new System.Drawing.Size(200, 21);
            // tabPageTopEventProb
            this.tabPageTopEventProb.Controls.Add(this.txTopProb);
            this.tabPageTopEventProb.Controls.Add(this.lblTopProb);
            this.tabPageTopEventProb.Name = "tabPageTopEventProb";
            this.tabPageTopEventProb.Text = "顶事件发生概率";
            this.tabPageTopEventProb.UseVisualStyleBackColor = true;
            // tabPageMiddleEventProb
            this.tabPageMiddleEventProb.Controls.Add(this.lvMiddleEventProb);
            this.tabPageMiddleEventProb.Name = "tabPageMiddleEventProb";
            this.tabPageMiddleEventProb.Text = "中间事件发生概率";
            this.tabPageMiddleEventProb.UseVisualStyleBackColor = true;
            // tabPageProbImpo
            this.lvProbImpo.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvImpo_OnColumnClick);
            this.tabPageProbImpo.Controls.Add(this.lvProbImpo);
            this.tabPageProbImpo.Name = "tabPageProbImpo";
            this.tabPageProbImpo.Text = "概率重要度";
            this.tabPageProbImpo.UseVisualStyleBackColor = true;
            // tabPageRelProbImpo
            this.lvRelProbImpo.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvImpo_OnColumnClick);
            this.tabPageRelProbImpo.Controls.Add(this.lvRelProbImpo);
            this.tabPageRelProbImpo.Name = "tabPageRelProbImpo";
            this.tabPageRelProbImpo.Text = "相对概率重要度";
            this.tabPageRelProbImpo.UseVisualStyleBackColor = true;
            // tcQuantity
            this.tcQuantity.Controls.Add(this.tabPageTopEventProb);
            this.tcQuantity.Controls.Add(this.tabPageMiddleEventProb);
            this.tcQuantity.Controls.Add(this.tabPageProbImpo);
            this.tcQuantity.Controls.Add(this.tabPageRelProbImpo);
            this.tcQuantity.Location = new System.Drawing.Point(12, 80);
            this.tcQuantity.Name = "tcQuantity";
            this.tcQuantity.SelectedIndex = 0;
            this.tcQuantity.Size = new System.Drawing.Size(404, 260);
            this.tcQuantity.TabIndex = 3;
            // lblNote
            this.lblNote.AutoSize = true;
            this.lblNote.Location = new System.Drawing.Point(14, 348);
            this.lblNote.Name = "lblNote";
            this.lblNote.Text = "说明：相对概率重要度=关键重要度=临界重要度；{...}为中间事件。";
            // btnClose
            this.btnClose.Location = new System.Drawing.Point(341, 370);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "关  闭";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // QuantityAnlyForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(428, 404);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblNote);
            this.Controls.Add(this.tcQuantity);
            this.Controls.Add(this.btnCompute);
            this.Controls.Add(this.txTimePoint);
            this.Controls.Add(this.lblTimePoint);
            this.Controls.Add(this.txTopEventName);
            this.Controls.Add(this.lblTopEvent);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QuantityAnlyForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "定量分析";
            this.Load += new System.EventHandler(this.QuantityAnlyForm_Load);
            this.tabPageTopEventProb.ResumeLayout(false);
            this.tabPageTopEventProb.PerformLayout();
            this.tabPageMiddleEventProb.ResumeLayout(false);
            this.tabPageProbImpo.ResumeLayout(false);
            this.tabPageRelProbImpo.ResumeLayout(false);
            this.tcQuantity.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
