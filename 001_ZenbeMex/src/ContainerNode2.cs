/// <summary>
/// Layout node whose path output adds a segment for its own properties, passes the builder to each
/// child in order and then fills; a visitor sees this node before its children.
/// </summary>
internal sealed class ContainerNode2 : LayoutElement3
{
    public ContainerNode2(PropertyBag4 properties) : base(properties)
    {
    }

    public override void Accept(IPathBuilder builder)
    {
        builder.AddSegment(GetProperties());
        foreach (LayoutElement3 child in GetChildren())
        {
            child.Accept(builder);
        }
        builder.Fill();
    }

    public override void Accept(NodeVisitor3 visitor)
    {
        visitor.Visit(this);
        foreach (LayoutElement3 child in GetChildren())
        {
            child.Accept(visitor);
        }
    }
}
