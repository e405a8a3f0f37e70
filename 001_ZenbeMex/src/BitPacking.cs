internal sealed class BitPacking
{
    public static int CombineBigEndian4(short[] d)
    {
        // No masking is applied, so each element must lie in 0..255 to act as one byte. Example:
        // {0x12,0x34,0x56,0x78} gives 0x12345678.
        return (int)d[0] << 24 | (int)d[1] << 16 | (int)d[2] << 8 | (int)d[3];
    }

    public static int CombineBigEndian2(short[] d)
    {
        return (int)d[0] << 8 | (int)d[1];
    }

    public static long ShiftLeft64(long d, int e)
    {
        return d << e;
    }

    public static long ShiftRight64(long d, int e)
    {
        return d >> e;
    }

    public static int ShiftAndMask(int d, int e, int x)
    {
        // x == 0 shifts left, and any other x shifts right arithmetically. Only the low 8 bits are
        // returned. Example: (0x1234, 4, 1) gives 0x23.
        if (x == 0)
        {
            d <<= e;
        }
        else
        {
            d >>= e;
        }
        return d & 255;
    }

    public static int CombineBytes4(byte[] d)
    {
        // Needs at least four bytes. A first byte of 0x80 or more gives a negative int.
        return (int)d[0] << 24 | (int)d[1] << 16 | (int)d[2] << 8 | (int)d[3];
    }
}
