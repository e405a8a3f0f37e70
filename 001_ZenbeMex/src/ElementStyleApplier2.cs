/// <summary>
/// Turns an element's presentational attributes into named style attributes added to the rule sink.
/// One attribute, lowercased and read as empty when missing, sets four named values to zero when it
/// equals either of two strings. A second lowercased attribute maps to a horizontal value (left or
/// right) under one name, or to a vertical value (top, baseline, text-top, middle from any of four
/// spellings, or bottom) under another name; values that match none of these add nothing. The base
/// class's common rules and then its dimension rules run next. Finally, two more attributes are
/// parsed, and each one that parses to a non-null value is added under two separate names.
/// </summary>
internal sealed class ElementStyleApplier2 : RuleBase
{
    protected override void ApplyStyleRules(IStyledNode2 node, RuleSink sink)
    {
        INode2 element = (INode2)node;
        string kind = element.GetAttributeOrDefault(StringTable2.Lookup(-2076189933), string.Empty).ToLowerInvariant();
        if (kind == StringTable2.Lookup(-2076847721) || kind == StringTable2.Lookup(-2076874054))
        {
            sink.Add(new NamedAttribute(StringTable2.Lookup(-2076438561), ValueKind3.Zero));
            sink.Add(new NamedAttribute(StringTable2.Lookup(-2076438915), ValueKind3.Zero));
            sink.Add(new NamedAttribute(StringTable2.Lookup(-2076442353), ValueKind3.Zero));
            sink.Add(new NamedAttribute(StringTable2.Lookup(-2076442157), ValueKind3.Zero));
        }
        string align = element.GetAttributeOrDefault(StringTable2.Lookup(-2076325607), string.Empty).ToLowerInvariant();
        if (align == StringTable2.Lookup(-2076939395))
        {
            sink.Add(new NamedAttribute(StringTable2.Lookup(-2076734728), ValueKind3.Left));
        }
        else if (align == StringTable2.Lookup(-2076799633))
        {
            sink.Add(new NamedAttribute(StringTable2.Lookup(-2076734728), ValueKind3.Right));
        }
        else if (align == StringTable2.Lookup(-2076939414))
        {
            sink.Add(new NamedAttribute(StringTable2.Lookup(-2076432183), ValueKind3.Top));
        }
        else if (align == StringTable2.Lookup(-2077015067))
        {
            sink.Add(new NamedAttribute(StringTable2.Lookup(-2076432183), ValueKind3.Baseline));
        }
        else if (align == StringTable2.Lookup(-2076190517))
        {
            sink.Add(new NamedAttribute(StringTable2.Lookup(-2076432183), ValueKind3.TextTop));
        }
        else if (align == StringTable2.Lookup(-2076873741) || align == StringTable2.Lookup(-2076430504) || align == StringTable2.Lookup(-2076190501) || align == StringTable2.Lookup(-2076190523))
        {
            sink.Add(new NamedAttribute(StringTable2.Lookup(-2076432183), ValueKind3.Middle));
        }
        else if (align == StringTable2.Lookup(-2076799589))
        {
            sink.Add(new NamedAttribute(StringTable2.Lookup(-2076432183), ValueKind3.Bottom));
        }
        RuleBase.ApplyCommonRules(node, sink);
        RuleBase.ApplyDimensionRules(node, sink);
        ValueKind3 horizontalSpace = ValueKind3.Parse(element.GetAttribute(StringTable2.Lookup(-2076190475)));
        if (horizontalSpace != null)
        {
            sink.Add(new NamedAttribute(StringTable2.Lookup(-2076441935), horizontalSpace));
            sink.Add(new NamedAttribute(StringTable2.Lookup(-2076441900), horizontalSpace));
        }
        ValueKind3 verticalSpace = ValueKind3.Parse(element.GetAttribute(StringTable2.Lookup(-2076190496)));
        if (verticalSpace != null)
        {
            sink.Add(new NamedAttribute(StringTable2.Lookup(-2076441875), verticalSpace));
            sink.Add(new NamedAttribute(StringTable2.Lookup(-2076441316), verticalSpace));
        }
    }
}
