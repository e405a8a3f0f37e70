/// <summary>
/// Scales each of the three color channels of a packed ARGB value by the table entry for its alpha,
/// keeping alpha; fully opaque colors return unchanged.
/// </summary>
internal static class ColorTable
{
    private static uint[] inverseTable;
    public static uint[] GetInverseTable()
    {
        return inverseTable;
    }
    public static uint MultiplyShift(uint value, uint factor)
    {
        // 24-bit fixed-point multiply rounded to nearest: 255 × 0x800000 + 0x800000 = 2^31, which
        // shifts down to 128.
        return (value * factor + 0x800000) >> 24;
    }
    public static int ApplyTable(int color)
    {
        uint alpha = (uint)color >> 24;

        if (alpha == 0xff)
        {
            return color;
        }
        else
        {
            var inverse = inverseTable[alpha];
            return (int)((alpha << 24) |
                (MultiplyShift(inverse, (byte)(color >> 16)) << 16) |
                (MultiplyShift(inverse, (byte)(color >> 8)) << 8) |
                MultiplyShift(inverse, (byte)(color))
                );
        }
    }
}
