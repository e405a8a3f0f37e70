/// <summary>
/// Ignores the shape, bridge and context and always returns RenderResult2.cdwc().
/// </summary>
internal sealed class EmptyResultOperator : RectangleUnionBase
{
    internal override RenderResult2 CreateOutput(ShapeRecord5 shape, RenderBridge bridge, DeviceContext2 context)
    {
        return RenderResult2.cdwc();
    }
}
