/*
 * Lets the user pick one user-defined function from m_htSelfFunList and set a value for each of
 * its inputs, then hands the choice back through public fields. The caller fills m_htSelfFunList
 * and m_htWholeVarList before showing the form. To restore an earlier choice, it also fills
 * m_sSelFunName and the two parameter lists. On Load the functions become rows of lvSelFunList,
 * and checking a row makes it the only checked one and rebuilds lvParamList from that function's
 * inputs. Clicking a data cell opens OperantForm, and Confirm copies every cell into
 * m_ltParamDataList and m_ltParamDataStyleList, sets m_bConfirm and closes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

namespace pledit.CaseForm
{
	/// <summary>
	/// FunSelForm 功能选择窗口
	/// </summary>
	public class FunSelForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TabControl tabFunSel;
		private System.Windows.Forms.TabPage tabSelfDefPage;
		private System.Windows.Forms.Button btnConfirm;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ListView lvSelFunList;
		private System.Windows.Forms.ColumnHeader FunSeq;
		private System.Windows.Forms.ColumnHeader FunName;
		private System.Windows.Forms.ColumnHeader ParamCollect;
		private System.Windows.Forms.ColumnHeader Note;
		private System.Windows.Forms.ColumnHeader RetValType;
		private System.Windows.Forms.TabPage tabAnsiPage;
		private System.Windows.Forms.Label lblParamSet;
		private System.Windows.Forms.ListView lvParamList;
		private System.Windows.Forms.ColumnHeader ParamSeq;
		private System.Windows.Forms.ColumnHeader ParamName;
		private System.Windows.Forms.ColumnHeader ParamType;
		private System.Windows.Forms.ColumnHeader ParamData;
		private System.Windows.Forms.ColumnHeader OperantStyle;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cbInclFile;
		private System.Windows.Forms.ListView lvAnsiFunList;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		private System.Windows.Forms.Label label1;
		// 返回信息
		public bool m_bConfirm;
		// 自定义功能列表
		public System.Collections.Hashtable m_htSelfFunList = new System.Collections.Hashtable();
		// 功能属性类型
		public Constants.YtFunCollectType m_fcSelFunCollectType;
		// 选择的功能名称
		public string m_sSelFunName = "";
		// 系统全局变量列表
		public System.Collections.Hashtable m_htWholeVarList = new System.Collections.Hashtable();
		// 功能输入参数为库函数调用时，用户输入的数据
		public List<string> m_ltParamDataList = new List<string>();
		// 对象的数据类型
		public List<int> m_ltParamDataStyleList = new List<int>();

		public FunSelForm()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components is never assigned in InitializeComponent, so it stays null here and only
			// the base disposal runs.
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// Lays out both tabs, the confirm and cancel buttons and the parameter grid; lblParamSet
		/// and lvParamList start hidden and only appear once a function row is checked.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabFunSel = new System.Windows.Forms.TabControl();
			this.tabSelfDefPage = new System.Windows.Forms.TabPage();
			this.label1 = new System.Windows.Forms.Label();
			this.lvSelFunList = new System.Windows.Forms.ListView();
			this.FunSeq = new System.Windows.Forms.ColumnHeader();
			this.FunName = new System.Windows.Forms.ColumnHeader();
			this.ParamCollect = new System.Windows.Forms.ColumnHeader();
			this.RetValType = new System.Windows.Forms.ColumnHeader();
			this.Note = new System.Windows.Forms.ColumnHeader();
			this.tabAnsiPage = new System.Windows.Forms.TabPage();
			this.lvAnsiFunList = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.label2 = new System.Windows.Forms.Label();
			this.cbInclFile = new System.Windows.Forms.ComboBox();
			this.btnConfirm = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblParamSet = new System.Windows.Forms.Label();
			this.lvParamList = new System.Windows.Forms.ListView();
			this.ParamSeq = new System.Windows.Forms.ColumnHeader();
			this.ParamName = new System.Windows.Forms.ColumnHeader();
			this.ParamType = new System.Windows.Forms.ColumnHeader();
			this.ParamData = new System.Windows.Forms.ColumnHeader();
			this.OperantStyle = new System.Windows.Forms.ColumnHeader();
			this.tabFunSel.SuspendLayout();
			this.tabSelfDefPage.SuspendLayout();
			this.tabAnsiPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabFunSel
			// 
			this.tabFunSel.Controls.Add(this.tabSelfDefPage);
			this.tabFunSel.Controls.Add(this.tabAnsiPage);
			this.tabFunSel.Location = new System.Drawing.Point(2, 12);
			this.tabFunSel.Name = "tabFunSel";
			this.tabFunSel.SelectedIndex = 0;
			this.tabFunSel.Size = new System.Drawing.Size(562, 331);
			this.tabFunSel.TabIndex = 5;
			this.tabFunSel.SelectedIndexChanged += new System.EventHandler(this.tabFunSel_OnSelectedIndexChanged);
			// 
			// tabSelfDefPage
			// 
			this.tabSelfDefPage.Controls.Add(this.label1);
			this.tabSelfDefPage.Controls.Add(this.lvSelFunList);
			this.tabSelfDefPage.Location = new System.Drawing.Point(4, 22);
			this.tabSelfDefPage.Name = "tabSelfDefPage";
			this.tabSelfDefPage.Padding = new System.Windows.Forms.Padding(3);
			this.tabSelfDefPage.Size = new System.Drawing.Size(554, 305);
			this.tabSelfDefPage.TabIndex = 0;
			this.tabSelfDefPage.Text = "自定义";
			this.tabSelfDefPage.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(174, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(137, 12);
			this.label1.TabIndex = 9;
			this.label1.Text = "选择要使用的自定义功能";
			// 
			// lvSelFunList
			// 
			this.lvSelFunList.CheckBoxes = true;
			this.lvSelFunList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.FunSeq,
				this.FunName,
				this.ParamCollect,
				this.RetValType,
				this.Note});
			this.lvSelFunList.FullRowSelect = true;
			this.lvSelFunList.GridLines = true;
			this.lvSelFunList.Location = new System.Drawing.Point(6, 25);
			this.lvSelFunList.MultiSelect = false;
			this.lvSelFunList.Name = "lvSelFunList";
			this.lvSelFunList.Size = new System.Drawing.Size(542, 271);
			this.lvSelFunList.TabIndex = 0;
			this.lvSelFunList.UseCompatibleStateImageBehavior = false;
			this.lvSelFunList.View = System.Windows.Forms.View.Details;
			this.lvSelFunList.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvSelFunList_OnItemChecked);
			this.lvSelFunList.SelectedIndexChanged += new System.EventHandler(this.lvSelFunList_OnSelectedIndexChanged);
			// 
			// FunSeq
			// 
			this.FunSeq.Text = "序号";
			this.FunSeq.Width = 40;
			// 
			// FunName
			// 
			this.FunName.Text = "名称";
			this.FunName.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.FunName.Width = 100;
			// 
			// ParamCollect
			// 
			this.ParamCollect.Text = "参数集合";
			this.ParamCollect.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.ParamCollect.Width = 160;
			// 
			// RetValType
			// 
			this.RetValType.Text = "返回值类型";
			this.RetValType.Width = 80;
			// 
			// Note
			// 
			this.Note.Text = "功能说明";
			this.Note.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.Note.Width = 160;
			// 
			// tabAnsiPage
			// 
			this.tabAnsiPage.Controls.Add(this.lvAnsiFunList);
			this.tabAnsiPage.Controls.Add(this.label2);
			this.tabAnsiPage.Controls.Add(this.cbInclFile);
			this.tabAnsiPage.Location = new System.Drawing.Point(4, 22);
			this.tabAnsiPage.Name = "tabAnsiPage";
			this.tabAnsiPage.Padding = new System.Windows.Forms.Padding(3);
			this.tabAnsiPage.Size = new System.Drawing.Size(554, 305);
			this.tabAnsiPage.TabIndex = 1;
			this.tabAnsiPage.Text = "ANSI";
			this.tabAnsiPage.UseVisualStyleBackColor = true;
			// 
			// lvAnsiFunList
			// 
			this.lvAnsiFunList.CheckBoxes = true;
			this.lvAnsiFunList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.columnHeader1,
				this.columnHeader2,
				this.columnHeader3,
				this.columnHeader4,
				this.columnHeader5});
			this.lvAnsiFunList.FullRowSelect = true;
			this.lvAnsiFunList.GridLines = true;
			this.lvAnsiFunList.Location = new System.Drawing.Point(6, 34);
			this.lvAnsiFunList.MultiSelect = false;
			this.lvAnsiFunList.Name = "lvAnsiFunList";
			this.lvAnsiFunList.Size = new System.Drawing.Size(542, 265);
			this.lvAnsiFunList.TabIndex = 2;
			this.lvAnsiFunList.UseCompatibleStateImageBehavior = false;
			this.lvAnsiFunList.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "序号";
			this.columnHeader1.Width = 40;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "名称";
			this.columnHeader2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.columnHeader2.Width = 100;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "参数集合";
			this.columnHeader3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.columnHeader3.Width = 160;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "返回值类型";
			this.columnHeader4.Width = 80;
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "功能说明";
			this.columnHeader5.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.columnHeader5.Width = 160;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(146, 13);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(65, 12);
			this.label2.TabIndex = 1;
			this.label2.Text = "包含文件：";
			// 
			// cbInclFile
			// 
			this.cbInclFile.FormattingEnabled = true;
			this.cbInclFile.Location = new System.Drawing.Point(218, 8);
			this.cbInclFile.Name = "cbInclFile";
			this.cbInclFile.Size = new System.Drawing.Size(121, 20);
			this.cbInclFile.TabIndex = 0;
			// 
			// btnConfirm
			// 
			this.btnConfirm.Location = new System.Drawing.Point(407, 533);
			this.btnConfirm.Name = "btnConfirm";
			this.btnConfirm.Size = new System.Drawing.Size(75, 23);
			this.btnConfirm.TabIndex = 6;
			this.btnConfirm.Text = "确定";
			this.btnConfirm.UseVisualStyleBackColor = true;
			this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(489, 533);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "取消";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// lblParamSet
			// 
			this.lblParamSet.AutoSize = true;
			this.lblParamSet.Location = new System.Drawing.Point(221, 360);
			this.lblParamSet.Name = "lblParamSet";
			this.lblParamSet.Size = new System.Drawing.Size(77, 12);
			this.lblParamSet.TabIndex = 8;
			this.lblParamSet.Text = "入口数据设定";
			this.lblParamSet.Visible = false;
			// 
			// lvParamList
			// 
			this.lvParamList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.ParamSeq,
				this.ParamName,
				this.ParamType,
				this.ParamData,
				this.OperantStyle});
			this.lvParamList.FullRowSelect = true;
			this.lvParamList.GridLines = true;
			this.lvParamList.Location = new System.Drawing.Point(12, 376);
			this.lvParamList.MultiSelect = false;
			this.lvParamList.Name = "lvParamList";
			this.lvParamList.Size = new System.Drawing.Size(542, 151);
			this.lvParamList.TabIndex = 9;
			this.lvParamList.UseCompatibleStateImageBehavior = false;
			this.lvParamList.View = System.Windows.Forms.View.Details;
			this.lvParamList.Visible = false;
			this.lvParamList.Click += new System.EventHandler(this.lvParanList_OnClicked);
			// 
			// ParamSeq
			// 
			this.ParamSeq.Text = "参数序号";
			// 
			// ParamName
			// 
			this.ParamName.Text = "参数名称";
			this.ParamName.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.ParamName.Width = 100;
			// 
			// ParamType
			// 
			this.ParamType.Text = "数据类型";
			this.ParamType.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.ParamType.Width = 160;
			// 
			// ParamData
			// 
			this.ParamData.Text = "数据设定（点击单元格）";
			this.ParamData.Width = 210;
			// 
			// OperantStyle
			// 
			this.OperantStyle.Text = "形态";
			this.OperantStyle.Width = 40;
			// 
			// FunSelForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(576, 566);
			this.Controls.Add(this.lvParamList);
			this.Controls.Add(this.lblParamSet);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnConfirm);
			this.Controls.Add(this.tabFunSel);
			this.Name = "FunSelForm";
			this.Text = "功能选择";
			this.Load += new System.EventHandler(this.FunSelForm_Load);
			this.tabFunSel.ResumeLayout(false);
			this.tabSelfDefPage.ResumeLayout(false);
			this.tabSelfDefPage.PerformLayout();
			this.tabAnsiPage.ResumeLayout(false);
			this.tabAnsiPage.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// 取消功能调用选择
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
		  Close();
		}

		/// <summary>
		/// 创建功能调用参数表的字符串
		/// </summary>
		/// <param name="ltParamList">控件功能的参数列表</param>
		/// <returns>返回参数表字符串:i1(int),i2(string)</returns>
		private string GetFunParamStr(List<YtVariantData> ltParamList)
		{
			// Joins each parameter as name(type) with commas, so inputs i1 of int and i2 of string
			// give "i1(int),i2(string)", and an empty list gives an empty string.
			string sFunParam = "";
			int i = 0;
			foreach(YtVariantData variant in ltParamList)
			{
				string strName = variant.sName;
				string strType = variant.sType;
				string strFunParam = strName + "(" + strType + ")";
				if(i == 0)
				{
					sFunParam = strFunParam;
				}
				else
				{
					sFunParam = sFunParam + "," + strFunParam;
				}
				i ++;
			}
			return sFunParam;
		}

		/// <summary>
		/// 窗口加载初始化
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FunSelForm_Load(object sender, System.EventArgs e)
		{
		  // 装载自定义功能信息列表
		  Yt_Fun_Data funData;
		  ListViewItem lvi;
		  int i = 0;
		  int nSelIndex = -1;
		  // Rows are numbered in whatever order the Hashtable enumerates its keys, which need not
		  // be the order the entries were added.
		  foreach(string wMask in m_htSelfFunList.Keys)
		  {
			funData = (Yt_Fun_Data)m_htSelfFunList[wMask];
			lvi = new ListViewItem();   // 新创建一个列表项
			lvi.Text = Convert.ToString(i + 1); // 编号
			lvi.SubItems.Add(funData.sName);  // 功能名称
			List<YtVariantData> ltInDataList = funData.ltInDataList;
			string strParaList = this.GetFunParamStr(ltInDataList);  // 获得功能调用函数参数表字符串
			lvi.SubItems.Add(strParaList);   // 参数集合:i1(int)
			lvi.SubItems.Add(funData.sRetTypeStr); // 返回类型
			lvi.SubItems.Add(funData.sNote);   // 功能说明
			lvSelFunList.Items.Add(lvi);  // 添加功能信息
			// A previous selection is matched against the table key, while the ItemChecked handler
			// stores the row's displayed name, so the two agree only when each key equals its
			// function's sName.
			if(m_sSelFunName != "" && m_sSelFunName == wMask)
			{
				// 寻找自定义功能已有设定
				nSelIndex = i;
			}
			i ++;
		  }
		  ///////////处理已有功能设定//////////////////

		  if(nSelIndex >= 0)
		  {
			  // Selecting the row raises SelectedIndexChanged, which checks it, which raises
			  // ItemChecked and calls SetParamList; that chain is what fills lvParamList before
			  // its row count is read below.
			  lvSelFunList.Items[nSelIndex].Selected = true;
			  // 有设定信息
			  int nParamCount = lvParamList.Items.Count;  // 参数个数
			  int nSelFunParamCount = m_ltParamDataList.Count;
			  // Saved values are restored only when their count matches the rebuilt rows, e.g. 2
			  // saved values for a 2-input function; any mismatch leaves the data column empty.
			  if(nSelFunParamCount > 0 && nParamCount == nSelFunParamCount)
			  {
				 // 数据不为空，填充数据信息
				 for(int j = 0; j < nParamCount; j ++)
				 {
				   string sParamData = m_ltParamDataList[j];
				   lvParamList.Items[j].SubItems[3].Text = sParamData;
				   // The style list may be shorter than the data list, so column 4 is filled only
				   // where a style exists.
				   if(j < m_ltParamDataStyleList.Count)
				   {
				     lvParamList.Items[j].SubItems[4].Text = Convert.ToString(m_ltParamDataStyleList[j]);
				   }
				 }
			  }
		  }

		  // 包含文件列表初始化
		  cbInclFile.Items.Add("math.h");
		  cbInclFile.Items.Add("stdio.h");
		  cbInclFile.SelectedIndex = 0;

		  // 装载已知的ANSI标准库函数
		  lvi = new ListViewItem();
		  // These ANSI rows carry only a number and a name; no parameters, return type or note are
		  // filled in.
		  lvi.Text = Convert.ToString(1);   // 编号
		  lvi.SubItems.Add("abs");   // 功能名称
		  lvAnsiFunList.Items.Add(lvi);  // 添加功能信息
		  lvi = new ListViewItem();
		  lvi.Text = Convert.ToString(2);
		  lvi.SubItems.Add("exp");   // 功能名称
		  lvAnsiFunList.Items.Add(lvi);  // 添加功能信息
		  lvi = new ListViewItem();
		  lvi.Text = Convert.ToString(3);
		  lvi.SubItems.Add("log");   // 功能名称
		  lvAnsiFunList.Items.Add(lvi);  // 添加功能信息
		  lvi = new ListViewItem();
		  lvi.Text = Convert.ToString(4);
		  lvi.SubItems.Add("pow");   // 功能名称
		  lvAnsiFunList.Items.Add(lvi);  // 添加功能信息
		  lvi = new ListViewItem();
		  lvi.Text = Convert.ToString(5);
		  lvi.SubItems.Add("rand");   // 功能名称
		  lvAnsiFunList.Items.Add(lvi);  // 添加功能信息
		  lvi = new ListViewItem();
		  lvi.Text = Convert.ToString(6);
		  lvi.SubItems.Add("sqrt");   // 功能名称
		  lvAnsiFunList.Items.Add(lvi);  // 添加功能信息
		  lvi = new ListViewItem();
		  lvi.Text = Convert.ToString(7);
		  lvi.SubItems.Add("fabs");   // 功能名称
		  lvAnsiFunList.Items.Add(lvi);  // 添加功能信息
		  lvi = new ListViewItem();
		  lvi.Text = Convert.ToString(8);
		  lvi.SubItems.Add("log10");   // 功能名称
		  lvAnsiFunList.Items.Add(lvi);  // 添加功能信息
		}

		/// <summary>
		/// 装载指定功能集合
		/// </summary>
		private void SetParamList(string sFunName)
		{
			// 清空以前数据
			lvParamList.Items.Clear();   // 清零
            // 查找
			if(m_htSelfFunList.ContainsKey(sFunName))
			{
				Yt_Fun_Data funData = (Yt_Fun_Data)m_htSelfFunList[sFunName];
				List<YtVariantData> ltInDataList = funData.ltInDataList;
				string strName;
				string strType;
				int i = 0;
				ListViewItem lvi;
				// Each input becomes a row whose data (column 3) and style (column 4) cells start
				// empty, to be filled by the cell-click handler or by Load's restore; a name not
				// in the table leaves the grid empty.
				foreach(YtVariantData variant in ltInDataList)
				{
					strName = variant.sName;   // 参数名称
					strType = variant.sType;   // 参数数据类型，比如 int, bool, float 等
					lvi = new ListViewItem();   // 新创建一个列表项
					lvi.Text = Convert.ToString(i + 1); // 编号
					lvi.SubItems.Add(strName);  // 名称
					lvi.SubItems.Add(strType);  // 数据类型
					lvi.SubItems.Add("");  // 数据输入
					lvi.SubItems.Add("");  // 对象的数据类型
					lvParamList.Items.Add(lvi);  // 添加入口参数列表
					i ++;
				}
			}
		}

		/// <summary>
		/// 功能选用复选框变化
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void lvSelFunList_OnItemChecked(object sender, System.Windows.Forms.ItemCheckedEventArgs e)
		{
		   ListViewItem lvi = e.Item;
		   if(lvi.Checked)
		   {
               // Unchecking every other row turns the checkboxes into a single choice; each
               // uncheck raises this handler again with Checked false, which does nothing.
               int nSelIndex = lvi.Index;   // 当前位置索引号
			   foreach(ListViewItem item in lvSelFunList.Items)
			   {
				  int nIndex = item.Index;
                  if(nIndex != nSelIndex)
				  {
				     item.Checked = false;
				  }
			   }
		       // 设置当前功能参数输入集合
		       lblParamSet.Visible = true;
			   lvParamList.Visible = true;
               // Column 1 holds the function name, which becomes the key SetParamList looks up.
               m_sSelFunName = lvi.SubItems[1].Text;
			   SetParamList(m_sSelFunName);
		   }
		}

		/// <summary>
		/// 确定功能选择，保存功能输入参数
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnConfirm_Click(object sender, System.EventArgs e)
		{
		   // 检查已选择功能和参数设定
		   int nSelfDefedSelCount = lvSelFunList.CheckedItems.Count;  // 自定义功能
		   // Exactly one checked function is required; since checking a row unchecks the rest, any
		   // other count here means none is checked.
		   if(nSelfDefedSelCount == 1)
		   {
			  int nParamCount = lvParamList.Items.Count;   // 参数个数
			  // A function without inputs is accepted at once, leaving both parameter lists as
			  // they were.
			  if(nParamCount == 0)
			  {
			    m_bConfirm = true;
			    Close();
				return;
			  }
			  int i = 0;
			  string strParamData;
			  int nLength;
			  bool bEmpty = false;
			  // Both lists are rebuilt from the grid so they stay index-aligned with its rows; if
			  // an empty cell stops the loop they hold only the rows before it.
			  m_ltParamDataList.Clear();
			  m_ltParamDataStyleList.Clear();
			  for(i = 0; i < nParamCount; i ++)
			  {
				 // 输入参数名称
				 string strParamName = lvParamList.Items[i].SubItems[1].Text;
				 // 输入参数数据
				 strParamData = lvParamList.Items[i].SubItems[3].Text;
				 nLength = strParamData.Length;
				 if(nLength == 0)
				 {
					 string sDataEmptyInfo = "《" + strParamName + "》数据还未完全设定，" + "\r\n请用鼠标点击输入参数的《数据》列的单元格，实现数据的设定！";
					 System.Windows.Forms.MessageBox.Show(sDataEmptyInfo);
					 bEmpty = true;
					 break;
				 }
				 else
				 {
					 m_ltParamDataList.Add(strParamData);
					 // 数据类型
					 int nParamStyle = Convert.ToInt16(lvParamList.Items[i].SubItems[4].Text);
					 m_ltParamDataStyleList.Add(nParamStyle);
				 }
			  }
			  // After an empty-cell message the form stays open so the user can fill that cell.
			  if(!bEmpty)
			  {
			     m_bConfirm = true;
			     Close();
				 return;
			  }
		   }
		   else
		   {
			  // 没有选用
			  System.Windows.Forms.MessageBox.Show("还没有选定要使用的功能，" + "\r\n请通过在复选框上勾选实现特定功能的选用！");
		   }
		}

		/// <summary>
		/// 选择参数集合
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void lvParanList_OnClicked(object sender, System.EventArgs e)
		{
			// The click event carries no position, so the cursor is mapped into the list's client
			// coordinates to find the row and sub-item under it.
			Point cp = this.lvParamList.PointToClient(Cursor.Position);
			ListViewItem lvi = lvParamList.GetItemAt(cp.X, cp.Y);
			// Acts only when exactly one row is selected and the click landed on a sub-item.
			if(lvParamList.SelectedItems.Count == 1)
			{
				ListViewItem.ListViewSubItem c = lvParamList.HitTest(cp).SubItem;
				if(c != null)
				{
					// 获得数据类型
					string sParamType = lvi.SubItems[2].Text;
					// Only the data column (index 3) opens the editor; clicks on the number, name,
					// type or style cells are ignored.
					int nSubItemIndex = lvi.SubItems.IndexOf(c);
					// 点击了数据输入
					if(nSubItemIndex == 3)
					{
						OperantForm opForm = new OperantForm();  // 操作数窗口
                        Hashtable htDateList = new Hashtable();   // 装载数据列表
                        // OperantForm is offered only the globals whose sType text equals the
                        // parameter's type, e.g. only int variables for an int parameter.
                        foreach(string sVarName in m_htWholeVarList.Keys) 
						{
							YtVariantData varInfo = (YtVariantData)m_htWholeVarList[sVarName];
                            string strVarType = varInfo.sType;  // 获得类型
							if(strVarType == sParamType)
							{
								htDateList.Add(sVarName, varInfo);
							}
						}
						opForm.m_htWholeVarList = htDateList;   // 操作数列表
						opForm.m_emFatherOperator = Constants.YtFuHaoType.YT_FUNUSE_OPERATOR;
						opForm.ShowDialog();
						if(opForm.m_bConfirm)
						{
						   // On confirm the operand text goes into the data cell, and the operand
						   // type's integer value goes into column 4 for btnConfirm_Click to
						   // parse.
						   c.Text = opForm.m_sOperantStr;  // 参数内容设置
						   Constants.YtOperantType otOperantType = opForm.m_otOperantType;
                           int nOpType = Convert.ToInt16(otOperantType);
						   lvi.SubItems[4].Text = Convert.ToString(nOpType);  // 对象的数据类型
						}
					}
				}
			}
		}

		/// <summary>
		/// 选择改变
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void lvSelFunList_OnSelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Selecting a row checks it, so clicking a row acts like ticking its box and feeds the
			// single-choice logic of the ItemChecked handler.
			foreach(ListViewItem lvi in lvSelFunList.Items)
			{
				if(lvi.Selected)
				{
					lvi.Checked = true;
				}
			}
		}

		/// <summary>
		/// 改变选项卡
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void tabFunSel_OnSelectedIndexChanged(object sender, System.EventArgs e)
		{
		   int nIndex = tabFunSel.SelectedIndex;
		   // Any tab after the first is refused and the selection is forced back to the
		   // user-defined page.
		   if(nIndex > 0)
		   {
		     System.Windows.Forms.MessageBox.Show("当前版本不支持对Ansi中功能的使用！");
		     tabFunSel.SelectedIndex = 0;
		   }
		}
	}
}
