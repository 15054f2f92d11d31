namespace SolarDisplayConfiguratorBase
{
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    /// <summary>
    /// GroupBox variant that allows color configuration of its border and its
    /// (single) label.
    /// The label may still use its background color, if a background color is set.
    /// If set, the border is drawn behind the label background if the background
    /// color is less opaque than the border color, so background alpha value should
    /// be fully opaque, when used.
    /// </summary>
    public class ColorGroupBox : GroupBox
    {
        public Color BorderColor { get; set; }

        /// <summary>
        /// Initializes a new instance of the ColorGroupBox class.
        /// </summary>
        public ColorGroupBox()
        {
            BorderColor = Color.Black;
        }

        /// <inheritdoc/>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The label height sets how far the border drops, so the top edge runs through the
            // middle of the caption text.
            Size labelSize = TextRenderer.MeasureText(Text, Font);

            Rectangle borderRect = ClientRectangle;
            // Half the label height is taken off the top and the height together, keeping the
            // bottom edge on the client bottom; for a 16 pixel label the border starts at y 8 and
            // is 8 pixels shorter.
            borderRect.Y += labelSize.Height / 2;
            borderRect.Height -= labelSize.Height / 2;

            Rectangle labelRect = ClientRectangle;
            // The caption starts 6 pixels in from the left edge; the border gap below uses this
            // same X and width.
            labelRect.X += 6;
            labelRect.Width = labelSize.Width;
            labelRect.Height = labelSize.Height;

            // The label background is painted before the border, so the border gap and the text
            // sit on the back color.
            e.Graphics.FillRectangle(new SolidBrush(BackColor), labelRect);

            // Width and height are reduced by 1 because a one pixel pen on the right and bottom
            // edges would otherwise fall outside the client area.
            DrawOpenRoundedRectangle(
                e.Graphics,
                borderRect.X,
                borderRect.Y,
                borderRect.Width - 1,
                borderRect.Height - 1,
                7,
                labelRect.X,
                labelRect.Width,
                null,
                new Pen(BorderColor));

            // The text is drawn last so that neither the fill nor the border covers it.
            TextRenderer.DrawText(e.Graphics, Text, Font, labelRect, ForeColor);
        }

        [SuppressMessage("CodeQuality", "IDE0051:Remove unused private members", Justification = "May be used by other classes or future implementation")]
        protected void DrawOpenRoundedRectangle(Graphics g, int x, int y, int width, int height, int cornerRadius, int xGap, int widthGap, Brush fillBrush, Pen linePen)
        {
            // The path starts at the right end of the gap and goes clockwise round all four
            // corners, ending at the left end of the gap, so the top edge stays open where the
            // label sits.
            GraphicsPath path = new GraphicsPath();
            // Arcs are added with a bounding box of cornerRadius by cornerRadius, so the visible
            // corner radius is half that value.
            path.AddLine(xGap + widthGap, y, (x + width) - cornerRadius, y);
            path.AddArc((x + width) - cornerRadius, y, cornerRadius, cornerRadius, 270, 90);
            path.AddArc((x + width) - cornerRadius, (y + height) - cornerRadius, cornerRadius, cornerRadius, 0, 90);
            path.AddArc(x, (y + height) - cornerRadius, cornerRadius, cornerRadius, 90, 90);
            path.AddArc(x, y, cornerRadius, cornerRadius, 180, 90);
            path.AddLine(x + cornerRadius, y, xGap, y);

            // Either brush or pen may be null, which skips that step; with both null nothing is
            // drawn.
            if (fillBrush != null)
            {
                g.FillPath(fillBrush, path);
            }

            if (linePen != null)
            {
                g.DrawPath(linePen, path);
            }
        }

        /// <summary>
        /// Draws a rectangle with rounded corners.
        /// </summary>
        /// <param name="g">
        /// <see cref="Graphics"/> object to draw to.
        /// </param>
        /// <param name="x">
        /// <see cref="int"/> to use as starting point.
        /// </param>
        /// <param name="y">
        /// <see cref="int"/> to use as starting point.
        /// </param>
        /// <param name="width">
        /// <see cref="int"/> with the width of the rectangle.
        /// </param>
        /// <param name="height">
        /// <see cref="int"/> with the height of the rectangle.
        /// </param>
        /// <param name="cornerRadius">
        /// <see cref="int"/> with the corner size in pixels.
        /// </param>
        /// <param name="fillBrush">
        /// Fill brush or <see langword="null"/>.
        /// </param>
        /// <param name="linePen">
        /// Line pen or <see langword="null"/>.
        /// </param>
        [SuppressMessage("CodeQuality", "IDE0051:Remove unused private members", Justification = "May be used by other classes or future implementation")]
        protected void DrawRoundedRectangle(Graphics g, int x, int y, int width, int height, int cornerRadius, Brush fillBrush, Pen linePen)
        {
            // Unlike the open variant, this path has explicit straight sides and is closed, so the
            // outline is continuous.
            GraphicsPath gp = new GraphicsPath();
            gp.AddLine(x + cornerRadius, y, x + width - cornerRadius, y);
            gp.AddArc(x + width - cornerRadius, y, cornerRadius, cornerRadius, 270, 90);
            gp.AddLine(x + width, y + cornerRadius, x + width, y + height - cornerRadius);
            gp.AddArc(x + width - cornerRadius, y + height - cornerRadius, cornerRadius, cornerRadius, 0, 90);
            gp.AddLine(x + width - cornerRadius, y + height, x + cornerRadius, y + height);
            gp.AddArc(x, y + height - cornerRadius, cornerRadius, cornerRadius, 90, 90);
            gp.AddLine(x, y + height - cornerRadius, x, y + cornerRadius);
            gp.AddArc(x, y, cornerRadius, cornerRadius, 180, 90);
            // CloseFigure joins the last arc back to the first line, so fills and outline have no
            // gap at the top left.
            gp.CloseFigure();

            if (fillBrush != null)
            {
                g.FillPath(fillBrush, gp);
            }

            if (linePen != null)
            {
                g.DrawPath(linePen, gp);
            }
        }
    }
}
