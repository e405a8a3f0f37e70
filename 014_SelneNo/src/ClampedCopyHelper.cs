/*
 * Copies a width by height window at (left, top) of a byte grid into a destination. Any part of
 * the window outside the source is filled by repeating the nearest edge row or column.
 * sourceOffset must address the window's top-left position and moves along with the clamping. Rows
 * are copied first, then a second pass fills the left and right borders of each destination row.
 */
using System.Collections.Generic;

internal static class ClampedCopyHelper
{
	public static void CopyClampedRegion(byte[] destination, int sourceOffset, IList<byte> source, int destinationStride, int sourceStride, int width, int height, int left, int top, int sourceWidth, int sourceHeight)
	{
		int num = 0;
		// A window wholly below or above the source is moved so that it overlaps the last or first
		// row by exactly one row, and sourceOffset shifts by the same rows; columns are handled
		// the same way below.
		if (top >= sourceHeight)
		{
			sourceOffset += (sourceHeight - 1 - top) * sourceStride;
			top = sourceHeight - 1;
		}
		else if (top <= 0 - height)
		{
			sourceOffset += (1 - height - top) * sourceStride;
			top = 1 - height;
		}
		if (left >= sourceWidth)
		{
			sourceOffset += sourceWidth - 1 - left;
			left = sourceWidth - 1;
		}
		else if (left <= 0 - width)
		{
			sourceOffset += 1 - width - left;
			left = 1 - width;
		}
		// Example: top -2, height 4 and sourceHeight 10 give topBorder 2 and rowEnd 4. Source row
		// 0 is copied into destination rows 0 and 1, then source rows 0 and 1 into destination
		// rows 2 and 3.
		int topBorder = MathUtil.Max(0, 0 - top);
		int leftBorder = MathUtil.Max(0, 0 - left);
		int rowEnd = MathUtil.Min(height, sourceHeight - top);
		int columnEnd = MathUtil.Min(width, sourceWidth - left);
		int copyWidth = columnEnd - leftBorder;
		sourceOffset += topBorder * sourceStride + leftBorder;
		num += leftBorder;
		int i;
		for (i = 0; i < topBorder; i++)
		{
			ArrayUtils.CopyElements(source, sourceOffset, destination, num, copyWidth);
			num += destinationStride;
		}
		for (; i < rowEnd; i++)
		{
			ArrayUtils.CopyElements(source, sourceOffset, destination, num, copyWidth);
			sourceOffset += sourceStride;
			num += destinationStride;
		}
		// Steps back to the last copied row so that the rows past the source bottom repeat it.
		sourceOffset -= sourceStride;
		for (; i < height; i++)
		{
			ArrayUtils.CopyElements(source, sourceOffset, destination, num, copyWidth);
			num += destinationStride;
		}
		// Rewinds to column 0 of the first destination row; height then counts down as the row
		// counter.
		num -= height * destinationStride + leftBorder;
		while (height-- != 0)
		{
			byte[] array = destination;
			int j = 0;
			for (; j < leftBorder; j++)
			{
				array[num + j] = array[num + leftBorder];
			}
			for (j = columnEnd; j < width; j++)
			{
				array[num + j] = array[num + columnEnd - 1];
			}
			num += destinationStride;
		}
	}

	public static void ResetBuffer(IList<byte> buffer, int offset, int count, int value)
	{
	}
}
