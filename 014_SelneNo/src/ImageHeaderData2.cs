/// <summary>
/// Holds decoded image header values, namely size, offsets, flags, count, checksum, encoded stream
/// entries and two frame headers, as plain get and set pairs with no validation or derived values.
/// Fields keep their defaults, zero or null, until set.
/// </summary>
internal sealed class ImageHeaderData2
{
    private int width;
    private int height;
    private int offsetX;
    private int offsetY;
    private uint flags;
    private uint count;
    private uint checksum;
    private EncodedStreamInfo[] entries;
    private FrameHeader primary;
    private FrameHeader secondary;

    public ImageHeaderData2()
    {
    }

    public int GetWidth()
    {
        return width;
    }

    public void SetWidth(int value)
    {
        width = value;
    }

    public int GetHeight()
    {
        return height;
    }

    public void SetHeight(int value)
    {
        height = value;
    }

    public int GetOffsetX()
    {
        return offsetX;
    }

    public void SetOffsetX(int value)
    {
        offsetX = value;
    }

    public int GetOffsetY()
    {
        return offsetY;
    }

    public void SetOffsetY(int value)
    {
        offsetY = value;
    }

    public uint GetFlags()
    {
        return flags;
    }

    public void SetFlags(uint value)
    {
        flags = value;
    }

    public uint GetCount()
    {
        return count;
    }

    public void SetCount(uint value)
    {
        count = value;
    }

    public uint GetChecksum()
    {
        return checksum;
    }

    public void SetChecksum(uint value)
    {
        checksum = value;
    }

    /// <summary>
    /// Returns the stored array itself, so changes a caller makes to its elements also change this
    /// header. The value is null until SetEntries is called.
    /// </summary>
    public EncodedStreamInfo[] GetEntries()
    {
        return entries;
    }

    public void SetEntries(EncodedStreamInfo[] value)
    {
        entries = value;
    }

    public FrameHeader GetPrimary()
    {
        return primary;
    }

    public void SetPrimary(FrameHeader value)
    {
        primary = value;
    }

    public FrameHeader GetSecondary()
    {
        return secondary;
    }

    public void SetSecondary(FrameHeader value)
    {
        secondary = value;
    }
}
