/// <summary>
/// CRC-64 helpers in forward and reflected bit order.
/// </summary>
internal static class Crc64Hasher
{
    private static readonly ulong[] ForwardTable;
    private static readonly ulong[] ReflectedTable;

    public static ulong MixSeedForward(ulong seed, uint value)
    {
        // Both mixers share this first multiply-and-add step. ulong arithmetic wraps on overflow,
        // so large seeds never throw in the default unchecked context.
        seed = (seed + value) * 214013ul + 2531011ul;
        // The forward variant ORs in a further product, while the reflected variant below adds the
        // value in again instead.
        seed |= seed * 919178835918848ul + 10870609470816256ul;
        seed = ~seed;
        return seed;
    }

    public static ulong MixSeedReflected(ulong seed, uint value)
    {
        seed = (seed + value) * 214013ul + 2531011ul;
        seed = seed * 4295181309ul + (value + 2531011ul);
        seed = ~seed;
        return seed;
    }

    public static ulong ComputeForward(byte[] data, ulong seed)
    {
        // For an empty array the loop does not run and the seed comes back unchanged.
        ulong crc = seed;
        for (int i = 0; i < data.Length; i++)
        {
            crc = UpdateForward(data[i], crc);
        }

        return crc;
    }

    public static ulong ComputeReflected(byte[] data, ulong seed)
    {
        ulong crc = seed;
        for (int i = 0; i < data.Length; i++)
        {
            crc = UpdateReflected(data[i], crc);
        }

        return crc;
    }

    private static ulong UpdateForward(byte value, ulong crc)
    {
        // The top byte of crc, XORed with the input byte, picks the table entry, and crc moves
        // left by one byte.
        return ForwardTable[(value ^ (crc >> 56)) & 255ul] ^ (crc << 8);
    }

    private static ulong UpdateReflected(byte value, ulong crc)
    {
        // The reflected form uses the low byte and shifts right, which mirrors the forward bit
        // order.
        return ReflectedTable[(crc ^ value) & 255ul] ^ (crc >> 8);
    }
}
