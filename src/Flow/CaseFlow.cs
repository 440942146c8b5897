/*
 * Extends the TalGraph canvas into an editor whose nodes carry their data as strings in each
 * node's Properties collection, under keys such as GateType, EventType, Level and Prob. New links
 * are checked and styled from the Constants.NodeTag values in their end nodes' Tag. A double-click
 * or the modify menu item goes through ModifySelNode, which opens a NodeData, GateNodeProp or
 * FuncRelGateForm dialog and writes the result back. A changed gate type is redrawn by emptying
 * the gate's Children and attaching unselectable child nodes that make up its symbol. Transit
 * gates resolve their names through the workspace forms in ProjectInfo.Instance, and deletion
 * removes whole subtrees through DelSubTree. The two XML handlers carry the same property keys to
 * and from the saved file, so a key added in one place needs adding in the others.
 */
using System;
using System.Drawing.Drawing2D;
using Alrerel.Graph;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Reflection;

namespace pledit.Flow
{
	/// <summary>
	/// A TalGraph whose editing code reads node properties with Convert, so the text stored under a
	/// numeric key such as GateType or EventType decides which branch runs, and text that is not a
	/// number makes Convert throw where it is read.
	/// </summary>
	public class CaseFlow : TalGraph
	{
        private System.ComponentModel.IContainer components;

        public Alrerel.Graph.LineStyle m_lsLineType = Alrerel.Graph.LineStyle.Cascaded; // 界面风格
		
		/// <summary>
		/// Does all the setup in one place: grid drawing and snapping, arrow-mode link creation,
		/// single selection, and the handlers that validate links, open the edit dialogs, react to
		/// clicks and persist node properties. The same handlers are not subscribed anywhere else
		/// in this class, so an instance depends on this constructor for its editing behaviour.
		/// </summary>
		public CaseFlow()
		{
			this.AllowDrop = true;
		    this.BackColor = System.Drawing.Color.Gray;
            this.Grid.Draw = true; // 绘制网格
            this.Grid.Style = Alrerel.Graph.GridStyle.Point; // 设置网格样式
            this.Grid.Snap = true; // 网格吸附模式，所有操作的鼠标点按网格大小自动归整
            this.Grid.Color = Color.Gray;

            // Gate symbols in this class are built from child nodes with library shape styles
            // rather than painted by hand; OwnerDraw and CanDrawNode are switched off here.
            this.OwnerDraw = false;
            this.CanDrawNode = false;
            this.LinkCreationMode = LinkCreationMode.CLMARROW;
            this.LinkHandleSize = HandleSize.Size3;

            // AfterAddLink validates and styles each new link, DoubleClick opens the edit dialog,
            // the two XML handlers save and load the extra node properties, and MouseClick keeps
            // the main form's menu state in step with the selection.
            this.AfterAddLink += new Alrerel.Graph.TalGraph.AfterAddLinkEventHandler(this.CaseFlow_AfterAddLink);
            this.AfterStretch += new Alrerel.Graph.TalGraph.AfterStretchEventHandler(this.CaseFlow_AfterStretch);
            this.LinkOwnerDraw += new Alrerel.Graph.TalGraph.LinkOwnerDrawEventHandler(this.CaseFlow_LinkOwnerDraw);
            this.DoubleClick += new EventHandler(this.CaseFlow_DoubleClick);
            this.ReadXMLNodeExtraData += new Alrerel.Graph.TalGraph.ReadXMLNodeExtraDataEventHandler(this.CaseFlow_ReadXMLNodeExtraData);
            this.WriteXMLNodeExtraData += new Alrerel.Graph.TalGraph.WriteXMLNodeExtraDataEventHandler(this.CaseFlow_WriteXMLNodeExtraData);
            this.MouseClick += new MouseEventHandler(this.CaseFlow_MouseClick);

            // Single selection matches ModifySelNode, DeleteNode_Click and ModifySelFunRelNode,
            // which act on SelectedItem only.
            base.MultiSel = false;
            this.CanMultiLink = false;
            
		}


        /// <summary>
        /// Handles LinkOwnerDraw by showing a fixed message box and nothing more.
        /// </summary>
        private void CaseFlow_LinkOwnerDraw(object sender, LinkOwnerDrawEventArgs e)
        {
            MessageBox.Show("xxxxxx!");

        }

        /// <summary>
        /// Handles AfterStretch by showing a fixed message box and nothing more.
        /// </summary>
        private void CaseFlow_AfterStretch(object sender, EventArgs e)
        {
            MessageBox.Show("hhhhha!");

        }
        /// <summary>
        /// Decides whether a just-added link stays and how its arrow looks, from the NodeTag values
        /// held in the Tag of its origin and destination. The checks run in a fixed order and the
        /// first match returns: ends that cannot be read as NodeTag and forbidden pairs go to Undo;
        /// GOAL into GOAL, STRATEGY or SOLUTION, and any link out of P_OPTIONAL, get a filled
        /// arrow; GOAL or STRATEGY into CONTEXT, ASSUMPTION or JUSTIFICATION get a hollow one; a
        /// link into P_OPTIONAL gets a NoAnchor end cap; anything else falls through to a filled
        /// arrow. STRATEGY to GOAL, for instance, matches no list and ends filled.
        /// </summary>
        private void CaseFlow_AfterAddLink(object sender, Alrerel.Graph.AfterAddLinkEventArgs e)
        {
            Constants.NodeTag  ot,dt;
            try
            {
                
                // Unboxing to NodeTag throws when a Tag is null or holds a value that cannot be
                // unboxed as NodeTag; the catch hands the link to Undo and returns, so only links
                // whose two ends both carry a NodeTag reach the rules below.
                ot = (Constants.NodeTag)e.Link.Org.Tag;
                dt = (Constants.NodeTag)e.Link.Dst.Tag;
            }
            catch (Exception ex)
            {
                Undo();
                return;
            }
            // Twelve forbidden pairs: SOLUTION may not lead to STRATEGY or GOAL, STRATEGY may not
            // lead to SOLUTION, and each of CONTEXT, JUSTIFICATION and ASSUMPTION may not lead to
            // GOAL, STRATEGY or SOLUTION. A match shows a warning, calls Undo and skips every
            // styling step below.
            if ((ot == Constants.NodeTag.SOLUTION && dt == Constants.NodeTag.STRATEGY) ||
                (ot == Constants.NodeTag.SOLUTION && dt == Constants.NodeTag.GOAL) ||
                (ot == Constants.NodeTag.STRATEGY && dt == Constants.NodeTag.SOLUTION) ||

                (ot == Constants.NodeTag.CONTEXT && dt == Constants.NodeTag.GOAL) ||
                (ot == Constants.NodeTag.CONTEXT && dt == Constants.NodeTag.STRATEGY) ||
                (ot == Constants.NodeTag.CONTEXT && dt == Constants.NodeTag.SOLUTION) ||

                (ot == Constants.NodeTag.JUSTIFICATION && dt == Constants.NodeTag.GOAL) ||
                (ot == Constants.NodeTag.JUSTIFICATION && dt == Constants.NodeTag.STRATEGY) ||
                (ot == Constants.NodeTag.JUSTIFICATION && dt == Constants.NodeTag.SOLUTION)||

                (ot == Constants.NodeTag.ASSUMPTION && dt == Constants.NodeTag.GOAL)||
                (ot == Constants.NodeTag.ASSUMPTION && dt == Constants.NodeTag.STRATEGY) ||
                (ot == Constants.NodeTag.ASSUMPTION && dt == Constants.NodeTag.SOLUTION) 
                )
            {
                MessageBox.Show("不允许这种形式的连接！");
                this.Undo();
                return;

            }
            

            // Checked before the rule for a P_OPTIONAL destination, so a link from P_OPTIONAL into
            // P_OPTIONAL takes this filled-arrow branch and keeps its end cap.
            if((ot == Constants.NodeTag.GOAL && dt == Constants.NodeTag.GOAL)
                ||(ot == Constants.NodeTag.GOAL && dt == Constants.NodeTag.STRATEGY)
                ||(ot == Constants.NodeTag.GOAL && dt == Constants.NodeTag.SOLUTION)
                || (ot == Constants.NodeTag.P_OPTIONAL)
                )
            {
                e.Link.ArrowDst.Filled = true;
                return;
            }

            // Hollow destination arrow for links from GOAL or STRATEGY into a CONTEXT, ASSUMPTION
            // or JUSTIFICATION node, which draws them differently from the filled arrows set in
            // the branches above and below.
            if((ot == Constants.NodeTag.GOAL && dt == Constants.NodeTag.CONTEXT) 
                || (ot == Constants.NodeTag.GOAL && dt == Constants.NodeTag.ASSUMPTION) 
                || (ot == Constants.NodeTag.GOAL && dt == Constants.NodeTag.JUSTIFICATION)
                || (ot == Constants.NodeTag.STRATEGY && dt == Constants.NodeTag.CONTEXT)
                || (ot == Constants.NodeTag.STRATEGY && dt == Constants.NodeTag.ASSUMPTION)
                || (ot == Constants.NodeTag.STRATEGY && dt == Constants.NodeTag.JUSTIFICATION)
                )
            {
                e.Link.ArrowDst.Filled = false;
                return;
            }
            
            // Reached only when the origin is not P_OPTIONAL and the pair matched no earlier list;
            // only the end cap is changed here and ArrowDst.Filled is left untouched.
            if(dt == Constants.NodeTag.P_OPTIONAL)
            {
                e.Link.EndCap = LineCap.NoAnchor;
                return;

            }
           

            // Default for every pair not named above, for example STRATEGY to GOAL, SOLUTION to
            // SOLUTION or CONTEXT to CONTEXT.
            e.Link.ArrowDst.Filled = true;
             
        }

