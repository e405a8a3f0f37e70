/// <summary>
/// Fills a closed curve through the stored points with the inherited brush, fill mode and tension.
/// DrawTo paints straight through GDI+ FillClosedCurve. The unnamed method instead builds a
/// ClosedShape of Bezier segments and fills it onto the target from a.cwdd(). MeasureBounds turns
/// the points into device-space bounds using PageUnit. Equality and hash both cover base state,
/// fill mode, the points element by element, and tension.
/// </summary>
internal sealed class CurveShape2 : BrushPainter, IGraphicsPainter
{
  private SelneNo.FillMode fillMode;
  private SelneNo.PointF[] points;
  private float tension;

  public SelneNo.FillMode GetFillMode() => this.fillMode;

  public void SetFillMode(SelneNo.FillMode a) => this.fillMode = a;

  public SelneNo.PointF[] GetPoints() => this.points;

  public void SetPoints(SelneNo.PointF[] a) => this.points = a;

  public float GetTension() => this.tension;

  public void SetTension(float a) => this.tension = a;

  public override SelneNo.Rectangle MeasureBounds(System.Drawing.Graphics gfx)
  {
    return RenderSurfaceBase.ToDevicePointsBounds(gfx, this.PageUnit, this.points);
  }

  public override bool Equals(object obj)
  {
    if (obj is null)
      return false;
    if ((object)this == obj)
      return true;
    return obj is CurveShape2 other && this.EqualsCore(other);
  }

  public override int GetHashCode()
  {
    // Points are hashed element by element, as equality compares them.
    return ((((base.GetHashCode() * 397 ^ (int) this.fillMode) * 397 ^ ArrayHelper.GetArrayHashCode(this.points)) * 397) ^ this.tension.GetHashCode());
  }

  public void __n8030d65253cafe937d3586e6(SelneNo.Graphics a)
  {
    System.Drawing.PointF[] points = GeometryConverter2.ToDrawing(this.GetPoints());
    ClosedShape shape = new ClosedShape();
    // Each group of three consecutive points becomes one Bezier segment, so the point count is
    // expected to be a multiple of three.
    for (int length = this.points.Length, index = 0; index < length; index += 3)
    {
      BezierCurve2 curve = new BezierCurve2(new BezierCurve3(points[index], points[index + 1], points[index + 2]));
      shape.AddChild(curve);
    }
    PathRenderer.FillPath(shape, this.GetBrush(), a.cwdd());
  }

  protected override void DrawTo(
    SelneNo.RasterImage rasterImage,
    System.Drawing.Bitmap gdi,
    System.Drawing.Graphics gfx,
    System.Drawing.Brush brush)
  {
    System.Drawing.Graphics graphics = gfx;
    // The fill mode is cast by its numeric value to the GDI+ enum.
    graphics.FillClosedCurve(brush, SelneNo.Extensions.PointExtensions.ToGdiPoints(this.GetPoints()), (System.Drawing.Drawing2D.FillMode) this.fillMode, this.GetTension());
  }

  private bool EqualsCore(CurveShape2 other)
  {
    if (!base.Equals((object) other) || this.fillMode != other.fillMode || !ArrayUtils2.ArrayEquals<SelneNo.PointF>(this.points, other.points))
      return false;
    return this.tension.Equals(other.tension);
  }
}
