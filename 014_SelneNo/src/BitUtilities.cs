using System;

/// <summary>
/// Class containing methods for performing byte swaps.
/// </summary>
internal static class BitUtilities
{
    public static int ReverseInt32Bytes(int v)
    {
        return (int)ReverseUInt32Bytes((uint)v);
    }

    [CLSCompliant(false)]
    public static uint ReverseUInt32Bytes(uint v)
    {
        // Swaps byte order: 0x11223344 becomes 0x44332211.
        return ((v & 0x000000ff) << 24) |
               ((v & 0x0000ff00) << 8) |
               ((v & 0x00ff0000) >> 8) |
               ((v & 0xff000000) >> 24);
    }

    public static short ReverseInt16Bytes(short value)
    {
        return (short)ReverseUInt16Bytes((ushort)value);
    }

    [CLSCompliant(false)]
    public static ushort ReverseUInt16Bytes(ushort v)
    {
        return (ushort)(((v & 0x00ff) << 8) | ((v & 0xff00) >> 8));
    }

    // ====================================================================================================================
    // Bit fields
    // ====================================================================================================================
    public static int SetBits(int uiValue, int uiEntry, bool enable)
    {
        // uiEntry is a mask; all of its bits are set or cleared together.
        return enable ? uiValue | uiEntry : uiValue & ~uiEntry;
    }

    public static bool Intersects(int uiValue, int uiEntry)
    {
        return (uiValue & uiEntry) != 0;
    }

    public static int XorBits(int a, int b)
    {
        return a ^ b;
    }

    /// <summary>
    /// Returns the number of ones in a 32-bit value.
    /// </summary>
    /// <example>
    /// <code>
    /// int a = CountOnesInt32(7);               //< a gets 3
    /// int c = CountOnesInt32(0x01030703);      //< c gets 10
    /// </code>
    /// </example>
    public static int CountOnesInt32(int n)
    {
        // Adds neighbouring bits in parallel, then 2-, 4-, 8- and 16-bit groups; 7 gives 3. Right
        // shift is arithmetic, but masking every step keeps the sign bit from leaking, so -1 gives
        // 32.
        n = (n & 0x55555555) + ((n >> 1) & 0x55555555);
        n = (n & 0x33333333) + ((n >> 2) & 0x33333333);
        n = (n & 0x0F0F0F0F) + ((n >> 4) & 0x0F0F0F0F);
        n = (n & 0x00FF00FF) + ((n >> 8) & 0x00FF00FF);
        n = (n & 0x0000FFFF) + ((n >> 16) & 0x0000FFFF);
        return n;
    }

    /// <summary>
    /// Returns the number of ones in a 64-bit value.
    /// </summary>
    /// <example>
    /// <code>
    /// long a = 1;
    /// int c = CountOnesInt64(a);             //< c gets 1
    /// </code>
    /// </example>
    public static int CountOnesInt64(long v)
    {
        v = (v & 0x5555555555555555) + ((v >> 1) & 0x5555555555555555);
        v = (v & 0x3333333333333333) + ((v >> 2) & 0x3333333333333333);
        v = (v & 0x0F0F0F0F0F0F0F0F) + ((v >> 4) & 0x0F0F0F0F0F0F0F0F);
        v = (v & 0x00FF00FF00FF00FF) + ((v >> 8) & 0x00FF00FF00FF00FF);
        v = (v & 0x0000FFFF0000FFFF) + ((v >> 16) & 0x0000FFFF0000FFFF);
        // The last step adds both 32-bit halves, so the result fits in an int with a maximum of
        // 64.
        v = (v & 0x00000000FFFFFFFF) + ((v >> 32) & 0x00000000FFFFFFFF);
        return (int)v;
    }
}
