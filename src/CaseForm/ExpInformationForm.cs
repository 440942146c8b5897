/*
 * A dockable bottom panel that collects model-check messages in a read-only multiline text box.
 * Callers add entries through ShowCheckProbInfo, ShowModelCheckReqSpecInfo or ShowPureInfo. Each
 * of these reads the current text and writes it back with the new entry after a blank line, and
 * the TextChanged handler then scrolls to the end. The check methods turn a problem enum value
 * into a numbered code by adding 1000 for must-fix problems or 5000 for suggestions, and
 * GetCheckInfoByNoTypeAndNo subtracts the same offset to pick the message text. A custom window
 * message handled in DefWndProc can clear the panel through its window handle.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI;
using WeifenLuo.WinFormsUI.Docking;

namespace pledit.CaseForm
{
	public class ExpInformationForm 
        : DockContent
	{
        /// <summary>
        /// Custom window message number that DefWndProc handles by clearing the panel through
        /// EmptyInfo.
        /// </summary>
        public const int YT_EMPTY_INFO = 1026;
        /// <summary>
        /// Second custom window message number that DefWndProc intercepts instead of passing it to
        /// the base class.
        /// </summary>
        public const int YT_DISP_INFO = 1027;

        public string m_sFunName;

		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// The only child control: a read-only, multiline, vertically scrolling text box that holds
		/// every entry shown.
		/// </summary>
		private System.Windows.Forms.TextBox txInfo;
		
        public ExpInformationForm()
		{
			InitializeComponent();
            // This runs after InitializeComponent, so it replaces the title that the designer code
            // assigns.
            this.Text = "信息面板";
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
        }

        /// <summary>
        /// Windows Forms calls this for messages that WndProc does not handle itself, so the two
        /// custom numbers are caught here. Every other message must still reach base.DefWndProc, or
        /// default window behaviour is lost.
        /// </summary>
        protected override void DefWndProc(ref Message m)
        {
            string sOldCon;
            int nTemp, iMsg;

            sOldCon = txInfo.Text;
            nTemp = sOldCon.Length;
            if (nTemp > 5000)
            {
                sOldCon = "";
                GC.Collect();
            }
            
            switch (m.Msg)
            {
                case YT_EMPTY_INFO:
                    EmptyInfo();
                    break;
                case YT_DISP_INFO:
                    txInfo.Text = "hhhh";
                    break;
                default:
                    base.DefWndProc(ref m);
                    break;
            }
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
            // txInfo
            // 
            this.txInfo.Location = new System.Drawing.Point(174, 0);
            this.txInfo.Multiline = true;
            this.txInfo.Name = "txInfo";
            this.txInfo.ReadOnly = true;
            this.txInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txInfo.Size = new System.Drawing.Size(443, 119);
            this.txInfo.TabIndex = 0;
            this.txInfo.TextChanged += new System.EventHandler(this.txInfo_OnTextChanged);
            // 
            // ExpInformationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(614, 154);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this.txInfo);
            this.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Name = "ExpInformationForm";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockBottomAutoHide;
            this.Text = "Infomation";
            this.Load += new System.EventHandler(this.InformationForm_Load);
            this.Resize += new System.EventHandler(this.InformaltionForm_Resized);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		private void InformationForm_Load(object sender, System.EventArgs e)
		{
		}

		private void InformaltionForm_Resized(object sender, System.EventArgs e)
		{
			// Fills the form from its top-left corner, offset by 3 pixels. For example, a form 614
			// pixels wide gives a box 611 pixels wide starting at x = 3, with the same height as
			// the form.
			txInfo.Top = 0;
			txInfo.Left = 3;
			txInfo.Width = this.Width - 3;
			txInfo.Height = this.Height;
		}

        /// <summary>
        /// Maps a numbered problem code back to its message text. The offset added by the Show
        /// methods is removed first: for must-fix codes nProbNo - 1000, and for any other style
        /// nProbNo - 5000. For example, code 1003 becomes enum value 3.
        /// </summary>
        private string GetCheckInfoByNoTypeAndNo(int nProbNo, Constants.YtProbStyle psStyle)
        {
            string sInfo = "";
            Constants.YtModelReqProblem pbProb;

            // Only YT_REQUIRE_MODIFY takes this branch, and every other style value is treated as
            // a suggestion. The caller must pass the same style it used to build the number, or
            // the wrong offset is subtracted.
            if (psStyle == Constants.YtProbStyle.YT_REQUIRE_MODIFY)
            {
                pbProb = (Constants.YtModelReqProblem)(nProbNo - 1000);
                switch (pbProb)
                {
                    case Constants.YtModelReqProblem.YT_FLOW_GRAPH_EMPTY:
                        sInfo = "不允许空流程图！";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_GRAPH_LACK_END_NODE:
                        sInfo = "缺少结束节点！";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_GRAPH_NODE_WITHOUT_CODE_ELEM:
                        sInfo = "不允许空节点！";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_GRAPH_NODE_UNREACHABLE_TO_START:
                        sInfo = "节点与开始节点相分离！";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_GRAPH_NODE_UNREACHABLE_TO_END:
                        sInfo = "节点与结束节点相分离！";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_GRAPH_JUDGE_NODE_LACK_FALSE_BRANCH:
                        sInfo = "判断节点缺少《假》分支！";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_GRAPH_CHOOSE_NODE_BRANCH_NOT_ENOUGH:
                        sInfo = "选择节点的分支数过少！";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_GRAPH_CHOOSE_NODE_LACK_DEFAULT_BRANCH:
                        sInfo = "选择节点缺少缺省分支！";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_GRAPH_JUDGE_BLOCK_HAVE_MULTI_ENTRANCE:
                        sInfo = "非结构化：分支存在多个入口";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_GRAPH_LOOP_BLOCK_HAVE_MULTI_ENTRANCE:
                        sInfo = "非结构化：循环存在多个入口";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_GRAPH_LOOP_BLOCK_HAVE_MULTI_OUTRANCE:
                        sInfo = "非结构化：循环存在多个非（break/return）出口";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_GRAPH_LOOP_BLOCK_HAVE_ERROR_OUTRANCE:
                        sInfo = "非结构化：循环结构错误";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_GRAPH_JUDGE_BLOCK_HAVE_MULTI_GATHER_NODE:
                        sInfo = "非结构化：判断结构的汇点有误！";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_GRAPH_CASE_BRANCH_HAVE_MULTI_ENTRANCE:
                        sInfo = "非结构化：case分支结构有多个入口！";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_GRAPH_CASE_BRANCH_HAVE_LOOP_BREAK:
                        sInfo = "非结构化：case分支中有跳出循环的连线！";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_GRAPH_CHOOSE_BLOCK_HAVE_MULTI_GATHER_NODE:
                        sInfo = "非结构化：选择结构的汇点有误！";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_GRAPH_JUDGE_BLOCK_FIND_GATHER_NODE_FAILED:
                        sInfo = "非结构化：没能找到判断结构的汇点！";
                        break;

                    case Constants.YtModelReqProblem.YT_FLOW_NODE_EXP_CHOOSE_HEAD_VAR_NOT_INT_OR_ENUM_TYPE:
                        sInfo = "节点错误：选择节点表达式的类型必须是整数或者选项类型！";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_NODE_EXP_CHOOSE_HEAD_AND_CASE_DATATYPE_MISMATH:
                        sInfo = "节点错误：选项数据类型同选择节点的数据类型不匹配！";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_NODE_EXP_VAR_NOT_EXIST:
                        sInfo = "节点错误：使用了没有定义的数据！";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_NODE_EXP_FUN_NOT_EXIST:
                        sInfo = "节点错误：使用了没有定义的功能！";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_NODE_EXP_FUN_PARAM_COUNT_MISMATCH:
                        sInfo = "节点错误：被使用功能的入口数据的数量不正确！";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_NODE_EXP_FUN_ACT_FORMAL_PARAM_TYPE_MISMATCH:
                        sInfo = "节点错误：被使用功能的入口数据的类型同定义不匹配！";
                        break;
                        
                    case Constants.YtModelReqProblem.YT_FLOW_NODE_EXP_LOGIC_OPERATOR_USE_NOT_LOGIC_OPERANT:
                        sInfo = "节点错误：逻辑操作符使用了非逻辑类型的操作数！";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_NODE_EXP_ARITH_OPERATOR_USE_NOT_NUM_OPERANT:
                        sInfo = "节点错误：算术运算符使用了非数字类型操作数！";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_NODE_EXP_ARITH_OPERATOR_USE_MIX_TYPE_OPERANT:
                        sInfo = "节点错误：算术运算符的操作数类型不一致！";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_NODE_EXP_BIT_OPERATOR_USE_NOT_INT_OPERANT:
                        sInfo = "节点错误：位操作操作符的操作数必须是整数！";
                        break;
                        
                    case Constants.YtModelReqProblem.YT_FLOW_NODE_EXP_ASSIGN_OPERATOR_USE_MIX_TYPE_OPERANT:
                        sInfo = "节点错误：赋值操作符的值操作数的类型同被赋值数据的类型不匹配！";
                        break;
                    case Constants.YtModelReqProblem.YT_FLOW_NODE_EXP_ASSIGN_VAL_TO_FUN_INTERFACE_DATA:
                        sInfo = "节点错误：不允许给功能入口数据赋值！";
                        break;
                    // Any value without a case of its own, including one produced by a mismatched
                    // offset, falls back to the generic unknown-problem text.
                    default:
                        sInfo = "未知问题！";
                        break;
                }
            }
            else
            {
                // Suggestions are looked up in the same enum, but only three warning values have
                // text of their own.
                pbProb = (Constants.YtModelReqProblem)(nProbNo - 5000);
                switch (pbProb)
                {
                    case Constants.YtModelReqProblem.YT_WARN_FLOW_GRAPH_CHOOSE_NODE_BRANCH_COUNT_EUQAL_THREE:
                        sInfo = "三分支建议使用判断节点！";
                        break;
                    case Constants.YtModelReqProblem.YT_WARN_FLOW_DATA_UNUSED_FUN_ENT_DATA:
                        sInfo = "存在未被使用的功能接口数据！";
                        break;
                    case Constants.YtModelReqProblem.YT_WARN_FLOW_DATA_UNUSED_FUN_PROCESS_DATA:
                        sInfo = "存在未被使用的过程数据！";
                        break;
                    default:
                        sInfo = "未知问题！";
                        break;
                }
            }

            return sInfo;
            
        }

        /// <summary>
        /// Builds one entry as "prefix + six dashes + message", then adds the note and related-node
        /// parts when they are present. The entry is indented by twenty spaces and appended to the
        /// panel. sInfo must not be null because its Length is read, while sProbNote may be null or
        /// empty.
        /// </summary>
        public void ShowCheckProbInfo(Constants.YtModelReqProblem mrProb, string sProbNote, string sInfo, Constants.YtProbStyle psStyle)
        {
            string sOldCon = txInfo.Text;
            string sNewCon;
            // The enum value is the base of the displayed code. For example, value 3 becomes
            // req1003 when it must be fixed and req5003 when it is a suggestion.
            int nBase = (int)mrProb, nTemp;
            string sNoPrefix = "";
            string sCheckInfo = "";

            if (psStyle == Constants.YtProbStyle.YT_REQUIRE_MODIFY)
            {
                nBase += 1000;
                sNoPrefix = "必须修改 req" + nBase;
            }
            else
            {
                nBase += 5000;
                sNoPrefix = "建议修改 req" + nBase;
            }
            // The style is passed through here, so the lookup subtracts the same offset that was
            // just added.
            sCheckInfo = GetCheckInfoByNoTypeAndNo(nBase, psStyle);
            nTemp = sInfo.Length;
            // The related-node part appears only when sInfo is non-empty. The note part appears
            // only when sProbNote is non-null and non-empty, which gives four possible entry
            // shapes.
            if (nTemp > 0)
            {
                if (sProbNote != null && sProbNote.Length > 0)
                    sNewCon = sNoPrefix + "------" + sCheckInfo + "，提示《" + sProbNote + "》，相关节点《" + sInfo + "》";
                else
                    sNewCon = sNoPrefix + "------" + sCheckInfo + "，相关节点《" + sInfo + "》";
            }
            else
            {
                if (sProbNote != null && sProbNote.Length > 0)
                    sNewCon = sNoPrefix + "------" + sCheckInfo + "，提示《" + sProbNote + "》";
                else
                    sNewCon = sNoPrefix + "------" + sCheckInfo;
            }
            // The leading spaces indent each check entry. ShowPureInfo does not add them.
            sNewCon = "                    " + sNewCon;
            nTemp = sOldCon.Length;
            // A blank line separates entries. The first entry is written with no separator, so the
            // text never starts with an empty line.
            if (nTemp > 0)
                txInfo.Text = sOldCon + "\r\n\r\n" + sNewCon;
            else
                txInfo.Text = sNewCon;
		}

        /// <summary>
        /// Works the same way as ShowCheckProbInfo, with the style fixed to must-fix. It always
        /// uses the 1000 offset and the "必须修改" prefix, and sInfo must not be null.
        /// </summary>
        public void ShowModelCheckReqSpecInfo(Constants.YtModelReqProblem mrProb, string sErrorNote, string sInfo)
        {
            string sOldCon = txInfo.Text;
            string sNewCon;
            int nBase = (int)mrProb, nTemp;
            string sNoPrefix = "";
            string sCheckInfo = "";

            nBase += 1000;
            sNoPrefix = "必须修改 req" + nBase;
            // Passing YT_REQUIRE_MODIFY keeps the lookup's subtraction of 1000 matched to the
            // addition above.
            sCheckInfo = GetCheckInfoByNoTypeAndNo(nBase, Constants.YtProbStyle.YT_REQUIRE_MODIFY);
            nTemp = sInfo.Length;
            if (nTemp > 0)
            {
                if (sErrorNote != null && sErrorNote.Length > 0)
                    sNewCon = sNoPrefix + "------" + sCheckInfo + "，提示《" + sErrorNote + "》，相关节点《" + sInfo + "》";
                else
                    sNewCon = sNoPrefix + "------" + sCheckInfo + "，相关节点《" + sInfo + "》";
            }
            else
            {
                if (sErrorNote != null && sErrorNote.Length > 0)
                    sNewCon = sNoPrefix + "------" + sCheckInfo + "，提示《" + sErrorNote + "》";
                else
                    sNewCon = sNoPrefix + "------" + sCheckInfo;
            }
            sNewCon = "                    " + sNewCon;
            nTemp = sOldCon.Length;
            if (nTemp > 0)
                txInfo.Text = sOldCon + "\r\n\r\n" + sNewCon;
            else
                txInfo.Text = sNewCon;
        }

        /// <summary>
        /// Appends caller text exactly as given, with no code prefix, lookup or indentation. It
        /// uses the same blank-line separator as the check entries.
        /// </summary>
        public void ShowPureInfo(string sInfo)
        {
            string sOldCon = txInfo.Text;
            int nTemp;

            nTemp = sOldCon.Length;
            if (nTemp > 0)
                txInfo.Text = sOldCon + "\r\n\r\n" + sInfo;
            else
                txInfo.Text = sInfo;
        }

        /// <summary>
        /// Clears all entries, including when DefWndProc receives YT_EMPTY_INFO. The next Show call
        /// then writes its entry without a leading separator.
        /// </summary>
        public void EmptyInfo()
        {
            txInfo.Text = "";
        }

        /// <summary>
        /// Every append rewrites the whole Text, which moves the caret back to the start. Putting
        /// the caret at the end and scrolling to it keeps the newest entry in view.
        /// </summary>
        private void txInfo_OnTextChanged(object sender, System.EventArgs e)
        {
            txInfo.SelectionStart = txInfo.TextLength;
            txInfo.ScrollToCaret(); 
        }
	}
}
