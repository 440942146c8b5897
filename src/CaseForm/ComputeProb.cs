/*
 * Computes the top-event probability of a fault tree from its minimal cut sets, reading the first
 * level of m_htMinCurSet and looking up each cut-set node in the workspace whose Text equals
 * m_sCurrTreeName. ComputeStaticTreeTopEventProb multiplies the node probabilities within each cut
 * set, stores one value per cut set in m_ltCutSeqProbList, and combines them as P1 + (1-P1)P2 +
 * (1-P1)(1-P2)P3 and so on. ComputeDynTreeTopEventProb instead expands each cut set into event
 * sequences with ExpParser and evaluates each sequence with a Markov chain, using spare-part data
 * from m_htSpareList. Before calling, set m_sCurrTreeName, m_htMinCurSet, m_dTimePoint and
 * m_nDataMode (and m_htSpareList for the dynamic path). Results are left in m_dTopEventProb and
 * m_bComplete. m_htNameSet and the sub-tree cache keep their entries from one call to the next.
 */
using System;
using System.Collections.Generic;


using System.Windows.Forms;
using System.Collections;


using DynSetExpParser;

using MarkovChainDeal;

using pledit.FormToolUtils;

namespace pledit.CaseForm
{
    public class ComputeProb
    {
        /// <summary>
        /// Maps each full event name (a flow-node Text or a virtual node name) to a short name
        /// "C0", "C1" and so on. Nothing in this class clears it, so an event keeps its short name
        /// across calls and the numbering carries on.
        /// </summary>
        public Hashtable m_htNameSet = new Hashtable();

        /// <summary>
        /// One probability per cut set, in cut-set order. ComputeNotInterSpecLevelVal reads it by
        /// 1-based level. The static path clears it before filling it; the dynamic path only
        /// appends to it.
        /// </summary>
        private List<double> m_ltCutSeqProbList = new List<double>();
        /// <summary>
        /// Caches sub-tree top probabilities, keyed by the Text of the type-4 node that names the
        /// sub-tree. It is kept across calls.
        /// </summary>
        private Hashtable m_htSonTreeProbList = new Hashtable();

        /// <summary>
        /// Only the entry under the int key 1 is read, and it must be a YtAnlyProLevelNodeSet.
        /// Hashtable compares boxed keys with Equals, so a key stored as a long or short 1 would
        /// not match.
        /// </summary>
        public Hashtable m_htMinCurSet;
        /// <summary>
        /// Spare-part name to SparePartData, which holds htMainPartList (main-part name to an int
        /// model code) and dSleepFactor. Only the dynamic-tree helpers use it.
        /// </summary>
        public Hashtable m_htSpareList;
       
        public int m_nCutSetType;
        /// <summary>
        /// Output of both compute methods. The dynamic path may leave a partial sum here when it
        /// stops early.
        /// </summary>
        public double m_dTopEventProb;

        /// <summary>
        /// Cut-set string for the cut set being expanded in the dynamic path. After the loop it
        /// holds the last one.
        /// </summary>
        private string m_sCurrCutSetStr = "";
        private List<YtCutSeqEventList> m_ltAllCutSetEventList = new List<YtCutSeqEventList>();

        /// <summary>
        /// Output flag: true when every cut set or sequence was evaluated.
        /// </summary>
        public bool m_bComplete;
        /// <summary>
        /// Time t used in 1 - e^(-λt). It is also passed to sub-tree computation and to the Markov
        /// solver.
        /// </summary>
        public double m_dTimePoint;
        
        /// <summary>
        /// 0 means each node's fixed "Prob" property is used. Any other value means the probability
        /// is derived from "Lamda" and m_dTimePoint, but only when DistributeFun is 0.
        /// </summary>
        public int m_nDataMode;

        public int m_nFileIndex;

        /// <summary>
        /// The tree the cut sets belong to (a sub-tree, not the active tree).
        /// </summary>
        public string m_sCurrTreeName = "";


        #region 钢厂项目工程适用的部分
        /// <summary>
        /// Returns the probability that cut set nLevel (1-based) occurs while none of the earlier
        /// ones do: the product of (1 - p) over the earlier sets, times p of this set. For example,
        /// with probabilities [0.1, 0.2, 0.3] and nLevel 3, the result is 0.9 × 0.8 × 0.3 = 0.216.
        /// nLevel must be between 1 and m_ltCutSeqProbList.Count.
        /// </summary>
        private double ComputeNotInterSpecLevelVal(int nLevel)
        {
            double dNotInterVal = 0;

            double dCurrProb = 0;
            double dLittleProb = 1;
            double dLittleProbMulti = 1;
            // The loop stops before nLevel - 1, so for nLevel 1 the multiplier stays 1 and the
            // result is just p of the first set.
            for (int i = 0; i < nLevel - 1; i++)
            {
                dLittleProb = m_ltCutSeqProbList[i];
                dLittleProbMulti *= (1 - dLittleProb);
            }

            dCurrProb = m_ltCutSeqProbList[nLevel - 1];
            dNotInterVal = dLittleProbMulti * dCurrProb;

            return dNotInterVal;
        }

