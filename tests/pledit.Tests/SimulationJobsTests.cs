using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Alrerel.Graph;
using pledit.CaseForm;
using pledit.DialogForm;
using Xunit;
using static pledit.Tests.Trees;

namespace pledit.Tests
{
    // Monte Carlo and life-time simulation, synthesis analysis and image export, run from
    // Mainform's own handlers on trees drawn with its own add-event code and property dialog.
    // Simulated numbers are random: each is checked against the value known by hand with a
    // tolerance of about four standard deviations for the run count.
    public class SimulationJobsTests
    {
        // Runs step on the dialog's own modal loop, out of the answering timer's tick, so the
        // dialogs step opens in turn (progress form, message boxes) are answered as well.
        // What step throws closes the dialog and is thrown again by Done.
        private static void Later(Form f, System.Action step) => f.BeginInvoke((System.Action)(() =>
        {
            try { step(); } catch (Exception ex) { laterError = ex; f.Close(); }
        }));

        private static Exception laterError;

        private static void Done()
        {
            Exception ex = laterError;
            laterError = null;
            if (ex != null) throw new Exception(ex.Message, ex);
        }

        private static object Prop(object o, string name) => o.GetType().GetProperty(name).GetValue(o);

        private static double Cell(ListView lv, string eventName) =>
            Convert.ToDouble(lv.Items.Cast<ListViewItem>().First(it => it.SubItems[1].Text == eventName).SubItems[2].Text);

        [Fact]
        public void MonteCarloOfAnAndTreeGivesTopProbabilityAndImportance()
        {
            Ui.Run(() =>
            {
                Ui.Messages.Clear();
                Mainform main = NewProject(0);
                try
                {
                    Add(main, null, "T", 0);
                    Add(main, "T", "A", -1, "0.1");
                    Add(main, "T", "B", -1, "0.2");
                    double top = -1, impoA = -1, impoB = -1, critA = -1;
                    Ui.Answer<MengtekaluoForm>(f => Later(f, () =>
                    {
                        Ui.Field<TextBox>(f, "txSimuCount").Text = "2000";
                        Ui.Field<Button>(f, "cmdStartSimulate").PerformClick();
                        top = Convert.ToDouble(Ui.Field<TextBox>(f, "txtProb").Text);
                        impoA = Cell(Ui.Field<ListView>(f, "lvStruImpo"), "A");
                        impoB = Cell(Ui.Field<ListView>(f, "lvStruImpo"), "B");
                        critA = Cell(Ui.Field<ListView>(f, "lvProbImpo"), "A");
                        f.Close();
                    }));
                    Ui.Call(main, "mnuSimulation_Click", null, EventArgs.Empty);
                    Done();
                    Assert.Contains("仿真完成！", Ui.Messages);
                    // 0.1 × 0.2 = 0.02, σ ≈ 0.003 for 2000 runs.
                    Assert.InRange(top, 0.008, 0.032);
                    // Probability importance: P(B) = 0.2 for A, P(A) = 0.1 for B.
                    Assert.InRange(impoA, 0.08, 0.32);
                    Assert.InRange(impoB, 0.04, 0.16);
                    // Relative probability importance of an AND input: 0.2 × 0.1 / 0.02 = 1.
                    Assert.InRange(critA, 0.5, 1.5);
                }
                finally { main.Close(); }
            });
        }

        [Fact]
        public void MonteCarloRunCountIsHeldToTheTrialLimit()
        {
            Ui.Run(() =>
            {
                Ui.Messages.Clear();
                Mainform main = NewProject(0);
                try
                {
                    Add(main, null, "T", 0);
                    Add(main, "T", "A", -1, "0.1");
                    string prob = null;
                    Ui.Answer<MengtekaluoForm>(f => Later(f, () =>
                    {
                        foreach (string count in new[] { "", "400", "2500" })
                        {
                            Ui.Field<TextBox>(f, "txSimuCount").Text = count;
                            Ui.Field<Button>(f, "cmdStartSimulate").PerformClick();
                        }
                        prob = Ui.Field<TextBox>(f, "txtProb").Text;
                        f.Close();
                    }));
                    Ui.Call(main, "mnuSimulation_Click", null, EventArgs.Empty);
                    Done();
                    Assert.Equal(new[] { "仿真次数不能为空！", "当前版本的仿真次数范围限定在[500，200000000]!,其它范围请联系开发方！",
                        "《试用版》仿真次数不超过2000，欢迎使用正式版或者《自助服务》！" }, Ui.Messages.ToArray());
                    Assert.Equal("", prob);
                }
                finally { main.Close(); }
            });
        }

