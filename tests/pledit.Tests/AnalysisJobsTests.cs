using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Alrerel.Graph;
using pledit.CaseForm;
using pledit.DialogForm;
using pledit.FormToolUtils;
using Xunit;
using static pledit.Tests.Trees;

namespace pledit.Tests
{
    // Qualitative, quantitative and structural-importance analysis, run from Mainform's own
    // handlers on trees drawn with its own add-event code and property dialog.
    public class AnalysisJobsTests
    {
        // Answers the next MinCurSetForm shown: its rows "cut set=probability", in list order.
        private static List<string> AnswerCutSetList()
        {
            List<string> rows = new List<string>();
            Ui.AnswerShown<MinCurSetForm>(f =>
            {
                foreach (ListViewItem it in Ui.Field<ListView>(f, "lvCutResult").Items) rows.Add(it.SubItems[1].Text + "=" + it.SubItems[2].Text);
                f.Close();
            });
            return rows;
        }

        // Runs the qualitative analysis from its menu handler; returns the rows of MinCurSetForm.
        private static List<string> CutSets(Mainform main)
        {
            List<string> rows = AnswerCutSetList();
            Ui.Call(main, "menuItemAttrAnly_Click", null, EventArgs.Empty);
            return rows;
        }

        // Rows "name=value" of a result list, in ordinal name order.
        private static List<string> Rows(Form f, string list) =>
            Ui.Field<ListView>(f, list).Items.Cast<ListViewItem>().Select(it => it.SubItems[1].Text + "=" + it.SubItems[2].Text).OrderBy(x => x, StringComparer.Ordinal).ToList();

        // T = OR(M, C), M = AND(A, B), p(A) = 0.1, p(B) = 0.2, p(C) = 0.5.
        private static void AndOrTree(Mainform main)
        {
            Add(main, null, "T", 1);
            Add(main, "T", "M", 0);
            Add(main, "M", "A", -1, "0.1");
            Add(main, "M", "B", -1, "0.2");
            Add(main, "T", "C", -1, "0.5");
        }

        // T = priority AND(A, B), failure rates 0.001 and 0.002.
        internal static void PriorityAndTree(Mainform main)
        {
            Add(main, null, "T", 9);
            Add(main, "T", "A", -1, "0.001");
            Add(main, "T", "B", -1, "0.002");
        }

        // A fails before B, both by t: la/(la+lb)(1 - e^-(la+lb)t) - e^-lb t (1 - e^-la t).
        private static double PriorityAnd(double la, double lb, double t) =>
            la / (la + lb) * (1 - Math.Exp(-(la + lb) * t)) - Math.Exp(-lb * t) * (1 - Math.Exp(-la * t));

        // What Mainform.AttrAnly runs once the tree has passed its check: the cut-set parse and
        // the cut-set list, with the fields it hands on.
        private static List<string> CutSetsBehindCheck(WorkspaceForm wf)
        {
            ParseTreeProcessForm parse = new ParseTreeProcessForm();
            parse.m_bGetAcutalCutSet = true;
            parse.m_htCurrWsFdepTable = wf.m_htFdepTable;
            parse.m_wfCurrSpace = wf;
            parse.ShowDialog();
            Assert.True(parse.m_bComplete);
            MinCurSetForm show = new MinCurSetForm(wf.m_strTreeFilePath);
            show.m_htMinCurSet = parse.m_htCutSetList;
            show.SetAuxCutSeqDataList(parse.m_htDynGateDataIndex);
            if (parse.m_bIfDynTree)
            {
                show.m_nCutSetType = 1;
                show.m_htSparePartList = parse.m_htSparePartList;
                show.m_bIfStaDynTree = parse.m_bIfStaticDynTree;
            }
            show.m_nFileIndex = wf.m_nFileIndex;
            show.m_htCondensedEventNodeProbList = parse.m_htCondensedEventNodeProbList;
            show.m_apnsWholeLevelCutSetList = parse.m_apnsWholeLevelCutSetList;
            show.m_bHaveMiddleEventInCutSet = parse.m_bHaveMiddleEventInCutSet;
            List<string> rows = AnswerCutSetList();
            show.ShowDialog();
            return rows;
        }

        // What QuantityCompute opens for a dynamic tree once the check is passed; returns the top
        // event probability at time t.
        private static string TopProbBehindCheck(string t)
        {
            WorkspaceForm wf = Tree();
            QuantityAnlyForm q = new QuantityAnlyForm();
            q.m_sTopEventName = "T";
            q.m_sCurrTreeName = wf.Text;
            q.m_nDataMode = ProjectInfo.Instance.m_nDataMode;
            q.m_htCurrWsFdepTable = wf.m_htFdepTable;
            q.m_nCutSetType = 1;
            q.m_htSpareList = wf.GetSparePartInfoForActiveTree();
            string top = null;
            Ui.Answer<QuantityAnlyForm>(f => f.BeginInvoke((MethodInvoker)delegate
            {
                Ui.Field<TextBox>(f, "txTimePoint").Text = t;
                Ui.Field<Button>(f, "btnCompute").PerformClick();
                top = Ui.Field<TextBox>(f, "txTopProb").Text;
                f.Close();
            }));
            q.ShowDialog();
            return top;
        }

