/*
 * Collects simulation settings, validates them, and passes them to a modal MenteKaluoProcessForm
 * that runs the simulation. When that form reports completion, its results fill four tab pages:
 * the top event's happen time, a cumulative probability curve, an optional fault rate, and a table
 * of middle-event happen times. The public fields are read only when the start button is clicked,
 * so they must be set before then; most are copied unchanged onto the process form. The Load
 * handler saves the fault-rate tab so each run can detach or reattach it. GetXUnitSpan and
 * GetSampleProbList are static helpers that turn the simulated happen times into ten cumulative
 * points for the chart.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using System.Collections.Generic;

using pledit.CommonUse;
using pledit.FormToolUtils;

using pledit.CaseForm;

namespace pledit.CaseForm
{
    public class SimuLifeTimeForm : System.Windows.Forms.Form
    {
            /// <summary>
            /// Copied into the read-only top event box after a successful run; this form never
            /// changes it.
            /// </summary>
            public string m_sTopEventName = "";
            /// <summary>
            /// Passed unchanged to the process form as its m_htMinCurSet when a run starts.
            /// </summary>
            public Hashtable m_htMinCurSet;
            public int m_nCutSetType;

            public Hashtable m_htSparePartList;

            /// <summary>
            /// Compared with 1 at start: any other value refuses simulation counts above 5000.
            /// </summary>
            public int m_nProductState;

            /// <summary>
            /// In mode 0 the probability time point box is visible and required; any other value
            /// hides it at load and lets it stay empty. The value is also copied to the process
            /// form.
            /// </summary>
            public int m_nDataMode;

            Hashtable m_htNameSet = new Hashtable();

            ArrayList m_alRandProbListForBotEvent = new ArrayList();

            public string m_sCurrTreeName = "";

            /// <summary>
            /// Set at load to the fault-rate page, so that page can be removed from the tab control
            /// and put back between runs.
            /// </summary>
            private TabPage m_tpFaultRatePage;

            private IContainer components;
            private Button cmdStartSimulate;
            private TextBox txSimuCount;
            private Label label3;
            private Label label1;
            private TextBox txLifeTime;
            private Button btnClose;
            private PictureBox pictureBox1;
            private Label lbTimePoint;
            private TextBox txTimePoint;
            private TabControl tabTimRelSimu;
            private TabPage tabNoFaultTimePage;
            private TabPage tabFaultProbCurvePage;
            private Charting.Chart chartProbCurve;
            private Label lbSimuNote;
            private TextBox txtTopEventName;
            private Label label2;
            private RadioButton rbSimuFaultRateYes;
            private Label label4;
            private RadioButton rbSimuFaultRateNo;
            private GroupBox groupBox1;
            private TextBox tbFaultRateTimePoint;
            private Label lbFaultRate;
            private TabPage tabFaultRatePage;
            private Label label5;
            private TextBox tbFaultRate;
            private TabPage tabMiddleEventMTBFPage;
            private ListView lvMiddleEventHappenTimeList;
            private ColumnHeader columnHeader5;
            private ColumnHeader columnHeader6;
            private ColumnHeader columnHeader9;

        public SimuLifeTimeForm()
        {
            InitializeComponent();
            
            // This default lies inside the accepted range of 500 to 2000000 and under the 5000 cap
            // that applies when m_nProductState is not 1.
            this.txSimuCount.Text = "1000";
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close(); 
        }

        /// <summary>
        /// Returns true only when the string has no '.' and every character is between '0' and '9'.
        /// For example, "120" gives true, while "12.0" and "1a" give false. An empty string gives
        /// true because the loop never runs.
        /// </summary>
        bool IfAllDightStr(string sInfo)
        {
            bool     bResult = true;

            char     tmpChar = '1';
            int      nDotPosi = -1;
            int      i = 0;
            int      nCount = 0;

            nDotPosi = sInfo.IndexOf('.');
            if ( nDotPosi >= 0 )
            {
                bResult = false;
            }
            else
            {
               nCount = sInfo.Length;
               for ( i = 0; i < nCount; i++ )
               {
                    tmpChar = sInfo[i];

                    if ( tmpChar < '0' || tmpChar > '9' )
                    {
                        bResult = false;
                    }
               }
            }

            return ( bResult );
       }

        /// <summary>
        /// Each failed check shows a message. The empty-field checks return at once. The format
        /// checks only clear a pass flag, so later checks still run and may show further messages
        /// before the run is skipped.
        /// </summary>
        private void cmdStartSimulate_Click(object sender, EventArgs e)
        {
            string      sSimuCount = this.txSimuCount.Text;
            int         nLen = 0;
            int         nTPLen = 0;
            int         nFRTPLen = 0; 

            this.txLifeTime.Text = "";

            string      sTimePoint = this.txTimePoint.Text;

            string      sFaultRateTimePoint = this.tbFaultRateTimePoint.Text;    

            m_alRandProbListForBotEvent.Clear();

            nLen = sSimuCount.Length;

            nTPLen = sTimePoint.Length;

            nFRTPLen = sFaultRateTimePoint.Length;

            if (nLen == 0)
			{
			    MessageBox.Show("《仿真次数》不能为空！");
			    return;
			}

            // The probability time point is required only in data mode 0, where its box is
            // visible.
            if ( nTPLen == 0 && m_nDataMode == 0 )
			{
			    MessageBox.Show("《概率时点》不能为空！");
			    return;
			}

            // The fault-rate time point is required only when the Yes button is checked.
            if ( nFRTPLen == 0 && rbSimuFaultRateYes.Checked == true )
			{
			    MessageBox.Show("《故障率时点》不能为空！");
			    return;
			}

            bool    bPassSimuTime = false;
            bool    bPassTimePoint = false;
            bool    bPassFaultRateTimePoint = false;
            int     nTestInfo = 0;

            int     nListPointCount = 10;

            List<double> ltCurveSampleList = new List<double>();
            string sXTitle = "时间";

            // IfValidSimuCount returns 0 for a valid count. Code 2 and codes of 3 or more show a
            // message, and any other non-zero code blocks the run without a message.
            nTestInfo = StrOper.IfValidSimuCount(sSimuCount);
            if ( nTestInfo == 0 )
            {
                bPassSimuTime = true;
            }
            else
            {
                bPassSimuTime = false;

                if (nTestInfo == 2)
                {
                    MessageBox.Show("仿真次数应该是正整数！");
                }
                else if (nTestInfo >= 3)
                {
                    MessageBox.Show("仿真次数不能为0且在允许的范围之内！");
                }
            }

           // An empty time point counts as passing here, because a required empty one already
           // returned above.
           if (nTPLen > 0)
            {
                nTestInfo = StrOper.IfValidTimePoint(sTimePoint);
                if ( nTestInfo == 0 )
                {
                    bPassTimePoint = true;
                }
                else
                {
                    bPassTimePoint = false;
                    if (nTestInfo == 1)
                    {
                        MessageBox.Show("时间点不能为空！");
                    }
                    else if (nTestInfo == 2)
                    {
                        MessageBox.Show("时间点必须不能是负数！");
                    }
                    else if (nTestInfo == 3)
                    {
                        MessageBox.Show("时间点应该是个数字！");
                    }
                    else if (nTestInfo == 4)
                    {
                        MessageBox.Show("时间点应该是个正确的数字！");
                    }
                    else if (nTestInfo == 5)
                    {
                        MessageBox.Show("时间点不能为0且不能过大！");
                    }
                }
            }
            else
            {
               bPassTimePoint = true;
            }

            // This field is validated whenever it has text, even when No is selected and the box
            // is hidden. A bad value then still blocks the run.
            if (nFRTPLen > 0)
            {
                nTestInfo = StrOper.IfValidTimePoint(sFaultRateTimePoint);
                if (nTestInfo == 0)
                {
                    bPassFaultRateTimePoint = true;
                }
                else
                {
                    bPassFaultRateTimePoint = false;
                    if (nTestInfo == 1)
                    {
                        MessageBox.Show("故障率时间点不能为空！");
                    }
                    else if (nTestInfo == 2)
                    {
                        MessageBox.Show("故障率时间点必须不能是负数！");
                    }
                    else if (nTestInfo == 3)
                    {
                        MessageBox.Show("故障率时间点应该是个数字！");
                    }
                    else if (nTestInfo == 4)
                    {
                        MessageBox.Show("故障率时间点应该是个正确的数字！");
                    }
                    else if (nTestInfo == 5)
                    {
                        MessageBox.Show("故障率时间点不能为0且不能过大！");
                    }
                }
            }
            else
            {
                bPassFaultRateTimePoint = true;
            }

           if (bPassSimuTime)
           {
                if (bPassTimePoint)
                {
                   if (bPassFaultRateTimePoint)
                   {
                       // The text passed IfValidSimuCount before this conversion. The count must
                       // lie in the range 500 to 2000000, and a count above 5000 is also refused
                       // unless m_nProductState is 1.
                       int nSimuCount = Convert.ToInt32(sSimuCount);

                       if (nSimuCount >= 500 && nSimuCount <= 2000000)
                       {
                           if (m_nProductState != 1 && nSimuCount > 5000)
                           {
                               MessageBox.Show("《试用版》仿真次数不超过5000，欢迎使用《正式版》或者《自助服务》！");
                               return;
                           }
                       }
                       else
                       {
                            MessageBox.Show("当前版本的仿真次数范围限定在[500，2000000]!,其它范围请联系开发方！");
                            return;
                       }

                       if (bPassSimuTime)
                       {
                            // All settings are copied onto the process form before ShowDialog,
                            // which blocks until that form closes. Its m_bComplete then decides
                            // whether any result is read back.
                            MenteKaluoProcessForm    aProcessForm = new MenteKaluoProcessForm();

                            bool     bComplete = false;

                            bool     bCurrActiveTreeIsDynTree = false;

                            lvMiddleEventHappenTimeList.Items.Clear(); 

                            aProcessForm.m_htMinCurSet = this.m_htMinCurSet;

                            // A dynamic tree selects cut set type 1; any other tree selects type
                            // 0.
                            bCurrActiveTreeIsDynTree = MenuStripAndToolbarUtils.GetIfCurrActiveTreeIsDynTree();

                            if (bCurrActiveTreeIsDynTree)
                            {
                                aProcessForm.m_nCutSetType = 1;
                            }
                            else
                            {
                                aProcessForm.m_nCutSetType = 0;
                            }

                            aProcessForm.m_nSimulateCount = nSimuCount;

                            // A time point is passed only when its text is non-empty; otherwise
                            // that field of the process form is left untouched.
                            if (nTPLen > 0)
                            {
                                aProcessForm.m_dTimePoint = Convert.ToDouble(sTimePoint);
                            }

                            if ( nFRTPLen > 0 )
                            {
                                aProcessForm.m_dFalutRateTimePoint = Convert.ToDouble(sFaultRateTimePoint);
                            }

                            aProcessForm.m_htSparePartList = m_htSparePartList;
                            aProcessForm.m_sCurrTreeName = m_sCurrTreeName;

                            aProcessForm.m_smSimuType = Constants.YtSimuType.YTSIMUTOPEVENTHAPPENTIME;

                            aProcessForm.m_nDataMode = m_nDataMode;

                            aProcessForm.ShowDialog();

                            bComplete = aProcessForm.m_bComplete;

                            if (bComplete)
                            {
                                double dLifeTimePoint = aProcessForm.GetTopEventHappenTime();
                                string sLifTime = Convert.ToString(dLifeTimePoint);

                                // Keeps at most five digits after the decimal point. For
                                // "123.4567891", the dot is at index 3 and the length is 11; since
                                // 3 < 5, Substring(0, 9) gives "123.45678". Shorter fractions are
                                // kept whole.
                                int     nDotPosi = sLifTime.LastIndexOf('.');

                                List<double> ltHappenTimeList = new List<double>();

                                int     i = 0;

                                nLen = sLifTime.Length;
                                if (nDotPosi >= 0 && nDotPosi < nLen - 6)
                                {
                                    sLifTime = sLifTime.Substring(0, nDotPosi + 6);
                                }

                                
                                this.txtTopEventName.Text = m_sTopEventName;
                                this.txLifeTime.Text = sLifTime;

                                int nXUnitSpan = 1;
                                double  dUnitTimeSpan = 0.0;

                                double  dJJTimePoint = 0.0;
                                
                                ltHappenTimeList = aProcessForm.GetHappenTimeList();
                               
                                // Chooses the x step. Above 10, the step is the integer from
                                // GetXUnitSpan. Otherwise, ten equal steps cover twice the happen
                                // time: 4.0 gives dJJTimePoint 8.0 and a step of 0.8. The int
                                // nXUnitSpan converts implicitly to the double parameter.
                                if ( dLifeTimePoint > nListPointCount )
                                {
                                    nXUnitSpan = GetXUnitSpan(dLifeTimePoint, nListPointCount);

                                    ltCurveSampleList = GetSampleProbList(ltHappenTimeList, nXUnitSpan, nListPointCount);
                                }
                                else
                                {
                                    dJJTimePoint = dLifeTimePoint * 2;

                                    dUnitTimeSpan = dJJTimePoint / nListPointCount;

                                    ltCurveSampleList = GetSampleProbList(ltHappenTimeList, dUnitTimeSpan, nListPointCount);
                                }

                                // The curve starts at (0,0). Points 1 to 10 then carry the
                                // cumulative values, so X is counted in steps and Y stays between
                                // 0 and 1.
                                chartProbCurve.Series[0].Points.Clear();

                                Charting.Series aChartSeries = chartProbCurve.Series[0];
                                aChartSeries.ChartType = Charting.SeriesChartType.Spline;

                                aChartSeries.BorderWidth = 2;
                                aChartSeries.Color = Color.Red;
                                aChartSeries.LegendText = " 不可靠度";

                                int     nSpanUnit = 0;

                                double  dRate = 0.0;

                                aChartSeries.Points.AddXY(0, 0);


                                for (i = 0; i < nListPointCount; i++)
                                {

                                    nSpanUnit++;

                                    dRate = ltCurveSampleList[i];

                                    aChartSeries.Points.AddXY(nSpanUnit, dRate);

                                }

                                Charting.ChartArea chartArea = chartProbCurve.ChartAreas[0];

                                chartArea.AxisX.Minimum = 0;
                               chartArea.AxisX.Maximum = nListPointCount;

                                chartArea.AxisY.Minimum = 0;
                                chartArea.AxisY.Maximum = 1;
                            

                                string sJJStr = "";
                                

                                // The axis title shows the step size as a multiplier. For a
                                // fractional step, the loop finds the first character that is
                                // neither '0' nor '.' and keeps it plus two more characters.
                                // "0.0123456" gives i=3 and becomes "0.0123"; "0.8" gives i=2 with
                                // nLen-3=0, so it is left unchanged.
                                if (dLifeTimePoint > nListPointCount)
                                {
                                    sXTitle = sXTitle + "(1x" + Convert.ToString(nXUnitSpan) + ")";
                                }
                                else
                                {
                                    sJJStr = Convert.ToString(dUnitTimeSpan);
                                   nLen =  sJJStr.Length;
                                    for ( i = 0; i < nLen; i++)
                                    {
                                        if ( sJJStr[i] != '0'
                                            && sJJStr[i] != '.' )
                                            break;
                                    }

                                    if (i < nLen - 3)
                                    {
                                        sJJStr = sJJStr.Substring(0, i + 3);
                                    }

                                    sXTitle = sXTitle + "(1x"+sJJStr+")";

                                }

                               chartArea.AxisX.Title = sXTitle;
                               chartArea.AxisY.Title = "概率";

                                Hashtable htMiddleEventHaPointTimeList = new Hashtable();

                                double  dFaultRate = 0.0;

                               
                               // With Yes checked, the fault rate is read and the saved page is
                               // reattached, which adds it after the other pages. With No checked,
                               // clearing Parent removes the page from the tab control.
                               if (rbSimuFaultRateYes.Checked)
                               {
                                   dFaultRate = aProcessForm.m_dFaultRate;

                                   sLifTime = StrOper.GetNormalizedValStr(dFaultRate);

                                   tbFaultRate.Text = sLifTime;

                                   m_tpFaultRatePage.Parent = tabTimRelSimu;
                               }
                               else
                               {
                                   m_tpFaultRatePage.Parent = null;
                               }


                               // Each value is cast to double, so every entry must hold a boxed
                               // double. Rows are numbered from 1 in the Hashtable's enumeration
                               // order, which the Hashtable does not define.
                               htMiddleEventHaPointTimeList = aProcessForm.m_htMiddleEventHappenTimeList;
                              ListViewItem  anItem = new ListViewItem();

                              int nMECount = 0;

                              foreach (string sKey in htMiddleEventHaPointTimeList.Keys)
                              {
                                  anItem = new ListViewItem();
                                  
                                  anItem.Text = Convert.ToString(nMECount + 1);
                                  anItem.SubItems.Add(sKey);

                                  sLifTime = StrOper.GetNormalizedValStr((double)htMiddleEventHaPointTimeList[sKey]);
                                  anItem.SubItems.Add( sLifTime );

                                  lvMiddleEventHappenTimeList.Items.Add(anItem);

                                  nMECount++;
                              }

                              MessageBox.Show("仿真完成！");

                              // The tab control starts hidden and first appears after a successful
                              // run. If a later run fails, the earlier chart and the other tab
                              // contents stay visible, but the life time box and middle-event list
                              // are cleared before that run starts.
                              this.tabTimRelSimu.Visible = true;

                            }
                            else
                            {
                                MessageBox.Show("仿真失败！");
                            }
                       }
                   }
                }
                
           }

        }

        /// <summary>
        /// Turns twice the mean time into an integer chart step for nPointCount points. For dMTBF
        /// 137.4 and 10 points, 274.8 rounds to 275, integer division gives 27, and the step rounds
        /// down to 20. For dMTBF 40, 80/10 = 8 rounds down to 5. For dMTBF 12, 24/10 = 2 is kept.
        /// </summary>
        public static int GetXUnitSpan( double dMTBF, int nPointCount)
        {
            int     nSpan = 0;

            // Convert.ToInt32 rounds to the nearest integer and sends halves to the even
            // neighbour.
            int     nUniteSpan = Convert.ToInt32(dMTBF * 2);

            nSpan = nUniteSpan / nPointCount;

            int nP = 0;

            // Steps above 10 drop to a multiple of 10, and steps from 6 to 10 drop to a multiple
            // of 5; smaller steps are kept. The caller uses this only for times above 10, so the
            // step is at least 2 there.
            if ( nSpan > 10 )
            {
                nP = nSpan % 10;
                nSpan = nSpan - nP;
            }
            else if ( nSpan > 5 )
            {
                nP = nSpan % 5;
                nSpan = nSpan - nP;
            }

            return (nSpan);
        }

        /// <summary>
        /// Splits the time axis into nSpamleCount bins of width dUnitTimeSpan, counts the happen
        /// times in each bin, and returns running fractions of the total. For times {3, 7, 12, 25},
        /// width 10 and count 3, the edges are 10, 20 and 30, the bins hold 2, 1 and 1, and the
        /// result is 0.5, 0.75, 1.0.
        /// </summary>
        public static List<double> GetSampleProbList(List<double> ltHappenTimeList, double dUnitTimeSpan, int nSpamleCount)
        {
            List<double>    ltRe = new List<double>();


            int     i = 0;
            int     j = 0;
            int     nPointCount = ltHappenTimeList.Count;
            double  tmpDpTime = 0.0;

            List<int> ltSampleList = new List<int>();

            List<double> ltTimePointList = new List<double>();

            double  dTemp = 0.0;

            // Upper edges are (i+1)*dUnitTimeSpan, so bin 0 covers the interval (0, span].
            for ( i = 0; i < nSpamleCount; i++ )
            {
                ltSampleList.Add(0);

                dTemp = (i + 1) * dUnitTimeSpan;
                ltTimePointList.Add(dTemp);
            }


            int nSample = 0;
            double   dPointTime = 0.0;
            double   dSampleRate = 0;
            double   tmpSampleRate = 0;


            for (i = 0; i < nPointCount; i++)
            {
                tmpDpTime = ltHappenTimeList[i];

              
                for ( j = 0; j < nSpamleCount; j++)
                {
                    
                    dPointTime = ltTimePointList[j];
                    // A time falls in bin j when it is above the previous edge and at most this
                    // edge. Times at or below 0, or beyond the last edge, land in no bin, so the
                    // final value can stay below 1.
                    if (tmpDpTime > dPointTime - dUnitTimeSpan && tmpDpTime <= dPointTime)
                    {
                        ltSampleList[j] = ltSampleList[j] + 1;
                    }
                }
            }

            // Each entry adds its bin's fraction to the previous entry's total. With an empty
            // happen-time list, each fraction is 0/0, which is NaN in double arithmetic.
            for (i = 0; i < nSpamleCount; i++)
            {
                nSample = ltSampleList[i];
                dSampleRate = (double)nSample / (double)nPointCount;

                if (i > 0)
                {
                    tmpSampleRate = ltRe[i-1];
                }
                ltRe.Add(dSampleRate+tmpSampleRate);
            }

            return (ltRe);
        }

        private void SimuLifeTimeForm_Load(object sender, EventArgs e)
        {

            // Shows or hides the probability time point to match the data mode checked at start.
            if (m_nDataMode == 0)
            {
                this.lbTimePoint.Visible = true;
                this.txTimePoint.Visible = true;

            }
            else
            {
                this.lbTimePoint.Visible = false;
                this.txTimePoint.Visible = false;
            }

            // Starts each showing with fault-rate simulation off. Setting Checked does not raise
            // Click, so the fault-rate time point box keeps the hidden state set in
            // InitializeComponent.
            rbSimuFaultRateNo.Checked = true;
            // Index 3 is the fourth page added in InitializeComponent, the fault-rate page. This
            // capture must happen before the start button is used, because the click handler sets
            // this page's Parent.
            m_tpFaultRatePage = tabTimRelSimu.TabPages[3];
        }

        /// <summary>
        /// Shows the fault-rate time point box, which then becomes required and validated at start.
        /// </summary>
        private void rbSimuFaultRateYes_Clicked(object sender, EventArgs e)
        {
            lbFaultRate.Visible = true;
            tbFaultRateTimePoint.Visible = true;
        }

        /// <summary>
        /// Hides the fault-rate time point box; any text left in it is still validated at start.
        /// </summary>
        private void rbSimuFaulRateNo_OnClicked(object sender, EventArgs e)
        {
            lbFaultRate.Visible = false;
            tbFaultRateTimePoint.Visible = false;
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        ///</summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container only on an explicit Dispose call, then
            // lets the base form release its controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        ///</summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimuLifeTimeForm));
            Charting.ChartArea chartArea1 = new Charting.ChartArea();
            Charting.Legend legend1 = new Charting.Legend();
            Charting.Series series1 = new Charting.Series();
            this.cmdStartSimulate = new System.Windows.Forms.Button();
            this.txSimuCount = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txLifeTime = new System.Windows.Forms.TextBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.lbTimePoint = new System.Windows.Forms.Label();
            this.txTimePoint = new System.Windows.Forms.TextBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tabTimRelSimu = new System.Windows.Forms.TabControl();
            this.tabNoFaultTimePage = new System.Windows.Forms.TabPage();
            this.txtTopEventName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tabFaultProbCurvePage = new System.Windows.Forms.TabPage();
            this.chartProbCurve = new Charting.Chart();
            this.tabMiddleEventMTBFPage = new System.Windows.Forms.TabPage();
            this.lvMiddleEventHappenTimeList = new System.Windows.Forms.ListView();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
            this.tabFaultRatePage = new System.Windows.Forms.TabPage();
            this.label5 = new System.Windows.Forms.Label();
            this.tbFaultRate = new System.Windows.Forms.TextBox();
            this.lbSimuNote = new System.Windows.Forms.Label();
            this.rbSimuFaultRateYes = new System.Windows.Forms.RadioButton();
            this.label4 = new System.Windows.Forms.Label();
            this.rbSimuFaultRateNo = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tbFaultRateTimePoint = new System.Windows.Forms.TextBox();
            this.lbFaultRate = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tabTimRelSimu.SuspendLayout();
            this.tabNoFaultTimePage.SuspendLayout();
            this.tabFaultProbCurvePage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartProbCurve)).BeginInit();
            this.tabMiddleEventMTBFPage.SuspendLayout();
            this.tabFaultRatePage.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdStartSimulate
            // 
            this.cmdStartSimulate.Location = new System.Drawing.Point(352, 74);
            this.cmdStartSimulate.Name = "cmdStartSimulate";
            this.cmdStartSimulate.Size = new System.Drawing.Size(75, 23);
            this.cmdStartSimulate.TabIndex = 10;
            this.cmdStartSimulate.Text = "开始仿真";
            this.cmdStartSimulate.UseVisualStyleBackColor = true;
            this.cmdStartSimulate.Click += new System.EventHandler(this.cmdStartSimulate_Click);
            // 
            // txSimuCount
            // 
            this.txSimuCount.Location = new System.Drawing.Point(272, 75);
            this.txSimuCount.Name = "txSimuCount";
            this.txSimuCount.Size = new System.Drawing.Size(75, 21);
            this.txSimuCount.TabIndex = 9;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(201, 78);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 8;
            this.label3.Text = "仿真次数：";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(172, 87);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 12);
            this.label1.TabIndex = 11;
            this.label1.Text = "无故障时间：";
            // 
            // txLifeTime
            // 
            this.txLifeTime.Location = new System.Drawing.Point(253, 87);
            this.txLifeTime.Name = "txLifeTime";
            this.txLifeTime.ReadOnly = true;
            this.txLifeTime.Size = new System.Drawing.Size(158, 21);
            this.txLifeTime.TabIndex = 14;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(547, 416);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 15;
            this.btnClose.Text = "关  闭";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lbTimePoint
            // 
            this.lbTimePoint.AutoSize = true;
            this.lbTimePoint.Location = new System.Drawing.Point(201, 10);
            this.lbTimePoint.Name = "lbTimePoint";
            this.lbTimePoint.Size = new System.Drawing.Size(65, 12);
            this.lbTimePoint.TabIndex = 17;
            this.lbTimePoint.Text = "概率时点：";
            // 
            // txTimePoint
            // 
            this.txTimePoint.Location = new System.Drawing.Point(272, 8);
            this.txTimePoint.Name = "txTimePoint";
            this.txTimePoint.Size = new System.Drawing.Size(75, 21);
            this.txTimePoint.TabIndex = 18;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(-1, 134);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(637, 3);
            this.pictureBox1.TabIndex = 16;
            this.pictureBox1.TabStop = false;
            // 
            // tabTimRelSimu
            // 
            this.tabTimRelSimu.Controls.Add(this.tabNoFaultTimePage);
            this.tabTimRelSimu.Controls.Add(this.tabFaultProbCurvePage);
            this.tabTimRelSimu.Controls.Add(this.tabMiddleEventMTBFPage);
            this.tabTimRelSimu.Controls.Add(this.tabFaultRatePage);
            this.tabTimRelSimu.Location = new System.Drawing.Point(12, 147);
            this.tabTimRelSimu.Name = "tabTimRelSimu";
            this.tabTimRelSimu.SelectedIndex = 0;
            this.tabTimRelSimu.Size = new System.Drawing.Size(610, 265);
            this.tabTimRelSimu.TabIndex = 20;
            this.tabTimRelSimu.Visible = false;
            // 
            // tabNoFaultTimePage
            // 
            this.tabNoFaultTimePage.Controls.Add(this.txtTopEventName);
            this.tabNoFaultTimePage.Controls.Add(this.label1);
            this.tabNoFaultTimePage.Controls.Add(this.label2);
            this.tabNoFaultTimePage.Controls.Add(this.txLifeTime);
            this.tabNoFaultTimePage.Location = new System.Drawing.Point(4, 22);
            this.tabNoFaultTimePage.Name = "tabNoFaultTimePage";
            this.tabNoFaultTimePage.Padding = new System.Windows.Forms.Padding(3);
            this.tabNoFaultTimePage.Size = new System.Drawing.Size(602, 239);
            this.tabNoFaultTimePage.TabIndex = 0;
            this.tabNoFaultTimePage.Text = "顶事件发生时间/平均无故障时间/MTTF";
            this.tabNoFaultTimePage.UseVisualStyleBackColor = true;
            // 
            // txtTopEventName
            // 
            this.txtTopEventName.Location = new System.Drawing.Point(254, 57);
            this.txtTopEventName.Name = "txtTopEventName";
            this.txtTopEventName.ReadOnly = true;
            this.txtTopEventName.Size = new System.Drawing.Size(157, 21);
            this.txtTopEventName.TabIndex = 13;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(196, 60);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 12;
            this.label2.Text = "顶事件：";
            // 
            // tabFaultProbCurvePage
            // 
            this.tabFaultProbCurvePage.Controls.Add(this.chartProbCurve);
            this.tabFaultProbCurvePage.Location = new System.Drawing.Point(4, 22);
            this.tabFaultProbCurvePage.Name = "tabFaultProbCurvePage";
            this.tabFaultProbCurvePage.Padding = new System.Windows.Forms.Padding(3);
            this.tabFaultProbCurvePage.Size = new System.Drawing.Size(602, 239);
            this.tabFaultProbCurvePage.TabIndex = 1;
            this.tabFaultProbCurvePage.Text = "不可靠度曲线";
            this.tabFaultProbCurvePage.UseVisualStyleBackColor = true;
            // 
            // chartProbCurve
            // 
            chartArea1.AxisX.Enabled = Charting.AxisEnabled.True;
            chartArea1.Name = "ChartArea1";
            this.chartProbCurve.ChartAreas.Add(chartArea1);
            legend1.Name = "Legend1";
            this.chartProbCurve.Legends.Add(legend1);
            this.chartProbCurve.Location = new System.Drawing.Point(3, 6);
            this.chartProbCurve.Name = "chartProbCurve";
            series1.ChartArea = "ChartArea1";
            series1.Legend = "Legend1";
            series1.Name = "Series1";
            this.chartProbCurve.Series.Add(series1);
            this.chartProbCurve.Size = new System.Drawing.Size(579, 216);
            this.chartProbCurve.TabIndex = 0;
            this.chartProbCurve.Text = "chartProbCurve";
            // 
            // tabMiddleEventMTBFPage
            // 
            this.tabMiddleEventMTBFPage.Controls.Add(this.lvMiddleEventHappenTimeList);
            this.tabMiddleEventMTBFPage.Location = new System.Drawing.Point(4, 22);
            this.tabMiddleEventMTBFPage.Name = "tabMiddleEventMTBFPage";
            this.tabMiddleEventMTBFPage.Size = new System.Drawing.Size(602, 239);
            this.tabMiddleEventMTBFPage.TabIndex = 3;
            this.tabMiddleEventMTBFPage.Text = "中间事件发生时间/平均无故障时间/MTTF";
            this.tabMiddleEventMTBFPage.UseVisualStyleBackColor = true;
            // 
            // lvMiddleEventHappenTimeList
            // 
            this.lvMiddleEventHappenTimeList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader5,
            this.columnHeader6,
            this.columnHeader9});
            this.lvMiddleEventHappenTimeList.GridLines = true;
            this.lvMiddleEventHappenTimeList.Location = new System.Drawing.Point(61, 14);
            this.lvMiddleEventHappenTimeList.Name = "lvMiddleEventHappenTimeList";
            this.lvMiddleEventHappenTimeList.Size = new System.Drawing.Size(480, 210);
            this.lvMiddleEventHappenTimeList.TabIndex = 4;
            this.lvMiddleEventHappenTimeList.UseCompatibleStateImageBehavior = false;
            this.lvMiddleEventHappenTimeList.View = System.Windows.Forms.View.Details;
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
            this.columnHeader9.Text = "发生时间";
            this.columnHeader9.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader9.Width = 160;
            // 
            // tabFaultRatePage
            // 
            this.tabFaultRatePage.Controls.Add(this.label5);
            this.tabFaultRatePage.Controls.Add(this.tbFaultRate);
            this.tabFaultRatePage.Location = new System.Drawing.Point(4, 22);
            this.tabFaultRatePage.Name = "tabFaultRatePage";
            this.tabFaultRatePage.Size = new System.Drawing.Size(602, 239);
            this.tabFaultRatePage.TabIndex = 2;
            this.tabFaultRatePage.Text = "系统故障率";
            this.tabFaultRatePage.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(197, 90);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 12);
            this.label5.TabIndex = 15;
            this.label5.Text = "故障率：";
            // 
            // tbFaultRate
            // 
            this.tbFaultRate.Location = new System.Drawing.Point(253, 87);
            this.tbFaultRate.Name = "tbFaultRate";
            this.tbFaultRate.ReadOnly = true;
            this.tbFaultRate.Size = new System.Drawing.Size(158, 21);
            this.tbFaultRate.TabIndex = 16;
            // 
            // lbSimuNote
            // 
            this.lbSimuNote.AutoSize = true;
            this.lbSimuNote.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbSimuNote.Location = new System.Drawing.Point(201, 111);
            this.lbSimuNote.Name = "lbSimuNote";
            this.lbSimuNote.Size = new System.Drawing.Size(356, 12);
            this.lbSimuNote.TabIndex = 23;
            this.lbSimuNote.Text = "提示：仿真次数越大，越可能获取好的仿真效果。反之亦然。";
            // 
            // rbSimuFaultRateYes
            // 
            this.rbSimuFaultRateYes.AutoSize = true;
            this.rbSimuFaultRateYes.Location = new System.Drawing.Point(81, 10);
            this.rbSimuFaultRateYes.Name = "rbSimuFaultRateYes";
            this.rbSimuFaultRateYes.Size = new System.Drawing.Size(35, 16);
            this.rbSimuFaultRateYes.TabIndex = 24;
            this.rbSimuFaultRateYes.TabStop = true;
            this.rbSimuFaultRateYes.Text = "是";
            this.rbSimuFaultRateYes.UseVisualStyleBackColor = true;
            this.rbSimuFaultRateYes.Click += new System.EventHandler(this.rbSimuFaultRateYes_Clicked);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(164, 41);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(101, 12);
            this.label4.TabIndex = 25;
            this.label4.Text = "系统故障率仿真：";
            // 
            // rbSimuFaultRateNo
            // 
            this.rbSimuFaultRateNo.AutoSize = true;
            this.rbSimuFaultRateNo.Location = new System.Drawing.Point(35, 10);
            this.rbSimuFaultRateNo.Name = "rbSimuFaultRateNo";
            this.rbSimuFaultRateNo.Size = new System.Drawing.Size(35, 16);
            this.rbSimuFaultRateNo.TabIndex = 26;
            this.rbSimuFaultRateNo.TabStop = true;
            this.rbSimuFaultRateNo.Text = "否";
            this.rbSimuFaultRateNo.UseVisualStyleBackColor = true;
            this.rbSimuFaultRateNo.Click += new System.EventHandler(this.rbSimuFaulRateNo_OnClicked);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbSimuFaultRateNo);
            this.groupBox1.Controls.Add(this.rbSimuFaultRateYes);
            this.groupBox1.Location = new System.Drawing.Point(272, 32);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(155, 30);
            this.groupBox1.TabIndex = 27;
            this.groupBox1.TabStop = false;
            // 
            // tbFaultRateTimePoint
            // 
            this.tbFaultRateTimePoint.Location = new System.Drawing.Point(539, 42);
            this.tbFaultRateTimePoint.Name = "tbFaultRateTimePoint";
            this.tbFaultRateTimePoint.Size = new System.Drawing.Size(75, 21);
            this.tbFaultRateTimePoint.TabIndex = 29;
            this.tbFaultRateTimePoint.Visible = false;
            // 
            // lbFaultRate
            // 
            this.lbFaultRate.AutoSize = true;
            this.lbFaultRate.Location = new System.Drawing.Point(457, 44);
            this.lbFaultRate.Name = "lbFaultRate";
            this.lbFaultRate.Size = new System.Drawing.Size(77, 12);
            this.lbFaultRate.TabIndex = 28;
            this.lbFaultRate.Text = "故障率时点：";
            this.lbFaultRate.Visible = false;
            // 
            // SimuLifeTimeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(634, 443);
            this.Controls.Add(this.tbFaultRateTimePoint);
            this.Controls.Add(this.lbFaultRate);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.lbSimuNote);
            this.Controls.Add(this.tabTimRelSimu);
            this.Controls.Add(this.txTimePoint);
            this.Controls.Add(this.lbTimePoint);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.cmdStartSimulate);
            this.Controls.Add(this.txSimuCount);
            this.Controls.Add(this.label3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SimuLifeTimeForm";
            this.Text = "顶事件发生时间仿真/不可靠度曲线仿真";
            this.Load += new System.EventHandler(this.SimuLifeTimeForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tabTimRelSimu.ResumeLayout(false);
            this.tabNoFaultTimePage.ResumeLayout(false);
            this.tabNoFaultTimePage.PerformLayout();
            this.tabFaultProbCurvePage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chartProbCurve)).EndInit();
            this.tabMiddleEventMTBFPage.ResumeLayout(false);
            this.tabFaultRatePage.ResumeLayout(false);
            this.tabFaultRatePage.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }

}