        [Fact]
        public void LifeTimeSimulationIsRefusedInTheTrial()
        {
            Ui.Run(() =>
            {
                Ui.Messages.Clear();
                Mainform main = NewProject(1);
                try
                {
                    Add(main, null, "T", 1);
                    Add(main, "T", "A", -1, "0.001");
                    Ui.Call(main, "mnuSimuLifeTime_Click", null, EventArgs.Empty);
                    Assert.Equal(new[] { "试用版不能使用<无故障时间仿真/不可靠度曲线仿真>功能！\r\n欢迎使用正式版或《自助服务》功能！" }, Ui.Messages.ToArray());
                    Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is SimuLifeTimeForm);
                }
                finally { main.Close(); }
            });
        }

        // Behind the licence check: SimuLifeTimeForm opened as SimulateHappenTime's registered
        // branch opens it, with runs count, fault rate at 200: the mean life, the fault rate and
        // the unreliability curve it shows.
        private static string LifeTime(Mainform main, int runs, out string rate, out double[] curve)
        {
            WorkspaceForm wf = Tree();
            Assert.True((bool)Ui.Call(main, "ValidateTreeModel", wf, 3));
            SimuLifeTimeForm simuForm = new SimuLifeTimeForm();
            simuForm.m_sTopEventName = wf.WorkspaceCaseFlow.Nodes[0].Text;
            simuForm.m_sCurrTreeName = wf.Text;
            simuForm.m_htSparePartList = wf.GetSparePartInfoForActiveTree();
            simuForm.m_nDataMode = ProjectInfo.Instance.m_nDataMode;
            string life = null, faultRate = null;
            double[] points = null;
            Ui.Answer<SimuLifeTimeForm>(f => Later(f, () =>
            {
                Ui.Field<TextBox>(f, "txSimuCount").Text = runs.ToString();
                Ui.Field<TextBox>(f, "txTimePoint").Text = "1"; // 概率时点, read in probability mode only
                Ui.Field<RadioButton>(f, "rbSimuFaultRateYes").Checked = true;
                Ui.Field<TextBox>(f, "tbFaultRateTimePoint").Text = "200";
                Ui.Field<Button>(f, "cmdStartSimulate").PerformClick();
                life = Ui.Field<TextBox>(f, "txLifeTime").Text;
                faultRate = Ui.Field<TextBox>(f, "tbFaultRate").Text;
                // The chart's series 0, read by name (the tests do not reference the charting assembly).
                object series = ((System.Collections.IList)Prop(Ui.Field<object>(f, "chartProbCurve"), "Series"))[0];
                points = ((System.Collections.IEnumerable)Prop(series, "Points")).Cast<object>()
                    .Select(p => ((double[])Prop(p, "YValues"))[0]).ToArray();
                f.Close();
            }));
            simuForm.ShowDialog();
            Done();
            Assert.Equal(new[] { "仿真完成！" }, Ui.Messages.ToArray());
            rate = faultRate;
            curve = points;
            return life;
        }

        // OR of two exponential lives, λ = 0.001 and 0.002: the top event's life is exponential
        // with λ = 0.003, mean 333.3, unreliability 1 - e^(-0.003 t).
        [Fact]
        public void LifeTimeOfAnOrTreeGivesMeanTimeCurveAndFailureRate()
        {
            Ui.Run(() =>
            {
                Ui.Messages.Clear();
                Mainform main = NewProject(1);
                try
                {
                    Add(main, null, "T", 1);
                    Add(main, "T", "A", -1, "0.001");
                    Add(main, "T", "B", -1, "0.002");
                    string life = LifeTime(main, 5000, out string rate, out double[] curve);
                    // Mean 333.3, σ of the mean ≈ 4.7 for 5000 runs.
                    Assert.InRange(Convert.ToDouble(life), 313, 353);
                    // Curve points every 60 (2 × 333 / 10, rounded down to 60): F(300) = 0.593,
                    // F(600) = 0.835.
                    Assert.Equal(11, curve.Length);
                    Assert.InRange(curve[5], 0.56, 0.63);
                    Assert.InRange(curve[10], 0.81, 0.86);
                    Assert.InRange(Convert.ToDouble(rate), 0.002, 0.004);
                }
                finally { main.Close(); }
            });
        }

