/// <summary>
/// Static helpers that pack array elements into a big-endian int, where the first element lands in
/// the highest byte, plus 64-bit shifts and a shift that keeps the low 8 bits.
/// </summary>
internal sealed class BitPacking
{
    public static int CombineBigEndian4(short[] values)
    {
        // Each short is sign-extended before shifting, so only elements in 0 to 255 give a clean
        // byte layout. Example: {1, 2, 3, 4} gives 0x01020304.
        return (int)values[0] << 24 | (int)values[1] << 16 | (int)values[2] << 8 | (int)values[3];
    }

    public static int CombineBigEndian2(short[] values)
    {
        return (int)values[0] << 8 | (int)values[1];
    }

    public static long ShiftLeft64(long value, int count)
    {
        return value << count;
    }

    public static long ShiftRight64(long value, int count)
    {
        return value >> count;
    }

    public static int ShiftAndMask(int value, int count, int direction)
    {
        // direction == 0 shifts left, and any other direction shifts right arithmetically. Only the low 8 bits are
        // returned. Example: (0x1234, 4, 1) gives 0x23.
        if (direction == 0)
        {
            value <<= count;
        }
        else
        {
            value >>= count;
        }
        return value & 255;
    }

    public static int CombineBytes4(byte[] bytes)
    {
        // Bytes are unsigned, so no sign extension occurs here; the array needs at least four
        // elements.
        return (int)bytes[0] << 24 | (int)bytes[1] << 16 | (int)bytes[2] << 8 | (int)bytes[3];
    }
}
