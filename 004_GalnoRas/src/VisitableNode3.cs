/// <summary>
/// Wraps the base class's Accept between the visitor's EnterNode and LeaveNode calls for this node.
/// </summary>
internal sealed class VisitableNode3 : NodeContainer
{
    public override void Accept(ElementVisitor2 visitor)
    {
        visitor.EnterNode(this);
        base.Accept(visitor);
        visitor.LeaveNode(this);
    }
}
