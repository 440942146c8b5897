#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using pledit.CaseForm;
using pledit.ExpUtil;
using pledit.FormToolUtils;

#endregion

namespace pledit.DialogForm
{
    /// <summary>
    ///     This class provides the BPML data type definition form.
    /// </summary>
    public partial class DataTypeForm : Form
    {

        /// <summary>
        ///     m_sTypeName saves the created type name.
        /// </summary>
        public string m_sTypeName = "";

        /// <summary>
        ///     m_bConfirmed saves whether create the type or not.
        /// </summary>
        public bool m_bConfirmed;

        /// <summary>
        /// m_htGloDataList saves the reference of all global type list.
        /// </summary>
        public Hashtable m_htGloDataList = new Hashtable();

        /// <summary>
        /// m_htTypeList saves the reference of all local add types.
        /// </summary>
        public Hashtable m_htTypeList = new Hashtable();

        /// <summary>
        ///     m_nTypeStyle saves the style type for this type.
        /// </summary>
        public int m_nTypeStyle;
        /// <summary>
        ///     m_dtAllFunDataList saves the reference of all data list in all functions.
        /// </summary>
        public Dictionary<string,Hashtable> m_dtAllFunDataList;

        /// <summary>
        ///     Constructor of this class.
        /// </summary>
        public DataTypeForm()
        {
            InitializeComponent();
        }

        private void DataTypeForm_Load(object sender, EventArgs e)
        {
            // Structure is preselected, so the "not set" branch in btnConfirm_Click is reached
            // only if both radio buttons are cleared.
            rbStruct.Checked = true;
            rbStruct.Text = Constants.YT_STRUCT_DATA_STYLE_NAME;
            rbEnum.Text = Constants.YT_ENUM_DATA_STYLE_NAME;
        }

