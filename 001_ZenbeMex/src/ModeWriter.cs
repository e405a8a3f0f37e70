/// <summary>
/// Writes rule output through a RuleSink. The header adds one looked-up attribute and then defers
/// to RuleBase.cbqd. The body adds a size attribute, 12 points when constructed with true and 1 em
/// otherwise, followed by another looked-up attribute.
/// </summary>
internal sealed class ModeWriter : RuleBase
{
    private readonly bool useLargeSize;

    internal ModeWriter(bool second)
    {
        useLargeSize = second;
    }

    protected override void WriteHeader(IStyledNode2 textStatusCounters, RuleSink textBitmaskCalculator)
    {
        textBitmaskCalculator.afsm(new NamedAttribute(StringTable2.Lookup(-2076440638), ValueKind3.cjfc));
        RuleBase.cbqd(textStatusCounters, textBitmaskCalculator, false);
    }

    protected override void WriteBody(IStyledNode2 textStatusCounters, RuleSink textBitmaskCalculator)
    {
        ValueKind3 earlierRuntimeStandinValue = useLargeSize ? new CssNumber(12.0, LengthUnit.Point) : new CssNumber(1.0, LengthUnit.Em);
        textBitmaskCalculator.afsm(new NamedAttribute(StringTable2.Lookup(-2076936242), earlierRuntimeStandinValue));
        textBitmaskCalculator.afsm(new NamedAttribute(StringTable2.Lookup(-2076939850), ValueKind3.cjds));
    }
}
