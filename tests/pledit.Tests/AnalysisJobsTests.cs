using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Alrerel.Graph;
using pledit.CaseForm;
using Xunit;

namespace pledit.Tests
{
    // Qualitative, quantitative and structural-importance analysis, run from Mainform's own
    // handlers on trees drawn with its own add-event code and property dialog.
    public class AnalysisJobsTests
    {
        // A new project (data mode 0: probabilities, 1: failure rates) with its first tree open.
        private static Mainform NewProject(int dataMode)
        {
            Mainform main = new Mainform();
            main.Show();
            Ui.Pump();
            string dir = Path.Combine(Path.GetTempPath(), "jobsana-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Ui.Answer<NewSolutionDialogForm>(f =>
            {
                Ui.Field<TextBox>(f, "txName").Text = "prj";
                Ui.Field<TextBox>(f, "txPath").Text = dir;
                if (dataMode == 1) Ui.Field<RadioButton>(f, "rbExpoRate").Checked = true;
                Ui.Field<Button>(f, "btnOK").PerformClick();
            });
            Ui.Call(main, "NewProject");
            Ui.Pump();
            return main;
        }

        private static WorkspaceForm Tree() => ProjectInfo.Instance.workspaceList.Cast<WorkspaceForm>().First();

        // Selects the event named parent (none for the top event) and adds an event under it
        // through Mainform.AddEvent and the EventProp dialog. gate: the gate list index; for a
        // bottom event gate < 0 and prob is typed into the probability box.
        private static void Add(Mainform main, string parent, string name, int gate, string prob = null, string dormProb = null)
        {
            foreach (Node nd in Tree().WorkspaceCaseFlow.Nodes) nd.Selected = nd.Text == parent;
            Ui.Answer<EventProp>(f =>
            {
                Ui.Field<TextBox>(f, "tbName").Text = name;
                if (parent == null) Ui.Field<RadioButton>(f, "radioTopEvent").Checked = true;
                else if (gate >= 0) Ui.Field<RadioButton>(f, "radioBaseEvent").Checked = true;
                else Ui.Field<RadioButton>(f, "radioBottomEvent").Checked = true;
                if (gate >= 0) Ui.Field<ComboBox>(f, "cbGateType").SelectedIndex = gate;
                if (prob != null) f.txHappenProb.Text = prob;
                if (dormProb != null) f.txDormProb.Text = dormProb;
                Ui.Field<Button>(f, "btnOK").PerformClick();
            });
            Ui.Call(main, "AddEvent");
            Ui.Pump();
        }

        // Runs the qualitative analysis from its menu handler; returns the rows of MinCurSetForm.
        private static List<string> CutSets(Mainform main)
        {
            List<string> rows = new List<string>();
            Ui.Answer<MinCurSetForm>(f =>
            {
                foreach (ListViewItem it in Ui.Field<ListView>(f, "lvCutResult").Items) rows.Add(it.SubItems[1].Text);
                f.Close();
            });
            Ui.Call(main, "menuItemAttrAnly_Click", null, EventArgs.Empty);
            return rows;
        }

        [Fact]
        public void QualitativeAnalysisOfAnAndTreeGivesOneCutSet()
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject(0);
                try
                {
                    Add(main, null, "T", 0);
                    Add(main, "T", "A", -1, "0.1");
                    Add(main, "T", "B", -1, "0.2");
                    List<string> rows = CutSets(main);
                    Assert.Equal(new[] { "A;B" }, rows.ToArray());
                }
                finally { main.Close(); }
            });
        }
    }
}
