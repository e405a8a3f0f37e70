/// <summary>
/// Renders a shape by deleting the handle that the shape's code names from the device context, then
/// returns an empty result.
/// </summary>
internal sealed class ContentRenderer3 : RectangleUnionBase
{
    internal override RenderResult2 CreateOutput(ShapeRecord5 shape, RenderBridge bridge, DeviceContext2 context)
    {
        CodeHolder arc = (CodeHolder)shape;
        context.DeleteHandle(arc.Code());
        return RenderResult2.CreateEmpty();
    }
}
