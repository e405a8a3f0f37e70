/// <summary>
/// Provides methods for converting between byte arrays and unsigned integer
/// types.
/// </summary>
internal sealed class LittleEndianBytes
{
    private LittleEndianBytes()
    {
        /* Disable instantiation. */
    }

    /// <summary>
    /// Low byte first: 0x12345678 is stored as 78 56 34 12 starting at offset.
    /// </summary>
    internal static void WriteUInt32(uint value, byte[] dest, int offset)
    {
        dest[offset++] = (byte)value;
        dest[offset++] = (byte)(value >> 8);
        dest[offset++] = (byte)(value >> 16);
        dest[offset] = (byte)(value >> 24);
    }

    internal static uint ReadUInt32(byte[] src, int offset)
    {
        int b0 = src[offset++];
        int b1 = (int)src[offset++] << 8;
        int b2 = (int)src[offset++] << 16;
        int b3 = (int)src[offset] << 24;
        // Bytes of 0x80 and above shift into the int sign bit; the uint cast keeps the bit
        // pattern.
        return (uint)(b0 | b1 | b2) | (uint)b3;
    }
}
