/*
 * Reads JPEG preview images embedded in a stream. ReadHeader locates each preview's offset and
 * stores it in Items, ReadImage decodes the JPEG at one offset and keeps the result as that item's
 * tag, and DrawPreview renders that tag tile by tile. ReadImage must therefore run for an index
 * before DrawPreview, which otherwise throws DataMissmatchError; export is not supported.
 */
using System;
using System.IO;
using ZenviNor;
using ZenviNor.CadExceptions;
using ZenviNor.FileFormats.Jpeg;

internal sealed class JpegLoader : ImageCodecBase
{
	public override void ReadHeader(System.IO.Stream streamContainer)
	{
		streamContainer.Position = 0;

		this.SeekForward(this.Context.GetPreviewOffset() + sizeof(Int32), streamContainer);
		// A preview count of zero still gets one slot.
		this.Items = new ResourceHolder2[Context.GetPreviewCount() == 0 ? 1 : Context.GetPreviewCount()];

		int i;
		long lastIndex;
		ResourceHolder2 offset;

		// Offsets are relative to the position just after the 32-bit value read next.
		long previewDataSize = streamContainer.Position + sizeof(Int32);
		int offsetFromStart = this.ReadInt32(streamContainer);
		lastIndex = previewDataSize + offsetFromStart;

		if (this.Items.Length == 1)
		{
			long index = lastIndex;
			ResourceHolder2 single = new ResourceHolder2();
			single.SetOffset(index);
			this.Items[0] = single;
			return;
		}

		i = 0;
		// A zero relative offset means the previews are chained: each stores, 4 bytes past its
		// start, the distance to the next one, and a negative distance throws.
		if (lastIndex == previewDataSize)
		{
			offset = new ResourceHolder2();
			offset.SetOffset(lastIndex);
			this.Items[0] = offset;
			i++;

			while (i < this.Items.Length && streamContainer.Position < streamContainer.Length)
			{
				this.SeekTo(this.Items[i - 1].GetOffset() + sizeof(UInt32), streamContainer);
				offsetFromStart = this.ReadInt32(streamContainer);
				lastIndex = streamContainer.Position + offsetFromStart;
				if (offsetFromStart < 0)
				{
					throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923560700));
				}

				offset = new ResourceHolder2();
				offset.SetOffset(lastIndex);
				this.Items[i] = offset;
				i++;
			}
		}
		else
		{
			// Otherwise a table of 32-bit offsets runs up to lastIndex, each relative to it: if
			// the value read at position p is 8, lastIndex is p + 12, two entries follow, and each
			// is added to p + 12.
			while (streamContainer.Position < lastIndex && streamContainer.Position < streamContainer.Length)
			{
				long value = this.ReadInt32(streamContainer) + lastIndex;

				ResourceHolder2 temp = new ResourceHolder2();
				temp.SetOffset(value);
				if (i >= this.Items.Length)
				{
					throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923560635));
				}

				this.Items[i] = temp;
				i++;
			}
		}

		// If fewer previews were found than announced, the array and the context count shrink to
		// the found number (at least one), and an empty first slot falls back to lastIndex.
		if (i < this.Context.GetPreviewCount())
		{
			int n = Math.Max(1, i);
			Array.Resize(ref this.Items, n);
			this.Context.SetPreviewCount(n);

			if (this.Items[0] == null)
			{
				ResourceHolder2 first = new ResourceHolder2();
				first.SetOffset(lastIndex);
				this.Items[0] = first;
			}
		}
	}

	protected override void DrawPreview(Rectangle boundsRelativeToVp, int imageIndex, IRegionFiller options)
	{
		RasterCanvas image = this.Items[imageIndex].GetTag() as RasterCanvas;
		if (image == null || image.GetFileFormat() != ImageFormat5.Jpeg)
		{
			throw new DataMissmatchError(ResourceStrings2.GetString(-923560666));
		}

		RenderCache renderCache = RenderCache.GetInstance();
		renderCache.Register(image, renderCache.GetHashCode() ^ image.GetHashCode());
		// The options must also implement ILongConverter; its conversion of 1 becomes the region's
		// priority.
		int cachePriority = (int)((ILongConverter)options).Convert(1L);
		Rectangle taskRectangle = this.GetData().ReserveRegion(cachePriority, boundsRelativeToVp, this);

		// The bounds are split into tiles against the reserved rectangle, and the reservation is
		// released even when rendering throws.
		try
		{
			foreach (Rectangle notAvailableResultRectangle in RectangleSplitter.SplitIntoTiles(boundsRelativeToVp, taskRectangle))
			{
				renderCache.Render(image, notAvailableResultRectangle, options);
			}
		}
		finally
		{
			this.GetData().ReleaseRegion(this);
		}
	}

	protected override void ExportPreview(Rectangle boundsRelativeToVp, int imageIndex, IRenderOptions2 options)
	{
		throw new NotSupportedException();
	}

	public override void ReadImage(Stream streamContainer, int imageIndex, EntityAppearance appearance)
	{
		streamContainer.Position = 0;
		var cadContext = this.GetData();

		this.SeekForward(this.Items[imageIndex].GetOffset() + sizeof(UInt32), streamContainer);
		// The 32-bit value after the preview's start is skipped; the JPEG data begins right after
		// it.
		this.ReadInt32(streamContainer);

		long jpegStart = streamContainer.Position;
		StreamContainer container = new StreamContainer(streamContainer);
		IShapeReader reader = CodecRegistry3.GetCodec(ImageFormat5.Jpeg).CreateReader();
		if (reader is IDataHolder dataHolder)
		{
			dataHolder.SetData(cadContext);
		}
		try
		{
			RasterCanvas jpegImage = (RasterCanvas)reader.ReadShape(container, null);
			jpegImage.SetMemoryStrategy(cadContext, false);
			this.Items[imageIndex].SetTag(jpegImage);
			return;
		}
		catch (ImageLoadException)
		{
			// A failed decode is retried once from the same start with a color mode picked from
			// the context's color space; an unmatched color space leaves the options' default
			// mode.
			JpegExportOptions colorOptions = new JpegExportOptions();

			string colorMode = this.Context.GetColorSpace();
			if (colorMode == ResourceStrings2.GetString(-923369099))
			{
				colorOptions.SetColorMode(JpegCompressionColorMode.Rgb);
			}
			else if (colorMode == ResourceStrings2.GetString(-923560224))
			{
				colorOptions.SetColorMode(JpegCompressionColorMode.Grayscale);
			}
			else if (colorMode == ResourceStrings2.GetString(-923560194))
			{
				colorOptions.SetColorMode(JpegCompressionColorMode.YCbCr);
			}

			streamContainer.Position = jpegStart;
			RasterCanvas decodedImage = (RasterCanvas)reader.ReadShape(container, colorOptions);
			decodedImage.SetMemoryStrategy(cadContext, false);
			this.Items[imageIndex].SetTag(decodedImage);
			return;
		}
	}
}
