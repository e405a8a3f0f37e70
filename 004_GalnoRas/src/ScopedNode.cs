/// <summary>
/// Brackets the base traversal of this container with EnterNode and LeaveNode calls on the visitor.
/// </summary>
internal sealed class ScopedNode : NodeContainer
{
    public override void Accept(ElementVisitor2 visitor)
    {
        visitor.EnterNode(this);
        base.Accept(visitor);
        visitor.LeaveNode(this);
    }
}
