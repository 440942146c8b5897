// A small stand-in for the diagram control the program was written against: its undo / redo.
// Every change made to items in a graph is recorded as a task; BeginAction / EndAction group
// tasks into one step; the program adds its own tasks with SubmitTask.
using System;
using System.Collections.Generic;

namespace Alrerel.Graph
{
    /// <summary>Kind of an undo step. The versions of the program name some kinds differently;
    /// such names share a value. Program-defined steps (BeginAction codes) start at 1001.</summary>
    public enum Action
    {
        NODE_CREATE = 0, AddNode = NODE_CREATE,
        NODE_RESIZE = 1, CropNode = NODE_RESIZE,
        NODE_DELETE = 2, DeleteSelection = NODE_DELETE,
        NODE_MOVE = 3, UpdatePlacements = NODE_MOVE,
        LINK_CREATE = 4, AddLink = LINK_CREATE,
        LINK_STRETCH = 5, ChangeLinkStretch = LINK_STRETCH,
        LINK_ORIGIN_MOVE = 6, ChangeLinkOrg = LINK_ORIGIN_MOVE,
        LINK_DESTINATION_MOVE = 7, ChangeLinkDst = LINK_DESTINATION_MOVE,
        NODE_TEXT_CHANGE = 8, ChangeNodeText = NODE_TEXT_CHANGE,
        NODE_ZORDER_CHANGE = 9, SendBackDelta = NODE_ZORDER_CHANGE,
        YT_PROP_NODE_CHANGE = 1001, ChangeNodeProps = YT_PROP_NODE_CHANGE, AttributeChange = YT_PROP_NODE_CHANGE,
        YT_PROP_LINK_CHANGE = 1002, ChangeLinkProps = YT_PROP_LINK_CHANGE,
        YT_PASTE = 1003, PasteItems = YT_PASTE,
        YT_ADD_EVENT = 1004, AddEvent = YT_ADD_EVENT,
        YT_DELE_EVENT = 1005, DelEvent = YT_DELE_EVENT,
        CreateFunUse = 1006
    }

    /// <summary>One undoable step. The program derives its own tasks from it and hands them to
    /// SubmitTask after recording the state they restore.</summary>
    public abstract class Task
    {
        public Action Code { get; set; }
        public abstract void Undo();
        public abstract void Redo();
    }

    internal class DelegateTask : Task
    {
        private readonly System.Action undo, redo;

        public DelegateTask(Action code, System.Action undo, System.Action redo)
        {
            Code = code; this.undo = undo; this.redo = redo;
        }
        public override void Undo() { undo(); }
        public override void Redo() { redo(); }
    }

    /// <summary>Tasks undone together, the last first.</summary>
    internal class GroupTask : Task
    {
        public readonly List<Task> Tasks = new List<Task>();

        public GroupTask(Action code) { Code = code; }
        public override void Undo() { for (int i = Tasks.Count - 1; i >= 0; i--) Tasks[i].Undo(); }
        public override void Redo() { foreach (Task t in Tasks) t.Redo(); }
    }

    /// <summary>The undo and redo stacks of one graph.</summary>
    internal class UndoStack
    {
        private readonly List<Task> done = new List<Task>();
        private readonly List<Task> undone = new List<Task>();
        private readonly Stack<GroupTask> open = new Stack<GroupTask>();

        /// <summary>True while a step is being undone or redone; changes made then are not recorded.</summary>
        public bool Replaying { get; private set; }

        public void Begin(Action code) { open.Push(new GroupTask(code)); }

        public void End()
        {
            if (open.Count == 0) return;
            GroupTask g = open.Pop();
            if (g.Tasks.Count > 0) Add(g);
        }

        public void Add(Task task)
        {
            if (Replaying) return;
            if (open.Count > 0) { open.Peek().Tasks.Add(task); return; }
            done.Add(task);
            undone.Clear();
        }

        /// <summary>Undoes the last step. Groups still open are closed first, so a handler raised
        /// inside a step (e.g. AfterAddLink) can undo the whole step.</summary>
        public bool Undo()
        {
            while (open.Count > 0) End();
            if (done.Count == 0) return false;
            Task t = done[done.Count - 1];
            done.RemoveAt(done.Count - 1);
            Run(t.Undo);
            undone.Add(t);
            return true;
        }

        public bool Redo()
        {
            if (undone.Count == 0) return false;
            Task t = undone[undone.Count - 1];
            undone.RemoveAt(undone.Count - 1);
            Run(t.Redo);
            done.Add(t);
            return true;
        }

        public void Clear()
        {
            done.Clear();
            undone.Clear();
            open.Clear();
        }

        private void Run(System.Action a)
        {
            Replaying = true;
            try { a(); }
            finally { Replaying = false; }
        }
    }
}
