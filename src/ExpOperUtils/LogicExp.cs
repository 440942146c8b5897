// Stand-in for the program's logic-expression evaluator (LogicExp), which no file or package
// holds. Written from its callers: StructImpoCompProcForm.ComputeImpoRate and
// QuantAnlyProcessForm.ComputeImpoRate.
using System;
using System.Collections.Generic;

namespace pledit.ExpOperUtils
{
    /// <summary>
    /// 求逻辑表达式的真值表。表达式由 GetSimpleLogicExpFromCutSet 生成，如 "(C0&amp;C1)|(C2&amp;!C3)"：
    /// '|' 或，'&amp;' 与，'!' 非，括号分组，"()" 为真。
    /// </summary>
    public class LogicExp
    {
        /// <summary>
        /// 表达式中的操作数名（可重复，不带 '!'）。去重后按首次出现的顺序，第 j 个操作数是真值表的第 j 列。
        /// </summary>
        public List<string> m_stlSimpOperandNameList = new List<string>();

        /// <summary>逻辑表达式。</summary>
        public string m_sExp = "";

        /// <summary>条件（列）数，真值表有 2^m_nConCount 行。</summary>
        public int m_nConCount;

        /// <summary>表达式的来源，1 为由割集生成；求值方法与来源无关。</summary>
        public int m_nSrcType;

        // 逆波兰式中的运算符（操作数为列号，取非负值）
        private const int OP_NOT = -1;
        private const int OP_AND = -2;
        private const int OP_OR = -3;
        private const int OP_TRUE = -4;

        /// <summary>
        /// 把每一行的表达式值（1 真，0 假）写入 anValue。第 k 行第 j 列的取值是 k 的第 (m_nConCount-1-j) 位，
        /// 即第一列为最高位，与调用者的 GetAllConditionCombin 行序（FF…F、FF…T、…、TT…T）一致。
        /// 例：三中取二 "(C0&amp;C1)|(C0&amp;C2)|(C1&amp;C2)" 给出 0,0,0,1,0,1,1,1。
        /// </summary>
        public void GetTruthTable(int[] anValue)
        {
            // Columns are numbered from the operand list first, in first-appearance order, so
            // column j matches the caller's list even when the expression names operands in a
            // different order. Names found only in the expression get the next free numbers.
            Dictionary<string, int> dicColumn = new Dictionary<string, int>();
            if (m_stlSimpOperandNameList != null)
            {
                foreach (string sName in m_stlSimpOperandNameList)
                {
                    if (!dicColumn.ContainsKey(sName))
                        dicColumn.Add(sName, dicColumn.Count);
                }
            }

            List<int> ltRpn = new List<int>();
            string sExp = m_sExp == null ? "" : m_sExp;
            int nPos = 0;
            SkipBlank(sExp, ref nPos);
            // A null or blank expression parses to nothing, and every row then gets 0 instead of
            // an error.
            bool bEmpty = nPos >= sExp.Length;
            if (!bEmpty)
            {
                ParseOr(sExp, ref nPos, dicColumn, ltRpn);
                // After a full parse, any leftover character is rejected. An unmatched ')' is one
                // example.
                if (nPos < sExp.Length)
                    throw new FormatException("逻辑表达式在第" + nPos + "个字符处有多余的 '" + sExp[nPos] + "'：" + sExp);
            }

            // Rows are limited by the array length. With m_nConCount 3 and an array of 8 or more,
            // rows 0..7 are written and the rest are left as they were. A shorter array is filled
            // only partly.
            int nRows = Math.Min(anValue.Length, (int)Math.Pow(2, m_nConCount));
            // Each RPN item pushes at most one value, so ltRpn.Count slots are enough. The extra
            // slot keeps index 0 valid when the list is empty.
            bool[] abStack = new bool[ltRpn.Count + 1];
            for (int k = 0; k < nRows; k++)
            {
                if (bEmpty)
                {
                    //没有割集，顶事件不发生
                    anValue[k] = 0;
                    continue;
                }
                int nTop = 0;
                foreach (int nItem in ltRpn)
                {
                    switch (nItem)
                    {
                        case OP_NOT:
                            abStack[nTop - 1] = !abStack[nTop - 1];
                            break;
                        case OP_AND:
                            // Binary operators pop the right operand and combine it into the left
                            // one in place.
                            nTop--;
                            abStack[nTop - 1] = abStack[nTop - 1] && abStack[nTop];
                            break;
                        case OP_OR:
                            nTop--;
                            abStack[nTop - 1] = abStack[nTop - 1] || abStack[nTop];
                            break;
                        case OP_TRUE:
                            abStack[nTop++] = true;
                            break;
                        default:
                            // Row k sets column j from bit (m_nConCount-1-j). Example: m_nConCount
                            // 3, row 5 (binary 101) gives C0 true, C1 false, C2 true.
                            abStack[nTop++] = ((k >> (m_nConCount - 1 - nItem)) & 1) == 1;
                            break;
                    }
                }
                // For a well-formed expression exactly one value is left, at the bottom of the
                // stack.
                anValue[k] = abStack[0] ? 1 : 0;
            }
        }

