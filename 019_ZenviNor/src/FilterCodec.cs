/// <summary>
/// Runs two child matchers, a CadEntityVisitor3 and a HexDecodeFilter, and gathers what they report
/// through Notify: each visitor notification adds its writer to the header collection, and each
/// HexDecodeFilter notification replaces the payload with its decoded bytes. ResetState has to run
/// before notifications arrive, because Notify adds to GetHeader(), which is null until a header is
/// set.
/// </summary>
internal sealed class FilterCodec : SafeInvoker
{
    private byte[] m_payload;
    private EntryCollection9 m_header;

    public FilterCodec(BufferSettings settings) : base(settings, null)
    {
        PatternNode[] children = new SafeInvoker[]
        {
            new CadEntityVisitor3(settings, this, true, true),
            new HexDecodeFilter(settings, this)
        };
        SetChildren(children);
        dkep = new byte[0][];
        prefixes = new byte[0][];
    }

    public byte[] GetPayload()
    {
        return m_payload;
    }

    public void SetPayload(byte[] value)
    {
        m_payload = value;
    }

    public EntryCollection9 GetHeader()
    {
        return m_header;
    }

    public void SetHeader(EntryCollection9 value)
    {
        m_header = value;
    }

    public void DecodeNext()
    {
        byte[] suffix;
        int matchIndex;
        if (TryMatchSuffix(0, out suffix, out matchIndex))
        {
            int nextIndex;
            // TryMatchSuffix here always succeeds and returns the index it was given, so each call
            // starts base matching at index 0.
            base.Match(matchIndex, out nextIndex);
        }
    }

    protected override bool TryMatchSuffix(int index, out byte[] suffix, out int matchIndex)
    {
        matchIndex = index;
        suffix = new byte[0];
        return true;
    }

    protected override byte[] FindPrefix(int index, out int matchIndex)
    {
        matchIndex = -1;
        // Only the last index of dker produces an empty prefix with matchIndex set to it; any
        // other index gives null and -1.
        if (index != dker.Length - 1)
        {
            return null;
        }

        matchIndex = index;
        return new byte[0];
    }

    public override void ResetState()
    {
        SetHeader(new EntryCollection9());
        SetPayload(null);
        base.ResetState();
    }

    protected override void AdvanceIndex(int index)
    {
        base.AdvanceIndex(index);
    }

    public override void Notify(object sender)
    {
        CadEntityVisitor3 visitor = sender as CadEntityVisitor3;
        if (visitor != null)
        {
            GetHeader().Add(visitor.GetWriter());
        }

        HexDecodeFilter filter = sender as HexDecodeFilter;
        if (filter != null)
        {
            SetPayload(filter.GetDecodedBytes());
        }

        // Notifications from other senders change nothing here; every notification still reaches
        // the base class.
        base.Notify(sender);
    }
}
