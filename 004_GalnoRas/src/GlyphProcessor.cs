/// <summary>
/// Decodes the byte data with a StreamInflater built from the two segment tables, and reports
/// whether it found a copy. Run reads symbols and applies each one to the inflater until the
/// inflater is exhausted or reports an error. If there is an error, hasCopy becomes false and the
/// copy length and distance are not touched. Otherwise both values go through
/// CharacterCodeMap.MapCode. The getters only return what the last Run stored.
/// </summary>
internal sealed class GlyphProcessor
{
    private readonly ByteSegmentTable firstTable;
    private readonly ByteSegmentTable secondTable;
    private readonly byte[] data;
    private int copyLength;
    private int copyDistance;
    private bool hasCopy;

    public GlyphProcessor(byte[] data, ByteSegmentTable firstTable, ByteSegmentTable secondTable)
    {
        this.firstTable = firstTable;
        this.secondTable = secondTable;
        this.data = data;
    }

    public int GetCopyLength()
    {
        return copyLength;
    }

    public int GetCopyDistance()
    {
        return copyDistance;
    }

    public bool HasCopy()
    {
        return hasCopy;
    }

    public void Run()
    {
        var inflater = new StreamInflater(data, firstTable, secondTable);
        while (!inflater.IsExhausted())
        {
            var symbol = inflater.NextSymbol();
            if (inflater.HasError())
                break;

            symbol.Apply(inflater);
        }

        if (inflater.HasError())
        {
            hasCopy = false;
            return;
        }

        hasCopy = inflater.HasCopy();
        if (hasCopy)
        {
            var codeMap = new CharacterCodeMap();
            copyLength = codeMap.MapCode(inflater.CopyLength());
            copyDistance = codeMap.MapCode(inflater.CopyDistance());
        }
    }
}
