/// <summary>
/// Adds style attributes through a RuleSink. The start-arrow rule adds one fixed attribute and then
/// defers to RuleBase.cbqd with false, while the line-style rule adds two, the first sized 7.5 bbw
/// when constructed large, else 0.67 dr.
/// </summary>
internal sealed class LineStyleWriter : RuleBase
{
    private readonly bool isLarge;
    internal LineStyleWriter(bool isLarge)
    {
        this.isLarge = isLarge;
    }

    protected override void ApplyStartArrow(IStyledNode2 node, RuleSink sink)
    {
        sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076440638), ValueKind3.cjfc));
        RuleBase.cbqd(node, sink, false);
    }

    protected override void ApplyLineStyle(IStyledNode2 node, RuleSink sink)
    {
        ValueKind3 value = this.isLarge ? new CssNumber(7.5d, LengthUnit.bbw) : new CssNumber(0.67d, LengthUnit.dr);
        sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076936242), value));
        sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076939850), ValueKind3.cjds));
    }
}
