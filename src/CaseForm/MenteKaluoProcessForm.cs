/*
 * Runs a Monte Carlo simulation of one fault tree inside a modal progress dialog and publishes the
 * aggregated results through getters and public tables. Shown posts RunSimulation back onto the UI
 * thread. Simulate checks the workspace, the trial count and the basic events, then hands over to
 * SimulateProb or SimulateLifeTime. Each of these runs m_nSimulateCount trials through RunTrial on
 * one reused SimulateEventHappenOnce, reading basic-event states from it and middle-event states
 * from the workspace's m_htEventStateList. Stop and close requests only set m_bCancelPending,
 * which is checked at the start of each trial. Callers set inputs before showing the form and
 * should trust results only when m_bComplete is true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Alrerel.Graph;

namespace pledit.CaseForm
{
    /// <summary>
    /// 蒙特卡罗仿真进度窗体。显示后对 m_sCurrTreeName 所指的故障树仿真 m_nSimulateCount 次，
    /// 完成后置 m_bComplete 并关闭；“停止”或关闭窗体则中止仿真，m_bComplete 保持 false。
    /// 仿真在界面线程上进行（故障树图形对象只在界面线程上访问），每完成约 1% 更新进度并处理界面消息。
    /// 每次仿真由 SimulateEventHappenOnce 抽取底事件的发生时间并求顶事件和中间事件的状态，本窗体只计数并给出结果。
    /// 概率仿真（缺省）：在时间点 m_dTimePoint 统计顶事件、中间事件发生概率和底事件的各项重要度。
    /// 寿命仿真（m_smSimuType 为 YTSIMUTOPEVENTHAPPENTIME）：统计顶事件、中间事件的平均发生时间，
    /// 给出每次仿真的顶事件发生时间，并可求 m_dFalutRateTimePoint 时刻的故障率。
    /// </summary>
    public class MenteKaluoProcessForm : Form
    {
        #region 输入
        /// <summary>
        /// 割集表，由调用方传入；仿真直接按树结构求状态，不需要割集。
        /// </summary>
        public Hashtable m_htMinCurSet;
        /// <summary>
        /// 1 表示当前树含动态门。
        /// </summary>
        public int m_nCutSetType = 0;
        /// <summary>
        /// Simulate rejects values of zero or below. This count is also the divisor for
        /// probabilities and progress percentages.
        /// </summary>
        public int m_nSimulateCount = 1000;
        /// <summary>
        /// 备件表：备件事件名称 → SparePartData。
        /// </summary>
        public Hashtable m_htSparePartList;
        /// <summary>
        /// Resolved through GetWorkspaceByTreeName. A name with no workspace ends the run with a
        /// failure message.
        /// </summary>
        public string m_sCurrTreeName = "";
        /// <summary>
        /// 概率仿真的仿真时点；失效概率模式下也是底事件失效概率所对应的时刻（概率时点）。
        /// </summary>
        public double m_dTimePoint = 0.0;
        /// <summary>
        /// 寿命仿真中求故障率的时刻，不大于 0 时不求。
        /// </summary>
        public double m_dFalutRateTimePoint = -1.0;
        /// <summary>
        /// 0：底事件数据为失效概率；其它：故障率或寿命分布参数。
        /// </summary>
        public int m_nDataMode = 0;
        public int m_nFileIndex;

        private Constants.YtSimuType m_stSimuType;
        /// <summary>
        /// Changed only by the m_smSimuType setter. If the setter is never called, this stays false
        /// and probability simulation runs, whatever the enum's default value is.
        /// </summary>
        private bool m_bLifeTimeSimu = false;
        /// <summary>
        /// 仿真类型。未设置时为概率仿真。
        /// </summary>
        public Constants.YtSimuType m_smSimuType
        {
            get { return m_stSimuType; }
            set
            {
                m_stSimuType = value;
                m_bLifeTimeSimu = (value == Constants.YtSimuType.YTSIMUTOPEVENTHAPPENTIME);
            }
        }
        #endregion

        #region 结果
        /// <summary>
        /// Set true only when Simulate returned true and no cancel was requested.
        /// </summary>
        public bool m_bComplete = false;
        /// <summary>
        /// m_dFalutRateTimePoint 时刻的顶事件故障率。
        /// </summary>
        public double m_dFaultRate = 0.0;
        /// <summary>
        /// 中间事件名称 → 发生概率（double）。
        /// </summary>
        public Hashtable m_htMiddleEventProbList = new Hashtable();
        /// <summary>
        /// 中间事件名称 → 平均发生时间（double）。
        /// </summary>
        public Hashtable m_htMiddleEventHappenTimeList = new Hashtable();

        private double m_dTopEventProb = 0.0;
        private double m_dTopEventHappenTime = -1.0;
        /// <summary>
        /// Filled only by lifetime simulation, with one entry per trial; probability simulation
        /// leaves it untouched.
        /// </summary>
        private List<double> m_ltHappenTimeList = new List<double>();
        /// <summary>
        /// Filled only by probability simulation, with one entry per basic event in alEventList
        /// order.
        /// </summary>
        private List<YtEventSimuData> m_ltProbImpoRateList = new List<YtEventSimuData>();
        #endregion

        /// <summary>
        /// 寿命仿真时用作“无穷远”的时间点，使所有事件都在此之前发生。
        /// </summary>
        private const double YT_LIFE_TIME_POINT = 1.0e30;

        /// <summary>
        /// True only while RunSimulation is inside Simulate. It turns Stop and window-close into
        /// cancel requests instead of an immediate close.
        /// </summary>
        private bool m_bRunning = false;
        /// <summary>
        /// Never cleared once set. Each simulation loop polls it before every trial.
        /// </summary>
        private bool m_bCancelPending = false;
        /// <summary>
        /// Set by the validation failures and by any exception. RunSimulation shows it only when
        /// the run failed without a cancel.
        /// </summary>
        private string m_sFailInfo = "";

        private System.ComponentModel.IContainer components = null;
        private Label lblInfo;
        private ProgressBar pbSimulate;
        private Button btnStop;

        public MenteKaluoProcessForm()
        {
            InitializeComponent();
        }

        #region 结果读取
        public double GetTopEventProb()
        {
            return m_dTopEventProb;
        }

        /// <summary>
        /// 顶事件平均发生时间；没有一次仿真中顶事件发生时为 -1。
        /// </summary>
        public double GetTopEventHappenTime()
        {
            return m_dTopEventHappenTime;
        }

        /// <summary>
        /// 每次寿命仿真的顶事件发生时间；顶事件未发生的记为正无穷。
        /// </summary>
        public List<double> GetHappenTimeList()
        {
            return m_ltHappenTimeList;
        }

        /// <summary>
        /// 底事件的概率重要度、相对概率重要度、单元重要度和模式重要度；无法估计的项为 -1。
        /// </summary>
        public List<YtEventSimuData> GetProbImpoRateList()
        {
            return m_ltProbImpoRateList;
        }
        #endregion

        #region 窗体事件
        private void MenteKaluoProcessForm_Shown(object sender, EventArgs e)
        {
            pbSimulate.Minimum = 0;
            pbSimulate.Maximum = 100;
            lblInfo.Text = "开始仿真......";
            // 先让窗体画出来，再开始仿真。
            this.BeginInvoke(new MethodInvoker(this.RunSimulation));
        }

        private void RunSimulation()
        {
            m_bRunning = true;
            bool bDone = false;
            try
            {
                bDone = Simulate();
            }
            catch (Exception ex)
            {
                bDone = false;
                m_sFailInfo = "仿真出错：" + ex.Message;
            }
            m_bRunning = false;
            // A cancel that arrives during the last progress update still marks the run
            // incomplete, even though Simulate returned true.
            m_bComplete = bDone && !m_bCancelPending;
            // A user cancel closes silently; only real failures produce a message box.
            if (!m_bComplete && !m_bCancelPending && m_sFailInfo.Length > 0)
            {
                MessageBox.Show(m_sFailInfo);
            }
            // m_bRunning is already false here, so OnFormClosing lets this close through.
            this.Close();
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            // While running, Stop only raises the flag. The loop exits at the next trial, and
            // RunSimulation then closes the form.
            if (m_bRunning)
            {
                btnStop.Enabled = false;
                lblInfo.Text = "正在停止仿真......";
                m_bCancelPending = true;
            }
            else
            {
                this.Close();
            }
        }

        /// <summary>
        /// 仿真进行中关闭窗体时先停止仿真，仿真循环退出后再关闭。
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (m_bRunning)
            {
                // Turns a title-bar close into a stop request. RunSimulation's later Close
                // succeeds because m_bRunning has been reset by then.
                e.Cancel = true;
                btnStop.Enabled = false;
                m_bCancelPending = true;
                return;
            }
            base.OnFormClosing(e);
        }
        #endregion

        #region 仿真
        /// <summary>
        /// 仿真一次所用的 SimulateEventHappenOnce：在 dTimePoint 求状态；失效概率模式下底事件概率对应
        /// dProbTimePoint 时刻。
        /// </summary>
        private SimulateEventHappenOnce NewTrial(double dTimePoint, double dProbTimePoint)
        {
            // One instance is built per simulation run and reused for every trial, so its state
            // and time tables are re-read after each RunTrial.
            SimulateEventHappenOnce semk = new SimulateEventHappenOnce();
            semk.m_sCurrTreeName = m_sCurrTreeName;
            semk.m_dTimePoint = dTimePoint;
            semk.m_dProbTimePoint = dProbTimePoint;
            // A null spare-part table is replaced by an empty one, so the trial never receives
            // null.
            semk.m_htSparePartList = m_htSparePartList ?? new Hashtable();
            return semk;
        }

        /// <summary>
        /// 仿真一次：抽取底事件的发生时间并求顶事件状态（无法求得时为 -1）。底事件状态在
        /// semk.m_htEventStateList，发生时间在 semk.m_htEventHappenTimeList。
        /// </summary>
        private int RunTrial(SimulateEventHappenOnce semk, ref double dTopHappenTime)
        {
            dTopHappenTime = 0;
            // Only the value 1 selects the dynamic-gate path; every other value uses the static
            // path.
            if (m_nCutSetType == 1)
            {
                return semk.SimulateDynTreeByEventDrivern(ref dTopHappenTime);
            }
            return semk.SimulateStaticTreeByEventDrivernOnce(ref dTopHappenTime);
        }

        /// <summary>
        /// 以给定的底事件发生时间求时刻 dTimePoint 的各事件状态，并由工作空间求顶事件状态。
        /// htEventState 返回底事件状态；顶事件发生时 dTopHappenTime 为工作空间给出的发生时间。
        /// </summary>
        private int EvaluateTree(WorkspaceForm wf, ArrayList alEventList, Hashtable htOwnTime, double dTimePoint,
            Hashtable htEventState, Hashtable htHappenTime, ref double dTopHappenTime)
        {
            // The tables are owned by the caller and reused across calls, so they are cleared
            // first.
            htEventState.Clear();
            htHappenTime.Clear();
            foreach (BaseEvenData ev in alEventList)
            {
                string sName = ev.sWholeName;
                double t = Convert.ToDouble(htOwnTime[sName]);
                // For example, own times 3, 7 and +∞ at time point 5 give states 1, 0 and 0.
                int nState = (t <= dTimePoint) ? 1 : 0;
                htEventState[sName] = nState;
                htHappenTime[sName] = t;
            }
            dTopHappenTime = 0;
            Hashtable htSpare = m_htSparePartList ?? new Hashtable();
            // Middle-event states are read by the callers from wf.m_htEventStateList after this
            // call.
            return wf.GetTopEnventState(htEventState, htHappenTime, htSpare, dTimePoint, ref dTopHappenTime);
        }

        /// <summary>
        /// 按仿真类型仿真并统计结果，成功返回 true。
        /// </summary>
        private bool Simulate()
        {
            // Checks run in order: workspace, trial count, basic events. The first failure sets
            // m_sFailInfo and stops the run.
            WorkspaceForm wf = FormToolUtils.FormUtils.GetWorkspaceByTreeName(m_sCurrTreeName);
            if (wf == null)
            {
                m_sFailInfo = "没有找到故障树《" + m_sCurrTreeName + "》！";
                return false;
            }
            if (m_nSimulateCount <= 0)
            {
                m_sFailInfo = "仿真次数必须大于0！";
                return false;
            }
            ArrayList alEventList = wf.GetCurrFtaBaseEventArray();
            if (alEventList.Count == 0)
            {
                m_sFailInfo = "故障树中没有底事件，无法仿真！";
                return false;
            }
            List<string> ltMiddleEventNames = new List<string>();
            foreach (string sName in wf.GetMiddleEventList().Keys)
            {
                ltMiddleEventNames.Add(sName);
            }

            if (m_bLifeTimeSimu)
            {
                return SimulateLifeTime(wf, alEventList, ltMiddleEventNames);
            }
            return SimulateProb(wf, alEventList, ltMiddleEventNames);
        }

        /// <summary>
        /// 每完成约 1% 更新进度并处理界面消息（“停止”按钮在此时生效）。
        /// </summary>
        private void ReportSimuProgress(int i)
        {
            // Reports every max(1, count/100) trials and always on the last trial. For example,
            // 1000 trials report every 10, and 50 trials report every trial.
            int nStep = Math.Max(1, m_nSimulateCount / 100);
            if ((i + 1) % nStep == 0 || i + 1 == m_nSimulateCount)
            {
                // The long cast stops (i+1)*100 from overflowing int once the count passes about
                // 21 million.
                int nPercent = (int)((long)(i + 1) * 100 / m_nSimulateCount);
                pbSimulate.Value = Math.Max(0, Math.Min(100, nPercent));
                lblInfo.Text = "正在仿真：第" + (i + 1) + "次（共" + m_nSimulateCount + "次）......";
                // Pumping messages here is what lets Stop clicks and close requests run during the
                // loop.
                Application.DoEvents();
            }
        }

        /// <summary>
        /// 概率仿真：每次仿真在时间点求状态，统计顶事件、中间事件发生频率和底事件重要度。
        /// </summary>
        private bool SimulateProb(WorkspaceForm wf, ArrayList alEventList, List<string> ltMiddleEventNames)
        {
            // 失效概率模式的静态树没有时间点时，以 1 作为概率对应的时刻，状态即“随机数小于概率”。
            double dTimePoint = (m_dTimePoint > 0) ? m_dTimePoint : 1.0;
            int nEventCount = alEventList.Count;
            // In these counter names the first letter is the event's state and the second is the
            // top event's state. For example, anFT counts trials where the event did not occur but
            // the top event did.
            int[] anTT = new int[nEventCount];
            int[] anFT = new int[nEventCount];
            int[] anTF = new int[nEventCount];
            int[] anFF = new int[nEventCount];
            // 顶事件发生时的底事件状态组合（失效模式）及含各事件的组合数。
            bool bCountPattern = (m_nSimulateCount <= 1000000);
            HashSet<string> hsPatternList = new HashSet<string>();
            int[] anPatternCount = new int[nEventCount];
            Dictionary<string, int> dtMiddleCount = new Dictionary<string, int>();
            foreach (string sName in ltMiddleEventNames)
            {
                dtMiddleCount[sName] = 0;
            }

            // In this mode the state time and the probability time are the same point.
            SimulateEventHappenOnce semk = NewTrial(dTimePoint, dTimePoint);
            int nTopCount = 0;
            int nValidCount = 0;
            double dTopTimeSum = 0;
            int nTopTimeCount = 0;
            // A reused buffer holding one character per event in alEventList order, such as "TFT".
            char[] acPattern = new char[nEventCount];
            for (int i = 0; i < m_nSimulateCount; i++)
            {
                if (m_bCancelPending)
                {
                    return false;
                }
                double dTopTime = 0;
                // A result of -1 means the top state could not be found. Such a trial still counts
                // toward dN and is treated as the top event not occurring.
                int nTop = RunTrial(semk, ref dTopTime);
                Hashtable htEventState = semk.m_htEventStateList;
                if (nTop >= 0)
                {
                    nValidCount++;
                }
                bool bTop = (nTop == 1);
                if (bTop)
                {
                    nTopCount++;
                    // Only positive top times enter the average happen time.
                    if (dTopTime > 0)
                    {
                        dTopTimeSum += dTopTime;
                        nTopTimeCount++;
                    }
                }
                for (int j = 0; j < nEventCount; j++)
                {
                    BaseEvenData ev = (BaseEvenData)alEventList[j];
                    bool bEvent = (Convert.ToInt32(htEventState[ev.sWholeName]) == 1);
                    acPattern[j] = bEvent ? 'T' : 'F';
                    if (bEvent && bTop) anTT[j]++;
                    else if (!bEvent && bTop) anFT[j]++;
                    else if (bEvent) anTF[j]++;
                    else anFF[j]++;
                }
                if (bTop && bCountPattern)
                {
                    string sPattern = new string(acPattern);
                    // Add returns false for a pattern already seen, so each distinct pattern adds
                    // to anPatternCount once. For example, TTF, TTF and TFT give a set of 2 and
                    // counts [2, 1, 1].
                    if (hsPatternList.Add(sPattern))
                    {
                        for (int j = 0; j < nEventCount; j++)
                        {
                            if (acPattern[j] == 'T')
                            {
                                anPatternCount[j]++;
                            }
                        }
                    }
                }
                foreach (string sName in ltMiddleEventNames)
                {
                    // A middle event missing from the workspace table counts as not occurring in
                    // this trial.
                    if (wf.m_htEventStateList.ContainsKey(sName) && Convert.ToInt32(wf.m_htEventStateList[sName]) == 1)
                    {
                        dtMiddleCount[sName]++;
                    }
                }
                ReportSimuProgress(i);
            }

            // Fails only when every trial returned -1.
            if (nValidCount == 0)
            {
                m_sFailInfo = "无法求得顶事件的状态，请检查故障树模型！";
                return false;
            }

            double dN = m_nSimulateCount;
            // Frequencies divide by all trials, including those whose top state was -1.
            m_dTopEventProb = nTopCount / dN;
            m_dTopEventHappenTime = (nTopTimeCount > 0) ? dTopTimeSum / nTopTimeCount : -1.0;
            m_htMiddleEventProbList.Clear();
            foreach (string sName in ltMiddleEventNames)
            {
                m_htMiddleEventProbList.Add(sName, dtMiddleCount[sName] / dN);
            }

            m_ltProbImpoRateList.Clear();
            int nPatternTotal = hsPatternList.Count;
            for (int j = 0; j < nEventCount; j++)
            {
                BaseEvenData ev = (BaseEvenData)alEventList[j];
                YtEventSimuData simuData = new YtEventSimuData();
                simuData.sEventName = ev.sWholeName;
                // 概率重要度 = P(顶|事件发生) - P(顶|事件不发生)。
                double dProbImpo = -1;
                // Stays -1 when the event was in state 1 in every trial or in none. Example:
                // TT=30, TF=20, FT=10, FF=940 gives 30/50 - 10/950 ≈ 0.589.
                if (anTT[j] + anTF[j] > 0 && anFT[j] + anFF[j] > 0)
                {
                    dProbImpo = (double)anTT[j] / (anTT[j] + anTF[j]) - (double)anFT[j] / (anFT[j] + anFF[j]);
                }
                simuData.dProbImpoRateData = dProbImpo;
                // 相对概率重要度（关键重要度）= 概率重要度 × 事件概率 / 顶事件概率。
                double dRelProbImpo = -1;
                // The nTopCount check prevents division by a zero top probability. Continuing the
                // example: event probability 50/1000 = 0.05 and top probability 40/1000 = 0.04
                // give 0.589 × 0.05 / 0.04 ≈ 0.736; the unit importance is 30/40 = 0.75.
                if (dProbImpo != -1 && nTopCount > 0)
                {
                    double dEventProb = (anTT[j] + anTF[j]) / dN;
                    dRelProbImpo = dProbImpo * dEventProb / m_dTopEventProb;
                }
                simuData.dRelProbImpoRate = dRelProbImpo;
                // 单元重要度：顶事件发生时该底事件已发生的比例。
                simuData.dUnitProbImpoRate = (nTopCount > 0) ? (double)anTT[j] / nTopCount : -1;
                // 模式重要度：导致顶事件发生的各失效模式（底事件状态组合）中含该底事件的比例。
                simuData.dUnitPattenImpoRate = (bCountPattern && nPatternTotal > 0) ? (double)anPatternCount[j] / nPatternTotal : -1;
                m_ltProbImpoRateList.Add(simuData);
            }
            return true;
        }

        /// <summary>
        /// 寿命仿真：求每次仿真的顶事件及中间事件发生时间。
        /// 动态树由工作空间直接给出发生时间；静态树按底事件发生时间从早到晚逐个求状态，
        /// 事件第一次变为发生的时刻即其发生时间。
        /// </summary>
        private bool SimulateLifeTime(WorkspaceForm wf, ArrayList alEventList, List<string> ltMiddleEventNames)
        {
            // 失效概率模式下，底事件概率对应概率时点 m_dTimePoint。
            double dProbTimePoint = (m_dTimePoint > 0) ? m_dTimePoint : 1.0;
            bool bDynTree = (m_nCutSetType == 1);
            // Evaluating at the very large time point makes every sampled failure count as
            // occurred. Probability data still refers to dProbTimePoint.
            SimulateEventHappenOnce semk = NewTrial(YT_LIFE_TIME_POINT, dProbTimePoint);
            // These tables are reused by every EvaluateTree call in every trial.
            Hashtable htEventState = new Hashtable();
            Hashtable htHappenTime = new Hashtable();
            Dictionary<string, double> dtMiddleTimeSum = new Dictionary<string, double>();
            Dictionary<string, int> dtMiddleTimeCount = new Dictionary<string, int>();
            foreach (string sName in ltMiddleEventNames)
            {
                dtMiddleTimeSum[sName] = 0;
                dtMiddleTimeCount[sName] = 0;
            }
            m_ltHappenTimeList.Clear();
            double dTopTimeSum = 0;
            int nTopTimeCount = 0;

            for (int i = 0; i < m_nSimulateCount; i++)
            {
                if (m_bCancelPending)
                {
                    return false;
                }
                double dTime = 0;
                int nTop = RunTrial(semk, ref dTime);
                double dTopTime = double.PositiveInfinity;
                // Rebuilt each trial. It holds the first time each middle event was seen in state
                // 1.
                Dictionary<string, double> dtMiddleTime = new Dictionary<string, double>();

                if (bDynTree)
                {
                    if (nTop == 1)
                    {
                        // On the dynamic path the top time comes from RunTrial. If the top event
                        // did not occur, the time stays +∞.
                        dTopTime = dTime;
                    }
                    foreach (string sName in ltMiddleEventNames)
                    {
                        // A middle event is recorded only when it is in state 1 and has an entry
                        // in the time table.
                        if (wf.m_htEventStateList.ContainsKey(sName) && Convert.ToInt32(wf.m_htEventStateList[sName]) == 1
                            && wf.m_htEventHappenTimeList.ContainsKey(sName))
                        {
                            dtMiddleTime[sName] = Convert.ToDouble(wf.m_htEventHappenTimeList[sName]);
                        }
                    }
                }
                else
                {
                    // 本次仿真中发生的底事件按发生时间从早到晚逐个求状态，未发生的记为正无穷。
                    Hashtable htOwnTime = new Hashtable();
                    List<double> ltTimes = new List<double>();
                    foreach (BaseEvenData ev in alEventList)
                    {
                        // Reads this trial's states and times from semk. Events that did not occur
                        // get +∞, so EvaluateTree never turns them on.
                        double t = (Convert.ToInt32(semk.m_htEventStateList[ev.sWholeName]) == 1)
                            ? Convert.ToDouble(semk.m_htEventHappenTimeList[ev.sWholeName]) : double.PositiveInfinity;
                        htOwnTime[ev.sWholeName] = t;
                        // Only distinct finite times are kept, so simultaneous failures are
                        // evaluated once.
                        if (!double.IsPositiveInfinity(t) && !ltTimes.Contains(t))
                        {
                            ltTimes.Add(t);
                        }
                    }
                    // For example, base times A=5, B=2, C=+∞ are evaluated at 2 and then at 5. If
                    // the top event first appears at 5, its time is 5, and each middle event takes
                    // the first t at which it was 1.
                    ltTimes.Sort();
                    foreach (double t in ltTimes)
                    {
                        // The top time is taken as the sorted t, not from the time the workspace
                        // returns through dTime.
                        nTop = EvaluateTree(wf, alEventList, htOwnTime, t, htEventState, htHappenTime, ref dTime);
                        foreach (string sName in ltMiddleEventNames)
                        {
                            if (!dtMiddleTime.ContainsKey(sName) && wf.m_htEventStateList.ContainsKey(sName)
                                && Convert.ToInt32(wf.m_htEventStateList[sName]) == 1)
                            {
                                dtMiddleTime[sName] = t;
                            }
                        }
                        if (nTop == 1)
                        {
                            dTopTime = t;
                            // Stopping at the top event means middle events that would only occur
                            // later are not recorded in this trial.
                            break;
                        }
                    }
                }

                // Exactly one entry per trial, with +∞ when the top event never occurred.
                // GetFaultRateAt depends on this.
                m_ltHappenTimeList.Add(dTopTime);
                if (!double.IsPositiveInfinity(dTopTime))
                {
                    dTopTimeSum += dTopTime;
                    nTopTimeCount++;
                }
                foreach (KeyValuePair<string, double> kv in dtMiddleTime)
                {
                    dtMiddleTimeSum[kv.Key] += kv.Value;
                    dtMiddleTimeCount[kv.Key]++;
                }
                ReportSimuProgress(i);
            }

            // Fails when the top event never occurred in any trial.
            if (nTopTimeCount == 0)
            {
                m_sFailInfo = "仿真中顶事件没有发生，无法求得发生时间，请检查故障树模型与数据！";
                return false;
            }
            m_dTopEventHappenTime = dTopTimeSum / nTopTimeCount;
            // The probability is the fraction of trials with a finite top time.
            m_dTopEventProb = (double)nTopTimeCount / m_nSimulateCount;

            m_htMiddleEventHappenTimeList.Clear();
            foreach (string sName in ltMiddleEventNames)
            {
                // Middle events that never occurred are left out of the table rather than stored
                // as zero.
                if (dtMiddleTimeCount[sName] > 0)
                {
                    m_htMiddleEventHappenTimeList.Add(sName, dtMiddleTimeSum[sName] / dtMiddleTimeCount[sName]);
                }
            }

            // The fault rate is computed only for a positive time point; otherwise m_dFaultRate
            // keeps its current value.
            if (m_dFalutRateTimePoint > 0)
            {
                m_dFaultRate = GetFaultRateAt(m_dFalutRateTimePoint);
            }
            return true;
        }

        /// <summary>
        /// 由寿命样本估计时刻 t 的故障率：λ(t) ≈ [t, t+Δt] 内失效数 / (t 时刻仍正常的数 × Δt)，
        /// Δt 取 t 与平均发生时间中较大者的 1/20。t 时刻已无正常样本时返回 0。
        /// </summary>
        private double GetFaultRateAt(double t)
        {
            // Example: t=100 and a mean of 60 give Δ=5. Samples 90, 102, 104, 200 and +∞ give 4
            // survivors and 2 failures, so the result is 2/(4×5) = 0.1.
            double dDelta = Math.Max(t, m_dTopEventHappenTime) / 20.0;
            int nSurvive = 0;
            int nFail = 0;
            foreach (double dTime in m_ltHappenTimeList)
            {
                if (dTime > t)
                {
                    nSurvive++;
                    if (dTime <= t + dDelta)
                    {
                        nFail++;
                    }
                }
            }
            // Guards both divisions. A zero or negative Δ happens only when t and the mean time
            // are both zero or below.
            if (nSurvive == 0 || dDelta <= 0)
            {
                return 0.0;
            }
            // nFail is an int, but the denominator is a double, so the division yields a double.
            return nFail / (nSurvive * dDelta);
        }
        #endregion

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
            this.lblInfo = new System.Windows.Forms.Label();
            this.pbSimulate = new System.Windows.Forms.ProgressBar();
            this.btnStop = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // lblInfo
            this.lblInfo.AutoSize = true;
            this.lblInfo.Location = new System.Drawing.Point(14, 16);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.TabIndex = 0;
            // pbSimulate
            this.pbSimulate.Location = new System.Drawing.Point(14, 40);
            this.pbSimulate.Name = "pbSimulate";
            this.pbSimulate.Size = new System.Drawing.Size(340, 20);
            this.pbSimulate.TabIndex = 1;
            // btnStop
            this.btnStop.Location = new System.Drawing.Point(279, 72);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(75, 23);
            this.btnStop.TabIndex = 2;
            this.btnStop.Text = "停止";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // MenteKaluoProcessForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(368, 106);
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.pbSimulate);
            this.Controls.Add(this.lblInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MenteKaluoProcessForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "蒙特卡罗仿真";
            this.Shown += new System.EventHandler(this.MenteKaluoProcessForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
