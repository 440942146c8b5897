// A small stand-in for the diagram control the program was written against: the items drawn on it
// (nodes, links), their settings, collections and event arguments. Only what the program uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;

namespace Alrerel.Graph
{
    #region enums
    // Each version of the program named some members differently; aliases share a value.
    public enum ShapeStyle
    {
        Rectangle, RectangleSolid, TextBox, Text, LABEL, YtEventShape,
        RoundRectangle, RoundRect, Capsule,
        Ellipse, EllipseTLPressed, EllipseShapeGradientTLPressed, Circle, CIRCLE, Dot, YtBottomEventShape,
        Diamond, IF, Parallelogram, PARALLELOGRAM, Pie, QuarterCircle,
        UpArrow, ArrowDown, ARROW_TRIANGLE, Vee, RoundSquareTopArrow, Transit, YtAliasTransitGateShape,
        ARROW_NEW, Constraint,
        And, GATE_AND_NEW, YtAndGateShape, ORShapeGradientLR, GATE_NOR_NEW,
        GraphicsPath, USER_DEFINED_CIRCLE,
        // 另一版本对顶事件、中间事件框的叫法（粘贴时据此认出事件框）
        Gate_Annotation = TextBox
    }

    /// <summary>Invert draws the shape upside down; the others draw it as it stands (the program
    /// points every gate up, whichever of these it names).</summary>
    public enum ShapeOrientation { Normal, North, East, Right, Portrait, Landscape, Invert }

    /// <summary>How a link runs: straight, with right-angle bends, curved, through its points,
    /// drawn dotted or with a shadow, or not drawn.</summary>
    public enum LineStyle
    {
        Straight, straight = Straight, Line = Straight, Single = Straight,
        Orth, zhezian = Orth, VHV = Orth, Cascaded = Orth,
        VH,
        Curve, curve = Curve, Bezier = Curve, JoinedBezier = Curve,
        Polyline,
        Solid, ShadowLine, DotLine,
        None, NoLine = None
    }

    public enum ArrowStyle { None, NoArrow = None, Arrow }
    /// <summary>Full opening angle of an arrowhead, in degrees.</summary>
    public enum ArrowAngle { Close = 20, Open = 40 }
    public enum AttachmentStyle { Free, Child, Perimeter, Inside, Index }
    public enum GridStyle { Point, Doted2 = Point, Line }
    public enum LinkCreationMode { None, Manual, CLMARROW }
    public enum HandleSize { Size3 = 3, Large = 6 }
    public enum ShadowStyle { None, Se }
    public enum AutoSize { None, BestFit, MinimizeSize, Grow, Width }
    /// <summary>Row and column of a 3 x 3 grid: value = row * 3 + column.</summary>
    public enum Alignment { CenterCenter = 4, BottomLeft = 6, BottomCenter = 7 }
    #endregion

    #region properties by name
    /// <summary>One named value of an item, as seen through the item's Properties.</summary>
    public class Property
    {
        private readonly PropertiesCollection owner;
        private readonly string name;

        internal Property(PropertiesCollection owner, string name) { this.owner = owner; this.name = name; }

        public string Name { get { return name; } }
        /// <summary>"Text" and "Tooltip" stand for the item's own Text and Tooltip.</summary>
        public object Value { get { return owner.Get(name); } set { owner.Put(name, value); } }
    }

    /// <summary>Named values of an item. A name that was never set gives a property whose Value is
    /// null; reading does not add it.</summary>
    public class PropertiesCollection : IEnumerable<Property>
    {
        private readonly Item owner;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        internal PropertiesCollection(Item owner) { this.owner = owner; }

        public Property this[string name] { get { return new Property(this, name); } }

