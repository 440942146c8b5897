using System;
using System.Collections.Generic;
using System.IO;
using pledit;
using pledit.CaseForm;

namespace ExpEditorExample
{
    /// <summary>
    /// The caller's part for the expression editor: fill it, show it, read it back.
    /// Argument "judge" opens a judge expression set instead of a process one.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            ExpMainform editor = new ExpMainform();
            editor.m_ntCurrNodeType = args.Length > 0 && args[0] == "judge" ? Constants.NodeTag.JUDGE : Constants.NodeTag.PROCESS;
            // The editor deletes every expression file in this folder when it closes, so it gets a
            // folder of its own.
            editor.m_sPrjFolder = Path.Combine(Path.GetTempPath(), "ExpEditorExample-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(editor.m_sPrjFolder);

            // Two variables: a is a whole number, b a structure whose members the operand dialog
            // offers through its member picker. Structure types are read from ProjectInfo.
            YtVariantData lo = new YtVariantData { sName = "lo", sType = Constants.YT_STR_BASE_TYPE_INT };
            YtVariantData hi = new YtVariantData { sName = "hi", sType = Constants.YT_STR_BASE_TYPE_INT };
            ProjectInfo.Instance.m_lSelfDefTypeList.Add(new YtDataTypeData { sName = "区间", nStyle = (int)Constants.YtDataTypeStyle.YT_STRUCT, ltMemberList = new List<YtVariantData> { lo, hi } });
            YtVariantData a = new YtVariantData { sName = "a", sType = Constants.YT_STR_BASE_TYPE_INT, sDefaultVal = "0", sNote = "计数" };
            YtVariantData b = new YtVariantData { sName = "b", sType = "区间", sNote = "范围" };
            editor.m_htWholeVarList.Add(a.sName, a);
            editor.m_htWholeVarList.Add(b.sName, b);

            YtVariantData x = new YtVariantData { sName = "x", sType = Constants.YT_STR_BASE_TYPE_INT };
            Yt_Fun_Data fun = new Yt_Fun_Data
            {
                sName = "Twice", sNote = "返回 x 的两倍", ltInDataList = new List<YtVariantData> { x },
                sRetTypeStr = Constants.YT_STR_BASE_TYPE_INT,
                vdOutData = new YtVariantData { sName = "ret", sType = Constants.YT_STR_BASE_TYPE_INT },
            };
            editor.m_htFunList.Add(fun.sName, fun);

            // One expression in the editor's own XML form: a = b.hi for a process set, a > b.hi for a judge set.
            string op = editor.m_ntCurrNodeType == Constants.NodeTag.JUDGE
                ? "<Operator Name=\"" + Constants.YT_BIGGER_OPERATOR_STR + "\" Note=\"\" EnumIndex=\"" + (int)Constants.YtFuHaoType.YT_BIGGER_OPERATOR + "\">"
                : "<Operator Name=\"" + Constants.YT_ASSIGN_OPERATOR_STR + "\" Note=\"\" EnumIndex=\"" + (int)Constants.YtFuHaoType.YT_ASSIGN_OPERATOR + "\">";
            editor.m_ltExpDataList.Add(new YtExpressionData
            {
                sName = "表达式1",
                sMidFixStr = "<ExpStr Name=\"表达式1\">" + op + "<Operant Name=\"a\" Note=\"\" Style=\"0\" /><Operant Name=\"b.hi\" Note=\"\" Style=\"0\" /></Operator></ExpStr>",
            });

            editor.ShowDialog();

            Console.WriteLine("m_bConfirm: " + editor.m_bConfirm);
            foreach (YtExpressionData exp in editor.m_ltExpDataList)
            {
                Console.WriteLine("[" + exp.nIndex + "] " + exp.sName + ":");
                Console.WriteLine(exp.sMidFixStr);
            }
            Directory.Delete(editor.m_sPrjFolder, true);
        }
    }
}