        //获取虚拟事件数据
        private YtSimuNodeData GetVirtualNodeData(int nNodeIndex)
        {
            // If no workspace matches, the caller receives this default, which has an empty name.
            YtSimuNodeData tNodeData = new YtSimuNodeData();
            tNodeData.sName = "";
            foreach (WorkspaceForm tWorkspaceForm in ProjectInfo.Instance.workspaceList)
            {
                // There is no break here, so the last workspace with the tree's name wins.
                // GetFlowNodeByIndex stops at the first one.
                if (m_sCurrTreeName == tWorkspaceForm.Text)
                {
                    tNodeData = tWorkspaceForm.GetVirualNodeDataByIndex(nNodeIndex);
                }
            }
            return tNodeData;
        }
        #endregion

        /// <summary>
        /// Each cut-set node is resolved to a probability. Indices below 10000 read flow-node
        /// properties; higher indices read virtual node data. A node with state 1 contributes the
        /// complement 1 - p. Each cut set's probability is the product over its nodes, and the cut
        /// sets are then combined with the non-intersecting form built by
        /// ComputeNotInterSpecLevelVal.
        /// </summary>
        public void ComputeStaticTreeTopEventProb()
        {
            // Cleared so that the levels read by ComputeNotInterSpecLevelVal belong only to this
            // call.
            this.m_ltCutSeqProbList.Clear();
            List<string> ltEventList = new List<string>();
            int nConCutSetNum = m_htMinCurSet.Count;

            YtAnlyProOneSet tAnlyProOneSet;
            tAnlyProOneSet = new YtAnlyProOneSet();
            YtProcessNode tProcessNode;
            tProcessNode = new YtProcessNode();
            List<YtAnlyProOneSet> lsProcessSet = null;
            List<YtProcessNode> lsProcessNode = null;

            YtAnlyProLevelNodeSet tAnlyProLittSet;
            // Only the first level of the cut-set table is used. If key 1 is missing, the cast
            // yields null and the next line throws.
            tAnlyProLittSet = (YtAnlyProLevelNodeSet)m_htMinCurSet[1];
            lsProcessSet = tAnlyProLittSet.lsProcessCutSetList;
            int nProCutSetNum = lsProcessSet.Count;
            int i, j;

            Alrerel.Graph.Node tFlowNode;

            int k;
            List<double> lsProList = new List<double>();
            double dProb;
            double dOneCutProb = 0.0;
            bool bComplete = true;
            string sFlowName = "";
            string strSimpleName = "";
            
            List<SetEventSimpNameList> lsSetEventSimpNameList = new List<SetEventSimpNameList>();
            SetEventSimpNameList tSetEventSimpNameList;
            List<string> ltEventNameList = new List<string>();
            BaseEvenData tBaseEvenData = new BaseEvenData();
            Hashtable htConTable = new Hashtable();
            int nNodeState = -1;
            int nNodeType = -1;
            string strSonFileName;
            double dSonFileProb = 0;

            int num_DistributeFun = 0;
            double dLamda = 0;


            tAnlyProLittSet = (YtAnlyProLevelNodeSet)m_htMinCurSet[1];
            lsProcessSet = tAnlyProLittSet.lsProcessCutSetList;
            nProCutSetNum = lsProcessSet.Count;

            // An empty cut-set list leaves m_ltCutSeqProbList empty, and reading its first element
            // after the loop then throws.
            for (i = 0; i < nProCutSetNum; i++)
            {
                tAnlyProOneSet = lsProcessSet[i];
                lsProcessNode = tAnlyProOneSet.lsCutNodeSet;
                lsProList.Clear();

                ltEventList = new List<string>();
                tSetEventSimpNameList = new SetEventSimpNameList();

                int nCutSetItemNum = lsProcessNode.Count;
                for (j = 0; j < nCutSetItemNum; j++)
                {
                    tProcessNode = lsProcessNode[j];
                    nNodeState = tProcessNode.nState;

                    dProb = 0;


                    // Indices are split by offset: below 10000 they are positions in the tree's
                    // flow node list; 10000 and above are virtual nodes, so 10003 means virtual
                    // node 3.
                    if (tProcessNode.nNodeIndex < 10000)
                    {
                            tFlowNode = GetFlowNodeByIndex(tProcessNode.nNodeIndex);

                            // Convert.ToInt16 requires the property value to fit in a short.
                            num_DistributeFun = Convert.ToInt16(tFlowNode.Properties["DistributeFun"].Value);
                            sFlowName = tFlowNode.Text;


                            // The first sighting of a name registers a short name and a
                            // BaseEvenData entry. Later sightings, including those in other cut
                            // sets or earlier calls, take the else branch and only re-read the
                            // probability.
                            if (!m_htNameSet.ContainsKey(sFlowName))
                            {
                                // The short name comes from the current count before Add: with two
                                // names registered, the new one becomes "C2".
                                strSimpleName = "C" + m_htNameSet.Count;
                                m_htNameSet.Add(sFlowName, strSimpleName);

                                ltEventNameList.Add(sFlowName);
                                tBaseEvenData.sWholeName = sFlowName;
                                tBaseEvenData.sSimpleName = strSimpleName;
                                tBaseEvenData.dProb = 0;


                                nNodeType = Convert.ToInt32(tFlowNode.Properties["EventType"].Value);
                                // EventType 4 marks an event whose probability is the top-event
                                // probability of a separate tree named by the node's Text.
                                if (nNodeType == 4)
                                {
                                    //查询该事件是否有自己的子树概率树
                                    //如果有，就计算该分树的概率

                                    //查询是否已经计算该分树的概率了
                                    //如果计算过，就直接得出该分树的概率了

                                    strSonFileName = tFlowNode.Text;
                                    if (m_htSonTreeProbList.ContainsKey(strSonFileName))
                                    {
                                        dSonFileProb = Convert.ToDouble(m_htSonTreeProbList[strSonFileName]);
                                    }
                                    else
                                    {
                                        // Computes that tree's top probability at the same time
                                        // point.
                                        dSonFileProb = MenuStripAndToolbarUtils.ComputeSpecTreeTopProb(strSonFileName, m_dTimePoint);
                                    }
                                        
                                    tBaseEvenData.dProb = dSonFileProb;
                                    // Stores the value so that later sightings of this event, in
                                    // the else branch below, read it from the cache instead of
                                    // recomputing it.
                                    m_htSonTreeProbList.Add(strSonFileName, dSonFileProb);
                                    dProb = dSonFileProb;
                                }
                                else
                                {
                                    // When m_nDataMode is non-zero and DistributeFun is not 0,
                                    // neither branch runs, so the probability stays at the 0 set
                                    // above.
                                    if (m_nDataMode == 0)
                                    {
                                        tBaseEvenData.dProb = Convert.ToDouble(tFlowNode.Properties["Prob"].Value);
                                    }
                                    else if (num_DistributeFun == 0)
                                    {
                                        dLamda = Convert.ToDouble(tFlowNode.Properties["Lamda"].Value);
                                        // Exponential model: with λ = 0.001 and t = 1000 this
                                        // gives 1 - e^-1 ≈ 0.632.
                                        tBaseEvenData.dProb = GetProbByRateForExpoFun(dLamda, m_dTimePoint);
                                    }
                                    dProb = tBaseEvenData.dProb;
                                }



                                // The index is the number of entries already in this call's table,
                                // which is the 0-based order of first appearance.
                                tBaseEvenData.nConIndex = htConTable.Count;

                                //附加信息
                                tBaseEvenData.dDormProb = 0;
                                tBaseEvenData.dLamda = -1;
                                tBaseEvenData.dLifeAverage = -1;
                                tBaseEvenData.dLifeFangCha = -1;

                                tBaseEvenData.dDormLifeFangCha = -1;
                                tBaseEvenData.dDormLifeAverage = -1;
                                tBaseEvenData.nDistributeFun = num_DistributeFun;
                                tBaseEvenData.dDormLamda = -1;
                                tBaseEvenData.nDistributeFun = num_DistributeFun;

                                htConTable.Add(sFlowName, tBaseEvenData);
                            }
                            else
                            {
                                // This repeats the first-sighting logic without registering
                                // anything. A type-4 event reads the cached sub-tree value.
                                strSimpleName = (string)m_htNameSet[sFlowName];
                                if (Convert.ToInt32(tFlowNode.Properties["EventType"].Value) == 4)
                                    dProb = Convert.ToDouble(m_htSonTreeProbList[sFlowName]);
                                else if (m_nDataMode == 0)
                                    dProb = Convert.ToDouble(tFlowNode.Properties["Prob"].Value);
                                else if (num_DistributeFun == 0)
                                    dProb = GetProbByRateForExpoFun(Convert.ToDouble(tFlowNode.Properties["Lamda"].Value), m_dTimePoint);
                            }

                            // State 1 marks a negated event: its short name gets a "!" prefix
                            // here, and its probability is complemented below (0.3 becomes 0.7).
                            if (nNodeState == 1)
                            {
                                strSimpleName = ("!" + strSimpleName);

                            }
                    }
                    else
                    {
                        // Virtual nodes take their probability directly from the simulation data,
                        // so m_nDataMode and Lamda play no part. No "!" prefix is added for them,
                        // but the complement at the state-1 check still applies.
                        YtSimuNodeData tSimuNode = this.GetVirtualNodeData(tProcessNode.nNodeIndex - 10000);
                        sFlowName = tSimuNode.sName;
                        dProb = tSimuNode.dProb;


                        if (!m_htNameSet.ContainsKey(sFlowName))
                        {
                            strSimpleName = "C" + m_htNameSet.Count;
                            m_htNameSet.Add(sFlowName, strSimpleName);

                            ltEventNameList.Add(sFlowName);
                            tBaseEvenData.sWholeName = sFlowName;
                            tBaseEvenData.sSimpleName = strSimpleName;
                            tBaseEvenData.dProb = 0;

                            tBaseEvenData.dProb = dProb;

                            tBaseEvenData.nConIndex = htConTable.Count;

                            //附加信息
                            tBaseEvenData.dDormProb = 0;
                            tBaseEvenData.dLamda = -1;
                            tBaseEvenData.dLifeAverage = -1;
                            tBaseEvenData.dLifeFangCha = -1;

                            tBaseEvenData.dDormLifeFangCha = -1;
                            tBaseEvenData.dDormLifeAverage = -1;
                            tBaseEvenData.nDistributeFun = num_DistributeFun;
                            tBaseEvenData.dDormLamda = -1;

                            htConTable.Add(sFlowName, tBaseEvenData);
                        }
                        else
                        {
                            strSimpleName = (string)m_htNameSet[sFlowName];
                        }


                    }

                    // For a repeat virtual event, strSimpleName is the one registered earlier. For
                    // a first sighting, it is the name just created.
                    ltEventList.Add(strSimpleName);

                    if (nNodeState == 1)
                    {
                        lsProList.Add(1 - dProb);
                    }
                    else
                    {
                        lsProList.Add(dProb);
                    }

                }

                nCutSetItemNum = lsProList.Count;
                // lsProList receives one entry per node, so the counts agree and the product below
                // runs over all nodes: [0.1, 0.5] gives 0.05.
                if (nCutSetItemNum == lsProcessNode.Count)
                {
                    for (k = 0; k < nCutSetItemNum; k++)
                    {
                        if (k == 0)
                        {
                            dOneCutProb = lsProList[0];
                        }
                        else
                        {
                            dOneCutProb *= lsProList[k];
                        }
                    }

                    // This running sum of cut-set probabilities is replaced after the loop by the
                    // non-intersecting combination.
                    if (i == 0)
                    {
                        this.m_dTopEventProb = dOneCutProb;

                    }
                    else
                    {
                        m_dTopEventProb += dOneCutProb;
                    }

                    // The position in this list matches the cut set's position, which
                    // ComputeNotInterSpecLevelVal relies on.
                    this.m_ltCutSeqProbList.Add(dOneCutProb);                    
                }
                else
                {
                    m_bComplete = false;
                    break;
                }

                tSetEventSimpNameList.stlNameList = ltEventList;
                lsSetEventSimpNameList.Add(tSetEventSimpNameList);
            }

            // The combination equals 1 - Π(1 - Pi). For P = [0.1, 0.2], the result is 0.1 + 0.9 ×
            // 0.2 = 0.28, which is 1 - 0.9 × 0.8.
            if (bComplete)
            {

                #region 这是钢厂项目工程适用的部分

                //第一项其实应该是最小割集的概率
                this.m_dTopEventProb = m_ltCutSeqProbList[0];

                // Level i + 1 adds the probability that cut set i occurs with all earlier sets
                // absent.
                for (i = 1; i < nProCutSetNum; i++)
                {
                    double dlimalVal = ComputeNotInterSpecLevelVal(i + 1);
                    this.m_dTopEventProb += dlimalVal;

                }


                // Set to true whatever value the loop left in m_bComplete.
                this.m_bComplete = true;
                #endregion
            }



        }

