/// <summary>
/// Immutable holder of six construction values. Count returns ordinalNumber, and GetCounter builds
/// a new TreeParameters.Entry on each call from false followed by the six fields in declaration
/// order, so callers never share an Entry.
/// </summary>
internal sealed class LineBorderInfo : ICounterSource
{
    private readonly int ordinalNumber;
    private readonly uint codePageRangeA;
    private readonly uint codePageRangeB;
    private readonly int unicodeRangeA;
    private readonly int unicodeRangeB;
    private readonly uint magic;

    internal LineBorderInfo(
        int ordinalNumber,
        uint codePageRangeA,
        uint codePageRangeB,
        int unicodeRangeA,
        int unicodeRangeB,
        uint magic)
    {
        this.ordinalNumber = ordinalNumber;
        this.codePageRangeA = codePageRangeA;
        this.codePageRangeB = codePageRangeB;
        this.unicodeRangeA = unicodeRangeA;
        this.unicodeRangeB = unicodeRangeB;
        this.magic = magic;
    }

    public int Count
    {
        get { return ordinalNumber; }
    }

    public TreeParameters GetCounter()
    {
        return new TreeParameters.Entry(false, ordinalNumber, codePageRangeA, codePageRangeB, unicodeRangeA, unicodeRangeB, magic);
    }
}
