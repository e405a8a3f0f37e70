/// <summary>
/// Brackets the base traversal between the visitor's TraverseSibling and Ok calls.
/// </summary>
internal sealed class ScopedVisitNode : CompositeNode5
{
    public ScopedVisitNode()
    {
    }

    public override void Accept(NodeVisitor2 dt)
    {
        dt.TraverseSibling(this);
        base.Accept(dt);
        dt.Ok(this);
    }
}
