/*
 * Reads a record as short edge bounds and builds an integer rectangle from them. It then widens
 * the context clip to the union of that rectangle and the current clip using the inherited Union,
 * and lets rendering continue.
 */
#nullable disable
internal sealed class SetRectangleRecordHandler : RectangleUnionBase
{
  internal override RenderResult2 CreateOutput(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
  {
    ShortBounds bounds = (ShortBounds) record;
    IntRectangle rectangle = IntRectangle.FromEdges(bounds.GetBottom(), bounds.GetRight(), bounds.GetTop(), bounds.GetLeft());
    context.SetClipRect(this.Union(rectangle, context.GetClipRect()));
    return RenderResult2.Continue();
  }
}
