/// <summary>
/// Adds attribute rules to a node and never skips one. It always adds one rule, adds a second when
/// a named child exists, and adds four more when the parent's value and one of its attributes match
/// fixed strings.
/// </summary>
internal sealed class HeaderRuleProvider : AttributeWriterBase
{
	protected override bool ShouldSkipNode()
	{
		return false;
	}

	protected override void AddRules(IEditableNameTree node, AttributeBuilder builder)
	{
		builder.Add(new RuleEntry(StringTable.Get(1247615198), Value2.TextSymbol067));
		if (node.FindChild(StringTable.Get(1247103430)) != null)
		{
			builder.Add(new RuleEntry(StringTable.Get(1247601212), Value2.TextSymbol087));
		}
		INameTree parent = node.GetParent();
		// A null parent skips the block. The parent's value is compared ordinally and
		// case-sensitively, while the attribute is compared ignoring case, with an empty default
		// when the attribute is absent.
		if (parent != null && parent.Value() == StringTable.Get(1247037764) && string.Equals(parent.GetAttribute(StringTable.Get(1247609604), string.Empty), StringTable.Get(1247570636), System.StringComparison.OrdinalIgnoreCase))
		{
			builder.Add(new RuleEntry(StringTable.Get(1247617072), Value2.OneScalar));
			builder.Add(new RuleEntry(StringTable.Get(1247618775), Value2.OneScalar));
			builder.Add(new RuleEntry(StringTable.Get(1247617097), Value2.TextSymbol123));
			builder.Add(new RuleEntry(StringTable.Get(1247618799), Value2.TextSymbol123));
		}
	}
}
