// Stand-in for the program's dynamic cut-set expression parser (DynSetExpParser), which no file
// or package holds. Written from its callers: AttrAnlyProcessForm.AnlyDynTree, ComputeProb and
// QuantAnlyProcessForm.ComputeDynTreeTopEventProb, MengtekaluoForm.GetMinCutList.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace DynSetExpParser
{
    /// <summary>
    /// 把 TreeAnlyUtil.GetOneCutSetStr 生成的一个割集表达式（事件代码形式）展开为最小割序列。
    /// 表达式：';' 连接无序的部分（与），'&lt;' 连接有先后的部分，"[ ]" 为动态门的一组，
    /// "{ }" 为温备件门的一组（主件在前，备件在后；备件休眠中也会失效，组内不限先后），"(code)" 为状态 1 的事件。
    /// 一部分的发生时刻是其中最后一个事件的发生时刻；"X&lt;Y" 要求 X 先于 Y 发生。
    /// 每个割序列是满足全部先后约束的一个事件全排列，事件名以 '&lt;' 连接，如 "A&lt;B&lt;C"；
    /// 同一事件在表达式中出现多次只算一个事件。
    /// </summary>
    public class ExpParser
    {
        /// <summary>
        /// 共享备件（有多个主件的备件）的 "备件;主件" 列表，由调用者的 GetSparePartMainPartList 给出。
        /// 割序列中的共享备件名后加 '@'（顶替列表中它的第一个主件）或 '$'（顶替其他主件），
        /// 它顶替的是割序列中在它之前最先发生的那个主件；没有主件在它之前时不加标记。
        /// </summary>
        public List<string> m_ltConvertedSparePartList = new List<string>();

        /// <summary>
        /// Used while parsing, so tree leaves hold names, and again when splitting a sequence. When
        /// it is empty, codes pass through unchanged as names.
        /// </summary>
        private Hashtable m_htEventCodeNameTable = new Hashtable();

        /// <summary>事件代码到事件名称的表（TreeAnlyUtil.GetBotEvemtCodeTable），复制保存。</summary>
        public void SetEventCodeNameTable(Hashtable htEventCodeNameTable)
        {
            // Copying the table means later changes to the caller's table do not reach the parser,
            // and null gives an empty table.
            m_htEventCodeNameTable = htEventCodeNameTable == null ? new Hashtable() : new Hashtable(htEventCodeNameTable);
        }

        /// <summary>
        /// 返回割集表达式的全部最小割序列，如 "[C1&lt;C2];C3" 给出 "A&lt;B&lt;C"、"A&lt;C&lt;B"、"C&lt;A&lt;B"。
        /// 先后约束无法满足时返回空列表。
        /// </summary>
        public List<string> GetMinSeqCutSetListFromBinTree(string sCutSetStr)
        {
            List<string> ltRet = new List<string>();
            // Null, empty or all-blank input gives an empty list instead of a parse error.
            if (string.IsNullOrEmpty(sCutSetStr) || sCutSetStr.Trim().Length == 0)
                return ltRet;

            int nPos = 0;
            // Parsing starts at the loosest level. If it stops before the end, an unexpected
            // character is left over: for "A]B" the unit "A" ends at ']', nPos is 1 and the
            // exception is thrown.
            ExpNode ndRoot = ParseSeq(sCutSetStr, ref nPos);
            if (nPos < sCutSetStr.Length)
                throw new FormatException("割集表达式在第" + nPos + "个字符处有多余的 '" + sCutSetStr[nPos] + "'：" + sCutSetStr);

            // The parsed tree plus one swapped copy for each place where a shared spare could
            // replace a main part outside its group; each tree is expanded separately.
            List<ExpNode> ltTrees = new List<ExpNode>();
            ltTrees.Add(ndRoot);
            ltTrees.AddRange(GetSharedSpareAlternatives(ndRoot));

            // Different trees can yield the same sequence. The set keeps only the first copy, and
            // the list keeps the order in which sequences were found.
            HashSet<string> hsSeen = new HashSet<string>();
            foreach (ExpNode ndTree in ltTrees)
            {
                foreach (string sSeq in GetSeqListOfTree(ndTree))
                {
                    if (hsSeen.Add(sSeq))
                        ltRet.Add(sSeq);
                }
            }
            return ltRet;
        }

        /// <summary>
        /// 一个割序列（GetMinSeqCutSetListFromBinTree 的一项）中的事件名称列表（按发生先后），
        /// 去掉共享备件的 '@'、'$' 标记（事件名不能含这两个字符）；仍为代码的事件按代码表换成名称。
        /// </summary>
        public List<string> GetEventListFromOneCutStr(string sOneCutStr)
        {
            List<string> ltRet = new List<string>();
            if (sOneCutStr == null)
                return ltRet;
            // Reverses GetSeqStr's joining: "A<S@" gives "A" and "S". Empty pieces from doubled or
            // leading '<' are skipped.
            foreach (string sItem in sOneCutStr.Split('<'))
            {
                string sName = sItem.Trim();
                if (sName.Length == 0)
                    continue;
                // Only a single trailing marker character is removed, which matches what GetSeqStr
                // appends.
                char cLast = sName[sName.Length - 1];
                if (cLast == '@' || cLast == '$')
                    sName = sName.Substring(0, sName.Length - 1);
                ltRet.Add(GetEventName(sName));
            }
            return ltRet;
        }

        #region 表达式树

        /// <summary>
        /// A leaf has sName set and no sons, while an inner node has sName null. A node with bSeq
        /// false is an AND of its sons, a node with bSeq true orders them, and bSpareGroup is set
        /// only on an ordered node that came from braces.
        /// </summary>
        private class ExpNode
        {
            public string sName;                     //叶子：事件名称
            public bool bSeq;                        //true：子节点有先后（'<'），false：与（';'）
            public bool bSpareGroup;                 //"{ }" 备件门组
            public List<ExpNode> ltSons = new List<ExpNode>();

            /// <summary>
            /// Deep copy that swaps two leaf names throughout the tree: Clone("M1","M2") turns
            /// "{M1&lt;S};M2" into "{M2&lt;S};M1". Inner nodes keep their null name because the
            /// swap names are leaf names.
            /// </summary>
            public ExpNode Clone(string sSwap1, string sSwap2)
            {
                ExpNode nd = new ExpNode();
                nd.sName = sName == sSwap1 ? sSwap2 : (sName == sSwap2 ? sSwap1 : sName);
                nd.bSeq = bSeq;
                nd.bSpareGroup = bSpareGroup;
                foreach (ExpNode ndSon in ltSons)
                    nd.ltSons.Add(ndSon.Clone(sSwap1, sSwap2));
                return nd;
            }
        }

        /// <summary>
        /// Looks up the code given; the value is converted to a string in case the table holds
        /// non-string values.
        /// </summary>
        private string GetEventName(string sCode)
        {
            if (m_htEventCodeNameTable.ContainsKey(sCode))
                return Convert.ToString(m_htEventCodeNameTable[sCode]);
            //表中没有的代码就是事件名称本身
            return sCode;
        }

        // seq := and ('<' and)*
        private ExpNode ParseSeq(string s, ref int nPos)
        {
            // '<' binds loosest, so "A;B<C" parses as (A;B) followed by C. A lone part is returned
            // as it is, so a one-son ordered node is never built.
            ExpNode ndFirst = ParseAnd(s, ref nPos);
            if (nPos >= s.Length || s[nPos] != '<')
                return ndFirst;
            ExpNode nd = new ExpNode();
            nd.bSeq = true;
            nd.ltSons.Add(ndFirst);
            while (nPos < s.Length && s[nPos] == '<')
            {
                nPos++;
                nd.ltSons.Add(ParseAnd(s, ref nPos));
            }
            return nd;
        }

        // and := unit (';' unit)*
        private ExpNode ParseAnd(string s, ref int nPos)
        {
            // ';' binds tighter than '<' but looser than a bracketed unit, so "[A<B];C" is an AND
            // of an ordered pair and C.
            ExpNode ndFirst = ParseUnit(s, ref nPos);
            if (nPos >= s.Length || s[nPos] != ';')
                return ndFirst;
            ExpNode nd = new ExpNode();
            nd.ltSons.Add(ndFirst);
            while (nPos < s.Length && s[nPos] == ';')
            {
                nPos++;
                nd.ltSons.Add(ParseUnit(s, ref nPos));
            }
            return nd;
        }

        // unit := '[' seq ']' | '{' seq '}' | '(' code ')' | code
        private ExpNode ParseUnit(string s, ref int nPos)
        {
            SkipBlank(s, ref nPos);
            if (nPos >= s.Length)
                throw new FormatException("割集表达式不完整：" + s);
            char c = s[nPos];
            ExpNode nd;
            // The bracket content is a full sequence, so brackets can hold both ';' and '<' and
            // can nest.
            if (c == '[' || c == '{')
            {
                char cClose = c == '[' ? ']' : '}';
                nPos++;
                nd = ParseSeq(s, ref nPos);
                if (nPos >= s.Length || s[nPos] != cClose)
                    throw new FormatException("割集表达式缺少 '" + cClose + "'：" + s);
                nPos++;
                // Braces mark a spare group only when their content is ordered. "{A;B}" stays a
                // plain AND node and "{A}" is just the leaf A.
                if (c == '{' && nd.bSeq)
                    nd.bSpareGroup = true;
            }
            else if (c == '(')
            {
                //状态为 1 的事件仍以其名称进入割序列，调用者按状态换算它的数据
                nPos++;
                // Recursing through ParseUnit allows any unit inside the parentheses, brackets
                // included, and the wrapped node is returned without a marker.
                nd = ParseUnit(s, ref nPos);
                if (nPos >= s.Length || s[nPos] != ')')
                    throw new FormatException("割集表达式缺少 ')'：" + s);
                nPos++;
            }
            else
            {
                int nStart = nPos;
                // A code runs up to the next operator or bracket. Inner spaces are kept and only
                // the ends are trimmed, so "A B" is one code.
                while (nPos < s.Length && "<;[]{}()".IndexOf(s[nPos]) < 0)
                    nPos++;
                string sCode = s.Substring(nStart, nPos - nStart).Trim();
                if (sCode.Length == 0)
                    throw new FormatException("割集表达式在第" + nStart + "个字符处缺少事件：" + s);
                nd = new ExpNode();
                nd.sName = GetEventName(sCode);
            }
            // Trailing blanks are skipped so that the callers' checks for ';', '<' or a closing
            // bracket see the next real character.
            SkipBlank(s, ref nPos);
            return nd;
        }

        private static void SkipBlank(string s, ref int nPos)
        {
            while (nPos < s.Length && char.IsWhiteSpace(s[nPos]))
                nPos++;
        }

        #endregion

        #region 割序列展开

        /// <summary>
        /// 共享备件在割集中只记在一个备件门组里（同名事件不重复进割集）。它同样可以顶替
        /// 不在备件门组里的另一个主件，所以把组中的主件与那个主件对换，得到另一种展开。
        /// </summary>
        private List<ExpNode> GetSharedSpareAlternatives(ExpNode ndRoot)
        {
            List<ExpNode> ltRet = new List<ExpNode>();
            Dictionary<string, List<string>> dicShared = GetSharedSpareMainParts();
            if (dicShared.Count == 0)
                return ltRet;

            List<ExpNode> ltGroups = new List<ExpNode>();
            HashSet<string> hsFreeLeaves = new HashSet<string>();
            // Free leaves are events that appear at least once outside every spare group. Only
            // these can be the other main part in a swap.
            CollectSpareGroupsAndFreeLeaves(ndRoot, false, ltGroups, hsFreeLeaves);
            foreach (ExpNode ndGroup in ltGroups)
            {
                // The first son of a group is its main part, and only a leaf main part can be
                // swapped.
                ExpNode ndMain = ndGroup.ltSons[0];
                if (ndMain.sName == null)
                    continue;
                for (int i = 1; i < ndGroup.ltSons.Count; i++)
                {
                    string sSpare = ndGroup.ltSons[i].sName;
                    // Example: the pairs "S;M1" and "S;M2" with the tree "{M1<S};M2". S shares M1
                    // and M2 is free, so one clone, "{M2<S};M1", is added.
                    if (sSpare == null || !dicShared.ContainsKey(sSpare) || !dicShared[sSpare].Contains(ndMain.sName))
                        continue;
                    foreach (string sOtherMain in dicShared[sSpare])
                    {
                        if (sOtherMain != ndMain.sName && hsFreeLeaves.Contains(sOtherMain))
                            ltRet.Add(ndRoot.Clone(ndMain.sName, sOtherMain));
                    }
                }
            }
            return ltRet;
        }

        private static void CollectSpareGroupsAndFreeLeaves(ExpNode nd, bool bInSpareGroup, List<ExpNode> ltGroups, HashSet<string> hsFreeLeaves)
        {
            if (nd.sName != null)
            {
                if (!bInSpareGroup)
                    hsFreeLeaves.Add(nd.sName);
                return;
            }
            if (nd.bSpareGroup)
                ltGroups.Add(nd);
            // Once inside a spare group the flag stays on for the whole subtree, so nested leaves
            // are never counted as free.
            foreach (ExpNode ndSon in nd.ltSons)
                CollectSpareGroupsAndFreeLeaves(ndSon, bInSpareGroup || nd.bSpareGroup, ltGroups, hsFreeLeaves);
        }

        //备件名 -> 主件名列表（按 m_ltConvertedSparePartList 的顺序）
        private Dictionary<string, List<string>> GetSharedSpareMainParts()
        {
            Dictionary<string, List<string>> dicRet = new Dictionary<string, List<string>>();
            if (m_ltConvertedSparePartList == null)
                return dicRet;
            foreach (string sPair in m_ltConvertedSparePartList)
            {
                // Entries with no ';', or with nothing before it, are skipped. The main part is
                // everything after the first ';'. Repeated pairs are kept once, so the first main
                // listed for a spare stays at index 0.
                int nSep = sPair == null ? -1 : sPair.IndexOf(';');
                if (nSep <= 0)
                    continue;
                string sSpare = sPair.Substring(0, nSep);
                string sMain = sPair.Substring(nSep + 1);
                if (!dicRet.ContainsKey(sSpare))
                    dicRet.Add(sSpare, new List<string>());
                if (!dicRet[sSpare].Contains(sMain))
                    dicRet[sSpare].Add(sMain);
            }
            return dicRet;
        }

        //一棵表达式树的全部割序列（按事件在表达式中首次出现的顺序逐位试排）
        private List<string> GetSeqListOfTree(ExpNode ndRoot)
        {
            // Events are numbered by first appearance, and PlaceNext tries them in that order at
            // each step, so the output order follows the expression.
            List<string> ltEvents = new List<string>();
            CollectEvents(ndRoot, ltEvents);

            //每个有先后的节点：各子节点包含的事件序号
            List<List<int[]>> ltSeqNodes = new List<List<int[]>>();
            // Each entry holds, for one ordered node, the event numbers inside each of its sons,
            // in order.
            CollectSeqNodes(ndRoot, ltEvents, ltSeqNodes);

            Dictionary<string, List<string>> dicShared = GetSharedSpareMainParts();
            List<string> ltRet = new List<string>();
            int nCount = ltEvents.Count;
            // anOrder maps each step to the event placed there. anPos maps each event to its step,
            // with -1 meaning not yet placed.
            int[] anOrder = new int[nCount];
            int[] anPos = new int[nCount];
            for (int i = 0; i < nCount; i++)
                anPos[i] = -1;
            // Depth-first backtracking: with n events and no constraints it yields all n! orders,
            // and each constraint only removes branches.
            PlaceNext(0, anOrder, anPos, ltEvents, ltSeqNodes, dicShared, ltRet);
            return ltRet;
        }

        private void PlaceNext(int nStep, int[] anOrder, int[] anPos, List<string> ltEvents,
                               List<List<int[]>> ltSeqNodes, Dictionary<string, List<string>> dicShared, List<string> ltRet)
        {
            int nCount = ltEvents.Count;
            // Every event is placed at this point, and the order already passed each check along
            // the way, so it is emitted.
            if (nStep == nCount)
            {
                ltRet.Add(GetSeqStr(anOrder, anPos, ltEvents, dicShared));
                return;
            }
            for (int e = 0; e < nCount; e++)
            {
                if (anPos[e] >= 0)
                    continue;
                anOrder[nStep] = e;
                anPos[e] = nStep;
                // Branches that already break a constraint are cut off here, before deeper steps
                // are tried.
                if (!IfBreakOrder(anPos, ltSeqNodes))
                    PlaceNext(nStep + 1, anOrder, anPos, ltEvents, ltSeqNodes, dicShared, ltRet);
                // Undoing the placement lets the next candidate use this step. anOrder needs no
                // reset because it is overwritten.
                anPos[e] = -1;
            }
        }

        //已排好的部分是否已违反某个先后约束：后一部分已发生完，而前一部分尚未发生完或不早于它
        private static bool IfBreakOrder(int[] anPos, List<List<int[]>> ltSeqNodes)
        {
            // Only neighbouring sons are compared; "A<B<C" chains A before B before C, so order is
            // transitive. If a later part is complete while an earlier part is not, the earlier
            // part can only finish at a later step, so the branch is cut at once.
            foreach (List<int[]> ltSons in ltSeqNodes)
            {
                for (int i = 0; i + 1 < ltSons.Count; i++)
                {
                    int nNextDone = GetDoneStep(ltSons[i + 1], anPos);
                    if (nNextDone < 0)
                        continue;
                    int nPrevDone = GetDoneStep(ltSons[i], anPos);
                    if (nPrevDone < 0 || nPrevDone >= nNextDone)
                        return true;
                }
            }
            return false;
        }

        //一部分的发生步（其事件中最后排入的位置），尚未发生完时为 -1
        private static int GetDoneStep(int[] anEvents, int[] anPos)
        {
            // A part's time is the step of its last event, so in "[A;B]<C" both A and B must come
            // before C.
            int nDone = -1;
            foreach (int e in anEvents)
            {
                if (anPos[e] < 0)
                    return -1;
                if (anPos[e] > nDone)
                    nDone = anPos[e];
            }
            return nDone;
        }

        private static string GetSeqStr(int[] anOrder, int[] anPos, List<string> ltEvents, Dictionary<string, List<string>> dicShared)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < anOrder.Length; i++)
            {
                string sName = ltEvents[anOrder[i]];
                if (i > 0)
                    sb.Append('<');
                sb.Append(sName);
                // Only events listed as shared spares get a marker.
                if (dicShared.ContainsKey(sName))
                {
                    //顶替在它之前最先发生的主件
                    List<string> ltMains = dicShared[sName];
                    // Starting the search from i admits only mains placed before the spare, and
                    // the strict '<' picks the earliest one. With mains [M1, M2], the order
                    // M2<M1<S gives "S$" and the order M1<S<M2 gives "S@".
                    int nFirstStep = i;
                    int nMainIndex = -1;
                    for (int m = 0; m < ltMains.Count; m++)
                    {
                        // Mains that do not appear in this cut set give -1 and are skipped.
                        int e = ltEvents.IndexOf(ltMains[m]);
                        if (e >= 0 && anPos[e] < nFirstStep)
                        {
                            nFirstStep = anPos[e];
                            nMainIndex = m;
                        }
                    }
                    if (nMainIndex == 0)
                        sb.Append('@');
                    else if (nMainIndex > 0)
                        sb.Append('$');
                }
            }
            return sb.ToString();
        }

        private static void CollectEvents(ExpNode nd, List<string> ltEvents)
        {
            if (nd.sName != null)
            {
                // An event named more than once in the expression is counted once, at its first
                // position.
                if (!ltEvents.Contains(nd.sName))
                    ltEvents.Add(nd.sName);
                return;
            }
            foreach (ExpNode ndSon in nd.ltSons)
                CollectEvents(ndSon, ltEvents);
        }

        private static void CollectSeqNodes(ExpNode nd, List<string> ltEvents, List<List<int[]>> ltSeqNodes)
        {
            if (nd.sName != null)
                return;
            // Spare groups add no order among their members, but the loop below still visits them,
            // so ordered nodes nested inside a group count. IndexOf always succeeds because
            // ltEvents came from the same whole tree.
            if (nd.bSeq && !nd.bSpareGroup)
            {
                List<int[]> ltSons = new List<int[]>();
                foreach (ExpNode ndSon in nd.ltSons)
                {
                    List<string> ltSonEvents = new List<string>();
                    CollectEvents(ndSon, ltSonEvents);
                    int[] anEvents = new int[ltSonEvents.Count];
                    for (int i = 0; i < anEvents.Length; i++)
                        anEvents[i] = ltEvents.IndexOf(ltSonEvents[i]);
                    ltSons.Add(anEvents);
                }
                ltSeqNodes.Add(ltSons);
            }
            foreach (ExpNode ndSon in nd.ltSons)
                CollectSeqNodes(ndSon, ltEvents, ltSeqNodes);
        }

        #endregion
    }
}
