/*
 * Runs the Monte Carlo simulation dialog for a fault tree. The user enters a run count and, in
 * some modes, a time point; cmdStartSimulate_Click checks them, copies this form's public fields
 * into a MenteKaluoProcessForm, shows it modally and, if it reports completion, fills the tab
 * pages with the top event probability, the middle event probabilities and four importance lists.
 * The caller must set the public fields before the form loads, because Mengtekaluo_Load and the
 * click handler read them to choose which inputs and pages appear and which limits apply. Most
 * other methods are sampling helpers. They draw uniform numbers, screen whole batches with
 * ValidRandList, and turn each draw into a true/false state (draw below the event's dProb) or an
 * exponential happen time (-ln(1-u)/dProb). They also test minimal cut sequences against those
 * times. GenerateBotEventProbList must run before GetEventHappenTimeList, because the two share
 * m_alRandProbListForBotEvent by index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using pledit.CommonUse;
using pledit.FormToolUtils;

using DynSetExpParser;

namespace pledit.CaseForm
{
    /// <summary>
    /// 蒙特卡罗仿真数据存储数据结构
    /// </summary>
    public struct YtEventHappenTime
    {
        public string sFullEventName;                       //事件名称
        /// <summary>
        /// In entries built by GenerateBotEventProbList this holds the uniform random draw for the
        /// event, not the event's own rate; the rate comes from BaseEvenData.dProb.
        /// </summary>
        public double dProb;                                //事件的概率
        /// <summary>
        /// Stays 0 in the entries stored in m_alRandProbListForBotEvent; only the copies returned
        /// by GetEventHappenTimeList carry a computed time.
        /// </summary>
        public double dHappenTime;                          //事件发生时间
        /// <summary>
        /// 事件状态（功能相关触发事件用，-1 表示未求状态）
        /// </summary>
        public int nHappenState;
    };

    /// <summary>
    /// Holds the caller-supplied inputs as public fields, which must be assigned before the form is
    /// shown. The result widgets are filled only after a completed run.
    /// </summary>
    public class MengtekaluoForm : Form
    {
        /// <summary>
        /// Levels of cut-set data keyed by int; the dynamic-tree helpers read the entry at key
        /// Count-1 and cast it to YtAnlyProLevelNodeSet, so the last level must sit under that key.
        /// </summary>
        public Hashtable m_htMinCurSet;
        public string m_sTopEventName = "";
        /// <summary>
        /// Zero keeps all result pages at load and hides the time point unless m_nDataMode is
        /// non-zero. Any other value shows the time point and removes two importance pages. A value
        /// of 1 also makes the time point mandatory in the click handler.
        /// </summary>
        public int m_nCutSetType = 0;
        public Hashtable m_htSparePartList;             //备件总数列表
        /// <summary>
        /// The code checks only for 1: any other value caps runs at 2000 and blocks the middle
        /// event probability page.
        /// </summary>
        public int m_nProductState = 0;                 //试用版0，正式版1，自助服务2  
        /// <summary>
        /// Together with m_nCutSetType it decides whether the time point box is shown and whether
        /// it must be filled in.
        /// </summary>
        public int m_nDataMode = 0;                     //0读文件名的模式   1读 xml

        /// <summary>
        /// Passed unchanged to the process form.
        /// </summary>
        public int m_nFileIndex;                        //当前编辑窗口被保存文件的索引

        //用来存储所有底事件的名称
        private Hashtable m_htNameSet = new Hashtable();

        //用来存储所有底事件的概率随机数
        private ArrayList m_alRandProbListForBotEvent = new ArrayList();

        //用来存放前台树形结构的树名称
        public string m_sCurrTreeName = "";

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txSimuCount;
        private System.Windows.Forms.Button cmdStartSimulate;
        private System.Windows.Forms.TextBox txTimePoint;
        private System.Windows.Forms.Label lbTime;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.TabPage tabPageProbImpo;
        private System.Windows.Forms.ListView lvProbImpo;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.TabPage tabPageStruImpo;
        private System.Windows.Forms.ListView lvStruImpo;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.TabPage tabPageTopEventProb;
        private System.Windows.Forms.TextBox txtProb;
        private System.Windows.Forms.TextBox txtTopEventName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabControl tcQuantity;
        private System.Windows.Forms.TabPage tabPageMiddleEventProb;
        private System.Windows.Forms.ListView lvMiddleEventProbList;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader9;
        private System.Windows.Forms.Label lbSimuNote;
        private System.Windows.Forms.Label lblRateNote1;
        private System.Windows.Forms.TabPage tabUnitImpoRatePage;
        private System.Windows.Forms.TabPage tabPatternImpoRatePage;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ListView lvUnitImpoRateList;
        private System.Windows.Forms.ColumnHeader columnHeader10;
        private System.Windows.Forms.ColumnHeader columnHeader11;
        private System.Windows.Forms.ColumnHeader columnHeader12;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ListView lvPatternImpoRateList;
        private System.Windows.Forms.ColumnHeader columnHeader13;
        private System.Windows.Forms.ColumnHeader columnHeader14;
        private System.Windows.Forms.ColumnHeader columnHeader15;

        /// <summary>
        /// Builds the controls and then presets the run count.
        /// </summary>
        public MengtekaluoForm()
        {
            InitializeComponent();

            // 1000 lies inside the accepted range of 500 to 200000000 and under the 2000 cap for
            // restricted product states, so the default passes validation in every product state.
            txSimuCount.Text = "1000";
        }

        //产生的随机数更随机，基于保证三个点:
        //1.线程不用在意是哪个线程调用获取的随机数
        //2.Guid.NewGuid()的运行速度不会产生相同的值，所以这个随机数是平均分布的
        //3.到了ms级别，就是相同的ms级别的随机，可以模拟到很多地方的随机
        public double GetARandVal(double lam)

        {

            // Each call builds a new Random seeded from the hash of a new Guid, so calls made in
            // quick succession still get separate seeds.
            Random a = new Random(Guid.NewGuid().GetHashCode());

            double x = a.NextDouble();

            // NextDouble returns values in [0,1), so rejecting an exact 0 keeps the result in
            // (0,1). That keeps -ln(1-u) finite and strictly positive in the happen-time formulas.
            while (x == 0.0)

            {
                x = a.NextDouble();
            }

            return x;
        }

        /// <summary>
        /// Makes nCount independent draws from GetARandVal; a count of zero or less gives an empty
        /// list.
        /// </summary>
        private List<double> GenerateRandList(int nCount)
        {
            List<double> ltRandValList = new List<double>();
            int i = 0;

            for (i = 0; i < nCount; i++)
            {
                double dRandVal = GetARandVal(0.0);
                ltRandValList.Add(dRandVal);
            }

            return ltRandValList;
        }

        /// <summary>
        /// 生成所有底事件的概率随机数存储在m_alRandProbListForBotEven中
        /// </summary>
        /// <param name="alEventTable"></param>
        private void GenerateBotEventProbList(ArrayList alEventTable)
        {
            // Pairs each event in alEventTable with one screened random draw and stores the pairs,
            // in table order, in m_alRandProbListForBotEvent.
            double dRand = -1.0;                            //用来存储当前的一个随机数
            BaseEvenData et = new BaseEvenData();
            // Cleared first so that index i in the shared list lines up with index i in
            // alEventTable.
            m_alRandProbListForBotEvent.Clear();

            int nCount = alEventTable.Count;
            int i;

            string strEventName;
            YtEventHappenTime eht = new YtEventHappenTime();
            bool bValidRandList = false;

            List<double> lRandValList = GenerateRandList(nCount);

            // The whole batch is redrawn until ValidRandList accepts it. The loop has no limit on
            // attempts, so the time spent depends on how often a batch of this size is rejected.
            bValidRandList = ValidRandList(lRandValList, 0.05);
            while (!bValidRandList)
            {
                lRandValList = GenerateRandList(nCount);
                bValidRandList = ValidRandList(lRandValList, 0.05);
            }
            for (i = 0; i < nCount; i++)
            {
                et = (BaseEvenData)alEventTable[i];
                strEventName = et.sWholeName;
                dRand = lRandValList[i];
                eht.dProb = dRand;
                eht.sFullEventName = strEventName;
                // YtEventHappenTime is a struct, so Add boxes a copy; reusing eht on the next pass
                // does not change entries already stored.
                m_alRandProbListForBotEvent.Add(eht);
            }

        }

        /// <summary>
        /// //第五步：生成事件发生的随机时间
        /// </summary>
        /// <param name="atEventTable"></param>
        /// <returns></returns>
        private ArrayList GetEventHappenTimeList(ArrayList atEventTable)
        {
            // Turns each stored draw u into an exponential happen time using the matching event's
            // dProb as the rate.
            ArrayList alHappenTimeList = new ArrayList();

            double dRand = 0.0;
            BaseEvenData et = new BaseEvenData();
            double dSysLambda = -1.0;                //用来存储失效概率值
            double dHappenTime = 0.0;                //用来存储一个事件发生的时间
            YtEventHappenTime eht = new YtEventHappenTime();

            // The count comes from the shared random list, so atEventTable must hold at least that
            // many events, in the same order used by GenerateBotEventProbList.
            int nCount = m_alRandProbListForBotEvent.Count;
            int i;

            for (i = 0; i < nCount; i++)
            {
                //事件发生的随机时间的计算公式:[-Ln(1-随机数)]/事件发生概率=事件的发生的随机时点
                eht = (YtEventHappenTime)m_alRandProbListForBotEvent[i];
                et = (BaseEvenData)atEventTable[i];
                dRand = eht.dProb;

                dSysLambda = et.dProb;
                // Example: u = 0.5 and dProb = 0.01 give -ln(0.5)/0.01 = 0.6931/0.01, about 69.3.
                // A dProb of 0 makes the double division return positive infinity instead of
                // throwing.
                dHappenTime = Convert.ToDouble(-Math.Log(1 - dRand) / dSysLambda);

                // eht is an unboxed copy, so the time is set only on the entry added to the
                // returned list.
                eht.dHappenTime = dHappenTime;
                alHappenTimeList.Add(eht);
            }


            return alHappenTimeList;
        }

        private void Mengtekaluo_Load(object sender, EventArgs e)
        {
            // The check order matters: the time point is hidden only when both the cut-set type
            // and the data mode are 0; a non-zero data mode keeps it visible and only relabels it.
            if (m_nCutSetType == 0)
            {
                if (m_nDataMode == 0)
                {
                    txTimePoint.Visible = false;
                    lbTime.Visible = false;
                }
                else
                {
                    lbTime.Text = "仿真时点：";
                }
            }
            else
            {
                txTimePoint.Visible = true;

                // Descending order: index 3 goes before index 2, which drops the relative
                // probability importance and probability importance pages. Setting Parent to null
                // takes a page out of the TabControl.
                tcQuantity.TabPages[3].Parent = null;
                tcQuantity.TabPages[2].Parent = null;
            }

        }

        private int GetResultForSpecCoombine(int[] anValue, string[] asCombin, string sTargetCombin, int nResultCount)
        {
            // Scans the first nResultCount pairs; both arrays must be at least that long.
            int nResult = -1;
            int i, nValue;
            string strCombin = "";

            for (i = 0; i < nResultCount; i++)
            {
                nValue = anValue[i];
                strCombin = asCombin[i];

                // No break, so if a combination appears twice the last match wins. Example:
                // asCombin {"TF","FT","TF"} with values {1,0,3} and target "TF" gives 3; no match
                // gives -1.
                if (sTargetCombin == strCombin)
                {
                    nResult = nValue;
                }
            }

            return nResult;
        }

        /// <summary>
        /// 获取排序过的底事件发生的序列
        /// </summary>
        /// <param name="alEventHappenTimeList"></param>
        /// <returns></returns>
        private List<string> SortEventHappenTimeAsc(ArrayList alEventHappenTimeList)
        {
            // Returns event names ordered by ascending happen time.
            List<string> alSortedEventList = new List<string>();
            List<double> lstHappenTimeList = new List<double>();

            double dHappenTime;

            Hashtable htHappenTimeList = new Hashtable();
            string strEventName;
            YtEventHappenTime eht = new YtEventHappenTime();
            int nCount = alEventHappenTimeList.Count;
            int i;
            string sFullEventName = "";

            for (i = 0; i < nCount; i++)
            {
                eht = (YtEventHappenTime)alEventHappenTimeList[i];
                dHappenTime = eht.dHappenTime;
                sFullEventName = eht.sFullEventName;

                lstHappenTimeList.Add(dHappenTime);

                // Times are used as keys, so two events with exactly equal happen times make
                // Hashtable.Add throw ArgumentException.
                htHappenTimeList.Add(dHappenTime, sFullEventName);
            }

            //升序对仿真得到的存储在列表中的事件进行排序,依次保存最早发生的事件在列表中
            lstHappenTimeList.Sort();

            // Every sorted time was added as a key above, so each one finds its name and the
            // output has as many names as the input.
            foreach (double dHappenTimeSecond in lstHappenTimeList)
            {
                dHappenTime = dHappenTimeSecond;
                if (htHappenTimeList.ContainsKey(dHappenTime))
                {
                    strEventName = Convert.ToString(htHappenTimeList[dHappenTime]);
                    alSortedEventList.Add(strEventName);
                }
            }

            return alSortedEventList;
        }

        /// <summary>
        /// 根据最小割集组合得到简单事件逻辑表达式
        /// 注意一个问题：每一个最小割集里面包含的事件名称应该是按照树形结构里面的底事件的列表顺序来的
        /// </summary>
        /// <returns></returns>
        private string GetSimpleLogicExpFromCutSet(List<SetEventSimpNameList> ltSimpNameCutSetList)
        {
            // Joins the names within a cut set with & and the cut sets with |. Example:
            // [[A,B],[C]] gives "(A&B)|(C)". An empty list gives "", and a cut set with no names
            // adds "()".
            string sSimpleLogicExp = "";

            int i, j, nCountCombin, m;
            SetEventSimpNameList ssl;
            List<string> ltNameList;
            int nLen;

            string strNew = "";
            nCountCombin = ltSimpNameCutSetList.Count;
            for (i = 0; i < nCountCombin; i++)
            {
                //取出最小割集中的事件序列进行组合
                ssl = ltSimpNameCutSetList[i];
                ltNameList = ssl.stlNameList;

                strNew = "";
                m = ltNameList.Count;
                for (j = 0; j < m; j++)
                {
                    nLen = strNew.Length;
                    if (nLen == 0)
                    {
                        strNew = ltNameList[j];
                    }
                    else
                    {
                        strNew = strNew + "&" + ltNameList[j];
                    }
                }

                // Only the first cut set is written without a leading |, which keeps the
                // expression from starting with an operator.
                if (i == 0)
                {
                    sSimpleLogicExp = "(" + strNew + ")";
                }
                else
                {
                    sSimpleLogicExp = sSimpleLogicExp + "|" + "(" + strNew + ")";
                }
            }

            return sSimpleLogicExp;
        }

        /// <summary>
        /// Recursively fills astrResultEN with every string of nStep letters from F and T, in order
        /// with F before T. Call it with an empty prefix, n = 0 and m = 0; the array needs 2^nStep
        /// slots, and m ends at that count.
        /// </summary>
        private void GetAllConditionCombin(string strOriTempEN, string[] astrResultEN, int nStep, int n, ref int m)
        {
            int i;
            int nIndex;
            string strTempTT = strOriTempEN;
            string strPreCombin = "";

            // The n < nStep test stops the loop once the prefix is full. Each level adds F and
            // then T, so nStep = 2 writes FF, FT, TF, TT in that order.
            for (i = 0; n < nStep && i < 2; i++)
            {
                strTempTT = strOriTempEN;
                if (i == 0)
                {
                    strPreCombin = "F";
                }
                else
                {
                    strPreCombin = "T";
                }


                if (strTempTT == "")
                {
                    strTempTT = strPreCombin;
                }
                else
                {
                    strTempTT += strPreCombin;
                }

                // At the last position the finished string goes into the next free slot and m
                // moves forward; earlier positions recurse with the longer prefix.
                if (n == (nStep - 1))
                {
                    nIndex = m;
                    astrResultEN[nIndex] = strTempTT;
                    m = m + 1;
                }
                else if (n < (nStep - 1))
                {
                    GetAllConditionCombin(strTempTT, astrResultEN, nStep, n + 1, ref m);
                }
            }
        }

        private List<string> GetSimpNameListFromAllCutSet(List<SetEventSimpNameList> ltSimpNameCutSetList)
        {
            // Flattens the cut sets into one list of names in cut-set order. A name in several cut
            // sets appears once for each.
            List<string> ltResultList = new List<string>();

            int i, j, nCountCombin, m;
            SetEventSimpNameList ssl;
            List<string> ltNameList;

            string strNew = "";
            nCountCombin = ltSimpNameCutSetList.Count;
            for (i = 0; i < nCountCombin; i++)
            {
                //取出最小割集中的事件序列进行组合
                ssl = ltSimpNameCutSetList[i];
                ltNameList = ssl.stlNameList;

                m = ltNameList.Count;
                for (j = 0; j < m; j++)
                {
                    strNew = ltNameList[j];
                    ltResultList.Add(strNew);
                }
            }

            return ltResultList;
        }

        private bool IfAllDightStr(string sInfo)
        {
            bool bResult = true;
            char sSigle = '1';
            int nIndex = -1;

            // Any dot fails at once. Otherwise every character must lie between '0' and '9', so
            // signs, spaces and letters fail, while an empty string returns true.
            nIndex = sInfo.IndexOf('.');

            if (nIndex >= 0)
            {
                bResult = false;
            }
            else
            {
                int nLen = sInfo.Length;
                int i;
                //循环依次取得第i个字符进行判断
                for (i = 0; i < nLen; i++)
                {
                    sSigle = sInfo[i];
                    if (sSigle < '0' || sSigle > '9')
                    {
                        bResult = false;
                    }
                }
            }

            return bResult;
        }

        private void cmdStartSimulate_Click(object sender, EventArgs e)
        {
            double dTimePoint = 0.0;
            string str = txSimuCount.Text;
            int nLenSimuCount = 0;

            // All result lists and the shared random list are cleared first, so a failed or
            // refused run leaves no rows from an earlier run.
            lvProbImpo.Items.Clear();                   //概率重要度列表
            lvStruImpo.Items.Clear();                   //结构重要度列表

            lvPatternImpoRateList.Items.Clear();
            lvUnitImpoRateList.Items.Clear();
            m_alRandProbListForBotEvent.Clear();

            nLenSimuCount = str.Length;

            if (nLenSimuCount == 0)
            {
                MessageBox.Show("仿真次数不能为空！");
                return;
            }
            else
            {
                bool bValid = false;
                bValid = IfAllDightStr(str);

                int nRetCode = 0;
                // From here the StrOper return code alone decides validity. Code 0 passes; codes 2
                // and 3 or above show a message; code 1 fails without a message.
                nRetCode = StrOper.IfValidSimuCount(str);

                if (nRetCode == 0)
                {
                    bValid = true;
                }
                else
                {
                    bValid = false;
                    if (nRetCode == 2)
                    {
                        MessageBox.Show("仿真次数应该是正整数！");
                    }
                    else if (nRetCode >= 3)
                    {
                        MessageBox.Show("仿真次数不能为0且在允许的范围之内！");
                    }
                }

                if (bValid)
                {
                    int nSimulateCount = Convert.ToInt32(str);

                    // The range check runs after the format check, so Convert.ToInt32 only sees
                    // text that StrOper accepted.
                    if (nSimulateCount >= 500 && nSimulateCount <= 200000000)
                    {
                    	// Restricted states stop here before any simulation work. Example: 5000
                    	// runs with m_nProductState 0 or 2 is refused, while 1500 runs goes ahead.
                    	if (m_nProductState != 1 && nSimulateCount > 2000)
                    	{
                    		MessageBox.Show("《试用版》仿真次数不超过2000，欢迎使用正式版或者《自助服务》！");
                    		return;
                    	}
			
                        string sTimePoint = txTimePoint.Text;
                        // The time point is required in the same cases where Mengtekaluo_Load
                        // keeps it visible for input; in other cases an empty box is skipped.
                        if (m_nCutSetType == 1 || m_nDataMode != 0)
                        {
                            nLenSimuCount = sTimePoint.Length;
                            if (nLenSimuCount == 0)
                            {
                                MessageBox.Show("时间点不能为空！");
                                bValid = false;
                            }
                            else
                            {
                                nRetCode = StrOper.IfValidTimePoint(sTimePoint);
                                if (nRetCode == 0)
                                {
                                    bValid = true;
                                }
                                else
                                {
                                    bValid = false;

                                    // Each StrOper.IfValidTimePoint code 1 to 5 maps to its own
                                    // message; other non-zero codes fail without one.
                                    if (nRetCode == 1)
                                    {
                                        MessageBox.Show("时间点不能为空！");
                                    }
                                    else if (nRetCode == 2)
                                    {
                                        MessageBox.Show("时间点必须不能是负数！");
                                    }
                                    else if (nRetCode == 3)
                                    {
                                        MessageBox.Show("时间点应该是个数字！");
                                    }
                                    else if (nRetCode == 4)
                                    {
                                        MessageBox.Show("时间点应该是个正确的数字！");
                                    }
                                    else if (nRetCode == 5)
                                    {
                                        MessageBox.Show("时间点不能为0且不能过大！");
                                    }
                                }
                            }
                        }

                        if (bValid)
                        {
                            int nSimuCount = Convert.ToInt32(str);

                            MenteKaluoProcessForm mctklpForm = new MenteKaluoProcessForm();

                            bool bComplete = false;

                            mctklpForm.m_htMinCurSet = m_htMinCurSet;
                            // The process form's cut-set type comes from whether the active tree
                            // is dynamic, not from this form's m_nCutSetType.
                            bool bIsCurActiveTreeIsDynTree = FormToolUtils.MenuStripAndToolbarUtils.GetIfCurrActiveTreeIsDynTree();

                            if (bIsCurActiveTreeIsDynTree)
                            {
                                mctklpForm.m_nCutSetType = 1;
                            }
                            else
                            {
                                mctklpForm.m_nCutSetType = 0;
                            }
                            mctklpForm.m_nSimulateCount = nSimuCount;
                            mctklpForm.m_htSparePartList = m_htSparePartList;
                            mctklpForm.m_sCurrTreeName = m_sCurrTreeName;
                            nLenSimuCount = sTimePoint.Length;
                            // The time point is passed only when the box has text, so the process
                            // form keeps its own default otherwise.
                            if (nLenSimuCount > 0)
                            {
                                dTimePoint = Convert.ToDouble(sTimePoint);
                                mctklpForm.m_dTimePoint = dTimePoint;
                            }
                            mctklpForm.m_nDataMode = m_nDataMode;
                            mctklpForm.m_nFileIndex = m_nFileIndex;
                            // ShowDialog blocks until the process form closes, so m_bComplete and
                            // the result getters are read only after the run has ended.
                            mctklpForm.ShowDialog();

                            bComplete = mctklpForm.m_bComplete;
                            if (bComplete == true)
                            {
                                double dProb = mctklpForm.GetTopEventProb();

                                // Called for its effect on the process form before the result
                                // lists are read; its return value is not kept here.
                                mctklpForm.GetTopEventHappenTime();
                                ListViewItem lviNode = new ListViewItem();
                                int nPos;
                                string strValue;
                                string strJiShu = "";

                                tcQuantity.Visible = true;
                                txtTopEventName.Text = m_sTopEventName;
                                txtProb.Text = Convert.ToString(dProb);

                                // Above one million runs the four importance lists are not
                                // requested and their pages are removed instead.
                                if (nSimulateCount <= 1000000)
                                {//小于一百万次Simulate的时候进行计算
                                    List<YtEventSimuData> ltProbImpoRateList = mctklpForm.GetProbImpoRateList();
                                    YtEventSimuData eSimuData;
                                    double dProbImpoRateData;
                                    double dRelProbImpoRate;
                                    string strEventName;
                                    double dUnitProbImpoRate;
                                    double dUnitPattenImpoRate;
                                    int nImpoItemCount = ltProbImpoRateList.Count;
                                    int i;

                                    for (i = 0; i < nImpoItemCount; i++)
                                    {
                                        eSimuData = ltProbImpoRateList[i];
                                        strEventName = eSimuData.sEventName;

                                        dProbImpoRateData = eSimuData.dProbImpoRateData;
                                        lviNode = new ListViewItem();

                                        lviNode.Text = Convert.ToString(i + 1);

                                        lviNode.SubItems.Add(strEventName);
                                        // -1 marks an importance value the process form could not
                                        // compute, so a hint to raise the run count is shown in
                                        // its place.
                                        if (dProbImpoRateData == -1)
                                        {
                                            strValue = "没有获取数据，请增加仿真次数！";
                                        }
                                        else
                                        {
                                            strValue = Convert.ToString(dProbImpoRateData);
                                            nLenSimuCount = strValue.Length;
                                            // Long values are shortened to 8 characters, keeping
                                            // any exponent. Example: "0.123456789" has no E and
                                            // becomes "0.123456". "1.23456789012E-05" has E at
                                            // index 13, so it becomes "1.234567" plus "E-05".
                                            // "1.2345E-05" keeps the mantissa "1.2345" and becomes
                                            // "1.2345E-05".
                                            if (nLenSimuCount > 8)
                                            {
                                                strJiShu = "";
                                                nPos = strValue.IndexOf('E');
                                                if(nPos > 0)
                                                {
                                                    strJiShu = strValue.Substring(nPos, nLenSimuCount - nPos);
                                                }

                                                if (nPos > 8 || nPos < 0)
                                                {
                                                    strValue = strValue.Substring(0, 8);
                                                }
                                                else
                                                {
                                                    strValue = strValue.Substring(0, nPos);
                                                }

                                                strValue += strJiShu;
                                                strJiShu = "";
                                            }
                                        }

                                        lviNode.SubItems.Add(strValue);
                                        // dProbImpoRateData fills the list on the page titled as
                                        // probability importance. The next block puts
                                        // dRelProbImpoRate on the relative probability importance
                                        // page.
                                        lvStruImpo.Items.Add(lviNode);

                                        dRelProbImpoRate = eSimuData.dRelProbImpoRate;
                                        if (dRelProbImpoRate == -1)
                                        {
                                            strValue = "没有获取数据，请增加仿真次数！";
                                        }
                                        else
                                        {
                                            strValue = Convert.ToString(dRelProbImpoRate);
                                            nLenSimuCount = strValue.Length;
                                            if (nLenSimuCount > 8)
                                            {
                                                strJiShu = "";
                                                nPos = strValue.IndexOf('E');
                                                if(nPos > 0)
                                                {
                                                    strJiShu = strValue.Substring(nPos, nLenSimuCount - nPos);
                                                }

                                                if (nPos > 8 || nPos < 0)
                                                {
                                                    strValue = strValue.Substring(0, 8);
                                                }
                                                else
                                                {
                                                    strValue = strValue.Substring(0, nPos);
                                                }

                                                strValue += strJiShu;
                                                strJiShu = "";
                                            }
                                        }
                                        // Each of the four lists gets its own ListViewItem, since
                                        // one item cannot belong to two ListViews; the same
                                        // 1-based row number and event name are repeated.
                                        lviNode = new ListViewItem();

                                        lviNode.Text = Convert.ToString(i + 1);
                                        lviNode.SubItems.Add(strEventName);
                                        lviNode.SubItems.Add(strValue);

                                        lvProbImpo.Items.Add(lviNode);

                                        dUnitProbImpoRate = eSimuData.dUnitProbImpoRate;

                                        if (dUnitProbImpoRate == -1)
                                        {
                                            strValue = "没有获取数据，请增加仿真次数！";
                                        }
                                        else
                                        {
                                            strValue = Convert.ToString(dUnitProbImpoRate);
                                            nLenSimuCount = strValue.Length;
                                            if (nLenSimuCount > 8)
                                            {
                                                strJiShu = "";
                                                nPos = strValue.IndexOf('E');
                                                if(nPos > 0)
                                                {
                                                    strJiShu = strValue.Substring(nPos, nLenSimuCount - nPos);
                                                }

                                                if (nPos > 8 || nPos < 0)
                                                {
                                                    strValue = strValue.Substring(0, 8);
                                                }
                                                else
                                                {
                                                    strValue = strValue.Substring(0, nPos);
                                                }

                                                strValue += strJiShu;
                                                strJiShu = "";
                                            }
                                        }
                                        lviNode = new ListViewItem();

                                        lviNode.Text = Convert.ToString(i + 1);

                                        lviNode.SubItems.Add(strEventName);
                                        lviNode.SubItems.Add(strValue);

                                        lvUnitImpoRateList.Items.Add(lviNode);

                                        dUnitPattenImpoRate = eSimuData.dUnitPattenImpoRate;

                                        if (dUnitPattenImpoRate == -1)
                                        {
                                            strValue = "没有获取数据，请增加仿真次数！";
                                        }
                                        else
                                        {
                                            strValue = Convert.ToString(dUnitPattenImpoRate);
                                            nLenSimuCount = strValue.Length;
                                            if (nLenSimuCount > 8)
                                            {
                                                strJiShu = "";
                                                nPos = strValue.IndexOf('E');
                                                if(nPos > 0)
                                                {
                                                    strJiShu = strValue.Substring(nPos, nLenSimuCount - nPos);
                                                }

                                                if (nPos > 8 || nPos < 0)
                                                {
                                                    strValue = strValue.Substring(0, 8);
                                                }
                                                else
                                                {
                                                    strValue = strValue.Substring(0, nPos);
                                                }

                                                strValue += strJiShu;
                                                strJiShu = "";
                                            }
                                        }
                                        lviNode = new ListViewItem();

                                        lviNode.Text = Convert.ToString(i + 1);

                                        lviNode.SubItems.Add(strEventName);
                                        lviNode.SubItems.Add(strValue);

                                        lvPatternImpoRateList.Items.Add(lviNode);
                                    }
                                }
                                else
                                {
                                    // Pages are taken out by field, since the load step or an
                                    // earlier large run may have taken some out already.
                                    tabPatternImpoRatePage.Parent = null;//模式重要度页面移除
                                    tabUnitImpoRatePage.Parent = null;//单元重要度页面移除
                                    tabPageProbImpo.Parent = null;//相对概率重要度页面移除
                                    tabPageStruImpo.Parent = null;//概率重要度页面移除
                                }

                                // The process form supplies the middle event probabilities as a
                                // name-to-value table; Hashtable key order is not defined, so rows
                                // appear in no set order.
                                Hashtable htMiddleEventProbList = mctklpForm.m_htMiddleEventProbList;
                                int nRowCount = 0;
                                lvMiddleEventProbList.Items.Clear();

                                foreach (string StrName in htMiddleEventProbList.Keys)
                                {
                                    lviNode = new ListViewItem();

                                    lviNode.Text = Convert.ToString(nRowCount + 1);

                                    lviNode.SubItems.Add(StrName);
                                    strValue = Convert.ToString(htMiddleEventProbList[StrName]);
                                    nLenSimuCount = strValue.Length;
                                    // Same 8-character shortening as the importance values, but
                                    // without a -1 check.
                                    if (nLenSimuCount > 8)
                                    {
                                        strJiShu = "";
                                        nPos = strValue.IndexOf('E');
                                        if(nPos > 0)
                                        {
                                            strJiShu = strValue.Substring(nPos, nLenSimuCount - nPos);
                                        }

                                        if (nPos > 8 || nPos < 0)
                                        {
                                            strValue = strValue.Substring(0, 8);
                                        }
                                        else
                                        {
                                            strValue = strValue.Substring(0, nPos);
                                        }

                                        strValue += strJiShu;
                                    }
                                    lviNode.SubItems.Add(strValue);
                                    lvMiddleEventProbList.Items.Add(lviNode);
                                }

                                MessageBox.Show("仿真完成！");
                            }
                            else
                            {
                                MessageBox.Show("仿真失败！");
                            }
                        }
                    }
                    else
                    {
                        // Counts outside [500, 200000000] end here, after the format check has
                        // passed.
                        MessageBox.Show("当前版本的仿真次数范围限定在[500，200000000]!,其它范围请联系开发方！");
                    }
                }
            }
        }

        //按照规定的概率方式随机产生底事件的组合状态
        private string GenerateRandBotEveValCombinStr(ArrayList alEventTable)
        {
            // Builds one T/F letter per event, in table order, from one screened batch of draws.
            string strValCombin = "";

            double dRand = -1.0;
            double dtmpTrueBotEventProb = -1.0;
            BaseEvenData et = new BaseEvenData();
            // Also empties the shared list used by GetEventHappenTimeList, so that list has to be
            // rebuilt before happen times are read again.
            m_alRandProbListForBotEvent.Clear();

            int nCount = alEventTable.Count;
            int i;

            List<double> lRandValList = GenerateRandList(nCount);
            bool bValidRandList = false;
            bValidRandList = ValidRandList(lRandValList, 0.05);
            while (!bValidRandList)
            {
                lRandValList = GenerateRandList(nCount);
                bValidRandList = ValidRandList(lRandValList, 0.05);
            }

            for (i = 0; i < nCount; i++)
            {
                et = (BaseEvenData)alEventTable[i];
                dtmpTrueBotEventProb = et.dProb;

                dRand = lRandValList[i];
                // An event is true when its draw falls below its dProb. Example: probabilities
                // [0.1, 0.6] with draws [0.05, 0.7] give "TF".
                if (dRand < dtmpTrueBotEventProb)
                {
                    strValCombin += "T";
                }
                else
                {
                    strValCombin += "F";
                }

            }


            return strValCombin;
        }

        private List<ImpoProData> GetTrueCountForSpecConVal(List<YtExprimentData> ltExpDataList, int nConCout)
        {
            // For each condition position it counts how often the position was T or F in runs with
            // result 1 (TT, FT) and in other runs (TF, FF). For result-1 runs it also keeps the
            // combination strings.
            List<ImpoProData> ltTrueFalseCountPerCo = new List<ImpoProData>();
            int i, j, nCurr;
            string sCombin = "";
            ImpoProData ipData = new ImpoProData();
            List<string> lstProbImpoCombinList = null;
            List<string> ltCombinList = null;
            List<string> stlTransImpoCombinList = null;
            YtExprimentData ed = new YtExprimentData();
            int nCount = ltExpDataList.Count;

            // One zeroed entry per position. The TT and FT lists start as null and are created
            // only when a result-1 run is seen, so they stay null if no run had result 1.
            for (i = 0; i < nConCout; i++)
            {
                ipData = new ImpoProData();
                ipData.nConIndex = 0;
                ipData.nFTCount = 0;
                ipData.nTTCount = 0;
                ipData.nFFCount = 0;
                ipData.nTFCount = 0;
                ipData.stlProbImpoCombinList = lstProbImpoCombinList;
                ipData.ltTTCombinList = null;
                ipData.ltFTCombinList = null;
                ipData.nStruCount = 0;
                ltTrueFalseCountPerCo.Add(ipData);
            }

            for (i = 0; i < nCount; i++)
            {
                ed = ltExpDataList[i];
                nCurr = ed.nResult;
                if (1 == nCurr)
                {
                    sCombin = ed.sCombinStr;
                    for (j = 0; j < nConCout; j++)
                    {
                        ipData = ltTrueFalseCountPerCo[j];
                        ltCombinList = ipData.ltTTCombinList;
                        if (null == ltCombinList)
                        {
                            ltCombinList = new List<string>();
                        }
                        stlTransImpoCombinList = ipData.ltFTCombinList;
                        if (null == stlTransImpoCombinList)
                        {
                            stlTransImpoCombinList = new List<string>();
                        }

                        // sCombin[j] requires every combination string to have at least nConCout
                        // characters. Example: runs ("TF",1) and ("FF",0) give position 0 TT=1 and
                        // FF=1, and position 1 FT=1 and FF=1.
                        if (sCombin[j] == 'T')
                        {
                            ltCombinList.Add(sCombin);
                            lstProbImpoCombinList = ipData.stlProbImpoCombinList;
                            ipData.nTTCount = ipData.nTTCount + 1;
                        }
                        else
                        {
                            stlTransImpoCombinList.Add(sCombin);
                            ipData.nFTCount = ipData.nFTCount + 1;
                        }
                        ipData.ltTTCombinList = ltCombinList;
                        ipData.ltFTCombinList = stlTransImpoCombinList;

                        // The updated entry is written back into the list after each change so
                        // that the counts are kept.
                        ltTrueFalseCountPerCo[j] = ipData;
                    }
                }
                else
                {
                    sCombin = ed.sCombinStr;
                    for (j = 0; j < nConCout; j++)
                    {
                        ipData = ltTrueFalseCountPerCo[j];
                        if (sCombin[j] == 'T')
                        {
                            ipData.nTFCount = ipData.nTFCount + 1;
                        }
                        else
                        {
                            ipData.nFFCount = ipData.nFFCount + 1;
                        }
                        // Only the counters change for runs with other results; no combination
                        // strings are stored for them.
                        ltTrueFalseCountPerCo[j] = ipData;
                    }
                }
            }

            return ltTrueFalseCountPerCo;
        }

        /// <summary>
        /// 求算数据平均值
        /// </summary>
        /// <param name="Valist">需要求平均值的数据集</param>
        /// <returns>返回平均值</returns>
        public double average(List<double>Valist)
        {
            double sum = 0;
            foreach (double value in Valist)
            {
                sum = sum + value;
            }
            // The mean is rounded to 2 decimals. An empty list gives 0/0, which is NaN.
            double average = Math.Round((sum / Valist.Count), 2);
            return average;
        }
        /// <summary>
        /// 求方差
        /// </summary>
        /// <param name="ValList">需要求方差的数据集</param>
        /// <returns>返回方差</returns>
        public double stdev(List<double>ValList)
        {
            // Deviations are measured from the rounded mean returned by average.
            double avg = average(ValList);
            double sum = 0;
            foreach (double value in ValList)
            {
                sum = sum + ((value - avg) * (value - avg));
            }
            // Takes the square root of the summed squared deviations and rounds it to 2 decimals.
            // Example: [1,3] has mean 2 and sum 1+1 = 2, which gives 1.41.
            var s = Math.Sqrt(sum);
            return Math.Round(s,2);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private bool ValidRandList(List<double> lRandValList, double dLevel)
        {
            // Applies four checks in turn, and the first one that fails stops the rest. They test
            // the mean, the sample variance, the spread over four equal bins and the
            // autocorrelation at every lag up to half the list length.
            bool bValid = true;
            int[] anValidNum = new int[4];
            int i;
            int nValidNum;
            double dValue = 0.0;     // 临时值
            double dAverage;
            double dP;
            double dU;
            double dD2;
            double dF;
            int nCount = lRandValList.Count;

            for (i = 0; i < 4; i++)
            {
                anValidNum[i] = 0;
            }


            // 均值检验
            dValue = 0;

            for (i = 0; i < nCount; i++)
            {
                dValue += lRandValList[i];
            }
            dAverage = dValue / nCount;

            // Example: 1000 values with mean 0.51 give sqrt(12000) * 0.01 = 1.095, which passes; a
            // mean of 0.52 gives about 2.19, which fails against 1.96.
            dP = Math.Pow(Convert.ToDouble(12 * nCount), 0.5) * (dAverage - 0.5);

            // 与均值比较
            if (Math.Abs(dP) >= 1.96)
            {
                bValid = false;
            }
            else
            {
                dValue = 0;
                for (i = 0; i < nCount; i++)
                {
                    // Sums squared deviations from the list mean; the sum is then divided by
                    // nCount-1, which makes a one-element list divide by zero.
                    dValue += (lRandValList[i] - dAverage) * (lRandValList[i] - dAverage);
                }

                // 2值
                dD2 = dValue / (nCount - 1);

                // 均方差检验
                dU = Math.Abs(dD2);
                // dU is the sample variance computed just above, and the batch is rejected if it
                // reaches 1.96.
                if (dU >= 1.96)
                {
                    bValid = false;
                }
                else
                {
                    dValue = 0;
                    // 均匀性检验
                    for (i = 0; i < nCount; i++)
                    {
                        // Bins are (…,0.25], (0.25,0.5], (0.5,0.75] and (0.75,1.0]; a value above
                        // 1.0 fails the batch and stops the count.
                        if (lRandValList[i] <= 0.25)    // 第一个区间
                        {
                            anValidNum[0]++;
                        }
                        else if (lRandValList[i] <= 0.5)
                        {
                            anValidNum[1]++;
                        }
                        else if (lRandValList[i] <= 0.75)
                        {
                            anValidNum[2]++;
                        }
                        else if (lRandValList[i] <= 1.00)
                        {
                            anValidNum[3]++;
                        }
                        else
                        {
                            bValid = false;
                            break;
                        }
                    }

                    if (bValid)
                    {
                        for (i = 0; i < 4; i++)
                        {
                            //数字特征
                            dValue += (anValidNum[i] - nCount / 4) * (anValidNum[i] - nCount / 4);
                        }

                        // 均方差检验
                        dF = dValue * 4 / nCount;
                        // The squares use nCount/4 in integer division. Example: 1000 values
                        // binned 260, 240, 250 and 250 give 100+100+0+0 = 200, and dF = 200*4/1000
                        // = 0.8, which passes against 7.81473. An empty list passes every check,
                        // because its NaN comparisons are all false and no lags are tested.
                        if (dF >= 7.81473)
                        {
                            bValid = false;
                        }
                        else
                        {


                            // 自相关性检验
                            int nCrossCheckValCount = nCount / 2 + 1;
                            // Lags run from 1 to nCount/2, and each lag scans the list, so the
                            // work grows with the square of the list length.
                            for (nValidNum = 1; nValidNum < nCrossCheckValCount; nValidNum++)
                            {
                                dValue = 0;
                                for (i = 0; i < nCount - nValidNum; i++)
                                {
                                    dValue = dValue + lRandValList[i] * lRandValList[i + nValidNum];
                                }
                                //自相关系数
                                dU = ((dValue / (nCount - nValidNum) - dAverage * dAverage)) * Math.Pow(nCount - nValidNum, 0.5) / dD2;
                                // The statistic is the mean lagged product minus the squared mean,
                                // times sqrt(nCount-lag), divided by the sample variance; any lag
                                // beyond 1.96 in absolute value rejects the batch.
                                if (Math.Abs(dU) > 1.96)
                                {
                                    bValid = false;
                                    break;
                                }
                            }
                        }

                    }
                }
            }

            return bValid;
        }

        /// <summary>
        /// 根据在动态树里面的仿真
        /// </summary>
        /// <param name="alEventTable"></param>
        /// <returns></returns>
        private int DynSimulateOnce(ArrayList alEventTable, List<YtMinCutSeq> ltMinCutSeqList)
        {
            // Makes one random draw per event and returns 1 if some minimal cut sequence holds in
            // that draw, 0 otherwise. A sequence holds when every event in it is true and their
            // happen times do not decrease in list order.
            int nResult = 0;
            int nKeyCountAtLevel = m_htMinCurSet.Count;
            List<YtAnlyProOneSet> lsProcessCutSetList = null;
            YtAnlyProLevelNodeSet pn;
            int nCountInCutSetList, i, j;
            int nTempState = -1;
            // Needs m_htMinCurSet to hold an entry under the int key Count-1; a missing key leaves
            // nothing to read lsProcessCutSetList from, and the method throws.
            pn = (YtAnlyProLevelNodeSet)m_htMinCurSet[nKeyCountAtLevel - 1];
            lsProcessCutSetList = pn.lsProcessCutSetList;

            nCountInCutSetList = lsProcessCutSetList.Count;

            int nCount = alEventTable.Count;
            YtMinCutSeq mcsq;
            List<string> ltEventList = null;
            string sEventName = "";
            bool bIfBreak = false;
            double dValue = 0.0;
            double dTemp = 0.0;

            nCountInCutSetList = ltMinCutSeqList.Count;
            // With no sequences, bIfBreak stays false and the result is 0.
            if (nCountInCutSetList > 0)
            {
                //获得随机数列表
                Hashtable htEventRandProbList = GenDynTreeEventRandProbList(alEventTable);
                //蒙特卡洛每一组发生次数为一次
                Hashtable htStateList = GenDynTreeEventStateList(htEventRandProbList, alEventTable);
                // The same draw feeds both tables, so a smaller draw gives both a true state and
                // an earlier happen time for the event.
                Hashtable htSimulateOccTimeList = GenDynTreeEventOccTimeList(htEventRandProbList, alEventTable);
                for (i = 0; i < nCountInCutSetList; i++)
                {
                    mcsq = ltMinCutSeqList[i];
                    ltEventList = mcsq.ltEventList;
                    bIfBreak = true;
                    nCount = ltEventList.Count;
                    for (j = 0; j < nCount; j++)
                    {
                        sEventName = ltEventList[j];
                        if (htStateList.ContainsKey(sEventName))
                        {
                            nTempState = Convert.ToInt16(htStateList[sEventName]);
                            // A state of 0 or a name missing from the table fails the sequence at
                            // once. An empty state table, returned when a name lacked a draw,
                            // fails every sequence.
                            if (nTempState != 0)
                            {
                                continue;
                            }
                            else
                            {
                                bIfBreak = false;
                                break;
                            }
                        }
                        else
                        {
                            bIfBreak = false;
                            break;
                        }
                    }
                    // A sequence with no events skips both checks and counts as holding.
                    if (bIfBreak == true)
                    {
                        dValue = 0.0;
                        for (j = 0; j < nCount; j++)
                        {
                            sEventName = ltEventList[j];
                            if (htSimulateOccTimeList.ContainsKey(sEventName))
                            {
                                dTemp = Convert.ToDouble(htSimulateOccTimeList[sEventName]);
                                // Ties pass because of >=. Example: [A,B] with A at 2 and B at 5
                                // holds; A at 5 and B at 2 does not.
                                if (dTemp >= dValue)
                                {
                                    dValue = dTemp;
                                    continue;
                                }
                                else
                                {
                                    bIfBreak = false;
                                    break;
                                }
                            }
                            else
                            {
                                bIfBreak = false;
                                break;
                            }
                        }
                    }
                    // The first sequence that holds ends the search; later sequences are not
                    // examined.
                    if (bIfBreak == true)
                    {
                        break;
                    }
                }

            }


            if (bIfBreak == true)
            {
                nResult = 1;
            }


            return nResult;
        }

        private List<YtMinCutSeq> GetMinCutList(ArrayList alEventTable)
        {
            List<YtMinCutSeq> ltTempRetValList = new List<YtMinCutSeq>();
            int nKeyCountAtLevel = m_htMinCurSet.Count;
            List<YtAnlyProOneSet> lsProcessCutSetList = null;
            YtAnlyProOneSet pcs = new YtAnlyProOneSet();
            List<YtProcessNode> lsCutNodeSet = null;
            YtAnlyProLevelNodeSet pn;
            int nCountInCutSetList, i, j;
            string sOneCutSetStr = "";
            string sStrCutSetList;

            TreeAnlyUtil tu = new TreeAnlyUtil();

            // Reads the top-level process cut sets from the last entry of m_htMinCurSet.
            pn = (YtAnlyProLevelNodeSet)m_htMinCurSet[nKeyCountAtLevel - 1];
            lsProcessCutSetList = pn.lsProcessCutSetList;

            nCountInCutSetList = lsProcessCutSetList.Count;

            Hashtable htRandTime = null;
            List<string> slRetList = new List<string>();
            MarkovChainDeal.Markov StrMarkovClass = null;
            List<string> lsRetList = null;
            int nCountInMinSet = 0;
            Hashtable htChineseToBotCodeList = new Hashtable();
            int nValueK = 0;

            YtMinCutSeq mcsq = new YtMinCutSeq();

            // Each processed cut set is turned into a string, expanded by ExpParser into minimal
            // sequence cut sets, and each result becomes one YtMinCutSeq with its own event list.
            for (j = 0; j < nCountInCutSetList; j++)
            {
                pcs = lsProcessCutSetList[j];
                lsCutNodeSet = pcs.lsCutNodeSet;
                sOneCutSetStr = "";

                sOneCutSetStr = tu.GetOneCutSetStr(lsCutNodeSet);

                htRandTime = tu.GetEventProbList(lsCutNodeSet);

                // A null probability table means some bottom event lacks data. The user is told,
                // the list built so far is discarded and an empty list is returned, which
                // DynSimulateOnce treats as no sequences.
                if (htRandTime != null)
                {
                    StrMarkovClass = new MarkovChainDeal.Markov();
                    StrMarkovClass.InitLamdaList(htRandTime, null);

                    //生成事件符号标识列表
                    htChineseToBotCodeList = tu.GetBotEvemtCodeTable();
                    ExpParser logicExpParser = new ExpParser();
                    logicExpParser.SetEventCodeNameTable(htChineseToBotCodeList);

                    // The parser gets the bottom-event code table first, so names in the cut-set
                    // string can be resolved before the sequence cut sets are read out.
                    lsRetList = logicExpParser.GetMinSeqCutSetListFromBinTree(sOneCutSetStr);
                    nCountInMinSet = lsRetList.Count;

                    for (i = 0; i < nCountInMinSet; i++)
                    {
                        sStrCutSetList = lsRetList[i];
                        nCountInMinSet = lsRetList.Count;
                        slRetList = logicExpParser.GetEventListFromOneCutStr(sStrCutSetList);

                        // Sequence numbers start at 1 and keep counting across all cut sets, so
                        // they are unique within the returned list.
                        nValueK++;
                        mcsq.nSeq = nValueK;
                        mcsq.ltEventList = slRetList;
                        ltTempRetValList.Add(mcsq);
                    }
                }
                else
                {
                    MessageBox.Show("底事件概率数据不完整，请补充完毕后在进行仿真！");
                    ltTempRetValList.Clear();
                    break;
                }
            }

            return ltTempRetValList;
        }

        //首先生成该随机数：存储底事件数据的随机概率数至htProbList字段中
        private Hashtable GenDynTreeEventRandProbList(ArrayList alEvntList)
        {
            // Draws one value per event, keyed by sWholeName, without the ValidRandList screening
            // used elsewhere; two events with the same name make Hashtable.Add throw.
            Hashtable htProbList = new Hashtable();

            int i;

            double dRand;

            BaseEvenData pe = new BaseEvenData();
            int nCount = alEvntList.Count;
            for (i = 0; i < nCount; i++)
            {
                pe = (BaseEvenData)alEvntList[i];
                dRand = GetARandVal(0.0);
                string sEventName = pe.sWholeName;
                htProbList.Add(sEventName, dRand);
            }

            return htProbList;
        }
        //根据随机概率列表生成底事件的真假列表
        private Hashtable GenDynTreeEventStateList(Hashtable htProbList, ArrayList alEvent)
        {
            Hashtable htState = new Hashtable();
            int i;

            BaseEvenData pe = new BaseEvenData();
            int nCount = alEvent.Count;
            string sName;
            double dTimeMonte;
            double dLambe;
            int nState;

            for (i = 0; i < nCount; i++)
            {
                pe = (BaseEvenData)alEvent[i];

                sName = pe.sWholeName;
                dLambe = pe.dProb;

                if (htProbList.ContainsKey(sName))
                {
                    dTimeMonte = Convert.ToDouble(htProbList[sName]);
                    // State 1 when the draw is below the event's dProb, else 0. Example: dProb 0.3
                    // with draw 0.2 gives 1; with draw 0.4 it gives 0.
                    if (dTimeMonte < dLambe)
                    {
                        nState = Convert.ToInt32(1);
                    }
                    else
                    {
                        nState = Convert.ToInt32(0);
                    }

                    htState.Add(sName, nState);
                }
                else
                {
                    // An event with no draw clears the table and stops, so the caller receives an
                    // empty table.
                    htState.Clear();
                    break;
                }
            }

            return htState;
        }

        /// <summary>
        /// 在动态树仿真的时候底事件发生的时间列表，注意这里面时间之和不为1
        /// </summary>
        /// <param name="htProbList"></param>
        /// <param name="alEvent"></param>
        /// <returns></returns>
        private Hashtable GenDynTreeEventOccTimeList(Hashtable htProbList, ArrayList alEvent)
        {
            Hashtable htState = new Hashtable();
            int i;
            BaseEvenData pe = new BaseEvenData();
            int nCount = alEvent.Count;
            string sName;
            double dTimeMonte;
            double dLambe;
            double dHappenTime;

            for (i = 0; i < nCount; i++)
            {
                pe = (BaseEvenData)alEvent[i];

                sName = pe.sWholeName;
                dLambe = pe.dProb;

                if (htProbList.ContainsKey(sName))
                {
                    dTimeMonte = Convert.ToDouble(htProbList[sName]);
                    // Example: draw 0.2 with dProb 0.3 gives -ln(0.8)/0.3 = 0.2231/0.3, about
                    // 0.744.
                    dHappenTime = Convert.ToDouble((-Math.Log(1 - dTimeMonte) / dLambe));
                    htState.Add(sName, dHappenTime);
                }
                else
                {
                    // Same rule as the state table: a missing draw empties the result.
                    htState.Clear();
                    break;
                }
            }

            return htState;
        }

        private Alrerel.Graph.Node GetFlowNodeByIndex(int nNodeIndex)
        {
            // Returns null when no workspace matches.
            Alrerel.Graph.Node dn = null;

            string sCurrTreeName = ProjectInfo.Instance.m_sCurrActivedTreeName;

            foreach (WorkspaceForm wsForm in ProjectInfo.Instance.workspaceList)
            {
                // The first workspace that is active or whose title equals the current tree name
                // is used, even if a later one is the active window.
                if (wsForm.IsActivated || sCurrTreeName == wsForm.Text)
                {//当前的一个窗体处于激活状态
                    dn = wsForm.WorkspaceCaseFlow.Nodes[nNodeIndex];
                    break;
                }
            }

            return dn;
        }

        private void tcQuantity_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            int nSelIndex = tcQuantity.SelectedIndex;
            // Index 1 is the middle event page, because it is added second. Pages removed by the
            // load step or by large runs come after it, so its index stays the same.
            if (m_nProductState != 1 && nSelIndex == 1)
            {
                // Setting SelectedIndex raises this handler again with index 0, which passes the
                // check, so the switch does not loop.
                tcQuantity.SelectedIndex = 0;
                MessageBox.Show("试用版不支持仿真<中间事件发生概率>，自动切换到<顶事件发生概率>页。\r\n如确需仿真<中间事件发生概率>，请使用《正式版》获《自助服务》！");
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Frees the container's components before the base Form releases its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The order in which pages are added to tcQuantity sets their indexes: top event 0, middle
        /// event 1, probability importance 2, relative probability importance 3, unit 4, pattern 5.
        /// Mengtekaluo_Load and the tab handler rely on these indexes. tcQuantity starts hidden and
        /// is shown only after a completed run.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MengtekaluoForm));
            this.btnClose = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.txSimuCount = new System.Windows.Forms.TextBox();
            this.cmdStartSimulate = new System.Windows.Forms.Button();
            this.txTimePoint = new System.Windows.Forms.TextBox();
            this.lbTime = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tabPageProbImpo = new System.Windows.Forms.TabPage();
            this.lvProbImpo = new System.Windows.Forms.ListView();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.tabPageStruImpo = new System.Windows.Forms.TabPage();
            this.lvStruImpo = new System.Windows.Forms.ListView();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.tabPageTopEventProb = new System.Windows.Forms.TabPage();
            this.txtProb = new System.Windows.Forms.TextBox();
            this.txtTopEventName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tcQuantity = new System.Windows.Forms.TabControl();
            this.tabPageMiddleEventProb = new System.Windows.Forms.TabPage();
            this.lvMiddleEventProbList = new System.Windows.Forms.ListView();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
            this.lbSimuNote = new System.Windows.Forms.Label();
            this.lblRateNote1 = new System.Windows.Forms.Label();
            this.tabUnitImpoRatePage = new System.Windows.Forms.TabPage();
            this.tabPatternImpoRatePage = new System.Windows.Forms.TabPage();
            this.lvUnitImpoRateList = new System.Windows.Forms.ListView();
            this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader12 = new System.Windows.Forms.ColumnHeader();
            this.lvPatternImpoRateList = new System.Windows.Forms.ListView();
            this.columnHeader13 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader15 = new System.Windows.Forms.ColumnHeader();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tabPageProbImpo.SuspendLayout();
            this.tabPageStruImpo.SuspendLayout();
            this.tabPageTopEventProb.SuspendLayout();
            this.tcQuantity.SuspendLayout();
            this.tabPageMiddleEventProb.SuspendLayout();
            this.tabUnitImpoRatePage.SuspendLayout();
            this.tabPatternImpoRatePage.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(447, 399);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "关  闭";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(101, 37);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 5;
            this.label3.Text = "仿真次数：";
            // 
            // txSimuCount
            // 
            this.txSimuCount.Location = new System.Drawing.Point(171, 34);
            this.txSimuCount.Name = "txSimuCount";
            this.txSimuCount.Size = new System.Drawing.Size(100, 21);
            this.txSimuCount.TabIndex = 6;
            // 
            // cmdStartSimulate
            // 
            this.cmdStartSimulate.Location = new System.Drawing.Point(286, 32);
            this.cmdStartSimulate.Name = "cmdStartSimulate";
            this.cmdStartSimulate.Size = new System.Drawing.Size(75, 23);
            this.cmdStartSimulate.TabIndex = 7;
            this.cmdStartSimulate.Text = "开始仿真";
            this.cmdStartSimulate.UseVisualStyleBackColor = true;
            this.cmdStartSimulate.Click += new System.EventHandler(this.cmdStartSimulate_Click);
            // 
            // txTimePoint
            // 
            this.txTimePoint.Location = new System.Drawing.Point(171, 4);
            this.txTimePoint.Name = "txTimePoint";
            this.txTimePoint.Size = new System.Drawing.Size(99, 21);
            this.txTimePoint.TabIndex = 9;
            // 
            // lbTime
            // 
            this.lbTime.AutoSize = true;
            this.lbTime.Location = new System.Drawing.Point(100, 7);
            this.lbTime.Name = "lbTime";
            this.lbTime.Size = new System.Drawing.Size(65, 12);
            this.lbTime.TabIndex = 8;
            this.lbTime.Text = "概率时点：";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(0, 84);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(550, 3);
            this.pictureBox1.TabIndex = 10;
            this.pictureBox1.TabStop = false;
            // 
            // tabPageProbImpo
            // 
            this.tabPageProbImpo.Controls.Add(this.lblRateNote1);
            this.tabPageProbImpo.Controls.Add(this.lvProbImpo);
            this.tabPageProbImpo.Location = new System.Drawing.Point(4, 22);
            this.tabPageProbImpo.Name = "tabPageProbImpo";
            this.tabPageProbImpo.Size = new System.Drawing.Size(519, 271);
            this.tabPageProbImpo.TabIndex = 2;
            this.tabPageProbImpo.Text = "相对概率重要度";
            this.tabPageProbImpo.UseVisualStyleBackColor = true;
            // 
            // lvProbImpo
            // 
            this.lvProbImpo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader8,
            this.columnHeader1,
            this.columnHeader2});
            this.lvProbImpo.GridLines = true;
            this.lvProbImpo.Location = new System.Drawing.Point(19, 21);
            this.lvProbImpo.Name = "lvProbImpo";
            this.lvProbImpo.Size = new System.Drawing.Size(480, 210);
            this.lvProbImpo.TabIndex = 1;
            this.lvProbImpo.UseCompatibleStateImageBehavior = false;
            this.lvProbImpo.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "序号";
            this.columnHeader8.Width = 40;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "底事件";
            this.columnHeader1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader1.Width = 260;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "重要度";
            this.columnHeader2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader2.Width = 160;
            // 
            // tabPageStruImpo
            // 
            this.tabPageStruImpo.Controls.Add(this.lvStruImpo);
            this.tabPageStruImpo.Location = new System.Drawing.Point(4, 22);
            this.tabPageStruImpo.Name = "tabPageStruImpo";
            this.tabPageStruImpo.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageStruImpo.Size = new System.Drawing.Size(519, 271);
            this.tabPageStruImpo.TabIndex = 1;
            this.tabPageStruImpo.Text = "概率重要度";
            this.tabPageStruImpo.UseVisualStyleBackColor = true;
            // 
            // lvStruImpo
            // 
            this.lvStruImpo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader7,
            this.columnHeader3,
            this.columnHeader4});
            this.lvStruImpo.GridLines = true;
            this.lvStruImpo.Location = new System.Drawing.Point(19, 21);
            this.lvStruImpo.Name = "lvStruImpo";
            this.lvStruImpo.Size = new System.Drawing.Size(480, 209);
            this.lvStruImpo.TabIndex = 0;
            this.lvStruImpo.UseCompatibleStateImageBehavior = false;
            this.lvStruImpo.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "序号";
            this.columnHeader7.Width = 40;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "底事件";
            this.columnHeader3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader3.Width = 260;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "重要度";
            this.columnHeader4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader4.Width = 160;
            // 
            // tabPageTopEventProb
            // 
            this.tabPageTopEventProb.Controls.Add(this.txtProb);
            this.tabPageTopEventProb.Controls.Add(this.txtTopEventName);
            this.tabPageTopEventProb.Controls.Add(this.label2);
            this.tabPageTopEventProb.Controls.Add(this.label1);
            this.tabPageTopEventProb.Location = new System.Drawing.Point(4, 22);
            this.tabPageTopEventProb.Name = "tabPageTopEventProb";
            this.tabPageTopEventProb.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageTopEventProb.Size = new System.Drawing.Size(519, 271);
            this.tabPageTopEventProb.TabIndex = 0;
            this.tabPageTopEventProb.Text = "顶事件发生概率";
            this.tabPageTopEventProb.UseVisualStyleBackColor = true;
            // 
            // txtProb
            // 
            this.txtProb.Location = new System.Drawing.Point(98, 127);
            this.txtProb.Name = "txtProb";
            this.txtProb.ReadOnly = true;
            this.txtProb.Size = new System.Drawing.Size(183, 21);
            this.txtProb.TabIndex = 3;
            // 
            // txtTopEventName
            // 
            this.txtTopEventName.Location = new System.Drawing.Point(98, 81);
            this.txtTopEventName.Name = "txtTopEventName";
            this.txtTopEventName.ReadOnly = true;
            this.txtTopEventName.Size = new System.Drawing.Size(183, 21);
            this.txtTopEventName.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(26, 130);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 1;
            this.label2.Text = "发生概率：";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(38, 81);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "顶事件：";
            // 
            // tcQuantity
            // 
            this.tcQuantity.Controls.Add(this.tabPageTopEventProb);
            this.tcQuantity.Controls.Add(this.tabPageMiddleEventProb);
            this.tcQuantity.Controls.Add(this.tabPageStruImpo);
            this.tcQuantity.Controls.Add(this.tabPageProbImpo);
            this.tcQuantity.Controls.Add(this.tabUnitImpoRatePage);
            this.tcQuantity.Controls.Add(this.tabPatternImpoRatePage);
            this.tcQuantity.Location = new System.Drawing.Point(12, 96);
            this.tcQuantity.Name = "tcQuantity";
            this.tcQuantity.SelectedIndex = 0;
            this.tcQuantity.Size = new System.Drawing.Size(527, 297);
            this.tcQuantity.TabIndex = 3;
            this.tcQuantity.Visible = false;
            this.tcQuantity.SelectedIndexChanged += new System.EventHandler(this.tcQuantity_OnSelectedIndexChanged);
            // 
            // tabPageMiddleEventProb
            // 
            this.tabPageMiddleEventProb.Controls.Add(this.lvMiddleEventProbList);
            this.tabPageMiddleEventProb.Location = new System.Drawing.Point(4, 22);
            this.tabPageMiddleEventProb.Name = "tabPageMiddleEventProb";
            this.tabPageMiddleEventProb.Size = new System.Drawing.Size(519, 271);
            this.tabPageMiddleEventProb.TabIndex = 3;
            this.tabPageMiddleEventProb.Text = "中间事件发生概率";
            this.tabPageMiddleEventProb.UseVisualStyleBackColor = true;
            // 
            // lvMiddleEventProbList
            // 
            this.lvMiddleEventProbList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader5,
            this.columnHeader6,
            this.columnHeader9});
            this.lvMiddleEventProbList.GridLines = true;
            this.lvMiddleEventProbList.Location = new System.Drawing.Point(19, 21);
            this.lvMiddleEventProbList.Name = "lvMiddleEventProbList";
            this.lvMiddleEventProbList.Size = new System.Drawing.Size(480, 210);
            this.lvMiddleEventProbList.TabIndex = 3;
            this.lvMiddleEventProbList.UseCompatibleStateImageBehavior = false;
            this.lvMiddleEventProbList.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "序号";
            this.columnHeader5.Width = 40;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "中间事件";
            this.columnHeader6.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader6.Width = 260;
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text = "概率值";
            this.columnHeader9.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader9.Width = 160;
            // 
            // lbSimuNote
            // 
            this.lbSimuNote.AutoSize = true;
            this.lbSimuNote.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbSimuNote.Location = new System.Drawing.Point(100, 60);
            this.lbSimuNote.Name = "lbSimuNote";
            this.lbSimuNote.Size = new System.Drawing.Size(356, 12);
            this.lbSimuNote.TabIndex = 22;
            this.lbSimuNote.Text = "提示：仿真次数越大，越可能获取好的仿真效果。反之亦然。";
            // 
            // lblRateNote1
            // 
            this.lblRateNote1.AutoSize = true;
            this.lblRateNote1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblRateNote1.Location = new System.Drawing.Point(100, 240);
            this.lblRateNote1.Name = "lblRateNote1";
            this.lblRateNote1.Size = new System.Drawing.Size(257, 12);
            this.lblRateNote1.TabIndex = 23;
            this.lblRateNote1.Text = "说明：相对概率重要度=关键重要度=临界重要度";
            // 
            // tabUnitImpoRatePage
            // 
            this.tabUnitImpoRatePage.Controls.Add(this.label4);
            this.tabUnitImpoRatePage.Controls.Add(this.lvUnitImpoRateList);
            this.tabUnitImpoRatePage.Location = new System.Drawing.Point(4, 22);
            this.tabUnitImpoRatePage.Name = "tabUnitImpoRatePage";
            this.tabUnitImpoRatePage.Size = new System.Drawing.Size(519, 271);
            this.tabUnitImpoRatePage.TabIndex = 4;
            this.tabUnitImpoRatePage.Text = "单元重要度";
            this.tabUnitImpoRatePage.UseVisualStyleBackColor = true;
            // 
            // tabPatternImpoRatePage
            // 
            this.tabPatternImpoRatePage.Controls.Add(this.label5);
            this.tabPatternImpoRatePage.Controls.Add(this.lvPatternImpoRateList);
            this.tabPatternImpoRatePage.Location = new System.Drawing.Point(4, 22);
            this.tabPatternImpoRatePage.Name = "tabPatternImpoRatePage";
            this.tabPatternImpoRatePage.Size = new System.Drawing.Size(519, 271);
            this.tabPatternImpoRatePage.TabIndex = 5;
            this.tabPatternImpoRatePage.Text = "模式重要度";
            this.tabPatternImpoRatePage.UseVisualStyleBackColor = true;
            // 
            // lvUnitImpoRateList
            // 
            this.lvUnitImpoRateList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader10,
            this.columnHeader11,
            this.columnHeader12});
            this.lvUnitImpoRateList.GridLines = true;
            this.lvUnitImpoRateList.Location = new System.Drawing.Point(19, 21);
            this.lvUnitImpoRateList.Name = "lvUnitImpoRateList";
            this.lvUnitImpoRateList.Size = new System.Drawing.Size(480, 207);
            this.lvUnitImpoRateList.TabIndex = 2;
            this.lvUnitImpoRateList.UseCompatibleStateImageBehavior = false;
            this.lvUnitImpoRateList.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader10
            // 
            this.columnHeader10.Text = "序号";
            this.columnHeader10.Width = 40;
            // 
            // columnHeader11
            // 
            this.columnHeader11.Text = "底事件";
            this.columnHeader11.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader11.Width = 260;
            // 
            // columnHeader12
            // 
            this.columnHeader12.Text = "重要度";
            this.columnHeader12.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader12.Width = 160;
            // 
            // lvPatternImpoRateList
            // 
            this.lvPatternImpoRateList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader13,
            this.columnHeader14,
            this.columnHeader15});
            this.lvPatternImpoRateList.GridLines = true;
            this.lvPatternImpoRateList.Location = new System.Drawing.Point(19, 21);
            this.lvPatternImpoRateList.Name = "lvPatternImpoRateList";
            this.lvPatternImpoRateList.Size = new System.Drawing.Size(480, 207);
            this.lvPatternImpoRateList.TabIndex = 2;
            this.lvPatternImpoRateList.UseCompatibleStateImageBehavior = false;
            this.lvPatternImpoRateList.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader13
            // 
            this.columnHeader13.Text = "序号";
            this.columnHeader13.Width = 40;
            // 
            // columnHeader14
            // 
            this.columnHeader14.Text = "底事件";
            this.columnHeader14.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader14.Width = 260;
            // 
            // columnHeader15
            // 
            this.columnHeader15.Text = "重要度";
            this.columnHeader15.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader15.Width = 160;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label4.Location = new System.Drawing.Point(100, 240);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(257, 12);
            this.label4.TabIndex = 25;
            this.label4.Text = "说明：单元重要度=部件重要度=基本部件重要度";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label5.Location = new System.Drawing.Point(100, 240);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(281, 12);
            this.label5.TabIndex = 26;
            this.label5.Text = "说明：模式重要度=部件模式重要度=单元模式重要度";
            // 
            // MengtekaluoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(554, 429);
            this.Controls.Add(this.lbSimuNote);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.txTimePoint);
            this.Controls.Add(this.lbTime);
            this.Controls.Add(this.cmdStartSimulate);
            this.Controls.Add(this.txSimuCount);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.tcQuantity);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MengtekaluoForm";
            this.Text = "蒙特卡罗仿真";
            this.Load += new System.EventHandler(this.Mengtekaluo_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tabPageProbImpo.ResumeLayout(false);
            this.tabPageProbImpo.PerformLayout();
            this.tabPageStruImpo.ResumeLayout(false);
            this.tabPageTopEventProb.ResumeLayout(false);
            this.tabPageTopEventProb.PerformLayout();
            this.tcQuantity.ResumeLayout(false);
            this.tabPageMiddleEventProb.ResumeLayout(false);
            this.tabUnitImpoRatePage.ResumeLayout(false);
            this.tabUnitImpoRatePage.PerformLayout();
            this.tabPatternImpoRatePage.ResumeLayout(false);
            this.tabPatternImpoRatePage.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
