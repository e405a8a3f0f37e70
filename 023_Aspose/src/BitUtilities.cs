/*
 * Byte-order swapping, bit-flag helpers and branch-free population counts over 16-, 32- and 64-bit
 * integers. The signed swap methods reinterpret their bits as unsigned, swap, and cast back, so
 * negative inputs swap the same way as positive ones. The methods share no state.
 */
using System;

internal static class BitUtilities
{
    public static int SwapInt32(int value)
    {
        return (int)BitUtilities.SwapUInt32((uint)value);
    }

    [CLSCompliant(false)]
    public static uint SwapUInt32(uint value)
    {
        // Each masked byte moves to its mirrored position, so 0x11223344 becomes 0x44332211.
        return ((value & 255u) << 24) | ((value & 65280u) << 8) | ((value & 16711680u) >> 8) | ((value & 4278190080u) >> 24);
    }

    public static short SwapInt16(short value)
    {
        return (short)BitUtilities.SwapUInt16((ushort)value);
    }

    [CLSCompliant(false)]
    public static ushort SwapUInt16(ushort value)
    {
        return (ushort)(((value & 255u) << 8) | ((value & 65280u) >> 8));
    }

    /// <summary>
    /// A flag with several bits sets or clears all of them at once.
    /// </summary>
    public static int SetBits(int num, int flag, bool set)
    {
        if (set)
        {
            return num | flag;
        }
        return num & ~flag;
    }

    public static bool TestBits(int num, int flag)
    {
        return (num & flag) != 0;
    }

    public static int XorBits(int first, int second)
    {
        return first ^ second;
    }

    /// <summary>
    /// Sums bit counts in ever wider fields: pairs, then nibbles, bytes, halves and the whole word.
    /// For 11 (binary 1011), the first step gives 0110, meaning pair counts 1 and 2, and the second
    /// step adds them to 3. The right shifts are arithmetic, but every shifted term is masked, so
    /// negative inputs still count correctly.
    /// </summary>
    public static int CountBits32(int value)
    {
        value = (value & 1431655765) + ((value >> 1) & 1431655765);
        value = (value & 858993459) + ((value >> 2) & 858993459);
        value = (value & 252645135) + ((value >> 4) & 252645135);
        value = (value & 16711935) + ((value >> 8) & 16711935);
        return (value & 65535) + ((value >> 16) & 65535);
    }

    /// <summary>
    /// Same field-doubling sum as CountBits32, with one more step for the upper 32 bits, so -1
    /// returns 64.
    /// </summary>
    public static int CountBits64(long value)
    {
        value = (value & 6148914691236517205L) + ((value >> 1) & 6148914691236517205L);
        value = (value & 3689348814741910323L) + ((value >> 2) & 3689348814741910323L);
        value = (value & 1085102592571150095L) + ((value >> 4) & 1085102592571150095L);
        value = (value & 71777214294589695L) + ((value >> 8) & 71777214294589695L);
        value = (value & 281470681808895L) + ((value >> 16) & 281470681808895L);
        return (int)((value & 4294967295L) + ((value >> 32) & 4294967295L));
    }
}
