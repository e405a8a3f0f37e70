/// <summary>
/// A layout element that carries a depth. WriteTo adds the depth as a segment and then writes the
/// children in order. Accept visits this node before its children, depth-first.
/// </summary>
internal sealed class IndentedNode : LayoutElement3
{
    public IndentedNode(int depth, PropertyBag4 properties) : base(properties)
    {
        this.depth = depth;
    }

    public int GetDepth() => this.depth;
    

    public override void WriteTo(IPathBuilder builder)
    {
        builder.AddSegment(this.GetDepth());
        for (int index = 0; index < GetChildren().Count; index++)
            this[index].WriteTo(builder);
    }

    public override void Accept(NodeVisitor3 visitor)
    {
        visitor.Visit(this);
        foreach (LayoutElement3 child in GetChildren())
            child.Accept(visitor);
    }

    private readonly int depth;
}
