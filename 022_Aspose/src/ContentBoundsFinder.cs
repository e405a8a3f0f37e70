/*
 * Finds the topmost row and the leftmost column, in image coordinates, that hold any pixel whose
 * ARGB value differs from bufferSize, over one or more regions passed to SetRegion. Each call
 * merges its result into minY and minX by keeping the smaller value, and uses the bounds found so
 * far to skip or trim its work. Reset returns both bounds to -1.
 */
using System;

internal sealed class ContentBoundsFinder : RasterRegionProcessor
{
	private int minY = -1;

	private int minX = -1;

	/// <summary>Initializes a new instance of the <see cref="ContentBoundsFinder"/> class.</summary>
	/// <param name="image">Image to analyze.</param>
	/// <param name="bufferSize">Value of pixels that are not content.</param>
	internal ContentBoundsFinder(Aspose.PSD.RasterImage image, int bufferSize) : base(image, bufferSize)
	{
	}

	internal override bool HasBounds()
	{
		return minY != -1 && minX != -1;
	}

	internal int GetMinY()
	{
		return minY;
	}

	internal int GetMinX()
	{
		return minX;
	}

	/// <summary>Updates the top and left content bounds.</summary>
	/// <param name="region">Rectangle of image.</param>
	public override void SetRegion(Aspose.PSD.Rectangle region)
	{
		// Such a region lies right of and below the current bounds, so it can lower neither of
		// them.
		if (HasBounds() && region.X >= minX && region.Y >= minY)
		{
			return;
		}
		int column;
		int row;
		int[] pixels = rasterImage.LoadArgb32Pixels(region);
		int width = region.Width;
		int height = region.Height;
		int y = -1;
		int x = -1;
		int num = 0;
		if (HasBounds() && region.X >= minX && region.Bottom > minY)
		{
			// Keeps only the rows above minY: the height becomes minY minus region.Y.
			height -= region.Bottom - minY;
		}
		while (num < height)
		{
			for (int i = 0; i < width; i++)
			{
				if (pixels[i + num * width] != bufferSize)
				{
					y = num;
					x = i;
					break;
				}
			}
			if (y != -1 || x != -1)
			{
				break;
			}
			num++;
		}
		if ((x == -1 || y == -1) && y != x)
		{
			throw new ArithmeticException($"Unexpected pixels counting error. [y = {y}][x = {x}]");
		}
		height = region.Height;
		if (x != -1 && y < height - 1 && (!HasBounds() || region.X < minX))
		{
			int num2 = x + region.X;
			if (HasBounds() && num2 > minX)
			{
				// Limits the column search to the columns left of minX.
				x -= num2 - minX;
			}
			bool flag = false;
			for (column = 0; column < x; column++)
			{
				// Rows above y held no content, so only rows from y down can show a column left of
				// x.
				for (row = y; row < height; row++)
				{
					if (pixels[column + row * width] != bufferSize)
					{
						x = column;
						flag = true;
						break;
					}
				}
				if (flag)
				{
					break;
				}
			}
		}
		if (x >= 0 && y >= 0)
		{
			int num3 = y + region.Y;
			if (minY == -1 || minY > num3)
			{
				minY = num3;
			}
			int num4 = x + region.X;
			if (minX == -1 || minX > num4)
			{
				minX = num4;
			}
		}
	}

	internal override void Reset()
	{
		minY = -1;
		minX = -1;
	}
}
