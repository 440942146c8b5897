/*
 * Static helpers that check text typed as a time point or as a simulation count, and that format
 * doubles for display. IfValidTimePoint and IfValidSimuCount both rely on IfAllDightStr and report
 * the result as a numeric code, where 0 means accepted, so the caller maps each code to its own
 * message. The two value formatters shorten a double's default text to eight characters but keep
 * any exponent, and GetValStr also turns a negative value into a fixed message text. No state is
 * kept between calls.
 */
using System;

namespace pledit.CommonUse
{
    internal class StrOper
    {
        /// <summary>
        /// True only when every character is an ASCII digit from '0' to '9', and any '.' gives
        /// false at once. An empty string yields true because the loop never runs, so callers must
        /// check the length first.
        /// </summary>
        public static bool IfAllDightStr(String sInfo)
        {
            bool ifAllDight = true;

            char cOneChar = '1';

            int iCon = sInfo.IndexOf('.');

            if (iCon >= 0)
            {
                ifAllDight = false;
            }
            else
            {
                int iStrLen = sInfo.Length;
                int i;

                for (i = 0; i < iStrLen; i++)
                {
                    cOneChar = sInfo[i];
                    if (cOneChar < '0' || cOneChar > '9')
                    {
                        ifAllDight = false;
                    }
                }
            }
            return ifAllDight;
        }

        public static bool IfValidDateTimeStr(String sInfo)
        {
            bool ifValid = false;
            DateTime dtm;

            // Parsing uses the current culture, so which texts pass depends on the machine's
            // settings. The parsed value itself is discarded.
            ifValid = DateTime.TryParse(sInfo, out dtm);

            return ifValid;
        }
        
        /// <summary>
        /// Returns 0 for an accepted non-negative decimal time and 1 for empty text. It returns 2
        /// for a leading '-', and 3 when the part before or after a single '.' is not all digits,
        /// so ".5" and "1.2.3" both give 3. It returns 4 for a redundant leading zero such as "007"
        /// or "0.", and 5 for a zero value such as "0" or "0.000" or for an integer of more than
        /// eight digits.
        /// </summary>
        public static int IfValidTimePoint(String sTimePointStr)
        {
            int iRlsVal = 0;

            char cOneChar;
            int iTpLen = sTimePointStr.Length;
            int i, iConPos;
            string sTmpPrefix = "";
            string sTmpPostfix = "";

            if (iTpLen == 0)
            {
                iRlsVal = 1;
            }
            else
            {
                cOneChar = sTimePointStr[0];
                if (cOneChar == '-')
                {
                    iRlsVal = 2;
                }
                else
                {
                    bool bIfValid = false;

                    iConPos = sTimePointStr.IndexOf('.');

                    // When the dot is at index 0 the whole text becomes the prefix, so
                    // IfAllDightStr rejects it because of the dot.
                    if (iConPos > 0)
                    {
                        sTmpPrefix = sTimePointStr.Substring(0, iConPos);
                        sTmpPostfix = sTimePointStr.Substring(iConPos + 1, iTpLen - iConPos - 1);
                    }
                    else
                    {
                        sTmpPrefix = sTimePointStr;
                    }

                    bIfValid = IfAllDightStr(sTmpPrefix);

                    if (bIfValid == true && sTmpPostfix != "")
                    {
                        bIfValid = IfAllDightStr(sTmpPostfix);
                    }

                    if (bIfValid == false)
                    {
                        iRlsVal = 3;
                    }
                }
            }

            // This second pass runs only on text already known to be digits with at most one dot,
            // and it reuses the sTmpPostfix set in the first pass.
            if (iRlsVal == 0)
            {
                iConPos = sTimePointStr.IndexOf('.');

                if (iConPos > 0)
                {
                    sTmpPrefix = sTimePointStr.Substring(0, iConPos);
                    cOneChar = sTmpPrefix[0];
                    if (cOneChar == '0')
                    {
                        if (sTmpPrefix.Length > 1)
                        {
                            iRlsVal = 4;
                        }
                        else
                        {
                            if (sTmpPostfix == "")
                            {
                                iRlsVal = 4;
                            }
                            else
                            {
                                int iTmpLen = sTmpPostfix.Length;

                                // The loop stops at the first non-zero digit, so i reaches iTmpLen
                                // only when the fraction is all zeros. For example, "0.000" gives
                                // 5 while "0.05" stays 0.
                                for (i = 0; i < iTmpLen; i++)
                                {
                                    if(sTmpPostfix[i] != '0')
                                    {
                                        break;
                                    }
                                }

                                if (i == iTmpLen)
                                {
                                    iRlsVal = 5;
                                }
                            }
                        }
                    }
                }
                else
                {
                    cOneChar = sTimePointStr[0];
                    if (cOneChar == '0')
                    {
                        if (iTpLen > 1)
                        {
                            iRlsVal = 4;
                        }
                        else
                        {
                            iRlsVal = 5;
                        }
                    }
                    else if (iTpLen > 8)
                    {
                        iRlsVal = 5;
                    }
                }
            }

            return iRlsVal;
        }

