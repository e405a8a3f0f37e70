/// <summary>
/// Class that contains methods
/// for efficient work with Morton order codes.
/// This class cannot be inherited.
/// </summary>
internal static class IndexMath
{
    /// <summary>
    /// Decomposes the specified code to the <see cref="BytePair3" />
    /// </summary>
    /// <param name="code">The code.</param>
    /// <returns> </returns>
    public static BytePair3 GetTableEntry(int code)
    {
        // The code must be a valid index into the lookup table; the callers below pass only codes
        // under 512.
        byte[] bytes = ConstantTables.ByteJaggedTable[code];
        return new BytePair3(bytes[0], bytes[1]);
    }

    /// <summary>
    /// Decomposes the specified Z code.
    /// </summary>
    /// <param name="code">The code to decompose.</param>
    /// <param name="x">X coord.</param>
    /// <param name="y">Y coord.</param>
    /// <param name="z">Z coord.</param>
    public static void GetIndexAndLevels(int code, out int x, out int y, out int z)
    {
        // Codes under 512 come from tables; larger codes are computed arithmetically.
        if (code < 512)
        {
            BytePair3 xy = GetTableEntry(code);
            x = xy.First;
            y = xy.Second;
            z = ConstantTables.ByteTableB[code];
            return;
        }

        DecodeIndexWithRemainder(code, out x, out y, out z);
    }

    /// <summary>
    /// Decomposes the specified morton code.
    /// </summary>
    /// <param name="code">The code to decompose.</param>
    /// <param name="x">The X coord.</param>
    /// <param name="y">The Y coord.</param>
    public static void GetIndexAndLevel(int code, out int x, out int y)
    {
        if (code < 512)
        {
            BytePair3 xy = GetTableEntry(code);
            x = xy.First;
            y = xy.Second;
            return;
        }
        DecodeIndex(code, out x, out y);
    }

    /// <summary>
    /// The code is decremented first, and the bit just below the top set bit chooses between the
    /// two x values of a level. For example z = 600 gives 599, level 9, bit 8 = 0, y = 8 and x =
    /// 18.
    /// </summary>
    public static void DecodeIndex(int z, out int x, out int y)
    {
        z = z - 1;
        int level = MathUtil3.Log2Floor(z);
        int bk = (z >> (level - 1)) & 1;
        y = level - 1;
        x = (2 * level) + bk;
    }

    public static void DecodeIndexWithRemainder(int z, out int x, out int y, out int s)
    {
        z = z - 1;
        int level = MathUtil3.Log2Floor(z);
        int bk = (z >> (level - 1)) & 1;
        y = level - 1;
        // s keeps the low y bits of the decremented code.
        s = z & ((1 << y) - 1);
        x = (2 * level) + bk;
    }

    /// <summary>
    /// Adds the packed channels.
    /// </summary>
    /// <param name="a">A.</param>
    /// <param name="b">The b.</param>
    /// <returns></returns>
    public static int AddPackedChannels(int a, int b)
    {
        // Subtracts packed bytes lane by lane. Adding 0xFF, or 0xFF00, to every lane first keeps
        // the borrows from crossing into the next lane, and the masks then keep alternate lanes.
        ulong low = 16711935UL + (uint)(a & 0xFF00FF00) - (uint)(b & 0xFF00FF00);
        ulong high = 4278255360U + (uint)(a & 0x00FF00FF) - (uint)(b & 0x00FF00FF);
        return (int)((low & 0xFF00FF00UL) | (high & 0x00FF00FFUL));
    }

    /// <summary>
    /// Ceiling of value / 2^shift; for example value 10 and shift 2 give 3. This assumes value is
    /// non-negative and that no overflow occurs.
    /// </summary>
    public static int CeilDivideByPowerOfTwo(int value, int shift)
    {
        return (value + (1 << shift) - 1) >> shift;
    }
}