        public IEnumerator<Property> GetEnumerator()
        {
            List<Property> all = new List<Property>();
            foreach (string name in values.Keys) all.Add(new Property(this, name));
            return all.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        internal object Get(string name)
        {
            if (name == "Text") return owner.Text;
            if (name == "Tooltip") return owner.Tooltip;
            object v;
            return values.TryGetValue(name, out v) ? v : null;
        }

        internal void Put(string name, object value)
        {
            if (name == "Text") { owner.Text = value == null ? null : Convert.ToString(value); return; }
            if (name == "Tooltip") { owner.Tooltip = value == null ? null : Convert.ToString(value); return; }
            object old = Get(name);
            if (Equals(old, value)) return;
            if (value == null) values.Remove(name); else values[name] = value;
            owner.Changed(owner.PropCode, () => Put(name, old), () => Put(name, value));
        }
    }
    #endregion

    #region items
    /// <summary>Common part of nodes and links.</summary>
    public abstract class Item
    {
        internal TalGraph graph;
        private string text = "";
        private string tooltip = "";
        private object tag;
        private bool selectable = true;
        private bool hidden;
        private Color drawColor = Color.Black;
        private Color textColor = Color.Black;
        private Font font;
        internal bool selected;
        private Item parent;
        internal readonly List<Node> children = new List<Node>();

        protected Item() { Properties = new PropertiesCollection(this); }

        public PropertiesCollection Properties { get; private set; }

        public virtual string Text
        {
            get { return text; }
            set { Set(ref text, value ?? "", Action.NODE_TEXT_CHANGE, v => Text = v); OnTextChanged(); }
        }
        public string Tooltip { get { return tooltip; } set { Set(ref tooltip, value ?? "", PropCode, v => Tooltip = v); } }
        public object Tag { get { return tag; } set { Set(ref tag, value, PropCode, v => Tag = v); } }
        public bool Hidden { get { return hidden; } set { Set(ref hidden, value, PropCode, v => Hidden = v); } }
        public Color DrawColor { get { return drawColor; } set { Set(ref drawColor, value, PropCode, v => DrawColor = v); } }
        public Color TextColor { get { return textColor; } set { Set(ref textColor, value, PropCode, v => TextColor = v); } }
        public Font Font { get { return EffectiveFont; } set { Set(ref font, value, PropCode, v => Font = v); OnTextChanged(); } }

        public bool Selectable
        {
            get { return selectable; }
            set
            {
                Set(ref selectable, value, PropCode, v => Selectable = v);
                if (!value) Selected = false;
            }
        }

        /// <summary>Selecting puts the item in the graph's SelectedItems; an unselectable item
        /// stays unselected.</summary>
        public bool Selected
        {
            get { return selected; }
            set
            {
                if (value == selected || (value && !selectable)) return;
                if (graph == null) { selected = value; return; }
                if (value) graph.SelectedItems.Add(this); else graph.SelectedItems.Remove(this);
            }
        }

        internal Action PropCode { get { return this is Link ? Action.YT_PROP_LINK_CHANGE : Action.YT_PROP_NODE_CHANGE; } }
        internal Font EffectiveFont { get { return font ?? (graph != null ? graph.Font : SystemFonts.DefaultFont); } }

        protected virtual void OnTextChanged() { }

        /// <summary>Sets a field; a change of an item in a graph is recorded for undo and
        /// redrawn.</summary>
        internal void Set<T>(ref T field, T value, Action code, Action<T> apply)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return;
            T old = field;
            field = value;
            Changed(code, () => apply(old), () => apply(value));
        }

        internal void Changed(Action code, System.Action undo, System.Action redo)
        {
            if (graph != null) graph.ItemChanged(code, undo, redo);
        }

        /// <summary>The node or link this node belongs to (an adornment of a gate, a marker on a link).</summary>
        public Item Parent
        {
            get { return parent; }
            set { SetParent(value, -1); }
        }

