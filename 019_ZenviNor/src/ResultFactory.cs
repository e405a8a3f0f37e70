/// <summary>
/// Ignores its shape, bridge and context and returns whatever RenderResult2.cdwc() yields.
/// </summary>
internal sealed class ResultFactory : RectangleUnionBase
{
    internal override RenderResult2 CreateOutput(ShapeRecord5 shape, RenderBridge bridge, DeviceContext2 context)
    {
        return RenderResult2.cdwc();
    }
}
