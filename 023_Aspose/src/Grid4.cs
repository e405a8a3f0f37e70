/*
 * Maps a 0 to 15 index inside a 4x4 block to pixel coordinates row by row, flattens points to
 * array indices, and counts blocks rounding up, so size 9 needs 3.
 */
using System.Drawing;

static class Grid4
{
    public static Point BlockPoint(int blockX, int blockY, int index)
    {
        return new Point(blockX * 4 + index % 4, blockY * 4 + index / 4);
    }

    public static int PointToIndex(Point point, int width)
    {
        return point.Y * width + point.X;
    }

    public static int BlocksFor(int size)
    {
        return (size - 1) / 4 + 1;
    }
}
