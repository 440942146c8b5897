/*
 * Draws docking panels with flat gradients taken from a DockPanelSkin. The theme copies every
 * factory from the library's internal default theme and then replaces the four that make pane tab
 * strips, tool-window captions, auto-hide tab strips and the auto-hide slide-out window with the
 * small classes below. Those classes fetch their fonts and colors through PlainDockTheme.SkinOf
 * whenever they measure or paint. Shared static helpers do the gradient fills, text measuring and
 * drawing, and the close cross. Two Mono workarounds live here: the pane strip raises document
 * activation itself, and the auto-hide strip keeps itself at the bottom of the z-order.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace pledit.FormToolUtils
{
    /// <summary>
    /// 停靠面板的朴素主题。DockPanelSuite 3.x 要求 DockPanel.Theme 是工厂齐全的 ThemeBase，
    /// 且不再能直接设置 Skin：此主题带上窗体原先构造的 DockPanelSkin，用它的颜色和字体画
    /// 文档标签、工具窗口标签、面板标题栏和自动隐藏标签，并摆放自动隐藏面板滑出的窗口；
    /// 拆分条、停靠窗口、拖动指示等沿用库内默认主题的工厂。
    /// </summary>
    public class PlainDockTheme : ThemeBase
    {
        public PlainDockTheme(DockPanelSkin skin)
        {
            // A null skin is replaced by a default one, so the painting code always has fonts and
            // gradients to use.
            Skin = skin ?? new DockPanelSkin();
            // 库内默认主题（internal）的工厂能用，只是不画标签和标题、不摆放滑出的面板：先全部沿用，再换掉这四个
            ThemeBase def = (ThemeBase)Activator.CreateInstance(typeof(ThemeBase).Assembly.GetType("WeifenLuo.WinFormsUI.Docking.DefaultTheme"), true);
            // Every public extender property, each one a factory, is copied from the default theme
            // first. The four assignments that follow must come after this loop, or the copy would
            // put the default factories back.
            foreach (var p in typeof(DockPanelExtender).GetProperties())
                p.SetValue(Extender, p.GetValue(def.Extender, null), null);
            Extender.DockPaneStripFactory = new Factory();
            Extender.DockPaneCaptionFactory = new Factory();
            Extender.AutoHideStripFactory = new Factory();
            Extender.AutoHideWindowFactory = new Factory();
        }

        /// <summary>
        /// A single stateless class implements all four factory interfaces, and each factory
        /// property gets its own instance.
        /// </summary>
        private class Factory : DockPanelExtender.IDockPaneStripFactory, DockPanelExtender.IDockPaneCaptionFactory, DockPanelExtender.IAutoHideStripFactory, DockPanelExtender.IAutoHideWindowFactory
        {
            public DockPaneStripBase CreateDockPaneStrip(DockPane pane) { return new PlainPaneStrip(pane); }
            public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane) { return new PlainPaneCaption(pane); }
            public AutoHideStripBase CreateAutoHideStrip(DockPanel panel) { return new PlainAutoHideStrip(panel); }
            public DockPanel.AutoHideWindowControl CreateAutoHideWindow(DockPanel panel) { return new PlainAutoHideWindow(panel); }
        }

        /// <summary>
        /// Falls back to a fresh default skin when the panel's theme has none.
        /// </summary>
        internal static DockPanelSkin SkinOf(DockPanel panel)
        {
            return panel.Theme.Skin ?? new DockPanelSkin();
        }

        internal static void Fill(Graphics g, Rectangle r, DockPanelGradient grad)
        {
            // Empty rectangles are skipped because a LinearGradientBrush cannot be built over zero
            // width or height.
            if (r.Width <= 0 || r.Height <= 0) return;
            using (Brush b = new LinearGradientBrush(r, grad.StartColor, grad.EndColor, grad.LinearGradientMode))
                g.FillRectangle(b, r);
        }

        /// <summary>标签文字宽度加边距。</summary>
        internal static int TextWidth(string text, Font font)
        {
            // Adds 12 pixels of padding to the measured text, so text 40 pixels wide gives a
            // 52-pixel tab. Null text measures as empty.
            return TextRenderer.MeasureText(text ?? "", font).Width + 12;
        }

        internal static void DrawText(Graphics g, string text, Font font, Rectangle r, Color color)
        {
            TextRenderer.DrawText(g, text, font, r, color, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
        }

        /// <summary>关闭按钮的“×”。</summary>
        internal static void DrawClose(Graphics g, Rectangle r, Color color)
        {
            using (Pen pen = new Pen(color, 1.5f))
            {
                // The cross is inset 4 pixels on each side: in a 20-pixel square it spans 12
                // pixels.
                r.Inflate(-4, -4);
                g.DrawLine(pen, r.Left, r.Top, r.Right, r.Bottom);
                g.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Top);
            }
        }
    }

    /// <summary>文档和工具窗口的标签条：标签从左到右排开，放不下时等宽压缩；文档条右端有关闭按钮。</summary>
    internal class PlainPaneStrip : DockPaneStripBase
    {
        public PlainPaneStrip(DockPane pane) : base(pane)
        {
            // The control paints everything itself in OnPaint. ResizeRedraw is needed because tab
            // widths depend on Width.
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
        }

        private DockPaneStripSkin StripSkin { get { return PlainDockTheme.SkinOf(DockPane.DockPanel).DockPaneStripSkin; } }
        private bool IsDocument { get { return Appearance == DockPane.AppearanceStyle.Document; } }
        private DockPaneStripGradient Gradient { get { return IsDocument ? StripSkin.DocumentGradient : StripSkin.ToolWindowGradient; } }

        private Rectangle CloseRect
        {
            // Document strips reserve a square at the right end for the close button. Tool strips
            // get an empty rectangle, whose zero width leaves all of the room to the tabs.
            get { return IsDocument ? new Rectangle(Width - Height, 0, Height, Height) : Rectangle.Empty; }
        }

        protected override int MeasureHeight()
        {
            return StripSkin.TextFont.Height + 8;
        }

        /// <summary>
        /// Tabs keep their text width while they fit. Otherwise each gets an equal share of room,
        /// at least 1 pixel. Example: Width 300 and Height 20 on a document strip gives room
        /// 300-20-4=276. Three 120-pixel tabs total 360, so each becomes 92 wide, at x 2, 94 and
        /// 186. Document tabs start 2 pixels down, and tool tabs start at the top.
        /// </summary>
        protected override Rectangle GetTabBounds(Tab tab)
        {
            int n = Tabs.Count, index = Tabs.IndexOf(tab);
            int room = Width - CloseRect.Width - 4, x = 2, total = 0;
            for (int i = 0; i < n; i++) total += PlainDockTheme.TextWidth(Tabs[i].Content.DockHandler.TabText, StripSkin.TextFont);
            for (int i = 0; i < n; i++)
            {
                int w = PlainDockTheme.TextWidth(Tabs[i].Content.DockHandler.TabText, StripSkin.TextFont);
                if (total > room) w = Math.Max(room / n, 1);
                if (i == index) return new Rectangle(x, IsDocument ? 2 : 0, w, Height - 2);
                x += w;
            }
            return Rectangle.Empty;
        }

        protected override void EnsureTabVisible(IDockContent content)
        {
            // 标签总是全部排得下（必要时压缩），无须滚动
        }

        /// <summary>
        /// Returns the index into Tabs of the first tab that contains the point, or -1 when none
        /// does.
        /// </summary>
        protected override int HitTest(Point point)
        {
            for (int i = 0; i < Tabs.Count; i++)
                if (GetTabBounds(Tabs[i]).Contains(point)) return i;
            return -1;
        }

        /// <summary>
        /// The outline joins the tab's rectangle with the pane's displayed area, both converted to
        /// screen coordinates.
        /// </summary>
        public override GraphicsPath GetOutline(int index)
        {
            GraphicsPath path = new GraphicsPath();
            path.AddRectangle(RectangleToScreen(GetTabBounds(Tabs[index])));
            path.AddRectangle(DockPane.RectangleToScreen(DockPane.DisplayingRectangle));
            return path;
        }

        /// <summary>
        /// Mono is detected by the presence of its Mono.Runtime type.
        /// </summary>
        private static readonly bool OnMono = Type.GetType("Mono.Runtime") != null;
        private IDockContent activated;

        protected override void OnRefreshChanges()
        {
            Invalidate();
            // Mono 下停靠库不跟踪焦点，文档窗从不触发 Activated：文档换到前面（显示、点击标签）时由这里发出
            if (OnMono && IsDocument && DockPane.ActiveContent != null && DockPane.ActiveContent != activated)
            {
                // Remembering the last content that was raised makes each document switch fire
                // OnActivated once rather than on every refresh.
                activated = DockPane.ActiveContent;
                activated.OnActivated(EventArgs.Empty);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            PlainDockTheme.Fill(g, ClientRectangle, Gradient.DockStripGradient);
            foreach (Tab tab in Tabs)
            {
                Rectangle r = GetTabBounds(tab);
                // Only the pane's active content gets the active-tab gradient; every other tab
                // uses the inactive one.
                TabGradient grad = tab.Content == DockPane.ActiveContent ? Gradient.ActiveTabGradient : Gradient.InactiveTabGradient;
                PlainDockTheme.Fill(g, r, grad);
                // Document tabs use the full height, which puts their bottom border just outside
                // the client area and leaves the tab open toward its content. Tool tabs subtract 1
                // so their bottom line stays visible.
                g.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - (IsDocument ? 0 : 1));
                PlainDockTheme.DrawText(g, tab.Content.DockHandler.TabText, StripSkin.TextFont, r, grad.TextColor);
            }
            // The cross is drawn under the same conditions that OnMouseUp checks, so a button that
            // is not shown cannot be clicked.
            if (IsDocument && DockPane.ActiveContent != null && DockPane.ActiveContent.DockHandler.CloseButton)
                PlainDockTheme.DrawClose(g, CloseRect, SystemColors.ControlText);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // The base handler runs first, and only then is the active content closed.
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left && CloseRect.Contains(e.Location) && DockPane.ActiveContent != null && DockPane.ActiveContent.DockHandler.CloseButton)
                DockPane.CloseActiveContent();
        }
    }

    /// <summary>工具窗口的标题栏：标题文字，右端一个关闭（隐藏）按钮。</summary>
    internal class PlainPaneCaption : DockPaneCaptionBase
    {
        public PlainPaneCaption(DockPane pane) : base(pane) { }

        private DockPaneStripSkin StripSkin { get { return PlainDockTheme.SkinOf(DockPane.DockPanel).DockPaneStripSkin; } }
        /// <summary>
        /// The close button is a square of the caption's height at its right end.
        /// </summary>
        private Rectangle CloseRect { get { return new Rectangle(Width - Height, 0, Height, Height); } }
        private bool CanClose { get { return DockPane.ActiveContent != null && DockPane.ActiveContent.DockHandler.CloseButton; } }

        protected override int MeasureHeight()
        {
            return StripSkin.TextFont.Height + 6;
        }

        protected override void OnRefreshChanges()
        {
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The caption's gradient follows whether the pane is activated.
            TabGradient grad = DockPane.IsActivated ? StripSkin.ToolWindowGradient.ActiveCaptionGradient : StripSkin.ToolWindowGradient.InactiveCaptionGradient;
            PlainDockTheme.Fill(e.Graphics, ClientRectangle, grad);
            // The text box keeps a 4-pixel left margin and stops before the close square.
            Rectangle text = new Rectangle(4, 0, Width - Height - 4, Height);
            TextRenderer.DrawText(e.Graphics, DockPane.CaptionText, StripSkin.TextFont, text, grad.TextColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
            if (CanClose) PlainDockTheme.DrawClose(e.Graphics, CloseRect, grad.TextColor);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // 按在关闭按钮上时不开始拖动
            if (CanClose && CloseRect.Contains(e.Location)) return;
            // Any press outside the close square goes to the base class, which handles dragging.
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left && CanClose && CloseRect.Contains(e.Location))
                DockPane.CloseActiveContent();
        }
    }

    /// <summary>自动隐藏面板在停靠区边上的标签。</summary>
    internal class PlainAutoHideStrip : AutoHideStripBase
    {
        /// <summary>
        /// This array fixes the order in which the four edges are painted and searched by
        /// TabLayout.
        /// </summary>
        private static readonly DockState[] States = { DockState.DockTopAutoHide, DockState.DockBottomAutoHide, DockState.DockLeftAutoHide, DockState.DockRightAutoHide };

        public PlainAutoHideStrip(DockPanel panel) : base(panel)
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.SupportsTransparentBackColor, true);
            // With a transparent background, the area outside the four tab strips shows whatever
            // lies beneath.
            BackColor = Color.Transparent;
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // 此控件铺满整个停靠面板，靠 Region 只露出四边的标签条；Mono 不按 Region 裁剪子窗口，
            // 会盖住停靠窗口并截走它们的鼠标：所以总把它压在最底层，停靠窗口都在它上面
            if (Parent != null)
            {
                // Each control added to the parent would otherwise stack above or below this one
                // by insertion order, so the strip sends itself back again every time one is
                // added.
                Parent.ControlAdded += delegate { if (Parent != null) SendToBack(); };
                SendToBack();
            }
        }

        private AutoHideStripSkin StripSkin { get { return PlainDockTheme.SkinOf(DockPanel).AutoHideStripSkin; } }

        protected override int MeasureHeight()
        {
            return StripSkin.TextFont.Height + 8;
        }

        private static bool Vertical(DockState state)
        {
            return state == DockState.DockLeftAutoHide || state == DockState.DockRightAutoHide;
        }

        /// <summary>依次给出每个标签和它的位置：沿着所在边的标签条一个接一个。</summary>
        private System.Collections.Generic.IEnumerable<Tuple<Tab, Rectangle, DockState>> TabLayout()
        {
            foreach (DockState state in States)
            {
                Rectangle strip = GetTabStripRectangle(state);
                int pos = Vertical(state) ? strip.Top : strip.Left;
                foreach (Pane pane in GetPanes(state))
                {
                    foreach (Tab tab in pane.AutoHideTabs)
                    {
                        int len = PlainDockTheme.TextWidth(tab.Content.DockHandler.TabText, StripSkin.TextFont);
                        Rectangle r = Vertical(state) ? new Rectangle(strip.Left, pos, strip.Width, len) : new Rectangle(pos, strip.Top, len, strip.Height);
                        yield return Tuple.Create(tab, r, state);
                        pos += len + 2;
                    }
                    pos += 6;
                }
            }
        }

        /// <summary>
        /// The whole layout is recomputed for each lookup, and a tab that is not found gives an
        /// empty rectangle.
        /// </summary>
        protected override Rectangle GetTabBounds(Tab tab)
        {
            foreach (var t in TabLayout())
                if (t.Item1 == tab) return t.Item2;
            return Rectangle.Empty;
        }

        protected override IDockContent HitTest(Point point)
        {
            // The first tab containing the point wins, and its content is returned rather than an
            // index; null means no tab.
            foreach (var t in TabLayout())
                if (t.Item2.Contains(point)) return t.Item1.Content;
            return null;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            foreach (DockState state in States)
                PlainDockTheme.Fill(g, GetTabStripRectangle(state), StripSkin.DockStripGradient);
            using (StringFormat center = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            using (Brush text = new SolidBrush(StripSkin.TabGradient.TextColor))
            {
                foreach (var t in TabLayout())
                {
                    Rectangle r = t.Item2;
                    PlainDockTheme.Fill(g, r, StripSkin.TabGradient);
                    g.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
                    // The graphics state is saved so that the rotation for a vertical tab does not
                    // carry over to the next tab.
                    GraphicsState saved = g.Save();
                    if (Vertical(t.Item3))
                    {
                        // 左右两边的标签文字转 90 度
                        g.TranslateTransform(r.Right, r.Top);
                        g.RotateTransform(90);
                        r = new Rectangle(0, 0, r.Height, r.Width);
                    }
                    g.DrawString(t.Item1.Content.DockHandler.TabText, StripSkin.TextFont, text, r, center);
                    g.Restore(saved);
                }
            }
        }

        protected override void OnRefreshChanges()
        {
            Invalidate();
        }
    }

    /// <summary>自动隐藏面板滑出时的窗口：分隔条在朝面板中间的一边，活动面板占满其余部分。</summary>
    internal class PlainAutoHideWindow : DockPanel.AutoHideWindowControl
    {
        public PlainAutoHideWindow(DockPanel panel) : base(panel) { }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            DockState s = DockState;
            // The splitter sits on the edge facing the middle of the panel; for example, a window
            // sliding out from the left gets its splitter on its right edge.
            m_splitter.Dock = s == DockState.DockLeftAutoHide ? DockStyle.Right : s == DockState.DockRightAutoHide ? DockStyle.Left
                : s == DockState.DockTopAutoHide ? DockStyle.Bottom : DockStyle.Top;
            Rectangle shown = DisplayingRectangle;
            foreach (Control c in Controls)
                if (c is DockPane)
                    c.Bounds = c == ActivePane ? shown : new Rectangle(-shown.Width, shown.Y, shown.Width, shown.Height);
            base.OnLayout(levent);
        }
    }
}
