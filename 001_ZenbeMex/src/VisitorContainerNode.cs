/// <summary>
/// Wraps the base Accept between the visitor's VisitContainerStart and VisitContainerEnd calls.
/// </summary>
internal sealed class VisitorContainerNode : CompositeNode5
{
	public VisitorContainerNode() : base()
	{
	}

	public override void Accept(NodeVisitor2 d)
	{
		d.VisitContainerStart(this);
		base.Accept(d);
		d.VisitContainerEnd(this);
	}
}