        // A project of exponential or normal lives: an event of normal life, mean 100 and
        // variance 100, alone under T: T's mean life is 100 (σ of the mean 0.22 for 2000 runs).
        [Fact]
        public void LifeTimeOfANormalLifeIsItsMean()
        {
            Ui.Run(() =>
            {
                Ui.Messages.Clear();
                Mainform main = NewProject(2);
                try
                {
                    Add(main, null, "T", 1);
                    Select("T");
                    Ui.Answer<EventProp>(f =>
                    {
                        Ui.Field<TextBox>(f, "tbName").Text = "A";
                        Ui.Field<RadioButton>(f, "radioBottomEvent").Checked = true;
                        Ui.Field<RadioButton>(f, "rbNormalFun").Checked = true;
                        f.tbLifeAverage.Text = "100";
                        f.tbLifeFangCha.Text = "100";
                        Ui.Field<Button>(f, "btnOK").PerformClick();
                    });
                    Ui.Call(main, "AddEvent");
                    Ui.Pump();
                    Assert.InRange(Convert.ToDouble(LifeTime(main, 2000, out _, out _)), 99, 101);
                }
                finally { main.Close(); }
            });
        }

        [Fact]
        public void SynthesisAndImageExportAreRefusedInTheTrial()
        {
            Ui.Run(() =>
            {
                Ui.Messages.Clear();
                Mainform main = NewProject(0);
                try
                {
                    Add(main, null, "T", 0);
                    Add(main, "T", "A", -1, "0.1");
                    // Synthesis: the analyses are chosen first, then the trial is refused.
                    Ui.Answer<ServiceFrom>(f => Ui.Field<Button>(f, "btStartAnly").PerformClick());
                    Ui.Call(main, "mnuRepoSyn_Click", null, EventArgs.Empty);
                    Ui.Call(main, "MenuFileSafeAsImage_Click", null, EventArgs.Empty);
                    Assert.Equal(new[] { "试用版不提供此功能，欢迎使用正式版或者《自助服务》！", "正式版才能使用该功能！" }, Ui.Messages.ToArray());
                }
                finally { main.Close(); }
            });
        }

        // Behind the licence check: the synthesis analysis as SynAnly's registered branch runs it
        // (its process form given the registered state), the choices handed on by
        // NewServiceProcessForm; tick sets them in ServiceFrom. Returns the report's text.
        internal static string SynthesisReport(Mainform main, Action<ServiceFrom> tick)
        {
            ServiceFrom serviceForm = new ServiceFrom { m_nAnlyProcStyle = 1 };
            Ui.AnswerShown<ServiceFrom>(f => { tick(f); Ui.Field<Button>(f, "btStartAnly").PerformClick(); });
            serviceForm.ShowDialog();
            SelfServiceProcessForm processForm = (SelfServiceProcessForm)Ui.Call(main, "NewServiceProcessForm", serviceForm, 0, serviceForm.GetServiceType());
            processForm.m_nState = 1;
            processForm.m_nAnlyProcStyle = 1;
            processForm.ShowDialog();
            string report = null;
            Ui.Answer<ResultForm>(f => { report = Ui.Field<RichTextBox>(f, "rtResultInfo").Text; f.Close(); });
            processForm.ShowResultReport();
            return report;
        }

