/// <summary>
/// Serves as the abstract base for segment processors. It keeps the SegmentStreamReader it was
/// built from, the dictionary, halftone and text decoders fetched from that reader once at
/// construction, and a current SegmentHeader for subclasses. Subclasses implement Process.
/// </summary>
internal abstract class Prober
{
    protected SegmentHeader current;

    protected DictionaryDecoder header;

    protected HalftoneDecoder footer;

    protected TextDecoder body;

    protected SegmentStreamReader reader;

    public abstract void Process();

    public Prober(SegmentStreamReader fcdBinTable)
    {
        this.reader = fcdBinTable;
        this.header = this.reader.GetDictionaryDecoder();
        this.footer = this.reader.GetHalftoneDecoder();
        this.body = this.reader.GetTextDecoder();
    }

    protected short ReadSignedByte()
    {
        short shortValue;
        // Sign-extends the low byte: if bit 7 is set, the upper bits are set too. For example,
        // 0x00FF becomes -1 and 0x0080 becomes -128, while 0x007F stays 127.
        if (((shortValue = reader.ReadShort()) & 0x0080) != 0) shortValue |= -0x100; // Make negative.
        return shortValue;
    }

    public SegmentHeader GetCurrent()
    {
        return current;
    }

    public void SetCurrent(SegmentHeader value)
    {
        current = value;
    }
}
