/// <summary>
/// Transfers 64-bit ARGB pixel rows between a pixel buffer and pixel arrays.
/// </summary>
internal sealed class Argb64RowLoader : ChunkedRasterLoader<long>
{
	/// <summary>
	/// Gets the 64-bit pixel buffer.
	/// </summary>
	private PixelBuffer64 GetBuffer64()
	{ return (PixelBuffer64)(object)PixelData; }

	/// <summary>
	/// Transfers pixel values of the specified area.
	/// </summary>
	/// <param name="area">The area bounds.</param>
	/// <param name="pixels">The pixels array.</param>
	public override void LoadPixelRows(SelneNo.Rectangle area, long[] pixels)
	{
		if (pixels == null) throw new System.ArgumentNullException(StringDecoder.DecodeString(312990291));
		// Clipping to the buffer comes first, so the size check and every offset below use the
		// clipped area.
		area = SelneNo.Image.GetFittingRectangle(area, PixelData.GetWidth(), PixelData.GetHeight());
		// The array must hold the clipped area packed row after row, width times height values.
		if (pixels.Length < area.Width * area.Height)
			throw new SelneNo.CoreExceptions.ImageException(string.Format(StringDecoder.DecodeString(312937126), area.Width * area.Height, pixels.Length));
		var left = area.Left; var right = area.Right;
		var top = area.Top; var height = area.Height;
		var areaWidth = area.Width;
		// Whole-width areas are contiguous in the buffer, so one copy suffices; with buffer width
		// 100 and top 3 it starts at element 300.
		if ((left == 0) && (right == PixelData.GetWidth()))
		{
			// Are bitmap data and pixels array assigned?
			if (GetBuffer64().Colors != null)
			{
				var totalPixels = (long)areaWidth * height;
				var startPixel = (long)top * areaWidth;
				ArrayUtils.CopyElements<long>(pixels, 0, GetBuffer64().Colors, startPixel, totalPixels);
			}
			else
			{
				// Without an in-memory color array the data goes through block writing, sized in
				// bytes.
				int chunkSize = areaWidth * height * ElementSize;
				WriteBlock(pixels, chunkSize, top, areaWidth);
			}
		}
		else
		{
			if (GetBuffer64().Colors != null)
			{
				// The buffer offset steps by the buffer width and the array offset by the area
				// width: buffer width 100, left 10, top 2, width 5 copies array offsets 0, 5, ...
				// to 210, 310, ...
				var sourceIndex = (long)top * PixelData.GetWidth() + left;
				for (int row = 0; row < height; row++)
				{
					ArrayUtils.CopyElements<long>(pixels, (long)row * areaWidth, GetBuffer64().Colors, sourceIndex, areaWidth);
					sourceIndex += PixelData.GetWidth();
				}
			}
			else
			{
				WriteRows(pixels, left, top, areaWidth, height);
			}
		}
		// Each completed transfer bumps the buffer's access count.
		GetBuffer64().IncrementAccessCount();
	}

	/// <summary>
	/// Copies buffer into array, the reverse of LoadPixelRows, with the same row layout but without
	/// clipping the area.
	/// </summary>
	protected override ChunkedRasterLoader<long>.LoadOperation CreateLoadOperation(SelneNo.IPartialArgb32PixelLoader loader, SelneNo.Rectangle area, System.Collections.IEnumerable pixelsSource)
	{
		ChunkedRasterLoader<long>.LoadOperation result = null;
		var x = area.Left;
		var y = area.Top;
		var height = area.Height;
		var width = area.Width;

		if (x == 0 && width == PixelData.GetWidth())
		{
			if (GetBuffer64().Colors != null)
			{
				var totalPixels1 = (long)width * height;
				var startPixel1 = (long)y * width;
				ArrayUtils.CopyElements<long>(GetBuffer64().Colors, startPixel1, pixelsSource as long[], 0, totalPixels1);
			}
			else
			{
				int chunkSize1 = width * height * ElementSize;
				ReadBlock(pixelsSource as long[], chunkSize1, y, width, ref result);
			}
		}
		else
		{
			if (GetBuffer64().Colors != null)
			{
				var sourceIndex = ((long) y * PixelData.GetWidth()) + x;
				for (int row = 0; row < height; row++)
				{
					ArrayUtils.CopyElements<long>(GetBuffer64().Colors, sourceIndex, pixelsSource as long[], (long) row * width, width);
					sourceIndex += PixelData.GetWidth();
				}
			}
			else
			{
				ReadRows(pixelsSource as long[], x, y, width, height, ref result);
			}
		}
		// A non-null operation from block or row reading is returned at once, and the loader is
		// not called here.
		if (result != null)
			return result;

		// Otherwise the pixels go to the loader: directly if it handles 64-bit values, through an
		// ArrayConverter when the array holds longs, else as 32-bit values; the end point lies
		// just past the last row and column.
		var loaderExtended = loader as SelneNo.IPartialArgb64PixelLoader;
		if (loaderExtended != null)
			loaderExtended.Process64(area, pixelsSource as long[], new SelneNo.Point(x, y), new SelneNo.Point(x + width, y + height));
		else if (pixelsSource is long[])
		{
			var wrapper = new ArrayConverter(loader);
			wrapper.Process64(area, pixelsSource as long[], new SelneNo.Point(x, y), new SelneNo.Point(x + width, y + height));
		}
		else
		{
			loader.Process(area, pixelsSource as int[], new SelneNo.Point(x, y), new SelneNo.Point(x + width, y + height));
		}

		return result;
	}
}
