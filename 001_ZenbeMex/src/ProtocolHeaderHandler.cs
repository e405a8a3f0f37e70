/// <summary>
/// Turns attributes of a styled node into named attributes on a sink. One attribute, lowercased, is
/// matched against keywords. Two keywords set a horizontal value (Left, Right) and the others set a
/// vertical one (Top, Baseline, Stretch, Middle, Bottom); unmatched text adds nothing. Common and
/// then inherited attributes follow. Two further attributes are each parsed, and every value that
/// parses is added under two names.
/// </summary>
internal sealed class ProtocolHeaderHandler : RuleBase
{
	public ProtocolHeaderHandler()
	{
	}

	protected override void ParseAlgorithmAttributes(IStyledNode2 node, RuleSink sink)
	{
		// ToLowerInvariant makes the keyword match ignore case regardless of the current culture.
		string text = ((INode2)node).GetAttributeOrDefault(StringTable2.Lookup(-2076325607), string.Empty).ToLowerInvariant();
		if (text == StringTable2.Lookup(-2076939395))
		{
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076734728), ValueKind3.Left));
		}
		else if (text == StringTable2.Lookup(-2076799633))
		{
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076734728), ValueKind3.Right));
		}
		else if (text == StringTable2.Lookup(-2076939414))
		{
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076432183), ValueKind3.Top));
		}
		else if (text == StringTable2.Lookup(-2077015067))
		{
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076432183), ValueKind3.Baseline));
		}
		else if (text == StringTable2.Lookup(-2076190517))
		{
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076432183), ValueKind3.Stretch));
		}
		else if (text == StringTable2.Lookup(-2076873741) || text == StringTable2.Lookup(-2076430504) || text == StringTable2.Lookup(-2076190523) || text == StringTable2.Lookup(-2076190501))
		{
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076432183), ValueKind3.Middle));
		}
		else if (text == StringTable2.Lookup(-2076799589))
		{
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076432183), ValueKind3.Bottom));
		}
		// Runs after the keyword mapping, so its entries follow any alignment entry in the sink.
		RuleBase.ApplyCommonAttributes(node, sink);
		RuleBase.ApplyInheritedAttributes(node, sink);
		// One parsed value fills both names; when Parse returns null, neither is added.
		ValueKind3 firstValue = ValueKind3.Parse(((INode2)node).GetAttribute(StringTable2.Lookup(-2076190475)));
		if (firstValue != null)
		{
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076441935), firstValue));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076441900), firstValue));
		}
		ValueKind3 secondValue = ValueKind3.Parse(((INode2)node).GetAttribute(StringTable2.Lookup(-2076190496)));
		if (secondValue != null)
		{
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076441875), secondValue));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076441316), secondValue));
		}
	}
}
