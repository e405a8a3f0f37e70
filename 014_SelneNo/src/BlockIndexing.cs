/*
 * Maps 4x4 block coordinates to pixel points and row-major indices. GetBlockCount rounds up, so 9
 * gives 3 and 8 gives 2.
 */
using SelneNo;

internal static class BlockIndexing
{
    public static System.Drawing.Point GetPointFromBlock(int blockX, int blockY, int index)
    {
        var x = blockX * 4 + (index % 4);
        var y = blockY * 4 + (index / 4);
        return new System.Drawing.Point(x, y);
    }

    public static int GetIndexFromPoint(System.Drawing.Point point, int width)
    {
        var index = point.Y * width + point.X;
        return index;
    }

    public static int GetBlockCount(int v)
    {
        return ((v - 1) / 4) + 1;
    }
}
