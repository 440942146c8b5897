/*
 * Dialog that lets the user pick the value for one case branch: an integer, a single character, a
 * member of a self-defined enumeration type, or the default branch. The caller fills m_sConstStr,
 * m_sDataType and m_htCaseValList before showing it. Load fills the type combo from the project's
 * self-defined types and, based on m_sDataType, checks one radio button, disables others and shows
 * either the text box or the enum pickers. Confirm validates the input, rejects values already
 * present as keys in m_htCaseValList, writes the result to m_sConstStr and sets m_bConfirm before
 * closing. Cancel closes without touching either.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using pledit.ExpUtil;

namespace pledit.CaseForm
{
    public partial class CaseConstForm : Form
    {
        /// <summary>
        /// Loop index shared by Load and rbEnum_OnMouseClicked; after a search it holds the matched
        /// combo index, or the item count when no name matched.
        /// </summary>
        private int i = 0;

        /// <summary>
        /// In: the current value to edit. Out: the confirmed value, which is empty for the default
        /// branch, a character wrapped in single quotes, or "Type.Member" for an enumeration.
        /// </summary>
        public string m_sConstStr = "";
        /// <summary>
        /// Selects the mode in Load: the integer or char base type constant, an empty string
        /// (integer preselected with enum still allowed), or anything else, which is taken as an
        /// enumeration type name.
        /// </summary>
        public string m_sDataType = Constants.YT_STR_BASE_TYPE_INT;
        public bool m_bAllowEmpty = true;
        /// <summary>
        /// Set only by btnConfirm_Click on success, so callers should read m_sConstStr only when
        /// this is true.
        /// </summary>
        public bool m_bConfirm = false;
        /// <summary>
        /// Values already used by sibling branches; only its keys are read, via ContainsKey,
        /// against the text the user entered or the built "Type.Member" string.
        /// </summary>
        public System.Collections.Hashtable m_htCaseValList = new System.Collections.Hashtable();

        public CaseConstForm()
        {
            InitializeComponent();
        }

        private void CaseConstForm_Load(object sender, EventArgs e)
        {
            int nConstStrLen = m_sConstStr.Length;
            int count = 0;

            // Only types with nStyle 1 are offered as enumeration types; count tracks how many
            // were added.
            List<YtDataTypeData> typeList = ProjectInfo.Instance.m_lSelfDefTypeList;
            foreach (YtDataTypeData itemData in typeList)
            {
                if (itemData.nStyle == 1)
                {
                    cbEnumType.Items.Add(itemData.sName);
                    count++;
                }
            }

            if (count > 0)
            {
                // Selecting index 0 raises SelectedIndexChanged, so the member list is filled
                // before any mode branch runs; with no such types the combo and list stay empty.
                cbEnumType.SelectedIndex = 0;
            }

            txConstOperantStr.Text = "";

            // No branch here changes rbDefault, so the default branch stays selectable in every
            // mode.
            if (m_sDataType != "")
            {
                if (m_sDataType == Constants.YT_STR_BASE_TYPE_INT)
                {
                    rbDigit.Checked = true;
                    rbChar.Enabled = false;
                    rbEnum.Enabled = false;
                    lbEnumItemList.Visible = false;
                    lblEnumItem.Visible = false;
                    lblEnumType.Visible = false;
                    cbEnumType.Visible = false;

                    txConstOperantStr.Text = m_sConstStr;
                }
                else if (m_sDataType == Constants.YT_STR_BASE_TYPE_CHAR)
                {
                    rbChar.Checked = true;
                    rbDigit.Enabled = false;
                    rbEnum.Enabled = false;
                    if (nConstStrLen > 0)
                    {
                        // For chars the stored value is passed through DataUtil.GetPureCharStr
                        // before display, and only when it is non-empty.
                        m_sConstStr = DataUtil.GetPureCharStr(m_sConstStr);
                    }

                    lbEnumItemList.Visible = false;
                    lblEnumItem.Visible = false;
                    lblEnumType.Visible = false;
                    cbEnumType.Visible = false;

                    txConstOperantStr.Text = m_sConstStr;
                    lbData.Visible = true;
                    txConstOperantStr.Visible = true;
                    txConstOperantStr.Focus();
                }
                else
                {
                    // Any other non-empty type is taken as an enumeration type name and matched to
                    // a combo entry by exact text; if none matches, the first entry selected
                    // earlier remains.
                    rbEnum.Checked = true;
                    rbDigit.Enabled = false;
                    rbChar.Enabled = false;

                    lbData.Visible = false;
                    txConstOperantStr.Visible = false;
                    lbEnumItemList.Visible = true;
                    lblEnumItem.Visible = true;
                    lblEnumType.Visible = true;
                    cbEnumType.Visible = true;

                    int cbCount = cbEnumType.Items.Count;
                    string comboBoxStr;
                    for (i = 0; i < cbCount; i++)
                    {
                        comboBoxStr = cbEnumType.GetItemText(cbEnumType.Items[i]);
                        if (m_sDataType == comboBoxStr)
                        {
                            cbEnumType.SelectedIndex = i;
                            break;
                        }
                    }
                }
            }
            else
            {
                // Empty type: integer is preselected and char is disabled, but rbEnum stays
                // enabled and its click handler can switch to the enum pickers.
                rbDigit.Checked = true;
                rbChar.Enabled = false;

                lbEnumItemList.Visible = false;
                lblEnumItem.Visible = false;
                lblEnumType.Visible = false;
                cbEnumType.Visible = false;

                txConstOperantStr.Text = m_sConstStr;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnConfirm_Click(object sender, EventArgs e)
        {
            // Choosing the default branch skips all validation and the duplicate check; the result
            // is an empty m_sConstStr with m_bConfirm true.
            if (rbDefault.Checked)
            {
                m_sConstStr = "";

                m_bConfirm = true;

                Close();
                return;
            }

            bool bResult = false;
            string sOperantStr = txConstOperantStr.Text;

            if (rbEnum.Checked)
            {
                // Both a type and a member must be selected. With either index at -1 the dialog
                // stays open after the prompt.
                int selectIndex = cbEnumType.SelectedIndex;
                if (selectIndex < 0 || lbEnumItemList.SelectedIndex < 0)
                {
                    MessageBox.Show("请设置选项内容！");
                    return;
                }
                string enumTypeStr = cbEnumType.GetItemText(cbEnumType.Items[selectIndex]);

                selectIndex = lbEnumItemList.SelectedIndex;
                string enumItemStr = lbEnumItemList.GetItemText(lbEnumItemList.Items[selectIndex]);

                // E.g. type Color with member Red gives "Color.Red", which is both the duplicate
                // key and the stored value; this string is never empty, so the length check below
                // passes.
                sOperantStr = enumTypeStr + "." + enumItemStr;
            }

            int nLen = sOperantStr.Length;

            if (nLen > 0)
            {
                // In integer and char modes an empty text box falls to the final else and the
                // dialog stays open.
                if (rbDigit.Checked)
                {
                    bResult = DataUtil.IfValidIntegerStr(sOperantStr);
                    if (bResult)
                    {
                        // A duplicate keeps the dialog open with focus on the text box, and
                        // m_bConfirm stays false.
                        if (m_htCaseValList.ContainsKey(sOperantStr))
                        {
                            MessageBox.Show("该选项值已经被用过了，请使用其它选项值！");
                            txConstOperantStr.Focus();
                            return;
                        }
                        m_bConfirm = true;
                        m_sConstStr = sOperantStr;
                        Close();
                    }
                    else
                    {
                        MessageBox.Show("不是和规的整数！");
                        txConstOperantStr.Focus();
                    }
                }
                else if (rbChar.Checked)
                {
                    bResult = DataUtil.IfValidChar(sOperantStr);
                    if (bResult)
                    {
                        if (m_htCaseValList.ContainsKey(sOperantStr))
                        {
                            MessageBox.Show("该选项值已经被用过了，请使用其它选项值！");
                            txConstOperantStr.Focus();
                            return;
                        }
                        m_bConfirm = true;
                        // E.g. entering a stores 'a'.
                        m_sConstStr = "\'" + sOperantStr + "\'";  //取字符型数据
                        Close();
                    }
                    else
                    {
                        MessageBox.Show("不是和规的字符！");
                        txConstOperantStr.Focus();
                    }
                }
                else
                {
                    // Enumeration mode needs no format check because both parts come from the
                    // lists.
                    if (m_htCaseValList.ContainsKey(sOperantStr))
                    {
                        MessageBox.Show("该选项值已经被用过了，请使用其它选项值！");
                        txConstOperantStr.Focus();
                        return;
                    }
                    m_bConfirm = true;
                    m_sConstStr = sOperantStr;
                    Close();
                }

            }
            else
            {
                MessageBox.Show("请设置选项内容！");
            }
        }

        /// <summary>
        /// Fills the member list for the selected type: the first self-defined type whose name
        /// equals the combo text has its member names listed and the first one selected; if no type
        /// matches, the list keeps its old items.
        /// </summary>
        private void cbEnumType_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // Assumes a selection exists; Load only assigns non-negative indexes.
            int index = cbEnumType.SelectedIndex;
            string langTypeStr = cbEnumType.GetItemText(cbEnumType.Items[index]);

            List<YtDataTypeData> typeList = ProjectInfo.Instance.m_lSelfDefTypeList;
            foreach (YtDataTypeData itemData in typeList)
            {
                string sTmpTypeName = itemData.sName;

                if (langTypeStr == sTmpTypeName)
                {
                    lbEnumItemList.Items.Clear();

                    List<YtVariantData> memberList = itemData.ltMemberList;

                    int nListCount = memberList.Count;
                    foreach (YtVariantData tmpItem in memberList)
                    {

                        lbEnumItemList.Items.Add(tmpItem.sName);
                    }
                    if (nListCount > 0)
                    {
                        lbEnumItemList.SelectedIndex = 0;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Shows the enum pickers instead of the text box and reselects the combo entry named by
        /// m_sDataType when one matches; otherwise the current selection stays.
        /// </summary>
        private void rbEnum_OnMouseClicked(object sender, MouseEventArgs e)
        {
            lbData.Visible = false;
            txConstOperantStr.Visible = false;
            lbEnumItemList.Visible = true;
            lblEnumItem.Visible = true;
            lblEnumType.Visible = true;
            cbEnumType.Visible = true;

            int cbCount = cbEnumType.Items.Count;
            string comboBoxStr;
            for (i = 0; i < cbCount; i++)
            {
                comboBoxStr = cbEnumType.GetItemText(cbEnumType.Items[i]);
                if (m_sDataType == comboBoxStr)
                {
                    cbEnumType.SelectedIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Hides every input because the default branch carries no value; only rbEnum and rbDefault
        /// have click handlers that change which controls are visible.
        /// </summary>
        private void rbDefault_OnMouseClicked(object sender, MouseEventArgs e)
        {
            lbData.Visible = false;
            txConstOperantStr.Visible = false;
            lbEnumItemList.Visible = false;
            lblEnumItem.Visible = false;
            lblEnumType.Visible = false;
            cbEnumType.Visible = false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases designer components before the form itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
