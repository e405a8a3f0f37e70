internal sealed class RuleAppender : RuleBase
{
	public RuleAppender()
	{
	}
	/// <summary>
	/// Ignores the node and always adds a single named attribute of kind Default to the sink.
	/// </summary>
	protected override void ApplyTo(IStyledNode2 node, RuleSink sink)
	{
		sink.AddProperty(new NamedAttribute(StringTable2.Lookup(-2076440638), ValueKind3.Default));
	}
}
