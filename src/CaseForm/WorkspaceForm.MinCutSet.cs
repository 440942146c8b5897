/*
 * Computes the minimal cut sets of the active tree level by level: a single starting set holding
 * the top node (or a chosen sub-tree top) is expanded by AnlyOneLevelMinCutSet until that call
 * returns 0. m_htLevelCutSet keeps the previous level under key 0 and the newest level under key
 * 1, and the final result is read from key 1. For static trees, supersets are then removed by
 * comparing cut sets pairwise with GetSetRelation, either on key 1 or, in condensed mode, on the
 * saved whole-level list. The file also switches link routing styles, clears the selection and
 * derives an event's structural level from the gates above it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

using Alrerel.Graph;
using pledit.Flow;


namespace pledit.CaseForm
{
    /// <summary>
    /// analysis singly case files.
    /// </summary>
    public partial class WorkspaceForm : WeifenLuo.WinFormsUI.Docking.DockContent
    {
        /// <summary>
        /// 判断当前转移门与时间约束触发门是否在同一条因果时间线上。判断依据为时间约束触发门
        /// 有没有单独被放到串行序列中去。
        /// 参数nGateType -- 时间约束触发门类型，对应GUI中的门类型索引。
        /// 返回值：真--在同一因果时间线上；假--不在同一因果时间线上。
        /// </summary>
        /// <param name="nGateType"></param>
        /// <returns></returns>
        private bool IfInSimuHappenTimeGateSet(int nGateType)
        {
            // Returns true for exactly the nine listed type indices and false for every other
            // value, including negative ones.
            bool bValue = false;

            if (nGateType == 0 ||
                nGateType == 1 ||
                nGateType == 4 ||
                nGateType == 6 ||
                nGateType == 7 ||
                nGateType == 9 ||
                nGateType == 10 ||
                nGateType == 11 ||
                nGateType == 13)
            {
                bValue = true;
            }
            else
            {
                bValue = false;
            }

            return bValue;
        }

        
        /// <summary>
        /// 最小割集计算，参数bLimitEventCount -- 是否超过最大割集个数限制： true 超过限制； false 不超过限制。
        /// </summary>
        /// <param name="bLimitEventCount"></param>
        public void GetMinCurrSetForActiveTree(bool bLimitEventCount)
        {
            // 最小割集计算

            m_htLevelCutSet.Clear();  // current min cut set， means the struct of the Successive Tree, not fault tree.
            // Every table filled by an earlier run is emptied first, so nothing from an earlier
            // tree leaks into this one; this also happens when the tree has no nodes.
            this.m_htLevelList.Clear();
            this.m_htMultiCauseEventList.Clear();
            this.m_htFdepExpandedSetList.Clear();
            this.m_htCondensedSonTreeProbList.Clear();
            m_htWholeNameListInCutSet.Clear();

            int lenNodes = this.workspaceCaseFlow.Nodes.Count;

            // These flags are read by the per-level analysis called in the loop below, so they
            // must be set before it runs.
            this.m_bNeedLimitEventCount = bLimitEventCount;
            this.m_bHaveMiddleEventInCutSet = false;  // 最小割集中含有非底事件。20120724注 该字段还将用于“分布式割集求解算法”中。

            if ( lenNodes > 0 )
            {
                /// 准备初始参数。例如初始节点...
                Node ndTemp = this.workspaceCaseFlow.Nodes[0];  // this is the top event of the tree
                
                YtAnlyProOneSet proOneSet = new YtAnlyProOneSet();
                YtProcessNode proNode = new YtProcessNode();
                List<YtAnlyProOneSet> lsOneSet = new List<YtAnlyProOneSet>();
                List<YtProcessNode>   lsOneSubSet = new List<YtProcessNode>();

                YtAnlyProLevelNodeSet proLevelSet;

                int nTemp = 0;
                int nLoop = 1;
                int nListCount = 0;
                Node ndLast = this.m_ndLastNodeAddedToCutSet;
                bool haveRunToDeeperLevel = false;

                // 提取当前工程所有底事件及其所含的所有RDF组的列表。以便后面最小割集
                // 求解时判断割集中的底事件在同一个RDF组中时，采取集合对消动作。
                GetFdepEventList();

                // 判断是否已经在建树时编辑过自上而下的割集，若有，取其中一割集只用一个特定
                // 的割集进行求解...
                if (m_ndSonPartTreeTopNode == null)
                {
                    // A sub-tree top chosen beforehand replaces the real top event as the starting
                    // point, so only that part of the tree is expanded.
                    ndTemp = this.workspaceCaseFlow.Nodes[0];
                }
                else
                {
                    ndTemp = m_ndSonPartTreeTopNode;
                }
                
                // The starting state is one cut set holding one node in state 0, at level 0 and
                // set index 0; the node index is narrowed to ushort, so it must fit in 0..65535.
                proNode.nNodeIndex = (ushort)ndTemp.Index;
                proNode.nState = 0;

                lsOneSubSet.Add( proNode );
                proOneSet.nGoDownSign = 0;
                proOneSet.lsCutNodeSet = lsOneSubSet;
                proOneSet.nSetIndex = 0;
                lsOneSet.Add(proOneSet);
                
                // proLevelSet is a value type, since it is filled field by field without
                // construction, so each Hashtable.Add below stores its own boxed copy; both copies
                // still point at the same lsOneSet list.
                proLevelSet.lsProcessCutSetList = lsOneSet;
                proLevelSet.nLevel = 0;

                // initialize the first object of hashtables....
                m_htLevelCutSet.Add( 0, proLevelSet );
                // Key 1 is seeded as well because the loop and the redundancy removal read key 1
                // as the newest level, even when the tree ends after a single level.
                m_htLevelCutSet.Add( 1, proLevelSet );  // used at 20130902， beacuse the level structral number maybe equal 1.
                this.m_htLevelList.Clear();
                this.m_htLevelList.Add(0, 1);

                // 准备
                TreeAnlyUtil.ClearOldLevelDataForNewAnly(m_nFileIndex);
                // The shared analysis helper is given this tree's node list and level 0 before the
                // loop starts, so the per-level steps can resolve node indices.
                TreeAnlyUtil.m_ltNodeList = this.workspaceCaseFlow.Nodes;


                // ---20130902改-----为了“底事件对消计算动作”和“自上而下的底事件割集”求解动作。---------
                TreeAnlyUtil.WriteOneLevelData(m_nFileIndex, 0, proLevelSet);


                // 若该树中含有条件概率门，禁止树的自动布局.............
                if (m_bHaveLogicAlikeTransitGate == true)
                {
                    // Auto layout is turned off only while the auxiliary flow is drawn and is
                    // turned back on right after, so that drawing does not rearrange the tree.
                    m_bAutoSelfLayout = false;
                    DrawAllTheAuxFlow();
                    m_bAutoSelfLayout = true;
                }

                // nLoop starts at 1 so the body runs at least once; each pass expands one more
                // level and the loop stops when AnlyOneLevelMinCutSet returns 0.
                while (nLoop > 0)
                {
                    // Anyle the splited level of the tree...
                    ndLast = m_ndLastNodeAddedToCutSet;

                    // nLoop == 0 denote the algrorithm have run to the last level of the tree.
                    // 当求解至子树底层继续无法查找到割集时， 会返回nLoop == 0， 此时退出循环。
                    nLoop = AnlyOneLevelMinCutSet(nTemp);
                    // nTemp counts finished levels and is passed as the level number on the next
                    // pass: 0, 1, 2 and so on.
                    nTemp++;
                    // A full collection is forced after each level because each expansion can
                    // leave many large set lists behind.
                    GC.Collect();

                    // Key 1 now holds the sets produced by this pass; its count decides whether to
                    // switch to condensed mode.
                    proLevelSet = (YtAnlyProLevelNodeSet)m_htLevelCutSet[1];
                    lsOneSet = proLevelSet.lsProcessCutSetList;

                    nListCount = lsOneSet.Count;
                    // Condensed mode starts once, at the first level with more than 10000 sets
                    // (for example 10001); the multiply appearing events are extracted only at
                    // that moment and reused afterwards.
                    if (m_bNeedCondensed == false && nListCount > 10000)
                    {
                        m_bNeedCondensed = true;  // set true to denote, begin to condense the successive tree.
                        m_htMultiCauseEventList = this.ExtractMultiAppearEventNodeInTree();
                    }

                    // 当一层下求解割集完成，判断m_ndLastNodeAddedToCutSet状态，若为真，则表示当前层为
                    // 自上而下割集求解过程某最后节点的左儿子节点层，那么在割集求解过程结束后，应该认为最后
                    // 保留的割集集合时<左边节点>在前一层中的割集集合，即回溯到更高层。在另外三棵子树上的
                    // 求解结果应该舍弃。
                    haveRunToDeeperLevel = IfRuntoDeeperLevel(ndLast, m_ndLastNodeAddedToCutSet);
                    // When the last node added to a cut set moved to a deeper level during this
                    // pass, key 0 still holds the level before it, and that level is kept as the
                    // whole-level result used later by ClearWholeLevelCutSetListRedCutSet.
                    if (haveRunToDeeperLevel == true)
                    {
                        // ---关键代码...---保存新解析树的顶层次割下的割集集合...
                        m_apnsWholeLevelCutSetList = (YtAnlyProLevelNodeSet)m_htLevelCutSet[0];
                    }
                    
                    // The newest level becomes the previous one for the next pass; key 1 is then
                    // refilled by the next AnlyOneLevelMinCutSet call.
                    m_htLevelCutSet[0] = m_htLevelCutSet[1];

                } /*  end of while ( nLoop > 0 ) */

                /// 当为静态故障树（或以静态割集列出的树，如仅含功能相关门的树）割集求解解析时，求解结束时进行计算冗余割集的消除动作。
                if (this.m_bDynTree == false || this.m_bIfStaticDynTree)  // 为求解静态故障树
                {
                    // The main form is told that redundancy removal is starting, before the
                    // potentially long pairwise comparison.
                    SendMsgToMainForm(YT_PARSE_CUTSET_CLEAR_REDUNDENT_MESSAGE, 0, 0);
                    // In condensed mode the saved whole-level list is cleaned and then published
                    // as key 1; otherwise key 1 is cleaned in place.
                    if (this.m_bNeedCondensed == true)  // 为求解转换过的成功树。
                    {
                        this.ClearWholeLevelCutSetListRedCutSet();
                        m_htLevelCutSet[1] = m_apnsWholeLevelCutSetList;
                    }
                    else
                    {
                        this.ClearRedundentCutSet();
                    }                    
                }

                // 若该树中含有条件概率门，恢复树的自动布局.............
                if (m_bHaveLogicAlikeTransitGate == true)
                {
                    this.ClearAllTheAuxFlow();                    
                }

                // Reset here so the next calculation decides again, from its own set counts,
                // whether to condense.
                this.m_bNeedCondensed = false;

            }  // end of if (lenNodes > 0)
        }

        /// <summary>
        /// Compares two sets by their keys and returns 0 when they are equal, 1 when htSet1 is a
        /// proper subset of htSet2, 2 when htSet2 is a proper subset of htSet1, and -1 otherwise.
        /// The smaller set is scanned and the scan stops at the first key missing from the larger
        /// one. An empty smaller set returns -1, because bTemp never becomes true. Example: {A,B,C}
        /// against {A,B} gives 2; {A,C} against {A,B} stops at C and gives -1.
        /// </summary>
        private int GetSetRelation(Hashtable htSet1, Hashtable htSet2)
        {
            int nValue = -1;
            int nCountA, nCountB;

            nCountA = htSet1.Count;
            nCountB = htSet2.Count;
            bool bTemp = false;
            
            if (nCountA > nCountB)
            {
                foreach (string key in htSet2.Keys)
                {
                    bTemp = htSet1.ContainsKey(key);
                    if (bTemp == false)  // 不含，退出循环...
                    {
                        break;
                    }
                }

                if (bTemp == true)
                {
                    nValue = 2;
                }
            }
            else if (nCountA < nCountB)
            {
                foreach (string key in htSet1.Keys)
                {
                    bTemp = htSet2.ContainsKey(key);
                    if (bTemp == false)  // 不含，退出循环...
                    {
                        break;
                    }
                }

                if (bTemp == true)
                {
                    nValue = 1;
                }
            }
            else
            {
                // With equal counts, full containment one way means the two sets are equal.
                foreach (string key in htSet1.Keys)
                {
                    bTemp = htSet2.ContainsKey(key);
                    if (bTemp == false)  // 不含，退出循环...
                    {
                        break;
                    }
                }

                if (bTemp == true)
                {
                    nValue = 0;
                }
            }

            return nValue;
        }

        /// <summary>
        /// 这是成功树转故障树后调用的去除计算冗余割集的函数。20140512
        /// </summary>
        /// <returns></returns>
        private int ClearRedundentCutSet()
        {
            int nTag = 0;

            YtAnlyProOneSet proOneSet = new YtAnlyProOneSet();
            YtProcessNode proNode = new YtProcessNode();

            List<YtAnlyProOneSet> lsOneSet = null;
            List<YtProcessNode> lsSetNodes = null;

            YtAnlyProLevelNodeSet proLevelSet;

            int nSetNum, setCount;

            Node ndTemp;

            string strName = "";
            List<int> lsWaitForDelIndex = new List<int>();
            int i, j;
            Hashtable htT = new Hashtable();

            Hashtable htCurrSet = new Hashtable();
            Hashtable htTemp;

            int nGateState = -1;

            int compareResut = -1;

            /// primary variable for condensed successive tree...
            YtStepProbCompAuxData ytTempNode = new YtStepProbCompAuxData();
            int len;
            Hashtable htVirtualNodeList = new Hashtable();

            // Virtual node names are resolved through the table of the last step entry; with no
            // step entries, an empty table is used.
            len = m_ltStepAuxDataList.Count;
            if (len > 0)
            {
                ytTempNode = m_ltStepAuxDataList[len - 1];
                htVirtualNodeList = ytTempNode.htOrSimuNodeList;
            }
            // Works on the newest level (key 1), which holds the final cut sets once the level
            // loop has ended.
            proLevelSet = (YtAnlyProLevelNodeSet)m_htLevelCutSet[1];
            lsOneSet = proLevelSet.lsProcessCutSetList;
            setCount = lsOneSet.Count;

            for (i = 0; i < setCount; i++) // 获得自动去除计算冗余割集的进度等消息
            {
                // Progress is reported every 500 sets, for example after sets 500, 1000 and 1500.
                if ((i + 1) % 500 == 0)
                {
                    SendMsgToMainForm(YT_PARSE_CUTSET_CHECK_SPEC_CUT_MESSAGE, setCount, i + 1);
                }

                proOneSet = lsOneSet[i];
                lsSetNodes = proOneSet.lsCutNodeSet;

                /// 处理单一割集....
                htCurrSet = new Hashtable();
                // Each cut set is turned into a table of node names, so sets can be compared by
                // name instead of by node index.
                for (nSetNum = lsSetNodes.Count, j = 0; j < nSetNum; j++)
                {
                    proNode = lsSetNodes[j];
                    nGateState = proNode.nState;

                    // Indices below 10000 address real nodes in the flow; indices of 10000 and up
                    // are virtual nodes, looked up by their offset from 10000.
                    if (proNode.nNodeIndex < 10000)
                    {
                        ndTemp = this.WorkspaceCaseFlow.Nodes[proNode.nNodeIndex];

                        if (nGateState == 0)
                        {
                            strName = ndTemp.Text;
                        }
                        else
                        {
                            // A node with a nonzero state gets its name in parentheses, so "X" and
                            // "(X)" count as different members.
                            strName = "(" + ndTemp.Text + ")";  // 非门
                        }
                    }
                    else
                    {
                        strName = GetVirualNodeNameByIndex(proNode.nNodeIndex - 10000, htVirtualNodeList);
                    }

                    // Only the first occurrence of a name is kept, so repeated nodes in one set
                    // count once in the comparison.
                    if (!htCurrSet.ContainsKey(strName))
                    {
                        htCurrSet.Add(strName, j);
                    }
                } // end of for nSetNum


                //\\\\\ 20140512 添加计算冗余割集消除算法 \\\\\
                int nSetCompareResult = -1;

                // The current set is compared with every set kept so far in htT, which is keyed by
                // position in lsOneSet; a kept set that contains it or equals it marks the current
                // position, and a kept superset marks that kept set's position for deletion.
                foreach (int key in htT.Keys)
                {
                    htTemp = (Hashtable)htT[key];

                    nSetCompareResult = GetSetRelation(htCurrSet, htTemp);

                    if (nSetCompareResult == 0 || nSetCompareResult == 2)
                    {
                        // del the htCurrSet...
                        lsWaitForDelIndex.Add(i);
                    }
                    else if (nSetCompareResult == 1)
                    {
                        // del the htTemp...
                        lsWaitForDelIndex.Add(key);
                    }
                }

                // 将新割集和割集间无包含关系的割集添加到割集树中。
                if (nSetCompareResult <= 1)
                {
                    // Only the result of the last comparison in the loop decides this; -1, 0 or 1
                    // store the current set in htT, and 2 leaves it out.
                    htT.Add(i, htCurrSet);
                }
                //\\\\\ 20140512 添加计算冗余割集消除算法 \\\\\

            } // end of for i

            int nNoDel = -10;
            // The same position can be marked more than once, so the list is sorted and repeated
            // values are skipped through nNoDel.
            lsWaitForDelIndex.Sort();
            nSetNum = lsWaitForDelIndex.Count;
            i = nSetNum - 1;
            for (; i >= 0; i--)
            {
                compareResut = lsWaitForDelIndex[i];
                if (compareResut != nNoDel)
                {
                    // Removal goes from the highest position to the lowest, so each removal does
                    // not shift the positions still waiting to be removed.
                    lsOneSet.RemoveAt(compareResut);
                    nNoDel = compareResut;
                }
            }
            proLevelSet.lsProcessCutSetList = lsOneSet;

            // The cleaned struct copy is written back to key 1, since proLevelSet is a value copy
            // of the entry stored in the table.
            m_htLevelCutSet[1] = proLevelSet;

            return nTag;
        }

        /// <summary>
        /// Runs the same superset removal as ClearRedundentCutSet, but on the whole-level list
        /// saved during the level loop in condensed mode.
        /// </summary>
        private int ClearWholeLevelCutSetListRedCutSet()
        {
            int nTag = 0;

            YtAnlyProOneSet proOneSet = new YtAnlyProOneSet();
            YtProcessNode proNode = new YtProcessNode();

            List<YtAnlyProOneSet> lsOneSet = null;
            List<YtProcessNode> lsSetNodes = null;

            YtAnlyProLevelNodeSet proLevelSet;

            int nSetNum, setCount;

            Node ndTemp;

            string strName = "";
            List<int> lsWaitForDelIndex = new List<int>();
            int i, j;
            Hashtable htT = new Hashtable();

            Hashtable htCurrSet = new Hashtable();
            Hashtable htTemp;

            int nGateState = -1;

            int compareResut = -1;

            /// primary variable for condensed successive tree...
            YtStepProbCompAuxData ytTempNode = new YtStepProbCompAuxData();
            int len;
            Hashtable htVirtualNodeList = new Hashtable();

            len = m_ltStepAuxDataList.Count;
            if (len > 0)
            {
                ytTempNode = m_ltStepAuxDataList[len - 1];
                htVirtualNodeList = ytTempNode.htOrSimuNodeList;
            }
            // Reads m_apnsWholeLevelCutSetList, which is filled only when the loop found a deeper
            // level, instead of key 1.
            proLevelSet = m_apnsWholeLevelCutSetList;
            lsOneSet = proLevelSet.lsProcessCutSetList;
            setCount = lsOneSet.Count;

            for (i = 0; i < setCount; i++) // 获得自动去除计算冗余割集的进度等消息
            {
                if ((i + 1) % 500 == 0)
                {
                    SendMsgToMainForm(YT_PARSE_CUTSET_CHECK_SPEC_CUT_MESSAGE, setCount, i + 1);
                }

                proOneSet = lsOneSet[i];
                lsSetNodes = proOneSet.lsCutNodeSet;

                /// 处理单一割集....
                htCurrSet = new Hashtable();
                for (nSetNum = lsSetNodes.Count, j = 0; j < nSetNum; j++)
                {
                    proNode = lsSetNodes[j];
                    nGateState = proNode.nState;

                    if (proNode.nNodeIndex < 10000)
                    {
                        ndTemp = this.WorkspaceCaseFlow.Nodes[proNode.nNodeIndex];

                        if (nGateState == 0)
                        {
                            strName = ndTemp.Text;
                        }
                        else
                        {
                            strName = "(" + ndTemp.Text + ")";  // 非门
                        }
                    }
                    else
                    {
                        strName = GetVirualNodeNameByIndex(proNode.nNodeIndex - 10000, htVirtualNodeList);
                    }

                    if (!htCurrSet.ContainsKey(strName))
                    {
                        htCurrSet.Add(strName, j);
                    }
                } // end of for nSetNum


                //\\\\\ 20140512 添加计算冗余割集消除算法 \\\\\
                int nSetCompareResult = -1;

                foreach (int key in htT.Keys)
                {
                    htTemp = (Hashtable)htT[key];

                    nSetCompareResult = GetSetRelation(htCurrSet, htTemp);

                    if (nSetCompareResult == 0 || nSetCompareResult == 2)
                    {
                        // del the htCurrSet...
                        lsWaitForDelIndex.Add(i);
                    }
                    else if (nSetCompareResult == 1)
                    {
                        // del the htTemp...
                        lsWaitForDelIndex.Add(key);
                    }
                }

                // 将新割集和割集间无包含关系的割集添加到割集树中。
                if (nSetCompareResult <= 1)
                {
                    htT.Add(i, htCurrSet);
                }
                //\\\\\ 20140512 添加计算冗余割集消除算法 \\\\\

            } // end of for i

            int nNoDel = -10;
            lsWaitForDelIndex.Sort();
            nSetNum = lsWaitForDelIndex.Count;
            i = nSetNum - 1;
            for (; i >= 0; i--)
            {
                compareResut = lsWaitForDelIndex[i];
                if (compareResut != nNoDel)
                {
                    lsOneSet.RemoveAt(compareResut);
                    nNoDel = compareResut;
                }
            }
            proLevelSet.lsProcessCutSetList = lsOneSet;

            // The result is stored back into the field, and the caller then copies that field into
            // key 1.
            m_apnsWholeLevelCutSetList = proLevelSet;

            return nTag;
        }

        /// <summary>
        /// 获取割集数据....
        /// </summary>
        /// <returns></returns>
        public Hashtable GetCutSetHashTable()
        {
            // Returns the live table itself, so its contents are cleared and rebuilt by the next
            // call to GetMinCurrSetForActiveTree.
            return m_htLevelCutSet;
        }

        /// <summary>
        /// 改变线的走线路由形状。
        /// </summary>
        /// <param name="ls"></param>
        public void ChangeLinkStyles(LineStyle ls)
        {
            // The style is stored on the flow before the links are visited.
            this.workspaceCaseFlow.m_lsLineType = ls;            
            foreach (Item item in this.workspaceCaseFlow.Items)
            {
                if (item is Link)
                {
                    Link lk = (Link)item;

                    int nSrcType = -1, nTypeDest = -1;
                    Node ndSrc = null;
                    Node ndDest = null;
                    
                    ndSrc = lk.Org;
                    // Only links whose source node has NodeType 1 are restyled.
                    nSrcType = Convert.ToInt32(ndSrc.Properties["NodeType"].Value);

                    if (nSrcType == 1)
                    {
                        ndDest = lk.Dst;
                        if (ndDest.Properties["NodeType"].Value != null)
                        {
                            // nTypeDest starts at -1 for each link, so a link whose target lacks a
                            // NodeType value is skipped; Convert.ToInt32 turns a null EventType
                            // into 0, which still passes the check below.
                            nTypeDest = Convert.ToInt32(ndDest.Properties["EventType"].Value);
                        }

                        if (nTypeDest >= 0)
                        {
                            // Links whose target is parented to their own source node keep their
                            // current style.
                            if (ndDest.Parent != ndSrc)
                            {
                                lk.Line.Style = ls;
                                // A straight line has no bend points, so the old routing points
                                // are removed.
                                if (ls == LineStyle.Line)
                                {
                                    lk.Points.Clear();
                                }
                            }
                        }
                    }
                }
             
            }

            // Setting the default link properties and m_lsLinkStyle makes links created later use
            // the same style.
            this.workspaceCaseFlow.DefLinkProp.Line.Style = ls;
            m_lsLinkStyle = ls;
        }

        public void ClearSelNode()
        {
            this.workspaceCaseFlow.SelectedItems.Clear();
            return;
        }

        private int GetEventStructLevel(Node ndEvent)
        {
            /// 取得事件所在或即将所在层次
            int nValue = -1;
            // Level values of 1 or less are returned unchanged, and so is any event with no
            // in-link.
            int nLevel = Convert.ToInt16(ndEvent.Properties["Level"].Value);
            Node.LinksCollection inLinks = ndEvent.InLinks;
            int nLinkCount = inLinks.Count;

            if (nLevel > 1)  // 若不是顶事件
            {
                if (nLinkCount > 0)  // 有入线
                {
                    // Walks up three steps: the parent gate, the event above it, and the gate
                    // above that. The parent gate must have at least one in-link, or indexing [0]
                    // throws. When the event above has no in-link, the Level value is used.
                    Node ndPar = inLinks[0].Org;
                    Node.LinksCollection inLinksPar = ndPar.InLinks;
                    Node ndSup = inLinksPar[0].Org;
                    Node.LinksCollection inLinksSup = ndSup.InLinks;
                    if (inLinksSup.Count == 0)
                    {
                        return nLevel;
                    }
                    Node ndSupSup = inLinksSup[0].Org;
                    int nGateTypePar = Convert.ToInt32(ndPar.Properties["GateType"].Value);
                    int nGateTypeSupsup = Convert.ToInt32(ndSupSup.Properties["GateType"].Value);
                    int nStructLevelSup = Convert.ToInt16(ndSup.Properties["StructLevel"].Value);
                    // If the parent gate and the gate two steps further up have the same GateType,
                    // the event shares the StructLevel of the event above; otherwise it is one
                    // deeper. Example: StructLevel 3 above with equal types gives 3, and with
                    // different types gives 4.
                    if (nGateTypePar == nGateTypeSupsup)
                    {
                        nValue = nStructLevelSup;
                    }
                    else
                    {
                        nValue = nStructLevelSup + 1;
                    }

                }
                else  // 无入线
                {
                    nValue = nLevel;
                }
            }
            else
            {
                nValue = nLevel;
            }

            return nValue;
        }

    }
}
