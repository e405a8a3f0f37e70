/// <summary>
/// SaturationOffset adjuster that splits a ColorValue2 with DateTimeSplitter, adds cbnz() to the
/// second part and rebuilds the value. When MathUtil.efpr accepts the original second part, the
/// blue channel is replaced by one built from cbnz() times 5. WriteLabel emits the amount through
/// AdjusterBase.cbny.
/// </summary>
internal sealed class DurationRule : AdjusterBase
{
    public DurationRule()
    {
    }

    public override ColorValue2 AdjustBounds(ColorValue2 color)
    {
        DateTimeSplitter parts = new DateTimeSplitter(color);
        ColorValue2 adjusted = new ColorValue2(color.dicf(), DateTimeSplitter.dckt(parts.dckv(), parts.dckw() + cbnz(), parts.dckx()));
        if (!MathUtil.efpr(parts.dckw()))
            return adjusted;

        ColorValue2 fallback = DateTimeSplitter.dckt(parts.dckv(), cbnz() * 5d, parts.dckx());
        return new ColorValue2(adjusted.dicf(), adjusted.GetRed(), adjusted.GetGreen(), fallback.GetBlue());
    }

    public override BlendMode Kind()
    {
        return BlendMode.SaturationOffset;
    }

    protected override AdjusterBase CreateCopy()
    {
        return new DurationRule();
    }

    public override void WriteLabel(string name, IDocumentContext2 context)
    {
        AdjusterBase.cbny(StringTable2.Lookup(-2076800019), name, cbnz(), context);
    }
}
