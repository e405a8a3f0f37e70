/// <summary>
/// Table format that carries an extra HLS luminance and saturation pair. BuildRecords puts that
/// pair, with the inherited indexMap and bjhe, into a single CaseEntry, and IsValid is true only
/// for luminance 3 with saturation 0.
/// </summary>
internal sealed class ConditionalCase : TableFormat
{
    private readonly int lumValue;

    private readonly int satValue;

    public ConditionalCase(IndexedList2<int> javaNearestColors, int themeColor, int hlsLum, int hlsSat) : base(javaNearestColors, themeColor)
    {
        lumValue = hlsLum;
        satValue = hlsSat;
    }

    protected override TabStop2[] BuildRecords()
    {
        return new TabStop2[] { new CaseEntry(lumValue, satValue, indexMap, bjhe) };
    }

    public override bool IsValid()
    {
        return (lumValue == 3) && (satValue == 0);
    }
}
