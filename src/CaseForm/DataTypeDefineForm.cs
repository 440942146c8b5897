/*
 * Edits the project's self-defined data types as a tree: a root, one node per type, and under each
 * type one node per struct member or enum option. The caller fills m_lTypeList, plus the two
 * tables only handed on to the type dialog, before showing the form. Load turns the list into
 * nodes, and every add or delete changes only the tree. The code reads a type node's Tag as its
 * style (zero or more) and treats a negative Tag as a member. Only confirm rebuilds m_lTypeList
 * from the tree, so cancel leaves the list as it was.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using static pledit.Constants;
using pledit.FormToolUtils;
using pledit.DialogForm;

namespace pledit.CaseForm
{
    //
    // 自定义数据类型表单
    //
    public class DataTypeDefineForm : Form
    {
        private Button btnDel;
        private Button btnAdd;
        private TreeView    treeViewDataType;
        private ImageList explorerImageList;
        private System.ComponentModel.IContainer components;
        private Button btnConfirm;
        private Button btnCancel;
        /// <summary>
        /// Input on load and output on confirm. Confirm clears and refills it in place, so any
        /// other holder of this list instance sees the new contents.
        /// </summary>
        public List<YtDataTypeData> m_lTypeList=new List<YtDataTypeData>();
        /// <summary>
        /// Not read by this form. It and m_dtAllFunDataList are only handed to the DataTypeForm
        /// opened for a new type.
        /// </summary>
        public Hashtable m_htGloDataList=new Hashtable();
        public    bool                   m_bConfirm;
        /// <summary>
        /// Set on load and walked by confirm to rebuild the type list.
        /// </summary>
        private TreeNode m_tnRootNode;
        public Dictionary<string, Hashtable> m_dtAllFunDataList;
        public DataTypeDefineForm()
        {
            InitializeComponent();
        }
        //
        // 表单的取消事件
        //
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        //
        // 创建成员节点
        //
        private void CreateMemberNodes(TreeNode tnTypeNode,
                                        List<YtVariantData> ltMemberList)
        {
            string sName,sType;
            foreach (YtVariantData vData in ltMemberList)
            {
                sName=vData.sName;
                sType=vData.sType;
                TreeNodeUtils.CreateMemberNode(tnTypeNode, sName, sType);
            };
        }
        //
        // 创建类型节点
        //
        private void CreateTypeNodes(TreeNode tnCurrNode)
        {
            string sName;
            int nStyle;
            TreeNode tnTypeNode;
            List<YtVariantData> ltMemberList;
            // One type node per list entry, in list order, each with its members directly beneath.
            // Members are not expanded further here.
            foreach (YtDataTypeData typeData in this.m_lTypeList)
            {
                sName=typeData.sName;
                nStyle=typeData.nStyle;
                tnTypeNode=TreeNodeUtils.CreateTypeNode(tnCurrNode, sName, nStyle);
                ltMemberList=typeData.ltMemberList;
                CreateMemberNodes(tnTypeNode, ltMemberList);
            }
        }
        //
        // 加载事件
        //
        private void DataTypeDefineForm_Load(object sender, EventArgs e)
        {
            TreeNode tnRootNode=TreeNodeUtils.CreateRootNode(this.treeViewDataType, "自定义类型");
            if (tnRootNode!=null)
            {
                this.CreateTypeNodes(tnRootNode);
                // Labels are set for the root only if it is already selected after creation.
                // Otherwise both buttons keep their designer state, disabled.
                if (tnRootNode.IsSelected)
                {
                    this.btnAdd.Text="添加数据类型";
                    this.btnAdd.Enabled=true;
                    this.btnDel.Enabled=false;
                }
            }
            this.m_tnRootNode=tnRootNode;
        }
        //
        // 鼠标事件
        //
        private void treeViewDataType_OnMouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                Point point = new Point(e.X, e.Y);
                TreeNode currentTreeNode=this.treeViewDataType.GetNodeAt(point);
                // Assigned before any check, so a click on empty space clears the selection, and
                // Add and Delete then do nothing.
                this.treeViewDataType.SelectedNode=currentTreeNode;
                // A right click, or a node with a null Tag, changes the selection but leaves the
                // buttons as the previous click set them.
                if (currentTreeNode!=null
                    && e.Button == MouseButtons.Left && currentTreeNode.Tag!=null)
                {
                    TreeNode tnParentNode=currentTreeNode.Parent;
                    // From the root only a new type can be added. The root itself cannot be
                    // deleted.
                    if (tnParentNode==null)
                    {
                        this.btnAdd.Text="添加数据类型";
                        this.btnAdd.Enabled=true;
                        this.btnDel.Enabled=false;
                    }
                    else
                    {
                        int nTag=Convert.ToInt16(currentTreeNode.Tag);
                        if (nTag>=0)
                        {// 是数据类型
                            // A struct takes data members and any other style takes options.
                            // Members get no children, so Add is disabled on them.
                            if (nTag==Convert.ToInt16(YtDataTypeStyle.YT_STRUCT))
                            {
                                this.btnAdd.Text="添加数据成员";
                            }
                            else
                            {
                                this.btnAdd.Text="添加选项";
                            }
                            this.btnAdd.Enabled=true;
                            this.btnDel.Enabled=true;
                        }
                        else
                        {// 是成员(暂不考虑子成员)
                            this.btnAdd.Enabled=false;
                            this.btnDel.Enabled=true;
                        }
                    }
                }
            }
            catch(Exception exp)
            {
                MessageBox.Show("treeViewDataType_MouseClick:"+exp.Message);
            }
        }
        //
        // 删除按键事件 
        //
        private void btnDel_Click(object sender, EventArgs e)
        {
            TreeNode currentTreeNode = this.treeViewDataType.SelectedNode;
            if (currentTreeNode!=null)
            {
                string sText=currentTreeNode.Text;
                // The Tag's sign picks the wording: negative for a member, otherwise a type.
                int nTag = Convert.ToInt16(currentTreeNode.Tag);
                string sPrompt;
                if (nTag<0)
                {
                    sPrompt="您确认删除名称为《"+sText+"》的数据成员吗？";
                }
                else
                {
                    sPrompt="您确认删除名称为《"+sText+"》的数据类型吗？";
                }
                if(MessageBox.Show(sPrompt,"提示", 
                                    MessageBoxButtons.YesNo)==DialogResult.Yes)
                {
                    // Removing a type node removes its members with it. The type list changes only
                    // on confirm.
                    currentTreeNode.Remove();
                    this.treeViewDataType.SelectedNode=null;
                }
            }
        }
        //
        // 添加按键事件
        //
        private void btnAdd_Click(object sender, EventArgs e)
        {
            TreeNode currentTreeNode = this.treeViewDataType.SelectedNode;
            if (currentTreeNode!=null)
            {
                TreeNode tnParentNode=currentTreeNode.Parent;
                if (tnParentNode==null)
                {// 添加类型 
                    DataTypeForm dtForm = new DataTypeForm();
                    Hashtable htTypeList = new Hashtable();
                    dtForm.m_htGloDataList=m_htGloDataList;
                    dtForm.m_dtAllFunDataList=m_dtAllFunDataList;
                    // Existing type names go to the dialog for its checks. Hashtable.Add throws if
                    // two type nodes share a name.
                    foreach(TreeNode typeNode in currentTreeNode.Nodes)
                    {
                        htTypeList.Add(typeNode.Text, typeNode.Text);
                    }
                    dtForm.m_htTypeList=htTypeList;
                    dtForm.ShowDialog();
                    // The new type node starts with no members. They are added later by selecting
                    // it.
                    if(dtForm.m_bConfirmed)
                    {
                        int nStyle      =dtForm.m_nTypeStyle;
                        string sTypeName=dtForm.m_sTypeName;
                        TreeNodeUtils.CreateTypeNode(currentTreeNode, sTypeName,nStyle);
						
                    }
                }
                else
                {// 添加成员
                    Hashtable htBrotherNameList=new Hashtable();
                    foreach(TreeNode memberNode in currentTreeNode.Nodes)
                    {
                        // Unlike Add, the indexer accepts repeated names and keeps one entry per
                        // name.
                        htBrotherNameList[memberNode.Text]=memberNode.Text;
                    }
                    int nTag = Convert.ToInt16(currentTreeNode.Tag);
                    // A type whose style is neither struct nor enum gets no new node here.
                    if (nTag==Convert.ToInt16(YtDataTypeStyle.YT_STRUCT))
                    {
                        VariantDataForm varForm=new VariantDataForm();
                        varForm.m_htBrotherNameList=htBrotherNameList;
                        varForm.ShowDialog();
                        if(varForm.m_bValid)
                        {
                            string sType=varForm.m_sVarType;
                            string sVarName=varForm.m_sVarName;
                            // 创建新节点
                            TreeNodeUtils.CreateMemberNode(currentTreeNode, sVarName,sType);
                        }
                    }
                    else if(nTag==Convert.ToInt16(YtDataTypeStyle.YT_ENUM))
                    {
                        // The option dialog gets no sibling list, and an option is created with an
                        // empty type.
                        EnumElemForm enumForm=new EnumElemForm();
                        enumForm.ShowDialog();
                        if(enumForm.m_bConfirm==true)
                        {
                            string sElemName=enumForm.m_sElemName;
                            // 创建新节点
                            TreeNodeUtils.CreateMemberNode(currentTreeNode, sElemName,"");
                        }
                    }
                }
            }
        }
        //
        // 获得节点的所有成员信息
        //
        private List<YtVariantData> GetMemberListOfSpecNode(TreeNode tnTypeNode)
        {
            List<YtVariantData> itList=new List<YtVariantData>();
            YtVariantData varData;
            List<int> itlDim=new List<int>();
            // YtVariantData is a value type, so each Add stores a copy and refilling varData per
            // node gives independent names and types. The bound list, though, is one instance
            // shared by every returned member.
            varData.nScopeType=Convert.ToInt16(YtScopeType.YT_ELEM_SCOPE);
            varData.sPrefix="";       
            varData.sNote="";         
            varData.sDefaultVal="";   
            varData.stlBoundList=itlDim;  
            foreach(TreeNode memberNode in tnTypeNode.Nodes)
            {
                varData.sName=memberNode.Text;               	 
                // The member's type is read back from the node's ToolTipText.
                varData.sType=memberNode.ToolTipText;    
                itList.Add(varData);    
            }
            return itList;
        }
        //
        // 确定按键事件
        //
        private void btnConfirm_Click(object sender, EventArgs e)
        {
            // Empties the existing list object rather than replacing it, then refills it in tree
            // order.
            this.m_lTypeList.Clear();
            string sTypeName;
            YtDataTypeData typeData;   	// 声明类型
            System.Collections.Generic.List<YtVariantData> lsmData;//定义成员集合
            int nStyle;                     
            foreach(TreeNode typeNode in this.m_tnRootNode.Nodes)
            {
                sTypeName=typeNode.Text;
                // An unboxing cast, so each type node's Tag must hold a boxed int. The other
                // handlers use the more tolerant Convert.ToInt16.
                nStyle=(int)typeNode.Tag;
				// YtDataTypeData is a value type, so one local is refilled and copied per type
				// node. For example, a root holding A (struct with x, y) and E (enum) yields two
				// entries: A with two members and E with its options.
				typeData.sName=sTypeName;
                typeData.nStyle=nStyle;
                lsmData=GetMemberListOfSpecNode(typeNode);
                typeData.ltMemberList=lsmData;
                this.m_lTypeList.Add(typeData);    
            }
            // Set only here. Cancel closes with m_bConfirm false and the list untouched.
            this.m_bConfirm=true;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) 
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataTypeDefineForm));
            this.btnDel = new System.Windows.Forms.Button();
            this.explorerImageList = new System.Windows.Forms.ImageList(this.components);
            this.btnAdd = new System.Windows.Forms.Button();
            this.treeViewDataType = new System.Windows.Forms.TreeView();
            this.btnConfirm = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnDel
            // 
            this.btnDel.Enabled = false;
            this.btnDel.Location = new System.Drawing.Point(138, 14);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new System.Drawing.Size(50, 23);
            this.btnDel.TabIndex = 5;
            this.btnDel.Text = "删除";
            this.btnDel.UseVisualStyleBackColor = true;
            this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
            // 
            // explorerImageList
            // 
            this.explorerImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("explorerImageList.ImageStream")));
            this.explorerImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.explorerImageList.Images.SetKeyName(0, "Desktop.png");
            this.explorerImageList.Images.SetKeyName(1, "Folder.png");
            this.explorerImageList.Images.SetKeyName(2, "Document 1.png");
            this.explorerImageList.Images.SetKeyName(3, "File.png");
            // 
            // btnAdd
            // 
            this.btnAdd.Enabled = false;
            this.btnAdd.Location = new System.Drawing.Point(33, 14);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(99, 23);
            this.btnAdd.TabIndex = 4;
            this.btnAdd.Text = "添加";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // treeViewDataType
            // 
            this.treeViewDataType.ImageIndex = 0;
            this.treeViewDataType.ImageList = this.explorerImageList;
            this.treeViewDataType.Location = new System.Drawing.Point(33, 43);
            this.treeViewDataType.Name = "treeViewDataType";
            this.treeViewDataType.SelectedImageIndex = 0;
            this.treeViewDataType.Size = new System.Drawing.Size(383, 349);
            this.treeViewDataType.TabIndex = 3;
            this.treeViewDataType.MouseClick += new System.Windows.Forms.MouseEventHandler(this.treeViewDataType_OnMouseClick);
            // 
            // btnConfirm
            // 
            this.btnConfirm.Location = new System.Drawing.Point(258, 425);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new System.Drawing.Size(75, 23);
            this.btnConfirm.TabIndex = 6;
            this.btnConfirm.Text = "确定";
            this.btnConfirm.UseVisualStyleBackColor = true;
            this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(340, 424);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // DataTypeDefineForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(457, 460);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnConfirm);
            this.Controls.Add(this.btnDel);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.treeViewDataType);
            this.Name = "DataTypeDefineForm";
            this.Text = "自定义数据类型维护";
            this.Load += new System.EventHandler(this.DataTypeDefineForm_Load);
            this.ResumeLayout(false);
        }
    }
}
