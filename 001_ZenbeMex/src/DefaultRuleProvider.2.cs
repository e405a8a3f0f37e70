/// <summary>
/// Adds a single named attribute marked ValueKind3.Default to the sink for any node.
/// </summary>
internal sealed class DefaultRuleProvider : RuleBase
{
	protected override void AddDefaultEntry(IStyledNode2 node, RuleSink sink)
	{
		sink.Add(new NamedAttribute(StringTable2.Lookup(-2076939897), ValueKind3.Default));
	}
}
