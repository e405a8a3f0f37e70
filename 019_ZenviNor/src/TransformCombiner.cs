/// <summary>
/// Computes the union of the bounds of every record in a color table record, or an empty result
/// when its version is not positive.
/// </summary>
internal sealed class TransformCombiner : RectangleUnionBase
{
  internal override RenderResult2 CreateOutput(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
  {
    ColorTableRecord table = (ColorTableRecord)record;
    if (table.GetVersion() > 0)
    {
      // Element 0 is read here, so the records array must be non-empty.
      IntRectangle bounds = new IntRectangle(table.GetRecords()[0].GetBounds(), default(PixelPoint));
      for (int i = 0; i < table.GetRecords().Length; i++)
      {
        bounds = IntRectangle.Union(bounds, new IntRectangle(table.GetRecords()[i].GetBounds(), default(PixelPoint)));
      }
      return new RenderResult2(bounds);
    }
    return RenderResult2.Empty();
  }
}
