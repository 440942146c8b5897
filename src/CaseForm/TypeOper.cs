/*
 * Static helpers that answer type questions against the project's self-defined types, which are
 * held by ProjectInfo.Instance. They report whether a name is an enum (style 1), the display
 * string for an operand kind, and the target type spelling for a base or self-defined type name.
 * They also tell whether an operator takes one operand, and give a member's position and data type
 * within a self-defined type. Each call reads the shared list m_lSelfDefTypeList or the hashtable
 * m_htSelDefTypeMapList afresh and compares names with ==, so case matters. Unknown names yield
 * false, "" or -1.
 */
using System;
using System.Collections.Generic;
using pledit;
using System.Collections;
using pledit.CaseForm;

namespace pledit.CaseForm
{
    class TypeOper
    {
        ///判断类型是否为枚举类型
        public static bool IfEnumType(string sType)
        {
            // Stays false when no type has this name or when the matching type's nStyle is not 1.
            // The break stops at the first match, so a later entry with the same name is never
            // checked.
            bool bRet = false;
            List<YtDataTypeData> ltSelfDefDataTypeList = ProjectInfo.Instance.m_lSelfDefTypeList;
            foreach (YtDataTypeData dataTypeData in ltSelfDefDataTypeList)
            {
                if (dataTypeData.sName == sType)
                {
                    if (dataTypeData.nStyle == 1)
                    {
                        bRet = true;
                    }
                    break;
                }
            }
            return bRet;
        }

