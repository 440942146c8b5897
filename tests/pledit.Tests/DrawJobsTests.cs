/*
 * Tests drive fault-tree drawing end to end through a live Mainform, calling its named handlers
 * and answering the dialogs and message boxes those handlers open. Each test goes through Run,
 * which starts a fresh project with one tree active, hands it to the test body and closes the form
 * afterwards. Most tests first build the same five-event tree with DrawTree and then read the
 * results back from the node collection of the active tree, through Find, Gate, Children and Prop.
 * The dialog answers (Ui.Answer, Ui.Reply) are registered before the call that opens the dialog,
 * and each assertion on Ui.Messages counts only what has appeared since NewProject cleared it.
 */
using System;
using System.Drawing;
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
    // Drawing a fault tree: add events and a functional-dependency gate, modify nodes through their
    // property dialogs, delete, copy / paste, undo / redo, move, link style, zoom, font and colour,
    // through Mainform's own handlers and dialogs.
    public class DrawJobsTests
    {
        // A new project with its first tree open, activated as a click on it does.
        private static Mainform NewProject()
        {
            // The project is built by the shared Trees helper, and the same tree is what Tree()
            // returns in every later lookup.
            Mainform main = Trees.NewProject();
            Ui.Call(Tree(), "WorkspaceForm_Activated", null, EventArgs.Empty);
            // Messages from creating and activating the project are dropped, so later Assert.Empty
            // or Single checks see only what the test itself caused.
            Ui.Messages.Clear();
            return main;
        }

        /// <summary>
        /// A new array is taken on every call, so each lookup sees the tree as it is after the
        /// latest edit, undo or paste.
        /// </summary>
        private static Node[] Nodes() => Tree().WorkspaceCaseFlow.Nodes.Cast<Node>().ToArray();

        /// <summary>
        /// First throws if no node carries the text and takes the earliest one if several do, so
        /// tests keep their event names unique within a tree.
        /// </summary>
        private static Node Find(string name) => Nodes().First(n => n.Text == name);

        // The gate under an event, and the events under a gate.
        private static Node Gate(string ev) => Find(ev).OutLinks[0].Dst;

        /// <summary>
        /// The names come back in link order, which is why assertions such as { "M1", "A" } also
        /// check where a new or restored child was placed.
        /// </summary>
        private static string[] Children(string ev) => Gate(ev).OutLinks.Cast<Link>().Select(l => l.Dst.Text).ToArray();

        /// <summary>
        /// Values are compared as strings, so a probability reads back as "0.3" and a gate type as
        /// "1".
        /// </summary>
        private static string Prop(Node n, string name) => Convert.ToString(n.Properties[name].Value);

        // TOP (OR) over M1 (AND) and A (0.1); M1 over B (0.2) and C (0.3).
        private static void DrawTree(Mainform main)
        {
            // The number is the gate type read back later as GateType (1 for TOP's OR gate, 0 for
            // M1's AND gate), and -1 is used for the bottom events, which take a probability
            // instead.
            Add(main, null, "TOP", 1);
            Add(main, "TOP", "M1", 0);
            Add(main, "TOP", "A", -1, "0.1");
            Add(main, "M1", "B", -1, "0.2");
            Add(main, "M1", "C", -1, "0.3");
        }

        private static void Run(System.Action<Mainform> body)
        {
            Ui.Run(() =>
            {
                Mainform main = NewProject();
                // Closing in finally shuts the main form even when an assertion throws, so a
                // failed test does not leave its window open for the next one.
                try { body(main); }
                finally { main.Close(); }
            });
        }

        [Fact]
        public void AddEventDrawsTopMiddleAndBottomEventsUnderTheirGates()
        {
            Run(main =>
            {
                DrawTree(main);
                // EventType reads back as 0, 1 and 2 for the top, the middle and a bottom event.
                Assert.Equal("0", Prop(Find("TOP"), "EventType"));
                Assert.Equal("1", Prop(Find("M1"), "EventType"));
                Assert.Equal("2", Prop(Find("A"), "EventType"));
                Assert.Equal("1", Prop(Gate("TOP"), "GateType"));
                Assert.Equal("0", Prop(Gate("M1"), "GateType"));
                Assert.Equal(new[] { "M1", "A" }, Children("TOP"));
                Assert.Equal(new[] { "B", "C" }, Children("M1"));
                Assert.Equal("0.3", Prop(Find("C"), "Prob"));
                Assert.Empty(Ui.Messages);
            });
        }

        [Fact]
        public void ModifyNodeChangesAnEventAndAGateThroughTheirDialogs()
        {
            Run(main =>
            {
                DrawTree(main);
                Select("B");
                // The answer is registered before the menu call because the handler opens the
                // NodeData dialog modally and only returns once OK is clicked.
                Ui.Answer<NodeData>(f => { f.textBoxName.Text = "B2"; f.tbProb.Text = "0.25"; Ui.Field<Button>(f, "btnOK").PerformClick(); });
                Ui.Call(main, "menuItemModifyNode_Click", null, EventArgs.Empty);
                // Find("B2") only succeeds if the rename was applied as well as the new
                // probability.
                Assert.Equal("0.25", Prop(Find("B2"), "Prob"));

                // 修改节点 on the gate under the event ev, its dialog filled in by set.
                void ModifyGate(string ev, System.Action<GateNodeProp> set)
                {
                    // Selection is cleared first so that only the gate is selected when the modify
                    // handler runs.
                    Select(null);
                    Gate(ev).Selected = true;
                    Ui.Answer<GateNodeProp>(f => { set(f); Ui.Field<Button>(f, "btnOK").PerformClick(); });
                    Ui.Call(main, "menuItemModifyNode_Click", null, EventArgs.Empty);
                }
                // Index 1 turns M1's AND gate into an OR gate; the check after it shows that the
                // gate keeps its children, with the renamed B2 still first.
                ModifyGate("M1", f => Ui.Field<ComboBox>(f, "cbGateType").SelectedIndex = 1);
                Assert.Equal("1", Prop(Gate("M1"), "GateType"));
                Assert.Equal(new[] { "B2", "C" }, Children("M1"));

                // A 2-of-3 表决门 given k 3 is labelled 3/3; a 禁门's condition K renamed W is W.
                Add(main, "TOP", "V", 6, decConst: "2");
                foreach (string ev in new[] { "D", "E", "F" }) Add(main, "V", ev, -1, "0.5");
                Add(main, "TOP", "G", 4, con: "K", conProb: "0.5");
                Add(main, "G", "H", -1, "0.3");
                ModifyGate("V", f => Ui.Field<TextBox>(f, "tbDecConst").Text = "3");
                ModifyGate("G", f => Ui.Field<TextBox>(f, "txConNodeName").Text = "W");
                // The label is read from the voting gate's first child node, which shows k over
                // the number of inputs.
                Assert.Equal("3/3", Gate("V").Children[0].Text);
                Assert.Equal(new[] { "W", "H" }, Children("G"));
            });
        }

        // An FDEP gate with trigger A and triggered event C (or dependent), as the dialog's pickers fill them in.
        private static Node AddFdep(Mainform main, string dependent = "C")
        {
            // The answer fills in the form's fields directly, the same as its pickers would: the
            // trigger's name, its node index and the leaf flag.
            Ui.Answer<FuncRelGateForm>(f =>
            {
                Ui.Field<TextBox>(f, "txConNodeName").Text = "A";
                f.m_nTriggerNodeIndex = Find("A").Index;
                f.m_bLeafTrigerNode = true;
                // A row of the triggered-event list holds a sequence number, the event's name as
                // its second column, and the event's node index in Tag.
                ListViewItem row = new ListViewItem("1");
                row.SubItems.Add(dependent);
                row.Tag = Find(dependent).Index;
                Ui.Field<ListView>(f, "lvEventList").Items.Add(row);
                Ui.Field<Button>(f, "buttonOK").PerformClick();
            });
            Ui.Call(main, "menuItemAddFdep_Click", null, EventArgs.Empty);
            // Single throws unless exactly one node has gate type 14, so a second FDEP gate in the
            // tree would fail this helper.
            return Nodes().Single(n => Prop(n, "GateType") == "14");
        }

        [Fact]
        public void FunctionalDependencyGateJoinsTheTriggerToTheTriggeredEvent()
        {
            Run(main =>
            {
                DrawTree(main);
                Node fdep = AddFdep(main);
                // The gate's first link leads to the trigger and the later ones lead to the
                // triggered events.
                Assert.Equal(new[] { "A", "C" }, fdep.OutLinks.Cast<Link>().Select(l => l.Dst.Text).ToArray());
            });
        }

        [Fact]
        public void FunctionalDependencyGateCopyOfAMiddleEventTakesItsName()
        {
            Run(main =>
            {
                DrawTree(main);
                Node fdep = AddFdep(main, "M1");
                // The copy made for the middle event M1 carries M1's own name.
                Assert.Equal(new[] { "A", "M1" }, fdep.OutLinks.Cast<Link>().Select(l => l.Dst.Text).ToArray());
            });
        }

        [Fact]
        public void DeletingAFunctionalDependencyGateRemovesItWithItsCopiesUntilUndo()
        {
            Run(main =>
            {
                DrawTree(main);
                // The count is taken before the gate is added, so getting it back after the
                // deletion shows that the gate and the copies it made are all gone.
                int count = Nodes().Length;
                AddFdep(main);
                Select("FDEP");
                // The Yes reply is queued for the confirmation box that the delete handler shows.
                Ui.Reply(DialogResult.Yes);
                Ui.Call(main, "MenuItemEditDelete_Click", null, EventArgs.Empty);
                Assert.Equal("确认删除《FDEP》节点吗？", Ui.Messages.Single());
                Assert.Equal(count, Nodes().Length);
                // Deleting the gate leaves M1's own children as they were.
                Assert.Equal(new[] { "B", "C" }, Children("M1"));

                Ui.Call(main, "toolStripButton1Undo_Click", null, EventArgs.Empty);
                Assert.Single(Nodes(), n => Prop(n, "GateType") == "14");
                // Undo restores the gate in place, and the project still holds the one tree it
                // started with.
                Assert.Same(Tree(), ProjectInfo.Instance.workspaceList.Cast<WorkspaceForm>().Single());
            });
        }

        [Fact]
        public void ModifyNodeRefusesAProbabilityWithAnEmptyExponent()
        {
            Run(main =>
            {
                DrawTree(main);
                Select("B");
                // BeginInvoke delays the clicks until the dialog is running, so the error box
                // raised by OK can be answered while the dialog is still open.
                Ui.Answer<NodeData>(f => f.BeginInvoke(new System.Action(() =>
                {
                    f.tbProb.Text = "2.5E-";
                    try { Ui.Field<Button>(f, "btnOK").PerformClick(); }
                    finally { f.buttonCancel.PerformClick(); }
                })));
                Ui.Call(main, "menuItemModifyNode_Click", null, EventArgs.Empty);
                Assert.Equal("事件发生概率数据不正确！", Ui.Messages.Single());
                // The refused value is not saved, so B keeps the 0.2 that DrawTree gave it.
                Assert.Equal("0.2", Prop(Find("B"), "Prob"));
            });
        }

        [Fact]
        public void DeleteAsksAndRemovesTheEventThenUndoAndRedo()
        {
            Run(main =>
            {
                DrawTree(main);
                int count = Nodes().Length;
                Select("A");
                Ui.Reply(DialogResult.Yes);
                Ui.Call(main, "toolStripButtonDelete_Click", null, EventArgs.Empty);
                // Contains is used here, while the FDEP delete test checks the same wording with
                // Equal.
                Assert.Contains("确认删除《A》节点吗？", Ui.Messages.Single());
                Assert.Equal(new[] { "M1" }, Children("TOP"));

                Ui.Call(main, "toolStripButton1Undo_Click", null, EventArgs.Empty);
                // Undo puts back the whole count and puts A back in its old place after M1.
                Assert.Equal(count, Nodes().Length);
                Assert.Equal(new[] { "M1", "A" }, Children("TOP"));
                Ui.Call(main, "toolStripButton1Redo_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "M1" }, Children("TOP"));
            });
        }

        [Fact]
        public void CopyAndPasteAddsTheEventUnderAnotherMiddleEvent()
        {
            Run(main =>
            {
                DrawTree(main);
                // M2 is given a child first, so the check below can show that the paste is added
                // after the existing D.
                Add(main, "TOP", "M2", 0);
                Add(main, "M2", "D", -1, "0.4");
                Select("B");
                Ui.Call(main, "toolStripButtonCopy_Click", null, EventArgs.Empty);
                Select("M2");
                Ui.Call(main, "toolStripButtonPaste_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "D", "B" }, Children("M2"));
                // A copy leaves the source untouched: B is still under M1.
                Assert.Equal(new[] { "B", "C" }, Children("M1"));
                Assert.Empty(Ui.Messages);
            });
        }

        [Fact]
        public void PasteAfterCutAddsNoOtherEvent()
        {
            Run(main =>
            {
                DrawTree(main);
                Add(main, "TOP", "M2", 0);
                Add(main, "M2", "D", -1, "0.4");
                Select("B");
                Ui.Reply(DialogResult.Yes);
                // Cut also asks for confirmation, answered by the Yes queued just before it, and
                // it removes B at once.
                Ui.Call(main, "MenuItemEditCut_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "C" }, Children("M1"));
                Select("M2");
                Ui.Call(main, "toolStripButtonPaste_Click", null, EventArgs.Empty);
                // After a cut, pasting adds nothing under M2.
                Assert.Equal(new[] { "D" }, Children("M2"));
            });
        }

        [Fact]
        public void TopEventPastesUnderAnotherTreeAndCopyAfterDeleteDoesNothing()
        {
            Run(main =>
            {
                // TOP copied in tree 1 and pasted under M2 of a second tree: TOP and its sub-tree
                // stand under M2's gate, TOP as a middle event.
                DrawTree(main);
                Select("TOP");
                Ui.Call(main, "toolStripButtonCopy_Click", null, EventArgs.Empty);
                Ui.Answer<NewFtaDlg>(f => { Ui.Field<TextBox>(f, "txName").Text = "t2"; Ui.Field<Button>(f, "btnOK").PerformClick(); });
                Ui.Call(main, "menuItemAddTree_Click", null, EventArgs.Empty);
                // Pump lets the new tree's window open and become active before events are added
                // to it.
                Ui.Pump();
                // The new tree is the last entry in the project's workspace list.
                WorkspaceForm t2 = ProjectInfo.Instance.workspaceList.Cast<WorkspaceForm>().Last();
                Add(main, null, "T2", 1);
                Add(main, "T2", "M2", 0);
                Add(main, "M2", "D", -1, "0.4");
                Select("M2");
                Ui.Call(main, "toolStripButtonPaste_Click", null, EventArgs.Empty);
                Node top = t2.WorkspaceCaseFlow.Nodes.Cast<Node>().Single(n => n.Text == "TOP");
                // Two steps up from the pasted TOP are its gate and then M2, which shows it was
                // linked under M2's gate.
                Assert.Equal("M2", top.InLinks[0].Org.InLinks[0].Org.Text);
                // TOP's own gate comes along with the paste and still holds M1 and A.
                Assert.Equal(new[] { "M1", "A" }, top.OutLinks[0].Dst.OutLinks.Cast<Link>().Select(l => l.Dst.Text).ToArray());
                // 删除 leaves nothing selected; 复制 then copies nothing.
                Select("D");
                Ui.Reply(DialogResult.Yes);
                Ui.Call(main, "toolStripButtonDelete_Click", null, EventArgs.Empty);
                // With nothing selected after the deletion, this copy adds no message, and the
                // paste further down sees what T2's copy puts on the clipboard.
                Ui.Call(main, "toolStripButtonCopy_Click", null, EventArgs.Empty);
                // T2's copy holds an event named TOP: pasted under tree 1's TOP it is refused.
                Select("T2");
                Ui.Call(main, "toolStripButtonCopy_Click", null, EventArgs.Empty);
                // Tree 1 is activated and the messages pumped, so the paste below acts on tree 1
                // and not on t2.
                Tree().Activate();
                Ui.Pump();
                Select("TOP");
                Ui.Call(main, "toolStripButtonPaste_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "M1", "A" }, Children("TOP"));
                // Last is used because the delete confirmation earlier in this test is also in
                // Ui.Messages.
                Assert.Equal("复制的节点集合中的节点不能与潜在的前辈节点同名!", Ui.Messages.Last());
            });
        }

        [Fact]
        public void MoveNodeByMenuAndSubtreeByCtrlArrow()
        {
            Run(main =>
            {
                DrawTree(main);
                Select("A");
                PointF a = Find("A").Location;
                Ui.Call(main, "menuItemMoveDown_Click", null, EventArgs.Empty);
                // A move from the menu shifts only the selected node, by one unit down in Y.
                Assert.Equal(new PointF(a.X, a.Y + 1), Find("A").Location);

                Select("M1");
                PointF m1 = Find("M1").Location, c = Find("C").Location, top = Find("TOP").Location;
                // Ctrl+Left moves the selected event together with the nodes under it by one unit
                // in X, and leaves the events above it where they are.
                Ui.Call(main, "Mainform_OnKeyDown", main, new KeyEventArgs(Keys.Control | Keys.Left));
                Assert.Equal(new PointF(m1.X - 1, m1.Y), Find("M1").Location);
                Assert.Equal(new PointF(c.X - 1, c.Y), Find("C").Location);
                Assert.Equal(top, Find("TOP").Location);
            });
        }

        [Fact]
        public void LinkStyleZoomFontAndColour()
        {
            Run(main =>
            {
                DrawTree(main);
                // The tool bar's curve item: the links and the view menu's check follow it.
                Ui.Call(main, "toolStripMenuItemCurve_Click", null, EventArgs.Empty);
                Assert.All(Gate("M1").OutLinks.Cast<Link>(), l => Assert.Equal(LineStyle.Curve, l.Line.Style));
                Assert.True(Ui.Field<MenuItem>(main, "menuItemViewLinkStyleCurve").Checked);
                Assert.False(Ui.Field<MenuItem>(main, "menuItemViewLinkStyleOrthLine").Checked);
                Ui.Call(main, "mnuZoomIn150_Click", null, EventArgs.Empty);
                // Assert.Equal on floats compares exactly, so the zoom must land on exactly these
                // values.
                Assert.Equal(1.4f, Tree().WorkspaceCaseFlow.Zoom.X);
                Ui.Call(main, "mnuZoomOut50_Click", null, EventArgs.Empty);
                Assert.Equal(0.6f, Tree().WorkspaceCaseFlow.Zoom.X);

                // What the font and colour dialogs hand back, with nothing selected: every node.
                Select(null);
                Font bold = new Font("Arial", 11f, FontStyle.Bold);
                // The helper is called directly with the values the dialogs would hand back, so no
                // dialog has to be answered.
                FormToolUtils.MenuStripAndToolbarUtils.SetFont(bold);
                FormToolUtils.MenuStripAndToolbarUtils.SetTextColor(Color.Red);
                // Bold is checked on a bottom event and the red colour on the top event, which
                // shows both reached nodes at different levels.
                Assert.True(Find("B").Font.Bold);
                Assert.Equal(Color.Red, Find("TOP").TextColor);

            });
        }

        [Fact]
        public void TopEventRefusesANotGateWhenAddedAndWhenModified()
        {
            Run(main =>
            {
                // 非门 picked for a top event, then OK: the message, and the top event's gate is an
                // AND gate, in the event dialog and in the gate dialog alike.
                Ui.Answer<EventProp>(f => f.BeginInvoke(new System.Action(() =>
                {
                    // The tree is still empty, so this dialog creates the top event.
                    Ui.Field<TextBox>(f, "tbName").Text = "TOP";
                    Ui.Field<RadioButton>(f, "radioTopEvent").Checked = true;
                    // Index 2 is the 非门 entry, which the top event refuses.
                    Ui.Field<ComboBox>(f, "cbGateType").SelectedIndex = 2;
                    Ui.Field<Button>(f, "btnOK").PerformClick();
                })));
                // AddEvent is called with no arguments; with the tree empty and nothing selected,
                // it opens the event dialog for a top event.
                Ui.Call(main, "AddEvent");
                // Pump lets the deferred clicks and the resulting message box finish before the
                // tree is read.
                Ui.Pump();
                Assert.Equal("0", Prop(Gate("TOP"), "GateType"));
                Select(null);
                Gate("TOP").Selected = true;
                Ui.Answer<GateNodeProp>(f => f.BeginInvoke(new System.Action(() =>
                {
                    Ui.Field<ComboBox>(f, "cbGateType").SelectedIndex = 2;
                    Ui.Field<Button>(f, "btnOK").PerformClick();
                })));
                Ui.Call(main, "menuItemModifyNode_Click", null, EventArgs.Empty);
                // Both refusals are recorded in order: the first from the event dialog and the
                // second from the gate dialog.
                Assert.Equal(new[] { "顶事件不能选用非门、转移门！", "顶事件不能应用非门！" }, Ui.Messages.ToArray());
                // After both refusals the top event's gate is still an AND gate.
                Assert.Equal("0", Prop(Gate("TOP"), "GateType"));
            });
        }

        [Fact]
        public void ABottomEventCannotTakeAChild()
        {
            Run(main =>
            {
                DrawTree(main);
                int count = Nodes().Length;
                Select("A");
                Ui.Call(main, "AddEvent");
                // No dialog is answered here; the handler refuses before opening one, so the node
                // count stays the same.
                Assert.Equal("顶事件或者中间事件才能添加前导事件！", Ui.Messages.Single());
                Assert.Equal(count, Nodes().Length);
            });
        }

        [Fact]
        public void AddingWithNothingSelectedInANonEmptyTreeIsRefused()
        {
            Run(main =>
            {
                Add(main, null, "TOP", 0);
                Select(null);
                Ui.Call(main, "AddEvent");
                // StartsWith is used because only the start of the message is checked.
                Assert.StartsWith("添加前导事件需要有明确的结果事件", Ui.Messages.Single());
                // TOP is the only node with that text, so nothing new was added.
                Assert.Single(Nodes(), n => n.Text == "TOP");
            });
        }

        [Fact]
        public void AnEmptyEventNameIsRefusedAndNothingIsAdded()
        {
            Run(main =>
            {
                Ui.Answer<EventProp>(f =>
                {
                    Ui.Field<TextBox>(f, "tbName").Text = "";
                    // Clicked once the answer returns, so the program's message box can be answered.
                    f.BeginInvoke(new System.Action(() =>
                    {
                        Ui.Field<Button>(f, "btnOK").PerformClick();
                        // Cancel closes the dialog after the refused OK, because the refusal keeps
                        // it open.
                        Ui.Field<Button>(f, "btnCancel").PerformClick();
                    }));
                });
                Ui.Call(main, "AddEvent");
                Assert.Equal("事件名称不能为空！", Ui.Messages.Single());
                // The tree started empty and nothing was added, so it is still empty.
                Assert.Empty(Nodes());
            });
        }

        [Fact]
        public void ANewTriggerStaysNewWhenTheTreePickerIsCancelledOrRefused()
        {
            Run(main =>
            {
                // 新建 gives the trigger E; 选择 then cancelled, and 选择 of C (already in the list)
                // refused: the gate is built with the new trigger E over C.
                DrawTree(main);
                // This answer serves btnNew and makes the new trigger E with probability 0.4.
                Ui.Answer<TriggerEventForm>(f => { f.tbName.Text = "E"; f.tbProb.Text = "0.4"; Ui.Field<Button>(f, "btnOK").PerformClick(); });
                // The first btnSelNode opens the tree picker, and this answer cancels it.
                Ui.Answer<frmNodeTree>(p => Ui.Field<Button>(p, "buttonCancel").PerformClick());
                // Two answers that pick C are queued, for buttonAddNode and then for the second
                // btnSelNode; that second pick is refused because C is already in the list.
                for (int i = 0; i < 2; i++)
                    Ui.Answer<frmNodeTree>(p =>
                    {
                        Ui.Field<ListView>(p, "lvNodeList").Items.Cast<ListViewItem>().First(it => it.SubItems[1].Text == "C").Selected = true;
                        Ui.Field<Button>(p, "btnConfirm").PerformClick();
                    });
                Ui.Answer<FuncRelGateForm>(f => f.BeginInvoke(new System.Action(() =>
                {
                    // The buttons are clicked in the order the test name describes, and buttonOK
                    // builds the gate from what they left behind.
                    foreach (string button in new[] { "btnNew", "btnSelNode", "buttonAddNode", "btnSelNode", "buttonOK" })
                        Ui.Field<Button>(f, button).PerformClick();
                })));
                Ui.Call(main, "menuItemAddFdep_Click", null, EventArgs.Empty);
                Node fdep = Nodes().Single(n => Prop(n, "GateType") == "14");
                Assert.Equal(new[] { "E", "C" }, fdep.OutLinks.Cast<Link>().Select(l => l.Dst.Text).ToArray());
                // The trigger is a new event with the probability given to it in TriggerEventForm.
                Assert.Equal("0.4", Prop(fdep.OutLinks[0].Dst, "Prob"));
                // Single shows that cancelling the picker showed no message.
                Assert.Equal("同被触发事件相同，选择无效！", Ui.Messages.Single());
            });
        }

        [Fact]
        public void TheEventNameComesBackWhenTheSameTransferGateIsLeft()
        {
            Run(main =>
            {
                // 相同转移门 hides the name; another gate picked after it shows the name again.
                Add(main, null, "TOP", 1);
                Select("TOP");
                // The flag is set inside the deferred action and read only after AddEvent returns.
                bool shown = false;
                Ui.Answer<EventProp>(f => f.BeginInvoke(new System.Action(() =>
                {
                    ComboBox gate = Ui.Field<ComboBox>(f, "cbGateType");
                    // Index 7 hides the event name; index 1 right after it has to bring both the
                    // text box and its label back.
                    gate.SelectedIndex = 7;
                    gate.SelectedIndex = 1;
                    shown = Ui.Field<TextBox>(f, "tbName").Visible && Ui.Field<Label>(f, "labelEventName").Visible;
                    // Cancel closes the dialog without adding anything.
                    Ui.Field<Button>(f, "btnCancel").PerformClick();
                })));
                Ui.Call(main, "AddEvent");
                Assert.True(shown);
            });
        }

        [Fact]
        public void ChangingAGateTypeKeepsTheLevelOfItsEvent()
        {
            Run(main =>
            {
                // M1's AND gate made a 顺序与门, 表决门, 优先与门 and 顺序相关门 in turn: the gate keeps M1's level.
                DrawTree(main);
                // The combo-box index chosen becomes the GateType read back, as the assertion
                // checks.
                foreach (int type in new[] { 5, 6, 9, 10 })
                {
                    Select(null);
                    Gate("M1").Selected = true;
                    Ui.Answer<GateNodeProp>(f =>
                    {
                        Ui.Field<ComboBox>(f, "cbGateType").SelectedIndex = type;
                        // Only type 5 is given a condition event, here a name and a probability.
                        if (type == 5) { Ui.Field<TextBox>(f, "txConNodeName").Text = "K"; Ui.Field<TextBox>(f, "txConNodeProb").Text = "0.5"; }
                        Ui.Field<Button>(f, "btnOK").PerformClick();
                    });
                    Ui.Call(main, "menuItemModifyNode_Click", null, EventArgs.Empty);
                    Assert.Equal(type.ToString(), Prop(Gate("M1"), "GateType"));
                    // The gate's Level must still equal its event's Level after each change of
                    // type.
                    Assert.Equal(Prop(Find("M1"), "Level"), Prop(Gate("M1"), "Level"));
                }
            });
        }

        [Fact]
        public void ModifyingAFunctionalDependencyGateTakesAnEventAddedAfterIt()
        {
            Run(main =>
            {
                // X, drawn after the FDEP gate, is picked as a second triggered event.
                DrawTree(main);
                AddFdep(main);
                Add(main, "M1", "X", -1, "0.4");
                // Selecting the gate by its "FDEP" text makes the modify handler open
                // FuncRelGateForm for it.
                Select("FDEP");
                Ui.Answer<FuncRelGateForm>(f =>
                {
                    // The new row is numbered 2 and points at X by its node index, the same way
                    // AddFdep fills in the first row.
                    ListViewItem row = new ListViewItem("2");
                    row.SubItems.Add("X");
                    row.Tag = Find("X").Index;
                    Ui.Field<ListView>(f, "lvEventList").Items.Add(row);
                    Ui.Field<Button>(f, "buttonOK").PerformClick();
                });
                Ui.Call(main, "menuItemModifyNode_Click", null, EventArgs.Empty);
                Node fdep = Nodes().Single(n => Prop(n, "GateType") == "14");
                // The existing trigger and triggered event keep their places, and X is linked
                // after them.
                Assert.Equal(new[] { "A", "C", "X" }, fdep.OutLinks.Cast<Link>().Select(l => l.Dst.Text).ToArray());
            });
        }
    }
}
