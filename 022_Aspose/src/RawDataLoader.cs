/*
 * Decodes a requested rectangle of a bitmap and hands it, block by block, to a partial loader in
 * the pixel format the caller asked for. The constructor fixes the target settings and whether a
 * format change is needed; SetRegion decodes into the loader's tiled pixel buffer, ProcessBlocks
 * walks its blocks, and CreateRegionReader picks a converter that turns each block's 8-bit
 * channels into the target layout. The pixel buffer is disposed after each region, while
 * converterState and the byte buffer pool, created once per instance, are shared by every
 * converter.
 */
using System;
using System.IO;
using Aspose.PSD;

internal sealed class RawDataLoader : IRegionSetter
{
	private readonly BitmapLoader bitmapLoader;

	private readonly IPartialRawDataLoader partialLoader;

	private readonly IImageSourceHolder sourceHolder;

	private readonly RawDataSettings targetSettings;

	private readonly IBufferPool<byte> bufferPool;

	private readonly bool needsConversion;

	private object converterState;

	/// <summary>
	/// With null settings the loader's own settings become the target and no conversion is done;
	/// otherwise conversion is needed only when the pixel formats differ, not when other parts of
	/// the format such as bit depths differ.
	/// </summary>
	public RawDataLoader(BitmapLoader loader, IPartialRawDataLoader partialLoader, RawDataSettings settings, IImageSourceHolder sourceHolder, LoadOptions loadOptions)
	{
		this.bitmapLoader = loader;
		this.partialLoader = partialLoader;
		this.sourceHolder = sourceHolder;
		if (settings == null)
		{
			this.targetSettings = this.bitmapLoader.alkq();
			this.needsConversion = false;
		}
		else
		{
			this.targetSettings = settings;
			this.needsConversion = this.bitmapLoader.alkq().PixelDataFormat.PixelFormat != settings.PixelDataFormat.PixelFormat;
		}
		if (loadOptions != null)
		{
			this.ApplyLoadOptions(loadOptions);
		}
		this.bufferPool = ArrayPoolBase<byte>.Create(ArrayPoolMode.ExactOrGreaterSize);
	}

	/// <summary>
	/// When a maximum allocation size is configured (positive), the region is rejected before
	/// decoding if four bytes per pixel would exceed it; the product is computed in long, so 50000
	/// by 50000 gives 10,000,000,000 instead of wrapping.
	/// </summary>
	public void SetRegion(Rectangle rectangle)
	{
		if (ArrayHelper2.GetMaxAllocationSize() > 0)
		{
			long size = (long)rectangle.Width * rectangle.Height * 4;
			if (size > ArrayHelper2.GetMaxAllocationSize())
			{
				throw new OutOfMemoryException();
			}
		}
		this.bitmapLoader.avbz().aswl().asky();
		// The finally block disposes the decoded pixel data even when decoding or the partial
		// loader fails, so no buffer is kept between regions.
		try
		{
			this.bitmapLoader.Decode(this.bitmapLoader.avbz().aswl(), rectangle);
			// The same rectangle is passed as area and as buffer bounds, so the converters work
			// relative to the region's top-left corner.
			this.ProcessBlocks(this.bitmapLoader.GetPixelData(), this.bitmapLoader.GetBitDepth(), rectangle, rectangle);
		}
		finally
		{
			this.bitmapLoader.GetPixelData()?.Dispose();
		}
	}

	/// <summary>
	/// Block widths are in bytes, so they are divided by bytesPerPixel, and block origins are
	/// shifted by the area's corner. Example: area at (100, 50), block bounds (0, 8, 1200, 8) and 3
	/// bytes per pixel give (100, 58, 400, 8). The partial loader gets that rectangle, its pixels
	/// and its exclusive bottom-right corner.
	/// </summary>
	private void ProcessBlocks(TiledBuffer<byte> buffer, int bytesPerPixel, Rectangle area, Rectangle bufferBounds)
	{
		PixelRegionReader reader = CreateRegionReader(area, bufferBounds);
		foreach (SourceRegion<byte> item in buffer.GetBlocks(true))
		{
			Rectangle rectangle = new Rectangle(area.Left + item.Bounds.Left, area.Top + item.Bounds.Top, item.Bounds.Width / bytesPerPixel, item.Bounds.Height);
			byte[] pixels = reader.ReadPixels(item.Items, new Rectangle(Point.Empty, rectangle.Size));
			this.partialLoader.Process(rectangle, pixels, rectangle.Location, new Point(rectangle.Right, rectangle.Bottom));
		}
	}

