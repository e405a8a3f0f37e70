/*
 * Decodes a rectangular region of a JPEG and passes its pixels to a partial raw-data loader.
 * SetRegion checks the allocation size, rewinds the decoder's reader, decodes markers for the
 * region, walks the decoded blocks and then releases the decoder. For each block, CreateReader
 * picks how the pixels are produced: a CMYK or YCCK converter, a general pixel converter, or a
 * plain channel copier. Conversion is chosen when the requested pixel format differs from the
 * decoder's own format.
 */
using System;
using System.Collections.Generic;

using Aspose.PSD;
using RectangleInternal = Aspose.PSD.Rectangle;
using PointInternal = Aspose.PSD.Point;

internal sealed class JpegRegionLoader : IRegionSetter
{
	private readonly JpegScanDecoder3 decoder;

	private readonly IPartialRawDataLoader loader;

	private readonly IImageSourceHolder sourceHolder;

	private readonly RawDataSettings settings;

	private readonly IBufferPool<byte> bufferPool;

	/// <summary>
	/// Fixed in the constructor: false when no settings were given, because the decoder's own
	/// settings are then used, and otherwise true only when the pixel formats differ.
	/// </summary>
	private readonly bool needsConversion;

	private object conversionState;

	public JpegRegionLoader(JpegScanDecoder3 decoder, IPartialRawDataLoader loader, RawDataSettings settings, IImageSourceHolder sourceHolder, LoadOptions loadOptions)
	{
		this.decoder = decoder;
		this.loader = loader;
		this.sourceHolder = sourceHolder;
		if (settings == null)
		{
			this.settings = this.decoder.GetRawSettings();
			needsConversion = false;
		}
		else
		{
			this.settings = settings;
			needsConversion = this.decoder.GetRawSettings().PixelDataFormat.PixelFormat != settings.PixelDataFormat.PixelFormat;
		}
		if (loadOptions != null)
		{
			ApplyLoadOptions(loadOptions);
		}
		// Created after the load options are applied. The pool may return arrays equal to or
		// larger than the requested size.
		bufferPool = ArrayPoolBase<byte>.Create(ArrayPoolMode.ExactOrGreaterSize);
	}

	public void SetRegion(RectangleInternal region)
	{
		if (ArrayHelper2.GetMaxAllocationSize() > 0)
		{
			// The width and height are cast to long before multiplying so that large regions do
			// not overflow int. For example, 50000 × 50000 × 4 gives 10,000,000,000 bytes, which
			// is checked against the limit instead of wrapping. The check runs only when a
			// positive limit is set.
			long requiredSize = (long)region.Width * region.Height * 4;
			if (requiredSize > ArrayHelper2.GetMaxAllocationSize())
			{
				throw new OutOfMemoryException();
			}
		}
		// The reader is rewound so that markers are decoded from the start of the stream each time
		// a region is set.
		decoder.GetDescriptor().GetReader().Rewind();
		decoder.DecodeMarkers(decoder.GetDescriptor().GetReader(), region);
		ProcessBlocks(decoder.GetBytePlane(), decoder.GetPlaneCount(), region, region);
		// Releases the decoder's working data after every region. Any later region must therefore
		// decode from scratch.
		decoder.Release();
	}

	private void ApplyLoadOptions(LoadOptions loadOptions)
	{
		// Passes this loader and the options together in one argument array to the host's Invoke.
		EmbeddedResourceHost.GetHostInstance().Invoke(EmbeddedResourceHost.GetResourceStream(), "", new object[2] { this, loadOptions });
	}

	private void ProcessBlocks(TiledBuffer<byte> blocks, int planeCount, RectangleInternal region, RectangleInternal bounds)
	{
		PixelRegionReader reader = CreateReader(region, bounds);
		foreach (SourceRegion<byte> item in blocks.GetBlocks(true))
		{
			// Block bounds are relative to the region, so the region's top-left corner is added to
			// place each block in image coordinates.
			int left = region.Left + item.Bounds.Left;
			int top = region.Top + item.Bounds.Top;
			// The block's width spans all planes, so dividing by the plane count gives the pixel
			// width. For example, 300 with 3 planes gives 100.
			int width = item.Bounds.Width / planeCount;
			int height = item.Bounds.Height;
			RectangleInternal rect = new RectangleInternal(left, top, width, height);
			byte[] buffer = reader.ReadPixels(item.Items, new RectangleInternal(PointInternal.Empty, rect.Size));
			// The loader receives the placed rectangle, the pixel buffer, the rectangle's top-left
			// corner and its exclusive bottom-right corner (Right, Bottom).
			loader.Process(rect, buffer, rect.Location, new PointInternal(rect.Right, rect.Bottom));
		}
	}

