/*
 * Works out, for one simulation step, which events of the fault tree drawn in WorkspaceCaseFlow
 * have happened and when. It also reads the tree's base-event data and spare-part layout, and adds
 * event and functional-dependency gate nodes. GetTopEnventState first clears the shared state and
 * time caches and stores m_dTimePoint. It then records each FUNCREL6 gate's trigger and
 * dependents, and works out trigger states through GetSpecEventState, which sets m_ndTargetNode.
 * After clearing that target, it starts PassThroughOneLevelNode from the leaf events. That method
 * climbs gate by gate with the dynamic or static gate evaluator until a root or the target is
 * reached. The spare-part scan and NormalizeCurrFlowGraph/RetrunToOriginCurrFlowGraph draw and
 * clear the auxiliary flow when an alike transfer gate exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Alrerel.Graph;
using pledit.Flow;
using pledit.CaseObjects;

namespace pledit.CaseForm
{
	public partial class WorkspaceForm : DockContent
	{
		/// <summary>
		/// 根据当前的求解方式(静态还是动态树)，计算此节点的详细状态。
		/// </summary>
		/// <param name="htEventNodeList">原始事件列表
		/// 但是在功能相关门中，会有两个事件的情况存在。
		/// 比如动态树中，仅且仅有一个事件，则返回。
		/// 如果有多个，则调用转接门，寻根。
		/// </param>
		/// <param name="htEventState">主树中事件状态列表</param>
		/// <param name="htSharedPartList">所有共享部件列表</param>
		/// <param name="dGateHappenTime">静态树中返回用</param>
		/// <returns></returns>
		private int PassThroughOneLevelNode(Hashtable htEventNodeList, Hashtable htEventState,Hashtable htEventHappenTime,Hashtable htSharedPartList,
			ref double dGateHappenTime)
		{
			// -1 stands for "not decided"; with an empty frontier it is returned unchanged.
			int nStateValue = -1;
			int nCurrStateValue=-1;
			int nEventType=-1;
			Node ndCurrEventNode = null;
			int nLinkCount = 0;
			Node.LinksCollection lksNodeInLinkList= null;
			
			Link lk = null;

			int nCurrAnceNodeIndex=-1;
			Node ndCurrAnceNode = null;
			string sNodeName = "";
			int nIndex = 0;
			Hashtable htNextEventNodeList = new Hashtable();
			Link lkCurr=null;
			int nGateType;
			bool bThroughGoahead = false;
			int nTotalEvents=0;
			// Each call handles one frontier, keyed by index. Resolved gates put the event above
			// them into the next frontier, and unresolved entries are carried over unchanged.
			// Example: leaves A and B under gate G under top event T. In round one both evaluate
			// G, and the next frontier is {G.Index: T}. In round two T has no in-link and is
			// Nodes[0], so its cached state is returned.
			foreach(int nEventIndex in htEventNodeList.Keys)
			{
				ndCurrEventNode = (Node)htEventNodeList[nEventIndex];
				sNodeName = ndCurrEventNode.Text;

				bThroughGoahead = false;
                // m_ndTargetNode is set by GetSpecEventState; when it is set, only nodes below the
                // target go on.
                if(this.m_ndTargetNode != null)
                {
					if(this.m_ndTargetNode.Index == ndCurrEventNode.Index)
					{
						// Reaching the target node stops this round. The remaining entries of the
						// round are not visited; the target's state, cached under its name by its
						// gate, is read as the root's is below.
						if(m_htEventStateList.ContainsKey(sNodeName))
						{
							nCurrStateValue = Convert.ToInt16(m_htEventStateList[sNodeName]);
						}
						break;
					}
					// Membership is judged by following first in-links upward, including across
					// same-name transfer targets.
					bThroughGoahead = this.IfPostOfSpecNode(ndCurrEventNode,this.m_ndTargetNode);
					
				}
				else if (ndCurrEventNode.InLinks.Count == 0)
				{
					// The top event has no in-link: it goes on to the root branch below.
					bThroughGoahead = true;
				}
				else
				{
					// Events whose first parent is a functional-dependency gate are skipped here,
					// because they are dependents rather than inputs of the main tree.
					lkCurr = ndCurrEventNode.InLinks[0];
					ndCurrAnceNode = lkCurr.Org;
					nGateType = Convert.ToInt32(ndCurrAnceNode.Properties["GateType"].Value);
					if(nGateType != ((int)Constants.YtGateType.FUNCREL6))
					{
						bThroughGoahead = true;
					}

				}

				// bThroughGoahead is reset for each entry, so a skipped entry never reuses an
				// earlier decision.
				if(bThroughGoahead)
				{
					lksNodeInLinkList = ndCurrEventNode.InLinks;
					nLinkCount = lksNodeInLinkList.Count;
					if(nLinkCount>0)
					{
						// Only the first in-link is used, so each event is treated as hanging
						// under exactly one gate.
						lk = lksNodeInLinkList[0];
						ndCurrAnceNode = lk.Org;
						nCurrAnceNodeIndex = ndCurrAnceNode.Index;
						// Both evaluators take the gate's index and write the gate's happen time
						// into dGateHappenTime. This ref value is shared by every round, so the
						// caller sees the time from the last evaluation.
						if(this.m_bDynTree)
						{
							nCurrStateValue = GetSpeGateNodeStateInDynTree(nCurrAnceNodeIndex,htEventState,htEventHappenTime,htSharedPartList,
								ref dGateHappenTime);
							
						}
						else
						{
							nCurrStateValue = GetSpeGateNodeStateInStaTree(nCurrAnceNodeIndex,htEventState,htEventHappenTime,htSharedPartList,
								ref dGateHappenTime);
						}

						// The entry is re-added under its own event index, so it is evaluated
						// again next round.
						if(nCurrStateValue<0)
						{
							//老祖有两个以上
							//故把当前节点放入记录列表，等待后续轮循处理
							if(!htNextEventNodeList.ContainsKey(nEventIndex))
							{
								htNextEventNodeList.Add(nEventIndex,ndCurrEventNode);
							}
						}
						else
						{
							// The gate is decided, so the climb moves to the event the gate hangs
							// from.
							lksNodeInLinkList = ndCurrAnceNode.InLinks;
							nLinkCount = lksNodeInLinkList.Count;
							if(nLinkCount>0)
							{
								lk = lksNodeInLinkList[0];
								ndCurrEventNode = lk.Org;
								nCurrAnceNodeIndex = ndCurrAnceNode.Index;
								// The next entry is keyed by the gate's index, not the event's, so
								// several inputs of one gate collapse into a single entry.
								if(!htNextEventNodeList.ContainsKey(nCurrAnceNodeIndex))
								{
									htNextEventNodeList.Add(nCurrAnceNodeIndex,ndCurrEventNode);
								}
							}

						}
					}
					else
					{
						// A node with no in-link is a root. Its state comes from the cached state
						// list by name, and the round stops at the top event (node 0). A free-standing
						// transfer target hands its state on by name instead: its transfer events go up
						// from here to the gates they hang under.
						if(m_htEventStateList.ContainsKey(sNodeName))
						{
							// Nodes[0] is taken to be the top event; reaching it ends the round
							// with its cached state.
							if(ndCurrEventNode == this.WorkspaceCaseFlow.Nodes[0])
							{
								nCurrStateValue = Convert.ToInt16(m_htEventStateList[sNodeName]);
								break;
							}
							// Only same-named copies that have a parent are queued, so the climb
							// continues above each place the transfer is used.
							foreach(Node ndTransitEvent in GetNodeListWithSameName(sNodeName))
							{
								if(ndTransitEvent.InLinks.Count>0 && !htNextEventNodeList.ContainsKey(ndTransitEvent.Index))
								{
									htNextEventNodeList.Add(ndTransitEvent.Index,ndTransitEvent);
								}
							}
						}
					}
				}
			}
			// Recursion goes on while any round yields new entries. Otherwise the result is
			// nCurrStateValue, the value from the last entry evaluated in this round.
			nTotalEvents = htNextEventNodeList.Count;
			if(nTotalEvents > 0)
			{
				nStateValue = PassThroughOneLevelNode(htNextEventNodeList,htEventState,htEventHappenTime,htSharedPartList,ref dGateHappenTime);
			}
			else
			{
				nStateValue = nCurrStateValue;
			}

            
			return nStateValue;
		}


		/// <summary>
		/// 得到顶事件状态。
		/// </summary>
		/// <param name="htEventState"></param>
		/// <param name="htEventHappenTime"></param>
		/// <param name="htSharedPartList"></param>
		/// <param name="dTimePoint"></param>
		/// <param name="dTopHappenTime"></param>
		/// <returns></returns>
		public int GetTopEnventState(Hashtable htEventState,Hashtable htEventHappenTime,Hashtable htSharedPartList,
			double dTimePoint, ref double dTopHappenTime)
		{
			int nTopStateValue = -1;
			int nIts=0;
			
			int nCurrNodeType=-1;
			int nEventType=-1;
			Hashtable htBrotherSubtree = new Hashtable();
			Hashtable htFuncRelGateEvents = new Hashtable();
			Hashtable htGateNodeList=new Hashtable();
			int nSingleChildTransitionCount = 0;

			// m_dTimePoint is later used by PassthroughAllNodesForSparePart to turn probabilities
			// into rates.
			m_dTimePoint = dTimePoint;
			
			// The three caches are cleared so that states and times from an earlier time point are
			// not read back in this pass.
			this.m_htEventStateList.Clear();
			this.m_htEventHappenTimeList.Clear();
			m_htConTriggerEventHappenTimeList.Clear();

			// This must run before GetFunRelGateTriggerEventState, which walks the trigger table
			// filled here.
			GetFdepEventList();
			//功能相关门触发事件。要么是顶事件、要么是中间过渡事件，但应该不会是底事件
			GetFunRelGateTriggerEventState(htEventState,htEventHappenTime,htSharedPartList);
			// Trigger evaluation leaves m_ndTargetNode set through GetSpecEventState; clearing it
			// lets the main pass climb all the way to the root.
			m_ndTargetNode = null;

			nCurrNodeType = -1;
			nEventType = -1;
			nIts = this.WorkspaceCaseFlow.Nodes.Count;
			Node ndCurr;
			int nCurrIndex;

			// Bottom, idle and house events form the first frontier. They are keyed by node index,
			// so same-named copies each start their own climb.
			for (int i = 0; i < nIts; i++) 
			{
				ndCurr = this.WorkspaceCaseFlow.Nodes[i];
				if(ndCurr.Properties["NodeType"].Value != null)
				{
					nCurrNodeType=Convert.ToInt32(ndCurr.Properties["NodeType"].Value);

					if(nCurrNodeType == ((int)Constants.YtNodeType.EVENTNODE))
					{
						nEventType=Convert.ToInt32(ndCurr.Properties["EventType"].Value);
						if(nEventType == ((int)Constants.YtEventType.BOTTOMEVENT) || 
							nEventType == ((int)Constants.YtEventType.IDLEEVENT)||
							nEventType == ((int)Constants.YtEventType.HOUSEEVENT))
						{
							string sCurrNodeName = ndCurr.Text;
							nCurrIndex = ndCurr.Index;
							if(!htGateNodeList.ContainsKey(nCurrIndex))
							{
								htGateNodeList.Add(nCurrIndex,ndCurr);
							}
					
						}
					}
				}
			}



			// dTopHappenTime receives the last gate time written during the climb.
			nTopStateValue = PassThroughOneLevelNode(htGateNodeList,htEventState,htEventHappenTime,htSharedPartList,ref dTopHappenTime);
			return nTopStateValue;

		}

		/// <summary>
		/// 得到当前故障树中底事件、房事件的数据列表。
		/// </summary>
		/// <returns></returns>

		public ArrayList GetCurrFtaBaseEventArray()
		{
			// Events are collected once per name; later copies are skipped through htCollections.
			ArrayList arlResults = new ArrayList();
			int nNodeType=-1;
			int nEventType=-1;
			string sDormProb = "";
			int nLength = 0;
			Hashtable htCollections = new Hashtable();
			string sEventFullName;
			Link lk1,lk2;
			Node ndCurr = null;
			int nGateType=-1;
			string sCurrGateType = "";
			int nTriggType = 0;
			foreach(Node nd in WorkspaceCaseFlow.Nodes)
			{
				// A fresh record is made for each node, so fields not set below keep the
				// BaseEvenData defaults.
				BaseEvenData baseEvent = new BaseEvenData();
				if(nd.Properties["NodeType"].Value != null)
				{
					nNodeType=Convert.ToInt32(nd.Properties["NodeType"].Value);
					if(nNodeType == ((int)Constants.YtNodeType.EVENTNODE))
					{
						sEventFullName = nd.Text;
						nTriggType = Convert.ToInt16(nd.Properties["DistributeFun"].Value);
						nEventType=Convert.ToInt32((nd.Properties["EventType"]).Value);
						if(nEventType == ((int)Constants.YtEventType.BOTTOMEVENT) ||  nEventType == ((int)Constants.YtEventType.IDLEEVENT))
						{
							if(!htCollections.ContainsKey(sEventFullName))
							{
                                baseEvent.sWholeName = sEventFullName;
								// Mode 0 reads Prob. Otherwise DistributeFun picks the fields: 0
								// reads Lamda, and 1 reads LifeAverage and LifeFangCha plus
								// optional dormant values.
								if (this.m_nDataMode == 0)
								{
									baseEvent.dProb = Convert.ToDouble((nd.Properties["Prob"]).Value);
								}
								else
								{
									if (nTriggType == 0)
									{
										baseEvent.dLamda = Convert.ToDouble((nd.Properties["Lamda"]).Value);
									}
									else if (nTriggType == 1)
									{
										baseEvent.dLifeAverage = Convert.ToDouble((nd.Properties["LifeAverage"]).Value);
										baseEvent.dLifeFangCha = Convert.ToDouble((nd.Properties["LifeFangCha"]).Value);
										if (nd.Properties["DormLifeAverage"] != null)
										{
											sDormProb = Convert.ToString((nd.Properties["DormLifeAverage"]).Value);
											nLength = sDormProb.Length;
											if (nLength > 0)
											{
												baseEvent.dDormLifeAverage = Convert.ToDouble(sDormProb);
											}
										}
										if (nd.Properties["DormLifeFangCha"] != null)
										{
											sDormProb = Convert.ToString((nd.Properties["DormLifeFangCha"]).Value);
											nLength = sDormProb.Length;
											if (nLength > 0)
											{
												baseEvent.dDormLifeFangCha = Convert.ToDouble(sDormProb);
											}
										}
									}
								}
								// Set to 0.0 here and overwritten below only when a dormant value
								// is present.
								baseEvent.dDormProb = 0.0;
								baseEvent.nDistributeFun = nTriggType;

								// Every bottom or idle event is expected to have a parent node
								// with a GateType property.
								lk2 = nd.InLinks[0];
								ndCurr = lk2.Org;
								sCurrGateType = Convert.ToString((ndCurr.Properties["GateType"]).Value);
								nGateType = Convert.ToInt16(sCurrGateType);
								
								if(nGateType == ((int)Constants.YtGateType.LOG4) ||  nGateType == ((int)Constants.YtGateType.LOG5))
								{
								    lk1 = ndCurr.OutLinks[0];
									// The event is the first output of a LOG4/LOG5 gate, and it is
									// flagged by the marker value -100 in dLamda. It carries its
									// 触发概率 in dProb in every data mode (SetEventRates).
									if(lk1 == lk2)
									{
										baseEvent.dLamda = -100;
										baseEvent.dProb = Convert.ToDouble((nd.Properties["Prob"]).Value);
									}
								}


								// The property read depends on the mode, DormProb in mode 0 and
								// DormLamda otherwise, but the value lands in dDormProb either
								// way.
								if((nd.Properties[this.m_nDataMode == 0 ? "DormProb" : "DormLamda"]).Value != null)
								{
									sDormProb = Convert.ToString((nd.Properties[this.m_nDataMode == 0 ? "DormProb" : "DormLamda"]).Value);
									nLength = sDormProb.Length;
									if(nLength > 0)
									{
										baseEvent.dDormProb = Convert.ToDouble(sDormProb);
									}
								}

								arlResults.Add(baseEvent);
								htCollections.Add(sEventFullName,1);
							}

						}
						else if(nEventType == ((int)Constants.YtEventType.HOUSEEVENT))
						{
							// House events carry dProb 0.0 and the marker dLamda -1.0, with no
							// rate data read.
							if(!htCollections.ContainsKey(sEventFullName))
							{
								baseEvent.sWholeName = sEventFullName;
								baseEvent.dProb = 0.0;
								baseEvent.dDormProb = 0.0;
								baseEvent.dLamda = -1.0;
								
								arlResults.Add(baseEvent);
								htCollections.Add(sEventFullName,1);
							}
						}
					}
				}
			}

			return arlResults;
				
		}

		/// <summary>
		/// 鼠标右键快捷菜单
		/// 在事件节点下添加底、中间、房事件等。
		/// 添加图形
		/// 主树、过渡树也是有底、中间、房事件之分。
		/// 最重要的是，一次为了统一数据结构，是可以添加中间、房底事件的。
		/// </summary>
		/// <param name="ebdEvent">需要添加的事件的数据</param>
		public void CreateWspEventNode(YtEventBaseData ebdEvent)
		{
			// The first selected node, if any, is the parent; without a selection the new event
			// becomes a level-0 root at the top centre.
			bool bSelectFlag = false;
			Point ptLocation = new Point(300,300);
			Node ndCurrNode = new Node();
			Node ndNewNode = new Node();
			bool bHaveSameName = false;
			
			int nCurrNodeType=-1;
			foreach(Node nd in workspaceCaseFlow.Nodes)
			{
				if(nd.Selected)
				{
					ndCurrNode = nd;
					bSelectFlag = true;
					break;
				}
			}

			// Event names are unique in the drawing; a repeated name is turned away with a message
			// in both branches.
			bHaveSameName = IfHaveNodeWithSameName(ebdEvent.sFullEventName);
			
			if(bSelectFlag && !bHaveSameName)
			{
				Link lkn=new Link();
				int nArrowStyle=0;
				int nEventType=-1;
				//创建Link
				nArrowStyle = ((int)ndCurrNode.Shape.Style);
				//1.对连接线添加相关属性
				int nCurrLevel = Convert.ToInt32(ndCurrNode.Properties["Level"].Value);
				// Level is read from the selected node before any step-up to a parent event, so
				// the new node gets that level plus one.
				int nCurrBroQty = -1;

				// The link has no arrowhead, cannot be selected, and uses the form's
				// m_lsLinkStyle.
				lkn.ArrowDst.Style = ArrowStyle.NoArrow;
				lkn.Line.Style = m_lsLinkStyle;
				lkn.Selectable = false;
				if(ndCurrNode.Properties["EventType"].Value != null)
				{
					nEventType=Convert.ToInt32(ndCurrNode.Properties["EventType"].Value);
				}
				// Bottom and idle events cannot have children, so the method returns without
				// changes.
				if((nEventType == ((int)Constants.YtEventType.BOTTOMEVENT)) ||  (nEventType == ((int)Constants.YtEventType.IDLEEVENT)))
				{
					System.Windows.Forms.MessageBox.Show("当前事件为底事件，不能在其下面添加任何事件！");
					return;
				}

				int nFuncRelGateCount = 0;
				if(ndCurrNode.Properties["NodeType"].Value != null)
				{
					nCurrNodeType=Convert.ToInt32(ndCurrNode.Properties["NodeType"].Value);
					// A selected gate is swapped for the event above it, so the new node is placed
					// under that event's gate.
					if(nCurrNodeType == ((int)Constants.YtNodeType.GATENODE))
					{
						Link lk = ndCurrNode.InLinks[0];
						ndCurrNode = lk.Org;
					}
				}
				//1.找同层节点，得到兄节点数；2.排列；3.对当前节点添加门
				nCurrBroQty = GetOldBrotherCount(ndCurrNode);
	
				int nWidth=workspaceCaseFlow.Width;
				int nHeight=workspaceCaseFlow.Height;
				
				int nFirstBroCenterX,nFirstBroTopY,nHeadXPos, nTailXPos,nTotalWidth,nNodeHeight;
				nFirstBroTopY = nNodeHeight = nHeadXPos =nTailXPos=nTotalWidth = 0;
				nFirstBroCenterX = nWidth/(Constants.YT_EVENT_NODE_WIDTH+Constants.YT_BROTHER_EVENT_GAP);
				
				PointF ptFirstBroCenterLoc = ndCurrNode.Location;
				int nFirstBroCenterLocX = Convert.ToInt32(ptFirstBroCenterLoc.X);
				int nFirstBroCenterLocY = Convert.ToInt32(ptFirstBroCenterLoc.Y);
				RectangleF nFirsBroArea = ndCurrNode.Rect;
				int nFirstBroCenterH = Convert.ToInt32(nFirsBroArea.Height);
								
				// X comes from re-laying out the existing children, and Y from the parent's
				// position.
				ptLocation.X= AutoOrgnizeSonEventsForAppend(ndCurrNode, Constants.YtEventType.BOTTOMEVENT);
				
				ptLocation.Y=GetLocYForNewNode(ndCurrNode);

				// GetGateNodeForSpecNode returns the gate and reports a count through
				// nFuncRelGateCount. The node is only created and linked when that count is
				// exactly 1.
				Node ndGateNode = GetGateNodeForSpecNode(ndCurrNode,ref nFuncRelGateCount);
				//仅允许添加一个功能相关门
				int nGateTypeTemp = nFuncRelGateCount;
				if(nGateTypeTemp == 1)
				{
					ndNewNode=pledit.CaseObjects.CaseNodes.CreateWspEventNode(workspaceCaseFlow, nCurrLevel+1, ptLocation,ebdEvent
						);
					workspaceCaseFlow.AddLink(lkn,ndGateNode,ndNewNode);

				}







			}
			else
			{
				if(!bHaveSameName)
				{
					// A root is placed at half the canvas width, 50 pixels from the top.
					int nFormWidth=workspaceCaseFlow.Width;
					int nFormHeight=workspaceCaseFlow.Height;
					ptLocation.X=nFormWidth/2;
					ptLocation.Y=50;
					ndNewNode=pledit.CaseObjects.CaseNodes.CreateWspEventNode(workspaceCaseFlow, 0, ptLocation,ebdEvent
						);

				}
				else
				{
					System.Windows.Forms.MessageBox.Show("存在同名称事件，\r\n如果确认是同一事件，\r\n请使用《复制》、《粘贴》功能实现相同事件的添加！");
				}
			}

		}

		/// <summary>
		/// 根据名称，得到部件对应的主名称列表
		/// 如果不共享，则只含本身的名称
		/// </summary>
		/// <param name="sSparePartName"></param>
		/// <returns></returns>
		
		private List<string> GetMainPartList(string sSparePartName)
		{
			List<string> aryMainsNames = new List<string>();

			return aryMainsNames;
		}
		/// <summary>
		/// 优化过的事件发生时间列表。
		/// </summary>
		/// <param name="htEventHappenTime"></param>
		/// <param name="sEventName"></param>
		/// <returns></returns>
		private double GetSpecEventHappenTime(Hashtable htEventHappenTime,string sEventName)
		{
			// The caller's table is searched first, then the cached m_htEventHappenTimeList, and
			// 0.0 is returned if neither has the name.
			double dHappenTime = 0.0;
			if(htEventHappenTime.ContainsKey(sEventName))
			{
				dHappenTime = Convert.ToDouble(htEventHappenTime[sEventName]);
			}
			else if(m_htEventHappenTimeList.ContainsKey(sEventName))
			{
				dHappenTime = Convert.ToDouble(m_htEventHappenTimeList[sEventName]);
			}
			
			return dHappenTime;
		}
		/// <summary>
		/// 锁定共享部件，通过当前的逻辑树的结构，报告出各共享部件的情况。
		/// </summary>
		
		private Hashtable PassthroughAllNodesForSparePart()
		{
			int nNodeType=-1;
			int nEventType=-1;
			int nGateType=-1;
			Link lk, lkPre;
			Node ndAnce;
			string sPartName;
			Node.LinksCollection lkCol;
			SparePartData spd;
			// Keys are spare part names. Each SparePartData holds htMainPartList, which maps main
			// part names to the gate type they were found under.
			Hashtable htSparsPartList = new Hashtable();
			Hashtable htMainList = new Hashtable();
			
			
			Node ndCurrHandle;
			string sSrcName, sSer;
			Link lkCurr,lkNext;
			
			int nDoSum;
			int nT;
			Node ndSrc,ndNext;
			string sNext;
			
			double dEleProb=0.0;
			double dEleDormProb=0.0;
			
			double dLamda = 0;
			double dDormLamda =0;

			// Only leaf events whose first parent is a LOG7/LOG8 or LOG9/LOG10/LOG11 gate add
			// entries.
			foreach(Node nd in this.WorkspaceCaseFlow.Nodes)
			{
				if(nd.Properties["NodeType"].Value != null)
				{
					nNodeType=Convert.ToInt32(nd.Properties["NodeType"].Value);
					if(nNodeType == ((int)Constants.YtNodeType.EVENTNODE))
					{
						nEventType = Convert.ToInt32(nd.Properties["EventType"].Value);
						if(nEventType == ((int)Constants.YtEventType.IDLEEVENT) || nEventType == ((int)Constants.YtEventType.BOTTOMEVENT) ||
							nEventType == ((int)Constants.YtEventType.HOUSEEVENT))
						{
							
							lk = nd.InLinks[0];
							ndAnce = lk.Org;
							nNodeType = Convert.ToInt32(ndAnce.Properties["NodeType"].Value);
							if(nNodeType == ((int)Constants.YtNodeType.GATENODE))
							{
								nGateType = Convert.ToInt32(ndAnce.Properties["GateType"].Value);
								//门的双输出的情况下
								if(nGateType == ((int)Constants.YtGateType.LOG7) || nGateType == ((int)Constants.YtGateType.LOG8))
								{
									lkCol = ndAnce.OutLinks;
									
									lkPre = lkCol[0];
									// The gate's first output is the main part, so an event on
									// that link is never recorded as a spare.
									if(lkPre != lk)
									{
										sPartName = nd.Text;
										// SparePartData is a struct (its fields are set without
										// construction), so after changes the copy is written back
										// into the table.
										spd.sPartName = sPartName;
										spd.dSleepFactor = 0.0;
										ndNext = lkPre.Dst;
										sNext = (ndNext.Text);

										nDoSum = lkCol.Count;
										// Outputs are read in adjacent pairs. When output nT has
										// the spare's name, output nT-1 is a main part. Example:
										// outputs [A, S, B, S] give main parts A and B for S.
										for(nT=1;nT<nDoSum;nT++)
										{
											
											lkCurr = lkCol[nT-1];
											ndCurrHandle = lkCurr.Dst;
											lkNext = lkCol[nT];
											ndNext = lkNext.Dst;
											sSer = ndNext.Text;
											//当且仅当名称相同，实现主部件的统计
											if(sSer == sPartName)
											{
												sNext = ndCurrHandle.Text;
												if(htSparsPartList.ContainsKey(sPartName))
												{
													// An existing entry keeps its stored copy, so values
													// set in the current pass are replaced by it.
													spd = (SparePartData)htSparsPartList[sPartName];
													htMainList = spd.htMainPartList;
													if(!htMainList.ContainsKey(sNext))
													{
														htMainList.Add(sNext,nGateType);
														spd.htMainPartList = htMainList;
														htSparsPartList[sPartName] = spd;
													}
												}
												else
												{
													htMainList = new Hashtable();
													htMainList.Add(sNext,nGateType);
													spd.htMainPartList = htMainList;

													htSparsPartList.Add(sPartName,spd);
												}
											}
										}
									}
								}
								//不具备冷储备特征--故仅仅热储备、温储备区分:温储备特征-0;热储备等于零--反故障特征
								else if (nGateType == ((int)Constants.YtGateType.LOG9) || nGateType == ((int)Constants.YtGateType.LOG10) || nGateType == ((int)Constants.YtGateType.LOG11))
								{
									lkCol = ndAnce.OutLinks;
									lkPre = lkCol[0];

									if(lkPre != lk)
									{
										sPartName = nd.Text;
										spd.sPartName = sPartName;

										// LOG9 and LOG11 give a sleep factor of 0. LOG10 divides
										// the dormant rate by the active rate.
										if(nGateType == ((int)Constants.YtGateType.LOG9) || nGateType == ((int)Constants.YtGateType.LOG11))
										{
											dEleProb=0.0;
											dEleDormProb=0.0;
											spd.dSleepFactor = 0.0;
										}
										else
										{
											if (this.m_nDataMode == 0)
											{
												dEleProb = Convert.ToDouble(nd.Properties["Prob"].Value);
												
												// Mode 0 turns a probability into a rate with λ =
												// -ln(1-p)/T, using T = m_dTimePoint. Example: p 0.1
												// gives 0.10536/T, and a dormant p of 0.05 gives
												// 0.05129/T, so the factor is about 0.487 whatever T
												// is.
												dLamda = Convert.ToDouble(-Math.Log(1.0 - dEleProb) / m_dTimePoint);
												
												dEleDormProb = Convert.ToDouble(nd.Properties["DormProb"].Value);
												dDormLamda = Convert.ToDouble(-Math.Log(1.0 - dEleDormProb) / m_dTimePoint);
											}
											else
											{
												dLamda = Convert.ToDouble(nd.Properties["Lamda"].Value);
												dDormLamda = Convert.ToDouble(nd.Properties["DormLamda"].Value);
											}

											spd.dSleepFactor = dDormLamda / dLamda;
										}
										// For these gates only the first output is recorded as the
										// main part.
										ndNext = lkPre.Dst;
										sNext = (ndNext.Text);

										if(htSparsPartList.ContainsKey(sPartName))
										{
											// When the name is already present, the stored entry
											// replaces spd, so the sleep factor from the first
											// sighting is kept.
											spd = (SparePartData)htSparsPartList[sPartName];
											htMainList = spd.htMainPartList;
											if(!htMainList.ContainsKey(sNext))
											{
												htMainList.Add(sNext,nGateType);
												spd.htMainPartList = htMainList;
												htSparsPartList[sPartName] = spd;
											}
										}
										else
										{
											htMainList = new Hashtable();
											htMainList.Add(sNext,nGateType);
											spd.htMainPartList = htMainList;
											htSparsPartList.Add(sPartName,spd);
											
										}
									}
								}
							
							}
						}
					}
				}
			}
			return htSparsPartList;
		}
		/// <summary>
		/// 锁定共享部件，通过当前的逻辑树的结构，报告出各共享部件的情况。
		/// 结构如下：
		/// key： partname
		///   lvalue:  主部件数 2：htMainPart
		///        htMainPart==> key=mainpartname, htvalue=温储备--0;热储备--1;
		/// </summary>
		/// <returns></returns>
		public Hashtable GetSparePartInfoForActiveTree()
		{
			// With no nodes at all the result is null rather than an empty table.
			Hashtable htPartList = null;
			int nNodeCount = this.workspaceCaseFlow.Nodes.Count;
			if(nNodeCount > 0)
			{
				// With an alike transfer gate, the auxiliary flow is drawn with auto layout off,
				// scanned, and cleared again. This way the scan sees the expanded structure but
				// the drawing is left as it was.
				if (m_bHaveLogicAlikeTransitGate)
				{
					this.m_bAutoSelfLayout = false;

					DrawAllTheAuxFlow();

					this.m_bAutoSelfLayout = true;
				}
				htPartList = PassthroughAllNodesForSparePart();


				if (m_bHaveLogicAlikeTransitGate)
				{
					ClearAllTheAuxFlow();
				}
			}

			return htPartList;
		}

		/// <summary>
		/// 简化以前的操作。在此，专门判断是否有共享部件。
		/// 在共享分析程序退出用到--事实上是指122能否求解，20081219
		/// </summary>
		/// <returns></returns>
		public bool IfHaveShareSparePart()
		{
			// Sharing means some spare part has more than one main part; a null table gives false.
			bool bIfShared = false;
			Hashtable htDetails = null;
			SparePartData spd;
			int nTotalMainPart = 0;
			Hashtable htMainPart = new Hashtable();
			htDetails = GetSparePartInfoForActiveTree();
			if(htDetails == null)
			{
				return bIfShared;
			}
			foreach(string sKey in htDetails.Keys)
			{
				spd = (SparePartData)htDetails[sKey];
				htMainPart = spd.htMainPartList;
				nTotalMainPart = htMainPart.Count;
				if(nTotalMainPart > 1)
				{
					bIfShared = true;
					break;
				}
			}

			return bIfShared;
		}

		double GetARandVal(double lam)
		{
			// A new generator is seeded from a fresh Guid hash on each call.
			System.Random rd = new Random(System.Guid.NewGuid().GetHashCode());
			double x = rd.NextDouble(); 
			// 0 is redrawn, so the value lies in (0,1) and the derived trigger time is always
			// greater than zero.
			while (x == 0)
			{
				x = rd.NextDouble(); 
			}
			return x;
		}
		/*
		 给定概率p未发生的事件(并不是同一时间点),要求计算规定时间dPropTime内发生的概率?也就是计算概率p的相反概率?
		 
		 从初始时间点T0开始寻找满足下列不等式的最大值n:
		  t0+t1+t2+t3+...+tn<=T, 则该区间内的事件概率延期发生为(1-p)^n
   
		 obs:
		  系统不受时间影响的，指数分布就行；如
		  系统受时间影响, 必须威布尔分布/其他各种分布
		 此处是指数分布，产生分布情况，需要根据实际情况产生；
		*/
		private double GenConEventTriggerTimeList(string sEventName, double dProb)
		{
			double dDueHappenTime = 0;
			// dProb is used directly as the exponential rate λ.
			double dBaseLamda = dProb;
			double dRand = GetARandVal(dProb);
			// This is the exponential inverse transform t = -ln(1-u)/λ. Example: λ 0.001 and u 0.5
			// give about 693.1.
			dDueHappenTime = Convert.ToDouble(-Math.Log(1 - dRand) / dBaseLamda);
			// Hashtable.Add throws on a name already present, so each name can be drawn once until
			// GetTopEnventState clears the table.
			this.m_htConTriggerEventHappenTimeList.Add(sEventName, dDueHappenTime);
			return dDueHappenTime;
		}

		/// <summary>
		/// 获得功能相关门的下面的事件列表，
		/// key 被触发事件名称；
		/// value 触发事件名称。
		/// 一般情况下，是顶事件、中间过渡事件被用于被触发事件
		/// </summary>
		private void GetFdepEventList()
		{
			string sGateType = "";
			int nLength = 0;
			int nGateType = -1;
			Node.LinksCollection lsCol;
			int nTotalEvents = 0;
			string sSrcEvent = "";
			string sDesEvent = "";
			// Both tables are rebuilt from scratch on every call.
			m_htFdepEventList.Clear();
			m_htFdepTriggerEventList.Clear();

			foreach (Node nd in WorkspaceCaseFlow.Nodes)
			{
				if (nd.Properties["GateType"].Value != null)
				{
					sGateType = Convert.ToString(nd.Properties["GateType"].Value);
					nLength = sGateType.Length;
					// An empty GateType string is skipped, so Convert.ToInt32 only sees non-empty
					// text.
					if (nLength > 0)
					{
						nGateType = Convert.ToInt32(sGateType);
						if (nGateType == ((int)Constants.YtGateType.FUNCREL6))
						{
							lsCol = nd.OutLinks;
							nTotalEvents = 0;
							foreach(Link lk in lsCol)
							{
								Node ndCurr = lk.Dst;
								string sCurr = (ndCurr.Text);
								
								// The first output of a FUNCREL6 gate is the trigger. Every later
								// output is a dependent, mapped to that trigger's name. A name
								// repeated across gates makes Add throw.
								if (nTotalEvents == 0)
								{
									sSrcEvent = sCurr;
									this.m_htFdepTriggerEventList.Add(sSrcEvent, sSrcEvent);
								}
								else
								{
									sDesEvent = sCurr;
									this.m_htFdepEventList.Add(sDesEvent, sSrcEvent);
								}
								nTotalEvents++;
							}
						}
					}
				}

			}



		}

		/// <summary>
		/// 获得主树中输入事件
		/// 有且仅有一个输入事件的中间事件--主树中的又且仅指逻辑树的那种就按照事件发生情况计算。
		/// </summary>
		/// <param name="sEventName"></param>
		/// <returns></returns>
		private Node GetSpecTriggerNodeInMainTree(string sEventName)
		{
			Node ndTarget = null;
			Node ndCurr = null ;
			Node.LinksCollection lnsCol;
			List<Node> lstNodes = GetNodeListWithSameName(sEventName);
			int nTotalNodes;
			Link lk;
			string sTarget;
			int nLength;
			int nTargetIndex = -1;
			// Among same-named copies, the first one wins that has exactly one parent whose
			// non-empty GateType is not FUNCREL6. The result is null if none qualifies.
			foreach (Node nd in lstNodes)
			{
				//求出触发事件--主树中有且仅有一个
				lnsCol = nd.InLinks;
				nTotalNodes = lnsCol.Count;
				if (nTotalNodes == 1)
				{
					lk = lnsCol[0];
					ndCurr = lk.Org;
					sTarget = Convert.ToString(ndCurr.Properties["GateType"].Value);
					nLength = sTarget.Length;
					if (nLength > 0)
					{
						nTargetIndex = Convert.ToInt32(sTarget);
						//排除功能相关门的情况
						if (nTargetIndex != ((int)Constants.YtGateType.FUNCREL6))
						{
							ndTarget = nd;
							break;
						}
					}
				}
			}
			return ndTarget;
		}
		/// <summary>
		/// 给定节点，判断此节点是不是给定节点的后继
		/// </summary>
		public bool IfPostOfSpecNode(Node ndCurrNode, Node ndAnceNode)
		{
			bool bFlag = false;
			Node.LinksCollection lsC;
			int nLength = 0;
			lsC = ndCurrNode.InLinks;
			nLength = lsC.Count;
			if (nLength > 0)
			{
				// Only the first in-link is followed upward, and a node is never its own
				// descendant. The walk ends at a node with no in-links, unless it is the target of
				// a 相同转移门.
				Link lk = lsC[0];
				Node ndAnce = lk.Org;
				if (ndAnce.Index == ndAnceNode.Index)
				{
					bFlag = true;
				}
				else
				{
					bFlag = IfPostOfSpecNode(ndAnce, ndAnceNode);
				}
			}
			else
			{
				// A free-standing target stands where each 相同转移门 to it hangs: its marker
				// (TransitSign 0) and the transfer's gate (TransitSign 1) carry the same sign.
				foreach (Link lkMark in ndCurrNode.OutLinks)
				{
					if (Convert.ToString(lkMark.Dst.Properties["TransitSign"].Value) != "0")
					{
						continue;
					}
					foreach (Node nd in WorkspaceCaseFlow.Nodes)
					{
						if (!bFlag && Convert.ToString(nd.Properties["TransitSign"].Value) == "1" && nd.Text == lkMark.Dst.Text)
						{
							// The !bFlag test stops further searching once one transfer position
							// is found below the target.
							bFlag = nd.Index == ndAnceNode.Index || IfPostOfSpecNode(nd, ndAnceNode);
						}
					}
				}
			}
			return bFlag;
		}



		/// <summary>
		/// 给定节点，判断此节点是不是给定节点的后继
		/// </summary>
		public bool IfPostOfSpecNodeByName(Node ndCurrNode, string sAnceName)
		{
			bool bFlag = false;
			Node.LinksCollection lsC;
			int nLength = 0;
			lsC = ndCurrNode.InLinks;
			nLength = lsC.Count;
			if (nLength > 0)
			{
				// Names are compared along first in-links only. A root stops the walk with false,
				// and transfer targets are not followed. Example: chain E to G to T, with "T" as
				// the name, gives true.
				Link lk = lsC[0];
				Node ndAnce = lk.Org;
				if (((ndAnce.Text)) == sAnceName)
				{
					bFlag = true;
				}
				else
				{
					bFlag = IfPostOfSpecNodeByName(ndAnce, sAnceName);
				}
			}
			return bFlag;
		}

		/// <summary>
		/// 指定节点事件的状态。
		/// </summary>
		/// <param name="ndSpecNode"></param>
		/// <param name="htEventState"></param>
		/// <param name="htEventHappenTime"></param>
		/// <param name="htSharedPartList"></param>
		/// <param name="dHappenTime"></param>
		/// <returns></returns>
		public int GetSpecEventState(Node ndSpecNode, Hashtable htEventState, Hashtable htEventHappenTime, Hashtable htSharedPartList,
			ref double dHappenTime)
		{
			int StateValue = -1;
			int NodeType = -1;
			int EventType = -1;
			Hashtable htBrotherSubtree = new Hashtable();
			Hashtable htFuncRelGateEvents = new Hashtable();
			Hashtable htGateNodeList = new Hashtable();
			int nSingleChildTransitionCount = 0;
			int nIndex = -1;
			// The target stays set for the climb below; GetTopEnventState clears it once the
			// trigger pass is done.
			m_ndTargetNode = ndSpecNode;
			bool bShouldCalc = false;

			foreach (Node nd in WorkspaceCaseFlow.Nodes)
			{
				if (nd.Properties["NodeType"].Value != null)
				{
					NodeType = Convert.ToInt32(nd.Properties["NodeType"].Value);

					if (NodeType == ((int)Constants.YtNodeType.EVENTNODE))
					{
						EventType = Convert.ToInt32(nd.Properties["EventType"].Value);
						// Only bottom and idle events below the target start the climb; house
						// events are not gathered here.
						if (EventType == ((int)Constants.YtEventType.BOTTOMEVENT) ||
							EventType == ((int)Constants.YtEventType.IDLEEVENT))
						{
							// Keyed by node index, as PassThroughOneLevelNode reads it.
							nIndex = nd.Index;
							if (!htGateNodeList.ContainsKey(nIndex))
							{
								//关键地方，一定要先判断是否是起始结点的子孙

								bShouldCalc = IfPostOfSpecNode(nd, ndSpecNode);
								if (bShouldCalc)
								{
									htGateNodeList.Add(nIndex, nd);
								}
							}
						}
					}
				}
			}
			// dHappenTime receives the last gate time written during the climb.
			StateValue = PassThroughOneLevelNode(htGateNodeList, htEventState, htEventHappenTime,
				htSharedPartList, ref dHappenTime);
			return StateValue;
		}




		/// <summary>
		/// 功能相关门中触发事件的状态及时间。
		/// </summary>
		/// <param name="htEventState"></param>
		/// <param name="htEventHappenTime"></param>
		/// <param name="htSharedPartList"></param>
		private void GetFunRelGateTriggerEventState(Hashtable htEventState, Hashtable htEventHappenTime, Hashtable htSharedPartList)
		{

			Hashtable htFuncRelGateEvents = new Hashtable();
			string sKey;
			Node nd;
			double dTargetTime = 0.0;
			int nStateIndex;
			int nEventType = -1;
			YtEventHappenTime evHappens;
			foreach (string sEvent in this.m_htFdepTriggerEventList.Keys)
			{
				// Keys and values of the trigger table hold the same name.
				sKey = Convert.ToString(m_htFdepTriggerEventList[sEvent]);
				nd = GetSpecTriggerNodeInMainTree(sKey);
				if (nd == null || nd.OutLinks.Count == 0)
				{
					// A trigger made by 新建 has its only copy under the gate, and a bottom event
					// picked from the tree is drawn in it: its own drawn state and time stand for it.
					evHappens.sFullEventName = sKey;
					// For a missing name, Convert on null yields 0 for both the state and the
					// time.
					evHappens.nHappenState = Convert.ToInt32(htEventState[sKey]);
					evHappens.dHappenTime = Convert.ToDouble(htEventHappenTime[sKey]);
					evHappens.dProb = 0;
					// The indexer adds or overwrites, so a trigger seen again replaces its earlier
					// data.
					m_htFdepTriggerEventHappenDataList[sKey] = evHappens;
					continue;
				}
				nEventType = Convert.ToInt32(nd.Properties["EventType"].Value);
				//此时，一定是顶、中间过渡事件
				if (nEventType == ((int)Constants.YtEventType.TOPEVENT) || nEventType == ((int)Constants.YtEventType.BASICEVENT))
				{
					nStateIndex = GetSpecEventState(nd, htEventState, htEventHappenTime, htSharedPartList, ref dTargetTime);
					evHappens.sFullEventName = sKey;
					evHappens.nHappenState = nStateIndex;
					evHappens.dHappenTime = dTargetTime;
					evHappens.dProb = 0;
					m_htFdepTriggerEventHappenDataList[sKey] = evHappens;
				}
			}
		}

		/// <summary>
		/// 根据给定的过渡标识得到与标识对应的源节点，从而一起计算。
		/// </summary>
		/// <param name="sTransitSign"></param>
		/// <returns></returns>
		private Node GetTransitSrcNode(string sTransitSign)
		{
			Node ndReturn = null;
			string sName;
			Node.LinksCollection lk;
			int nTransistSign = -1;
			Link lkt;
			Node ndCurr;
			foreach (Node nd in WorkspaceCaseFlow.Nodes)
			{
				if (nd.Properties["TransitSign"].Value != null)
				{
					// The first TRANSEVENT node with the given name is used, and the node feeding
					// its first in-link is returned; the result is null if none is found.
					nTransistSign = Convert.ToInt32(nd.Properties["TransitSign"].Value);
					//有转接门的过渡事件-对于，过渡树来讲
					if (nTransistSign == ((int)Constants.YtTransitSign.TRANSEVENT))
					{
						sName = nd.Text;
						if (sName == sTransitSign)
						{
							lk = nd.InLinks;
							lkt = lk[0];
							ndReturn = lkt.Org;
							break;
						}
					}
				}
			}
			return ndReturn;
		}

		public void CreateFuncRelGateNodeWithIndeTrigNode(string sNodeName, double dProb, List<int> lNodeIndexList)
		{
			int nTotalGates = 0;
			Node ndTopEvent = WorkspaceCaseFlow.Nodes[0];
			Point ndLeftTopPoint = new Point(0, 0);
			int nGateMargin = 0;
			List<Node> ltSelNodes = new List<Node>();
			int nDeleteEvents = 0;
			// Each index is taken as a direct position in WorkspaceCaseFlow.Nodes.
			int nCurrPoints = (lNodeIndexList).Count;
			int nCurrIndex = -1;
			Node ndSel = null;
			int nCaseXGap = 0;
			int nTotalFuncRelGateNodesMargin =
				2 * (Constants.YT_EVENT_NODE_WIDTH + Constants.YT_BROTHER_EVENT_GAP) +
				Constants.YT_FUNC_REL_GATE_BROTHER_GAP;

			for (nDeleteEvents = 0; nDeleteEvents < nCurrPoints; nDeleteEvents++)
			{
				nCurrIndex = lNodeIndexList[nDeleteEvents];
				ndSel = WorkspaceCaseFlow.Nodes[nCurrIndex];
				ltSelNodes.Add(ndSel);
			}
			nTotalGates = GetFuncRelGateCount();
			//目前仅允许创建两个功能相关门
			if (nTotalGates <= 1)
			{
				//与后续创建节点命令一致
				nCaseXGap = nCurrPoints * (Constants.YT_EVENT_NODE_WIDTH + Constants.YT_BROTHER_EVENT_GAP) / 2;
				if (nCaseXGap < nTotalFuncRelGateNodesMargin)
				{
					nGateMargin = nTotalFuncRelGateNodesMargin;
				}
				else
				{
					nGateMargin = nCaseXGap;
				}
				nGateMargin = nGateMargin + nTotalGates * (Constants.YT_FUNC_REL_GATE_WIDTH + Constants.YT_FUNC_REL_GATE_BROTHER_GAP);
				RectangleF rf = ndTopEvent.Rect;
				// The gate is placed to the right of the top event's left edge, 20 pixels from the
				// top.
				ndLeftTopPoint.X = (int)(rf.X) + nGateMargin;
				ndLeftTopPoint.Y = 20;
				pledit.CaseObjects.CaseNodes.CreateLogicDynFuncRelGateNodeWithNewTrig(WorkspaceCaseFlow, ndLeftTopPoint, sNodeName,
						dProb, ltSelNodes);
			}
			else
			{
				System.Windows.Forms.MessageBox.Show("当前版本仅允许最多创建两个功能相关门！");
			}
		}

		/// <summary>
		/// 是否有对称的过度门
		/// </summary>
		/// <returns></returns>
		private bool IfHaveAligTransitGate()
		{
			bool bFlag = false;
			int nType = -1;
			int nTransitSign;
			foreach (Node nd in workspaceCaseFlow.Nodes)
			{
				if (nd.Properties["GateType"].Value != null)
				{
					nType = Convert.ToInt32(nd.Properties["GateType"].Value);
					//有转接门的过渡事件-对于，过渡树来讲
					if (nType == ((int)Constants.YtGateType.TRANSIT))
					{
						if (nd.Properties["AlikeTransitSign"].Value != null)
						{
							nTransitSign = Convert.ToInt32(nd.Properties["AlikeTransitSign"].Value);
							if (nTransitSign == ((int)Constants.YtLogicAlikeTransitSign.YT_LOGIC_ALIKE_TRANSIFT_KS))
							{
								bFlag = true;
								break;
							}
						}
					}
				}
			}
			return bFlag;
		}

		public bool NormalizeCurrFlowGraph()
		{
			bool bFlag = false;
			bool bFlag2 = false;
			bFlag2 = IfHaveAligTransitGate();
			// The stored flag is what RetrunToOriginCurrFlowGraph and
			// GetSparePartInfoForActiveTree later check. Calls should therefore pair this with
			// RetrunToOriginCurrFlowGraph.
			this.m_bHaveLogicAlikeTransitGate = bFlag2;
			if (bFlag2)
			{
				// Auto layout is turned off while the auxiliary flow is drawn and turned back on
				// afterwards.
				this.m_bAutoSelfLayout = false;

				DrawAllTheAuxFlow();

				this.m_bAutoSelfLayout = true;
				bFlag = true;
			}
			return bFlag;
		}

		public bool RetrunToOriginCurrFlowGraph()
		{
			bool bFlag = false;
			// The auxiliary flow is cleared only when the last NormalizeCurrFlowGraph call found
			// an alike transfer gate.
			if (m_bHaveLogicAlikeTransitGate)
			{
				ClearAllTheAuxFlow();
				bFlag = true;
			}
			return bFlag;
		}
	}
}