        [Fact]
        public void QualitativeAnalysisListsTheMinimalCutSets()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(0);
                try
                {
                    AndOrTree(main);
                    Assert.Equal(new[] { "A;B=0.02", "C=0.5" }, CutSets(main).OrderBy(x => x).ToArray());
                }
                finally { main.Close(); }
            });
        }

        [Fact]
        public void InhibitGateTakesItsConditionAndItsInputIntoOneCutSet()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(0);
                try
                {
                    // T = OR(F, C 0.2), F = 禁门(condition K 0.5, A 0.3): F needs K and A, so the
                    // cut sets are {K, A} 0.15 and {C} 0.2; T = 1 - 0.85 * 0.8 = 0.32, in
                    // 发生概率仿真 too (σ ≈ 0.0033 for 20000 runs).
                    Add(main, null, "T", 1);
                    Add(main, "T", "F", 4, con: "K", conProb: "0.5");
                    Add(main, "F", "A", -1, "0.3");
                    Add(main, "T", "C", -1, "0.2");
                    Assert.Equal(new[] { "C=0.2", "K;A=0.15" }, CutSetsOfTheRegisteredTree(main).ToArray());
                    Assert.InRange(SimulationJobsTests.SimulateBehindCheck(main, 20000), 0.307, 0.333);
                }
                finally { main.Close(); }
            });
        }

        [Fact]
        public void NotGatePutsItsInputInAsNotFailed()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(0);
                try
                {
                    // T = AND(A 0.3, N), N = 非门(B 0.4): T fails when A fails and B does not,
                    // A;(B) 0.3 * 0.6 = 0.18; dT/dA = 0.6, dT/dB = -0.3 (0.3 in size); each
                    // decides T in one of the other's two states: structural importance 0.5.
                    Add(main, null, "T", 0);
                    Add(main, "T", "A", -1, "0.3");
                    Add(main, "T", "N", 2);
                    Add(main, "N", "B", -1, "0.4");
                    Assert.Equal(new[] { "A;(B)=0.18" }, CutSetsOfTheRegisteredTree(main).ToArray());
                    Assert.Equal(new[] { "0.18", "A=0.6", "B=0.3" }, TopAndImportances(main).ToArray());
                    List<string> rows = null;
                    Ui.AnswerShown<StructImpoRateListForm>(f => { rows = Rows(f, "lvStruImpo"); f.Close(); });
                    Ui.Call(main, "menuItemStructImpo_Click_1", null, EventArgs.Empty);
                    Assert.Equal(new[] { "A=0.5", "B=0.5" }, rows.ToArray());
                }
                finally { main.Close(); }
            });
        }

        [Fact]
        public void XorGateGivesEitherInputWithoutTheOther()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(0);
                try
                {
                    // T = 异或门(A 0.3, B 0.4), its label 不同时发生 the gate's first output: one
                    // input fails and the other not, A;(B) 0.18 and B;(A) 0.28, T = 0.46;
                    // dT/dA = 1 - 2 * 0.4 = 0.2, dT/dB = 1 - 2 * 0.3 = 0.4.
                    Add(main, null, "T", 3);
                    Add(main, "T", "A", -1, "0.3");
                    Add(main, "T", "B", -1, "0.4");
                    Assert.Equal(new[] { "A;(B)=0.18", "B;(A)=0.28" }, CutSetsOfTheRegisteredTree(main).ToArray());
                    Assert.Equal(new[] { "0.46", "A=0.2", "B=0.4" }, TopAndImportances(main).ToArray());
                }
                finally { main.Close(); }
            });
        }

        [Fact]
        public void QuantitativeAnalysisGivesTopMiddleAndImportances()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(0);
                try
                {
                    AndOrTree(main);
                    string top = null;
                    List<string> middle = null, impo = null, rel = null;
                    Ui.Answer<QuantityAnlyForm>(f => f.BeginInvoke((MethodInvoker)delegate
                    {
                        Ui.Field<Button>(f, "btnCompute").PerformClick();
                        top = Ui.Field<TextBox>(f, "txTopProb").Text;
                        middle = Rows(f, "lvMiddleEventProb");
                        impo = Rows(f, "lvProbImpo");
                        rel = Rows(f, "lvRelProbImpo");
                        f.Close();
                    }));
                    Ui.Call(main, "menuItemTopProb_Click", null, EventArgs.Empty);
                    // 1 - (1 - 0.02)(1 - 0.5); dT/dA = 0.5 * 0.2, dT/dB = 0.5 * 0.1, dT/dC = 1 - 0.02,
                    // dT/dM = 0.5; relative = p * dT/dp / 0.51 (shown cut, not rounded).
                    Assert.Equal("0.51", top);
                    Assert.Equal(new[] { "M=0.02" }, middle.ToArray());
                    Assert.Equal(new[] { "A=0.1", "B=0.05", "C=0.98", "{M}=0.5" }, impo.ToArray());
                    Assert.Equal(new[] { "A=0.019607", "B=0.019607", "C=0.960784", "{M}=0.019607" }, rel.ToArray());
                }
                finally { main.Close(); }
            });
        }

        [Fact]
        public void StructuralImportanceOfTwoOutOfThree()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(0);
                try
                {
                    // T = 2-out-of-3 voting gate over A, B, C: each event decides the top event in
                    // 2 of the 4 states of the other two, so each has structural importance 0.5.
                    Add(main, null, "T", 6, decConst: "2");
                    Add(main, "T", "A", -1, "0.1");
                    Add(main, "T", "B", -1, "0.2");
                    Add(main, "T", "C", -1, "0.3");
                    List<string> rows = null;
                    Ui.AnswerShown<StructImpoRateListForm>(f => { rows = Rows(f, "lvStruImpo"); f.Close(); });
                    Ui.Call(main, "menuItemStructImpo_Click_1", null, EventArgs.Empty);
                    Assert.Equal(new[] { "A=0.5", "B=0.5", "C=0.5" }, rows.ToArray());
                }
                finally { main.Close(); }
            });
        }

        // T = OR(G1, D 0.15), G1 = AND(C 0.5), and a free-standing S = OR(M, E 0.1), M = AND(A 0.3,
        // B 0.2), made as 添加事件 makes the first event of a tree (ConstructBaseEvent with nothing
        // selected): a transfer gate's target.
        private static void TransferTargetTree(Mainform main)
        {
            Add(main, null, "T", 1);
            Add(main, "T", "G1", 0);
            Add(main, "G1", "C", -1, "0.5");
            Add(main, "T", "D", -1, "0.15");
            Select(null);
            MenuStripAndToolbarUtils.ConstructBaseEvent(Constants.YtEventType.TOPEVENT, Constants.YtLogicGateType.YTORGATE, new YtEventBaseData { sFullEventName = "S" }, LineStyle.Orth);
            Add(main, "S", "M", 0);
            Add(main, "M", "A", -1, "0.3");
            Add(main, "M", "B", -1, "0.2");
            Add(main, "S", "E", -1, "0.1");
        }

        // A 相同转移门 X to S added under the event named parent (its box selected).
        private static void AddSameTransfer(Mainform main, string parent)
        {
            Ui.Answer<frmNodeTree>(p =>
            {
                Ui.Field<ListView>(p, "lvNodeList").Items[0].Selected = true;
                Ui.Field<Button>(p, "btnConfirm").PerformClick();
            });
            Ui.Answer<EventProp>(f => f.BeginInvoke((MethodInvoker)delegate
            {
                Ui.Field<RadioButton>(f, "radioBaseEvent").Checked = true;
                Ui.Field<ComboBox>(f, "cbGateType").SelectedIndex = 7;
                Ui.Field<Button>(f, "btnSelNode").PerformClick();
                Ui.Field<Button>(f, "btnOK").PerformClick();
            }));
            Select(parent);
            Ui.Call(main, "AddEvent");
            Ui.Pump();
        }

        [Fact]
        public void SameTransferGateStandsForItsTarget()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(0);
                try
                {
                    // G1 = AND(X, C), X a 相同转移门 to S: cut sets {A,B,C}, {C,E}, {D}; S = 0.154,
                    // T = 1 - 0.923 * 0.85 = 0.21545; dT/dA = 0.85 * 0.5 * 0.9 * 0.2, dT/dE =
                    // 0.85 * 0.5 * 0.94; in 发生概率仿真 too (σ ≈ 0.003 for 20000 runs).
                    TransferTargetTree(main);
                    AddSameTransfer(main, "G1");
                    Node gate = Tree().WorkspaceCaseFlow.Nodes.Cast<Node>().First(n => n.Text == "G1").OutLinks[0].Dst;
                    Assert.Equal(new[] { "C", "S" }, gate.OutLinks.Cast<Link>().Select(l => l.Dst.Text).ToArray());
                    Assert.Equal(new[] { "C;A;B=0.03", "C;E=0.05", "D=0.15" }, CutSetsOfTheRegisteredTree(main).ToArray());
                    Assert.Equal(new[] { "0.21545", "A=0.0765", "B=0.11475", "C=0.1309", "D=0.923", "E=0.3995" }, TopAndImportances(main).Take(6).ToArray());
                    Assert.InRange(SimulationJobsTests.SimulateBehindCheck(main, 20000), 0.205, 0.226);
                }
                finally { main.Close(); }
            });
        }

        [Fact]
        public void SimilarTransferGateCopiesItsTargetUnderTheAliases()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(0);
                try
                {
                    // G1 = AND(Y, C), Y (added with G1's gate selected) a 相似转移门 to the
                    // free-standing S, its events renamed to the aliases the dialog generates:
                    // {A', B', C} 0.03, {C, E'} 0.05, {D} 0.15, T = 0.21545 and the importances of
                    // A', B', E' as with X; 结构重要度 A' 1/16, B' 1/16, E' 3/16, C 5/16, D 11/16
                    // (A, B, E, under S only, 0).
                    TransferTargetTree(main);
                    List<string> alias = new List<string>();
                    Ui.Answer<NodeTreeAndNameAliasForm>(p =>
                    {
                        Ui.Field<ListView>(p, "lvNodeList").Items.Cast<ListViewItem>().First(it => it.SubItems[1].Text == "S").Selected = true;
                        foreach (ListViewItem it in Ui.Field<ListView>(p, "lvAliasList").Items) alias.Add(it.SubItems[2].Text);
                        Ui.Field<Button>(p, "btnConfirm").PerformClick();
                    });
                    Ui.Answer<EventProp>(f => f.BeginInvoke((MethodInvoker)delegate
                    {
                        Ui.Field<TextBox>(f, "tbName").Text = "Y";
                        Ui.Field<RadioButton>(f, "radioBaseEvent").Checked = true;
                        Ui.Field<ComboBox>(f, "cbGateType").SelectedIndex = 8;
                        Ui.Field<Button>(f, "btnSelNode").PerformClick();
                        Ui.Field<Button>(f, "btnOK").PerformClick();
                    }));
                    Select(null);
                    Tree().WorkspaceCaseFlow.Nodes.Cast<Node>().First(n => n.Text == "G1").OutLinks[0].Dst.Selected = true;
                    Ui.Call(main, "AddEvent");
                    Ui.Pump();
                    Assert.Equal(new[] { "C;" + alias[1] + ";" + alias[2] + "=0.03", "C;" + alias[3] + "=0.05", "D=0.15" }, CutSetsOfTheRegisteredTree(main).ToArray());
                    Assert.Equal(new[] { "0.21545", alias[1] + "=0.0765", alias[2] + "=0.11475", alias[3] + "=0.3995" }, TopAndImportances(main).Where(r => !r.Contains("=") || r.StartsWith("YT_")).ToArray());
                    List<string> rows = null;
                    Ui.AnswerShown<StructImpoRateListForm>(f => { rows = Rows(f, "lvStruImpo"); f.Close(); });
                    Ui.Call(main, "menuItemStructImpo_Click_1", null, EventArgs.Empty);
                    Assert.Equal(new[] { "A=0", "B=0", "C=0.3125", "D=0.6875", "E=0", alias[1] + "=0.0625", alias[2] + "=0.0625", alias[3] + "=0.1875" }, rows.ToArray());
                    // G2 = AND(X, F 0.4) added under T, X a 相同转移门 to S: Y and X are two
                    // events, T = 1 - 0.923 * 0.9384 * 0.85 = 0.263778, dT/dA = 0.923 * 0.85 * 0.4
                    // * 0.9 * 0.2, dT/dD = 0.923 * 0.9384; in 发生概率仿真 too (σ ≈ 0.003).
                    Add(main, "T", "G2", 0);
                    Add(main, "G2", "F", -1, "0.4");
                    AddSameTransfer(main, "G2");
                    Assert.Equal(new[] { "0.263778", "A=0.056487", "B=0.084731", "C=0.122836", "D=0.866143", "E=0.294990", "F=0.120820" }, TopAndImportances(main).Take(7).ToArray());
                    Assert.InRange(SimulationJobsTests.SimulateBehindCheck(main, 20000), 0.253, 0.275);
                }
                finally { main.Close(); }
            });
        }

        [Fact]
        public void SimilarTransferGateUnderTheFirstEventGetsTheAliases()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(0);
                try
                {
                    // Y, a 相似转移门 to S added under T (the tree's first event, its box selected):
                    // the dialog gives every event of S an alias, and E's alias is a cut set.
                    TransferTargetTree(main);
                    List<string> alias = new List<string>();
                    Ui.Answer<NodeTreeAndNameAliasForm>(p =>
                    {
                        Ui.Field<ListView>(p, "lvNodeList").Items.Cast<ListViewItem>().First(it => it.SubItems[1].Text == "S").Selected = true;
                        foreach (ListViewItem it in Ui.Field<ListView>(p, "lvAliasList").Items) alias.Add(it.SubItems[it.SubItems.Count - 1].Text);
                        Ui.Field<Button>(p, "btnConfirm").PerformClick();
                    });
                    Ui.Answer<EventProp>(f => f.BeginInvoke((MethodInvoker)delegate
                    {
                        Ui.Field<TextBox>(f, "tbName").Text = "Y";
                        Ui.Field<RadioButton>(f, "radioBaseEvent").Checked = true;
                        Ui.Field<ComboBox>(f, "cbGateType").SelectedIndex = 8;
                        Ui.Field<Button>(f, "btnSelNode").PerformClick();
                        Ui.Field<Button>(f, "btnOK").PerformClick();
                    }));
                    Select("T");
                    Ui.Call(main, "AddEvent");
                    Ui.Pump();
                    Assert.All(alias, a => Assert.StartsWith("YT_", a));
                    Assert.Contains(alias[3] + "=0.1", CutSetsOfTheRegisteredTree(main));
                }
                finally { main.Close(); }
            });
        }

        [Fact]
        public void RepeatedEventGivesItsCutSequencesAndTheTopProbability()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(1);
                try
                {
                    // T = priority AND(A, M), M = AND(A, B); A is pasted under M as the same event.
                    // M is done when the later of A and B is, so only A<B puts A strictly first.
                    Add(main, null, "T", 9);
                    Add(main, "T", "A", -1, "0.001");
                    Add(main, "T", "M", 0);
                    Select("A");
                    Ui.Call(main, "toolStripButtonCopy_Click", null, EventArgs.Empty);
                    Select("M");
                    Ui.Call(main, "PastEvent");
                    Add(main, "M", "B", -1, "0.002");
                    Ui.Messages.Clear();
                    Ui.Call(main, "menuItemAttrAnly_Click", null, EventArgs.Empty);
                    // The trial refuses the tree (dynamic gates, repeated event); the analysis
                    // behind the check gives the cut sequences.
                    Assert.Contains(Ui.Messages, m => m.Contains("试用版不能对包含有<重复底事件>的故障树进行分析"));
                    Assert.Equal(new[] { "A<B=" }, CutSetsBehindCheck(Tree()).ToArray());
                }
                finally { main.Close(); }
                main = NewProject(0);
                try
                {
                    // T = OR(A 0.2, B 0.3, M), M = AND(A, C 0.4), A pasted under M: M is taken
                    // with A, not as a sub-tree of its own, so T = A or B = 0.44.
                    Add(main, null, "T", 1);
                    Add(main, "T", "A", -1, "0.2");
                    Add(main, "T", "B", -1, "0.3");
                    Add(main, "T", "M", 0);
                    Select("A");
                    Ui.Call(main, "toolStripButtonCopy_Click", null, EventArgs.Empty);
                    Select("M");
                    Ui.Call(main, "PastEvent");
                    Add(main, "M", "C", -1, "0.4");
                    Assert.Equal(new[] { "0.44", "A=0.7", "B=0.8", "C=0" }, TopAndImportances(main).ToArray());
                }
                finally { main.Close(); }
            });
        }

        [Fact]
        public void PriorityAndAtTimeTMatchesItsClosedForm()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(1);
                try
                {
                    PriorityAndTree(main);
                    Ui.Messages.Clear();
                    Ui.Call(main, "menuItemTopProb_Click", null, EventArgs.Empty);
                    Assert.Contains(Ui.Messages, m => m.Contains("试用版不能对动态门进行定量分析"));
                    Assert.Equal(new[] { "A<B=" }, CutSetsBehindCheck(Tree()).ToArray());
                    Assert.InRange(double.Parse(TopProbBehindCheck("1000")) - PriorityAnd(0.001, 0.002, 1000), -2e-6, 2e-6);
                }
                finally { main.Close(); }
            });
        }

        [Fact]
        public void WarmSpareWithTwoSparesMatchesItsClosedForm()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(1);
                try
                {
                    // T = warm spare gate: main A (rate 0.002), spares S1 (rate 0.001, dormant
                    // 0.0005) and S2 (rate 0.0015, dormant 0.0003). A dormant spare can fail
                    // first, so the three fail in any order: six cut sequences.
                    Add(main, null, "T", 12);
                    Add(main, "T", "A", -1, "0.002");
                    Add(main, "T", "S1", -1, "0.001", dormProb: "0.0005");
                    Add(main, "T", "S2", -1, "0.0015", dormProb: "0.0003");
                    Assert.Equal(new[] { "A<S1<S2=", "A<S2<S1=", "S1<A<S2=", "S1<S2<A=", "S2<A<S1=", "S2<S1<A=" }, CutSetsBehindCheck(Tree()).OrderBy(x => x, StringComparer.Ordinal).ToArray());
                    // S1 takes over when A fails; X, the time both A and S1 have failed, has
                    // F(x) = 1 - e^-la x - la/c (e^-l1 x - e^-(la+d1) x), c = la + d1 - l1. S2 is
                    // dormant till X, then active: P = F(t) - e^-l2 t * integral of f(x) e^(l2-d2) x.
                    double la = 0.002, l1 = 0.001, d1 = 0.0005, l2 = 0.0015, d2 = 0.0003, t = 1000, c = la + d1 - l1, m = l2 - d2;
                    Func<double, double> I = k => (1 - Math.Exp(-(k - m) * t)) / (k - m);
                    double p = 1 - Math.Exp(-la * t) - la / c * (Math.Exp(-l1 * t) - Math.Exp(-(la + d1) * t))
                        - Math.Exp(-l2 * t) * (la * I(la) + la / c * (l1 * I(l1) - (la + d1) * I(la + d1)));
                    Assert.InRange(double.Parse(TopProbBehindCheck("1000")) - p, -2e-6, 2e-6);
                }
                finally { main.Close(); }
                main = NewProject(1);
                try
                {
                    // Under an OR, t = 500: T = OR(W, X 0.001), W = warm spare (G 0.0015, H 0.001,
                    // dormant 0.0004): W = 1 - e^-0.75 - 0.0015/0.0009 (e^-0.5 - e^-0.95) = 0.161317,
                    // T = 1 - (1 - W) e^-0.5 = 0.491313.
                    Add(main, null, "T", 1);
                    Add(main, "T", "W", 12);
                    Add(main, "W", "G", -1, "0.0015");
                    Add(main, "W", "H", -1, "0.001", dormProb: "0.0004");
                    Add(main, "T", "X", -1, "0.001");
                    Assert.Equal("0.491313", TopProbBehindCheck("500"));
                }
                finally { main.Close(); }
            });
        }

        // Rate mode, t = 500: T = sequence-dependent gate (A 0.002, B 0.001): B starts when A has
        // failed, a cold spare: 1 - 2e^-0.5 + e^-1 = 0.154818.
        [Fact]
        public void SequenceDependentGateIsAColdSpareOfItsOutputs()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(1);
                try
                {
                    Add(main, null, "T", 10);
                    Add(main, "T", "A", -1, "0.002");
                    Add(main, "T", "B", -1, "0.001");
                    Assert.Equal("0.154818", TopProbBehindCheck("500"));
                    // σ ≈ 0.0026 for 20000 runs.
                    Assert.InRange(SimulationJobsTests.SimulateBehindCheck(main, 20000, "500"), 0.1445, 0.1651);
                }
                finally { main.Close(); }
            });
        }

        // Rate mode: T = OR(CS1, CS2), cold spares CS1 (A 0.002, S 0.001) and CS2 (B 0.003, S),
        // S copied from CS1 and pasted under CS2: S serves the main part that fails first.
        internal static void SharedSpareTree(Mainform main)
        {
            Add(main, null, "T", 1);
            Add(main, "T", "CS1", 11);
            Add(main, "CS1", "A", -1, "0.002");
            Add(main, "CS1", "S", -1, "0.001");
            Add(main, "T", "CS2", 11);
            Add(main, "CS2", "B", -1, "0.003");
            Select("S");
            Ui.Call(main, "toolStripButtonCopy_Click", null, EventArgs.Empty);
            Select("CS2");
            Ui.Call(main, "PastEvent");
        }

        [Fact]
        public void BottomEventWithoutProbabilityIsRefused()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(0);
                try
                {
                    Add(main, null, "T", 0);
                    Add(main, "T", "A", -1, "0.1");
                    Add(main, "T", "B", -1);
                    TopProbRefused(main, m => m.Contains("存在缺少概率数据的底事件") && m.Contains("B"));
                }
                finally { main.Close(); }
            });
        }

        // 定量计算 is refused: its dialog does not open, and a message says why.
        private static void TopProbRefused(Mainform main, Predicate<string> message)
        {
            bool opened = false;
            Ui.Answer<QuantityAnlyForm>(f => { opened = true; f.Close(); });
            Ui.Messages.Clear();
            Ui.Call(main, "menuItemTopProb_Click", null, EventArgs.Empty);
            Assert.False(opened);
            Assert.Contains(Ui.Messages, message);
        }

        // A middle event whose gate has no input, pasted under another event: the check names it once.
        [Fact]
        public void GateWithoutInputsPastedTwiceIsRefused()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(0);
                try
                {
                    Add(main, null, "T", 0);
                    Add(main, "T", "M", 1);
                    Add(main, "T", "N", 1);
                    Add(main, "N", "B", -1, "0.1");
                    Select("M");
                    Ui.Call(main, "toolStripButtonCopy_Click", null, EventArgs.Empty);
                    Select("N");
                    Ui.Call(main, "toolStripButtonPaste_Click", null, EventArgs.Empty);
                    Tree().SetPrdState(1);
                    TopProbRefused(main, m => m.EndsWith("存在缺少底事件的基本事件：《M》"));
                }
                finally { main.Close(); }
            });
        }

        // A 3-input 表决门 given no constant is refused, as a 2-input one is.
        [Fact]
        public void VotingGateWithoutConstantIsRefused()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(0);
                try
                {
                    Add(main, null, "T", 6);
                    foreach (string ev in new[] { "A", "B", "C" }) Add(main, "T", ev, -1, "0.1");
                    TopProbRefused(main, m => m.Contains("存在表决常数不正确的表决门：《T》"));
                }
                finally { main.Close(); }
            });
        }

        // A sub-tree S with a bottom event lacking its probability, used under T and under T's
        // AND(E, S): the check reports S's problem once.
        [Fact]
        public void SonTreeUsedTwiceWithAProblemIsRefused()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(0);
                try
                {
                    OrOfASonTree(main, "0.6", "0.2", "0.5", null);
                    Add(main, "T", "G", 0);
                    Add(main, "G", "E", -1, "0.1");
                    Select("S");
                    Ui.Call(main, "toolStripButtonCopy_Click", null, EventArgs.Empty);
                    Select("G");
                    Ui.Call(main, "PastEvent");
                    Tree().SetPrdState(1);
                    TopProbRefused(main, m => m.Contains("存在缺少概率数据的底事件：《D》"));
                }
                finally { main.Close(); }
            });
        }

        [Fact]
        public void AnalysesAreOffUntilTheTreeHasEvents()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(0);
                try
                {
                    // The open tree is empty: the analysis menus and buttons stay disabled; the
                    // buttons come on once it has events.
                    string[] items = { "menuItemAttrAnly", "menuItemQuantity" };
                    string[] buttons = { "toolStripButtonAttrAnly", "toolStripButtonQuantityAnly", "toolStripButtonStructImpoRate" };
                    Assert.All(items, m => Assert.False(Ui.Field<MenuItem>(main, m).Enabled));
                    Assert.All(buttons, b => Assert.False(Ui.Field<ToolStripButton>(main, b).Enabled));
                    Add(main, null, "T", 0);
                    Add(main, "T", "A", -1, "0.1");
                    Assert.All(buttons, b => Assert.True(Ui.Field<ToolStripButton>(main, b).Enabled));
                }
                finally { main.Close(); }
            });
        }

        [Fact]
        public void FunctionalDependencyTriggerForcesItsEventInTheTopProbability()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(1);
                try
                {
                    // T = priority AND(A, B) and an FDEP gate whose new trigger E (rate 0.0005)
                    // forces B.
                    PriorityAndTree(main);
                    SimulationJobsTests.AddFdepWithNewTrigger(main, "E", "0.0005", "B");
                    // B fails at the earlier of B and E, at rate 0.002 + 0.0005.
                    Assert.InRange(double.Parse(TopProbBehindCheck("1000")) - PriorityAnd(0.001, 0.0025, 1000), -2e-6, 2e-6);
                }
                finally { main.Close(); }
            });
        }

        [Fact]
        public void FunctionalDependencyTriggerForcesItsEventInAStaticTree()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(0);
                try
                {
                    // T = AND(A, B), p(A) = 0.1, p(B) = 0.2, and an FDEP gate whose new trigger E
                    // (0.3) forces B: B fails with B or E, 1 - 0.8 * 0.7 = 0.44, so T = 0.044.
                    Add(main, null, "T", 0);
                    Add(main, "T", "A", -1, "0.1");
                    Add(main, "T", "B", -1, "0.2");
                    SimulationJobsTests.AddFdepWithNewTrigger(main, "E", "0.3", "B");
                    Assert.Equal("0.044", TopProbBehindCheck("1000"));
                }
                finally { main.Close(); }
            });
        }

        // T = AND(A 0.2, B 0.3).
        private static void AndTree(Mainform main)
        {
            Add(main, null, "T", 0);
            Add(main, "T", "A", -1, "0.2");
            Add(main, "T", "B", -1, "0.3");
        }

        // Behind the trial check (the tree given product state 1), the cut sets 定性分析 lists.
        private static List<string> CutSetsOfTheRegisteredTree(Mainform main)
        {
            Tree().SetPrdState(1);
            return CutSets(main).OrderBy(x => x, StringComparer.Ordinal).ToList();
        }

        [Fact]
        public void TriggerForcingBothInputsOfAnAndGateIsACutSetOfItsOwn()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(0);
                try
                {
                    // T = AND(A 0.2, B 0.3), a new trigger E (0.1) forces A and B: each minimal
                    // cut set once, {A, B} and {E}; T = 0.1 + 0.9 * 0.06 = 0.154.
                    AndTree(main);
                    SimulationJobsTests.AddFdepWithNewTrigger(main, "E", "0.1", "A", "B");
                    Assert.Equal(new[] { "A;B=0.06", "E=0.1" }, CutSetsOfTheRegisteredTree(main).ToArray());
                    Assert.Equal("0.154", TopProbBehindCheck("1000"));
                }
                finally { main.Close(); }
            });
        }

        // 添加功能相关门 with the trigger picked from the tree (选择) and the event it forces added
        // (添加), each through the dialog's tree picker.
        internal static void AddFdepWithPickedTrigger(Mainform main, string trigger, string dependent)
        {
            foreach (string name in new[] { trigger, dependent })
            {
                Ui.Answer<frmNodeTree>(p =>
                {
                    Ui.Field<ListView>(p, "lvNodeList").Items.Cast<ListViewItem>().First(it => it.SubItems[1].Text == name).Selected = true;
                    Ui.Field<Button>(p, "btnConfirm").PerformClick();
                });
            }
            Ui.Answer<FuncRelGateForm>(f => f.BeginInvoke((MethodInvoker)delegate
            {
                Ui.Field<Button>(f, "btnSelNode").PerformClick();
                Ui.Field<Button>(f, "buttonAddNode").PerformClick();
                Ui.Field<Button>(f, "buttonOK").PerformClick();
            }));
            Ui.Call(main, "menuItemAddFdep_Click", null, EventArgs.Empty);
        }

        // T = OR(G1, G2), G1 = AND(M, X 0.5), M = OR(A 0.1, B 0.2), G2 = AND(C 0.3, D 0.4), M
        // picked from the tree as the trigger forcing C.
        internal static void MiddleEventTriggerTree(Mainform main)
        {
            Add(main, null, "T", 1);
            Add(main, "T", "G1", 0);
            Add(main, "G1", "M", 1);
            Add(main, "M", "A", -1, "0.1");
            Add(main, "M", "B", -1, "0.2");
            Add(main, "G1", "X", -1, "0.5");
            Add(main, "T", "G2", 0);
            Add(main, "G2", "C", -1, "0.3");
            Add(main, "G2", "D", -1, "0.4");
            AddFdepWithPickedTrigger(main, "M", "C");
        }

        [Fact]
        public void TriggerInTheTreeForcingTheOtherInputIsTheOnlyCutSet()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(0);
                try
                {
                    // T = AND(A 0.2, B 0.3), A picked from the tree as the trigger forcing B:
                    // A alone fails T, so T = 0.2.
                    AndTree(main);
                    AddFdepWithPickedTrigger(main, "A", "B");
                    Assert.Equal(new[] { "A=0.2" }, CutSetsOfTheRegisteredTree(main).ToArray());
                    Assert.Equal("0.2", TopProbBehindCheck("1000"));
                }
                finally { main.Close(); }
            });
        }

        // 修改节点 on the FDEP gate: OK, after 新建 gave the trigger E the value prob when prob is set.
        private static void ModifyFdep(Mainform main, string prob)
        {
            Select("FDEP");
            if (prob != null) Ui.Answer<TriggerEventForm>(f => { f.tbName.Text = "E"; f.tbProb.Text = prob; Ui.Field<Button>(f, "btnOK").PerformClick(); });
            Ui.Answer<FuncRelGateForm>(f => f.BeginInvoke((MethodInvoker)delegate
            {
                if (prob != null) Ui.Field<Button>(f, "btnNew").PerformClick();
                Ui.Field<Button>(f, "buttonOK").PerformClick();
            }));
            Ui.Call(main, "menuItemModifyNode_Click", null, EventArgs.Empty);
        }

        [Fact]
        public void ModifyNodeOnAnFdepGateKeepsOrRenewsItsNewTrigger()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(0);
                try
                {
                    // T = AND(A 0.2, B 0.3), a new trigger E (0.1) forces B: 0.2 (1 - 0.7 * 0.9) =
                    // 0.074, kept by an OK with the list unchanged and back after E is given 0.4
                    // by 新建 and one 撤销; E given 0.4: 0.2 (1 - 0.7 * 0.6) = 0.116.
                    AndTree(main);
                    SimulationJobsTests.AddFdepWithNewTrigger(main, "E", "0.1", "B");
                    ModifyFdep(main, null);
                    ModifyFdep(main, "0.4");
                    Ui.Call(Tree(), "WorkspaceForm_Activated", null, EventArgs.Empty);
                    Ui.Call(main, "toolStripButton1Undo_Click", null, EventArgs.Empty);
                    Assert.Equal("0.074", TopAndImportances(main)[0]);
                    ModifyFdep(main, "0.4");
                    Assert.Equal("0.116", TopAndImportances(main)[0]);
                }
                finally { main.Close(); }
            });
        }

        // Behind the trial check, what 定量分析 gives: the top event probability, then the rows of
        // the probability importances.
        private static List<string> TopAndImportances(Mainform main, string t = "1")
        {
            Tree().SetPrdState(1);
            List<string> rows = null;
            Ui.Answer<QuantityAnlyForm>(f => f.BeginInvoke((MethodInvoker)delegate
            {
                Ui.Field<TextBox>(f, "txTimePoint").Text = t;
                Ui.Field<Button>(f, "btnCompute").PerformClick();
                rows = Rows(f, "lvProbImpo");
                rows.Insert(0, Ui.Field<TextBox>(f, "txTopProb").Text);
                f.Close();
            }));
            Ui.Call(main, "menuItemTopProb_Click", null, EventArgs.Empty);
            return rows;
        }

        [Fact]
        public void UnknownEventsKeepTheValueTypedInTheAddDialog()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(0);
                try
                {
                    // T = OR(A 0.2, U 0.3, U2 0.4), U and U2 added as 未探明 events:
                    // T = 1 - 0.8 * 0.7 * 0.6 = 0.664; dT/dU = 0.8 * 0.6 = 0.48.
                    Add(main, null, "T", 1);
                    Add(main, "T", "A", -1, "0.2");
                    foreach (string[] u in new[] { new[] { "U", "0.3" }, new[] { "U2", "0.4" } })
                    {
                        Select("T");
                        Ui.Answer<EventProp>(f =>
                        {
                            Ui.Field<TextBox>(f, "tbName").Text = u[0];
                            Ui.Field<RadioButton>(f, "rdUnKnown").Checked = true;
                            f.txHappenProb.Text = u[1];
                            Ui.Field<Button>(f, "btnOK").PerformClick();
                        });
                        Ui.Call(main, "AddEvent");
                    }
                    Assert.Equal(new[] { "0.664", "A=0.42", "U2=0.56", "U=0.48" }, TopAndImportances(main).ToArray());
                }
                finally { main.Close(); }
            });
        }

        [Fact]
        public void LifeDistributionModeTakesRatesAndTheTimePoint()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(2);
                try
                {
                    // 寿命分布 mode, t = 500: T = OR(A 0.002, B 0.001) = 1 - e^-1.5 = 0.77687;
                    // dT/dA = e^-0.5, dT/dB = e^-1 (shown cut, not rounded).
                    Add(main, null, "T", 1);
                    Add(main, "T", "A", -1, "0.002");
                    Add(main, "T", "B", -1, "0.001");
                    Assert.Equal(new[] { "0.776869", "A=0.606530", "B=0.367879" }, TopAndImportances(main, "500").ToArray());
                }
                finally { main.Close(); }
                main = NewProject(2);
                try
                {
                    // A repeated event, t = 500: T = OR(AND(A 0.002, B 0.001), AND(A, C 0.003)),
                    // A pasted: pA (1 - (1 - pB)(1 - pC)) = 0.546572.
                    Add(main, null, "T", 1);
                    Add(main, "T", "M1", 0);
                    Add(main, "M1", "A", -1, "0.002");
                    Add(main, "M1", "B", -1, "0.001");
                    Add(main, "T", "M2", 0);
                    Add(main, "M2", "C", -1, "0.003");
                    Select("A");
                    Ui.Call(main, "toolStripButtonCopy_Click", null, EventArgs.Empty);
                    Select("M2");
                    Ui.Call(main, "PastEvent");
                    Assert.Equal("0.546572", TopAndImportances(main, "500")[0]);
                }
                finally { main.Close(); }
                main = NewProject(2);
                try
                {
                    // T = warm spare (C 0.003, S1 0.002, dormant 0.001), t = 500:
                    // 1 - e^-1.5 - 0.003/0.002 (e^-1 - e^-2) = 0.428054; the same after 修改节点
                    // on S1 confirms its values.
                    Add(main, null, "T", 12);
                    Add(main, "T", "C", -1, "0.003");
                    Add(main, "T", "S1", -1, "0.002", dormProb: "0.001");
                    Assert.InRange(double.Parse(TopProbBehindCheck("500")) - 0.428054, -2e-6, 2e-6);
                    Select("S1");
                    Ui.Answer<NodeData>(f => Ui.Field<Button>(f, "btnOK").PerformClick());
                    Ui.Call(main, "menuItemModifyNode_Click", null, EventArgs.Empty);
                    Assert.InRange(double.Parse(TopProbBehindCheck("500")) - 0.428054, -2e-6, 2e-6);
                }
                finally { main.Close(); }
            });
        }

        [Fact]
        public void MiddleEventPickedAsTriggerStandsForItsGate()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(0);
                try
                {
                    // T = AND(M, C 0.3), M = OR(A 0.1, B 0.2), M picked from the tree as the
                    // trigger forcing C: M failing fails T, so T = M = 0.28 (0.084 without the
                    // dependency), in 发生概率仿真 too (σ ≈ 0.0032 for 20000 runs).
                    Add(main, null, "T", 0);
                    Add(main, "T", "M", 1);
                    Add(main, "M", "A", -1, "0.1");
                    Add(main, "M", "B", -1, "0.2");
                    Add(main, "T", "C", -1, "0.3");
                    AddFdepWithPickedTrigger(main, "M", "C");
                    Assert.Equal(new[] { "A=0.1", "B=0.2" }, CutSetsOfTheRegisteredTree(main).ToArray());
                    Assert.Equal("0.28", TopAndImportances(main)[0]);
                    Assert.InRange(SimulationJobsTests.SimulateBehindCheck(main, 20000), 0.27, 0.29);
                }
                finally { main.Close(); }
            });
        }

        [Fact]
        public void SynthesisRunFirstLeavesTheTriggerTableToTheLaterAnalyses()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(0);
                try
                {
                    // T = OR(AND(M, X 0.5), AND(C 0.3, D 0.4)), M = OR(A 0.1, B 0.2), M picked as
                    // the trigger forcing C: T = 0.28 * (1 - 0.5 * 0.6) + 0.72 * 0.12 = 0.2824,
                    // by 综合分析 run first and by 定量计算 after it.
                    MiddleEventTriggerTree(main);
                    Assert.Contains("0.2824", SimulationJobsTests.SynthesisReport(main, f =>
                    {
                        Ui.Field<CheckBox>(f, "cbTopProbSimn").Checked = false;
                        Ui.Field<CheckBox>(f, "cbTopProb").Checked = true;
                    }));
                    Assert.Equal("0.2824", TopAndImportances(main)[0]);
                }
                finally { main.Close(); }
            });
        }

        [Fact]
        public void TriggerForcingEventsOnBothSidesOfASubTreeKeepsItOpen()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(0);
                try
                {
                    // T = AND(A 0.25, M), M = OR(B 0.1, C 0.4), a new trigger E (0.05) forces A
                    // and C: T = E or (A and (B or C)); dT/dE = 1 - 0.25 * 0.46 = 0.885.
                    Add(main, null, "T", 0);
                    Add(main, "T", "A", -1, "0.25");
                    Add(main, "T", "M", 1);
                    Add(main, "M", "B", -1, "0.1");
                    Add(main, "M", "C", -1, "0.4");
                    SimulationJobsTests.AddFdepWithNewTrigger(main, "E", "0.05", "A", "C");
                    Assert.Equal(new[] { "A;B=0.025", "A;C=0.1", "E=0.05" }, CutSetsOfTheRegisteredTree(main).ToArray());
                    Assert.Contains("E=0.885", TopAndImportances(main));
                }
                finally { main.Close(); }
            });
        }

        [Fact]
        public void TriggerInsideASubTreeForcingAnEventOutsideKeepsItOpen()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(0);
                try
                {
                    // T = OR(G1, G2), G1 = AND(A 0.3, B 0.4), G2 = AND(C 0.5, D 0.2), B picked from
                    // the tree as the trigger forcing C: T = B (A + D - A D) + (1 - B) C D, so
                    // dT/dB = 0.44 - 0.1 = 0.34; G1, tied to G2 through B, has no row {G1}.
                    Add(main, null, "T", 1);
                    Add(main, "T", "G1", 0);
                    Add(main, "G1", "A", -1, "0.3");
                    Add(main, "G1", "B", -1, "0.4");
                    Add(main, "T", "G2", 0);
                    Add(main, "G2", "C", -1, "0.5");
                    Add(main, "G2", "D", -1, "0.2");
                    AddFdepWithPickedTrigger(main, "B", "C");
                    List<string> rows = TopAndImportances(main);
                    Assert.Contains("B=0.34", rows);
                    Assert.DoesNotContain(rows, r => r.StartsWith("{G1}"));
                }
                finally { main.Close(); }
            });
        }

        [Fact]
        public void TriggerForcingBothPartsOfAHotSpareFailsItAlone()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(1);
                try
                {
                    // Rate mode, t = 500: T = hot spare gate (C 0.003, S1 0.002), a new trigger E
                    // (0.001) forces C and S1: cut sequences C<S1, S1<C and E;
                    // T = 1 - (1 - p_E)(1 - p_C p_S1) = 0.691322.
                    Add(main, null, "T", 13);
                    Add(main, "T", "C", -1, "0.003");
                    Add(main, "T", "S1", -1, "0.002");
                    SimulationJobsTests.AddFdepWithNewTrigger(main, "E", "0.001", "C", "S1");
                    Assert.Equal(new[] { "C<S1=", "E=", "S1<C=" }, CutSetsOfTheRegisteredTree(main).ToArray());
                    Func<double, double> p = l => 1 - Math.Exp(-l * 500);
                    Assert.InRange(double.Parse(TopProbBehindCheck("500")) - (1 - (1 - p(0.001)) * (1 - p(0.003) * p(0.002))), -2e-6, 2e-6);
                }
                finally { main.Close(); }
            });
        }

        // Main tree T = OR(A, S) in the project's first tree, S a 子树 event standing for the top of
        // tree S = OR(B, M), M = AND(C, D), added beside it (添加故障树); the first tree is left active.
        internal static void OrOfASonTree(Mainform main, string a, string b, string c, string d)
        {
            Add(main, null, "T", 1);
            Add(main, "T", "A", -1, a);
            AddTreeS(main, 1, () =>
            {
                Add(main, "S", "B", -1, b);
                Add(main, "S", "M", 0);
                Add(main, "M", "C", -1, c);
                Add(main, "M", "D", -1, d);
            });
            AddSonTreeEvent(main, "T");
        }

        [Fact]
        public void SonTreeEventTakesItsTreesTopProbability()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(0);
                try
                {
                    // S = 1 - 0.8 * 0.8 = 0.36; T = 1 - 0.4 * 0.64 = 0.744, dT/dA = 0.64, dT/dS = 0.4.
                    OrOfASonTree(main, "0.6", "0.2", "0.5", "0.4");
                    Assert.Equal(new[] { "A=0.6", "S=0.36" }, CutSetsOfTheRegisteredTree(main).ToArray());
                    Assert.Equal(new[] { "0.744", "A=0.64", "S=0.4" }, TopAndImportances(main).ToArray());
                }
                finally { main.Close(); }
            });
            Ui.Run(() =>
            {
                Mainform main = NewProject(1);
                try
                {
                    // Rates A 0.002, B 0.001, C 0.003, D 0.004 at t = 300: the sub-tree is checked for
                    // rates, not probabilities; S = 1 - e^-0.3 (1 - (1 - e^-0.9)(1 - e^-1.2)),
                    // T = 1 - e^-0.6 (1 - S) = 0.762031, dT/dA = 1 - S = 0.433606.
                    OrOfASonTree(main, "0.002", "0.001", "0.003", "0.004");
                    List<string> rows = TopAndImportances(main, "300");
                    Assert.StartsWith("0.76203", rows?[0]);
                    Assert.StartsWith("A=0.43360", rows[1]);
                }
                finally { main.Close(); }
            });
        }

        [Fact]
        public void NotGateOverAnUnresolvedSonTreeGivesNoProbability()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(0);
                try
                {
                    // T = AND(A 0.5, N), N = 非门(S), S a 子树 event for tree S = OR of 13 inputs,
                    // which is not combined (more than 12): S has no probability (-1), so
                    // neither has N, not 1 - (-1) = 2, and the analysis fails instead of giving
                    // T = 0.5 * 2 = 1.
                    Add(main, null, "T", 0);
                    Add(main, "T", "A", -1, "0.5");
                    Add(main, "T", "N", 2);
                    AddTreeS(main, 1, () =>
                    {
                        for (int i = 1; i <= 13; i++) Add(main, "S", "B" + i, -1, "0.01");
                    });
                    AddSonTreeEvent(main, "N");
                    Ui.Messages.Clear();
                    List<string> rows = TopAndImportances(main);
                    Assert.Equal("", rows?[0]);
                    Assert.Contains("定量计算失败！", Ui.Messages);
                }
                finally { main.Close(); }
            });
        }

        // T = OR(M1, M2), M1 = AND(A 0.3, N), N = 非门(B 0.4), and M2 = AND(C 0.5, X) with B pasted
        // under X.
        private static void NotGateAndRepeatedB(Mainform main, int xGate)
        {
            Add(main, null, "T", 1);
            Add(main, "T", "M1", 0);
            Add(main, "M1", "A", -1, "0.3");
            Add(main, "M1", "N", 2);
            Add(main, "N", "B", -1, "0.4");
            Add(main, "T", "M2", 0);
            Add(main, "M2", "C", -1, "0.5");
            if (xGate >= 0) Add(main, "M2", "N2", xGate);
            Select("B");
            Ui.Call(main, "toolStripButtonCopy_Click", null, EventArgs.Empty);
            Select(xGate >= 0 ? "N2" : "M2");
            Ui.Call(main, "PastEvent");
        }

        [Fact]
        public void RepeatedEventUnderANotGateCountsAsNotFailed()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(0);
                try
                {
                    // X = 非门 N2: A;(B) and C;(B), T = 0.6 (1 - 0.7 * 0.5) = 0.39.
                    NotGateAndRepeatedB(main, 2);
                    Assert.Equal(new[] { "A;(B)=0.18", "C;(B)=0.3" }, CutSetsOfTheRegisteredTree(main).ToArray());
                    Assert.Equal("0.39", TopAndImportances(main)[0]);
                }
                finally { main.Close(); }
                main = NewProject(0);
                try
                {
                    // X = M2 itself: A;(B) and C;B never occur together, T = 0.18 + 0.2 = 0.38.
                    NotGateAndRepeatedB(main, -1);
                    Assert.Equal(new[] { "A;(B)=0.18", "C;B=0.2" }, CutSetsOfTheRegisteredTree(main).ToArray());
                    Assert.Equal("0.38", TopAndImportances(main)[0]);
                }
                finally { main.Close(); }
            });
        }

        // T = OR(A 0.2, B 0.3, M), M = priority AND(A, C 0.4), A pasted under M, checked by 结构重要度
        // (refused) or 综合分析; then M's gate is made an AND gate: the tree is static again, and
        // 定量分析 and 综合分析 give T = A or B = 0.44 (taken as dynamic: the cut sets' plain sum 0.5).
        [Fact]
        public void GateMadeStaticAfterACheckLeavesTheTreeStatic()
        {
            foreach (bool synthesis in new[] { false, true })
            {
                Ui.Run(() =>
                {
                    Mainform main = NewProject(0);
                    try
                    {
                        Add(main, null, "T", 1);
                        Add(main, "T", "A", -1, "0.2");
                        Add(main, "T", "B", -1, "0.3");
                        Add(main, "T", "M", 9);
                        Select("A");
                        Ui.Call(main, "toolStripButtonCopy_Click", null, EventArgs.Empty);
                        Select("M");
                        Ui.Call(main, "PastEvent");
                        Add(main, "M", "C", -1, "0.4");
                        Tree().SetPrdState(1);
                        if (synthesis) SimulationJobsTests.SynthesisReport(main, f => Ui.Field<CheckBox>(f, "cbTopProbSimn").Checked = false);
                        else Ui.Call(main, "menuItemStructImpo_Click_1", null, EventArgs.Empty);
                        Select(null);
                        Tree().WorkspaceCaseFlow.Nodes.Cast<Node>().First(n => n.Text == "M").OutLinks[0].Dst.Selected = true;
                        Ui.Answer<GateNodeProp>(f => { Ui.Field<ComboBox>(f, "cbGateType").SelectedIndex = 0; Ui.Field<Button>(f, "btnOK").PerformClick(); });
                        Ui.Call(main, "menuItemModifyNode_Click", null, EventArgs.Empty);
                        if (synthesis) Assert.Contains("发生概率：0.44", SimulationJobsTests.SynthesisReport(main, f =>
                        {
                            Ui.Field<CheckBox>(f, "cbTopProbSimn").Checked = false;
                            Ui.Field<CheckBox>(f, "cbTopProb").Checked = true;
                        }));
                        else Assert.Equal("0.44", TopAndImportances(main)?[0]);
                    }
                    finally { main.Close(); }
                });
            }
        }

        // Closes a progress dialog still open after 30 s (its worker stopped), so that the test
        // fails instead of hanging; disposing it stops it.
        private static System.Windows.Forms.Timer CloseStuckProgress()
        {
            System.Windows.Forms.Timer stop = new System.Windows.Forms.Timer { Interval = 30000 };
            stop.Tick += (s, e) => { stop.Stop(); foreach (Form f in Application.OpenForms.OfType<QuantAnlyProcessForm>().ToList()) f.Close(); };
            stop.Start();
            return stop;
        }

        // T = AND(E 0.5, S), S a 子树 event for tree S = OR(A 0.2, B 0.3, M), M = AND(A, C 0.4) with
        // A pasted under M: S = A or B = 0.44 and T = 0.5 * 0.44 = 0.22. A progress dialog still
        // open after 30 s (its worker stopped) is closed, so the test fails instead of hanging.
        [Fact]
        public void SonTreeWithARepeatedEventTakesItsTreesTopProbability()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(0);
                try
                {
                    Add(main, null, "T", 0);
                    Add(main, "T", "E", -1, "0.5");
                    AddTreeS(main, 1, () =>
                    {
                        Add(main, "S", "A", -1, "0.2");
                        Add(main, "S", "B", -1, "0.3");
                        Add(main, "S", "M", 0);
                        Select("A");
                        Ui.Call(main, "toolStripButtonCopy_Click", null, EventArgs.Empty);
                        Select("M");
                        Ui.Call(main, "PastEvent");
                        Add(main, "M", "C", -1, "0.4");
                    });
                    AddSonTreeEvent(main, "T");
                    using (CloseStuckProgress())
                        Assert.Equal("0.22", TopAndImportances(main)?[0]);
                }
                finally { main.Close(); }
            });
        }

        // Rate mode, t = 1000: T = OR(E 0.001, S), S a 子树 event for tree S = 优先与门(A 0.001,
        // B 0.002), alone or with an FDEP gate whose new trigger F (0.0005) forces B: S takes its
        // own tree's chain and trigger, T = 1 - e^-1 (1 - S). A progress dialog left open is closed
        // after 30 s, as above.
        [Fact]
        public void SonTreeWithAPriorityAndGateTakesItsTreesTopProbability()
        {
            foreach (bool fdep in new[] { false, true })
            {
                Ui.Run(() =>
                {
                    Mainform main = NewProject(1);
                    try
                    {
                        Add(main, null, "T", 1);
                        Add(main, "T", "E", -1, "0.001");
                        AddTreeS(main, 9, () =>
                        {
                            Add(main, "S", "A", -1, "0.001");
                            Add(main, "S", "B", -1, "0.002");
                            if (fdep)
                            {
                                Ui.Answer<TriggerEventForm>(f => { f.tbName.Text = "F"; f.tbProb.Text = "0.0005"; Ui.Field<Button>(f, "btnOK").PerformClick(); });
                                Ui.Answer<FuncRelGateForm>(f => f.BeginInvoke((MethodInvoker)delegate
                                {
                                    Ui.Field<Button>(f, "btnNew").PerformClick();
                                    ListViewItem row = new ListViewItem("1");
                                    row.SubItems.Add("B");
                                    row.Tag = ProjectInfo.Instance.workspaceList.Cast<WorkspaceForm>().Last().WorkspaceCaseFlow.Nodes.Cast<Node>().First(n => n.Text == "B").Index;
                                    Ui.Field<ListView>(f, "lvEventList").Items.Add(row);
                                    Ui.Field<Button>(f, "buttonOK").PerformClick();
                                }));
                                Ui.Call(main, "menuItemAddFdep_Click", null, EventArgs.Empty);
                            }
                        });
                        AddSonTreeEvent(main, "T");
                        string top;
                        using (CloseStuckProgress())
                            top = TopAndImportances(main, "1000")?[0];
                        Assert.InRange(double.Parse(top) - (1 - Math.Exp(-1) * (1 - PriorityAnd(0.001, fdep ? 0.0025 : 0.002, 1000))), -2e-6, 2e-6);
                    }
                    finally { main.Close(); }
                });
            }
        }
    }
}
