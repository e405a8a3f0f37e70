/*
 * Rotates 16-bit values left or right, and the one-argument forms rotate by 8 to swap the two
 * bytes: 0x1234 becomes 0x3412. The short overloads rotate the same bits through ushort.
 */
using System;

internal static class ShortByteSwapper
{
    public static short RotateLeft(short word)
    {
        return RotateLeft(word, 8);
    }

    [CLSCompliant(false)]
    public static ushort RotateLeft(ushort word)
    {
        return RotateLeft(word, 8);
    }

    public static short RotateLeft(short word, int shift)
    {
        return (short)RotateLeft((ushort)word, shift);
    }

    [CLSCompliant(false)]
    public static ushort RotateLeft(ushort word, int shift)
    {
        // The value is widened to int, so with shift 8 on 0x1234 the result is 0x123400 | 0x12 =
        // 0x123412, and the cast keeps 0x3412.
        return (ushort)((word << shift) | (word >> 16 - shift));
    }

    public static short RotateRight(short word, int shift)
    {
        return (short)RotateRight((ushort)word, shift);
    }

    [CLSCompliant(false)]
    public static ushort RotateRight(ushort word, int shift)
    {
        return (ushort)((word >> shift) | (word << 16 - shift));
    }
}
