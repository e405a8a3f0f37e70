/// <summary>
/// Ignores the record, bridge and context, returning RenderResult2.cdwc() on every call.
/// </summary>
internal sealed class EmptyResultFactory : RectangleUnionBase
{
    internal override RenderResult2 CreateOutput(ShapeRecord5 a, RenderBridge b, DeviceContext2 c)
    {
        return RenderResult2.cdwc();
    }
}
