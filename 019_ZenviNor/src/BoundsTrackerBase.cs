/*
 * Tracks the lowest row and the rightmost column, in canvas coordinates, of pixels whose value
 * differs from slotIndex, and raises both over successive SetBounds calls. Each call reads the
 * area's pixels through context and only ever increases the stored maxima. Flush sets both back to
 * -1, and CanFinish then reports false until a differing pixel is found again.
 */
using System;
using ZenviNor;

internal sealed class BoundsTrackerBase : TileWriterBase
{
	private int maxY = -1;

	private int maxX = -1;

	internal BoundsTrackerBase(RasterCanvas canvas, int slot)
		: base(canvas, slot)
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override bool CanFinish()
	{
		if (maxY != -1)
		{
			return maxX != -1;
		}
		return false;
	}

	internal int GetMaxY()
	{
		return maxY;
	}

	internal int GetMaxX()
	{
		return maxX;
	}

	public override void SetBounds(Rectangle bounds)
	{
		// An area lying wholly inside the known extent cannot raise either maximum, so its pixels
		// are never read.
		if (CanFinish() && bounds.Right <= maxX && bounds.Bottom <= maxY)
		{
			return;
		}
		int[] pixels = context.ReadPixels(bounds);
		int lastColumn = bounds.Width - 1;
		int firstRow = 0;
		int foundRow = -1;
		int foundColumn = -1;
		int row = bounds.Height - 1;
		int width = bounds.Width;
		if (!CanFinish() || bounds.Bottom > maxY || bounds.Right > maxX)
		{
			// Rows above the known bottom cannot raise it, so the scan starts from that row
			// unless the area reaches right of the known right edge.
			if (CanFinish() && bounds.Right <= maxX && bounds.Top < maxY)
			{
				firstRow += maxY - bounds.Top;
			}
			// Rows are walked bottom-up and each row right-to-left, so the first hit gives the
			// lowest differing row and the rightmost hit within that row.
			while (row >= firstRow)
			{
				for (int column = lastColumn; column >= 0; column--)
				{
					if (pixels[column + row * width] != slotIndex)
					{
						foundRow = row;
						foundColumn = column;
						break;
					}
				}
				if (foundRow != -1 || foundColumn != -1)
				{
					break;
				}
				row--;
			}
		}
		if (foundColumn == -1 || foundRow == -1)
		{
			if (foundRow != foundColumn)
			{
				throw new ArithmeticException(ResourceStrings2.GetString(-923677776));
			}
		}
		else if (foundRow > 0 && (!CanFinish() || maxX < bounds.Right))
		{
			// Rows above the hit may hold pixels further right, so they are searched as well.
			// Columns left of the known right edge are skipped: with X=0, maxX=40 and a hit at
			// column 30, foundColumn becomes 40 and only columns past 40 are searched.
			int columnX = foundColumn + bounds.X;
			if (CanFinish() && columnX < maxX)
			{
				foundColumn += maxX - columnX;
			}
			bool found = false;
			for (int column = lastColumn; column > foundColumn; column--)
			{
				for (int scanRow = foundRow; scanRow >= 0; scanRow--)
				{
					if (pixels[column + scanRow * width] != slotIndex)
					{
						foundColumn = column;
						found = true;
						break;
					}
				}
				if (found)
				{
					break;
				}
			}
		}
		if (foundColumn < 0 || foundRow < 0)
		{
			return;
		}
		int bottom = foundRow + bounds.Y;
		if (maxY == -1 || maxY < bottom)
		{
			maxY = bottom;
		}
		int right = foundColumn + bounds.X;
		if (maxX == -1 || maxX < right)
		{
			maxX = right;
		}
	}

	internal override void Flush()
	{
		maxY = -1;
		maxX = -1;
	}
}
