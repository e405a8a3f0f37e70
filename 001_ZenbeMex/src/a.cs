/// <summary>
/// EncoderFallbackAdapter returns one shared FallbackTracker from every CreateFallbackBuffer call,
/// so all encoders using it feed the same tracker, which HasPendingFallback then queries. ChainNode
/// links a long position to the next node. SourceFactory2 keeps the source from the last SetValue
/// and builds a new CipherKey from it on each GetValue, so SetValue must come first.
/// </summary>
internal sealed class EncoderFallbackAdapter : System.Text.EncoderFallback
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly FallbackTracker tracker;

    internal EncoderFallbackAdapter()
    {
        tracker = new FallbackTracker();
    }

    public override System.Text.EncoderFallbackBuffer CreateFallbackBuffer()
    {
        return tracker;
    }

    public override int MaxCharCount
    {
        [ZenbeMex.XAttr.DisplayNameAttribute]
        get
        {
            return 0;
        }
    }

    internal bool HasPendingFallback()
    {
        return tracker.WasTriggered();
    }
}

internal sealed class ChainNode
{
    internal long Position;
    internal ChainNode Next;

    internal ChainNode(long position, ChainNode next)
    {
        Position = position;
        Next = next;
    }
}

internal sealed class SourceFactory2 : IValueHolder4
{
    private RandomSource3 source;

    public SourceFactory2()
    {
    }

    public void SetValue(CountedItem item)
    {
        source = item.GetSource();
    }

    public QueryPair GetValue()
    {
        CipherKey key = new CipherKey(source);
        return new QueryPair(key.apil(), key);
    }
}
