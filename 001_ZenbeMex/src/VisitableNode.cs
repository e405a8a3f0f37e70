/// <summary>
/// Brackets the base visit between start and end calls on the visitor.
/// </summary>
internal sealed class VisitableNode : CompositeNode5
{
	public VisitableNode()
	{
	}

	public override void Accept(NodeVisitor2 visitor)
	{
		visitor.VisitNodeStart(this);
		base.Accept(visitor);
		visitor.VisitNodeEnd(this);
	}
}
