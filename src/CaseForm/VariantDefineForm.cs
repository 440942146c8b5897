/*
 * Lets the user view and edit a list of variable definitions (name, type and note) in a
 * four-column list view, then hand the edited list back to the caller. The caller fills
 * m_ltVariantList, sets m_ntNodeType and the lookup tables, then shows the form. Load copies the
 * list into rows. Add and Modify open a VariantDataForm that receives the current row names plus
 * the shared tables. Confirm rebuilds m_ltVariantList from the rows and sets m_bConfirm, while
 * Cancel closes with the flag left false.
 */
namespace pledit.CaseForm
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class VariantDefineForm : Form
    {
        private IContainer components;
        /// <summary>
        /// Set to true only by Confirm, so the caller can tell an accepted edit from a cancelled or
        /// closed form.
        /// </summary>
        public bool m_bConfirm;
        public Dictionary<string, Hashtable> m_dtAllFunDataList;
        public Hashtable m_htGloDataList = new Hashtable();
        public Hashtable m_htGloDataTypeList = new Hashtable();
        public Hashtable m_htParamDataList = new Hashtable();
        /// <summary>
        /// Serves as both input and output: Load reads it to fill the rows, and Confirm clears and
        /// refills it from the rows.
        /// </summary>
        public List<YtVariantData> m_ltVariantList = new List<YtVariantData>();
        /// <summary>
        /// Selects the window title on Load and the scope stamped on each entry on Confirm; it
        /// defaults to local variable definitions.
        /// </summary>
        public Constants.NodeTag m_ntNodeType = Constants.NodeTag.VARDEF;
        private Button btnAdd;
        private Button btnConfirm;
        private Button btnDel;
        private Button btnExit;
        private Button btnModify;
        private ColumnHeader colName;
        private ColumnHeader colNote;
        private ColumnHeader colSeq;
        private ColumnHeader colType;
        private Label lblTitle;
        private ListView lvVariant;

        public VariantDefineForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Opens the entry dialog with the names of the existing rows and appends a row only if the
        /// dialog reports m_bValid. The sequence number is count + 1, so a list of 3 rows gets a
        /// new row numbered "4".
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            DialogForm.VariantDataForm form = new DialogForm.VariantDataForm();
            Hashtable currDataList = this.GetCurrDataList();
            form.m_htCurrLocalDataList = currDataList;
            form.m_htGloDataList = this.m_htGloDataList;
            form.m_htParamDataList = this.m_htParamDataList;
            form.m_htGloDataTypeList = this.m_htGloDataTypeList;
            form.m_dtAllFunDataList = this.m_dtAllFunDataList;
            form.ShowDialog();
            if (form.m_bValid)
            {
                ListViewItem item = new ListViewItem();
                int count = this.lvVariant.Items.Count;
                string m_sVarType = form.m_sVarType;
                item = new ListViewItem();
                item.Text = Convert.ToString((int) (count + 1));
                item.SubItems.Add(form.m_sVarName);
                item.SubItems.Add(m_sVarType);
                item.SubItems.Add(form.m_sVarNote);
                this.lvVariant.Items.Add(item);
            }
            // Edit buttons are disabled after every action so they only come back through a fresh
            // selection or click.
            this.btnDel.Enabled = false;
            this.btnModify.Enabled = false;
        }

        /// <summary>
        /// Rebuilds the output list in row order from columns 1 to 3; column 0 holds only the
        /// display sequence and is not stored.
        /// </summary>
        private void btnConfirm_Click(object sender, EventArgs e)
        {
            int count = this.lvVariant.Items.Count;
            YtVariantData data = new YtVariantData();
            this.m_ltVariantList.Clear();
            for (int i = 0; i < count; i++)
            {
                string text = this.lvVariant.Items[i].SubItems[1].Text;
                string str2 = this.lvVariant.Items[i].SubItems[2].Text;
                string str3 = this.lvVariant.Items[i].SubItems[3].Text;
                data.sName = text;
                data.sType = str2;
                data.sNote = str3;
                // The scope comes from the node type: VARDEF gives local, PARAMDEF gives
                // parameter, and any other tag, including PROJECT, falls through to global.
                if (this.m_ntNodeType == Constants.NodeTag.VARDEF)
                {
                    data.nScopeType = Convert.ToInt16(Constants.YtScopeType.YT_LOCAL_SCOPE);
                }
                else if (this.m_ntNodeType == Constants.NodeTag.PARAMDEF)
                {
                    data.nScopeType = Convert.ToInt16(Constants.YtScopeType.YT_PARAM_SCOPE);
                }
                else
                {
                    data.nScopeType = Convert.ToInt16(Constants.YtScopeType.YT_GLOBAL_SCOPE);
                }
                this.m_ltVariantList.Add(data);
            }
            this.m_bConfirm = true;
            base.Close();
        }

        /// <summary>
        /// Removes at most the first selected row, and only after the user answers Yes; answering
        /// No leaves the list untouched.
        /// </summary>
        private void btnDel_Click(object sender, EventArgs e)
        {
            int count = this.lvVariant.Items.Count;
            bool flag = false;
            for (int i = 0; i < count; i++)
            {
                if (this.lvVariant.Items[i].Selected)
                {
                    string text = this.lvVariant.Items[i].SubItems[1].Text;
                    string str2 = "您确认删除名称为《" + text + "》的数据吗？";
                    if (MessageBox.Show(str2, "提示", MessageBoxButtons.YesNo) != DialogResult.Yes)
                    {
                        break;
                    }
                    this.lvVariant.Items[i].Remove();
                    flag = true;
                    break;
                }
            }
            // Renumbers column 0 after a removal so numbers stay 1..n; deleting row 2 of "1,2,3"
            // leaves "1,3", which becomes "1,2".
            if (flag)
            {
                count = this.lvVariant.Items.Count;
                for (int j = 0; j < count; j++)
                {
                    this.lvVariant.Items[j].SubItems[0].Text = Convert.ToString((int) (j + 1));
                }
            }
            this.btnDel.Enabled = false;
            this.btnModify.Enabled = false;
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// Prefills the dialog with the selected row's name, type and note, and writes the three
        /// values back only when m_bValid is set. The name table passed in still contains the row's
        /// own current name.
        /// </summary>
        private void btnModify_Click(object sender, EventArgs e)
        {
            int count = this.lvVariant.Items.Count;
            for (int i = 0; i < count; i++)
            {
                if (this.lvVariant.Items[i].Selected)
                {
                    string m_sVarNote;
                    string text = this.lvVariant.Items[i].SubItems[1].Text;
                    string str2 = this.lvVariant.Items[i].SubItems[2].Text;
                    string str3 = this.lvVariant.Items[i].SubItems[3].Text;
                    DialogForm.VariantDataForm form = new DialogForm.VariantDataForm();
                    form.m_sVarName = text;
                    form.m_sVarType = str2;
                    form.m_sVarNote = str3;
                    Hashtable currDataList = this.GetCurrDataList();
                    form.m_htCurrLocalDataList = currDataList;
                    form.m_htGloDataList = this.m_htGloDataList;
                    form.m_htParamDataList = this.m_htParamDataList;
                    form.m_htGloDataTypeList = this.m_htGloDataTypeList;
                    form.m_dtAllFunDataList = this.m_dtAllFunDataList;
                    form.ShowDialog();
                    if (form.m_bValid)
                    {
                        text = form.m_sVarName;
                        str2 = form.m_sVarType;
                        this.lvVariant.Items[i].SubItems[1].Text = text;
                        this.lvVariant.Items[i].SubItems[2].Text = str2;
                        m_sVarNote = form.m_sVarNote;
                        this.lvVariant.Items[i].SubItems[3].Text = m_sVarNote;
                    }
                    break;
                }
            }
            this.btnDel.Enabled = false;
            this.btnModify.Enabled = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a name-to-name table from column 1 of every row, used to tell the dialog which
        /// local names already exist. Hashtable.Add throws on a repeated key, so two rows sharing a
        /// name would make this fail.
        /// </summary>
        private Hashtable GetCurrDataList()
        {
            Hashtable hashtable = new Hashtable();
            int count = this.lvVariant.Items.Count;
            for (int i = 0; i < count; i++)
            {
                string text = this.lvVariant.Items[i].SubItems[1].Text;
                hashtable.Add(text, text);
            }
            return hashtable;
        }

        /// <summary>
        /// Maps the four base type names to indexes 0 to 3 (logic, char, int, float) and returns -1
        /// for any other string.
        /// </summary>
        private static int GetTypeIndexByName(string sTypeName)
        {
            int num = -1;
            if (sTypeName == Constants.YT_STR_BASE_TYPE_LOGIC)
            {
                num = 0;
            }
            else if (sTypeName == Constants.YT_STR_BASE_TYPE_CHAR)
            {
                num = 1;
            }
            else if (sTypeName == Constants.YT_STR_BASE_TYPE_INT)
            {
                num = 2;
            }
            else if (sTypeName == Constants.YT_STR_BASE_TYPE_FLOAT)
            {
                num = 3;
            }
            return num;
        }

        /// <summary>
        /// Reverses GetTypeIndexByName for 0 to 3; any other index, including -1, yields the int
        /// type name, so an unknown name does not round-trip.
        /// </summary>
        private static string GetTypeNamezByTypeIndex(int nType)
        {
            switch (nType)
            {
                case 0:
                    return Constants.YT_STR_BASE_TYPE_LOGIC;

                case 1:
                    return Constants.YT_STR_BASE_TYPE_CHAR;

                case 2:
                    return Constants.YT_STR_BASE_TYPE_INT;

                case 3:
                    return Constants.YT_STR_BASE_TYPE_FLOAT;
            }
            return Constants.YT_STR_BASE_TYPE_INT;
        }

        /// <summary>
        /// Column order sets the SubItems indexes the handlers use: 0 sequence, 1 name, 2 type, 3
        /// note. The list allows one selection at a time with full-row select, so at most one row
        /// is ever selected.
        /// </summary>
        private void InitializeComponent()
        {
            this.lvVariant = new ListView();
            this.colSeq = new ColumnHeader();
            this.colName = new ColumnHeader();
            this.colType = new ColumnHeader();
            this.colNote = new ColumnHeader();
            this.btnExit = new Button();
            this.btnAdd = new Button();
            this.btnDel = new Button();
            this.btnModify = new Button();
            this.lblTitle = new Label();
            this.btnConfirm = new Button();
            base.SuspendLayout();
            this.lvVariant.Columns.AddRange(new ColumnHeader[] { this.colSeq, this.colName, this.colType, this.colNote });
            this.lvVariant.FullRowSelect = true;
            this.lvVariant.GridLines = true;
            this.lvVariant.Location = new Point(0x12, 40);
            this.lvVariant.MultiSelect = false;
            this.lvVariant.Name = "lvVariant";
            this.lvVariant.Size = new Size(0x1ba, 0xe4);
            this.lvVariant.TabIndex = 0;
            this.lvVariant.UseCompatibleStateImageBehavior = false;
            this.lvVariant.View = View.Details;
            this.lvVariant.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.lvVariant_OnItemSelectionChanged);
            this.lvVariant.MouseClick += new MouseEventHandler(this.lv_Variant_OnMouseClicked);
            this.colSeq.Text = "序号";
            this.colName.Text = "名称";
            this.colName.Width = 100;
            this.colType.Text = "类型";
            this.colType.Width = 100;
            this.colNote.Text = "说明";
            this.colNote.Width = 200;
            this.btnExit.Location = new Point(0x180, 0x115);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new Size(0x4b, 0x17);
            this.btnExit.TabIndex = 10;
            this.btnExit.Text = "取消";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new EventHandler(this.btnExit_Click);
            this.btnAdd.Location = new Point(0x13, 0x115);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(0x4b, 0x17);
            this.btnAdd.TabIndex = 9;
            this.btnAdd.Text = "增加";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.btnDel.Location = new Point(0x62, 0x115);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new Size(0x4b, 0x17);
            this.btnDel.TabIndex = 8;
            this.btnDel.Text = "删除";
            this.btnDel.UseVisualStyleBackColor = true;
            this.btnDel.Click += new EventHandler(this.btnDel_Click);
            this.btnModify.Location = new Point(0xb3, 0x115);
            this.btnModify.Name = "btnModify";
            this.btnModify.Size = new Size(0x4b, 0x17);
            this.btnModify.TabIndex = 7;
            this.btnModify.Text = "修改";
            this.btnModify.UseVisualStyleBackColor = true;
            this.btnModify.Click += new EventHandler(this.btnModify_Click);
            this.lblTitle.AutoSize = true;
            this.lblTitle.Location = new Point(0xcd, 14);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(0x35, 12);
            this.lblTitle.TabIndex = 11;
            this.lblTitle.Text = "数据列表";
            this.btnConfirm.Location = new Point(0x12f, 0x115);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new Size(0x4b, 0x17);
            this.btnConfirm.TabIndex = 12;
            this.btnConfirm.Text = "确定";
            this.btnConfirm.UseVisualStyleBackColor = true;
            this.btnConfirm.Click += new EventHandler(this.btnConfirm_Click);
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x1df, 0x14b);
            base.Controls.Add(this.btnConfirm);
            base.Controls.Add(this.lblTitle);
            base.Controls.Add(this.btnExit);
            base.Controls.Add(this.btnAdd);
            base.Controls.Add(this.btnDel);
            base.Controls.Add(this.btnModify);
            base.Controls.Add(this.lvVariant);
            base.Name = "VariantDefineForm";
            this.Text = "数据定义";
            base.Load += new EventHandler(this.VariantDefineForm_Load);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Re-enables the edit buttons whenever exactly one row is selected after a click, which
        /// covers clicks that leave the selection unchanged.
        /// </summary>
        private void lv_Variant_OnMouseClicked(object sender, MouseEventArgs e)
        {
            Point client = this.lvVariant.PointToClient(Cursor.Position);
            this.lvVariant.GetItemAt(client.X, client.Y);
            if (this.lvVariant.SelectedItems.Count == 1)
            {
                this.btnDel.Enabled = true;
                this.btnModify.Enabled = true;
            }
        }

        /// <summary>
        /// Makes the edit buttons follow the selected state of the item whose selection changed.
        /// </summary>
        private void lvVariant_OnItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            ListViewItem item = e.Item;
            if (item.Selected)
            {
                this.btnDel.Enabled = true;
                this.btnModify.Enabled = true;
            }
            else
            {
                this.btnDel.Enabled = false;
                this.btnModify.Enabled = false;
            }
        }

        /// <summary>
        /// Fills rows from m_ltVariantList with sequence numbers starting at 1.
        /// </summary>
        private void VariantDefineForm_Load(object sender, EventArgs e)
        {
            int num;
            int count = this.m_ltVariantList.Count;
            YtVariantData data = new YtVariantData();
            for (num = 0; num < count; num++)
            {
                string str;
                string str2;
                data = this.m_ltVariantList[num];
                ListViewItem item = new ListViewItem();
                str = data.sType;
                str2 = data.sNote;
                item = new ListViewItem();
                item.Text = Convert.ToString((int) (num + 1));
                item.SubItems.Add(data.sName);
                item.SubItems.Add(str);
                item.SubItems.Add(str2);
                this.lvVariant.Items.Add(item);
            }
            // Only VARDEF, PARAMDEF and PROJECT change the title; any other node type keeps the
            // title text set by the designer.
            if (this.m_ntNodeType == Constants.NodeTag.VARDEF)
            {
                this.Text = Constants.YT_FUN_PROCEDURE_DATA_NAME;
                this.lblTitle.Text = Constants.YT_FUN_PROCEDURE_DATA_NAME + "列表";
            }
            else if (this.m_ntNodeType == Constants.NodeTag.PARAMDEF)
            {
                this.lblTitle.Text = Constants.YT_FUN_PARAM_DATA_NAME + "列表";
                this.Text = Constants.YT_FUN_PARAM_DATA_NAME;
            }
            else if (this.m_ntNodeType == Constants.NodeTag.PROJECT)
            {
                this.lblTitle.Text = Constants.YT_FUN_SHARE_DATA_NAME + "列表";
                this.Text = Constants.YT_FUN_SHARE_DATA_NAME;
            }
            // Starts with no selection, so the edit buttons stay off until a row is chosen.
            this.btnDel.Enabled = false;
            this.btnModify.Enabled = false;
        }
    }
}
