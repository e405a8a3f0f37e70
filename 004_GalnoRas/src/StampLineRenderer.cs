/// <summary>
/// Draws one band of a stamp. The constructor adds the line's ratio-scaled Height to the caller's
/// ref offset and insets the rectangle by that running total on every side, so renderers built in
/// turn with one offset nest inward (200×100 canvas, offset 0, Height 10, ratio 1: offset 10,
/// rectangle 10,10,180,80). Draw paints a non-transparent background as a pen of that width,
/// centred half a band outside the rectangle. It then draws text along a polygon shifted by the
/// scaled TextBottomIntent, an outer border inside the band's outer edge, and an inner border lying
/// just outside the rectangle.
/// </summary>
internal sealed class StampLineRenderer : IStampRenderer
{
    #region fields

    private GalnoRas.Signature.Domain.StampLine line;
    private readonly int indent;
    internal System.Drawing.Rectangle rectangle;
    internal double ratio = 1.0;

    #endregion

    #region constructors
    /// <summary>Initializes a new instance of the <see cref="StampLineRenderer" /> class. </summary>
    /// <param name="line">The stamp line.</param>
    /// <param name="actualSize">The initial rectangle.</param>
    /// <param name="offset">The line maximum offset to pass.</param>
    /// <param name="ratio">The ratio.</param>
    public StampLineRenderer(GalnoRas.Signature.Domain.StampLine line, System.Drawing.Rectangle actualSize, ref int offset, double ratio = 1.0)
    {
        this.SetLine(line);
        this.ratio = ratio;
        this.indent = StampLayout2.ScaleInt(this.GetLine().Height, this.ratio);
        offset += this.indent;
        this.rectangle = new System.Drawing.Rectangle(offset, offset, actualSize.Width - (offset * 2), actualSize.Height - (offset * 2));
    }

    #endregion

    #region methods

    /// <summary>Gets the stamp line.</summary>
    /// <returns>The stamp line.</returns>
    internal GalnoRas.Signature.Domain.StampLine GetLine()
    {
        return this.line;
    }

    private void SetLine(GalnoRas.Signature.Domain.StampLine value)
    {
        this.line = value;
    }

