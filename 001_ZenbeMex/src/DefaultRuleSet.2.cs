/// <summary>
/// Adds three named-attribute rules to the sink: an identifier, a separated list of lengths, and a
/// keyword. When the node has one particular attribute, it also adds a URL rule under the keyword
/// rule's name key.
/// </summary>
internal sealed class DefaultRuleSet : RuleBase
{
    public DefaultRuleSet()
    {
    }

    protected override void AddRules(IStyledNode2 node, RuleSink sink)
    {
        sink.AddRule(new NamedAttribute(StringTable2.Lookup(-2076440638), ValueKind3.Identifier));
        sink.AddRule(new NamedAttribute(StringTable2.Lookup(-2076939887), new SeparatedList(ValueKind3.Length)));
        sink.AddRule(new NamedAttribute(StringTable2.Lookup(-2076936272), ValueKind3.Keyword));
        if (node.GetAttribute(StringTable2.Lookup(-2076316681)) != null)
        {
            sink.AddRule(new NamedAttribute(StringTable2.Lookup(-2076936272), ValueKind3.Url));
        }
    }
}