        #region 计算动态树的事件概率

        //获取备件主部件列表
        private List<string> GetSparePartMainPartList()
        {
            // Builds the "spare;main" strings handed to ExpParser, one for each main part of a
            // spare that has more than one main part. Spares with zero or one main part add
            // nothing, and the order follows Hashtable enumeration.
            List<string> lsSparePartList = new List<string>();

            SparePartData tSparePartData;
            Hashtable htMainPartList;
            string sSparePartCode;
            int nMainPartNum;
            string strSparePartName;

            foreach (string s in m_htSpareList.Keys)
            {
                strSparePartName = (string)s;
                tSparePartData = (SparePartData)m_htSpareList[strSparePartName];
                htMainPartList = tSparePartData.htMainPartList;
                nMainPartNum = htMainPartList.Count;
                if (nMainPartNum > 1)
                {
                    foreach (string ss in htMainPartList.Keys)
                    {
                        sSparePartCode = strSparePartName + ";" + ss;
                        lsSparePartList.Add(sSparePartCode);
                    }
                }

            }


            return lsSparePartList;
        }

        //获取马尔科夫链
        private Hashtable GetChainAlpahList(List<string> ltEventList, Hashtable htSpareList)
        {
            // Gives each event in a sequence its chain factor. A name ending in '@' or '$' has
            // that last character stripped. An event that is neither marked nor a spare gets 1. A
            // spare gets 0 when the model code of the main part it examines is 10 or 11, and
            // otherwise gets its dSleepFactor. An empty event string, or a repeated key within one
            // sequence, throws.
            Hashtable htAlphaList = new Hashtable();
            SparePartData tSparePartData = new SparePartData();
            int nModel = -1;
            Hashtable ltMainPartList = null;
            double dSleepFactor = 0;
            int nItemNum = 0;
            char cCode = 'a';
            string sKeyName = "";

            foreach (string s in ltEventList)
            {
                nItemNum = s.Length;
                cCode = s[nItemNum - 1];
                // The spare check uses the field, while the lookup below uses the parameter; the
                // caller passes the same table for both.
                if (cCode != '@' && cCode != '$' && !m_htSpareList.ContainsKey(s))
                {
                    htAlphaList.Add(s, 1);
                }
                else
                {

                    if (cCode == '@' || cCode == '$')
                    {
                        sKeyName = s.Substring(0, nItemNum - 1);
                    }
                    else
                    {
                        sKeyName = s;
                    }

                    // A marked name with no spare entry yields null here, and reading
                    // htMainPartList then throws.
                    tSparePartData = (SparePartData)htSpareList[sKeyName];
                    ltMainPartList = tSparePartData.htMainPartList;

                    // Both paths break after one entry, so only the first main part in Hashtable
                    // enumeration order decides the value. An empty main-part table adds no entry
                    // for this event.
                    foreach (string ss in ltMainPartList.Keys)
                    {
                        nModel = (int)ltMainPartList[ss];
                        if (nModel == 10 || nModel == 11)
                        {
                            htAlphaList.Add(sKeyName, 0);
                            break;
                        }

                        dSleepFactor = tSparePartData.dSleepFactor;
                        htAlphaList.Add(sKeyName, dSleepFactor);
                        break;
                    }
                }
            }

            return htAlphaList;
        }
        //获取冷儲备部件表
        private Hashtable GetSSEventList(List<string> ltEventList, Hashtable htSpareList)
        {
            // Finds the spares in a sequence for which none of their main parts appears earlier in
            // the sequence, and maps each of them to its sleep factor. For [S, A], where S is a
            // spare of A, S is included; for [A, S] it is not. Names are matched without stripping
            // markers, and a repeated event throws at the Add below.
            Hashtable htSSEventList = new Hashtable();
            Hashtable htMainPartList = new Hashtable();

            Hashtable ltMainPartList = null;
            SparePartData tSparePartData = new SparePartData();

            bool bRetFlag = false;
            foreach (string s in ltEventList)
            {

                if (m_htSpareList.ContainsKey(s))
                {
                    tSparePartData = (SparePartData)htSpareList[s];
                    ltMainPartList = tSparePartData.htMainPartList;
                    bRetFlag = false;

                    foreach (string ss in ltMainPartList.Keys)
                    {
                        int nModel = (int)ltMainPartList[ss];
                        if (htMainPartList.ContainsKey(ss))
                        {
                            bRetFlag = true;
                            break;
                        }

                    }


                    if (!bRetFlag)
                    {
                        htSSEventList.Add(s, tSparePartData.dSleepFactor);
                    }
                }

                // Every event is recorded after its own check, so a spare is compared only against
                // the events that precede it.
                htMainPartList.Add(s, 1);
            }



            return htSSEventList;
        }

