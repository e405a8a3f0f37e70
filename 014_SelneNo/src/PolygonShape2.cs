/// <summary>
/// A filled shape defined by a point array, a fill mode and a tension. It has two drawing paths.
/// Render builds a path figure of cubic segments and fills it with the brush on the canvas.
/// RenderRaster fills a closed cardinal curve through the same points with GDI+, and only that path
/// uses the fill mode and the tension. Equality and hashing cover the base state plus these three
/// fields.
/// </summary>
internal sealed class PolygonShape2 : BrushedDrawOperation, IGraphicsRenderer
{
    private SelneNo.FillMode fillMode;
    private SelneNo.PointF[] points;
    private float tension;

    public PolygonShape2()
    {
    }

    public SelneNo.FillMode GetFillMode()
    {
        return fillMode;
    }

    public void SetFillMode(SelneNo.FillMode value)
    {
        fillMode = value;
    }

    public SelneNo.PointF[] GetPoints()
    {
        return points;
    }

    public void SetPoints(SelneNo.PointF[] value)
    {
        points = value;
    }

    public float GetTension()
    {
        return tension;
    }

    public void SetTension(float value)
    {
        tension = value;
    }

    public override SelneNo.Rectangle GetClipBounds(System.Drawing.Graphics graphics)
    {
        // The clip bounds come from the inflated path bounds of the points, measured in the
        // operation's unit.
        return RasterRenderer.GetPathBoundsInflated(graphics, (System.Drawing.GraphicsUnit)GetUnit(), points);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        if (ReferenceEquals(this, obj))
            return true;
        PolygonShape2 other = obj as PolygonShape2;
        // An object of another type, or null, is never equal.
        return other != null && EqualsCore(other);
    }

    public override int GetHashCode()
    {
        // Combines the base hash with the fill mode, the point array hash and the tension,
        // multiplying by 397 between steps. Objects that EqualsCore considers equal therefore get
        // the same hash whenever the two array helpers agree.
        return ((base.GetHashCode() * 397 ^ (int)fillMode) * 397 ^ ArrayHelper.GetArrayHashCode(points)) * 397 ^ tension.GetHashCode();
    }

    /// <summary>
    /// Takes points three at a time as cubic segments; trailing points that do not complete a
    /// segment are skipped.
    /// </summary>
    public void Render(SelneNo.Graphics graphics)
    {
        System.Drawing.PointF[] gdiPoints = GraphicsConversions.ToDrawing(GetPoints());
        Aspose.Rendering.GarmenixPathFigure figure = new Aspose.Rendering.GarmenixPathFigure();
        // With 7 points, the segments come from indices 0 to 2 and 3 to 5; point 6 is skipped.
        for (int count = points.Length, index = 0; index + 2 < count; index += 3)
        {
            BezierNode node = new BezierNode(new BezierSegment3(gdiPoints[index], gdiPoints[index + 1], gdiPoints[index + 2]));
            figure.AddChild(node);
        }
        PathFigureRenderer.FillFigure(figure, GetBrush(), graphics.GetCanvas());
    }

    protected override void RenderRaster(SelneNo.RasterImage image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics, System.Drawing.Brush brush)
    {
        // GDI+ FillClosedCurve draws a cardinal spline through every point and closes it. The
        // tension sets how tightly the curve bends, and the fill mode decides which regions inside
        // are filled.
        graphics.FillClosedCurve(brush, SelneNo.Extensions.PointExtensions.ToGdiPoints(GetPoints()), (System.Drawing.Drawing2D.FillMode)fillMode, GetTension());
    }

    private bool EqualsCore(PolygonShape2 other)
    {
        return base.Equals(other)
            && fillMode == other.fillMode
            && ArrayHelper2.ArrayEquals<SelneNo.PointF>(points, other.points)
            && tension.Equals(other.tension);
    }
}
