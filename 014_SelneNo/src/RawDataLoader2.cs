/*
 * Loads raw pixel data of a RasterImage3 for a requested rectangle. It checks an allocation limit,
 * loads the image data, then walks the pixel buffer chunk by chunk, converting each chunk to int
 * pixels and passing them to blca.Process. The pixel buffer is disposed in a finally block, so it
 * is released even when loading fails.
 */
using System;
using SelneNo;

internal sealed class RawDataLoader2 : RawDataLoaderBase<RasterImage3>
{
	public RawDataLoader2(RasterImage3 source, IPartialRawDataLoader loader, RawDataSettings settings, IColorProfileSource profileSource, LoadOptions loadOptions)
		: base(source, loader, settings, profileSource, loadOptions)
	{
		allowProfileConversion = false;
		blci = false;
	}

	public override void __ncde202f9ef21f9d6f31775b1(Rectangle rectangle)
	{
		// A limit of 0 or less turns the check off; the long cast keeps width × height × 4 from
		// overflowing int, e.g. 100 × 50 gives 20000.
		if (ArrayUtils.GetAllocationLimit() > 0 && (long)rectangle.Width * rectangle.Height * 4 > ArrayUtils.GetAllocationLimit())
		{
			throw new OutOfMemoryException();
		}
		image.GetPalette().RawDataReader.chzj();
		try
		{
			image.Load(image.GetPalette().RawDataReader, rectangle);
			LoadTiles(image.GetPixelData(), image.GetHeight(), rectangle, rectangle);
		}
		finally
		{
			image.GetPixelData()?.Dispose();
		}
	}

	private void LoadTiles(BufferedList<byte> tiles, int unitSize, Rectangle sourceRect, Rectangle destRect)
	{
		PixelRowExtractor extractor = CreateExtractor(sourceRect, destRect);
		int i = destRect.Y;
		foreach (ImageTile<byte> item in tiles.EnumerateChunks(true))
		{
			Rectangle bounds = item.bounds;
			int num = bounds.Height;
			if (bounds.IsEmpty)
			{
				int num3 = (int)item.offsetY;
				// An empty-bounds chunk gets its height from offsetY: offsetY 4800, unitSize 3 and
				// image width 100 give 16 rows, and a bounds width of 4800 / 16 = 300 units.
				num = num3 / unitSize / image.GetSize().Width;
				bounds = new Rectangle(0, i, num3 / num, num);
			}
			i += num;
			// Bounds width is counted in units, so dividing by unitSize gives pixel columns (300 /
			// 3 = 100); the rectangle is shifted by the source origin.
			Rectangle rectangle2 = new Rectangle(sourceRect.Left + bounds.Left, sourceRect.Top + bounds.Top, bounds.Width / unitSize, bounds.Height);
			int[] array = extractor.ExtractPixels(item.data, rectangle2);
			blca.Process(rectangle2, array, rectangle2.Location, new Point(rectangle2.Right, rectangle2.Bottom));
		}
	}

	private PixelRowExtractor CreateExtractor(Rectangle sourceRect, Rectangle destRect)
	{
		RasterImage3 source = image;
		PixelDataFormat pixelDataFormat = source.GetRawDataSettings().PixelDataFormat;
		PixelDataFormat pixelDataFormat2 = rawDataSettings.PixelDataFormat;
		int[] array = new int[pixelDataFormat.ChannelsCount];
		for (int i = 0; i < array.Length; i++)
		{
			// Every channel gets the image's bits-per-pixel value in place of the stored format's
			// per-channel sizes.
			array[i] = source.GetBitsPerPixel();
		}
		pixelDataFormat = new PixelDataFormat(array, pixelDataFormat.PixelFormat, pixelDataFormat.Caption, false);
		return CreatePixelReader(pixelDataFormat, pixelDataFormat2, sourceRect, destRect, destRect.Width);
	}
}
