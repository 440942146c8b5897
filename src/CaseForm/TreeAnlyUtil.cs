/*
 * Turns one cut set of fault-tree process nodes into a coded text expression, collects a
 * probability for each of its events, and saves or deletes per-level cut-set data as XML files
 * under the solution's auxfiles folder. GetOneCutSetStr walks the node list in order and hands
 * nodes that carry ancestor gate keys to GetDynPartCutStr; that method and GetDynSpecElemCutStr
 * recurse one key level at a time, use GetSonStaPartCutStr for runs of plain events, and report
 * through nToIndex the last list position they consumed so the caller resumes after it. Every
 * event name is replaced by a code from GetEnventCodeByName. The code tables and the probability
 * table are instance state reset by each GetOneCutSetStr call, so GetBotEvemtCodeTable and
 * GetEventProbList reflect the cut set formatted last. The static methods build level file paths,
 * write one level file per call and delete level files by number.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using Alrerel.Graph;
using pledit.ExplorerUtils;

namespace pledit.CaseForm
{
    /// <summary>
    /// Instance members keep per-cut-set tables, so one instance formats one cut set at a time; the
    /// file helpers further down are static and depend only on the solution folder.
    /// </summary>
    public class TreeAnlyUtil
    {
        public static Alrerel.Graph.TalGraph.NodesCollection m_ltNodeList = null;
        /// <summary>
        /// The tree whose cut sets are read: their node indexes are looked up in it; without it,
        /// in the active tree.
        /// </summary>
        public WorkspaceForm m_wfCurrSpace;
        //临时变量
        private Hashtable m_htBotEventNameCodeTalbe = new Hashtable();    //基本事件名称到代码的散列表
        /// <summary>
        /// Filled alongside the name-to-code table so the two stay inverses of each other;
        /// GetBotEvemtCodeTable hands this one out.
        /// </summary>
        private Hashtable m_htBotEventCodeNameTalbe = new Hashtable();    //基本事件代码到名称的散列表
        /// <summary>
        /// Refilled by each GetOneCutSetStr call; it becomes null once any node of the cut set
        /// lacks a usable probability, and GetEventProbList only tests whether it is null. The next
        /// GetOneCutSetStr call creates it again.
        /// </summary>
        private Hashtable m_ltSetProbList = new Hashtable();            //基本事件概率表
        /// <summary>
        /// Unlike the other tables this one is never cleared here, so it grows across calls; for
        /// each flow node text with EventType 1 it keeps the Node.Index seen first.
        /// </summary>
        public Hashtable m_htCondensedTreeEventList = new Hashtable();  //故障树事件名称到索引的散列表

        /// <summary>
        /// 将解集输出为文件
        /// </summary>
        /// <param name="lsCutNodeSet"></param>
        /// <returns></returns>
        public string GetOneCutSetStr(List<YtProcessNode> lsCutNodeSet)
        {
            // Builds the expression for the whole cut set: plain events are joined with ';', an
            // event in state 1 is written as '(code)', and a run of nodes under a dynamic gate is
            // formatted by GetDynPartCutStr and wrapped in '{}' when the outermost gate key starts
            // with YT_WSP or in '[]' otherwise. For two plain nodes A in state 0 and B in state 1
            // the result is 'YT_BOT_EVENT_CODE_1;(YT_BOT_EVENT_CODE_2)'. The probability table is
            // keyed by names, not codes.
            string strRet = "";

            //循环初始化状态
            int i = 0;
            int nNodeCount = lsCutNodeSet.Count;
            YtProcessNode oneNode = new YtProcessNode();
            Node oneFlowNode;
            int nState = -1;
            string sPIndexStr = "";
            int nPElemIndex = -1;
            YtPKeyData onePKeyData = new YtPKeyData();
            List<YtPKeyData> ltPKeyList = null;
            int nPKeyCount = -1;
            int nCurrElemIndex = -1;
            int nToIndex = -1;
            string sEventCode = "";
            int pLen = 0;

            string sCutSetStrOut = "";

            // Reset before any node is read so probabilities of an earlier cut set cannot leak in;
            // a null left by the previous call is replaced with a fresh table.
            if (m_ltSetProbList == null)
            {
                m_ltSetProbList = new Hashtable();
            }
            else
            {
                m_ltSetProbList.Clear();
            }

            // The first pass only records condensed-tree events, the flow nodes whose EventType
            // property converts to 1; virtual nodes are skipped in this pass.
            for (i = 0; i < nNodeCount; i++)
            {
                oneNode = lsCutNodeSet[i];
                // Indexes below 10000 are flow nodes of m_wfCurrSpace, or of the active tree without
                // it. From 10000 up, the index minus 10000 addresses a virtual node, so 10003 reads
                // virtual node 3.
                if (oneNode.nNodeIndex < 10000)
                {
                    oneFlowNode = GetFlowNodeByIndex(oneNode.nNodeIndex);
                    int nType = Convert.ToInt32(oneFlowNode.Properties["EventType"].Value);
                    if (nType == 1)
                    {
                        string strTmp = oneFlowNode.Text;
                        if (!m_htCondensedTreeEventList.ContainsKey(strTmp))
                        {
                            m_htCondensedTreeEventList.Add(strTmp, oneFlowNode.Index);
                        }
                    }

                }
            }


            // Clearing both tables restarts numbering, so the first distinct name of every cut set
            // gets YT_BOT_EVENT_CODE_1 and codes from different cut sets cannot be compared.
            m_htBotEventNameCodeTalbe.Clear();          //基本事件名称到代码的散列表
            m_htBotEventCodeNameTalbe.Clear();          //基本事件代码到名称的散列表

            for (i = 0; i < nNodeCount; i++)
            {
                oneNode = lsCutNodeSet[i];
                nState = oneNode.nState;
                sEventCode = "";

                // While the table exists each node adds its probability; once a node has none the
                // table becomes null and the remaining nodes only fetch their names in the else
                // branch.
                if (m_ltSetProbList != null)
                {
                    if (oneNode.nNodeIndex < 10000)
                    {
                        oneFlowNode = GetFlowNodeByIndex(oneNode.nNodeIndex);
                        sEventCode = oneFlowNode.Text;
                        if (Convert.ToString(oneFlowNode.Properties["Prob"].Value) != null)
                        {
                            double dProb;
                            string sTemp = Convert.ToString(oneFlowNode.Properties["Prob"].Value);
                            pLen = sTemp.Length;
                            // A Prob value that converts to an empty string counts as missing and
                            // discards the whole table, so one unset event leaves the cut set with
                            // no probabilities.
                            if (pLen > 0)
                            {
                                dProb = Convert.ToDouble(oneFlowNode.Properties["Prob"].Value);
                                // State 1 stores the complement, so a Prob of 0.2 is stored as
                                // 0.8.
                                if (nState == 1)
                                {
                                    // A name that appears twice in one cut set keeps the value
                                    // of its last occurrence.
                                    m_ltSetProbList[oneFlowNode.Text] = 1 - dProb;
                                }
                                else
                                {
                                    m_ltSetProbList[oneFlowNode.Text] = dProb;
                                }
                            }
                            else
                            {
                                m_ltSetProbList = null;
                            }
                        }
                        else
                        {
                            m_ltSetProbList = null;
                        }

                    }
                    else
                    {
                        YtSimuNodeData oneVNode = GetVirtualNodeData(oneNode.nNodeIndex - 10000);
                        sEventCode = oneVNode.sName;
                        // A virtual node needs a strictly positive dProb; zero is treated as
                        // missing.
                        if (oneVNode.dProb > 0)
                        {
                            m_ltSetProbList.Add(sEventCode, oneVNode.dProb);
                        }
                        else
                        {
                            m_ltSetProbList = null;
                        }
                    }
                }
                else
                {
                    if (oneNode.nNodeIndex < 10000)
                    {
                        oneFlowNode = GetFlowNodeByIndex(oneNode.nNodeIndex);
                        sEventCode = oneFlowNode.Text;
                    }
                    else
                    {
                        YtSimuNodeData oneVNode = GetVirtualNodeData(oneNode.nNodeIndex - 10000);
                        sEventCode = oneVNode.sName;
                    }
                }
                sPIndexStr = oneNode.sPIndexStr;
                nPElemIndex = oneNode.nPElemIndex;

                nCurrElemIndex = -1;
                ltPKeyList = oneNode.ltAncePKeyList;
                if (ltPKeyList != null)
                {
                    nPKeyCount = ltPKeyList.Count;
                }
                else
                {
                    nPKeyCount = 0;
                }
                int nLastElemIndex = nCurrElemIndex;
                string sRootKeyStr = "";
                // The last ancestor key gives the element the node belongs to (its nIndex) and the
                // first key names the outermost dynamic gate; a node without keys keeps -1 and is
                // formatted as a plain event below.
                if (nPKeyCount > 0)
                {
                    onePKeyData = ltPKeyList[nPKeyCount - 1];
                    nCurrElemIndex = onePKeyData.nIndex;
                    YtPKeyData onePSKeyData = ltPKeyList[0];
                    sRootKeyStr = onePSKeyData.sKeyStr;
                }
                else
                {
                    sRootKeyStr = "";
                }
                if (nCurrElemIndex >= 0)
                {
                    //有动态门解集
                    //以动态门为首元素的解集生成
                    sEventCode = GetDynPartCutStr(i, lsCutNodeSet, 0, sRootKeyStr, ref nToIndex);
                    //为了区分PAND和SEQ元素，对PAND元素形成的解集表达式用{ }的形式
                    int nSonCutCount = nToIndex - i;
                    if (nSonCutCount >= 1)
                    {
                        if (sPIndexStr == "")
                        {
                            sEventCode = "[" + sEventCode + "]";
                        }
                        else
                        {
                            pLen = sPIndexStr.Length;
                            if (pLen > 6)
                            {
                                // Only the first six characters of the outermost gate key decide
                                // between braces and square brackets.
                                string sRootOp = sRootKeyStr.Substring(0, 6);
                                if (sRootOp == "YT_WSP")//PAND元素
                                {
                                    sEventCode = "{" + sEventCode + "}";
                                }
                                else
                                {
                                    sEventCode = "[" + sEventCode + "]";
                                }
                            }
                            else
                            {
                                sEventCode = "[" + sEventCode + "]";
                            }
                        }

                    }
                    pLen = sCutSetStrOut.Length;
                    // The first piece is written bare; every later piece gets a separator in
                    // front.
                    if (pLen == 0)
                    {
                        sCutSetStrOut = sEventCode;
                    }
                    else
                    {
                        if (nLastElemIndex < 0)
                            sCutSetStrOut = sCutSetStrOut + ";" + sEventCode;
                        else
                            sCutSetStrOut = sCutSetStrOut + "<" + sEventCode;
                    }
                    // Jumping to nToIndex and letting the loop increment resumes at the first node
                    // the gate did not consume, so no node is written twice.
                    i = nToIndex;
                    continue;
                }
                // Only plain events reach this point; the name is swapped for its code, which
                // registers a new code the first time the name is seen.
                sEventCode = GetEnventCodeByName(sEventCode);
                if (nState == 1)
                    sEventCode = "(" + sEventCode + ")";
                pLen = sCutSetStrOut.Length;
                if (pLen == 0)
                {
                    sCutSetStrOut = sEventCode;
                }
                else
                {
                    sCutSetStrOut = sCutSetStrOut + ";" + sEventCode;
                }
            }
            strRet = sCutSetStrOut;

            return strRet;
        }
        /// <summary>
        /// 生成动态门的解集
        /// </summary>
        /// <param name="nFromIndex"></param>
        /// <param name="lsCutNodeSet"></param>
        /// <param name="nLevel"></param>
        /// <param name="sRootKeyStr"></param>
        /// <param name="nToIndex"></param>
        /// <returns></returns>
        private string GetDynPartCutStr(int nFromIndex, List<YtProcessNode> lsCutNodeSet, int nLevel, string sRootKeyStr, ref int nToIndex)
        {
            // Formats the nodes from nFromIndex that share one gate at depth nLevel: a node
            // belongs while its key list is longer than nLevel, its key 0 equals sRootKeyStr and
            // its key at nLevel equals that of the first node. Each element found is formatted by
            // GetDynSpecElemCutStr and the elements are joined with '<' in list order. nToIndex
            // ends at the last consumed position and is left unchanged if the first node already
            // fails a test.
            string strRet = "";

            //循环初始化状态
            int i = 0;
            int nNodeCount = lsCutNodeSet.Count;
            YtProcessNode oneNode = new YtProcessNode();
            string sPIndexStr = "";
            int nPElemIndex = -1;
            YtPKeyData onePKeyData = new YtPKeyData();
            List<YtPKeyData> ltPKeyList = null;
            int nPKeyCount = -1;


            int nCurrElemIndex = -1;
            int nToTmpIndex = -1;
            string sEventCode = "";
            string sCutSetStrOut = "";
            int nSonCutCount = -1;
            int pLen = 0;
            string sRootOp = "";
            string sSonRootKeyStr = "";
            string sFirstSonRootKeyStr = "";
            YtPKeyData onePSSonKeyData = new YtPKeyData();
            string sOldRootKeyStr = "";
            //确定本层动态解集的范围
            for (i = nFromIndex; i < nNodeCount; i++)
            {
                oneNode = lsCutNodeSet[i];
                sPIndexStr = oneNode.sPIndexStr;
                nPElemIndex = oneNode.nPElemIndex;
                ltPKeyList = oneNode.ltAncePKeyList;
                if (ltPKeyList != null)
                {
                    nPKeyCount = ltPKeyList.Count;
                }
                else
                {
                    nPKeyCount = 0;
                }
                // The depth test keeps ltPKeyList[nLevel] in range and ends the recursion: each
                // deeper call raises nLevel by one, so the depth is bounded by the longest key
                // list.
                if (nPKeyCount <= 0 || nLevel >= nPKeyCount)
                {
                    break;
                }
                onePSSonKeyData = ltPKeyList[0];
                sOldRootKeyStr = onePSSonKeyData.sKeyStr;
                // A different outermost key means the node belongs to another top-level gate,
                // which ends this run.
                if (sOldRootKeyStr != sRootKeyStr)
                {
                    break;
                }

                YtPKeyData oneLevelKeyData = ltPKeyList[nLevel];
                sSonRootKeyStr = oneLevelKeyData.sKeyStr;
                // The first node fixes which gate this call describes; every later node must carry
                // the same key at this depth.
                if (i == nFromIndex)
                {
                    sFirstSonRootKeyStr = sSonRootKeyStr;
                }
                if (sFirstSonRootKeyStr != sSonRootKeyStr)
                {
                    break;
                }

                // The element index of the node's innermost key selects which element
                // GetDynSpecElemCutStr gathers.
                onePKeyData = ltPKeyList[nPKeyCount - 1];
                nCurrElemIndex = onePKeyData.nIndex;
                //有动态门解集
                //以动态门为首元素的解集生成
                sEventCode = GetDynSpecElemCutStr(i, lsCutNodeSet, nLevel, nCurrElemIndex, sRootKeyStr, ref nToTmpIndex);
                //为了区分PAND和SEQ元素，对PAND元素形成的解集表达式用{ }的形式
                nSonCutCount = nToTmpIndex - i;
                if (nSonCutCount >= 1)
                {
                    if (sPIndexStr == "")
                    {
                        sEventCode = "[" + sEventCode + "]";
                    }
                    else
                    {
                        pLen = sPIndexStr.Length;
                        if (pLen > 6)
                        {
                            // At this level the bracket style follows the key at nLevel, whereas
                            // GetOneCutSetStr checks the outermost key and GetDynSpecElemCutStr
                            // checks sPIndexStr.
                            sRootOp = sSonRootKeyStr.Substring(0, 6);
                            if (sRootOp == "YT_WSP")//PAND元素
                            {
                                sEventCode = "{" + sEventCode + "}";
                            }
                            else
                            {
                                sEventCode = "[" + sEventCode + "]";
                            }
                        }
                        else
                        {
                            sEventCode = "[" + sEventCode + "]";
                        }
                    }
                }

                pLen = sCutSetStrOut.Length;
                if (pLen == 0)
                {
                    sCutSetStrOut = sEventCode;
                }
                else
                {
                    sCutSetStrOut = sCutSetStrOut + "<" + sEventCode;
                }
                // Resuming from nToTmpIndex skips the nodes the element consumed; the loop
                // increment then moves to the next candidate.
                i = nToTmpIndex;
                nToIndex = i;

            }
            strRet = sCutSetStrOut;
            return strRet;
        }
        /// <summary>
        /// 形成特定层次上的动态门生成的解集
        /// </summary>
        /// <param name="nFromIndex"></param>
        /// <param name="lsCutNodeSet"></param>
        /// <param name="nLevel"></param>
        /// <param name="nCurrElemIndex"></param>
        /// <param name="sRootKeyStr"></param>
        /// <param name="nToIndex"></param>
        /// <returns></returns>
        private string GetDynSpecElemCutStr(int nFromIndex, List<YtProcessNode> lsCutNodeSet, int nLevel, int nCurrElemIndex, string sRootKeyStr, ref int nToIndex)
        {
            // Gathers consecutive nodes whose innermost key has element index nCurrElemIndex and
            // formats them in order, joining sub-gates and single events with '<' and runs of
            // plain events with ';'. Each node picks one of three cases: a key at nLevel that
            // differs from the innermost key means a nested gate, formatted by calling
            // GetDynPartCutStr one level deeper; a negative nPElemIndex starts a run handed to
            // GetSonStaPartCutStr; anything else is a single event placed in sequence.
            string strRet = "";

            //循环初始化状态
            int i = 0;
            int nNodeCount = lsCutNodeSet.Count;
            YtProcessNode oneNode = new YtProcessNode();
            Node oneFlowNode;
            int nState = -1;
            string sPIndexStr = "";
            int nPElemIndex = -1;
            YtPKeyData onePKeyData = new YtPKeyData();
            List<YtPKeyData> ltPKeyList = null;
            int nPKeyCount = -1;

            int nElemIndex = -1;
            int nToTmpIndex = -1;
            string sEventCode = "";
            string sCutSetStrOut = "";
            int nSonCutCount = -1;
            int pLen = 0;
            YtPKeyData onePSKeyData = new YtPKeyData();
            string sPSonRootKeyStr = "";
            string sSonRootKeyStr = "";

            //确定本层动态解集的范围
            for (i = nFromIndex; i < nNodeCount; i++)
            {
                oneNode = lsCutNodeSet[i];
                nState = oneNode.nState;
                sPIndexStr = oneNode.sPIndexStr;
                nPElemIndex = oneNode.nPElemIndex;
                ltPKeyList = oneNode.ltAncePKeyList;
                if (ltPKeyList != null)
                {
                    nPKeyCount = ltPKeyList.Count;
                }
                else
                {
                    nPKeyCount = 0;
                }
                if (nPKeyCount <= 0 || nLevel >= nPKeyCount)
                {
                    break;
                }
                onePSKeyData = ltPKeyList[nLevel];
                sPSonRootKeyStr = onePSKeyData.sKeyStr;
                onePKeyData = ltPKeyList[nPKeyCount - 1];
                nElemIndex = onePKeyData.nIndex;
                sSonRootKeyStr = onePKeyData.sKeyStr;
                // A different element index ends this element; the caller then starts the next
                // element at this same node.
                if (nElemIndex != nCurrElemIndex)
                {
                    break;
                }

                //按门顺序产生解集表达式
                if (sPSonRootKeyStr != sSonRootKeyStr)
                {
                    sEventCode = GetDynPartCutStr(i, lsCutNodeSet, nLevel + 1, sRootKeyStr, ref nToTmpIndex);
                    nSonCutCount = nToTmpIndex - i;
                    if (nSonCutCount >= 1)
                    {
                        if (sPIndexStr == "")
                        {
                            sEventCode = "[" + sEventCode + "]";
                        }
                        else
                        {
                            pLen = sPIndexStr.Length;
                            if (pLen > 6)
                            {
                                // Here the bracket style is taken from sPIndexStr rather than from
                                // a key string.
                                string sRootOp = sPIndexStr.Substring(0, 6);
                                if (sRootOp == "YT_WSP")//PAND元素
                                {
                                    sEventCode = "{" + sEventCode + "}";
                                }
                                else
                                {
                                    sEventCode = "[" + sEventCode + "]";
                                }
                            }
                            else
                            {
                                sEventCode = "[" + sEventCode + "]";
                            }

                        }


                    }
                    pLen = sCutSetStrOut.Length;
                    if (pLen == 0)
                    {
                        sCutSetStrOut = sEventCode;
                    }
                    else
                    {
                        sCutSetStrOut = sCutSetStrOut + "<" + sEventCode;
                    }
                    i = nToTmpIndex;

                }

                    //按基本事件的解集点桑产生解集表达式
                else if (nPElemIndex < 0)
                {
                    // A negative element index cannot form a run here, so the element ends.
                    if (nElemIndex < 0)
                    {
                        break;
                    }
                    // The run's events are joined with ';' inside GetSonStaPartCutStr, and the run
                    // itself is attached to what came before with ';'.
                    sEventCode = GetSonStaPartCutStr(i, lsCutNodeSet, ref nToTmpIndex);
                    pLen = sCutSetStrOut.Length;
                    if (pLen == 0)
                    {
                        sCutSetStrOut = sEventCode;
                    }
                    else
                    {
                        sCutSetStrOut = sCutSetStrOut + ";" + sEventCode;
                    }
                    i = nToTmpIndex;
                }
                else
                {
                    // A node with its own nPElemIndex is one ordered step of the element and is
                    // joined with '<'.
                    if (oneNode.nNodeIndex < 10000)
                    {
                        oneFlowNode = GetFlowNodeByIndex(oneNode.nNodeIndex);
                        sEventCode = oneFlowNode.Text;
                    }
                    else
                    {
                        YtSimuNodeData oneVNode = GetVirtualNodeData(oneNode.nNodeIndex - 10000);
                        sEventCode = oneVNode.sName;
                    }
                    sEventCode = GetEnventCodeByName(sEventCode);
                    if (nState == 1)
                    {
                        sEventCode = "(" + sEventCode + ")";
                    }
                    pLen = sCutSetStrOut.Length;
                    if (pLen == 0)
                    {
                        sCutSetStrOut = sEventCode;
                    }
                    else
                    {
                        sCutSetStrOut = sCutSetStrOut + "<" + sEventCode;
                    }
                }
                // Updated after every step, so the caller learns the last consumed position even
                // when the loop ends by running out of nodes.
                nToIndex = i;
            }
            strRet = sCutSetStrOut;
            return strRet;
        }
        /// <summary>
        /// 形成普通基本事件的解集
        /// </summary>
        /// <param name="nFromIndex"></param>
        /// <param name="lsCutNodeSet"></param>
        /// <param name="nToIndex"></param>
        /// <returns></returns>
        private string GetSonStaPartCutStr(int nFromIndex, List<YtProcessNode> lsCutNodeSet, ref int nToIndex)
        {
            // Collects a run of plain events from nFromIndex, joined with ';'. The run stops at
            // the first node with a non-negative nPElemIndex or whose innermost element index
            // differs from the previous node's; for element indexes 3, 3, 5 it takes the first
            // two. A node without keys keeps the previous element index, so it never ends the run
            // by itself.
            string strRet = "";
            //确定本层动态解集的范围
            //循环初始化状态
            int i = 0;
            int nNodeCount = lsCutNodeSet.Count;
            YtProcessNode oneNode = new YtProcessNode();
            Node oneFlowNode;
            int nState = -1;
            int nPElemIndex = -1;
            YtPKeyData onePKeyData = new YtPKeyData();
            List<YtPKeyData> ltPKeyList = null;
            int nPKeyCount = -1;
            int nCurrElemIndex = -1;
            int nPreElemIndex = -1;
            string sEventCode = "";
            string sCutSetStrOut = "";
            for (i = nFromIndex; i < nNodeCount; i++)
            {
                oneNode = lsCutNodeSet[i];
                nState = oneNode.nState;
                nPElemIndex = oneNode.nPElemIndex;
                nPreElemIndex = nCurrElemIndex;
                ltPKeyList = oneNode.ltAncePKeyList;
                if (ltPKeyList != null)
                {
                    nPKeyCount = ltPKeyList.Count;
                }
                else
                {
                    nPKeyCount = 0;
                }
                if (nPKeyCount > 0)
                {
                    onePKeyData = ltPKeyList[nPKeyCount - 1];
                    nCurrElemIndex = onePKeyData.nIndex;
                }
                if (i == nFromIndex)
                {
                    // The first node compares with itself, so it is taken unless its own
                    // nPElemIndex is non-negative.
                    nPreElemIndex = nCurrElemIndex;
                }
                if (nPElemIndex >= 0 || nCurrElemIndex != nPreElemIndex)
                {
                    break;
                }

                if (oneNode.nNodeIndex < 10000)
                {
                    oneFlowNode = GetFlowNodeByIndex(oneNode.nNodeIndex);
                    sEventCode = oneFlowNode.Text;
                }
                else
                {
                    YtSimuNodeData oneVNode = GetVirtualNodeData(oneNode.nNodeIndex - 10000);
                    sEventCode = oneVNode.sName;
                }
                sEventCode = GetEnventCodeByName(sEventCode);
                if (nState == 1)
                {
                    sEventCode = "(" + sEventCode + ")";
                }
                int pLen = sCutSetStrOut.Length;
                if (pLen == 0)
                {
                    sCutSetStrOut = sEventCode;
                }
                else
                {
                    sCutSetStrOut = sCutSetStrOut + ";" + sEventCode;
                }
                nToIndex = i;


            }
            strRet = sCutSetStrOut;
            return strRet;
        }
        /// <summary>
        /// 按名称查找事件
        /// </summary>
        /// <param name="sEventName"></param>
        /// <returns></returns>
        private string GetEnventCodeByName(string sEventName)
        {
            // Codes are numbered by table size plus one, so names get _1, _2, _3 in order of first
            // appearance and a repeated name returns its earlier code.
            string strRet = "";
            if (m_htBotEventNameCodeTalbe.ContainsKey(sEventName))
            {
                strRet = Convert.ToString(m_htBotEventNameCodeTalbe[sEventName]);
            }
            else
            {
                string sTempEventCode = "YT_BOT_EVENT_CODE_";
                int sTempEventIndex = m_htBotEventNameCodeTalbe.Count + 1;
                sTempEventCode = sTempEventCode + Convert.ToString(sTempEventIndex);
                m_htBotEventNameCodeTalbe.Add(sEventName, sTempEventCode);
                m_htBotEventCodeNameTalbe.Add(sTempEventCode, sEventName);
                strRet = sTempEventCode;
            }
            return strRet;
        }
        /// <summary>
        /// 获取基本事件对应表
        /// </summary>
        /// <returns></returns>
        public Hashtable GetBotEvemtCodeTable()
        {
            // Returns the live table rather than a copy, so the next GetOneCutSetStr call clears
            // and refills what the caller holds.
            return m_htBotEventCodeNameTalbe;
        }

        /// <summary>
        /// 返回基本事件对应概率表(只限于基本事件)
        /// </summary>
        /// <param name="lsCutNodeSet"></param>
        /// <returns></returns>
        public Hashtable GetEventProbList(List<YtProcessNode> lsCutNodeSet)
        {
            // Returns a new name-to-probability table for the given nodes, using the complement
            // for state 1. It is null when any node lacks a probability, and empty when the last
            // GetOneCutSetStr call already found one missing, because the shared table is only
            // tested for null; call GetOneCutSetStr for the same cut set first.
            Hashtable htSetProbList = new Hashtable();
            //循环初始化状态
            int i = 0;
            int nNodeCount = lsCutNodeSet.Count;
            YtProcessNode oneNode = new YtProcessNode();
            Node oneFlowNode;
            int nState = -1;  //当前节点的状态
            string strProb = "";
            int nPLen = 0;
            double dProb = 0;
            string sEventCode = "";

            for (i = 0; i < nNodeCount; i++)
            {
                oneNode = lsCutNodeSet[i];
                nState = oneNode.nState;
                if (m_ltSetProbList != null)
                {
                    if (oneNode.nNodeIndex < 10000)
                    {
                        oneFlowNode = GetFlowNodeByIndex(oneNode.nNodeIndex);
                        if (Convert.ToString(oneFlowNode.Properties["Prob"].Value) != null)
                        {
                            strProb = Convert.ToString(oneFlowNode.Properties["Prob"].Value);
                            nPLen = strProb.Length;
                            // An empty Prob string here, or a non-positive virtual dProb below,
                            // makes the whole result null and stops the loop.
                            if (nPLen > 0)
                            {
                                sEventCode = oneFlowNode.Text;
                                dProb = Convert.ToDouble(oneFlowNode.Properties["Prob"].Value);
                                if (nState == 1)
                                {
                                    // Hashtable.Add, unlike the indexer used in GetOneCutSetStr,
                                    // throws ArgumentException if a name occurs twice in the list.
                                    htSetProbList.Add(sEventCode, 1 - dProb);
                                }
                                else
                                {
                                    htSetProbList.Add(sEventCode, dProb);
                                }
                            }
                            else
                            {
                                htSetProbList = null;
                                break;
                            }
                        }
                        else
                        {
                            htSetProbList = null;
                            break;
                        }
                    }
                    else
                    {
                        YtSimuNodeData oneVNode = GetVirtualNodeData(oneNode.nNodeIndex - 10000);
                        sEventCode = oneVNode.sName;
                        dProb = oneVNode.dProb;
                        if (dProb > 0)
                        {
                            htSetProbList.Add(sEventCode, dProb);
                        }
                        else
                        {
                            htSetProbList = null;
                            break;
                        }
                    }
                }
            }
            return htSetProbList;
        }

        /// <summary>
        /// 获取辅助文件Level路径
        /// </summary>
        /// <param name="nFileIndex"></param>
        /// <param name="nLevel"></param>
        /// <returns></returns>
        public static string GetSpecLevelAuxXmlFilePath(int nFileIndex, int nLevel)
        {
            string sRetValue = "";
            string sSolutionFolder = ProjectInfo.Instance.solutionFolder;
            string sAuxFileFolder = sSolutionFolder + "\\auxfiles";
            FileOperate.FolderCreate(sAuxFileFolder);

            sRetValue = sAuxFileFolder + "\\cutset_anly_level_" + nFileIndex + "_" + nLevel + ".xml";

            return sRetValue;
        }
        /// <summary>
        /// 写入数据
        /// </summary>
        /// <param name="nFileIndex"></param>
        /// <param name="nLevel"></param>
        /// <param name="apnsLevelCutSetList"></param>
        /// <returns></returns>
        public static int WriteOneLevelData(int nFileIndex, int nLevel, YtAnlyProLevelNodeSet apnsLevelCutSetList)
        {
            // Stores each cut set of the level as a CutSet element holding one Node element per
            // node, with only position, node index and state; gate keys and element indexes are
            // not written. The return value is always 0.
            int nRetValue = 0;
            YtAnlyProOneSet oneAnlyProcessCutSet = new YtAnlyProOneSet();
            YtProcessNode oneLevelCutNode = new YtProcessNode();

            List<YtAnlyProOneSet> lsProcessCutSetList = apnsLevelCutSetList.lsProcessCutSetList;
            List<YtProcessNode> lsCutNodeSet = new List<YtProcessNode>();

            int nCutSetNum = lsProcessCutSetList.Count;

            int i = 0;
            int j = 0;
            int nCutNodeNum = 0;
            int nState = 0;

            string sAuxFilePath = GetSpecLevelAuxXmlFilePath(nFileIndex, nLevel);
            XmlDocument xlDocModify = new XmlDocument();
            XmlElement xelLevel = (XmlElement)xlDocModify.AppendChild(xlDocModify.CreateElement("Level"));
            xelLevel.SetAttribute("Seq", Convert.ToString(nLevel));

            XmlElement xelLevelCuts = (XmlElement)xelLevel.AppendChild(xlDocModify.CreateElement("CutSetList"));

            // The Seq attributes record each cut set's and each node's position in the lists.
            for (i = 0; i < nCutSetNum; i++)
            {
                XmlElement xelCutset = (XmlElement)xelLevelCuts.AppendChild(xlDocModify.CreateElement("CutSet"));
                xelCutset.SetAttribute("Seq", Convert.ToString(i));
                oneAnlyProcessCutSet = lsProcessCutSetList[i];
                lsCutNodeSet = oneAnlyProcessCutSet.lsCutNodeSet;
                nCutNodeNum = lsCutNodeSet.Count;
                for (j = 0; j < nCutNodeNum; j++)
                {
                    oneLevelCutNode = lsCutNodeSet[j];
                    nState = oneLevelCutNode.nState;

                    XmlElement xelLevelNode = (XmlElement)xelCutset.AppendChild(xlDocModify.CreateElement("Node"));
                    xelLevelNode.SetAttribute("Seq", Convert.ToString(j));
                    xelLevelNode.SetAttribute("NodeIndex", Convert.ToString(oneLevelCutNode.nNodeIndex));
                    xelLevelNode.SetAttribute("State", Convert.ToString(nState));

                }
            }
            // XmlDocument.Save overwrites an existing file at the same path.
            xlDocModify.Save(sAuxFilePath);

            return nRetValue;
        }
        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="nFileIndex"></param>
        /// <param name="nLevel"></param>
        /// <param name="apnsLevelCutSetList"></param>
        /// <returns></returns>
        public static int UpdateOneLevelData(int nFileIndex, int nLevel, YtAnlyProLevelNodeSet apnsLevelCutSetList)
        {
            // Deletes the level file and writes it again from the given set; the return value is
            // always 0.
            int nRetValue = 0;
            string sAuxFilePath = GetSpecLevelAuxXmlFilePath(nFileIndex, nLevel);
            FileOperate.FileDel(sAuxFilePath);
            WriteOneLevelData(nFileIndex, nLevel, apnsLevelCutSetList);

            return nRetValue;
        }
        /// <summary>
        /// 清除分析数据
        /// </summary>
        /// <param name="nFileIndex"></param>
        /// <returns></returns>
        public static int ClearOldLevelDataForNewAnly(int nFileIndex)
        {
            // Deletes level files from level 0 upward and stops at the first missing number: if
            // levels 0, 1 and 3 exist, level 3 remains, and if level 0 is missing nothing is
            // deleted.
            int nRetValue = 0;
            string sAuxFilePath;
            int nLevelCounter = 0;
            sAuxFilePath = GetSpecLevelAuxXmlFilePath(nFileIndex, nLevelCounter);
            while (System.IO.File.Exists(sAuxFilePath))
            {
                FileOperate.FileDel(sAuxFilePath);
                nLevelCounter++;
                sAuxFilePath = GetSpecLevelAuxXmlFilePath(nFileIndex, nLevelCounter);
            }
            return nRetValue;
        }

        /// <summary>
        /// 根据节点索引文件
        /// </summary>
        /// <param name="nNodeIndex"></param>
        /// <returns></returns>
        private Node GetFlowNodeByIndex(int nNodeIndex)
        {
            // Uses m_wfCurrSpace when set, else the first workspace that is activated or whose
            // title matches the active tree name. Returns null if none matches.
            Node oneWorkSpcaeNode = null;

            //在所有打开的流程图中查找与当前已经激活的文件窗口对应的M文件
            //然后从在该文件中查找原始解集
            string sActivedTreeName = ProjectInfo.Instance.m_sCurrActivedTreeName;
            var lsWorkspcaeList = ProjectInfo.Instance.workspaceList;
            foreach (WorkspaceForm oneWorkspaceForm in lsWorkspcaeList)
            {
                // The conditional takes the whole || expression as its false branch: with
                // m_wfCurrSpace set only that form matches, otherwise a form matches if it is
                // activated or its title equals the active tree name.
                if (m_wfCurrSpace != null ? oneWorkspaceForm == m_wfCurrSpace : oneWorkspaceForm.IsActivated || sActivedTreeName == oneWorkspaceForm.Text)
                {
                    oneWorkSpcaeNode = oneWorkspaceForm.WorkspaceCaseFlow.Nodes[nNodeIndex];
                    break;
                }
            }
            return oneWorkSpcaeNode;
        }
        /// <summary>
        /// 根据索引查找节点
        /// </summary>
        /// <param name="nNodeIndex"></param>
        /// <returns></returns>
        private YtSimuNodeData GetVirtualNodeData(int nNodeIndex)
        {
            // m_wfCurrSpace when set, else the active tree. This loop has no break, so the last
            // matching workspace wins. With no match the caller gets an object whose sName is empty.
            YtSimuNodeData oneWorkSpcaeVNode = new YtSimuNodeData();
            oneWorkSpcaeVNode.sName = "";
            //在所有打开的流程图中查找与当前已经激活的文件窗口对应的Tree文件
            //然后从在该文件中查找虚拟节点
            string sActivedTreeName = ProjectInfo.Instance.m_sCurrActivedTreeName;
            var lsWorkspcaeList = ProjectInfo.Instance.workspaceList;
            foreach (WorkspaceForm oneWorkspaceForm in lsWorkspcaeList)
            {
                if (m_wfCurrSpace != null ? oneWorkspaceForm == m_wfCurrSpace : oneWorkspaceForm.IsActivated || sActivedTreeName == oneWorkspaceForm.Text)
                {
                    // The dProb of the returned object is what GetOneCutSetStr and
                    // GetEventProbList test against zero.
                    oneWorkSpcaeVNode = oneWorkspaceForm.GetVirualNodeDataByIndex(nNodeIndex);
                }
            }
            return oneWorkSpcaeVNode;
        }
    }
}
