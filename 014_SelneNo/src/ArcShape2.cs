using SelneNo;
using SelneNo.Extensions;

/// <summary>Arc shape</summary>
internal sealed class ArcShape2 : PenRendererBase, IGraphicsRenderer
{
    /// <summary>
    /// The bounding rectangle of the arc
    /// </summary>
    private RectangleF bounds;

    /// <summary>
    /// Start angle of the arc
    /// </summary>
    private float startAngle;

    /// <summary>
    /// Sweep angle of the arc
    /// </summary>
    private float sweepAngle;

    /// <summary>
    /// Initializes a new instance of the <see cref="ArcShape2"/> class
    /// </summary>
    public ArcShape2()
    {
    }

    /// <summary>
    /// Gets the bounding rectangle
    /// </summary>
    /// <returns>The bounds rectangle.</returns>
    public RectangleF GetBounds()
    {
        return bounds;
    }

    /// <summary>Sets the bounding rectangle.</summary>
    /// <param name="bounds">The bounding rectangle.</param>
    public void SetBounds(RectangleF bounds)
    {
        this.bounds = bounds;
    }

    /// <summary>
    /// Gets the start angle in degrees
    /// </summary>
    /// <returns>Returns the value of the Start Angle</returns>
    public float GetStartAngle()
    {
        return startAngle;
    }

    /// <summary>
    /// Sets the start angle in degrees
    /// </summary>
    /// <param name="startAngle">Start angle in degrees</param>
    public void SetStartAngle(float startAngle)
    {
        this.startAngle = startAngle;
    }

    /// <summary>
    /// Gets the sweep angle in degrees
    /// </summary>
    /// <returns>Returns the value of the sweep Angle</returns>
    public float GetSweepAngle()
    {
        return sweepAngle;
    }

    /// <summary>
    /// Sets the sweep angle in degrees
    /// </summary>
    /// <param name="sweepAngle">Sweep angle in degrees</param>
    public void SetSweepAngle(float sweepAngle)
    {
        this.sweepAngle = sweepAngle;
    }

    /// <summary>
    /// Checks if the passed object is equal to this object
    /// </summary>
    /// <param name="obj">Object to compare to</param>
    /// <returns>Are the objects equal?</returns>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (object.ReferenceEquals(this, obj))
        {
            return true;
        }
        ArcShape2 arcShape = obj as ArcShape2;
        return arcShape != null && IsEqualsToEllipse(arcShape);
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        // Mixes the base hash with the bounds and both angles, multiplying by 397 at each step;
        // these are the same fields Equals compares, so equal arcs hash the same.
        return ((base.GetHashCode() * 397 ^ bounds.GetHashCode()) * 397 ^ startAngle.GetHashCode()) * 397 ^ sweepAngle.GetHashCode();
    }

    /// <summary>Strokes the arc on the canvas of the graphics.</summary>
    /// <param name="graphics">The graphics to draw on.</param>
    public void Render(Graphics graphics)
    {
        // Strokes through a path figure on the canvas of the graphics instead of calling GDI+
        // DrawArc as DrawWithPen does.
        var aggPath = new Aspose.Rendering.GarmenixPathFigure();
        var ellipse = new EllipticalArc(GraphicsConversions.ToDrawing(bounds), (double)startAngle, (double)sweepAngle);
        aggPath.AddGeometry(ellipse);
        PathFigureRenderer.StrokeFigure(aggPath, GetPen(), graphics.GetCanvas());
    }

    /// <summary>
    /// Gets the arc rectangle bounds
    /// </summary>
    /// <param name="graphics">Graphics object</param>
    /// <returns>Returns the arc rectangle bounds</returns>
    public override Rectangle GetClipBounds(System.Drawing.Graphics graphics)
    {
        // The bounds are inflated in the shape's own unit, so the clip can also cover the stroke
        // width beyond the geometry.
        return RasterRenderer.GetBoundsInflated(graphics, (System.Drawing.GraphicsUnit)GetUnit(), bounds);
    }

    /// <summary>
    /// Draws the arc with the given pen.
    /// </summary>
    /// <param name="cdrRasterCachedImage">The raster image.</param>
    /// <param name="bitmap">The target bitmap.</param>
    /// <param name="gr">Graphics object that will be used to draw the arc.</param>
    /// <param name="pen">The pen.</param>
    protected override void DrawWithPen(RasterImage cdrRasterCachedImage, System.Drawing.Bitmap bitmap, System.Drawing.Graphics gr, System.Drawing.Pen pen)
    {
        gr.DrawArc(pen, RectangleExtensions.ToGdiRectangle(bounds), startAngle, sweepAngle);
    }

    private bool IsEqualsToEllipse(ArcShape2 ellipse)
    {
        // Angles are compared exactly as floats, so values that differ only by rounding count as
        // different arcs.
        return base.Equals(ellipse) && bounds.Equals(ellipse.bounds) && startAngle.Equals(ellipse.startAngle) && sweepAngle.Equals(ellipse.sweepAngle);
    }
}
