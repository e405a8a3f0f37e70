/// <summary>
/// Surrounds the base visit with VisitScopeStart and VisitScopeEnd calls on the visitor.
/// </summary>
internal sealed class ScopeNode2 : ScopeNodeBase
{
    public ScopeNode2()
    {
    }

    public override void Accept(NodeVisitor2 visitor)
    {
        visitor.VisitScopeStart(this);
        base.Accept(visitor);
        visitor.VisitScopeEnd(this);
    }
}
