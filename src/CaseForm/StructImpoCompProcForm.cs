/*
 * Runs the structural importance calculation for a fault tree on a worker thread while this form
 * shows its progress. Load starts ComputeStaticTreeActImpoRate, which takes one of three routes.
 * It can take probability-importance results from a modal ParseTreeProcessForm, rank the bottom
 * events by how the tree's structure groups them, or build a Boolean expression from the cut sets,
 * enumerate its truth table and count, for each event, the rows where that event alone decides the
 * outcome. The worker reports through SendMessage to the window titled "StrcutImpoProcess", which
 * is this form's own caption. DefWndProc prepends each report to the text box and closes the form
 * when a completion message arrives. Results stay in public fields such as m_htStructImpoList,
 * m_htStruEventSeqList and m_bUseStruProbPattern, and m_bComplete tells the caller whether they
 * were filled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Runtime.InteropServices;
using System.Threading; 
using pledit.ExpOperUtils;
using Node = Alrerel.Graph.Node;

namespace pledit.CaseForm
{
    /// <summary>
    /// 结构重要度计算进度消息窗体
    /// </summary>
    public class StructImpoCompProcForm : System.Windows.Forms.Form
    {
        #region„„变量及构造函数„„

        /// <summary>
        /// The probability-importance route at the start of ComputeStaticTreeActImpoRate runs only
        /// when this is 0 and m_bHaveMiddleEventInCutSet is true.
        /// </summary>
        public int m_nCutSetType = 0;
        public double m_dTopEventProb = 0;
        /// <summary>
        /// Set by DefWndProc just before it closes the form on YT_COMPUTE_IMPORT_RATE_COMPLETE or
        /// YT_COMPUTE_STRUCT_IMPORT_RATE_COMPLETE. It stays false if the form closes any other way,
        /// so it tells a reader whether the result fields were filled.
        /// </summary>
        public bool m_bComplete = false;
        /// <summary>
        /// Read by level index. When no middle events are in the cut sets, the entry at key Count-1
        /// (the last level) is cast to YtAnlyProLevelNodeSet, and its lsProcessCutSetList supplies
        /// the cut sets.
        /// </summary>
        public Hashtable m_htMinCurSet = new Hashtable();
        public Hashtable m_htSpareList = null;
        public int m_nDataMode = 0;
        public int m_nFileIndex = 0;
        public string m_sCurrCutSetStr = "";
        public bool m_bGetAcutalCutSet = false;
        public bool m_bStaDynTree = false;
        /// <summary>
        /// Maps each event name to its short operand name "C0", "C1", … in first-seen order. Its
        /// Count is the number of truth-table conditions, so the table has 2^Count rows.
        /// </summary>
        public Hashtable m_htNameSet = new Hashtable();
        /// <summary>
        /// Cut sets rewritten with short names. A name is prefixed with "!" when a flow node
        /// appears with nState 1.
        /// </summary>
        public List<SetEventSimpNameList> m_ltSimpNameCutSetList = new List<SetEventSimpNameList>();
        public Hashtable m_htEventTable = new Hashtable();
        /// <summary>
        /// Used in place of the last level of m_htMinCurSet when m_bHaveMiddleEventInCutSet is
        /// true.
        /// </summary>
        public YtAnlyProLevelNodeSet m_apnsWholeLevelCutSetList;
        /// <summary>
        /// Full event names in the order their short names were assigned, so position i holds the
        /// event named "C" + i.
        /// </summary>
        public List<string> m_ltWholeNameList = new List<string>();

        private List<double> m_ltCutSeqProbList = new List<double>();
        private List<YtCutSeqEventList> m_ltAllCutSetEventList = new List<YtCutSeqEventList>();
        /// <summary>
        /// Selects the route in ComputeStaticTreeActImpoRate. When true, the worker first tries
        /// probability importance and then structural grouping, and only then the cut sets in
        /// m_apnsWholeLevelCutSetList.
        /// </summary>
        public bool m_bHaveMiddleEventInCutSet = false;

        /// <summary>
        /// Message ids for SendMsgToMainForm. DefWndProc handles 1031, 1033, 1034, 1035, 1258, 1259
        /// and 1274. Any other id, such as YT_COMPUTE_ONE_CUTSET sent every 500 cut sets, goes to
        /// the base DefWndProc.
        /// </summary>
        public const int YT_COMPUTE_ONE_CUTSET = 1026;
        public const int YT_COMPUTE_COMPLETE_MESSAGE = 1027;
        public const int YT_COMPUTE_FAILED_MESSAGE = 1028;
        public const int YT_GET_WHOLE_CUTSEQSET = 1029;
        public const int YT_COMPUTE_WHOLE_PROB = 1030;
        public const int YT_COMPUTE_IMPORT_RATE = 1031;
        public const int YT_COMPUTE_LEVEL_DATA_MESSAGE = 1032;
        public const int YT_COMPUTE_LEVEL_COMBINE_MESSAGE = 1033;
        public const int YT_COMPUTE_LEVEL_GET_SPEC_COMBINE_MESSAGE = 1034;
        public const int YT_IMPORT_RATE_TRUETH_TALBE_LEAFE_MESSAGE = 1274;
        public const int YT_COMPUTE_IMPORT_RATE_COMPLETE = 1258;

        public const int YT_COMPUTE_STRUCT_IMPORT_RATE = 1035;
        public const int YT_COMPUTE_STRUCT_IMPORT_RATE_COMPLETE = 1259;

        Hashtable m_htSonTreeProbList = new Hashtable();
        public int m_nMaxComputeLevel = 5;
        /// <summary>
        /// Event name to result. ComputeImpoRate fills it with truncated structural importance
        /// strings. ComputeStruRateByProbRate replaces it with the dialog's table after removing
        /// middle events. If it is non-empty when the worker checks it, the worker finishes at once
        /// with m_bUseStruProbPattern set.
        /// </summary>
        public Hashtable m_htStructImpoList = new Hashtable();
        public Hashtable m_htProbImpoList = new Hashtable();
        public Hashtable m_htRelProbImpoList = new Hashtable();
        public Hashtable m_htSimuNodeList = new Hashtable();
        public Hashtable m_htCondensedSonTreeProbList = new Hashtable();
        /// <summary>
        /// When false, ComputeImpoRate still builds the truth table and counts, but stores nothing
        /// in m_htStructImpoList.
        /// </summary>
        public bool m_bComputeStrcutImpo = true;
        public Hashtable m_htMiddleEventProbList = new Hashtable();
        public string m_sCurrTreeName = "";
        /// <summary>
        /// Event name to integer group rank, filled when GetStructImpoSeqList returns a non-empty
        /// table. Equal ranks mean the events sit in equal structural positions.
        /// </summary>
        public Hashtable m_htStruEventSeqList = new Hashtable();
        /// <summary>
        /// Set when the result comes from the probability-importance table, or from a structural
        /// grouping found directly from the tree's shape.
        /// </summary>
        public bool m_bUseStruProbPattern = false;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox txInfo;

        /// <summary>
        /// SendMessage does not return until the target window's thread has processed the message.
        /// Each progress report from the worker therefore waits until DefWndProc finishes on the
        /// form's thread.
        /// </summary>
        private static IntPtr SendMessage(
                            int hWnd,      // handle to destination window    
                            int msg,      // message
                            IntPtr wParam,  // first message parameter    
                            IntPtr lParam   // second message parameter    
                           ) => Win32Messages.User32.SendMessage(hWnd, msg, wParam, lParam);

        /// <summary>
        /// PostMessage queues the message and returns without waiting, unlike SendMessage above.
        /// </summary>
        public static void PostMessage(IntPtr hWnd, int msg, int wParam, int lParam) => Win32Messages.User32.PostMessage(hWnd, msg, wParam, lParam);

        /// <summary>
        /// Returns 0 when no top-level window matches; SendMsgToMainForm checks for that value.
        /// </summary>
        private static int FindWindow(String lpClassName, String lpWindowName) => Win32Messages.User32.FindWindow(lpClassName, lpWindowName);

        //起始时间点
        public double m_dTimePoint = 1000;
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public StructImpoCompProcForm()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="MSG"></param>
        /// <param name="WParam"></param>
        /// <param name="LParam"></param>
        public void SendMsgToMainForm(int MSG, int WParam, int LParam)
        {

            //获得主窗口的句柄
            int hWndTarget = FindWindow(null, "StrcutImpoProcess");

            //如果没有找到则不发送
            if (hWndTarget == 0)
            {
                // Nothing is sent when no window has the title "StrcutImpoProcess", which is this
                // form's own caption set in InitializeComponent. If several such windows exist,
                // only one of them receives the message.
                return;
            }

            //分别转换类型
            IntPtr wparamPtr = new IntPtr(WParam);
            // Counts travel as pointer-sized values. DefWndProc turns them back into decimal text
            // with Convert.ToString.
            IntPtr lparamPtr = new IntPtr(LParam);

            //调用发送消息的API函数
            IntPtr retVal = SendMessage(hWndTarget, MSG, wparamPtr, lparamPtr);
            ////设置返回值
            retVal.ToInt64();
        }
        /// <summary>
        /// 处理消息循环
        /// </summary>
        /// <param name="m"></param>
        protected override void DefWndProc(ref System.Windows.Forms.Message m)
        {
            // Each new line goes in front of sOldInfo, so the newest report is at the top of the
            // box.
            string sInfo = "";
            string sOldInfo = txInfo.Text;
            int nLen = sOldInfo.Length;
            // Once the box holds more than 5000 characters, the old text is dropped before the new
            // line is added. This keeps the box from growing without bound during long runs.
            if (nLen > 5000)
            {
                sOldInfo = "";
                GC.Collect();
            }

            int nMsg = m.Msg;
            // The custom ids arrive here because Control.WndProc hands messages it does not handle
            // to DefWndProc. Unknown ids are passed to the base so normal window behaviour is
            // kept.
            switch (nMsg)
            {
                case YT_COMPUTE_IMPORT_RATE:
                    sInfo = "正在计算重要度......\r\n" + sOldInfo;
                    txInfo.Text = sInfo;
                    break;
                case YT_COMPUTE_LEVEL_COMBINE_MESSAGE:
                    // WParam is the current combination number and LParam the total, both shown as
                    // given.
                    txInfo.Text = "正在计算第<" + Convert.ToString(m.WParam) + ">个组合（共" + Convert.ToString(m.LParam) + "）......\r\n" + sOldInfo;
                    break;
                case YT_IMPORT_RATE_TRUETH_TALBE_LEAFE_MESSAGE:
                    txInfo.Text = "正在计算第<" + Convert .ToString (m.WParam) + ">个叶子节点（共" + Convert.ToString(m.LParam) + "）......\r\n" + sOldInfo;
                    break;
                // m_bComplete is set before Close, so whoever reads it after the form closes sees
                // true only when the computation really finished.
                case YT_COMPUTE_IMPORT_RATE_COMPLETE:
                    sInfo = "重要度计算完成！\r\n" + sOldInfo;
                    txInfo.Text = sInfo;
                    m_bComplete = true;
                    Close();
                    break;
                case YT_COMPUTE_LEVEL_GET_SPEC_COMBINE_MESSAGE:
                    txInfo.Text = "已经获取<" + Convert.ToString(m.WParam) + ">个组合，继续处理中......\r\n" + sOldInfo;
                    break;

                case YT_COMPUTE_STRUCT_IMPORT_RATE:
                    sInfo = "正在计算结构重要度......\r\n" + sOldInfo;
                    txInfo.Text = sInfo;
                    break;

                case YT_COMPUTE_STRUCT_IMPORT_RATE_COMPLETE:
                    sInfo = "结构重要度计算完成！\r\n" + sOldInfo;
                    txInfo.Text = sInfo;
                    m_bComplete = true;
                    Close();
                    break;

                default:                        
                    base.DefWndProc(ref m);
                    break;
            }
        }

        /// <summary>
        /// 窗体初始化
        /// </summary>
        private void StructImpoCompProcForm_Load(object sender, System.EventArgs e)
        {
            // The whole computation runs on this new thread. The form's handle already exists
            // during Load, so the worker's FindWindow can locate it. A Thread is a foreground
            // thread by default, so the process stays alive until the computation returns.
            Thread thrdCompImpoRate = null;
            thrdCompImpoRate = new Thread(new ThreadStart(ComputeStaticTreeActImpoRate));
            thrdCompImpoRate.Start();
            txInfo.Text = "开始计算......";
        }

        /// <summary>
        /// 获取逻辑表达式字符串
        /// </summary>
        /// <param name="ltSimpNameCutSetList"></param>
        private string GetSimpleLogicExpFromCutSet(List<SetEventSimpNameList> ltSimpNameCutSetList)
        {
            // Joins each cut set's names with "&", wraps the set in parentheses and joins the sets
            // with "|". Example: [["C0","!C1"],["C2"]] gives "(C0&!C1)|(C2)". An empty list gives
            // "", and an empty cut set gives "()".
            string sExp = "";
            int n, m, nCount, nCutSeqCount;
            SetEventSimpNameList tCutSeq;
            List<string> stlSimpNameList;
            int length;


            string sSetInfo = "";
            nCutSeqCount = ltSimpNameCutSetList.Count;
            for (n = 0; n < nCutSeqCount; n++)
            {
                tCutSeq = ltSimpNameCutSetList[n];
                stlSimpNameList = tCutSeq.stlNameList;
                sSetInfo = "";
                nCount = stlSimpNameList.Count;
                for (m = 0; m < nCount; m++)
                {
                    length = sSetInfo.Length;
                    if (length == 0)
                    {
                        sSetInfo = stlSimpNameList[m];
                    }
                    else
                    {
                        sSetInfo = sSetInfo + "&" + stlSimpNameList[m];
                    }

                }
                if (n == 0)
                {
                    sExp = "(" + sSetInfo + ")";
                }
                else
                {
                    sExp = sExp + "|(" + sSetInfo + ")";
                }
            }
            return sExp;
        }

        /// <summary>
        /// 从所有取值中获取操作名称数组
        /// </summary>
        /// <param name="ltSimpNameCutSetList"></param>
        /// <returns></returns>
        private List<string> GetSimpNameListFromAllCutSet(List<SetEventSimpNameList> ltSimpNameCutSetList)
        {
            // Flattens all cut sets into one name list and strips a leading "!", keeping every
            // occurrence in order. Example: [["C0","!C1"],["C1","C2"]] gives C0, C1, C1, C2. Every
            // name must be non-empty, because the first character is read.
            List<string> stlSimpNameList;
            int n, m, nCount, nCutSeqCount;
            SetEventSimpNameList tCutSeq;


            List<string> stlSimpNameAllList = new List<string>();
            string sSetName = "";
            Hashtable htSimpName = new Hashtable();
            int nLen = 0;
            nCutSeqCount = ltSimpNameCutSetList.Count;
            for (n = 0; n < nCutSeqCount; n++)
            {
                tCutSeq = ltSimpNameCutSetList[n];
                stlSimpNameList = tCutSeq.stlNameList;
                nCount = stlSimpNameList.Count;
                for (m = 0; m < nCount; m++)
                {
                    sSetName = stlSimpNameList[m];
                    if (sSetName[0] == '!')
                    {
                        nLen = sSetName.Length;
                        sSetName = sSetName.Substring(1, nLen - 1);
                    }
                    stlSimpNameAllList.Add(sSetName);
                }
            }
            return stlSimpNameAllList;
        }


        /// <summary>
        /// 获取所有条件组合
        /// </summary>
        /// <param name="strOriTempEN"></param>
        /// <param name="astrResultEN"></param>
        /// <param name="nStep"></param>
        /// <param name="n"></param>
        /// <param name="m"></param>
        private void GetAllConditionCombin(string strOriTempEN, string[] astrResultEN, int nStep, int n, ref int m)
        {
            // Recursively writes every string of nStep 'F'/'T' characters into astrResultEN,
            // trying 'F' before 'T' at each position. For nStep 2 the result is FF, FT, TF, TT, so
            // row index i in binary (T=1, position 0 most significant) is the row's content. m is
            // the next free slot, starts at 0 from the caller, and ends at 2^nStep. For nStep 0
            // nothing is written.
            int nTry = 0;
            int nIndex;
            string strTmpEN = strOriTempEN;
            string strCon = "";
            while (n < nStep && nTry < 2)
            {
                strTmpEN = strOriTempEN;
                if (nTry == 0)
                {
                    strCon = "F";
                }
                else
                {
                    strCon = "T";
                }
                if (strTmpEN == "")
                {
                    strTmpEN = strCon;
                }
                else
                {
                    strTmpEN+=   strCon;
                }
                // At the last position the string is complete and stored. At earlier positions the
                // method recurses to extend it by one character.
                if (n == nStep - 1)
                {
                    nIndex = m;
                    astrResultEN[nIndex] = strTmpEN;
                    m++;
                }
                else if (n < nStep - 1)
                {
                    GetAllConditionCombin(strTmpEN, astrResultEN, nStep, n + 1, ref m);
                }
                nTry++;
            }

        }

        /// <summary>
        /// 计算使得系统为真的条件数数据
        /// </summary>
        /// <param name="anValue"></param>
        /// <param name="asCombin"></param>
        /// <param name="nConCout"></param>
        /// <param name="nResultCount"></param>
        /// <returns></returns>
        private List<ImpoProData> GetTrueCountForSpecConVal(int[] anValue, string[] asCombin, int nConCout, int nResultCount)
        {
            // For each condition j, counts over the rows where the system is true. nTTCount is the
            // rows with j true and nFTCount the rows with j false. nStruCount is the rows where j
            // is critical, meaning the row turns false when j alone becomes false, or (j must not
            // fail, as under a NOT or XOR gate) when j alone becomes true. anValue must use the
            // same row order as asCombin.
            List<ImpoProData> ltTrueCountList = new List<ImpoProData>();

            int i, j, nCompRes;

            string strCombin = "";
            ImpoProData tImposProDataUnit = new ImpoProData();

            int nCompareResult;

            List<string> stlProbImpoCombinList = null, ltTTCombinList=null,ltFTCombinList=null;
            // Creates one entry per condition with zero counts and null lists. Entry j matches
            // character j of every combination string.
            for (i = 0; i < nConCout; i++)
            {
                tImposProDataUnit = new ImpoProData();
                tImposProDataUnit.nConIndex = 0;
                tImposProDataUnit.nFTCount = 0;
                tImposProDataUnit.nTTCount = 0;
                tImposProDataUnit.stlProbImpoCombinList =stlProbImpoCombinList ;
                tImposProDataUnit.ltTTCombinList = null;
                tImposProDataUnit.ltFTCombinList = null;
                tImposProDataUnit.nStruCount = 0;
                ltTrueCountList.Add(tImposProDataUnit);
            }

            for (i = 0; i < nResultCount; i++)
            {
                nCompareResult = anValue[i];
                if (nCompareResult == 1)
                {
                    strCombin = asCombin[i];
                    for (j = 0; j < nConCout; j++)
                    {
                        // 2^(n-j-1) is the distance between two row indexes that differ only in
                        // condition j. Example: with n=3 and j=0 it is 4, which links row 6 "TTF"
                        // to row 2 "FTF".
                        nCompRes = (int)(Math.Pow(2, nConCout - j - 1));
                        tImposProDataUnit = ltTrueCountList[j];

                        ltTTCombinList = tImposProDataUnit.ltTTCombinList;
                        if (ltTTCombinList == null)
                        {
                            ltTTCombinList = new List<string>();
                        }

                        ltFTCombinList = tImposProDataUnit.ltFTCombinList;
                        if (ltFTCombinList == null)
                        {
                            ltFTCombinList = new List<string>();
                        }
                        if (strCombin[j] == 'T')
                        {
                            ltTTCombinList.Add(strCombin);
                            stlProbImpoCombinList = tImposProDataUnit.stlProbImpoCombinList;
                            tImposProDataUnit.nTTCount++;
                            // Condition j is 'T', so its bit is set and i - nCompRes is never
                            // negative; that row is the same row with j false. Example for C0&C1:
                            // row 3 "TT" is true, and for j=0 row 1 "FT" is 0, so C0 is counted as
                            // critical.
                            nCompareResult = anValue[i - nCompRes];
                            if (nCompareResult == 0)
                            {
                                if (stlProbImpoCombinList == null)
                                {
                                    stlProbImpoCombinList = new List<string>();
                                }
                                stlProbImpoCombinList.Add(strCombin);
                                tImposProDataUnit.nStruCount++;
                            }
                            tImposProDataUnit.stlProbImpoCombinList = stlProbImpoCombinList;
                        }
                        else
                        {
                            ltFTCombinList.Add(strCombin);
                            tImposProDataUnit.nFTCount++;
                            // A row that turns false when j alone fails (j must not fail, as
                            // under a NOT or XOR gate) makes j critical too; GetProbImpoVal
                            // takes such rows negative.
                            if (anValue[i + nCompRes] == 0)
                            {
                                stlProbImpoCombinList = tImposProDataUnit.stlProbImpoCombinList ?? new List<string>();
                                stlProbImpoCombinList.Add(strCombin);
                                tImposProDataUnit.stlProbImpoCombinList = stlProbImpoCombinList;
                                tImposProDataUnit.nStruCount++;
                            }
                        }
                        tImposProDataUnit.ltTTCombinList = ltTTCombinList;
                        tImposProDataUnit.ltFTCombinList = ltFTCombinList;
                        ltTrueCountList[j] = tImposProDataUnit;
                    }
                }
                else
                {
                    // Rows where the system is false add nothing to any count.
                    strCombin = asCombin[i];
                    continue;
                }
            }
            return ltTrueCountList;
        }

        /// <summary>
        /// 获取概率重要度数据
        /// </summary>
        /// <param name="sFullName"></param>
        /// <param name="stlProbImpoCombinList"></param>
        /// <param name="htEventTable"></param>
        /// <returns></returns>
        private double GetProbImpoVal(string sFullName, List<string> stlProbImpoCombinList, Hashtable htEventTable)
        {
            // Sums, over the rows where sFullName is critical, the probability of the other
            // conditions taking that row's values. This is the probability importance of the
            // event. Example: critical row "TFT" for condition 0 with p1=0.2 and p2=0.3 adds
            // (1-0.2)*0.3 = 0.24. A critical row with the event itself false (the top fails
            // without it) counts negative, and the size of the sum is returned.
            double dProbImpoVal = 0;
            BaseEvenData tBaseData;
            int nComputeIndex = -1;
            int nConIndex = 0;
            Hashtable htProbHash = new Hashtable();

            int i, nLen;
            double dProb = 1, dTmpProb;
            foreach (string sWholeName in htEventTable.Keys)
            {
                tBaseData = (BaseEvenData)(htEventTable[sWholeName]);
                nConIndex = tBaseData.nConIndex;
                if (sFullName.Equals(tBaseData.sWholeName))
                {
                    nComputeIndex = nConIndex;
                }
                htProbHash.Add(nConIndex, tBaseData.dProb);
            }
            foreach (string strProbImpoCombin in stlProbImpoCombinList)
            {
                dProb = 1;
                nLen = strProbImpoCombin.Length;
                for (i = 0; i < nLen; i++)
                {
                    // Skipping the event's own position makes the product the probability that all
                    // other conditions take this row's values.
                    if (i != nComputeIndex)
                    {
                        dTmpProb = Convert.ToDouble(htProbHash[i]);
                        if (strProbImpoCombin[i] == 'T')
                        {
                            dProb *= dTmpProb;
                        }
                        else
                        {
                            dProb *= (1 - dTmpProb);
                        }
                    }
                }
                dProbImpoVal += strProbImpoCombin[nComputeIndex] == 'T' ? dProb : -dProb;
            }
            return Math.Abs(dProbImpoVal);
        }

        /// <summary>
        /// 获取相对概率重要度数据
        /// </summary>
        /// <param name="sFullName"></param>
        /// <param name="dTopEventWholeProb"></param>
        /// <param name="dProbImpoVal"></param>
        /// <param name="htEventTable"></param>
        /// <returns></returns>
        private double GetRelProbImpoVal(string sFullName,double dTopEventWholeProb, double dProbImpoVal, Hashtable htEventTable)
        {
            // Relative (criticality) importance: the event's own probability times its probability
            // importance, divided by the top event probability. Example: p=0.1, importance 0.24,
            // top 0.3 gives 0.08. sFullName must be a key of htEventTable. A top probability of 0
            // gives Infinity or NaN rather than an exception.
            double dRelProbImpoVal = 0;
            BaseEvenData tBaseData= (BaseEvenData)(htEventTable[sFullName]);
            double dProb = tBaseData.dProb;
            dRelProbImpoVal = dProb * dProbImpoVal / dTopEventWholeProb;
            return dRelProbImpoVal;
        }

        /// <summary>
        /// 计算重要度
        /// </summary>
        /// <param name="nBottomEventCount"></param>
        /// <param name="ltSimpNameCutSetList"></param>
        /// <param name="ltWholeNameList"></param>
        private int ComputeImpoRate(int nBottomEventCount, List<SetEventSimpNameList> ltSimpNameCutSetList, List<string> ltWholeNameList)
        {
            // Turns the cut sets into an expression, gets its truth table from LogicExp, and
            // enumerates the same rows as 'F'/'T' strings. It then counts critical rows per
            // condition and stores each event's structural importance in m_htStructImpoList. The
            // return value is always 0.
            int nOk = 0;
            SendMsgToMainForm(YT_COMPUTE_STRUCT_IMPORT_RATE, 0, 0);

            LogicExp tLogicExp = new LogicExp();

            string sExp = "";
            int nConCount = m_htNameSet.Count;
            // The row count doubles with every event: 20 events already need two arrays of
            // 1,048,576 entries.
            int nResultCount = (int)(Math.Pow(2, nConCount));
            int nValuesSize = 0;
            int i = 0;
            int j = 0;
            List<ImpoProData> stlTrueCountList;
            ImpoProData tImposProDataUnit;
            tImposProDataUnit = new ImpoProData();
            double dStruImpo;
            string sResult, sTmp = "";
            int nSLength, nIndex;

            string[] asCombin = new string[nResultCount];
            int[] anValue = new int[nResultCount];
            sExp = GetSimpleLogicExpFromCutSet(ltSimpNameCutSetList);
            List<string> stlSimpNameAllList = GetSimpNameListFromAllCutSet(ltSimpNameCutSetList);

            tLogicExp.m_stlSimpOperandNameList = stlSimpNameAllList;
            tLogicExp.m_sExp = sExp;
            tLogicExp.m_nConCount = nConCount;
            tLogicExp.m_nSrcType = 1;
            // GetTruthTable fills anValue. GetTrueCountForSpecConVal reads it assuming the row
            // order that GetAllConditionCombin produces.
            tLogicExp.GetTruthTable(anValue);

            // j is 0 here, so the recursion starts at position 0. nValuesSize ends equal to
            // nResultCount.
            GetAllConditionCombin("", asCombin, nConCount, j, ref nValuesSize);
            stlTrueCountList = GetTrueCountForSpecConVal(anValue, asCombin, nConCount, nResultCount);

            // The i-th full name pairs with the i-th condition, because
            // ComputeStaticTreeActImpoRate adds names to ltNameTable in the same order it numbers
            // them "C0", "C1", ….
            foreach (string sFullName in ltWholeNameList)
            {
                tImposProDataUnit = stlTrueCountList[i];

                if (m_bComputeStrcutImpo)
                {
                    // Structural importance is the number of critical rows divided by the 2^(n-1)
                    // states of the other conditions. Example for C0&C1: each condition is
                    // critical in one row, so 1/2 = 0.5.
                    dStruImpo = (double)(tImposProDataUnit.nStruCount) / Math.Pow(2, nConCount - 1);
                    sResult = Convert.ToString(dStruImpo);
                    nSLength = sResult.Length;
                    // Results longer than 8 characters are cut to 8, keeping any exponent part.
                    // "0.333333333333333" becomes "0.333333", and "1.23456789012345E-05" has 'E'
                    // at 16, so it becomes "1.234567E-05".
                    if (nSLength > 8)
                    {
                        nIndex = sResult.IndexOf('E');
                        if (nIndex > 0)
                        {
                            sTmp = sResult.Substring(nIndex, nSLength - nIndex);
                        }
                        if (nIndex > 8 || nIndex < 0)
                        {

                            sResult = sResult.Substring(0, 8);
                        }
                        else
                        {
                            sResult = sResult.Substring(0, nIndex);
                        }
                        sResult += sTmp;
                        sTmp = "";

                    }
                    // Hashtable.Add would throw on a repeated name. Each name appears once in
                    // ltNameTable, because it is added only the first time it is seen.
                    m_htStructImpoList.Add(sFullName, sResult);
                }

                i++;
            }
            return nOk;
        }


        ///获取组合列表
        public List<List<T>> GetCombinationList<T>(List<T> elements, int m)
        {
            // Returns every m-element combination of elements, keeping input order. It takes each
            // possible first element in turn and joins it to the (m-1)-combinations of the
            // elements after it. Example: [a,b,c] with m=2 gives ab, ac, bc. If m exceeds the
            // count, the loop never runs and the list is empty.
            List<List<T>> results = new List<List<T>>();

            //结果
            List<List<T>> oldCombinationList = null;
            //旧的组合列表
            List<T> combination = null;
            int count = 0;
            bool bStopGet = false;
            T currentItem;//当前元素
            List<T> list = new List<T>(elements);//元素数组的拷贝

            int n = 0;
            if (elements != null)
            {
                n = elements.Count;
            }

            //如果元素个数==指定个数，那么只有一种可能
            //如果是1，也只有一种可能
            if (n == m && m != 1)
            {
                results.Add(list);
                return results;
            }
            else if (m == 1)
            {
                foreach (T item in list)
                {
                    combination = new List<T>();
                    combination.Add(item);
                    //添加组合
                    results.Add(combination);
                    combination = null;
                }
                return results;
            }

            for (int i = 0; i <= n - m; i++)
            {
                //依次取第一个元素currentItem
                //每次移除第一个元素：水一样往下流动
                currentItem = list[0];
                list.RemoveAt(0);
                //得到剩下元素的m-1组合List
                oldCombinationList = this.GetCombinationList(list, m - 1);
                for (int j = 0; j < oldCombinationList.Count; j++)
                {
                    //然后把第一个元素分别跟下面的每个组合数组组合
                    combination = new List<T>();
                    combination.Add(currentItem);
                    combination.AddRange(oldCombinationList[j]);
                    results.Add(combination);

                    count = results.Count;
                    // Above 20,000,000 combinations the results are cleared and both loops stop,
                    // so this level returns an empty list.
                    if (count > 20000000)
                    {
                        bStopGet = true;
                        results.Clear();
                        break;
                    }
                    combination = null;
                    //每产生5000个组合发送消息
                    if (count % 5000 == 0)
                    {
                        this.SendMsgToMainForm(YT_COMPUTE_LEVEL_GET_SPEC_COMBINE_MESSAGE, count, 0);
                    }
                }
                if (bStopGet)
                {
                    break;
                }
            }
            return results;

        }




        ///根据索引获取流程节点
        private Node GetFlowNodeByIndex(int nNodeIndex)
        {

            // Uses the first workspace that is activated or whose caption equals the active tree
            // name, and returns its flow node at nNodeIndex. Returns null when no workspace
            // matches. The same workspace rule is repeated by most methods below.
            Node ndOper = null;
            string sActiveName = ProjectInfo.Instance.m_sCurrActivedTreeName;
            foreach (WorkspaceForm wsTmp in ProjectInfo.Instance.workspaceList)
            {
                if (wsTmp.IsActivated || sActiveName == wsTmp.Text)
                {
                    ndOper = wsTmp.WorkspaceCaseFlow.Nodes[nNodeIndex];
                    break;
                }
            }
            return ndOper;
        }

        /// <summary>
        /// 计算用于判断有节点结构重要度的父节点列表
        /// </summary>
        /// <param name="ltBottomEventList"></param>
        /// <param name="nMaxStrcutLevel"></param>
        /// <returns></returns>
        private Hashtable GetStructFatherNodeList(List<Node> ltBottomEventList, ref int nMaxStrcutLevel)
        {
            // For each bottom event, climbs to the first ancestor whose StructLevel differs from
            // the event's own. It records that ancestor's name with the event's level minus 1.
            // nMaxStrcutLevel ends as the highest bottom-event level among the events that first
            // reached each ancestor.
            Hashtable htFatherNodeList = new Hashtable();
            int nLevel;
            Node ndMiddleEvent;
            string sName;
            int nMaxLevel = 0;
            string sActiveName = ProjectInfo.Instance.m_sCurrActivedTreeName;

            nMaxStrcutLevel = 0;
            foreach (WorkspaceForm wsSpace in ProjectInfo.Instance.workspaceList)
            {
                if (wsSpace.IsActivated || sActiveName == wsSpace.Text)
                {
                    foreach (Node ndBottomEventTmp in ltBottomEventList)
                    {
                        object oInLinks = ndBottomEventTmp.InLinks;

                        nLevel = Convert.ToInt16(ndBottomEventTmp.Properties["StructLevel"].Value);
                        ndMiddleEvent = wsSpace.GetFatherEventNode(ndBottomEventTmp);
                        nMaxLevel = Convert.ToInt16(ndMiddleEvent.Properties["StructLevel"].Value);
                        // Ancestors on the same StructLevel are skipped. This assumes some
                        // ancestor on another level exists above every bottom event.
                        while (nLevel == nMaxLevel)
                        {
                            ndMiddleEvent = wsSpace.GetFatherEventNode(ndMiddleEvent);
                            nMaxLevel = Convert.ToInt16(ndMiddleEvent.Properties["StructLevel"].Value);
                        }
                        sName = ((Alrerel.Graph.Item)(ndMiddleEvent)).Text;
                        if (!htFatherNodeList.ContainsKey(sName))
                        {
                            if (nLevel > nMaxStrcutLevel)
                            {
                                nMaxStrcutLevel = nLevel;
                            }
                            // The first bottom event to reach a given ancestor sets that
                            // ancestor's value. Later events under the same ancestor change
                            // nothing, not even nMaxStrcutLevel.
                            htFatherNodeList.Add(sName, nLevel - 1);
                        }
                    }
                    break;
                }
            }
            return htFatherNodeList;
        }

        /// <summary>
        /// 创建具有指定名字的节点列表
        /// </summary>
        /// <param name="htFatherNodeList"></param>
        /// <returns></returns>
        private List<Node> GetNodeListByNameList(Hashtable htFatherNodeList)
        {
            List<Node> ltEventNodeList = new List<Node>();
            string sActiveName = ProjectInfo.Instance.m_sCurrActivedTreeName;
            string sName;

            foreach (WorkspaceForm wsSpace in ProjectInfo.Instance.workspaceList)
            {
                if (wsSpace.IsActivated || sActiveName == wsSpace.Text)
                {
                    foreach (Node ndEvent in wsSpace.WorkspaceCaseFlow.Nodes)
                    {
                        sName=((Alrerel.Graph.Item)(ndEvent)).Text ;
                        if (sName!=null&&htFatherNodeList.ContainsKey(sName))
                        {
                            ltEventNodeList.Add(ndEvent);
                        }
                    }
                    break;
                }
            }
            return ltEventNodeList;
        }

        /// <summary>
        /// 判断是否每一个受系统节点的调用的特定层，存在具有相同结构的后续节点（不对后续节点的标识做判断）
        /// </summary>
        /// <param name="ltEventList"></param>
        /// <returns></returns>
        private bool IfEventAllInEqualStructPos(List<Node> ltEventList)
        {
            // Returns true when all nodes share one StructLevel and every node's structural parent
            // has the same number of listed descendants. The check is then repeated one level up
            // on the distinct structural parents. Any mismatch returns false at once.
            bool bIsEqual = true;
            int nPosition = -1;
            int nPos = -1;
            int nPrePos = -1;
            int nPrePosition = -1;
            Hashtable htAllEventPosEvent = new Hashtable();
            string sEventName, sCount;
            foreach (Node ndEvent in ltEventList)
            {
                nPosition = Convert.ToInt16(ndEvent.Properties["StructLevel"].Value);
                if (nPrePos < 0)
                    nPrePos = nPosition;
                if (nPosition != nPrePos)
                {
                    bIsEqual = false;
                    break;
                }
                // The table is passed in and returned, so entries accumulate. Each call adds the
                // padded group counts for nodes not yet in it.
                htAllEventPosEvent = GetStruBroCountForSpecEventList(ltEventList, htAllEventPosEvent, ndEvent);
                sEventName = ((Alrerel.Graph.Item)(ndEvent)).Text;
                if (htAllEventPosEvent.ContainsKey(sEventName))
                {
                    sCount = (string)htAllEventPosEvent[sEventName];
                    sCount = pledit.CommonUse.StrOper.GetStrWithoutZeroPrefix(sCount);
                    nPos = Convert.ToInt16(sCount);
                }
                // The first node's count becomes the reference. If a node's name is missing from
                // the table, nPos keeps the previous value.
                if (nPrePosition < 0)
                {
                    nPrePosition = nPos;
                }
                if (nPrePosition != nPos)
                {
                    bIsEqual = false;
                    break;
                }
            }

            if (bIsEqual)
            {
                int nMaxLevel = -1;
                List<Node> ltFatherNode = new List<Node>();
                Hashtable htFatherNodeList = GetStructFatherNodeList(ltEventList, ref nMaxLevel);
                int nCount = htFatherNodeList.Count;
                // Recursion stops once the nodes share a single structural parent, because every
                // step moves to ancestors and the set of parents shrinks.
                if (nCount > 1)
                {
                    ltFatherNode = GetNodeListByNameList(htFatherNodeList);
                    bIsEqual = IfEventAllInEqualStructPos(ltFatherNode);
                }
            }
            return bIsEqual;
        }

        /// <summary>
        /// 计算当前事件节点后续底事件个数
        /// </summary>
        /// <param name="ltBottomEventList"></param>
        /// <param name="htDealedEventList"></param>
        /// <param name="ndEvent"></param>
        private Hashtable GetStruBroCountForSpecEventList(List<Node> ltBottomEventList, Hashtable htDealedEventList, Node ndEvent)
        {
            // Finds ndEvent's structural parent, the first ancestor on another StructLevel. It
            // then gives every listed node below that parent and not already in htDealedEventList
            // the same zero-padded value, one more than the number of such nodes. The table passed
            // in is filled and returned as the same object.
            Hashtable htEventSonTreeNum = htDealedEventList;
            string sActiveName = ProjectInfo.Instance.m_sCurrActivedTreeName;
            Node ndEventTmp;
            int nLevel = Convert.ToInt16(ndEvent.Properties["StructLevel"].Value); 
            int nCurrLevel=nLevel;
            string sNameTmp;
            bool bPostOf = false;
            // Starting at 1 makes the value the descendant count plus one. Example: three nodes
            // under the parent are each stored as "00004".
            int nCount=1;
            string sCount;
            List<Node> ltPostEventList=new List<Node>();
            foreach (WorkspaceForm wsSpace in ProjectInfo.Instance.workspaceList)
            {
                if (wsSpace.IsActivated || sActiveName == wsSpace.Text)
                {
                    ndEventTmp=wsSpace.GetFatherEventNode(ndEvent);
                    nCurrLevel=Convert.ToInt16(ndEventTmp.Properties["StructLevel"].Value) ;
                    while(nLevel==nCurrLevel)
                    {
                        ndEventTmp=wsSpace.GetFatherEventNode(ndEventTmp);
                        nCurrLevel=Convert.ToInt16(ndEventTmp.Properties["StructLevel"].Value) ;
                    }
                    foreach (Node ndBottomEvent in ltBottomEventList)
                    {
                        sNameTmp = ((Alrerel.Graph.Item)(ndBottomEvent)).Text;
                        if (!htDealedEventList.ContainsKey(sNameTmp))
                        {
                            bPostOf = wsSpace.IfPostOfSpecNode(ndBottomEvent, ndEventTmp);
                            if (bPostOf)
                            {
                                nCount++;
                                ltPostEventList.Add(ndBottomEvent);
                            }
                        }
                    }
                    foreach (Node ndPost in ltPostEventList)
                    {
                        sNameTmp = ((Alrerel.Graph.Item)(ndPost)).Text;
                        // Padding to five digits makes string order equal numeric order for counts
                        // below 100000. Callers sort these strings to rank groups.
                        if (nCount < 10)
                        {
                            sCount = "0000" + Convert.ToString(nCount);
                        }
                        else if (nCount < 100)
                        {
                            sCount = "000" + Convert.ToString(nCount);
                        }
                        else if (nCount < 1000)
                        {
                            sCount = "00" + Convert.ToString(nCount);
                        }
                        else if (nCount < 10000)
                        {
                            sCount = "0" + Convert.ToString(nCount);
                        }
                        else
                        {
                            sCount = Convert.ToString(nCount);
                        }
                        // Add would throw if a name were already present. Only names absent from
                        // htDealedEventList, the same object as this table, were collected.
                        htEventSonTreeNum.Add(sNameTmp, sCount);
                    }
                    break;
                }
            }

            return htEventSonTreeNum;
        }

        /// <summary>
        /// 获取3层结构的结构重要度分组序列
        /// </summary>
        /// <param name="ltBottomEventList"></param>
        /// <returns></returns>
        private Hashtable GetStructImpoSeqListForThreeLayer(List<Node> ltBottomEventList)
        {

            // Used when the deepest bottom events sit on level 2. Level-1 events are numbered one
            // by one in list order. Level-2 events are grouped by structural parent, and groups of
            // equal size share the next numbers, smaller groups first.
            int nCount = 0;
            int nPosition;
            Hashtable htEventSonTreeNum = new Hashtable();
            Hashtable htDealedEventList = new Hashtable();
            string sName;
            Hashtable htBroEventList = new Hashtable();

            foreach (Node ndBottEvent in ltBottomEventList)
            {
                sName = ((Alrerel.Graph.Item)(ndBottEvent)).Text;
                nPosition = Convert.ToInt16(ndBottEvent.Properties["StructLevel"].Value);
                // Each level-1 event gets its own number. Example: two such events get 1 and 2.
                if (nPosition == 1)
                {
                    nCount++;
                    htEventSonTreeNum.Add(sName, nCount);
                }
            }
            foreach (Node ndBottEvent in ltBottomEventList)
            {
                sName = ((Alrerel.Graph.Item)(ndBottEvent)).Text;
                nPosition = Convert.ToInt16(ndBottEvent.Properties["StructLevel"].Value);
                if (nPosition == 2)
                {
                    // htDealedEventList is the same object that the call fills, so each parent's
                    // group is handled once. htBroEventList ends as that same table.
                    if (!htDealedEventList.ContainsKey(sName))
                    {
                        htBroEventList = GetStruBroCountForSpecEventList(ltBottomEventList, htDealedEventList, ndBottEvent);
                    }
                }
            }

            //获取对一个列表只执行1次的迭代器
            ArrayList values = new ArrayList(htBroEventList.Values);

            string strName, strOldName = "";
            string strNo;
            // After sorting, equal strings are adjacent, and each distinct value takes the next
            // number. Example, continuing from 2: groups of sizes 2 and 3 ("00003", "00004") get 3
            // and 4.
            values.Sort();
            IEnumerator ie = values.GetEnumerator();
            while (ie.MoveNext())
            {
                strName = (string)ie.Current;
                if (strOldName != strName)
                {
                    nCount++;
                    foreach (string strKey in htBroEventList.Keys)
                    {
                        strNo = Convert.ToString(htBroEventList[strKey]);
                        if (strName == strNo)
                        {
                            htEventSonTreeNum.Add(strKey, nCount);
                        }
                    }
                }
                strOldName = strName;
            }
            return htEventSonTreeNum;
        }


        /// <summary>
        /// 获取多层相似结构的结构重要度分组序列
        /// </summary>
        /// <param name="ltBottomEventList"></param>
        /// <param name="htFatherNodeNameList"></param>
        /// <returns></returns>
        private Hashtable GetStruImpoSeqListForMulLayAlikTree(List<Node> ltBottomEventList, Hashtable htFatherNodeNameList)
        {
            // Used for trees deeper than two structural levels. Grouping happens only when the
            // fathers sit in equal positions and have alike subtrees. Then every bottom event is
            // ranked by its group's padded size, with equal sizes sharing a rank. Otherwise the
            // result is empty.
            Hashtable htEventSonTreeNum = new Hashtable();
            int nCount = 0;
            Hashtable htBroEventList = new Hashtable();
            Hashtable htDealedEventList = new Hashtable();
            string strName;
            List<Node> ltFatherNodeList = new List<Node>();
            bool bPosAlike = false, bTreeAlike = false;

            ltFatherNodeList = GetNodeListByNameList(htFatherNodeNameList);
            bPosAlike = IfEventAllInEqualStructPos(ltFatherNodeList);
            // An empty result sends GetStructImpoSeqList on to the expected-count ranking.
            if (bPosAlike)
            {
                bTreeAlike = IfFatherNodeSonTreeAlike(ltFatherNodeList, ltBottomEventList);
                if (bTreeAlike)
                {
                    foreach (Node ndBottEvent in ltBottomEventList)
                    {
                        strName = ((Alrerel.Graph.Item)(ndBottEvent)).Text;
                        if (!htDealedEventList.ContainsKey(strName))
                            htBroEventList = GetStruBroCountForSpecEventList(ltBottomEventList, htDealedEventList, ndBottEvent);
                    }

                    //获取对一个列表只执行1次的迭代器
                    ArrayList values = new ArrayList(htBroEventList.Values);

                    string sNo, strOldName = "";
                    values.Sort();
                    IEnumerator ie = values.GetEnumerator();
                    while (ie.MoveNext())
                    {
                        strName = (string)ie.Current;
                        if (strOldName != strName)
                        {
                            nCount++;
                            foreach (string strKey in htBroEventList.Keys)
                            {
                                sNo = (string)(htBroEventList[strKey]);
                                if (strName == sNo)
                                {
                                    htEventSonTreeNum.Add(strKey, nCount);
                                }
                            }
                        }
                        strOldName = strName;
                    }
                }
            }

            return htEventSonTreeNum;
        }

        /// <summary>
        /// 获取结构子事件节点列表
        /// </summary>
        /// <param name="ndFatherNode"></param>
        /// <param name="ltBottomEventNodeList"></param>
        /// <returns></returns>
        private List<Node> GetStructSonEventList(Node ndFatherNode, List<Node> ltBottomEventNodeList)
        {
            List<Node> ltStructSonNodeList=new List<Node> ();
            return ltStructSonNodeList;
        }

        /// <summary>
        /// 获取父事件节点
        /// </summary>
        /// <param name="ndCurrNode"></param>
        /// <returns></returns>
        private Node GetStructFatherEventNode(Node ndCurrNode)
        {
            // Returns the first ancestor whose StructLevel differs from ndCurrNode's, or null when
            // no workspace matches.
            Node ndFather = null;
            int nLevel,nCurrLevel;
            string sActiveName = ProjectInfo.Instance.m_sCurrActivedTreeName;
            Node ndFatherEvent = null;
            foreach (WorkspaceForm wsSpace in ProjectInfo.Instance.workspaceList)
            {
                if (wsSpace.IsActivated || sActiveName == wsSpace.Text)
                {
                    nCurrLevel = Convert.ToInt16(ndCurrNode.Properties["StructLevel"].Value); 
                    ndFatherEvent = wsSpace.GetFatherEventNode(ndCurrNode);
                    nLevel = Convert.ToInt16(ndFatherEvent.Properties["StructLevel"].Value);
                    while (nCurrLevel == nLevel)
                    {
                        ndFatherEvent = wsSpace.GetFatherEventNode(ndFatherEvent);
                        nLevel = Convert.ToInt16(ndFatherEvent.Properties["StructLevel"].Value);
                    }
                    ndFather=ndFatherEvent ;
                    break;
                }
            }

            return ndFather;
        }

        /// <summary>
        /// 判断两个哈希表的值是否一致
        /// </summary>
        /// <param name="htFirst"></param>
        /// <param name="htSecond"></param>
        /// <returns></returns>
        private bool IfAlikeHashtable(Hashtable htFirst, Hashtable htSecond)
        {
            // True when both tables have the same count and every int key of the first maps to the
            // same int value in the second. Example: {2:1, 3:1} and {3:1, 2:1} are alike, while
            // {2:2} and {2:1} are not. Keys and values must be ints, because they are cast
            // directly.
            bool bAlike = true;
            int nFirst, nSecond;
            if (htFirst.Count == htSecond.Count)
            {
                foreach (int nFirstKey in htFirst.Keys)
                {
                    nFirst = (int)htFirst[nFirstKey]; 
                    if (htSecond.ContainsKey(nFirstKey))
                    {
                        nSecond = (int)htSecond[nFirstKey]; 
                        if (nFirst != nSecond)
                        {
                            bAlike = false;
                            break;
                        }
                    }
                    else
                    {
                        bAlike = false;
                        break;
                    }
                }
            }
            else
                bAlike = false;
            return bAlike;
        }

        /// <summary>
        /// 判断结构重要度的待处理节点是否具有相同结构的子树
        /// </summary>
        /// <param name="ltEventNodeList"></param>
        /// <param name="ltBottomEventNodeList"></param>
        /// <returns></returns>
        private bool IfFatherNodeSonTreeAlike(List<Node> ltEventNodeList,
            List<Node> ltBottomEventNodeList)
        {

            // For each node, counts the bottom events below it. It then builds, per structural
            // parent, a histogram of those counts. The result is true only if every parent's
            // histogram matches the first one. Example: two parents each with children holding 2
            // and 3 bottom events both give {2:1, 3:1}. An empty node list gives true.
            bool bSonTreeSameNum = true;
            string sActiveName = ProjectInfo.Instance.m_sCurrActivedTreeName;
            List<Node> ltSonNodeList = new List<Node>();
            bool bPostOf;
            Hashtable htNode = new Hashtable();
            Node ndParent;
            Hashtable htNodeParent = new Hashtable();
            string strParent;
            YtEventGrandSonStaData tBroSonData;
            Hashtable htSonCountTable;
            int nCount;
            foreach (WorkspaceForm wsSpace in ProjectInfo.Instance.workspaceList)
            {
                if (wsSpace.IsActivated || sActiveName == wsSpace.Text)
                {
                    foreach (Node ndEvent in ltEventNodeList)
                    {
                        ltSonNodeList.Clear();
                        foreach (Node ndBottomEvent1 in ltBottomEventNodeList)
                        {
                            bPostOf = wsSpace.IfPostOfSpecNode(ndBottomEvent1, ndEvent);

                            if (bPostOf)
                            {
                                ltSonNodeList.Add(ndBottomEvent1);
                            }
                        }
                        nCount = ltSonNodeList.Count;
                        ndParent = GetStructFatherEventNode(ndEvent);
                        strParent = ((Alrerel.Graph.Item)(ndParent)).Text;
                        // The histogram maps a descendant count to the number of sibling nodes
                        // having it.
                        if (!htNodeParent.ContainsKey(strParent))
                        {
                            tBroSonData = new YtEventGrandSonStaData();
                            htSonCountTable = new Hashtable();
                            htSonCountTable.Add(nCount, 1);
                            tBroSonData.htSonCountTable = htSonCountTable;
                            htNodeParent.Add(strParent, tBroSonData);
                        }
                        else
                        {
                            tBroSonData = (YtEventGrandSonStaData)(htNodeParent[strParent]);
                            htSonCountTable = tBroSonData.htSonCountTable;
                            if (htSonCountTable.ContainsKey(nCount))
                            {
                                htSonCountTable[nCount] = (int) (htSonCountTable[nCount]) + 1;
                            }
                            else
                            {
                                htSonCountTable.Add(nCount, 1);
                            }

                            tBroSonData.htSonCountTable = htSonCountTable;
                            htNodeParent[strParent] = tBroSonData;
                        }
                    }
                    break;
                }
            }
            // Every parent's histogram is compared with the first parent's, so one differing
            // parent returns false.
            int nComNum = 0;
            Hashtable htPreNumTable = null;
            bool bSameTable = true;
            foreach (string strKey in htNodeParent.Keys)
            {
                tBroSonData = (YtEventGrandSonStaData)(htNodeParent[strKey]);
                htSonCountTable = tBroSonData.htSonCountTable;
                if (nComNum == 0)
                {
                    htPreNumTable = htSonCountTable;
                }
                else
                {
                    bSameTable = IfAlikeHashtable(htSonCountTable, htPreNumTable);
                    if (!bSameTable)
                    {
                        bSonTreeSameNum = false;
                        break;
                    }
                }
                nComNum++;
            }
            return bSonTreeSameNum;
        }

        /// <summary>
        /// 获取虚拟节点数据
        /// </summary>
        /// <param name="nNodeIndex"></param>
        /// <returns></returns>
        private YtSimuNodeData GetVirtualNodeData(int nNodeIndex)
        {
            // The loop has no break, so when several workspaces match, the last one's data is
            // returned. If none match, the result has sName "".
            YtSimuNodeData tSimuData;
            tSimuData = new YtSimuNodeData();
            tSimuData.sName = "";
            string sActiveName = ProjectInfo.Instance.m_sCurrActivedTreeName;
            foreach (WorkspaceForm wsSpace in ProjectInfo.Instance.workspaceList)
            {
                if (wsSpace.IsActivated || sActiveName == wsSpace.Text)
                {
                    tSimuData = wsSpace.GetVirualNodeDataByIndex(nNodeIndex);
                }
            }
            return tSimuData;
        }

        /// <summary>
        /// 寻找与给定节点层次相同的，且跟给定节点有一样的后续等级为要求等级的其他节点，
        /// 要求与给定事件节点层次相同的其他事件有一样个数的后续要求等级的节点
        /// </summary>
        /// <returns></returns>
        private Hashtable GetStructImpoSeqList()

        {
            // Tries structural grouping first: every bottom event gets rank 1 on a one-level tree,
            // and the three-layer or multi-layer grouping is used otherwise. If that gives
            // nothing, it runs a modal ParseTreeProcessForm for the actual cut sets and ranks
            // events by expected-count importance. An empty result makes the caller fall back to
            // the truth table.
            Hashtable htEventSonTreeNum = new Hashtable();
            bool bNoMultiEvent = false;
            string sActiveName = ProjectInfo.Instance.m_sCurrActivedTreeName;
            List<Node> ltBottomEventList = new List<Node>();
            int nMaxLevel = 0;
            Hashtable htFatherNodeList;
            string strName;
            foreach (WorkspaceForm wsSpace in ProjectInfo.Instance.workspaceList)
            {
                if (wsSpace.IsActivated || sActiveName == wsSpace.Text)
                {
                    bNoMultiEvent = wsSpace.m_bHaveMultiCauseEvent;
                    // Structural grouping is tried only when the workspace's
                    // m_bHaveMultiCauseEvent is false.
                    if (!bNoMultiEvent)
                    {
                        ltBottomEventList = wsSpace.GetAllBottomEventList();
                        htFatherNodeList = GetStructFatherNodeList(ltBottomEventList, ref nMaxLevel);
                        if (nMaxLevel == 1)
                        {
                            foreach (Node ndBottEvent in ltBottomEventList)
                            {
                                strName = ((Alrerel.Graph.Item)(ndBottEvent)).Text;
                                htEventSonTreeNum.Add(strName, 1);
                            }
                        }
                        else if (nMaxLevel == 2)
                        {
                            htEventSonTreeNum = GetStructImpoSeqListForThreeLayer(ltBottomEventList);
                        }
                        else
                        {
                            htEventSonTreeNum = GetStruImpoSeqListForMulLayAlikTree(ltBottomEventList, htFatherNodeList);
                        }
                    }
                    if (htEventSonTreeNum.Count == 0)
                    {

                        ParseTreeProcessForm frmCompImpoProc = new ParseTreeProcessForm();
                        frmCompImpoProc.m_wfCurrSpace = wsSpace;
                        frmCompImpoProc.m_bGetAcutalCutSet = true;
                        frmCompImpoProc.ShowDialog();
                        // If the cut set dialog did not finish, the loop ends with an empty table.
                        if (!frmCompImpoProc.m_bComplete)//如果没有计算完成就返回
                            break;

                        //这里应该允许使用期望次数重要度算法，而不允许使用重要度方法算法
                        #region
                        Hashtable htCutSetList;
                        htCutSetList = frmCompImpoProc.m_htCutSetList;
                        List<YtAnlyProOneSet> ltProcessCutSetList = null;
                        int nLevelCount = htCutSetList.Count;
                        // The last level of the returned cut set table holds the cut sets used
                        // here.
                        YtAnlyProLevelNodeSet tLevelSet = (YtAnlyProLevelNodeSet)(htCutSetList[nLevelCount - 1]);
                        ltProcessCutSetList = tLevelSet.lsProcessCutSetList;

                        bool bHaveMiddleEventInCutSet = frmCompImpoProc.m_bHaveMiddleEventInCutSet;

                        // With middle events in these cut sets, no ranking is made and the table
                        // stays empty.
                        if (bHaveMiddleEventInCutSet)//如果切集中有中间节点，则切换为使用期望次数重要度算法
                        {
                            break;
                        }

                        YtAnlyProOneSet tOneCutSet = new YtAnlyProOneSet();
                        int nCutSetCount;
                        List<YtProcessNode> lsCutNodeSet = null;
                        int nNodeCount;
                        int n, m;
                        YtProcessNode tProcNode = new YtProcessNode();
                        int nNodeIndex;
                        Node ndEvent ;
                        YtSimuNodeData tSimuNode;
                        List<Node> ltBottomEvent = wsSpace.GetAllBottomEventList();
                        Hashtable htExpectNumImpo;
                        double dCurrValue = 0;
                        htExpectNumImpo = new Hashtable();
                        // Every bottom event starts at 0, so an event in no cut set still gets a
                        // rank, the last one.
                        foreach (Node ndBottEvent in ltBottomEvent)
                        {
                            strName = ((Alrerel.Graph.Item)(ndBottEvent)).Text;
                            if (!htExpectNumImpo.ContainsKey(strName))
                            {
                                htExpectNumImpo.Add(strName, 0d);
                            }
                        }
                        for (nCutSetCount = ltProcessCutSetList.Count, n = 0; n < nCutSetCount; n++)
                        {
                            tOneCutSet = ltProcessCutSetList[n];
                            lsCutNodeSet = tOneCutSet.lsCutNodeSet;

                            for (nNodeCount = lsCutNodeSet.Count, m = 0; m < nNodeCount; m++)
                            {
                                tProcNode = lsCutNodeSet[m];
                                nNodeIndex = tProcNode.nNodeIndex;
                                // Indexes of 10000 and above refer to virtual nodes, looked up
                                // after subtracting 10000. Lower indexes are flow nodes.
                                if (nNodeIndex < 10000)
                                {
                                    ndEvent = GetFlowNodeByIndex(nNodeIndex);
                                    strName = ((Alrerel.Graph.Item)(ndEvent)).Text;
                                }
                                else
                                {
                                    tSimuNode = GetVirtualNodeData(nNodeIndex - 10000);
                                    strName = tSimuNode.sName;
                                }
                                if (htExpectNumImpo.ContainsKey(strName))
                                {
                                    dCurrValue = Convert.ToDouble(htExpectNumImpo[strName]);
                                    // Each cut set adds 1/size to each event in it. Example: cut
                                    // sets {A,B} and {A,C,D} give A = 1/2+1/3 ≈ 0.833, B = 0.5, C
                                    // = D ≈ 0.333.
                                    htExpectNumImpo[strName] = dCurrValue + (1.0 / nNodeCount);
                                }
                            }
                        }
                        ArrayList arrImpoList = new ArrayList(htExpectNumImpo.Values);
                        double dTmpVal = -1, dCompVal = 0;
                        int nLen = 0;
                        Hashtable htRankInfoBySameVal = new Hashtable();
                        //获取对一个列表只执行1次的迭代器
                        arrImpoList.Sort();
                        arrImpoList.Reverse();
                        IEnumerator ie = arrImpoList.GetEnumerator();
                        while (ie.MoveNext())
                        {
                            dCompVal = (double)ie.Current;
                            if (dCompVal != dTmpVal)
                            {
                                nLen++;
                                foreach (string strKey in htExpectNumImpo.Keys)
                                {
                                    dCurrValue = Convert.ToDouble(htExpectNumImpo[strKey]);
                                    if (dCurrValue == dCompVal)
                                    {
                                        htRankInfoBySameVal.Add(strKey, nLen);
                                    }
                                }
                            }
                            dTmpVal = dCompVal;
                        }
                        htEventSonTreeNum = htRankInfoBySameVal;
                        #endregion

                        break;
                    }
                    // Reached only when structural grouping already gave a non-empty table,
                    // because every path through the fallback block above leaves the loop first.
                    m_bUseStruProbPattern = true;
                    break;
                }
            }
            return htEventSonTreeNum;
        }

        /// <summary>
        /// 从判断概率重要度以模糊树状态参数进行结构重要度的计算
        /// </summary>
        /// <returns></returns>
        private int ComputeStruRateByProbRate(bool bIfDynTree)
        {
            // Runs a modal ParseTreeProcessForm in probability-rate mode for the workspace named
            // by the active tree name. It then takes the dialog's probability-importance table as
            // m_htStructImpoList and removes the middle events, so only bottom events remain.
            // Nothing changes if the dialog did not finish. The return value is always 0.
            int nOk = 0;
            ParseTreeProcessForm frmComputeStruRate;
            string sActiveName = ProjectInfo.Instance.m_sCurrActivedTreeName;
            List<Node> ltMiddleEventList;
            string sEventName;
            foreach (WorkspaceForm wsSpace in ProjectInfo.Instance.workspaceList)
            {
                // Only the caption is compared here; unlike the other lookups, the activated flag
                // is not used.
                if (sActiveName == wsSpace.Text)
                {
                    Node ndFirstNode = wsSpace.WorkspaceCaseFlow.Nodes[0];
                    m_bStaDynTree = wsSpace.m_bIfStaticDynTree;
                    frmComputeStruRate = new ParseTreeProcessForm();
                    frmComputeStruRate.m_wfCurrSpace = wsSpace;
                    frmComputeStruRate.m_bIfDynTree = bIfDynTree;
                    frmComputeStruRate.m_nMode = Constants.YT_COMPUTE_STRU_IMPO_RATE_BY_PROB_RATE;

                    frmComputeStruRate.m_nDataMode = m_nDataMode;

                    // A time point is passed for dynamic trees or data mode 1.
                    if (bIfDynTree || m_nDataMode == 1)
                    {
                        frmComputeStruRate.m_dTimePoint = m_dTimePoint;
                    }
                    frmComputeStruRate.m_bStructureAux = true;
                    frmComputeStruRate.ShowDialog();
                    if (!frmComputeStruRate.m_bComplete)//如果没有计算完成就返回
                        break;
                    // The field now refers to the dialog's own table, and the removals below act
                    // on that table.
                    m_htStructImpoList = frmComputeStruRate.m_htProbImpoRateList;
                    //下列时获取树中每个中间事件节点名字的循环 
                    ltMiddleEventList = wsSpace.GetAllMiddleEventList();
                    foreach (Node ndEvent in ltMiddleEventList)
                    {
                        sEventName = ((Alrerel.Graph.Item)(ndEvent)).Text;
                        if (m_htStructImpoList.ContainsKey(sEventName))
                        {
                            m_htStructImpoList.Remove(sEventName);
                        }
                    }
                    break;
                }
            }

            return nOk;
        }

        /// <summary>
        /// 计算结构重要度
        /// </summary>
        public void ComputeStaticTreeActImpoRate()
        {
            // Worker entry point. It tries the probability-importance table first, then structural
            // grouping, then the truth-table count over the cut sets. Every route ends with
            // YT_COMPUTE_STRUCT_IMPORT_RATE_COMPLETE, and DefWndProc closes the form on it. If the
            // dialog or grouping steps leave all tables empty, the cut set route runs.
            int nLen;
            nLen = m_htMinCurSet.Count;
            YtAnlyProOneSet tOneCutSet = new YtAnlyProOneSet();
            int nCutSetCount;
            YtProcessNode tProcNode =new YtProcessNode();
            List<YtAnlyProOneSet> ltCutSetList = null;
            List<YtProcessNode> lsCutNodeSet = null;
            int nNodeCount;
            YtAnlyProLevelNodeSet tLevelSet;
            Node ndEvent;
            int nNodeIndex;
            int m, n;
            List<double> ltCutSetProb = new List<double>();
            bool bStarPrint = true;
            string strName;
            List<SetEventSimpNameList> ltSimpNameCutSetList = new List<SetEventSimpNameList>();
            SetEventSimpNameList tSimpNameCutSet;
            List<string> ltNameTable=new List<string> ();
            Hashtable htEventTable = new Hashtable();
            Hashtable htEventSonTreeNum = new Hashtable();
            int nState;
            string sSimName;
            YtSimuNodeData tSimuNode;
            // Probability importance is tried only with middle events in the cut sets and
            // m_nCutSetType 0.
            if (this.m_bHaveMiddleEventInCutSet&&m_nCutSetType==0)
            {
                ComputeStruRateByProbRate(false);  
            }

            // A non-empty table here, whether filled by the step above or set before the run, ends
            // the worker at once in probability mode.
            int nStruImpoCount = m_htStructImpoList.Count;
            if (nStruImpoCount == 0)
            {
                // Structural grouping is attempted only when middle events are in the cut sets.
                // Otherwise htEventSonTreeNum stays empty.
                if (m_bHaveMiddleEventInCutSet)
                {
                    htEventSonTreeNum = GetStructImpoSeqList(); 
                }
                nStruImpoCount = htEventSonTreeNum.Count;
                if (nStruImpoCount == 0)
                {
                    // The cut sets come from m_apnsWholeLevelCutSetList with middle events, and
                    // from the last level of m_htMinCurSet without.
                    if (m_bHaveMiddleEventInCutSet)
                    {
                        tLevelSet = m_apnsWholeLevelCutSetList;
                    }
                    else
                    {
                        tLevelSet = (YtAnlyProLevelNodeSet)(m_htMinCurSet[nLen - 1]);
                    }
                    ltCutSetList = tLevelSet.lsProcessCutSetList;

                    List<string> ltCutCombinList = new List<string>();
                    for (nCutSetCount = ltCutSetList.Count, m = 0; m < nCutSetCount; m++)
                    {
                        tOneCutSet = ltCutSetList[m];
                        lsCutNodeSet = tOneCutSet.lsCutNodeSet;
                        ltCutSetProb.Clear();
                        ltCutCombinList = new List<string>();

                        tSimpNameCutSet = new SetEventSimpNameList();
                        for (nNodeCount = lsCutNodeSet.Count, n = 0; n < nNodeCount; n++)
                        {
                            tProcNode = lsCutNodeSet[n];
                            nState = tProcNode.nState;
                            nNodeIndex = tProcNode.nNodeIndex;
                            // Indexes of 10000 and above are virtual nodes, looked up after
                            // subtracting 10000.
                            if (nNodeIndex < 10000)
                            {
                                ndEvent = GetFlowNodeByIndex(nNodeIndex);

                                Convert.ToInt32(ndEvent.Properties["EventType"].Value);
                                Convert.ToInt16(ndEvent.Properties["DistributeFun"].Value);

                                strName = ((Alrerel.Graph.Item)(ndEvent)).Text;
                                // A new name gets "C" plus the current count of m_htNameSet, so
                                // names are numbered in first-seen order. Example: {A, B with
                                // state 1} then {B, C} give "C0", "!C1" and "C1", "C2".
                                if (!m_htNameSet.ContainsKey(strName))
                                {
                                    sSimName = "C" + Convert.ToString(m_htNameSet.Count);
                                    m_htNameSet.Add(strName, sSimName);
                                    ltNameTable.Add(strName);
                                }
                                else
                                {
                                    sSimName = Convert.ToString(m_htNameSet[strName]);
                                }
                                // nState 1 negates the operand for this occurrence only. The short
                                // name stored in m_htNameSet has no "!".
                                if (nState == 1)
                                {
                                    sSimName = "!" + sSimName;
                                }
                            }
                            else
                            {
                                // Virtual nodes never get the "!" prefix, whatever their nState.
                                tSimuNode = GetVirtualNodeData(nNodeIndex - 10000);
                                strName = tSimuNode.sName;
                                if (!m_htNameSet.ContainsKey(strName))
                                {
                                    sSimName = "C" + Convert.ToString(m_htNameSet.Count);
                                    m_htNameSet.Add(strName, sSimName);
                                    ltNameTable.Add(strName);
                                }
                                else
                                {
                                    sSimName = (string)(m_htNameSet[strName]);
                                }
                            }

                            ltCutCombinList.Add(sSimName);
                        }
                        tSimpNameCutSet.stlNameList = ltCutCombinList;
                        ltSimpNameCutSetList.Add(tSimpNameCutSet);
                        // Progress is reported every 500 cut sets. DefWndProc passes this id to
                        // the base.
                        if ((m + 1) % 500 == 0)
                        {
                            SendMsgToMainForm(YT_COMPUTE_ONE_CUTSET, (m + 1), (m + 1));
                        }
                    }

                    if (bStarPrint)
                    {
                        // The public fields are set before ComputeImpoRate, which reads
                        // m_htNameSet for the condition count.
                        m_ltSimpNameCutSetList = ltSimpNameCutSetList;
                        m_htEventTable = htEventTable;
                        m_ltWholeNameList = ltNameTable;
                        int nTotalCount = m_htNameSet.Count;
                        ComputeImpoRate(nTotalCount, ltSimpNameCutSetList, ltNameTable);
                        SendMsgToMainForm(YT_COMPUTE_STRUCT_IMPORT_RATE_COMPLETE, 0, 0);
                    }
                }
                else
                {
                    // The group ranking is handed over in m_htStruEventSeqList, and
                    // m_htStructImpoList stays empty.
                    m_htStruEventSeqList = htEventSonTreeNum;
                    SendMsgToMainForm(YT_COMPUTE_STRUCT_IMPORT_RATE_COMPLETE, 0, 0);
                }
            }
            else
            {
                m_bUseStruProbPattern = true;
                SendMsgToMainForm(YT_COMPUTE_STRUCT_IMPORT_RATE_COMPLETE, 0, 0);
            }
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent does not assign components, so here only base.Dispose releases
            // the form and its text box.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 初始化
        /// </summary>
        private void InitializeComponent()
        {
            this.txInfo = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // txInfo
            // 
            this.txInfo.Location = new System.Drawing.Point(9, 12);
            this.txInfo.Multiline = true;
            this.txInfo.Name = "txInfo";
            this.txInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txInfo.Size = new System.Drawing.Size(325, 288);
            this.txInfo.TabIndex = 2;
            // 
            // StructImpoCompProcForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(346, 324);
            this.Controls.Add(this.txInfo);
            this.Name = "StructImpoCompProcForm";
            this.Text = "StrcutImpoProcess";
            this.Load += new System.EventHandler(this.StructImpoCompProcForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