    /// <summary>Draws line with specified <see cref="System.Drawing.Graphics"/>.</summary>
    /// <param name="graphics">The graphics.</param>
    public void Draw(System.Drawing.Graphics graphics)
    {
        int indent = this.indent / 2;
        System.Drawing.Point[] pointArray = new System.Drawing.Point[]
        {
            new System.Drawing.Point(this.rectangle.X - indent, this.rectangle.Y - indent),
            new System.Drawing.Point(this.rectangle.X + this.rectangle.Width + indent, this.rectangle.Y - indent),
            new System.Drawing.Point(this.rectangle.X + this.rectangle.Width + indent, this.rectangle.Y + this.rectangle.Height + indent),
            new System.Drawing.Point(this.rectangle.X - indent, this.rectangle.Y + this.rectangle.Height + indent)
        };

        if (this.GetLine().BackgroundColor != System.Drawing.Color.Transparent)
        {
            using (System.Drawing.Pen brush = new System.Drawing.Pen(this.GetLine().BackgroundColor, this.indent))
            {
                graphics.DrawPolygon(brush, pointArray);
            }
        }

        int canvasOffset = StampLayout2.ScaleInt(this.GetLine().TextBottomIntent, this.ratio);
        System.Drawing.Rectangle textRectangle = new System.Drawing.Rectangle(
             this.rectangle.X - canvasOffset,
             this.rectangle.Y - canvasOffset,
             this.rectangle.Width + (canvasOffset * 2),
             this.rectangle.Height + (canvasOffset * 2));

        if (textRectangle.Width > 0 && textRectangle.Height > 0)
        {
            indent = canvasOffset;
            pointArray = new System.Drawing.Point[]
            {
                new System.Drawing.Point(this.rectangle.X - indent, this.rectangle.Y - indent),
                new System.Drawing.Point(this.rectangle.X + this.rectangle.Width + indent, this.rectangle.Y - indent),
                new System.Drawing.Point(this.rectangle.X + this.rectangle.Width + indent, this.rectangle.Y + this.rectangle.Height + indent),
                new System.Drawing.Point(this.rectangle.X - indent, this.rectangle.Y + this.rectangle.Height + indent)
            };

            ShapeOptions options = new ShapeOptions();
            using (System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath())
            {
                graphicsPath.AddPolygon(pointArray);
                System.Drawing.PointF[] points = options.GetPoints(graphicsPath);

                options.Orientation = ShapeOptions.OrientationKind.Horizontal;
                options.Alignment = ShapeOptions.AlignmentMode.Center;

                int pointCount = points.Length;
                using (System.Drawing.Font font = StampLayout2.CreateScaledFont(this.GetLine().Font, this.ratio))
                {
                    // draw text based on points with specified repeat type
                    options.Color = this.GetLine().TextColor;
                    options.DrawText(this.GetLine().Text, font, points, pointCount, graphics, this.GetLine().TextRepeatType);
                }
            }
        }

        #region Draw outer border

        if (this.GetLine().OuterBorder != null && this.GetLine().OuterBorder.IsVisible())
        {
            float weight = StampLayout2.ScaleFloat(this.GetLine().OuterBorder.Weight, this.ratio);
            float width = this.rectangle.Width + (this.indent * 2) - weight;
            float height = this.rectangle.Height + (this.indent * 2) - weight;
            if (width > 0 && height > 0)
            {
                using (System.Drawing.Pen pen = new System.Drawing.Pen(this.GetLine().OuterBorder.Color, weight))
                {
                    if (this.GetLine().OuterBorder.DashStyle != GalnoRas.Signature.Domain.DashStyle.Solid)
                    {
                        pen.DashPattern = DashStyleConverter.GetDashPattern(this.GetLine().OuterBorder.DashStyle);
                    }

                    indent = (int)(this.indent - (weight / 2));

                    pointArray = new System.Drawing.Point[]
                    {
                        new System.Drawing.Point(this.rectangle.X - indent, this.rectangle.Y - indent),
                        new System.Drawing.Point(this.rectangle.X + this.rectangle.Width + indent, this.rectangle.Y - indent),
                        new System.Drawing.Point(this.rectangle.X + this.rectangle.Width + indent, this.rectangle.Y + this.rectangle.Height + indent),
                        new System.Drawing.Point(this.rectangle.X - indent, this.rectangle.Y + this.rectangle.Height + indent)
                    };

                    graphics.DrawPolygon(pen, pointArray);
                }
            }
        }

        #endregion

        #region Draw inner border

        if (this.GetLine().InnerBorder != null && this.GetLine().InnerBorder.IsVisible())
        {
            float weight = StampLayout2.ScaleFloat(this.GetLine().InnerBorder.Weight, this.ratio);
            int width = this.rectangle.Width;
            int height = this.rectangle.Height;
            if (width > 0 && height > 0)
            {
                using (System.Drawing.Pen pen = new System.Drawing.Pen(this.GetLine().InnerBorder.Color, weight))
                {
                    if (this.GetLine().InnerBorder.DashStyle != GalnoRas.Signature.Domain.DashStyle.Solid)
                    {
                        pen.DashPattern = DashStyleConverter.GetDashPattern(this.GetLine().InnerBorder.DashStyle);
                    }

                    indent = (int)(weight / 2);

                    pointArray = new System.Drawing.Point[]
                    {
                        new System.Drawing.Point(this.rectangle.X - indent, this.rectangle.Y - indent),
                        new System.Drawing.Point(this.rectangle.X + this.rectangle.Width + indent, this.rectangle.Y - indent),
                        new System.Drawing.Point(this.rectangle.X + this.rectangle.Width + indent, this.rectangle.Y + this.rectangle.Height + indent),
                        new System.Drawing.Point(this.rectangle.X - indent, this.rectangle.Y + this.rectangle.Height + indent)
                    };

                    graphics.DrawPolygon(pen, pointArray);
                }
            }
        }

        #endregion
    }

    /// <summary>Gets the stamp line.</summary>
    /// <returns>The stamp line.</returns>
    public GalnoRas.Signature.Domain.StampLine Stamp()
    {
        return this.GetLine();
    }

    public System.Drawing.Drawing2D.GraphicsPath OutlinePath(System.Drawing.Rectangle rectangle)
    {
        System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
        System.Drawing.Point[] pointArray = new System.Drawing.Point[]
        {
            new System.Drawing.Point(rectangle.X, rectangle.Y),
            new System.Drawing.Point(rectangle.X + rectangle.Width, rectangle.Y),
            new System.Drawing.Point(rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height),
            new System.Drawing.Point(rectangle.X, rectangle.Y + rectangle.Height)
        };

        graphicsPath.AddPolygon(pointArray);
        return graphicsPath;
    }

    #endregion
}
