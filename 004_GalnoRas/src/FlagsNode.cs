/// <summary>
/// A container node that holds two flags and two integers. Accept surrounds the base container's
/// traversal with the visitor's EnterNode and LeaveNode calls.
/// </summary>
internal sealed class FlagsNode : NodeContainer
{
	public readonly bool enabled;
	public readonly bool strict;
	public readonly int firstNumber;
	public readonly int secondNumber;

	public FlagsNode(bool enabled, bool strict, int firstNumber, int secondNumber)
	{
		this.enabled = enabled;
		this.strict = strict;
		this.firstNumber = firstNumber;
		this.secondNumber = secondNumber;
	}

	public override void Accept(ElementVisitor2 visitor)
	{
		visitor.EnterNode(this);
		base.Accept(visitor);
		visitor.LeaveNode(this);
	}
}
