/*
 * Drives the basic settings, info panel, self-service, registration and about menus through
 * Mainform's private handlers. Each dialog is answered by a handler registered with Ui.Answer
 * before the menu call that opens it. Each test runs inside Ui.Run and closes its main form in
 * finally, so a failed assertion does not leave a window open. Clicks that raise message boxes are
 * posted with BeginInvoke so those boxes get answered, and Ui.Messages holds their texts for the
 * assertions. The registration tests need no registration file beside the program, and the
 * settings test puts back the settings file it overwrites.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Alrerel.Graph;
using pledit.CaseForm;
using pledit.DialogForm;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;
using static pledit.Tests.Trees;

namespace pledit.Tests
{
    // Basic settings, info panel, self-service analysis, product registration and about, run
    // from Mainform's own menu handlers with their dialogs answered as a user would.
    public class SettingsJobsTests
    {
        /// <summary>
        /// The registration file the program looks for beside itself; the trial title elsewhere in
        /// these tests depends on its absence.
        /// </summary>
        private static string RegFile => Application.StartupPath + "\\order.shl";

        [Fact]
        public void BasicSettingsAreWrittenAndReadBackAtTheNextStart()
        {
            Ui.Run(() =>
            {
                // The settings file the basic settings dialog writes; its bytes are kept so that
                // finally can restore it after the test.
                string file = Application.StartupPath + "\\examples\\poweroff\\auxfiles\\ability.data";
                // Swaps backslashes for the platform separator so that the same path resolves on
                // systems that do not use the backslash.
                file = file.Replace('\\', Path.DirectorySeparatorChar);
                // Null when the file is absent, which tells finally to delete the file the test
                // created rather than rewrite old contents.
                byte[] old = File.Exists(file) ? File.ReadAllBytes(file) : null;
                Mainform main = Start();
                try
                {
                    Assert.True(Ui.Field<MenuItem>(main, "menuItemConfigBasic").Enabled);
                    // Registered before the menu call, because the handler shows BasicConfigForm
                    // modally and control does not come back until the dialog closes.
                    Ui.Answer<BasicConfigForm>(f =>
                    {
                        Ui.Field<NumericUpDown>(f, "nudProbRateEventCount").Value = 27;
                        Ui.Field<Button>(f, "btnOK").PerformClick();
                    });
                    Ui.Call(main, "menuItemConfigBasic_Click", null, EventArgs.Empty);
                    // OK writes the count straight into the main form's field, so 27 is visible at
                    // once without a restart.
                    Assert.Equal(27, main.m_nProbRateEventCount);
                    // Closing and starting again tests persistence: 27 can only come back through
                    // the settings file.
                    main.Close();

                    // The next start reads the file through Mainform.GetAnlyAbilityData.
                    main = Start();
                    Assert.Equal(27, main.m_nProbRateEventCount);
                    // Cancel keeps what is set.
                    Ui.Answer<BasicConfigForm>(f =>
                    {
                        // 30 is typed and then cancelled, so the field must still read 27
                        // afterwards.
                        Ui.Field<NumericUpDown>(f, "nudProbRateEventCount").Value = 30;
                        Ui.Field<Button>(f, "btnCancel").PerformClick();
                    });
                    Ui.Call(main, "menuItemConfigBasic_Click", null, EventArgs.Empty);
                    Assert.Equal(27, main.m_nProbRateEventCount);
                }
                finally
                {
                    main.Close();
                    // Restores the earlier file or removes the new one, so the count typed here
                    // does not reach later starts.
                    if (old != null) File.WriteAllBytes(file, old); else File.Delete(file);
                }
            });
        }

        [Fact]
        public void InfoPanelDocksBelowAndThenHides()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject();
                try
                {
                    InformationForm info = ProjectInfo.Instance.info;
                    Ui.Call(main, "menuItemInfoPanel_Click", null, EventArgs.Empty);
                    Ui.Pump();
                    // Docked below the tree's pane, in the document area.
                    WorkspaceForm wf = Tree();
                    Assert.False(info.IsHidden);
                    // A pane of its own below the tree's pane, so the tree's document window is
                    // not covered.
                    Assert.NotSame(wf.Pane, info.Pane);
                    Assert.True(info.Pane.Top > wf.Pane.Top);
                    Assert.Contains("操作技巧", Ui.Field<TextBox>(info, "txInfo").Text);
                    Ui.Call(main, "menuItemInfoPanel_Click", null, EventArgs.Empty);
                    Ui.Pump();
                    // Hiding leaves the panel auto-hidden at the bottom edge rather than closed.
                    Assert.Equal(DockState.DockBottomAutoHide, info.DockState);
                }
                finally { main.Close(); }
            });
        }

        [Fact]
        public void SelfServiceAnalysesTheTreeAndShowsTheUnpaidPreview()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject();
                try
                {
                    // T gets gate 0, an AND gate, with A at 0.1 and B at 0.2 below it. The top
                    // probability is therefore 0.1 × 0.2 = 0.02, the value that must stay hidden
                    // further down.
                    Add(main, null, "T", 0);
                    Add(main, "T", "A", -1, "0.1");
                    Add(main, "T", "B", -1, "0.2");
                    // The agreement must be accepted first; the declined case is checked in the
                    // next test.
                    Ui.Answer<frmAgreement>(f => Ui.Field<Button>(f, "btnAgree").PerformClick());
                    Ui.Answer<ServiceFrom>(f =>
                    {
                        Ui.Field<CheckBox>(f, "cbMinCut").Checked = true;
                        Ui.Field<CheckBox>(f, "cbTopProb").Checked = true;
                        // Only minimal cut sets and the top probability are asked for, with no
                        // simulation, so the run is deterministic.
                        Ui.Field<CheckBox>(f, "cbTopProbSimn").Checked = false;
                        Ui.Field<Button>(f, "btStartAnly").PerformClick();
                    });
                    string log = null, style = null, report = null;
                    Ui.Answer<ResultForm>(f =>
                    {
                        // Read while the result form is up, because the process form that holds
                        // the log is still open at that point.
                        log = Ui.Field<TextBox>(Application.OpenForms.OfType<SelfServiceProcessForm>().First(), "txInfo").Text;
                        style = Ui.Field<Label>(f, "lbResultStyle").Text;
                        report = Ui.Field<RichTextBox>(f, "rtResultInfo").Text;
                        f.Close();
                    });
                    Ui.Call(main, "mnuSelfAnlyService_Click", null, EventArgs.Empty);
                    // An AND of A and B has a single minimal cut set, {A, B}, so the count reads
                    // 1.
                    Assert.Contains("共1个", log);
                    // Unpaid: the log tells only that the step finished, and the report is a
                    // preview with the top event probability masked.
                    Assert.DoesNotContain("0.02", log);
                    Assert.Contains("定量计算完成。", log);
                    Assert.Equal("分析结果预览", style);
                    Assert.Contains("事件名称：T", report);
                    Assert.DoesNotContain("发生概率：0.02", report);
                }
                finally { main.Close(); }
            });
        }

        [Fact]
        public void SelfServiceStopsWhenTheAgreementIsDeclined()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject();
                try
                {
                    Add(main, null, "T", 0);
                    Add(main, "T", "A", -1, "0.1");
                    bool serviceShown = false;
                    Ui.Answer<frmAgreement>(f => Ui.Field<Button>(f, "btnDisagree").PerformClick());
                    // Only sets a flag, so if the handler went on to the service form after the
                    // refusal, the assertion below would catch it.
                    Ui.Answer<ServiceFrom>(f => { serviceShown = true; f.Close(); });
                    Ui.Call(main, "mnuSelfAnlyService_Click", null, EventArgs.Empty);
                    Ui.Pump();
                    Assert.False(serviceShown);
                }
                finally { main.Close(); }
            });
        }

        // A start refused for its empty time point, then 取消: nothing runs.
        [Fact]
        public void SelfServiceCancelledAfterARefusedTimePointRunsNothing()
        {
            Ui.Run(() =>
            {
                // Cleared so that the exact-array check at the end sees only this test's message
                // boxes.
                Ui.Messages.Clear();
                Mainform main = NewProject();
                try
                {
                    Add(main, null, "T", 0);
                    Add(main, "T", "A", -1, "0.1");
                    bool previewShown = false;
                    Ui.Answer<frmAgreement>(f => Ui.Field<Button>(f, "btnAgree").PerformClick());
                    Ui.Answer<ServiceFrom>(f =>
                    {
                        // A user's click on item 13 (MTTF simulation), which asks for the time point.
                        Ui.Call(Ui.Field<CheckBox>(f, "cbMTTF"), "OnClick", EventArgs.Empty);
                        // Posted, so the refusal's message box is answered outside this answer.
                        f.BeginInvoke((System.Action)(() =>
                        {
                            // Refused because the time point is empty; Cancel then closes the form
                            // without any analysis running.
                            Ui.Field<Button>(f, "btStartAnly").PerformClick();
                            Ui.Field<Button>(f, "btCancel").PerformClick();
                        }));
                    });
                    Ui.Answer<ResultForm>(f => { previewShown = true; f.Close(); });
                    Ui.Call(main, "mnuSelfAnlyService_Click", null, EventArgs.Empty);
                    Ui.Pump();
                    // Exactly one message: the refusal. Any extra box from a started run would
                    // fail this check.
                    Assert.Equal(new[] { "时间点不能为空！" }, Ui.Messages.ToArray());
                    Assert.False(previewShown);
                }
                finally { main.Close(); }
            });
        }

        [Fact]
        public void ProductRegistrationRefusesAnIncompleteCode()
        {
            Ui.Run(() =>
            {
                // A precondition: an existing registration file would make the title and product
                // state differ from what the test expects.
                Assert.False(File.Exists(RegFile));
                Mainform main = Start();
                try
                {
                    Ui.Messages.Clear();
                    Ui.Answer<PrdRegForm>(f =>
                    {
                        // Too short, so the refusal comes from the form's own format check before
                        // any machine check.
                        Ui.Field<TextBox>(f, "txRegCode").Text = "ABCDEF-123456";
                        // Clicked after this answer returns, so that the message box it shows is answered.
                        f.BeginInvoke((System.Action)(() => { Ui.Field<Button>(f, "btnOK").PerformClick(); f.Close(); }));
                    });
                    Ui.Call(main, "mnuPrdReg_Click", null, EventArgs.Empty);
                    Assert.Contains("注册码不完整或格式不正确，请检查后重新输入！", Ui.Messages);
                    // The private state stays 0, the unregistered value these tests start from.
                    Assert.Equal(0, Ui.Field<int>(main, "m_nProductState"));
                    Assert.False(File.Exists(RegFile));
                }
                finally { main.Close(); }
            });
        }

        [Fact]
        public void ProductRegistrationRefusesACodeNotMadeForThisMachine()
        {
            Ui.Run(() =>
            {
                Assert.False(File.Exists(RegFile));
                Mainform main = Start();
                try
                {
                    Ui.Messages.Clear();
                    // Full length, so PrdRegForm hands it to Mainform.GetProductState.
                    Ui.Answer<PrdRegForm>(f =>
                    {
                        // A code of the full length but of no real content gets past the format
                        // check and reaches the machine check.
                        Ui.Field<TextBox>(f, "txRegCode").Text = new string('Q', 163);
                        // Clicked after this answer returns, so that the message box it shows is answered.
                        f.BeginInvoke((System.Action)(() => { Ui.Field<Button>(f, "btnOK").PerformClick(); f.Close(); }));
                    });
                    Ui.Call(main, "mnuPrdReg_Click", null, EventArgs.Empty);
                    Assert.Contains("注册码与本机不符，注册失败！", Ui.Messages);
                    Assert.Equal(0, Ui.Field<int>(main, "m_nProductState"));
                    // Both the form's field and the shared ProjectInfo copy must stay 0.
                    Assert.Equal(0, ProjectInfo.Instance.m_nProductState);
                    // The refused code is not left behind as a registration file.
                    Assert.False(File.Exists(RegFile));
                    // Computing the state again right after the refusal still gives 0, so nothing
                    // written during the attempt counts as a registration.
                    Assert.Equal(0, (int)Ui.Call(main, "GetProductState"));
                }
                finally { main.Close(); }
            });
        }

        [Fact]
        public void AboutShowsTheProgramTitle()
        {
            Ui.Run(() =>
            {
                Mainform main = Start();
                try
                {
                    string name = null;
                    Ui.Answer<frmAbout>(f =>
                    {
                        name = Ui.Field<Label>(f, "lblName").Text;
                        Ui.Field<Button>(f, "btnOK").PerformClick();
                    });
                    Ui.Call(main, "MenuItemHelpAbout_Click", null, EventArgs.Empty);
                    // The about label shows the same text as the window title, so it carries the
                    // trial marking as well.
                    Assert.Equal(main.Text, name);
                    Assert.Contains("试用版", name);
                }
                finally { main.Close(); }
            });
        }
    }
}