        /// <summary>
        /// Asks a single workspace form for the transit sign name that belongs to a node name: the
        /// first form in ProjectInfo.Instance.workspaceList that is activated or whose Text equals
        /// the active tree name. The loop stops at that form, and an empty string is returned when
        /// no form passes either test.
        /// </summary>
        private static string GetCurrTransitSignName(string sNodeName)
        {
           string sTransit = "";
           string sCurrWsp = ProjectInfo.Instance.m_sCurrActivedTreeName;
           foreach (pledit.CaseForm.WorkspaceForm workspaceForm in ProjectInfo.Instance.workspaceList)
           {
               if (workspaceForm.IsActivated || sCurrWsp == workspaceForm.Text)
               {
                   sTransit = workspaceForm.GetTransitSignNameByNodeName(sNodeName);
                   break;
               }
           }
           return sTransit;
        }
        /// <summary>
        /// Looks up a node by transit sign name through the same activated-or-name test as
        /// GetCurrTransitSignName, passing nType through to the form; ModifySelNode passes 0 for
        /// GateType 7 and 1 for GateType 8. Returns null when no form passes the test, which leaves
        /// the gate dialog without a preselected target.
        /// </summary>
        private static Alrerel.Graph.Node GetDstNodeByTransitSignName(string sSignName, int nType)
        {
            Alrerel.Graph.Node dstNode = null;
            string sCurrWsp = ProjectInfo.Instance.m_sCurrActivedTreeName;
            foreach (pledit.CaseForm.WorkspaceForm workspaceForm in ProjectInfo.Instance.workspaceList)
            {
                if (workspaceForm.IsActivated || sCurrWsp == workspaceForm.Text)
                {
                    dstNode = workspaceForm.GetTransitDstNode(sSignName, nType);
                    break;
                }
            }
            return dstNode;
        }
        /// <summary>
        /// Passes a node index to every activated workspace form, not just the first: nType 0 calls
        /// NormalizeTransitDstNode, any other value NormalizeAlikeTransitDstNode. Unlike the two
        /// lookups above, a form that matches only by the active tree name is not used here.
        /// </summary>
        private void NomalizeTransitDstNode(int nNodeIndex, int nType)
        {
            foreach (pledit.CaseForm.WorkspaceForm workspaceForm in ProjectInfo.Instance.workspaceList)
            {
                if (workspaceForm.IsActivated)
                {
                    if (nType == 0)
                    {
                        workspaceForm.NormalizeTransitDstNode(nNodeIndex);
                    }
                    else
                    {
                        workspaceForm.NormalizeAlikeTransitDstNode(nNodeIndex);
                    }
                }
            }
        }
        /// <summary>
        /// Deletes everything hanging below a node: each out-link destination goes through
        /// DelSubTree, and the node's own out-link list is cleared afterwards. The node itself
        /// stays in the graph; ModifySelNode calls this when a gate becomes a transit or
        /// alike-transit gate, so the gate keeps its place but loses its subtree.
        /// </summary>
        private void ClearAllPostNode(Alrerel.Graph.Node ndCurrNode)
        {
            Node dstNode = null;
            foreach (Link link in ndCurrNode.OutLinks)
            {
                dstNode = link.Dst;
                DelSubTree(dstNode);
            }
            // Cleared after the loop rather than inside it, so this method does not alter the
            // collection it is enumerating.
            ndCurrNode.OutLinks.Clear();
        }
        /// <summary>
        /// Turns an alias string built as "ori==alias&amp;&amp;ori==alias..." into the text shown
        /// under an alike-transit gate: the alias of the first pair and, when a "&amp;&amp;"
        /// follows index 0, the alias of the last pair, joined by CRLF, "---", CRLF. For
        /// "A==X&amp;&amp;B==Y&amp;&amp;C==Z" the first segment "A==X" gives X and the last "=="
        /// gives Z, so the result is "X\r\n---\r\nZ" and the middle pair is not shown. A single
        /// pair "A==X" gives just X.
        /// </summary>
        private static string GetSubAliasStr(string sWholeStr)
        {
            string sDealed = "";

            int lIndex = -1;
            string sTmpStr = "";
            int nLen = 0;
            int nTmpIndex = -1;
            string sAliasName = "";
            string sSecAliasName = "";

            lIndex = sWholeStr.IndexOf("&&");
            // A separator at index 0 is not counted, so such a string is handled as one pair.
            if (lIndex > 0)
            {
                sTmpStr = sWholeStr.Substring(0, lIndex);
            }
            else
            {
                sTmpStr = sWholeStr;
            }
            nTmpIndex = sTmpStr.IndexOf("==");
            nLen = sTmpStr.Length;
            // Takes everything after the first "==" of the segment: for "A==X", nTmpIndex is 1 and
            // nLen 4, so Substring(3, 1) gives "X".
            sAliasName = sTmpStr.Substring(nTmpIndex + 2, nLen - nTmpIndex - 2);

            if (lIndex > 0)
            {
                // The second alias comes from the last "==" in the whole string, so with more than
                // two pairs it is the last pair's alias.
                nTmpIndex = sWholeStr.LastIndexOf("==");
                nLen = sWholeStr.Length;
                sSecAliasName = sWholeStr.Substring(nTmpIndex + 2, nLen - nTmpIndex - 2);
                // CRLF, three dashes, CRLF puts the two aliases on separate lines of the label,
                // split by a dashed line.
                sDealed = sAliasName + "\r\n---\r\n" + sSecAliasName;
            }
            else
            {
                sDealed = sAliasName;
            }
            return sDealed;
        }
        /// <summary>
        /// Copies a probability string into the Prob property of every node whose Text equals
        /// sName, skipping the node whose Index is nCurrNodeIndex. The string comparison is exact
        /// and case-sensitive, so "E1" and "e1" are different names.
        /// </summary>
        private List<Alrerel.Graph.Node> UpdateAllBottomNodeListWithSameName(string sName, int nCurrNodeIndex, string sProbStr)
        {
            List<Alrerel.Graph.Node> nodeList = new List<Node>();
            foreach (Alrerel.Graph.Node node in this.Nodes)
            {
                string sOriName = node.Text;
                if (sOriName == sName && node.Index != nCurrNodeIndex)
                {
                    node.Properties["Prob"].Value = sProbStr;
                }
            }
            return nodeList;
        }
        /// <summary>
        /// Writes one event's dialog data into every node whose Text equals sName, the edited node
        /// included. Text and Tooltip are copied as given and DistributeFun as its number.
        /// Probability, rate and life values are written as strings when positive and as ""
        /// otherwise, and the XML writer leaves out keys whose value is "". A dProb of 0 therefore
        /// writes "" and no Prob element is saved, while a dProb of 0.02 writes "0.02".
        /// </summary>
        private List<Alrerel.Graph.Node> UpdateAllBottomNodeWithSameName(int nCurrNodeIndex, string sName, pledit.CaseForm.YtEventBaseData ebdEvent)
        {
            List<Alrerel.Graph.Node> nodeList = new List<Node>();
            foreach (Alrerel.Graph.Node node in this.Nodes)
            {
                string sOriName = node.Text;
                if (sOriName == sName)
                {
                    node.Properties["Text"].Value = System.Convert.ToString(ebdEvent.sFullEventName);
                    if (ebdEvent.dProb > 0)
                    {
                        node.Properties["Prob"].Value = System.Convert.ToString(ebdEvent.dProb);
                    }
                    else
                    {
                        node.Properties["Prob"].Value = "";
                    }
                    node.Properties["Tooltip"].Value = System.Convert.ToString(ebdEvent.sNote);
                    if (ebdEvent.dDormProb > 0)
                    {
                        node.Properties["DormProb"].Value = System.Convert.ToString(ebdEvent.dDormProb);
                    }
                    else
                    {
                        node.Properties["DormProb"].Value = "";
                    }

                    node.Properties["DistributeFun"].Value = System.Convert.ToString(ebdEvent.nDistributeFun);
                    if (ebdEvent.dLifeAverage > 0)
                    {
                        node.Properties["LifeAverage"].Value = System.Convert.ToString(ebdEvent.dLifeAverage);
                    }
                    else
                    {
                        node.Properties["LifeAverage"].Value = "";
                    }
                    // Zero is kept here only: this test uses >= where the other values use >, so a
                    // dLifeFangCha of 0 is stored as "0" and saved.
                    if (ebdEvent.dLifeFangCha >= 0)
                    {
                        node.Properties["LifeFangCha"].Value = System.Convert.ToString(ebdEvent.dLifeFangCha);
                    }
                    else
                    {
                        node.Properties["LifeFangCha"].Value = "";
                    }
                    if (ebdEvent.dDormLifeAverage > 0)
                    {
                        node.Properties["DormLifeAverage"].Value = System.Convert.ToString(ebdEvent.dDormLifeAverage);
                    }
                    else
                    {
                        node.Properties["DormLifeAverage"].Value = "";
                    }
                    if (ebdEvent.dDormLifeFangCha > 0)
                    {
                        node.Properties["DormLifeFangCha"].Value = System.Convert.ToString(ebdEvent.dDormLifeFangCha);
                    }
                    else
                    {
                        node.Properties["DormLifeFangCha"].Value = "";
                    }
                    if (ebdEvent.dLamda > 0)
                    {
                        node.Properties["Lamda"].Value = System.Convert.ToString(ebdEvent.dLamda);
                    }
                    else
                    {
                        node.Properties["Lamda"].Value = "";
                    }
                    if (ebdEvent.dDormLamda > 0)
                    {
                        node.Properties["DormLamda"].Value = System.Convert.ToString(ebdEvent.dDormLamda);
                    }
                    else
                    {
                        node.Properties["DormLamda"].Value = "";
                    }
                }
            }
            return nodeList;
        }
        /// <summary>
        /// Removes a node's attached children from the graph and returns how many there were. The
        /// children are first copied into a separate list, so the loop that removes them does not
        /// enumerate the Children collection it is changing.
        /// </summary>
        private int ClearNodeAttachNodes(Alrerel.Graph.Node ndNode)
        {
            int nCount = ndNode.Children.Count;
            List<Alrerel.Graph.Node> nodeList = new List<Node>();
            foreach (Alrerel.Graph.Node node in ndNode.Children)
            {
                nodeList.Add(node);
            }
            foreach (Alrerel.Graph.Node node in nodeList)
            {
                this.Nodes.Remove(node);
            }
            return nCount;
        }
        /// <summary>
        /// Central edit path for the selected node, reached by double-click and by the modify menu
        /// item. EventType picks the branch: a node with EventType 0 or more opens NodeData;
        /// otherwise GateType 14 goes to ModifySelFunRelNode and any other GateType of 0 or more
        /// opens GateNodeProp inside BeginAction(1005) and EndAction. Results are written back only
        /// when the dialog sets m_bConfirmed, and a MyTask for the node is submitted before the
        /// first change. An empty or absent EventType and GateType leave both values at -1, so a
        /// node with neither does nothing.
        /// </summary>
        public void ModifySelNode()
        {

            Alrerel.Graph.Link linkParent = null;


            if (this.SelectedItem is Alrerel.Graph.Node)
            {
                Alrerel.Graph.Node node = (Alrerel.Graph.Node)this.SelectedItem;
                int nEventType = -1;
                int nState = -1;
                string tmpStr = "";
                int nLen;
                string strName = "";
                int nInLinkCount;
                // EventType is parsed only when present and non-empty; the same pattern is used
                // for GateType just below.
                if (node.Properties["EventType"].Value != null)
                {
                    tmpStr = System.Convert.ToString(node.Properties["EventType"].Value);
                    nLen = tmpStr.Length;
                    if (nLen > 0)
                    {

                        nEventType = System.Convert.ToInt32(tmpStr);

                    }
                }
                if (node.Properties["GateType"].Value != null)
                {
                    tmpStr = System.Convert.ToString(node.Properties["GateType"].Value);
                    nLen = tmpStr.Length;
                    if (nLen > 0)
                    {
                        nState = System.Convert.ToInt32(tmpStr);
                    }
                }

                // Event branch. Two flags are worked out before the dialog opens: whether the
                // event is a non-first input of a YT_GATE_WARMSTANDBY parent, and whether its
                // first out-link leads into a transit gate, which blocks editing.
                if (nEventType >= 0)
                {
                    Alrerel.Graph.Node ndParent;
                    
                    pledit.CaseForm.NodeData nodeData = new pledit.CaseForm.NodeData();
                    nodeData.Node = node;
                    bool bWspSparePart = false;
                    Node.LinksCollection linkLists;
                    linkLists = node.InLinks;
                    nInLinkCount = linkLists.Count;
                    int nParentGateType = -1;
                    Alrerel.Graph.Node.LinksCollection parentOutLinks;
                    Alrerel.Graph.Link lnkParent;
					int nType;
					bool bIfTrans = false;
					Alrerel.Graph.Node ndDst;
                    // The dialog gets the project's data mode, the same ProjectInfo value that
                    // ModifySelFunRelNode uses to choose between Prob and Lamda.
                    nodeData.m_nDataMode = ProjectInfo.Instance.m_nDataMode;
                    // The spare-part test needs exactly one in-link; with none or several,
                    // bWspSparePart stays false.
                    if (nInLinkCount == 1)
                    {
                       
                        linkParent = linkLists[0];
                       
                        ndParent = linkParent.Org;
                        if (ndParent.Properties["GateType"].Value != null)
                        {
                            tmpStr = System.Convert.ToString(ndParent.Properties["GateType"].Value);
                            nLen = tmpStr.Length;
                            if (nLen > 0)
                            {
                                
                                nParentGateType = System.Convert.ToInt32(tmpStr);
                                // Under a YT_GATE_WARMSTANDBY parent, the event reached through
                                // the parent's first out-link counts as the primary and any other
                                // input as a spare. For a parent with out-links to E1 and E2,
                                // editing E2 sets m_bIfWspSparePart and editing E1 does not. The
                                // parent has at least one out-link here, the one leading to this
                                // event.
                                if (nParentGateType == Constants.YT_GATE_WARMSTANDBY)
                                {
                                    parentOutLinks = ndParent.OutLinks;
                                    lnkParent = parentOutLinks[0];
                                    if (lnkParent != linkParent)
                                    {
                                        bWspSparePart = true;
                                    }
                                }
                                
                            }


                        }
                    }
                    nodeData.m_bIfWspSparePart = bWspSparePart;
                    // parentOutLinks is reused for the event's own out-links, and only the first
                    // one is inspected.
                    parentOutLinks = node.OutLinks;
                    if (parentOutLinks.Count > 0)
                    {
                        lnkParent = parentOutLinks[0];
                        ndDst = lnkParent.Dst;
                        tmpStr = System.Convert.ToString(ndDst.Properties["GateType"].Value);
                        // GateType 7 is the value ModifySelNode writes for YTTRANSITGATE, so an
                        // event whose first out-link leads to a transit gate is refused with a
                        // message and left unchanged.
                        nType = System.Convert.ToInt16(tmpStr);
                        if (nType == 7)
                        {
                            bIfTrans = true;
                        }
                    }
                    if (!bIfTrans)
                    {
                        // ShowDialog is modal, so everything below runs after the dialog has
                        // closed.
                        nodeData.ShowDialog();
                        if (nodeData.m_bConfirmed)
                        {
                            // Submitted before any property is changed, and only for a confirmed
                            // dialog.
                            this.SubmitTask(new MyTask(node));
                            // The new name comes from the dialog's text box; node.Text still holds
                            // the old name when it is passed to the update below.
                            strName = nodeData.textBoxName.Text;

                            // Event types 2 and 3 are shared by name: the dialog values are packed
                            // into a YtEventBaseData and copied to every node with the same Text.
                            // node.Text is read before anything is written, so after renaming "E1"
                            // to "E9" every node that was called "E1" gets the new values, the new
                            // name included.
                            if (nEventType == 2 || nEventType == 3)
                            {
                                pledit.CaseForm.YtEventBaseData ebdEvent;
                                ebdEvent = new pledit.CaseForm.YtEventBaseData();
                                ebdEvent.sFullEventName = strName;
                                ebdEvent.sNote = nodeData.TextBoxComment.Text;
                                ebdEvent.nDistributeFun = nodeData.m_nDistributeFun;
                                ebdEvent.dLifeAverage = nodeData.m_dLifeAverage;
                                ebdEvent.dLifeFangCha = nodeData.m_dLifeFangCha;
                                ebdEvent.dDormLifeAverage = nodeData.m_dLifeSleepAverage;
                                ebdEvent.dDormLifeFangCha = nodeData.m_dLifeSleepFangCha;
                                ebdEvent.dLamda = nodeData.m_dLamda;
                                ebdEvent.dProb = nodeData.m_dProb;
                                ebdEvent.dDormLamda = nodeData.m_dDormLamda;
                                ebdEvent.dDormProb = nodeData.m_dDormProb;

                                UpdateAllBottomNodeWithSameName(node.Index, node.Text, ebdEvent);
                                //true 基础事件
                            }
                            else if (nEventType == 0 || nEventType == 1)
                            {
                                // Types 0 and 1 change only this node's Text and Tooltip; its
                                // other properties and any nodes with the same name are left
                                // alone.
                                node.Properties["Text"].Value = strName;
                                node.Properties["Tooltip"].Value = nodeData.TextBoxComment.Text;
                            }
                        }
                    }
                    else
                    {
                        // Returning here leaves no action open, because the event branch never
                        // calls BeginAction.
                        MessageBox.Show("相同转移事件可以删除，但不能修改！");
                        return;
                    }
                }
                else
                {
                    // GateType 14 has its own editor and returns before BeginAction, so its
                    // changes sit in the action that ModifySelFunRelNode opens itself.
                    if (nState == 14)
                    {
                        this.ModifySelFunRelNode();
                        return;
                    }
                    // Gate branch for GateType 0 and above. Everything up to EndAction forms one
                    // action with code 1005, the same code that ModifySelFunRelNode uses.
                    if (nState >= 0)
                    {
                        
                        pledit.CaseForm.GateNodeProp gateNodeProp = new pledit.CaseForm.GateNodeProp();
                        int nNewType;
                        // The stored type before editing; comparing it with the dialog's
                        // m_nGateIndex decides between rebuilding the symbol and updating it in
                        // place.
                        int nCurrType = System.Convert.ToInt32(node.Properties["GateType"].Value);
                        double dProb = 0.0;
                        int nLevel = -1;
                        Node nSingle = null;
                        int nDec = -1;
                        int nDst = -1;
                        Node ndDst = null;
                        string strParentName = "";
                        Node ndParent = null;


                        this.BeginAction(1005);
                        gateNodeProp.Node = node;
                        // Transit gates (7) and alike-transit gates (8) keep their target's sign
                        // name in node.Text; it is resolved back to a node so the dialog opens
                        // with that node's name and index selected. When no node is found the
                        // dialog gets no preselection.
                        if (nState == 7 || nState == 8)
                        {
                            strParentName = node.Text;
                            if (nState == 7)
                            {
                                ndParent = GetDstNodeByTransitSignName(strParentName, 0);
                            }
                            else
                            {
                                ndParent = GetDstNodeByTransitSignName(strParentName, 1);
                            }

                            if (ndParent != null)
                            {
                                gateNodeProp.m_sDstNodeName = ndParent.Text;
                                // m_nSelNodeIndex is an Index in this graph; cases 7 and 8 pass
                                // the dialog's value for it on to NomalizeTransitDstNode.
                                gateNodeProp.m_nSelNodeIndex = ndParent.Index;
                            }
                        }
                        gateNodeProp.ShowDialog();
                        if (gateNodeProp.m_bConfirmed)
                        {
                            string strAliasName;
                            string strOriName;
                            string strWholeAliasStr = "";
                            // The alias pairs chosen in the dialog; only GateType 8 uses them.
                            List<pledit.CaseForm.YtAliasNameData> aliasNameList = gateNodeProp.m_htAliasNameList;
                            int nCount = 0;
                            pledit.CaseForm.YtAliasNameData aliasNameData;
                            string tSrcStr;
                            int i;
                            string tTempStr = "";
                            string strSubAliasStr = "";
                            Alrerel.Graph.Node nPara = null;
                            // The new gate rectangle is centred under the parent event and placed
                            // below it by the event height plus the separation. For instance, with
                            // event width 120 and gate width 40, a parent at x=100 gives x = 100 +
                            // 60 - 20 = 140. This assumes the gate has at least one in-link and
                            // takes the first one's origin as the parent, whose Level the gate
                            // takes.
                            Size sz = new Size(Constants.YT_GATE_NODE_WIDTH, Constants.YT_GATE_NODE_HEIGHT);
                            nPara = node.InLinks[0].Org;
                            // The parent's Level is copied into the gate by cases 5 to 10; a null
                            // Level converts to 0.
                            nLevel = System.Convert.ToInt32(nPara.Properties["Level"].Value);
                            Point pt = new Point((int)(nPara.Location.X) + Constants.YT_EVENT_NODE_WIDTH / 2 - Constants.YT_GATE_NODE_WIDTH / 2,
                                (int)(nPara.Location.Y) + Constants.YT_EVENT_NODE_HEIGHT + Constants.YT_EVENT_GATE_SEP);
                            Rectangle nRect = new Rectangle(pt, sz);
                            // Submitted after the layout values are read but before the first
                            // property write, the same order the event branch uses.
                            this.SubmitTask(new MyTask(node));
                            // Read for every gate type but used only by GateType 6.
                            nDec = gateNodeProp.m_nDecGateConst;                            
                            node.Properties["Tooltip"].Value = gateNodeProp.m_sNote;
                            nNewType = gateNodeProp.m_nGateIndex;
                            // GateType is written before the switch for every confirmed edit, so a
                            // new type outside 0 to 13 ends with only this value and the tooltip
                            // changed.
                            node.Properties["GateType"].Value = System.Convert.ToString(nNewType);
                            if (nNewType != nCurrType)
                            {
                                // ptParent keeps the gate's location from before node.Rect is
                                // reassigned below; the OR, NOT, XOR, label and spare-gate parts
                                // are positioned from it, while the AND dot uses the new pt.
                                Point ptParent = new Point(100, 100);
                                ptParent.X = (int)node.Location.X;
                                ptParent.Y = (int)node.Location.Y;
                                // Rebuilds the gate for its new type; the cases that assign nRect
                                // also move the gate into its computed place under the parent.
                                switch (nNewType)
                                {
                                    // Each case starts by emptying the gate's Children collection,
                                    // so the previous type's symbol parts are dropped before new
                                    // ones are attached.
                                    case 0:
                                        node.Children.Clear();
                                        node.Properties["GateType"].Value = "0";
                                        node.Properties["NodeType"].Value = "1";
                                        node.Shape.Style = ShapeStyle.GATE_AND_NEW;
                                        node.Text = "";
                                        node.Shape.Orientation = ShapeOrientation.Normal;
                                        node.Rect = nRect;
                                        // A 6×6 black dot centred in the new gate rect: for
                                        // instance, with a 40×30 gate placed at pt (140, 200), it
                                        // spans x 157 to 163 and y 212 to 218.
                                        Node andOutNode = new Node(
                                            pt.X + Constants.YT_GATE_NODE_WIDTH / 2 - 3, //x座标
                                            pt.Y + Constants.YT_GATE_NODE_HEIGHT / 2 - 3, //y座标
                                            6, //宽度
                                            6 //高度
                                            , ""
                                            );
                                        this.Nodes.Add(andOutNode);
                                        andOutNode.Shape.Style = ShapeStyle.CIRCLE;
                                        andOutNode.FillColor = Color.Black;
                                        andOutNode.Selectable = false;
                                        // Parent and AttachmentStyle.Child bind the dot to the
                                        // gate, and Selectable false keeps it out of selection.
                                        andOutNode.Parent = node;
                                        andOutNode.AttachmentStyle = AttachmentStyle.Child;
                                        break;
                                    // OR symbol: the gate shape plus two thin child nodes, a bar 6
                                    // wide and 0.5 high and a bar 0.5 wide and 6 high. Both are
                                    // centred on (ptParent.X + width/2, ptParent.Y + height/3), so
                                    // together they form a plus sign at that point.
                                    case 1:
                                        node.Children.Clear();
                                        node.Shape.Style = ShapeStyle.GATE_NOR_NEW;
                                        node.Properties["GateType"].Value = "1";
                                        node.Properties["NodeType"].Value = "1";
                                        node.Shape.Orientation = ShapeOrientation.Normal;
                                        node.Tag = Constants.YtLogicGateType.YTORGATE;
                                        node.Text = "";
                                        node.Rect = nRect;
                                        Node orOutLine = new Node(
                                            ptParent.X + Constants.YT_GATE_NODE_WIDTH / 2 - 3, //x座标
                                            ptParent.Y + Constants.YT_GATE_NODE_HEIGHT / 3, //y座标
                                            6, //宽度
                                            0.5f //高度
                                            , ""
                                            );
                                        this.Nodes.Add(orOutLine);
                                        orOutLine.Shape.Style = ShapeStyle.ARROW_NEW;
                                        orOutLine.FillColor = Color.Black;
                                        orOutLine.Selectable = false;
                                        orOutLine.Parent = node;
                                        orOutLine.AttachmentStyle = AttachmentStyle.Child;
                                        Node orOutArrow = new Node(
                                            ptParent.X + Constants.YT_GATE_NODE_WIDTH / 2, //x座标
                                            ptParent.Y + Constants.YT_GATE_NODE_HEIGHT / 3 - 3, //y座标
                                            0.5f, //宽度
                                            6 //高度
                                            , "");
                                        this.Nodes.Add(orOutArrow);
                                        orOutArrow.Shape.Style = ShapeStyle.ARROW_NEW;
                                        orOutArrow.FillColor = Color.Black;
                                        orOutArrow.Selectable = false;
                                        orOutArrow.Parent = node;
                                        orOutArrow.AttachmentStyle = AttachmentStyle.Child;
                                        break;
                                    // NOT symbol: a circular gate with a 30×6 child drawn from a
                                    // custom path. AddCurve with offset 0 and 3 segments runs a
                                    // cardinal spline with tension 0.8 through all four points,
                                    // giving a wave about 15 units wide; the path is set to
                                    // Alternate fill mode.
                                    case 2:
                                        node.Children.Clear();
                                        node.Shape.Style = ShapeStyle.CIRCLE;

                                        node.Tag = Constants.YtLogicGateType.YTNOTGATE;
                                        node.Tooltip = "逻辑非门";
                                        node.Properties["GateType"].Value = "2";
                                        node.Properties["NodeType"].Value = "1";
                                        node.LabelEdit = false;
                                        node.Text = "";
                                        node.Rect = nRect;
                                        GraphicsPath path = new GraphicsPath();
                                        Point point1 = new Point(5, 3);
                                        Point point2 = new Point(10, 0);
                                        Point point3 = new Point(15, 6);
                                        Point point4 = new Point(20, 3);
                                        Point[] curvePoints = {point1, point2,
							                       point3, point4};

                                        path.AddCurve(curvePoints, 0, 3, 0.8f);
                                        path.FillMode = FillMode.Alternate;
                                        Node notOutLine = new Node(
                                            ptParent.X + Constants.YT_GATE_NODE_WIDTH / 2 - 18, //x座标
                                            ptParent.Y + Constants.YT_GATE_NODE_HEIGHT / 2 - 3, //y座标
                                            30, //宽度
                                            6 //高度
                                            );
                                        this.Nodes.Add(notOutLine);
                                        notOutLine.Shape.Style = ShapeStyle.USER_DEFINED_CIRCLE;
                                        notOutLine.Shape.GraphicsPath = path;
                                        notOutLine.Parent = node;
                                        notOutLine.Selectable = false;
                                        break;
                                    // XOR symbol: the same plus-sign parts as OR, plus a fixed
                                    // text label to the right of the gate, joined to it by an
                                    // invisible link. The label's x is ptParent.X +
                                    // node.Size.Width + width/2, and node.Size already reflects
                                    // the new rect here, so with a 40-wide gate the label starts
                                    // 60 to the right of the old location.
                                    case 3:
                                        node.Children.Clear();
                                        node.Text = "";
                                        node.Shape.Style = ShapeStyle.GATE_NOR_NEW;
                                        node.Properties["GateType"].Value = "3";

                                        node.Shape.Orientation = ShapeOrientation.Normal;
                                        node.Tag = Constants.YtLogicGateType.YTXORGATE;
                                        node.Rect = nRect;
                                        Node xorOutLine = new Node(
                                            ptParent.X + Constants.YT_GATE_NODE_WIDTH / 2 - 3, //x座标
                                            ptParent.Y + Constants.YT_GATE_NODE_HEIGHT / 3, //y座标
                                            6, //宽度
                                            0.5f //高度
                                            , ""
                                            );
                                        this.Nodes.Add(xorOutLine);
                                        xorOutLine.Shape.Style = ShapeStyle.ARROW_NEW;
                                        xorOutLine.FillColor = Color.Black;
                                        xorOutLine.Selectable = false;
                                        xorOutLine.Parent = node;
                                        xorOutLine.AttachmentStyle = AttachmentStyle.Child;
                                        Node xorOutArrow = new Node(
                                            ptParent.X + Constants.YT_GATE_NODE_WIDTH / 2, //x座标
                                            ptParent.Y + Constants.YT_GATE_NODE_HEIGHT / 3 - 3, //y座标
                                            0.5f, //宽度
                                            6 //高度
                                            , "");
                                        this.Nodes.Add(xorOutArrow);
                                        xorOutArrow.Shape.Style = ShapeStyle.ARROW_NEW;
                                        xorOutArrow.FillColor = Color.Black;
                                        xorOutArrow.Selectable = false;
                                        xorOutArrow.Parent = node;
                                        xorOutArrow.AttachmentStyle = AttachmentStyle.Child;
                                        Node notSimultaneously = new Node(
                                            ptParent.X + node.Size.Width + Constants.YT_GATE_NODE_WIDTH / 2, //x座标
                                            ptParent.Y + Constants.YT_GATE_NODE_HEIGHT / 4, //y座标
                                            Constants.YT_GATE_NODE_WIDTH * 2, //宽度
                                            Constants.YT_GATE_NODE_HEIGHT / 2, //高度
                                            "不同时发生"
                                            );

                                        // These flags lock the label in place: it cannot be moved,
                                        // resized, edited or selected.
                                        this.Nodes.Add(notSimultaneously);
                                        notSimultaneously.Shape.Style = ShapeStyle.LABEL;
                                        notSimultaneously.XMoveable = false;
                                        notSimultaneously.YMoveable = false;
                                        notSimultaneously.XSizeable = false;
                                        notSimultaneously.YSizeable = false;
                                        notSimultaneously.LabelEdit = false;
                                        notSimultaneously.Parent = node;
                                        notSimultaneously.TextColor = Color.Black;
                                        notSimultaneously.Logical = false;
                                        notSimultaneously.Selectable = false;
                                        notSimultaneously.AttachmentStyle = AttachmentStyle.Child;
                                        notSimultaneously.LabelEdit = false;
                                        // The link has no line and no arrow; it only joins the
                                        // label to the gate in the graph, making the label one of
                                        // the gate's out-link destinations.
                                        Link linkNot = new Link();
                                        linkNot.ArrowDst.Style = ArrowStyle.None;
                                        linkNot.Line.Style = LineStyle.NoLine;
                                        linkNot.Selectable = false;
                                        AddLink(linkNot, node, notSimultaneously);
                                        break;
                                    // Forbid gate (4): a triangular gate with a condition label
                                    // beside it. The label is laid out like the XOR label but
                                    // carries event data: the name and probability from the
                                    // dialog, a Level one below the parent event, NodeType 0 and
                                    // EventType 2.
                                    case 4:
                                        node.Children.Clear();
                                        node.Text = "";
                                        node.Shape.Style = ShapeStyle.ARROW_TRIANGLE;
                                        node.Shape.Orientation = ShapeOrientation.Normal;
                                        node.Tag = Constants.YtLogicGateType.YTFORBIDGATE;
                                        node.Tooltip = "逻辑禁门";
                                        node.Properties["GateType"].Value = "4";
                                        strName = gateNodeProp.m_sConNodeName;
                                        node.Rect = nRect;
                                        Node ndForbidOut = new Node(
                                           ptParent.X + node.Size.Width + Constants.YT_GATE_NODE_WIDTH / 2, //x座标
                                           ptParent.Y + Constants.YT_GATE_NODE_HEIGHT / 4, //y座标
                                           Constants.YT_GATE_NODE_WIDTH * 2, //宽度
                                           Constants.YT_GATE_NODE_HEIGHT / 2, //高度
                                           strName
                                           );
                                        // Convert.ToString formats the probability with the
                                        // current culture, and the text is stored as is.
                                        dProb = gateNodeProp.m_dConNodeProb;
                                        ndForbidOut.Properties["Prob"].Value = System.Convert.ToString(dProb);
                                        // For a parent event at Level 3 the label gets Level "4".
                                        linkParent = node.InLinks[0];
                                        nSingle = linkParent.Org;
                                        nLevel = System.Convert.ToInt32(nSingle.Properties["Level"].Value);
                                        ndForbidOut.Properties["Level"].Value = System.Convert.ToString(nLevel + 1);
                                        ndForbidOut.Properties["NodeType"].Value = "0";
                                        ndForbidOut.Properties["EventType"].Value = "2";
                                        this.Nodes.Add(ndForbidOut);
                                        ndForbidOut.Shape.Style = ShapeStyle.LABEL;
                                        ndForbidOut.XMoveable = false;
                                        ndForbidOut.YMoveable = false;
                                        ndForbidOut.XSizeable = false;
                                        ndForbidOut.YSizeable = false;
                                        ndForbidOut.LabelEdit = false;
                                        ndForbidOut.Parent = node;
                                        ndForbidOut.TextColor = Color.Black;
                                        ndForbidOut.Logical = false;
                                        ndForbidOut.Selectable = false;
                                        ndForbidOut.AttachmentStyle = AttachmentStyle.Child;
                                        ndForbidOut.LabelEdit = false;
                                        // linkNot is still in scope from case 3 and is reassigned
                                        // here. The new invisible link makes the label an out-link
                                        // destination of the gate, which is where the same-type
                                        // update reads it back through OutLinks[0].
                                        linkNot = new Link();
                                        linkNot.ArrowDst.Style = ArrowStyle.None;
                                        linkNot.Line.Style = LineStyle.NoLine;
                                        linkNot.Selectable = false;
                                        AddLink(linkNot, node, ndForbidOut);
                                        break;
                                    // Sequence-and gate (5): built like the forbid gate, with the
                                    // same condition label and invisible link, but it keeps its
                                    // current shape style and also writes the gate's own Level and
                                    // NodeType.
                                    case 5:
                                        node.Children.Clear();
                                        node.Text = "";
                                        node.Properties["GateType"].Value = "5";
                                        // nLevel, read from the parent above, becomes the gate's
                                        // own Level.
                                        node.Properties["Level"].Value = System.Convert.ToString(nLevel);
                                        node.Tag = Constants.YtLogicGateType.YTSEQANDGATE;
                                        node.Properties["NodeType"].Value = "1";
                                        strName = gateNodeProp.m_sConNodeName;
                                        node.Rect = nRect;
                                        Node ndSeqandOut = new Node(
                                           ptParent.X + node.Size.Width + Constants.YT_GATE_NODE_WIDTH / 2, //x座标
                                           ptParent.Y + Constants.YT_GATE_NODE_HEIGHT / 4, //y座标
                                           Constants.YT_GATE_NODE_WIDTH * 2, //宽度
                                           Constants.YT_GATE_NODE_HEIGHT / 2, //高度
                                           strName
                                           );
                                        dProb = gateNodeProp.m_dConNodeProb;
                                        ndSeqandOut.Properties["Prob"].Value = System.Convert.ToString(dProb);
                                        linkParent = node.InLinks[0];
                                        nSingle = linkParent.Org;
                                        nLevel = System.Convert.ToInt32(nSingle.Properties["Level"].Value);
                                        ndSeqandOut.Properties["Level"].Value = System.Convert.ToString(nLevel + 1);
                                        ndSeqandOut.Properties["NodeType"].Value = "0";
                                        ndSeqandOut.Properties["EventType"].Value = "2";
                                        this.Nodes.Add(ndSeqandOut);
                                        ndSeqandOut.Shape.Style = ShapeStyle.LABEL;
                                        ndSeqandOut.XMoveable = false;
                                        ndSeqandOut.YMoveable = false;
                                        ndSeqandOut.XSizeable = false;
                                        ndSeqandOut.YSizeable = false;
                                        ndSeqandOut.LabelEdit = false;
                                        ndSeqandOut.Parent = node;
                                        ndSeqandOut.TextColor = Color.Black;
                                        ndSeqandOut.Logical = false;
                                        ndSeqandOut.Selectable = false;
                                        ndSeqandOut.AttachmentStyle = AttachmentStyle.Child;
                                        ndSeqandOut.LabelEdit = false;
                                        linkNot = new Link();
                                        linkNot.ArrowDst.Style = ArrowStyle.None;
                                        linkNot.Line.Style = LineStyle.NoLine;
                                        linkNot.Selectable = false;
                                        AddLink(linkNot, node, ndSeqandOut);
                                        break;
                                    // GateType 6 (YTDECGATE) stores DecConst only when the dialog
                                    // gave a positive value. It adds a child label "r/N" a quarter
                                    // width in and a third down from the old location, half a
                                    // width by a third of a height in size and auto-sized to fit.
                                    // The label ends up editable because LabelEdit is set true
                                    // after the earlier false.
                                    case 6:
                                        node.Children.Clear();
                                        node.Properties["GateType"].Value = "6";
                                        node.Properties["Level"].Value = System.Convert.ToString(nLevel);
                                        node.Tag = Constants.YtLogicGateType.YTDECGATE;
                                        node.Properties["NodeType"].Value = "1";
                                        if (nDec > 0)
                                        {
                                            node.Properties["DecConst"].Value = System.Convert.ToString(nDec);
                                        }
                                        node.Rect = nRect;
                                        Node decOutLine = new Node(
                                            ptParent.X + Constants.YT_GATE_NODE_WIDTH / 4, //x座标
                                            ptParent.Y + Constants.YT_GATE_NODE_HEIGHT / 3, //y座标
                                            Constants.YT_GATE_NODE_WIDTH / 2, //宽度
                                            Constants.YT_GATE_NODE_HEIGHT / 3, //高度
                                            "r/N"
                                            );
                                        this.Nodes.Add(decOutLine);
                                        decOutLine.Shape.Style = ShapeStyle.ARROW_NEW;
                                        decOutLine.XMoveable = false;
                                        decOutLine.YMoveable = false;
                                        decOutLine.XSizeable = false;
                                        decOutLine.YSizeable = false;
                                        decOutLine.LabelEdit = false;
                                        decOutLine.Parent = node;
                                        decOutLine.DrawColor = Color.Transparent;
                                        decOutLine.TextColor = Color.Black;
                                        decOutLine.Transparent = true;
                                        decOutLine.Logical = false;
                                        decOutLine.Selectable = false;

                                        decOutLine.AutoSize = Alrerel.Graph.AutoSize.BestFit;
                                        decOutLine.AttachmentStyle = AttachmentStyle.Child;
                                        decOutLine.LabelEdit = true;
                                        decOutLine.Parent = node;
                                        break;
                                    // Transit gate (7): normalises the chosen target node in each
                                    // activated workspace, names the gate after the target's
                                    // transit sign, marks TransitSign, and deletes everything
                                    // below the gate with ClearAllPostNode.
                                    case 7:
                                        node.Children.Clear();
                                        strOriName = gateNodeProp.m_sDstNodeName;
                                        nDst = gateNodeProp.m_nSelNodeIndex;
                                        // Normalisation runs before the gate's own properties
                                        // change, using the index chosen in the dialog.
                                        this.NomalizeTransitDstNode(nDst, 0);

                                        node.Shape.Style = Alrerel.Graph.ShapeStyle.PARALLELOGRAM;
                                        node.Properties["GateType"].Value = "7";
                                        node.Properties["Level"].Value = System.Convert.ToString(nLevel);
                                        node.Tag = Constants.YtLogicGateType.YTTRANSITGATE;
                                        node.Properties["NodeType"].Value = "1";
                                        node.Properties["TransitSign"].Value = "1";

                                        // The name shown on the gate is the workspace's transit
                                        // sign for the target's name, or "" when no workspace
                                        // matches.
                                        strName = GetCurrTransitSignName(strOriName);
                                        node.Text = strName;
                                        // Runs last, after the gate is restyled; the gate stays
                                        // and only the nodes reached through its out-links are
                                        // deleted.
                                        this.ClearAllPostNode(node);
                                        break;
                                    // Alike-transit gate (8): the dialog's alias pairs are joined
                                    // into one string, so pairs (A, X) and (B, Y) give
                                    // "A==X&&B==Y". With one pair there is no "&&". The string is
                                    // stored on the parent event and its display form from
                                    // GetSubAliasStr is shown in a child label below the gate.
                                    case 8:
                                        node.Children.Clear();
                                        strOriName = gateNodeProp.m_sDstNodeName;
                                        nDst = gateNodeProp.m_nSelNodeIndex;
                                        nCount = aliasNameList.Count;
                                        for (i = 0; i < nCount; i++)
                                        {
                                            aliasNameData = aliasNameList[i];
                                            tSrcStr = aliasNameData.sOriName;
                                            strAliasName = aliasNameData.sAliasName;
                                            tTempStr = tSrcStr + "==" + strAliasName;
                                            if (i == 0)
                                            {
                                                strWholeAliasStr = tTempStr;
                                            }
                                            else
                                            {
                                                strWholeAliasStr = strWholeAliasStr + "&&" + tTempStr;
                                            }
                                        }
                                        ndParent = node.InLinks[0].Org;
                                        // The parent event, not the gate, keeps AliasWholeStr, so
                                        // the alias set is saved with the event node.
                                        ndParent.Properties["AliasWholeStr"].Value = strWholeAliasStr;
                                        this.NomalizeTransitDstNode(nDst, 1);
                                        node.Shape.Style = Alrerel.Graph.ShapeStyle.PARALLELOGRAM;
                                        node.Shape.Orientation = Alrerel.Graph.ShapeOrientation.Invert;
                                        node.Properties["GateType"].Value = "8";
                                        node.Properties["Level"].Value = System.Convert.ToString(nLevel);
                                        node.Tag = Constants.YtLogicGateType.YTALIKETRANSITGATE;
                                        node.Properties["NodeType"].Value = "1";
                                        node.Properties["AlikeTransitSign"].Value = "1";

                                        strName = GetCurrTransitSignName(strOriName);
                                        node.Text = strName;
                                        this.ClearAllPostNode(node);
                                        strSubAliasStr = GetSubAliasStr(strWholeAliasStr);
                                        // The label sits at the parent's x and below the gate, one
                                        // event wide and two gate heights tall, and is then made
                                        // bold and auto-sized.
                                        Alrerel.Graph.Node graghDstNode = new Alrerel.Graph.Node(
                                            ndParent.Location.X,
                                            node.Location.Y + Constants.YT_EVENT_NODE_HEIGHT + Constants.YT_EVENT_GATE_SEP / 2,
                                        Constants.YT_EVENT_NODE_WIDTH, //宽度
                                        Constants.YT_GATE_NODE_HEIGHT * 2, "");
                                        graghDstNode.Text = strSubAliasStr;
                                        System.Drawing.Font fnt = new System.Drawing.Font(graghDstNode.Font, FontStyle.Bold);
                                        graghDstNode.Font = fnt;
                                        this.Nodes.Add(graghDstNode);
                                        graghDstNode.Shape.Style = ShapeStyle.ARROW_NEW;
                                        graghDstNode.XMoveable = false;
                                        graghDstNode.YMoveable = false;
                                        graghDstNode.XSizeable = false;
                                        graghDstNode.YSizeable = false;
                                        graghDstNode.LabelEdit = false;
                                        graghDstNode.Parent = node;
                                        graghDstNode.DrawColor = Color.Transparent;
                                        graghDstNode.TextColor = Color.Black;
                                        graghDstNode.Transparent = true;
                                        graghDstNode.Logical = false;
                                        graghDstNode.Selectable = false;

                                        graghDstNode.AutoSize = Alrerel.Graph.AutoSize.BestFit;
                                        graghDstNode.AttachmentStyle = AttachmentStyle.Child;
                                        break;
                                    // GateType 9 (YTDYNPRIANDGATE): the AND shape with fixed size
                                    // and no label editing, plus a parallelogram child of full
                                    // gate size placed at the gate's old location.
                                    case 9:
                                        node.Children.Clear();
                                        sz = new Size(Constants.YT_GATE_NODE_WIDTH, Constants.YT_GATE_NODE_HEIGHT);
                                        pt = new Point((int)(nPara.Location.X) + Constants.YT_EVENT_NODE_WIDTH / 2 - Constants.YT_GATE_NODE_WIDTH / 2,
                                        (int)(nPara.Location.Y) + Constants.YT_EVENT_NODE_HEIGHT + Constants.YT_EVENT_GATE_SEP);
                                        node.Shape.Style = Alrerel.Graph.ShapeStyle.GATE_AND_NEW;
                                        node.Shape.Orientation = Alrerel.Graph.ShapeOrientation.Normal;
                                        node.Tag = Constants.YtLogicGateType.YTDYNPRIANDGATE;
                                        node.Tooltip = "优先与门";
                                        node.Properties["GateType"].Value = "9";
                                        node.Properties["Level"].Value = System.Convert.ToString(nLevel);
                                        node.Properties["NodeType"].Value = "1";
                                        node.XSizeable = false;
                                        node.YSizeable = false;
                                        node.RemoveChildren = false;
                                        node.LabelEdit = false;
                                        this.Nodes.Add(node);
                                        Node outLine = new Node(
                                            (float)ptParent.X, //x座标
                                            (float)ptParent.Y, //y座标
                                            (float)Constants.YT_GATE_NODE_WIDTH, //宽度
                                            (float)Constants.YT_GATE_NODE_HEIGHT //高度
                                            , ""
                                            );
                                        this.Nodes.Add(outLine);
                                        outLine.Shape.Style = ShapeStyle.PARALLELOGRAM;

                                        outLine.Selectable = false;
                                        outLine.Parent = node;
                                        outLine.AttachmentStyle = AttachmentStyle.Child;
                                        break;
                                    // GateType 10 (YTDYNSEQANDGATE): the only case that resizes
                                    // the rect to two thirds of the gate height, so a height of 30
                                    // becomes 20; it shows the text "SEQ" on the gate itself
                                    // rather than in a child.
                                    case 10:
                                        node.Children.Clear();
                                        sz = new Size(Constants.YT_GATE_NODE_WIDTH, Constants.YT_GATE_NODE_HEIGHT * 2 / 3);
                                        pt = new Point((int)(nPara.Location.X) + Constants.YT_EVENT_NODE_WIDTH / 2 - Constants.YT_GATE_NODE_WIDTH / 2,
                                        (int)(nPara.Location.Y) + Constants.YT_EVENT_NODE_HEIGHT + Constants.YT_EVENT_GATE_SEP);
                                        nRect = new Rectangle(pt, sz);
                                        node.Rect = nRect;
                                        node.Shape.Style = Alrerel.Graph.ShapeStyle.ARROW_NEW;
                                        node.Text = "SEQ";
                                        node.Tag = Constants.YtLogicGateType.YTDYNSEQANDGATE;
                                        node.Tooltip = "顺序相关门";
                                        node.Properties["GateType"].Value = "10";
                                        node.Properties["Level"].Value = System.Convert.ToString(nLevel);
                                        node.Properties["NodeType"].Value = "1";
                                        node.XSizeable = false;
                                        node.YSizeable = false;
                                        node.RemoveChildren = false;
                                        node.LabelEdit = false;
                                        this.Nodes.Add(node);
                                        break;
                                    // GateTypes 11, 12 and 13 share one builder; the third
                                    // argument picks the text, tag, tooltip and stored GateType,
                                    // and ptParent, the gate's location before editing, positions
                                    // its child bar.
                                    case 11:
                                        this.CreateLogicDynRepoGateNode(node, ptParent, 0);
                                        break;
                                    case 12:
                                        this.CreateLogicDynRepoGateNode(node, ptParent, 1);
                                        break;
                                    case 13:
                                        this.CreateLogicDynRepoGateNode(node, ptParent, 2);
                                        break;
                                    default:
                                        break;
                                }

                            }
                            else
                            {
                                //修改以后，守卫、门类型和原来一样                                
                                if (nNewType == 4 || nNewType == 5)
                                {
                                    // Same-type edit for forbid and sequence-and gates: the
                                    // condition label is taken as the destination of the gate's
                                    // first out-link and gets the new name and probability.
                                    Link lnkChild = node.OutLinks[0];
                                    ndDst = lnkChild.Dst;
                                    strName = gateNodeProp.m_sConNodeName;
                                    dProb = gateNodeProp.m_dConNodeProb;
                                    ndDst.Text = strName;
                                    ndDst.Properties["Prob"].Value = System.Convert.ToString(dProb);
                                }
                                else if (nNewType == 6)
                                {
                                    // With a dialog value of 2 and three out-links on the gate,
                                    // DecConst becomes "2" and the first child's text becomes
                                    // "2/3"; a value of 0 or less changes neither.
                                    if (nDec > 0)
                                    {
                                        node.Properties["DecConst"].Value = System.Convert.ToString(nDec);
                                        // The k/n label, as adding an input writes it.
                                        node.Children[0].Text = System.Convert.ToString(nDec) + "/" + System.Convert.ToString(node.OutLinks.Count);
                                    }
                                }
                                else if (nNewType == 7)
                                {
                                    // Same-type transit edit: the target is normalised again and
                                    // the gate is renamed, while the subtree below the gate is
                                    // left as it is.
                                    strOriName = gateNodeProp.m_sDstNodeName;
                                    nDst = gateNodeProp.m_nSelNodeIndex;
                                    this.NomalizeTransitDstNode(nDst, 0);

                                    tTempStr = GetCurrTransitSignName(strOriName);
                                    node.Text = tTempStr;
                                }
                                else if (nNewType == 8)
                                {
                                    // Same-type alike-transit edit: the alias string is rebuilt as
                                    // in case 8 and stored on the parent, and the gate's first
                                    // child, the label case 8 created, has its text rewritten
                                    // instead of a new label being made.
                                    strOriName = gateNodeProp.m_sDstNodeName;
                                    nDst = gateNodeProp.m_nSelNodeIndex;
                                    nCount = aliasNameList.Count;
                                    for (i = 0; i < nCount; i++)
                                    {
                                        aliasNameData = aliasNameList[i];
                                        tSrcStr = aliasNameData.sOriName;
                                        strAliasName = aliasNameData.sAliasName;
                                        tTempStr = tSrcStr + "==" + strAliasName;
                                        if (i == 0)
                                        {
                                            strWholeAliasStr = tTempStr;
                                        }
                                        else
                                        {
                                            strWholeAliasStr = strWholeAliasStr + "&&" + tTempStr;
                                        }
                                    }
                                    nPara = node.InLinks[0].Org;
                                    nPara.Properties["AliasWholeStr"].Value = strWholeAliasStr;
                                    this.NomalizeTransitDstNode(nDst, 1);

                                    tTempStr = GetCurrTransitSignName(strOriName);
                                    node.Text = tTempStr;

                                    ndDst = node.Children[0];
                                    strSubAliasStr = GetSubAliasStr(strWholeAliasStr);
                                    ndDst.Text = strSubAliasStr;
                                }
                            }
                        }
                        // Closes the action opened for every gate edit, whether or not the dialog
                        // was confirmed.
                        this.EndAction();
                    }
                }
            }
        }
        /// <summary>
        /// Edits the current selection rather than the item under the pointer; with a link or
        /// nothing selected, ModifySelNode does nothing.
        /// </summary>
        private void CaseFlow_DoubleClick(object sender, System.EventArgs e)
        {
            this.ModifySelNode();
        }
        /// <summary>
        /// Writes the node's extra properties as child elements during an XML save, one element per
        /// key. Numeric event data (Prob, DormProb, Level and the life and rate values) is written
        /// only when its text is non-empty, so values blanked by UpdateAllBottomNodeWithSameName do
        /// not appear in the file. GateType, NodeType, EventType, DecConst, the sign keys,
        /// AliasWholeStr, OriIndex and DistributeFun are written whenever the value is non-null,
        /// even if empty. Convert.ToString of a null value gives an empty string, so for Prob and
        /// DormProb an absent value and an empty one are treated alike.
        /// </summary>
        private void CaseFlow_WriteXMLNodeExtraData(object sender, Alrerel.Graph.WriteXMLNodeExtraDataEventArgs e)
        {
            string strTmp = null;
            string strProb = System.Convert.ToString(e.Node.Properties["Prob"].Value);
            if (null != strProb && strProb.Length > 0)
            {
                e.Writer.WriteElementString("Prob", strProb);
            }

            string strDormProb = System.Convert.ToString(e.Node.Properties["DormProb"].Value);
            if (null != strDormProb && strDormProb.Length > 0)
            {
                e.Writer.WriteElementString("DormProb", strDormProb);
            }
            if (e.Node.Properties["GateType"].Value != null)
            {
                string strGateType = System.Convert.ToString(e.Node.Properties["GateType"].Value);
                e.Writer.WriteElementString("GateType", strGateType);
            }
            if (e.Node.Properties["Level"].Value != null)
            {
                strTmp = System.Convert.ToString(e.Node.Properties["Level"].Value);
                int nLen = strTmp.Length;
                if (nLen > 0)
                {
                    e.Writer.WriteElementString("Level", strTmp);
                }
            }
            if (e.Node.Properties["NodeType"].Value != null)
            {
                strTmp = System.Convert.ToString(e.Node.Properties["NodeType"].Value);
                e.Writer.WriteElementString("NodeType", strTmp);
            }
            if (e.Node.Properties["EventType"].Value != null)
            {
                strTmp = System.Convert.ToString(e.Node.Properties["EventType"].Value);
                e.Writer.WriteElementString("EventType", strTmp);
            }
            if (e.Node.Properties["DecConst"].Value != null)
            {
                strTmp = System.Convert.ToString(e.Node.Properties["DecConst"].Value);
                e.Writer.WriteElementString("DecConst", strTmp);
            }
            if (e.Node.Properties["TransitSign"].Value != null)
            {
                strTmp = System.Convert.ToString(e.Node.Properties["TransitSign"].Value);
                e.Writer.WriteElementString("TransitSign", strTmp);
            }
            if (e.Node.Properties["AlikeTransitSign"].Value != null)
            {
                strTmp = System.Convert.ToString(e.Node.Properties["AlikeTransitSign"].Value);
                e.Writer.WriteElementString("AlikeTransitSign", strTmp);
            }
            if (e.Node.Properties["AliasWholeStr"].Value != null)
            {
                strTmp = System.Convert.ToString(e.Node.Properties["AliasWholeStr"].Value);
                e.Writer.WriteElementString("AliasWholeStr", strTmp);
            }
            if (e.Node.Properties["OriIndex"].Value != null)
            {
                strTmp = System.Convert.ToString(e.Node.Properties["OriIndex"].Value);
                e.Writer.WriteElementString("OriIndex", strTmp);
            }
            if (e.Node.Properties["DistributeFun"].Value != null)
            {
                strTmp = System.Convert.ToString(e.Node.Properties["DistributeFun"].Value);
                e.Writer.WriteElementString("DistributeFun", strTmp);
            }
            if (e.Node.Properties["LifeAverage"].Value != null)
            {
                strTmp = System.Convert.ToString(e.Node.Properties["LifeAverage"].Value);
                int nLen = strTmp.Length;
                if (nLen > 0)
                {
                    e.Writer.WriteElementString("LifeAverage", strTmp);
                }
            }
            if (e.Node.Properties["LifeFangCha"].Value != null)
            {
                strTmp = System.Convert.ToString(e.Node.Properties["LifeFangCha"].Value);
                int nLen = strTmp.Length;
                if (nLen > 0)
                {
                    e.Writer.WriteElementString("LifeFangCha", strTmp);
                }
            }
            if (e.Node.Properties["DormLifeAverage"].Value != null)
            {
                strTmp = System.Convert.ToString(e.Node.Properties["DormLifeAverage"].Value);
                int nLen = strTmp.Length;
                if (nLen > 0)
                {
                    e.Writer.WriteElementString("DormLifeAverage", strTmp);
                }
            }
            if (e.Node.Properties["DormLifeFangCha"].Value != null)
            {
                strTmp = System.Convert.ToString(e.Node.Properties["DormLifeFangCha"].Value);
                int nLen = strTmp.Length;
                if (nLen > 0)
                {
                    e.Writer.WriteElementString("DormLifeFangCha", strTmp);
                }
            }
            if (e.Node.Properties["Lamda"].Value != null)
            {
                strTmp = System.Convert.ToString(e.Node.Properties["Lamda"].Value);
                int nLen = strTmp.Length;
                if (nLen > 0)
                {
                    e.Writer.WriteElementString("Lamda", strTmp);
                }
            }
            if (e.Node.Properties["DormLamda"].Value != null)
            {
                strTmp = System.Convert.ToString(e.Node.Properties["DormLamda"].Value);
                int nLen = strTmp.Length;
                if (nLen > 0)
                {
                    e.Writer.WriteElementString("DormLamda", strTmp);
                }
            }
        }
        /// <summary>
        /// Maps an element name at the reader's position to the Properties entry of the same name.
        /// ReadElementContentAsString consumes the element and leaves the reader on the next node,
        /// so the trailing independent ifs can read several elements in one call. They follow the
        /// order the writer emits them in (LifeFangCha, DormLifeAverage, DormLifeFangCha, Lamda,
        /// DormLamda), so a run of those after LifeAverage is read in sequence. An empty
        /// LifeAverage element is skipped by the IsEmptyElement test and sets nothing.
        /// </summary>
        private void CaseFlow_ReadXMLNodeExtraData(object sender, Alrerel.Graph.ReadXMLNodeExtraDataEventArgs e)
        {
            if (e.Reader.Name == "Prob")
                e.Node.Properties["Prob"].Value = e.Reader.ReadElementContentAsString();
            else if (e.Reader.Name == "GateType")
                e.Node.Properties["GateType"].Value = (e.Reader.ReadElementContentAsString());
            else if (e.Reader.Name == "Level")
                e.Node.Properties["Level"].Value = e.Reader.ReadElementContentAsString();
            else if (e.Reader.Name == "NodeType")
                e.Node.Properties["NodeType"].Value = e.Reader.ReadElementContentAsString();
            else if (e.Reader.Name == "EventType")
                e.Node.Properties["EventType"].Value = e.Reader.ReadElementContentAsString();
            else if (e.Reader.Name == "DecConst")
                e.Node.Properties["DecConst"].Value = e.Reader.ReadElementContentAsString();
            else if (e.Reader.Name == "TransitSign")
                e.Node.Properties["TransitSign"].Value = e.Reader.ReadElementContentAsString();
            else if (e.Reader.Name == "AlikeTransitSign")
                e.Node.Properties["AlikeTransitSign"].Value = e.Reader.ReadElementContentAsString();
            else if (e.Reader.Name == "AliasWholeStr")
                e.Node.Properties["AliasWholeStr"].Value = e.Reader.ReadElementContentAsString();
            else if (e.Reader.Name == "OriIndex")
                e.Node.Properties["OriIndex"].Value = e.Reader.ReadElementContentAsString();
            else if (e.Reader.Name == "DormProb")
                e.Node.Properties["DormProb"].Value = e.Reader.ReadElementContentAsString();
            else if (e.Reader.Name == "DistributeFun")
                e.Node.Properties["DistributeFun"].Value = e.Reader.ReadElementContentAsString();
            else if ((!e.Reader.IsEmptyElement) && e.Reader.Name == "LifeAverage")
                e.Node.Properties["LifeAverage"].Value = e.Reader.ReadElementContentAsString();

            // Not part of the else-if chain above: after that chain has read an element, the
            // reader may already sit on one of these names, and each if below tests the new
            // position in turn.
            if (e.Reader.Name == "LifeFangCha")
                e.Node.Properties["LifeFangCha"].Value = e.Reader.ReadElementContentAsString();
            if (e.Reader.Name == "DormLifeAverage")
                e.Node.Properties["DormLifeAverage"].Value = e.Reader.ReadElementContentAsString();
            if (e.Reader.Name == "DormLifeFangCha")
                e.Node.Properties["DormLifeFangCha"].Value = e.Reader.ReadElementContentAsString();
            if (e.Reader.Name == "Lamda")
                e.Node.Properties["Lamda"].Value = e.Reader.ReadElementContentAsString();
            if (e.Reader.Name == "DormLamda")
                e.Node.Properties["DormLamda"].Value = e.Reader.ReadElementContentAsString();
        }

