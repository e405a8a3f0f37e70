/// <summary>
/// Adds style attributes at a section's boundaries. The start emits one named attribute with
/// ValueKind3.cjfc and then calls RuleBase.cbqd. The end emits a size of 13.5 pt when fixed spacing
/// is on, otherwise 1.17 em, followed by an attribute with ValueKind3.cjds.
/// </summary>
internal sealed class SectionStyleWriter : RuleBase
{
    private readonly bool useFixedSpacing;
    internal SectionStyleWriter(bool useFixedSpacing)
    {
        this.useFixedSpacing = useFixedSpacing;
    }
    protected override void ApplyStartStyle(IStyledNode2 node, RuleSink sink)
    {
        sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076440638), ValueKind3.cjfc));
        RuleBase.cbqd(node, sink, false);
    }
    protected override void ApplyEndStyle(IStyledNode2 node, RuleSink sink)
    {
        ValueKind3 n = (useFixedSpacing ? new CssNumber(13.5, LengthUnit.Point) : new CssNumber(1.17, LengthUnit.Em));
        sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076936242), n));
        sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076939850), ValueKind3.cjds));
    }
}
