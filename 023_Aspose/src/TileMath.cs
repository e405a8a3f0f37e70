internal static partial class TileMath
{
    /// <summary>
    /// Ceiling division for positive divisors: 10 and 4 give (10 + 3) / 4 = 3; a zero divisor
    /// throws DivideByZeroException.
    /// </summary>
    public static int DivideRoundUp(long value, long divisor)
    {
        return (int)((value + divisor - 1) / divisor);
    }

    public static int CountBlocks(long value, long divisor)
    {
        return (int)((value + divisor - 1) / divisor);
    }

    /// <summary>
    /// Rounds up to the next multiple: 10 and 4 give 12.
    /// </summary>
    public static int RoundUpToMultiple(long value, long divisor)
    {
        return (int)(TileMath.DivideRoundUp(value, divisor) * divisor);
    }

    public static int AlignUp(long value, long divisor)
    {
        return (int)(TileMath.CountBlocks(value, divisor) * divisor);
    }

    /// <summary>
    /// Tiles covering an area: 10×10 with 4×4 tiles gives 3 * 3 = 9.
    /// </summary>
    public static int CountTiles2D(long width, long height, long tileWidth, long tileHeight)
    {
        return TileMath.DivideRoundUp(width, tileWidth) * TileMath.CountBlocks(height, tileHeight);
    }
}