	private PixelRegionReader CreateReader(RectangleInternal region, RectangleInternal bounds)
	{
		// Moves the region so it is relative to the bounds. Because ProcessBlocks passes the same
		// rectangle twice, the local region always starts at (0, 0).
		RectangleInternal localRegion = region;
		localRegion.Offset(-bounds.X, -bounds.Y);
		PixelDataFormat sourceFormat = decoder.GetRawSettings().PixelDataFormat;
		PixelDataFormat targetFormat = settings.PixelDataFormat;
		int index = 0;
		// Every source channel is treated as 8 bits in the rebuilt format, while the pixel format
		// and caption stay the same.
		List<int> bitsPerChannel = new List<int>();
		while (index < sourceFormat.ChannelsCount)
		{
			bitsPerChannel.Add(8);
			index++;
		}
		sourceFormat = new PixelDataFormat(bitsPerChannel.ToArray(), sourceFormat.PixelFormat, sourceFormat.Caption, false);
		if (needsConversion)
		{
			if (sourceFormat.PixelFormat == PixelFormat.Cmyk)
			{
				// The image's own streams are used only when they exist and the source is not yet
				// loaded. Otherwise embedded resource streams are used.
				System.IO.Stream stream = sourceHolder.GetSource() != null && !sourceHolder.IsLoaded() ? sourceHolder.GetSource().Stream : EmbeddedResourceSources.CreateStreamSource().Stream;
				System.IO.Stream stream2 = sourceHolder.GetAltSource() != null && !sourceHolder.IsLoaded() ? sourceHolder.GetAltSource().Stream : EmbeddedResourceSources.CreateAltStreamSource().Stream;
				StreamContainer streamContainer = new StreamContainer(stream);
				StreamContainer streamContainer2 = new StreamContainer(stream2);
				try
				{
					CmykToRgbConverter cmykConverter = new CmykToRgbConverter();
					// The source stride is bounds width times source channels, and the target
					// stride is local region width times target channels. For example, width 100
					// with 4 CMYK channels gives 400 bytes, and 3 target channels give 300.
					cmykConverter.Initialize(bounds.Width, bounds.Height, bounds.Width * sourceFormat.ChannelsCount, null, sourceFormat, localRegion, null, targetFormat, localRegion.Width * targetFormat.ChannelsCount, DitheringMethods.PaletteIgnore, null, null, 0, conversionState);
					cmykConverter.Initialize(streamContainer, streamContainer2, true, true);
					// The finally block below releases both stream containers to the cache after
					// the reader is built and before this method returns.
					return new PixelRegionReader(cmykConverter, targetFormat.ChannelsCount, bounds.Width, bufferPool);
				}
				finally
				{
					StreamCache streamCache = StreamCache.GetInstance();
					streamCache.ReleaseContainer(streamContainer);
					streamCache.ReleaseContainer(streamContainer2);
				}
			}
			// This tests the decoder's original format. It matches the rebuilt source format,
			// because only the bit depths were changed there.
			if (decoder.GetRawSettings().PixelDataFormat.PixelFormat == PixelFormat.Ycck)
			{
				System.IO.Stream stream3 = sourceHolder.GetSource() != null && !sourceHolder.IsLoaded() ? sourceHolder.GetSource().Stream : EmbeddedResourceSources.CreateStreamSource().Stream;
				System.IO.Stream stream4 = sourceHolder.GetAltSource() != null && !sourceHolder.IsLoaded() ? sourceHolder.GetAltSource().Stream : EmbeddedResourceSources.CreateAltStreamSource().Stream;
				StreamContainer streamContainer3 = new StreamContainer(stream3);
				StreamContainer streamContainer4 = new StreamContainer(stream4);
				try
				{
					ClampHelper ycckConverter = new ClampHelper();
					ycckConverter.Initialize(bounds.Width, bounds.Height, bounds.Width * sourceFormat.ChannelsCount, null, sourceFormat, localRegion, null, targetFormat, localRegion.Width * targetFormat.ChannelsCount, DitheringMethods.PaletteIgnore, null, null, 0, conversionState);
					ycckConverter.Initialize(streamContainer3, streamContainer4, true, true);
					return new PixelRegionReader(ycckConverter, targetFormat.ChannelsCount, bounds.Width, bufferPool);
				}
				finally
				{
					StreamCache streamCache2 = StreamCache.GetInstance();
					streamCache2.ReleaseContainer(streamContainer3);
					streamCache2.ReleaseContainer(streamContainer4);
				}
			}
			// This is the only conversion path that passes the target settings' color palette.
			PixelConverterBase source = PixelConverterFactory.ConvertPixels(bounds.Width, bounds.Height, sourceFormat.ChannelsCount * bounds.Width, null, sourceFormat, localRegion, settings.ColorPalette, targetFormat, localRegion.Width * targetFormat.ChannelsCount, DitheringMethods.PaletteIgnore, null, null, 0, conversionState);
			return new PixelRegionReader(source, targetFormat.ChannelsCount, bounds.Width, bufferPool);
		}
		// Without conversion, a channel copier moves the bytes into the target layout.
		PixelConverterBase copier = new ChannelCopier();
		copier.Initialize(bounds.Width, bounds.Height, bounds.Width * sourceFormat.ChannelsCount, null, sourceFormat, localRegion, null, targetFormat, localRegion.Width * targetFormat.ChannelsCount, DitheringMethods.PaletteIgnore, null, null, 0, conversionState);
		return new PixelRegionReader(copier, targetFormat.ChannelsCount, bounds.Width, bufferPool);
	}
}
