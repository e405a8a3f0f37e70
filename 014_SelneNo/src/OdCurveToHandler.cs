/*
 * Turns an OdCurveTo object into rasterizer points. It starts the list with the current point
 * taken from cztk().upe(), converts relative input to absolute points, and stores the list in the
 * context and passes it to czui. It then passes the last point to upf.
 */
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal sealed class OdCurveToHandler : OdObjectVisitor
{
  public OdCurveToHandler()
  {
  }

  protected override void WriteContent(OdRasterizationContext context, OdObject odObject)
  {
    OdCurveTo odCurveTo = odObject as OdCurveTo;
    if (odCurveTo == null)
      return;
    PointF[] points = odCurveTo.Points;
    PointF refPointX = new PointF(context.GetRasterizer().cztk().upe().X, context.GetRasterizer().cztk().upe().Y);
    PointF[] tuplePoints = !odCurveTo.AbsoluteCoordinates
      ? MakeAbsolute(refPointX, points)
      : PrependStartPoint(refPointX, points);
    // With no input points, only the start point remains and nothing is drawn.
    if (tuplePoints.Length <= 1)
      return;
    context.SetPoints(tuplePoints);
    context.GetRasterizer().czui(tuplePoints);
    context.GetRasterizer().cztk().upf(tuplePoints[tuplePoints.Length - 1]);
  }

  private PointF[] MakeAbsolute(PointF start, PointF[] points)
  {
    PointF[] pointFArray = new PointF[points.Length + 1];
    pointFArray[0] = start;
    PointF pointF = start;
    int index1 = 1;
    for (int index2 = 0; index2 < points.Length; ++index2)
    {
      PointF point = points[index2];
      pointFArray[index1] = new PointF(point.X + pointF.X, point.Y + pointF.Y);
      // After every third point, the anchor moves to that point, so each group of three offsets is
      // relative to the last point of the previous group. Example: start (10,10) with offsets
      // (1,0),(2,0),(3,0),(1,1) gives (11,10),(12,10),(13,10),(14,11).
      if (index2 > 0 && index1 % 3 == 0)
        pointF = pointFArray[index1];
      ++index1;
    }

    return pointFArray;
  }

  private PointF[] PrependStartPoint(PointF start, PointF[] points)
  {
    PointF[] pointFArray = new PointF[points.Length + 1];
    pointFArray[0] = start;
    int index1 = 1;
    for (int index2 = 0; index2 < points.Length; ++index2)
      pointFArray[index1++] = points[index2];
    return pointFArray;
  }
}
