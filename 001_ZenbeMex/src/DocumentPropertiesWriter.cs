/// <summary>
/// Turns a node's attributes into named attributes on a rule sink, in a fixed order. It first adds
/// one entry with the default value, then a quoted text value when its source attribute is present.
/// Next come four values, each parsed with FromText from the first present of two candidate names.
/// The first and third lookups share their first candidate, as do the second and fourth, so one
/// present attribute feeds both entries. Language goes through ElementStyleApplier, and a last
/// value is parsed with TryFromText. An absent attribute adds no entry at all, and neither does a
/// null parse result.
/// </summary>
internal sealed class DocumentPropertiesWriter : RuleBase
{
	protected override void WriteDocumentProperties(IStyledNode2 node, RuleSink sink)
	{
		sink.Add(new NamedAttribute(StringTable2.Lookup(-2076440638), ValueKind3.Default));
		WriteQuotedValue(node, sink);
		ValueKind3 first = FindValue(node, new string[] { StringTable2.Lookup(-2076190209), StringTable2.Lookup(-2076190228) });
		if (first != null)
		{
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076441875), first));
		}
		ValueKind3 second = FindValue(node, new string[] { StringTable2.Lookup(-2076190692), StringTable2.Lookup(-2076190718) });
		if (second != null)
		{
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076441900), second));
		}
		ValueKind3 third = FindValue(node, new string[] { StringTable2.Lookup(-2076190209), StringTable2.Lookup(-2076190672) });
		if (third != null)
		{
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076441316), third));
		}
		ValueKind3 fourth = FindValue(node, new string[] { StringTable2.Lookup(-2076190692), StringTable2.Lookup(-2076190683) });
		if (fourth != null)
		{
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076441935), fourth));
		}
		ElementStyleApplier.ApplyLanguage(node, sink);
		ValueKind3 fifth = ValueKind3.TryFromText(((INode2)node).GetAttribute(StringTable2.Lookup(-2076721033)));
		if (fifth != null)
		{
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076904382), fifth));
		}
	}

	private static ValueKind3 FindValue(IStyledNode2 node, string[] names)
	{
		ValueKind3 result = null;
		foreach (string name in names)
		{
			string text = ((INode2)node).GetAttribute(name);
			if (text != null)
			{
				result = ValueKind3.FromText(text);
				break;
			}
		}
		return result;
	}

	private static void WriteQuotedValue(IStyledNode2 node, RuleSink sink)
	{
		string text = ((INode2)node).GetAttribute(StringTable2.Lookup(-2076357280));
		if (text != null)
		{
			ValueKind3 value = new QuotedText(text);
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076439827), value));
		}
	}
}
