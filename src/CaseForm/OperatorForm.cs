/*
 * Offers only the operators that may be placed at one position in an expression tree. The caller
 * fills the position fields before ShowDialog. On Load, a fixed ordered list of operators is
 * filtered through IfOperatorAllowed, and survivors go into the list box and m_ltShownOperatorList
 * side by side, so a row index maps straight back to an operator. IfOperatorAllowed combines the
 * static classifiers (logical, numeric or any-type result) with the position fields, falling back
 * to IfMatchLeftType for left-operand type matching. Confirming by button or double-click stores
 * the chosen operator and sets m_bConfirm.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using pledit.ExpUtil;

namespace pledit.CaseForm
{
    /// <summary>
    /// 选择一个操作符（表达式树中的符号节点）。调用方在 ShowDialog 前设置所在位置的信息：
    /// 是否顶层符号、表达式类型、外层符号、外层符号已有的操作数个数和左操作数类型、自定义功能表；
    /// 列表只给出在该位置可用的符号。确定后 m_bConfirm 为 true，所选符号在 m_emOperator 中。
    /// 最终是否可加入仍由调用方检查。
    /// </summary>
    public class OperatorForm : Form
    {
        /// <summary>
        /// Becomes true only in btnConfirm_Click; cancelling leaves it false.
        /// </summary>
        public bool m_bConfirm = false;
        /// <summary>
        /// Meaningful only when m_bConfirm is true; otherwise it keeps its initial value.
        /// </summary>
        public Constants.YtFuHaoType m_emOperator = Constants.YtFuHaoType.YT_ASSIGN_OPERATOR;

        /// <summary>
        /// 新符号是否为表达式的顶层符号（表达式树为空）。
        /// </summary>
        public bool m_bTopOperator = false;
        /// <summary>
        /// At top level, PROCESS and JUDGE have their own rules; any other kind allows everything
        /// except cast.
        /// </summary>
        public Constants.NodeTag m_ntNodeType = Constants.NodeTag.PROCESS;
        /// <summary>
        /// 外层符号，仅在不是顶层符号时有意义。
        /// </summary>
        public Constants.YtFuHaoType m_emFatherOperator = Constants.YtFuHaoType.YT_ADD_OPERATOR;
        /// <summary>
        /// 外层符号已有的操作数个数。
        /// </summary>
        public int m_nOldBrotherCount = 0;
        /// <summary>
        /// 外层符号第一个操作数的数据类型；为空表示尚无操作数。
        /// </summary>
        public string m_sLeftOperantDataType = "";
        /// <summary>
        /// 自定义功能列表；为空时不提供功能调用。
        /// </summary>
        public Hashtable m_htSelfFunList = new Hashtable();

        /// <summary>
        /// 列表中每一行对应的符号。
        /// </summary>
        private List<Constants.YtFuHaoType> m_ltShownOperatorList = new List<Constants.YtFuHaoType>();

        private System.ComponentModel.IContainer components = null;
        private Label lblTitle;
        private ListBox lbOperatorList;
        private Label lblNote;
        private Button btnConfirm;
        private Button btnCancel;

        public OperatorForm()
        {
            InitializeComponent();
        }

        #region 符号分类
        /// <summary>
        /// 结果为逻辑值的符号：比较符号和逻辑运算符。
        /// </summary>
        private static bool IfLogicResultOperator(Constants.YtFuHaoType fh)
        {
            // Comparisons give a logical result even though their operands may be numbers; other
            // operators are left to DataUtil's logic-operator check.
            switch (fh)
            {
                case Constants.YtFuHaoType.YT_BIGGER_OPERATOR:
                case Constants.YtFuHaoType.YT_SMALLER_OPERATOR:
                case Constants.YtFuHaoType.YT_EUQUAL_OR_BIGGER_OPERATOR:
                case Constants.YtFuHaoType.YT_EUQUAL_OR_SMALLER_OPERATOR:
                case Constants.YtFuHaoType.YT_EQUAL_OPERATOR:
                case Constants.YtFuHaoType.YT_NOT_EQUAL_OPERATOR:
                    return true;
                default:
                    return DataUtil.IfLogicOperator(fh);
            }
        }

        /// <summary>
        /// 结果为数值的符号：算术运算符和位运算符。
        /// </summary>
        private static bool IfNumberResultOperator(Constants.YtFuHaoType fh)
        {
            // Arithmetic and bit operators both count as numeric results, so either may appear
            // where a number is needed.
            return DataUtil.IfArithOperator(fh) || DataUtil.IfBitOperator(fh);
        }

        /// <summary>
        /// 结果类型随操作数而定的符号：取元素、类型转换、功能调用。
        /// </summary>
        private static bool IfAnyResultOperator(Constants.YtFuHaoType fh)
        {
            // These three can yield any type, so the checks below accept them under logical,
            // numeric and typed parents alike.
            return fh == Constants.YtFuHaoType.YT_ELEM_OPERATOR
                || fh == Constants.YtFuHaoType.YT_CAST_OPERATOR
                || fh == Constants.YtFuHaoType.YT_FUN_USE;
        }
        #endregion

        /// <summary>
        /// 判断符号能否放在当前位置。
        /// </summary>
        private bool IfOperatorAllowed(Constants.YtFuHaoType fh)
        {
            // A null or empty function table removes function call everywhere, including at top
            // level, because this test runs before all the others.
            bool bHaveFun = (m_htSelfFunList != null && m_htSelfFunList.Count > 0);
            if (fh == Constants.YtFuHaoType.YT_FUN_USE && !bHaveFun)
            {
                return false;
            }

            // An empty expression tree: the rule depends only on the expression kind, not on any
            // parent.
            if (m_bTopOperator)
            {
                if (m_ntNodeType == Constants.NodeTag.PROCESS)
                {
                    // 数据操作表达式的顶层只能是赋值或功能调用。
                    return fh == Constants.YtFuHaoType.YT_ASSIGN_OPERATOR || fh == Constants.YtFuHaoType.YT_FUN_USE;
                }
                if (m_ntNodeType == Constants.NodeTag.JUDGE)
                {
                    // 判断表达式的结果必须是逻辑值。
                    return IfLogicResultOperator(fh) || fh == Constants.YtFuHaoType.YT_FUN_USE;
                }
                // Any other kind: every operator except cast, assignment included.
                return fh != Constants.YtFuHaoType.YT_CAST_OPERATOR;
            }

            // 赋值只能作为顶层符号。
            if (fh == Constants.YtFuHaoType.YT_ASSIGN_OPERATOR)
            {
                return false;
            }

            // Example: parent is assignment with 0 operands, so only element access is listed;
            // with 1 operand whose type is the logic type, logic-result and any-type operators are
            // listed.
            if (m_emFatherOperator == Constants.YtFuHaoType.YT_ASSIGN_OPERATOR)
            {
                if (m_nOldBrotherCount == 0)
                {
                    // 赋值的左边必须是数据，只能是取元素。
                    return fh == Constants.YtFuHaoType.YT_ELEM_OPERATOR;
                }
                return IfMatchLeftType(fh);
            }
            if (m_emFatherOperator == Constants.YtFuHaoType.YT_ELEM_OPERATOR)
            {
                // 取元素的第一个操作数是集合数据。
                return fh == Constants.YtFuHaoType.YT_ELEM_OPERATOR;
            }
            // Example: under logical AND, ">" is allowed because it yields a logical value, but
            // "+" is not.
            if (DataUtil.IfLogicOperator(m_emFatherOperator))
            {
                return IfLogicResultOperator(fh) || IfAnyResultOperator(fh);
            }
            // Under arithmetic or bit parents, comparisons and logical operators are excluded.
            if (IfNumberResultOperator(m_emFatherOperator))
            {
                return IfNumberResultOperator(fh) || IfAnyResultOperator(fh);
            }
            // 比较符号等：按已有左操作数的类型选择。
            return IfMatchLeftType(fh);
        }

        /// <summary>
        /// Assignment has already been excluded before this is reached, so an empty left type means
        /// every remaining operator passes.
        /// </summary>
        private bool IfMatchLeftType(Constants.YtFuHaoType fh)
        {
            // Any-type operators always match; with no left operand yet there is no type to match
            // against.
            if (IfAnyResultOperator(fh) || m_sLeftOperantDataType.Length == 0)
            {
                return true;
            }
            // Any non-empty type other than the logic type is treated as numeric.
            if (m_sLeftOperantDataType == Constants.YT_STR_BASE_TYPE_LOGIC)
            {
                return IfLogicResultOperator(fh);
            }
            return IfNumberResultOperator(fh);
        }

        /// <summary>
        /// Each row shows the operator's symbol followed by a Chinese label; an unlisted value
        /// falls back to its enum name.
        /// </summary>
        private static string GetOperatorDisplayStr(Constants.YtFuHaoType fh)
        {
            switch (fh)
            {
                case Constants.YtFuHaoType.YT_ASSIGN_OPERATOR: return Constants.YT_ASSIGN_OPERATOR_STR + "    赋值";
                case Constants.YtFuHaoType.YT_FUN_USE: return "功能调用";
                case Constants.YtFuHaoType.YT_ELEM_OPERATOR: return Constants.YT_ELEM_OPERATOR_STR + "    取集合元素";
                case Constants.YtFuHaoType.YT_CAST_OPERATOR: return Constants.YT_CAST_OPERATOR_STR + "    类型转换";
                case Constants.YtFuHaoType.YT_ADD_OPERATOR: return Constants.YT_ADD_OPERATOR_STR + "    加";
                case Constants.YtFuHaoType.YT_SUB_OPERATOR: return Constants.YT_SUB_OPERATOR_STR + "    减";
                case Constants.YtFuHaoType.YT_MUL_OPERATOR: return Constants.YT_MUL_OPERATOR_STR + "    乘";
                case Constants.YtFuHaoType.YT_DIV_OPERATOR: return Constants.YT_DIV_OPERATOR_STR + "    除";
                case Constants.YtFuHaoType.YT_MOD_OPERATOR: return Constants.YT_MOD_OPERATOR_STR + "    取余";
                case Constants.YtFuHaoType.YT_BIT_AND_OPERATOR: return Constants.YT_BIT_AND_OPERATOR_STR + "    按位与";
                case Constants.YtFuHaoType.YT_BIT_OR_OPERATOR: return Constants.YT_BIT_OR_OPERATOR_STR + "    按位或";
                case Constants.YtFuHaoType.YT_BIT_CONTRA_OPERATOR: return Constants.YT_BIT_CONTRA_OPERATOR_STR + "    按位取反";
                case Constants.YtFuHaoType.YT_BIGGER_OPERATOR: return Constants.YT_BIGGER_OPERATOR_STR + "    大于";
                case Constants.YtFuHaoType.YT_SMALLER_OPERATOR: return Constants.YT_SMALLER_OPERATOR_STR + "    小于";
                case Constants.YtFuHaoType.YT_EUQUAL_OR_BIGGER_OPERATOR: return Constants.YT_EUQUAL_OR_BIGGER_OPERATOR_STR + "    大于等于";
                case Constants.YtFuHaoType.YT_EUQUAL_OR_SMALLER_OPERATOR: return Constants.YT_EUQUAL_OR_SMALLER_OPERATOR_STR + "    小于等于";
                case Constants.YtFuHaoType.YT_EQUAL_OPERATOR: return Constants.YT_EQUAL_OPERATOR_STR + "    等于";
                case Constants.YtFuHaoType.YT_NOT_EQUAL_OPERATOR: return Constants.YT_NOT_EQUAL_OPERATOR_STR + "    不等于";
                case Constants.YtFuHaoType.YT_AND_OPERATOR: return Constants.YT_AND_OPERATOR_STR + "    逻辑与";
                case Constants.YtFuHaoType.YT_OR_OPERATOR: return Constants.YT_OR_OPERATOR_STR + "    逻辑或";
                case Constants.YtFuHaoType.YT_CONTRA_OPERATOR: return Constants.YT_CONTRA_OPERATOR_STR + "    逻辑非";
                default: return Convert.ToString(fh);
            }
        }

        private void OperatorForm_Load(object sender, EventArgs e)
        {
            // This order is the display order, and the first allowed entry becomes the default
            // selection.
            Constants.YtFuHaoType[] aAllOperators = new Constants.YtFuHaoType[]
            {
                Constants.YtFuHaoType.YT_ASSIGN_OPERATOR,
                Constants.YtFuHaoType.YT_FUN_USE,
                Constants.YtFuHaoType.YT_ELEM_OPERATOR,
                Constants.YtFuHaoType.YT_CAST_OPERATOR,
                Constants.YtFuHaoType.YT_ADD_OPERATOR,
                Constants.YtFuHaoType.YT_SUB_OPERATOR,
                Constants.YtFuHaoType.YT_MUL_OPERATOR,
                Constants.YtFuHaoType.YT_DIV_OPERATOR,
                Constants.YtFuHaoType.YT_MOD_OPERATOR,
                Constants.YtFuHaoType.YT_BIT_AND_OPERATOR,
                Constants.YtFuHaoType.YT_BIT_OR_OPERATOR,
                Constants.YtFuHaoType.YT_BIT_CONTRA_OPERATOR,
                Constants.YtFuHaoType.YT_BIGGER_OPERATOR,
                Constants.YtFuHaoType.YT_SMALLER_OPERATOR,
                Constants.YtFuHaoType.YT_EUQUAL_OR_BIGGER_OPERATOR,
                Constants.YtFuHaoType.YT_EUQUAL_OR_SMALLER_OPERATOR,
                Constants.YtFuHaoType.YT_EQUAL_OPERATOR,
                Constants.YtFuHaoType.YT_NOT_EQUAL_OPERATOR,
                Constants.YtFuHaoType.YT_AND_OPERATOR,
                Constants.YtFuHaoType.YT_OR_OPERATOR,
                Constants.YtFuHaoType.YT_CONTRA_OPERATOR
            };

            // Both lists are cleared and filled together so their indices stay aligned for
            // btnConfirm_Click.
            lbOperatorList.Items.Clear();
            m_ltShownOperatorList.Clear();
            foreach (Constants.YtFuHaoType fh in aAllOperators)
            {
                if (IfOperatorAllowed(fh))
                {
                    m_ltShownOperatorList.Add(fh);
                    lbOperatorList.Items.Add(GetOperatorDisplayStr(fh));
                }
            }
            // With nothing allowed, the note explains why and confirm is disabled, so the dialog
            // can only be cancelled.
            if (lbOperatorList.Items.Count > 0)
            {
                lbOperatorList.SelectedIndex = 0;
            }
            else
            {
                lblNote.Text = "当前位置没有可以添加的符号！";
                btnConfirm.Enabled = false;
            }
        }

        private void btnConfirm_Click(object sender, EventArgs e)
        {
            // This guards against the case where no row is selected.
            int nIndex = lbOperatorList.SelectedIndex;
            if (nIndex < 0)
            {
                MessageBox.Show("请选择一个符号！");
                return;
            }
            // This relies on m_ltShownOperatorList having the same order as the list box rows.
            m_emOperator = m_ltShownOperatorList[nIndex];
            m_bConfirm = true;
            this.Close();
        }

        private void lbOperatorList_DoubleClick(object sender, EventArgs e)
        {
            // A double-click goes through the same confirm path, but only when confirming is
            // possible.
            if (btnConfirm.Enabled)
            {
                btnConfirm_Click(sender, e);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // m_bConfirm stays false and m_emOperator keeps its previous value.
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

        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.lbOperatorList = new System.Windows.Forms.ListBox();
            this.lblNote = new System.Windows.Forms.Label();
            this.btnConfirm = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // lblTitle
            this.lblTitle.AutoSize = true;
            this.lblTitle.Location = new System.Drawing.Point(12, 10);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "可用的符号：";
            // lbOperatorList
            this.lbOperatorList.ItemHeight = 12;
            this.lbOperatorList.Location = new System.Drawing.Point(14, 28);
            this.lbOperatorList.Name = "lbOperatorList";
            this.lbOperatorList.Size = new System.Drawing.Size(240, 268);
            this.lbOperatorList.TabIndex = 1;
            this.lbOperatorList.DoubleClick += new System.EventHandler(this.lbOperatorList_DoubleClick);
            // lblNote
            this.lblNote.AutoSize = true;
            this.lblNote.ForeColor = System.Drawing.Color.Red;
            this.lblNote.Location = new System.Drawing.Point(12, 304);
            this.lblNote.Name = "lblNote";
            this.lblNote.TabIndex = 2;
            // btnConfirm
            this.btnConfirm.Location = new System.Drawing.Point(98, 326);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new System.Drawing.Size(75, 23);
            this.btnConfirm.TabIndex = 3;
            this.btnConfirm.Text = "确定";
            this.btnConfirm.UseVisualStyleBackColor = true;
            this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click);
            // btnCancel
            this.btnCancel.Location = new System.Drawing.Point(179, 326);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // OperatorForm
            this.AcceptButton = this.btnConfirm;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(268, 361);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnConfirm);
            this.Controls.Add(this.lblNote);
            this.Controls.Add(this.lbOperatorList);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OperatorForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "添加符号";
            this.Load += new System.EventHandler(this.OperatorForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
