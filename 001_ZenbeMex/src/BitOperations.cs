/*
 * Provides 32-bit bit-manipulation helpers built only from shifts, masks, arithmetic and one
 * lookup table, with no loops. Most signed overloads cast to uint and call the unsigned version;
 * LowestOneBit works the other way round. This keeps each algorithm in one place. ReverseBits
 * builds on ReverseBytes, which builds on RotateLeft.
 */
using System;

internal static partial class BitOperations
{
    /// <summary>
    /// Indexed by the top five bits of the product in TrailingZeroCount, so these entries must stay
    /// in step with that multiplier.
    /// </summary>
    private static readonly byte[] TrailingZeroTable = new byte[] { 31, 0, 27, 1, 28, 13, 23, 2, 29, 21, 19, 14, 24, 16, 3, 7, 30, 26, 12, 22, 20, 18, 15, 6, 25, 11, 17, 5, 10, 4, 9, 8 };

    public static int HighestOneBit(int value)
    {
        return (int)BitOperations.HighestOneBit((uint)value);
    }

    [CLSCompliant(false)]
    public static uint HighestOneBit(uint value)
    {
        // These shifts copy the highest set bit into every lower position, and subtracting half
        // the smeared value leaves only that bit. Example: 22 (10110) smears to 31, and 31 - 15 =
        // 16; zero gives zero.
        value |= value >> 1;
        value |= value >> 2;
        value |= value >> 4;
        value |= value >> 8;
        value |= value >> 16;
        return value - (value >> 1);
    }

    public static int LowestOneBit(int value)
    {
        // Negation flips every bit above the lowest set one, so the AND keeps just that bit: 12 &
        // -12 = 4.
        return value & -value;
    }

    [CLSCompliant(false)]
    public static uint LowestOneBit(uint value)
    {
        return (uint)BitOperations.LowestOneBit((int)value);
    }

    public static int LeadingZeroCount(int value)
    {
        if (value <= 0)
        {
            // For zero, ~0 >> 26 stays -1 and keeps bit 5, giving 32. A negative value makes
            // ~value positive and below 32 after the shift, giving 0.
            return ~value >> 26 & 32;
        }
        uint bits = (uint)value;
        int count = 1;
        // Binary search: each test that finds the upper part empty adds its width and shifts up.
        // Example: 1 collects 1+16+8+4+2 = 31, and the final top bit is 0, so 31.
        if (bits >> 16 == 0U)
        {
            count += 16;
            bits <<= 16;
        }
        if (bits >> 24 == 0U)
        {
            count += 8;
            bits <<= 8;
        }
        if (bits >> 28 == 0U)
        {
            count += 4;
            bits <<= 4;
        }
        if (bits >> 30 == 0U)
        {
            count += 2;
            bits <<= 2;
        }
        count -= (int)(bits >> 31);
        return count;
    }

    public static int TrailingZeroCount(int value)
    {
        byte index = BitOperations.TrailingZeroTable[(int)((uint)((value & -value) * 251226722) >> 27)];
        // The OR of both halves lies in 0..65535, so minus one and the shift give -1 only for
        // zero, which adds one below; otherwise zeroAdjust is 0.
        int zeroAdjust = ((value & 65535) | (int)((uint)value >> 16)) - 1 >> 31;
        return (int)index - zeroAdjust;
    }

    public static int PopCount(int value)
    {
        return BitOperations.PopCount((uint)value);
    }

    [CLSCompliant(false)]
    public static int PopCount(uint value)
    {
        value -= (value >> 1 & 1431655765U);
        value = ((value & 858993459U) + (value >> 2 & 858993459U));
        value = (value + (value >> 4) & 252645135U);
        value += value >> 8;
        value += value >> 16;
        // The count is at most 32 and fits in six bits; higher bits hold leftover partial sums.
        value &= 63U;
        return (int)value;
    }

    public static int ReverseBitsSigned(int value)
    {
        return (int)BitOperations.ReverseBits((uint)value);
    }

    [CLSCompliant(false)]
    public static uint ReverseBits(uint value)
    {
        value = BitHelper3.SwapBitGroups(value, 1431655765U, 1);
        value = BitHelper3.SwapBitGroups(value, 858993459U, 2);
        value = BitHelper3.SwapBitGroups(value, 252645135U, 4);
        return BitOperations.ReverseBytes(value);
    }

    public static int ReverseBytesSigned(int value)
    {
        return (int)BitOperations.ReverseBytes((uint)value);
    }

    [CLSCompliant(false)]
    public static uint ReverseBytes(uint value)
    {
        // Alternate bytes rotate by 8 and 24, swapping mirrored positions: 0x11223344 becomes
        // 0x44332211.
        return BitOperations.RotateLeft(value & 4278255360U, 8) | BitOperations.RotateLeft(value & 16711935U, 24);
    }

    public static int RotateLeft(int value, int count)
    {
        // C# masks 32-bit shift counts to five bits, so -count acts as 32 - count. The unsigned
        // cast stops sign bits filling in.
        return value << count | (int)((uint)value >> -count);
    }

    [CLSCompliant(false)]
    public static uint RotateLeft(uint value, int count)
    {
        return value << count | value >> -count;
    }

    public static int RotateRight(int value, int count)
    {
        return (int)((uint)value >> count) | value << -count;
    }

    [CLSCompliant(false)]
    public static uint RotateRight(uint value, int count)
    {
        return value >> count | value << -count;
    }
}
