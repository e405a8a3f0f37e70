/// <summary>
/// Chunk whose payload is the fixed big-endian tag 0x68495354 followed by each ushort as two
/// big-endian bytes, so n values give 4 + 2n bytes; values must be set first.
/// </summary>
internal sealed class UShortBlock : ChunkBase
{
    private ushort[] values;

    public UShortBlock()
    {
    }

    public ushort[] GetValues()
    {
        return values;
    }

    public void SetValues(ushort[] value)
    {
        values = value;
    }

    protected override byte[] BuildPayload()
    {
        byte[] buff = new byte[4 + values.Length*2];
        BigEndianConverter.WriteBytes(0x68495354u, buff, 0L);
        int i = 4;
        for (int j = 0; j < values.Length; j++)
        {
            BigEndianConverter.WriteBytes(values[j], buff, i);
            i += 2;
        }

        return buff;
    }
}