        // or := and ('|' and)*
        private void ParseOr(string s, ref int nPos, Dictionary<string, int> dicColumn, List<int> ltRpn)
        {
            // ParseOr calls ParseAnd, so '&' binds tighter than '|'. Both are left-associative:
            // the operator is emitted after its right operand.
            ParseAnd(s, ref nPos, dicColumn, ltRpn);
            while (nPos < s.Length && s[nPos] == '|')
            {
                nPos++;
                ParseAnd(s, ref nPos, dicColumn, ltRpn);
                ltRpn.Add(OP_OR);
            }
        }

        // and := not ('&' not)*
        private void ParseAnd(string s, ref int nPos, Dictionary<string, int> dicColumn, List<int> ltRpn)
        {
            ParseNot(s, ref nPos, dicColumn, ltRpn);
            while (nPos < s.Length && s[nPos] == '&')
            {
                nPos++;
                ParseNot(s, ref nPos, dicColumn, ltRpn);
                ltRpn.Add(OP_AND);
            }
        }

        // not := '!' not | '(' or ')' | '(' ')' | operand
        private void ParseNot(string s, ref int nPos, Dictionary<string, int> dicColumn, List<int> ltRpn)
        {
            SkipBlank(s, ref nPos);
            if (nPos >= s.Length)
                throw new FormatException("逻辑表达式不完整：" + s);
            char c = s[nPos];
            if (c == '!')
            {
                nPos++;
                // The recursion lets '!' stack: "!!C0" emits two OP_NOT.
                ParseNot(s, ref nPos, dicColumn, ltRpn);
                ltRpn.Add(OP_NOT);
            }
            else if (c == '(')
            {
                nPos++;
                SkipBlank(s, ref nPos);
                // Blanks are skipped first, so "( )" is also an empty cut set and pushes true.
                if (nPos < s.Length && s[nPos] == ')')
                {
                    //空割集
                    ltRpn.Add(OP_TRUE);
                }
                else
                {
                    ParseOr(s, ref nPos, dicColumn, ltRpn);
                }
                if (nPos >= s.Length || s[nPos] != ')')
                    throw new FormatException("逻辑表达式缺少 ')'：" + s);
                nPos++;
            }
            else
            {
                int nStart = nPos;
                // An operand runs until the next operator or parenthesis. Inner spaces stay part
                // of the name; only the ends are trimmed.
                while (nPos < s.Length && "()&|!".IndexOf(s[nPos]) < 0)
                    nPos++;
                string sName = s.Substring(nStart, nPos - nStart).Trim();
                if (sName.Length == 0)
                    throw new FormatException("逻辑表达式在第" + nStart + "个字符处缺少操作数：" + s);
                if (!dicColumn.ContainsKey(sName))
                    dicColumn.Add(sName, dicColumn.Count);
                int nColumn = dicColumn[sName];
                // A name whose column is m_nConCount or more would read a bit outside the row
                // number, so it is refused.
                if (nColumn >= m_nConCount)
                    throw new ArgumentException("操作数 " + sName + " 超出条件数 " + m_nConCount);
                ltRpn.Add(nColumn);
            }
            // Trailing blanks are skipped so that the callers' checks for '|', '&' and ')' see the
            // next symbol.
            SkipBlank(s, ref nPos);
        }

        private static void SkipBlank(string s, ref int nPos)
        {
            while (nPos < s.Length && char.IsWhiteSpace(s[nPos]))
                nPos++;
        }
    }
}
