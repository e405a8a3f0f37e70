/// <summary>
/// Writes a composite layout element. Path output adds this element's own segment first, then
/// writes each child in order, then clips. Visitor output notifies the visitor of this node before
/// it descends into the children.
/// </summary>
internal sealed class CompositeNodeWriter
    : LayoutElement3
{
    public CompositeNodeWriter(PropertyBag4 properties)
        : base(properties)
    {
    }

    public override void WriteTo(IPathBuilder builder)
    {
        builder.AddSegment(bigg(), false);
        foreach (LayoutElement3 child in bige())
        {
            child.WriteTo(builder);
        }
        builder.Clip();
    }

    public override void WriteTo(NodeVisitor3 visitor)
    {
        visitor.ehtk(this);
        foreach (LayoutElement3 child in bige())
        {
            child.WriteTo(visitor);
        }
    }
}
