/// <summary>
/// Ceiling division and rounding up to a multiple, computed as (value + divisor - 1) / divisor and
/// cast to int: 10 by 4 gives 3, and rounding 10 up to a multiple of 4 gives 12. TileCount
/// multiplies the column count by the row count.
/// </summary>
internal static class AlignmentMath
{
    public static int CeilDivide(long value, long divisor)
    {
        return (int)((value + divisor - 1) / divisor);
    }

    public static int CeilDivideUnsigned(long value, long divisor)
    {
        return (int)((value + divisor - 1) / divisor);
    }

    public static int RoundUpToMultiple(long value, long multiple)
    {
        return (int)(CeilDivide(value, multiple) * multiple);
    }

    public static int RoundUpToMultipleOfCeil(long value, long multiple)
    {
        return (int)(CeilDivideUnsigned(value, multiple) * multiple);
    }

    public static int TileCount(long width, long height, long tileWidth, long tileHeight)
    {
        return CeilDivide(width, tileWidth) * CeilDivideUnsigned(height, tileHeight);
    }
}