        /// <summary>
        ///     This method can check name string sName is repeated user customized name.
        ///     The sName can not be same with data names in Global Data or Function local data.
        /// </summary>
        /// <param name="sName"></param>
        /// <returns>
        ///     If name is repeat, return true, else false.
        /// </returns>
        private bool IfNameRepeat(string sName)
        {
            // Checks run in a fixed order: local types, then global data, then function names,
            // then each function's own data. Only the first clash found is reported, so at most
            // one message box is shown. m_dtAllFunDataList has no initializer and is used here
            // without a null test, so the caller must set it before the user confirms.
            bool bRet = false;
            if (m_htTypeList.ContainsKey(sName))
            {
                string szMsg = "《" + sName + "》类型已经定义，请更换名称!";
                MessageBox.Show(szMsg);
                bRet = true;
            }
            else
            {
                if (m_htGloDataList.ContainsKey(sName))
                {
                    string szMsg = "《" + sName + "》已经被" + Constants.YT_FUN_SHARE_DATA_NAME + "使用，请更换名称!";
                    MessageBox.Show(szMsg);
                    bRet = true;
                }
                else
                {
                    // The keys of m_dtAllFunDataList are function names, so a new type may not
                    // reuse a function's name either.
                    if (m_dtAllFunDataList.ContainsKey(sName))
                    {
                        string szMsg = "《" + sName + "》已经用于功能名称，请更换名称!";
                        MessageBox.Show(szMsg);
                        bRet = true;
                    }
                    else
                    {
                        string szMsg;
                        // Every function's data list is searched. The scan stops at the first
                        // function that holds the name, and the message names that function.
                        foreach (string szFunNameKey in m_dtAllFunDataList.Keys)
                        {
                            Hashtable htDataList = m_dtAllFunDataList[szFunNameKey];
                            if (htDataList.ContainsKey(sName))
                            {
                                // Values in these tables must be YtVariantData, or this cast
                                // throws InvalidCastException. nScopeType decides the wording:
                                // parameter scope gives the parameter message, and any other scope
                                // gives the procedure-data message.
                                YtVariantData dtTreeData = (YtVariantData)htDataList[sName];
                                var nType = dtTreeData.nScopeType;
                                var eDtType = (Constants.YtScopeType)nType;
                                if (eDtType == Constants.YtScopeType.YT_PARAM_SCOPE)
                                {
                                    szMsg = "《" + sName + "》已经用于{" + szFunNameKey + "}中的"
                                    + Constants.YT_FUN_PARAM_DATA_NAME + "，请更换名称!";
                                }
                                else
                                {
                                    szMsg = "《" + sName + "》已经用于{" + szFunNameKey + "}中的"
                                    + Constants.YT_FUN_PROCEDURE_DATA_NAME + "，请更换名称!";
                                }
                                MessageBox.Show(szMsg);
                                bRet = true;
                                break;
                            }
                        }
                    }
                }

            }
            return bRet;
        }
        //检查类型的命名中是否有不合法的字符.
        private bool IfNameHaveDisObeyedChars(string sName)
        {
            bool haveDissCharFlag = false;
            // Returns true if the name holds '.', '[' or ']'. DataTypeSelForm appends "[n]"
            // suffixes to a type name to build collection types, so brackets in the name itself
            // could not be told apart from that suffix.
            int nDotIndex = sName.IndexOf('.');
            if (nDotIndex < 0)
            {
                nDotIndex = sName.IndexOf('[');
                if (nDotIndex < 0)
                {
                    nDotIndex = sName.IndexOf(']');
                    if (nDotIndex >= 0)
                    {
                        haveDissCharFlag = true;
                    }
                }
                else
                {
                    haveDissCharFlag = true;
                }
            }
            else
            {
                haveDissCharFlag = true;
            }
            return haveDissCharFlag;
        }
        /// <summary>
        ///     This method can process the confirm button click event to save
        ///     the type name and the created type style.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnConfirm_Click(object sender, EventArgs e)
        {
            string sName = txName.Text;
            int nLength = sName.Length;
            // Only the length is tested and the text is not trimmed, so a name made of spaces
            // passes this step.
            if (nLength > 0)//数据类型名由用户在该输入框输入.
            {
                bool bRet = IfNameHaveDisObeyedChars(sName);
                if (!bRet)
                {
                    if (rbStruct.Checked || rbEnum.Checked)
                    {
                        if (rbStruct.Checked)
                        {
                            // 0 means structure and 1 means option set. The style is written
                            // before the repeat check, so callers should read m_nTypeStyle only
                            // when m_bConfirmed is true.
                            m_nTypeStyle = 0;
                        }
                        else
                        {
                            m_nTypeStyle = 1;
                        }
                        bRet = IfNameRepeat(sName);
                        if (!bRet)
                        {
                            // The results are stored before Close so the caller can read them
                            // after ShowDialog returns. If the dialog is closed any other way,
                            // m_bConfirmed stays false.
                            m_bConfirmed = true;
                            m_sTypeName = sName;
                            Close();

                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("您还未设置数据形态！");
                    }
                }
            }
            else
            {
                MessageBox.Show("您还未设置名称！");
            }
        }

        /// <summary>
        ///     This method can process the cancel button click event to exit.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }

    /// <summary>
    ///     This class provides the BPML enumeration data element add form.
    /// </summary>
    /// <seealso cref="System.Windows.Forms.Form" />
    public partial class EnumElemForm : Form
    {
        /// <summary>
        ///     m_bConfirm saves whether confirm to add the element or not.
        /// </summary>
        public bool m_bConfirm;
        /// <summary>
        ///     m_sElemName saves the element name.
        /// </summary>
        public string m_sElemName = "";
        /// <summary>
        /// m_htBrotherNameList saves the reference of brother name list.
        /// </summary>
        private Hashtable m_htBrotherNameList = new Hashtable();

        /// <summary>
        ///     Constructor of this class.
        /// </summary>
        public EnumElemForm()
        {
            InitializeComponent();
        }

        /// <summary>
        ///     This method can process the cancel button click event to exit.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// This method can check the name is exist in brother name list or not.
        /// </summary>
        /// <param name="sName"></param>
        /// <returns>
        /// if the name is exist, return true,
        /// else return false.
        /// </returns>
        private bool IfNameRepeat(string sName)
        {
            bool bRet = false;
            // Hashtable uses the default string comparer, so the match is exact and
            // case-sensitive: "A" and "a" count as different elements.
            if (m_htBrotherNameList.ContainsKey(sName))
            {
                string szMsg = "《" + sName + "》元素已经添加，请更换名称！";
                MessageBox.Show(szMsg);
                bRet = true;
            }
            return bRet;
        }
        /// <summary>
        ///     This method can process the confirm button click event to save
        ///     the element name.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnConfirm_Click(object sender, EventArgs e)
        {
            string sName = txName.Text;
            int nLength = sName.Length;
            if (nLength == 0)
            {
                string szMsg = "您还未设置" + Constants.YT_ENUM_ELEM_NAME + "名称！";
                MessageBox.Show(szMsg);
            }
            else
            {
                bool bRet = IfNameRepeat(sName);
                if (!bRet)
                {
                    // Set before Close, for the same reason as in DataTypeForm: the caller reads
                    // these after the dialog returns.
                    m_sElemName = sName;
                    m_bConfirm = true;
                    this.Close();
                }
            }
        }

        /// <summary>
        /// This method can process the element name setting view when the
        /// form is first loaded.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EnumElemForm_Load(object sender, EventArgs e)
        {
            this.lblElemName.Text
                = Constants.YT_ENUM_ELEM_NAME + "名称:";
            this.Text
                = "添加" + Constants.YT_ENUM_ELEM_NAME;
        }
    }


    /// <summary>
    ///     This class provides the BPML data type select form.
    /// </summary>
    public partial class DataTypeSelForm : Form
    {
        /// <summary>
        ///     m_bConfirm saves whether confirm data type or not.
        /// </summary>
        public bool m_bConfirm;

        /// <summary>
        ///     m_sSelDataType saves the selected data type.
        /// </summary>
        public string m_sSelDataType = "";

        /// <summary>
        ///     Constructor of the DataTypeSelForm class.
        /// </summary>
        public DataTypeSelForm()
        {
            InitializeComponent();
        }

        /// <summary>
        ///     This method can create the base data type node list.
        /// </summary>
        /// <param name="tnBaseNode"></param>
        /// <returns>
        ///     return 0
        /// </returns>
        private int CreateBaseDataTypeNodeList(TreeNode tnBaseNode)
        {
            int nRet = 0;
            TreeNodeUtils.CreateMemberNode(tnBaseNode, Constants.YT_STR_BASE_TYPE_LOGIC, "");
            TreeNodeUtils.CreateMemberNode(tnBaseNode, Constants.YT_STR_BASE_TYPE_CHAR, "");
            TreeNodeUtils.CreateMemberNode(tnBaseNode, Constants.YT_STR_BASE_TYPE_INT, "");
            TreeNodeUtils.CreateMemberNode(tnBaseNode, Constants.YT_STR_BASE_TYPE_FLOAT, "");
            TreeNodeUtils.CreateMemberNode(tnBaseNode, Constants.YT_STR_BASE_TYPE_STRING, "");
            return nRet;
        }

        /// <summary>
        ///     This method can create the self define data type node list.
        /// </summary>
        /// <param name="tnBaseNode"></param>
        /// <returns>
        ///     return 0
        /// </returns>
        private int CreateSelfDefDataTypeNodeList(TreeNode tnBaseNode)
        {
            int nRet = 0;
            // The project's self-defined types are read once, at load. Types added while the
            // dialog is open do not appear until it is opened again.
            List<YtDataTypeData> ListSelfDefType = ProjectInfo.Instance.m_lSelfDefTypeList;
            foreach (YtDataTypeData ytData in ListSelfDefType)
            {
                TreeNodeUtils.CreateMemberNode(tnBaseNode, ytData.sName, "");
            }
            return nRet;
        }

        /// <summary>
        ///     This method can process the data build view when the form
        ///     is first loaded.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataTypeSelForm_Load(object sender, EventArgs e)
        {
            // The tree has one root and three category nodes. Only leaf type nodes carry Tag -1,
            // which is what btnConfirm_Click and the mouse handler test for.
            TreeNode tnRootNode = TreeNodeUtils.CreateRootNode(treeViewDataType, "数据类型");

            TreeNode tnBaseTypeNode = TreeNodeUtils.CreateTypeClassNode(tnRootNode,
                "基础类型", Constants.YtDataTypeClass.YT_BASE_DATATYPE);
            TreeNode tnSelfDefTypeNode
                = TreeNodeUtils.CreateTypeClassNode(tnRootNode, "自定义类型",
                Constants.YtDataTypeClass.YT_SELF_DEF_DATATYPE);
            // The import category gets no children here, so it shows up empty.
            TreeNodeUtils.CreateTypeClassNode(tnRootNode, "外部引入类型",
                Constants.YtDataTypeClass.YT_IMPORT_DATATYPE);
            CreateBaseDataTypeNodeList(tnBaseTypeNode);
            CreateSelfDefDataTypeNodeList(tnSelfDefTypeNode);
            // Neither radio button is checked before this line, so checking rbSingleData does not
            // raise rbCollect's CheckedChanged. The dimension items must exist before the user can
            // check rbCollect, because that handler sets cbDim.SelectedIndex to 0.
            rbSingleData.Checked = true;
            cbDim.Items.Add("一维");
            cbDim.Items.Add("二维");
        }

        /// <summary>
        ///     This method can process the cancel button click event
        ///     when the cancel button is click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        ///     This method can process the confirm data type selected event
        ///     when the confirm button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnConfirm_Click(object sender, EventArgs e)
        {
            if (treeViewDataType.SelectedNode != null)
            {
                // Convert.ToInt16 turns a null Tag into 0, so untagged nodes such as the root and
                // categories are refused. Selection is re-checked here because keyboard navigation
                // can move SelectedNode to a category node.
                int nTag = Convert.ToInt16(treeViewDataType.SelectedNode.Tag);
                if (nTag == -1)
                {
                    string szMsg;
                    string szSelDataType = treeViewDataType.SelectedNode.Text;
                    if (rbSingleData.Checked)
                    {
                        m_bConfirm = true;
                        m_sSelDataType = szSelDataType;
                        Close();
                        return;
                    }
                    else
                    {
                        // tbRows holds the element count for a one-dimensional collection and the
                        // row count for a two-dimensional one. cbDim index 0 is one-dimensional
                        // and index 1 is two-dimensional, matching the order the items were added
                        // in Load.
                        string szRows = tbRows.Text;
                        bool bRet = DataUtil.IfValidIntegerStr(szRows);
                        if (!bRet)
                        {
                            if (cbDim.SelectedIndex == 0)
                            {
                                szMsg = "集合元素个数应该是整数！";
                            }
                            else
                            {
                                szMsg = "集合数据的行数应该是整数！";
                            }
                            MessageBox.Show(szMsg);
                            return;
                        }
                        // Convert.ToInt16 throws OverflowException for values outside
                        // -32768..32767, and nothing here catches it.
                        int nCount = Convert.ToInt16(szRows);
                        // A collection needs more than one element or row. 0, 1 and negative
                        // counts get the "greater than 1" message.
                        if (nCount > 1)
                        {
                            int nIndex = cbDim.SelectedIndex;
                            if (nIndex == 1)
                            {
                                string szCols = tbCols.Text;
                                bRet = DataUtil.IfValidIntegerStr(szCols);
                                if (!bRet)
                                {
                                    szMsg = "二维集合的列数应该是整数！";
                                    MessageBox.Show(szMsg);
                                    return;
                                }
                                else
                                {
                                    // nCount is reused here for the column count, and columns must
                                    // also be greater than 1.
                                    nCount = Convert.ToInt16(szCols);
                                    if (nCount > 1)
                                    {
                                        m_bConfirm = true;
                                        // The text the user typed is appended as entered, not the
                                        // parsed number. For example, type T with rows "3" and
                                        // columns "4" gives "T[3][4]".
                                        m_sSelDataType = szSelDataType + "[" + szRows + "]";
                                        m_sSelDataType = m_sSelDataType + "[" + szCols + "]";
                                        Close();
                                        return;
                                    }
                                    else
                                    {
                                        szMsg = "二维集合的列数应该大于1！";
                                        MessageBox.Show(szMsg);
                                        return;
                                    }
                                }
                            }
                            else
                            {
                                m_bConfirm = true;
                                // Index 0, and any index other than 1, gives a one-dimensional
                                // result. For example, T with "5" gives "T[5]".
                                m_sSelDataType = szSelDataType + "[" + szRows + "]";
                                Close();
                                return;
                            }
                        }
                        else
                        {
                            if (cbDim.SelectedIndex == 0)
                            {
                                szMsg = "集合元素个数应该是大于1！";
                            }
                            else
                            {
                                szMsg = "集合数据的行数应该是大于1！";
                            }
                            MessageBox.Show(szMsg);
                            return;
                        }
                    }

                }
                else
                {
                    MessageBox.Show("请选择最底层类型节点！");
                    return;
                }
            }
            else
            {
                MessageBox.Show("您还未选择要使用的类型！");
            }
        }

        /// <summary>
        ///     This method can process the tree node selected event when
        ///     user use the mouse click the tree node.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeViewDataType_OnMouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                var pt = new System.Drawing.Point(e.X, e.Y);
                TreeNode selectedNode = treeViewDataType.GetNodeAt(pt);
                // Only a left click on a leaf node changes the selection here. Clicks on empty
                // space, where GetNodeAt returns null, and other buttons are ignored.
                if ((selectedNode != null) && (e.Button == MouseButtons.Left))
                {
                    int nTag = Convert.ToInt16(selectedNode.Tag);
                    if (nTag == -1)
                    {
                        treeViewDataType.SelectedNode = selectedNode;
                    }
                }
            }
            catch (Exception e1)
            {
                MessageBox.Show("treeViewDataType_MouseClick:" + e1.Message);
            }
        }

