/// <exclude/>
internal sealed class NodeVisitorAdapter : AnnotatedBase
{
    private readonly StyledNode node;

    public NodeVisitorAdapter(StyledNode styleNode)
    {
        node = styleNode;
    }

    public StyledNode Node()
    {
        return node;
    }

    public override void ApplyStyle(ElementWriter2 v)
    {
        // Throws InvalidCastException if the wrapped node is not an ElementBase3.
        v.WriteElement((ElementBase3)Node());
    }

    public override void ApplyStyle(RenderContext3 v)
    {
        // Here the node visits the context itself, instead of being handed to it as in the writer
        // overload.
        node.Visit(v);
    }
}
