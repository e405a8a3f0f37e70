/*
 * Takes pixels at 64 bits each, converts them one row at a time into a pooled byte buffer through
 * the abstract ConvertRow, and passes each row to the raw data loader. The 32-bit row conversion
 * is not supported and throws.
 */
using SelneNo;
using System;
using System.Threading;

internal abstract class PartialPixelLoader4 : PngRowLoader, IPartialArgb32PixelLoader, IPartialArgb64PixelLoader
{
	protected PartialPixelLoader4(IPartialRawDataLoader rawDataLoader)
		: base(rawDataLoader)
	{
	}

	public abstract void ConvertRow(long[] pixels, int pixelOffset, byte[] buffer, int bufferOffset, int count);

	public void Process64(Rectangle area, long[] pixels, Point start, Point end)
	{
		// The lock on extendedLoader serializes calls that share that object, and the finally
		// block releases it.
		Monitor.Enter(extendedLoader);
		// The buffer starts as null, so the finally block skips returning it to the pool if the
		// pool request itself throws.
		byte[] buffer = null;
		try
		{
			// The buffer is sized for one row of area.Width pixels and is reused for every row.
			int width = GetRowByteCount(area.Width);
			buffer = bufferPool.aego(width);
			Rectangle row = area;
			row.Height = 1;
			int y = 0;
			while (y < area.Height)
			{
				// The pixels are read row-major with area.Width per row. For a width of 4, row 2
				// starts at index 8.
				ConvertRow(pixels, y * area.Width, buffer, 0, area.Width);
				rawLoader.Process(row, buffer, row.Location, row.GetEndPoint());
				row.Y++;
				y++;
			}
		}
		finally
		{
			// The pooled buffer is returned here, also when a row throws.
			if (buffer != null)
				bufferPool.aegr(buffer);
			Monitor.Exit(extendedLoader);
		}
	}

	protected override byte[] ConvertRow(int[] pixels)
	{
		throw new NotSupportedException();
	}

	protected abstract byte[] PackRow(long[] pixels);
}