        /// <summary>
        /// Adds a delete item wired to DeleteNode_Click to the given menu and returns the same
        /// menu.
        /// </summary>
        private ContextMenuStrip createDelContext(ContextMenuStrip context)
        {
            ToolStripMenuItem item3 = new ToolStripMenuItem("删除事件");
            item3.Click += new EventHandler(this.DeleteNode_Click);
            context.Items.Add(item3);
            return context;
        }
        /// <summary>
        /// Adds an item wired to ModifyNode_Click, the same edit path as double-click, and returns
        /// the same menu.
        /// </summary>
        private ContextMenuStrip createModifyEventContext(ContextMenuStrip context)
        {
            ToolStripMenuItem item = new ToolStripMenuItem("修改节点信息");
            item.Click += new EventHandler(this.ModifyNode_Click);
            context.Items.Add(item);
            return context;
        }
        /// <summary>
        /// Builds a context menu with the delete item first and the modify item second.
        /// </summary>
        private ContextMenuStrip createNodeContext()
        {
            ContextMenuStrip newMenuStrip = new ContextMenuStrip();
            this.createDelContext(newMenuStrip);
            this.createModifyEventContext(newMenuStrip);
            return newMenuStrip;
        }
        /// <summary>
        /// Hit test by rectangle: returns the first node in Nodes order whose Rect contains the
        /// point, so among overlapping nodes the one earlier in the collection wins; returns null
        /// when no rect contains it.
        /// </summary>
        private Alrerel.Graph.Node GetNodeAtSpecPoint(System.Drawing.Point ptPoint)
        {
            Alrerel.Graph.Node nodeSpec = null;
            foreach (Node node in this.Nodes)
            {
                RectangleF rect = node.Rect;
                if (rect.Contains(ptPoint))
                {
                    nodeSpec = node;
                    break;
                }
            }
            return nodeSpec;
        }
        /// <summary>
        /// Shows which mouse button was clicked, right or any other, in a message box.
        /// </summary>
        private void CaseFlow_Click(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                MessageBox.Show("Right");
                return;
            }
            MessageBox.Show("Left");
            return;
        }