        //返回马尔科夫因子列表
        private Hashtable GetMarcovFactor(List<string> ltEventList, Hashtable htSpareList,
            Hashtable htEventProbList, Hashtable htAlphaList)
        {
            // Computes one factor per event, walking the sequence from last to first. Each factor
            // is the sum of alpha × value over the later events that have an alpha entry, plus the
            // event's own value from htEventProbList. For a spare whose main parts all come later,
            // its own value is weighted by its alpha. For [A, B] with alphas 1 and values 0.1 and
            // 0.2: B gets 0.2 and A gets 1 × 0.2 + 0.1 = 0.3.
            Hashtable htMarcovFactorList = new Hashtable();
            Hashtable htMainPartList = new Hashtable();

            Hashtable ltMainPartList = null;
            SparePartData tSparePartData = new SparePartData();

            bool bRetFlag = false;

            int nStep = 1;
            int nItemNum = ltEventList.Count;
            int i;
            double dAlpha = 0;
            double dPrevFactor = 0;
            string sEvent = "";

            double dCurrMarkovFactor = 0;
            int nIndex = 0;
            double dCurrProb = 0;
            double dPrevProb = 0;
            double dDataFactor = 0;


            int nItemIndex = 0;
            Hashtable htEventIndexList = new Hashtable();
            int nIndexItem = 0;

            // Each event's 0-based position in the sequence, used to find where a spare's main
            // parts sit.
            foreach (string ss in ltEventList)
            {
                htEventIndexList.Add(ss, nIndexItem);
                nIndexItem++;
            }

            int nIndexValue;
            nIndexValue = 100000;

            char cCode = 'a';
            int nSleepItemNum = 0;

            string strCodeName = "";
            string strKeyName = "";

            foreach (string s in ltEventList)
            {
                // nIndex is the 1-based position counted from the end: with 3 events, steps 1, 2
                // and 3 visit positions 3, 2 and 1. The foreach variable s still walks forward, so
                // it differs from sEvent except in the middle.
                nIndex = nItemNum + 1 - nStep;
                sEvent = ltEventList[nIndex - 1];
                nSleepItemNum = sEvent.Length;
                cCode = sEvent[nSleepItemNum - 1];
                if (cCode == '@' || cCode == '$')
                {
                    strCodeName = sEvent.Substring(0, nSleepItemNum - 1);
                }
                else
                {
                    strCodeName = sEvent;
                }
                dPrevProb = Convert.ToDouble(htEventProbList[strCodeName]);
                //取按次概率
                dPrevFactor = Convert.ToDouble(htAlphaList[strCodeName]);
                if (!m_htSpareList.ContainsKey(strCodeName))
                {
                    dAlpha = Convert.ToDouble(htAlphaList[s]);
                    dDataFactor = 0;

                    // Covers 0-based indices nIndex through nItemNum - 1, which are exactly the
                    // events after the current one.
                    for (nItemIndex = nItemNum + 1 - nStep; nItemIndex < nItemNum; nItemIndex++)
                    {
                        strKeyName = ltEventList[nItemIndex];
                        nSleepItemNum = strKeyName.Length;
                        cCode = strKeyName[nSleepItemNum - 1];
                        if (cCode == '@' || cCode == '$')
                        {
                            strCodeName = strKeyName.Substring(0, nSleepItemNum - 1);
                        }
                        else
                        {
                            strCodeName = strKeyName;
                        }

                        if (htAlphaList.ContainsKey(strCodeName))
                        {
                            dAlpha = Convert.ToDouble(htAlphaList[strCodeName]);
                            dCurrProb = Convert.ToDouble(htEventProbList[strCodeName]);
                            dDataFactor += dAlpha * dCurrProb;
                        }
                    }

                    dCurrMarkovFactor = dDataFactor + dPrevProb;
                }
                else
                {
                    tSparePartData = (SparePartData)htSpareList[strCodeName];
                    ltMainPartList = tSparePartData.htMainPartList;
                    nIndexValue = 1000000;
                    bRetFlag = false;
                    // Sets bRetFlag when any main part has a 0-based index below nIndex, meaning
                    // it sits at or before the spare's own slot. The running minimum only changes
                    // while no such index has been found.
                    foreach (string ss in ltMainPartList.Keys)
                    {
                        if (htEventIndexList.ContainsKey(ss))
                        {
                            nIndexItem = Convert.ToInt16(htEventIndexList[ss]);
                            if (nIndexItem < nIndexValue)
                            {
                                nIndexValue = nIndexItem;
                                if (nIndexValue < nIndex)
                                {
                                    bRetFlag = true;
                                    break;
                                }
                            }
                        }

                    }

                    if (bRetFlag)
                    {
                        dDataFactor = 0;

                        for (nItemIndex = nItemNum + 1 - nStep; nItemIndex < nItemNum; nItemIndex++)
                        {
                            strKeyName = ltEventList[nItemIndex];
                            nSleepItemNum = strKeyName.Length;
                            cCode = strKeyName[nSleepItemNum - 1];
                            if (cCode == '@' || cCode == '$')
                            {
                                strCodeName = strKeyName.Substring(0, nSleepItemNum - 1);
                            }
                            else
                            {
                                strCodeName = strKeyName;
                            }

                            if (htAlphaList.ContainsKey(strCodeName))
                            {
                                dAlpha = Convert.ToDouble(htAlphaList[strCodeName]);
                                dCurrProb = Convert.ToDouble(htEventProbList[strCodeName]);
                                dDataFactor += dAlpha * dCurrProb;
                            }
                        }
                        dCurrMarkovFactor = dDataFactor + dPrevProb;

                    }
                    else
                    {
                        dAlpha = Convert.ToDouble(htAlphaList[strCodeName]);

                        dDataFactor = 0;

                        for (nItemIndex = nItemNum + 1 - nStep; nItemIndex < nItemNum; nItemIndex++)
                        {
                            strKeyName = ltEventList[nItemIndex];
                            nSleepItemNum = strKeyName.Length;
                            cCode = strKeyName[nSleepItemNum - 1];
                            if (cCode == '@' || cCode == '$')
                            {
                                strCodeName = strKeyName.Substring(0, nSleepItemNum - 1);
                            }
                            else
                            {
                                strCodeName = strKeyName;
                            }
                            if (htAlphaList.ContainsKey(strCodeName))
                            {
                                dAlpha = Convert.ToDouble(htAlphaList[strCodeName]);
                                dCurrProb = Convert.ToDouble(htEventProbList[strCodeName]);
                                dDataFactor += dAlpha * dCurrProb;
                            }
                        }
                        // Here the spare's own value is scaled by its alpha, unlike the two
                        // branches above.
                        dCurrMarkovFactor = dDataFactor + dPrevFactor * dPrevProb;
                    }
                }

                // Keys keep any '@' or '$' marker. A repeated event in the sequence makes one of
                // the Adds on these two lines throw.
                htMarcovFactorList.Add(sEvent, dCurrMarkovFactor);
                htMainPartList.Add(s, 1);
                nStep++;
            }



            return htMarcovFactorList;
        }

