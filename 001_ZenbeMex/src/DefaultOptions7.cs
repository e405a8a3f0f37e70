/// <summary>
/// Composite node whose Accept calls visitor.ahpv, then the base Accept, then visitor.ahpw.
/// </summary>
internal sealed class DefaultOptions7 : CompositeNode5
{
	public DefaultOptions7()
	{
	}

	public override void Accept(NodeVisitor2 visitor)
	{
		visitor.ahpv(this);
		base.Accept(visitor);
		visitor.ahpw(this);
	}
}
