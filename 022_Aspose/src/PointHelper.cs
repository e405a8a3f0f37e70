/*
 * Maps a 4×4 block and a row-major index within it to a pixel, e.g. block (2,1), index 6 gives
 * (10,5).
 */
using System.Drawing;
internal static class PointHelper
{
    public static Point ToPoint(int blockX, int blockY, int index)
    {
        return new Point(blockX * 4 + index % 4, blockY * 4 + index / 4);
    }

    public static int ToIndex(Point point, int stride)
    {
        return point.Y * stride + point.X;
    }

    public static int GetBlockCount(int length)
    {
        // Rounds up, e.g. length 5 gives 2 blocks.
        return (length - 1) / 4 + 1;
    }
}