        /// <summary>Undo puts a child back at its old place among its parent's children.</summary>
        private void SetParent(Item value, int at)
        {
            if (value == parent || value == this) return;
            Node me = this as Node;
            if (me == null) throw new InvalidOperationException("Only a node has a parent.");
            Item old = parent;
            int oldAt = old != null ? old.children.IndexOf(me) : -1;
            if (old != null) old.children.RemoveAt(oldAt);
            parent = value;
            if (value != null) value.children.Insert(at < 0 || at > value.children.Count ? value.children.Count : at, me);
            int newAt = value != null ? value.children.IndexOf(me) : -1;
            Changed(PropCode, () => SetParent(old, oldAt), () => SetParent(value, newAt));
        }

        public ChildrenCollection Children { get { return new ChildrenCollection(this); } }

        /// <summary>An item's children (nodes). Clearing takes them out of the graph.</summary>
        public class ChildrenCollection : IEnumerable<Node>
        {
            private readonly Item node;

            internal ChildrenCollection(Item node) { this.node = node; }

            public int Count { get { return node.children.Count; } }
            public Node this[int index] { get { return node.children[index]; } }
            public void Clear()
            {
                foreach (Node c in new List<Node>(node.children))
                {
                    c.Parent = null;
                    if (c.graph != null) c.graph.Nodes.Remove(c);
                }
            }
            public IEnumerator<Node> GetEnumerator() { return new List<Node>(node.children).GetEnumerator(); }
            IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        }
    }

    public class Shape
    {
        private readonly Node owner;
        private ShapeStyle style = ShapeStyle.Rectangle;
        private ShapeOrientation orientation = ShapeOrientation.Normal;
        private GraphicsPath path;

        internal Shape(Node owner) { this.owner = owner; }

        public ShapeStyle Style { get { return style; } set { owner.Set(ref style, value, Action.YT_PROP_NODE_CHANGE, v => Style = v); } }
        public ShapeOrientation Orientation { get { return orientation; } set { owner.Set(ref orientation, value, Action.YT_PROP_NODE_CHANGE, v => Orientation = v); } }
        /// <summary>Outline of a GraphicsPath or user-defined shape, fitted into the node.</summary>
        public GraphicsPath GraphicsPath { get { return path; } set { owner.Set(ref path, value, Action.YT_PROP_NODE_CHANGE, v => GraphicsPath = v); } }
    }

    public class Shadow
    {
        private readonly Item owner;
        private ShadowStyle style = ShadowStyle.None;

        internal Shadow(Item owner) { this.owner = owner; }

        /// <summary>Se: a grey copy of the shape, 3 pixels to the lower right, under it.</summary>
        public ShadowStyle Style { get { return style; } set { owner.Set(ref style, value, owner.PropCode, v => Style = v); } }
    }

    public class Node : Item
    {
        private RectangleF rect;
        private Color fillColor = Color.White;
        private Alignment alignment = Alignment.CenterCenter;
        private AutoSize autoSize = AutoSize.None;
        private bool logical = true, transparent, xMoveable = true, yMoveable = true, xSizeable = true, ySizeable = true;
        private bool labelEdit = true, removeChildren = true;
        private AttachmentStyle attachmentStyle = AttachmentStyle.Free;
        internal readonly List<Link> outLinks = new List<Link>();
        internal readonly List<Link> inLinks = new List<Link>();

        public Node() : this(0, 0, 80, 40, "") { }
        public Node(float x, float y, float width, float height) : this(x, y, width, height, "") { }
        public Node(float x, float y, float width, float height, string text)
        {
            rect = new RectangleF(x, y, width, height);
            Shape = new Shape(this);
            Shadow = new Shadow(this);
            Text = text;
        }

        public Shape Shape { get; private set; }
        public Shadow Shadow { get; private set; }

        public RectangleF Rect
        {
            get { return rect; }
            set
            {
                Action code = value.Size == rect.Size ? Action.NODE_MOVE : Action.NODE_RESIZE;
                Set(ref rect, value, code, v => Rect = v);
                if (graph != null) graph.NodeMoved(this);
            }
        }
        public PointF Location { get { return rect.Location; } set { Rect = new RectangleF(value, rect.Size); } }
        public SizeF Size { get { return rect.Size; } set { Rect = new RectangleF(rect.Location, value); } }

