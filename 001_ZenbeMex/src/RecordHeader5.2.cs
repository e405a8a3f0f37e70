/// <summary>
/// Header read from bbr as a 16-bit version followed by a 32-bit data size, exposed through two
/// getters.
/// </summary>
internal sealed class RecordHeader5
{
    private ushort version;
    private uint dataSize;
    
    public RecordHeader5()
    {
    }

    internal void Read(bbr reader)
    {
        this.version = reader.ReadUInt16();
        this.dataSize = reader.ReadUInt32();
    }

    public ushort GetVersion()
    {
        return this.version;
    }

    internal uint GetDataSize()
    {
        return this.dataSize;
    }
}
