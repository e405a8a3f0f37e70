/// <summary>
/// The primary style adds one attribute valued ValueKind3.cjfc and then calls RuleBase.cbqd with
/// false. The secondary style adds one attribute that is 18 points when vertical and 1.5 ems
/// otherwise, plus one valued ValueKind3.cjds.
/// </summary>
internal sealed class StrokeStyleRenderer : RuleBase
{
    internal StrokeStyleRenderer(bool vertical)
    {
        this._vert = vertical;
    }

    protected override void ApplyPrimaryStyle(IStyledNode2 node, RuleSink sink)
    {
        sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076440638), ValueKind3.cjfc));
        RuleBase.cbqd(node, sink, false);
    }

    protected override void ApplySecondaryStyle(IStyledNode2 node, RuleSink sink)
    {
        ValueKind3 value = this._vert ? new CssNumber(18.0, LengthUnit.Points) : new CssNumber(1.5, LengthUnit.Ems);
        sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076936242), value));
        sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076939850), ValueKind3.cjds));
    }

    private readonly bool _vert;
}
