/*
 * Loads a requested region of a TIFF image whose strips are JPEG streams. SetRegion walks the
 * strip offsets in order, reads each strip with JpegLoader and stacks strips vertically by adding
 * each decoded height to offsetY. For strips whose rows meet the region it loads the overlap in
 * strip-local coordinates, and OffsetRawDataLoader shifts each delivered chunk back into image
 * coordinates before the caller's loader receives it.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Jpeg;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;
using Aspose.PSD.ProgressManagement;

internal sealed class TiffRawDataReader : IRegionSetter, IInfoHolder
{
	private readonly RawDataSettings rawDataSettings;

	private readonly IPartialRawDataLoader partialLoader;

	private readonly TiffStreamReader streamReader;

	private readonly byte[] jpegTables;

	private readonly TiffPhotometrics photometric;

	private readonly IBinaryMetadata metadata;

	private readonly BlockKind options;

	public TiffRawDataReader(IBinaryMetadata metadata, TiffStreamReader streamReader, byte[] jpegTables, RawDataSettings rawDataSettings, IPartialRawDataLoader partialLoader, BlockKind options)
	{
		this.metadata = metadata;
		this.streamReader = streamReader;
		this.jpegTables = jpegTables;
		this.rawDataSettings = rawDataSettings;
		this.partialLoader = partialLoader;
		this.options = options;
		// The photometric interpretation is read once here and picks the JPEG color mode for every
		// strip.
		photometric = metadata.asny().Photometric;
	}

	[SpecialName]
	public BlockKind Options()
	{
		return options;
	}

	[SpecialName]
	public void Options(BlockKind value)
	{
	}

	public void SetRegion(Aspose.PSD.Rectangle region)
	{
		int offsetY = 0;
		IProgressReporter progressReporter = metadata.pnh();
		ProgressFactory progress = ProgressFactory.itm(metadata.asoa().Length, progressReporter);
		long[] stripOffsets = metadata.asoa();
		for (int i = 0; i < stripOffsets.Length; i++)
		{
			long stripOffset = stripOffsets[i];
			JpegLoadOptions loadOptions = new JpegLoadOptions();
			loadOptions.SetColorMode(PhotometricMapper.lbr(photometric));
			if (jpegTables != null)
			{
				// Huffman and quantization tables are each read from their own stream over the
				// shared table bytes, so both parses start at the first byte; they are parsed
				// again for every strip.
				using (BigEndianStreamContainer huffmanContainer = new BigEndianStreamContainer(new MemoryStream(jpegTables), true))
				{
					using (BigEndianStreamContainer quantContainer = new BigEndianStreamContainer(new MemoryStream(jpegTables), true))
					{
						EntropyTable[] entropyTables = JpegScanDecoder.ReadHuffmanTables(huffmanContainer);
						QuantizationTable[] quantizationTables = JpegScanDecoder.ReadQuantTables(quantContainer);
						loadOptions.SetEntropyTables(entropyTables);
						loadOptions.SetQuantizationTables(quantizationTables);
					}
				}
			}
			ProgressHelper.TryRaiseEvent(progress, EventType.RelativeProgress);
			using StreamContainer streamContainer = streamReader.ToStreamContainer(stripOffset);
			// Reading happens under the container's SyncRoot lock, so it does not interleave with
			// other code locking the same object.
			lock (streamContainer.SyncRoot)
			{
				object progressState = null;
				if (metadata.pnh() != null)
				{
					progressState = metadata.pnh().avoa();
				}
				loadOptions.aofc(progressState);
				if (progressReporter != null)
				{
					loadOptions.ProgressEventHandler = progressReporter.ProgressEventHandler;
				}
				JpegImageInfo jpegInfo = JpegLoader.ReadJpegContent(streamContainer, loadOptions, Options());
				try
				{
					// Lossless JPEG data with separate planar configuration is rejected with
					// NotSupportedException; the finally block still releases the thumbnails.
					if (jpegInfo.ColorModel().apbt() == JpegCompressionMode.Lossless && metadata.asny().PlanarConfiguration == TiffPlanarConfigs.Separate)
					{
						throw new NotSupportedException(StringTable.DecodeString(2109495375));
					}
					// The strip spans the full decoded width, starting at row offsetY.
					Aspose.PSD.Rectangle stripBounds = new Aspose.PSD.Rectangle(0, offsetY, jpegInfo.Width(), jpegInfo.Height());
					OffsetRawDataLoader offsetLoader = new OffsetRawDataLoader(new Point(0, offsetY), partialLoader);
					// Strips outside the region are still decoded and still advance offsetY.
					if (stripBounds.IntersectsWith(region))
					{
						Aspose.PSD.Rectangle intersection = Aspose.PSD.Rectangle.Intersect(stripBounds, region);
						// With offsetY 64, a 64-row strip and a region starting at row 80 with
						// height 20, the intersection starts at row 80 and the local rectangle at
						// row 16.
						Aspose.PSD.Rectangle localRectangle = new Aspose.PSD.Rectangle(intersection.X, intersection.Location.Y - offsetY, intersection.Width, intersection.Height);
						jpegInfo.ColorModel().LoadRawData(localRectangle, rawDataSettings, offsetLoader);
					}
				}
				finally
				{
					if (jpegInfo.ExifData() != null && jpegInfo.ExifData().Thumbnail != null)
					{
						jpegInfo.ExifData().Thumbnail.Dispose();
					}
					if (jpegInfo.JfifData() != null && jpegInfo.JfifData().Thumbnail != null)
					{
						jpegInfo.JfifData().Thumbnail.Dispose();
					}
				}
				// The next strip starts directly below this one.
				offsetY += jpegInfo.Height();
			}
		}
	}

	/// <summary>
	/// Wraps the caller's loader and moves every rectangle and point by the strip offset, so
	/// strip-local row 16 at offset (0, 64) reaches the inner loader as row 80.
	/// </summary>
	private sealed class OffsetRawDataLoader : IPartialRawDataLoader
	{
		private readonly Point offset;

		private readonly IPartialRawDataLoader innerLoader;

		public OffsetRawDataLoader(Point offset, IPartialRawDataLoader innerLoader)
		{
			this.offset = offset;
			this.innerLoader = innerLoader;
		}

		/// <summary>
		/// Forwards with null load options.
		/// </summary>
		public void Process(Rectangle rectangle, byte[] data, Point start, Point end)
		{
			Process(rectangle, data, start, end, null);
		}

		public void Process(Rectangle rectangle, byte[] data, Point start, Point end, LoadOptions loadOptions)
		{
			rectangle.Offset(offset);
			start.Offset(offset);
			end.Offset(offset);
			innerLoader.Process(rectangle, data, start, end, loadOptions);
		}
	}
}
