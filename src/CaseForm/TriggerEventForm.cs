/*
 * Dialog for entering a trigger event's name, comment and optional occurrence probability, which
 * are checked when OK is clicked. btnOK_Click checks the probability text with IfValidProb, which
 * uses IfAllDightStr on its digit runs, and then the name with CheckEventName. Each check shows
 * its own message box when it rejects the input. The form sets m_bConfirmed and closes only when
 * both checks pass, leaving the entered values in the internal text boxes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace pledit.CaseForm
{
	public class TriggerEventForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Set true only when OK passes validation; a failed probability check sets it false, and
		/// Cancel leaves it untouched.
		/// </summary>
		public bool m_bConfirmed;
		internal System.Windows.Forms.TextBox tbComment;
		internal System.Windows.Forms.TextBox tbProb;
		internal System.Windows.Forms.TextBox tbName;
		internal System.Windows.Forms.Label label2;
		internal System.Windows.Forms.Label label_prob;
		internal System.Windows.Forms.Label Label1;
		private System.Windows.Forms.Button btnOK;
		internal System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components;

		public TriggerEventForm()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}
		/// <summary>
		/// Returns 0 when the name is accepted; otherwise shows a message and returns a code for
		/// the first failing test: 1 for empty, then 2 to 6 for '[', '@', '$', '!', '~' in that
		/// order. For example, "a@b!" returns 3.
		/// </summary>
		int	CheckEventName(string sName)
		{
			int rt_value = 0;
			int i_length;

			i_length = sName.Length;
			if(i_length==0)//为空
			{
				System.Windows.Forms.MessageBox.Show("事件名称不能为空！");
				rt_value = 1;
				return rt_value;
			}

			int i_f = 0;
			i_f = sName.IndexOf('[');
			if(i_f >= 0)
			{
				System.Windows.Forms.MessageBox.Show("事件名称中不能包含[,],@,$,!,~等特殊字符！");
				rt_value = 2;
				return	rt_value;
			}
			i_f = sName.IndexOf('@');
			if(i_f >= 0)
			{
				System.Windows.Forms.MessageBox.Show("事件名称中不能包含[,],@,$,!,~等特殊字符！");
				rt_value = 3;
				return	rt_value;
			}
			i_f = sName.IndexOf('$');
			if(i_f >= 0)
			{
				System.Windows.Forms.MessageBox.Show("事件名称中不能包含[,],@,$,!,~等特殊字符！");
				rt_value = 4;
				return	rt_value;
			}
			i_f = sName.IndexOf('!');
			if(i_f >= 0)
			{
				System.Windows.Forms.MessageBox.Show("事件名称中不能包含[,],@,$,!,~等特殊字符！");
				rt_value = 5;
				return	rt_value;
			}
			i_f = sName.IndexOf('~');
			if(i_f >= 0)
			{
				System.Windows.Forms.MessageBox.Show("事件名称中不能包含[,],@,$,!,~等特殊字符！");
				rt_value = 6;
				return	rt_value;
			}
			return	rt_value;
		}
		/// <summary>
		/// True only when every character is '0' to '9'; an empty string yields true because the
		/// loop never runs. The separate '.' test is subsumed by the digit test.
		/// </summary>
		bool	IfAllDightStr(string sInfo)
		{
			bool	rt_value = true;
			char c = '1';
			int	 i_find=-1;
			i_find = sInfo.IndexOf('.');
			if(i_find >= 0)
			{
				rt_value = false;
				return	rt_value;
			}

			int	i_len;
			int	i_ind;
			i_len = sInfo.Length;
			for(i_ind=0;i_ind<i_len;i_ind++)
			{
				c = sInfo[i_ind];
				if((c<'0') || (c>'9'))
				{
					rt_value = false;
				}
			}
			return	rt_value;
		}
		/// <summary>
		/// Accepts a decimal strictly between 0 and 1 that has at least one digit before the point.
		/// For example, "0.25" splits into "0" and "25", both all digits, converts to 0.25 and
		/// passes. "1", ".5" and "0.0" are rejected.
		/// </summary>
		bool IfValidProb(string sInfo)
		{
			bool rt_value = false;
			int	i_find=-1;
			int	i_len;
			bool	b_flag = true;
			string	s_qz="";
			string	s_xsbfb="";
			string	s_xs="";
			string	s_indexinfo="";
			double	d_data=0.0;

			i_find = s_xsbfb.IndexOf('E');

			if(i_find>0)
			{
				i_len = sInfo.Length;
				s_indexinfo = sInfo.Substring(i_find+1,i_len-i_find-1);
				s_xs = sInfo.Substring(0,i_find);
				i_find = s_xs.IndexOf('.');
				if(i_find>0)
				{
					s_qz = s_xs.Substring(0,i_find);
					s_xsbfb = s_xs.Substring(i_find+1,i_len-i_find-1);
					b_flag = IfAllDightStr(s_qz);
					if(b_flag)
					{
						b_flag = IfAllDightStr(s_xsbfb);
						if(b_flag)
						{
							i_len = s_indexinfo.Length;
							if(i_len>0)
							{
								if(s_indexinfo[0]=='-')
								{
									s_indexinfo=s_indexinfo.Substring(1,i_len-1);
								}
								b_flag = IfAllDightStr(s_indexinfo);
								if(b_flag)
								{
									d_data = System.Convert.ToDouble(sInfo);
									if((d_data>0)&&(d_data<1))
									{
										rt_value = true;
									}
								}
							}
							else
							{
								rt_value = false;
							}
						}
						else
						{
							rt_value = false;
						}
					}
					else
					{
						rt_value = false;
					}
				}
				else
				{
					b_flag = IfAllDightStr(s_xs);
					if(b_flag)
					{
						i_len = s_indexinfo.Length;
						if(i_len>0)
						{
							if(s_indexinfo[0]=='-')
							{
								s_indexinfo=s_indexinfo.Substring(1,i_len-1);
							}
							b_flag = IfAllDightStr(s_indexinfo);
							if(b_flag)
							{
								d_data = System.Convert.ToDouble(sInfo);
								if((d_data>0)&&(d_data<1))
								{
									rt_value = true;
								}
							}
						}
						else
						{
							rt_value = false;
						}
					}
				}
			}
			else
			{
				//1或者1.2
				i_find = sInfo.IndexOf('.');
				if(i_find>0)
				{
					i_len = sInfo.Length;
					s_qz = sInfo.Substring(0,i_find);
					s_xsbfb = sInfo.Substring(i_find+1,i_len-i_find-1);
					b_flag = IfAllDightStr(s_qz);
					if(b_flag)
					{
						b_flag = IfAllDightStr(s_xsbfb);
						if(b_flag)
						{
							// Conversion runs only after both parts passed the digit check, so the
							// text is plain digits with one point. "0." still reaches this line,
							// but converts to 0 and fails the range test.
							d_data = System.Convert.ToDouble(sInfo);
							if((d_data>0)&&(d_data<1))
							{
								rt_value = true;
							}
						}
					}
				}
				else
				{
					rt_value = false;
				}
			}
			return	rt_value;
		}

		/// <summary>
		/// The probability is optional: an empty box skips IfValidProb, and the name is checked in
		/// either case. The name is only checked once the probability has passed, so at most one
		/// message box appears per click.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			//验证发生概率是否在0-1之间

			string s_prob;
			int	i_len;
			string	s_temp;
			int rt_value;

			s_prob = tbProb.Text;
			i_len = s_prob.Length;
			s_temp = tbName.Text;
			
			if(i_len>0)
			{
				bool b_flage;
				b_flage = IfValidProb(s_prob);
				if(!b_flage)
				{
					System.Windows.Forms.MessageBox.Show("发生概率数据应该是0到1之间的小数！");
					m_bConfirmed = false;
				}
				else
				{
					rt_value = CheckEventName(s_temp);
					// A rejected name keeps the form open and leaves m_bConfirmed unchanged;
					// CheckEventName has already shown the message.
					if(rt_value==0)
					{
						m_bConfirmed = true;
						this.Close();
					}
				}
			}
			else
			{
				rt_value = CheckEventName(s_temp);
				if(rt_value==0)
				{
					m_bConfirmed = true;
					this.Close();
				}
			}
		}

		/// <summary>
		/// No handler logic is needed, since buttonCancel's DialogResult is Cancel and that closes
		/// the form when it is shown with ShowDialog.
		/// </summary>
		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only explicit disposal releases the designer container; finalizer-driven calls skip
			// managed members.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.tbComment = new System.Windows.Forms.TextBox();
			this.tbProb = new System.Windows.Forms.TextBox();
			this.tbName = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label_prob = new System.Windows.Forms.Label();
			this.Label1 = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// tbComment
			// 
			this.tbComment.Location = new System.Drawing.Point(87, 65);
			this.tbComment.Multiline = true;
			this.tbComment.Name = "tbComment";
			this.tbComment.Size = new System.Drawing.Size(213, 63);
			this.tbComment.TabIndex = 27;
			// 
			// tbProb
			// 
			this.tbProb.Location = new System.Drawing.Point(87, 154);
			this.tbProb.Name = "tbProb";
			this.tbProb.Size = new System.Drawing.Size(215, 21);
			this.tbProb.TabIndex = 30;
			// 
			// tbName
			// 
			this.tbName.Location = new System.Drawing.Point(87, 24);
			this.tbName.Name = "tbName";
			this.tbName.Size = new System.Drawing.Size(215, 21);
			this.tbName.TabIndex = 25;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(16, 24);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(65, 12);
			this.label2.TabIndex = 26;
			this.label2.Text = "事件名称：";
			// 
			// label_prob
			// 
			this.label_prob.AutoSize = true;
			this.label_prob.Location = new System.Drawing.Point(16, 154);
			this.label_prob.Name = "label_prob";
			this.label_prob.Size = new System.Drawing.Size(65, 12);
			this.label_prob.TabIndex = 29;
			this.label_prob.Text = "发生概率：";
			// 
			// Label1
			// 
			this.Label1.AutoSize = true;
			this.Label1.Location = new System.Drawing.Point(39, 65);
			this.Label1.Name = "Label1";
			this.Label1.Size = new System.Drawing.Size(41, 12);
			this.Label1.TabIndex = 28;
			this.Label1.Text = "说明：";
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(144, 196);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 32;
			this.btnOK.Text = "确定";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(225, 198);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 21);
			this.buttonCancel.TabIndex = 31;
			this.buttonCancel.Text = "取消";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// TriggerEventForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(324, 224);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.tbComment);
			this.Controls.Add(this.tbProb);
			this.Controls.Add(this.tbName);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label_prob);
			this.Controls.Add(this.Label1);
			this.Name = "TriggerEventForm";
			this.Text = "触发事件";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