        /// <summary>
        /// Returns 0 for a count of one to eight digits with no leading zero, and 1 for empty text.
        /// It returns 2 for any non-digit, including '.', or for a leading zero such as "05". It
        /// returns 3 for exactly "0", and 4 for nine or more digits, which keeps every accepted
        /// value at or below 99999999.
        /// </summary>
        public static int IfValidSimuCount(String sCountStr)
        {
            int iRlsVal = 0;
            char cOneChar;

            int iCountLen = sCountStr.Length;

            if (iCountLen == 0)
            {
                iRlsVal = 1;
            }
            else
            {
                bool bIfValid = false;

                bIfValid = IfAllDightStr(sCountStr);

                if (bIfValid == false)
                {
                    iRlsVal = 2;
                }
                else
                {
                    cOneChar = sCountStr[0];
                    if (cOneChar == '0')
                    {
                        if (sCountStr.Length > 1)
                        {
                            iRlsVal = 2;
                        }
                        else
                        {
                            iRlsVal = 3;
                        }
                    }
                    else if (iCountLen >= 9)
                    {
                        iRlsVal = 4;
                    }
                }
            }
            return iRlsVal;
        }

        /// <summary>
        /// A negative value means no data was collected and becomes a fixed message. Otherwise the
        /// current-culture text is cut to eight characters with any exponent kept, so "3.14159265"
        /// becomes "3.141592" and "1.23456789012E-05", with E at index 13, becomes "1.234567E-05".
        /// Extra digits are dropped, not rounded.
        /// </summary>
        public static String GetValStr(double dVal)
        {
            String sRlsStr = "";

            if (dVal < 0)
            {
                sRlsStr = "没有获取数据，请增加仿真次数！";
            }
            else
            {
                sRlsStr = Convert.ToString(dVal);

                int iStrLen = sRlsStr.Length;

                if (iStrLen > 8)
                {
                    String sTail = "";
                    int iPos = sRlsStr.IndexOf('E');

                    if (iPos > 0)
                    {
                        sTail = sRlsStr.Substring(iPos, iStrLen - iPos);
                    }

                    // When the 'E' lies within the first eight characters, the whole mantissa
                    // already fits, so it is kept as is before the exponent tail is added back.
                    if (iPos > 8 || iPos < 0)
                    {
                        sRlsStr = sRlsStr.Substring(0, 8);
                    }
                    else
                    {
                        sRlsStr = sRlsStr.Substring(0, iPos);
                    }

                    sRlsStr += sTail;

                    sTail = "";
                }
            }

            return sRlsStr;
        }

        /// <summary>
        /// A value of a result table: a double as GetNormalizedValStr(double) shows it, anything
        /// else (such as a "no data" note) as its text.
        /// </summary>
        public static String GetNormalizedValStr(object oVal)
        {
            return oVal is double ? GetNormalizedValStr((double)oVal) : Convert.ToString(oVal);
        }

        public static String GetNormalizedValStr(double dVal)
        {
            // Uses the same truncation as GetValStr but has no negative check, so "-3.14159265"
            // becomes "-3.14159", with the sign using one of the eight characters.
            String sRlsStr = Convert.ToString(dVal);

            String sTail;
            int iPos;
            int iStrLen = sRlsStr.Length;

            if (iStrLen > 8)
            {
                sTail = "";
                iPos = sRlsStr.IndexOf('E');

                if (iPos > 0)
                {
                    sTail = sRlsStr.Substring(iPos, iStrLen - iPos);
                }

                if (iPos > 8 || iPos < 0)
                {
                    sRlsStr = sRlsStr.Substring(0, 8);
                }
                else
                {
                    sRlsStr = sRlsStr.Substring(0, iPos);
                }

                sRlsStr += sTail;

                sTail = "";
            }

            return sRlsStr;
        }

        /// <summary>
        /// Removes every leading '0', so "0012" gives "12" and an all-zero string such as "000"
        /// gives an empty string. Text with no leading zeros is returned unchanged.
        /// </summary>
        public static String GetStrWithoutZeroPrefix(String sOriStr)
        {
            String sRlsStr = sOriStr;

            int iOriStrLen = sOriStr.Length;

            int i;
            for (i = 0; i < iOriStrLen; i++)
            {
                if (sOriStr[i] != '0')
                {
                    break;
                }
            }

            if (i > 0)
            {
                sRlsStr = sOriStr.Substring(i, iOriStrLen - i);
            }

            return sRlsStr;

        }
		
    }
}
