/*
 * Runs a quantitative fault-tree analysis on a worker thread and shows its progress in a small
 * dialog. The Load handler picks one of three jobs from the public fields the caller sets before
 * showing the form. The static job sums cut-set products and then adds inclusion-exclusion terms.
 * The dynamic job turns cut sets into cut sequences and solves one Markov chain per sequence. The
 * importance job builds a full truth table. Each job reads the cut sets from the last entry of
 * m_htMinCurSet (the importance job may use m_apnsWholeLevelCutSetList instead) and reports
 * through custom window messages. DefWndProc handles those messages on the UI thread, and the
 * completion or failure message closes the dialog. Results stay in public fields such as
 * m_dTopEventProb, m_htProbImpoList and m_bComplete for the caller to read after the dialog
 * closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Collections;
using pledit;
using pledit.ExplorerUtils;

using pledit.ExpOperUtils;
using Alrerel.Graph;

using pledit.CommonUse;
using pledit.FormToolUtils;


using Alrerel;

using DynSetExpParser;
using MarkovChainDeal;

namespace pledit.CaseForm
{
    /// <summary>
    /// Progress dialog and calculation host in one: the worker methods run on a separate thread and
    /// talk back to this same window only through messages sent to the window whose title is
    /// "QuantityAnlyProcess".
    /// </summary>
    public class QuantAnlyProcessForm : Form
    {
        //计算完成的消息
        public const int YT_COMPUTE_ONE_CUTSET                 = (0x0400 + 2);
        /// <summary>
        /// Each message id is 0x0400 (WM_USER) plus an offset, so it cannot clash with system
        /// messages; DefWndProc switches on these values, and WParam and LParam carry counters such
        /// as the current index and the total.
        /// </summary>
        public const int YT_COMPUTE_COMPLETE_MESSAGE           = (0x0400 + 3);
        /// <summary>
        /// Sent when a Markov chain has repeated factors or gives a non-positive result; DefWndProc
        /// shows a message box, sets m_bComplete to false and closes the dialog.
        /// </summary>
        public const int YT_COMPUTE_FAILED_MESSAGE             = (0x0400 + 4);
        /// <summary>
        /// Sent once per cut set after its cut sequences are extracted; the text is only built when
        /// m_nCutSetType is 1.
        /// </summary>
        public const int YT_GET_WHOLE_CUTSEQSET                = (0x0400 + 5);
         
        public const int YT_COMPUTE_WHOLE_PROB                 = (0x0400 + 6);
        public const int YT_COMPUTE_IMPORT_RATE                = (0x0400 + 7);

        public const int YT_COMPUTE_LEVEL_DATA_MESSAGE = (0x0400 + 8);
        public const int YT_COMPUTE_LEVEL_COMBINE_MESSAGE = (0x0400 + 9);
        public const int YT_COMPUTE_LEVEL_GET_SPEC_COMBINE_MESSAGE = (0x0400 + 10);
        /// <summary>
        /// DefWndProc shows WParam as the current leaf and LParam as the total number of leaves.
        /// </summary>
        public const int YT_IMPORT_RATE_TRUETH_TALBE_LEAFE_MESSAGE = (0x0400 + 250);

        /// <summary>
        /// ComputeImpoRate sends this once for each event whose importance values have been stored.
        /// </summary>
        public const int YT_COMPUTE_IMPORT_RATE_COMPLETE  = (0x0400 + 234);
        //消息发送方法 
        private static IntPtr SendMessage(Int32 hWnd, Int32 msg, IntPtr wParam, IntPtr lParam) => Win32Messages.User32.SendMessage(hWnd, msg, wParam, lParam);
        //发送消息
        public static void PostMessage(IntPtr hWnd, Int32 msg, Int32 wParam, Int32 lParam) => Win32Messages.User32.PostMessage(hWnd, msg, wParam, lParam);

        /// <summary>
        /// SendMsgToMainForm passes a null class name, so only the window title matters; the result
        /// is 0 when no top-level window has that title.
        /// </summary>
        private static Int32 FindWindow(String lpClassName, String lpWindowName) => Win32Messages.User32.FindWindow(lpClassName, lpWindowName);

        /// <summary>
        /// Designer container; InitializeComponent never assigns it, so Dispose skips it while it
        /// stays null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Multiline log in which each handled message puts its new line above the earlier text.
        /// </summary>
        private System.Windows.Forms.TextBox txInfo;

        /// <summary>
        /// 0 selects the static path in Load and the "fault mode" wording in DefWndProc; any other
        /// value selects the Markov path and its wording.
        /// </summary>
        public int m_nCutSetType;

        ////当前一个割集的字符串表示(简化名和原始名)
        public string m_sCurrCutSetStr = "";

        //简化名字典
        public System.Collections.Hashtable m_htNameSet = new System.Collections.Hashtable();
        //简化名形式的割集列表
        public  List<SetEventSimpNameList> m_ltSimpNameCutSetList = new List<SetEventSimpNameList>();
        //结果为概率和结果为表达式的事件表
        
        public  Hashtable m_htEventTable = new Hashtable();

        /// <summary>
        /// Full event names in the order they were first met. Position i matches the event's
        /// nConIndex and its "C"+i simplified name, as long as m_htNameSet was empty when the run
        /// began; ComputeImpoRate depends on this match.
        /// </summary>
        public List<string> m_ltWholeNameList = new List<string>();

        /// <summary>
        /// 0 reads each basic event's fixed "Prob" property; any other value derives the
        /// probability from "Lamda" at m_dTimePoint, and only for distribution 0.
        /// </summary>
        public int m_nDataMode;

        /// <summary>
        /// Inclusion-exclusion orders above this value may stop early once a term falls below a
        /// tenth of the previous one.
        /// </summary>
        public int m_nMaxComputeLevel = 5;//最大容斥阶数
        /// <summary>
        /// Static path: starts as the sum of cut-set products, then each expansion term is added
        /// with its sign. Dynamic path: the sum of all chain results. The importance path reads it
        /// as given.
        /// </summary>
        public double m_dTopEventProb;//计算的顶事件的全概率结果计算的时候缓存用的
        /// <summary>
        /// Set to true by DefWndProc on the completion message and to false on failure; the caller
        /// reads it after the dialog closes.
        /// </summary>
        public bool m_bComplete;

        /// <summary>
        /// One probability per cut set on the static path, or one weighted chain result per cut
        /// sequence on the Markov path; ComputeNotInterSpecLevelVal reads it by position.
        /// </summary>
        private List<double> m_ltCutSeqProbList = new List<double>();
        
        //存储计算的结构重要度
        public Hashtable m_htStructImpoList = new Hashtable();
        //概率重要度
        public Hashtable m_htProbImpoList = new Hashtable();
        //相对概率重要度列表
        public Hashtable m_htRelProbImpoList = new Hashtable();

        //动态树中虚事件指标缓存列表
        public Hashtable m_htSimuNodeList = new Hashtable();
        /// <summary>
        /// Cache keyed by node text. Each entry is the top probability of the sub-tree that a
        /// type-4 event stands for, so MenuStripAndToolbarUtils.ComputeSpecTreeTopProb runs at most
        /// once per name for this form.
        /// </summary>
        private Hashtable m_htSonTreeProbList = new Hashtable();
        //动态树凝聚子树指标缓存列表
        public Hashtable m_htCondensedSonTreeProbList = new Hashtable();
        //动态树凝聚子树上合并的中间事件的概率
        public Hashtable m_htMiddleEventProbList = new Hashtable();

        //所有割集上的事件序列
        private List<YtCutSeqEventList> m_ltAllCutSetEventList = new List<YtCutSeqEventList>();

        public int m_nFileIndex;
        /// <summary>
        /// The tree whose cut sets are computed: their node indexes are looked up in it.
        /// </summary>
        public WorkspaceForm m_wfCurrSpace;
        /// <summary>
        /// Cut sets keyed by integer level 0..Count-1; only the entry at Count-1 is read here, so
        /// the caller must fill every key up to that one.
        /// </summary>
        public Hashtable m_htMinCurSet;
        /// <summary>
        /// Spare-part name mapped to SparePartData (main-part table and sleep factor). The Markov
        /// path calls ContainsKey on it directly, so it must be set before that path runs.
        /// </summary>
        public Hashtable m_htSpareList;

        //是否要处理平衡
        public bool m_bGetAcutalImpoRate = false;
        
        /// <summary>
        /// 是否统计结构重要度和概率重要度
        /// </summary>
        public bool m_bComputeStrcutImpo = false;

        /// <summary>
        /// 是否进行静态转动态的树的分析
        /// </summary>
        public bool m_bStaDynTree = false;

        /// <summary>
        /// Event name shown in the progress text. When it equals "T1", the static path also writes
        /// the first-order sum and each expansion term to a text file.
        /// </summary>
        public string m_ProbEventName = "";

        /// <summary>
        /// Used in place of the last m_htMinCurSet entry by the importance path when
        /// m_bHaveMiddleEventInCutSet is true.
        /// </summary>
        public YtAnlyProLevelNodeSet m_apnsWholeLevelCutSetList;//所有的割集对应的LevelNodeSet对象

        public bool m_bHaveMiddleEventInCutSet;//割集里是否包含中间事件

        /// <summary>
        /// Time t in p = 1 - exp(-λt). The Markov path runs only when it is above 0. The static
        /// path needs it above 0 unless m_nDataMode is 0.
        /// </summary>
        public double m_dTimePoint;

        /// <summary>
        /// When true, an event with no sub-tree, middle-event or simulation source gets probability
        /// 0.5 in the event table; the cut-set product on the static path still uses the node's own
        /// data.
        /// </summary>
        public bool m_bStructureAux;

        public QuantAnlyProcessForm()
        {
            // Creates the text box and attaches the Load handler that starts the worker.
            InitializeComponent();
        }

        /// <summary>
        /// Looks the window up on every call. When it is missing (the dialog was closed), the
        /// message is dropped.
        /// </summary>
        public void SendMsgToMainForm(int MSG, int WParam, int LParam)
        {
            // The window is found by title, so the worker needs no form reference. If the title in
            // InitializeComponent changes, every message is dropped.
            int hWnd = FindWindow(null, "QuantityAnlyProcess");
            if (hWnd == 0)
            {
                return;
            }
            // SendMessage is synchronous: the worker waits until the UI thread has handled the
            // message, so updates appear in the order they were sent. The return value is not
            // used.
            Int64 Result = SendMessage(hWnd, MSG, new IntPtr(WParam), new IntPtr(LParam)).ToInt64();
        }
        /// <summary>
        /// Control.WndProc hands on messages it does not handle itself, so the custom ids end up in
        /// this method and run on the UI thread; each case places its new line above the current
        /// text.
        /// </summary>
        protected override void DefWndProc(ref System.Windows.Forms.Message m)
        {
            string strInfo = "";
            string strText = txInfo.Text;
            int nStrLen = strText.Length;
            // Once the log passes 5000 characters, the earlier text is dropped, and the next
            // message starts a fresh log.
            if (nStrLen > 5000)
            {
                strText = "";
                GC.Collect();
            }
            switch (m.Msg)
            {
                case YT_COMPUTE_ONE_CUTSET:
                    if (m_nCutSetType == 0)
                    {
                        // LParam is the number of cut sets processed so far: multiples of 500 on
                        // the static path, or the chain index on the Markov path.
                        strInfo = "第[" + Convert.ToString(m.LParam) + "]个故障模式计算完成!\r\n" + strText;
                    }
                    else
                    {
                        strInfo = "第[" + Convert.ToString(m.LParam) + "]条Marcov链计算完成!\r\n" + strText;
                    }
                    
                    txInfo.Text = strInfo;
                    break;
                case YT_GET_WHOLE_CUTSEQSET:
                    if (m_nCutSetType == 1)
                    {
                        strInfo = "第[" + Convert.ToString(m.LParam) + "]割集对应的割序集合提取完成!\r\n" + strText;
                    }
                    txInfo.Text = strInfo;
                    break;
                case YT_COMPUTE_LEVEL_DATA_MESSAGE:
                     
                    // WParam is the inclusion-exclusion order about to be computed.
                    txInfo.Text = "开始计算第<" + Convert.ToString(m.WParam) + ">阶的数据......\r\n" + strText;
                    break;

                case YT_COMPUTE_COMPLETE_MESSAGE:
                    if (m_nCutSetType == 1)
                    {
                        strInfo = "定量计算完成!\r\n" + strText;
                    }
                    txInfo.Text = strInfo;
                    // The flag must be set before Close, because closing ends ShowDialog and the
                    // caller reads it right after that.
                    m_bComplete = true;
                    Close();
                    break;
                case YT_COMPUTE_FAILED_MESSAGE:
                    // The same box appears for every failure sender, including the static path's
                    // failure message.
                    MessageBox.Show("当前模型存在相同极点，当前版本不支持对多重极点进行展开求解,\r\n请仿真求解或者或者手动求解！");
                    m_bComplete = false;
                    Close();
                    break;
                case YT_COMPUTE_WHOLE_PROB:
                    strInfo = "正在计算《" + m_ProbEventName  + "》的概率......\r\n" + strText;
                    txInfo.Text = strInfo;
                    break;
                case YT_COMPUTE_IMPORT_RATE:
                    strInfo = "正在计算重要度......\r\n" + strText;
                    txInfo.Text = strInfo;
                    break;
                case YT_COMPUTE_LEVEL_COMBINE_MESSAGE:
                    // WParam is the current combination number and LParam is the number of
                    // combinations at this order.
                    txInfo.Text = "正在计算第<" + Convert.ToString(m.WParam) + ">个组合（共"+ Convert.ToString(m.LParam) +"）......\r\n" + strText;
                    break;
                case YT_IMPORT_RATE_TRUETH_TALBE_LEAFE_MESSAGE:
                    txInfo.Text = "正在计算第<" + Convert.ToString(m.WParam) + ">个叶子节点（共" + Convert.ToString(m.LParam) + "）......\r\n" + strText;
                    break;

                case YT_COMPUTE_IMPORT_RATE_COMPLETE:
                    strInfo = "重要度计算完成！\r\n" + strText;
                    txInfo.Text = strInfo;
                    break;
                case YT_COMPUTE_LEVEL_GET_SPEC_COMBINE_MESSAGE:
                    // WParam is how many combinations GetCombinationList has built so far.
                    txInfo.Text = "已经获取<" + Convert.ToString(m.WParam) + ">个组合，继续处理中......\r\n" + strText;
                    break;
                default:
                    // All other messages go on to the default window procedure.
                    base.DefWndProc(ref m);
                    break;
            }
        }

        /// <summary>
        /// Load runs on the UI thread before the window is shown. Each branch starts one foreground
        /// worker thread or closes the dialog at once, which leaves m_bComplete at its earlier
        /// value (false on a new form).
        /// </summary>
        private void frmQuantAnlyProcessDlg_Load(object sender, EventArgs e)
        {
            Thread workThread = null;

            // The importance job takes priority over both probability jobs.
            if (m_bGetAcutalImpoRate)//进行平衡率求解
            {
                 
                workThread = new Thread(new ThreadStart(ComputeStaticTreeActImpoRate));
                workThread.Start();
                // The UI thread is still inside Load, so messages the worker sends wait until Load
                // returns; this text is therefore always the first line.
                txInfo.Text = "开始计算......";
            }
            else
            {
                //是静态树
                if (m_nCutSetType == 0)
                {
                    // With m_nDataMode 0 the probabilities are fixed and no time is needed.
                    // Otherwise a time of 0 or less gives nothing to compute.
                    if (m_nDataMode == 0 || m_dTimePoint > 0)
                    {
                        workThread = new Thread(new ThreadStart(ComputeStaticTreeTopEvetnProb));
                        workThread.Start();
                        txInfo.Text = "开始计算......";
                    }
                    else
                    {
                        this.Close();
                    }
                }
                else
                {
                    // The Markov path always needs a positive time, because rates are converted to
                    // probabilities at that time.
                    if (m_dTimePoint > 0)
                    {
                        workThread = new Thread(new ThreadStart(ComputeDynTreeTopEventProb));
                        workThread.Start();
                        txInfo.Text = "开始计算......";
                    }
                    else
                    {
                        this.Close();
                    }
                }
            }

        }

        /// <summary>
        /// 获取虚事件的基本信息
        /// </summary>
        /// <param name="nNodeIndex"></param>
        /// <returns></returns>
        private YtSimuNodeData GetVirtualNodeData(int nNodeIndex)
        {
            // Virtual events are stored with node index + 10000, and callers subtract the offset
            // before calling. If m_wfCurrSpace is not in the project's workspace list, the struct
            // comes back with only its name field set.
            YtSimuNodeData ynVirData = new YtSimuNodeData(); //虚事件基本信息
            ynVirData.sName = "";
            foreach (WorkspaceForm w in ProjectInfo.Instance.workspaceList)
            {
                if (w == m_wfCurrSpace)
                {
                    ynVirData = w.GetVirualNodeDataByIndex(nNodeIndex);
                    break;
                }
            }
            return ynVirData;
        }

        /// <summary>
        /// 获取每阶单个序列产生的概率
        /// </summary>
        /// <param name="ltSeqList"></param>
        /// <param name="lsProcessCutSetList"></param>
        /// <returns></returns>
        private double GetOneSeqVal(List<short> ltSeqList, List<YtAnlyProOneSet> lsProcessCutSetList)
        {
            // Probability of the intersection of the cut sets at the indexes in ltSeqList: the
            // product over distinct events, each counted once. Example: sets {A,B} and {B,C} with
            // pA=0.1, pB=0.2, pC=0.3 give 0.1*0.2*0.3 = 0.006.
            double dVal = 0.0;
            int i = 0;
            int nLen = ltSeqList.Count;
            int nSetIndex = 0;
            YtAnlyProOneSet yStcYtAnlyProOneSet = new YtAnlyProOneSet();
            List<YtProcessNode> lsCutNodeSet = null;
            string strNodeName="";
            YtProcessNode yStcYtProNode;
            Node pNode;
            double dProb=0;

            Hashtable htNodesList = new Hashtable();
            int nlen;
            int j;
            Node.LinksCollection linksCollection;
            Link oLink;
            Node destNode;
            int destIndex;
            int nEventType;
            int nDistribute = -1;
            double unFixedRate = 0;

            for (i = 0; i < nLen; i++)
            {
                nSetIndex = ltSeqList[i];
                yStcYtAnlyProOneSet = lsProcessCutSetList[nSetIndex];
                lsCutNodeSet = yStcYtAnlyProOneSet.lsCutNodeSet;
                nlen = lsCutNodeSet.Count;
                for (j = 0; j < nlen; j++)
                {
                    yStcYtProNode = lsCutNodeSet[j];
                    // Indexes below 10000 are positions in the workspace flow's node collection;
                    // higher ones are virtual events.
                    if (yStcYtProNode.nNodeIndex < 10000)
                    {
                        pNode = GetFlowNodeByIndex(yStcYtProNode.nNodeIndex);
                        nEventType = Convert.ToInt32(pNode.Properties["EventType"].Value);
                        strNodeName = pNode.Text;
                        dProb = 0;
                        if (!htNodesList.ContainsKey(strNodeName))
                        {
                            // Types 1 and 8 take their value from the node that their first
                            // out-link points to, as cached in m_htSimuNodeList. If it is not
                            // there, the merged middle-event table is used, and otherwise 0. The
                            // node needs at least one out-link.
                            if (nEventType == 1 || nEventType == 8)
                            {
                                linksCollection = pNode.OutLinks;
                                oLink = linksCollection[0];
                                destNode = oLink.Dst;
                                destIndex = destNode.Index;
                                if (m_htSimuNodeList.ContainsKey(destIndex))
                                {
                                    dProb = Convert.ToDouble(m_htSimuNodeList[destIndex]);
                                }
                                else if (m_htMiddleEventProbList.ContainsKey(strNodeName))
                                {
                                    dProb = (Double)m_htMiddleEventProbList[strNodeName];
                                }
                                else//不存在已经合并的中间事件，肯定是不存在此事件，此事可能是底事件的
                                {
                                    dProb = 0;
                                }
                            }
                            else
                            {
                                // Basic event. With time-based data, only distribution 0
                                // (exponential) gives a value; any other distribution leaves dProb
                                // at 0.
                                if (m_nDataMode == 0)
                                {
                                    dProb = Convert.ToDouble(pNode.Properties["Prob"].Value);
                                }
                                else
                                {
                                    nDistribute = Convert.ToInt16(pNode.Properties["DistributeFun"].Value);
                                    if (nDistribute == 0)
                                    {
                                        unFixedRate = Convert.ToDouble(pNode.Properties["Lamda"].Value);
                                        dProb = GetProbByRate(unFixedRate, m_dTimePoint);
                                    }
                                }
                            }
                            // A negated event counts with its probability of not failing.
                            if (yStcYtProNode.nState == 1)
                            {
                                dProb = 1 - dProb;
                            }
                            // The state is stored so that a later occurrence of the same event in
                            // another set can be checked for a conflicting state.
                            htNodesList.Add(strNodeName, yStcYtProNode.nState);
                            //累计
                            if ((i == 0) && (j == 0))
                            {
                                dVal = dProb;
                            }
                            else
                            {
                                dVal *= dProb;
                            }

                        }
                        else if (Convert.ToInt32(htNodesList[strNodeName]) != yStcYtProNode.nState)
                        {
                            // The event is wanted failed in one set and not failed in another,
                            // so these sets never occur together.
                            dVal = 0;
                        }
                    }
                    else//虚事件
                    {
                        YtSimuNodeData ynVirData = GetVirtualNodeData(yStcYtProNode.nNodeIndex - 10000); //虚事件基本信息
                        strNodeName = ynVirData.sName;
                        // A virtual event seen again is skipped without a state check; the table
                        // stores its probability rather than a state.
                        if (!htNodesList.ContainsKey(strNodeName))
                        {
                            dProb=ynVirData.dProb;
                            htNodesList.Add(strNodeName, dProb);
                            if ((i == 0) && (j == 0))
                            {
                                dVal = dProb;
                            }
                            else
                            {
                                dVal *= dProb;
                            }
                        }
                    }
                }
            }
            return dVal;
        }

        //计算指定阶的数据
        private double ComputeSpecLevelStepVal(int nLevel)
        {
            // Computes the inclusion-exclusion term S_k: the sum over every k-subset of cut sets
            // of the subset's intersection probability. Example: three cut sets at nLevel 2 give
            // the subsets {0,1}, {0,2} and {1,2}.
            double nRes = 0;//指定阶的概率
           
            // The last level in m_htMinCurSet holds the cut sets, the same set the first-order sum
            // used.
            int nZeroKey = m_htMinCurSet.Count;
            int nInt32Key = nZeroKey;
            
            YtAnlyProLevelNodeSet yStcYtAnlyProLevelNodeSet = (YtAnlyProLevelNodeSet)m_htMinCurSet[nInt32Key - 1];
            int i = 0;
            short j = 0;
           
            // Cut-set positions are shorts, which limits this to 32767 cut sets; the caller only
            // expands when there are fewer than 10000.
            List<short> lstNumberList = new List<short>();   //不重复的数字列表
            List<short> ltSeqList = new List<short>();
            int nLen=0;
            double dProb = 0;
            List<YtAnlyProOneSet> lsProcessCutSetList = yStcYtAnlyProLevelNodeSet.lsProcessCutSetList;
            nLen = lsProcessCutSetList.Count;
            for (j = 0; j < nLen; j++)
            {
                lstNumberList.Add(j);
            }
            //得到组合
            List<List<short>> ltCombin = GetCombinationList<short>(lstNumberList, nLevel);
            nLen = ltCombin.Count;
            if (nLen > 0)
            {
                for (i = 0; i < nLen; i++)
                {
                    //发消息，说明进度情况
                    ltSeqList = ltCombin[i];
                    // Progress is reported every 500 combinations, so small orders send no
                    // messages.
                    if ((i + 1) % 500 == 0)
                    {
                        SendMsgToMainForm(YT_COMPUTE_LEVEL_COMBINE_MESSAGE, i + 1, nLen);
                    }
                    #region 随机序列合并处理 nLevel是随机排列数
                     
                    dProb = GetOneSeqVal(ltSeqList, lsProcessCutSetList); 
                    nRes += dProb;
                    #endregion
                }
            }
            else
            {
                // No combinations means nLevel exceeds the number of cut sets or the combination
                // cap was hit; -1 makes the caller stop the expansion.
                nRes = -1;
            }
            // The combination list can hold up to 20,000,000 entries, so it is released before the
            // next order is built.
            ltCombin.Clear();
            ltCombin.TrimExcess();
            ltCombin = null;
            return nRes;
        }
       
        private double ComputeNotInterSpecLevelVal(int nLevel)//对应我最原始的计算方法
        {
            // Returns P(the first nLevel-1 cut sets don't occur) * P(cut set nLevel occurs),
            // treating the cut sets as independent. Example with probabilities 0.1, 0.2, 0.3 and
            // nLevel 3: 0.9*0.8*0.3 = 0.216. nLevel must be between 1 and the list count.
            double nRes = 0;//指定阶的概率
            int i = 0;
            double dComleSingle = 1;
            double dVal = 0;
            for (i = 0; i < nLevel-1; i++)
            {
                dVal = m_ltCutSeqProbList[i];
                dComleSingle *= (1 - dVal);
            }
            dVal= m_ltCutSeqProbList[nLevel-1];
            nRes = dComleSingle*dVal;
            return nRes;
        }

        private void ComputeStaticTreeTopEvetnProb()
        {
           List <string> ltCutEvents = new List<string>();//记录割集对应的简化名称
           int nZeroKey = m_htMinCurSet.Count;
           {
               int nInt32Key = nZeroKey;
               YtAnlyProOneSet yStcYtAnlyProOneSet = new YtAnlyProOneSet();
               YtProcessNode yStcYtProNode = new YtProcessNode();

               List<YtAnlyProOneSet> lsProcessCutSetList = null;


               List<YtProcessNode> lsCutNodeSet = null;
               YtAnlyProLevelNodeSet yStcYtAnlyProLevelNodeSet = new YtAnlyProLevelNodeSet();

               // Only the last level in m_htMinCurSet is read.
               YtAnlyProLevelNodeSet yAnlyProLevelNodeSet = (YtAnlyProLevelNodeSet)m_htMinCurSet[nInt32Key - 1];
               int nLen;
               int i = 0, j;
               string strCodeName = "";
               int nlsCutnum;
               int nProbCount;
               List<double> lstProbList = new List<double>();
               double dVal = 0;
               string strName = "";
               string strSimpName = "";
               List<SetEventSimpNameList> ltSimpNameCutSetList = new List<SetEventSimpNameList>();
               SetEventSimpNameList stuCutSetSimple;

               List<string> ltEventList = new List<string>();
               BaseEvenData bedData;
               //事件表
               Hashtable htEventTable = new Hashtable();
               int nState = -1;
               int nType = -1;
               string strFullName;
               double dProb = 0.0, dLamda;
               int nDistribute = 0;

               Node.LinksCollection linksCollection;
               Link oLink;
               Node destNode;
               int destIndex;

               lsProcessCutSetList = yAnlyProLevelNodeSet.lsProcessCutSetList;
               nLen = lsProcessCutSetList.Count;
               
               YtSimuNodeData ynVirData; //虚事件基本信息

               bool bCanCompute = true;//表示可继续处理
               for (i = 0; i < nLen; i++)
               {
                  
                   yStcYtAnlyProOneSet = lsProcessCutSetList[i];
                   lsCutNodeSet = yStcYtAnlyProOneSet.lsCutNodeSet;

                   lstProbList.Clear();
                   ltCutEvents = new List<string>();
                   nlsCutnum = lsCutNodeSet.Count;
                   stuCutSetSimple = new SetEventSimpNameList();
                   for (j = 0; j < nlsCutnum; j++)
                   {
                       yStcYtProNode = lsCutNodeSet[j];
                       nState = yStcYtProNode.nState;
                       if (yStcYtProNode.nNodeIndex < 10000)
                       {
                           Node pNode = GetFlowNodeByIndex(yStcYtProNode.nNodeIndex);
                           nType = Convert.ToInt32(pNode.Properties["EventType"].Value);
                           //缓存分布函数
                           nDistribute = Convert.ToInt16(pNode.Properties["DistributeFun"].Value);
                           strName = pNode.Text;
                           // A new name gets "C" plus the current count of m_htNameSet and an
                           // event-table entry whose nConIndex is the order of first appearance.
                           // m_htNameSet belongs to the form, so names carry over if the same form
                           // runs twice.
                           if (!m_htNameSet.ContainsKey(strName))
                           {
                               strSimpName = "C" + m_htNameSet.Count;
                               m_htNameSet.Add(strName, strSimpName);
                               ltEventList.Add(strName);
                               bedData.sWholeName = strName;
                               bedData.sSimpleName = strSimpName;
                               bedData.dProb = 0;
                               // Type-4 events stand for a sub-tree; its top probability at
                               // m_dTimePoint is computed once and cached by node text.
                               if (nType == 4)//静态子树中事件
                               {
                                   string sName = pNode.Text;
                                   if (m_htSonTreeProbList.ContainsKey(sName))
                                   {
                                       dVal = Convert.ToDouble(m_htSonTreeProbList[sName]);
                                   }
                                   else
                                   {
                                       dVal = MenuStripAndToolbarUtils.ComputeSpecTreeTopProb(sName, m_dTimePoint);
                                       m_htSonTreeProbList.Add(sName, dVal);
                                   }
                                   bedData.dProb = dVal; 
                               }
                               else if (nType == 1)//中间事件
                               {
                                   linksCollection = pNode.OutLinks;
                                   oLink = linksCollection[0];
                                   destNode = oLink.Dst;
                                   destIndex = destNode.Index;
                                   if (m_htSimuNodeList.ContainsKey(destIndex))
                                   {
                                       bedData.dProb = Convert.ToDouble(m_htSimuNodeList[destIndex]);
                                   }
                                   else if (m_htMiddleEventProbList.ContainsKey(strName))
                                   {
                                       bedData.dProb = Convert.ToDouble(m_htMiddleEventProbList[strName]);
                                   }
                               }
                               else if (m_bStructureAux)
                               {
                                   bedData.dProb = 0.5;//重要度计算时，赋值为0.5
                               }
                               else if (m_nDataMode == 0)
                               {
                                   dProb = Convert.ToDouble(pNode.Properties["Prob"].Value);
                                   bedData.dProb = dProb;
                               }
                               else
                               {
                                   if (nDistribute == 0)
                                   {
                                       dLamda = Convert.ToDouble(pNode.Properties["Lamda"].Value);
                                       dProb = GetProbByRate(dLamda, m_dTimePoint);
                                       bedData.dProb = dProb;
                                   }
                               }
                               // nConIndex equals the number of entries already in the table, so
                               // it runs 0,1,2,... in first-seen order; the -1 fields are not
                               // filled on this path.
                               bedData.nConIndex = htEventTable.Count;
                               bedData.dDormProb = 0;
                               bedData.dLamda = -1;
                               bedData.dDormLifeAverage = -1;
                               bedData.dDormLifeFangCha = -1;

                               bedData.dLifeAverage = -1;
                               bedData.dLifeFangCha = -1;

                               bedData.nDistributeFun = nDistribute;
                               bedData.dDormLamda = -1;

                               htEventTable.Add(strName, bedData);
                           }
                           else
                           {
                               strSimpName = (string)m_htNameSet[strName];
                           }
                           // A leading "!" marks an event that must not fail;
                           // GetSimpNameListFromAllCutSet strips it again.
                           if (nState == 1)
                           {
                               strSimpName = "!" + strSimpName;
                           }
                           ltCutEvents.Add(strSimpName);
                           // The cut-set factor is computed apart from the event-table entry; the
                           // sub-tree cache is checked first for any event type whose name is in
                           // it.
                           dProb = 0;
                           if (m_htSonTreeProbList.ContainsKey(strName))
                           {
                               dProb = Convert.ToDouble(m_htSonTreeProbList[strName]);
                           }
                           else if (nType == 1 || nType == 8)
                           {
                               linksCollection = pNode.OutLinks;
                               oLink = linksCollection[0];
                               destNode = oLink.Dst;
                               destIndex = destNode.Index;
                               if (m_htMiddleEventProbList.ContainsKey(strName))
                               {
                                   dProb = Convert.ToDouble(m_htMiddleEventProbList[strName]);
                               }
                               else if (m_htSimuNodeList.ContainsKey(destIndex))
                               {
                                   dProb = Convert.ToDouble(m_htSimuNodeList[destIndex]);
                               }
                           }
                           else if (m_nDataMode == 0)
                           {
                               dProb = Convert.ToDouble(pNode.Properties["Prob"].Value);
                           }
                           else
                           {
                               if (nDistribute == 0)
                               {
                                   dLamda = Convert.ToDouble(pNode.Properties["Lamda"].Value);
                                   dProb = GetProbByRate(dLamda, m_dTimePoint);
                               }
                           } 
                           
                       }
                       else//虚事件
                       {
                           
                           ynVirData = GetVirtualNodeData(yStcYtProNode.nNodeIndex - 10000); //虚事件基本信息
                           dProb = ynVirData.dProb;
                           strName = ynVirData.sName;
                           if (!m_htNameSet.ContainsKey(strName))
                           {
                               strSimpName = "C" + m_htNameSet.Count;
                               m_htNameSet.Add(strName, strSimpName);
                               ltEventList.Add(strName);
                               bedData.sWholeName = strName;
                               bedData.sSimpleName = strSimpName; 
                               bedData.dProb = dProb;
                     
                               bedData.nConIndex = htEventTable.Count;
                               bedData.dDormProb = 0;
                               bedData.dLamda = -1;
                               bedData.dDormLifeAverage = -1;
                               bedData.dDormLifeFangCha = -1;
                               bedData.dLifeAverage = -1;
                               bedData.dLifeFangCha = -1;
                               bedData.nDistributeFun = 0;
                               bedData.dDormLamda = -1;
                               htEventTable.Add(strName, bedData);
                           }
                           else
                           {
                               strSimpName = (string)m_htNameSet[strName];
                           }
                           ltCutEvents.Add(strSimpName);
                       }
                       // An event that must not fail contributes 1 - p.
                       if (nState == 1)
                       {
                           lstProbList.Add(1 - dProb);
                       }
                       else
                       {
                           lstProbList.Add(dProb);
                       }
                           
                   }
                   nProbCount = lstProbList.Count;
                   // Each node above adds exactly one factor, so the count matches the cut-set
                   // size. The first cut set seeds m_dTopEventProb and the others add to it, which
                   // gives the first-order sum S1.
                   if (nProbCount == nlsCutnum )//其概率全部存在,处理割集的概率
                   {
                       //计算概率
                       for (j = 0; j < nProbCount; j++)
                       {
                           if (j == 0)
                           {
                               dVal = lstProbList[0];
                           }
                           else
                           {
                               dVal = dVal * lstProbList[j];
                           }
                       }
                       if (i == 0)
                       {
                           m_dTopEventProb = dVal;
                          
                       }
                       else
                       {
                           m_dTopEventProb = m_dTopEventProb + dVal;
                       }
                       m_ltCutSeqProbList.Add(dVal);
                   }
                   else
                   {
                       //这里表示有异常产生
                       SendMsgToMainForm(YT_COMPUTE_FAILED_MESSAGE, 0,2);
                       m_bComplete = false;
                       break;
                   }
                   stuCutSetSimple.stlNameList = ltCutEvents;
                   ltSimpNameCutSetList.Add(stuCutSetSimple);
                   // Progress every 500 cut sets; LParam repeats the count.
                   if ((i + 1) % 500 == 0)
                   {
                       SendMsgToMainForm(YT_COMPUTE_ONE_CUTSET, i + 1, i + 1);
                   }
               }
               if (bCanCompute)
               {
                   double dVal1 = 0;
                   SendMsgToMainForm(YT_COMPUTE_WHOLE_PROB, 0, 0);
                   if (m_ProbEventName.Equals("T1"))
                   {
                       FileOperate.WriteFileOneLineWithRet(@"E:\t1.txt", Convert.ToString(m_dTopEventProb) );
                   }
                   // Expansion runs only for fewer than 10000 cut sets; otherwise m_dTopEventProb
                   // stays at S1.
                   if (nLen < 10000)//修改计算概率的方法保证计算的结果准确（不设置最多的阶数）,但是当特殊阶数过多就会产生严重的问题。
                   {
                       // P = S1 - S2 + S3 - ..., and Math.Pow(-1, i+1) is -1 for even orders.
                       // Example: two cut sets of 0.1 and 0.2 with no shared events give S1 = 0.3,
                       // S2 = 0.02 and P = 0.28.
                       for (i = 2; i <= nLen; i++)//i表示进行概率展开的阶数
                       {
                           SendMsgToMainForm(YT_COMPUTE_LEVEL_DATA_MESSAGE, i, 0);
                           // Each order builds every i-subset of cut sets again, so the cost grows
                           // as n choose i.
                           dVal = ComputeSpecLevelStepVal(i);
                           if(m_ProbEventName.Equals("T1"))
                           {
                               FileOperate.FileAdd(@"E:\t1.txt", "\r\n"+ Convert.ToString(i)+":"+Convert.ToString(dVal));
                           }
                           
                           GC.Collect();
                           // A term of 0 (all intersections empty or contradictory) or -1 (no
                           // combinations) ends the expansion.
                           if (dVal > 0)
                           {
                               m_dTopEventProb += Math.Pow(-1, i + 1) * dVal;
                               if (i > 1)
                               {
                                   // Hard stops: above 500 cut sets only order 2 is added; above
                                   // 100 cut sets the loop stops from order 3 on once the total is
                                   // below 1.
                                   if ((nLen > 500 && i == 2)||(nLen >100 && i >=3 && m_dTopEventProb<1))
                                   {
                                      
                                       break;
                                   }

                                   double dPro = 0;
                                   // dVal1 holds the previous order's term. At order 2 it is still
                                   // 0, and the ratio is a double division by zero, which gives +∞
                                   // (not an exception), and it is only tested above
                                   // m_nMaxComputeLevel.
                                   dPro = dVal / dVal1;//求得比率
                                   
                                   // Example: an order-6 term of 0.0004 after an order-5 term of
                                   // 0.005 gives a ratio of 0.08 and ends the expansion (with the
                                   // default maximum of 5).
                                   if (i > m_nMaxComputeLevel && dPro < 0.1 && m_dTopEventProb<1)
                                   {
                                       break;
                                   }
                                   dVal1 = dVal;
                               }
                               else
                               {
                                   if ( nLen > 1000 && i == 1)
                                   {

                                       break;
                                   }
                                   dVal1 = dVal;
                               }
                           }
                           else
                           {
                               break;
                           }
                       }
                   }
                  
                   // The tables are published only after both passes, so the caller does not see
                   // partial results from this path.
                   m_ltSimpNameCutSetList = ltSimpNameCutSetList;
                   m_htEventTable = htEventTable;
                   m_ltWholeNameList = ltEventList;
                   nLen = m_htNameSet.Count;

                   SendMsgToMainForm(YT_COMPUTE_COMPLETE_MESSAGE, 0, 0);
               }
               

           }
         
        }

        /// <summary>
        /// 根据割集列表，获取最简单的表达式
        /// </summary>
        /// <param name="ltSimpNameCutSetList"></param>
        private string GetSimpleLogicExpFromCutSet(List<SetEventSimpNameList> ltSimpNameCutSetList)
        {
            // Joins each cut set's simplified names with "&" and the cut sets with "|", in
            // parentheses. Example: {C0,!C1} and {C2} give "(C0&!C1)|(C2)".
            string sExp="";

            int nlen = ltSimpNameCutSetList.Count;
            int i,j;

            SetEventSimpNameList yStcNameList;
            List<string> ltNames;

            int nCutsetlen;
            int nLen;
            string sCutset="";
            string sName;

            for(i=0;i<nlen;i++)
            {
                yStcNameList = ltSimpNameCutSetList[i];
                ltNames = yStcNameList.stlNameList;
                sCutset = "";
                nCutsetlen = ltNames.Count;
                for(j=0;j<nCutsetlen;j++)
                {
                    nLen = sCutset.Length;
                    if(nLen>0)
                    {
                        sCutset = sCutset + "&" +ltNames[j];
                        
                    }
                    else
                    {
                        sCutset = ltNames[j];
                    }
                }
                if(i==0)
                {
                    sExp = "(" + sCutset + ")";
                }
                else
                {
                    sExp = sExp + "|(" + sCutset + ")";
                }
            }

            return sExp;

        }

        /// <summary>
        /// 获取所有割集中的简化名列表（去掉非号）
        /// </summary>
        /// <param name="ltSimpNameCutSetList"></param>
        /// <returns></returns>
        private List<string> GetSimpNameListFromAllCutSet(List<SetEventSimpNameList> ltSimpNameCutSetList)
        {
            // Flattens all cut sets into one list of simplified names with any leading "!"
            // removed. Duplicates and cut-set order are kept. Each name must be non-empty, because
            // its first character is read.
            List<string> ltNames=new List<string>();
            int nlen = ltSimpNameCutSetList.Count;
            int i, j;
            SetEventSimpNameList yStcNameList;

            List<string> ltNames2;
            int nCutsetlen;
            string sName;
            Hashtable htState=new Hashtable();

            int nKey = 0;
            //这里将割集列表转化为单个的
            for (i = 0; i < nlen; i++)
            {
                yStcNameList = ltSimpNameCutSetList[i];
                ltNames2 = yStcNameList.stlNameList;
                nCutsetlen = ltNames2.Count;
                for (j = 0; j < nCutsetlen; j++)
                {
                    sName = ltNames2[j];
                    if (sName[0] == '!')
                    {
                        nKey = sName.Length;
                        sName = sName.Substring(1, nKey - 1);
                    }
                    ltNames.Add(sName);
                }
            }
            return ltNames;
        }

        /// <summary>
        /// 获取全真值表
        /// </summary>
        /// <param name="strOriTempEN"></param>
        /// <param name="astrResultEN"></param>
        /// <param name="nStep"></param>
        /// <param name="n"></param>
        /// <param name="m"></param>
        private void GetAllConditionCombin(string strOriTempEN, string[] astrResultEN, int nStep, int n, ref int m)
        {
            // Recursively fills astrResultEN with all 2^nStep rows of "F"/"T", F before T, so the
            // first character is the most significant bit. Example for nStep 2: FF, FT, TF, TT.
            // Call with an empty prefix, n = 0 and m = 0; m is the next free slot, and the array
            // needs 2^nStep entries.
            int d = 0;
            int nIndex;
            string strCurrTemp = strOriTempEN;

            string strValue = "";

            for (; (n < nStep) && (d < 2); d++)
            {
                strCurrTemp = strOriTempEN;
                if (d == 0)
                {
                    strValue ="F";
                }
                else
                {
                    strValue = "T";
                   
                }
                if (strCurrTemp == "")
                {
                    strCurrTemp = strValue;
                }
                else
                {
                    strCurrTemp += strValue;
                }
                // At the last position the row is complete and stored; at earlier positions the
                // recursion adds the next character.
                if (n == nStep - 1)
                {
                    nIndex = m;
                    astrResultEN[nIndex] = strCurrTemp;
                    m = m + 1;
                }
                else if (n < nStep - 1)
                {
                    GetAllConditionCombin(strCurrTemp, astrResultEN, nStep, n + 1, ref m);
                }
            }
        }

        /// <summary>
        /// 根据系统级真值表获取基本事件的组合的真值表及其统计数据
        /// </summary>
        /// <param name="anValue"></param>
        /// <param name="asCombin"></param>
        /// <param name="nConCout"></param>
        /// <param name="nResultCount"></param>
        private List<ImpoProData> GetTrueCountForSpecConVal(int[] anValue, string[] asCombin,
            int nConCout, int nResultCount)
        {
            // For each event j, it scans the rows where the top event is true. It counts the rows
            // with j true or false and collects the critical rows, where flipping only j makes the
            // top false. The flip partner is 2^(n-j-1) rows away because of the ordering in
            // GetAllConditionCombin. Example: top = C0 AND C1, anValue [0,0,0,1]: row "TT" is
            // critical for both events. anValue[i] must be the top value for row asCombin[i].
            List<ImpoProData> ltList = new List<ImpoProData>();

            int i, j, nData;
            string strElements="";
            ImpoProData stcProData;
            stcProData = new ImpoProData();

            int nCount;
            int nCurrCount;

            List<string> ltProbImpoCombinList = null; 
            List<string> ltTrue = null;
            List<string> ltFalse = null;
            //初始化
            for (i = 0; i < nConCout; i++)
            {
                stcProData = new ImpoProData();
                stcProData.nConIndex = 0;
                stcProData.nFTCount = 0;
                stcProData.nTTCount = 0;
                stcProData.stlProbImpoCombinList = ltProbImpoCombinList;
                stcProData.ltTTCombinList = null;
                stcProData.ltFTCombinList = null;
                stcProData.nStruCount = 0;
                ltList.Add(stcProData);
            }
            for (i = 0; i < nResultCount; i++)
            {
                nData = anValue[i];
                if (nData == 1)
                {
                    strElements = asCombin[i];
                    for (j = 0; j < nConCout; j++)
                    {
                        // Row distance to the partner row with position j flipped. Example: with 3
                        // events, position 0 is 4 rows away and position 2 is 1 row away.
                        nCount = (int)Math.Pow(2, nConCout-j-1);
                        stcProData = ltList[j];
                        ltTrue = stcProData.ltTTCombinList;
                        if (ltTrue == null)
                        {
                            ltTrue = new List<string>();
                        }
                        ltFalse = stcProData.ltFTCombinList;
                        if (ltFalse == null)
                        {
                            ltFalse = new List<string>();
                        }
                       
                        if (strElements[j] == 'T')
                        {
                            ltTrue.Add(strElements);
                            ltProbImpoCombinList = stcProData.stlProbImpoCombinList;
                            stcProData.nTTCount = stcProData.nTTCount + 1;
                            // Position j is 'T', so the row with j set to 'F' lies nCount rows
                            // earlier and the index cannot go negative.
                            nCurrCount = anValue[i - nCount];
                          
                            if (nCurrCount == 0)
                            {
                                if (ltProbImpoCombinList == null)
                                {
                                    ltProbImpoCombinList = new List<string>();
                                }
                                
                                ltProbImpoCombinList.Add(strElements);
                                // nStruCount counts critical rows, the raw count behind structural
                                // importance.
                                stcProData.nStruCount = stcProData.nStruCount + 1;
                            }
                            stcProData.stlProbImpoCombinList = ltProbImpoCombinList;
                        }
                        else
                        {
                            ltFalse.Add(strElements);
                            stcProData.nFTCount = stcProData.nFTCount + 1;
                            // A row that turns false when j alone fails (j must not fail, as
                            // under a NOT or XOR gate) makes j critical too; GetProbImpoVal
                            // takes such rows negative.
                            if (anValue[i + nCount] == 0)
                            {
                                ltProbImpoCombinList = stcProData.stlProbImpoCombinList ?? new List<string>();
                                ltProbImpoCombinList.Add(strElements);
                                stcProData.stlProbImpoCombinList = ltProbImpoCombinList;
                                stcProData.nStruCount = stcProData.nStruCount + 1;
                            }
                        }
                        stcProData.ltTTCombinList = ltTrue;
                        stcProData.ltFTCombinList = ltFalse;
                        ltList[j] = stcProData;
                    }
                }
                else
                {
                    strElements = asCombin[i];
                }
            }
            return ltList;
        }
        /// <summary>
        /// Sums, over the rows where the event is critical, the probability that all other events
        /// are in the row's state: p for 'T', 1-p for 'F'. Position i of a row string is taken to
        /// be the event whose nConIndex is i. Example with two events, rows "TT" and "TF" critical
        /// for event 0, and event 1 at p=0.3: 0.3 + 0.7 = 1. A row with the event itself 'F'
        /// (the top fails without it) counts negative, and the size of the sum is returned.
        /// </summary>
        private double GetProbImpoVal(string sFullName,List<string> stlProbImpoCombinList, Hashtable htEventTable)
        {
            double dProb=0;
            BaseEvenData yStcEventData=new BaseEvenData();
            int nConIndex=-1;

            Hashtable htConProb = new Hashtable();
            int nIndex = 0;
            int i;
            int nLen;
            double dTotalProb = 1;
            double dVal;
            foreach (string sKey in htEventTable.Keys)
            {
                yStcEventData = (BaseEvenData)htEventTable[sKey];
                 nIndex = yStcEventData.nConIndex;
                if (sFullName.Equals(yStcEventData.sWholeName))
                {
                    nConIndex = nIndex;
                }
                // Maps each nConIndex to its event probability. sFullName must be in the table;
                // otherwise nConIndex stays -1 and the lookup below throws.
                htConProb.Add(nIndex, yStcEventData.dProb);
                
            }
            foreach (string sElementsCombin in stlProbImpoCombinList)//循环所有的条件组合
            {
                dTotalProb = 1; 
                nLen = sElementsCombin.Length;
                for (i = 0; i < nLen; i++)
                {
                    if (i != nConIndex)
                    {
                        dVal = Convert.ToDouble(htConProb[i]);
                        if (sElementsCombin[i] == 'T')
                        {
                            dTotalProb *= dVal;
                        }
                        else
                        {
                            dTotalProb *= (1 - dVal);
                        }
                    }
                }
                dProb += sElementsCombin[nConIndex] == 'T' ? dTotalProb : -dTotalProb;
            }
            return Math.Abs(dProb);
        }

        private double GetRelProbImpoVal(string sFullName,double dTopEventWholeProb, double dProbImpoVal,Hashtable htEventTable)
        {
            // Criticality importance: p_i * I_i / P_top. Example: p = 0.1, I = 0.5, P_top = 0.2
            // give 0.25. The name must be in htEventTable, and the caller caps the result at 1.
            double dProb = 0;
            BaseEvenData yStcEventData = (BaseEvenData)htEventTable[sFullName];
            double dConProb = yStcEventData.dProb;
            dProb = dConProb * dProbImpoVal / dTopEventWholeProb;
            return dProb;
        }

        
        /// <summary>
        /// 获取马尔科夫链中的参数链，对应马尔科夫链名称中的参数间@和$符号的处理
        /// </summary>
        /// <param name="ltEventList"></param>
        /// <param name="htSpareList"></param>
        /// <returns></returns>
        private Hashtable GetChainAlpahList(List<string> ltEventList, Hashtable htSpareList)
        {
            // Gives each chain event a factor. A spare (name ending '@' or '$', or a key of
            // m_htSpareList) gets its sleep factor under its base name, or 0 when the state of the
            // first main part listed is 10 or 11. Any other event gets 1. A base name that occurs
            // twice in the chain throws on Add.
            Hashtable htAlpha = new Hashtable();
            SparePartData yStcSpareData;
            int nState = -1;
            Hashtable htMainState = null;
            double dSleeFactor = 0;
            int nLen = 0;
            char ch = 'a';
            string sSpareName = "";
            foreach (string strEventName in ltEventList)//对链条进行处理
            {
                nLen = strEventName.Length;
                ch = strEventName[nLen - 1];
                // The suffix is stripped before the lookup, so every spare base name must be a key
                // of htSpareList.
                if (ch == '@' || ch == '$' || m_htSpareList.ContainsKey(strEventName))
                {
                    if (ch == '@' || ch == '$')
                    {
                        sSpareName = strEventName.Substring(0, nLen - 1);
                    }
                    else
                    {
                        sSpareName = strEventName;
                    }
                    yStcSpareData = (SparePartData)htSpareList[sSpareName];
                    htMainState = yStcSpareData.htMainPartList;
                    // Only the first main part is read, because the loop always breaks after one
                    // entry.
                    foreach (string sName in htMainState.Keys)
                    {
                        nState = (int)htMainState[sName];
                        if (nState == 10 || nState == 11)
                        {
                            htAlpha.Add(sSpareName, 0);//表示此元素不在此链上
                        }
                        else
                        {
                            dSleeFactor = yStcSpareData.dSleepFactor;
                            htAlpha.Add(sSpareName, dSleeFactor);
                        }
                        break;
                    }
                }
                else
                {
                    htAlpha.Add(strEventName, 1);
                }
            }
            return htAlpha;

        }
        /// <summary>
        /// Collects the spare parts in the chain that fail while not yet in use (see
        /// IfSparePartInUse), with their sleep factors: they fail at the dormant rate.
        /// </summary>
        private Hashtable GetSSEventList(List<string> ltEventList, Hashtable htSpareList)
        {
            Hashtable htSSList = new Hashtable();
            Hashtable htMianPartList = new Hashtable();
           
            SparePartData yStcSpareData;

            foreach (string strEventName in ltEventList)
            {
                //这里是取得第一部分的元素
                if (m_htSpareList.ContainsKey(strEventName))
                {
                    yStcSpareData = (SparePartData)htSpareList[strEventName];
                    // htMianPartList.Count is this event's position, so only earlier events count
                    // as failed. Example: chain A<S1 has A before S1, so S1 is in use and not
                    // listed; chain S1<A lists S1 with its sleep factor.
                    if (!IfSparePartInUse(strEventName, ltEventList, htMianPartList.Count))
                    {
                        htSSList.Add(strEventName, yStcSpareData.dSleepFactor);
                    }
                }
                //这里是取得第二部分的元素
                htMianPartList.Add(strEventName, 1);
            }
            return htSSList;
        }

        /// <summary>
        /// Whether spare part sName is in use once the first nPos events of the chain have failed:
        /// one of its main parts has failed, and a main part that is itself a spare part would be
        /// in use too. In a warm spare gate (A, S1, S2) S1 takes over when A has failed and S2
        /// when A and S1 have, in either order. An event that is no spare part is not one in use.
        /// </summary>
        private bool IfSparePartInUse(string sName, List<string> ltEventList, int nPos)
        {
            if (!m_htSpareList.ContainsKey(sName))
            {
                return false;
            }
            foreach (string sMain in ((SparePartData)m_htSpareList[sName]).htMainPartList.Keys)
            {
                int nIndex = ltEventList.IndexOf(sMain);
                // Only main parts that fail before position nPos count. A main part that is itself
                // a spare counts only if it is in use by then.
                if (nIndex >= 0 && nIndex < nPos && (!m_htSpareList.ContainsKey(sMain) || IfSparePartInUse(sMain, ltEventList, nPos)))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 获取马尔科夫中的基本事件要素列表
        /// 这里的算法是:如果是割集中的元素则直接加入，如果不是则去割集的前一个元素判断
        /// 如果前一个元素是热备的元素的主部 
        /// </summary>
        /// <param name="ltEventList"></param>
        /// <param name="htSpareList"></param>
        /// <param name="htEventLamdaList"></param>
        /// <param name="htAlphaList"></param>
        /// <returns></returns>
        private Hashtable GetMarcovFactor(List<string> ltEventList, Hashtable htSpareList, 
            Hashtable htEventLamdaList, Hashtable htAlphaList)
        {
            // Builds the exit rate of each chain state, walking from the last event back to the
            // first. For the event at position p, the rate is its own rate (scaled by alpha when
            // it is a spare not in use) plus alpha*λ of every later event, where alpha becomes 1
            // for a spare in use once the first p events have failed. Example: chain A<B with λA =
            // 0.01 and λB = 0.02 gives B: 0.02 and A: 0.03.
            Hashtable htMarFactorList = new Hashtable();
            Hashtable htStandAloneList = new Hashtable();

            Hashtable htMianPartList = new Hashtable();
           
            bool bExit = false;

            int nPreLevel = 1;
            int nCount = ltEventList.Count;
            int i;
            double dAlpah = 0, dBeta = 0, dAlphaCom = 0;
            string strPreName = "";
            double dLamda = 0;
            double dVal = 0;

            string sName = "";
            double dVal1=0;
            double dVal2 = 0;
            
            int nPreLevel1 = 0;

            string strCur = "";
            int n;

            char ch = 'a';
            int nLen = 0;
            string base1 = "", base2 = "";

            foreach (string strEventName in ltEventList)
            {
                strCur = strEventName;
                // nPreLevel starts at 1, so the first pass handles the last event and each pass
                // moves one position toward the front.
                nPreLevel1 = nCount + 1 - nPreLevel;
                strPreName = ltEventList[nPreLevel1 - 1];
                nLen = strPreName.Length;
                ch = strPreName[nLen - 1];
                if (ch == '@' || ch == '$')
                {
                    base1 = strPreName.Substring(0, nLen - 1);
                }
                else
                {
                    base1 = strPreName;
                }
                // Rates and alphas are looked up by base name, so "S@" and "S" share one rate.
                dLamda = Convert.ToDouble(htEventLamdaList[base1]);
                dAlphaCom = Convert.ToDouble(htAlphaList[base1]);

                if (!m_htSpareList.ContainsKey(base1))
                {
                    dAlpah = Convert.ToDouble(htAlphaList[strEventName]);
                    dVal = 0;
                    // Sums over the events after position nPreLevel1-1, the ones still working
                    // when the chain reaches that state.
                    for (i = nCount + 1 - nPreLevel; i < nCount; i++)
                    {
                        strPreName = ltEventList[i];
                        nLen = strPreName.Length;
                        ch = strPreName[nLen - 1];
                        if (ch == '@' || ch == '$')
                        {
                            base2 = strPreName.Substring(0, nLen - 1);
                        }
                        else
                        {
                            base2 = strPreName;
                        }
                        if (htAlphaList.ContainsKey(base2))
                        {
                            // A later spare that is already in use works at its full rate instead
                            // of its sleep-factor rate.
                            dAlpah = IfSparePartInUse(base2, ltEventList, nPreLevel1 - 1) ? 1 : Convert.ToDouble(htAlphaList[base2]);
                            dBeta = Convert.ToDouble(htEventLamdaList[base2]);

                            dVal += dAlpah * dBeta;
                        }

                    }
                    dVal1 = dVal + dLamda;
                }
                else
                {
                    // For a spare part, the spare's rate enters in full when it is in use by the
                    // current position; otherwise it is scaled by the spare's alpha (dAlphaCom).
                    bExit = IfSparePartInUse(base1, ltEventList, nPreLevel1 - 1);
                    if (bExit)
                    {
                        dVal = 0;
                        for (i = nCount + 1 - nPreLevel; i < nCount; i++)
                        {
                            strPreName = ltEventList[i];
                            nLen = strPreName.Length;
                            ch = strPreName[nLen - 1];
                            if (ch == '@' || ch == '$')
                            {
                                base2 = strPreName.Substring(0, nLen - 1);
                            }
                            else
                            {
                                base2 = strPreName;
                            }
                            if (htAlphaList.ContainsKey(base2))
                            {
                                dAlpah = IfSparePartInUse(base2, ltEventList, nPreLevel1 - 1) ? 1 : Convert.ToDouble(htAlphaList[base2]);
                                dBeta = Convert.ToDouble(htEventLamdaList[base2]);
                                dVal += dAlpah * dBeta;
                            }
                        }
                        dVal1 = dVal + dLamda;
                    }
                    else
                    {
                        dAlpah = Convert.ToDouble(htAlphaList[base1]);
                        dVal = 0;
                        for (i = nCount + 1 - nPreLevel; i < nCount; i++)
                        {
                            strPreName = ltEventList[i];
                            nLen = strPreName.Length;
                            ch = strPreName[nLen-1];
                            if (ch == '@' || ch == '$')
                            {
                                base2 = strPreName.Substring(0, nLen - 1);
                            }
                            else
                            {
                                base2 = strPreName;
                            }
                            if (htAlphaList.ContainsKey(base2))
                            {
                                dAlpah = IfSparePartInUse(base2, ltEventList, nPreLevel1 - 1) ? 1 : Convert.ToDouble(htAlphaList[base2]);
                                dBeta = Convert.ToDouble(htEventLamdaList[base2]);
                                dVal += dAlpah * dBeta;
                            }
                        }
                        dVal1 = dVal + dAlphaCom * dLamda;
                    }
                }
                 
                // Keyed by the chain name as written, suffix included; a name that appears twice
                // throws.
                htMarFactorList.Add(ltEventList[nPreLevel1 - 1], dVal1);//添加定量马尔科夫中的参数
                htStandAloneList.Add(strEventName, 1);//添加定量马尔科夫中的要素列表
                nPreLevel = nPreLevel + 1;
            }

            return htMarFactorList;
        }
        /// <summary>
        /// 判断马尔科夫链中是否存在重要度重复的因素，以便判断是否存在需要展开多次的因子
        /// </summary>
        /// <param name="htMarcovFactorList"></param>
        /// <returns>true 存在，false 不存在</returns>
        private bool IfHaveRepeatMarcovFactor(Hashtable htMarcovFactorList)
        {
            // Two factors within 1% of each other (|b-a|/a < 0.01) count as a repeated pole, which
            // the chain expansion does not handle. Example: 0.0300 and 0.0302 differ by about
            // 0.67%, so the result is true.
            bool bYes=false;//默认没有重复的因子
            double dVal1 = 0;
            double dVal2 = 0;
            double dVal3 = 0;
            double dScae = 0;
            foreach (string sName1 in htMarcovFactorList.Keys)
            {
                dVal1 = Convert.ToDouble(htMarcovFactorList[sName1]);
                foreach (string sName2 in htMarcovFactorList.Keys)
                {
                    if (sName2 != sName1)
                    {
                        dVal3 = Convert.ToDouble(htMarcovFactorList[sName2]);
                        dVal2 = dVal3 - dVal1;
                        dScae = (Math.Abs(dVal2))/ dVal1;
                        if (dScae < 0.01)//差异小于1%，则认为相同
                        {
                            bYes = true;//存在重复
                            // Only the inner loop stops, but the result cannot become false again
                            // once it is true.
                            break;
                        }
                    }
                }
            }
            return bYes;
        }

        private List<string> GetSparePartMainPartList()
        {
            List<string> ltMain = new List<string>();

            if (m_htSpareList != null)
            {
                SparePartData yStcSpareData;
                Hashtable htMainState = null;
                string strKey;
                int nLen;
                foreach (string stName in m_htSpareList.Keys)
                {
                    yStcSpareData = (SparePartData)m_htSpareList[stName];
                    htMainState = yStcSpareData.htMainPartList;
                    nLen = htMainState.Count;
                    if (nLen>1)//大于1说明存在多个主元部
                    {
                        foreach (string sName in htMainState.Keys)
                        {
                            strKey = stName + ";" + sName;
                            ltMain.Add(strKey);
                        }                        
                    }
                }
            }
            return ltMain;
        }

        private void ComputeDynTreeTopEventProb()
        {
            int nZeroKey = m_htMinCurSet.Count;
            
            int nInt32Key = nZeroKey;
            YtAnlyProOneSet yStcYtAnlyProOneSet = new YtAnlyProOneSet();

            List<YtAnlyProOneSet> lsProcessCutSetList = null;

            List<YtProcessNode> lsCutNodeSet = null;

            YtAnlyProLevelNodeSet yAnlyProLevelNodeSet = (YtAnlyProLevelNodeSet)m_htMinCurSet[nInt32Key - 1];
            int nLen;
            int i = 0, k;
            string strCodeName = "";
            string strBul = "";
    
            int nlsCutnum;
            List<double> lstProbList = new List<double>();
            double dVal = 0;
            string strName = "";

            TreeAnlyUtil yssTreeAnlyUtil = new TreeAnlyUtil();
            yssTreeAnlyUtil.m_wfCurrSpace = m_wfCurrSpace;
            lsProcessCutSetList = yAnlyProLevelNodeSet.lsProcessCutSetList;
            nLen = lsProcessCutSetList.Count;

            Hashtable htLamdaList = null;
            List<string> ltChainEventList = new List<string>();
            Markov m = null;
            List<string> ltSequList = null;
            int nSeqCount = 0;
            int nNum = 0;
            Hashtable htBotCodeName = new Hashtable();
            bool bFailed = false;
            Hashtable alphalist = null;
            Hashtable marcovFactorList = null;
            Hashtable htSSList = new Hashtable();
            bool bCanStop = false;
            List<string> ltIns = new List<string>();
            int nSeqIndex = 0;
            ltIns = GetSparePartMainPartList();
            // Starts as success with a zero sum; the failure branches reset both.
            m_bComplete = true;
            m_dTopEventProb = 0;

            if (m_dTimePoint > 0)
            {
                YtCutSeqEventList cslData;
                int nCutSetIndex;
                string[] asEventList;
                //提取所有割集对应的割序
                for (i = 0; i < nLen; i++)
                {
                    yStcYtAnlyProOneSet = lsProcessCutSetList[i];
                    lsCutNodeSet = yStcYtAnlyProOneSet.lsCutNodeSet;

                    strBul = "";
                    lstProbList.Clear();
                    nlsCutnum = lsCutNodeSet.Count;

                    // Builds the cut set's expression string; the code-name table is fetched right
                    // after it, once per cut set.
                    strBul = yssTreeAnlyUtil.GetOneCutSetStr(lsCutNodeSet);
                    m_sCurrCutSetStr = strBul;
                    htBotCodeName = yssTreeAnlyUtil.GetBotEvemtCodeTable();

                    ExpParser parser = new ExpParser();
                    parser.SetEventCodeNameTable(htBotCodeName);
                    parser.m_ltConvertedSparePartList = ltIns;
                    ltSequList = parser.GetMinSeqCutSetListFromBinTree(strBul);
                    nSeqCount = ltSequList.Count;
                    for (nNum = 0; nNum < nSeqCount; nNum++)
                    {
                        nSeqIndex++;
                        strCodeName = ltSequList[nNum];
                        char[] chaDivide = { '<' };
                        asEventList = strCodeName.Split(chaDivide);
                        // nIndex is a running number across all cut sets, so list order and nIndex
                        // order stay the same; SimplizeWholeSetBySpecList relies on that.
                        cslData.nIndex = nSeqIndex - 1;
                        cslData.asEventList = asEventList;
                        cslData.nCutSetIndex = i;
                        m_ltAllCutSetEventList.Add(cslData);
                    }
                    if (bFailed)
                    {
                        m_bComplete = false;
                        m_dTopEventProb = 0;
                        break;
                    }
                    SendMsgToMainForm(YT_GET_WHOLE_CUTSEQSET, i + 1, i + 1);
                }
                // Reached only when the loop ran through every cut set. The list must hold at
                // least one sequence, because element 0 is read next.
                if (i == nLen)
                {
                    //去掉冗余的割序
                    cslData = m_ltAllCutSetEventList[0];
                    // Redundancy removal starts from the first sequence and walks forward
                    // in a loop.
                    SimplizeWholeSetBySpecList(cslData, 0);
                    nSeqCount = m_ltAllCutSetEventList.Count;
                    WorkspaceForm wfCurrSpace = m_wfCurrSpace;
                    HashSet<string> hsCountedChainList = new HashSet<string>();
                    for (nNum = 0; nNum < nSeqCount; nNum++)
                    {
                        cslData = m_ltAllCutSetEventList[nNum];
                        asEventList = cslData.asEventList;
                        nCutSetIndex = cslData.nCutSetIndex;
                        yStcYtAnlyProOneSet = lsProcessCutSetList[nCutSetIndex];
                        lsCutNodeSet = yStcYtAnlyProOneSet.lsCutNodeSet;
                        // Rates are built from all nodes of the sequence's cut set and keyed by
                        // node text, which is also how chain names are looked up.
                        htLamdaList = GetLambdaList(lsCutNodeSet);
                        nZeroKey = asEventList.Length;
                        ltChainEventList.Clear();
                        for (k = 0; k < nZeroKey; k++)
                        {
                            strName = asEventList[k];
                            ltChainEventList.Add(strName);
                        }
                        // Events failed with a trigger that forces several of them, taken as failed
                        // (WorkspaceForm.GetTopEventProbByBTVT), leave the chain; a chain left
                        // twice counts once, and an empty one is certain.
                        ltChainEventList.RemoveAll(wfCurrSpace.IfFailedBySharedFdepTrigger);
                        double dWeight = hsCountedChainList.Add(string.Join("<", ltChainEventList)) ? 1 : 0;
                        dVal = 1;
                        if (ltChainEventList.Count > 0)
                        {
                        alphalist = GetChainAlpahList(ltChainEventList, m_htSpareList);
                        m = new Markov();
                        m.m_dTimePoint = m_dTimePoint;//设置时间点
                        // The Markov object needs the time point, the rates with alphas, the
                        // dormant spares and the exit rates before ComputeOneChainLiuDongResult is
                        // called.
                        m.InitLamdaList(htLamdaList, alphalist);

                        htSSList = GetSSEventList(ltChainEventList, m_htSpareList);
                        m.m_ltSSEventList = htSSList;

                        marcovFactorList = GetMarcovFactor(ltChainEventList, m_htSpareList,
                            htLamdaList, alphalist);

                        bCanStop = IfHaveRepeatMarcovFactor(marcovFactorList);
                        // A repeated factor stops all remaining chains and sends the failure
                        // message.
                        if (bCanStop)
                        {
                            bFailed = true;
                            SendMsgToMainForm(YT_COMPUTE_FAILED_MESSAGE, 1, 1);
                            break;
                        }

                        m.m_htFactorList = marcovFactorList;
                        dVal = m.ComputeOneChainLiuDongResult(ltChainEventList);
                        if (dVal <= 0)
                        {
                            bFailed = true;
                            m_dTopEventProb = 0;
                            SendMsgToMainForm(YT_COMPUTE_FAILED_MESSAGE, 0, 2);
                            break;
                        }
                        }
                        // Chains are added with no inclusion-exclusion between them; a repeated
                        // chain has weight 0.
                        m_dTopEventProb += dWeight * dVal;
                        m_ltCutSeqProbList.Add(dWeight * dVal);
                        SendMsgToMainForm(YT_COMPUTE_ONE_CUTSET, nNum, nNum);//发送消息
                    }
                    SendMsgToMainForm(YT_COMPUTE_COMPLETE_MESSAGE, 0, 0);
                }
            }
        }

        /// <summary>
        /// 判断割集列表是否冗余
        /// </summary>
        /// <param name="asFirstEventArray"></param>
        /// <param name="asSecondEventArray"></param>
        /// <returns></returns>
        private Boolean IfRedundentSeqList(string[] asFirstEventArray, string[] asSecondEventArray)
        {
            // True when the first sequence appears in order inside the second, with gaps allowed,
            // or when both are the same array. Example: A<C against A<B<C is true, and against C<A
            // it is false.
            bool bYes = false;
            if (asFirstEventArray == asSecondEventArray)
            {
                bYes = true;//相同
            }
            else
            {
                int nLen = asFirstEventArray.Length;
                int nLen1 = asSecondEventArray.Length;
                // A longer first sequence cannot fit inside a shorter second one.
                if (nLen1 >= nLen)//小于的返回否
                {
                    int i, j;

                    string strId, strId1;

                    int k = 0;
                    bool bExt = false;
                    for (i = 0; i < nLen; i++)
                    {
                        strId = asFirstEventArray[i];
                        bExt = false;
                        // The search resumes from the last match, so matches must keep the first
                        // sequence's order.
                        for (j = k; j < nLen1; j++)
                        {
                            strId1 = asSecondEventArray[j];
                            if (strId == strId1)
                            {
                                k = j;
                                bExt = true;
                                break;
                            }
                        }
                        if (!bExt)
                        {
                            break;
                        }
                    }
                    if (i == nLen)//这样表示全部事件存在
                    {
                        bYes = true;

                    }
                }
            }

            return bYes;
        }

        /// <summary>
        /// 根据列表比较的方式截取所有割集中的事件序列
        /// </summary>
        /// <param name="cslCurrData"></param>
        /// <param name="nIndex"></param>
        /// <returns></returns>
        private List<int> GetRedundentSeqListBySpecList(YtCutSeqEventList cslCurrData, int nIndex)
        {
            // Returns, in ascending order, the indexes of every other sequence that contains
            // cslCurrData's events in order; position nIndex itself is skipped.
            List<int> ltList = new List<int>();
            string[] asEList = cslCurrData.asEventList;
            int i;
            YtCutSeqEventList cslData;
            int nCount = m_ltAllCutSetEventList.Count;

            bool bFlag = false;
            for (i = 0; i < nCount; i++)
            {
                if (i != nIndex)
                {
                    cslData = m_ltAllCutSetEventList[i];

                    bFlag = IfRedundentSeqList(asEList, cslData.asEventList);
                    if (bFlag)
                    {
                        ltList.Add(i);
                        
                    }
                }
            }
            return ltList;
        }

        /// <summary>
        /// 处理冗余序列的方式
        /// </summary>
        /// <param name="cslData"></param>
        /// <param name="nIndex"></param>
        /// <returns></returns>
        private int SimplizeWholeSetBySpecList(YtCutSeqEventList cslData, int nIndex)
        {
            // Starting from one sequence, it removes every sequence that contains it. It then
            // moves to the first remaining sequence with a larger nIndex and repeats until none is
            // left, so each survivor serves once as the current sequence. It always returns 0.
            bool bHaveNext = true;
            while (bHaveNext)
            {
            bHaveNext = false;
            int nLen = 0;
            List<int> ltList = GetRedundentSeqListBySpecList(cslData, nIndex);
            nLen = ltList.Count;
            int i;
            int nDIndex=0;
            // Removes from the highest index down, so the lower indexes still to be removed stay
            // valid.
            for (i = nLen - 1; i >= 0; i--)
            {
                nDIndex = ltList[i];
                m_ltAllCutSetEventList.RemoveAt(nDIndex);
            }
            nLen = m_ltAllCutSetEventList.Count;
            for (i = 0; i < nLen; i++)
            {
                YtCutSeqEventList cslCurrData = m_ltAllCutSetEventList[i];
                // nIndex rises along the list, so the first larger one is the next survivor in
                // order; its new list position replaces nIndex.
                if (cslCurrData.nIndex > cslData.nIndex)
                {
                    cslData = cslCurrData;
                    nIndex = i;
                    bHaveNext = true;
                    break;
                }
            }
            }
            return 0;
        }

        /// <summary>
        /// 获取割序中的LamdaList
        /// </summary>
        /// <param name="lsCutNodeSet"></param>
        /// <returns></returns>
        private Hashtable GetLambdaList(List<YtProcessNode> lsCutNodeSet)
        {
            // Gives each cut-set node a rate for the chain, keyed by node text. Probability data
            // is turned back into a rate with λ = -ln(1-p)/t. Example: p = 0.1 and t = 10 give
            // about 0.01054, and state 1 uses -ln(p)/t instead. Each node's FDEP trigger rate is
            // then added.
            Hashtable htLambdaList = new Hashtable();
            int i = 0;
            int nLen = lsCutNodeSet.Count;
            YtProcessNode yStcYtProNode = new YtProcessNode();
            Node pNode;
            int nState= -1;
            double dProb = 0;
            string strName = "";
            int nType = -1;

            double dLamda=0;
            

            Node.LinksCollection linksCollection;
            Link oLink;
            Node destNode;
            foreach (int nIndex in m_htSimuNodeList.Keys)
            {

            }

            for (i = 0; i < nLen; i++)
            {
                yStcYtProNode = lsCutNodeSet[i];
                nState = yStcYtProNode.nState;
                pNode = GetFlowNodeByIndex(yStcYtProNode.nNodeIndex);
                strName = pNode.Text;
                nType = Convert.ToInt32(pNode.Properties["EventType"].Value);
               
                // Type 4 gets its sub-tree probability from the cache or computes it once.
                if (nType == 4)//主子动态树转化为静态树，如果是的，则通过转化得的概率
                {
                    string sName = pNode.Text;
                    if (m_htSonTreeProbList.ContainsKey(sName))
                    {
                        dProb = Convert.ToDouble(m_htSonTreeProbList[sName]);
                    }
                    else
                    {
                        dProb = MenuStripAndToolbarUtils.ComputeSpecTreeTopProb(sName,m_dTimePoint);
                        m_htSonTreeProbList.Add(sName,dProb);
                    }
                }
                else if (m_nDataMode == 0)
                {
                    if (nType == 1)
                    {
                        // A middle event checks its own index in the simulation table first, then
                        // the target of its first out-link, and falls back to 0.
                        if (m_htSimuNodeList.ContainsKey(pNode.Index))
                        {
                            dProb = Convert.ToDouble(m_htSimuNodeList[pNode.Index]);
                        } 
                        else
                        {
                            linksCollection = pNode.OutLinks;
                            if(linksCollection.Count>0)
                            {
                                oLink = linksCollection[0];
                                destNode = oLink.Dst;
                                if (m_htSimuNodeList.ContainsKey(destNode.Index))
                                {
                                    dProb = Convert.ToDouble(m_htSimuNodeList[destNode.Index]);
                                }
                                else
                                {
                                    dProb = 0;
                                }
                            }
                            else
                            {
                                dProb = 0;
                            }
                        }
                    }
                    else
                    {
                        dProb = Convert.ToDouble(pNode.Properties["Prob"].Value);
                    }
                    // State 0 uses the rate whose failure probability at t is p. State 1 uses
                    // -ln(p)/t, whose failure probability at t is 1-p. Example: p = 0.1 and t = 10
                    // give about 0.2303.
                    if (nState == 0)//如果是非故障，则求得故障概率
                    {
                        dLamda = Convert.ToDouble(-Math.Log(1 - dProb) / m_dTimePoint);
                    }
                    else
                    {
                        dLamda = Convert.ToDouble(-Math.Log(dProb) / m_dTimePoint);
                    }
                } 
                else if (nType == 1)
                {
                    linksCollection = pNode.OutLinks;
                    oLink = linksCollection[0];
                    destNode = oLink.Dst;
                    if (m_htSimuNodeList.ContainsKey(destNode.Index))
                    {
                        dProb = Convert.ToDouble(m_htSimuNodeList[destNode.Index]);
                    }
                    else
                    {
                        dProb = 0;
                    }
                    if (nState == 0)//如果是非故障，则求得故障概率
                    {
                        dLamda = Convert.ToDouble(-Math.Log(1 - dProb) / m_dTimePoint);
                    }
                    else
                    {
                        dLamda = Convert.ToDouble(-Math.Log(dProb) / m_dTimePoint);
                    }
                }
                else
                {
                    dLamda = Convert.ToDouble(pNode.Properties["Lamda"].Value);
                    // For an event that must not fail, λ becomes the rate whose failure
                    // probability at t equals exp(-λt). Example: λ = 0.01 and t = 10 give
                    // exp(-0.1) ≈ 0.9048 and λ' ≈ 0.235.
                    if (nState == 1)
                    {
                        dProb = 1 - GetProbByRate(dLamda, m_dTimePoint);
                        dLamda = Convert.ToDouble(-Math.Log(1 - dProb) / m_dTimePoint);
                    }
                }
                // A triggered event fails at the earlier of its own failure and its FDEP
                // trigger's, so the trigger's rate adds to its own.
                dLamda -= Math.Log(1 - m_wfCurrSpace.GetFdepTriggerProb(strName)) / m_dTimePoint;
                // Two cut-set nodes with the same text would throw on Add.
                htLambdaList.Add(strName, dLamda);
            }
            return htLambdaList;
        }

        /// <summary>
        /// 通过失效率计算处给定时间下的概率
        /// </summary>
        /// <param name="dRate"></param>
        /// <param name="m_dTimePoint"></param>
        /// <returns></returns>
        private double GetProbByRate(double dRate, double m_dTimePoint)
        {
            // Exponential failure probability. Example: rate 0.001 and time 100 give 1 - e^-0.1 ≈
            // 0.0952; a rate of 0 gives 0.
            double dProb = -1;
            dProb = 1 - Math.Exp(-dRate * m_dTimePoint);
            return dProb;
        }



        /// <summary>
        /// 获取指定数目的随机字符串组合序列
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="elements"></param>
        /// <param name="m"></param>
        /// <returns></returns>
        public List<List<T>> GetCombinationList<T>(List<T> elements, int m)
        {
            // Builds all m-element combinations in order of position. Example: [0,1,2] with m = 2
            // gives [0,1], [0,2], [1,2]. For m above the element count the list is empty. Once
            // more than 20,000,000 combinations exist at a level, that level clears its list and
            // returns it empty, which callers see as no result.
            List<List<T>> ltb = new List<List<T>>();
            List<List<T>> elementsOfLowLevel = null;
            List<T> ltCurrRes = null;
            T node;

            List<T> le = new List<T>(elements);//copy node
            int nCount = 0;
            int nTotal;
            bool bExt = false;
            if (elements != null)
            {
                nCount = elements.Count;
            }
            
            // When m equals the count, the only combination is the whole list.
            if (nCount == m && m != 1)
            {
                ltb.Add(le);
                return ltb;
            }

            if (m == 1)
            {
                foreach (var l_e in le)
                {
                    ltCurrRes = new List<T>();
                    ltCurrRes.Add(l_e);
                    ltb.Add(ltCurrRes);
                    ltCurrRes = null;
                }
                return ltb;

            }

            else
            {
                int j, i;
                
                // Each pass takes the current first element and pairs it with the
                // (m-1)-combinations of the rest, so the loop runs nCount-m+1 times.
                for (i = 0; i <= nCount - m; i++)
                {
                    node = le[0];
                    // The working copy shrinks by one each pass, so later combinations never reuse
                    // earlier first elements and no combination repeats.
                    le.RemoveAt(0);
                    elementsOfLowLevel = GetCombinationList<T>(le, m - 1);
                    for (j = 0; j < elementsOfLowLevel.Count; j++)
                    {
                        ltCurrRes = new List<T>();
                        ltCurrRes.Add(node);
                        ltCurrRes.AddRange(elementsOfLowLevel[j]);
                        ltb.Add(ltCurrRes);
                        nTotal = ltb.Count;
                        if (nTotal > 20000000 )
                        {
                            bExt = true;
                            ltb.Clear();
                            break;
                        }
                        ltCurrRes = null;
                        if (nTotal % 5000 == 0)
                        {
                            // Progress every 5000 combinations; recursive calls count their own
                            // lists, so the reported numbers come from more than one level.
                            SendMsgToMainForm(YT_COMPUTE_LEVEL_GET_SPEC_COMBINE_MESSAGE, nTotal, 0);
                        }
                    }
                    if (bExt)
                    {
                        break;
                    }
                }
                return ltb;
            }
        }

        /// <summary>
        /// 根据编码获取节点对象
        /// </summary>
        /// <param name="nNodeIndex"></param>
        /// <returns></returns>
       
        private Node GetFlowNodeByIndex(int nNodeIndex)
        {
            // nNodeIndex is a position in the workspace flow's node collection. The result is null
            // if m_wfCurrSpace is not in the project's workspace list, and callers read its
            // properties without a null check.
            Node pNode=null;

            foreach (WorkspaceForm w in ProjectInfo.Instance.workspaceList)
            {
                if (w == m_wfCurrSpace)
                {
                    pNode = w.WorkspaceCaseFlow.Nodes[nNodeIndex];
                    break;
                }
            }
          
            return pNode;
        }

        
        /// <summary>
        /// 计算静态树的重要度
        /// </summary>
        public void ComputeStaticTreeActImpoRate()
        {
            // Repeats the naming pass of the static path (simplified names, event table, cut-set
            // name lists) without multiplying probabilities. It then computes importance through
            // ComputeImpoRate, passing m_dTopEventProb as it stands, so the caller must have
            // stored the top probability first.
            List<string> ltCutEvents = new List<string>();//记录割集对应的简化名称
            
            int nZeroKey = m_htMinCurSet.Count;

            {
                int nInt32Key = nZeroKey;
                YtAnlyProOneSet yStcYtAnlyProOneSet = new YtAnlyProOneSet();
                YtProcessNode yStcYtProNode = new YtProcessNode();

                List<YtAnlyProOneSet> lsProcessCutSetList = null;


                List<YtProcessNode> lsCutNodeSet = null;
                YtAnlyProLevelNodeSet yStcYtAnlyProLevelNodeSet = new YtAnlyProLevelNodeSet();
                // With middle events in cut sets, the whole-level cut-set object is used instead
                // of the last m_htMinCurSet level.
                if (m_bHaveMiddleEventInCutSet)
                {
                    yStcYtAnlyProLevelNodeSet = m_apnsWholeLevelCutSetList;
                }
                else
                {
                    yStcYtAnlyProLevelNodeSet = (YtAnlyProLevelNodeSet)m_htMinCurSet[nInt32Key - 1];
                }

                int nLen;
                int i = 0, j;
                string strCodeName = "";
                int nlsCutnum;
                List<double> lstProbList = new List<double>();
                double dVal = 0;
                string strName = "";
                string strSimpName = "";
                List<SetEventSimpNameList> ltSimpNameCutSetList = new List<SetEventSimpNameList>();
                SetEventSimpNameList stuCutSetSimple;

                List<string> ltEventList=new List<string>();
                BaseEvenData bedData;

                //事件表
                Hashtable htEventTable = new Hashtable();
                int nState = -1;
                int nType = -1;
                string strFullName;
                double dProb = 0.0, dLamda;

                Node.LinksCollection linksCollection;
                Link oLink;
                Node destNode;
                int destIndex;

                lsProcessCutSetList = yStcYtAnlyProLevelNodeSet.lsProcessCutSetList;
                nLen = lsProcessCutSetList.Count;
                

                YtSimuNodeData ynVirData; //虚事件基本信息
                string strText = "";//字符串缓存
                int nDistribute = 0;

                bool bCanCompute = true;//表示可继续处理
                for (i = 0; i < nLen; i++)
                {
                    
                    yStcYtAnlyProOneSet = lsProcessCutSetList[i];
                    lsCutNodeSet = yStcYtAnlyProOneSet.lsCutNodeSet;

                    lstProbList.Clear();
                    ltCutEvents=new List<string>();
                    nlsCutnum = lsCutNodeSet.Count;
                    stuCutSetSimple = new SetEventSimpNameList();
                    for (j = 0; j < nlsCutnum; j++)
                    {
                        yStcYtProNode = lsCutNodeSet[j];
                        nState = yStcYtProNode.nState;
                        if (yStcYtProNode.nNodeIndex < 10000)//找到节点
                        {
                            Node pNode = GetFlowNodeByIndex(yStcYtProNode.nNodeIndex);
                            nType = Convert.ToInt32(pNode.Properties["EventType"].Value);
                            //缓存分布函数
                            nDistribute = Convert.ToInt16(pNode.Properties["DistributeFun"].Value);
                            strName = pNode.Text;
                            strText = pNode.Text;
                            if (m_htMiddleEventProbList.ContainsKey(strText))
                            {


                            }
                            if (!m_htNameSet.ContainsKey(strName))
                            {
                                strSimpName = "C" + m_htNameSet.Count;
                                m_htNameSet.Add(strName, strSimpName);
                                ltEventList.Add(strName);
                                bedData.sWholeName = strName;
                                bedData.sSimpleName = strSimpName;
                                bedData.dProb = 0;
                                if (nType == 4)//静态子树中事件
                                {
                                    string sName = pNode.Text;
                                    if (m_htSonTreeProbList.ContainsKey(sName))
                                    {
                                        dVal = Convert.ToDouble(m_htSonTreeProbList[sName]);
                                    }
                                    else
                                    {
                                        dVal = MenuStripAndToolbarUtils.ComputeSpecTreeTopProb(sName, m_dTimePoint);
                                        m_htSonTreeProbList.Add(sName, dVal);
                                    }
                                    bedData.dProb = dVal; ;
                                }
                                else if (nType == 1 || nType == 8)// 中间事件、转移事件
                                {
                                    linksCollection = pNode.OutLinks;
                                    oLink = linksCollection[0];
                                    destNode = oLink.Dst;
                                    destIndex = destNode.Index;
                                    if (m_htSimuNodeList.ContainsKey(destIndex))
                                    {
                                        bedData.dProb = Convert.ToDouble(m_htSimuNodeList[destIndex]);
                                    }
                                    else if (m_htCondensedSonTreeProbList.ContainsKey(pNode.Index))
                                    {
                                        bedData.dProb = Convert.ToDouble(m_htCondensedSonTreeProbList[pNode.Index]);
                                    }
                                    else if (m_htMiddleEventProbList.ContainsKey(strName))
                                    {
                                        bedData.dProb = Convert.ToDouble(m_htMiddleEventProbList[strName]);
                                    }
                                }
                                else if (m_bStructureAux)
                                {
                                    bedData.dProb = 0.5;//重要度计算时，赋值为0.5
                                }
                                else if (m_nDataMode == 0)
                                {
                                     Convert.ToString(pNode.Properties["Prob"].Value);
                                    dProb = Convert.ToDouble(pNode.Properties["Prob"].Value);
                                    bedData.dProb = dProb;
                                }
                                else
                                {
                                    if (nDistribute == 0)
                                    {
                                        dLamda = Convert.ToDouble(pNode.Properties["Lamda"].Value);
                                        dProb = GetProbByRate(dLamda, m_dTimePoint);
                                        bedData.dProb = dProb;
                                    }
                                }
                                bedData.nConIndex = htEventTable.Count;
                                bedData.dDormProb = 0;
                                bedData.dLamda = -1;
                                bedData.dDormLifeAverage = -1;
                                bedData.dDormLifeFangCha = -1;

                                bedData.dLifeAverage = -1;
                                bedData.dLifeFangCha = -1;

                                bedData.nDistributeFun = nDistribute;
                                bedData.dDormLamda = -1;

                                htEventTable.Add(strName, bedData);
                            }
                            else
                            {
                                strSimpName = Convert.ToString(m_htNameSet[strName]);
                            }
                        }
                        else//找到虚节点
                        {
                            ynVirData = GetVirtualNodeData(yStcYtProNode.nNodeIndex - 10000); //虚事件基本信息
                            strName = ynVirData.sName;
                            dProb = ynVirData.dProb;
                            if (!m_htNameSet.ContainsKey(strName))
                            {
                                strSimpName = "C" + m_htNameSet.Count;
                                m_htNameSet.Add(strName, strSimpName);
                                ltEventList.Add(strName);
                                bedData.sWholeName = strName;
                                bedData.sSimpleName = strSimpName;
                                bedData.dProb = dProb;

                                bedData.nConIndex = htEventTable.Count;
                                bedData.dDormProb = 0;
                                bedData.dLamda = -1;
                                bedData.dDormLifeAverage = -1;
                                bedData.dDormLifeFangCha = -1;

                                bedData.dLifeAverage = -1;
                                bedData.dLifeFangCha = -1;
                                bedData.nDistributeFun = 0;
                                bedData.dDormLamda = -1;
                                htEventTable.Add(strName, bedData);
                            }
                            else
                            {
                                strSimpName = Convert.ToString(m_htNameSet[strName]);
                            }
                        }
                        if (nState == 1)
                        {
                            strSimpName = "!" + strSimpName;
                        }
                        ltCutEvents.Add(strSimpName); 
                    }
                    stuCutSetSimple.stlNameList = ltCutEvents;
                    ltSimpNameCutSetList.Add(stuCutSetSimple);
                    if ((i + 1) % 500 == 0)
                    {
                        SendMsgToMainForm(YT_COMPUTE_ONE_CUTSET, i + 1, i + 1);
                    }
                }

                // Publishes the tables before ComputeImpoRate, which reads m_htEventTable for the
                // probabilities.
                if (bCanCompute)
                {
                    m_ltSimpNameCutSetList = ltSimpNameCutSetList;
                    m_htEventTable = htEventTable;
                    m_ltWholeNameList=ltEventList;
                    nLen = m_htNameSet.Count;
                    // The event count passed is the size of m_htNameSet, the same number
                    // ComputeImpoRate uses for the truth-table width.
                    ComputeImpoRate(nLen, ltCutEvents,ltSimpNameCutSetList,m_ltWholeNameList, m_dTopEventProb);

                    SendMsgToMainForm(YT_COMPUTE_COMPLETE_MESSAGE, 0, 0);
                }
            }
        }

        private int ComputeImpoRate(int nBottomEventCount, List<string> ltSimpNameList,
         List<SetEventSimpNameList> ltSimpNameCutSetList, List<string> ltWholeNameList,
             double dTopEventWholeProb)
        {
            int nRes = 0;
            int nValueType = ProjectInfo.Instance.mainForm.m_nProbRateEventCount;
            if (nBottomEventCount <= nValueType)
            {
                SendMsgToMainForm(YT_COMPUTE_IMPORT_RATE, 0, 0);

                LogicExp expCom = new LogicExp();
                string sLogicExp = "";
                int nCon = m_htNameSet.Count;
                int nResult;
                int i;
                int n = 0; int m = 0; int nStep = 0;
                List<ImpoProData> ltSpecData;
                ImpoProData stcImpoData;
                // One row per assignment of all events. Example: 20 events give 1,048,576 rows,
                // each a 20-character string.
                nResult =(int) Math.Pow(2,nCon);
                string[] strConditionEN = new string[nResult];
                //基本事件条件数目, 条件变量的值，对应值,概率重要度处理

                List<string> ltStrList;

                double dProbImpoVal,dRelProb;
                int[] anValue = new int[nResult];
                //list按照索引的方式进行读取，那么需要将list与事件相关联
                string sName;
                sLogicExp = GetSimpleLogicExpFromCutSet(ltSimpNameCutSetList);

                // LogicExp gets the flattened operand names, the expression and the event count,
                // and writes one 0/1 top value per row into anValue.
                ltStrList = GetSimpNameListFromAllCutSet(ltSimpNameCutSetList);//获取全集的所有列表
                expCom.m_stlSimpOperandNameList = ltStrList;
                expCom.m_sExp = sLogicExp;
                expCom.m_nConCount = nCon;
                //mCount计算得到的条件的数量真值表结果获取
                expCom.GetTruthTable(anValue);

                // n is passed by value, so it is still 0 afterwards and is reused below as the
                // event counter.
                GetAllConditionCombin("", strConditionEN, nCon, n, ref m);
                
                ltSpecData = GetTrueCountForSpecConVal(anValue, strConditionEN, nCon, nResult);
                //进行概率重要度列表
                string strReImpo;
                // ltSpecData[n] is the data for the event whose nConIndex is n. It matches the
                // n-th name because both follow first-seen order.
                foreach (string sName1 in ltWholeNameList)
                {
                    stcImpoData = ltSpecData[n];
                    if (stcImpoData.stlProbImpoCombinList != null)
                    {
                        dProbImpoVal = GetProbImpoVal(sName1, stcImpoData.stlProbImpoCombinList, m_htEventTable);
                    }
                    else
                    {
                        dProbImpoVal = 0;
                    }
                    strReImpo = StrOper.GetNormalizedValStr(dProbImpoVal);

                    // Add throws if the name is already in the list, for example when the same
                    // form computes importance twice.
                    m_htProbImpoList.Add(sName1, strReImpo);
                    dRelProb = GetRelProbImpoVal(sName1,dTopEventWholeProb, dProbImpoVal,m_htEventTable);
                    // Relative importance is capped at 1.
                    if (dRelProb > 1)
                    {
                        dRelProb = 1;
                    }
                    strReImpo = StrOper.GetNormalizedValStr(dRelProb);
                    m_htRelProbImpoList.Add(sName1, strReImpo);

                    // One completion message per event, so the log gets one line for each.
                    SendMsgToMainForm(YT_COMPUTE_IMPORT_RATE_COMPLETE, 0, 0);

                    n++;
                }
            }
            return nRes;
        }

        protected override void Dispose(bool disposing)
        {
            // Releases designer components; txInfo is released through the form's control
            // collection by base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The window title set here is the one SendMsgToMainForm looks up, so
        /// changing it stops all progress and completion messages.
        /// </summary>
        private void InitializeComponent()
        {
            this.txInfo = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // txInfo
            // 
            this.txInfo.Location = new System.Drawing.Point(14, 12);
            this.txInfo.Multiline = true;
            this.txInfo.Name = "txInfo";
            this.txInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txInfo.Size = new System.Drawing.Size(375, 237);
            this.txInfo.TabIndex = 1;
            // 
            // QuantAnlyProcessForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 284);
            this.Controls.Add(this.txInfo);
            this.MinimizeBox = false;
            this.Name = "QuantAnlyProcessForm";
            this.Text = "QuantityAnlyProcess";
            this.Load += new System.EventHandler(this.frmQuantAnlyProcessDlg_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