        public Color FillColor { get { return fillColor; } set { Set(ref fillColor, value, PropCode, v => FillColor = v); } }
        public Alignment Alignment { get { return alignment; } set { Set(ref alignment, value, PropCode, v => Alignment = v); } }
        /// <summary>A node that is not logical (a label) is never the end of a link drawn with the mouse.</summary>
        public bool Logical { get { return logical; } set { Set(ref logical, value, PropCode, v => Logical = v); } }
        /// <summary>A transparent node is not filled.</summary>
        public bool Transparent { get { return transparent; } set { Set(ref transparent, value, PropCode, v => Transparent = v); } }
        public bool XMoveable { get { return xMoveable; } set { Set(ref xMoveable, value, PropCode, v => XMoveable = v); } }
        public bool YMoveable { get { return yMoveable; } set { Set(ref yMoveable, value, PropCode, v => YMoveable = v); } }
        public bool XSizeable { get { return xSizeable; } set { Set(ref xSizeable, value, PropCode, v => XSizeable = v); } }
        public bool YSizeable { get { return ySizeable; } set { Set(ref ySizeable, value, PropCode, v => YSizeable = v); } }
        /// <summary>Kept and saved; the control offers no in-place text editor.</summary>
        public bool LabelEdit { get { return labelEdit; } set { Set(ref labelEdit, value, PropCode, v => LabelEdit = v); } }
        /// <summary>Whether removing the node from the graph also removes its children.</summary>
        public bool RemoveChildren { get { return removeChildren; } set { Set(ref removeChildren, value, PropCode, v => RemoveChildren = v); } }
        /// <summary>Free children keep their place when the parent is dragged; all others move with it.</summary>
        public AttachmentStyle AttachmentStyle { get { return attachmentStyle; } set { Set(ref attachmentStyle, value, PropCode, v => AttachmentStyle = v); } }

        public AutoSize AutoSize
        {
            get { return autoSize; }
            set { Set(ref autoSize, value, PropCode, v => AutoSize = v); ApplyAutoSize(); }
        }

        public LinksCollection OutLinks { get { return new LinksCollection(this, outLinks); } }
        public LinksCollection InLinks { get { return new LinksCollection(this, inLinks); } }
        /// <summary>In-links then out-links.</summary>
        public LinksCollection Links
        {
            get
            {
                List<Link> all = new List<Link>(inLinks);
                foreach (Link l in outLinks) if (!all.Contains(l)) all.Add(l);
                return new LinksCollection(this, all);
            }
        }
        /// <summary>Position in the graph's Nodes, or -1.</summary>
        public int Index { get { return graph == null ? -1 : index; } }
        internal int index = -1;

        /// <summary>Moves this node alone by the offset (its children are not moved).</summary>
        public void MoveToSpecLoc(PointF offset)
        {
            Location = new PointF(rect.X + offset.X, rect.Y + offset.Y);
        }

        /// <summary>Takes the node, with its links, out of its graph.</summary>
        public void Remove()
        {
            if (graph != null) graph.Nodes.Remove(this);
        }

        protected override void OnTextChanged() { ApplyAutoSize(); }

        private void ApplyAutoSize()
        {
            if (Shape == null || autoSize == AutoSize.None || string.IsNullOrEmpty(Text)) return;
            Size t = System.Windows.Forms.TextRenderer.MeasureText(Text, EffectiveFont);
            SizeF want = new SizeF(t.Width + 8, t.Height + 6);
            switch (autoSize)
            {
                case AutoSize.BestFit:
                case AutoSize.MinimizeSize:
                    Size = want;
                    break;
                case AutoSize.Grow:
                    Size = new SizeF(Math.Max(rect.Width, want.Width), Math.Max(rect.Height, want.Height));
                    break;
                case AutoSize.Width:
                    Size = new SizeF(want.Width, rect.Height);
                    break;
            }
        }

