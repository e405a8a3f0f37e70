/// <summary>
/// Function whose rule ignores its nodes and is always true, with zero limit and offset, accepting
/// only ArgKind.ahel.
/// </summary>
internal sealed class DefaultPolicy : FunctionBase
{
	protected override FieldValueBase CreateRule(NodeList3 nodes)
	{
		return new BoolResult(true);
	}

	protected override int Limit()
	{
		return 0;
	}

	protected override int Offset()
	{
		return 0;
	}

	protected override bool MatchesMode(ArgKind kind)
	{
		return kind == ArgKind.ahel;
	}
}
