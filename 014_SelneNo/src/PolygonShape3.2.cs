/// <summary>
/// A polygon item. This class cannot be inherited.
/// </summary>
internal sealed class PolygonShape3 : BrushedDrawOperation, IGraphicsRenderer
{
    #region Fields

    /// <summary>
    /// Null until SetPoints runs; SetPoints stores the caller's array reference.
    /// </summary>
    private SelneNo.PointF[] points;

    private SelneNo.FillMode fillMode;

    #endregion

    public PolygonShape3()
    {
    }

    #region Properties

    /// <summary>
    /// Gets the coordinates of the polygon.
    /// </summary>
    /// <returns>An array of the coordinates of the polygon.</returns>
    public SelneNo.PointF[] Points()
    {
        return this.points;
    }

    public void SetPoints(SelneNo.PointF[] value)
    {
        this.points = value;
    }

    /// <summary>
    /// Gets the fill mode
    /// </summary>
    /// <returns>The fill mode.</returns>
    public SelneNo.FillMode FillMode()
    {
        return this.fillMode;
    }

    public void SetFillMode(SelneNo.FillMode value)
    {
        this.fillMode = value;
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Returns true only for the same instance, or for an object of exactly this runtime type whose
    /// base state, points and fill mode all match through the private overload.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (ReferenceEquals(this, obj))
        {
            return true;
        }
        if (obj.GetType() != this.GetType())
        {
            return false;
        }
        return Equals((PolygonShape3)obj);
    }

    /// <summary>
    /// Mixes the base hash, the points hash and the fill mode using the multiplier 397. The
    /// unchecked block lets the multiplication wrap on overflow instead of throwing.
    /// </summary>
    public override int GetHashCode()
    {
        unchecked
        {
            int hashCode = base.GetHashCode();
            hashCode = (hashCode * 397) ^ ArrayHelper.GetArrayHashCode(points);
            hashCode = (hashCode * 397) ^ (int)fillMode;
            return hashCode;
        }
    }
    #endregion
    #region Protected methods

    public void Render(SelneNo.Graphics g)
    {
        // Fills a path figure built from the converted points, using the brush from GetBrush, on
        // the graphics canvas. This path does not use fillMode, while RenderRaster does.
        PathFigureRenderer.FillFigure(Aspose.Rendering.GarmenixPathFigure.CreateFromPoints(GraphicsConversions.ToDrawing(this.points), false), this.GetBrush(), g.GetCanvas());
    }

    public override SelneNo.Rectangle GetClipBounds(System.Drawing.Graphics graphics)
    {
        return RasterRenderer.GetPathBoundsInflated(graphics, (System.Drawing.GraphicsUnit)this.GetUnit(), this.points);
    }

    protected override void RenderRaster(SelneNo.RasterImage image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics, System.Drawing.Brush brush)
    {
        // The fill mode reaches GDI+ through a numeric enum cast, so both enums must share their
        // numeric values.
        graphics.FillPolygon(brush, SelneNo.Extensions.PointExtensions.ToGdiPoints(this.points), (System.Drawing.Drawing2D.FillMode)this.fillMode);
    }

    private bool Equals(PolygonShape3 other)
    {
        return base.Equals(other) && ArrayHelper2.ArrayEquals<SelneNo.PointF>(points, other.points) && this.fillMode == other.fillMode;
    }
    #endregion
}
