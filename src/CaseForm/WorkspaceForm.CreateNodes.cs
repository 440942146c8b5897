/*
 * Adds event nodes to the case diagram and makes room for each new child by sliding neighbouring
 * subtrees sideways. A new event hangs below the selected event's gate, found through that event's
 * first outgoing link, and is one Level deeper. If nothing is selected, it becomes a Level 0 root.
 * Before the node is created, AutoOrgnizeSonEventsForAppend works out its X position. It finds the
 * nearest next-level events under other parents with GetNearestCousionNode, then shifts those
 * subtrees left or right so the existing children and the new slot do not overlap them. Lookups
 * return placeholder nodes whose Tag is -1 when nothing is found, and 1000 marks a real hit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Alrerel.Graph;
using pledit.CaseObjects;
using pledit.Flow;

namespace pledit.CaseForm
{
    public partial class WorkspaceForm : WeifenLuo.WinFormsUI.Docking.DockContent
    {
        /// <summary>
        /// Looks for the events one Level below ndCurr that hang under some other parent event, and
        /// keeps the closest one on each side. GetNodePart sorts each candidate into part 0 or part
        /// 1 against ndCurr. For part 0 it keeps the candidate with the largest X, and for part 1
        /// the one with the smallest X. The result goes out as ndFirst/ndSecond, together with the
        /// top nodes GetNodePart reports for each.
        /// </summary>
        private NodePair GetNearestCousionNode(Node ndCurr)
        {
            NodePair ndpRetNode = new NodePair();

            Node.LinksCollection ndlsInLinks = ndCurr.InLinks;
            int nInLinksCount = ndlsInLinks.Count;

            Link linkInCurr = new Link();

            Node ndNeaFirst = new Node();
            Node ndNeaSecond = new Node();
            // A Tag of -1 marks "nothing found yet". Callers test Tag > 0 before trusting ndFirst
            // or ndSecond, and ndTopFirst/ndTopSecond are only set once a real candidate is
            // chosen.
            ndNeaFirst.Tag = -1;
            ndNeaSecond.Tag = -1;

            ndpRetNode.ndFirst = ndNeaFirst;
            ndpRetNode.ndSecond = ndNeaSecond;

            // Read without a null check, so ndCurr must carry a Level property.
            int nLevNum = Convert.ToInt32(ndCurr.Properties["Level"].Value);
            int nLevCurr = 0;
            int nXLocCurr = 0;

            Node ndFatherEventNode = new Node();
            YtTopPartNode ytPartTopNode = new YtTopPartNode();

            int nEvtType = -1;

            foreach (Node ndCurrNode in workspaceCaseFlow.Nodes)
            {
                // Nodes without a Level property, such as label nodes, are skipped. A node that
                // has Level is assumed to also have an EventType property.
                if (ndCurrNode.Properties["Level"] != null)
                {
                    nEvtType = -1;

                    nLevCurr = Convert.ToInt32(ndCurrNode.Properties["Level"].Value);

                    if (ndCurrNode.Properties["EventType"].Value != null)
                    {
                        nEvtType = Convert.ToInt32(ndCurrNode.Properties["EventType"].Value);
                    }

                    // Only event nodes (EventType >= 0) exactly one Level below ndCurr are
                    // candidates. Nodes with a null EventType stay at -1 and drop out.
                    if (nLevCurr == (nLevNum + 1) && nEvtType >= 0)
                    {
                        nXLocCurr = (int)ndCurrNode.Location.X;
                        ndFatherEventNode = GetFatherEventNode(ndCurrNode);

                        // Skips ndCurr's own children. Their father event, found through at most
                        // two in-links, is ndCurr itself.
                        if (ndFatherEventNode != ndCurr)
                        {
                            ytPartTopNode = GetNodePart(ndCurr, ndFatherEventNode);
                            int nPart = ytPartTopNode.nPart;

                            // For part 0 the candidate replaces the current best only if its X is
                            // strictly greater. For example, with candidates at X 40 and 90, the
                            // node at 90 ends up as ndFirst.
                            if (nPart == 0)
                            {
                                // The Tag test tells the placeholder (-1) from a real node already
                                // chosen (1000), so the first candidate is always taken.
                                if ((int)ndNeaFirst.Tag >= 0)
                                {
                                    if (nXLocCurr <= ndNeaFirst.Location.X)
                                    {
                                        continue;
                                    }
                                }
                                // Writing Tag = 1000 changes the real graph node. The caller's Tag
                                // > 0 checks depend on this mark.
                                ndNeaFirst = ndCurrNode;
                                ndNeaFirst.Tag = 1000;
                                ndpRetNode.ndFirst = ndNeaFirst;
                                ndpRetNode.ndTopFirst = ytPartTopNode.ndNode;
                            }
                            else if (nPart == 1)
                            {
                                // For part 1 the candidate with the smallest X wins, so a node at
                                // X 300 replaces one at 420.
                                if ((int)ndNeaSecond.Tag >= 0)
                                {
                                    if (nXLocCurr >= ndNeaSecond.Location.X)
                                    {
                                        continue;
                                    }
                                }
                                ndNeaSecond = ndCurrNode;
                                ndNeaSecond.Tag = 1000;
                                ndpRetNode.ndSecond = ndNeaSecond;
                                ndpRetNode.ndTopSecond = ytPartTopNode.ndNode;
                            }
                        }
                    }
                }
            }

            return ndpRetNode;
        }

        /// <summary>
        /// Returns the origin of ndCurr's first incoming link, tagged 1000. If there is no in-link,
        /// or InLinks is null, it returns a new placeholder node tagged -1.
        /// </summary>
        private Node GetFatherNode(Node ndCurr)
        {
            Node ndFather = new Node();
            Node.LinksCollection ndlsInLinks = ndCurr.InLinks;
            ndFather.Tag = -1;

            if (ndlsInLinks != null)
            {
                int nInCount = ndlsInLinks.Count;
                Link linkIn = new Link();

                ndFather.Tag = -1;

                if (nInCount > 0)
                {
                    linkIn = ndlsInLinks[0];
                    ndFather = linkIn.Org;//联系的起始节点
                    ndFather.Tag = 1000;
                }
            }

            return ndFather;
        }

        /// <summary>
        /// Walks up at most two steps through first in-links to find the nearest ancestor with
        /// EventType &gt;= 0. A non-event node, such as a gate, may sit in between. If none is
        /// found within two steps, it returns a placeholder tagged -1. The direct-parent hit keeps
        /// whatever Tag that node already had, and only the two-step hit is tagged 1000.
        /// </summary>
        public Node GetFatherEventNode(Node ndCurr)
        {
            Node ndFat = new Node();
            Node.LinksCollection ndlsInLinks = ndCurr.InLinks;
            // InLinks is used without a null check, unlike in GetFatherNode.
            int nInCount = ndlsInLinks.Count;

            Link linkIn = new Link();

            Node ndOrg;
            Node ndNewOrg;
            int nEvtType = -1;

            ndFat.Tag = -1;
            if (nInCount > 0)
            {
                linkIn = ndlsInLinks[0];
                ndOrg = linkIn.Org;

                if (ndOrg.Properties["EventType"].Value != null)
                {
                    nEvtType = Convert.ToInt32(ndOrg.Properties["EventType"].Value);
                }

                if (nEvtType >= 0)//联系的起始节点
                {
                    ndFat = ndOrg;
                }
                else
                {
                    // The direct parent is not an event, so the search moves to that node's own
                    // first in-link.
                    Node.LinksCollection ndlsInNewLinks = ndOrg.InLinks;
                    nInCount = ndlsInNewLinks.Count;

                    if (nInCount > 0)
                    {
                        linkIn = ndlsInNewLinks[0];
                        ndNewOrg = linkIn.Org;

                        nEvtType = -1;

                        if (ndNewOrg.Properties["EventType"].Value != null)
                        {
                            nEvtType = Convert.ToInt32(ndNewOrg.Properties["EventType"].Value);
                        }

                        if (nEvtType >= 0)
                        {
                            ndFat = ndNewOrg;
                            ndFat.Tag = 1000;
                        }
                    }
                }
            }

            return ndFat;
        }

        /// <summary>
        /// Shifts, by xGap, every event node on ndCurrNode's Level that lies strictly left of it
        /// (nType 0) or strictly right of it (any other nType). Each one is moved together with its
        /// subtree through HorMoveSpecNodeAndSonNode. Returns how many nodes were moved.
        /// </summary>
        private int HorMoveBroInSameLevelForSpecNode(Node ndCurrNode, int xGap, int nType)
        {
            int nCount = 0;

            int nLevEventCurr = 0;
            int nLevEventSrc = Convert.ToInt32(ndCurrNode.Properties["Level"].Value);
            int nXLoc = 0;

            int nXLocCurr = 0;

            int nEvtType = -1;

            // The reference X is captured once before the loop, so nodes moved during the loop do
            // not change the comparison. Because the tests are strict, ndCurrNode itself is never
            // moved here.
            nXLoc = Convert.ToInt32(ndCurrNode.Location.X);

            foreach (Node ndCurrEvt in workspaceCaseFlow.Nodes)
            {
                if (ndCurrEvt.Properties["Level"] != null)
                {
                    nEvtType = -1;

                    if (ndCurrEvt.Properties["EventType"].Value != null)
                    {
                        nEvtType = Convert.ToInt32(ndCurrEvt.Properties["EventType"].Value);
                    }
                    nLevEventCurr = Convert.ToInt32(ndCurrEvt.Properties["Level"].Value);

                    if (nLevEventCurr == nLevEventSrc && nEvtType >= 0)
                    {
                        nXLocCurr = Convert.ToInt32(ndCurrEvt.Location.X);

                        // xGap is applied as given. Callers pass a negative value with nType 0 to
                        // push left-side brothers further left, and a positive value with nType 1
                        // to push right-side brothers further right.
                        if (nType == 0)
                        {
                            if (nXLoc > nXLocCurr)
                            {
                                HorMoveSpecNodeAndSonNode(ndCurrEvt, xGap);
                                nCount++;
                            }
                        }
                        else
                        {
                            if (nXLoc < nXLocCurr)
                            {
                                HorMoveSpecNodeAndSonNode(ndCurrEvt, xGap);
                                nCount++;
                            }
                        }
                    }
                }
            }

            return nCount;
        }

        /// <summary>
        /// Returns the event node with the smallest X on the same Level as ndCurrNode, which may be
        /// ndCurrNode itself. Returns null if there is no such event or if every X is at or beyond
        /// the 100000 start value.
        /// </summary>
        private Node GetLeftModeNodeInSameLevel(Node ndCurrNode)
        {
            Node ndLeftNode = null;
            int nLevEventCurr = 0;
            int nLevEventSrc = Convert.ToInt32(ndCurrNode.Properties["Level"].Value);

            int nEvtType = -1;

            // Sentinel start value. Only nodes whose X is below it can be picked.
            double dLeftMostX = 100000;

            foreach (Node ndCurrEvt in workspaceCaseFlow.Nodes)
            {
                if (ndCurrEvt.Properties["Level"] != null)
                {
                    nEvtType = -1;

                    if (ndCurrEvt.Properties["EventType"].Value != null)
                    {
                        nEvtType = Convert.ToInt32(ndCurrEvt.Properties["EventType"].Value);
                    }

                    nLevEventCurr = Convert.ToInt32(ndCurrEvt.Properties["Level"].Value);
                    if (nLevEventCurr == nLevEventSrc && nEvtType >= 0)
                    {
                        if (ndCurrEvt.Location.X < dLeftMostX)
                        {
                            dLeftMostX = ndCurrEvt.Location.X;
                            ndLeftNode = ndCurrEvt;
                        }
                    }
                }
            }

            return ndLeftNode;
        }

        //自动调整事件节点与其子节点的布局
        private int AutoOrgnizeSonEventsForAppend(Node ndCurr, Constants.YtEventType emEventType)
        {
            int nXLocLeft = 0;
            // With automatic layout off, the new child is simply placed at the parent's X (see the
            // else branch at the end).
            if (m_bAutoSelfLayout)
            {
                Node.LinksCollection ndlsOutLinks = ndCurr.OutLinks;

                int nCount;

                Link linkOut;
                Node ndSonNode;

                //计算兄弟间距
                int nGap = Constants.YT_EVENT_NODE_WIDTH + Constants.YT_BROTHER_EVENT_GAP;

                // nCount counts the parent's outgoing links. If it is 0, the branch below is
                // skipped and the method returns 0 as the X.
                nCount = ndlsOutLinks.Count;

                //父事件存在子事件
                if (nCount > 0)
                {
                    Node ndReStaNode = new Node();
                    // nDistance is how far each existing child moves left to open half a slot. For
                    // example, if width plus brother gap is 120 and the parent has one out-link,
                    // nDistance = 120 / 2 = 60.
                    int nDistance = nGap / (nCount + 1);
                    PointF ptWorkSpace = new PointF(100, 100);

                    Node ndLeftSon;

                    NodePair ndpNearest = GetNearestCousionNode(ndCurr);

                    Node ndNearestToLeft = ndpNearest.ndFirst;
                    Node ndNearestToRight = ndpNearest.ndSecond;

                    // The parent's first out-link leads to its gate node (ndSonNode). That gate's
                    // out-links lead to the existing children.
                    linkOut = ndlsOutLinks[0];
                    ndSonNode = linkOut.Dst;

                    Node.LinksCollection subSonNode = ndSonNode.OutLinks;

                    int nEvtType = -1;
                    Node ndSubSon = null;
                    int nDecConst = -1;
                    Link ndSubGate = null;

                    int nDirCount = 0;

                    // The gate's GateType is read without a null check here. It decides which
                    // out-link leads to the leftmost child.
                    nDecConst = Convert.ToInt32(ndSonNode.Properties["GateType"].Value);

                    foreach (Link linkLoop in subSonNode)
                    {
                        ndSubSon = linkLoop.Dst;
                        nEvtType = -1;

                        // Links whose destination has the gate as Parent are skipped, so only real
                        // child events with EventType >= 0 are counted in nDirCount.
                        if (ndSubSon.Parent != ndSonNode)
                        {
                            if (ndSubSon.Properties["EventType"].Value != null)
                            {
                                nEvtType = Convert.ToInt32(ndSubSon.Properties["EventType"].Value);
                            }

                            if (nEvtType >= 0)
                            {
                                ++nDirCount;
                            }
                        }
                    }

                    if (nDirCount > 0)
                    {
                        ndSubGate = null;

                        // For GateType 4 or 5 the second out-link leads to the leftmost child. For
                        // every other type it is the first.
                        if (nDecConst == 4 || nDecConst == 5)
                        {
                            ndSubGate = subSonNode[1];
                        }
                        else
                        {
                            ndSubGate = subSonNode[0];
                        }

                        ndLeftSon = ndSubGate.Dst;

                        // nLeftXLoc is where the leftmost child will sit after the shift left by
                        // nDistance.
                        int nLeftXLoc = (int)ndLeftSon.Location.X - nDistance;
                        int nDiffNum;
                        int nXLoc;

                        int nTB = 0;
                        Node ndTB = null;

                        int nLeftPartNodeXLoc;

                        // Runs only when GetNearestCousionNode found a real left neighbour, which
                        // it marks with Tag 1000.
                        if ((int)ndNearestToLeft.Tag > 0)
                        {
                            nLeftPartNodeXLoc = (int)ndNearestToLeft.Location.X;

                            // nDiffNum is how far the left neighbour's slot (its X plus width plus
                            // gap) overlaps the shifted leftmost child. For example, neighbour X
                            // 200, slot 120 and nLeftXLoc 300 give 20, so the neighbour must move
                            // left.
                            nDiffNum = nLeftPartNodeXLoc + Constants.YT_EVENT_NODE_WIDTH + Constants.YT_BROTHER_EVENT_GAP - nLeftXLoc;

                            if (nDiffNum > 0)
                            {
                                Node ndSameLevelNode = ndpNearest.ndTopFirst;

                                // The move is applied to the top node GetNodePart reported for
                                // that side, not to the neighbour itself, so its whole subtree
                                // moves.
                                if ((int)ndSameLevelNode.Tag > 0)
                                {
                                    // A small overlap is cleared by moving the top node and all
                                    // same-level events left of it by nDistance.
                                    if (nDiffNum < nDistance)
                                    {
                                        HorMoveSpecNodeAndSonNode(ndSameLevelNode, -nDistance);
                                        HorMoveBroInSameLevelForSpecNode(ndSameLevelNode, -nDistance, 0);
                                    }
                                    else
                                    {
                                        // A larger overlap needs nDistance + nDiffNum. That shift
                                        // is capped so the node GetMostLevelNodeInSonTree returns
                                        // for the leftmost same-level event stays at least 5 units
                                        // from X 0. For example, a wanted shift of 90 with that
                                        // node at X 50 is cut to 45.
                                        nTB = nDistance + nDiffNum;

                                        ndTB = GetLeftModeNodeInSameLevel(ndCurr);
                                        ndTB = GetMostLevelNodeInSonTree(ndTB);

                                        if (ndTB.Location.X - 5 < nTB)
                                        {
                                            nTB = (int)ndTB.Location.X - 5;
                                        }

                                        HorMoveBroInSameLevelForSpecNode(ndSameLevelNode, -nTB, 0);
                                        HorMoveSpecNodeAndSonNode(ndSameLevelNode, -nTB);
                                    }
                                }
                            }
                        }

                        // Every child event of the gate is moved left by nDistance to open room on
                        // the right for the new child.
                        foreach (Link ndLinkLoop in subSonNode)
                        {
                            ndReStaNode = ndLinkLoop.Dst;

                            if (ndReStaNode.Parent != ndSonNode)
                            {
                                nEvtType = -1;

                                if (ndReStaNode.Properties["EventType"].Value != null)
                                {
                                    nEvtType = Convert.ToInt32(ndReStaNode.Properties["EventType"].Value);
                                }

                                if (nEvtType >= 0)
                                {
                                    HorMoveSpecNodeAndSonNode(ndReStaNode, -nDistance);//左移所有的子事件
                                }
                            }
                        }

                        // ndReStaNode holds the destination of the last out-link visited, so the
                        // new child goes one slot (width plus gap) to its right.
                        nXLocLeft = (int)ndReStaNode.Location.X + nGap;

                        // The right side is checked after the children have moved. If the nearest
                        // right neighbour's slot starts before the new child's X, its top node and
                        // everything right of it on that Level move right by nDistance.
                        if ((int)ndNearestToRight.Tag > 0)
                        {
                            nXLoc = (int)ndNearestToRight.Location.X;
                            nDiffNum = nXLoc - Constants.YT_EVENT_NODE_WIDTH - Constants.YT_BROTHER_EVENT_GAP - nXLocLeft;

                            if (nDiffNum < 0)
                            {
                                Node ndSameLevelNode = ndpNearest.ndTopSecond;

                                if ((int)ndSameLevelNode.Tag > 0)
                                {
                                    HorMoveSpecNodeAndSonNode(ndSameLevelNode, nDistance);
                                    HorMoveBroInSameLevelForSpecNode(ndSameLevelNode, nDistance, 1);
                                }
                            }
                        }
                    }

                    else
                    {
                        int nXLoc;
                        int nDiffNum;

                        int nTB = 0;
                        Node ndTB = null;

                        int nLeftPartNodeXLoc;
                        int nRightPartNodeXLoc;

                        // With no existing child events, the new child goes at the parent's X, and
                        // any overlap is measured against that X.
                        nXLoc = (int)ndCurr.Location.X;

                        if ((int)ndNearestToLeft.Tag > 0)
                        {
                            nLeftPartNodeXLoc = (int)ndNearestToLeft.Location.X;

                            // The same left-overlap test as above, measured against the parent's X
                            // instead of a shifted leftmost child.
                            nDiffNum = nLeftPartNodeXLoc + Constants.YT_EVENT_NODE_WIDTH + Constants.YT_BROTHER_EVENT_GAP - nXLoc;

                            if (nDiffNum > 0)
                            {
                                Node ndSameLevelNode = ndpNearest.ndTopFirst;

                                if ((int)ndSameLevelNode.Tag > 0)
                                {
                                    if (nDiffNum < nDistance)
                                    {
                                        HorMoveSpecNodeAndSonNode(ndSameLevelNode, -nDistance);
                                        HorMoveBroInSameLevelForSpecNode(ndSameLevelNode, -nDistance, 0);
                                    }
                                    else
                                    {
                                        nTB = nDistance + nDiffNum;

                                        ndTB = GetLeftModeNodeInSameLevel(ndCurr);
                                        ndTB = GetMostLevelNodeInSonTree(ndTB);

                                        if (ndTB.Location.X - 5 < nTB)
                                        {
                                            nTB = (int)ndTB.Location.X - 5;
                                        }

                                        HorMoveBroInSameLevelForSpecNode(ndSameLevelNode, -nTB, 0);
                                        HorMoveSpecNodeAndSonNode(ndSameLevelNode, -nTB);
                                    }
                                }
                            }
                        }

                        if ((int)ndNearestToRight.Tag > 0)
                        {
                            nRightPartNodeXLoc = (int)ndNearestToRight.Location.X;
                            // On this path the right neighbour moves by exactly the overlap. For
                            // example, nDiffNum -30 moves it and its right-side brothers 30 to the
                            // right.
                            nDiffNum = nRightPartNodeXLoc - Constants.YT_EVENT_NODE_WIDTH - Constants.YT_BROTHER_EVENT_GAP - nXLoc;

                            if (nDiffNum < 0)
                            {
                                Node ndSameLevelNode = ndpNearest.ndTopSecond;

                                if ((int)ndSameLevelNode.Tag > 0)
                                {
                                    HorMoveSpecNodeAndSonNode(ndSameLevelNode, -nDiffNum);
                                    HorMoveBroInSameLevelForSpecNode(ndSameLevelNode, -nDiffNum, 1);
                                }
                            }
                        }

                        nXLocLeft = (int)(ndCurr.Location.X);
                        // A bottom event is narrower, so it is offset to centre under the parent.
                        // For example, if the node width is 100 and the bottom size is 60, X moves
                        // right by 20.
                        if (emEventType == Constants.YtEventType.BOTTOMEVENT)
                        {
                            nXLocLeft = (int)(ndCurr.Location.X) + (Constants.YT_EVENT_NODE_WIDTH - Constants.YT_BOTTOM_EVENT_NODE_SIZE) / 2;
                        }
                    }
                }
            }
            else
            {
                nXLocLeft = (int)ndCurr.Location.X;
            }

            return nXLocLeft;
        }

        /// <summary>
        /// Returns the destination of ndCurr's first out-link and sets nState to 1. If there is no
        /// out-link, it returns a placeholder tagged -1 and leaves nState unchanged, so callers
        /// must set it to 0 first.
        /// </summary>
        private Node GetGateNodeForSpecNode(Node ndCurr, ref int nState)
        {
            Node.LinksCollection ndlsOutLinks = ndCurr.OutLinks;
            int nCount;
            Link linkOut;
            Node ndGateNode = new Node();

            ndGateNode.Tag = -1;

            nCount = ndlsOutLinks.Count;
            if (nCount > 0)
            {
                linkOut = ndlsOutLinks[0];
                ndGateNode = linkOut.Dst;

                nState = 1;
            }

            return ndGateNode;
        }

        /// <summary>
        /// Exact, case-sensitive match against the Text of every node in the diagram, including
        /// non-event nodes. It stops at the first match.
        /// </summary>
        private bool IfHaveNodeWithSameName(string sName)
        {
            bool bRet = false;

            string sNodeText;

            foreach (Node ndCurr in workspaceCaseFlow.Nodes)
            {
                sNodeText = ndCurr.Text;
                if (sNodeText == sName)
                {
                    bRet = true;
                    break;
                }
            }

            return bRet;
        }

        /// <summary>
        /// Adds a named event. If a node is selected and no node has the same text, the event
        /// becomes a child of the selected event's gate. If nothing is selected, it becomes a Level
        /// 0 root. If the name is already used, only a message is shown.
        /// </summary>
        public void CreateEventNode(string sName, Constants.YtEventType emEventType, Constants.YtLogicGateType emGateType,
            double dProb, string sNote, string sConNodeName, double dConNodeProb)
        {
            bool bHas = false;
            Point ptNew = new Point(300, 300);

            Node ndCurrNode = new Node();
            Node ndNode = new Node();

            bool bHaveSameNodeName = false;

            // Only the first selected node, in diagram order, is used as the parent.
            foreach (Node node in workspaceCaseFlow.Nodes)
            {
                if (node.Selected)
                {
                    ndCurrNode = node;
                    bHas = true;
                    break;
                }
            }

            bHaveSameNodeName = IfHaveNodeWithSameName(sName);

            if (bHas && !bHaveSameNodeName)
            {
                Link linkNew = new Link();
                ShapeStyle lsCurr = ndCurrNode.Shape.Style;
                // Level is read from the selected node before any NodeType redirect, so the new
                // node's Level is the selected node's Level plus one.
                int nCurrLev = Convert.ToInt32(ndCurrNode.Properties["Level"].Value);

                int nCurEvtType = -1;
                // The connector has no arrow head and cannot be selected, and it uses the form's
                // shared link style.
                linkNew.ArrowDst.Style = ArrowStyle.None;
                linkNew.Line.Style = m_lsLinkStyle;
                linkNew.Selectable = false;

                if (ndCurrNode.Properties["EventType"].Value != null)
                {
                    nCurEvtType = Convert.ToInt32(ndCurrNode.Properties["EventType"].Value);
                }

                // Event types 2, 3 and 4 cannot take children. A message is shown and nothing is
                // created or moved.
                if (nCurEvtType == 2 || nCurEvtType == 3 || nCurEvtType == 4)
                {
                    MessageBox.Show("当前事件为底事件，不能在其下面添加任何事件！");
                    return;
                }
                else
                {
                    int nState = 0;
                    int nCurrType = -1;
                    if (ndCurrNode.Properties["NodeType"].Value != null)
                    {
                        nCurrType = Convert.ToInt32(ndCurrNode.Properties["NodeType"].Value);
                        // A selected node with NodeType 1 is swapped for the origin of its first
                        // in-link, so the child is attached under that node's gate. This assumes
                        // the node has at least one in-link.
                        if (nCurrType == 1)
                        {
                            Link linkIn = ndCurrNode.InLinks[0];
                            ndCurrNode = linkIn.Org;
                        }
                    }

                    int nOldBroXLoc;
                    int nOldBroYLoc;
                    int nOldBroSize;

                    int nEvtCounte = GetOldBrotherCount(ndCurrNode);
                    int oldNodeCount = workspaceCaseFlow.Width / (Constants.YT_EVENT_NODE_WIDTH + Constants.YT_BROTHER_EVENT_GAP);

                    nOldBroXLoc = (int)(ndCurrNode.Location.X);

                    nOldBroYLoc = (int)(ndCurrNode.Location.Y);
                    nOldBroSize = (int)(ndCurrNode.Rect.Height);
                    int nOldBroHeight = Constants.YT_EVENT_GATE_SEP + Constants.YT_GATE_NODE_HEIGHT + nOldBroSize;

                    // The X must be computed before the node is created. This call shifts
                    // neighbouring subtrees to free the slot that the returned X points at.
                    ptNew.X = AutoOrgnizeSonEventsForAppend(ndCurrNode, emEventType);
                    ptNew.Y = GetLocYForNewNode(ndCurrNode);

                    Node ndGateNode = GetGateNodeForSpecNode(ndCurrNode, ref nState);

                    // Without a gate (nState still 0), no node is added. The layout pass further
                    // down still runs, and neighbours may already have been shifted.
                    if (nState == 1)
                    {
                        int nGateType = -1;
                        //创建事件节点
                        ndNode = CaseNodes.CreateEventNode(workspaceCaseFlow, nCurrLev + 1, ptNew, sName, emEventType,
                            emGateType, dProb, sNote, sConNodeName, dConNodeProb);

                        // The link runs from the gate, not from the parent event, to the new node.
                        workspaceCaseFlow.AddLink(linkNew, ndGateNode, ndNode);

                        if (ndGateNode.Properties["GateType"].Value != null)
                        {
                            nGateType = Convert.ToInt32(ndGateNode.Properties["GateType"].Value);
                            // For GateType 6 with DecConst > 0, the gate's first child shows
                            // "DecConst/out-link count". The count is taken after AddLink, so it
                            // includes the new child. For example, DecConst 2 with three links
                            // gives "2/3".
                            if (nGateType == 6)
                            {
                                int nConst = -1;

                                if (ndGateNode.Properties["DecConst"].Value != null)
                                {
                                    nConst = Convert.ToInt32(ndGateNode.Properties["DecConst"].Value);

                                    if (nConst > 0)
                                    {
                                        int nTotal = ndGateNode.OutLinks.Count;
                                        string sLabelText = Convert.ToString(nConst) + "/" + Convert.ToString(nTotal);
                                        Node ndText = ndGateNode.Children[0];
                                        ndText.Text = sLabelText;
                                    }
                                }
                            }
                        }
                    }

                    AutoLayoutForDelete();
                }
            }
            else if (!bHaveSameNodeName)
            {
                // With no selection the event becomes a Level 0 root, centred horizontally at Y
                // 50. No link is made.
                int nXLoc = workspaceCaseFlow.Width;
                int nYLoc = workspaceCaseFlow.Height;

                ptNew.X = nXLoc / 2;
                ptNew.Y = 50;

                ndNode = CaseNodes.CreateEventNode(workspaceCaseFlow, 0, ptNew, sName, emEventType,
                    emGateType, dProb, sNote, sConNodeName, dConNodeProb);
            }

            else
            {
                MessageBox.Show("存在同名称事件，\r\n如果确认是同一事件，\r\n请使用《复制》、《粘贴》功能实现相同事件的添加！");
            }
        }

        /// <summary>
        /// Same flow as CreateEventNode, with the name and note taken from ebdEvent. Returns 1 only
        /// when the node was created under a gate. It returns 0 on the root path, for a refused
        /// parent, for a duplicate name, or when there is no gate.
        /// </summary>
        public int CreateBaseEventNode(Constants.YtEventType emEventType, Constants.YtLogicGateType emGateType, YtEventBaseData ebdEvent, string sConNodeName, 
            double dConNodeProb, bool bCheckRepeat)
        {
            int nRetValue = 0;
            bool bHas = false;
            Point ptNew = new Point(300, 300);

            Node ndCurrNode = new Node();
            Node ndNode = new Node();

            bool bHaveSameNodeName = false;

            string sEvtName = ebdEvent.sFullEventName;
            double dEvtProb = -1;
            string sNote = ebdEvent.sNote;

            foreach (Node node in workspaceCaseFlow.Nodes)
            {
                if (node.Selected)
                {
                    ndCurrNode = node;
                    bHas = true;
                    break;
                }
            }

            // With bCheckRepeat false, duplicate names are allowed.
            if (bCheckRepeat)
            {
                bHaveSameNodeName = IfHaveNodeWithSameName(sEvtName);
            }

            if (bHas && !bHaveSameNodeName)
            {
                Link linkNew = new Link();
                ShapeStyle lsCurr = ndCurrNode.Shape.Style;
                int nCurrLev = Convert.ToInt32(ndCurrNode.Properties["Level"].Value);

                int nCurEvtType = -1;
                linkNew.ArrowDst.Style = ArrowStyle.None;
                linkNew.Line.Style = m_lsLinkStyle;
                linkNew.Selectable = false;

                if (ndCurrNode.Properties["EventType"].Value != null)
                {
                    nCurEvtType = Convert.ToInt32(ndCurrNode.Properties["EventType"].Value);
                }

                if (nCurEvtType == 2 || nCurEvtType == 3 || nCurEvtType == 4)
                {
                    MessageBox.Show("当前事件为底事件，不能在其下面添加任何事件！");
                    return nRetValue;
                }
                else
                {
                    int nState = 0;
                    int nCurrType = -1;
                    if (ndCurrNode.Properties["NodeType"].Value != null)
                    {
                        nCurrType = Convert.ToInt32(ndCurrNode.Properties["NodeType"].Value);
                        if (nCurrType == 1)
                        {
                            Link linkIn = ndCurrNode.InLinks[0];
                            ndCurrNode = linkIn.Org;
                        }
                    }

                    int nBroLeftXLoc;
                    int nOldBroXLoc;
                    int nOldBroYLoc;
                    int nOldBroSize;

                    int nEvtCounte = GetOldBrotherCount(ndCurrNode);
                    int oldNodeCount = workspaceCaseFlow.Width / (Constants.YT_EVENT_NODE_WIDTH + Constants.YT_BROTHER_EVENT_GAP);

                    nOldBroXLoc = (int)(ndCurrNode.Location.X);
                    nBroLeftXLoc = (int)(ndCurrNode.Location.X);

                    nOldBroYLoc = (int)(ndCurrNode.Location.Y);
                    nOldBroSize = (int)(ndCurrNode.Rect.Height);
                    int nOldBroHeight = Constants.YT_EVENT_GATE_SEP + Constants.YT_GATE_NODE_HEIGHT + nOldBroSize;

                    ptNew.X = AutoOrgnizeSonEventsForAppend(ndCurrNode, emEventType);
                    ptNew.Y = GetLocYForNewNode(ndCurrNode);

                    Node ndGateNode = GetGateNodeForSpecNode(ndCurrNode, ref nState);

                    // Unlike CreateEventNode, the layout pass here runs only when a node was
                    // actually added under a gate.
                    if (nState == 1)
                    {
                        int nGateType = -1;
                        //创建事件节点
                        ndNode = CaseNodes.CreateBaseEventNode(workspaceCaseFlow, nCurrLev + 1, ptNew, emEventType,
                            emGateType, ebdEvent, sConNodeName, dConNodeProb);

                        workspaceCaseFlow.AddLink(linkNew, ndGateNode, ndNode);

                        if (ndGateNode.Properties["GateType"].Value != null)
                        {
                            nGateType = Convert.ToInt32(ndGateNode.Properties["GateType"].Value);
                            if (nGateType == 6)
                            {
                                int nConst = -1;

                                if (ndGateNode.Properties["DecConst"].Value != null)
                                {
                                    nConst = Convert.ToInt32(ndGateNode.Properties["DecConst"].Value);

                                    if (nConst > 0)
                                    {
                                        int nTotal = ndGateNode.OutLinks.Count;
                                        string sLabelText = Convert.ToString(nConst) + "/" + Convert.ToString(nTotal);
                                        Node ndText = ndGateNode.Children[0];
                                        ndText.Text = sLabelText;
                                    }
                                }
                            }
                        }

                        AutoLayoutForDelete();

                        nRetValue = 1;
                    }
                }
            }
            else if (!bHaveSameNodeName)
            {
                int nXLoc = workspaceCaseFlow.Width;
                int nYLoc = workspaceCaseFlow.Height;

                ptNew.X = nXLoc / 2;
                ptNew.Y = 50;

                // The root path creates the node through CaseNodes.CreateEventNode, not
                // CreateBaseEventNode, and passes -1 as the probability.
                ndNode = CaseNodes.CreateEventNode(workspaceCaseFlow, 0, ptNew, sEvtName, emEventType,
                    emGateType, dEvtProb, sNote, sConNodeName, dConNodeProb);
            }


            else
            {
                MessageBox.Show("存在同名称事件，\r\n如果确认是同一事件，\r\n请使用《复制》、《粘贴》功能实现相同事件的添加！");
            }

            return nRetValue;
        }
    }
}
