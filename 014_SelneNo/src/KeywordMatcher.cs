/// <summary>
/// Matches a name against five fixed table strings and answers from the stack's shape. Two names
/// need a PropertyDictionary on top, two need one at position 1, and one needs one at position 2.
/// Any other name is rejected.
/// </summary>
internal sealed class KeywordMatcher : StringMatcherBase
{
	public KeywordMatcher()
	{
	}

	public override bool Matches(string name, MarkedStack stack)
	{
		if (name == StringTable.GetString(1522895048))
		{
			return stack.IsTopOfType<PropertyDictionary>();
		}
		if (name == StringTable.GetString(1523040359))
		{
			return stack.IsOfTypeAt<PropertyDictionary>(1);
		}
		if (name == StringTable.GetString(1523040381))
		{
			return stack.IsOfTypeAt<PropertyDictionary>(2);
		}
		if (name == StringTable.GetString(1522692642))
		{
			return stack.IsTopOfType<PropertyDictionary>();
		}
		if (name == StringTable.GetString(1522799207))
		{
			return stack.IsOfTypeAt<PropertyDictionary>(1);
		}
		return false;
	}
}