        ///根据操作数类型索引获取操作数类型字符串
        public static string GetOperantStyleNameByStyleIndex(Constants.YtOperantType otStyle)
        {
            // Enum values not listed below fall to the default case and return the empty string.
            string sRet = "";
            switch (otStyle)
            {
                case Constants.YtOperantType.YT_VAR_OPERANT:
                    {
                        sRet = Constants.YT_STR_VAR_OPERANT;
                        break;
                    }
                case Constants.YtOperantType.YT_INT_CONST_OPERANT:
                    {
                        sRet = Constants.YT_STR_INT_CONST_OPERANT;
                        break;
                    }
                case Constants.YtOperantType.YT_FLOAT_CONST_OPERANT:
                    {
                        sRet = Constants.YT_STR_FLOAT_CONST_OPERANT;
                        break;
                    }
                case Constants.YtOperantType.YT_CHAR_CONST_OPERANT:
                    {
                        sRet = Constants.YT_STR_CHAR_CONST_OPERANT;
                        break;
                    }
                case Constants.YtOperantType.YT_CONST_STR_OPERANT:
                    {
                        sRet = Constants.YT_STR_CONST_STR_OPERANT;
                        break;
                    }
                case Constants.YtOperantType.YT_CONST_ENUM_OPERANT:
                    {
                        sRet = Constants.YT_STR_CONST_ENUM_OPERANT;
                        break;
                    }
                case Constants.YtOperantType.YT_CONST_BOOL_OPERANT:
                    {
                        sRet = Constants.YT_STR_CONST_BOOL_OPERANT;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
            return sRet;
        }

        ///根据类型名得到对应的类型代码
        public static string GetTypeCodeByTypeName(string sType)
        {
            string sRet = "";
            // Base type names map to fixed C spellings. For example, the logic type becomes
            // "unsigned short int" and the string type becomes "char *". Equals is called on
            // sType, so a null argument throws.
            if (sType.Equals(Constants.YT_STR_BASE_TYPE_INT))
            {
                sRet = "int";
            }
            else if (sType.Equals(Constants.YT_STR_BASE_TYPE_FLOAT))
            {
                sRet = "double";
            }
            else if (sType.Equals(Constants.YT_STR_BASE_TYPE_CHAR))
            {
                sRet = "char";
            }
            else if (sType.Equals(Constants.YT_STR_BASE_TYPE_LOGIC))
            {
                sRet = "unsigned short int";
            }
            else if (sType.Equals(Constants.YT_STR_BASE_TYPE_STRING))
            {
                sRet = "char *";
            }
            else
            {
                // Any other name is looked up in the self-defined type map. If the key is absent,
                // the result stays "".
                Hashtable htSelDef = ProjectInfo.Instance.m_htSelDefTypeMapList;
                if (htSelDef.ContainsKey(sType))
                {
                    sRet = (string)htSelDef[sType];
                }
            }
            return sRet;
        }

        ///判断是否为单目运算符
        public static bool IfSingleOperantOperator(Constants.YtFuHaoType emFuHaoType)
        {
            bool bRet = false;
            // Only these two operator kinds count as single-operand; every other kind returns
            // false.
            if ( emFuHaoType == Constants.YtFuHaoType.YT_CONTRA_OPERATOR || emFuHaoType == Constants.YtFuHaoType.YT_BIT_CONTRA_OPERATOR)
            {
                bRet = true;
            }
            return bRet;
        }

        ///得到在特定自定义类型中特定成员的索引
        public static int GetMemberIndexForSpecSelfDefType(string sBaseTypeName, string sMemberName, ref int nStyle)
        {
            //时刻注意字符串的大小写
            int nRetIndex = -1;
            Hashtable selfDefMapList = ProjectInfo.Instance.m_htSelDefTypeMapList;
            int nIndex = -1;

            List<YtDataTypeData> ltSelfDefTypeList = ProjectInfo.Instance.m_lSelfDefTypeList;
            bool bFind = false;
            foreach (YtDataTypeData dataTypeData in ltSelfDefTypeList)
            {
                string sListBaseTypeName = dataTypeData.sName;
                if (sListBaseTypeName == sBaseTypeName)
                {
                    // nStyle is written whenever the type name matches, even if the member is not
                    // found. It is left unchanged when no type matches.
                    nStyle = dataTypeData.nStyle;
                    List<YtVariantData> ltPropList = dataTypeData.ltMemberList;
                    // The position is zero-based. For members a, b, c and sMemberName "b", the
                    // loop breaks with nIndex at 1.
                    nIndex = 0;
                    foreach (YtVariantData variantData in ltPropList)
                    {
                        if (variantData.sName == sMemberName)
                        {
                            bFind = true;
                            break;
                        }
                        nIndex++;
                    }
                }
            }
            // Returns -1 when no type matched or the member was not found in it.
            if (bFind)
            {
                nRetIndex = nIndex;
            }
            return nRetIndex;
        }

        ///得到在特定自定义类型中特定成员的数据类型
        public static string GetMemberDataTypeForSpecSelfDefType(string sBaseTypeName, string sMemberName)
        {
            string sRet = "";
            Hashtable selfDefMapList = ProjectInfo.Instance.m_htSelDefTypeMapList;
            int nIndex;
            List<YtDataTypeData> ltSelfDefTypeList = ProjectInfo.Instance.m_lSelfDefTypeList;
            foreach (YtDataTypeData dataTypeData in ltSelfDefTypeList)
            {
                string sListBaseTypeName = dataTypeData.sName;
                if (sListBaseTypeName == sBaseTypeName)
                {
                    // Here nIndex holds the type's style, not a position.
                    nIndex = dataTypeData.nStyle;
                    List<YtVariantData> ltPropList = dataTypeData.ltMemberList;
                    foreach (YtVariantData variantData in ltPropList)
                    {
                        if (variantData.sName == sMemberName)
                        {
                            // For a style 0 type, the member's declared type is returned. For any
                            // other style, such as enum style 1, the type's own name is returned
                            // instead.
                            if (nIndex == 0)
                            {
                                sRet = variantData.sType;
                            }
                            else
                            {
                                sRet = sListBaseTypeName;
                            }
                            break;
                        }
                    }
                }
            }
            // Stays "" when the type or the member is not found.
            return sRet;
        }
    }
}
