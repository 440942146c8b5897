/*
 * Places the nodes of workspaceCaseFlow as a layered tree and works out event probabilities for
 * it. AutoLayoutForAppend fills m_htLevelNodeList level by level, starting from node 0. At each
 * level LayoutOneLevel pushes crowded neighbours apart and collects the next level.
 * ReLayoutUpLevelNode then climbs back from the deepest level and calls ReLayoutMotherNode to move
 * each parent over its children. GetNodeProb gives a node's value from its properties or from
 * m_htMiddleEventProbList, or 1 under an FDEP trigger state. ComputeCombinProb merges values by
 * inclusion-exclusion over the index combinations that GetCombinationList builds. The level table
 * must be filled before any relayout call reads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Design.Serialization;
using System.Management;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using pledit.Flow;
using Alrerel.Graph;
using WeifenLuo.WinFormsUI.Docking;

namespace pledit.CaseForm
{
	/// <summary>
	/// WorkspaceForm ?????????%?????#Form
	/// </summary>
	public partial class WorkspaceForm : DockContent
	{
#region ???????????????



		/// <summary>
		///	??????%??????
		/// </summary>
		/// <param name="nSonCount">???????</param>
		/// <param name="ndMostLeft">????????????</param>
		/// <param name="ndMostRight">????????????</param>
		/// <param name="nCurrLevel">??????</param>
		private void ReLayoutMotherNode(int nSonCount, Node ndMostLeft, Node ndMostRight, int nCurrLevel)
		{
			// ndMostLeft's parent is the node to centre, and its parent (the grandparent) is
			// centred over the same children too. Both are re-read by Index from
			// workspaceCaseFlow.Nodes before any move.
			Node ndParent = GetParentNode(ndMostLeft);
			Node ndParPar = GetParentNode(ndParent);
			int nOldX;
			int nMotherDistance = 0;
			PointF pntParent = new PointF(100,100);
			PointF pntParPar = new PointF(100,100);
			PointF pntTemp = new PointF(100,100);
			// Holds the nodes of level nCurrLevel-1 in list order. The search below leaves k at
			// the position whose Index equals the grandparent's, or at lenk when there is none.
			// The neighbours at k-1 and k+1 are the ones checked for collisions.
			List<Node> ltUpLevNode = (List<Node>)m_htLevelNodeList[nCurrLevel-1];
			Node ndMostLeftUp = null;
			Node ndMostRightUp = null;
			int k;
			int lenk;
			lenk = ltUpLevNode.Count;
			k = 0;
			Node ndUpLev;

			//??????????xy?????
			bool bCanMove = false;
			int Mdif = 0;
			int nDir = -1;

			ndParent = workspaceCaseFlow.Nodes[ndParent.Index];
			ndParPar = workspaceCaseFlow.Nodes[ndParPar.Index];

			for(; k<lenk; k++)
			{
				ndUpLev = ltUpLevNode[k];
				if( (ndUpLev.Index == ndParPar.Index) )
					break;
			}

			// The old parent X is kept so that the parent's shift (nMotherDistance) can be applied
			// to its children afterwards.
			nOldX = (int)ndParent.Location.X;
			ndMostLeft = workspaceCaseFlow.Nodes[ndMostLeft.Index];

			// With one child the parent is centred on that child and clamped at 0: child X 40,
			// width 60, and parent width 80 give 40+30-40 = 30. ndMostRight is only read in the
			// other branch, since the caller can pass a node left over from an earlier group when
			// the count is 1.
			if(nSonCount==1)
			{
				pntParent.X = ndMostLeft.Location.X + ndMostLeft.Rect.Width/2 - ndParent.Rect.Width/2;
				if( pntParent.X<0 )
					pntParent.X = 0;
				pntParPar.X =  ndMostLeft.Location.X + ndMostLeft.Rect.Width/2 - ndParPar.Rect.Width/2;
				if( pntParPar.X<0 )
					pntParPar.X = 0;
			}
			else
			{
				// With several children the parent is centred on the span from the leftmost
				// child's X to the rightmost child's right edge. Edges 0 and 200+60 give a middle
				// of 130, so a parent of width 80 goes to 90. This branch has no clamp at 0.
				ndMostRight = workspaceCaseFlow.Nodes[ndMostRight.Index];
				pntParent.X = (ndMostLeft.Location.X+ndMostRight.Location.X+ndMostRight.Rect.Width)/2 - ndParent.Rect.Width/2;
				pntParPar.X = (ndMostLeft.Location.X+ndMostRight.Location.X+ndMostRight.Rect.Width)/2 - ndParPar.Rect.Width/2;
			}


			// With neighbours on level nCurrLevel-1, the new grandparent box plus
			// YT_BROTHER_EVENT_GAP must not reach a neighbour. A right-side clash sets nDir 1 and
			// a positive Mdif, the overlap: X 100, width 80 and gap 20 against a neighbour at 180
			// give 20. A left-side clash at the last position sets nDir 0 and a negative Mdif: a
			// neighbour at X 0 with width 100 and gap 20 against X 110 gives -10.
			if(lenk>1)
			{
				bCanMove = false;
				if(k==0)            //??p???????????????????
				{
					ndMostRightUp = ltUpLevNode[k+1];
					if( pntParPar.X + ndParPar.Rect.Width + Constants.YT_BROTHER_EVENT_GAP 
						> ndMostRightUp.Location.X )        //?????X???y???????????X??
					{
						bCanMove = false;
						nDir = 1;
						Mdif = (int)(pntParPar.X + ndParPar.Rect.Width + Constants.YT_BROTHER_EVENT_GAP - ndMostRightUp.Location.X); //X????????
					}
					else                   //?????
					{
						bCanMove = true;
					}
				}
				else if(k==(lenk-1))
				{
					ndMostLeftUp = ltUpLevNode[k-1];
					if( ndMostLeftUp.Location.X + ndMostLeftUp.Rect.Width + Constants.YT_BROTHER_EVENT_GAP
						>pntParPar.X)   //??!2-?????X??
					{
						bCanMove = false;
						nDir = 0;
						Mdif = (int)(pntParPar.X - (ndMostLeftUp.Location.X + ndMostLeftUp.Rect.Width 
							+ Constants.YT_BROTHER_EVENT_GAP));
					}
					else
					{
						bCanMove = true;
					}
				}
				else
				{
					// Between two neighbours a left clash only blocks the move: Mdif stays 0 and
					// nothing moves. A right clash is handled as for the first position.
					ndMostLeftUp = ltUpLevNode[k-1];

					if(ndMostLeftUp.Location.X + ndMostLeftUp.Rect.Width + Constants.YT_BROTHER_EVENT_GAP
						>pntParPar.X)   //??!2-?????X??
					{
						bCanMove = false;
					}
					else
					{
						ndMostRightUp = ltUpLevNode[k+1];
						if( pntParPar.X + ndParPar.Rect.Width + Constants.YT_BROTHER_EVENT_GAP 
							> ndMostRightUp.Location.X )        //?????X???y???????????X??
						{
							bCanMove = false;
							nDir = 1;
							Mdif = (int)(pntParPar.X + ndParPar.Rect.Width + Constants.YT_BROTHER_EVENT_GAP - ndMostRightUp.Location.X); //X????????
						}
						else                   //?????
						{
							bCanMove = true;
						}
					}
				}

				// With free space the grandparent and the parent take their centred X, with Y
				// unchanged. Every child of the parent is then shifted by the parent's own shift.
				if(bCanMove)
				{
					pntParPar.Y = ndParPar.Location.Y;
					ndParPar.Location = pntParPar;      //??PAR????

					pntParent.Y = ndParent.Location.Y;
					ndParent.Location = pntParent;

					nMotherDistance = (int)pntParent.X - nOldX; //???????????%?
					Item.ChildrenCollection sons;
					sons = ndParent.Children;
					int nAlikeTransit = -1;
					Node ndTransitSon = null;
					PointF pntTransit = new PointF(0,0);
					foreach(Node ndSonEve in sons)
					{
						pntTemp.X = ndSonEve.Location.X+nMotherDistance;
						pntTemp.Y = ndSonEve.Location.Y;
						ndSonEve.Location = pntTemp;
						//??????????????????????????
						if( ndSonEve.Properties["AlikeTransitSign"].Value!=null )
						{
							// A child whose AlikeTransitSign is 1 also carries its first child by
							// the same shift. A child without that property set is only moved
							// itself.
							nAlikeTransit = Convert.ToInt32(ndSonEve.Properties["AlikeTransitSign"].Value);
							if(nAlikeTransit==1)
							{
								ndTransitSon = ndSonEve.Children[0];
								pntTransit.X = ndTransitSon.Location.X+nMotherDistance;
								pntTransit.Y = ndTransitSon.Location.Y;
								ndTransitSon.Location = pntTransit;
							}
						}
					}
				}
				else if(Mdif!=0)
				{
					// When a clash blocks the move, no centring is done. Instead the grandparent's
					// same-level brothers are moved by Mdif in direction nDir, and the
					// grandparent, parent and children are moved by Mdif from where they stand.
					Node ndMostLeftNode;

					ndMostLeftNode = GetMostLeftNodeInOneLevel( nCurrLevel-1 );
					// Leftward moves are limited so the leftmost node of level nCurrLevel-1 stays
					// at X 5 or more. With that node at X 12, a Mdif of -10 becomes 5-12 = -7; at
					// X 5 or less no move happens at all.
					if(Mdif<0 && nDir==0)
					{
						if(ndMostLeftNode.Location.X>5)   //???????Y?????
						{
							int Mdaif = -Mdif;
							if(Mdaif>(ndMostLeftNode.Location.X- 5))  //?Y??????????????X???2
							{
								Mdif = (int)(5 - ndMostLeftNode.Location.X);
							}
						}
						else
						{
							Mdif = 0;
						}
					}
					if(Mdif!=0)
					{
						HorMoveBroInSameLevelForSpecNode(ndParPar,Mdif,nDir);	
						pntParPar = ndParPar.Location;
						pntParPar.X = pntParPar.X + Mdif;
						pntParPar.Y = ndParPar.Location.Y;
						ndParPar.Location = pntParPar;

						pntParent = ndParent.Location;
						pntParent.X = pntParent.X + Mdif;
						pntParent.Y = ndParent.Location.Y;
						ndParent.Location = pntParent;

						// The parent has not moved before this point, so its X was still nOldX and
						// nMotherDistance equals Mdif. The transit grandchildren therefore move as
						// far as the children.
						nMotherDistance = (int)pntParent.X - nOldX; //???????????%?
						Item.ChildrenCollection sons;
						sons = ndParent.Children;
						int nAlikeTransit = -1;
						Node ndTransitSon = null;
						PointF pntTransit = new PointF(0,0);
						foreach(Node ndSonEve in sons)
						{
							pntTemp.X = ndSonEve.Location.X+Mdif;
							pntTemp.Y = ndSonEve.Location.Y;
							ndSonEve.Location = pntTemp;
							//??????????????????????????
							if( ndSonEve.Properties["AlikeTransitSign"].Value!=null )
							{
								nAlikeTransit = Convert.ToInt32(ndSonEve.Properties["AlikeTransitSign"].Value);
								if(nAlikeTransit==1)
								{
									ndTransitSon = ndSonEve.Children[0];
									pntTransit.X = ndTransitSon.Location.X+nMotherDistance;
									pntTransit.Y = ndTransitSon.Location.Y;
									ndTransitSon.Location = pntTransit;
								}
							}
						}

					}
				}
			}
			else if(lenk==1)
			{
				// The grandparent is alone on its level, so there is nothing to collide with and
				// the centred positions are applied directly. An empty level moves nothing.
				pntParPar.Y = ndParPar.Location.Y;
				ndParPar.Location = pntParPar;

				pntParent.Y = ndParent.Location.Y;
				ndParent.Location = pntParent;

				nMotherDistance = (int)pntParent.X - nOldX; //???????????%?
				Item.ChildrenCollection sons;
				sons = ndParent.Children;
				int nAlikeTransit = -1;
				Node ndTransitSon = null;
				PointF pntTransit = new PointF(0,0);
				foreach(Node ndSonEve in sons)
				{
					pntTemp.X = ndSonEve.Location.X+nMotherDistance;
					pntTemp.Y = ndSonEve.Location.Y;
					ndSonEve.Location = pntTemp;
					//??????????????????????????
					if( ndSonEve.Properties["AlikeTransitSign"].Value!=null )
					{
						nAlikeTransit = Convert.ToInt32(ndSonEve.Properties["AlikeTransitSign"].Value);
						if(nAlikeTransit==1)
						{
							ndTransitSon = ndSonEve.Children[0];
							pntTransit.X = ndTransitSon.Location.X+nMotherDistance;
							pntTransit.Y = ndTransitSon.Location.Y;
							ndTransitSon.Location = pntTransit;
						}
					}
				}
			}
		}




		/// <summary>
		/// Splits the given level into runs of consecutive nodes that share a parent, compared by
		/// Index. ReLayoutMotherNode is called once per run with its size, first node and last
		/// node. Same-parent nodes that are not adjacent in the list form separate runs. Parents A,
		/// A, B give calls (2, first, second) and (1, third). The method then recurses to the level
		/// above until level 1 has been handled.
		/// </summary>
		public void ReLayoutUpLevelNode(int nCurrLevel)
		{
			int nCurrLevelCount=0;
			int n=0;
			Node ndCurr;
			Node ndMostLeftOne = null;
			Node ndMostRightOne = null;
			int nSonCountInPare = 0;
			Node ndLastParent = null;
			Node ndPreParent = null;
			PointF pntLeftNode = new PointF(100,100);
			PointF pntRightNode = new PointF(100,100);
			PointF pntCurr = new PointF(100,100);
			List<Node> ltCurrLevelNode = (List<Node>)m_htLevelNodeList[nCurrLevel];
			nCurrLevelCount = ltCurrLevelNode.Count;
			for(n=0;n<nCurrLevelCount;n++)
			{
				ndCurr = ltCurrLevelNode[n];
				ndPreParent = GetParentNode(ndCurr);
				// A new parent closes the previous run before the next one starts.
				if( (ndLastParent!=null) && (ndPreParent.Index!=ndLastParent.Index)  ) //??
				{
					ReLayoutMotherNode(nSonCountInPare,ndMostLeftOne,ndMostRightOne,nCurrLevel);
					ndMostLeftOne = ndCurr;
					nSonCountInPare = 0;
					ndLastParent = ndPreParent;
				}
				else if(ndLastParent==null)
				{
					ndLastParent = ndPreParent;
					nSonCountInPare = 0;
					ndMostLeftOne = ndCurr;
				}
				else
				{
					ndMostRightOne = ndCurr;
				}
				nSonCountInPare = nSonCountInPare+1;
			}
			// The last run is only closed after the loop. An empty level makes no call but still
			// recurses.
			if(nCurrLevelCount>0)
			{
				ReLayoutMotherNode(nSonCountInPare,ndMostLeftOne,ndMostRightOne,nCurrLevel);
			}

			if(nCurrLevel>1)
			{
				ReLayoutUpLevelNode(nCurrLevel-1);
			}
		}


		//???ndCurr??????????
		private Node GetParentNode(Node ndCurr)
		{
			// Index 0 is taken as the root and gets null. Any other node's parent is the origin of
			// its first incoming link; further incoming links are not considered.
			Node ndParent = null;
			int nIndexCurr;
			nIndexCurr = ndCurr.Index;

			if(nIndexCurr>0)
			{
				Link inCurr;
				inCurr = ndCurr.InLinks[0];
				//??????????1??????????????????
				ndParent = inCurr.Org;
			}
			return ndParent;
		}

		//???ndleft?ndright??????
		private Node GetAnceYongBrother(Node ndLeft, Node ndRight)
		{
			// Climbs from the parents of ndLeft and ndRight until the two match. Each pass steps
			// both up two links: first to the node above, then to that node's parent. ndRightTem
			// ends as the node on the right branch whose parent is the matching node, and that
			// node is returned. When ndLeft and ndRight already share a parent the loop never runs
			// and null is returned, so the caller moves ndRight itself.
			Node ndBroEve = null;
			Node ndLeftPar;
			Node ndRightPar;
			Node ndLeftTem;
			Node ndRightTem = null;
			
			ndLeftPar = GetParentNode(ndLeft);  //??ndLeft???????
			ndRightPar = GetParentNode(ndRight);//??ndRight???????
			while( ndLeftPar.Index != ndRightPar.Index)  //?ndLeft?????ndRight???????? ?????????%??????
			{
				Link inLeftParTem;      //????????????????????
				inLeftParTem = ndLeftPar.InLinks[0];
				ndLeftTem = inLeftParTem.Org;
				inLeftParTem = ndRightPar.InLinks[0];
				ndRightTem = inLeftParTem.Org;

				ndLeftPar = GetParentNode(ndLeftTem); //??ndLeft???????
				ndRightPar = GetParentNode(ndRightTem);//??ndRight???????
				if(ndLeftPar==null||ndRightPar==null)
				{
					break;
				}
			}
			if(ndLeftPar.Index==ndRightPar.Index)      //???????
			{
				ndBroEve = ndRightTem;		//??ndRightTem?????????????????
			}

			return ndBroEve;
		}


				
				
		//nType=0?????˽?????,nType=1???????%????
		private int GetNearestGapForAllPostLevel(int nCurrLevel, Node ndCurrNode, int nType)
		{
			// Scans each level below nCurrLevel for as long as m_htLevelNodeList has it. A node
			// under any member of GetFullPartNodeListInSameLevel's list goes to one group; a node
			// only under ndCurrNode goes to the other. With nType 0 the rightmost node of the
			// first group becomes ndPostNode and the leftmost of the second becomes ndCompareNode;
			// nType 1 swaps the roles. The smallest gap from ndPostNode's right edge to
			// ndCompareNode over all levels is returned, or 100000 if no level has both.
			int nGap = 100000;
			Hashtable htNodePostLevel = new Hashtable();
			Hashtable htLeftNodeForSameLevel = new Hashtable();
			int nPostLevel = nCurrLevel+1;
			List<Node> ltCurrLevelNode;
			bool bIsPostNode = false;
			bool bIsPostNode2 = false;
			Node ndPostNode;
			Node ndCompareNode = null;

			//?????SameNodeFullPart?????
			List<Node> ltFullPartNode = new List<Node>();
			ltFullPartNode = GetFullPartNodeListInSameLevel(nCurrLevel,ndCurrNode,nType);

			while( m_htLevelNodeList.ContainsKey(nPostLevel) )
			{
				ltCurrLevelNode = (List<Node>)m_htLevelNodeList[nPostLevel];

				ndPostNode = null;
				ndCompareNode = null;
				foreach(Node m in ltCurrLevelNode)
				{
					//?????????????????SameNodeFullPart????4?
					bIsPostNode = false;
					foreach(Node n2 in ltFullPartNode)
					{
						bIsPostNode = IfPostOfSpecNode(m,n2);
						if(bIsPostNode)
						{
							break;
						}
					}
					if(bIsPostNode)
					{
						if(nType==0)   //???????*‰???4?X????????????????
						{
							if(ndPostNode==null)
							{
								ndPostNode = m;
							}
							else
							{
								if(m.Location.X>ndPostNode.Location.X)
								{
									ndPostNode = m;
								}
							}
						}
						else
						{
							if(ndCompareNode==null)
							{
								ndCompareNode = m;
							}
							else
							{
								if(m.Location.X<ndCompareNode.Location.X)
								{
									ndCompareNode = m;
								}
							}
						}
					}
					else  //????????4??????????????4?X???????????
					{
						bIsPostNode2 = IfPostOfSpecNode(m,ndCurrNode);

						if(bIsPostNode2)
						{
							if(nType==0)
							{
								if(ndCompareNode==null)
								{
									ndCompareNode = m;
								}
								else
								{
									if(m.Location.X<ndCompareNode.Location.X)
									{
										ndCompareNode = m;
									}
								}
							}
							else
							{
								if(ndPostNode==null)
								{
									ndPostNode = m;
								}
								else
								{
									if(m.Location.X>ndPostNode.Location.X)
									{
										ndPostNode = m;
									}
								}
							}
						}
					}
				}
				//?!Y???
				if(ndPostNode!=null && ndCompareNode!=null)
				{
					int dif=0;
					// Convert.ToInt16 rounds the float difference and throws OverflowException
					// outside the short range. A negative result means the two nodes overlap.
					dif = Convert.ToInt16(ndCompareNode.Location.X - (ndPostNode.Location.X+ndPostNode.Rect.Width));
					if(dif<nGap)
					{
						nGap = dif;
					}
				}
				nPostLevel++;
			}
			return nGap;
		}



		/// <summary>
		/// Returns the node nearest to ndCurr among those strictly left of its X. On ties the first
		/// one found is kept; the result is null when no node lies to the left.
		/// </summary>
		private Node GetLeftNeighborNode(Node ndCurr, List<Node> ltCurrLevelNode)
		{
			Node ndLeft = null;
			int nGap = 100000;
			int nTemp;
			foreach(Node n in ltCurrLevelNode)
			{
				if(n.Location.X<ndCurr.Location.X)
				{
					nTemp = (int)(ndCurr.Location.X - n.Location.X);
					if(nTemp<nGap)
					{
						ndLeft = n;
						nGap = nTemp;
					}
				}
			}
			return ndLeft;
		}

		/// <summary>
		/// Walks one level in list order and compares each node with the one before it. If the
		/// space between the earlier node's right edge and this node's X is under
		/// YT_BROTHER_EVENT_GAP, the shortfall is applied as a rightward move. Each node's sons,
		/// from GetSonEventList, are appended in order to form the returned next level, so the next
		/// level follows this level's order.
		/// </summary>
		private List<Node> LayoutOneLevel(int nLevel, List<Node> ltCurrLevelNode)
		{
			List<Node> ltNextLevel = new List<Node>();
			Node ndLeftEve = new Node();
			int mm,nn;
			List<Node> ltSonCur = new List<Node>();
			int count = 0;
			int nRightGrap = 0;
			int nLeftGrap = 0;
			int Len;
			int offset=0;
			Node ndTop;
			
			foreach(Node nd in ltCurrLevelNode)     
			{		
				if(count>0)
				{
					nRightGrap = (int)(ndLeftEve.Location.X + ndLeftEve.Rect.Width );
					nLeftGrap = (int)nd.Location.X;
					Len = nLeftGrap - nRightGrap;
					// Example: an earlier node at X 0 with width 100, this node at X 110 and a gap
					// of 20 give Len 10, so the offset is 10. The node GetAnceYongBrother returns
					// is moved with its sons and its same-level brothers; this node is moved alone
					// when both nodes share a parent.
					if(Len<Constants.YT_BROTHER_EVENT_GAP)
					{
						offset = (Constants.YT_BROTHER_EVENT_GAP - Len);
						ndTop = GetAnceYongBrother(ndLeftEve,nd);
						if(ndTop!=null)
						{
							HorMoveSpecNodeAndSonNode(ndTop,offset);
							HorMoveBroInSameLevelForSpecNode(ndTop,offset,1);
						}
						else
						{
							HorMoveSpecNodeAndSonNode(nd,offset);
							HorMoveBroInSameLevelForSpecNode(nd,offset,1);
						}
					}
				}

				//??ltSonCur?????
				ltSonCur = GetSonEventList(nd);
				for(mm=ltSonCur.Count,nn=0;nn<mm;nn++)
				{
					ltNextLevel.Add(ltSonCur[nn]);
				}
				ndLeftEve = nd;
				count = count+1;
			}
			return ltNextLevel;
		}

		/// <summary>
		/// Rebuilds m_htLevelNodeList from scratch: key 0 gets node 0, and each later key gets the
		/// list LayoutOneLevel returns for the key before it. Layout runs only when the flow has
		/// more than one node and m_bAutoSelfLayout is set. The loop ends after storing the first
		/// empty level, so ReLayoutUpLevelNode starts from that empty level and moves straight on
		/// to the one above. The return value is 0 on every path.
		/// </summary>
		public int AutoLayoutForAppend()
		{
			int nRetVal = 0;
			int nFirstLevelCount = 0;
			int k = 0;
			List<Node> ltFirstLevel = new List<Node>();
			m_htLevelNodeList.Clear();
			// The list is added to the table before it is filled. The table keeps the same list
			// object, so the node 0 added next is in it.
			m_htLevelNodeList.Add(0,ltFirstLevel);
			nFirstLevelCount = workspaceCaseFlow.Nodes.Count;
			if(nFirstLevelCount>1)
			{
				Node ndRootEvent = workspaceCaseFlow.Nodes[0];
				ltFirstLevel.Add(ndRootEvent);
				if(m_bAutoSelfLayout)
				{
					while(nFirstLevelCount>0)
					{
						ltFirstLevel = LayoutOneLevel(k, ltFirstLevel);
						nFirstLevelCount = ltFirstLevel.Count;
						k++;
						m_htLevelNodeList.Add(k, ltFirstLevel);
					}
					ReLayoutUpLevelNode(k);
				}
			}
			return nRetVal;
		}

		//??????????????
		private bool IfIndependentSonTree(Node ndGateNode,Hashtable htMultiCauseEventList)		
		{
			// A gate's sub-tree counts as independent unless one of its direct sons is itself a
			// key of htMultiCauseEventList. It also fails when a son with EventType 1 has such a
			// key's node under it. A gate with no out-links gives true.
			bool bIndependentSonTree = true;
			Node ndSon;
			int nNodeIndex;
			Node ndNode;
			bool bPost = false;
			int nSonType = -1;
			foreach(Link outLinkGate in ndGateNode.OutLinks)
			{
				ndSon = outLinkGate.Dst;
				nSonType = Convert.ToInt32(ndSon.Properties["EventType"].Value);
				nNodeIndex = ndSon.Index;
				if(htMultiCauseEventList.ContainsKey(nNodeIndex)) //?4?????????
				{
					bIndependentSonTree = false;
					break;
				}
				else  //??????
				{
					if(nSonType==1)
					{
						foreach(int m in htMultiCauseEventList.Keys)  //??????????????
						{
							ndNode = WorkspaceCaseFlow.Nodes[m];
							bPost = IfPostOfSpecNode(ndNode,ndSon);  //????!??
							if(bPost)
							{
								bIndependentSonTree = false;
								break;
							}
						}
						if(!bIndependentSonTree)
						{
							break;
						}
					}
				}
			}
			return bIndependentSonTree;
		}

		//??????????????????????????
		private bool IfInOneBigFamily(List<int> ltSameNameNodeIndexList, int nCurrNodeIndex,
			Hashtable htMultiCauseEventList)
		{
			bool bInBigFamily = true;
			Node ndCurr;
			ndCurr = WorkspaceCaseFlow.Nodes[nCurrNodeIndex];
			Node ndPair;
			YtAnceNodeIndexListData ytAnceListData;
			Hashtable htBigFamilyNodeIndexList = null;
			bool bTemp = false;
			bool bTemp2 = false;
			// Each other listed event with the same name must stand under the current node and
			// have every one of its htNodeIndexList nodes related to the current node by
			// IfPostOfSpecNode, in either direction. An empty name list gives true.
			foreach(int n in ltSameNameNodeIndexList)
			{
				if(n!=nCurrNodeIndex && htMultiCauseEventList.ContainsKey(n))
				{
					if(!IfPostOfSpecNode(WorkspaceCaseFlow.Nodes[n],ndCurr))
					{
						bInBigFamily = false;
						break;
					}
					ytAnceListData = (YtAnceNodeIndexListData)htMultiCauseEventList[n];
					htBigFamilyNodeIndexList = ytAnceListData.htNodeIndexList;
					foreach(int nKey in htBigFamilyNodeIndexList.Keys)
					{
						if(nKey!=nCurrNodeIndex)
						{
							ndPair = WorkspaceCaseFlow.Nodes[nKey];
							bTemp = IfPostOfSpecNode(ndCurr,ndPair);
							if(!bTemp)
							{
								bTemp2 = IfPostOfSpecNode(ndPair,ndCurr);
								if(!bTemp2)
								{
									bInBigFamily = false;
									break;
								}
							}
						}
					}
					if(!bInBigFamily)
					{
						break;
					}
				}
			}		
			return bInBigFamily;
		}

		//????????????4?
		private List<int> GetAllSameNameEventList(string sEventName,Hashtable htMultiCauseEventList)
		{
			// Collects the keys of htMultiCauseEventList whose node Text equals sEventName
			// exactly. The order follows Hashtable enumeration, which is not defined.
			List<int> ltIndex = new List<int>();
			string sName;
			Node ndNode;
			foreach(int n in htMultiCauseEventList.Keys)
			{
				ndNode = WorkspaceCaseFlow.Nodes[n];
				sName = ndNode.Text;
				if(sName==sEventName)
				{
					ltIndex.Add(n);
				}
			}
			return ltIndex;
		}

		//????????????????
		private int GetSonTreeIndependentState(Node ndGateNode,Hashtable htMultiCauseEventList)		
		{
			// Returns 1, 2 or 0. A son that is a key of htMultiCauseEventList, or whose name is in
			// the repeat table, sets 2. If that son's same-name group fails IfInOneBigFamily for
			// the gate, the value becomes 0. For a son of EventType 1 that is in neither table,
			// each multi-cause event under it has its same-name group checked the same way. The
			// son loop stops once the value is 0.
			int nSonTreeStyle = 1; //Independent Son Tree
			Node ndSon;
			string sSonName;
			int nNodeIndex;
			Node ndTemp;
			bool bPost = false;
			int nSonType = -1;
			List<int> ltSameNameNodeIndexList = null;
			bool bInBigFamily = false;
			Hashtable htRepeatSonTreeEvents = new Hashtable(); 
			// The repeat table comes from the last entry of m_ltStepAuxDataList and is keyed by
			// event name. With no entries it is an empty table.
			int nStepCount = m_ltStepAuxDataList.Count;
			YtStepProbCompAuxData ytFatherStepCompData;
			ytFatherStepCompData= new YtStepProbCompAuxData();
			if(nStepCount>0)
			{
				ytFatherStepCompData = m_ltStepAuxDataList[nStepCount-1];
				htRepeatSonTreeEvents = ytFatherStepCompData.htDepentSonTreeNodeList;
			}

			foreach(Link outLinkGate in ndGateNode.OutLinks)
			{
				ndSon = outLinkGate.Dst;
				nSonType = Convert.ToInt32(ndSon.Properties["EventType"].Value);

				nNodeIndex = ndSon.Index;
				sSonName = ndSon.Text;
				if(htMultiCauseEventList.ContainsKey(nNodeIndex)||htRepeatSonTreeEvents.ContainsKey(sSonName)) //?4?????????
				{
					nSonTreeStyle = 2;

					//LOC+LOF
					ltSameNameNodeIndexList = GetAllSameNameEventList(sSonName,htMultiCauseEventList);
					bInBigFamily = IfInOneBigFamily(ltSameNameNodeIndexList,ndGateNode.Index,htMultiCauseEventList);
					if(!bInBigFamily)
					{
						nSonTreeStyle = 0;
					}
					else
					{
						// A repeated son name also pulls in every multi-cause event standing under
						// the son. Each of their same-name groups must pass IfInOneBigFamily as
						// well.
						if(htRepeatSonTreeEvents.ContainsKey(sSonName))
						{
							foreach(int m in htMultiCauseEventList.Keys)  //??????????????
							{
								ndTemp = WorkspaceCaseFlow.Nodes[m];

								bPost = IfPostOfSpecNode(ndTemp,ndSon);  //????!??

								if(bPost)
								{
									sSonName = ndTemp.Text;

									//LOC+LOF
									ltSameNameNodeIndexList = GetAllSameNameEventList(sSonName,htMultiCauseEventList);
									bInBigFamily = IfInOneBigFamily(ltSameNameNodeIndexList,ndGateNode.Index,htMultiCauseEventList);
									if(!bInBigFamily)
									{
										nSonTreeStyle = 0;
										break;
									}
								}
							}
						}
					}
				}
				else if(nSonType==1)
				{
					foreach(int m in htMultiCauseEventList.Keys)  //??????????????
					{
						ndTemp = WorkspaceCaseFlow.Nodes[m];

						bPost = IfPostOfSpecNode(ndTemp,ndSon);  //????!??

						if(bPost)
						{
							if(htRepeatSonTreeEvents.ContainsKey(ndSon.Text))
							{
								nSonTreeStyle = 2;
							}
							sSonName = ndTemp.Text;

							//LOC+LOF
							ltSameNameNodeIndexList = GetAllSameNameEventList(sSonName,htMultiCauseEventList);
							bInBigFamily = IfInOneBigFamily(ltSameNameNodeIndexList,ndGateNode.Index,htMultiCauseEventList);
							if(!bInBigFamily)
							{
								nSonTreeStyle = 0;
							}
						}

					}
				}
				if(nSonTreeStyle==0)
				{
					break;
				}
			}
			return nSonTreeStyle;
		}



		//????????????????????????????????????????
		//????????????????????!??
		private bool IfAllComputableSons(Node ndGateNode)
		{
			bool bAllComputable = false;
			return bAllComputable;
		}



		/// <summary>
		/// Returns every m-element combination of elements, each in input order. When num equals m
		/// (and m is not 1) the whole list is returned once. When m is 1 there is one single-item
		/// list per element. Otherwise each leading element is taken off in turn and put before
		/// every (m-1)-combination of the rest. For [0,1,2] and m 2 the result is [0,1], [0,2],
		/// [1,2]. An m above num gives an empty list.
		/// </summary>
		public List<List<T>> GetCombinationList<T>(List<T> elements, int m)
		{
			List<List<T>> list = new List<List<T>>();
			List<List<T>> list2 = null;
			List<T> ltTem = null;
			T temp;
			List<T> elements2 = new List<T>(elements);
			int num = 0;
			int count = 0;
			bool bOutOfMem = false;
			
			if (elements != null)
				num = elements.Count;
			
			if((num==m) && (m!=1) )
			{
				list.Add(elements2);
				return list;
			}
			if (m == 1)
			{
				foreach (T t in elements2)
				{
					ltTem = new List<T>();
					ltTem.Add(t);
					list.Add(ltTem);
					ltTem = null;
				}
				return list;
			}
			
			for (int ii=0; ii <= (num - m); ii++)
			{
				temp = elements2[0];
				elements2.RemoveAt(0);
				
				list2 = this.GetCombinationList<T>(elements2, m - 1);
				for (int j = 0; j < list2.Count; j++)
				{
					ltTem = new List<T>();
					ltTem.Add(temp);
					ltTem.AddRange(list2[j]);
					list.Add(ltTem);
					count = list.Count;
					// A list that passes 20,000,000 entries is cleared and returned empty. When
					// this happens in the outermost call, ComputeSpecLevelStepVal sees no
					// combinations and returns -1.
					if(count>20000000)
					{
						bOutOfMem = true;
						list.Clear();
						break;
					}

					ltTem = null;
					
				}
				if(bOutOfMem)
				{
					break;
				}
			}

			return list;
		}
		
		/// <summary>
		/// Multiplies the values at the listed indices: [0,2] over 0.1, 0.2, 0.3 gives 0.03. An
		/// empty index list gives 0.
		/// </summary>
		private double GetOneSeqVal(List<short> ltSeqList, List<double> ltElemValList)
		{
			double dOneSeqVal = 0f;
			int nlum=0;
			double nOne = 0;
			int nElemIndex = -1;
			int nSeqLen = ltSeqList.Count;	
			for(nlum=0; nlum<nSeqLen; nlum++)
			{
				nElemIndex = ltSeqList[nlum];
				nOne = Convert.ToDouble( ltElemValList[nElemIndex] );
				if(nlum==0)
				{
					dOneSeqVal = nOne;
				}
				else
				{
					dOneSeqVal = dOneSeqVal * nOne;
				}
			}
			return dOneSeqVal;
		}
		
		//??????nLevel?????????ZValue
		private double ComputeSpecLevelStepVal(int nLevel, List<double> ltElemValList)
		{
			// Sums the products over every index combination of size nLevel, which is the
			// nLevel-th elementary symmetric sum. Level 2 over 0.1, 0.2, 0.3 gives 0.02+0.03+0.06
			// = 0.11. Returns -1 when GetCombinationList gives nothing, as when nLevel exceeds the
			// number of values.
			double dTempSum = 0f;
			int nCount;
			List<short> ltOriginalIndexs = new List<short>();
			List<short> ltSameLevr = new List<short>();
			List<List<short>> listSeqLists;
					
			int nLum = 0;
			short snLum=0;
			double dSeqSum=0;
				
			int nElemCount = ltElemValList.Count;
			// Indices are kept as short to match the List<short> that GetOneSeqVal reads.
			for(snLum=0; snLum<nElemCount; snLum++)
			{
				ltOriginalIndexs.Add(snLum);
			}
		
			listSeqLists = this.GetCombinationList<short>(ltOriginalIndexs, nLevel);
			nCount = listSeqLists.Count;
			if(nCount>0)
			{
				for(nLum=0; nLum<nCount; nLum++)
				{
					ltSameLevr = listSeqLists[nLum];	//??nLevel?????????
					dSeqSum = GetOneSeqVal(ltSameLevr, ltElemValList);
					dTempSum = dTempSum + dSeqSum;
				}
			}
			else
			{
				dTempSum = -1;
			}

			// The combination list can be large, so it is emptied and trimmed before the method
			// returns.
			listSeqLists.Clear();
			listSeqLists.TrimExcess();
			listSeqLists = null;
			return dTempSum;
		}
		
		//??????????????
		private double ComputeCombinProb(List<double> ltElemValList)
		{
			// Applies inclusion-exclusion: the sum of (-1)^(k+1) times the level-k sum, for k from
			// 1 upward. For independent events this is the probability that at least one occurs.
			// Values 0.1, 0.2, 0.3 give 0.6-0.11+0.006 = 0.496, which matches 1-0.9*0.8*0.7. An
			// empty list gives 0.
			double dZValueSum = 0d;
			int nElemCount = ltElemValList.Count;	
			double dSpecSum = 0;	//??nLevel?????????ZValue
			
			int nlum;
			double dTemp = 0;

			double dTempOld = 0;
			for(nlum=1; nlum<=nElemCount; nlum++)
			{
				dSpecSum = ComputeSpecLevelStepVal(nlum, ltElemValList);

				// Forces a collection of the combination lists just released, before the next
				// level builds its own.
				System.GC.Collect();
			
				// Any level sum not above 0, including the -1 for no combinations, makes the whole
				// result -1.
				if(dSpecSum>0)
				{
					dZValueSum = dZValueSum+( Math.Pow( (-1),(nlum+1)) )*dSpecSum;

					// From level 6 on, a level sum under a tenth of the previous one still has its
					// term added, and the remaining levels are skipped.
					if(nlum>1)
					{
						dTemp = dSpecSum/dTempOld;
						if(nlum>5 && dTemp<0.1)
						{
							break;
						}
						dTempOld = dSpecSum;
					}
					else
					{
						dTempOld = dSpecSum;
					}
				}
				else
				{
					dZValueSum = -1;
					break;
				}
			}	
			return dZValueSum;
		}


		/// <summary>
		/// Returns -1 when no value is known. Types 2 and 3 read their own properties; every such
		/// event gets 0.5 when bStructureAux is set. Otherwise m_nDataMode 0 reads Prob, and
		/// DistributeFun 0 gives 1-exp(-Lamda*m_dTimePoint): Lamda 0.001 at time 1000 gives about
		/// 0.632. Any other DistributeFun keeps -1. Other event types take their name's entry in
		/// m_htMiddleEventProbList.
		/// </summary>
		private double GetNodeProb(Node ndCurrNode, bool bStructureAux, bool bWithFdep = true)
		{
			double dEvenValue=-1;
			int nNodeIndex = ndCurrNode.Index;
			int nEventType = Convert.ToInt32(ndCurrNode.Properties["EventType"].Value);
			if(nEventType==2 || nEventType==3)
			{
				if(!bStructureAux)
				{
					if(m_nDataMode==0)
					{
						dEvenValue = Convert.ToDouble( ndCurrNode.Properties["Prob"].Value );
					}
					else
					{
						int nType = Convert.ToInt32(ndCurrNode.Properties["DistributeFun"].Value);
						if(nType==0)
						{
							double dRate = Convert.ToDouble(ndCurrNode.Properties["Lamda"].Value);
							dEvenValue = (1-Math.Exp(-dRate*m_dTimePoint));
						}
					}
					// A trigger of an FDEP gate taken as failed (GetTopEventProbByBTVT) has failed,
					// and so has an event it forces while it forces them.
					if(dEvenValue>=0 && bWithFdep && (Convert.ToInt32(m_htFdepTriggerStateList[ndCurrNode.Text]) > 0
						|| Convert.ToInt32(m_htFdepTriggerStateList[Convert.ToString(m_htFdepEventList[ndCurrNode.Text])]) == 1))
					{
						dEvenValue = 1;
					}
				}
				else
				{
					dEvenValue = 0.5;
				}
			}
			else
			{
				string sEveName = ndCurrNode.Text;
				if( m_htMiddleEventProbList.ContainsKey(sEveName) )
				{
					dEvenValue = Convert.ToDouble(m_htMiddleEventProbList[sEveName]);
				}
				// A middle event picked as a trigger, taken as failed, has failed.
				if(dEvenValue>=0 && bWithFdep && Convert.ToInt32(m_htFdepTriggerStateList[sEveName]) > 0)
				{
					dEvenValue = 1;
				}
			}
			return dEvenValue;
		}

		/// <summary>
		/// Probability that the trigger of the FDEP gate forcing sEventName has failed by the time
		/// point (m_htFdepEventList, as GetFdepEventList last filled it); 0 for an event no FDEP
		/// gate forces, one whose trigger forces other events too (IfSharedFdepTrigger),
		/// or a trigger without a probability yet. The trigger's own value is read without the
		/// FDEP gates that force it, so gates that force each other do not recurse.
		/// </summary>
		public double GetFdepTriggerProb(string sEventName)
		{
			if(!m_htFdepEventList.ContainsKey(sEventName) || IfSharedFdepTrigger(Convert.ToString(m_htFdepEventList[sEventName])))
			{
				return 0;
			}
			return Math.Max(GetNodeProb(GetFirstNodeWithSpecName(Convert.ToString(m_htFdepEventList[sEventName])), false, false), 0);
		}

		/// <summary>
		/// Whether sTrigger is the trigger of FDEP gates that force more than one event: one event
		/// shared by all it forces.
		/// </summary>
		private bool IfSharedFdepTrigger(string sTrigger)
		{
			// Cast<string> expects every value of m_htFdepEventList to be a string. The trigger is
			// shared when more than one forced event maps to it.
			return m_htFdepEventList.Values.Cast<string>().Count(s => s == sTrigger) > 1;
		}

		/// <summary>
		/// Whether an FDEP trigger or an event it forces stands under ndSonTreeNode, and that
		/// trigger, or an event it forces, stands in the tree outside that sub-tree: the sub-tree
		/// then is not independent of the rest of the tree.
		/// </summary>
		private bool IfFdepTriggerReachesOutside(Node ndSonTreeNode)
		{
			// The first test looks for a node named after the forced event or its trigger under
			// ndSonTreeNode. The second looks for a node named after the trigger, or forced by it,
			// that stands under node 0 but not under ndSonTreeNode. Both tests must hold for the
			// same table entry.
			Node ndTop = WorkspaceCaseFlow.Nodes[0];
			foreach (DictionaryEntry deForced in m_htFdepEventList)
			{
				string sTrigger = Convert.ToString(deForced.Value);
				if (new[] { Convert.ToString(deForced.Key), sTrigger }.Any(s => GetNodeListWithSameName(s).Exists(nd => IfPostOfSpecNode(nd, ndSonTreeNode)))
					&& WorkspaceCaseFlow.Nodes.Any(nd => (nd.Text == sTrigger || Convert.ToString(m_htFdepEventList[nd.Text]) == sTrigger)
						&& IfPostOfSpecNode(nd, ndTop) && !IfPostOfSpecNode(nd, ndSonTreeNode)))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Whether sEventName has failed with a trigger that forces several events, as
		/// GetTopEventProbByBTVT takes it in turn: the trigger itself in states 1 and 2, an event
		/// it forces in state 1.
		/// </summary>
		public bool IfFailedBySharedFdepTrigger(string sEventName)
		{
			// A name that is a key of m_htFdepTriggerStateList is treated as the trigger itself;
			// any other name is looked up as a forced event. A missing state reads as 0 through
			// Convert.ToInt32, so the event is not counted as failed.
			string sTrigger = m_htFdepTriggerStateList.ContainsKey(sEventName) ? sEventName : Convert.ToString(m_htFdepEventList[sEventName]);
			int nState = Convert.ToInt32(m_htFdepTriggerStateList[sTrigger]);
			return IfSharedFdepTrigger(sTrigger) && (nState == 1 || (nState == 2 && sTrigger == sEventName));
		}


		/// <summary>
		/// Returns true only for exactly one incoming link whose origin has GateType below 9. No
		/// incoming link, or several, gives false. GateTypes 9 to 12 are handled by
		/// GetOneLevelDynGateCutSet.
		/// </summary>
		private bool IfStaticParentGate(Node ndCurrEvent)
		{
			bool bParentIsStatic = false;
			Node.LinksCollection inLinks = ndCurrEvent.InLinks;
			int nCount = inLinks.Count;
			if(nCount==1)//?????????????
			{
				Link inOne = inLinks[0];
				Node ndParent = inOne.Org;
				int nGateType = Convert.ToInt32(ndParent.Properties["GateType"].Value);
				if( nGateType<9 )
				{
					bParentIsStatic = true;
				}
			}
			return bParentIsStatic;
		}

		//???УGate???????
		private Hashtable GetOneLevelDynGateCutSet(Node ndCurrEvent, Node.LinksCollection lcGateOut, int nGateType)
		{
			// Builds the cut-set list for one dynamic gate. GateType 9 to 12 goes to
			// GetPriAndGateCutSet and YT_GATE_HOTSTANDBY goes to GetAndGateCutSet, each with empty
			// working lists and an empty dependency table. Any other type leaves the list empty.
			// The result is a table with the single key 0.
			Hashtable htOneLevelCutSetInfo = new Hashtable();
			List<YtAnlyProOneSet> lsCutSetXProcessList = new List<YtAnlyProOneSet>();
			YtAnlyProLevelNodeSet ytAnlySet;
			List<YtProcessNode> lsLcAll = new List<YtProcessNode>();
			List<YtProcessNode> lsSitAll = new List<YtProcessNode>();
			YtProcessNode ytPNode = new YtProcessNode();
			// The gate's own event: GetPriAndGateCutSet reads the gate type (a warm spare's key) from it.
			ytPNode.nNodeIndex = (ushort)ndCurrEvent.Index;
			Hashtable htDepTree = new Hashtable();
			if( 9<=nGateType && nGateType<=12 )
			{
				lsCutSetXProcessList = GetPriAndGateCutSet(lsCutSetXProcessList,ytPNode,lcGateOut,lsLcAll,lsSitAll,htDepTree);
			}
			else if(nGateType==Constants.YT_GATE_HOTSTANDBY)
			{
				lsCutSetXProcessList = GetAndGateCutSet(lsCutSetXProcessList,ytPNode,lcGateOut,lsLcAll,lsSitAll,htDepTree);
			}
			// ytAnlySet is used without new, so it is a struct. Its value is boxed into the table
			// as it stands at Add.
			ytAnlySet.lsProcessCutSetList = lsCutSetXProcessList;
			ytAnlySet.nLevel = 0;
			htOneLevelCutSetInfo.Add(0,ytAnlySet);
			
			return htOneLevelCutSetInfo;
		}

#endregion
	}
}
