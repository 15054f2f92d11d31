/*
 * Draws a label whose own background colour is painted with an adjustable alpha over the colour of
 * the first opaque ancestor. The background can have optional rounded corners. OnPaintBackground
 * first fills the control with that ancestor colour, and OnPaint then lays the translucent
 * BackColor and the caption on top. Every setter calls Invalidate, so a change is repainted.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SolarDisplayConfiguratorBase.DOALibrary
{
    /// <summary>
    /// A label whose background is drawn with the alpha given by Opacity (0..255), so a step
    /// reads stronger or weaker over the panel behind it.
    /// </summary>
    public class DOATransparentLabel : Control
    {
        private string _caption = "";
        private int _opacity = 255;
        private int _radius;
        private Color _dimmedColor = SystemColors.ControlText;

        public DOATransparentLabel()
        {
            // UserPaint together with AllPaintingInWmPaint routes both painting passes through the
            // overrides below; double buffering stops flicker, and ResizeRedraw repaints the
            // control on resize.
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        public string Caption
        {
            get { return _caption; }
            set { _caption = value ?? ""; Invalidate(); }
        }

        public int Opacity
        {
            get { return _opacity; }
            // Clamped to a valid alpha: 300 becomes 255 and -5 becomes 0.
            set { _opacity = value < 0 ? 0 : (value > 255 ? 255 : value); Invalidate(); }
        }

        public Color DimmedColor
        {
            get { return _dimmedColor; }
            set { _dimmedColor = value; Invalidate(); }
        }

        public int Radius
        {
            get { return _radius; }
            set { _radius = value; Invalidate(); }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // The first ancestor with an opaque colour is what shows through.
            Control behind = Parent;
            // Walks up past ancestors whose BackColor is not fully opaque; for example, a label on
            // a transparent panel that sits on a white form is filled white. With no opaque
            // ancestor, SystemColors.Control is used.
            while (behind != null && behind.BackColor.A < 255)
                behind = behind.Parent;
            using (Brush parentBrush = new SolidBrush(behind != null ? behind.BackColor : SystemColors.Control))
                e.Graphics.FillRectangle(parentBrush, ClientRectangle);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // BackColor keeps its RGB but takes _opacity as its alpha, so 128 lets about half of
            // the ancestor fill show through.
            using (Brush back = new SolidBrush(Color.FromArgb(_opacity, BackColor)))
            {
                if (_radius > 0)
                {
                    using (System.Drawing.Drawing2D.GraphicsPath path = RoundedRect(ClientRectangle, _radius))
                        e.Graphics.FillPath(back, path);
                }
                else
                {
                    e.Graphics.FillRectangle(back, ClientRectangle);
                }
            }
            // A disabled label draws its caption in DimmedColor instead of ForeColor.
            TextRenderer.DrawText(e.Graphics, _caption, Font, ClientRectangle, Enabled ? ForeColor : _dimmedColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }

        private static System.Drawing.Drawing2D.GraphicsPath RoundedRect(Rectangle r, int radius)
        {
            // Each corner arc fits in a square as wide as the diameter; with radius 5 the arcs are
            // 10 by 10, and the -1 keeps the right and bottom arcs inside the rectangle.
            int d = radius * 2;
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            path.AddArc(r.X, r.Y, d, d, 180, 90);
            path.AddArc(r.Right - d - 1, r.Y, d, d, 270, 90);
            path.AddArc(r.Right - d - 1, r.Bottom - d - 1, d, d, 0, 90);
            path.AddArc(r.X, r.Bottom - d - 1, d, d, 90, 90);
            path.CloseFigure();
            return path;
        }
    }
}
