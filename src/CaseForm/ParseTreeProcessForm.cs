/*
 * Shows a small progress window for fault tree work that runs on a background thread started from
 * the Load event. The caller sets the public fields (workspace, mode, data mode, time point,
 * flags) and calls ShowDialog. Load picks ParseTree, ComputeProb or ComputeProbImpoRate by m_nMode
 * and runs it on a new thread. The worker reports progress by sending custom window messages to
 * the window titled after this form. DefWndProc, running on the form's own thread, turns them into
 * lines in the log box. The complete message sets m_bComplete and closes the form, and the caller
 * then reads the result tables copied into the public fields.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Alrerel.Graph;

namespace pledit.CaseForm
{
    /// <summary>
    /// 故障树分析进度窗体，load事件触发进程，以windows消息通报树解析进度
    /// </summary>
    public class ParseTreeProcessForm : Form
    {
        #region 成员变量声明
        /// <summary>
        /// 开始消息，该消息标示解析树的进度
        /// </summary>
        public const int YT_PARSE_START_MESSAGE = 0x0400 + 20;
        /// <summary>
        /// 每一层完成的消息，该消息标示解析树的进度
        /// </summary>
        public const int YT_PARSE_CUTSET_LEVEL_MESSAGE = 0x0400 + 21;
        /// <summary>
        /// 割集搜索中，处理序列的消息，该消息标示解析树的进度
        /// </summary>
        public const int YT_PARSE_CUTSET_SEQ_MESSAGE = 0x0400 + 22;
        /// <summary>
        /// 约减割集处理消息，该消息标示解析树的进度
        /// </summary>
        public const int YT_PARSE_CUTSET_CLEAR_REDUNDENT_MESSAGE = 0x0400 + 23;
        /// <summary>
        /// 检查特殊割集处理消息，该消息标示解析树的进度
        /// </summary>
        public const int YT_PARSE_CUTSET_CHECK_SPEC_CUT_MESSAGE = 0x0400 + 24;
        /// <summary>
        /// 解析完成消息，该消息标示解析树的进度
        /// </summary>
        public const int YT_PARSE_COMPLETE_MESSAGE = 0x0400 + 30;
        /// <summary>
        /// 结构重要度蒙特卡洛计算概率求解完成
        /// </summary>
        public const int YT_GET_STRU_PROB_COMPLETE_MESSAGE = 0x0400 + 40;
        /// <summary>
        /// 结构重要度蒙特卡洛计算概率求解失败
        /// </summary>
        public const int YT_GET_STRU_PROB_FAILED_MESSAGE = 0x0400 + 50;

        /// <summary>
        /// Set to true only when YT_PARSE_COMPLETE_MESSAGE arrives. The failure message closes the
        /// form with it still false, so callers check it after ShowDialog before reading any
        /// results.
        /// </summary>
        public bool m_bComplete = false;
        /// <summary>
        /// Filled by ParseTree from the workspace. ComputeProb reads it to decide whether the time
        /// point is always passed, so on a fresh instance in modes 1 and 3 it stays false unless
        /// the caller sets it.
        /// </summary>
        public bool m_bIfDynTree = false;
        public System.Collections.Hashtable m_htCurrWsFdepTable;  //当前树的函数表
        public WorkspaceForm m_wfCurrSpace;
        /// <summary>
        /// Last level number received by the level message. It is reused in every following
        /// sequence message text until the next level arrives.
        /// </summary>
        private int m_nCurrParseLevel = 0;
        /// <summary>
        /// Chooses between the workspace's actual and minimal cut set searches in ParseTree, and is
        /// copied onto the workspace before the search.
        /// </summary>
        public bool m_bGetAcutalCutSet = false;  //是否求取真正的割集
        public bool m_bLimitEventCount = false;  //割集搜素中是否进行事件计数控制，默认为false
        public YtAnlyProLevelNodeSet m_apnsWholeLevelCutSetList;  //搜索的全割集
        public bool m_bHaveMiddleEventInCutSet = false; //割集中是否有中间事件
        /// <summary>
        /// 模式（0：获取割集；1：计算发生概率）
        /// </summary>
        public int m_nMode = 0;
        /// <summary>
        /// 数据模式（0：故障概率；1：故障率和工作时间）
        /// </summary>
        public int m_nDataMode = 0;
        /// <summary>
        /// Time at which probabilities are evaluated; ComputeProb and ComputeProbImpoRate decide
        /// when it is actually passed and when -1.0 is used instead.
        /// </summary>
        public double m_dTimePoint = 0.0;
        /// <summary>
        /// Replaced, not merged, by the workspace's cut set table at the end of ParseTree.
        /// </summary>
        public System.Collections.Hashtable m_htCutSetList = new System.Collections.Hashtable();  //割集列表--改为Hashtable以提高效率
        /// <summary>
        /// 动态割集序列名及其对应的顺序数据列表
        /// </summary>
        public System.Collections.Hashtable m_htDynGateDataIndex = new System.Collections.Hashtable();
        /// <summary>
        /// 底事件失效概率列表
        /// </summary>
        public System.Collections.Hashtable m_htSparePartList = new System.Collections.Hashtable();
        /// <summary>
        /// 动态非逻辑门连接的子树压缩之后得到的底事件失效概率列表
        /// </summary>
        public System.Collections.Hashtable m_htCondensedEventNodeProbList = new System.Collections.Hashtable();
        /// <summary>
        /// 当前树是否其底下所挂动态树是否都为静态逻辑门和独立模块
        /// </summary>
        public bool m_bIfStaticDynTree = true;
        /// <summary>
        /// 当前树顶事件概率
        /// </summary>
        public double m_dTopEvnetProp = -1f;

        /// <summary>
        /// 中间事件概率列表
        /// </summary>
        private System.Collections.Hashtable m_htMiddleEventProbList = new System.Collections.Hashtable();

        /// <summary>
        /// Filled from the workspace by ComputeProbImpoRate, together with m_htRelProbImpoRateList.
        /// </summary>
        public System.Collections.Hashtable m_htProbImpoRateList = new System.Collections.Hashtable();  //基于概率的重要度列表

        /// <summary>
        /// 相对概率重要度列表
        /// </summary>
        public System.Collections.Hashtable m_htRelProbImpoRateList = new System.Collections.Hashtable();
        /// <summary>
        /// 多线程结构重要度
        /// </summary>
        public bool m_bStructureAux = false;
        /// <summary>
        /// 仅计算故障概率
        /// </summary>
        public bool m_bComputeProbOnly = false;
        #endregion
        #region window message的相关设置
        /// <summary>
        ///FindWindow is used to get the window handle of our target window. 
        /// </summary>
        private static int FindWindow(string lpClassName, string lpWindowName) => Win32Messages.User32.FindWindow(lpClassName, lpWindowName);

        /// <summary>
        /// User the SendMessage API function 
        /// </summary>
        private static IntPtr SendMessage(int hWnd, int Msg, IntPtr wParam, IntPtr lParam) => Win32Messages.User32.SendMessage(hWnd, Msg, wParam, lParam);

        public static void PostMessage(IntPtr hWnd, Int32 Msg, Int32 wParam, Int32 lParam) => Win32Messages.User32.PostMessage(hWnd, Msg, wParam, lParam);
        #endregion

        /// <summary>
        /// The work does not start until Load, so every public field must be set before ShowDialog.
        /// </summary>
        public ParseTreeProcessForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="MSG">消息编号</param>
        /// <param name="WParam">消息参数</param>
        /// <param name="LParam">消息参数</param>
        public void SendMsgToMainForm(int MSG, int WParam, int LParam)
        {
            // The target is found by window title, which must equal this form's Text set in
            // InitializeComponent. Changing either one stops progress reporting. If the window is
            // not found, the message is dropped.
            int WINDOW_HANDLER = FindWindow(null, "ParseTreeProcess");
            if (WINDOW_HANDLER == 0)
            {
                return;
            }

            IntPtr result = SendMessage(WINDOW_HANDLER, MSG, new IntPtr(WParam), new IntPtr(LParam));

            Int64 r = result.ToInt64();
        }

        /// <summary>
        /// 窗口过程，重写该函数用于接收处理windows消息
        /// </summary>
        /// <param name="m"></param>
        protected override void DefWndProc(ref Message m)
        {
            // Each message builds the new log text by putting its line in front of the old text,
            // so the newest line is at the top.
            string sText = "";
            string sOldText = this.txInfo.Text;
            int nLen = sOldText.Length;
            // Once the log exceeds 5000 characters the old text is dropped, so the next line
            // written becomes the whole log. Messages that write nothing leave the box as it is.
            if (nLen > 5000)
            {
                sOldText = "";
                GC.Collect();
            }
            // The ids sit in the WM_USER range (0x0400 upward), away from system messages. Any id
            // not listed here goes to the base default procedure.
            switch (m.Msg)
            {
                case YT_PARSE_START_MESSAGE:

                    // In modes other than 0 the same start message is worded as the start of a
                    // quantitative calculation.
                    if (m_nMode == 0)
                    {
                        sText = "开始解析故障树......\r\n" + sOldText;
                    }
                    else
                    {
                        sText = "开始定量计算故障树......\r\n" + sOldText;
                    }
                    this.txInfo.Text = sText;
                    break;

                case YT_PARSE_CUTSET_LEVEL_MESSAGE:
                    // WParam carries the level number, stored for the sequence messages that
                    // follow. It must fit in 16 bits for Convert.ToInt16.
                    string sCurLevel = Convert.ToString(m.WParam);
                    m_nCurrParseLevel = Convert.ToInt16(sCurLevel);
                    break;

                case YT_PARSE_CUTSET_SEQ_MESSAGE:
                    // WParam is the total and LParam the current index. After level 2, LParam 3
                    // and WParam 10 give the line 正在解析第2阶第3个序列(共10个).
                    sText = "正在解析第" + m_nCurrParseLevel + "阶第" + m.LParam.ToInt64() + "个序列(共" + m.WParam.ToInt64() + "个)......\r\n" + sOldText;
                    this.txInfo.Text = sText;
                    break;

                case YT_PARSE_CUTSET_CLEAR_REDUNDENT_MESSAGE:
                    sText = "开始约减割集......\r\n" + sOldText;
                    this.txInfo.Text = sText;
                    break;

                case YT_PARSE_CUTSET_CHECK_SPEC_CUT_MESSAGE:
                    // Same WParam/LParam meaning as the sequence message, but without a level
                    // number.
                    sText = "正在检查第" + m.LParam.ToInt64() + "个序列(共" + m.WParam.ToInt64() + "个)......\r\n" + sOldText;
                    this.txInfo.Text = sText;
                    break;

                case YT_PARSE_COMPLETE_MESSAGE:
                    // The flag must be set before Close, because Close ends the caller's
                    // ShowDialog and the caller then reads it.
                    m_bComplete = true;
                    this.Close();
                    break;
                case YT_GET_STRU_PROB_COMPLETE_MESSAGE:
                    sText = "辅助概率生成完毕" + "\r\n" + sOldText;
                    this.txInfo.Text = sText;
                    break;
                case YT_GET_STRU_PROB_FAILED_MESSAGE:
                    sText = "辅助概率生成失败" + "\r\n" + sOldText;
                    this.txInfo.Text = sText;
                    // Closing here ends the dialog without setting m_bComplete, which is how the
                    // caller sees the failure.
                    this.Close();
                    break;

                default:

                    // Every other message, including normal window messages, gets the default
                    // handling.
                    base.DefWndProc(ref m);
                    break;
            }
        }
        /// <summary>
        /// Modes 0, 1 and 2 run ParseTree, ComputeProb and ComputeProbImpoRate; mode 3 runs
        /// ComputeProb with m_bStructureAux turned on. Any other mode starts no thread, so nothing
        /// sends the complete message and nothing closes the form.
        /// </summary>
        private void ParseTreeProcessForm_Load(object sender, EventArgs e)
        {
            System.Threading.Thread parseWholeTree = null;
            if (m_nMode == 0)
            {
                parseWholeTree = new System.Threading.Thread(new System.Threading.ThreadStart(ParseTree));
                parseWholeTree.Start();
            }
            else if (m_nMode == 1)
            {
                parseWholeTree = new System.Threading.Thread(new System.Threading.ThreadStart(ComputeProb));
                parseWholeTree.Start();
            }
            else if (m_nMode == 2)
            {
                parseWholeTree = new System.Threading.Thread(new System.Threading.ThreadStart(ComputeProbImpoRate));
                parseWholeTree.Start();
            }
            else if (m_nMode == 3)  /*结构重要度新算法*/
            {
                this.m_bStructureAux = true;
                parseWholeTree = new System.Threading.Thread(new System.Threading.ThreadStart(ComputeProb));
                parseWholeTree.Start();
            }
        }
        /// <summary>
        ///	解析故障树
        /// </summary>
        private void ParseTree()
        {
            string currentTreeName = ProjectInfo.Instance.m_sCurrActivedTreeName;
            SendMsgToMainForm(YT_PARSE_START_MESSAGE, 0, 0);
            m_wfCurrSpace.m_bGetActualCutSet = m_bGetAcutalCutSet;
            if (m_wfCurrSpace != null)
            {
                //将当前树所依赖的子树的函数表赋予函数列表
                this.m_wfCurrSpace.m_htFdepTable = this.m_htCurrWsFdepTable;
                // The event-count limit flag goes to both searches. Only the choice of search
                // depends on m_bGetAcutalCutSet, which was copied to the workspace above.
                if (this.m_bGetAcutalCutSet)
                {
                    m_wfCurrSpace.GetActualMinCurrSetForActiveTree(this.m_bLimitEventCount);  //获取割集
                }
                else
                {
                    m_wfCurrSpace.GetMinCurrSetForActiveTree(this.m_bLimitEventCount);  //获取割集
                }
                // Results are read back from the workspace only after the search call has returned
                // on this thread.
                m_htCutSetList = m_wfCurrSpace.GetCutSetHashTable();
                m_htDynGateDataIndex = m_wfCurrSpace.GetAuxCutSeqDataList();

                m_bIfDynTree = m_wfCurrSpace.IfHaveDynGate();
                this.m_bIfStaticDynTree = this.m_wfCurrSpace.m_bIfStaticDynTree;
                // The spare part table is fetched only for trees with dynamic gates. For static
                // trees it keeps its earlier value, which is an empty table on a new form.
                if (m_bIfDynTree)
                {
                    m_htSparePartList = this.m_wfCurrSpace.GetSparePartInfoForActiveTree();
                }
                m_htCondensedEventNodeProbList = this.m_wfCurrSpace.m_htCondensedSonTreeProbList;
                m_apnsWholeLevelCutSetList = this.m_wfCurrSpace.m_apnsWholeLevelCutSetList;
                m_bHaveMiddleEventInCutSet = this.m_wfCurrSpace.m_bHaveMiddleEventInCutSet;
                // Sent last, after every result field is copied, because its handler closes the
                // form and the caller reads the fields right after.
                SendMsgToMainForm(YT_PARSE_COMPLETE_MESSAGE, 0, 0);
            }
        }
        /// <summary>
        /// 计算顶事件发生概率
        /// </summary>
        private void ComputeProb()
        {
            SendMsgToMainForm(YT_PARSE_START_MESSAGE, 0, 0);
            // Dynamic trees always use the time point. Static trees use it only when m_nDataMode
            // is not 0 (failure rate and working time); otherwise -1.0 is passed.
            if (m_bIfDynTree)
            {
                this.m_dTopEvnetProp = this.m_wfCurrSpace.GetTopEventProbByBTVT(m_dTimePoint, this.m_bStructureAux);
            }
            else
            {
                if (m_nDataMode != 0)
                {
                    this.m_dTopEvnetProp = this.m_wfCurrSpace.GetTopEventProbByBTVT(this.m_dTimePoint, this.m_bStructureAux);
                }
                else
                {
                    this.m_dTopEvnetProp = this.m_wfCurrSpace.GetTopEventProbByBTVT(-1.0, this.m_bStructureAux);
                }
            }
            // With m_bComputeProbOnly set, the form closes right after the top event probability.
            // Otherwise importance rates are computed next on the same thread.
            if (!m_bComputeProbOnly)
            {
                // A top event probability of zero or below, including the initial -1, counts as
                // failure: the failure message closes the form and m_bComplete stays false.
                if (this.m_dTopEvnetProp > 0)
                {
                    // The middle event probabilities are taken from the workspace before the rates
                    // are computed.
                    this.m_htMiddleEventProbList = this.m_wfCurrSpace.m_htMiddleEventProbList;
                    SendMsgToMainForm(YT_GET_STRU_PROB_COMPLETE_MESSAGE, 0, 0);
                    // Called directly, so it sends its own start message and the final complete
                    // message that closes the form.
                    ComputeProbImpoRate();
                }
                else
                {
                    SendMsgToMainForm(YT_GET_STRU_PROB_FAILED_MESSAGE, 0, 0);
                }
            }
            else
            {
                SendMsgToMainForm(YT_PARSE_COMPLETE_MESSAGE, 0, 0);
            }
        }
        /// <summary>
        /// 计算概率与重要度
        /// </summary>
        private void ComputeProbImpoRate()
        {
            SendMsgToMainForm(YT_PARSE_START_MESSAGE, 0, 0);
            // The time point is passed only when m_nDataMode is not 0. Unlike ComputeProb, the
            // dynamic-tree flag is not consulted here.
            if (m_nDataMode != 0)
            {
                m_wfCurrSpace.GetProbRateForAllBottomEvent(this.m_dTopEvnetProp, this.m_dTimePoint, this.m_bStructureAux);
            }
            else
            {
                m_wfCurrSpace.GetProbRateForAllBottomEvent(this.m_dTopEvnetProp, -1.0, this.m_bStructureAux);
            }
            // Both rate tables are copied from the workspace once the call returns. The complete
            // message is sent only after that.
            m_htProbImpoRateList = this.m_wfCurrSpace.m_htProbImpoRateList;
            this.m_htRelProbImpoRateList = this.m_wfCurrSpace.m_htRelProbImpoRateList;
            SendMsgToMainForm(YT_PARSE_COMPLETE_MESSAGE, 0, 0);
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox txInfo;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the single multiline, vertically scrolling log box and wires Load, which starts
        /// the worker thread.
        /// </summary>
        private void InitializeComponent()
        {
            this.txInfo = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // txInfo
            this.txInfo.Location = new System.Drawing.Point(12, 21);
            this.txInfo.Multiline = true;
            this.txInfo.Name = "txInfo";
            this.txInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txInfo.Size = new System.Drawing.Size(331, 237);
            this.txInfo.TabIndex = 3;
            // ParseTreeProcessForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(357, 304);
            this.Controls.Add(this.txInfo);
            this.MaximizeBox = false;
            this.Name = "ParseTreeProcessForm";
            this.Text = "ParseTreeProcess";
            this.Load += new System.EventHandler(this.ParseTreeProcessForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
