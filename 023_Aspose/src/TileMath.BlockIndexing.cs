/*
 * Converts 4x4 block coordinates to pixel positions and counts how many 4-pixel blocks cover a
 * size.
 */
using System.Drawing;

internal static partial class TileMath
{
	public static Point ToPoint(int column, int row, int index)
	{
		// The index runs row-major inside the block: block (2,1) with index 6 gives (8+2, 4+1) =
		// (10,5).
		return new Point(column * 4 + index % 4, row * 4 + index / 4);
	}

	public static int ToLinearIndex(Point point, int width)
	{
		return point.Y * width + point.X;
	}

	public static int CountBlocks(int size)
	{
		// Rounds up: size 9 gives 8/4+1 = 3 blocks, and size 0 gives 1 because -1/4 truncates to
		// 0.
		return (size - 1) / 4 + 1;
	}
}
