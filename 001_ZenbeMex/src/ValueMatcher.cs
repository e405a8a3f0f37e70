/// <summary>
/// Matches an element only when its Value() equals one fixed StringTable string; the label and
/// description are fixed StringTable strings too.
/// </summary>
internal sealed class ValueMatcher : MatcherBase
{
	internal override bool MatchesElement(INameTree element, MatchContext context)
	{
		return element.Value() == StringTable.cgza(1247036432);
	}

	internal override string GetLabel()
	{
		return StringTable.cgza(1247611981);
	}

	protected override string GetDescription()
	{
		return StringTable.cgza(1247158514);
	}
}