        /// <summary>A node's collection of links (in, out or all). Removing or clearing takes the
        /// links out of the graph.</summary>
        public class LinksCollection : IEnumerable<Link>
        {
            private readonly Node node;
            private readonly List<Link> list;

            internal LinksCollection(Node node, List<Link> list) { this.node = node; this.list = list; }

            public int Count { get { return list.Count; } }
            public Link this[int index] { get { return list[index]; } }
            public void Remove(Link link)
            {
                if (!list.Contains(link)) return;
                if (link.graph != null) link.graph.RemoveLink(link);
                else link.Detach();
            }
            public void Clear() { foreach (Link l in new List<Link>(list)) Remove(l); }
            // Enumerates a copy, so links may be removed while going through them.
            public IEnumerator<Link> GetEnumerator() { return new List<Link>(list).GetEnumerator(); }
            IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        }
    }

    public class Arrow
    {
        private readonly Link owner;
        private ArrowStyle style = ArrowStyle.Arrow;
        private bool filled = true;
        private ArrowAngle angle = ArrowAngle.Open;

        internal Arrow(Link owner) { this.owner = owner; }

        public ArrowStyle Style { get { return style; } set { owner.Set(ref style, value, Action.YT_PROP_LINK_CHANGE, v => Style = v); } }
        public bool Filled { get { return filled; } set { owner.Set(ref filled, value, Action.YT_PROP_LINK_CHANGE, v => Filled = v); } }
        public ArrowAngle Angle { get { return angle; } set { owner.Set(ref angle, value, Action.YT_PROP_LINK_CHANGE, v => Angle = v); } }
    }

    public class LineProps
    {
        private readonly Link owner;
        private LineStyle style = LineStyle.Straight;

        internal LineProps(Link owner) { this.owner = owner; }

        public LineStyle Style { get { return style; } set { owner.Set(ref style, value, Action.YT_PROP_LINK_CHANGE, v => Style = v); } }
    }

    /// <summary>The points of a link: first the origin end, then the bends, then the destination end.</summary>
    public class PointsCollection : IEnumerable<PointF>
    {
        private readonly Link owner;
        internal List<PointF> list = new List<PointF>();

        internal PointsCollection(Link owner) { this.owner = owner; }

        public int Count { get { return list.Count; } }
        public PointF this[int index]
        {
            get { return list[index]; }
            set { Change(() => list[index] = value); }
        }
        public void Clear() { if (list.Count > 0) Change(() => list.Clear()); }
        public IEnumerator<PointF> GetEnumerator() { return new List<PointF>(list).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        private void Change(System.Action edit)
        {
            List<PointF> old = new List<PointF>(list);
            edit();
            List<PointF> now = new List<PointF>(list);
            owner.Changed(Action.LINK_STRETCH, () => Restore(old), () => Restore(now));
        }

        internal void Restore(List<PointF> pts)
        {
            List<PointF> old = new List<PointF>(list);
            list = new List<PointF>(pts);
            owner.Changed(Action.LINK_STRETCH, () => Restore(old), () => Restore(pts));
        }
    }

    public class Link : Item
    {
        private bool adjustOrg, adjustDst;
        private LineCap endCap = LineCap.Flat;
        internal Node org, dst;

        public Link()
        {
            ArrowDst = new Arrow(this);
            Line = new LineProps(this);
            Points = new PointsCollection(this);
        }

