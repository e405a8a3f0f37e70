/// <summary>
/// Matcher accepting tree nodes by value and agtp lookup, reporting fixed kind and label strings.
/// </summary>
internal sealed class NamedElementMatcher : MatcherBase
{
	public NamedElementMatcher()
	{
	}

	internal override bool IsMatch(INameTree node, MatchContext context)
	{
		// Both conditions must hold, so a null agtp result rejects the node.
		return node.Value() == StringTable.cgza(1247024265) && node.agtp(StringTable.cgza(1247103682)) != null;
	}

	internal override string GetKind()
	{
		return StringTable.cgza(1247614456);
	}

	protected override string GetLabel()
	{
		return StringTable.cgza(1247103720);
	}
}
