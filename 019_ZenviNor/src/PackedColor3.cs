/// <summary>
/// Unpacks four bytes of a 32-bit mask, lowest byte first. For 0x04030201 the bytes are 1, 2 and 3,
/// and the channel kind is 4.
/// </summary>
internal sealed class PackedColor3
{
    /// <summary>
    /// Bit mask data
    /// </summary>
    private int maskData;

    internal PackedColor3(int maskData)
    {
        this.maskData = maskData;
    }

    /// <summary>
    /// Gets byte 1 of maskData.
    /// </summary>
    public int GetFirstByte()
    {
        return maskData & 0xFF;
    }

    /// <summary>
    /// Gets byte 2 of maskData.
    /// </summary>
    public int GetSecondByte()
    {
        return (maskData >> 8) & 0xFF;
    }

    /// <summary>
    /// Gets byte 3 of maskData.
    /// </summary>
    public int GetThirdByte()
    {
        return (maskData >> 16) & 0xFF;
    }

    /// <summary>
    /// Gets byte 4 of maskData.
    /// </summary>
    internal ChannelKind GetFourthByte()
    {
        // The top byte is read as a channel kind, not as a plain number.
        return (ChannelKind)((maskData >> 24) & 0xFF);
    }
}
