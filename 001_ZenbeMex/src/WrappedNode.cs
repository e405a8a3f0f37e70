/// <summary>
/// Holds a ScopeNode3 target given at construction and surrounds the base visit with
/// VisitWrappedNodeStart and VisitWrappedNodeEnd visitor calls.
/// </summary>
internal sealed class WrappedNode : CompositeNode5
{
	private ScopeNode3 target;

	public WrappedNode(ScopeNode3 target)
	{
		SetTarget(target);
	}

	public override void Accept(NodeVisitor2 visitor)
	{
		visitor.VisitWrappedNodeStart(this);
		base.Accept(visitor);
		visitor.VisitWrappedNodeEnd(this);
	}

	public ScopeNode3 GetTarget()
	{
		return target;
	}

	private void SetTarget(ScopeNode3 value)
	{
		target = value;
	}
}