	private PixelRegionReader CreateRegionReader(Rectangle area, Rectangle bufferBounds)
	{
		// Moves area into buffer-local coordinates; coming from SetRegion this yields a rectangle
		// at (0, 0).
		Rectangle rectangle = area;
		rectangle.Offset(-bufferBounds.X, -bufferBounds.Y);
		PixelDataFormat sourceFormat = this.bitmapLoader.alkq().PixelDataFormat;
		PixelDataFormat targetFormat = this.targetSettings.PixelDataFormat;
		int i;
		// The source format is rebuilt with 8 bits for every channel, keeping pixel format and
		// caption, because the decoded buffer holds one byte per channel; the strides below are
		// therefore width times channel count.
		int[] bitsPerChannel = new int[sourceFormat.ChannelsCount];
		for (i = 0; i < bitsPerChannel.Length; i++)
		{
			bitsPerChannel[i] = 8;
		}
		sourceFormat = new PixelDataFormat(bitsPerChannel, sourceFormat.PixelFormat, sourceFormat.Caption, false);
		int width = bufferBounds.Width;
		int height = bufferBounds.Height;
		if (!this.needsConversion)
		{
			ChannelCopier copier = new ChannelCopier();
			copier.Initialize(width, height, width * sourceFormat.ChannelsCount, null, sourceFormat, rectangle, null, targetFormat, rectangle.Width * targetFormat.ChannelsCount, DitheringMethods.PaletteIgnore, null, null, 0, this.converterState);
			return new PixelRegionReader(copier, targetFormat.ChannelsCount, bufferBounds.Width, this.bufferPool);
		}
		// CMYK and YCCK sources get dedicated converters fed with two streams taken from the
		// source holder or else from embedded defaults; the containers go back to the stream cache
		// right after abna, whether or not setup succeeds.
		if (sourceFormat.PixelFormat == PixelFormat.Cmyk)
		{
			StreamContainer streamContainer = new StreamContainer((this.sourceHolder.GetSource() != null && !this.sourceHolder.tzr()) ? this.sourceHolder.GetSource().Stream : EmbeddedResourceSources.CreateStreamSource().Stream);
			StreamContainer streamContainer2 = new StreamContainer((this.sourceHolder.tzr() != null && !this.sourceHolder.tzr()) ? this.sourceHolder.tzr().Stream : EmbeddedResourceSources.CreateAltStreamSource().Stream);
			PixelRegionReader result;
			try
			{
				CmykToRgbConverter converter = new CmykToRgbConverter();
				converter.Initialize(width, height, width * sourceFormat.ChannelsCount, null, sourceFormat, rectangle, null, targetFormat, rectangle.Width * targetFormat.ChannelsCount, DitheringMethods.PaletteIgnore, null, null, 0, this.converterState);
				converter.abna(streamContainer, streamContainer2, false, false);
				result = new PixelRegionReader(converter, targetFormat.ChannelsCount, bufferBounds.Width, this.bufferPool);
			}
			finally
			{
				StreamCache.GetInstance().ReleaseContainer(streamContainer);
				StreamCache.GetInstance().ReleaseContainer(streamContainer2);
			}
			return result;
		}
		if (sourceFormat.PixelFormat == PixelFormat.Ycck)
		{
			StreamContainer streamContainer3 = new StreamContainer((this.sourceHolder.GetSource() != null && !this.sourceHolder.tzr()) ? this.sourceHolder.GetSource().Stream : EmbeddedResourceSources.CreateStreamSource().Stream);
			StreamContainer streamContainer4 = new StreamContainer((this.sourceHolder.tzr() != null && !this.sourceHolder.tzr()) ? this.sourceHolder.tzr().Stream : EmbeddedResourceSources.CreateAltStreamSource().Stream);
			PixelRegionReader result;
			try
			{
				ClampHelper converter = new ClampHelper();
				converter.Initialize(width, height, width * sourceFormat.ChannelsCount, null, sourceFormat, rectangle, null, targetFormat, rectangle.Width * targetFormat.ChannelsCount, DitheringMethods.PaletteIgnore, null, null, 0, this.converterState);
				converter.abna(streamContainer3, streamContainer4, false, false);
				result = new PixelRegionReader(converter, targetFormat.ChannelsCount, bufferBounds.Width, this.bufferPool);
			}
			finally
			{
				StreamCache.GetInstance().ReleaseContainer(streamContainer3);
				StreamCache.GetInstance().ReleaseContainer(streamContainer4);
			}
			return result;
		}
		// All other conversions go through the factory, the only path here that passes the target
		// palette.
		PixelConverterBase pixelConverter = PixelConverterFactory.ConvertPixels(width, height, sourceFormat.ChannelsCount * width, null, sourceFormat, rectangle, this.targetSettings.ColorPalette, targetFormat, rectangle.Width * targetFormat.ChannelsCount, DitheringMethods.PaletteIgnore, null, null, 0, this.converterState);
		return new PixelRegionReader(pixelConverter, targetFormat.ChannelsCount, bufferBounds.Width, this.bufferPool);
	}

	private void ApplyLoadOptions(LoadOptions loadOptions)
	{
		EmbeddedResourceHost.GetHostInstance().rjh(EmbeddedResourceHost.GetResourceStream(), StringTable.DecodeString(2109441342), new object[2] { this, loadOptions });
	}
}
