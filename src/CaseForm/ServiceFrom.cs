/*
 * Runs a dialog where the user picks which fault-tree analyses and simulations to run. On load it
 * finds the active workspace form, asks it whether the tree is valid and what it contains, and
 * enables or pre-checks the service boxes to match. Each box click calls SetVisibleState and then
 * SetStartButtonEnable, so the time-point entries, simulation-count spinners and notes follow the
 * current ticks. Start copies the ticks and spinner values into the public fields and private
 * counts. It checks any visible time-point text and closes only if the checks pass, after which
 * the caller reads the fields and getters.
 */
using System;
using System.Windows.Forms;

/**************************************************************/

namespace pledit.CaseForm
{
    public partial class ServiceFrom : Form
    {
        /// <summary>
        /// Dialog that collects the chosen analyses. The caller reads the public fields and the
        /// getters after it closes. GetConfirmState tells whether Start closed it to start the analysis.
        /// </summary>
        private int m_nConfirmState = 0;
        /// <summary>
        /// Set in the load handler only when the workspace reports a state above 0. 1 opens the
        /// full service set, 2 and 3 leave mainly the structural services; it stays 0 when no
        /// workspace matches or the tree is rejected.
        /// </summary>
        private int m_nServiceType = 0;
        /// <summary>
        /// Filled from the workspace in the load handler, and only for an accepted tree; handed out
        /// by GetBottomEventCount.
        /// </summary>
        private int m_nBottomEventCount = 0;
        /// <summary>
        /// Fetched only when the tree has dynamic gates, so it reads 0 for a purely static tree.
        /// </summary>
        private int m_nDynGateCount = 0;

        /// <summary>
        /// Copied from the workspace's dynamic-gate check on load. SetVisibleState uses it to
        /// choose which ticks require a time point.
        /// </summary>
        public bool m_bDynTree = false;
        /// <summary>
        /// Written only by Start, from the top-event probability box.
        /// </summary>
        public bool m_bComputeTopProb = false;
        /// <summary>
        /// Nothing in this class assigns it, so it keeps whatever the caller set before the dialog
        /// loads. SetVisibleState reads it: 0 asks for a time point with the time-based
        /// simulations, any other value asks for one with the probability analyses on a static
        /// tree.
        /// </summary>
        public int m_nDataMode = 0;
        /// <summary>
        /// Kept current by the MTTF box's click handler and rewritten by Start.
        /// </summary>
        public bool m_bSimuMTBF = false;
        /// <summary>
        /// Written only by Start, from the top-event simulation box.
        /// </summary>
        public bool m_bSimuTopEventProb = false;

        /// <summary>
        /// Copied from the workspace on load. While it is true, every SetVisibleState pass on a
        /// static tree disables and clears the top-event probability box again.
        /// </summary>
        private bool m_bHaveNotExpDistFun = false;
        /// <summary>
        /// Start overwrites the default: it takes the time-simulation spinner value when any
        /// time-based simulation is ticked and 0 when none is.
        /// </summary>
        private int m_nSimuMTBFCount = 20000;

        /// <summary>
        /// Copied unchanged from the matched workspace so the caller can tell which file the
        /// choices belong to.
        /// </summary>
        public int m_nFileIndex = 0;
        /// <summary>
        /// Start only ever sets this to true; it is never cleared here.
        /// </summary>
        public bool m_bGetStructImpoRate = false;

        /// <summary>
        /// Copied from the matched workspace on load for the caller; this class does not read it.
        /// </summary>
        public bool m_bHaveGateNotAndOr = false;

        // 是否为综合分析
        public int m_nAnlyProcStyle = 0;

        /// <summary>
        /// Starts true, but the load handler syncs it to the minimal-cut box. Start rewrites it
        /// again.
        /// </summary>
        public bool m_bGetMinCutSet = true;
        public bool m_bGetProbRate = false;
        public bool m_bGetRelProbRate = false;
        /// <summary>
        /// Stays at -1 until a time point is accepted, either as the user types or when Start
        /// validates the visible box.
        /// </summary>
        public double m_dTimePoint = -1.0;
        /// <summary>
        /// Stays at -1 unless the fault-rate time box is visible and passes validation in Start.
        /// </summary>
        public double m_dFaultRateTimePoint = -1.0;

        /// <summary>
        /// Fetched from the workspace on load for the caller; not read in this class.
        /// </summary>
        public int m_nMultiCaseEventAppearCount = 0;

        /// <summary>
        /// Like the three flags below, Start only sets this to true from its box and never clears
        /// it.
        /// </summary>
        public bool m_bComputeMiddleEventProb = false;
        public bool m_bSimuMiddleEventProb    = false;
        public bool m_bSimuProbImpoRate       = false;
        public bool m_bSimuRelProbImpoRate    = false;

