/*
 * Holds a one-bit-per-pixel bitmap sized from a point size and resolution, with pixels set
 * relative to an adjustable origin.
 */
using System;

internal sealed class GlyphBitmap
{
	private byte[,] bitmap;

	private int byteColumns;

	private int rows;

	private double resolution;

	private int pointSize;

	private double sizeInPixels;

	private int originX;

	private int originY;

	private int lineIndex;

	public GlyphBitmap(int pointSize, double resolution)
	{
		this.resolution = resolution;
		this.pointSize = pointSize;
		// A point is 1/72 inch, so 12 pt at 96 dpi gives 16 pixels: 2 byte columns of 8 bits and
		// 16 rows.
		sizeInPixels = resolution * pointSize / 72.0;
		byteColumns = (int)Math.Ceiling(sizeInPixels / 8.0);
		rows = (int)Math.Ceiling(sizeInPixels);
		bitmap = new byte[byteColumns, rows];
		originX = 0;
		originY = 0;
	}

	public byte[,] GetBitmap()
	{
		return bitmap;
	}

	public double GetResolution()
	{
		return resolution;
	}

	public double GetSizeInPixels()
	{
		return sizeInPixels;
	}

	public int GetPointSize()
	{
		return pointSize;
	}

	public int GetOriginX()
	{
		return originX;
	}

	public void SetOriginX(int value)
	{
		originX = value;
	}

	public int GetOriginY()
	{
		return originY;
	}

	public void SetOriginY(int value)
	{
		originY = value;
	}

	public int GetLineIndex()
	{
		return lineIndex;
	}

	public void SetLineIndex(int value)
	{
		lineIndex = value;
	}

	public void SetPixel(int x, int y)
	{
		// Pixels left of or above the origin are ignored. An offset x - originX of 13 gives column
		// 1 and bit 5, mask 0x20, and anything past the array is dropped.
		int bit = x - originX;
		int row = y - originY;
		if (bit >= 0 && row >= 0)
		{
			int column = 0;
			while (bit >= 8)
			{
				bit -= 8;
				column++;
			}
			try
			{
				if (column < byteColumns && row < rows)
				{
					GetBitmap()[column, row] |= (byte)(1 << bit);
				}
			}
			catch (IndexOutOfRangeException)
			{
			}
		}
	}
}
