/*
 * Shows a fault tree's minimal cut sets in a three-column list: row number, event sequence and
 * probability. The caller sets the public fields before the form loads. On Load they are handed to
 * a modal progress form that does the work, and its cut-set rows are copied into the list only if
 * it reports completion. Clicking the probability header sorts the rows, subject to the checks in
 * the click handler. Clicking the event column of a selected row opens that text in an info
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Alrerel.Graph;

namespace pledit.CaseForm
{
    public partial class MinCurSetForm : Form
    {
        /// <summary>
        /// Results keyed by integer; Load reads the entry at key Count - 1, so the table must hold
        /// that key or Load fails on a null entry.
        /// </summary>
        public Hashtable m_htMinCurSet;
        /// <summary>
        /// Value 1 relabels the window title and the event column for cut sequences; the value is
        /// passed on to the progress form in every case.
        /// </summary>
        public int m_nCutSetType;
        public Hashtable m_htSparePartList;
        private Hashtable m_htDynGateDataIndex = new Hashtable();
        /// <summary>
        /// Paired lookup tables. GetEnventCodeByName adds to both in one step, so each generated
        /// code maps back to exactly the name it was made for.
        /// </summary>
        private Hashtable m_htBotEventNameCodeTalbe = new Hashtable();
        private Hashtable m_htBotEventCodeNameTalbe = new Hashtable();
        public Hashtable m_htCondensedEventNodeProbList = new Hashtable();

        /// <summary>
        /// When 1, the probability column sorts at any row count; any other value limits sorting to
        /// lists of six rows or fewer.
        /// </summary>
        public int m_nProductState;
        public int m_nFileIndex;
        public bool m_bIfStaDynTree;
        public YtAnlyProLevelNodeSet m_apnsWholeLevelCutSetList;
        public bool m_bHaveMiddleEventInCutSet;
        public MinCurSetForm(string sTreeFilePath)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Splits a ';'-separated code string and replaces each code with its name from the
        /// code-to-name table, keeping unknown codes as they are. Example: "C1;C2" with only C1
        /// mapped to "Pump" gives "Pump;C2".
        /// </summary>
        private string GetOriNameCutSetStr(string sBaseCutSetStr)
        {
            string sNameCutSeqStr="";
            int nInd;
            int nIndFrom=0;
            string sEventCode;
            string sEventName="";

            nInd = sBaseCutSetStr.IndexOf(';', nIndFrom);
            // The loop runs only while a ';' is found at index above 0, so a string starting with
            // ';' is treated as a single code. The part after the last separator is handled after
            // the loop.
            while (nInd > 0)
			{
				sEventCode = sBaseCutSetStr.Substring(nIndFrom,nInd-nIndFrom);
                if(m_htBotEventCodeNameTalbe.ContainsKey(sEventCode))
                    sEventName = Convert.ToString(m_htBotEventCodeNameTalbe[sEventCode]);
                else
                    sEventName=sEventCode;
                int szSeq = sNameCutSeqStr.Length;
				if(szSeq==0)
                    sNameCutSeqStr=sEventName;
				else 
                  sNameCutSeqStr+=";"+sEventName;
				nIndFrom=nInd+1;
				nInd=sBaseCutSetStr.IndexOf(';',nIndFrom);
			}

			int nlen = sBaseCutSetStr.Length;

            // Maps the final segment, or the whole string when it has no ';', in the same way as
            // the segments in the loop.
            sEventCode = sBaseCutSetStr.Substring(nIndFrom, nlen - nIndFrom);
            if (m_htBotEventCodeNameTalbe.ContainsKey(sEventCode))
                sEventName = Convert.ToString(m_htBotEventCodeNameTalbe[sEventCode]);
            else
                sEventName = sEventCode;
            int nlenSeq = sNameCutSeqStr.Length;
            if (nlenSeq == 0)
                sNameCutSeqStr = sEventName;
            else
                sNameCutSeqStr += ";" + sEventName;
			

	       return sNameCutSeqStr;
        }
        private void MinCurSetForm_Load(object sender, EventArgs e)
        {
            int nSetNum = m_htMinCurSet.Count;

            List<YtAnlyProOneSet> pList = null;
            YtAnlyProLevelNodeSet levelNodeSet;
            int nSetSum;

            string sSetStr="";
            ListViewItem lvItem= new ListViewItem();
            List<double> ltDoubleP= new List<double>();
            TreeAnlyUtil treeFunc = new TreeAnlyUtil();
            int nIndSplitPos = 0;
            bool bHaveSplitEvent = false;
           
            

            // Uses the last entry by key; its cut-set list count is later replaced by the progress
            // form's result count.
            levelNodeSet = (YtAnlyProLevelNodeSet)m_htMinCurSet[nSetNum - 1];
            pList = levelNodeSet.lsProcessCutSetList;
            nSetSum = pList.Count;

            // Only relabels the window and the event column; the rows are still filled by the
            // shared code below.
            if(m_nCutSetType==1)
            {
                List<string> mLtCutSetStrTmp = new List<string>();

                this.Text="最小割序列表";

                this.lvCutResult.Columns[1].Text = "最小割序";
            }

            

            bool bComplete = false;
            // The progress form gets the same inputs this form received and produces the display
            // rows in m_ltAllCutsetDataList.
            AttrAnlyProcessForm frmProgress = new AttrAnlyProcessForm();
            frmProgress.m_nFileIndex = m_nFileIndex;
            frmProgress.m_htMinCurSet = m_htMinCurSet;
            frmProgress.m_nCutSetType = m_nCutSetType;
            frmProgress.m_htSparePartList = m_htSparePartList;
            frmProgress.m_nDataMode = ProjectInfo.Instance.m_nDataMode;
            frmProgress.m_htCondensedEventNodeProbList = m_htCondensedEventNodeProbList;
            frmProgress.m_bIfStaDynTree = m_bIfStaDynTree;
            frmProgress.m_apnsWholeLevelCutSetList = m_apnsWholeLevelCutSetList;
            frmProgress.m_bHaveMiddleEventInCutSet = m_bHaveMiddleEventInCutSet;
            // ShowDialog blocks until the progress form closes, so m_bComplete and the result list
            // are final when read on the next line.
            frmProgress.ShowDialog();
            bComplete = frmProgress.m_bComplete;
            if (bComplete)
            {
                List<YtCutSetData> ltAllCutset = frmProgress.m_ltAllCutsetDataList;
                // Row numbers start at 1; the columns are filled in the order number, cut-set
                // text, probability text, matching the header order.
                nSetSum = ltAllCutset.Count;
                for (int i = 0; i < nSetSum; i++)
                {
                    YtCutSetData curCutSet = ltAllCutset[i];
                    lvItem = new ListViewItem();
                    lvItem.Text = Convert.ToString(i + 1);
                    sSetStr = curCutSet.sCutSetStr;
                    // The search for '{' stops after the first match, since one match is enough to
                    // show the note.
                    if (bHaveSplitEvent == false)
                    {
                        nIndSplitPos = sSetStr.IndexOf('{');
                        if (nIndSplitPos >= 0)
                        {
                            bHaveSplitEvent = true;
                        }
                    }
                    lvItem.SubItems.Add(sSetStr);
                    lvItem.SubItems.Add(curCutSet.sProbStr);
                    this.lvCutResult.Items.Add(lvItem);
                }

                // The note explains the brace notation and stays hidden when no row contains '{'.
                if (bHaveSplitEvent == true)
                {
                    this.lblNote.Visible = true;
                }
               

               
            }
                       
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }


        /// <summary>
        /// Stores the caller's table itself, not a copy, so later changes made by the caller are
        /// seen through m_htDynGateDataIndex.
        /// </summary>
        public void SetAuxCutSeqDataList(Hashtable htAuxCutSeqList)
        {
            
		    m_htDynGateDataIndex = htAuxCutSeqList;
		   
        }
        /// <summary>
        /// Returns the code already assigned to a name, or creates one from the table size.
        /// Example: with two names stored, a new name gets "YT_BOT_EVENT_CODE_3", and both
        /// directions are recorded.
        /// </summary>
        private string GetEnventCodeByName(string sEventName)
        {

            string sRetStr = "";

            if (m_htBotEventNameCodeTalbe.ContainsKey(sEventName))
            {
                sRetStr = Convert.ToString(m_htBotEventNameCodeTalbe[sEventName]);

            }
            else
            {
                string sFixEventCodeFlag = "YT_BOT_EVENT_CODE_";
                // Count + 1 gives a new number because entries are only ever added here, never
                // removed.
                int nCodeInd = m_htBotEventNameCodeTalbe.Count + 1;
                sFixEventCodeFlag += Convert.ToString(nCodeInd);

                m_htBotEventNameCodeTalbe.Add(sEventName, sFixEventCodeFlag);
                m_htBotEventCodeNameTalbe.Add(sFixEventCodeFlag, sEventName);

                sRetStr = sFixEventCodeFlag;

            }



            return sRetStr;


        }

        private void lvCutResult_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            int nColumnInd = e.Column;
            bool bHaveProb = true;
            string sProbStr;
            int nStrLen;

            // Every row must have non-empty probability text; the first blank one stops the scan
            // and blocks sorting.
            foreach (ListViewItem lvCurItem in this.lvCutResult.Items)
            {
                sProbStr = lvCurItem.SubItems[2].Text;
                nStrLen = sProbStr.Length;
                if (nStrLen == 0)
                {
                    bHaveProb = false;
                    break;
                }


            }

            if (bHaveProb == true)
            {
                // Only the probability column (index 2) sorts; clicks on other columns are ignored
                // without a message.
                if (m_nProductState == 1)
                {

                    if (nColumnInd == 2)
                    {
                        this.lvCutResult.ListViewItemSorter =
                        new ListViewItemComparer(2, 0);
                        this.lvCutResult.Sort();
                    }
                    else
                    {
                        return;
                    }

                }
                else
                {
                    int nItemCount = this.lvCutResult.Items.Count;

                    // Outside product state 1, lists above six rows are refused with a message
                    // instead of sorted.
                    if (nItemCount <= 6)
                    {
                        if (nColumnInd == 2)
                        {
                            this.lvCutResult.ListViewItemSorter =
                            new ListViewItemComparer(2, 0);
                            this.lvCutResult.Sort();
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("试用版不支持对容量超过6的割集进行排序，欢迎使用正式版！");
                        return;

                    }

                }
            }
            else
            {
                MessageBox.Show("概率数据不全，不能排序！");
                return;
            }


        }

        /// <summary>
        /// Returns the node at the given index in the first workspace that is activated or whose
        /// title equals the current active tree name, or null if no workspace matches.
        /// </summary>
        private Node GetFlowNodeByIndex(int nNodeIndex)
        {
            Node flowNode = null;
            string sActivedTreeName = ProjectInfo.Instance.m_sCurrActivedTreeName;

            foreach (WorkspaceForm frmWorkspace in ProjectInfo.Instance.workspaceList)
            {
                if (frmWorkspace.IsActivated || sActivedTreeName == frmWorkspace.Text)
                {
                    flowNode = frmWorkspace.WorkspaceCaseFlow.Nodes[nNodeIndex];

                    break;
                }
            }

            return flowNode;

        }

        

        /// <summary>
        /// Uses the mouse position rather than the selection itself to find which column was
        /// clicked, so the dialog opens only for clicks that land on a sub-item.
        /// </summary>
        private void lvCutResult_OnIndexChanged(object sender, EventArgs e)
        {

            // 获取客户端点击的位置
            System.Drawing.Point point = this.lvCutResult.PointToClient(Control.MousePosition);
            // 获取选中项
            ListViewItem lvCurItem = this.lvCutResult.GetItemAt(point.X, point.Y);   //选中listitem.

            if (lvCutResult.SelectedItems.Count == 1)
            {
                ListViewItem.ListViewSubItem lvSubItem = this.lvCutResult.HitTest(point).SubItem;
                if (lvSubItem != null)
                {
                    // Only the event-sequence column (index 1) opens the dialog, showing the full
                    // cut-set text that may be too long for the column width.
                    int columnIndex = lvCurItem.SubItems.IndexOf(lvSubItem);
                    if (columnIndex == 1)
                    {
                        string sCutSetInfo = lvSubItem.Text;
                        DialogForm.InfoForm dlgInfoForm = new DialogForm.InfoForm();
                        dlgInfoForm.m_sInfo = sCutSetInfo;
                        dlgInfoForm.ShowDialog();

                    }
                }
            }

           
        }
    }
}