        /// <summary>
        /// Set by Start from the reliability-curve box. The curve also switches the time-simulation
        /// count to the spinner value.
        /// </summary>
        public bool m_bSimuCurve              = false;
        /// <summary>
        /// Start overwrites the default only when a probability simulation is ticked. Otherwise it
        /// keeps the default, or the 0 left after the top-event simulation box is unticked.
        /// </summary>
        private int m_nSimuProbCount = 20000;

        /// <summary>
        /// Set to true by Start when its box is ticked; Start never clears it.
        /// </summary>
        public bool m_bSimuUnitImpoRate = false;
        public bool m_bSimuPatternImpoRate = false;

        /// <summary>
        /// Like the next flag, this is only set to true by Start and sends the count from the
        /// time-simulation spinner.
        /// </summary>
        public bool m_bSimuSystemFaultRate = false;
        public bool m_bSimuMiddleEventMTBF = false;
        /**************************************************************/
        public ServiceFrom()
        {
            // Builds and wires the controls; the tree-dependent enabling happens later in the load
            // handler.
            InitializeComponent();
        }
        /**************************************************************/
        private void btCancel_Click(object sender, EventArgs e)
        {
            // Closing here leaves the confirm state at 0, so the caller treats the dialog as
            // cancelled.
            this.Close();
        }
        /**************************************************************/
        private void btStartAnly_Click(object sender, EventArgs e)
        {
            // Cleared by either failing time-point check; it decides whether Start closes the
            // dialog.
            bool bIfContinue = true;

            // The probability spinner limits the count to 5000..8000000 in steps of 5000, starting
            // at 50000. Several probability simulations below all read this same spinner, so they
            // share one count.
            if (this.cbTopProbSimn.Checked == true)
            {
                m_nSimuProbCount = System.Convert.ToInt32(nudProbSimuCount.Value);
                m_bSimuTopEventProb = true;
            }
            else
            {
                m_bSimuTopEventProb = false;
            }

            // The time spinner ranges 5000..2000000 in steps of 5000. MTTF, the curve, system
            // fault rate and middle-event MTBF all share it.
            if (this.cbMTTF.Checked == true)
            {
                m_nSimuMTBFCount = System.Convert.ToInt32(nudSimuCount.Value);
                m_bSimuMTBF = true;
            }
            else
            {
                m_bSimuMTBF = false;
            }

            if (cbFailureRateCurve.Checked == true)
            {
                m_bSimuCurve = true;
                m_nSimuMTBFCount = System.Convert.ToInt32(nudSimuCount.Value);
            }
            else
            {
                m_bSimuCurve = false;
            }

            // The else-if repeats the opposite test, so every press sets this flag to the box's
            // exact state.
            if(this.cbTopProb.Checked == true)
            {
                m_bComputeTopProb = true;
            }
            else if (this.cbTopProb.Checked == false)
            {
                m_bComputeTopProb = false;
            }

            // Rewritten on every press, so a change since load is honoured.
            if (this.cbMinCut.Checked == true)
            {
                m_bGetMinCutSet = true;
            }
            else
            {
                m_bGetMinCutSet = false;
            }

            // There is no else branch, so unticking after an earlier failed press does not clear
            // the flag.
            if (this.cbStructImpo.Checked == true)
            {
                m_bGetStructImpoRate = true;
            }

            if (this.cbProbImpo.Checked == true)
            {
                m_bGetProbRate = true;
            }

            if (this.cbRelProbImpo.Checked == true)
            {
                m_bGetRelProbRate = true;
            }

            if (cbMiddleEventProb.Checked == true)
            {
                m_bComputeMiddleEventProb = true;
            }

            // Unlike the importance flags, this one is cleared when its box is unticked.
            if (cbSimuMiddleEventProb.Checked == true)
            {
                m_nSimuProbCount = System.Convert.ToInt32(nudProbSimuCount.Value);
                m_bSimuMiddleEventProb = true;
            }
            else
            {
                m_bSimuMiddleEventProb = false;
            }

            if (cbSimuEventProbRate.Checked == true)
            {
                m_nSimuProbCount = System.Convert.ToInt32(nudProbSimuCount.Value);
                m_bSimuProbImpoRate = true;
            }

            if (cbSimuEventRelProbRate.Checked == true)
            {
                m_nSimuProbCount = System.Convert.ToInt32(nudProbSimuCount.Value);
                m_bSimuRelProbImpoRate = true;
            }


            // Zeroes the time count when neither MTTF nor the curve is ticked. The
            // system-fault-rate and middle-event-MTBF blocks further down can set it again, so
            // their order matters. Example: only middle-event MTBF ticked with the spinner at
            // 50000 gives 0 here, then 50000 below.
            if ((cbMTTF.Checked == false) && (cbFailureRateCurve.Checked == false))
            {
                m_nSimuMTBFCount = 0;
            }

            // Writes the curve's count and flag once more after the zeroing above, so the curve
            // always ends with the spinner value.
            if (cbFailureRateCurve.Checked == true)
            {
                m_nSimuMTBFCount = System.Convert.ToInt32(nudSimuCount.Value);
                m_bSimuCurve = true;
            }


            // Importance simulations reuse the probability spinner, so their count matches the
            // top-event simulation count.
            if (cbSimuUnitImpoRate.Checked == true)
            {
                m_nSimuProbCount = System.Convert.ToInt32(nudProbSimuCount.Value);
                m_bSimuUnitImpoRate = true;
            }

            if (cbSimuPatternImpoRate.Checked == true)
            {
                m_nSimuProbCount = System.Convert.ToInt32(nudProbSimuCount.Value);
                m_bSimuPatternImpoRate = true;
            }

            if (cbSimuSystemFaultRate.Checked == true)
            {
                m_nSimuMTBFCount = System.Convert.ToInt32(nudSimuCount.Value);
                m_bSimuSystemFaultRate = true;
            }

            if (cbSimuMiddleEventMTBF.Checked == true)
            {
                m_nSimuMTBFCount = System.Convert.ToInt32(nudSimuCount.Value);
                m_bSimuMiddleEventMTBF = true;
            }


            // Reused by both time-point checks below; each block reloads it from its own box
            // before testing.
            string sVariableInfo = "";
            int nState = 0;

            // Only a visible box is checked. SetVisibleState shows it only when a ticked service
            // needs a time point; otherwise m_dTimePoint keeps its value from typing or stays -1.
            if (txTimePoint.Visible == true)
            {
                sVariableInfo = txTimePoint.Text;
                int nNum = sVariableInfo.Length;

                // A result of 0 means valid. Codes 1 to 5 produce messages for an empty entry, a
                // negative value, a non-number, a malformed number, and zero or an oversized
                // value.
                nState = pledit.CommonUse.StrOper.IfValidTimePoint(sVariableInfo);
                if (nState != 0)
                {
                    bIfContinue = false;
                }

                if (nState == 1)
                {
                    System.Windows.Forms.MessageBox.Show("时间点不能为空！");
                }
                else if (nState == 2)
                {
                    System.Windows.Forms.MessageBox.Show("时间点必须不能是负数！");
                }
                else if (nState == 3)
                {
                    System.Windows.Forms.MessageBox.Show("时间点应该是个数字！");
                }
                else if (nState == 4)
                {
                    System.Windows.Forms.MessageBox.Show("时间点应该是个正确的数字！");
                }
                else if (nState == 5)
                {
                    System.Windows.Forms.MessageBox.Show("时间点不能为0且不能过大！");
                }
                else
                {
                    // Reached with state 0, so the text is parsed and stored for the caller.
                    this.m_dTimePoint = System.Convert.ToDouble(sVariableInfo);
                }
            }

            // This box is shown only while the system-fault-rate simulation is ticked, and it is
            // checked the same way as the main time point.
            if (tbFaultRateTimePoint.Visible == true)
            {
                sVariableInfo = tbFaultRateTimePoint.Text;
                int nNum = sVariableInfo.Length;

                nState = pledit.CommonUse.StrOper.IfValidTimePoint(sVariableInfo);
                if (nState != 0)
                {
                    bIfContinue = false;
                }

                if (nState == 1)
                {
                    System.Windows.Forms.MessageBox.Show("时间点不能为空！");
                }
                else if (nState == 2)
                {
                    System.Windows.Forms.MessageBox.Show("时间点必须不能是负数！");
                }
                else if (nState == 3)
                {
                    System.Windows.Forms.MessageBox.Show("时间点应该是个数字！");
                }
                else if (nState == 4)
                {
                    System.Windows.Forms.MessageBox.Show("时间点应该是个正确的数字！");
                }
                else if (nState == 5)
                {
                    System.Windows.Forms.MessageBox.Show("时间点不能为0且不能过大！");
                }
                else
                {
                    this.m_dFaultRateTimePoint = System.Convert.ToDouble(sVariableInfo);
                }
            }

            // If a check failed, the user corrects the entry and presses Start again, which
            // rereads every box from scratch. Only a press that closes the dialog confirms it.
            if (bIfContinue == true)
            {
                // Marks a confirmed run before closing; GetConfirmState reports it.
                m_nConfirmState = 1;
                this.Close();
            }

        }
        /**************************************************************/
        private void ServiceFrom_Load(object sender, EventArgs e)
        {
            // The current tree name from the project singleton identifies the workspace when none
            // is active.
            string sActiveTreeName = pledit.ProjectInfo.Instance.m_sCurrActivedTreeName;
            int nServiceType = 0;

            bool ifHaveDynGate = false;
            bool ifHaveNotExp = false;
            bool ifStaticDynModel = false;

            bool bOpenForm = true;

            // The first workspace that is active, or whose caption equals the tree name, decides
            // the dialog's state, and the break stops the search. With no match the designer
            // defaults stay: most boxes disabled and Start off.
            foreach (WorkspaceForm tempFrom in pledit.ProjectInfo.Instance.workspaceList)
            {
                if ((tempFrom.IsActivated == true) || (sActiveTreeName == tempFrom.Text))
                {
                    ifHaveDynGate = tempFrom.IfHaveDynGate();
                    m_bDynTree = ifHaveDynGate;
                    // The analysis style is passed along, so the same tree can be judged
                    // differently for self-service and for comprehensive analysis.
                    nServiceType = tempFrom.GetSelfServiceTreeValidState(m_nAnlyProcStyle);

                    this.m_nMultiCaseEventAppearCount = tempFrom.GetMultiCaseEventAppearCount();

                    m_nFileIndex = tempFrom.m_nFileIndex;
                    m_bHaveGateNotAndOr = tempFrom.m_bHaveGateNotAndOr;

                    // A result of 0 or below means the tree is rejected; the else branch shows the
                    // workspace's message and closes the dialog.
                    if (nServiceType > 0)
                    {
                        ifStaticDynModel = tempFrom.m_bIfStaticDynTree;

                        ifHaveNotExp = tempFrom.m_bHaveNoExopDistFun;
                        this.m_bHaveNotExpDistFun = ifHaveNotExp;

                        this.m_nServiceType = nServiceType;

                        // Type 1 is a tree that can be quantified.
                        if (nServiceType == 1)
                        {
                            // Static trees start with minimal cuts off; the dynamic branch further
                            // down ticks it again.
                            cbMinCut.Checked = false;

                            if (ifHaveDynGate == false)
                            {
                                cbTopProb.Checked = false;
                                cbTopProb.Enabled = true;

                                // Static trees start with the top-event probability simulation
                                // ticked, so the probability spinner appears through
                                // SetVisibleState at the end of loading.
                                cbTopProbSimn.Checked = true;
                                cbTopProbSimn.Enabled = true;

                                cbStructImpo.Enabled = true;
                                cbProbImpo.Enabled = true;
                                cbRelProbImpo.Enabled = true;

                                cbMiddleEventProb.Checked = false;
                                cbMiddleEventProb.Enabled = true;

                                cbSimuMiddleEventProb.Checked = false;
                                cbSimuMiddleEventProb.Enabled = true;

                                cbSimuEventProbRate.Checked = false;
                                cbSimuEventProbRate.Enabled = true;

                                cbSimuEventRelProbRate.Checked = false;
                                cbSimuEventRelProbRate.Enabled = true;

                                cbMTTF.Checked = false;
                                cbMTTF.Enabled = true;

                                cbFailureRateCurve.Checked = false;
                                cbFailureRateCurve.Enabled = true;

                                cbSimuUnitImpoRate.Enabled = true;
                                cbSimuPatternImpoRate.Enabled = true;
                                cbSimuMiddleEventMTBF.Enabled = true;
                                cbSimuSystemFaultRate.Enabled = true;
                            }
                            else
                            {
                                // Dynamic trees keep the remaining boxes at their designer
                                // defaults. Structural and probability importance are allowed only
                                // when the workspace flags the model as static-dynamic.
                                cbTopProb.Enabled = true;
                                cbTopProbSimn.Enabled = true;

                                if (ifStaticDynModel == true)
                                {
                                    cbStructImpo.Enabled = true;
                                    cbProbImpo.Enabled = true;
                                    cbRelProbImpo.Enabled = true;
                                }
                                else
                                {
                                    cbStructImpo.Enabled = false;
                                    cbProbImpo.Enabled = false;
                                    cbRelProbImpo.Enabled = false;
                                }

                                cbMiddleEventProb.Enabled = true;
                                cbSimuMiddleEventProb.Enabled = true;
                            }

                            // Runs after the static/dynamic branch, so for dynamic trees it
                            // re-ticks minimal cuts and re-enables the probability boxes.
                            if (ifHaveDynGate == true)
                            {
                                m_nDynGateCount = tempFrom.GetCurrModelDynGateCount();

                                cbMinCut.Checked = true;
                                if (ifStaticDynModel == false)
                                {
                                    // Pure dynamic models get the box relabelled to the minimal
                                    // cut sequence set.
                                    cbMinCut.Text = "最小割序集";
                                }

                                cbTopProb.Enabled = true;
                                cbTopProbSimn.Enabled = true;

                                cbMiddleEventProb.Enabled = true;
                                cbSimuMiddleEventProb.Enabled = true;
                            }

                            // Start is enabled without checking whether any box is ticked; later
                            // clicks recompute it through SetStartButtonEnable.
                            btStartAnly.Enabled = true;

                            // An auxiliary data file under the startup folder decides whether
                            // system fault rate simulation is offered. It overrides the enable set
                            // for static trees above.
                            string appPath0 = Application.StartupPath;
                            string appPath1 = appPath0 + "\\examples\\poweroff\\auxfiles";
                            string appPath2 = appPath1 + "\\prj_serv_aux.data";

                            if (System.IO.File.Exists(appPath2) == true)
                            {
                                cbSimuSystemFaultRate.Enabled = true;
                                lbVipCusNote.Enabled = true;
                            }
                            else
                            {
                                cbSimuSystemFaultRate.Enabled = false;
                                lbVipCusNote.Enabled = false;
                            }
                        }
                        else if ((nServiceType == 2) || (nServiceType ==3))
                        {
                            if (ifHaveDynGate == false)
                            {
                                cbMinCut.Checked = false;
                                cbStructImpo.Enabled = true;
                            }
                            else
                            {
                                cbMinCut.Checked = false;

                                if (ifStaticDynModel == false)
                                {
                                    cbMinCut.Text = "最小割序集";
                                    cbStructImpo.Enabled = false;
                                }
                                else
                                {
                                    cbStructImpo.Enabled = true;
                                }

                                m_nDynGateCount = tempFrom.GetCurrModelDynGateCount();
                            }

                            cbTopProb.Enabled = false;
                            cbTopProbSimn.Enabled = false;
                            cbMTTF.Enabled = false;
                            cbFailureRateCurve.Enabled = false;

                            lblCompueLackData.Visible = true;
                            lblSimuLackData.Visible = true;

                            // Type 3 replaces the notes to say that dynamic trees with
                            // non-exponential lifetime distributions cannot be computed or
                            // simulated.
                            if (nServiceType == 3)
                            {
                                lblCompueLackData.Text = "当前版本不能计算包含有非指数分布寿命分布函数底事件的动态故障树！";
                                lblSimuLackData.Text = "当前版本不能仿真包含有非指数分布寿命分布函数底事件的动态故障树！";
                            }

                            btStartAnly.Enabled = true;

                            cbMiddleEventProb.Enabled = false;
                            cbSimuMiddleEventProb.Enabled = false;

                            cbSimuEventProbRate.Enabled = false;
                            cbSimuEventRelProbRate.Enabled = false;

                            cbSimuUnitImpoRate.Enabled = false;
                            cbSimuPatternImpoRate.Enabled = false;

                            cbSimuSystemFaultRate.Enabled = false;
                            cbSimuMiddleEventMTBF.Enabled = false;
                            cbSimuSystemFaultRate.Enabled = false;
                        }

                        // Only accepted trees fill the bottom-event count; a rejected tree leaves
                        // it at 0.
                        m_nBottomEventCount = tempFrom.GetCurrModelBottomEventCount();

                        // Matches the field to the minimal-cut tick the branches above left
                        // behind, so a caller that reads it without pressing Start sees the loaded
                        // state.
                        if (cbMinCut.Checked == true)
                        {
                            m_bGetMinCutSet = true;
                        }
                        else
                        {
                            m_bGetMinCutSet = false;
                        }

                        // With non-exponential lifetime functions, the analytic top-event and
                        // middle-event probabilities are disabled. The two importance boxes are
                        // only unticked, not disabled.
                        if (ifHaveNotExp == true)
                        {
                            cbTopProb.Enabled = false;
                            cbTopProb.Checked = false;

                            cbProbImpo.Checked = false;
                            cbRelProbImpo.Checked = false;

                            cbMiddleEventProb.Enabled = false;
                        }
                    }
                    else
                    {
                        // The workspace's rejection text is shown, and the dialog closes after the
                        // loop.
                        System.Windows.Forms.MessageBox.Show(tempFrom.m_sVioStr);
                        bOpenForm = false;
                    }

                    break;
                }
            }

            // Run before any close so the visible inputs match the pre-ticked boxes, for example
            // the probability spinner for a static tree.
            this.SetVisibleState(); 

            // Closing from inside Load ends the dialog with the confirm state still 0.
            if (bOpenForm == false)
            {
                this.Close();
            }

            // 0 means self-service and gets that title; any other style gets the
            // comprehensive-analysis title.
            if (this.m_nAnlyProcStyle == 0)
            {
                this.Text = "自助服务内容选择";
            }
            else
            {
                this.Text = "故障树综合分析内容选择";
            }
        }
        /**************************************************************/
        public int GetConfirmState()
        {
            // 1 only when Start passed its checks and closed the dialog; Cancel leaves 0.
            return m_nConfirmState;
        }
        /**************************************************************/
        // 获取选择的服务类型
        public int GetServiceType()
        {
            return m_nServiceType;
        }
        /**************************************************************/
        public int GetProbSimuCount()
        {
            // The number of probability simulation runs; it can be 0 after the top-event
            // simulation box was unticked and no other probability simulation was chosen at Start.
            return m_nSimuProbCount;
        }
        /**************************************************************/
        // 获取动态门的数量
        public int GetDynGateCount()
        {
            // Non-zero only for trees with dynamic gates.
            return m_nDynGateCount;
        }
        /**************************************************************/
        public int GetBottomEventCount()
        {
            return m_nBottomEventCount;
        }
        /**************************************************************/
        private void cbTopProbSimu_onClick(object sender, EventArgs e)
        {
            // Unticking zeroes the probability count straight away; Start restores it if another
            // probability simulation is ticked.
            if (this.cbTopProbSimn.Checked == false)
            {
                m_nSimuProbCount = 0;
            }

            this.SetVisibleState();
            this.SetStartButtonEnable();
        }
        /**************************************************************/
        private void cbTopProb_onClick(object sender, EventArgs e)
        {
            this.SetVisibleState();
            this.SetStartButtonEnable();
        }
        /**************************************************************/
        private bool IfAllDightStr(string sInfo)
        {
            // Returns true only when there is no dot and every character is between '0' and '9'.
            // Example: "120" gives true, while "1.5" and "-3" give false. An empty string also
            // gives true because the loop never runs.
            bool bIfIntteger = true;
            char cElemnt = '1';
            int nPositionOfDot = -1;

            // 先排除小数
            nPositionOfDot = sInfo.IndexOf('.');
            if (nPositionOfDot >= 0)
            {
                bIfIntteger = false;
            }
            else
            {
                int nStrNum = sInfo.Length;

                for (int i = 0; i < nStrNum; i++)
                {
                    cElemnt = sInfo[i];
                    if ((cElemnt < '0') || (cElemnt > '9'))
                    {
                        bIfIntteger = false;
                    }
                }
            }

            return bIfIntteger;
        }
        /**************************************************************/
        private void cbMinCut_onClick(object sender, EventArgs e)
        {
            // Decides Start from the four base boxes. For a dynamic tree with a probability box
            // ticked, it also requires the time text to be all digits.
            if ((cbTopProb.Checked == false) && (cbMinCut.Checked == false) && (cbTopProbSimn.Checked == false) && (cbStructImpo.Checked == false))
            {
                btStartAnly.Enabled = false;
            }
            else
            {
                if (this.m_bDynTree == false)
                {
                    btStartAnly.Enabled = true;
                }
                else
                {
                    if ((cbTopProb.Checked == false) && (cbTopProbSimn.Checked == false))
                    {
                        btStartAnly.Enabled = true;
                    }
                    else
                    {
                        string sInput = txTimePoint.Text;
                        int nValue = sInput.Length;

                        if ((nValue > 0) && (IfAllDightStr(sInput) == true))
                        {
                                btStartAnly.Enabled = true;
                        }
                    }
                }
            }

            // Runs last, so the button keeps the state SetStartButtonEnable derives from every
            // service box.
            SetStartButtonEnable();
        }
        /**************************************************************/
        private void txTimePoint_onTexChanged(object sender, EventArgs e)
        {
            string sInput = txTimePoint.Text;
            int nValue = sInput.Length;
            bool bEnableButton = true;

            // Uses the same validator as Start, so Start's checks match what enables the button as
            // the user types.
            int nResult = pledit.CommonUse.StrOper.IfValidTimePoint(sInput);
            if (nResult == 0)
            {
                bEnableButton = true;
            }
            else
            {
                bEnableButton = false;
            }

            // Empty text always disables Start. Valid text enables it and stores the parsed time
            // point at once, even if no service box is ticked.
            if (nValue > 0)
            {
                if (bEnableButton == true)
                {
                    btStartAnly.Enabled = true;
                    this.m_dTimePoint = System.Convert.ToDouble(sInput);
                }
                else
                {
                    btStartAnly.Enabled = false;
                }
            }
            else
            {
                btStartAnly.Enabled = false;
            }
        }
        /**************************************************************/
        private void cbMTBF_onClick(object sender, EventArgs e)
        {
            // Updates the MTTF flag at once. When neither MTTF nor the curve is ticked, the time
            // count drops to 0, just as Start does.
            if (this.cbMTTF.Checked == true)
            {
                m_bSimuMTBF = true;
            }
            else
            {
                if ((cbMTTF.Checked == false) && (cbFailureRateCurve.Checked == false))
                {
                    this.m_nSimuMTBFCount = 0;
                }

                m_bSimuMTBF = false;
            }

            this.SetVisibleState();
            this.SetStartButtonEnable();
        }
        /**************************************************************/
        private void SetVisibleState()
        {
            // Hides every optional input first, so each call rebuilds visibility purely from the
            // current ticks.
            lbTimePoint.Visible = false;
            txTimePoint.Visible = false;
            lbSimuCount.Visible = false;
            nudSimuCount.Visible = false;

            lbSimuNote.Visible = false;

            this.lbProbSimuCount.Visible = false;
            this.nudProbSimuCount.Visible = false;

            // The time-simulation spinner serves the four time-based simulations.
            if ((cbMTTF.Checked == true) || (cbFailureRateCurve.Checked == true) || (cbSimuSystemFaultRate.Checked == true) || (cbSimuMiddleEventMTBF.Checked == true))
            {
                lbSimuCount.Visible = true;
                nudSimuCount.Visible = true;
            }
            else
            {
                lbSimuCount.Visible = false;
                nudSimuCount.Visible = false;
            }

            // The probability spinner serves the six probability-based simulations.
            if (((this.cbTopProbSimn.Checked == true) || (this.cbSimuMiddleEventProb.Checked == true) || (cbSimuEventProbRate.Checked == true) ||
                (cbSimuEventRelProbRate.Checked == true) || (cbSimuUnitImpoRate.Checked == true) || (cbSimuPatternImpoRate.Checked == true))
                )
            {
                this.lbProbSimuCount.Visible = true;
                this.nudProbSimuCount.Visible = true;
            }
            else
            {
                this.lbProbSimuCount.Visible = false;
                this.nudProbSimuCount.Visible = false;
            }

            // The run-count note appears when any simulation of either kind is ticked.
            if ((cbMTTF.Checked == true) || (this.cbTopProbSimn.Checked == true) || (this.cbSimuMiddleEventProb.Checked == true) ||
                (cbFailureRateCurve.Checked == true) || (cbSimuEventProbRate.Checked == true) || (cbSimuEventRelProbRate.Checked == true) ||
                (cbSimuUnitImpoRate.Checked == true) || (cbSimuPatternImpoRate.Checked == true) || (cbSimuPatternImpoRate.Checked == true) || (cbSimuSystemFaultRate.Checked == true) ||
                 (cbSimuMiddleEventMTBF.Checked == true))
            {
                lbSimuNote.Visible = true;
            }
            else
            {
                lbSimuNote.Visible = false;
            }


            // Dynamic trees need a time point for any probability or importance service.
            // Time-based simulations need one only when the data mode is 0.
            if (this.m_bDynTree == true)
            {
                if ((cbTopProb.Checked == true) ||
                    (this.cbTopProbSimn.Checked == true) ||
                    (this.cbMiddleEventProb.Checked == true) ||
                    (this.cbProbImpo.Checked == true) ||
                    (this.cbRelProbImpo.Checked == true) ||
                    (cbSimuEventProbRate.Checked == true) ||
                    (cbSimuEventRelProbRate.Checked == true) ||
                    (cbSimuMiddleEventProb.Checked == true) ||
                    (cbSimuUnitImpoRate.Checked == true) ||
                    (cbSimuPatternImpoRate.Checked == true)
                    )
                {
                    lbTimePoint.Visible = true;
                    txTimePoint.Visible = true;
                }
                else if (((cbMTTF.Checked == true) || (cbFailureRateCurve.Checked == true) || (cbSimuSystemFaultRate.Checked == true) || (cbSimuMiddleEventMTBF.Checked == true)) && ( m_nDataMode == 0))
                {
                    lbTimePoint.Visible = true;
                    txTimePoint.Visible = true;
                }
            }
            else
            {
                // Repeats the load-time lockout, so a click cannot leave the analytic top-event
                // box usable for non-exponential lifetimes.
                if (this.m_bHaveNotExpDistFun == true)
                {
                    cbTopProb.Enabled = false;
                    cbTopProb.Checked = false;

                    cbProbImpo.Checked = false;
                    cbRelProbImpo.Checked = false;

                    cbMiddleEventProb.Enabled = false;
                }

                // On a static tree the data mode picks the trigger. With 0 the time-based
                // simulations need a time point; otherwise the probability services do.
                if (m_nDataMode == 0)
                {
                    if ((cbMTTF.Checked == true) || (cbFailureRateCurve.Checked == true) || (cbSimuSystemFaultRate.Checked == true) || (cbSimuMiddleEventMTBF.Checked == true))
                    {
                        lbTimePoint.Visible = true;
                        txTimePoint.Visible = true;
                    }
                }
                else
                {
                    if ((cbTopProb.Checked == true) || (this.cbProbImpo.Checked == true) || (this.cbRelProbImpo.Checked == true) ||
                        (cbMiddleEventProb.Checked == true) || (cbTopProbSimn.Checked == true) || (cbSimuMiddleEventProb.Checked == true) ||
                        (cbSimuEventProbRate.Checked == true) || (cbSimuEventRelProbRate.Checked == true) || (cbSimuUnitImpoRate.Checked == true)
                        || (cbSimuPatternImpoRate.Checked == true))
                    {
                        lbTimePoint.Visible = true;
                        txTimePoint.Visible = true;
                    }
                    else
                    {
                        lbTimePoint.Visible = false;
                        txTimePoint.Visible = false;
                    }
                }
            }

            // The fault-rate time entry is tied only to the system-fault-rate box and ignores the
            // tree type.
            if (this.cbSimuSystemFaultRate.Checked == true)
            {
                lbFaultRateTimePoint.Visible = true;
                tbFaultRateTimePoint.Visible = true;
            }
            else
            {
                lbFaultRateTimePoint.Visible = false;
                tbFaultRateTimePoint.Visible = false;
            }

        }