        //检查是否存在马尔科夫链因子重复问题
        private bool IfHaveRepeatMarcovFactor(Hashtable htMarcovFactorList)
        {
            // Returns true when two different entries differ by less than 1% relative to the outer
            // value: 0.200 and 0.201 give 0.005. A single entry gives false. A zero outer value
            // makes the ratio NaN or infinity, neither of which counts as close.
            bool bRetFlag = false;
            double dFm = 0;
            double dDisVal = 0;
            double dPrevFm = 0;
            double dCoff = 0;

            foreach (string s in htMarcovFactorList.Keys)
            {
                dPrevFm = Convert.ToDouble(htMarcovFactorList[s]);
                foreach (string ss in htMarcovFactorList.Keys)
                {
                    if (ss != s)
                    {
                        dFm = Convert.ToDouble(htMarcovFactorList[ss]);
                        dDisVal = dFm - dPrevFm;
                        dCoff = Math.Abs(dDisVal) / dPrevFm;
                        if (dCoff < 0.01)
                        {
                            bRetFlag = true;
                            break;
                        }
                    }
                }
            }

            return bRetFlag;
        }

        #endregion

        //计算动态树概率
        private void ComputeDynTreeTopEventProb()
        {
            // Each cut set is first expanded into ordered event sequences, all of which are
            // collected in m_ltAllCutSetEventList. Each sequence is then evaluated with a Markov
            // chain and the results are summed into m_dTopEventProb. Evaluation stops with
            // m_bComplete false if the factors of a sequence nearly coincide or a sequence yields
            // a non-positive probability.
            int nConCutSetNum = m_htMinCurSet.Count;
            YtAnlyProOneSet tAnlyProOneSet;
            tAnlyProOneSet = new YtAnlyProOneSet();
            List<YtAnlyProOneSet> lsProcessSet = null;
            List<YtProcessNode> lsProcessNode = null;

            YtAnlyProLevelNodeSet tAnlyProLittSet;
            tAnlyProLittSet = (YtAnlyProLevelNodeSet)m_htMinCurSet[1];

            lsProcessSet = tAnlyProLittSet.lsProcessCutSetList;
            int nProCutSetNum = lsProcessSet.Count;
            int i, j;

            string sOneCutSetStr = "";

            int k;
            List<double> lsProList = new List<double>();
            double dProb;
            double dOneCutProb = 0.0;
            string sFlowName = "";
            List<SetEventSimpNameList> lsSetEventSimpNameList = new List<SetEventSimpNameList>();
            List<string> ltEventList = new List<string>();
            List<string> ltEventNameList = new List<string>();
            Hashtable htEventConTable = new Hashtable();

            string strSimpleName;

            string sSetItemStr;
            TreeAnlyUtil treeAnlyTool = new TreeAnlyUtil();
            // Cut-set strings, event codes and event probabilities are all taken from the
            // workspace whose name is m_sCurrTreeName.
            treeAnlyTool.m_wfCurrSpace = FormUtils.GetWorkspaceByTreeName(m_sCurrTreeName);

            tAnlyProLittSet = (YtAnlyProLevelNodeSet)m_htMinCurSet[1];
            lsProcessSet = tAnlyProLittSet.lsProcessCutSetList;
            nProCutSetNum = lsProcessSet.Count;

            Hashtable htEventProbList = null;
            List<string> ltEventList1 = new List<string>();
            Markov tDynTreeAlg = null;
            List<string> ltAllSplitSeqCutSetList = null;

            int anCutNum;
            int k1;

            Hashtable htProb = new Hashtable();
            bool bHaveRepeatSDData = false;

            Hashtable htAlphaList = null;

            Hashtable htSSEventList = new Hashtable();

            bool bHaveRepeat = false;
            Hashtable htMarcovFactorList = null;

            int nSetIndex = 0;
            #region 考虑到mcs计算的效率，所以备件部分参与计算，故而要展开二进制割集


            List<string> ltSparePartMainPareList = new List<string>();
            // Computed once and shared by every ExpParser created below.
            ltSparePartMainPareList = GetSparePartMainPartList();
            this.m_bComplete = true;
            this.m_dTopEventProb = 0.0;
            // The loop below fills this list afresh, but m_ltCutSeqProbList is not cleared here,
            // so the values appended later add to whatever it already holds.
            this.m_ltAllCutSetEventList.Clear();

            YtCutSeqEventList tCutSeqEventList;
            int nCutSetIndex;
            string[] asEventList;
            for (i = 0; i < nProCutSetNum; i++)
            {
                tAnlyProOneSet = lsProcessSet[i];
                lsProcessNode = tAnlyProOneSet.lsCutNodeSet;
                sOneCutSetStr = "";
                lsProList.Clear();

                int nCutSetItemNum = lsProcessNode.Count;

                // Converts the cut set's nodes into the expression string that ExpParser expands.
                sOneCutSetStr = treeAnlyTool.GetOneCutSetStr(lsProcessNode);
                this.m_sCurrCutSetStr = sOneCutSetStr;
                htEventConTable = treeAnlyTool.GetBotEvemtCodeTable();

                ExpParser expParser = new ExpParser();
                expParser.SetEventCodeNameTable(htEventConTable);
                expParser.m_ltConvertedSparePartList = ltSparePartMainPareList;

                // One cut set can expand into several sequence strings, each of which is evaluated
                // separately.
                ltAllSplitSeqCutSetList = expParser.GetMinSeqCutSetListFromBinTree(sOneCutSetStr);

                anCutNum = ltAllSplitSeqCutSetList.Count;
                k1 = 0;
                for (; k1 < anCutNum; ++k1)
                {
                    ++nSetIndex;
                    sSetItemStr = ltAllSplitSeqCutSetList[k1];

                    // A sequence string is split at '<' into its event names, in order: "A<B@<C"
                    // becomes ["A", "B@", "C"].
                    asEventList = sSetItemStr.Split('<');

                    // YtCutSeqEventList is a struct, since its fields are assigned without new.
                    // Each Add therefore stores a copy, and reusing the local does not alter
                    // earlier entries.
                    tCutSeqEventList.nIndex = nSetIndex - 1;
                    tCutSeqEventList.asEventList = asEventList;
                    tCutSeqEventList.nCutSetIndex = i;
                    this.m_ltAllCutSetEventList.Add(tCutSeqEventList);
                }

                if (bHaveRepeat)
                {
                    this.m_bComplete = false;
                    this.m_dTopEventProb = 0;
                    break;
                }
            }


            // i equals nProCutSetNum only when the expansion loop finished without breaking.
            if (i == nProCutSetNum)
            {
                // This throws if no sequences were produced. m_ltAllCutSetEventList is cleared at
                // the start of each call, so only this call's sequences are included.
                tCutSeqEventList = this.m_ltAllCutSetEventList[0];

                anCutNum = this.m_ltAllCutSetEventList.Count;
                k1 = 0;
                for (; k1 < anCutNum; k1++)
                {
                    tCutSeqEventList = this.m_ltAllCutSetEventList[k1];
                    asEventList = tCutSeqEventList.asEventList;
                    nCutSetIndex = tCutSeqEventList.nCutSetIndex;

                    // nCutSetIndex links a sequence back to its source cut set, whose nodes supply
                    // the event probabilities.
                    tAnlyProOneSet = lsProcessSet[nCutSetIndex];
                    lsProcessNode = tAnlyProOneSet.lsCutNodeSet;
                    htEventProbList = treeAnlyTool.GetEventProbList(lsProcessNode);


                    nSetIndex = asEventList.Length;
                    ltEventList.Clear();
                    for (k = 0; k < nSetIndex; ++k)
                    {
                        string sEvent = asEventList[k];
                        ltEventList.Add(sEvent);
                    }

                    // Alphas are computed per sequence because a spare's treatment depends on
                    // which events share its sequence.
                    htAlphaList = GetChainAlpahList(ltEventList, this.m_htSpareList);
                    tDynTreeAlg = new Markov();

                    tDynTreeAlg.m_dTimePoint = m_dTimePoint;
                    // The solver is created fresh for each sequence and initialised with that
                    // sequence's probabilities and alphas before its factor list is set.
                    tDynTreeAlg.InitLamdaList(htEventProbList, htAlphaList);

                    htSSEventList = GetSSEventList(ltEventList, this.m_htSpareList);
                    tDynTreeAlg.m_ltSSEventList = htSSEventList;

                    htMarcovFactorList = GetMarcovFactor(ltEventList, this.m_htSpareList, htEventProbList, htAlphaList);
                    // Near-equal factors stop the evaluation. The partial sum stays in
                    // m_dTopEventProb, and m_bComplete ends up false.
                    bHaveRepeatSDData = IfHaveRepeatMarcovFactor(htMarcovFactorList);

                    if (bHaveRepeatSDData)
                    {
                        bHaveRepeat = true;
                        break;
                    }
                    tDynTreeAlg.m_htFactorList = htMarcovFactorList;
                    // The event order passed in must be the one used to build the factors and the
                    // SS list.
                    dOneCutProb = tDynTreeAlg.ComputeOneChainLiuDongResult(ltEventList);

                    // A non-positive result also stops the evaluation, but it resets the top
                    // probability to 0.
                    if (dOneCutProb <= 0)
                    {
                        bHaveRepeat = true;
                        this.m_dTopEventProb = 0;
                        break;
                    }
                    // The top probability is the plain sum of the sequence probabilities.
                    this.m_dTopEventProb += dOneCutProb;
                    this.m_ltCutSeqProbList.Add(dOneCutProb);
                }

                m_bComplete = !bHaveRepeat;
            }

            #endregion
        }

        //通过线路图中的列表位置获取节点对象
        private Alrerel.Graph.Node GetFlowNodeByIndex(int nNodeIndex)
        {
            Alrerel.Graph.Node tNode = null;
            foreach (WorkspaceForm tWorkspaceForm in ProjectInfo.Instance.workspaceList)
            {
                // The first workspace with the tree's name is used. If none matches, null is
                // returned and the caller's property read throws.
                if (m_sCurrTreeName == tWorkspaceForm.Text)
                {
                    // nNodeIndex is used directly as a position in the flow node list, so it must
                    // lie within that list's range.
                    tNode = tWorkspaceForm.WorkspaceCaseFlow.Nodes[nNodeIndex];
                    break;
                }
            }
            return tNode;
        }

        //按時間概率
        private double GetProbByRateForExpoFun(double dRate, double dTimePoint)
        {
            double dProb = -1;

            // The exponential distribution's cumulative probability 1 - e^(-λt). A rate of 0 or a
            // time of 0 gives 0.
            dProb = 1 - Math.Exp(-dRate * dTimePoint);

            return dProb;
        }
    }
}
