/// <summary>
/// Holds a pie-slice region, made of a bounding rectangle plus start and sweep angles, and draws it
/// with the brush from BrushPainter. Paint builds a pie path and fills it through PathRenderer on
/// the graphics' render context. DrawTo fills the same slice directly with GDI+ FillPie. Equality
/// and hashing combine the base painter's state with all three fields, so two regions match only
/// when brush state, bounds and both angles agree.
/// </summary>
internal sealed class ImageRegion : BrushPainter
    , IGraphicsPainter
{
    #region Fields
    private SelneNo.RectangleF bounds;
    private float startAngle;

    private float sweepAngle;

    #endregion

    #region Methods

    public SelneNo.RectangleF GetBounds()
    {
        return bounds;
    }

    public void SetBounds(SelneNo.RectangleF value)
    {
        bounds = value;
    }

    public float GetStartAngle()
    {
        return startAngle;
    }

    public void SetStartAngle(float value)
    {
        startAngle = value;
    }

    public float GetSweepAngle()
    {
        return sweepAngle;
    }

    public void SetSweepAngle(float value)
    {
        sweepAngle = value;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if ((object)this == obj)
        {
            return true;
        }

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return IsEqualTo((ImageRegion)obj);
    }

    public override int GetHashCode()
    {
        // Multiplying by 397 between each XOR makes field order affect the hash. The base hash
        // comes from BrushPainter, matching the base.Equals check in IsEqualTo.
        int hash = base.GetHashCode() * 397;
        hash = (hash ^ bounds.GetHashCode()) * 397;
        return (hash ^ startAngle.GetHashCode()) * 397 ^ sweepAngle.GetHashCode();
    }

    public void Paint(SelneNo.Graphics graphics)
    {
        PathRenderer.FillPath(GdiConverter.CreatePieShape(bounds, startAngle, sweepAngle), GetBrush(), graphics.GetRenderContext());
    }

    public override SelneNo.Rectangle MeasureBounds(System.Drawing.Graphics graphics)
    {
        return RenderSurfaceBase.ToDeviceRectangle(graphics, PageUnit, bounds);
    }

    protected override void DrawTo(SelneNo.RasterImage image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics, System.Drawing.Brush brush)
    {
        // GDI+ needs integer coordinates here, so the float bounds are rounded; for example, a
        // width of 10.4 becomes 10. The angles stay float degrees.
        graphics.FillPie(brush, System.Drawing.Rectangle.Round(SelneNo.Extensions.RectangleExtensions.ToGdiRectangle(bounds)), startAngle, sweepAngle);
    }

    protected bool IsEqualTo(ImageRegion other)
    {
        if (!base.Equals(other))
        {
            return false;
        }

        if (!bounds.Equals(other.bounds))
        {
            return false;
        }

        if (startAngle.Equals(other.startAngle))
        {
            return sweepAngle.Equals(other.sweepAngle);
        }

        return false;
    }

    #endregion
}
