/// <summary>
/// Converts 64-bit values to and from big-endian bytes
/// </summary>
internal sealed class LongByteCodec : BinaryRecordBase
{
    /// <summary>
    /// Writes the value most significant byte first: 0x0102030405060708 gives bytes 01 02 03 04 05
    /// 06 07 08.
    /// </summary>
    protected static byte[] ToBytes(long value)
    {
        byte[] bytes = new byte[8];
        bytes[0] = (byte)(value >> 56);
        bytes[1] = (byte)(value >> 48);
        bytes[2] = (byte)(value >> 40);
        bytes[3] = (byte)(value >> 32);
        bytes[4] = (byte)(value >> 24);
        bytes[5] = (byte)(value >> 16);
        bytes[6] = (byte)(value >> 8);
        bytes[7] = (byte)value;
        return bytes;
    }

    /// <summary>
    /// Reverses ToBytes. Each of the first eight data elements is masked to its low 8 bits before
    /// shifting, so sign extension cannot spill into higher bytes.
    /// </summary>
    public long ToLong()
    {
        return (long)(data[0] & 255) << 56
            | (long)(data[1] & 255) << 48
            | (long)(data[2] & 255) << 40
            | (long)(data[3] & 255) << 32
            | (long)(data[4] & 255) << 24
            | (long)(data[5] & 255) << 16
            | (long)(data[6] & 255) << 8
            | data[7] & 255L;
    }
}
