/// <summary>
/// Holds five serialized header values (two uint, one int and two ushort) with plain getters and
/// setters that store values unchanged. The default constructor leaves all of them at zero, so any
/// range or consistency check falls to the code that fills the header.
/// </summary>
[Configuration(FormatKind.b)]
internal sealed class FileHeader
{
    [Serialized]
    private uint headerSize;

    [Serialized]
    private int dataOffset;

    [Serialized]
    private uint flags;

    [Serialized]
    private ushort stride;

    [Serialized]
    private ushort channelCount;

    [DefaultConstructor]
    public FileHeader()
    {
    }

    public uint GetHeaderSize() => headerSize;

    public void SetHeaderSize(uint value) => headerSize = value;

    public int GetDataOffset() => dataOffset;

    public void SetDataOffset(int value) => dataOffset = value;

    public uint GetFlags() => flags;

    public void SetFlags(uint value) => flags = value;

    public ushort GetStride() => stride;

    public void SetStride(ushort value) => stride = value;

    public ushort GetChannelCount() => channelCount;

    public void SetChannelCount(ushort value) => channelCount = value;
}
