/// <summary>
/// A chunk holding a list of 16-bit values written in big-endian order.
/// </summary>
internal sealed class ValuesRecord : Chunk
{
    private ushort[] values;

    public ushort[] GetValues()
    {
        return values;
    }

    public void SetValues(ushort[] value)
    {
        values = value;
    }

    protected override byte[] GetBytes()
    {
        // Four bytes of tag, then two bytes per value. Three values give 10 bytes.
        byte[] result = new byte[4 + values.Length * 2];
        BigEndianConverter.WriteUInt32BigEndian(1749635924u, result, 0);
        int offset = 4;
        for (int i = 0; i < values.Length; i++)
        {
            BigEndianConverter.WriteUInt16BigEndian(values[i], result, offset);
            offset += 2;
        }
        return result;
    }
}
