/// <summary>
/// Unless disabled, reads one attribute from the node in lower case and adds a named attribute with
/// a primary, secondary or special value. The value chosen depends on which of four fixed strings
/// the attribute equals. Any other value adds nothing.
/// </summary>
internal sealed class ProtocolHandlerRule : RuleBase
{
	private readonly bool isDisabled;

	internal ProtocolHandlerRule(bool isDisabled)
	{
		this.isDisabled = isDisabled;
	}

	protected override void ApplyRedirect(IStyledNode2 node, RuleSink sink)
	{
		string value;
		if (isDisabled)
		{
			return;
		}

		// A missing attribute reads as an empty string, and the value is lower-cased with the
		// invariant culture before the comparisons.
		value = ((INode2)node).GetAttributeOrDefault(StringTable2.Lookup(-2076790354), string.Empty).ToLowerInvariant();
		if (value == StringTable2.Lookup(-2076939395))
		{
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076790354), ValueKind3.Primary));
			return;
		}

		if (value == StringTable2.Lookup(-2076799633))
		{
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076790354), ValueKind3.Secondary));
			return;
		}

		// Two different strings both map to the special value.
		if (value == StringTable2.Lookup(-2076936327) || value == StringTable2.Lookup(-2076726069))
		{
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076790354), ValueKind3.Special));
		}
	}
}
