// A small stand-in for the diagram control the program was written against: the drawing surface
// that holds nodes and links, keeps the selection and the undo history, paints and answers the
// mouse. Only the members the program uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Alrerel.Graph
{
    public partial class TalGraph : ScrollableControl
    {
        public delegate void AfterAddLinkEventHandler(object sender, AfterAddLinkEventArgs e);
        public delegate void AfterMoveEventHandler(object sender, EventArgs e);
        public delegate void AfterResizeEventHandler(object sender, EventArgs e);
        public delegate void AfterStretchEventHandler(object sender, EventArgs e);
        public delegate void LinkOwnerDrawEventHandler(object sender, LinkOwnerDrawEventArgs e);
        public delegate void BeforeRemoveNodeEventHandler(object sender, BeforeRemoveNodeEventArgs e);
        public delegate void ReadXMLNodeExtraDataEventHandler(object sender, ReadXMLNodeExtraDataEventArgs e);
        public delegate void WriteXMLNodeExtraDataEventHandler(object sender, WriteXMLNodeExtraDataEventArgs e);

        /// <summary>Raised after the user drew a link; the link is already in the graph, and the
        /// handler may Undo() it.</summary>
        public event AfterAddLinkEventHandler AfterAddLink;
        /// <summary>Raised after the user dragged nodes.</summary>
        public event AfterMoveEventHandler AfterMove;
        /// <summary>Raised after the user resized a node with its handle.</summary>
        public event AfterResizeEventHandler AfterResize;
        /// <summary>Raised after the user dragged a bend of a polyline link.</summary>
        public event AfterStretchEventHandler AfterStretch;
        /// <summary>With OwnerDraw set, raised for each link instead of drawing it.</summary>
        public event LinkOwnerDrawEventHandler LinkOwnerDraw;
        public event BeforeRemoveNodeEventHandler BeforeRemoveNode;
        public event ReadXMLNodeExtraDataEventHandler ReadXMLNodeExtraData;
        public event WriteXMLNodeExtraDataEventHandler WriteXMLNodeExtraData;

        internal readonly List<Node> nodes = new List<Node>();
        internal readonly List<Link> links = new List<Link>();
        private readonly UndoStack undo = new UndoStack();
        private readonly ToolTip toolTip = new ToolTip();
        private Zoom zoom = new Zoom(1, 1);
        private int noRecord;

        public TalGraph()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint
                | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = Color.White;
            Nodes = new NodesCollection(this);
            Items = new ItemsCollection(this);
            SelectedItems = new SelectedItemsCollection(this);
            Grid = new Grid(this);
            DefLinkProp = new Link();
            CanUndoRedo = true;
            CanMoveNode = true;
            CanDrawNode = true;
            MultiSel = true;
            CanMultiLink = true;
            LinkCreationMode = LinkCreationMode.Manual;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) toolTip.Dispose();
            base.Dispose(disposing);
        }

        #region settings
        public NodesCollection Nodes { get; private set; }
        /// <summary>Nodes, then links.</summary>
        public ItemsCollection Items { get; private set; }
        public SelectedItemsCollection SelectedItems { get; private set; }
        public Grid Grid { get; private set; }
        /// <summary>Look given to links the user draws.</summary>
        public Link DefLinkProp { get; private set; }
        public bool CanUndoRedo { get; set; }
        public bool CanMoveNode { get; set; }
        /// <summary>Dragging on an empty place draws a new node.</summary>
        public bool CanDrawNode { get; set; }
        /// <summary>Ctrl+click adds to the selection.</summary>
        public bool MultiSel { get; set; }
        /// <summary>Whether the user may draw a second link between the same two nodes.</summary>
        public bool CanMultiLink { get; set; }
        public bool OwnerDraw { get; set; }
        public bool SendSelectionChangeEvent { get; set; }
        /// <summary>None: the user cannot draw links; otherwise a link is drawn by dragging from the
        /// handle under a selected node to another node.</summary>
        public LinkCreationMode LinkCreationMode { get; set; }
        public HandleSize LinkHandleSize { get; set; }
        /// <summary>GrowAndShrink: the scroll area follows the drawing; GrowOnly: it only grows.</summary>
        public AutoSizeMode AutoSizeMode { get; set; }

        public Zoom Zoom
        {
            get { return zoom; }
            set { zoom = value ?? new Zoom(1, 1); UpdateExtent(); Invalidate(); }
        }

        /// <summary>The item the commands work on: the first selected one.</summary>
        public Item SelectedItem
        {
            get { return SelectedItems.Count > 0 ? SelectedItems[0] : null; }
            set
            {
                SelectedItems.Clear();
                if (value != null) value.Selected = true;
            }
        }

        /// <summary>The program keeps its own unsaved-changes state; nothing here reads the flag.</summary>
        public void SetChangedFlag(bool value) { }
        #endregion

        #region undo / redo
        /// <summary>Starts a step: every change until EndAction is undone at once.</summary>
        public void BeginAction(int code) { undo.Begin((Action)code); }
        public void EndAction() { undo.End(); }
        /// <summary>Records a task of the program (its state already saved) as part of the current step.</summary>
        public void SubmitTask(Task task)
        {
            if (CanUndoRedo && noRecord == 0) undo.Add(task);
        }
        public void Undo() { if (undo.Undo()) AfterReplay(); }
        public void Redo() { if (undo.Redo()) AfterReplay(); }
        public void ResetUndoRedo() { undo.Clear(); }

        private void AfterReplay()
        {
            UpdateExtent();
            Invalidate();
        }

        /// <summary>Called by items when they change.</summary>
        internal void ItemChanged(Action code, System.Action undoIt, System.Action redoIt)
        {
            if (CanUndoRedo && noRecord == 0 && !undo.Replaying)
                undo.Add(new DelegateTask(code, undoIt, redoIt));
            Redraw();
        }

        /// <summary>Invalidates from any thread (the analyses read and change the graph on worker threads).</summary>
        private void Redraw()
        {
            if (!IsHandleCreated) return;
            if (InvokeRequired) BeginInvoke(new MethodInvoker(Invalidate));
            else Invalidate();
        }

        private void Silent(System.Action a)
        {
            noRecord++;
            try { a(); }
            finally { noRecord--; }
        }
        #endregion

        #region adding and removing
        internal void AddNode(Node node)
        {
            if (node.graph == this) return;
            if (node.graph != null) node.graph.Nodes.Remove(node);
            InsertNode(node, nodes.Count);
            ItemChanged(Action.NODE_CREATE, () => TakeNode(node), () => InsertNode(node, nodes.Count));
        }

        private void InsertNode(Node node, int index)
        {
            node.graph = this;
            index = Math.Min(index, nodes.Count);
            lock (nodes) nodes.Insert(index, node);
            Renumber(index);
            if (node.selected) { node.selected = false; node.Selected = true; }
            UpdateExtent();
        }

        private void TakeNode(Node node)
        {
            SelectedItems.Remove(node);
            int index = nodes.IndexOf(node);
            lock (nodes) nodes.RemoveAt(index);
            node.graph = null;
            node.index = -1;
            Renumber(index);
        }

        private void Renumber(int from)
        {
            for (int i = from; i < nodes.Count; i++) nodes[i].index = i;
        }

        /// <summary>Removes the node with its links, and its children when RemoveChildren is set,
        /// as one undo step.</summary>
        internal void RemoveNode(Node node)
        {
            if (node.graph != this) return;
            if (BeforeRemoveNode != null) BeforeRemoveNode(this, new BeforeRemoveNodeEventArgs(node));
            BeginAction((int)Action.NODE_DELETE);
            SelectedItems.Remove(node);
            foreach (Link l in new List<Link>(node.inLinks)) RemoveLink(l);
            foreach (Link l in new List<Link>(node.outLinks)) RemoveLink(l);
            foreach (Node c in new List<Node>(node.children))
            {
                c.Parent = null;
                if (node.RemoveChildren) RemoveNode(c);
            }
            node.Parent = null;
            int index = nodes.IndexOf(node);
            TakeNode(node);
            ItemChanged(Action.NODE_DELETE, () => InsertNode(node, index), () => TakeNode(node));
            EndAction();
            UpdateExtent();
        }

        /// <summary>Joins org to dst with the link (adding the nodes if they are not in the graph yet).</summary>
        public Link AddLink(Link link, Node org, Node dst)
        {
            if (link.graph != null) link.graph.RemoveLink(link);
            if (org.graph != this) AddNode(org);
            if (dst.graph != this) AddNode(dst);
            PointF a, b;
            Anchors(org.Rect, dst.Rect, out a, out b);
            link.Points.list = new List<PointF> { a, b };
            PutLink(link, org, dst, -1, -1, -1);
            ItemChanged(Action.LINK_CREATE, () => TakeLink(link), () => PutLink(link, org, dst, -1, -1, -1));
            return link;
        }

        private void PutLink(Link link, Node org, Node dst, int atOrg, int atDst, int at)
        {
            link.graph = this;
            link.Attach(org, dst, atOrg, atDst);
            lock (nodes) links.Insert(at < 0 || at > links.Count ? links.Count : at, link);
            if (link.selected) { link.selected = false; link.Selected = true; }
        }

        private void TakeLink(Link link)
        {
            SelectedItems.Remove(link);
            link.Detach();
            lock (nodes) links.Remove(link);
            link.graph = null;
        }

        /// <summary>Removes the link and the nodes attached to it, as one undo step.</summary>
        internal void RemoveLink(Link link)
        {
            if (link.graph != this) return;
            BeginAction((int)Action.NODE_DELETE);
            foreach (Node c in new List<Node>(link.children))
            {
                c.Parent = null;
                RemoveNode(c);
            }
            Node org = link.Org, dst = link.Dst;
            int atOrg = org.outLinks.IndexOf(link), atDst = dst.inLinks.IndexOf(link), at = links.IndexOf(link);
            TakeLink(link);
            ItemChanged(Action.NODE_DELETE, () => PutLink(link, org, dst, atOrg, atDst, at), () => TakeLink(link));
            EndAction();
        }

        /// <summary>Keeps the free ends of a moved node's links on the node.</summary>
        internal void NodeMoved(Node node)
        {
            foreach (Link l in node.Links)
            {
                PointF a, b;
                Anchors(l.Org.Rect, l.Dst.Rect, out a, out b);
                List<PointF> pts = l.Points.list;
                if (pts.Count < 2) continue;
                if (!l.AdjustOrg) pts[0] = a;
                if (!l.AdjustDst) pts[pts.Count - 1] = b;
            }
            UpdateExtent();
        }
        #endregion

        #region collections
        public class NodesCollection : IEnumerable<Node>
        {
            private readonly TalGraph graph;

            internal NodesCollection(TalGraph graph) { this.graph = graph; }

            public int Count { get { return graph.nodes.Count; } }
            public Node this[int index] { get { return graph.nodes[index]; } }
            public Node Add(Node node) { graph.AddNode(node); return node; }
            public void Remove(Node node) { graph.RemoveNode(node); }
            public void Clear()
            {
                graph.BeginAction((int)Action.NODE_DELETE);
                foreach (Node n in new List<Node>(graph.nodes)) graph.RemoveNode(n);
                graph.EndAction();
            }
            // Enumerates a copy, so nodes may be removed while going through them.
            public IEnumerator<Node> GetEnumerator() { return new List<Node>(graph.nodes).GetEnumerator(); }
            IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        }

        public class ItemsCollection : IEnumerable<Item>
        {
            private readonly TalGraph graph;

            internal ItemsCollection(TalGraph graph) { this.graph = graph; }

            public int Count { get { return graph.nodes.Count + graph.links.Count; } }
            public IEnumerator<Item> GetEnumerator()
            {
                List<Item> all = new List<Item>(graph.nodes);
                all.AddRange(graph.links);
                return all.GetEnumerator();
            }
            IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        }

        /// <summary>The selected items, kept in step with each item's Selected flag.</summary>
        public class SelectedItemsCollection : CollectionBase
        {
            private readonly TalGraph graph;

            internal SelectedItemsCollection(TalGraph graph) { this.graph = graph; }

            public Item this[int index] { get { return (Item)InnerList[index]; } }
            internal void Add(Item item) { if (!InnerList.Contains(item)) List.Add(item); }
            internal void Remove(Item item) { if (InnerList.Contains(item)) List.Remove(item); }

            protected override void OnInsertComplete(int index, object value) { ((Item)value).selected = true; graph.Redraw(); }
            protected override void OnRemoveComplete(int index, object value) { ((Item)value).selected = false; graph.Redraw(); }
            protected override void OnClear() { foreach (Item i in InnerList) i.selected = false; }
            protected override void OnClearComplete() { graph.Redraw(); }
        }

        #endregion

        #region geometry
        /// <summary>Where a link leaves org and meets dst: bottom to top when dst is below, and so on.</summary>
        internal static bool Anchors(RectangleF o, RectangleF d, out PointF a, out PointF b)
        {
            PointF co = Center(o), cd = Center(d);
            if (d.Top >= o.Bottom) { a = new PointF(co.X, o.Bottom); b = new PointF(cd.X, d.Top); return true; }
            if (d.Bottom <= o.Top) { a = new PointF(co.X, o.Top); b = new PointF(cd.X, d.Bottom); return true; }
            if (d.Left >= o.Right) { a = new PointF(o.Right, co.Y); b = new PointF(d.Left, cd.Y); return false; }
            if (d.Right <= o.Left) { a = new PointF(o.Left, co.Y); b = new PointF(d.Right, cd.Y); return false; }
            a = co; b = cd;
            return true;
        }

        private static PointF Center(RectangleF r) { return new PointF(r.X + r.Width / 2, r.Y + r.Height / 2); }

        /// <summary>The points a link is drawn through; for a curve, the four Bezier points.</summary>
        internal static PointF[] Route(Link link)
        {
            PointF a, b;
            bool vertical = Anchors(link.Org.Rect, link.Dst.Rect, out a, out b);
            List<PointF> pts = link.Points.list;
            if (link.AdjustOrg && pts.Count > 0) a = pts[0];
            if (link.AdjustDst && pts.Count > 1) b = pts[pts.Count - 1];
            float midX = (a.X + b.X) / 2, midY = (a.Y + b.Y) / 2;
            switch (link.Line.Style)
            {
                case LineStyle.VH:
                    return new[] { a, new PointF(a.X, b.Y), b };
                case LineStyle.Orth:
                case LineStyle.Curve:
                    return vertical
                        ? new[] { a, new PointF(a.X, midY), new PointF(b.X, midY), b }
                        : new[] { a, new PointF(midX, a.Y), new PointF(midX, b.Y), b };
                case LineStyle.Polyline:
                    List<PointF> r = new List<PointF> { a };
                    for (int i = 1; i < pts.Count - 1; i++) r.Add(pts[i]);
                    r.Add(b);
                    return r.ToArray();
                default:
                    return new[] { a, b };
            }
        }

        private static GraphicsPath LinkPath(Link link, PointF[] pts)
        {
            GraphicsPath p = new GraphicsPath();
            if (link.Line.Style == LineStyle.Curve) p.AddBezier(pts[0], pts[1], pts[2], pts[3]);
            else p.AddLines(pts);
            return p;
        }

        /// <summary>The outline of a node's shape, fitted into its rectangle.</summary>
        internal static GraphicsPath ShapePath(Node node)
        {
            RectangleF r = node.Rect;
            float x = r.X, y = r.Y, w = Math.Max(r.Width, 0.5f), h = Math.Max(r.Height, 0.5f), cx = x + w / 2;
            GraphicsPath p = new GraphicsPath();
            switch (node.Shape.Style)
            {
                case ShapeStyle.RoundRectangle:
                case ShapeStyle.RoundRect:
                case ShapeStyle.Capsule:
                    float d = node.Shape.Style == ShapeStyle.Capsule ? Math.Min(w, h) : Math.Min(w, h) / 2;
                    p.AddArc(x, y, d, d, 180, 90);
                    p.AddArc(x + w - d, y, d, d, 270, 90);
                    p.AddArc(x + w - d, y + h - d, d, d, 0, 90);
                    p.AddArc(x, y + h - d, d, d, 90, 90);
                    p.CloseFigure();
                    break;
                case ShapeStyle.Ellipse:
                case ShapeStyle.EllipseTLPressed:
                case ShapeStyle.EllipseShapeGradientTLPressed:
                case ShapeStyle.Circle:
                case ShapeStyle.CIRCLE:
                case ShapeStyle.Dot:
                case ShapeStyle.YtBottomEventShape:
                    p.AddEllipse(x, y, w, h);
                    break;
                case ShapeStyle.Diamond:
                case ShapeStyle.IF:
                    p.AddPolygon(new[] { new PointF(cx, y), new PointF(x + w, y + h / 2), new PointF(cx, y + h), new PointF(x, y + h / 2) });
                    break;
                case ShapeStyle.Parallelogram:
                case ShapeStyle.PARALLELOGRAM:
                    p.AddPolygon(new[] { new PointF(x + w / 5, y), new PointF(x + w, y), new PointF(x + w * 4 / 5, y + h), new PointF(x, y + h) });
                    break;
                case ShapeStyle.Pie:
                    p.AddPie(x, y, w, h * 2, 180, 180);
                    break;
                case ShapeStyle.QuarterCircle:
                    p.AddPie(x, y, w * 2, h * 2, 180, 90);
                    break;
                case ShapeStyle.UpArrow:
                case ShapeStyle.ARROW_TRIANGLE:
                case ShapeStyle.RoundSquareTopArrow:
                case ShapeStyle.Transit:
                case ShapeStyle.YtAliasTransitGateShape:
                    p.AddPolygon(new[] { new PointF(cx, y), new PointF(x + w, y + h), new PointF(x, y + h) });
                    break;
                case ShapeStyle.ArrowDown:
                case ShapeStyle.Vee:
                    p.AddPolygon(new[] { new PointF(x, y), new PointF(x + w, y), new PointF(cx, y + h) });
                    break;
                case ShapeStyle.Constraint:
                    p.AddPolygon(new[] { new PointF(x + w / 4, y), new PointF(x + w * 3 / 4, y), new PointF(x + w, y + h / 2),
                        new PointF(x + w * 3 / 4, y + h), new PointF(x + w / 4, y + h), new PointF(x, y + h / 2) });
                    break;
                case ShapeStyle.And:
                case ShapeStyle.GATE_AND_NEW:
                case ShapeStyle.YtAndGateShape:
                    // Flat bottom, round top.
                    p.AddLine(x, y + h, x, y + h / 2);
                    p.AddArc(x, y, w, h, 180, 180);
                    p.AddLine(x + w, y + h / 2, x + w, y + h);
                    p.CloseFigure();
                    break;
                case ShapeStyle.ORShapeGradientLR:
                case ShapeStyle.GATE_NOR_NEW:
                    // Hollow bottom, sides meeting in a point at the top.
                    p.AddBezier(new PointF(x, y + h), new PointF(x, y + h / 2), new PointF(cx - w / 4, y), new PointF(cx, y));
                    p.AddBezier(new PointF(cx, y), new PointF(cx + w / 4, y), new PointF(x + w, y + h / 2), new PointF(x + w, y + h));
                    p.AddBezier(new PointF(x + w, y + h), new PointF(cx + w / 4, y + h * 3 / 4), new PointF(cx - w / 4, y + h * 3 / 4), new PointF(x, y + h));
                    p.CloseFigure();
                    break;
                case ShapeStyle.GraphicsPath:
                case ShapeStyle.USER_DEFINED_CIRCLE:
                    if (node.Shape.GraphicsPath != null && node.Shape.GraphicsPath.PointCount > 0)
                    {
                        p = (GraphicsPath)node.Shape.GraphicsPath.Clone();
                        RectangleF b = p.GetBounds();
                        Matrix m = new Matrix();
                        m.Translate(x, y);
                        m.Scale(b.Width > 0 ? w / b.Width : 1, b.Height > 0 ? h / b.Height : 1);
                        m.Translate(-b.X, -b.Y);
                        p.Transform(m);
                    }
                    else if (node.Shape.Style == ShapeStyle.USER_DEFINED_CIRCLE) p.AddEllipse(x, y, w, h);
                    else p.AddRectangle(new RectangleF(x, y, w, h));
                    break;
                default:
                    p.AddRectangle(new RectangleF(x, y, w, h));
                    break;
            }
            if (node.Shape.Orientation == ShapeOrientation.Invert)
            {
                PointF c = Center(r);
                Matrix m = new Matrix();
                m.Translate(c.X, c.Y);
                m.Scale(1, -1);
                m.Translate(-c.X, -c.Y);
                p.Transform(m);
            }
            return p;
        }

        private static bool NoOutline(ShapeStyle s) { return s == ShapeStyle.Text || s == ShapeStyle.LABEL; }

        private RectangleF Extent(bool selectionOnly)
        {
            RectangleF r = RectangleF.Empty;
            foreach (Node n in nodes)
            {
                if (n.Hidden || (selectionOnly && !n.Selected)) continue;
                r = r.IsEmpty ? n.Rect : RectangleF.Union(r, n.Rect);
            }
            foreach (Link l in links)
            {
                if (l.Hidden || (selectionOnly && !l.Selected)) continue;
                foreach (PointF p in Route(l))
                {
                    RectangleF pr = new RectangleF(p, new SizeF(1, 1));
                    r = r.IsEmpty ? pr : RectangleF.Union(r, pr);
                }
            }
            return r;
        }

        /// <summary>Keeps the scroll area around the drawing.</summary>
        private void UpdateExtent()
        {
            RectangleF r = Extent(false);
            Size want = new Size((int)((r.Right + 20) * zoom.X), (int)((r.Bottom + 20) * zoom.Y));
            if (AutoSizeMode == AutoSizeMode.GrowOnly)
                want = new Size(Math.Max(want.Width, AutoScrollMinSize.Width), Math.Max(want.Height, AutoScrollMinSize.Height));
            if (want != AutoScrollMinSize) AutoScrollMinSize = want;
        }
        #endregion

        #region painting
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
            g.ScaleTransform(zoom.X, zoom.Y);
            RectangleF visible = new RectangleF((e.ClipRectangle.X - AutoScrollPosition.X) / zoom.X, (e.ClipRectangle.Y - AutoScrollPosition.Y) / zoom.Y,
                e.ClipRectangle.Width / zoom.X + 1, e.ClipRectangle.Height / zoom.Y + 1);
            if (Grid.Draw) DrawGrid(g, visible);
            DrawItems(g, true);
            DrawFeedback(g);
        }

        /// <summary>Fills the area with one grid cell repeated: a dot, or the cell's top and left edges.</summary>
        private void DrawGrid(Graphics g, RectangleF area)
        {
            int sx = Grid.Size.Width, sy = Grid.Size.Height;
            using (Bitmap cell = new Bitmap(sx, sy))
            {
                cell.SetPixel(0, 0, Grid.Color);
                if (Grid.Style == GridStyle.Line)
                {
                    for (int x = 0; x < sx; x++) cell.SetPixel(x, 0, Grid.Color);
                    for (int y = 0; y < sy; y++) cell.SetPixel(0, y, Grid.Color);
                }
                using (TextureBrush brush = new TextureBrush(cell, WrapMode.Tile))
                    g.FillRectangle(brush, area);
            }
        }

        /// <summary>Draws the links and nodes; selectedNodesOnly leaves the unselected nodes out
        /// (the links are drawn all the same). It draws copies of the lists, taken under the lock
        /// the changes take, since the analyses change the graph on worker threads.</summary>
        private void DrawItems(Graphics g, bool withSelection, bool selectedNodesOnly = false)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Link[] drawnLinks; Node[] drawnNodes;
            lock (nodes) { drawnLinks = links.ToArray(); drawnNodes = nodes.ToArray(); }
            foreach (Link l in drawnLinks)
            {
                if (l.Hidden || l.Line.Style == LineStyle.None) continue;
                if (OwnerDraw && LinkOwnerDraw != null) LinkOwnerDraw(this, new LinkOwnerDrawEventArgs(l, g));
                else DrawLink(g, l, withSelection && l.Selected);
            }
            foreach (Node n in drawnNodes)
                if (!n.Hidden && (!selectedNodesOnly || n.Selected)) DrawNode(g, n, withSelection && n.Selected);
        }

        private void DrawNode(Graphics g, Node n, bool selected)
        {
            using (GraphicsPath path = ShapePath(n))
            {
                bool outline = !NoOutline(n.Shape.Style);
                if (n.Shadow.Style != ShadowStyle.None && outline)
                {
                    using (GraphicsPath sh = (GraphicsPath)path.Clone())
                    using (Brush b = new SolidBrush(Color.Gray))
                    using (Matrix m = new Matrix())
                    {
                        m.Translate(3, 3);
                        sh.Transform(m);
                        g.FillPath(b, sh);
                    }
                }
                if (!n.Transparent && outline)
                    using (Brush b = new SolidBrush(n.FillColor)) g.FillPath(b, path);
                if (outline)
                    using (Pen p = new Pen(n.DrawColor)) g.DrawPath(p, path);
            }
            if (!string.IsNullOrEmpty(n.Text))
            {
                using (Brush b = new SolidBrush(n.TextColor))
                using (StringFormat sf = Format(n.Alignment))
                    g.DrawString(n.Text, n.EffectiveFont, b, n.Rect, sf);
            }
            if (selected)
            {
                RectangleF r = n.Rect;
                using (Pen p = new Pen(SystemColors.Highlight) { DashStyle = DashStyle.Dash })
                    g.DrawRectangle(p, r.X - 2, r.Y - 2, r.Width + 4, r.Height + 4);
                using (Brush b = new SolidBrush(SystemColors.Highlight))
                {
                    if (n.XSizeable || n.YSizeable) g.FillRectangle(b, HandleAt(new PointF(r.Right + 2, r.Bottom + 2)));
                    if (LinkCreationMode != LinkCreationMode.None && n.Logical) g.FillEllipse(b, HandleAt(LinkHandlePoint(n)));
                }
            }
        }

        private static StringFormat Format(Alignment a)
        {
            StringFormat sf = new StringFormat();
            int col = (int)a % 3, row = (int)a / 3;
            sf.Alignment = col == 0 ? StringAlignment.Near : col == 1 ? StringAlignment.Center : StringAlignment.Far;
            sf.LineAlignment = row == 0 ? StringAlignment.Near : row == 1 ? StringAlignment.Center : StringAlignment.Far;
            return sf;
        }

        private void DrawLink(Graphics g, Link l, bool selected)
        {
            PointF[] pts = Route(l);
            using (GraphicsPath path = LinkPath(l, pts))
            {
                if (l.Line.Style == LineStyle.ShadowLine)
                    using (Pen sp = new Pen(Color.Gray, 2))
                    using (Matrix m = new Matrix())
                    using (GraphicsPath sh = (GraphicsPath)path.Clone())
                    {
                        m.Translate(2, 2);
                        sh.Transform(m);
                        g.DrawPath(sp, sh);
                    }
                using (Pen p = new Pen(selected ? SystemColors.Highlight : l.DrawColor))
                {
                    if (l.Line.Style == LineStyle.DotLine) p.DashStyle = DashStyle.Dot;
                    if (l.EndCap != LineCap.Flat) p.EndCap = l.EndCap;
                    g.DrawPath(p, path);
                }
            }
            DrawArrow(g, l, l.ArrowDst, pts[pts.Length - 2], pts[pts.Length - 1]);
            if (selected)
                using (Brush b = new SolidBrush(SystemColors.Highlight))
                    foreach (PointF pt in pts) g.FillRectangle(b, HandleAt(pt));
        }

        private static void DrawArrow(Graphics g, Link l, Arrow arrow, PointF from, PointF tip)
        {
            if (arrow.Style == ArrowStyle.None) return;
            double dir = Math.Atan2(tip.Y - from.Y, tip.X - from.X);
            double half = (int)arrow.Angle * Math.PI / 360, size = 8;
            PointF[] head =
            {
                tip,
                new PointF(tip.X - (float)(size * Math.Cos(dir - half)), tip.Y - (float)(size * Math.Sin(dir - half))),
                new PointF(tip.X - (float)(size * Math.Cos(dir + half)), tip.Y - (float)(size * Math.Sin(dir + half)))
            };
            if (arrow.Filled) using (Brush b = new SolidBrush(l.DrawColor)) g.FillPolygon(b, head);
            else using (Pen p = new Pen(l.DrawColor)) g.DrawPolygon(p, head);
        }

        private RectangleF HandleAt(PointF c)
        {
            float s = (int)LinkHandleSize + 1;
            return new RectangleF(c.X - s, c.Y - s, 2 * s, 2 * s);
        }

        private static PointF LinkHandlePoint(Node n) { return new PointF(n.Rect.X + n.Rect.Width / 2, n.Rect.Bottom + 8); }

        /// <summary>The drawing as an image: a metafile where GDI+ can record one, else a bitmap
        /// (Mono's GDI+ can neither record nor save metafiles).</summary>
        public Image ExportMetafile(bool selectionOnly, bool fitToItems, bool withGrid)
        {
            RectangleF ext = Extent(selectionOnly);
            RectangleF area = fitToItems && !ext.IsEmpty
                ? RectangleF.Inflate(ext, 10, 10)
                : new RectangleF(0, 0, Math.Max(ext.Right + 10, 1), Math.Max(ext.Bottom + 10, 1));
            Size size = new Size((int)Math.Ceiling(area.Width), (int)Math.Ceiling(area.Height));
            Image img;
            if (Type.GetType("Mono.Runtime") == null)
            {
                using (Graphics rg = CreateGraphics())
                {
                    IntPtr hdc = rg.GetHdc();
                    img = new Metafile(hdc, new Rectangle(Point.Empty, size), MetafileFrameUnit.Pixel);
                    rg.ReleaseHdc(hdc);
                }
            }
            else img = new Bitmap(size.Width, size.Height);
            using (Graphics g = Graphics.FromImage(img))
            {
                g.Clear(BackColor);
                g.TranslateTransform(-area.X, -area.Y);
                if (withGrid && Grid.Draw) DrawGrid(g, area);
                DrawItems(g, false, selectionOnly);
            }
            return img;
        }
        #endregion

        #region mouse
        private enum Drag { None, Move, Resize, Link, Stretch, Draw }
        private Drag drag;
        private PointF dragStart, dragNow;
        private Node dragNode;
        private Link dragLink;
        private int dragPoint;
        private List<PointF> dragOldPoints;
        private readonly Dictionary<Node, RectangleF> dragRects = new Dictionary<Node, RectangleF>();
        private string shownTip;

        private PointF ToModel(Point p)
        {
            return new PointF((p.X - AutoScrollPosition.X) / zoom.X, (p.Y - AutoScrollPosition.Y) / zoom.Y);
        }

        private float Snap(float v, int step) { return Grid.Snap ? (float)Math.Round(v / step) * step : v; }

        /// <summary>The topmost visible, selectable node or link at the point.</summary>
        private Item GetItemAt(PointF pt)
        {
            for (int i = nodes.Count - 1; i >= 0; i--)
            {
                Node n = nodes[i];
                if (!n.Hidden && n.Selectable && RectangleF.Inflate(n.Rect, 1, 1).Contains(pt)) return n;
            }
            using (Pen wide = new Pen(Color.Black, 6))
                foreach (Link l in links)
                {
                    if (l.Hidden || !l.Selectable || l.Line.Style == LineStyle.None) continue;
                    using (GraphicsPath p = LinkPath(l, Route(l)))
                        if (p.IsOutlineVisible(pt, wide)) return l;
                }
            return null;
        }

        private Node LogicalNodeAt(PointF pt)
        {
            for (int i = nodes.Count - 1; i >= 0; i--)
                if (!nodes[i].Hidden && nodes[i].Logical && nodes[i].Rect.Contains(pt)) return nodes[i];
            return null;
        }

        /// <summary>Arrow keys (with or without Ctrl/Alt) reach KeyDown and the form's key preview
        /// rather than moving the focus, as in the diagram control (the tree moves nodes with them).</summary>
        protected override bool IsInputKey(Keys keyData)
        {
            Keys k = keyData & Keys.KeyCode;
            return k == Keys.Left || k == Keys.Right || k == Keys.Up || k == Keys.Down || base.IsInputKey(keyData);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            PointF pt = ToModel(e.Location);
            dragStart = dragNow = pt;
            drag = Drag.None;
            if (e.Button == MouseButtons.Left)
            {
                Node sel = SelectedItem as Node;
                if (sel != null && LinkCreationMode != LinkCreationMode.None && sel.Logical && HandleAt(LinkHandlePoint(sel)).Contains(pt))
                {
                    drag = Drag.Link;
                    dragNode = sel;
                }
                else if (sel != null && (sel.XSizeable || sel.YSizeable) && HandleAt(new PointF(sel.Rect.Right + 2, sel.Rect.Bottom + 2)).Contains(pt))
                {
                    drag = Drag.Resize;
                    dragNode = sel;
                    dragRects.Clear();
                    dragRects[sel] = sel.Rect;
                }
                else
                {
                    Item hit = GetItemAt(pt);
                    if (hit is Link && hit.Selected && ((Link)hit).Line.Style == LineStyle.Polyline) StartStretch((Link)hit, pt);
                    else if (hit == null)
                    {
                        SelectedItems.Clear();
                        if (CanDrawNode) drag = Drag.Draw;
                    }
                    else
                    {
                        if (MultiSel && (ModifierKeys & Keys.Control) != 0) hit.Selected = !hit.Selected;
                        else if (!hit.Selected) SelectedItem = hit;
                        if (hit is Node && hit.Selected && CanMoveNode) StartMove((Node)hit);
                    }
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                Item hit = GetItemAt(pt);
                if (hit != null && !hit.Selected) SelectedItem = hit;
            }
            Invalidate();
            base.OnMouseDown(e);
        }

        private void StartMove(Node hit)
        {
            drag = Drag.Move;
            dragNode = hit;
            dragRects.Clear();
            foreach (Item i in SelectedItems)
                if (i is Node) AddWithAttached((Node)i);
        }

        private void AddWithAttached(Node n)
        {
            if (dragRects.ContainsKey(n)) return;
            dragRects[n] = n.Rect;
            foreach (Node c in n.children)
                if (c.AttachmentStyle != AttachmentStyle.Free) AddWithAttached(c);
        }

        private void StartStretch(Link l, PointF pt)
        {
            drag = Drag.Stretch;
            dragLink = l;
            dragOldPoints = new List<PointF>(l.Points.list);
            List<PointF> pts = l.Points.list;
            for (int i = 1; i < pts.Count - 1; i++)
                if (HandleAt(pts[i]).Contains(pt)) { dragPoint = i; return; }
            // A new bend goes into the segment nearest to the point.
            PointF[] route = Route(l);
            int best = 1;
            double bestD = double.MaxValue;
            for (int i = 1; i < route.Length; i++)
            {
                double d = SegmentDistance(pt, route[i - 1], route[i]);
                if (d < bestD) { bestD = d; best = i; }
            }
            if (pts.Count < 2) { pts.Clear(); pts.Add(route[0]); pts.Add(route[route.Length - 1]); }
            pts.Insert(Math.Min(best, pts.Count - 1), pt);
            dragPoint = Math.Min(best, pts.Count - 2);
        }

        private static double SegmentDistance(PointF p, PointF a, PointF b)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y, len = dx * dx + dy * dy;
            double t = len == 0 ? 0 : Math.Max(0, Math.Min(1, ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / len));
            double x = a.X + t * dx - p.X, y = a.Y + t * dy - p.Y;
            return Math.Sqrt(x * x + y * y);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            PointF pt = ToModel(e.Location);
            dragNow = pt;
            float dx = pt.X - dragStart.X, dy = pt.Y - dragStart.Y;
            switch (drag)
            {
                case Drag.Move:
                    RectangleF r0 = dragRects[dragNode];
                    dx = Snap(r0.X + dx, Grid.Size.Width) - r0.X;
                    dy = Snap(r0.Y + dy, Grid.Size.Height) - r0.Y;
                    foreach (KeyValuePair<Node, RectangleF> kv in dragRects)
                    {
                        RectangleF r = kv.Value;
                        if (kv.Key.XMoveable) r.X += dx;
                        if (kv.Key.YMoveable) r.Y += dy;
                        Node n = kv.Key;
                        Silent(() => n.Rect = r);
                    }
                    break;
                case Drag.Resize:
                    RectangleF rr = dragRects[dragNode];
                    if (dragNode.XSizeable) rr.Width = Math.Max(4, Snap(rr.Right + dx, Grid.Size.Width) - rr.X);
                    if (dragNode.YSizeable) rr.Height = Math.Max(4, Snap(rr.Bottom + dy, Grid.Size.Height) - rr.Y);
                    Silent(() => dragNode.Rect = rr);
                    break;
                case Drag.Stretch:
                    dragLink.Points.list[dragPoint] = new PointF(Snap(pt.X, Grid.Size.Width), Snap(pt.Y, Grid.Size.Height));
                    break;
                case Drag.None:
                    Item hit = GetItemAt(pt);
                    string tip = hit == null ? "" : hit.Tooltip;
                    if (tip != shownTip) { shownTip = tip; toolTip.SetToolTip(this, tip); }
                    break;
            }
            if (drag != Drag.None) Invalidate();
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            Drag was = drag;
            drag = Drag.None;
            switch (was)
            {
                case Drag.Move:
                case Drag.Resize:
                    List<KeyValuePair<Node, RectangleF>> moved = new List<KeyValuePair<Node, RectangleF>>();
                    foreach (KeyValuePair<Node, RectangleF> kv in dragRects)
                        if (kv.Key.Rect != kv.Value) moved.Add(kv);
                    if (moved.Count > 0)
                    {
                        Action code = was == Drag.Move ? Action.NODE_MOVE : Action.NODE_RESIZE;
                        BeginAction((int)code);
                        foreach (KeyValuePair<Node, RectangleF> kv in moved)
                        {
                            Node n = kv.Key;
                            RectangleF before = kv.Value, after = n.Rect;
                            ItemChanged(code, () => n.Rect = before, () => n.Rect = after);
                        }
                        if (was == Drag.Move && AfterMove != null) AfterMove(this, EventArgs.Empty);
                        if (was == Drag.Resize && AfterResize != null) AfterResize(this, EventArgs.Empty);
                        EndAction();
                    }
                    break;
                case Drag.Stretch:
                    List<PointF> now = new List<PointF>(dragLink.Points.list);
                    dragLink.Points.list = dragOldPoints;
                    BeginAction((int)Action.LINK_STRETCH);
                    dragLink.Points.Restore(now);
                    if (AfterStretch != null) AfterStretch(this, EventArgs.Empty);
                    EndAction();
                    break;
                case Drag.Link:
                    Node dst = LogicalNodeAt(dragNow);
                    if (dst != null && dst != dragNode && (CanMultiLink || !LinkedTo(dragNode, dst)))
                    {
                        BeginAction((int)Action.LINK_CREATE);
                        Link l = new Link();
                        l.CopyLook(DefLinkProp);
                        AddLink(l, dragNode, dst);
                        if (AfterAddLink != null) AfterAddLink(this, new AfterAddLinkEventArgs(l));
                        EndAction();
                    }
                    break;
                case Drag.Draw:
                    RectangleF nr = RectangleF.FromLTRB(Math.Min(dragStart.X, dragNow.X), Math.Min(dragStart.Y, dragNow.Y),
                        Math.Max(dragStart.X, dragNow.X), Math.Max(dragStart.Y, dragNow.Y));
                    if (nr.Width >= 4 && nr.Height >= 4)
                    {
                        Node n = new Node(Snap(nr.X, Grid.Size.Width), Snap(nr.Y, Grid.Size.Height), nr.Width, nr.Height);
                        Nodes.Add(n);
                        SelectedItem = n;
                    }
                    break;
            }
            dragRects.Clear();
            Invalidate();
            base.OnMouseUp(e);
        }

        private static bool LinkedTo(Node org, Node dst)
        {
            foreach (Link l in org.outLinks) if (l.Dst == dst) return true;
            return false;
        }

        /// <summary>The line of a link being drawn, the frame of a node being drawn.</summary>
        private void DrawFeedback(Graphics g)
        {
            using (Pen p = new Pen(SystemColors.Highlight) { DashStyle = DashStyle.Dash })
            {
                if (drag == Drag.Link)
                    g.DrawLine(p, Center(dragNode.Rect), dragNow);
                else if (drag == Drag.Draw)
                    g.DrawRectangle(p, Math.Min(dragStart.X, dragNow.X), Math.Min(dragStart.Y, dragNow.Y),
                        Math.Abs(dragNow.X - dragStart.X), Math.Abs(dragNow.Y - dragStart.Y));
            }
        }
        #endregion
    }
}
