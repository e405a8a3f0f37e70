/// <summary>
/// Casts the shape to a state holder, which throws for other types, and returns its build,
/// revision, minor and major as ints in that order.
/// </summary>
internal sealed class RectangleConverter3 : RectangleUnionBase
{
    internal override RenderResult2 CreateOutput(ShapeRecord5 shape, RenderBridge bridge, DeviceContext2 context)
    {
        CadStateHolder state = (CadStateHolder)shape;
        return new RenderResult2((int)state.GetBuild(), (int)state.GetRevision(), (int)state.GetMinor(), (int)state.GetMajor());
    }
}
