// Rotations and byte-order reversal of 64-bit words, beside ShortByteSwapper for 16-bit ones.
internal static class LongByteSwapper
{
    internal static ulong RotateLeft(ulong value, int shift)
    {
        return (value << shift) | (value >> (64 - shift));
    }

    internal static long RotateLeft(long value, int shift)
    {
        return (long)RotateLeft((ulong)value, shift);
    }

    internal static ulong RotateRight(ulong value, int shift)
    {
        return (value >> shift) | (value << (64 - shift));
    }

    internal static long RotateRight(long value, int shift)
    {
        return (long)RotateRight((ulong)value, shift);
    }

    /// <summary>
    /// The eight bytes in reverse order, so 0x0102030405060708 becomes 0x0807060504030201.
    /// </summary>
    internal static ulong Swap(ulong value)
    {
        ulong result = 0;
        for (int i = 0; i < 8; i++)
        {
            result = (result << 8) | (value & 0xFF);
            value >>= 8;
        }
        return result;
    }

    internal static long Swap(long value)
    {
        return (long)Swap((ulong)value);
    }
}
