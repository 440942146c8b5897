/*
 * Exercises the expression editor form in UI tests by pressing its toolbar buttons and answering
 * the dialogs those buttons open. Each test builds an editor with two int variables a and b, a
 * one-parameter function Twice and one expression whose root operator is picked per test. The
 * editor shows in a fresh temporary project folder. The tests set the dialogs' private fields and
 * click their confirm buttons, then check the editor's expression list, confirm flag, visibility,
 * case-flow node count and the collected messages. Each test deletes its folder as its last step.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using pledit.CaseForm;
using Xunit;

namespace pledit.Tests
{
    public class ExpressionEditorTests
    {
        /// <summary>
        /// The caller's part, as the example does it: two variables, one function and one
        /// expression (the operator op with the single operand a), a folder of its own.
        /// </summary>
        private static ExpMainform ShowEditor(Constants.NodeTag type, Constants.YtFuHaoType op)
        {
            // The node type matters: with JUDGE the editor refuses an assignment operator, as the
            // last test checks, while PROCESS accepts one.
            ExpMainform editor = new ExpMainform { m_ntCurrNodeType = type };
            // A GUID-named folder under the temp path keeps each test's project apart from the
            // others.
            editor.m_sPrjFolder = Path.Combine(Path.GetTempPath(), "exped-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(editor.m_sPrjFolder);
            editor.m_htWholeVarList.Add("a", new YtVariantData { sName = "a", sType = Constants.YT_STR_BASE_TYPE_INT });
            editor.m_htWholeVarList.Add("b", new YtVariantData { sName = "b", sType = Constants.YT_STR_BASE_TYPE_INT });
            YtVariantData x = new YtVariantData { sName = "x", sType = Constants.YT_STR_BASE_TYPE_INT };
            editor.m_htFunList.Add("Twice", new Yt_Fun_Data { sName = "Twice", ltInDataList = new List<YtVariantData> { x }, sRetTypeStr = Constants.YT_STR_BASE_TYPE_INT });
            // The stored string roots the expression at the operator whose EnumIndex is the
            // integer value of op, with the single operand a at Style 0. The first test's
            // assertion shows Style 0 for a variable and Style 1 for a constant.
            editor.m_ltExpDataList.Add(new YtExpressionData
            {
                sName = "表达式1",
                sMidFixStr = "<ExpStr Name=\"表达式1\"><Operator Name=\"\" Note=\"\" EnumIndex=\"" + (int)op + "\"><Operant Name=\"a\" Note=\"\" Style=\"0\" /></Operator></ExpStr>",
            });
            // Pumping after Show lets the form finish loading, so the root operator is selected
            // before the first button click.
            editor.Show();
            Ui.Pump();
            return editor;
        }

        /// <summary>
        /// Finds the form's ToolStripButton by field name and clicks it. The pump then lets any
        /// dialog or refresh that the click starts run before the test goes on.
        /// </summary>
        private static void Click(ExpMainform editor, string button)
        {
            Ui.Field<ToolStripButton>(editor, button).PerformClick();
            Ui.Pump();
        }

        /// <summary>A left click on an explorer node, through the explorer's own handler.</summary>
        private static void ClickExplorer(TreeNode node)
        {
            // The click point is the centre of the node's bounds: X 20 and width 100 give x 70.
            // The explorer's mouse handler is called directly with this synthesized left click.
            Rectangle r = node.Bounds;
            Ui.Call(ExpProjectInfo.Instance.solutionExplorer, "solutionExplorerTreeView_MouseClick", node.TreeView,
                new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0));
        }

        /// <summary>
        /// Each item that starts with the given text is assigned as the selection in turn, so when
        /// several items match, the last one stays selected before confirm.
        /// </summary>
        private static void AnswerOperator(string shown)
        {
            Ui.Answer<OperatorForm>(f =>
            {
                ListBox list = Ui.Field<ListBox>(f, "lbOperatorList");
                foreach (object item in list.Items)
                    if (item.ToString().StartsWith(shown)) list.SelectedItem = item;
                Ui.Field<Button>(f, "btnConfirm").PerformClick();
            });
        }

        [Fact]
        public void BuildCopyPasteAndSaveAnExpression()
        {
            Ui.Run(() =>
            {
                ExpMainform editor = ShowEditor(Constants.NodeTag.PROCESS, Constants.YtFuHaoType.YT_ASSIGN_OPERATOR);
                // "=" is selected after loading: add "+" under it, then a, 2 and Twice(a) under "+".
                AnswerOperator("+");
                // The "+" answer set up above is used by this click, and "+" is added under the
                // selected "=". The OperantForm answer that follows is set before the click that
                // opens it, and the same order holds for every dialog below.
                Click(editor, "toolStripButtonAddEvent");
                Ui.Answer<OperantForm>(f =>
                {
                    Ui.Field<ComboBox>(f, "cbVarList").SelectedItem = "a";
                    Ui.Field<Button>(f, "btnConfirm").PerformClick();
                });
                Click(editor, "toolStripButtonAddOperant");
                Ui.Answer<OperantForm>(f =>
                {
                    // Tab index 1 is the constant page, so "2" is saved as an operand with Style
                    // 1.
                    Ui.Field<TabControl>(f, "tabOperand").SelectedIndex = 1;
                    Ui.Field<TextBox>(f, "txConstOperantStr").Text = "2";
                    Ui.Field<Button>(f, "btnConfirm").PerformClick();
                });
                Click(editor, "toolStripButtonAddOperant");
                // The chosen operator-list entry leads to the function selector, which is answered
                // next and opened by the same add click.
                AnswerOperator("功能调用");
                Ui.Answer<FunSelForm>(f =>
                {
                    // Twice is the only function and so sits at row 0. Sub-items 3 and 4 of its
                    // parameter row receive the operand name and style.
                    Ui.Field<ListView>(f, "lvSelFunList").Items[0].Checked = true;
                    // What the parameter cell's operand dialog writes for the variable a.
                    ListViewItem param = Ui.Field<ListView>(f, "lvParamList").Items[0];
                    param.SubItems[3].Text = "a";
                    param.SubItems[4].Text = "0";
                    Ui.Field<Button>(f, "btnConfirm").PerformClick();
                });
                Click(editor, "toolStripButtonAddEvent");
                // A double click opens the call again with its parameter; it is confirmed as it stands.
                Ui.Answer<FunSelForm>(f => Ui.Field<Button>(f, "btnConfirm").PerformClick());
                // The double click is raised through the case flow's own handler with a null
                // sender. The FunSelForm answer above it confirms the reopened call unchanged.
                Ui.Call(ExpProjectInfo.Instance.workspaceList[0].WorkspaceCaseFlow, "CaseFlow_DoubleClick", null, EventArgs.Empty);
                Ui.Pump();

                // Copy the expression in the explorer and paste it on the root as a new one.
                TreeNode root = ExpProjectInfo.Instance.solutionExplorer.m_tnRootNode;
                // The root's first child is the single expression, which is copied here. Clicking
                // the root afterwards makes the paste add a new expression, not insert into the
                // old one.
                ClickExplorer(root.Nodes[0]);
                Click(editor, "toolStripButtonCopy");
                ClickExplorer(root);
                Click(editor, "toolStripButtonPaste");
                Click(editor, "toolStripButtonSave");

                // Save closes the form with confirm set when the check passes.
                Assert.True(editor.m_bConfirm);
                Assert.False(editor.Visible);
                Assert.Equal(2, editor.m_ltExpDataList.Count);
                string first = editor.m_ltExpDataList[0].sMidFixStr;
                // The regex checks the nesting order: "=" holds a and "+", and "+" holds a, the
                // constant 2 and Twice with its parameter a.
                Assert.Matches("<Operator Name=\"=\"[^>]*>\\s*<Operant Name=\"a\"[^>]*/>\\s*<Operator Name=\"\\+\"[^>]*>\\s*"
                    + "<Operant Name=\"a\" Note=\"\" Style=\"0\" />\\s*<Operant Name=\"2\" Note=\"\" Style=\"1\" />\\s*"
                    + "<Operator Name=\"Twice\" Note=\"\" EnumIndex=\"0\">\\s*<Operant Name=\"a\" Note=\"\" Style=\"0\" />", first);
                // The pasted copy keeps the function's parameter.
                Assert.Equal(first.Replace("表达式1", "表达式2"), editor.m_ltExpDataList[1].sMidFixStr);
                // Saving leaves the project folder empty, so the results live only in
                // m_ltExpDataList.
                Assert.Empty(Directory.GetFiles(editor.m_sPrjFolder));
                Directory.Delete(editor.m_sPrjFolder, true);
            });
        }

        [Fact]
        public void SaveKeepsAFunctionCallAtTheTop()
        {
            Ui.Run(() =>
            {
                // With a function call at the root, the save is accepted and the stored string
                // still carries EnumIndex="0".
                ExpMainform editor = ShowEditor(Constants.NodeTag.PROCESS, Constants.YtFuHaoType.YT_FUN_USE);
                Click(editor, "toolStripButtonSave");
                Assert.True(editor.m_bConfirm);
                Assert.Contains("EnumIndex=\"0\"", editor.m_ltExpDataList[0].sMidFixStr);
                Directory.Delete(editor.m_sPrjFolder, true);
            });
        }

        [Fact]
        public void ElementIndexTakesALargeConstant()
        {
            Ui.Run(() =>
            {
                ExpMainform editor = ShowEditor(Constants.NodeTag.PROCESS, Constants.YtFuHaoType.YT_ELEM_OPERATOR);
                Ui.Answer<OperantForm>(f =>
                {
                    Ui.Field<TabControl>(f, "tabOperand").SelectedIndex = 1;
                    // 40000 is above 32767, the largest Int16 value.
                    Ui.Field<TextBox>(f, "txConstOperantStr").Text = "40000";
                    Ui.Field<Button>(f, "btnConfirm").PerformClick();
                });
                Click(editor, "toolStripButtonAddOperant");
                // Three nodes means the index was added next to the root operator and a.
                Assert.Equal(3, ExpProjectInfo.Instance.workspaceList[0].WorkspaceCaseFlow.Nodes.Count);
                // Exit closes the form without saving, so the folder can then be removed.
                Click(editor, "toolStripButtonExit");
                Directory.Delete(editor.m_sPrjFolder, true);
            });
        }

        [Fact]
        public void CheckRefusesAnOperatorMissingAnOperand()
        {
            Ui.Run(() =>
            {
                ExpMainform editor = ShowEditor(Constants.NodeTag.PROCESS, Constants.YtFuHaoType.YT_ASSIGN_OPERATOR);
                // Clearing first leaves only the messages raised by this save.
                Ui.Messages.Clear();
                Click(editor, "toolStripButtonSave");
                // "=" has only the operand a, so the check rejects the expression and the form
                // stays open and unconfirmed.
                Assert.Contains("表达式不合规：《表达式1》中的《=》操作符缺少操作数！", Ui.Messages);
                Assert.False(editor.m_bConfirm);
                Assert.True(editor.Visible);
                Click(editor, "toolStripButtonExit");
                Directory.Delete(editor.m_sPrjFolder, true);
            });
        }

        [Fact]
        public void JudgeSetRefusesAnAssignment()
        {
            Ui.Run(() =>
            {
                ExpMainform editor = ShowEditor(Constants.NodeTag.JUDGE, Constants.YtFuHaoType.YT_BIGGER_OPERATOR);
                Ui.Messages.Clear();
                // ">" is selected; the operator chosen is an assignment.
                Ui.Answer<OperatorForm>(f =>
                {
                    // The dialog's result fields are set directly, with no list selection, so the
                    // assignment operator is offered without any name lookup.
                    f.m_emOperator = Constants.YtFuHaoType.YT_ASSIGN_OPERATOR;
                    f.m_bConfirm = true;
                    f.Close();
                });
                Click(editor, "toolStripButtonAddEvent");
                Assert.Contains("判断表达式中不允许使用赋值符号！", Ui.Messages);
                // Two nodes, ">" and a, show that the refused operator added nothing.
                Assert.Equal(2, ExpProjectInfo.Instance.workspaceList[0].WorkspaceCaseFlow.Nodes.Count);
                Click(editor, "toolStripButtonExit");
                Directory.Delete(editor.m_sPrjFolder, true);
            });
        }
    }
}