        /// <summary>
        /// Keeps the main form's menus in step with the selection after a click. A left click that
        /// leaves a node selected reports YTACTIVATETREENODE with 1; any other left click clears
        /// the selection, removes the canvas context menu and reports YTSELECTTREE with 0. Other
        /// buttons change nothing here.
        /// </summary>
        private void CaseFlow_MouseClick(object sender, MouseEventArgs e)
        {
            Point pt = new Point(e.X, e.Y);
            this.PointToClient(pt);

            if (e.Button == MouseButtons.Left)
            {
                if (this.SelectedItem is Alrerel.Graph.Node)
                {
                    ProjectInfo.Instance.mainForm.SetMenuState(Constants.YtOperation.YTACTIVATETREENODE, 1);
                }
                else
                {
                    ((System.Collections.CollectionBase)this.SelectedItems).Clear();
                    this.ContextMenuStrip = (ContextMenuStrip)null;
                    ProjectInfo.Instance.mainForm.SetMenuState(Constants.YtOperation.YTSELECTTREE, 0);
                }

            }            
        }


       
        /// <summary>
        /// Removes a node and everything below it: each out-link destination is deleted recursively
        /// first, then the node's attached children, then the node itself, so deeper nodes go
        /// before their parents. Children are copied into a list before removal, as in
        /// ClearNodeAttachNodes. Both branches end the same way; the out-link count only decides
        /// whether the recursion runs first.
        /// </summary>
        public void DelSubTree(Alrerel.Graph.Node ndCurrNode)
        {
            Alrerel.Graph.Node.LinksCollection linkLists = ndCurrNode.OutLinks;
            int nCount = linkLists.Count;
            Alrerel.Graph.Node dstNode = null;

            List<Alrerel.Graph.Node> nodeList = new List<Node>();
            if (nCount > 0)
            {
                foreach (Link link in linkLists)
                {
                    dstNode = link.Dst;
                    DelSubTree(dstNode);
                }
                foreach (Alrerel.Graph.Node node in ndCurrNode.Children)
                {
                    nodeList.Add(node);
                }
                foreach (Alrerel.Graph.Node node in nodeList)
                {
                    this.Nodes.Remove(node);
                }
                this.Nodes.Remove(ndCurrNode);
            }
            else
            {
                
                foreach (Alrerel.Graph.Node node in ndCurrNode.Children)
                {
                    nodeList.Add(node);
                }

                foreach (Alrerel.Graph.Node node in nodeList)
                {
                    this.Nodes.Remove(node);
                }
                this.Nodes.Remove(ndCurrNode);
            }     
        }

