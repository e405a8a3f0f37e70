/// <summary>
/// A layout node that wraps a syntax node and announces itself to visitors.
/// </summary>
internal sealed class VisitableWrapper : NodeLayout
{
    private readonly SyntaxNode node;

    public VisitableWrapper(SyntaxNode node)
    {
        this.node = node;
    }

    public override void Accept(INodeVisitor visitor)
    {
        // VisitStart comes before the base traversal and VisitEnd after it, so the visitor can
        // bracket the wrapped content.
        visitor.VisitStart(this);
        base.Accept(visitor);
        visitor.VisitEnd(this);
    }

    public SyntaxNode GetNode()
    {
        return node;
    }
}
