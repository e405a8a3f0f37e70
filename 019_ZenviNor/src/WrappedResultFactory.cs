/// <summary>
/// Ignores the record and bridge and returns a RenderResult2 built from the context's clip
/// rectangle.
/// </summary>
internal sealed class WrappedResultFactory : RectangleUnionBase
{
  internal override RenderResult2 CreateOutput(
    ShapeRecord5 record,
    RenderBridge bridge,
    DeviceContext2 context)
  {
    return new RenderResult2(context.GetClipRect());
  }
}