        // T = OR(A 0.1, G1), G1 = AND(B 0.2, C 0.3): probability importances
        // 1 - 0.2 × 0.3 = 0.94, 0.9 × 0.3 = 0.27, 0.9 × 0.2 = 0.18.
        [Fact]
        public void SynthesisReportHoldsTheTickedProbabilityImportance()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(0);
                try
                {
                    Add(main, null, "T", 1);
                    Add(main, "T", "A", -1, "0.1");
                    Add(main, "T", "G1", 0);
                    Add(main, "G1", "B", -1, "0.2");
                    Add(main, "G1", "C", -1, "0.3");
                    string report = SynthesisReport(main, f =>
                    {
                        Ui.Field<CheckBox>(f, "cbTopProbSimn").Checked = false;
                        Ui.Field<CheckBox>(f, "cbProbImpo").Checked = true;
                    });
                    Assert.Contains("A0.94", report);
                    Assert.Contains("B0.27", report);
                    Assert.Contains("C0.18", report);
                }
                finally { main.Close(); }
            });
            Ui.Run(() =>
            {
                Mainform main = NewProject(0);
                try
                {
                    // T = OR(A 0.2, S), S a 子树 event for S = OR(0.2, AND(0.5, 0.4)) = 0.36: taken
                    // as in the ordinary analyses, T = 0.488, importances 0.64 and 0.8.
                    AnalysisJobsTests.OrOfASonTree(main, "0.2", "0.2", "0.5", "0.4");
                    string report = SynthesisReport(main, f =>
                    {
                        Ui.Field<CheckBox>(f, "cbTopProbSimn").Checked = false;
                        Ui.Field<CheckBox>(f, "cbTopProb").Checked = true;
                        Ui.Field<CheckBox>(f, "cbProbImpo").Checked = true;
                        Ui.Call(Ui.Field<CheckBox>(f, "cbMinCut"), "OnClick", EventArgs.Empty);
                    });
                    Assert.Contains("0.488", report);
                    Assert.Contains("A0.64", report);
                    Assert.Contains("S0.8", report);
                }
                finally { main.Close(); }
            });
        }

        // Behind the licence check: ExportToImg's export of the tree's drawing, the PNG entry
        // chosen in the save dialog and a name typed without extension.
        [Fact]
        public void ImageExportDrawsTheTree()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(0);
                try
                {
                    Add(main, null, "T", 0);
                    Add(main, "T", "A", -1, "0.1");
                    Add(main, "T", "B", -1, "0.2");
                    string file = Path.Combine(NewFolder(), "tree3");
                    Ui.AnswerNamed("DialogForm", f =>
                    {
                        object dlg = Ui.Field<object>(f, "owner");
                        Ui.Field<ComboBox>(dlg, "fileTypeComboBox").SelectedIndex = 2;
                        Ui.Field<ComboBox>(dlg, "fileNameComboBox").Text = file;
                        Ui.Field<Button>(dlg, "openSaveButton").PerformClick();
                    });
                    Ui.Call(main, "ExportActiveTreeToImg");
                    file += ".png";
                    Assert.True(File.Exists(file), "saved as " + string.Join(", ", Directory.GetFiles(Path.GetDirectoryName(file))));
                    using (System.Drawing.Bitmap png = new System.Drawing.Bitmap(file))
                    {
                        Assert.Equal(System.Drawing.Imaging.ImageFormat.Png, png.RawFormat);
                        // Fitted to the items: the two bottom events side by side under T.
                        System.Drawing.RectangleF ext = RectangleF(Tree().WorkspaceCaseFlow.Nodes.Cast<Node>());
                        Assert.InRange(png.Width, ext.Width, ext.Width + 30);
                        Assert.InRange(png.Height, ext.Height, ext.Height + 30);
                        int dark = 0;
                        for (int x = 0; x < png.Width; x++)
                            for (int y = 0; y < png.Height; y++)
                                if (png.GetPixel(x, y).GetBrightness() < 0.3) dark++;
                        Assert.True(dark > 100, "the drawing has lines: " + dark);
                    }
                    File.Delete(file);
                }
                finally { main.Close(); }
            });
        }

        // Rate mode: T = cold spare gate, main part M = OR(A 0.003, B 0.002), spare S1 (0.002):
        // S1 starts when M fails, so T's life is the sum of two exponential lives, rates 0.005
        // and 0.002: mean 1/0.005 + 1/0.002 = 700 (σ of the mean ≈ 12 for 2000 runs).
        [Fact]
        public void LifeTimeOfASpareBehindAMiddleEventStartsWhenItFails()
        {
            Ui.Run(() =>
            {
                Ui.Messages.Clear();
                Mainform main = NewProject(1);
                try
                {
                    Add(main, null, "T", 11);
                    Add(main, "T", "M", 1);
                    Add(main, "M", "A", -1, "0.003");
                    Add(main, "M", "B", -1, "0.002");
                    Add(main, "T", "S1", -1, "0.002");
                    Tree().SetPrdState(1);
                    Assert.InRange(Convert.ToDouble(LifeTime(main, 2000, out _, out _)), 650, 750);
                }
                finally { main.Close(); }
            });
        }

        // Rate mode: T = OR(CS1, CS2), cold spares sharing S (AnalysisJobsTests.SharedSpareTree):
        // the first of A and B (rate 0.005) takes S, and its gate fails when S or the other main
        // part does: mean 200 + 0.4 / 0.004 + 0.6 / 0.003 = 500 (σ of the mean ≈ 5 for 5000 runs).
        [Fact]
        public void LifeTimeOfColdSparesSharingASpareEndsWhenTheOtherMainPartFails()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(1);
                try
                {
                    AnalysisJobsTests.SharedSpareTree(main);
                    Tree().SetPrdState(1);
                    Ui.Messages.Clear();
                    Assert.InRange(Convert.ToDouble(LifeTime(main, 5000, out _, out _)), 480, 520);
                }
                finally { main.Close(); }
            });
        }

        // T = OR(A, S), S a 子树 event for S = OR(B, M), M = AND(C, D): T's life is the first of A's,
        // B's and the later of C's and D's, mean 1/(a+b+c) + 1/(a+b+d) - 1/(a+b+c+d). Rates A 0.002,
        // B 0.001, C 0.003, D 0.004: 209.52 (σ of the mean ≈ 2.5 for 5000 runs). Probabilities A 0.6,
        // B 0.2, C 0.5, D 0.4 at 概率时点 1 (rates -ln(1 - p)): 0.7249 (σ ≈ 0.015 for 2000 runs).
        [Fact]
        public void LifeTimeOfASonTreeEventIsItsTreesLife()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(1);
                try
                {
                    AnalysisJobsTests.OrOfASonTree(main, "0.002", "0.001", "0.003", "0.004");
                    Ui.Messages.Clear();
                    Assert.InRange(Convert.ToDouble(LifeTime(main, 5000, out _, out _)), 199, 220);
                }
                finally { main.Close(); }
            });
            Ui.Run(() =>
            {
                Mainform main = NewProject(0);
                try
                {
                    AnalysisJobsTests.OrOfASonTree(main, "0.6", "0.2", "0.5", "0.4");
                    Ui.Messages.Clear();
                    Assert.InRange(Convert.ToDouble(LifeTime(main, 2000, out _, out _)), 0.665, 0.785);
                }
                finally { main.Close(); }
            });
        }

        // 仿真 → 发生概率仿真 behind the licence check (workspace and dialog given product state 1):
        // the top event's probability at t (1000 unless given) over the given runs.
        internal static double SimulateBehindCheck(Mainform main, int runs, string t = "1000")
        {
            Tree().SetPrdState(1);
            double top = -1;
            Ui.Answer<MengtekaluoForm>(f => Later(f, () =>
            {
                f.m_nProductState = 1;
                Ui.Field<TextBox>(f, "txSimuCount").Text = runs.ToString();
                Ui.Field<TextBox>(f, "txTimePoint").Text = t;
                Ui.Field<Button>(f, "cmdStartSimulate").PerformClick();
                Assert.True(Ui.Field<TextBox>(f, "txtProb").Text != "", string.Join(" ", Ui.Messages));
                top = Convert.ToDouble(Ui.Field<TextBox>(f, "txtProb").Text);
                f.Close();
            }));
            Ui.Call(main, "mnuSimulation_Click", null, EventArgs.Empty);
            Done();
            return top;
        }

        // 添加功能相关门 with a trigger made by 新建 (TriggerEventForm), triggering the events
        // named dependents as the dialog's picker adds them.
        internal static void AddFdepWithNewTrigger(Mainform main, string trigger, string value, params string[] dependents)
        {
            Ui.Answer<TriggerEventForm>(f => { f.tbName.Text = trigger; f.tbProb.Text = value; Ui.Field<Button>(f, "btnOK").PerformClick(); });
            Ui.Answer<FuncRelGateForm>(f => Later(f, () =>
            {
                Ui.Field<Button>(f, "btnNew").PerformClick();
                foreach (string dependent in dependents)
                {
                    ListViewItem row = new ListViewItem("1");
                    row.SubItems.Add(dependent);
                    row.Tag = Tree().WorkspaceCaseFlow.Nodes.Cast<Node>().First(n => n.Text == dependent).Index;
                    Ui.Field<ListView>(f, "lvEventList").Items.Add(row);
                }
                Ui.Field<Button>(f, "buttonOK").PerformClick();
            }));
            Ui.Call(main, "menuItemAddFdep_Click", null, EventArgs.Empty);
            Done();
        }

        // Rate mode, t = 1000: T = priority AND(A, B), rates 0.001 and 0.002, happens only when A
        // fails before B: 1/3 (1 - e^-3) - e^-2 (1 - e^-1) = 0.231189 (A and B in any order: 0.546).
        [Fact]
        public void MonteCarloOfAPriorityAndKeepsTheOrder()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(1);
                try
                {
                    AnalysisJobsTests.PriorityAndTree(main);
                    // σ ≈ 0.003 for 20000 runs.
                    Assert.InRange(SimulateBehindCheck(main, 20000), 0.219, 0.243);
                }
                finally { main.Close(); }
            });
        }

        // Rate mode, t = 1000: T = warm spare, main C (0.002), spare S1 (0.001, dormant 0.0005):
        // 0.483605 (as a cold spare, dormant rate 0: 0.399576).
        [Fact]
        public void MonteCarloOfAWarmSpareUsesTheDormantRate()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(1);
                try
                {
                    Add(main, null, "T", 12);
                    Add(main, "T", "C", -1, "0.002");
                    Add(main, "T", "S1", -1, "0.001", dormProb: "0.0005");
                    // σ ≈ 0.0035 for 20000 runs.
                    Assert.InRange(SimulateBehindCheck(main, 20000), 0.469, 0.498);
                }
                finally { main.Close(); }
            });
        }

        // Rate mode, t = 1000: T = AND(A, B), a new trigger E (0.001) made by 新建 fails A:
        // (1 - e^-(0.001+0.001)t)(1 - e^-0.002t) = 0.747645 (without the trigger 0.546572).
        [Fact]
        public void MonteCarloWithANewTriggerAppliesIt()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(1);
                try
                {
                    Add(main, null, "T", 0);
                    Add(main, "T", "A", -1, "0.001");
                    Add(main, "T", "B", -1, "0.002");
                    AddFdepWithNewTrigger(main, "E", "0.001", "A");
                    Ui.Messages.Clear();
                    // σ ≈ 0.0031 for 20000 runs.
                    Assert.InRange(SimulateBehindCheck(main, 20000), 0.735, 0.760);
                    Assert.Equal(new[] { "仿真完成！" }, Ui.Messages.ToArray());
                }
                finally { main.Close(); }
            });
        }

        // T = AND(A 0.3, B 0.4, C 0.5), A picked from the tree as the trigger forcing B:
        // T = A and C = 0.15 (without the dependency 0.06).
        [Fact]
        public void MonteCarloWithATriggerPickedFromTheTreeAppliesIt()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(0);
                try
                {
                    Add(main, null, "T", 0);
                    Add(main, "T", "A", -1, "0.3");
                    Add(main, "T", "B", -1, "0.4");
                    Add(main, "T", "C", -1, "0.5");
                    AnalysisJobsTests.AddFdepWithPickedTrigger(main, "A", "B");
                    // σ ≈ 0.0025 for 20000 runs.
                    Assert.InRange(SimulateBehindCheck(main, 20000), 0.1425, 0.1575);
                }
                finally { main.Close(); }
            });
        }

        // T = OR(G1, G2), G1 = AND(M, X 0.5), M = OR(A 0.1, B 0.2), G2 = AND(C 0.3, D 0.4), M
        // picked from the tree as the trigger forcing C: T = 0.28 * 0.7 + 0.72 * 0.12 = 0.2824
        // (0.484 with C forced in every run).
        [Fact]
        public void MonteCarloWithAMiddleEventTriggerForcesOnlyWhenItFails()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(0);
                try
                {
                    AnalysisJobsTests.MiddleEventTriggerTree(main);
                    // σ ≈ 0.0032 for 20000 runs.
                    Assert.InRange(SimulateBehindCheck(main, 20000), 0.2697, 0.2951);
                }
                finally { main.Close(); }
            });
        }

        // Rate mode: a new trigger made by 新建 keeps its value as a failure rate, so the tree
        // passes the simulation's check.
        [Fact]
        public void NewTriggerInRateModeIsNotRefused()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(1);
                try
                {
                    Add(main, null, "T", 0);
                    Add(main, "T", "A", -1, "0.001");
                    AddFdepWithNewTrigger(main, "E", "0.001", "A");
                    Tree().SetPrdState(1);
                    Ui.Messages.Clear();
                    Assert.True((bool)Ui.Call(main, "ValidateTreeModel", Tree(), 2));
                    Assert.Empty(Ui.Messages);
                }
                finally { main.Close(); }
            });
        }

        private static System.Drawing.RectangleF RectangleF(System.Collections.Generic.IEnumerable<Node> nodes) =>
            nodes.Select(n => n.Rect).Aggregate(System.Drawing.RectangleF.Union);

        // T = OR(S, P): S = 顺序与门(condition K 0.2, A 0.5), P = priority AND(C 0.01, D 0.01). The
        // simulation refuses the 顺序与门 beside a dynamic gate; once P is made an AND gate it runs
        // with the tree taken as static: S needs K as well as A, T = 0.1 + 0.0001 (0.5 with K's
        // state passed over).
        [Fact]
        public void MonteCarloOfASequentialAndLeftFromADynamicTreeNeedsItsCondition()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(0);
                try
                {
                    Add(main, null, "T", 1);
                    Add(main, "T", "S", 5, con: "K", conProb: "0.2");
                    Add(main, "S", "A", -1, "0.5");
                    Add(main, "T", "P", 9);
                    Add(main, "P", "C", -1, "0.01");
                    Add(main, "P", "D", -1, "0.01");
                    Tree().SetPrdState(1);
                    Ui.Messages.Clear();
                    Ui.Call(main, "mnuSimulation_Click", null, EventArgs.Empty);
                    Assert.Contains(Ui.Messages, m => m.Contains("《顺序与门》"));
                    Select(null);
                    Tree().WorkspaceCaseFlow.Nodes.Cast<Node>().First(n => n.Text == "P").OutLinks[0].Dst.Selected = true;
                    Ui.Answer<GateNodeProp>(f => { Ui.Field<ComboBox>(f, "cbGateType").SelectedIndex = 0; Ui.Field<Button>(f, "btnOK").PerformClick(); });
                    Ui.Call(main, "menuItemModifyNode_Click", null, EventArgs.Empty);
                    // σ ≈ 0.0021 for 20000 runs.
                    Assert.InRange(SimulateBehindCheck(main, 20000), 0.092, 0.108);
                }
                finally { main.Close(); }
            });
        }

        // Exponential or normal lives: T = AND(A, S), A of normal life (mean 100, variance 100)
        // before S, a 子树 event for tree S = OR(B 0.0005, C 0.0005): S keeps its tree's life (mean
        // 1000), not A's, so T's mean life is about 1000 (σ of the mean ≈ 22 for 2000 runs; 105
        // with S drawn as A).
        [Fact]
        public void LifeTimeOfASonTreeEventAfterANormalLifeIsItsTreesLife()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(2);
                try
                {
                    Add(main, null, "T", 0);
                    Select("T");
                    Ui.Answer<EventProp>(f =>
                    {
                        Ui.Field<TextBox>(f, "tbName").Text = "A";
                        Ui.Field<RadioButton>(f, "radioBottomEvent").Checked = true;
                        Ui.Field<RadioButton>(f, "rbNormalFun").Checked = true;
                        f.tbLifeAverage.Text = "100";
                        f.tbLifeFangCha.Text = "100";
                        Ui.Field<Button>(f, "btnOK").PerformClick();
                    });
                    Ui.Call(main, "AddEvent");
                    Ui.Pump();
                    AddTreeS(main, 1, () =>
                    {
                        Add(main, "S", "B", -1, "0.0005");
                        Add(main, "S", "C", -1, "0.0005");
                    });
                    AddSonTreeEvent(main, "T");
                    Ui.Messages.Clear();
                    Assert.InRange(Convert.ToDouble(LifeTime(main, 2000, out _, out _)), 900, 1100);
                }
                finally { main.Close(); }
            });
        }
    }
}
