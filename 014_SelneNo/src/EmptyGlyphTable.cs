/// <summary>
/// A scanner node with two children, a ChunkCollector and a HexDecodeFilter, and no patterns of its
/// own. Flush takes a zero-length match at position 0 and scans from there. FindPattern reports
/// only a zero-length match at the last input byte. Handle adds each ChunkCollector state to the
/// collector list and takes the HexDecodeFilter output as the payload, then passes the event to the
/// base. The collector starts null, so ResetState or SetCollector must run before Handle.
/// </summary>
internal sealed class EmptyGlyphTable : ExceptionWrappingBase
{
    private byte[] payload;

    private ElementList2 collector;

    public EmptyGlyphTable(CodecOptions options) : base(options, null)
    {
        BytePatternNode[] children = new ExceptionWrappingBase[]
            {
                new ChunkCollector(options, this, true, true),
                new HexDecodeFilter(options, this)
            };
        this.SetChildren(children);
        base.secondaryPatterns = new byte[][]
            {
            };
        this.primaryPatterns = new byte[][]
            {
            };
    }

    public byte[] GetPayload()
    {
        return this.payload;
    }

    public void SetPayload(byte[] value)
    {
        this.payload = value;
    }

    public ElementList2 GetCollector()
    {
        return this.collector;
    }

    public void SetCollector(ElementList2 value)
    {
        this.collector = value;
    }

    public void Flush()
    {
        byte[] match;
        int end;
        if (this.TryMatchAt(0, out match, out end))
        {
            int next;
            base.Scan(end, out next);
        }
    }

    /// <summary>
    /// Always succeeds without consuming input, so Flush always goes on to Scan from the same
    /// position.
    /// </summary>
    protected override bool TryMatchAt(int position, out byte[] match, out int end)
    {
        end = position;
        match = new byte[0];
        return true;
    }

    protected override byte[] FindPattern(int position, out int matchPosition)
    {
        matchPosition = -1;
        if (position == this.input.Length - 1)
        {
            matchPosition = position;
            return new byte[0];
        }

        return null;
    }

    public override void ResetState()
    {
        // A fresh collector and a cleared payload are set before the base reset runs.
        this.SetCollector(new ElementList2());
        this.SetPayload(null);
        base.ResetState();
    }

    protected override void AdvanceCounter(int count)
    {
        base.AdvanceCounter(count);
    }

    public override void Handle(object sender)
    {
        ChunkCollector chunkCollector;
        if ((chunkCollector = sender as ChunkCollector) != null)
        {
            this.GetCollector().Add(chunkCollector.GetState());
        }

        HexDecodeFilter hexFilter;
        if ((hexFilter = sender as HexDecodeFilter) != null)
        {
            this.SetPayload(hexFilter.GetOutput());
        }

        base.Handle(sender);
    }
}
