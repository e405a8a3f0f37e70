using System;

/// <summary>
/// A utility class for bitwise operations.
/// </summary>
internal static class BitOperations
{
    #region Public Methods and Operators

    /// <summary>
    /// Swaps a 32-bit signed integer from little-endian to big-endian or vice versa.
    /// </summary>
    /// <param name="x">The value to swap.</param>
    /// <returns>The <see cref="int"/>.</returns>
    public static int SwapInt(int x)
    {
        return (int)SwapUInt((uint)x);
    }

    /// <summary>
    /// Swaps a 32-bit unsigned integer from little-endian to big-endian or vice versa.
    /// </summary>
    /// <param name="x">The value to swap.</param>
    /// <returns>The <see cref="uint"/>.</returns>
    [CLSCompliantAttribute(false)]
    public static uint SwapUInt(uint x)
    {
        return ((x & 0x000000FF) << 24) | ((x & 0x0000FF00) << 8)
               | ((x & 0x00FF0000) >> 8) | ((x & 0xFF000000) >> 24);
    }

    /// <summary>
    /// Swaps a 16-bit signed integer from little-endian to big-endian or vice versa.
    /// </summary>
    /// <param name="x">The value to swap.</param>
    public static short SwapShort(short x)
    {
        return (short)SwapUShort((ushort)x);
    }

    /// <summary>
    /// Swaps a 16-bit unsigned integer from little-endian to big-endian or vice versa.
    /// </summary>
    /// <param name="x">The value to swap.</param>
    [CLSCompliantAttribute(false)]
    public static ushort SwapUShort(ushort x)
    {
        return (ushort)(((x & 0x00ff) << 8) | ((x & 0xff00) >> 8));
    }

    /// <summary>
    /// Sets or clears the bits of <paramref name="y"/> in <paramref name="x"/>.
    /// </summary>
    /// <param name="x">The x value.</param> 
    /// <param name="y">The y value.</param>
    /// <param name="setBits">Whether to set or clear the specified bits in <paramref name="x"/>.</param>
    /// <returns>
    /// The resulting value.
    /// </returns>
    public static int MergeBits(int x, int y, bool setBits)
    {
        if (setBits)
        {
            return x | y;
        }

        return x & ~y;
    }

    /// <summary>
    /// Checks if a bit is set in a given integer.
    /// </summary>
    /// <param name="v">The integer to inspect.</param>
    /// <param name="bit">The bit.</param>
    /// <returns>
    /// <see langword="true"/> if the bits is set; otherwise, <see langword="false"/>.
    /// </returns>
    public static bool AnyBitSet(int v, int bit)
    {
        return (v & bit) != 0;
    }

    public static int XorBits(int a, int b)
    {
        a ^= b;
        return (a);
    }

    /// <summary>
    /// Counts the number of bits set to 1 in a given integer.
    /// </summary>
    /// <param name="n">The integer to inspect.</param>
    /// <returns>
    /// The bit count.
    /// </returns>
    public static int CountSetBitsInt(int n)
    {
        n = (n & 0x55555555) + (n >> 1 & 0x55555555);
        n = (n & 0x33333333) + (n >> 2 & 0x33333333);
        n = (n & 0x0F0F0F0F) + (n >> 4 & 0x0F0F0F0F);
        n = (n & 0x00FF00FF) + (n >> 8 & 0x00FF00FF);
        n = (n & 0x0000FFFF) + (n >> 16 & 0x0000FFFF);
        return n;
    }

    public static int CountSetBitsLong(long a)
    {
        unchecked
        {
            a = (a & 0x5555555555555555) + (a >> 1 & 0x5555555555555555);
            a = (a & 0x3333333333333333) + (a >> 2 & 0x3333333333333333);
            a = (a & 0x0F0F0F0F0F0F0F0F) + (a >> 4 & 0x0F0F0F0F0F0F0F0F);
            a = (a & 0x00FF00FF00FF00FF) + (a >> 8 & 0x00FF00FF00FF00FF);
            a = (a & 0x0000FFFF0000FFFF) + (a >> 16 & 0x0000FFFF0000FFFF);
            a = (a & 0x00000000FFFFFFFF) + (a >> 32 & 0x00000000FFFFFFFF);
            return (int)a;
        }
    }
    #endregion
}
