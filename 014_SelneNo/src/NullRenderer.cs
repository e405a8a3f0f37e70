/// <summary>
/// A shape renderer whose visit step does nothing and whose segment factory returns null.
/// </summary>
internal sealed class NullRenderer : ShapeBase2
{
    public override void ApplyVisitor(GraphicsState5 state)
    {
    }

    protected override BrushDescriptor CreateSegment(GraphicsState5 state, CompositeShape shape)
    {
        return null;
    }
}