        /**************************************************************/
        private void cbStrcutImpo_OnClick(object sender, EventArgs e)
        {
            // Structural importance needs no time point or count, so only the Start state is
            // recomputed.
            this.SetStartButtonEnable();
        }
        /**************************************************************/
        private void SetStartButtonEnable()
        {
            // Start is disabled only when all sixteen service boxes are unticked. Time-point
            // validity is not considered here; Start checks it again when pressed.
            if ((cbTopProb.Checked == false) && (cbMinCut.Checked == false) && (cbTopProbSimn.Checked == false)
                && (cbMTTF.Checked == false) && (cbStructImpo.Checked == false)
                &&(this.cbProbImpo.Checked == false) && (this.cbRelProbImpo.Checked == false) && (cbMiddleEventProb.Checked == false)
                && (cbSimuMiddleEventProb.Checked == false) && (cbSimuEventProbRate.Checked == false)
                && (cbSimuEventRelProbRate.Checked == false) && (this.cbFailureRateCurve.Checked == false)
                && (cbSimuPatternImpoRate.Checked == false) && (cbSimuUnitImpoRate.Checked == false)
                && (cbSimuSystemFaultRate.Checked == false) && (cbSimuMiddleEventMTBF.Checked == false)
                )
            {
                btStartAnly.Enabled = false;
            }
            else
            {
                btStartAnly.Enabled = true;
            }
        }
        /**************************************************************/
        private void cbProbImpo_OnClick(object sender, EventArgs e)
        {
            // Each box handler below follows the same pattern: refresh visibility first, then the
            // Start state.
            this.SetVisibleState();
            this.SetStartButtonEnable();
        }
        /**************************************************************/
        private void cbRelProbImpo_OnClick(object sender, EventArgs e)
        {
            this.SetVisibleState();
            this.SetStartButtonEnable();
        }
        /**************************************************************/
        public int GetMTBFSimuCount()
        {
            // The count shared by the time-based simulations; it is 0 when none of them was ticked
            // at Start.
            return this.m_nSimuMTBFCount;
        }
        /**************************************************************/
        private void cbMiddleEventProb_OnClicked(object sender, EventArgs e)
        {
            this.SetVisibleState();
            this.SetStartButtonEnable();
        }
        /**************************************************************/
        private void cbSimuMiddleEventProb_OnClicked(object sender, EventArgs e)
        {
            this.SetVisibleState();
            this.SetStartButtonEnable();
        }

