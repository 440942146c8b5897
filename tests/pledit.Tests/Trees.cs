using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Alrerel.Graph;
using pledit.CaseForm;
using pledit.DialogForm;

namespace pledit.Tests
{
    // Builds projects and trees the way a user does: Mainform's own new-project and add-event
    // handlers, their dialogs answered through Ui.
    internal static class Trees
    {
        // The main window, shown and loaded.
        internal static Mainform Start()
        {
            Mainform main = new Mainform();
            main.Show();
            Ui.Pump();
            return main;
        }

        // An empty folder of its own under the temp folder.
        internal static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "pledit-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        // A new project (data mode 0: probabilities, 1: failure rates, 2: exponential or normal lives) with its first tree open.
        internal static Mainform NewProject(int dataMode = 0)
        {
            Mainform main = Start();
            string dir = NewFolder();
            Ui.Answer<NewSolutionDialogForm>(f =>
            {
                Ui.Field<TextBox>(f, "txName").Text = "prj";
                Ui.Field<TextBox>(f, "txPath").Text = dir;
                if (dataMode == 1) Ui.Field<RadioButton>(f, "rbExpoRate").Checked = true;
                if (dataMode == 2) Ui.Field<RadioButton>(f, "rbMixRate").Checked = true;
                Ui.Field<Button>(f, "btnOK").PerformClick();
            });
            Ui.Call(main, "NewProject");
            Ui.Pump();
            return main;
        }

        internal static WorkspaceForm Tree() => ProjectInfo.Instance.workspaceList.Cast<WorkspaceForm>().First();

        // Selects the event named parent (none for the top event) and adds an event under it
        // through Mainform.AddEvent and the EventProp dialog. gate: the gate list index; for a
        // bottom event gate < 0 and prob is typed into the probability box; con and conProb: the
        // condition event and 触发概率 of a 禁门 or 顺序与门.
        internal static void Add(Mainform main, string parent, string name, int gate, string prob = null, string dormProb = null, string decConst = null, string con = null, string conProb = null)
        {
            Select(parent);
            Ui.Answer<EventProp>(f =>
            {
                Ui.Field<TextBox>(f, "tbName").Text = name;
                if (parent == null) Ui.Field<RadioButton>(f, "radioTopEvent").Checked = true;
                else if (gate >= 0) Ui.Field<RadioButton>(f, "radioBaseEvent").Checked = true;
                else Ui.Field<RadioButton>(f, "radioBottomEvent").Checked = true;
                if (gate >= 0) Ui.Field<ComboBox>(f, "cbGateType").SelectedIndex = gate;
                if (prob != null) f.txHappenProb.Text = prob;
                if (dormProb != null) f.txDormProb.Text = dormProb;
                if (decConst != null) Ui.Field<TextBox>(f, "tbDecConst").Text = decConst;
                if (con != null) { Ui.Field<TextBox>(f, "txConNodeName").Text = con; Ui.Field<TextBox>(f, "txConNodeProb").Text = conProb; }
                Ui.Field<Button>(f, "btnOK").PerformClick();
            });
            Ui.Call(main, "AddEvent");
            Ui.Pump();
        }

        // Adds tree S beside the open one (添加故障树), with its top event S under gate and the rest
        // drawn by draw, then makes the first tree active again.
        internal static void AddTreeS(Mainform main, int gate, System.Action draw)
        {
            Ui.Answer<NewFtaDlg>(f =>
            {
                Ui.Field<TextBox>(f, "txName").Text = "S";
                Ui.Field<Button>(f, "btnOK").PerformClick();
            });
            Ui.Call(main, "menuItemAddTree_Click", null, EventArgs.Empty);
            Ui.Pump();
            Add(main, null, "S", gate);
            draw();
            Tree().Activate();
            Ui.Pump();
        }

        // Adds under the event named parent a 子树 event S, standing for the top event of tree S.
        internal static void AddSonTreeEvent(Mainform main, string parent)
        {
            Select(parent);
            Ui.Answer<EventProp>(f =>
            {
                Ui.Field<TextBox>(f, "tbName").Text = "S";
                Ui.Field<RadioButton>(f, "rdSonTree").Checked = true;
                Ui.Field<Button>(f, "btnOK").PerformClick();
            });
            Ui.Call(main, "AddEvent");
            Ui.Pump();
        }

        // Selects the events named name in every open tree (the active one is the one acted on).
        internal static void Select(string name)
        {
            foreach (WorkspaceForm wf in ProjectInfo.Instance.workspaceList)
                foreach (Node nd in wf.WorkspaceCaseFlow.Nodes) nd.Selected = nd.Text == name;
        }
    }
}
