/// <summary>
/// Packs the low 32 bits of a long into four big-endian bytes, and reads the first four buffer
/// bytes back as a non-negative value; bytes 01 02 03 04 give 16909060.
/// </summary>
internal sealed class BigEndianCodec : BinaryRecordBase
{
    protected static byte[] ToBigEndianBytes(long value)
    {
        byte[] bytes = new byte[4];
        bytes[0] = (byte)(value >> 24);
        bytes[1] = (byte)(value >> 16);
        bytes[2] = (byte)(value >> 8);
        bytes[3] = (byte)value;
        return bytes;
    }

    public long ReadBigEndianLong()
    {
        return (long)(Buffer[0] & 255) << 24 | (long)(Buffer[1] & 255) << 16 | (long)(Buffer[2] & 255) << 8 | Buffer[3] & 255L;
    }
}
