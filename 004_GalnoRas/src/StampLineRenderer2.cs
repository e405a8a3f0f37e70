/// <summary>
/// Draws one circular stamp line as a ring around an inner ellipse. Constructing successive
/// renderers with the same ref offset nests each ring inside the one before it. Draw then paints,
/// in order, the ring background, the text laid clockwise along an ellipse, and the optional outer
/// and inner borders. All sizes are multiplied by scale.
/// </summary>
internal sealed class StampLineRenderer2 : IStampRenderer {
    private GalnoRas.Signature.Domain.StampLine line;

    private int ringWidth;
    internal System.Drawing.Rectangle bounds;
	internal double scale = 1d;


    /// <summary>
    /// offset accumulates ring widths across lines. With area 200x200, offset 0 and a Height of 10
    /// at scale 1, ringWidth is 10, offset becomes 10 and bounds is (10,10,180,180). A next line of
    /// Height 20 then gets offset 30 and bounds (30,30,140,140). The ring occupies the band between
    /// bounds and bounds grown by ringWidth.
    /// </summary>
    public StampLineRenderer2(GalnoRas.Signature.Domain.StampLine stampLine, System.Drawing.Rectangle area, ref int offset, double factor = 1.0) {
        SetLine(stampLine);
        scale = factor;
        ringWidth = StampLayout2.ScaleInt(Line().Height, scale);
        offset += ringWidth;
        bounds = new System.Drawing.Rectangle(offset, offset, area.Width - offset * 2, area.Height - offset * 2);
    }

    internal GalnoRas.Signature.Domain.StampLine Line() {
        return line;
    }

    private void SetLine(GalnoRas.Signature.Domain.StampLine stampLine) {
        line = stampLine;
    }

    public void Draw(System.Drawing.Graphics graphics) {
        if (Line().BackgroundColor != System.Drawing.Color.Transparent) {
            int width = bounds.Width;
            int height = bounds.Height;
            var pen = new System.Drawing.Pen(Line().BackgroundColor, ringWidth);
            // The pen is centred on an ellipse grown by half the ring width. The stroke therefore
            // fills exactly the band from bounds outward to ringWidth. With an odd width the
            // integer halving shifts it by up to one pixel.
            var rect = new System.Drawing.Rectangle(bounds.X - ringWidth / 2, bounds.Y - ringWidth / 2, width + ringWidth, height + ringWidth);
            graphics.DrawEllipse(pen, rect);
            pen.Dispose();
        }
        int num = StampLayout2.ScaleInt(Line().TextBottomIntent, scale);
        // The text ellipse is bounds grown by the scaled TextBottomIntent on each side. A negative
        // intent shrinks it, and a non-positive size skips the text.
        System.Drawing.Rectangle rect2 = new System.Drawing.Rectangle(bounds.X - num, bounds.Y - num, bounds.Width + num * 2, bounds.Height + num * 2);
        if (rect2.Width > 0 && rect2.Height > 0) {
            ShapeOptions shapeOptions = new ShapeOptions();
            System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
            graphicsPath.AddEllipse(rect2);
            var pointF = shapeOptions.GetPathPoints(graphicsPath);
            shapeOptions.Orientation = ShapeOptions.OrientationKind.KeepRadial;
            shapeOptions.Alignment = ShapeOptions.AlignmentMode.Clockwise;
            int num2 = pointF.Length;
            var font = StampLayout2.CreateScaledFont(Line().Font, scale);
            shapeOptions.Color = Line().TextColor;
            shapeOptions.DrawText(Line().Text, font, pointF, num2, graphics, Line().TextRepeatType);
            font.Dispose();
            graphicsPath.Dispose();
        }
        if (Line().OuterBorder != null && Line().OuterBorder.IsVisible()) {
            float thickness = StampLayout2.ScaleFloat(Line().OuterBorder.Weight, scale);
            // The outer border is inset by half its thickness, so its outer edge meets the outer
            // edge of the ring.
            float width2 = bounds.Width + ringWidth * 2 - thickness;
            float height2 = bounds.Height + ringWidth * 2 - thickness;
            if (width2 > 0f && height2 > 0f) {
                System.Drawing.Pen pen2 = new System.Drawing.Pen(Line().OuterBorder.Color, thickness);
                // A nonzero dash style gets a custom pattern; zero leaves the pen's default solid
                // stroke.
                if (Line().OuterBorder.DashStyle != 0) {
                    pen2.DashPattern = DashStyleConverter.GetDashPattern(Line().OuterBorder.DashStyle);
                }
                System.Drawing.RectangleF rect3 = new System.Drawing.RectangleF(bounds.X - ringWidth + thickness / 2f, bounds.Y - ringWidth + thickness / 2f, width2, height2);
                graphics.DrawEllipse(pen2, rect3);
                pen2.Dispose();
            }
        }
        if (Line().InnerBorder != null && Line().InnerBorder.IsVisible()) {
            int width3 = bounds.Width;
            int height3 = bounds.Height;
            float thickness2 = StampLayout2.ScaleFloat(Line().InnerBorder.Weight, scale);
            if (width3 > 0 && height3 > 0) {
                System.Drawing.Pen pen3 = new System.Drawing.Pen(Line().InnerBorder.Color, thickness2);
                if (Line().InnerBorder.DashStyle != 0) {
                    pen3.DashPattern = DashStyleConverter.GetDashPattern(Line().InnerBorder.DashStyle);
                }
                // The inner border is grown by half its thickness, so it occupies the first
                // thickness of the ring, just outside bounds.
                System.Drawing.RectangleF rect4 = new System.Drawing.RectangleF(bounds.X - thickness2 / 2f, bounds.Y - thickness2 / 2f, width3 + thickness2, height3 + thickness2);
                graphics.DrawEllipse(pen3, rect4);
                pen3.Dispose();
            }
        }
    }

    public GalnoRas.Signature.Domain.StampLine Stamp() {
        return Line();
    }

    /// <summary>
    /// Returns an ellipse within the caller's rectangle, not bounds. The caller owns and must
    /// dispose the path.
    /// </summary>
    public System.Drawing.Drawing2D.GraphicsPath OutlinePath(System.Drawing.Rectangle rectangle) {
        System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
        graphicsPath.AddEllipse(rectangle);
        return graphicsPath;
    }
}
