/*
 * Checks the active fault-tree workspace before an analysis stage and provides helpers for node
 * ancestry, gate and event type codes, and transit-gate markers. GetTreeValidState walks the
 * workspace nodes once. It collects problems into hash tables and name lists, rebuilds the form's
 * functional-dependency table and dynamic-tree flags, then joins the problems into one message and
 * a pass/fail code. GetNodeRelation serves GetTargetNodeListInActiveTree, which uses
 * GetEventNodeType to tell events from gates. RefreshTransitDstList assigns letter signs to
 * transit gate names, which GetTransitSignNameByNodeName and NormalizeTransitDstNode later read
 * back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Alrerel.Graph;
using WeifenLuo.WinFormsUI.Docking;
using pledit.Flow;
using pledit.FormToolUtils;

namespace pledit.CaseForm {

	public partial class WorkspaceForm : DockContent {

		/// <summary>
		/// Returns -1 when every applicable check passes and 0 when any fails; nValid starts at -1
		/// and is only ever set to 0, so 1 is never returned. nStage picks which checks run, and a
		/// failure is also shown to the user in a message box before returning.
		/// </summary>
		public int GetTreeValidState(int nStage)
		{
			int nValid = -1;
			int nNodeType = 0;
			int nCurrLinkCount = 0;
			int nEventType = -1;
			int nCurrLinkCount2 = 0;
			int nDecConst;
			Hashtable htOrphanEventTable = new Hashtable();
			Hashtable htLackInputGateTable = new Hashtable();
			Hashtable htLackInputGateTable2 = new Hashtable();
			Hashtable htLackDecConstTable = new Hashtable();
			string sEventName = "";
			Node ndEventNode = null;
			Link lkCurrLink = null;

			string sErrOrphanEventName = "";
			string sErrLackInGateName = "";
			string sErrLackDecConstName = "";
			string sErrInfo = "";
			string sIntValue = "";
			string sCurrService = "";
			int nStrLen = 0;
			int nEventGateType = -1;
			int nFatherGateType = -1;
			int nLackCount = 0;
			int nBasicEventCount = 0;
			bool bHaveDynGate = false;
			bool bHaveSonTree = false;
			string sValidCheckStrList = "";
			int nMultiAppearEventCount = 0;
			Link currLink;
			string sCurrDormProb = "";
			Node.LinksCollection ndOutLinks;
			Node ndTargetNode;
			SparePartData stSpdData;
			// Spare-part info keyed by event name, read by the spare-gate branch to find spares
			// listed under more than one main part.
			Hashtable htSparePartList = GetSparePartInfoForActiveTree();
			Hashtable htMainPartList = new Hashtable();
			Hashtable htTargetSpdList = new Hashtable();
			int nMainPartCount;
			string sInvalidList = "";
			string sSonTreeValidCheckStr = "";
			int nSonValid = 1;
			Hashtable htSonTreeName = new Hashtable();
			bool bHaveNonSimuGate = false;
			bool bIfInSimuGateSet = false;
			string sNonSimuGateName = "";
			bool bIfHaveSameEventTree = false;
			Hashtable htSameEventSonTreeName = new Hashtable();
			int nDataMode = ProjectInfo.Instance.m_nDataMode;
			bool bIfHaveDecConstSW = false;
			string sDormLamda = "";
			string sLamdaStrList = "";
			string sLifeAve = "";
			string sLifeFangCha = "";
			bool bIfHaveNonExpFun = false;
			string sDormProbStrList = "";
			string sDormLamdaStrList = "";
			string sLifeAveStrList = "";
			string sLifeFangChaStrList = "";

			Node ndRootGate;
			Link lkRootEdge;
			Node ndRootEvent;
			// Takes the first out-link of the first workspace node as the root event; its gate
			// type decides below whether a dynamic gate can still leave the tree static-dynamic.
			ndRootGate = workspaceCaseFlow.Nodes[0];
			lkRootEdge = ndRootGate.OutLinks[0];
			ndRootEvent = lkRootEdge.Dst;
			int nRootEventGateType = Convert.ToInt32(ndRootEvent.Properties["GateType"].Value);

			Hashtable htMultiAppearEventTable = new Hashtable();
			bool bIfIndependentTree = false;
			int nNodeSonTreeType = -1;

			// The repeated-event table is passed to IfIndependentSonTree for dynamic gates under a
			// static root.
			htMultiAppearEventTable = ExtractMultiAppearEventNodeInTree();
			nMultiAppearEventCount = htMultiAppearEventTable.Count;
			if(nMultiAppearEventCount>0)
			{
				m_bHaveMultiCauseEvent = true;
			}

			// Rebuilt on every check, so entries from an earlier run never survive. m_bDynTree is
			// cleared too and set again below by a dynamic gate. m_bHaveMultiCauseEvent and
			// m_bIfStaticDynTree are only ever moved one way in this method and must be reset
			// before it runs.
			m_bDynTree = false;
			if(m_htFdepTable!=null)
			{
				m_htFdepTable.Clear();
			}

			foreach (Node currNode in WorkspaceCaseFlow.Nodes)
			{
				if(currNode.Properties["NodeType"].Value!=null)
				{
					nNodeType = Convert.ToInt32(currNode.Properties["NodeType"].Value);
					// Gates and events both get the dangling-link check; only gates then go
					// through the gate branch and only events through the event branch.
					if(nNodeType==Constants.YtNodeType.YT_WORKSPACE_LOGICGATE | nNodeType==Constants.YtNodeType.YT_WORKSPACE_EVENTNODE)
					{
						foreach(Link lkOutLink in currNode.OutLinks)
						{
							// A link drawn with no destination makes its source node's name an
							// entry in the dangling-link report.
							if(lkOutLink.Dst==null)
							{
								sEventName = currNode.Text;
								htOrphanEventTable[sEventName] = 1;
							}
						}
						
						if(nNodeType==Constants.YtNodeType.YT_WORKSPACE_LOGICGATE)
						{
							nEventGateType = Convert.ToInt32(currNode.Properties["GateType"].Value);
							// Gate types 9 and above count as dynamic, which fails the tree for
							// non-formal product states and marks it dynamic for the
							// structure-importance check at the end.
							if(nEventGateType>=9)
							{
								bHaveDynGate = true;
								m_bDynTree = true;
							}
							// Only the first gate outside the simulation set is named, because
							// later gates are skipped once the flag is set.
							if(bHaveNonSimuGate==false)
							{
								bIfInSimuGateSet = IfInSimuHappenTimeGateSet(nEventGateType);
								if(bIfInSimuGateSet==false)
								{
									sNonSimuGateName = GetGateTypeStringByTypeIndex(nEventGateType);
									bHaveNonSimuGate = true;
								}
							}
							ndOutLinks = currNode.OutLinks;
							// For a functional-dependency gate the first linked node is the
							// trigger and every later one is a dependent. Each dependent name maps
							// to the triggers and their OriIndex values, so gates T→A,B and U→A
							// give A:[T,U] and B:[T].
							if(nEventGateType==(int)Constants.YtLogicGateType.YTFDEPGATE)
							{
								string sFdepEventName = "";
								string sBasicEventName = "";
								List<string> ltTmpList = new List<string>();
								List<int> ltTmpNodeIndexList = new List<int>();
								int nEventIndex = -1;
								nLackCount = 0; 
								foreach(Link ndCurrLink in ndOutLinks)
								{
									ndTargetNode = ndCurrLink.Dst;
									if(ndTargetNode==null)
									{
										nLackCount++;
										continue;
									}
									// nLackCount counts links seen, null ones included, so a null
									// first link leaves the trigger name empty for the dependents
									// after it.
									if(nLackCount==0)
									{
										sFdepEventName = ndTargetNode.Text;
										if(ndTargetNode.Properties["OriIndex"]!=null)
										{
											nEventIndex = Convert.ToInt32(ndTargetNode.Properties["OriIndex"].Value);
										}
									}
									else
									{
										sBasicEventName = ndTargetNode.Text;
										ltTmpList = new List<string>();
										ltTmpNodeIndexList = new List<int>();
										if(m_htFdepTable.ContainsKey(sBasicEventName)==true)
										{
											YtNameListData stTmpList = (YtNameListData)(m_htFdepTable[sBasicEventName]);
											ltTmpList = stTmpList.ltNameList;
											ltTmpList.Add(sFdepEventName);
											stTmpList.ltNameList = ltTmpList;

											ltTmpNodeIndexList = stTmpList.ltNodeIndexList;
											ltTmpNodeIndexList.Add(nEventIndex);
											stTmpList.ltNodeIndexList = ltTmpNodeIndexList;

											m_htFdepTable[sBasicEventName] = stTmpList;
										}
										else
										{
											ltTmpList.Add(sFdepEventName);
											ltTmpNodeIndexList.Add(nEventIndex);

											YtNameListData stList = new YtNameListData();
											stList.ltNameList = ltTmpList;
											stList.ltNodeIndexList = ltTmpNodeIndexList;
											m_htFdepTable.Add(sBasicEventName, stList);
										}
									}
									nLackCount++;
								}
							}
							// Input-count problems are reported under the name of the gate's
							// parent event, taken from its first in-link.
							nCurrLinkCount = currNode.OutLinks.Count;
							// A gate with no inputs is missing inputs unless it is a transit or
							// fire gate.
							if(nCurrLinkCount==0 && nEventGateType!=(int)Constants.YtLogicGateType.YTTRANSITGATE && nEventGateType!=(int)Constants.YtLogicGateType.YTFIREGATE)
							{
								lkCurrLink = currNode.InLinks[0];
								ndEventNode = lkCurrLink.Org;
								sEventName = ndEventNode.Text;
								htLackInputGateTable[sEventName] = 1;
							}
							else if(nCurrLinkCount==1)
							{
								// With one input, only XOR gates and gate types 9 and above are
								// flagged; other gates accept a single input.
								if(nEventGateType==(int)Constants.YtLogicGateType.YTXORGATE)
								{
									lkCurrLink = currNode.InLinks[0];
									ndEventNode = lkCurrLink.Org;
									sEventName = ndEventNode.Text;
									htLackInputGateTable[sEventName] = 1;
								}
								else if(nEventGateType>=9)
								{
									lkCurrLink = currNode.InLinks[0];
									ndEventNode = lkCurrLink.Org;
									sEventName = ndEventNode.Text;
									htLackInputGateTable[sEventName] = 1;
								}
							}
							else if(nCurrLinkCount==2 || nEventGateType==(int)Constants.YtLogicGateType.YTVOTINGGATE)
							{
								if(nEventGateType==(int)Constants.YtLogicGateType.YTXORGATE)
								{
									lkCurrLink = currNode.InLinks[0];
									ndEventNode = lkCurrLink.Org;
									sEventName = ndEventNode.Text;
									htLackInputGateTable2[sEventName] = 1;
								}
								else if(nEventGateType==(int)Constants.YtLogicGateType.YTVOTINGGATE)
								{
									lkCurrLink = currNode.InLinks[0];
									ndEventNode = lkCurrLink.Org;
									sEventName = ndEventNode.Text;
									if(currNode.Properties["DecConst"].Value==null)
									{
										htLackDecConstTable[sEventName] = 1;
									}
									else
									{
										sIntValue = Convert.ToString(currNode.Properties["DecConst"].Value);
										nStrLen = sIntValue.Length;
										if(nStrLen==0)
										{
											htLackDecConstTable[sEventName] = 1;
										}
										else
										{
											nDecConst = Convert.ToInt32(sIntValue);
											// With 3 inputs, a constant of 3 passes and 4 fails;
											// with 2 inputs a constant of 2 also fails. An empty
											// or missing constant is flagged above without
											// conversion.
											if (nDecConst>nCurrLinkCount || (nDecConst==nCurrLinkCount && nCurrLinkCount==2))
											{
												htLackDecConstTable[sEventName] = 1;
											}
										}
									}
								}
							}
							else if(nEventGateType==(int)Constants.YtLogicGateType.YTUNIQUEGATE 
								|| nEventGateType==(int)Constants.YtLogicGateType.YTMINCUTGATE
								|| nEventGateType==(int)Constants.YtLogicGateType.YTSAVINGGATE)
							{
								// The first out-link is skipped. Any later input that is a spare
								// whose main-part list has more than one entry is recorded once in
								// htTargetSpdList.
								nCurrLinkCount2 = 0;
								foreach(Link ndCurrLink in ndOutLinks)
								{
									if(nCurrLinkCount2>0)
									{
										ndTargetNode = ndCurrLink.Dst;
										sEventName = ndTargetNode.Text;
										if(htSparePartList.ContainsKey(sEventName))
										{
											stSpdData = (SparePartData)htSparePartList[sEventName];
											htMainPartList = stSpdData.htMainPartList;
											nMainPartCount = htMainPartList.Count;
											if(nMainPartCount>1)
											{
												if(htTargetSpdList.ContainsKey(sEventName)==false)
												{
													htTargetSpdList[sEventName] = 1;
												}
											}
										}
									}
									nCurrLinkCount2++;
								}
							}

							if(nEventGateType==(int)Constants.YtLogicGateType.YTTIMEDELAYGATE)
							{
								bIfHaveDecConstSW = true;
							}
							// Types 9 to 13 under a static root keep the tree static-dynamic only
							// while each such gate's subtree is independent; under a dynamic root
							// any of them clears the flag.
							if(nEventGateType>=9 && nEventGateType<=13)
							{
								if(nRootEventGateType<9)
								{
									bIfIndependentTree = IfIndependentSonTree(currNode, htMultiAppearEventTable);
									if(bIfIndependentTree==false)
									{
										m_bIfStaticDynTree = false;
									}
								}
								else
								{
									m_bIfStaticDynTree = false;
								}
							}
						}
						else if(nNodeType==Constants.YtNodeType.YT_WORKSPACE_EVENTNODE)
						{
							// The computed structure level is written back onto the node as a
							// string, so this check also mutates the model.
							nNodeSonTreeType = GetEventStructLevel(currNode);
							currNode.Properties["StructLevel"].Value = Convert.ToString(nNodeSonTreeType);
							sEventName = currNode.Text;

							// A second event with the same name marks the tree as having repeated
							// events; this is stored in m_bHaveMultiResultEvent on return.
							if(bIfHaveSameEventTree==false)
							{
								if(htSameEventSonTreeName.ContainsKey(sEventName))
								{
									bIfHaveSameEventTree = true;
								}
								else
								{
									htSameEventSonTreeName[sEventName] = 1;
								}
							}

							nEventType = Convert.ToInt32(currNode.Properties["EventType"].Value);
							// Only state and lapse events are counted as basic events and checked
							// for data; nDecConst is reused here to hold the distribution code.
							if(nEventType==(int)Constants.YtBasicEventType.YTSTATEEVENT 
								|| nEventType==(int)Constants.YtBasicEventType.YTLAPSEEVENT)
							{
								nBasicEventCount++;
								nDecConst = Convert.ToInt32(currNode.Properties["DistributeFun"].Value);
								if(nDecConst==0)
								{
									// Code 0 needs Prob in probability mode and Lamda otherwise.
									// This reads the form's m_nDataMode, while the product-state
									// check below reads the project-level nDataMode.
									if(m_nDataMode==Constants.YtDataMode.PROBMODE)
									{
										if(currNode.Properties["Prob"].Value==null)
										{
											nStrLen = sErrLackDecConstName.Length;
											if(nStrLen==0)
											{
												sErrLackDecConstName = "《" + currNode.Text + "》";
											}
											else
											{
												sErrLackDecConstName = sErrLackDecConstName + "《" + currNode.Text + "》";
											}
										}
										else
										{
											sIntValue = Convert.ToString(currNode.Properties["Prob"].Value);
											nStrLen = sIntValue.Length;
											if(nStrLen==0)
											{
												nStrLen = sErrLackDecConstName.Length;
												if(nStrLen==0)
												{
													sErrLackDecConstName = "《" + currNode.Text + "》";
												}
												else
												{
													sErrLackDecConstName = sErrLackDecConstName + "《" + currNode.Text + "》";
												}
											}
										}
									}
									else
									{
										if(currNode.Properties["Lamda"].Value==null)
										{
											nStrLen = sLamdaStrList.Length;
											if(nStrLen==0)
											{
												sLamdaStrList = "《" + currNode.Text + "》";
											}
											else
											{
												sLamdaStrList = sLamdaStrList + "《" + currNode.Text + "》";
											}
										}
										else
										{
											sCurrService = Convert.ToString(currNode.Properties["Lamda"].Value);
											nStrLen = sCurrService.Length;
											if(nStrLen==0)
											{
												nStrLen = sLamdaStrList.Length;
												if(nStrLen==0)
												{
													sLamdaStrList = "《" + currNode.Text + "》";
												}
												else
												{
													sLamdaStrList = sLamdaStrList + "《" + currNode.Text + "》";
												}
											}
										}
									}
								}
								else if(nDecConst==1)
								{
									// For code 1, mean life and variance are checked separately,
									// so an event missing both appears in both lists; any non-zero
									// code marks the tree as non-exponential.
									sLifeAve = Convert.ToString(currNode.Properties["LifeAverage"].Value);
									nStrLen = sLifeAve.Length;
									nStrLen = sLifeAve.Length;
									if(nStrLen==0)
									{
										nStrLen = sLifeAveStrList.Length;
										if(nStrLen==0)
										{
											sLifeAveStrList = "《" + currNode.Text + "》";
										}
										else
										{
											sLifeAveStrList = sLifeAveStrList + "《" + currNode.Text + "》";
										}
									}

									sLifeFangCha = Convert.ToString(currNode.Properties["LifeFangCha"].Value);
									nStrLen = sLifeFangCha.Length;
									if(nStrLen==0)
									{
										nStrLen = sLifeFangChaStrList.Length;
										if(nStrLen==0)
										{
											sLifeFangChaStrList = "《" + currNode.Text + "》";
										}
										else
										{
											sLifeFangChaStrList = sLifeFangChaStrList + "《" + currNode.Text + "》";
										}
									}
									bIfHaveNonExpFun = true;
								}
								else
								{
									bIfHaveNonExpFun = true;
								}
								// The parent gate comes from the event's first in-link and is
								// assumed to exist.
								lkCurrLink = currNode.InLinks[0];
								ndEventNode = lkCurrLink.Org;
								nFatherGateType = Convert.ToInt32(ndEventNode.Properties["GateType"].Value);
								if(nFatherGateType==(int)Constants.YtLogicGateType.YTSAVINGGATE)
								{
									currLink = ndEventNode.OutLinks[0];
									// An event under a SAVING gate that is not on the gate's first
									// out-link, with distribution code 0, needs dormant data:
									// DormProb in probability mode, DormLamda otherwise.
									if(lkCurrLink!=currLink && nDecConst==0)
									{
										if(m_nDataMode==Constants.YtDataMode.PROBMODE)
										{
											sCurrDormProb = Convert.ToString(currNode.Properties["DormProb"].Value);
											nStrLen = sCurrDormProb.Length;
											if(nStrLen==0)
											{
												nStrLen = sDormProbStrList.Length;
												if(nStrLen==0)
												{
													sDormProbStrList = "《" + currNode.Text + "》";
												}
												else
												{
													sDormProbStrList = sDormProbStrList + "《" + currNode.Text + "》";
												}

											}
										}
										else
										{
											sDormLamda = Convert.ToString(currNode.Properties["DormLamda"].Value);
											nStrLen = sDormLamda.Length;
											if(nStrLen==0)
											{
												nStrLen = sDormLamdaStrList.Length;
												if(nStrLen==0)
												{
													sDormLamdaStrList = "《" + currNode.Text + "》";
												}
												else
												{
													sDormLamdaStrList = sDormLamdaStrList + "《" + currNode.Text + "》";
												}
											}
										}
									}
								}
							}
							else if(nEventType==(int)Constants.YtBasicEventType.YTSONTREETYPE)
							{
								bHaveSonTree = true;
								// Each subtree event is validated through its own check string,
								// and only subtrees reported invalid (nSonValid 0) are kept for
								// the report.
								sValidCheckStrList = MenuStripAndToolbarUtils.GetSonTreeValidCheckStr(currNode.Text, nStage, ref nSonValid);
								if(nSonValid==0)
								{
									htSonTreeName[currNode.Text] = sValidCheckStrList;
								}
							}
						}
					}
				}
			}

			// Outside the formal product state each restriction shows its own message at once; any
			// hit sets nValid to 0, which skips the whole structural report below.
			if(m_nPrdState!=Constants.YtPrdState.FORMAL)
			{
				if(bHaveDynGate==true)
				{
					nValid = 0;
					MessageBox.Show("试用版不能对动态门进行定量分析！\r\n\r\n欢迎使用正式版或《自助服务》！");
				}
				if(bHaveSonTree==true)
				{
					if(nStage==1 || nStage==2)
					{
						nValid = 0;
						MessageBox.Show("试用版不能对包含《子树》节点的故障树进行《定量》及《仿真》分析！\r\n\r\n欢迎使用正式版！");
					}
				}
				if(nBasicEventCount>10)
				{
					nValid = 0;
					MessageBox.Show("试用版不能对超过10个底事件的故障树进行分析！\r\n\r\n欢迎使用正式版或者《自助服务》！");
				}
				if(bIfHaveSameEventTree==true)
				{
					nValid = 0;
					MessageBox.Show("试用版不能对包含有<重复底事件>的故障树进行分析！\r\n\r\n欢迎使用正式版或者《自助服务》！");
				}
				if(nDataMode!=Constants.YtDataMode.PROBMODE)
				{
					if(nStage==1 || nStage==2)
					{
						nValid = 0;
						MessageBox.Show("试用版不能对故障率模式或包含有非指数寿命分布的故障树进行分析！\r\n\r\n欢迎使用正式版或者《自助服务》！");
					}
				}
			}

			// The checks below run only if the restrictions above did not fail; each group turns
			// its names into a list like 《A》,《B》 under its own heading.
			if(nValid!=0)
			{
				nLackCount = 0;
				foreach(string focusEventName in htLackInputGateTable.Keys)
				{
					if(nLackCount==0)
					{
						sErrOrphanEventName = "《" + focusEventName + "》";
					}
					else
					{
						sErrOrphanEventName = sErrOrphanEventName + ",《" + focusEventName + "》";
					}
					nLackCount++;
				}
				if(nLackCount>0)
				{
					sErrOrphanEventName = "存在缺少底事件的基本事件：" + sErrOrphanEventName;
					sErrInfo = sErrOrphanEventName;
					nValid = 0;
				}

				nLackCount = 0;
				foreach(string focusEventName in htLackInputGateTable2.Keys)
				{
					if(nLackCount==0)
					{
						sErrLackInGateName = "《" + focusEventName + "》";
					}
					else
					{
						sErrLackInGateName = sErrLackInGateName + ",《" + focusEventName + "》";
					}
					nLackCount++;
				}
				if(nLackCount>0)
				{
					sErrLackInGateName = "存在仅有一个算子的异或门：" + sErrLackInGateName;
					sErrInfo = sErrLackInGateName;
					nValid = 0;
				}

				nLackCount = 0;
				foreach(string focusEventName in htLackDecConstTable.Keys)
				{
					if(nLackCount==0)
					{
						sErrOrphanEventName = "《" + focusEventName + "》";
					}
					else
					{
						sErrOrphanEventName = sErrOrphanEventName + ",《" + focusEventName + "》";
					}
					nLackCount++;
				}
				if(nLackCount>0)
				{
					sErrOrphanEventName = "存在表决常数不正确的表决门：" + sErrOrphanEventName;
					sErrInfo = sErrOrphanEventName;
					nValid = 0;
				}

				nLackCount = 0;
				foreach(string ndCurrEvent in htOrphanEventTable.Keys)
				{
					if(nLackCount==0)
					{
						sErrLackInGateName = "《" + ndCurrEvent + "》";
					}
					else
					{
						sErrLackInGateName = sErrLackInGateName + ",《" + ndCurrEvent + "》";
					}
					nLackCount++;
				}
				if(nLackCount>0)
				{
					sErrLackInGateName = "存在缺少目标的连接线：" + sErrLackInGateName;
					sErrInfo = sErrInfo + "\r\n" + sErrLackInGateName;
					nValid = 0;
				}

				nLackCount = 0;
				// The shared-spare check does not apply to the ANALYSE_SINGLETREE stage, and its
				// heading wording depends on whether the stage is qualitative.
				if(nStage!=Constants.YtFTAnyProcStage.ANALYSE_SINGLETREE)
				{
					foreach(string sparePartName in htTargetSpdList.Keys)
					{
						if(nLackCount==0)
						{
							sInvalidList = "《" + sparePartName + "》";
						}
						else
						{
							sInvalidList = sInvalidList + ",《" + sparePartName + "》";
						}
						nLackCount++;
					}
					if(nLackCount>0)
					{
						if(nStage==Constants.YtFTAnyProcStage.QUAL_SINGLETREE)
						{
							sInvalidList = "在当前版本中，<定性分析>要求共享备件所在的门中不允许包含其它备件门：" + sInvalidList;
						}
						else
						{
							sInvalidList = "在当前版本中，<定量分析>要求共享备件所在的门中不允许包含其它备件门：" + sInvalidList;
						}

						sErrInfo = sErrInfo + "\r\n" + sInvalidList;
						nValid = 0;
					}
				}
				nLackCount = 0;
				// Each failing subtree's check text is wrapped in braces and the blocks are joined
				// with commas.
				foreach(string sTreeName in htSonTreeName.Keys)
				{
					sValidCheckStrList = Convert.ToString(htSonTreeName[sTreeName]);
					if(nLackCount==0)
					{
						sSonTreeValidCheckStr = "{\r\n" + sValidCheckStrList + "\r\n}";
					}
					else
					{
						sSonTreeValidCheckStr = sSonTreeValidCheckStr + ",\r\n{\r\n" + sValidCheckStrList + "\r\n}";
					}
					nLackCount++;
				}
				if(nLackCount>0)
				{
					sErrInfo = sErrInfo + "\r\n" + sSonTreeValidCheckStr;
					nValid = 0;
				}

				// Data-completeness reports apply only to positive stages other than the
				// structural one, so missing probabilities do not block structural analysis.
				if(nStage>0 && nStage!=Constants.YtFTAnyProcStage.STRUCT_SINGLETREE)
				{
					nStrLen = sErrLackDecConstName.Length;
					if(nStrLen>0)
					{
						nValid = 0;
						sErrInfo = sErrInfo + "\r\n存在缺少概率数据的底事件：" + sErrLackDecConstName;
					}
					nStrLen = sLamdaStrList.Length;
					if(nStrLen>0)
					{
						nValid = 0;
						sErrInfo = sErrInfo + "\r\n存在缺少故障率数据的底事件：" + sLamdaStrList;
					}
					nStrLen = sDormProbStrList.Length;
					if(nStrLen>0)
					{
						nValid = 0;
						sErrInfo = sErrInfo + "\r\n存在缺少休眠态概率数据的温备件事件：" + sDormProbStrList;
					}

					nStrLen = sDormLamdaStrList.Length;
					if(nStrLen>0)
					{
						nValid = 0;
						sErrInfo = sErrInfo + "\r\n存在缺少休眠态故障率数据的温备件事件：" + sDormLamdaStrList;
					}
					nStrLen = sLifeAveStrList.Length;
					if(nStrLen>0)
					{
						nValid = 0;
						sErrInfo = sErrInfo + "\r\n存在缺少寿命均值的事件：" + sLifeAveStrList;
					}
					nStrLen = sLifeFangChaStrList.Length;
					if(nStrLen>0)
					{
						nValid = 0;
						sErrInfo = sErrInfo + "\r\n存在缺少寿命方差的事件：" + sLifeFangChaStrList;
					}
					// Non-exponential distributions block only the quantitative stage; the lists
					// above still report missing mean or variance for other stages.
					if(bIfHaveNonExpFun==true  && nStage==Constants.YtFTAnyProcStage.QUAN_SINGLETREE)
					{
						nValid = 0;
						sErrInfo += "\r\n当前版本还不能对包含有非指数寿命分布的底事件的故障树进行定量计算！";
					}
				}

				// These two headings are put in front of the accumulated text rather than after
				// it.
				if(bHaveNonSimuGate==true && nStage==Constants.YtFTAnyProcStage.WILDFAILTIME_SIM)
				{
					sErrInfo = "当前版本《无故障时间仿真》功能不能处理《" + sNonSimuGateName + "》！\r\n" + sErrInfo;
					nValid = 0;
				}
				// A time-delay gate fails only when the tree also contains a dynamic gate.
				if(bIfHaveDecConstSW==true)
				{
					if(bHaveDynGate == true)
					{
						sErrInfo = "当前版本不允许在动态故障树中使用静态门中的《顺序与门》，建议将其修改为优先与门！\r\n" + sErrInfo;
						nValid = 0;
					}
				}

				// m_bHaveDynGate is updated only when the structural block runs.
				m_bHaveDynGate = bHaveDynGate;
				if(nValid==0)
				{
					sErrInfo = "模型不符要求！\r\n" + sErrInfo;
					MessageBox.Show(sErrInfo);
				}

				// Runs after the combined message has been shown, so a dynamic, non-static-dynamic
				// tree at the structural stage gets a second message of its own.
				if(nStage==Constants.YtFTAnyProcStage.STRUCT_SINGLETREE && m_bDynTree==true && m_bIfStaticDynTree==false)
				{
					MessageBox.Show("当前版本不支持对动态故障树进行结构重要度的计算！");
					nValid = 0;
				}
			}
			// Set on every path, including when a product-state restriction has already failed.
			m_bHaveMultiResultEvent = bIfHaveSameEventTree;
			return nValid;
		}

		public void Zoom(float dZoomRate)
		{
			// Applies the same factor to both axes so the diagram keeps its proportions.
			this.WorkspaceCaseFlow.Zoom = new Zoom(dZoomRate, dZoomRate);
		}

		/// <summary>
		/// Returns 0 for the same node, 1 when ndTargetNode is an ancestor of ndCurrNode, 2 when
		/// ndCurrNode is an ancestor of ndTargetNode, and -1 otherwise. With root R→G→E, (E,R)
		/// gives 1 and (R,E) gives 2.
		/// </summary>
		public int GetNodeRelation(Node ndCurrNode, Node ndTargetNode)
		{
			int nRelation = -1;
			Link lnCurrLink = new Link();
			Node.LinksCollection lksCurrInLinks = ndCurrNode.InLinks;
			int nFatherCount = lksCurrInLinks.Count;
			Node ndTmpNode = new Node();

			if(ndCurrNode==ndTargetNode)
			{
				nRelation = 0;
			}
			else
			{
				// Each upward step follows only the first in-link, so a node with several parents
				// is related along that one chain only; the walk stops at a node with no in-links.
				while(nFatherCount>0)
				{
					lnCurrLink = lksCurrInLinks[0];
					ndTmpNode = lnCurrLink.Org;
					if(ndTmpNode==ndTargetNode)
					{
						nRelation = 1;
						break;
					}
					else
					{
						lksCurrInLinks = ndTmpNode.InLinks;
						nFatherCount = lksCurrInLinks.Count;
					}
				}
				// The reverse walk runs only when the first walk found nothing.
				if(nRelation<0)
				{
					lksCurrInLinks = ndTargetNode.InLinks;
					nFatherCount = lksCurrInLinks.Count;
					while(nFatherCount>0)
					{
						lnCurrLink = lksCurrInLinks[0];
						ndTmpNode = lnCurrLink.Org;
						if(ndTmpNode==ndCurrNode)
						{
							nRelation = 2;
							break;
						}
						else
						{
							lksCurrInLinks = ndTmpNode.InLinks;
							nFatherCount = lksCurrInLinks.Count;
						}
					}
				}
			}

			return nRelation;
		}

		/// <summary>
		/// Returns -1 when GateType is unset or an empty string, so callers can use a negative
		/// result to mean "not a gate".
		/// </summary>
		public int GetGateNodeType(Node ndGateNode)
		{
			int nGateType = -1;
			if(ndGateNode.Properties["GateType"].Value != null)
			{
				string sGateInfo = Convert.ToString(ndGateNode.Properties["GateType"].Value);
				if (sGateInfo.Length> 0)
				{
					nGateType = Convert.ToInt32(sGateInfo);
				}
			}
			return nGateType;
		}

		/// <summary>
		/// Returns -1 when EventType is unset or empty; GetTargetNodeListInActiveTree relies on
		/// this to tell gates from events.
		/// </summary>
		public int GetEventNodeType(Node ndEventNode)
		{
			int nEventType = -1;
			if(ndEventNode.Properties["EventType"].Value != null)
			{
				string sEventInfo = Convert.ToString(ndEventNode.Properties["EventType"].Value);
				if (sEventInfo.Length > 0)
				{
					nEventType = Convert.ToInt32(sEventInfo);
				}
			}
			return nEventType;
		}


		/// <summary>
		/// Lists top events that have no parent node and lie on neither ancestor chain of the
		/// selection, found through GetNodeRelation.
		/// </summary>
		public List<Node> GetTargetNodeListInActiveTree()
		{
			List<Node> ltTargetEventList = new List<Node>();

			int nNodeType = -1;
			int nType;
			int nRelationType;
			// Requires at least one selected item, and the first one must be a node.
			Node ndCurrNode = (Node)this.workspaceCaseFlow.SelectedItems[0];
			Node ndLinePtNode;
			
			nNodeType = GetEventNodeType(ndCurrNode);
			// When a gate is selected, its parent event from the first in-link is used as the
			// reference point.
			if(nNodeType<0)
			{
				Link lnInEdge = ndCurrNode.InLinks[0];
				ndLinePtNode = lnInEdge.Org;
			}
			else
			{
				ndLinePtNode = ndCurrNode;
			}

			foreach(Node ndCurrEvent in this.workspaceCaseFlow.Nodes)
			{
				if(ndCurrEvent.Properties["EventType"].Value != null)
				{
					nType = Convert.ToInt32(ndCurrEvent.Properties["EventType"].Value);
					// Only parentless top events are candidates; any relation result other than -1
					// excludes the event.
					if(nType==(int)Constants.YtBasicEventType.YTTOPEVENT && ndCurrEvent.Parent==null)
					{
						nRelationType = GetNodeRelation(ndLinePtNode, ndCurrEvent);
						if(nRelationType<0)
						{
							ltTargetEventList.Add(ndCurrEvent);
						}
					}
				}
			}

			return ltTargetEventList;
		}

		/// <summary>
		/// Returns the letter sign for a transit name, assigning the next one on first use. The
		/// first name gets "A"; later new names get the character after the last sign assigned, so
		/// A is followed by B, then C. A repeated name gets its existing sign.
		/// </summary>
		public string RefreshTransitDstList(string sNodeName)
		{
			string sCurrSign = "";
			Hashtable htTransitNameSignList = m_htTransitData.htTransitNameSignList;
			if(htTransitNameSignList==null)
			{
				htTransitNameSignList = new Hashtable();
			}
			if(htTransitNameSignList.ContainsKey(sNodeName))
			{
				sCurrSign = Convert.ToString(htTransitNameSignList[sNodeName]);
			}
			else
			{
				int nCount = htTransitNameSignList.Count;
				if(nCount==0)
				{
					sCurrSign = "A";
				}
				else
				{
					// The previous sign is read from m_htTransitData.sCurrSign, not from the
					// table, so that field must stay in step with the last entry added.
					string sPreSign = m_htTransitData.sCurrSign;
					int nPreOrd = Convert.ToChar(sPreSign);
					sCurrSign = Convert.ToString(Convert.ToChar(nPreOrd+1));
				}
				// The table and the last sign are stored back only when a new entry is added.
				htTransitNameSignList.Add(sNodeName,sCurrSign);
				m_htTransitData.htTransitNameSignList = htTransitNameSignList;
				m_htTransitData.sCurrSign = sCurrSign;
			}			
			return sCurrSign;
		}

		/// <summary>
		/// Returns an empty string for unknown names and expects the table set up through
		/// RefreshTransitDstList.
		/// </summary>
		public string GetTransitSignNameByNodeName(string sNodeName)
		{
			string sSignName = "";
			Hashtable htTransitNameSignList = m_htTransitData.htTransitNameSignList;
			if(htTransitNameSignList.ContainsKey(sNodeName))
			{
				sSignName = Convert.ToString(htTransitNameSignList[sNodeName]);
			}
			return sSignName;
		}

		/// <summary>
		/// Gives the transit gate at nNodeIndex a marker child labelled with its transit sign,
		/// unless one already hangs below it.
		/// </summary>
		public void NormalizeTransitDstNode(int nNodeIndex)
		{
			Point ptTransitNodeLoc = new Point(300,300);
			Node ndTransitGateNode = WorkspaceCaseFlow.Nodes[nNodeIndex];
			Node ndCurrNode = null;
			Node.LinksCollection lksOutLinks = ndTransitGateNode.OutLinks;
			bool bIfHaveTransitTreeNode = false;
			int nTransitSign = -1;
			string sOriEventName = ndTransitGateNode.Text;

			// A destination with TransitSign 0 is treated as an existing marker; the marker
			// created below is given that value, so calling this again adds no duplicate.
			foreach (Link lnCurrLink in lksOutLinks)
			{
				ndCurrNode = lnCurrLink.Dst;
				if(ndCurrNode.Properties["TransitSign"].Value != null)
				{
					nTransitSign = Convert.ToInt32(ndCurrNode.Properties["TransitSign"].Value);
					if(nTransitSign==0)
					{
						bIfHaveTransitTreeNode = true;
						break;
					}
				}
			}
			if(bIfHaveTransitTreeNode==false)
			{
				string sEventName = GetTransitSignNameByNodeName(sOriEventName);
				ptTransitNodeLoc.X = (int)ndTransitGateNode.Location.X;
				ptTransitNodeLoc.Y = (int)ndTransitGateNode.Location.Y;
				// The marker is a square of event-node height placed 10 units to the left of the
				// gate's location, at the same Y.
				ndCurrNode = new Node(ptTransitNodeLoc.X - Constants.YT_EVENT_NODE_HEIGHT - 10, ptTransitNodeLoc.Y,
					Constants.YT_EVENT_NODE_HEIGHT, Constants.YT_EVENT_NODE_HEIGHT, sEventName);

				WorkspaceCaseFlow.Nodes.Add(ndCurrNode);
				ndCurrNode.Shape.Style = ShapeStyle.Transit;
				ndCurrNode.Tag = Constants.YtLogicGateType.YTTRANSITGATE;
				ndCurrNode.Tooltip = "转移门";
				ndCurrNode.Properties["GateType"].Value = "7";
				ndCurrNode.Properties["Level"].Value = Convert.ToString(ndTransitGateNode.Properties["Level"].Value);
				ndCurrNode.Properties["NodeType"].Value = "1";
				ndCurrNode.Properties["TransitSign"].Value = "0";
				ndCurrNode.XSizeable = false;
				ndCurrNode.YSizeable = false;
				ndCurrNode.RemoveChildren = false;
				ndCurrNode.LabelEdit = false;
				// Parenting the marker to the gate and making it neither selectable, resizable nor
				// label-editable leaves the gate as the only node the user works with.
				ndCurrNode.Parent = ndTransitGateNode;
				ndCurrNode.Selectable = false;
				ndCurrNode.AttachmentStyle = AttachmentStyle.Perimeter;
				
				Link lnNewEdge = new Link();
				lnNewEdge.ArrowDst.Style = ArrowStyle.None;
				lnNewEdge.Line.Style = LineStyle.Solid;
				lnNewEdge.Selectable = false;
				// The link has no arrow and cannot be selected, so it serves only to attach the
				// marker; it is also what the TransitSign check above finds on a later call.
				WorkspaceCaseFlow.AddLink(lnNewEdge, ndTransitGateNode, ndCurrNode);
			}
		}
	}
}
