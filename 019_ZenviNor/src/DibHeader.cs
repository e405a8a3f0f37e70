/// <summary>
/// Record type based on DwfRecordBase that exposes a version, a format, a channel count, flags, and
/// primary and secondary BitPackedRange colors, all through getters only.
/// </summary>
internal sealed class DibHeader : DwfRecordBase
{
    private int version;
    private short format;
    private short channels;
    private ushort flags;
    private BitPackedRange primaryColor;
    private BitPackedRange secondaryColor;

    public int GetVersion()
    {
        return version;
    }

    public short GetFormat()
    {
        return format;
    }

    public short GetChannels()
    {
        return channels;
    }

    public ushort GetFlags()
    {
        return flags;
    }

    public BitPackedRange GetPrimaryColor()
    {
        return primaryColor;
    }

    public BitPackedRange GetSecondaryColor()
    {
        return secondaryColor;
    }
}
