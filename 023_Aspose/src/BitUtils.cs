/*
 * Small integer helpers that reverse byte order, turn mask bits on or off, and count set bits with
 * a divide-and-conquer sum rather than a loop.
 */
using System;

internal static class BitUtils
{
    public static int ReverseBytes(int value)
    {
        return (int)ReverseBytes((uint)value);
    }

    [CLSCompliant(false)]
    public static uint ReverseBytes(uint value)
    {
        // Each byte moves to its mirrored position, so 0x12345678 becomes 0x78563412. The signed
        // overloads reinterpret the bits unchanged, so negative values round-trip.
        return (value & 0xFFu) << 24 | (value & 0xFF00u) << 8 | (value & 0xFF0000u) >> 8 | (value & 0xFF000000u) >> 24;
    }

    public static short ReverseBytes(short value)
    {
        return (short)ReverseBytes((ushort)value);
    }

    [CLSCompliant(false)]
    public static ushort ReverseBytes(ushort value)
    {
        return (ushort)((value & 0xFF) << 8 | (value & 0xFF00) >> 8);
    }

    public static int SetOrClearBits(int value, int bits, bool set)
    {
        if (set)
        {
            return value | bits;
        }
        return value & ~bits;
    }

    public static bool HasBits(int value, int bits)
    {
        // True when any bit of the mask is set, not only when all of them are.
        return (value & bits) != 0;
    }

    public static int Xor(int left, int right)
    {
        return left ^ right;
    }

    public static int PopCount(int value)
    {
        // Sums adjacent bit pairs, then nibbles, bytes and halves, with each field holding its own
        // count. The mask after each shift strips sign-extended bits, so negative input works: -1
        // counts 32.
        value = (value & 0x55555555) + (value >> 1 & 0x55555555);
        value = (value & 0x33333333) + (value >> 2 & 0x33333333);
        value = (value & 0x0F0F0F0F) + (value >> 4 & 0x0F0F0F0F);
        value = (value & 0x00FF00FF) + (value >> 8 & 0x00FF00FF);
        value = (value & 0x0000FFFF) + (value >> 16 & 0x0000FFFF);
        return value;
    }

    public static int PopCount(long value)
    {
        value = (value & 0x5555555555555555L) + (value >> 1 & 0x5555555555555555L);
        value = (value & 0x3333333333333333L) + (value >> 2 & 0x3333333333333333L);
        value = (value & 0x0F0F0F0F0F0F0F0FL) + (value >> 4 & 0x0F0F0F0F0F0F0F0FL);
        value = (value & 0x00FF00FF00FF00FFL) + (value >> 8 & 0x00FF00FF00FF00FFL);
        value = (value & 0x0000FFFF0000FFFFL) + (value >> 16 & 0x0000FFFF0000FFFFL);
        value = (value & 0x00000000FFFFFFFFL) + (value >> 32 & 0x00000000FFFFFFFFL);
        // The total is at most 64, so the int cast loses nothing.
        return (int)value;
    }
}
