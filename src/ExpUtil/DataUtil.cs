/*
 * Sorts expression-editor operator symbols into arithmetic, logic and bit groups, and checks how
 * integer, decimal and character constants are spelled. The checks scan characters only and never
 * parse, so range and overflow are not tested. IfValidIntegerStr builds on IfValidDecimal, and
 * GetPureCharStr strips the quotes that IfValidChar expects to be absent.
 */
using System;

namespace pledit.ExpUtil
{
    /// <summary>
    /// 表达式编辑器的数据判断：运算符分类与常量文本的合法性
    /// </summary>
    public static class DataUtil
    {
        /// <summary>
        /// 算术运算符：+ - * / %
        /// </summary>
        public static bool IfArithOperator(Constants.YtFuHaoType emType)
        {
            return emType == Constants.YtFuHaoType.YT_ADD_OPERATOR
                || emType == Constants.YtFuHaoType.YT_SUB_OPERATOR
                || emType == Constants.YtFuHaoType.YT_MUL_OPERATOR
                || emType == Constants.YtFuHaoType.YT_DIV_OPERATOR
                || emType == Constants.YtFuHaoType.YT_MOD_OPERATOR;
        }

        /// <summary>
        /// 逻辑运算符（操作数须为逻辑型）：逻辑与、逻辑或、逻辑非。比较运算符不在其内。
        /// </summary>
        public static bool IfLogicOperator(Constants.YtFuHaoType emType)
        {
            return emType == Constants.YtFuHaoType.YT_AND_OPERATOR
                || emType == Constants.YtFuHaoType.YT_OR_OPERATOR
                || emType == Constants.YtFuHaoType.YT_CONTRA_OPERATOR;
        }

        /// <summary>
        /// 位运算符（操作数须为整型）：位与、位或、按位取反
        /// </summary>
        public static bool IfBitOperator(Constants.YtFuHaoType emType)
        {
            return emType == Constants.YtFuHaoType.YT_BIT_AND_OPERATOR
                || emType == Constants.YtFuHaoType.YT_BIT_OR_OPERATOR
                || emType == Constants.YtFuHaoType.YT_BIT_CONTRA_OPERATOR;
        }

        /// <summary>
        /// 整数文本：可带一个正负号，其后至少一位数字，如 "12"、"-3"。只查写法，不查范围。
        /// </summary>
        public static bool IfValidIntegerStr(string sStr)
        {
            // An integer is a valid decimal without a point: "-3" passes, "3." fails on the point,
            // and "+" already fails in IfValidDecimal for having no digit.
            return IfValidDecimal(sStr) && sStr.IndexOf('.') < 0;
        }

        /// <summary>
        /// 小数文本：可带一个正负号，数字中至多一个小数点，且至少一位数字，如 "3.14"、"-0.5"、"2"。
        /// </summary>
        public static bool IfValidDecimal(string sStr)
        {
            if (string.IsNullOrEmpty(sStr))
            {
                return false;
            }
            int i = 0;
            // Only the first character may be a sign, so "--1" and "1-" fail in the loop's last
            // branch.
            if (sStr[0] == '+' || sStr[0] == '-')
            {
                i = 1;
            }
            int nDigits = 0;
            int nPoints = 0;
            for (; i < sStr.Length; i++)
            {
                char c = sStr[i];
                if (c >= '0' && c <= '9')
                {
                    nDigits++;
                }
                else if (c == '.')
                {
                    nPoints++;
                    if (nPoints > 1)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            // At least one digit is required, so ".", "-" and "+." are rejected, while "5." and
            // ".5" are both accepted.
            return nDigits > 0;
        }

        /// <summary>
        /// 字符常量的内容（不含引号）：一个字符（单引号、反斜杠除外），或一个转义序列如 \n、\t、\0、\\、\'。
        /// </summary>
        public static bool IfValidChar(string sStr)
        {
            if (string.IsNullOrEmpty(sStr))
            {
                return false;
            }
            if (sStr.Length == 1)
            {
                // A lone single quote or backslash is rejected because it can only appear escaped.
                return sStr[0] != '\'' && sStr[0] != '\\';
            }
            if (sStr.Length == 2 && sStr[0] == '\\')
            {
                // The second character must be in the escape list: "\n" and "\'" pass, while "\x"
                // fails. Longer forms such as "\012" fall through to false.
                return "abfnrtv0\\'\"?".IndexOf(sStr[1]) >= 0;
            }
            return false;
        }

        /// <summary>
        /// 去掉字符常量两边的单引号："'x'" 得 "x"；没有成对单引号时原样返回。
        /// </summary>
        public static string GetPureCharStr(string sCharStr)
        {
            // Both ends must be quotes and the length must be at least 2. A single "'" and null
            // come back unchanged, and "''" gives "".
            if (sCharStr != null && sCharStr.Length >= 2
                && sCharStr[0] == '\'' && sCharStr[sCharStr.Length - 1] == '\'')
            {
                return sCharStr.Substring(1, sCharStr.Length - 2);
            }
            return sCharStr;
        }
    }
}
