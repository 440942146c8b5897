using System;
using System.Collections.Generic;
using System.Globalization;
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
    // New / open / save project and add / open / rename / close a tree, from Mainform's menu
    // handlers and the solution explorer's menus.
    public class ProjectJobsTests
    {
        // File > New project, answered with name and folder.
        private static void NewProject(Mainform main, string dir, string name)
        {
            Ui.Answer<NewSolutionDialogForm>(f =>
            {
                Ui.Field<TextBox>(f, "txName").Text = name;
                Ui.Field<TextBox>(f, "txPath").Text = dir;
                Ui.Field<Button>(f, "btnOK").PerformClick();
            });
            Ui.Call(main, "MenuItemFileNew_Click", null, EventArgs.Empty);
            Ui.Pump();
        }

        // File > Open project, the file picked in the framework's file dialog.
        private static void OpenProject(Mainform main, string prjFile)
        {
            Ui.AnswerNamed("DialogForm", f =>
            {
                object dlg = Ui.Field<object>(f, "owner");
                Ui.Field<ComboBox>(dlg, "fileNameComboBox").Text = prjFile;
                Ui.Field<Button>(dlg, "openSaveButton").PerformClick();
            });
            Ui.Call(main, "MenuItemFileOpen_Click", null, EventArgs.Empty);
            Ui.Pump();
        }

        // Several tries in one dialog, each refusal a message box: run from the dialog's own
        // message loop, so that the message boxes get answered in between.
        private static void Typed(Form dialog, System.Action tries) => dialog.BeginInvoke(tries);

        // A click on the drawing of the open tree named name, which makes it the active tree.
        private static void ClickTree(string name)
        {
            ProjectInfo.Instance.workspaceList.Single(w => w.Text == name).WorkspaceCaseFlow.Focus();
            Ui.Pump();
        }

        private static WorkspaceForm Active() =>
            ProjectInfo.Instance.workspaceList.Cast<WorkspaceForm>().Single(w => w.IsActivated);

        // Edit > Add event under the event named parent (none: the top event), through EventProp.
        private static void Add(Mainform main, string parent, string name, string prob = null)
        {
            foreach (Node nd in Active().WorkspaceCaseFlow.Nodes) nd.Selected = nd.Text == parent;
            Ui.Answer<EventProp>(f =>
            {
                Ui.Field<TextBox>(f, "tbName").Text = name;
                if (parent == null) Ui.Field<RadioButton>(f, "radioTopEvent").Checked = true;
                else Ui.Field<RadioButton>(f, "radioBottomEvent").Checked = true;
                if (prob == null) Ui.Field<ComboBox>(f, "cbGateType").SelectedIndex = 0;
                else f.txHappenProb.Text = prob;
                Ui.Field<Button>(f, "btnOK").PerformClick();
            });
            Ui.Call(main, "AddEvent");
            Ui.Pump();
        }

        // Each node with its kind, gate, probability and parent; sorted.
        private static List<string> Shape(WorkspaceForm wf)
        {
            List<string> rows = new List<string>();
            foreach (Node nd in wf.WorkspaceCaseFlow.Nodes)
            {
                string row = nd.Text;
                foreach (string p in new[] { "NodeType", "EventType", "GateType", "Prob" })
                    row += "|" + p + "=" + Convert.ToString(nd.Properties[p].Value, CultureInfo.InvariantCulture);
                row += "|in=" + string.Join(",", nd.InLinks.Cast<Link>().Select(l => l.Org.Text + "/" + l.Org.Properties["GateType"].Value));
                rows.Add(row);
            }
            rows.Sort(StringComparer.Ordinal);
            return rows;
        }

        private static List<string> ExplorerTrees() =>
            ProjectInfo.Instance.solutionExplorer.getSolutionExplorerTreeView().Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text).ToList();

        private static TreeNode ExplorerNode(string text) =>
            ProjectInfo.Instance.solutionExplorer.getSolutionExplorerTreeView().Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == text);

        // A new project "pump" with its tree saved, closed and opened again (the tree "pump" is
        // then selected in the explorer, as the program leaves it).
        private static Mainform ReopenedProject(string dir)
        {
            Mainform first = Start();
            try { NewProject(first, dir, "pump"); }
            finally { first.Close(); }
            Mainform main = Start();
            OpenProject(main, Path.Combine(dir, "pump", "pump.pl"));
            return main;
        }

        // File > Rename on the selected explorer node, the new label typed into its edit box.
        private static void Rename(Mainform main, string tree, string label)
        {
            TreeView tv = ProjectInfo.Instance.solutionExplorer.getSolutionExplorerTreeView();
            TreeNode node = ExplorerNode(tree);
            tv.SelectedNode = node;
            Ui.Call(main, "menuItemFileChangeName_Click", null, EventArgs.Empty);
            Ui.Field<TextBox>(tv, "edit_text_box").Text = label;
            node.EndEdit(false);
            Ui.Pump();
        }

        [Fact]
        public void SavedProjectOpensAgainWithTheSameTrees()
        {
            string dir = NewFolder();
            List<string> before = null;
            Ui.Run(() =>
            {
                Mainform main = Start();
                try
                {
                    NewProject(main, dir, "pump");
                    Assert.Equal(new[] { "pump" }, ExplorerTrees());
                    Add(main, null, "T");
                    Add(main, "T", "A", "0.1");
                    Add(main, "T", "B", "0.2");
                    before = Shape(Active());
                    Ui.Call(main, "MenuItemFileSave_Click", null, EventArgs.Empty);
                }
                finally { main.Close(); }
            });
            // A and B hang under T's AND gate (gate type 0).
            Assert.Contains("A|NodeType=0|EventType=2|GateType=|Prob=0.1|in=/0", before);
            Assert.Contains("B|NodeType=0|EventType=2|GateType=|Prob=0.2|in=/0", before);
            Ui.Run(() =>
            {
                Mainform main = Start();
                try
                {
                    OpenProject(main, Path.Combine(dir, "pump", "pump.pl"));
                    Assert.Equal(new[] { "pump" }, ExplorerTrees());
                    ClickTree("pump");
                    Assert.Equal(before, Shape(Active()));
                }
                finally { main.Close(); }
            });
        }
        [Fact]
        public void AddCloseOpenAndRenameATree()
        {
            string dir = NewFolder();
            string folder = Path.Combine(dir, "pump");
            Ui.Run(() =>
            {
                Mainform main = ReopenedProject(dir);
                try
                {
                    // File > Add fault tree while the tree "pump" is selected: the new tree goes
                    // beside it, under the project, and opens.
                    Ui.Answer<NewFtaDlg>(f =>
                    {
                        Ui.Field<TextBox>(f, "txName").Text = "motor";
                        Ui.Field<Button>(f, "btnOK").PerformClick();
                    });
                    Ui.Call(main, "menuItemAddTree_Click", null, EventArgs.Empty);
                    Ui.Pump();
                    Assert.Equal(new[] { "pump", "motor" }, ExplorerTrees());
                    Assert.Equal("motor", Active().Text);
                    Add(main, null, "M");

                    // Close the tree (tool button): it is written to its file.
                    Ui.Call(main, "toolStripButtonCloseTree_Click", null, EventArgs.Empty);
                    Ui.Pump();
                    Assert.Equal(new[] { "pump" }, ProjectInfo.Instance.workspaceList.Select(w => w.Text).ToArray());
                    Assert.Contains("<Text>M</Text>", File.ReadAllText(Path.Combine(folder, "motor.fta")));

                    // Double click on it in the explorer opens it again with its event.
                    TreeView tv = ProjectInfo.Instance.solutionExplorer.getSolutionExplorerTreeView();
                    System.Drawing.Rectangle b = ExplorerNode("motor").Bounds;
                    Ui.Call(ProjectInfo.Instance.solutionExplorer, "solutionExplorerTreeView_MouseDoubleClick", tv,
                        new MouseEventArgs(MouseButtons.Left, 2, b.X + b.Width / 2, b.Y + b.Height / 2, 0));
                    Ui.Pump();
                    Assert.Equal("motor", Active().Text);
                    Assert.Contains(Active().WorkspaceCaseFlow.Nodes.Cast<Node>(), n => n.Text == "M");

                    // Rename it: file, project file, explorer and open window follow.
                    Rename(main, "motor", "valve");
                    Assert.Equal(new[] { "pump", "valve" }, ExplorerTrees());
                    Assert.True(File.Exists(Path.Combine(folder, "valve.fta")));
                    Assert.False(File.Exists(Path.Combine(folder, "motor.fta")));
                    Assert.Contains("Name=\"valve\"", File.ReadAllText(Path.Combine(folder, "pump.pl")));
                    Assert.Equal(new[] { "pump", "valve" }, ProjectInfo.Instance.workspaceList.Select(w => w.Text).ToArray());
                }
                finally { main.Close(); }
            });
        }
        [Fact]
        public void ProjectNameMistakesGiveTheProgramsMessages()
        {
            string dir = NewFolder();
            Ui.Run(() =>
            {
                Mainform main = Start();
                try
                {
                    NewProject(main, dir, "pump");
                    int seen = Ui.Messages.Count;
                    // An empty name, then the name of a project already in that folder; then Cancel.
                    Ui.Answer<NewSolutionDialogForm>(f => Typed(f, () =>
                    {
                        Ui.Field<TextBox>(f, "txPath").Text = dir;
                        Ui.Field<TextBox>(f, "txName").Text = "";
                        Ui.Field<Button>(f, "btnOK").PerformClick();
                        Ui.Field<TextBox>(f, "txName").Text = "pump";
                        Ui.Field<Button>(f, "btnOK").PerformClick();
                        Ui.Field<Button>(f, "btnCancel").PerformClick();
                    }));
                    Ui.Call(main, "MenuItemFileNew_Click", null, EventArgs.Empty);
                    Ui.Pump();
                    Assert.Equal(new[] { "工程名称不能为空！", "存放位置下已经存在名为《pump》的文件夹，请更换工程名称或存放位置！" },
                        Ui.Messages.Skip(seen).ToArray());
                    // The open project stays as it was.
                    Assert.Equal(new[] { "pump" }, ExplorerTrees());
                    Assert.Equal(new[] { "pump" }, ProjectInfo.Instance.workspaceList.Select(w => w.Text).ToArray());
                }
                finally { main.Close(); }
            });
        }

        [Fact]
        public void TreeNameMistakesGiveTheProgramsMessages()
        {
            string dir = NewFolder();
            string folder = Path.Combine(dir, "pump");
            Ui.Run(() =>
            {
                Mainform main = Start();
                try
                {
                    NewProject(main, dir, "pump");
                    int seen = Ui.Messages.Count;
                    // Add fault tree: an empty name, then the name of the tree already there; then Cancel.
                    Ui.Answer<NewFtaDlg>(f => Typed(f, () =>
                    {
                        Ui.Field<Button>(f, "btnOK").PerformClick();
                        Ui.Field<TextBox>(f, "txName").Text = "pump";
                        Ui.Field<Button>(f, "btnOK").PerformClick();
                        Ui.Field<Button>(f, "btnCancel").PerformClick();
                    }));
                    Ui.Call(main, "menuItemAddTree_Click", null, EventArgs.Empty);
                    Ui.Pump();
                    Assert.Equal(new[] { "故障树名称不能为空！", "已经存在同名节点，请更换！" }, Ui.Messages.Skip(seen).ToArray());
                    Assert.Equal(new[] { "pump" }, ExplorerTrees());

                    // Explorer > Add fault tree on the project, then rename it to the other tree's
                    // name and to nothing: refused, the files stay.
                    TreeView tv = ProjectInfo.Instance.solutionExplorer.getSolutionExplorerTreeView();
                    tv.SelectedNode = tv.Nodes[0];
                    Ui.Answer<NewFtaDlg>(f =>
                    {
                        Ui.Field<TextBox>(f, "txName").Text = "motor";
                        Ui.Field<Button>(f, "btnOK").PerformClick();
                    });
                    Ui.Call(ProjectInfo.Instance.solutionExplorer, "AddNewFile_Click", null, EventArgs.Empty);
                    Assert.Equal(new[] { "pump", "motor" }, ExplorerTrees());
                    seen = Ui.Messages.Count;
                    Rename(main, "motor", "pump");
                    ExplorerNode("motor").EndEdit(true);
                    Rename(main, "motor", "");
                    ExplorerNode("motor").EndEdit(true);
                    Assert.Equal(new[] { "已经存在同名节点，请更换！", "名称不能为空!" }, Ui.Messages.Skip(seen).ToArray());
                    Assert.Equal(new[] { "pump", "motor" }, ExplorerTrees());
                    Assert.True(File.Exists(Path.Combine(folder, "motor.fta")));

                    // The refused rename left the tree as it was: deleting it (explorer selected,
                    // Delete tool button, Yes) removes its file.
                    tv.SelectedNode = ExplorerNode("motor");
                    tv.Focus();
                    Ui.Reply(DialogResult.Yes);
                    Ui.Call(main, "toolStripButtonDelete_Click", null, EventArgs.Empty);
                    Assert.Equal(new[] { "pump" }, ExplorerTrees());
                    Assert.False(File.Exists(Path.Combine(folder, "motor.fta")));
                }
                finally { main.Close(); }
            });
        }

        [Fact]
        public void EmptyTreeOpenedFromTheMenuAndAnEmptyProjectName()
        {
            string dir = NewFolder();
            Ui.Run(() =>
            {
                Mainform main = Start();
                try
                {
                    NewProject(main, dir, "pump");
                    TreeView tv = ProjectInfo.Instance.solutionExplorer.getSolutionExplorerTreeView();
                    tv.SelectedNode = tv.Nodes[0];
                    Ui.Answer<NewFtaDlg>(f =>
                    {
                        Ui.Field<TextBox>(f, "txName").Text = "motor";
                        Ui.Field<Button>(f, "btnOK").PerformClick();
                    });
                    Ui.Call(ProjectInfo.Instance.solutionExplorer, "AddNewFile_Click", null, EventArgs.Empty);

                    // Explorer > 打开 on the new tree, its file empty: the window takes the tree's
                    // name, so a double click on it finds that window instead of opening another.
                    tv.SelectedNode = ExplorerNode("motor");
                    Ui.Call(ProjectInfo.Instance.solutionExplorer, "OpenFile_Click", null, EventArgs.Empty);
                    Ui.Pump();
                    System.Drawing.Rectangle b = ExplorerNode("motor").Bounds;
                    Ui.Call(ProjectInfo.Instance.solutionExplorer, "solutionExplorerTreeView_MouseDoubleClick", tv,
                        new MouseEventArgs(MouseButtons.Left, 2, b.X + b.Width / 2, b.Y + b.Height / 2, 0));
                    Ui.Pump();
                    Assert.Equal(new[] { "pump", "motor" }, ProjectInfo.Instance.workspaceList.Select(w => w.Text).ToArray());

                    // Rename the project to nothing: refused, its file and name stay.
                    int seen = Ui.Messages.Count;
                    tv.SelectedNode = tv.Nodes[0];
                    Ui.Call(main, "menuItemFileChangeName_Click", null, EventArgs.Empty);
                    Ui.Field<TextBox>(tv, "edit_text_box").Text = "";
                    tv.Nodes[0].EndEdit(false);
                    Ui.Pump();
                    tv.Nodes[0].EndEdit(true);
                    Assert.Equal(new[] { "名称不能为空!" }, Ui.Messages.Skip(seen).ToArray());
                    Assert.True(File.Exists(Path.Combine(dir, "pump", "pump.pl")));
                    Assert.Equal("pump", ProjectInfo.Instance.solutionName);
                }
                finally { main.Close(); }
            });
        }
    }
}
