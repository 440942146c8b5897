/*
 * Shows a composite operand as a tree and lets the user pick a path through its members. Before
 * showing the form, the caller sets m_sOperandStr and m_sOperandDataType. On load, the first
 * becomes the root node and the second is expanded recursively through the struct definitions in
 * the project's self-defined type list. Confirm writes the selected node's dotted path back into
 * m_sOperandStr, may replace the data type, and sets m_bConfirm. Cancel only closes the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using pledit.FormToolUtils;
using static pledit.Constants;

namespace pledit.CaseForm
{
    /// <summary>
    /// 复合操作数选择
    /// </summary>
    public class CompOperandSelForm : Form
    {
        private System.ComponentModel.IContainer components;
        private TreeView treeViewCompOperand;
        private Button btnCancel;
        private Button btnConfirm;
        private ImageList explorerImageList;
        /// <summary>
        /// Stays false unless confirm succeeds, so the caller can tell a confirmed pick from a
        /// closed dialog.
        /// </summary>
        public bool m_bConfirm;              // 确定按键标志
        /// <summary>
        /// Read as the root node's text on load and overwritten with the dotted path on confirm.
        /// </summary>
        public string m_sOperandStr = "";    // 所选择的复合操作数字符串
        public string m_sOperandDataType = "";//所选择的复合操作数的数据类型
        //
        // 构造函数
        //
        public CompOperandSelForm()
        {
            InitializeComponent();
        }
        //
        // 创建节点列表
        //
        private int CreateMemberNodeList(TreeNode tnBaseNode, string sCurrDataType)
        {
            int nCount = 0;
            List<YtDataTypeData> m_lSelfDefTypeList=ProjectInfo.Instance.m_lSelfDefTypeList;
            List<YtVariantData> lsmData;
            // Only a struct whose name equals sCurrDataType adds child nodes, so a base type, an
            // enum or an unknown name stays a leaf. Each member's own type is expanded in turn:
            // struct A with member p of struct B puts B's members under p.
            foreach( YtDataTypeData typeData in m_lSelfDefTypeList)
			{
                if(typeData.sName == sCurrDataType && typeData.nStyle==(int)YtDataTypeStyle.YT_STRUCT)
				{
                    lsmData=typeData.ltMemberList;
                  
                    foreach(  YtVariantData varData in lsmData )
					{
                        TreeNode tnMemberNode = TreeNodeUtils.CreateMemberNode(tnBaseNode, varData.sName, varData.sType);						
						CreateMemberNodeList(tnMemberNode, varData.sType);
					}
				}
			}
            return nCount;
        }
        private void CompOperandSelForm_Load(object sender, EventArgs e)
        {
            // The root is built from the caller's operand text and expanded by its data type, so
            // both fields must be set before the form loads.
            TreeNode tnRootNode = TreeNodeUtils.CreateRootNode(this.treeViewCompOperand, m_sOperandStr);
            CreateMemberNodeList(tnRootNode, m_sOperandDataType);
        }
        private void treeViewCompOperand_OnMouseClicked(object sender, MouseEventArgs e)
        {
            try
            {
                Point point = new Point(e.X, e.Y);
                TreeNode currentTreeNode=this.treeViewCompOperand.GetNodeAt(point);
               
                // Only a left click on a node moves the selection. A click on empty space keeps
                // the previous one.
                if (currentTreeNode!=null && e.Button == MouseButtons.Left )
                {
                    this.treeViewCompOperand.SelectedNode=currentTreeNode;
                }
            }
            catch(Exception exp)
            {
                MessageBox.Show("treeViewCompOperand_MouseClick:"+exp.Message);
            }
        }
        /// <summary>
        /// 获取从根节点到当前节点、以'.'连接的完整操作数字符串
        /// </summary>
        /// <param name="currentTreeNode">当前选择的节点</param>
        /// <returns>完整操作数字符串</returns>
        private string GetWholeOperandStr(TreeNode currentTreeNode)
        {
            
            string   operandStr1 = currentTreeNode.Text;
            TreeNode parentNode  = currentTreeNode.Parent;
            // Only a non-root pick replaces m_sOperandDataType, using the node's ToolTipText.
            // Picking the root keeps the type the caller passed in.
            if(parentNode != null)
            {
                this.m_sOperandDataType = currentTreeNode.ToolTipText;
            }
            // Walks up to the root, prefixing each ancestor's text: picking c under b under root a
            // gives "a.b.c".
            while (parentNode != null)
            {
                operandStr1 = parentNode.Text+"."+operandStr1;
                parentNode = parentNode.Parent;
            }
            return operandStr1;
        }

        private void btnConfirm_Click(object sender, EventArgs e)
        {
            if (this.treeViewCompOperand.SelectedNode == null)
            {
                MessageBox.Show("您还未选择操作数！");
                return; 
            }
            else
            {
                this.m_sOperandStr = GetWholeOperandStr(this.treeViewCompOperand.SelectedNode);
                m_bConfirm = true;
                this.Close();
            }
        }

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CompOperandSelForm));
            this.treeViewCompOperand = new System.Windows.Forms.TreeView();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnConfirm = new System.Windows.Forms.Button();
            this.explorerImageList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // treeViewCompOperand
            // 
            this.treeViewCompOperand.ImageIndex = 0;
            this.treeViewCompOperand.ImageList = this.explorerImageList;
            this.treeViewCompOperand.Location = new System.Drawing.Point(-1, 9);
            this.treeViewCompOperand.Name = "treeViewCompOperand";
            this.treeViewCompOperand.SelectedImageIndex = 0;
            this.treeViewCompOperand.Size = new System.Drawing.Size(300, 250);
            this.treeViewCompOperand.TabIndex = 5;
            this.treeViewCompOperand.MouseClick += new System.Windows.Forms.MouseEventHandler(this.treeViewCompOperand_OnMouseClicked);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(222, 279);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnConfirm
            // 
            this.btnConfirm.Location = new System.Drawing.Point(144, 280);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new System.Drawing.Size(75, 23);
            this.btnConfirm.TabIndex = 10;
            this.btnConfirm.Text = "确定";
            this.btnConfirm.UseVisualStyleBackColor = true;
            this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click);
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
            // CompOperandSelForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(296, 312);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnConfirm);
            this.Controls.Add(this.treeViewCompOperand);
            this.Name = "CompOperandSelForm";
            this.Text = "选择复合操作数";
            this.Load += new System.EventHandler(this.CompOperandSelForm_Load);
            this.ResumeLayout(false);
        }
    
    }

}
