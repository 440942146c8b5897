/*
 * Runs the selected fault tree analyses in a fixed order when the form is first shown. The order
 * is the cut set step, then the analytic probability step (only when m_nServiceType is 1), then
 * the probability and lifetime simulations, each through its own modal progress dialog. Results
 * from each dialog are copied into private fields, mostly as formatted strings, so that
 * ShowResultReport can later pass them all to a ResultForm. A failed step stops the sequence, logs
 * the failure and enables the Close button; success sets m_bComplete and closes the form, showing
 * the report first in self-service mode. The workspace's flow graph is normalized before the
 * simulations and restored afterwards, even if one of them fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Alrerel.Graph;
using pledit.CommonUse;

namespace pledit.CaseForm
{
    /// <summary>
    /// 自助服务 / 综合分析的执行窗体。打开后对当前激活的故障树依次执行 ServiceFrom 中选定的分析：
    /// 最小割集（ParseTreeProcessForm、AttrAnlyProcessForm）、结构重要度（StructImpoCompProcForm）、
    /// 顶事件与中间事件概率和概率重要度（ParseTreeProcessForm 模式 1）、概率仿真与寿命仿真
    /// （MenteKaluoProcessForm），每一步在其自己的进度窗体中完成，本窗体记录过程。
    /// 全部完成后 m_bComplete 为 true。自助服务（m_nAnlyProcStyle 为 0）在结束时自行显示报告；
    /// 综合分析（1）由调用方调用 ShowResultReport。
    /// 自助服务是收费服务，这里不办理付费：报告以未付费的预览方式显示（ResultForm 遮盖部分结果）。
    /// </summary>
    public class SelfServiceProcessForm : Form
    {
        #region 调用方设置的分析内容
        /// <summary>
        /// 1：可进行全部分析；2、3：模型缺少数据或含非指数分布，只能求割集和结构重要度。
        /// </summary>
        public int m_nServiceType = 0;
        /// <summary>
        /// Number of runs for the probability simulation; 0 skips that step even if its result
        /// flags are set.
        /// </summary>
        public int m_nSimuProbCount = 0;
        /// <summary>
        /// Number of runs for the lifetime simulation; 0 skips it regardless of the lifetime flags.
        /// </summary>
        public int m_nSimuMTBFCount = 0;
        /// <summary>
        /// Together with the next five flags, this selects which analytic results are computed and
        /// reported; m_bExtractMinCutSet or m_bComputeStrcutImpo triggers the cut set step, and the
        /// others trigger the probability step.
        /// </summary>
        public bool m_bIfComputeTopProb = false;
        public bool m_bExtractMinCutSet = false;
        public bool m_bComputeStrcutImpo = false;
        public bool m_bGetProbRate = false;
        public bool m_bGetRelProbRate = false;
        public bool m_bComputeMiddleEventProb = false;
        /// <summary>
        /// 故障率模式或动态树计算概率的时间点；失效概率模式下也是寿命仿真的概率时点。
        /// </summary>
        public double m_dTimePoint = -1.0;
        /// <summary>
        /// The six probability-simulation flags from here to m_bSimuPatternImpoRate decide whether
        /// that simulation runs at all, and the four lifetime flags decide the lifetime simulation.
        /// </summary>
        public bool m_bSimuTopEventProb = false;
        public bool m_bSimuMiddleEventProb = false;
        public bool m_bSimuProbImpoRate = false;
        public bool m_bSimuRelProbImpoRate = false;
        public bool m_bSimuUnitImpoRate = false;
        public bool m_bSimuPatternImpoRate = false;
        public bool m_bSimuMTBF = false;
        public bool m_bSimuCurve = false;
        public bool m_bSimuSystemFaultRate = false;
        /// <summary>
        /// Passed to the lifetime simulation only when it is positive and m_bSimuSystemFaultRate is
        /// set; the report receives it unchanged.
        /// </summary>
        public double m_dFaultRateTimePoint = -1.0;
        public bool m_bSimuMiddleEventMTBF = false;
        /// <summary>
        /// 1 表示动态树模型。
        /// </summary>
        public int m_nModelType = 0;
        public int m_nDataMode = 0;
        public int m_nFileIndex = 0;
        /// <summary>
        /// Selects cut set type 1 and the workspace's spare part list for the simulations, and is
        /// passed to the analytic computation; the cut set step instead uses the type that its
        /// parse dialog reports.
        /// </summary>
        public bool m_bIfDynTree = false;
        /// <summary>
        /// This field and the next appear only in the model summary line of the log.
        /// </summary>
        public bool m_bHaveGateNotAndOr = false;
        public int m_nMultiCaseEventAppearCount = 0;
        /// <summary>
        /// 产品状态（1 正式版），综合分析时决定报告是否完整显示。
        /// </summary>
        public int m_nState = 0;
        /// <summary>
        /// 0：自助服务；1：综合分析。
        /// </summary>
        public int m_nAnlyProcStyle = 0;
        #endregion

        /// <summary>
        /// Set by RunAnalysis when the form is shown; stays false if any step fails.
        /// </summary>
        public bool m_bComplete = false;

        private int m_nBottomEventCount = 0;
        private int m_nDynLogicGateCount = 0;
        /// <summary>
        /// Replaced in RunAnalysis by the workspace's own table before any step runs, so the
        /// dialogs never receive this initial empty table.
        /// </summary>
        private Hashtable m_htCurrWsFdepTable = new Hashtable();

        #region 分析结果
        /// <summary>
        /// The tree name and top event name are taken from the workspace at the start of
        /// RunAnalysis and reused by every step and by the report.
        /// </summary>
        private string m_sTreeName = "";
        private string m_sTopEventName = "";
        private bool m_bStaDynTree = false;
        private Hashtable m_htMiddleEventNameList = new Hashtable();
        private Hashtable m_htCondensedSonTreeProbList = new Hashtable();
        private List<YtCutSetData> m_ltAllCutsetDataList = new List<YtCutSetData>();
        private Hashtable m_htStructImpoList = new Hashtable();
        private Hashtable m_htStruEventSeqList = new Hashtable();
        /// <summary>
        /// Analytic results are kept as formatted strings, except the middle event probabilities,
        /// which are stored as doubles.
        /// </summary>
        private string m_sTopEventProbStr = "";
        private Hashtable m_htMiddleEventProbList = new Hashtable();
        private Hashtable m_htProbImpoList = new Hashtable();
        private Hashtable m_htRelProbImpoList = new Hashtable();
        private string m_sSimuTopEventProbStr = "";
        private Hashtable m_htSimuMiddleEventProbList = new Hashtable();
        private Hashtable m_htSimuProbImpoList = new Hashtable();
        private Hashtable m_htSimuRelProbImpoList = new Hashtable();
        private Hashtable m_htSimuUnitImpoList = new Hashtable();
        private Hashtable m_htSimuPatternImpoList = new Hashtable();
        /// <summary>
        /// Stays empty unless m_bSimuMTBF is set, but ShowResultReport passes it on either way.
        /// </summary>
        private string m_sSimuTopEventMTBFStr = "";
        private List<double> m_ltSampleProbList = new List<double>();
        /// <summary>
        /// Spacing of the unreliability curve's points on the time axis; it stays 0 until the curve
        /// is simulated.
        /// </summary>
        private double m_dXUnitSpace = 0.0;
        /// <summary>
        /// Stays -1 unless the system fault rate is simulated.
        /// </summary>
        private double m_dSystemFaultRate = -1;
        private Hashtable m_htSimuMiddleEventHappenTimeList = new Hashtable();
        #endregion

        private System.ComponentModel.IContainer components = null;
        private TextBox txInfo;
        private Button btnClose;

        public SelfServiceProcessForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 模型的底事件个数（由 ServiceFrom 统计）。
        /// </summary>
        public void SetBottomEventCount(int nCount)
        {
            // Stored only for the log summary line and the report; no analysis step reads it.
            m_nBottomEventCount = nCount;
        }

        /// <summary>
        /// 模型的动态门个数（由 ServiceFrom 统计）。
        /// </summary>
        public void SetDynLogicGateCount(int nCount)
        {
            m_nDynLogicGateCount = nCount;
        }

        /// <summary>
        /// Each message ends with CRLF, so every entry starts on its own line of the multiline box.
        /// </summary>
        private void AddInfo(string sInfo)
        {
            txInfo.AppendText(sInfo + "\r\n");
        }

        /// <summary>
        /// 记录一步完成。自助服务（m_nAnlyProcStyle 为 0）未付费，与预览报告一样不显示计算结果，只说明该步完成。
        /// </summary>
        private void AddStepDoneInfo(string sStep, string sResult)
        {
            // For example, AddStepDoneInfo("定量计算完成", "顶事件发生概率：0.1") logs "定量计算完成。" in self-service
            // mode and "定量计算完成，顶事件发生概率：0.1" in comprehensive mode.
            AddInfo(m_nAnlyProcStyle == 0 ? sStep + "。" : sStep + "，" + sResult);
        }

        private static string GetSimuValueStr(double dValue)
        {
            // A simulated value of exactly -1 is shown as "数据不足" instead of as a number.
            if (dValue == -1)
            {
                return "数据不足";
            }
            return StrOper.GetNormalizedValStr(dValue);
        }

        #region 各项分析
        /// <summary>
        /// 求最小割集（割序集）及结构重要度。
        /// </summary>
        private bool AnalyseCutSet(WorkspaceForm wf)
        {
            AddInfo("开始求取最小割集......");
            // The parse runs whenever this method is called, even if only structural importance is
            // wanted, because both later dialogs take its cut sets and level lists.
            ParseTreeProcessForm parseForm = new ParseTreeProcessForm();
            parseForm.m_htCurrWsFdepTable = m_htCurrWsFdepTable;
            parseForm.m_wfCurrSpace = wf;
            parseForm.m_bGetAcutalCutSet = true;
            parseForm.ShowDialog();
            if (!parseForm.m_bComplete)
            {
                AddInfo("最小割集求取失败！");
                return false;
            }
            Hashtable htMinCurSet = parseForm.m_htCutSetList;
            m_bStaDynTree = parseForm.m_bIfStaticDynTree;
            m_htCondensedSonTreeProbList = parseForm.m_htCondensedEventNodeProbList;
            // Takes the dynamic-tree flag from the parse result rather than from m_bIfDynTree, and
            // uses it for both follow-up dialogs.
            int nCutSetType = parseForm.m_bIfDynTree ? 1 : 0;

            if (m_bExtractMinCutSet)
            {
                AttrAnlyProcessForm attrForm = new AttrAnlyProcessForm();
                attrForm.m_nFileIndex = m_nFileIndex;
                attrForm.m_htMinCurSet = htMinCurSet;
                attrForm.m_nCutSetType = nCutSetType;
                attrForm.m_htSparePartList = parseForm.m_htSparePartList;
                attrForm.m_nDataMode = m_nDataMode;
                attrForm.m_htCondensedEventNodeProbList = parseForm.m_htCondensedEventNodeProbList;
                attrForm.m_bIfStaDynTree = parseForm.m_bIfStaticDynTree;
                attrForm.m_apnsWholeLevelCutSetList = parseForm.m_apnsWholeLevelCutSetList;
                attrForm.m_bHaveMiddleEventInCutSet = parseForm.m_bHaveMiddleEventInCutSet;
                attrForm.ShowDialog();
                if (!attrForm.m_bComplete)
                {
                    AddInfo("最小割集整理失败！");
                    return false;
                }
                // Stored only when extraction is selected; otherwise the report receives the empty
                // list created with the form.
                m_ltAllCutsetDataList = attrForm.m_ltAllCutsetDataList;
                AddInfo("最小割集求取完成，共" + m_ltAllCutsetDataList.Count + "个。");
            }

            if (m_bComputeStrcutImpo)
            {
                AddInfo("开始计算结构重要度......");
                StructImpoCompProcForm structForm = new StructImpoCompProcForm();
                structForm.m_htMinCurSet = htMinCurSet;
                structForm.m_nCutSetType = nCutSetType;
                structForm.m_nDataMode = m_nDataMode;
                structForm.m_nFileIndex = m_nFileIndex;
                structForm.m_bHaveMiddleEventInCutSet = parseForm.m_bHaveMiddleEventInCutSet;
                structForm.m_apnsWholeLevelCutSetList = parseForm.m_apnsWholeLevelCutSetList;
                structForm.ShowDialog();
                if (!structForm.m_bComplete)
                {
                    AddInfo("结构重要度计算失败！");
                    return false;
                }
                m_htStructImpoList = structForm.m_htStructImpoList;
                m_htStruEventSeqList = structForm.m_htStruEventSeqList;
                AddInfo("结构重要度计算完成。");
            }
            return true;
        }

        /// <summary>
        /// 计算顶事件概率、中间事件概率和概率重要度。
        /// </summary>
        private bool AnalyseProb(WorkspaceForm wf)
        {
            AddInfo("开始定量计算......");
            // When neither importance is wanted, m_bComputeProbOnly is set, and the importance
            // tables below keep whatever they held before.
            bool bNeedImpo = m_bGetProbRate || m_bGetRelProbRate;
            if (m_htCurrWsFdepTable != null)
            {
                wf.m_htFdepTable = m_htCurrWsFdepTable;
            }
            ParseTreeProcessForm computeForm = new ParseTreeProcessForm();
            computeForm.m_wfCurrSpace = wf;
            computeForm.m_nMode = 1;
            computeForm.m_bIfDynTree = m_bIfDynTree;
            computeForm.m_nDataMode = m_nDataMode;
            computeForm.m_dTimePoint = m_dTimePoint;
            computeForm.m_htCurrWsFdepTable = m_htCurrWsFdepTable;
            computeForm.m_bComputeProbOnly = !bNeedImpo;
            computeForm.ShowDialog();
            if (!computeForm.m_bComplete)
            {
                AddInfo("定量计算失败！");
                return false;
            }
            m_sTopEventProbStr = StrOper.GetNormalizedValStr(computeForm.m_dTopEvnetProp);
            m_htMiddleEventProbList = new Hashtable();
            foreach (string sName in wf.m_htMiddleEventProbList.Keys)
            {
                // Keeps only names found in the tree's middle event list and drops the top event,
                // so other names the computation records are not reported.
                if (sName != m_sTopEventName && m_htMiddleEventNameList.ContainsKey(sName))
                {
                    m_htMiddleEventProbList.Add(sName, Convert.ToDouble(wf.m_htMiddleEventProbList[sName]));
                }
            }
            if (bNeedImpo)
            {
                m_htProbImpoList = new Hashtable();
                m_htRelProbImpoList = new Hashtable();
                foreach (string sName in computeForm.m_htProbImpoRateList.Keys)
                {
                    m_htProbImpoList.Add(sName, StrOper.GetNormalizedValStr(computeForm.m_htProbImpoRateList[sName]));
                    // A missing relative importance is stored as an empty string, so both tables
                    // end up with the same keys.
                    string sRel = "";
                    if (computeForm.m_htRelProbImpoRateList.ContainsKey(sName))
                    {
                        sRel = StrOper.GetNormalizedValStr(computeForm.m_htRelProbImpoRateList[sName]);
                    }
                    m_htRelProbImpoList.Add(sName, sRel);
                }
            }
            AddStepDoneInfo("定量计算完成", "顶事件发生概率：" + m_sTopEventProbStr);
            return true;
        }

        /// <summary>
        /// 对当前故障树做 nCount 次仿真的进度窗（概率仿真与寿命仿真共用的设置）。
        /// </summary>
        private MenteKaluoProcessForm NewSimuForm(WorkspaceForm wf, int nCount)
        {
            MenteKaluoProcessForm simuForm = new MenteKaluoProcessForm();
            // These settings are shared by both simulations; the callers add the simulation type
            // and the fault rate time point where needed.
            simuForm.m_nCutSetType = m_bIfDynTree ? 1 : 0;
            simuForm.m_nSimulateCount = nCount;
            simuForm.m_htSparePartList = m_bIfDynTree ? wf.GetSparePartInfoForActiveTree() : new Hashtable();
            simuForm.m_sCurrTreeName = m_sTreeName;
            // A time point that is not positive is not passed, so the dialog keeps its own value.
            if (m_dTimePoint > 0)
            {
                simuForm.m_dTimePoint = m_dTimePoint;
            }
            simuForm.m_nDataMode = m_nDataMode;
            simuForm.m_nFileIndex = m_nFileIndex;
            return simuForm;
        }

        /// <summary>
        /// 概率仿真：顶事件、中间事件发生概率及各项重要度。
        /// </summary>
        private bool SimulateProb(WorkspaceForm wf)
        {
            AddInfo("开始概率仿真（" + m_nSimuProbCount + "次）......");
            MenteKaluoProcessForm simuForm = NewSimuForm(wf, m_nSimuProbCount);
            simuForm.ShowDialog();
            if (!simuForm.m_bComplete)
            {
                AddInfo("概率仿真失败！");
                return false;
            }
            double dProb = simuForm.GetTopEventProb();
            m_sSimuTopEventProbStr = StrOper.GetNormalizedValStr(dProb);
            m_htSimuMiddleEventProbList = simuForm.m_htMiddleEventProbList;
            m_htSimuProbImpoList = new Hashtable();
            m_htSimuRelProbImpoList = new Hashtable();
            m_htSimuUnitImpoList = new Hashtable();
            m_htSimuPatternImpoList = new Hashtable();
            foreach (YtEventSimuData simuData in simuForm.GetProbImpoRateList())
            {
                // Only the first entry for each event name is kept; later duplicates are skipped,
                // so the Hashtable Add calls below do not throw.
                if (m_htSimuProbImpoList.ContainsKey(simuData.sEventName))
                {
                    continue;
                }
                m_htSimuProbImpoList.Add(simuData.sEventName, GetSimuValueStr(simuData.dProbImpoRateData));
                m_htSimuRelProbImpoList.Add(simuData.sEventName, GetSimuValueStr(simuData.dRelProbImpoRate));
                m_htSimuUnitImpoList.Add(simuData.sEventName, GetSimuValueStr(simuData.dUnitProbImpoRate));
                m_htSimuPatternImpoList.Add(simuData.sEventName, GetSimuValueStr(simuData.dUnitPattenImpoRate));
            }
            AddStepDoneInfo("概率仿真完成", "顶事件发生概率：" + m_sSimuTopEventProbStr);
            return true;
        }

        /// <summary>
        /// 寿命仿真：顶事件发生时间、不可靠度曲线、故障率及中间事件发生时间。
        /// </summary>
        private bool SimulateLifeTime(WorkspaceForm wf)
        {
            AddInfo("开始寿命仿真（" + m_nSimuMTBFCount + "次）......");
            MenteKaluoProcessForm simuForm = NewSimuForm(wf, m_nSimuMTBFCount);
            if (m_bSimuSystemFaultRate && m_dFaultRateTimePoint > 0)
            {
                simuForm.m_dFalutRateTimePoint = m_dFaultRateTimePoint;
            }
            simuForm.m_smSimuType = Constants.YtSimuType.YTSIMUTOPEVENTHAPPENTIME;
            simuForm.ShowDialog();
            if (!simuForm.m_bComplete)
            {
                AddInfo("寿命仿真失败！");
                return false;
            }
            // Read on every lifetime run, because the curve spacing and the log message use it
            // even when the MTBF itself is not reported.
            double dMTTF = simuForm.GetTopEventHappenTime();
            if (m_bSimuMTBF)
            {
                m_sSimuTopEventMTBFStr = StrOper.GetNormalizedValStr(dMTTF);
            }
            if (m_bSimuCurve)
            {
                // 与无故障时间仿真相同：10 个点覆盖约两倍平均发生时间，纵坐标为累计失效比例（不可靠度）。
                int nPointCount = 10;
                // Example: a mean time of 5 is not above 10, so the spacing is 5 × 2 / 10 = 1,
                // giving ten points one unit apart; a mean above 10 uses
                // SimuLifeTimeForm.GetXUnitSpan instead.
                m_dXUnitSpace = dMTTF > nPointCount ? SimuLifeTimeForm.GetXUnitSpan(dMTTF, nPointCount) : dMTTF * 2 / nPointCount;
                m_ltSampleProbList = SimuLifeTimeForm.GetSampleProbList(simuForm.GetHappenTimeList(), m_dXUnitSpace, nPointCount);
            }
            if (m_bSimuSystemFaultRate)
            {
                m_dSystemFaultRate = simuForm.m_dFaultRate;
            }
            // Copied on every successful run, whether or not middle event times were selected.
            m_htSimuMiddleEventHappenTimeList = simuForm.m_htMiddleEventHappenTimeList;
            AddStepDoneInfo("寿命仿真完成", "顶事件平均发生时间：" + StrOper.GetNormalizedValStr(dMTTF));
            return true;
        }
        #endregion

        /// <summary>
        /// 按选定内容依次分析，全部成功时返回 true。
        /// </summary>
        private bool RunAnalysis()
        {
            // The model is whichever tree is active in the project when the form is shown; a tree
            // with no nodes is rejected along with a missing workspace.
            WorkspaceForm wf = FormToolUtils.FormUtils.GetWorkspaceByTreeName(ProjectInfo.Instance.m_sCurrActivedTreeName);
            if (wf == null || wf.WorkspaceCaseFlow.Nodes.Count == 0)
            {
                AddInfo("没有激活的故障树模型！");
                return false;
            }
            m_sTreeName = wf.Text;
            // The first node of the workspace flow is taken as the top event.
            m_sTopEventName = wf.WorkspaceCaseFlow.Nodes[0].Text;
            m_bStaDynTree = wf.m_bIfStaticDynTree;
            m_htMiddleEventNameList = wf.GetMiddleEventList();
            m_htCurrWsFdepTable = wf.m_htFdepTable;  //当前树的函数表，ServiceFrom 检查模型时已建立

            AddInfo("模型：" + m_sTreeName + "，顶事件：" + m_sTopEventName);
            AddInfo((m_nModelType == 1 ? "动态故障树" : "静态故障树") + "：底事件" + m_nBottomEventCount + "个，动态门" + m_nDynLogicGateCount
                + "个，重复事件出现" + m_nMultiCaseEventAppearCount + "次" + (m_bHaveGateNotAndOr ? "，含与门、或门以外的逻辑门。" : "。"));

            // Skipping this step leaves the cut set and structural importance fields empty for the
            // report.
            if (m_bExtractMinCutSet || m_bComputeStrcutImpo)
            {
                if (!AnalyseCutSet(wf))
                {
                    return false;
                }
            }
            if (m_nServiceType != 1)
            {
                // 模型缺少定量数据，只能进行上面的分析。
                return true;
            }
            if (m_bIfComputeTopProb || m_bComputeMiddleEventProb || m_bGetProbRate || m_bGetRelProbRate)
            {
                if (!AnalyseProb(wf))
                {
                    return false;
                }
            }

            // A simulation runs only when its run count is positive and at least one of its
            // results is selected.
            bool bSimuProb = m_nSimuProbCount > 0 && (m_bSimuTopEventProb || m_bSimuMiddleEventProb || m_bSimuProbImpoRate
                || m_bSimuRelProbImpoRate || m_bSimuUnitImpoRate || m_bSimuPatternImpoRate);
            bool bSimuLife = m_nSimuMTBFCount > 0 && (m_bSimuMTBF || m_bSimuCurve || m_bSimuSystemFaultRate || m_bSimuMiddleEventMTBF);
            if (bSimuProb || bSimuLife)
            {
                // 与主窗体的仿真相同：仿真前规整流图，仿真后恢复。
                bool bNeedKeepCurrFlowGraph = wf.NormalizeCurrFlowGraph();
                bool bOk = true;
                if (bSimuProb)
                {
                    bOk = SimulateProb(wf);
                }
                if (bOk && bSimuLife)
                {
                    bOk = SimulateLifeTime(wf);
                }
                if (bNeedKeepCurrFlowGraph)
                {
                    wf.RetrunToOriginCurrFlowGraph();
                }
                if (!bOk)
                {
                    return false;
                }
            }
            return true;
        }

        private void SelfServiceProcessForm_Shown(object sender, EventArgs e)
        {
            // Repaints the log box before the analysis blocks the UI thread; each step then runs
            // as a nested modal dialog from inside this handler.
            this.Refresh();
            m_bComplete = RunAnalysis();
            if (m_bComplete)
            {
                AddInfo("分析完成。");
                if (m_nAnlyProcStyle == 0)
                {
                    // 自助服务：未付费，报告以预览方式显示。
                    ShowResultReport();
                }
                this.Close();
            }
            else
            {
                AddInfo("分析未完成。");
                // The Close button starts disabled and is enabled only here, so after a failure
                // the user can read the log and then close the form.
                btnClose.Enabled = true;
            }
        }

        /// <summary>
        /// 显示分析报告。综合分析时正式版显示完整报告，试用版为预览；自助服务未付费，为预览。
        /// </summary>
        public void ShowResultReport()
        {
            ResultForm resultForm = new ResultForm();
            resultForm.m_nAnlyProcStyle = m_nAnlyProcStyle;
            resultForm.m_nState = m_nState;
            // 0：未付费（没有服务提取码），ResultForm 以预览方式显示。
            resultForm.m_nResultStyle = 0;
            resultForm.m_sPrjName = ProjectInfo.Instance.solutionName;
            resultForm.m_sFtaModelName = m_sTreeName;
            resultForm.m_sTopEventName = m_sTopEventName;
            resultForm.m_nDataMode = m_nDataMode;
            resultForm.m_bIfDynTree = m_bIfDynTree;
            resultForm.m_bStaDynTree = m_bStaDynTree;
            resultForm.m_nBottomEventCount = m_nBottomEventCount;
            resultForm.m_htMiddleEvetnList = m_htMiddleEventNameList;
            resultForm.m_htCondensedSonTreeProbList = m_htCondensedSonTreeProbList;

            resultForm.m_bExtractMinCutSet = m_bExtractMinCutSet;
            resultForm.SetAllCutsetDataList(m_ltAllCutsetDataList);

            resultForm.m_bComputeStrcutImpo = m_bComputeStrcutImpo;
            resultForm.SetStructImpoList(m_htStructImpoList);
            resultForm.m_htStruEventSeqList = m_htStruEventSeqList;

            resultForm.m_bComputeTopEventProb = m_bIfComputeTopProb;
            resultForm.SetTopProbStr(m_sTopEventProbStr);
            resultForm.m_bComputeMiddleEventProb = m_bComputeMiddleEventProb;
            resultForm.m_htMiddleEventProbList = m_htMiddleEventProbList;
            resultForm.m_bGetProbRate = m_bGetProbRate;
            resultForm.m_bGetRelProbRate = m_bGetRelProbRate;
            resultForm.SetProbImpoList(m_htProbImpoList);
            resultForm.SetRelProbImpoList(m_htRelProbImpoList);

            bool bSimuProb = m_bSimuTopEventProb || m_bSimuMiddleEventProb || m_bSimuProbImpoRate
                || m_bSimuRelProbImpoRate || m_bSimuUnitImpoRate || m_bSimuPatternImpoRate;
            // The run count is passed as 0 when no probability-simulation result was selected,
            // while the result flags and tables are passed regardless.
            resultForm.m_nSimuProbCount = bSimuProb ? m_nSimuProbCount : 0;
            resultForm.m_bSimuTopEventProb = m_bSimuTopEventProb;
            // The simulated top event probability string is handed over only when that result was
            // selected.
            if (m_bSimuTopEventProb)
            {
                resultForm.SetSimuTopEventProbStr(m_sSimuTopEventProbStr);
            }
            resultForm.m_bSimuMiddleEventProb = m_bSimuMiddleEventProb;
            resultForm.m_htSimuMiddleEventProbList = m_htSimuMiddleEventProbList;
            resultForm.m_bSimuProbImpoRate = m_bSimuProbImpoRate;
            resultForm.m_bSimuRelProbImpoRate = m_bSimuRelProbImpoRate;
            resultForm.SetSimuProbImpoList(m_htSimuProbImpoList);
            resultForm.SetSimuRelProbImpoList(m_htSimuRelProbImpoList);
            resultForm.m_bSimuUnitImpoRate = m_bSimuUnitImpoRate;
            resultForm.m_bSimuPatternImpoRate = m_bSimuPatternImpoRate;
            resultForm.SetSimuUnitImpoRateList(m_htSimuUnitImpoList);
            resultForm.SetSimuPatternImpoRateList(m_htSimuPatternImpoList);

            bool bSimuLife = m_bSimuMTBF || m_bSimuCurve || m_bSimuSystemFaultRate || m_bSimuMiddleEventMTBF;
            // The lifetime simulation count follows the same rule, based on the four lifetime
            // flags.
            resultForm.m_nSimuMTBFCount = bSimuLife ? m_nSimuMTBFCount : 0;
            resultForm.SetSimuTopEventMTBFStr(m_sSimuTopEventMTBFStr);
            resultForm.m_bSimuCurve = m_bSimuCurve;
            resultForm.m_ltSampleProbList = m_ltSampleProbList;
            resultForm.m_dXUnitSpace = m_dXUnitSpace;
            resultForm.m_bSimuSystemFaultRate = m_bSimuSystemFaultRate;
            resultForm.m_dSystemFaultRate = m_dSystemFaultRate;
            resultForm.m_dFaultRateTimePoint = m_dFaultRateTimePoint;
            resultForm.m_bSimuMiddleEventMTBF = m_bSimuMiddleEventMTBF;
            resultForm.m_htSimuMiddleEventHappenTimeList = m_htSimuMiddleEventHappenTimeList;
            resultForm.ShowDialog();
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
        /// The Close button starts disabled and the Shown event starts the analysis, so that button
        /// cannot close the form while the steps are running.
        /// </summary>
        private void InitializeComponent()
        {
            this.txInfo = new System.Windows.Forms.TextBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // txInfo
            this.txInfo.Location = new System.Drawing.Point(12, 12);
            this.txInfo.Multiline = true;
            this.txInfo.Name = "txInfo";
            this.txInfo.ReadOnly = true;
            this.txInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txInfo.Size = new System.Drawing.Size(380, 220);
            this.txInfo.TabIndex = 0;
            // btnClose
            this.btnClose.Enabled = false;
            this.btnClose.Location = new System.Drawing.Point(317, 242);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "关  闭";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // SelfServiceProcessForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(404, 276);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.txInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelfServiceProcessForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "故障树分析";
            this.Shown += new System.EventHandler(this.SelfServiceProcessForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
