/// <summary>
/// Calls visitor.EnterNode before and visitor.LeaveNode after the base traversal of this node.
/// </summary>
internal sealed class VisitableNode2 : NodeContainer
{
    public override void __n4147f3fc868007add1018fed(ElementVisitor2 visitor)
    {
        visitor.EnterNode(this);
        base.__n4147f3fc868007add1018fed(visitor);
        visitor.LeaveNode(this);
    }
}
