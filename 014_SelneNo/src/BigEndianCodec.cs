/// <summary>
/// Encodes and decodes integers most significant byte first. WriteRaw fills the word from its last
/// byte backwards, shifting the value right by 8 each step. ReadRaw shifts left by 8 and ORs in
/// each byte in order.
/// </summary>
internal sealed class BigEndianCodec : ByteConverter
{
    public override ByteOrder CreateReader()
    {
        return ByteOrder.BigEndian;
    }

    public override bool IsLittleEndian()
    {
        return false;
    }

    protected override void WriteRaw(long val, int wordSize, byte[] buf, int ofs)
    {
        int idx = ofs + wordSize - 1;
        for (int i = 0; i < wordSize; i++)
        {
            buf[idx - i] = (byte)val;
            val >>= 8;
        }
    }

    protected override long ReadRaw(byte[] buf, int ofs, int wordSize)
    {
        long val = 0;
        for (int i = 0; i < wordSize; i++)
            val = (val << 8) | buf[ofs + i];
        
        return val;
    }
}
