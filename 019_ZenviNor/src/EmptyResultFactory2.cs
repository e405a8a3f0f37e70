/// <summary>
/// Ignores the record, bridge and context and returns RenderResult2.CreateEmpty().
/// </summary>
internal sealed class EmptyResultFactory2 : RectangleUnionBase
{
  internal override RenderResult2 CreateOutput(
    ShapeRecord5 record,
    RenderBridge bridge,
    DeviceContext2 context)
  {
    return RenderResult2.CreateEmpty();
  }
}
