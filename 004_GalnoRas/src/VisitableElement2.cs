/// <summary>
/// Calls the visitor's EnterNode, then the base Accept, then LeaveNode for this element.
/// </summary>
internal sealed class VisitableElement2 : NodeContainer
{
	public override void Accept(
		ElementVisitor2 a)
	{
		a.EnterNode(this);
		base.Accept(a);
		a.LeaveNode(this);
	}
}
