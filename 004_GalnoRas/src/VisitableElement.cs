/// <summary>
/// Container element which notifies the visitor when it is entered and left.
/// </summary>
internal sealed class VisitableElement : NodeContainer
{
    /// <summary>
    /// The visitor gets EnterNode before base.Accept runs and LeaveNode after it returns.
    /// </summary>
    public override void Accept(ElementVisitor2 visitor)
    {
        visitor.EnterNode(this);
        base.Accept(visitor);
        visitor.LeaveNode(this);
    }
}
