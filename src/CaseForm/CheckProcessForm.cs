/*
 * Checks every function flowchart in the solution on a worker thread and shows progress in a text
 * box. Load starts a thread running CheckAllSoftModel, which matches each function name to an open
 * WorkspaceForm by its Text, runs that form's CheckSpecFunGraph and records the result in
 * m_htFunErrorList. Progress reaches the UI thread as window messages: SendMsgToMainForm finds
 * this window by caption and sends custom codes, which DefWndProc turns into log lines prepended
 * to the text box. The final code sets m_bComplete and closes the form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

namespace pledit.CaseForm
{
    public class CheckProcessForm : Form
    {
        /// <summary>
        /// Thin wrappers over Win32Messages.User32; SendMessage is private here, while PostMessage
        /// is public.
        /// </summary>
        private static IntPtr SendMessage(
         int hWnd,                                // handle to destination window
         int msg,                                 // message
         IntPtr wParam,                           // first message parameter
         IntPtr lParam                            // second message parameter
         ) => Win32Messages.User32.SendMessage(hWnd, msg, wParam, lParam);

        public static void PostMessage(
            IntPtr   hWnd,      // handle to destination window
            int      msg,       // message
            int   wParam,    // first message parameter
            int  lParam     // second message parameter
        ) => Win32Messages.User32.PostMessage(hWnd, msg, wParam, lParam);

        private static int FindWindow(String lpClassName, String lpWindowName) => Win32Messages.User32.FindWindow(lpClassName, lpWindowName);

        /// <summary>
        /// Send Msg To the Main Form
        /// </summary>
        /// <param name="MSG">UserMessage</param>
        /// <param name="WParam">First message parameter</param>
        /// <param name="LParam">Valiable Value</param>
        public static void SendMsgToMainForm(int MSG, int WParam, int LParam)
        {
            // The window is found by its caption, which InitializeComponent sets to
            // "CheckProcess". If Text changes or the form is closed, the lookup fails and the
            // message is dropped. Another top-level window with the same caption could be found instead.
            int hMainForm = FindWindow(null, "CheckProcess");
            // FindWindow returns 0 when no window has that caption, and the message is then
            // skipped without error.
            if (hMainForm == 0)
                return;
            // SendMessage to a window owned by another thread blocks until that thread's message
            // loop handles it, so the worker waits for each log update before it continues.
            IntPtr result = SendMessage(hMainForm, MSG, new IntPtr(WParam), new IntPtr(LParam));
        }

        /// <summary>
        /// Custom message codes handled by DefWndProc; for BUG_INFO, WParam is the problem kind (0
        /// error, otherwise warning) and LParam is the problem number.
        /// </summary>
        public const int YT_CHECK_SPEC_GRAPH = 1026;
        public const int YT_SHOW_SPEC_GRAPH_BUG_INFO = 1027;
        public const int YT_CHECK_SPEC_GRAPH_STEP_1 = 1044;
        public const int YT_CHECK_SPEC_GRAPH_STEP_2 = 1054;
        public const int YT_CHECK_SPEC_GRAPH_STEP_3 = 1064;
        public const int YT_CHECK_SPEC_GRAPH_STEP_4 = 1074;
        public const int YT_GRAPH_CHECK_COMPLETE = 1124;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private TextBox txInfo;
        /// <summary>
        /// Set by the completion message just before the form closes.
        /// </summary>
        public bool m_bComplete = false;
        public int m_nModelCheckType = 1; //0:错误测试，1：警告测试 缺省为警告测试
        /// <summary>
        /// Name shown in every log line; written by the worker in CheckSpeckOpendFunGraph and read
        /// by DefWndProc on the UI thread.
        /// </summary>
        private string m_sCurrFunName = "";
        /// <summary>
        /// Maps function name to the YtFunBugData returned by CheckSpecFunGraph; Hashtable.Add
        /// throws if the same name is checked twice.
        /// </summary>
        public Hashtable m_htFunErrorList = new Hashtable();

        public CheckProcessForm()
        {
            InitializeComponent();
        }

        private void CheckProcessForm_Load(object sender, EventArgs e)
        {
            Thread thdInfo = null;

            // The thread is created with default settings, so it is a foreground thread and keeps
            // the process alive until the loop ends.
            thdInfo = new Thread(new ThreadStart(CheckAllSoftModel));
            thdInfo.Start();
        }

        private void CheckAllSoftModel()
        {

            // Functions without an open workspace are still counted but leave no entry in
            // m_htFunErrorList.
            List<string> strFunList = ProjectInfo.Instance.solutionExplorer.GetAllFunNameListInSolution();
            int nWrongCounter = 0;
            int nRightCounter = 0;

            foreach (string str in strFunList)
            {
                int ret = this.CheckSpeckOpendFunGraph(str);
                if (ret == 0)
                {
                    nRightCounter++;
                }
                else
                {
                    nWrongCounter++;
                }
            }
            // Sent only after every function has been handled, so the form closes once the loop
            // finishes.
            SendMsgToMainForm(YT_GRAPH_CHECK_COMPLETE, 1, 1);
        }

        /// <summary>
        /// Custom codes are handled here instead of being passed on; all other messages go to
        /// base.DefWndProc unchanged.
        /// </summary>
        protected override void DefWndProc(ref Message m)
        {
            string strOldMsg = txInfo.Text;
            int nLenth = strOldMsg.Length;
            // Keeps the log bounded: past 5000 characters the old text is dropped, so the new line
            // becomes the whole text box content.
            if (nLenth > 5000)
            {
                strOldMsg = "";
                GC.Collect();
            }
            switch (m.Msg)
            {
                // Each case builds its line and puts it before strOldMsg, so the newest entry
                // appears at the top.
                case YT_CHECK_SPEC_GRAPH:
                    txInfo.Text = "\r\n开始检查《" + m_sCurrFunName +"》......\r\n" + strOldMsg;
                    return;
                case YT_SHOW_SPEC_GRAPH_BUG_INFO:
                    int nBugType = m.WParam.ToInt32();
                    // Adds 1000 before lookup; GetCheckInfoByNoTypeAndNo subtracts 1000 for errors
                    // and 5000 for warnings. E.g. error LParam 3 gives 1003 and problem 3; warning
                    // LParam 4001 gives 5001 and problem 1.
                    int nBugNo = m.LParam.ToInt32() + 1000;
                    string sBugType;
                    if (nBugType == 0)
                        sBugType = "发现错误:";
                    else
                        sBugType = "发现警告:";
                    string sBugInfo = GetCheckInfoByNoTypeAndNo(nBugNo, nBugType);
                    txInfo.Text = "《" + m_sCurrFunName +"》中" + sBugType + sBugInfo + "\r\n" + strOldMsg;
                    return;
                case YT_CHECK_SPEC_GRAPH_STEP_1:
                    txInfo.Text = "开始检查《" + m_sCurrFunName +"》的整体结构......\r\n" + strOldMsg;
                    return;
                case YT_CHECK_SPEC_GRAPH_STEP_2:
                    txInfo.Text = "《" + m_sCurrFunName +"》的整体结构检查完成！";
                    txInfo.Text = "\r\n开始检查《" + m_sCurrFunName +"》的内部结构......\r\n" + strOldMsg;
                    return;
                case YT_CHECK_SPEC_GRAPH_STEP_3:
                    txInfo.Text = "《" + m_sCurrFunName +"》的内部结构检查完成！";
                    txInfo.Text = "\r\n开始检查《" + m_sCurrFunName +"》的表达式结构......\r\n" + strOldMsg;
                    return;
                case YT_CHECK_SPEC_GRAPH_STEP_4:
                    txInfo.Text = "《" + m_sCurrFunName +"》的表达式结构检查完成";
                    txInfo.Text = "\r\n开始检查《" + m_sCurrFunName +"》的表达式数据应用......\r\n" + strOldMsg;
                    return;
                // Last message of a run: the summary line is written, then Close runs on the UI
                // thread.
                case YT_GRAPH_CHECK_COMPLETE:
                    string sLastMsg = "模型检查完成！\r\n" + strOldMsg;
                    txInfo.Text = sLastMsg;
                    m_bComplete = true;
                    this.Close();
                    return;
                default:
                    break;
            }

            base.DefWndProc(ref m);
        }

        /// <summary>
        /// Maps a problem kind and number to a message: kind 0 casts nProbNo - 1000 to
        /// YtModelReqProblem, and any other kind casts nProbNo - 5000 to YtModelAdvProblem.
        /// </summary>
        private string GetCheckInfoByNoTypeAndNo(int nProbNo, int nInfoType)
        {
            string ret = "";
            Constants.YtModelReqProblem ModelReqProb;
            Constants.YtModelAdvProblem ModelAdvProb;
            if (nInfoType == 0)
            {
                ModelReqProb = (Constants.YtModelReqProblem)(nProbNo - 1000);
                switch (ModelReqProb)
                {
                    case Constants.YtModelReqProblem.YT_FLOW_GRAPH_EMPTY:
                        ret = "不允许空流程图！";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_GRAPH_LACK_END_NODE:
                        ret = "缺少结束节点！";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_GRAPH_NODE_WITHOUT_CODE_ELEM:
                        ret = "不允许空节点！";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_GRAPH_NODE_UNREACHABLE_TO_START:
                        ret = "节点与开始节点相分离！";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_GRAPH_NODE_UNREACHABLE_TO_END:
                        ret = "节点与结束节点相分离！";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_GRAPH_JUDGE_NODE_LACK_FALSE_BRANCH:
                        ret = "判断节点缺少《假》分支！";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_GRAPH_CHOOSE_NODE_BRANCH_NOT_ENOUGH:
                        ret = "选择节点的分支数过少！";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_GRAPH_CHOOSE_NODE_LACK_DEFAULT_BRANCH:
                        ret = "选择节点缺少缺省分支！";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_GRAPH_JUDGE_BLOCK_HAVE_MULTI_ENTRANCE:
                        ret = "非结构化：分支存在多个入口";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_GRAPH_LOOP_BLOCK_HAVE_MULTI_ENTRANCE:
                        ret = "非结构化：循环存在多个入口";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_GRAPH_LOOP_BLOCK_HAVE_MULTI_OUTRANCE:
                        ret = "非结构化：循环存在多个非（break/return）出口";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_GRAPH_LOOP_BLOCK_HAVE_ERROR_OUTRANCE:
                        ret = "非结构化：循环结构错误";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_GRAPH_JUDGE_BLOCK_HAVE_MULTI_GATHER_NODE:
                        ret = "非结构化：判断结构的汇点有误！";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_GRAPH_CASE_BRANCH_HAVE_MULTI_ENTRANCE:
                        ret = "非结构化：case分支结构有多个入口！";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_GRAPH_CASE_BRANCH_HAVE_LOOP_BREAK:
                        ret = "非结构化：case分支中有跳出循环的连线！";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_GRAPH_CHOOSE_BLOCK_HAVE_MULTI_GATHER_NODE:
                        ret = "非结构化：选择结构的汇点有误！";
                        break;
                    // Error numbers not listed above show a generic unknown-problem text.
                    default:
                        ret = "未知问题！";
                        break;
                }
            }
            else
            {
                ModelAdvProb = (Constants.YtModelAdvProblem)(nProbNo - 5000);
                switch (ModelAdvProb)
                {
                    case Constants.YtModelAdvProblem.YT_FLOW_GRAPH_CHOOSE_NODE_BRANCH_COUNT_EUQAL_THREE:
                        ret = "三分支建议使用判断节点！";
                        break;
                    // Warning numbers not listed above return an empty string, so only the prefix
                    // is shown.
                    default:
                        break;
                }

            }

            return ret;
        }

        //检查打开的流程图
        private int CheckSpeckOpendFunGraph(string sFunName)
        {
            int nCheckResult = -1;
            // Only open workspaces are searched, matched by window Text equal to the function
            // name; the first match is checked and the search stops.
            foreach (WorkspaceForm child in ProjectInfo.Instance.workspaceList)
            {
                //宿主函数名称
                if ((sFunName == child.Text))
                {
                    // Publishes the current function name both project-wide and for the log before
                    // the start message is sent.
                    ProjectInfo.Instance.info.m_sFunName = sFunName;
                    m_sCurrFunName = sFunName;
                    // Sent before and after the check (LParam 0, then 1); DefWndProc ignores the
                    // parameters for this code, so each send adds a start line.
                    SendMsgToMainForm(YT_CHECK_SPEC_GRAPH, 1, 0);
                    //指定函数定义流程图完整性检查
                    YtFunBugData funBugData = child.CheckSpecFunGraph();
                    SendMsgToMainForm(YT_CHECK_SPEC_GRAPH, 1, 1);
                    m_htFunErrorList.Add(sFunName, funBugData);
                    break;
                }
            }
            return nCheckResult;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        ///
        protected override void Dispose(bool disposing)
        {
            // Releases designer components before the form itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.txInfo = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            //
            //txInfo
            //
            this.txInfo.Location = new System.Drawing.Point(12, 12);
            this.txInfo.Multiline = true;
            this.txInfo.Name = "txInfo";
            this.txInfo.Size = new System.Drawing.Size(351, 294);
            this.txInfo.TabIndex = 0;
            //
            //CheckProcessForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(375, 329);
            this.Controls.Add(this.txInfo);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CheckProcessForm";
            this.Text = "CheckProcess";
            this.Load += new System.EventHandler(this.CheckProcessForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