        /// <summary>
        /// Deletes after a Yes/No confirmation. An event node (EventType 0 or more) is removed with
        /// its subtree. A node with no EventType but a GateType above 0 causes its parent event,
        /// the origin of its first in-link, to be deleted with everything below. EventType is
        /// tested first, so a node carrying both keys is handled as an event. GateType 0 and
        /// negative values fall through and nothing is removed.
        /// </summary>
        private void DeleteNode_Click(System.Object sender, System.EventArgs e)
        {

            DialogResult result = MessageBox.Show("确认删除选择的节点吗？", "提示", MessageBoxButtons.YesNo);
            if (result == DialogResult.Yes)
            {
                Alrerel.Graph.Node sel = (Alrerel.Graph.Node)this.SelectedItem;
                if (null != sel)
                {

                    int nEventType = -1;
                    int nState = -1;
                    if (sel.Properties["EventType"].Value != null)
                    {
                        nEventType = System.Convert.ToInt32(sel.Properties["EventType"].Value);
                        if (nEventType >= 0)
                        {
                            this.DelSubTree(sel);
                        }
                    }
                    else if (sel.Properties["GateType"].Value != null)
                    {
                        nState = System.Convert.ToInt32(sel.Properties["GateType"].Value);
                        if (nState > 0)
                        {
                            Alrerel.Graph.Node nPara = null;
                            nPara = sel.InLinks[0].Org;
                            if (null != nPara)
                            {
                                // The gate goes with its parent because it is one of the parent's
                                // out-link destinations, so deleting an OR gate also deletes the
                                // event above it.
                                this.DelSubTree(nPara);
                            }
                        }

                    }
                }
            }
        }
        /// <summary>
        /// Counts every node whose EventType is non-null: the argument to ToInt32 is the bool
        /// comparison, true, which converts to 1, so each such node passes the &gt;= 0 test
        /// whatever type it stores.
        /// </summary>
        public int GetNodesCountInTree()
        {
            int nCount = 0;
            int nEventType = -1;
            foreach (Alrerel.Graph.Node node in this.Nodes)
            {
                if (node.Properties["EventType"].Value != null)
                {
                    nEventType = System.Convert.ToInt32(node.Properties["EventType"].Value != null);
                    if (nEventType >= 0)
                    {
                        nCount++;
                    }
                }
            }
            return nCount;
        }
        

