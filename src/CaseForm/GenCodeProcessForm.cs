/*
 * Shows model-check progress in a text box and reacts to private window messages sent to it.
 * SendMsgToMainForm finds the window by its caption "GenCodeProcess", set in InitializeComponent,
 * and delivers a message through the Win32Messages.User32 wrappers. DefWndProc writes a line for a
 * start message and, on the completion message, sets m_bComplete and closes the form.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace pledit.CaseForm
{
	/// <summary>
	/// GenCodeProcessForm 检查模型进度
	/// </summary>
	public class GenCodeProcessForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TextBox txInfo;

		#region 定义消息
		// 开始函数模型检查
		public const int YT_CHECK_SPEC_GRAPH = 0x0000402;
		// 显示指定图的bug数量
		public const int YT_SHOW_SPEC_GRAPH_BUG_INFO = 0x0000403;
		// 模型检查操作完成
		public const int YT_GRAPH_CHECK_COMPLETE = 1124;
		private static IntPtr SendMessage(int hWnd,int msg,IntPtr wParam,IntPtr lParam) => Win32Messages.User32.SendMessage(hWnd, msg, wParam, lParam);
		public static void PostMessage(IntPtr hWnd, int msg, int wParam, int lParam) => Win32Messages.User32.PostMessage(hWnd, msg, wParam, lParam);
		private static int FindWindow(string lpClassName,string lpWindowName) => Win32Messages.User32.FindWindow(lpClassName, lpWindowName);
		public static void SendMsgToMainForm(int MSG, int WParam, int LParam)
		{
			//得到窗体的指针
			//FindWindow参数 
			// 1.类名null为默认 
			// 2.窗体名称为"GenCodeProcess" 
			int hWnd = FindWindow(null, "GenCodeProcess");
			// 返回0表示调用FindWindow函数失败, 
			// 原因是传入的窗体名字不对
			if(hWnd==0)
			{ 
				// FindWindow returns 0 when no top-level window has that caption, for example when
				// this form is not open, so the send is abandoned with an exception.
				throw(new Exception("Could not find Main window!")); 
			}
			//给窗体发送消息 
			//SendMessage参数 
			//1.窗体的句柄 
			//2.消息类型 
			//3.自定义wParam 
			//4.自定义lParam 
			IntPtr ret = SendMessage(hWnd, MSG, new IntPtr(WParam), new IntPtr(LParam) ); 
		}
		#endregion
		// 指示成功地完成检查
		public bool m_bComplete = false;
		// 检查模型的选项类型
		public int m_nModelCheckType = 1;
		// 当前检查的功能名称
		private string m_sCurrFunName = "";
		// 函数出错信息
		public Hashtable m_htFunErrorList = new Hashtable();

		public GenCodeProcessForm()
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
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows 窗体设计器生成的代码
		private void InitializeComponent()
		{
			this.txInfo = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// txInfo
			// 
			this.txInfo.Location = new System.Drawing.Point(12, 14);
			this.txInfo.Multiline = true;
			this.txInfo.Name = "txInfo";
			this.txInfo.Size = new System.Drawing.Size(351, 294);
			this.txInfo.TabIndex = 1;
			// 
			// GenCodeProcessForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(374, 322);
			this.Controls.Add(this.txInfo);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GenCodeProcessForm";
			this.Text = "GenCodeProcess";
			this.Load += new System.EventHandler(this.GenCodeProcessForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void GenCodeProcessForm_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// All three message numbers lie above WM_USER (0x400), the range Windows leaves for
		/// application-defined messages; anything else goes to the base handler.
		/// </summary>
		protected override void DefWndProc(ref System.Windows.Forms.Message m)
		{
		  //判断窗体接收的消息类型 
		  string sText = "";
		  string sTemp = txInfo.Text;
		  int nCount = sTemp.Length;
		  // Once the log passes 5000 characters the old text is dropped, so the next start or
		  // completion line replaces it instead of being put above the older lines.
		  if(nCount > 5000)
		  {
			sTemp = "";
			System.GC.Collect();
		  }
		  switch(m.Msg) 
		  { 
			case YT_CHECK_SPEC_GRAPH:
			   // 检查指定图
			   txInfo.Text = "\r\n开始检查《" + m_sCurrFunName + "》......\r\n" + sTemp;
			   break;
			case YT_SHOW_SPEC_GRAPH_BUG_INFO:
			   // 显示当前检查的图的出错信息
			   IntPtr sVar = m.WParam;
			   int nBugCount = sVar.ToInt32();
			   int nShowBugFun = m.LParam.ToInt32();
			   break;
			// 下面自定义消息
			case YT_GRAPH_CHECK_COMPLETE:
			   // 模型检查完成
			   sText = "模型检查完成！\r\n" + sTemp;
			   txInfo.Text = sText;
			   // m_bComplete becomes true only when this message arrives, which separates a
			   // finished check from a form closed any other way.
			   m_bComplete = true;  // 检查完成
			   Close();
			   break;
			default:
              base.DefWndProc(ref m); 
			  break; 
		  } 
		}
	}
}