        /// <summary>
        ///     This method can process the radio button rbCollect change event
        ///     when the radio data is seleceted.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbCollect_OnCheckedChanged(object sender, EventArgs e)
        {
            if (rbCollect.Checked)
            {
                cbDim.Visible = true;
                // This needs the items added in DataTypeSelForm_Load, or setting SelectedIndex
                // throws ArgumentOutOfRangeException. Setting it also raises
                // cbDim_OnSelectedIndexChanged, which applies the same one-dimensional layout.
                cbDim.SelectedIndex = 0;
                tbRows.Visible = true;
                tbCols.Visible = false;
                lblDimSel.Visible = true;
                lblRow.Visible = true;
                lblRow.Text = "元素个数";
                lblCol.Visible = false;
            }
            else
            {
                cbDim.Visible = false;
                lblCol.Visible = false;
                lblRow.Visible = false;
                lblDimSel.Visible = false;
                tbRows.Visible = false;
                tbCols.Visible = false;
            }
        }

        /// <summary>
        ///     This method can process the combobox dimension selected change event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbDim_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            int nIndex = cbDim.SelectedIndex;
            if (nIndex == 0)
            {
                cbDim.Visible = true;
                tbRows.Visible = true;
                tbCols.Visible = false;
                lblDimSel.Visible = true;
                lblRow.Visible = true;
                lblRow.Text = "元素个数";
                lblCol.Visible = false;
            }
            else
            {
                cbDim.Visible = true;
                tbRows.Visible = true;
                tbCols.Visible = true;
                lblDimSel.Visible = true;
                lblRow.Visible = true;
                lblRow.Text = "    行数";
                lblCol.Visible = true;
            }
        }
    }
}
