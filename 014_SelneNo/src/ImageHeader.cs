/// <summary>
/// Block holding a level, an offset and a count. Its 13-byte payload is a fixed four-byte marker,
/// then level and offset as big-endian 32-bit values cast to uint, then the count truncated to its
/// low byte. For example, a count of 300 is stored as 44.
/// </summary>
internal sealed class ImageHeader : SerializableBlock
{
    private int level;
    private int offset;
    private int count;

    public int GetLevel()
    {
        return level;
    }

    public void SetLevel(int value)
    {
        level = value;
    }

    public int GetOffset()
    {
        return offset;
    }

    public void SetOffset(int value)
    {
        offset = value;
    }

    public int GetCount()
    {
        return count;
    }

    public void SetCount(int value)
    {
        count = value;
    }

    protected override byte[] GetPayload()
    {
        byte[] data = new byte[13];
        ByteOrderConverter.WriteUInt32BigEndian(1883789683u, data, 0);
        ByteOrderConverter.WriteUInt32BigEndian((uint)level, data, 4);
        ByteOrderConverter.WriteUInt32BigEndian((uint)offset, data, 8);
        data[12] = (byte)count;
        return data;
    }
}
