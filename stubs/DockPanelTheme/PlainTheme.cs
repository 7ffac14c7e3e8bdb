// Stands in for DockPanelSuite's theme packages (not served on NuGet). DockPanelSuite 3.1.1 shows no
// pane unless DockPanel.Theme is set: this plain theme reuses the library's own factories for windows,
// splitters, indicators and outline, and brings a tab strip, a caption and a zero-size auto-hide strip
// (Mono ignores Control.Region, so a full-size auto-hide strip would cover every pane).
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace Seldelio.Stubs.DockPanelTheme
{
    public class PlainTheme : ThemeBase
    {
        public PlainTheme()
        {
            using (DockPanel panel = new DockPanel())
            {
                DockPanelExtender library = panel.Theme.Extender;
                Extender.DockPaneSplitterControlFactory = library.DockPaneSplitterControlFactory;
                Extender.WindowSplitterControlFactory = library.WindowSplitterControlFactory;
                Extender.DockWindowFactory = library.DockWindowFactory;
                Extender.AutoHideWindowFactory = library.AutoHideWindowFactory;
                Extender.PaneIndicatorFactory = library.PaneIndicatorFactory;
                Extender.PanelIndicatorFactory = library.PanelIndicatorFactory;
                Extender.DockOutlineFactory = library.DockOutlineFactory;
                Extender.DockIndicatorFactory = library.DockIndicatorFactory;
            }
            Factory factory = new Factory();
            Extender.DockPaneStripFactory = factory;
            Extender.DockPaneCaptionFactory = factory;
            Extender.AutoHideStripFactory = factory;
        }

        private class Factory : DockPanelExtender.IDockPaneStripFactory, DockPanelExtender.IDockPaneCaptionFactory, DockPanelExtender.IAutoHideStripFactory
        {
            public DockPaneStripBase CreateDockPaneStrip(DockPane pane) { return new TabStrip(pane); }
            public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane) { return new Caption(pane); }
            public AutoHideStripBase CreateAutoHideStrip(DockPanel panel) { return new AutoHideStrip(panel); }
        }

        /// <summary>Tabs left to right, the active one filled; the base class activates a clicked tab.</summary>
        private class TabStrip : DockPaneStripBase
        {
            public TabStrip(DockPane pane) : base(pane) { SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true); }
            protected override int MeasureHeight() { return Font.Height + 8; }
            /// <summary>
            /// The body is empty here, so a tab that runs past the strip's right edge stays clipped
            /// out of view, while the library's own themes scroll their tab strip to bring the
            /// requested tab into view.
            /// </summary>
            protected override void EnsureTabVisible(IDockContent content) { }
            protected override void OnRefreshChanges() { Invalidate(); }

            protected override int HitTest(Point point)
            {
                for (int i = 0; i < Tabs.Count; i++)
                    if (GetTabBounds(Tabs[i]).Contains(point)) return i;
                return -1;
            }

            public override GraphicsPath GetOutline(int index)
            {
                GraphicsPath path = new GraphicsPath();
                path.AddRectangle(RectangleToScreen(GetTabBounds(Tabs[index])));
                return path;
            }

            protected override Rectangle GetTabBounds(Tab tab)
            {
                int x = 0;
                foreach (Tab t in Tabs)
                {
                    int width = TextRenderer.MeasureText(t.Content.DockHandler.TabText ?? "", Font).Width + 12;
                    if (t == tab) return new Rectangle(x, 0, width, Height);
                    x += width;
                }
                return Rectangle.Empty;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.Clear(SystemColors.Control);
                foreach (Tab tab in Tabs)
                {
                    Rectangle r = GetTabBounds(tab);
                    bool active = tab.Content == DockPane.ActiveContent;
                    e.Graphics.FillRectangle(active ? SystemBrushes.Window : SystemBrushes.ControlLight, r);
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
                    TextRenderer.DrawText(e.Graphics, tab.Content.DockHandler.TabText, Font, r, SystemColors.ControlText);
                }
            }
        }

        /// <summary>The active content's caption, highlighted while the pane is active.</summary>
        private class Caption : DockPaneCaptionBase
        {
            public Caption(DockPane pane) : base(pane) { SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true); }
            protected override int MeasureHeight() { return Font.Height + 6; }
            protected override void OnRefreshChanges() { Invalidate(); }

            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.Clear(DockPane.IsActivated ? SystemColors.ActiveCaption : SystemColors.InactiveCaption);
                TextRenderer.DrawText(e.Graphics, DockPane.CaptionText, Font, ClientRectangle, SystemColors.ActiveCaptionText, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            }
        }

        /// <summary>Keeps zero size so that it never covers a pane.</summary>
        private class AutoHideStrip : AutoHideStripBase
        {
            public AutoHideStrip(DockPanel panel) : base(panel) { }
            protected override int MeasureHeight() { return 0; }
            /// <summary>
            /// This always gives null, so no auto-hide tab is ever found under the pointer and
            /// hidden content cannot be shown from the strip, unlike the library's themes, which
            /// return the content whose tab was hit.
            /// </summary>
            protected override IDockContent HitTest(Point point) { return null; }
            protected override Rectangle GetTabBounds(Tab tab) { return Rectangle.Empty; }
            protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified) { base.SetBoundsCore(x, y, 0, 0, specified); }
        }
    }
}
