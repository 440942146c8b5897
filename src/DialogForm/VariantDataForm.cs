/*
 * Adds or edits one data item's name, type and note. The caller fills the m_sVar* fields and the
 * name tables before ShowDialog, and Load records the starting name. Confirm then checks, in
 * order, for an empty name, forbidden characters, a missing type and a repeated name. Only when
 * all checks pass does it write the results back and set m_bValid. Cancel or closing the window
 * leaves m_bValid false and the fields as the caller set them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using pledit.CaseForm;

namespace pledit.DialogForm
{
    /// <summary>
    /// 添加或修改一个数据（变量或结构成员）：名称、类型和说明。
    /// 修改时调用方先设置 m_sVarName、m_sVarType、m_sVarNote。确定后 m_bValid 为 true，
    /// 结果在 m_sVarName、m_sVarType、m_sVarNote 中。名称不能与调用方给出的各名称表重复。
    /// </summary>
    public class VariantDataForm : Form
    {
        /// <summary>
        /// Stays false unless confirm passes every check, so callers should read the m_sVar* fields
        /// only when it is true.
        /// </summary>
        public bool m_bValid = false;
        public string m_sVarName = "";
        public string m_sVarType = "";
        public string m_sVarNote = "";

        /// <summary>
        /// 结构类型中已有的兄弟成员名称。
        /// </summary>
        public Hashtable m_htBrotherNameList = new Hashtable();
        /// <summary>
        /// 当前列表中已有的数据名称。
        /// </summary>
        public Hashtable m_htCurrLocalDataList = new Hashtable();
        /// <summary>
        /// Further name tables used by IfNameRepeat: only their keys are checked, and a null table
        /// counts as empty.
        /// </summary>
        public Hashtable m_htGloDataList = new Hashtable();
        public Hashtable m_htParamDataList = new Hashtable();
        public Hashtable m_htGloDataTypeList = new Hashtable();
        /// <summary>
        /// 功能名称及其数据表，键为功能名称。
        /// </summary>
        public Dictionary<string, Hashtable> m_dtAllFunDataList;

        /// <summary>
        /// 打开对话框时的名称；修改时允许保留原名。
        /// </summary>
        private string m_sOriName = "";

        private System.ComponentModel.IContainer components = null;
        private Label lblName;
        private TextBox txName;
        private Label lblType;
        private TextBox txType;
        private Button btnSelType;
        private Label lblNote;
        private TextBox txNote;
        private Button btnConfirm;
        private Button btnCancel;

        public VariantDataForm()
        {
            InitializeComponent();
        }

        private void VariantDataForm_Load(object sender, EventArgs e)
        {
            // Captured before any editing so that IfNameRepeat lets an unchanged name pass. An
            // empty starting name means adding, and the title stays as set in InitializeComponent.
            m_sOriName = m_sVarName;
            txName.Text = m_sVarName;
            txType.Text = m_sVarType;
            txNote.Text = m_sVarNote;
            if (m_sOriName.Length > 0)
            {
                this.Text = "修改数据";
            }
        }

        private void btnSelType_Click(object sender, EventArgs e)
        {
            DataTypeSelForm typeForm = new DataTypeSelForm();
            // The type box is read-only, so this dialog is the only way to set a type. If the
            // selection is not confirmed, the old text is kept.
            typeForm.ShowDialog();
            if (typeForm.m_bConfirm)
            {
                txType.Text = typeForm.m_sSelDataType;
            }
        }

        /// <summary>
        /// 与 DataTypeForm 相同：'.'、'['、']' 用于成员访问和集合类型，名称中不能出现。
        /// </summary>
        private static bool IfNameHaveDisObeyedChars(string sName)
        {
            // Confirm trims the name first, so only inner spaces reach this check: "a b" is
            // rejected, while " ab " is stored as "ab".
            return sName.IndexOf('.') >= 0 || sName.IndexOf('[') >= 0 || sName.IndexOf(']') >= 0
                || sName.IndexOf(' ') >= 0;
        }

        private static bool IfInList(Hashtable htList, string sName)
        {
            return htList != null && htList.ContainsKey(sName);
        }

        /// <summary>
        /// 名称重复时提示并返回 true。
        /// </summary>
        private bool IfNameRepeat(string sName)
        {
            string szMsg = "";
            // An edited item may keep its own name even though that name is in the tables. The
            // checks after this run in a fixed order and only the first hit is reported, so a name
            // in both the parameter and global tables gets the parameter message.
            if (sName == m_sOriName)
            {
                return false;
            }
            if (IfInList(m_htBrotherNameList, sName) || IfInList(m_htCurrLocalDataList, sName))
            {
                szMsg = "《" + sName + "》已经定义，请更换名称!";
            }
            else if (IfInList(m_htParamDataList, sName))
            {
                szMsg = "《" + sName + "》已经被" + Constants.YT_FUN_PARAM_DATA_NAME + "使用，请更换名称!";
            }
            else if (IfInList(m_htGloDataList, sName))
            {
                szMsg = "《" + sName + "》已经被" + Constants.YT_FUN_SHARE_DATA_NAME + "使用，请更换名称!";
            }
            else if (IfInList(m_htGloDataTypeList, sName) || IfSelfDefTypeName(sName))
            {
                szMsg = "《" + sName + "》已经用于类型名称，请更换名称!";
            }
            else if (m_dtAllFunDataList != null && m_dtAllFunDataList.ContainsKey(sName))
            {
                szMsg = "《" + sName + "》已经用于功能名称，请更换名称!";
            }
            if (szMsg.Length > 0)
            {
                MessageBox.Show(szMsg);
                return true;
            }
            return false;
        }

        private static bool IfSelfDefTypeName(string sName)
        {
            // Compares against the project-wide self-defined type list using an exact,
            // case-sensitive match. A null list means there is no clash.
            List<YtDataTypeData> ltTypeList = ProjectInfo.Instance.m_lSelfDefTypeList;
            if (ltTypeList == null)
            {
                return false;
            }
            foreach (YtDataTypeData typeData in ltTypeList)
            {
                if (typeData.sName == sName)
                {
                    return true;
                }
            }
            return false;
        }

        private void btnConfirm_Click(object sender, EventArgs e)
        {
            // Name and type are trimmed for both checking and storage, while the note is stored
            // exactly as typed.
            string sName = txName.Text.Trim();
            string sType = txType.Text.Trim();
            if (sName.Length == 0)
            {
                MessageBox.Show("您还未设置名称！");
                return;
            }
            if (IfNameHaveDisObeyedChars(sName))
            {
                MessageBox.Show("名称中不能含有空格以及“.”、“[”、“]”字符！");
                return;
            }
            if (sType.Length == 0)
            {
                MessageBox.Show("您还未选择数据类型！");
                return;
            }
            // The repeat check runs last, so its message box appears only for a name that is
            // otherwise valid.
            if (IfNameRepeat(sName))
            {
                return;
            }
            // The results are written back only here, after every check has passed.
            m_sVarName = sName;
            m_sVarType = sType;
            m_sVarNote = txNote.Text;
            m_bValid = true;
            this.Close();
        }

        /// <summary>
        /// Leaves m_bValid false and the m_sVar* fields unchanged.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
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

        private void InitializeComponent()
        {
            this.lblName = new System.Windows.Forms.Label();
            this.txName = new System.Windows.Forms.TextBox();
            this.lblType = new System.Windows.Forms.Label();
            this.txType = new System.Windows.Forms.TextBox();
            this.btnSelType = new System.Windows.Forms.Button();
            this.lblNote = new System.Windows.Forms.Label();
            this.txNote = new System.Windows.Forms.TextBox();
            this.btnConfirm = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // lblName
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(14, 20);
            this.lblName.Name = "lblName";
            this.lblName.TabIndex = 0;
            this.lblName.Text = "名称：";
            // txName
            this.txName.Location = new System.Drawing.Point(62, 16);
            this.txName.Name = "txName";
            this.txName.Size = new System.Drawing.Size(240, 21);
            this.txName.TabIndex = 1;
            // lblType
            this.lblType.AutoSize = true;
            this.lblType.Location = new System.Drawing.Point(14, 52);
            this.lblType.Name = "lblType";
            this.lblType.TabIndex = 2;
            this.lblType.Text = "类型：";
            // txType
            this.txType.Location = new System.Drawing.Point(62, 48);
            this.txType.Name = "txType";
            this.txType.ReadOnly = true;
            this.txType.Size = new System.Drawing.Size(174, 21);
            this.txType.TabIndex = 3;
            // btnSelType
            this.btnSelType.Location = new System.Drawing.Point(242, 47);
            this.btnSelType.Name = "btnSelType";
            this.btnSelType.Size = new System.Drawing.Size(60, 23);
            this.btnSelType.TabIndex = 4;
            this.btnSelType.Text = "选择...";
            this.btnSelType.UseVisualStyleBackColor = true;
            this.btnSelType.Click += new System.EventHandler(this.btnSelType_Click);
            // lblNote
            this.lblNote.AutoSize = true;
            this.lblNote.Location = new System.Drawing.Point(14, 84);
            this.lblNote.Name = "lblNote";
            this.lblNote.TabIndex = 5;
            this.lblNote.Text = "说明：";
            // txNote
            this.txNote.Location = new System.Drawing.Point(62, 80);
            this.txNote.Multiline = true;
            this.txNote.Name = "txNote";
            this.txNote.Size = new System.Drawing.Size(240, 60);
            this.txNote.TabIndex = 6;
            // btnConfirm
            this.btnConfirm.Location = new System.Drawing.Point(146, 152);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new System.Drawing.Size(75, 23);
            this.btnConfirm.TabIndex = 7;
            this.btnConfirm.Text = "确定";
            this.btnConfirm.UseVisualStyleBackColor = true;
            this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click);
            // btnCancel
            this.btnCancel.Location = new System.Drawing.Point(227, 152);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // VariantDataForm
            this.AcceptButton = this.btnConfirm;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(318, 188);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnConfirm);
            this.Controls.Add(this.txNote);
            this.Controls.Add(this.lblNote);
            this.Controls.Add(this.btnSelType);
            this.Controls.Add(this.txType);
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.txName);
            this.Controls.Add(this.lblName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VariantDataForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "添加数据";
            this.Load += new System.EventHandler(this.VariantDataForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
