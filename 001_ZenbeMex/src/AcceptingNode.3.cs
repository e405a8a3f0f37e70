/// <summary>
/// Calls visitor.ahpv, then the base class Accept, then visitor.ahpw, bracketing the base
/// traversal.
/// </summary>
internal sealed class AcceptingNode : CompositeNode5
{
    public AcceptingNode()
    {
    }

    public override void Accept(NodeVisitor2 visitor)
    {
        visitor.ahpv(this);
        base.Accept(visitor);
        visitor.ahpw(this);
    }
}
