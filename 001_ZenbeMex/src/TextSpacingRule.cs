/// <summary>
/// A style rule that adds fixed attribute values before applying its base rules.
/// </summary>
internal sealed class TextSpacingRule : RuleBase
{
    internal TextSpacingRule(bool includeExtras)
    {
        this.includeExtras = includeExtras;
    }

    protected override void ApplyRules(IStyledNode2 node, RuleSink sink)
    {
        sink.Add(new NamedAttribute(StringTable2.Lookup(-2076440638), ValueKind3.Normal));
        // The two Zero-valued attributes are added only when the rule was built with
        // includeExtras; the base rules then run with false.
        if (includeExtras)
        {
            sink.Add(new NamedAttribute(StringTable2.Lookup(-2076441875), ValueKind3.Zero));
            sink.Add(new NamedAttribute(StringTable2.Lookup(-2076441316), ValueKind3.Zero));
        }

        ApplyBaseRules(node, sink, false);
    }

    private readonly bool includeExtras;
}
