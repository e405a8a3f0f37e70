/// <summary>
/// Adds one named attribute, read from StringTable2, with ValueKind3.Default to the sink.
/// </summary>
internal sealed class DefaultAttributeHandler : RuleBase
{
	protected override void ApplyDefaultFontSetting(IStyledNode2 node, RuleSink sink)
	{
		sink.Add(new NamedAttribute(StringTable2.Lookup(-2076939850), ValueKind3.Default));
	}
}
