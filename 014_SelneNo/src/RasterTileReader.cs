/*
 * Keeps one horizontal band of ARGB pixels from an image loaded in memory, and converts a row
 * number into the offset of that row's first pixel in the band. When a row falls outside the
 * loaded band, a new band is loaded starting at that row. The band's size is limited by a byte
 * budget, and the number of rows is halved whenever the load runs out of memory.
 */
using SelneNo;
using System;

internal sealed class RasterTileReader
{
	private readonly RasterImage image;

	private readonly int rowByteCount;

	private int maxBufferSize;

	private Rectangle loadedArea;

	private int[] pixels;

	public int[] PixelBuffer()
	{
		return this.pixels;
	}

	private void SetPixelBuffer(int[] value)
	{
		this.pixels = value;
	}

	public RasterTileReader(RasterImage image, int bufferSize)
	{
		this.image = image;
		// A bufferSize of 0 means 67108864. The budget is never less than one row and never more
		// than 67108864 bytes. For example, with width 1000 the row takes 4000 bytes, so a
		// bufferSize of 1000 becomes 4000.
		if (bufferSize == 0)
		{
			bufferSize = 67108864;
		}
		this.rowByteCount = this.image.Width * 4;
		int size = Math.Max(this.rowByteCount, bufferSize);
		this.maxBufferSize = Math.Min(size, 67108864);
	}

	public long GetRowOffset(int row)
	{
		if (this.PixelBuffer() == null || row >= this.loadedArea.Bottom || row < this.loadedArea.Y)
		{
			// The number of rows is the budget divided by the row size, at least 1, and no more
			// than the rows left. For example, 67108864 / 4000 gives 16777 rows.
			int rowCount = this.maxBufferSize / this.rowByteCount;
			if (rowCount == 0)
			{
				rowCount = 1;
			}
			if (row + rowCount > this.image.Height)
			{
				rowCount = this.image.Height - row;
			}
			bool loaded = false;
			while (!loaded)
			{
				try
				{
					this.loadedArea = new Rectangle(0, row, this.image.Width, rowCount);
					SetPixelBuffer(image.LoadArgb32Pixels(loadedArea));
					// An array larger than ArrayCopier's allocation limit is treated as out of
					// memory, so it goes through the same halving path.
					if (ArrayCopier.GetMaxAllocationSize() != 0 && PixelBuffer().Length * 4 > ArrayCopier.GetMaxAllocationSize())
					{
						throw new OutOfMemoryException();
					}
					loaded = true;
				}
				catch (OutOfMemoryException)
				{
					// rowCount is halved, for example from 16777 to 8388 and so on. The exception
					// is rethrown once a single row still fails.
					if (rowCount <= 1)
					{
						throw;
					}
					rowCount /= 2;
				}
			}
		}
		// For example, with the band loaded from row 100, row 103 and width 1000 give offset 3000.
		// The long arithmetic avoids int overflow.
		return (long)(row - this.loadedArea.Y) * (long)this.image.Width;
	}
}