        /// <summary>
        /// Menu entry for the same edit path as double-click.
        /// </summary>
        private void ModifyNode_Click(System.Object sender, System.EventArgs e)
        {
            this.ModifySelNode();
        }

        /// <summary>
        /// Designer setup: single selection and the control name, set inside a suspended layout.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CaseFlow
            // 
            this.MultiSel = false;
            this.Name = "CaseFlow";
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Reflection copy of public writable properties: creates a new instance of the object's
        /// runtime type through its public parameterless constructor, then copies each writable
        /// property's value. Values are assigned as they are, so a reference-typed property such as
        /// a list ends up as the same object in both. Read-only properties keep what the
        /// constructor set, and fields are not copied. A type without a public parameterless
        /// constructor makes InvokeMember throw.
        /// </summary>
        public object CloneObject(object o)
        {
            Type type = o.GetType();
            PropertyInfo[] properties = type.GetProperties();
            // With BindingFlags.CreateInstance and a null argument list, InvokeMember calls the
            // parameterless constructor; the name argument plays no part in construction.
            object newObj = type.InvokeMember("", BindingFlags.CreateInstance, null, o, null);

            foreach (PropertyInfo pro in properties)
            {
                if (pro.CanWrite)
                {
                    object value = pro.GetValue(o, null);
                    pro.SetValue(newObj, value, null);
                }
            }
            return newObj;

        }
        /// <summary>
        /// Builds GateTypes 11 to 13: nType 0, 1 and 2 set the text CSP, WSP or HSP with the
        /// matching tag, tooltip and GateType; any other nType leaves those four untouched but
        /// still applies the shape and the child. The child is a bar in the lower right of the
        /// gate, half a width in and two thirds down, half a width wide and a third high. For a
        /// 40×30 gate at pt (100, 200) it spans (120, 220) to (140, 230).
        /// </summary>
        private void CreateLogicDynRepoGateNode(Alrerel.Graph.Node node, Point pt, int nType)
        {
            // Drops the previous type's parts first, as every case in ModifySelNode's switch does.
            node.Children.Clear();
            node.Shape.Style = Alrerel.Graph.ShapeStyle.ARROW_NEW;
            if (nType == 0)
            {
                node.Text = "CSP";
                node.Tag = Constants.YtLogicGateType.YTDYNCOLDREPOGATE;
                node.Tooltip = "冷备件门";
                node.Properties["GateType"].Value = "11";
            }
            else if (nType == 1)
            {
                node.Text = "WSP";
                node.Tag = Constants.YtLogicGateType.YTDYNWARMREPOGATE;
                node.Tooltip = "温备件门";
                node.Properties["GateType"].Value = "12";
            }
            else if (nType == 2)
            {
                node.Text = "HSP";
                node.Tag = Constants.YtLogicGateType.YTDYNHOTREPOGATE;
                node.Tooltip = "热备件门";
                node.Properties["GateType"].Value = "13";
            }

            this.Nodes.Add(node);
            Node nBackLine = new Node(
            pt.X + Constants.YT_GATE_NODE_WIDTH / 2, //x座标
            pt.Y + Constants.YT_GATE_NODE_HEIGHT * 2 / 3, //y座标
            Constants.YT_GATE_NODE_WIDTH / 2, //宽度
            Constants.YT_GATE_NODE_HEIGHT / 3 //高度
            , ""
            );
            this.Nodes.Add(nBackLine);
            nBackLine.Shape.Style = Alrerel.Graph.ShapeStyle.ARROW_NEW;

            nBackLine.Selectable = false;
            nBackLine.Parent = node;
            nBackLine.AttachmentStyle = AttachmentStyle.Child;

        }
        /// <summary>
        /// Editor for GateType 14. The gate's out-links are read in order: the first destination is
        /// the trigger, and each later destination with a non-empty OriIndex is listed as
        /// triggered, by name and by OriIndex. The form gets these lists, the trigger's OriIndex if
        /// it has one, and the trigger's Prob or Lamda depending on the data mode. When the form
        /// ends with m_nState 1, the gate and its destinations are removed and rebuilt through
        /// MenuStripAndToolbarUtils. A gate without out-links opens no form.
        /// </summary>
        private void ModifySelFunRelNode()
        {
            Node ndSel = (Alrerel.Graph.Node)this.SelectedItem;
            pledit.CaseForm.FuncRelGateForm frm = new pledit.CaseForm.FuncRelGateForm();
            Node.LinksCollection parentOutLinks = ndSel.OutLinks;

            int nCount = parentOutLinks.Count;
            if (nCount > 0)
            {
                int i = 0;
                Node ndTrigger = parentOutLinks[0].Dst;
                List<string> lstTriggeredNodes = new List<string>();
                List<int> lstTriggeredIndex = new List<int>();
                Node ndCurrDst = null;
                string strDstName = "";
                int nDstIndex = -1;
                int nOriIndex = -1;
                int nLen;
                string tmpStr = "";

                frm.m_sTriggerNodeName = ndTrigger.Text;
                // OriIndex is stored as text; when it is absent or empty, nOriIndex stays -1 and
                // m_nTriggerNodeIndex is not assigned here.
                if (ndTrigger.Properties["OriIndex"].Value != null)
                {
                    tmpStr = System.Convert.ToString(ndTrigger.Properties["OriIndex"].Value);
                    nLen = tmpStr.Length;
                    if (nLen > 0)
                    {
                        nOriIndex = System.Convert.ToInt32(ndTrigger.Properties["OriIndex"].Value);
                        frm.m_nTriggerNodeIndex = nOriIndex;
                    }
                }
                i = 1;
                // Destinations without an OriIndex are left out of both lists together, so the
                // lists stay aligned by position: lstTriggeredNodes[k] names the node whose index
                // is lstTriggeredIndex[k].
                for (; i < nCount; i++)
                {
                    ndCurrDst = parentOutLinks[i].Dst;
                    strDstName = ndCurrDst.Text;
                    if (ndCurrDst.Properties["OriIndex"].Value != null)
                    {
                        tmpStr = System.Convert.ToString(ndCurrDst.Properties["OriIndex"].Value);
                        nLen = tmpStr.Length;
                        if (nLen > 0)
                        {
                            nDstIndex = System.Convert.ToInt32(ndCurrDst.Properties["OriIndex"].Value);
                            lstTriggeredNodes.Add(strDstName);
                            lstTriggeredIndex.Add(nDstIndex);
                        }
                    }

                }
                frm.m_lTriggeredNodeNameList = lstTriggeredNodes;
                frm.m_lTriggeredNodeIndexList = lstTriggeredIndex;
                // A trigger made by 新建 has OriIndex -1 and keeps its value unless 新建 gives a new one.
                frm.m_bLeafTrigerNode = nOriIndex >= 0;
                // Data mode 0 reads Prob, any other mode reads Lamda; a null value converts to 0.
                frm.m_dNewTrigNodeProb = System.Convert.ToDouble(ndTrigger.Properties[ProjectInfo.Instance.m_nDataMode == 0 ? "Prob" : "Lamda"].Value);
                frm.ShowDialog();
                // When the form returns state 1, all out-link destinations and the gate are
                // removed, as one undo step with the rebuild. Each removal takes its link out of
                // parentOutLinks, so the first link is read each time. The gate taken at entry is
                // then removed, and the gate is rebuilt as 添加功能相关门 builds it. The picked
                // events are held as nodes meanwhile: the removals move the index of later nodes.
                if (1 == frm.m_nState)
                {
                    Node ndTmp = null;
                    // this.Nodes[n] treats each index returned by the form as a position in Nodes.
                    List<Node> lstPickedNodes = frm.m_lTriggeredNodeIndexList.ConvertAll(n => this.Nodes[n]);
                    Node ndPickedTrigger = frm.m_bLeafTrigerNode ? this.Nodes[frm.m_nTriggerNodeIndex] : null;
                    this.BeginAction(1005);
                    i = 0;
                    for (; i < nCount; i++)
                    {
                        ndTmp = parentOutLinks[0].Dst;
                        this.Nodes.Remove(ndTmp);
                    }
                    ndSel.Remove();
                    // Indices are read back from the held nodes after the removals: an event
                    // picked at index 10 with two removed nodes before it is passed on as 8.
                    List<int> lstTriggeredIndexs = lstPickedNodes.ConvertAll(nd => nd.Index);
                    // For a new trigger (m_bLeafTrigerNode false) there is no held node and the
                    // form's index is passed through, but that branch calls the builder that takes
                    // the trigger's name and probability instead of an index.
                    int nTriggerIndex = ndPickedTrigger != null ? ndPickedTrigger.Index : frm.m_nTriggerNodeIndex;
                    if (frm.m_bLeafTrigerNode)
                    {
                        pledit.FormToolUtils.MenuStripAndToolbarUtils.CreateFuncRelGate(nTriggerIndex, lstTriggeredIndexs);
                    }
                    else
                    {
                        pledit.FormToolUtils.MenuStripAndToolbarUtils.CreateFuncRelGateWithNewTriggerNode(frm.m_sTriggerNodeName, frm.m_dNewTrigNodeProb, lstTriggeredIndexs);
                    }
                    // Ends the single action that covers both the removals and the rebuild.
                    this.EndAction();
                }


            }

        }


    }
}
