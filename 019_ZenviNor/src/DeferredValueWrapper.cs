/// <summary>
/// Wraps a CodedValue and decides everything at construction. When IsCodeTwentyThree reports true,
/// the wrapper is marked skipped and channels is left unassigned. Otherwise the ChannelSet2 from
/// GetPxsValue is cached. Compute turns that cached set into a Color2 through ToArgbColor, and
/// GetBackend returns the same set.
/// </summary>
internal sealed class DeferredValueWrapper : TypedWrapper
{
    private readonly ChannelSet2 channels;

    private readonly bool skipped;

    private DeferredValueWrapper(CodedValue value)
        : base(value)
    {
        if (IsCodeTwentyThree())
        {
            skipped = true;
            return;
        }

        channels = GetPxsValue();
    }

    internal static DeferredValueWrapper Create(CodedValue value)
    {
        return new DeferredValueWrapper(value);
    }

    public bool IsSkipped()
    {
        return skipped;
    }

    public Color2 Compute()
    {
        return channels.ToArgbColor();
    }

    internal ChannelSet2 GetBackend()
    {
        return channels;
    }
}