        private void cbSimuEventProbRate_OnClicked(object sender, EventArgs e)
        {
            this.SetVisibleState();
            this.SetStartButtonEnable();
        }

        private void cbSimuEventRelProbRate_OnClicked(object sender, EventArgs e)
        {
            this.SetVisibleState();
            this.SetStartButtonEnable();
        }
        /**************************************************************/
        private void cbFailureRateCurve_Clicked(object sender, EventArgs e)
        {
            this.SetVisibleState();
            this.SetStartButtonEnable();
        }
        /**************************************************************/
        private void cbSimuUnitImpoRate_OnCliecked(object sender, EventArgs e)
        {
            this.SetVisibleState();
            this.SetStartButtonEnable();
        }
        /**************************************************************/
        private void cbSimuPatternImpoRate_OnClicked(object sender, EventArgs e)
        {
            this.SetVisibleState();
            this.SetStartButtonEnable();
        }

        /**************************************************************/
        private void cbSimuSystemFaultRate_OnClicked(object sender, EventArgs e)
        {
            this.SetVisibleState();
            this.SetStartButtonEnable();
        }
        /**************************************************************/
        private void cbSimuMiddleEventMTBF_OnClicked(object sender, EventArgs e)
        {
            this.SetVisibleState();
            this.SetStartButtonEnable();
        }
        /**************************************************************/
    }
}
