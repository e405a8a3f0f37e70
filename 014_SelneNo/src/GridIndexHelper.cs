/// <summary>
/// Converts between 4×4 block positions and points: index 5 in block (2,1) is point (9,5), and
/// CountToBlocks rounds up, so 9 gives 3.
/// </summary>
internal static class GridIndexHelper {
    public static System.Drawing.Point IndexToPoint(int blockX, int blockY, int index) {
        return new System.Drawing.Point(blockX * 4 + index % 4, blockY * 4 + index / 4);
    }
    public static int PointToIndex(System.Drawing.Point point, int width) {
        return point.Y * width + point.X;
    }
    /// <summary>
    /// A count of 0 also yields 1, because -1 / 4 truncates to 0.
    /// </summary>
    public static int CountToBlocks(int count) {
        return (count - 1) / 4 + 1;
    }
}
