/// <summary>
/// Bundles a 32-bit bit count with four 16-bit widths, all set once by the internal constructor and
/// exposed only through getters with no setters. Nothing here checks that the widths add up to the
/// bit count or fall in any particular range, so callers must supply consistent values.
/// </summary>
internal sealed class ChannelMaskSet
{
    private uint bitCount;
    private ushort firstWidth;
    private ushort secondWidth;
    private ushort thirdWidth;
    private ushort fourthWidth;

    internal ChannelMaskSet(uint bitCount, ushort firstWidth, ushort secondWidth, ushort thirdWidth, ushort fourthWidth)
    {
        this.bitCount = bitCount;
        this.firstWidth = firstWidth;
        this.secondWidth = secondWidth;
        this.thirdWidth = thirdWidth;
        this.fourthWidth = fourthWidth;
    }

    public uint GetBitCount()
    {
        return this.bitCount;
    }

    public ushort GetFirstWidth()
    {
        return this.firstWidth;
    }

    public ushort GetSecondWidth()
    {
        return this.secondWidth;
    }

    public ushort GetThirdWidth()
    {
        return this.thirdWidth;
    }

    public ushort GetFourthWidth()
    {
        return this.fourthWidth;
    }
}
