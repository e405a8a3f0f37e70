/// <summary>
/// Exposes, through getters only, a count, ascent, descent, weight and two IndexedPalette2 data
/// blocks for a record whose constructor passes its from position on to RecordBase.
/// </summary>
internal sealed class FontTableEntry : RecordBase
{
    private int count;

    private short ascent;

    private short descent;

    private ushort weight;

    private IndexedPalette2 primaryData;

    private IndexedPalette2 secondaryData;

    internal FontTableEntry(long @from) : base(@from)
    {
    }

    public int GetCount()
    {
        return this.count;
    }

    public short GetAscent()
    {
        return this.ascent;
    }

    public short GetDescent()
    {
        return this.descent;
    }

    public ushort GetWeight()
    {
        return this.weight;
    }

    public IndexedPalette2 GetPrimaryData()
    {
        return this.primaryData;
    }

    public IndexedPalette2 GetSecondaryData()
    {
        return this.secondaryData;
    }
}
