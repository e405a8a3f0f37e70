internal sealed class CadObjectHeader : AppInfoWriterBase
{
    private ulong size;
    private ulong offset;
    private uint count;
    private uint limit;
    private ulong address;
    private byte[] payload;

    public override EntityCode GetAppInfoData()
    {
        return EntityCode.DataSection;
    }

    public ulong GetSize()
    {
        return size;
    }

    public void SetSize(ulong value)
    {
        size = value;
    }

    public ulong GetOffset()
    {
        return offset;
    }

    public void SetOffset(ulong value)
    {
        offset = value;
    }

    public uint GetCount()
    {
        return count;
    }

    public void SetCount(uint value)
    {
        count = value;
    }

    public uint GetLimit()
    {
        return limit;
    }

    public void SetLimit(uint value)
    {
        limit = value;
    }

    public ulong GetAddress()
    {
        return address;
    }

    public void SetAddress(ulong value)
    {
        address = value;
    }

    public byte[] GetPayload()
    {
        return payload;
    }

    public void SetPayload(byte[] value)
    {
        payload = value;
    }

    public override void Visit(ByteStreamReader2 reader, ReferenceReader2.ReaderContext context)
    {
        SetSize(reader.ReadUInt64());
        SetOffset(reader.ReadUInt64());
        SetCount(reader.ReadUInt32());
        SetLimit(reader.ReadUInt32());
        SetAddress(reader.ReadUInt64());
        SetPayload(reader.ReadBytes(GetAddress()));
    }
}
