/*
 * Treats the record as HatchData and transforms its count and flags pair as one point using the
 * device's combined transform. When both truncated coordinates fall below the primary font's two
 * limits, it calls dytl.
 */
#nullable disable

internal sealed class PolylineRenderer : EntityReaderBase
{
  internal override void ReadFrom(ShapeRecord5 value, RenderBridge blipData, DeviceContext2 export)
  {
    HatchData hatch = (HatchData) (object) value;
    AffineMatrix8 transform = export.GetCombinedTransform();
    Offset2D[] points = new Offset2D[1]
    {
      new Offset2D(hatch.GetCount(), hatch.GetFlags6())
    };
    transform.TransformPoints(points);
    if (points[0].GetX() < export.GetPrimaryFont().__nd7d7b441c1b55aa9e7f594a2() && points[0].GetY() < export.GetPrimaryFont().__n46b22498e83d9ac041588ade())
      export.GetPrimaryFont().dytl((int) points[0].GetX(), (int) points[0].GetY(), hatch.GetPoint().eiqa());
  }
}
