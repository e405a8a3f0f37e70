/// <summary>
/// Record holding a four-byte big-endian value.
/// </summary>
internal sealed class BigEndianConverter2 : BinaryRecordBase
{
    /// <summary>
    /// Converts the specified value to a four-byte big-endian array.
    /// </summary>
    protected static byte[] ToBigEndianBytes(long value)
    {
        // Only the low 32 bits are kept. For example, 0x1_0000_0001 becomes {0,0,0,1}.
        var bytes = new byte[4];
        bytes[0] = (byte)(value >> 24);
        bytes[1] = (byte)(value >> 16);
        bytes[2] = (byte)(value >> 8);
        bytes[3] = (byte)(value);
        return bytes;
    }

    /// <summary>
    /// Converts to long.
    /// </summary>
    public long FromBigEndianBytes()
    {
        // The result always lies in 0 to 4294967295, and ance must hold at least four entries. For
        // example, bytes {0x01,0x02,0x03,0x04} give 16909060.
        var value = (long)(this.ance[0] & 0xFF) << 24 | (long)(this.ance[1] & 0xFF) << 16 | (long)(this.ance[2] & 0xFF) << 8 | this.ance[3] & 0xFFL;
        return value;
    }
}
