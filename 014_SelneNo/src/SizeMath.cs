/// <summary>
/// Integer ceiling division, rounding up to a multiple, and tile counts for a grid.
/// </summary>
internal static class SizeMath {
    public static int CeilDivide(long value, long divisor) {
        // Adding divisor minus 1 before truncating rounds up for positive inputs: 10 and 4 give 13
        // / 4 = 3.
        return (int)((value + divisor - 1) / divisor);
    }
    
    public static int CeilDivideWide(long value, long divisor) {
        return (int)((value + divisor - 1) / divisor);
    }
    
    public static int RoundUpToMultiple(long value, long multiple) {
        long count = CeilDivide(value, multiple);
        return (int)(count * multiple);
    }
    
    public static int RoundUpToMultipleWide(long value, long multiple) {
        long count = CeilDivideWide(value, multiple);
        return (int)(count * multiple);
    }
    
    public static int TileCount(long width, long height, long tileWidth, long tileHeight) {
        int columns = CeilDivide(width, tileWidth);
        // For example, 100 by 50 with 32 by 32 tiles gives 4 columns times 2 rows, 8 tiles.
        return columns * CeilDivideWide(height, tileHeight);
    }
}
