/*
 * Bit tricks on 32-bit integers: isolating the highest or lowest set bit, counting leading zeros,
 * trailing zeros and set bits, and reversing, byte-swapping and rotating values. Several int
 * overloads cast to uint and reuse the uint version, so negative ints are handled as their bit
 * patterns.
 */
using System;

/// <summary>
/// Various bit manipulation helpers.
/// </summary>
internal static class BitOperations
{
    private static readonly byte[] mMultiplyDeBruijnBitPosition = new byte[]
    {
        31, 0, 27, 1, 28, 13, 23, 2, 29, 21, 19, 14, 24, 16, 3, 7,
        30, 26, 12, 22, 20, 18, 15, 6, 25, 11, 17, 5, 10, 4, 9, 8
    };

    public static int HighestSetBit(int value)
    {
        return (int)HighestSetBit((uint)value);
    }

    [CLSCompliant(false)]
    public static uint HighestSetBit(uint value)
    {
        // Each OR copies the top set bit into all lower positions, and subtracting the value
        // shifted right by one then leaves only that bit. Example: 6 (0110) smears to 7 (0111),
        // and 7 - 3 = 4.
        value |= value >> 1;
        value |= value >> 2;
        value |= value >> 4;
        value |= value >> 8;
        value |= value >> 16;
        return value - (value >> 1);
    }

    public static int LowestSetBit(int value)
    {
        return value & -value;
    }

    [CLSCompliant(false)]
    public static uint LowestSetBit(uint value)
    {
        return (uint)LowestSetBit((int)value);
    }

    public static int LeadingZeroCount(int value)
    {
        // Zero gives 32 and negatives give 0: ~0 is -1, whose arithmetic shift keeps bit 5 set,
        // while a negative value's complement shifts down to at most 31, with bit 5 clear.
        if (value <= 0)
            return (~value >> 26) & 32;

        uint input = (uint)value;

        // c starts at 1, and each test below halves the search by shifting the leading set bit
        // upward. For value 1 every test passes, c reaches 31, bit 31 stays clear, and 31 is
        // returned.
        int c = 1;

        if ((input >> 16) == 0)
        {
            c += 16;
            input <<= 16;
        }
        if ((input >> 24) == 0)
        {
            c += 8;
            input <<= 8;
        }
        if ((input >> 28) == 0)
        {
            c += 4;
            input <<= 4;
        }
        if ((input >> 30) == 0)
        {
            c += 2;
            input <<= 2;
        }

        c -= (int)(input >> 31);
        return c;
    }

    public static int TrailingZeroCount(int value)
    {
        byte index = mMultiplyDeBruijnBitPosition[(int)((uint)((value & -value) * 0x0EF96A62) >> 27)];
        // mask is -1 only for zero input, where the OR is 0 and subtracting 1 goes negative; zero
        // then reads table slot 0, which holds 31, and 31 - (-1) returns 32.
        int mask = (((value & 0xffff) | (int)((uint)value >> 16)) - 1) >> 31;
        return index - mask;
    }

    public static int PopCount(int value)
    {
        return PopCount((uint)value);
    }

    [CLSCompliant(false)]
    public static int PopCount(uint value)
    {
        value -= (value >> 1) & 0x55555555;
        value = (value & 0x33333333) + ((value >> 2) & 0x33333333);
        value = (value + (value >> 4)) & 0x0f0f0f0f;
        value += (value >> 8);
        value += (value >> 16);
        value &= 0x3f;
        return (int)value;
    }

    public static int ReverseBits(int value)
    {
        return (int)ReverseBits((uint)value);
    }

    [CLSCompliant(false)]
    public static uint ReverseBits(uint value)
    {
        value = BitPermutation.MaskedRotate(value, 0x55555555u, 1);
        value = BitPermutation.MaskedRotate(value, 0x33333333u, 2);
        value = BitPermutation.MaskedRotate(value, 0x0f0f0f0fu, 4);
        return ReverseBytes(value);
    }

    /// <summary>
    /// Reverses the order of bytes in the 32-bit unsigned integer. E.g. 0x0f1e2d3c => 0x3c2d1e0f.
    /// </summary>
    /// <param name="value">The value to reverse.</param>
    /// <returns>The reversed value.</returns>
    public static int ReverseBytes(int value)
    {
        return (int)ReverseBytes((uint)value);
    }

    [CLSCompliant(false)]
    public static uint ReverseBytes(uint value)
    {
        // Example 0x0f1e2d3c: 0x0f002d00 rotated left by 8 gives 0x002d000f, 0x001e003c rotated
        // left by 24 gives 0x3c001e00, and their OR is the result.
        return RotateLeft(value & 0xFF00FF00, 8) | RotateLeft(value & 0x00FF00FF, 24);
    }

    public static int RotateLeft(int value, int shift)
    {
        // C# uses only the low five bits of a 32-bit shift count, so -shift acts as 32 - shift;
        // the uint cast keeps the right shift from filling with sign bits.
        return (value << shift) | (int)((uint)value >> (-shift));
    }

    [CLSCompliant(false)]
    public static uint RotateLeft(uint value, int shift)
    {
        return (value << shift) | (value >> (-shift));
    }

    public static int RotateRight(int value, int shift)
    {
        return (int)((uint)value >> shift) | (value << (-shift));
    }

    [CLSCompliant(false)]
    public static uint RotateRight(uint value, int shift)
    {
        return (value >> shift) | (value << (-shift));
    }
}
