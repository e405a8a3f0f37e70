/// <summary>
/// A container node that stores a fixed name and, when handed a visitor, wraps the inherited
/// visitor call between the visitor's EnterNode and LeaveNode.
/// </summary>
internal sealed class NamedNode2 : NodeContainer
{
	public NamedNode2(string name)
	{
		this.name = name;
	}

	public override void __n4147f3fc868007add1018fed(ElementVisitor2 visitor)
	{
		visitor.EnterNode(this);
		base.__n4147f3fc868007add1018fed(visitor);
		visitor.LeaveNode(this);
	}

	public string GetName()
	{
		return this.name;
	}

	private readonly string name;
}
