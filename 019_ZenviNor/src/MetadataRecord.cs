/*
 * Binary record at fixed level 1057. Its body holds a 32-bit big-endian value, a one-byte on/off
 * flag, two length-prefixed Unicode strings and a second 32-bit big-endian value, written in that
 * order. GetBodyLength counts the same bytes that WriteContent writes, so the two must change
 * together.
 */
using ZenviNor;

[StringValue]
internal sealed class MetadataRecord : BinaryRecord
{
    /// <summary>
    /// Initializes a new instance of the <see cref="MetadataRecord" /> class.
    /// </summary>
    public MetadataRecord()
    {
        set_Level(1057);
    }

    /// <inheritdoc />
    public override int GetBodyLength()
    {
        // The fixed part is 9 bytes: 4 for the first value, 1 for the flag and 4 for the final
        // value. PsdStreamHelper measures the two strings. A change to the fields written in
        // WriteContent needs a matching change here.
        var size = 9;
        size += PsdStreamHelper.MeasureUnicodeString(GetTitle());
        size += PsdStreamHelper.MeasureUnicodeString(GetDescription());
        return size;
    }

    /// <inheritdoc />
    public override int GetFlags()
    {
        return 6;
    }

    public uint GetSize2()
    {
        return _version;
    }

    public void SetSize(uint value)
    {
        _version = value;
    }

    public bool IsEnabled()
    {
        return _useImagePlacement;
    }

    public void SetEnabled(bool value)
    {
        _useImagePlacement = value;
    }

    public string GetTitle()
    {
        return _name;
    }

    public void SetTitle(string value)
    {
        _name = value;
    }

    public string GetDescription()
    {
        return _testString;
    }

    public void SetDescription(string value)
    {
        _testString = value;
    }

    public uint GetChecksum()
    {
        return _flags;
    }

    public void SetChecksum(uint value)
    {
        _flags = value;
    }

    /// <inheritdoc />
    protected override void WriteContent(StreamContainer writer)
    {
        writer.Write(BigEndianConverter.UInt32ToBigEndianBytes(GetSize2()));
        // The flag is written as exactly 1 or 0.
        writer.WriteByte(IsEnabled() ? (byte)1 : (byte)0);
        PsdStreamHelper.WriteLengthPrefixedUnicode(writer, GetTitle());
        PsdStreamHelper.WriteLengthPrefixedUnicode(writer, GetDescription());
        writer.Write(BigEndianConverter.UInt32ToBigEndianBytes(GetChecksum()));
    }

    private uint _version;
    private bool _useImagePlacement;
    private string _name;
    private string _testString;
    private uint _flags;
}
