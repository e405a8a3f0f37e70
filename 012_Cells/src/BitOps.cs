/*
 * Bit helpers for 32-bit values: a leading-zero count that narrows by halves of the word, and left
 * and right rotations in signed and unsigned forms.
 */
using System;

internal abstract class BitOps
{
    public static int CountLeadingZeros(int value)
    {
        // Zero gives 32 and any negative value gives 0. For 0, ~0 is -1, the arithmetic shift
        // keeps it -1, and the mask leaves 32. For a negative value, ~value is below 2^31, so
        // after >> 26 it is at most 31 and & 32 clears it.
        if (value <= 0)
        {
            return ~value >> 26 & 32;
        }
        uint bits = ((uint)value);
        // Starting at 1 and subtracting the top bit at the end saves a last test. For example,
        // value 1 passes all four tests, so count reaches 31 and bits becomes 0x40000000; its top
        // bit is 0, which leaves 31.
        int count = 1;
        if (bits >> 16 == 0)
        {
            count += 16;
            bits <<= 16;
        }
        if (bits >> 24 == 0)
        {
            count += 8;
            bits <<= 8;
        }
        if (bits >> 28 == 0)
        {
            count += 4;
            bits <<= 4;
        }
        if (bits >> 30 == 0)
        {
            count += 2;
            bits <<= 2;
        }
        count -= (int)(bits >> 31);
        return count;
    }
    public static int RotateLeft(int value, int distance)
    {
        // C# masks int shift counts to five bits, so -distance acts as 32 - distance. For a
        // distance of 1 to 31 the two shifted parts hold disjoint bits, and XOR joins them as OR
        // would.
        return value << distance ^ (int)((uint)value >> -distance);
    }
    [System.CLSCompliant(false)]
    public static uint RotateLeftUnsigned(uint value, int distance)
    {
        return value << distance ^ value >> -distance;
    }
    public static int RotateRight(int value, int distance)
    {
        return (int)((uint)value >> distance ^ (uint)(value << -distance));
    }
    [System.CLSCompliant(false)]
    public static uint RotateRightUnsigned(uint value, int distance)
    {
        return value >> distance ^ value << -distance;
    }
}
