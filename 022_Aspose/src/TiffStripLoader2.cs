/*
 * Fills a rectangle of a strip-organized TIFF image with 32-bit or 64-bit ARGB pixels and passes
 * them to the pixel loader. SetRegion uses ReadYCbCrStrips for YCbCr data that is not
 * JPEG-compressed and ReadStrips otherwise. Both locate each row's bytes from the strip offsets
 * and the first row of each strip, read them through TiffBufferReader, and let positionCounter
 * unpack them into the buffer. In 32-bit mode an optional ICC region reader then converts colors,
 * and post-processing runs before the pixels are handed on. lastTop and recoveredRowLimit persist
 * between calls.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;
using Aspose.PSD.Multithreading;

internal sealed class TiffStripLoader2 : TiffRasterizer
{
	private readonly TiffStreamReader tiffStreamReader;

	private readonly uint[] stripOffsets;

	private readonly IPartialArgb32PixelLoader pixelLoader;

	private readonly StripIndex stripIndex;

	/// <summary>
	/// Bytes per full image row, rounded up to whole bytes: 1 bpp at width 10 gives (10 + 7) / 8 =
	/// 2.
	/// </summary>
	private readonly int rowStride;

	private readonly IPositionCounter positionCounter;

	private readonly LoadOptions loadOptions;

	private readonly TiffTileLoader2 loader;

	private readonly IRegionReader regionReader;

	private readonly int bitsPerPixel;

	private readonly int regionLeft;

	/// <summary>
	/// Index of the last byte that holds pixel data in a full row; for 1 bpp at width 10 it is 9 /
	/// 8 = 1. A region whose last byte equals it reaches the end of the row.
	/// </summary>
	private readonly int lastRowByte;

	/// <summary>
	/// Top of the previous region, which starts at 0, so the first region with top 0 also goes
	/// through WriteFrom.
	/// </summary>
	private int lastTop;

	/// <summary>
	/// Rows below this index were filled with background after a failed read and are not read
	/// again.
	/// </summary>
	private int recoveredRowLimit;

	private bool argb64;

	/// <summary>
	/// Stays white unless data recovery is enabled, in which case the constructor takes
	/// DataBackgroundColor.
	/// </summary>
	private readonly int backgroundArgb = ColorConversionHelper.WhiteArgb();

	public TiffStripLoader2(TiffTileLoader2 loader, TiffStreamReader tiffStreamReader, IPartialArgb32PixelLoader pixelLoader, Rectangle rectangle, BlockKind blockKind)
		: base(loader.GetTiffOptions(), blockKind)
	{
		regionLeft = rectangle.Left;
		this.pixelLoader = pixelLoader;
		this.tiffStreamReader = tiffStreamReader;
		this.loader = loader;
		SetArgb64(CanLoadAsArgb64(this.pixelLoader, this.loader));
		stripOffsets = loader.GetTiffOptions().GetUInt32Values(TiffTags.StripOffsets);
		// stripIndex[s] is used below as the first image row of strip s, and stripIndex[s + 1] as
		// the first row after it.
		stripIndex = new StripIndex(loader.GetRowsPerStrip(), stripOffsets.Length, loader.GetImageHeight());
		int[][] channelLayout = LoadSource.GetChannelLayout(GetTiffData());
		positionCounter = loader.CreatePositionCounter(GetTiffData(), channelLayout, rectangle, IsArgb64());
		bitsPerPixel = GetTiffData().BitsPerPixel;
		rowStride = (bitsPerPixel * loader.GetWidth() + 7) / 8;
		loadOptions = loader.GetLoadOptions();
		lastRowByte = (bitsPerPixel * loader.GetWidth() - 1) / 8;
		if (loadOptions != null && loadOptions.DataRecoveryMode != DataRecoveryMode.Disabled)
		{
			backgroundArgb = loadOptions.DataBackgroundColor.ToArgb();
		}
		if (loadOptions == null || loadOptions.UseIccProfileConversion)
		{
			regionReader = CreateLoader(GetTiffData(), rectangle, loadOptions);
		}
	}

	private bool IsArgb64()
	{
		return argb64;
	}

	private void SetArgb64(bool value)
	{
		argb64 = value;
	}

	public override void SetRegion(Rectangle rectangle)
	{
		object buffer = null;
		int top = rectangle.Top;
		// YCbCr data with Jpeg or Ojpeg compression goes through ReadStrips like any other
		// photometric.
		if (GetTiffData().Photometric == TiffPhotometrics.Ycbcr && loader.GetCompression() != TiffCompressions.Jpeg && loader.GetCompression() != TiffCompressions.Ojpeg)
		{
			buffer = ReadYCbCrStrips(rectangle);
		}
		else
		{
			buffer = ReadStrips(rectangle);
		}
		if (IsArgb64())
		{
			long[] pixels64 = (long[])buffer;
			if (loader.HasPostProcessing())
			{
				loader.PostProcess(pixels64, 0, pixels64.Length);
			}
			lastTop = top;
			((IPartialArgb64PixelLoader)pixelLoader).Process64(rectangle, pixels64, rectangle.Location, new Point(rectangle.Right, rectangle.Bottom));
		}
		else
		{
			int[] pixels = (int[])buffer;
			if (loadOptions == null || loadOptions.UseIccProfileConversion)
			{
				// Colors are converted only when the region reader exists and TryAdvance succeeds;
				// the options are then marked as converted.
				if (regionReader != null && regionReader.TryAdvance())
				{
					regionReader.ReadInt32Region(pixels, rectangle);
					Options().MarkColorConverted();
				}
			}
			if (loader.HasPostProcessing())
			{
				loader.PostProcess(pixels, 0, pixels.Length);
			}
			lastTop = top;
			pixelLoader.Process(rectangle, pixels, rectangle.Location, new Point(rectangle.Right, rectangle.Bottom));
		}
	}

	/// <remarks>Requires 2 x 64 bits - destination and temp in an worst case.</remarks>
	public override ulong GetRequiredBytes()
	{
		return (ulong)(IsArgb64() ? 8 : 4) * 2ul;
	}

	/// <summary>
	/// Releases the managed resources.
	/// </summary>
	protected override void ReleaseManagedResources()
	{
		if (regionReader != null)
		{
			regionReader.Dispose();
		}
		base.ReleaseManagedResources();
	}

	private void FillBackground(object buffer, int length, int end, ref int position)
	{
		// Fills from position up to the smaller of length and end, and writes nothing when end is
		// at or before position. A buffer of any other type is left unchanged.
		int count = Math.Min(length - position, end - position);
		int[] pixels = buffer as int[];
		if (pixels != null)
		{
			int argb = backgroundArgb;
			for (int i = 0; i < count; i++)
			{
				pixels[position++] = argb;
			}
			return;
		}
		long[] pixels64 = buffer as long[];
		if (pixels64 != null)
		{
			long argb64 = ColorConversionHelper.ExpandArgb(backgroundArgb);
			for (int j = 0; j < count; j++)
			{
				pixels64[position++] = argb64;
			}
		}
	}

	private object ReadStrips(Rectangle rectangle)
	{
		int width = rectangle.Width;
		int left = rectangle.Left;
		int height = rectangle.Height;
		int right = rectangle.Right;
		int top = rectangle.Top;
		int bottom = rectangle.Bottom;
		int pixelCount = width * height;
		// The byte size of the pixel buffer, plus whatever the offset converter adds in 32-bit
		// mode, is passed to loader.SeekTo before the buffer is allocated.
		long requiredBytes = ((!IsArgb64()) ? ((long)pixelCount * 4L) : ((long)pixelCount * 8L));
		IOffsetConverter offsetConverter;
		if (!IsArgb64() && (offsetConverter = pixelLoader as IOffsetConverter) != null)
		{
			requiredBytes += offsetConverter.ToOffset(pixelCount);
		}
		loader.SeekTo(requiredBytes);
		int position = 0;
		object buffer = ((!IsArgb64()) ? ((object)new int[pixelCount]) : ((object)new long[pixelCount]));
		if (lastTop == top)
		{
			positionCounter.WriteFrom(buffer, pixelCount, ref position);
		}
		InterruptMonitor interruptMonitor = InterruptMonitor.ThreadLocalInstance;
		if (position < pixelCount)
		{
			// position counts the pixels already supplied by WriteFrom and shifts the first byte.
			// For 24 bpp with left 10, right 20 and position 0, firstByte is 30, lastByte is 479 /
			// 8 = 59 and bytesPerRow is 30.
			int firstByte = bitsPerPixel * (left + position) / 8;
			int lastByte = (bitsPerPixel * right - 1) / 8;
			int bytesPerRow = lastByte - firstByte + 1;
			int strip = 0;
			if (top > 0)
			{
				strip = stripIndex.FindStrip(top);
			}
			int row = top;
			while (position < pixelCount && row < bottom)
			{
				// The strip advances when the row reaches the first row of the next strip.
				if (row == stripIndex[strip + 1])
				{
					strip++;
				}
				// After a recovered failure the rest of that strip is background. With width 100,
				// top 0 and a limit of 16, pixels up to index 1600 are filled and row becomes 16.
				if (row < recoveredRowLimit)
				{
					int fillEnd = width * (recoveredRowLimit - top);
					FillBackground(buffer, pixelCount, fillEnd, ref position);
					row = position / width + top;
					continue;
				}
				if (left == regionLeft)
				{
					positionCounter.SeekRange(left, row);
				}
				long stripOffset = stripOffsets[strip];
				// Offset of the row's first needed byte: strip offset 5000, strip start 32, row
				// 35, rowStride 300 and firstByte 30 give 5000 + 900 + 30 = 5930.
				long rowOffset = (long)(row - stripIndex[strip]) * rowStride;
				long offset = stripOffset + rowOffset + firstByte;
				int rowCount = 1;
				// Consecutive rows are read in one piece only when the region covers whole rows,
				// up to the end of the strip or of the region. For strip rows 32 to 47, row 35 and
				// bottom 40, this gives 5 rows.
				if (firstByte == 0 && lastByte == lastRowByte)
				{
					rowCount = Math.Min(stripIndex[strip + 1] - row, bottom - row);
				}
				// Buffer index where the pixels of this read end; the inner loop keeps reading
				// entries until position reaches it.
				long targetPosition = (long)(row + rowCount - top) * width;
				long length = (long)rowCount * bytesPerRow * positionCounter.ReadPosition();
				TiffBufferReader reader = new TiffBufferReader(tiffStreamReader, offset, length);
				do
				{
					if (interruptMonitor != null && interruptMonitor.IsInterrupted)
					{
						throw new OperationInterruptedException(StringTable.DecodeString(2109497000));
					}
					RecoveryEntry entry = reader.Read();
					// A nonzero Source marks a failed read. With recovery enabled, the rest of the
					// strip becomes background and the loop moves on; otherwise it throws with the
					// strip number and the entry label.
					if ((int)entry.Source != 0)
					{
						if (loadOptions != null && loadOptions.DataRecoveryMode != DataRecoveryMode.Disabled)
						{
							recoveredRowLimit = stripIndex[strip + 1];
							int fillEnd = width * (recoveredRowLimit - top);
							FillBackground(buffer, pixelCount, fillEnd, ref position);
							break;
						}
						throw new TiffImageException(StringTable.DecodeString(2109496631) + strip + StringTable.DecodeString(2109495491) + entry.Label);
					}
					positionCounter.ReadInto(entry.Data, entry.Count, buffer, pixelCount, ref position);
				}
				while (position < targetPosition);
				row += rowCount;
			}
		}
		return buffer;
	}

	private object ReadYCbCrStrips(Rectangle rectangle)
	{
		// Only 32-bit output is supported for subsampled YCbCr.
		if (IsArgb64())
		{
			throw new NotImplementedException(StringTable.DecodeString(2109497144));
		}
		int width = rectangle.Width;
		int left = rectangle.Left;
		int height = rectangle.Height;
		int right = rectangle.Right;
		int top = rectangle.Top;
		int bottom = rectangle.Bottom;
		int pixelCount = width * height;
		int samplesPerPixel = GetTiffData().SamplesPerPixel;
		int subsamplingX = GetTiffData().YCbCrSubsampling[0];
		int subsamplingY = GetTiffData().YCbCrSubsampling[1];
		// Number of subsampling blocks across the image width, rounded up: width 101 with a
		// horizontal factor of 2 gives 51.
		int blocksPerRow = ((int)GetTiffData().Width + subsamplingX - 1) / subsamplingX;
		int firstBlockColumn = left / subsamplingX;
		// Max keeps the last column at or after left when the region has zero width. Left 10 and
		// right 20 with factor 2 give block columns 5 to 9.
		int lastBlockColumn = Math.Max(left, right - 1) / subsamplingX;
		long requiredBytes = ((!IsArgb64()) ? ((long)pixelCount * 4L) : ((long)pixelCount * 8L));
		IOffsetConverter offsetConverter;
		if (!IsArgb64() && (offsetConverter = pixelLoader as IOffsetConverter) != null)
		{
			requiredBytes += offsetConverter.ToOffset(pixelCount);
		}
		loader.SeekTo(requiredBytes);
		int position = 0;
		object buffer = ((!IsArgb64()) ? ((object)new int[pixelCount]) : ((object)new long[pixelCount]));
		if (lastTop == top)
		{
			positionCounter.WriteFrom(buffer, pixelCount, ref position);
		}
		if (position < pixelCount)
		{
			int firstByte = bitsPerPixel * (left + position) / 8;
			int lastByte = (bitsPerPixel * right - 1) / 8;
			int bytesPerRow = lastByte - firstByte + 1;
			int strip = 0;
			if (top > 0)
			{
				strip = stripIndex.FindStrip(top);
			}
			int row = top;
			while (position < pixelCount && row < bottom)
			{
				if (row == stripIndex[strip + 1])
				{
					strip++;
				}
				if (row < recoveredRowLimit)
				{
					int fillEnd = width * (recoveredRowLimit - top);
					FillBackground(buffer, pixelCount, fillEnd, ref position);
					row = position / width + top;
					continue;
				}
				if (left == regionLeft)
				{
					positionCounter.SeekRange(left, row);
				}
				int blockRow = row / subsamplingY;
				long stripOffset = stripOffsets[strip];
				// Reads up to the end of the current block row or the region's last row, whichever
				// comes first. For rows 0 to 9 with a vertical factor of 2, row 3 gives one row.
				int rowCount = Math.Min(Math.Max(top, bottom - 1) + 1 - row, (blockRow + 1) * subsamplingY - row);
				bool wholeRows = false;
				if (firstByte == 0 && lastByte == lastRowByte)
				{
					rowCount = Math.Min(stripIndex[strip + 1] - row, bottom - row);
					wholeRows = true;
				}
				int lastBlockRow = (row + rowCount - 1) / subsamplingY;
				// Pixel size of the block area to decode; block columns 5 to 9 with factor 2 give
				// a width of 10.
				int blockWidth = (lastBlockColumn - firstBlockColumn + 1) * subsamplingX;
				int blockHeight = (lastBlockRow - blockRow + 1) * subsamplingY;
				IByteFilter encoder = YCbCrSubsampledImage.CreateEncoder(loader.GetTiffOptions(), blockWidth, blockHeight, Options());
				int bytesPerBlock = encoder.GetBytesPerBlock();
				long offset = stripOffset + (long)(blockRow * blocksPerRow + firstBlockColumn) * (long)bytesPerBlock - (long)stripIndex[strip] * rowStride;
				long length = (long)blockWidth * (long)blockHeight * (long)bytesPerBlock;
				long targetPosition = (long)(row + rowCount - top) * (long)width;
				long wholeLength = (long)rowCount * (long)bytesPerRow;
				TiffBufferReader reader = new TiffBufferReader(tiffStreamReader, offset, length);
				do
				{
					RecoveryEntry entry = reader.Read();
					if ((int)entry.Source != 0)
					{
						if (loadOptions != null && loadOptions.DataRecoveryMode != DataRecoveryMode.Disabled)
						{
							recoveredRowLimit = stripIndex[strip + 1];
							int fillEnd = width * (recoveredRowLimit - top);
							FillBackground(buffer, pixelCount, fillEnd, ref position);
							break;
						}
						throw new TiffImageException(StringTable.DecodeString(2109496631) + strip + StringTable.DecodeString(2109495491) + entry.Label);
					}
					IList<byte> decoded = encoder.Filter(entry.Data);
					long rowLength = (wholeRows ? wholeLength : bytesPerRow);
					int rowsToCopy = (wholeRows ? 1 : rowCount);
					// Decoded bytes are passed on directly only for whole rows of exactly the
					// expected size; otherwise each row is cut out of the decoded block.
					bool useDecoded = wholeRows && decoded.Count == rowLength;
					IList<byte> rowBuffer = (useDecoded ? decoded : new byte[rowLength]);
					if (useDecoded)
					{
						positionCounter.ReadInto(rowBuffer, rowBuffer.Count, buffer, pixelCount, ref position);
					}
					else
					{
						for (int i = 0; i < rowsToCopy; i++)
						{
							// The decoded data is read as blockWidth pixels per row, with
							// samplesPerPixel bytes each. Row 3 in block row 1 with factor 2,
							// blockWidth 10, left 10, first block column 5 and 3 samples gives (1
							// * 10 + 0) * 3 = 30.
							long sourceIndex = ((row + i - blockRow * subsamplingY) * blockWidth + left - firstBlockColumn * subsamplingX) * samplesPerPixel;
							ArrayHelper2.CopyRange(decoded, (int)sourceIndex, rowBuffer, 0L, rowBuffer.Count);
							positionCounter.ReadInto(rowBuffer, rowBuffer.Count, buffer, pixelCount, ref position);
						}
					}
				}
				while (position < targetPosition);
				row += rowCount;
			}
		}
		return buffer;
	}
}