        public Node Org { get { return org; } }
        public Node Dst { get { return dst; } }
        public Arrow ArrowDst { get; private set; }
        public LineProps Line { get; private set; }
        public PointsCollection Points { get; private set; }
        /// <summary>When set, the origin end stays at Points[0] instead of following the node.</summary>
        public bool AdjustOrg { get { return adjustOrg; } set { Set(ref adjustOrg, value, PropCode, v => AdjustOrg = v); } }
        /// <summary>When set, the destination end stays at the last point instead of following the node.</summary>
        public bool AdjustDst { get { return adjustDst; } set { Set(ref adjustDst, value, PropCode, v => AdjustDst = v); } }
        public LineCap EndCap { get { return endCap; } set { Set(ref endCap, value, PropCode, v => EndCap = v); } }

        /// <summary>Puts the link in o's out-links and d's in-links, at the given places (-1: last).</summary>
        internal void Attach(Node o, Node d, int atOrg, int atDst)
        {
            org = o; dst = d;
            o.outLinks.Insert(atOrg < 0 || atOrg > o.outLinks.Count ? o.outLinks.Count : atOrg, this);
            d.inLinks.Insert(atDst < 0 || atDst > d.inLinks.Count ? d.inLinks.Count : atDst, this);
        }

        internal void Detach()
        {
            if (org != null) org.outLinks.Remove(this);
            if (dst != null) dst.inLinks.Remove(this);
        }

        /// <summary>Copies the look of another link (used for links drawn with the mouse).</summary>
        internal void CopyLook(Link from)
        {
            Line.Style = from.Line.Style;
            ArrowDst.Style = from.ArrowDst.Style;
            ArrowDst.Filled = from.ArrowDst.Filled;
            ArrowDst.Angle = from.ArrowDst.Angle;
            DrawColor = from.DrawColor;
        }
    }
    #endregion

    #region settings
    public class Zoom
    {
        public Zoom(float x, float y) { X = x; Y = y; }
        public float X { get; set; }
        public float Y { get; set; }
    }

    public class Grid
    {
        private readonly TalGraph owner;
        private bool draw, snap;
        private GridStyle style = GridStyle.Point;
        private Color color = Color.Silver;
        private Size size = new Size(8, 8);

        internal Grid(TalGraph owner) { this.owner = owner; }

        public bool Draw { get { return draw; } set { draw = value; owner.Invalidate(); } }
        /// <summary>Dragged nodes land on grid points.</summary>
        public bool Snap { get { return snap; } set { snap = value; } }
        public GridStyle Style { get { return style; } set { style = value; owner.Invalidate(); } }
        public Color Color { get { return color; } set { color = value; owner.Invalidate(); } }
        public Size Size { get { return size; } set { size = new Size(Math.Max(1, value.Width), Math.Max(1, value.Height)); owner.Invalidate(); } }
    }
    #endregion

    #region event arguments
    public class AfterAddLinkEventArgs : EventArgs
    {
        public AfterAddLinkEventArgs(Link link) { Link = link; }
        public Link Link { get; private set; }
    }

    public class BeforeRemoveNodeEventArgs : EventArgs
    {
        public BeforeRemoveNodeEventArgs(Node node) { Node = node; }
        public Node Node { get; private set; }
    }

    public class LinkOwnerDrawEventArgs : EventArgs
    {
        public LinkOwnerDrawEventArgs(Link link, Graphics graphics) { Link = link; Graphics = graphics; }
        public Link Link { get; private set; }
        public Graphics Graphics { get; private set; }
    }

    public class ReadXMLNodeExtraDataEventArgs : EventArgs
    {
        public ReadXMLNodeExtraDataEventArgs(Node node, XmlReader reader) { Node = node; Reader = reader; }
        public Node Node { get; private set; }
        /// <summary>Positioned on one extra element; a handler that wants it reads it.</summary>
        public XmlReader Reader { get; private set; }
    }

    public class WriteXMLNodeExtraDataEventArgs : EventArgs
    {
        public WriteXMLNodeExtraDataEventArgs(Node node, XmlWriter writer) { Node = node; Writer = writer; }
        public Node Node { get; private set; }
        public XmlWriter Writer { get; private set; }
    }
    #endregion
}
