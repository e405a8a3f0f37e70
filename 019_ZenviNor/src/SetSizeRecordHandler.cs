/*
 * Resizes the context viewport from the two coordinates of a position record, keeping its other
 * properties. It then writes the viewport back before rendering continues.
 */
#nullable disable
internal sealed class SetSizeRecordHandler : RectangleUnionBase
{
  internal override RenderResult2 CreateOutput(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
  {
    PositionRecord wrs1 = (PositionRecord) record;
    IntRectangle viewport = context.GetViewportRect();
    viewport.SetSize(new PixelPoint((int) wrs1.GetY(), (int) wrs1.GetX()));
    context.SetViewportRect(viewport);
    return RenderResult2.Continue();
  }
}
