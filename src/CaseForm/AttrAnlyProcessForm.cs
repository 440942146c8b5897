/*
 * Runs cut-set analysis on a worker thread behind a small progress window and collects the results
 * as YtCutSetData entries in m_ltAllCutsetDataList. The public fields must be set before the form
 * loads, because Load reads them to start either AnlyStaticTree or AnlyDynTree. The static path
 * turns each cut set from m_htMinCurSet into a named string and can attach the product of its
 * event probabilities. The dynamic path splits each cut set into ordered sequences, then prunes
 * every sequence that contains a shorter one in order. The worker reports back by sending private
 * window messages to the window titled "CutSetAnlyProcess", which DefWndProc turns into progress
 * lines or into closing the form with m_bComplete set.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using DynSetExpParser;

namespace pledit.CaseForm
{
	/// <summary>
	/// YtAttrAnlyProcessForm 的摘要说明。
	/// </summary>
	public class AttrAnlyProcessForm : System.Windows.Forms.Form
	{
		#region 私有变量

		/// <summary>
		/// Custom message ids handled by DefWndProc: 0x402 reports progress with a count in LParam,
		/// 0x403 closes the form as completed, and 0x404 closes it as failed.
		/// </summary>
		public const int YT_ATTR_ANLY_ONE_CUTSET = 0x402;
		public const int YT_ATTR_ANLY_COMPLETE_MESSAGE = 0x403;
		public const int YT_ATTR_ANLY_FAILED_MESSAGE = 0x404;

		/// <summary>
		/// 0 selects AnlyStaticTree; any other value selects AnlyDynTree unless m_bIfStaDynTree is
		/// true.
		/// </summary>
		public int m_nCutSetType;

		public double m_dTopEventProb;

		/// <summary>
		/// Set by DefWndProc just before the form closes: true for the completion message, false
		/// for the failure message.
		/// </summary>
		public bool m_bComplete;

		/// <summary>
		/// 最小割集
		/// </summary>
		public Hashtable m_htMinCurSet;

		/// <summary>
		/// Keyed by spare-part code string, each value a SparePartData whose htMainPartList keys
		/// are main-part codes; read by GetSparePartMainPartList.
		/// </summary>
		public Hashtable m_htSparePartList;

		/// <summary>
		/// Only the value 0 makes AnlyStaticTree compute cut-set probabilities; AnlyDynTree does
		/// not read it.
		/// </summary>
		public int m_nDataMode;

        public int m_nFileIndex;

		/// <summary>
		/// Event code to name table read by GetOriNameCutSetStr; both analysis methods replace it
		/// from TreeAnlyUtil.GetBotEvemtCodeTable for every cut set.
		/// </summary>
		private Hashtable m_htBotEventCodeNameTalbe = new Hashtable();

		/// <summary>
		/// When true, a non-zero m_nCutSetType still runs the static analysis.
		/// </summary>
		public Boolean m_bIfStaDynTree;

		/// <summary>
		/// In the dynamic analysis each entry's position equals the nIndex of its
		/// YtCutSeqEventList, and SimplizeDynCutSetList replaces this list with the entries that
		/// survive pruning.
		/// </summary>
		public List<YtCutSetData> m_ltAllCutsetDataList = new List<YtCutSetData>();

		/// <summary>
		/// Event sequences of the dynamic analysis, split on '&lt;'; pruning removes entries here
		/// first and then maps the survivors back to m_ltAllCutsetDataList through nIndex.
		/// </summary>
		private List<YtCutSeqEventList> m_ltAllCutSetEventList = new List<YtCutSeqEventList>();

		/// <summary>
		/// Probabilities of condensed gate events keyed by graph node Index, read by
		/// GetCutSetPropList for nodes whose EventType is 1.
		/// </summary>
		public Hashtable m_htCondensedEventNodeProbList = new Hashtable();

		/// <summary>
		/// Used by AnlyStaticTree instead of m_htMinCurSet[1] when m_bHaveMiddleEventInCutSet is
		/// true.
		/// </summary>
		public YtAnlyProLevelNodeSet m_apnsWholeLevelCutSetList;

		public bool m_bHaveMiddleEventInCutSet;

		private IContainer components;
		#endregion

		#region 引用外部类

		//引用发送消息函数的声明
		private static IntPtr SendMessage(int hWnd, int msg, IntPtr wParam, IntPtr lParam) => Win32Messages.User32.SendMessage(hWnd, msg, wParam, lParam);
		
		public static void PostMessage(IntPtr hWnd, int msg, int wParam, int lParam) => Win32Messages.User32.PostMessage(hWnd, msg, wParam, lParam);
  
		private static int FindWindow(string lpClassName, string lpWindowName) => Win32Messages.User32.FindWindow(lpClassName, lpWindowName);

		#endregion
		/// <summary>
		/// Progress log; new lines are prepended, so the latest report is at the top.
		/// </summary>
		private System.Windows.Forms.TextBox txInfo;
		
		#region 用户函数

		public AttrAnlyProcessForm()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		//消息发送函数
		public void SendMsgToMainForm(int MSG, int WParam, int LParam) 
		{ //发送消息函数
			// Looks the window up by the title InitializeComponent gives this form, so the worker
			// thread reaches DefWndProc through the message queue.
			int iHandle = FindWindow(null, "CutSetAnlyProcess");
			IntPtr Result;

			if ( iHandle == 0)  
			{  
				// A missing window raises this exception on the calling worker thread.
				throw new Exception("Could not find Main window!"); 
			} 
			else 
			{ 
				// SendMessage waits until the form's thread has processed the message, so the
				// worker cannot run ahead of the progress display.
				Result = SendMessage(iHandle, MSG, new IntPtr(WParam), new IntPtr(LParam));  
				Result.ToInt64();  
			}     
		}

		/// <summary>
		/// Runs on the form's UI thread, so it can update txInfo and close the form even though the
		/// messages come from the worker thread.
		/// </summary>
		protected override void DefWndProc(ref Message m) 
		{
			//视图分析自定义消息
			string strInfo="";
			int nInfoLen=0;
			switch (m.Msg) 
			{
				case YT_ATTR_ANLY_ONE_CUTSET://一个割集分析
					strInfo=txInfo.Text;
					nInfoLen=strInfo.Length;
					// Once the log passes 5000 characters it is discarded before the new line is
					// added, which keeps the text box bounded.
					if(nInfoLen>5000)
					{
						strInfo="";
						GC.Collect();
					}

					// LParam carries a count: 500, 1000, ... cut sets in the static analysis, and
					// 1, 501, 1001, ... static cut sets in the dynamic one.
					strInfo="第["+Convert.ToString(m.LParam)+"]个序列分析完成!\r\n"+strInfo;
					txInfo.Text=strInfo;
					break;
				case YT_ATTR_ANLY_COMPLETE_MESSAGE://成功分析结束通知
					m_bComplete=true;
					this.Close();
					break;
				case YT_ATTR_ANLY_FAILED_MESSAGE://分析因为异常失败
					m_bComplete=false;
					this.Close();
					break;
				default:
					base.DefWndProc(ref m);
					break;
			}
		}

		/// <summary>
		/// m_nCutSetType 0, or any value with m_bIfStaDynTree true, runs AnlyStaticTree; everything
		/// else runs AnlyDynTree. The thread's completion message is what closes the form.
		/// </summary>
		private void AttrAnlyProcessForm_Load(object sender, System.EventArgs e)
		{
			Thread thrAnly=null;
			if(m_nCutSetType==0)//的确是最小割集
			{
				thrAnly=new Thread(new ThreadStart(this.AnlyStaticTree));
			}
			else if(true==m_bIfStaDynTree)//虽然求出来的是最小割序列但是属性图中是静态的割集
			{
				thrAnly=new Thread(new ThreadStart(this.AnlyStaticTree));
			}
			else//其余情况都是用最小割序列来分析
			{
				thrAnly=new Thread(new ThreadStart(this.AnlyDynTree));
			}
			thrAnly.Start();
			
			this.txInfo.Text="开始分析......";
		}

		/// <summary>
		/// Splits on ';' and maps each code through m_htBotEventCodeNameTalbe, keeping unknown
		/// codes unchanged. Condensed events are wrapped in braces, e.g. "c1;c2" with c1-&gt;G, G
		/// condensed gives "{G};c2". A code in parentheses (an event that must not fail) is looked
		/// up without them and its name put back in them: "c1;(c2)" gives "A;(B)".
		/// </summary>
		private string GetOriNameCutSetStr(string sBaseCutSetStr,Hashtable htCondensedTreeEvent)
		{
			//将割集中的事件代码还原为实际的名字
			string strRetCutSet="";
			int i=0;
			int p=0;
			string strCurrEventCode="";
			string strEventInSet="";
			int nCutSetLen=0;
			// p marks the start of the current token and each ';' ends one; the token after the
			// last ';' goes through the same steps after the loop.
			for(i=sBaseCutSetStr.IndexOf(';',p);i>0;i=sBaseCutSetStr.IndexOf(';',p))
			{
				// Trim drops the surrounding parentheses, so a token such as "(c2)" is looked up
				// as "c2".
				strCurrEventCode=sBaseCutSetStr.Substring(p,i-p).Trim('(',')');
				if(m_htBotEventCodeNameTalbe.ContainsKey(strCurrEventCode))
				{
					strEventInSet=Convert.ToString(m_htBotEventCodeNameTalbe[strCurrEventCode]);
				}
				else
				{
					//假如没有发现则认为当前事件代码就是基本事件名字
					strEventInSet=strCurrEventCode;
				}
				nCutSetLen=strRetCutSet.Length;
				// The condensed check uses the mapped name, and braces go on before parentheses,
				// so a condensed event in state 1 comes out as "({G})".
				if(htCondensedTreeEvent.ContainsKey(strEventInSet))
				{
					//假如属于凝聚事件则打上大括号
					strEventInSet="{"+strEventInSet+"}";
				}
				// Substring(p) begins at the current token, so this tests whether the raw token
				// started with '('.
				if(sBaseCutSetStr.Substring(p).StartsWith("("))
				{
					//不发生的事件（状态1，写作"(代码)"）去掉括号查名字，再给名字加上括号
					strEventInSet="("+strEventInSet+")";
				}
				nCutSetLen=strRetCutSet.Length;
				if(nCutSetLen==0)
				{
					strRetCutSet=strEventInSet;
				}
				else
				{
					strRetCutSet=strRetCutSet+";"+strEventInSet;
				}
				p=i+1;
			}
			//处理最后一个事件
			nCutSetLen=sBaseCutSetStr.Length;
			// After the loop p sits just past the last ';', or at 0 when there was none, so a
			// string without ';' is mapped as a single token.
			strCurrEventCode=sBaseCutSetStr.Substring(p,nCutSetLen-p).Trim('(',')');
			if(m_htBotEventCodeNameTalbe.ContainsKey(strCurrEventCode))
			{
				strEventInSet=Convert.ToString(m_htBotEventCodeNameTalbe[strCurrEventCode]);
			}
			else
			{
				//假如没有发现则认为当前事件代码就是基本事件名字
				strEventInSet=strCurrEventCode;
			}
			nCutSetLen=strRetCutSet.Length;
			if(htCondensedTreeEvent.ContainsKey(strEventInSet))
			{
				//假如属于凝聚事件则打上大括号
				strEventInSet="{"+strEventInSet+"}";
			}
			if(sBaseCutSetStr.Substring(p).StartsWith("("))
			{
				//不发生的事件（状态1，写作"(代码)"）去掉括号查名字，再给名字加上括号
				strEventInSet="("+strEventInSet+")";
			}
			if(nCutSetLen==0)
			{
				strRetCutSet=strEventInSet;
			}
			else
			{
				strRetCutSet=strRetCutSet+";"+strEventInSet;
			}
			return strRetCutSet;
		}

		/// <summary>
		/// No break follows a match, so the probability comes from the last matching workspace; the
		/// result stays -1 when no workspace is active or named after the current tree.
		/// </summary>
		private double GetVirtualNodeProb(int nNodeIndex)
		{
			double retProb=-1;

			string currTreeName=ProjectInfo.Instance.m_sCurrActivedTreeName;
			foreach (WorkspaceForm wsForm in ProjectInfo.Instance.workspaceList)
			{
				if (wsForm.IsActivated || currTreeName==wsForm.Text)
				{
					retProb=wsForm.GetVirualNodeProbByIndex(nNodeIndex);
				}
			}

			return retProb;
		}

		/// <summary>
		/// Adds one probability per event that has one, in event order. Events without a value add
		/// nothing, so the list can be shorter than the input, which AnlyStaticTree uses to skip
		/// incomplete cut sets.
		/// </summary>
		private List<double> GetCutSetPropList(List<YtProcessNode> lsCutNodeSet)
		{
			List<double> dsSetList=new List<double>();
			int nSetCount=lsCutNodeSet.Count;
			int i=0;
			YtProcessNode ypnCurr=new YtProcessNode();
			Alrerel.Graph.Node circNode;
			string sProbStr="";
			int nProbStrLen=0;
			double dCurrProb=0;
			int nNodeType=-1;
			int nEventState=0;
			for(i=0;i<nSetCount;i++)
			{
				ypnCurr=lsCutNodeSet[i];
				// Node indexes of 10000 and above are virtual events, looked up at the index minus
				// 10000.
				if(ypnCurr.nNodeIndex<10000)//当前事件不是虚拟事件
				{
					circNode=this.GetFlowNodeByIndex(ypnCurr.nNodeIndex);
					nNodeType=Convert.ToInt32(circNode.Properties["EventType"].Value);
					nEventState=(int)ypnCurr.nState;
					// This branch is checked before nNodeType>1, so a subtree event uses the top
					// event probability of the workspace named by its node text instead of a Prob
					// property.
					if(nNodeType==(int)Constants.YtEventType.SONTREEEVENT)//子树事件取其树顶事件的概率
					{
						dCurrProb=pledit.FormToolUtils.FormUtils.GetWorkspaceByTreeName(circNode.Text).GetTopEventProbByBTVT(-1,false);
						// A top event that cannot be computed (-1) adds nothing, as an event without Prob.
						if(dCurrProb>0)
						{
							// State 1 takes the complement, so a top event probability of 0.3 adds
							// 0.7.
							dsSetList.Add(1==nEventState ? 1-dCurrProb : dCurrProb);
						}
					}
					else if(nNodeType>1)//普通底事件
					{
						// A missing or blank Prob leaves the event without a value.
						if(circNode.Properties["Prob"].Value!=null)
						{
							sProbStr=Convert.ToString(circNode.Properties["Prob"].Value);
							nProbStrLen=sProbStr.Length;
							if(nProbStrLen>0)
							{
								dCurrProb=Convert.ToDouble(circNode.Properties["Prob"].Value);

								//假如事件状态为1则取概率的补数
								if(1==nEventState)
								{
									dsSetList.Add(1-dCurrProb);
								}
								else
								{
									dsSetList.Add(dCurrProb);
								}
							}
						}
					}
					else if(1==nNodeType)//凝聚门事件
					{
						// With no entry for the node Index, the condensed gate adds no value.
						if(m_htCondensedEventNodeProbList.ContainsKey(circNode.Index))
						{
							dCurrProb=Convert.ToDouble(m_htCondensedEventNodeProbList[circNode.Index]);

							//假如事件状态为1则取概率的补数
							if(1==nEventState)
							{
								dsSetList.Add(1-dCurrProb);
							}
							else
							{
								dsSetList.Add(dCurrProb);
							}
						}
					}
				}
				else//虚拟事件
				{
					// The virtual probability is added as returned, including -1, and the event
					// state is not applied.
					dCurrProb=GetVirtualNodeProb(ypnCurr.nNodeIndex-10000);
					dsSetList.Add(dCurrProb);
				}
			}

			return dsSetList;
		}

		//分析静态属性图
		private void AnlyStaticTree()
		{
			int nCutSetCont=this.m_htMinCurSet.Count;
			YtAnlyProOneSet ypaCurrSetDetail=new YtAnlyProOneSet();
			List<YtAnlyProOneSet> lsCutSetDetailList=null;
			List<YtProcessNode> lsCurrSet=null;
			YtAnlyProLevelNodeSet ypnsCurrCutSetList;
			int nSetNodeCont=0;
			int i=0;
			int j=0;
			string strCutSetStr="";
			int nSetItemCount=0;
			int nProp=0;
			List<double> dsPropOneSetList=new List<double>();
			double dPropCurrTotal=0d;
			string sProbStr="";
			bool bIfMiddleCutSetList=false;
			TreeAnlyUtil taUtilTree=new TreeAnlyUtil();

			// With middle events the whole-level list is used; otherwise the level stored under
			// key 1 of m_htMinCurSet.
			if(this.m_bHaveMiddleEventInCutSet)
			{
				ypnsCurrCutSetList=this.m_apnsWholeLevelCutSetList;
			}
			else
			{
				ypnsCurrCutSetList=(YtAnlyProLevelNodeSet)m_htMinCurSet[1];
			}
			lsCutSetDetailList=ypnsCurrCutSetList.lsProcessCutSetList;

			YtCutSetData ypcdCurrOneCutSet;
			Hashtable htCondensedTreeEvent=new Hashtable();

			int nListCount=lsCutSetDetailList.Count;
			for(j=0;j<nListCount;j++)
			{
				// YtCutSetData is a struct, since fields are assigned on an unassigned local, so
				// each Add stores a copy. Resetting sProbStr stops a cut set without a full
				// probability from keeping the previous set's value.
				ypcdCurrOneCutSet.sProbStr="";
				ypaCurrSetDetail=lsCutSetDetailList[j];
				lsCurrSet=ypaCurrSetDetail.lsCutNodeSet;
				strCutSetStr="";
				dsPropOneSetList.Clear();
				nSetNodeCont=lsCurrSet.Count;
				strCutSetStr=taUtilTree.GetOneCutSetStr(lsCurrSet);
				
				// Both tables are refreshed from taUtilTree for every cut set and must be in place
				// before GetOriNameCutSetStr, which reads the code table through the field.
				m_htBotEventCodeNameTalbe=taUtilTree.GetBotEvemtCodeTable();
				htCondensedTreeEvent=taUtilTree.m_htCondensedTreeEventList;
				//将编码环境下的割集表达式还原为实际的名称表达式
				strCutSetStr=GetOriNameCutSetStr(strCutSetStr,htCondensedTreeEvent);
				ypcdCurrOneCutSet.sCutSetStr=strCutSetStr;

				if(0==m_nDataMode)
				{
					dsPropOneSetList=this.GetCutSetPropList(lsCurrSet);

					nSetItemCount=dsPropOneSetList.Count;
					// A probability is computed only when every event yielded a value; for example
					// 0.1, 0.5 and 0.2 give 0.01.
					if(nSetItemCount==nSetNodeCont && !bIfMiddleCutSetList)//所有事件都有概率时才计算
					{
						//计算当前割集出现的概率
						for(nProp=0;nProp<nSetItemCount;nProp++)
						{
							if(0==nProp)
							{
								dPropCurrTotal=dsPropOneSetList[0];
							}
							else
							{
								dPropCurrTotal=dPropCurrTotal*dsPropOneSetList[nProp];
							}
						}
						// Convert.ToString uses the current culture, so the decimal separator in
						// sProbStr follows it.
						sProbStr=Convert.ToString(dPropCurrTotal);
						ypcdCurrOneCutSet.sProbStr=sProbStr;
					}
				}
				this.m_ltAllCutsetDataList.Add(ypcdCurrOneCutSet);

				// Progress goes out after every 500th cut set, so a remainder below 500 gets no
				// progress line before completion.
				if((j+1)%500==0)
				{
					this.SendMsgToMainForm(AttrAnlyProcessForm.YT_ATTR_ANLY_ONE_CUTSET,j+1,j+1);
				}
			}
			this.SendMsgToMainForm(AttrAnlyProcessForm.YT_ATTR_ANLY_COMPLETE_MESSAGE,0,0);
		}

		//分析动态属性图
		private void AnlyDynTree()
		{
			//进行动态树的割集的分析，区别就是动态树有时序性，得到的割集
			//是割序列，而不是无序集合上的割集了，这些其余的操作和静态树
			//分析是一样的
			int nCountSet=this.m_htMinCurSet.Count;
			YtAnlyProOneSet ypaCurrSetDetail=new YtAnlyProOneSet();
			List<YtAnlyProOneSet> lsCutSetDetailList=null;
			List<YtProcessNode> lsCurrSet=null;
			YtAnlyProLevelNodeSet ypnsCurrCutSetList;
			int nSetNodeCont=0;
			int i=0;
			int j=0;
			int p=0;
			string strCutSetStr="";
			Hashtable dsPropOneSetList=new Hashtable();
			TreeAnlyUtil taUtilTree=new TreeAnlyUtil();
			
			// Always takes the level under key 1; m_bHaveMiddleEventInCutSet is not consulted
			// here.
			ypnsCurrCutSetList=(YtAnlyProLevelNodeSet)m_htMinCurSet[1];
			lsCutSetDetailList=ypnsCurrCutSetList.lsProcessCutSetList;
			int nListCount=lsCutSetDetailList.Count;
			int nOneCutSetCount=0;
			List<string> lsPerSortCutSetList=new List<string>();
			YtCutSetData ypcdCurrOneCutSet;
			List<string> lsSparePartMainPartList=new List<string>();
			lsSparePartMainPartList=this.GetSparePartMainPartList();
			YtCutSeqEventList ypcslCurrSeqEvent;
			string[] asCurrSeqStrArray;
			for(i=0;i<nListCount;i++)
			{
				ypaCurrSetDetail=lsCutSetDetailList[i];
				lsCurrSet=ypaCurrSetDetail.lsCutNodeSet;
				strCutSetStr="";
				dsPropOneSetList.Clear();
				nSetNodeCont=lsCurrSet.Count;
				strCutSetStr=taUtilTree.GetOneCutSetStr(lsCurrSet);
				dsPropOneSetList=taUtilTree.GetEventProbList(lsCurrSet);
				m_htBotEventCodeNameTalbe=taUtilTree.GetBotEvemtCodeTable();

				//由于一个静态的割集可能不是一个动态的割集，因此要切割成多个
				Hashtable htCondensedTreeEvent=new Hashtable();
				htCondensedTreeEvent=taUtilTree.m_htCondensedTreeEventList;

				//先进行格式转换
				ExpParser ePTemp=new ExpParser();
				// The parser gets the current code table and the "spare;main" pairs from
				// GetSparePartMainPartList before GetMinSeqCutSetListFromBinTree runs.
				ePTemp.SetEventCodeNameTable(m_htBotEventCodeNameTalbe);
				ePTemp.m_ltConvertedSparePartList=lsSparePartMainPartList;
				//由于静态割集未必是动态割集，因此需要分割，所以这里返回的是多个割序列
				lsPerSortCutSetList=ePTemp.GetMinSeqCutSetListFromBinTree(strCutSetStr);
				int nCurrCutSetCount=lsPerSortCutSetList.Count;
				string strCurrCutSetStr="";
				string strConElemOfCurrSet="";
				for(j=0;j<nCurrCutSetCount;j++)
				{
					// nOneCutSetCount counts sequences across all cut sets, so nOneCutSetCount-1
					// is the position this sequence takes in m_ltAllCutsetDataList and becomes its
					// nIndex.
					nOneCutSetCount+=1;
					strCurrCutSetStr=lsPerSortCutSetList[j];
					//将以编码为基本事件的割集转换为实际基本事件的割集形式。
					strConElemOfCurrSet=GetNormalizedCutSetStr(strCurrCutSetStr,htCondensedTreeEvent);
					ypcdCurrOneCutSet.sCutSetStr=strConElemOfCurrSet;
					ypcdCurrOneCutSet.sProbStr="";
					this.m_ltAllCutsetDataList.Add(ypcdCurrOneCutSet);

					string[] asSelectStrArray={"<"};
					// Splitting on '<' gives the events in sequence order, e.g. "A<B<C" gives A,
					// B, C; nCutSetIndex is left at -1.
					asCurrSeqStrArray=strCurrCutSetStr.Split(asSelectStrArray[0].ToCharArray());
					ypcslCurrSeqEvent.nIndex=nOneCutSetCount-1;
					ypcslCurrSeqEvent.asEventList=asCurrSeqStrArray;
					ypcslCurrSeqEvent.nCutSetIndex=-1;
					this.m_ltAllCutSetEventList.Add(ypcslCurrSeqEvent);
				}

				if(i%500==0)
				{
					this.SendMsgToMainForm(AttrAnlyProcessForm.YT_ATTR_ANLY_ONE_CUTSET,i+1,i+1);
				}
			}

			//在这里进行简化，对冗余的割序列进行删减
			this.SimplizeDynCutSetList();

			this.SendMsgToMainForm(AttrAnlyProcessForm.YT_ATTR_ANLY_COMPLETE_MESSAGE,0,0);
		}

		/// <summary>
		/// Adds one "spare;main" string per main part of each spare part that has more than one,
		/// e.g. S with M1 and M2 gives "S;M1" and "S;M2". Order follows Hashtable enumeration.
		/// </summary>
		private List<string> GetSparePartMainPartList()
		{
			List<string> ltSparePartMainPartlist=new List<string>();
			SparePartData spdCurrData=new SparePartData();
			Hashtable htMainPartList=new Hashtable();
			string sCurrMainPartDesp;
			int nMpCount=0;
			string sSpCode;
			foreach(string sSpCodeStr in m_htSparePartList.Keys)
			{
				sSpCode=sSpCodeStr;
				spdCurrData=(SparePartData)this.m_htSparePartList[sSpCodeStr];
				htMainPartList=spdCurrData.htMainPartList;
				nMpCount=htMainPartList.Count;
				if(nMpCount>1)
				{
					foreach(string mpCode in htMainPartList.Keys)
					{
						sCurrMainPartDesp=sSpCode+";"+mpCode;
						ltSparePartMainPartlist.Add(sCurrMainPartDesp);
					}
				}
			}

			return ltSparePartMainPartlist;
		}

		//判断两个序列是否存在冗余
		private bool IfRedundentSeqList(string[] asFirstEventArray,string[] asSecondEventArray)
		{
			bool bRet=false;

			// The same array instance counts as redundant with itself.
			if(asFirstEventArray==asSecondEventArray)
			{
				bRet=true;
			}
			else
			{
				int nFirstArrayLen=asFirstEventArray.Length;
				int nSecondArrayLen=asSecondEventArray.Length;
				//第二个序列比第一个短时不可能冗余
				if(nSecondArrayLen>=nFirstArrayLen)
				{
					int n1=0;
					int m2=0;
					int nSeekNext=0;

					string sCurrEventInFirstSeq;
					string sCurrEventInSecondSeq;
					bool bFoundEvent=false;
					// Tests whether the first sequence occurs in order within the second, each
					// event searched from where the previous one matched. ["A","B"] is found in
					// ["A","C","B"] but not in ["B","A"].
					for(n1=0;n1<nFirstArrayLen;n1++)
					{
						sCurrEventInFirstSeq=asFirstEventArray[n1];
						bFoundEvent=false;
						for(m2=nSeekNext;m2<nSecondArrayLen;m2++)
						{
							sCurrEventInSecondSeq=asSecondEventArray[m2];
							if(sCurrEventInFirstSeq==sCurrEventInSecondSeq)
							{
								nSeekNext=m2;
								bFoundEvent=true;
								break;
							}
						}
						if(!bFoundEvent)
						{
							break;
						}
					}
					// n1 reaches the length only when no event was missing, so an empty first
					// array counts as contained.
					if(n1==nFirstArrayLen)
					{
						bRet=true;
					}
				}
			}
			
			return bRet;
		}

		//从当前的割集序号列表中查找指定割集的重复割集列表
		private List<int> GetRedundentSeqListBySpecList(YtCutSeqEventList cslCurrData,int nIndex)
		{
			// Collects, in ascending order, the positions of every other entry that contains the
			// given sequence in order. Equal sequences match too, so the entry processed first
			// removes its duplicate.
			List<int> nsRetCutSetIndexList=new List<int>();

			string[] asCurrEventArray=cslCurrData.asEventList;
			int n=0;
			YtCutSeqEventList cslSeqData;

			int nIndexListLen=this.m_ltAllCutSetEventList.Count;
			bool bIfRedundent=false;
			for(n=0;n<nIndexListLen;n++)
			{
				if(n!=nIndex)
				{
					cslSeqData=(YtCutSeqEventList)this.m_ltAllCutSetEventList[n];
					
					bIfRedundent=IfRedundentSeqList(asCurrEventArray,cslSeqData.asEventList);
					
					if(bIfRedundent)
					{
						nsRetCutSetIndexList.Add(n);
					}
				}
			}

			return nsRetCutSetIndexList;
		}

		//从当前的割集序号列表中查找指定割集的重复割集列表并删除重复项
		private int SimplizeWholeSetBySpecList(YtCutSeqEventList cslData,int nIndex)
		{
			int nRet=0;
			bool bHaveNext=true;
			// Each pass prunes against one entry, then moves to the next surviving entry. Every
			// entry still present when reached serves once as the shorter sequence, in nIndex
			// order.
			while(bHaveNext)
			{
			bHaveNext=false;

			List<int> nsRedundentList=null;
			nsRedundentList=this.GetRedundentSeqListBySpecList(cslData,nIndex);

			int nRedundentCount=nsRedundentList.Count;
			int i=0;
			int nCutSetIndex=0;
			YtCutSeqEventList cslCurrCutSetList;
            // Removal runs from the highest position down, so the remaining collected positions
            // stay valid.
            for (i = nRedundentCount-1; i >= 0; i--)
			{
				nCutSetIndex=(int)nsRedundentList[i];
                this.m_ltAllCutSetEventList.RemoveAt(nCutSetIndex);
			}

			// Continues with the first surviving entry whose nIndex is greater, in the next pass
			// of the enclosing loop.
			int nIndexListLen=this.m_ltAllCutSetEventList.Count;
			for(i=0;i<nIndexListLen;i++)
			{
				cslCurrCutSetList=(YtCutSeqEventList)this.m_ltAllCutSetEventList[i];
				if(cslCurrCutSetList.nIndex>cslData.nIndex)
				{
					cslData=cslCurrCutSetList;
					nIndex=i;
					bHaveNext=true;
					break;
				}
			}
			}

			return nRet;
		}
		//针对割集序列列表进行简化
		private int SimplizeDynCutSetList()
		{
			int nRet=0;

			int i=0;
			int nIndex=0;
			List<YtCutSetData> ltRemainCutsetDataList=new List<YtCutSetData>();
			// Indexing [0] needs at least one sequence; on an empty list it throws.
			YtCutSeqEventList cslCurrCutSet=(YtCutSeqEventList)this.m_ltAllCutSetEventList[0];
			this.SimplizeWholeSetBySpecList(cslCurrCutSet,0);

			int nListLen=this.m_ltAllCutSetEventList.Count;
			// Rebuilds the results from the surviving nIndex values in order; if sequences 0 to 3
			// remain except 2, data entries 0, 1 and 3 are kept.
			for(i=0;i<nListLen;i++)
			{
				cslCurrCutSet=(YtCutSeqEventList)this.m_ltAllCutSetEventList[i];
				nIndex=cslCurrCutSet.nIndex;
				ltRemainCutsetDataList.Add(this.m_ltAllCutsetDataList[nIndex]);
			}

			this.m_ltAllCutsetDataList.Clear();
			this.m_ltAllCutsetDataList=ltRemainCutsetDataList;

			return nRet;
		}

		/// <summary>
		/// Unlike GetVirtualNodeProb this stops at the first workspace that is active or named
		/// after the current tree, and returns null when none matches.
		/// </summary>
		private Alrerel.Graph.Node GetFlowNodeByIndex(int nNodeIndex)
		{
			Alrerel.Graph.Node retNode=null;

			string currTreeName=ProjectInfo.Instance.m_sCurrActivedTreeName;
			foreach (WorkspaceForm wsForm in ProjectInfo.Instance.workspaceList)
			{
				if (wsForm.IsActivated || currTreeName==wsForm.Text)
				{
					retNode=wsForm.WorkspaceCaseFlow.Nodes[nNodeIndex];
                    break;
				}
			}

			return retNode;
		}

		/// <summary>
		/// Braces are added only where the name is bounded by the string ends, ';' or '&lt;'. With
		/// G condensed, "A&lt;G;GB" becomes "A&lt;{G};GB", because GB runs on past the match.
		/// </summary>
		private string GetNormalizedCutSetStr(string sCutStrStr,Hashtable htCondensedEventList)
		{
			//只有以分隔符为界的完整事件名才认为是凝聚事件，并用{}括起来
			string sRetStr=sCutStrStr;
			int nOverride=0;
			int nSearchIndex=0;
			nSearchIndex=sCutStrStr.Length;
			// Each name is applied in turn to the string already changed by earlier names.
			foreach(string sCondsedEvent in htCondensedEventList.Keys)
			{
				nSearchIndex=sRetStr.IndexOf(sCondsedEvent);
				nOverride=sCondsedEvent.Length;
				while(nSearchIndex>=0)
				{
					int nStrLen=sRetStr.Length;
					if(0==nSearchIndex)
					{
						if(nOverride<nStrLen)
						{
							if(';'==sRetStr[nOverride] || '<'==sRetStr[nOverride])
							{
								sRetStr="{"+sCondsedEvent+"}"+sRetStr.Substring(nOverride,nStrLen-nOverride);
							}
						}
						else
						{
							sRetStr="{"+sRetStr+"}";
						}
					}
					else if(nSearchIndex==(nStrLen-nOverride))//搜索到的点在末尾
					{
						if(';'==sRetStr[nSearchIndex-1]||'<'==sRetStr[nSearchIndex-1])
						{
							sRetStr=sRetStr.Substring(0,nSearchIndex)+"{"+sCondsedEvent+"}";
						}
					}
					else//搜索到的点位于中间
					{
						if(';'==sRetStr[nSearchIndex-1]||'<'==sRetStr[nSearchIndex-1])
						{
							if(';'==sRetStr[nSearchIndex+nOverride]||'<'==sRetStr[nSearchIndex+nOverride])
							{
								sRetStr=sRetStr.Substring(0,nSearchIndex)+"{"+sCondsedEvent+"}"+sRetStr.Substring(nSearchIndex+nOverride,nStrLen-nSearchIndex-nOverride);
							}
						}
					}
					// The next search starts just past the old match position, which after
					// wrapping lands inside the braces; a name found there follows '{' and is left
					// alone.
					nSearchIndex=sRetStr.IndexOf(sCondsedEvent,nSearchIndex+nOverride);
				}
			}
			return sRetStr;
		}

		#endregion
		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Designer components are released only on an explicit Dispose; the base form is
			// disposed in either case.
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.txInfo = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// txInfo
			// 
			this.txInfo.Location = new System.Drawing.Point(12, 25);
			this.txInfo.Multiline = true;
			this.txInfo.Name = "txInfo";
			this.txInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txInfo.Size = new System.Drawing.Size(375, 237);
			this.txInfo.TabIndex = 2;
			// 
			// AttrAnlyProcessForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(403, 302);
			this.ControlBox = false;
			this.Controls.Add(this.txInfo);
			this.Name = "AttrAnlyProcessForm";
			// 
			// 重用的标识
			// 
			this.Text = "CutSetAnlyProcess";
			this.Load += new System.EventHandler(this.AttrAnlyProcessForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
