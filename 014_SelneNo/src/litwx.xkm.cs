/*
 * Serves the raw bytes of a rectangle of a RasterImage: ReadRawData fetches them with the stored
 * settings and hands them to the loader with the area's top-left and bottom-right points, while
 * the size methods report the bytes such an area takes.
 */
using System;
using System.Runtime.CompilerServices;
using SelneNo;

internal sealed class PartialRawDataSource : IRectangleStatistics, IPixelSource, IDisposableRaster
{
	private readonly IPartialRawDataLoader loader;

	private readonly RasterImage image;

	private readonly RawDataSettings settings;

	[SpecialName]
	public MemoryTracker GetFormat()
	{
		return image.GetMemoryTracker();
	}

	[SpecialName]
	public void SetFormat(MemoryTracker value)
	{
		throw new NotSupportedException();
	}

	public void ReadRawData(Rectangle area)
	{
		byte[] defaultRawData = image.GetDefaultRawData(area, settings);
		loader.Process(area, defaultRawData, area.Location, new Point(area.Right, area.Bottom));
	}

	public ulong GetRectangleSize(Rectangle area)
	{
		return this.GetRectangleOffset(area) * (ulong)area.Height;
	}

	public ulong GetRectangleOffset(Rectangle area)
	{
		int left = area.Left;
		int right = area.Right;
		long lineSize;
		// A full-width area uses the settings' LineSize; otherwise bytes run from the one holding
		// pixel left to the one ending pixel right, e.g. 24 bits per pixel, left 2, right 5 gives
		// 15 - 6 = 9 bytes.
		if (left == 0 && right == image.Width)
		{
			lineSize = settings.LineSize;
		}
		else
		{
			int bitsPerPixel = settings.PixelDataFormat.BitsPerPixel;
			int startByte = bitsPerPixel * left / 8;
			lineSize = (bitsPerPixel * right + 7) / 8 - startByte;
		}
		return (ulong)lineSize;
	}

	public ulong GetTotalSize()
	{
		return SizeCalculator.SizeOf<byte>(4);
	}

	public PartialRawDataSource(RasterImage image, IPartialRawDataLoader loader, RawDataSettings settings)
	{
		this.image = image;
		this.loader = loader;
		this.settings = settings;
	}
}
