/// <summary>
/// Holds mutable header values for an image region: four integer edges, three unsigned values, an
/// array of channel contexts and two record headers, each exposed through a plain get/set pair. No
/// setter validates its input, so nothing here keeps right at least left or bottom at least top.
/// </summary>
internal sealed class ImageHeader2
{
    private int left, top, right, bottom;
    private uint flags, size, checksum;
    private ParseContext[] channels;
    private RecordHeader mask, offset;

    public ImageHeader2() { }

    public int GetLeft()
        => left;

    public void SetLeft(int value)
    {
        left = value;
    }

    public int GetTop()
        => top;

    public void SetTop(int value)
    {
        top = value;
    }

    public int GetRight()
        => right;

    public void SetRight(int value)
    {
        right = value;
    }

    public int GetBottom()
        => bottom;

    public void SetBottom(int value)
    {
        bottom = value;
    }

    public uint GetFlags()
        => flags;

    public void SetFlags(uint value)
    {
        flags = value;
    }

    public uint GetSize()
        => size;

    public void SetSize(uint value)
    {
        size = value;
    }

    public uint GetChecksum()
        => checksum;

    public void SetChecksum(uint value)
    {
        checksum = value;
    }

    public ParseContext[] GetChannels()
        => channels;

    /// <summary>
    /// The caller's array is stored, not copied, so later changes to its elements show through
    /// GetChannels.
    /// </summary>
    public void SetChannels(ParseContext[] value)
    {
        channels = value;
    }

    public RecordHeader GetMask()
        => mask;

    public void SetMask(RecordHeader value)
    {
        mask = value;
    }

    public RecordHeader GetOffset()
        => offset;

    public void SetOffset(RecordHeader value)
    {
        offset = value;
    }
}
