using System;
using System.Threading.Tasks;
using SelneNo;
using SelneNo.CoreExceptions;

/// <summary>
/// Converts pixel rows from a source format to a target format.
/// </summary>
internal abstract class PixelRowConverter3
{
	/// <summary>
	/// Source rectangle
	/// </summary>
	public Rectangle SourceRect;
	/// <summary>
	/// Last bit of the source rectangle
	/// </summary>
	public int RightBitLimit;
	/// <summary>
	/// Last source byte index
	/// </summary>
	public int LastSourceByteIndex;
	/// <summary>
	/// Source format
	/// </summary>
	public PixelDataFormat SourceFormat;
	/// <summary>
	/// Row size in bytes
	/// </summary>
	public int RowBytes;
	/// <summary>
	/// Source bits per pixel
	/// </summary>
	public int SourceBitsPerPixel;
	/// <summary>
	/// First bit of the source rectangle
	/// </summary>
	public int LeftBitOffset;
	/// <summary>
	/// First source byte index
	/// </summary>
	public int FirstSourceByteIndex;
	/// <summary>
	/// Source stride
	/// </summary>
	public int SourceStride;
	/// <summary>
	/// Target stride
	/// </summary>
	public int TargetStride;
	/// <summary>
	/// Last byte index of a row
	/// </summary>
	public int LastRowByteIndex;
	/// <summary>
	/// Target format
	/// </summary>
	public PixelDataFormat TargetFormat;
	/// <summary>
	/// Target bits per pixel
	/// </summary>
	public int TargetBitsPerPixel;
	/// <summary>
	/// Target width
	/// </summary>
	public int TargetWidth;
	/// <summary>
	/// Pixels per source byte
	/// </summary>
	public int PixelsPerSourceByte;
	/// <summary>
	/// Source palette
	/// </summary>
	public IColorPalette SourcePalette;
	/// <summary>
	/// Target palette
	/// </summary>
	public IColorPalette TargetPalette;
	/// <summary>
	/// Color dithering mode
	/// </summary>
	public DitheringMethods DitheringMethod;
	/// <summary>
	/// Indexed color converter
	/// </summary>
	public IIndexedColorConverter IndexedConverter;
	/// <summary>
	/// Conversion mode
	/// </summary>
	public int ConversionMode;
	/// <summary>
	/// Color converter
	/// </summary>
	public IColorConverter ColorConverter;
	/// <summary>
	/// The source data
	/// </summary>
	protected object SourceData;
	/// <summary>
	/// The processing context
	/// </summary>
	protected ConversionFlags ProcessingContext;
	private int rightBorderWithRelocation;
	private bool initialized;
	private CachedColorPalette synchronizer;
	private int mask;
	private int shift;

	/// <summary>
	/// Converts rows of a single buffer.
	/// </summary>
	protected abstract void ConvertRow(byte[] src, int srcOffset, int bitOffset, int width, int height, byte[] dst, int dstOffset, int dstStride);

	/// <summary>
	/// Gets the cached palette.
	/// </summary>
	/// <returns></returns>
	protected CachedColorPalette GetSynchronizer()
	{
		return synchronizer;
	}
	private void SetSynchronizer(CachedColorPalette value)
	{
		synchronizer = value;
	}
	/// <summary>
	/// Gets the mask.
	/// </summary>
	/// <returns></returns>
	protected int GetMask()
	{
		return mask;
	}
	private void SetMask(int value)
	{
		mask = value;
	}
	/// <summary>
	/// Gets the shift.
	/// </summary>
	/// <returns>The shift.</returns>
	protected int GetShift()
	{
		return shift;
	}
	private void SetShift(int value)
	{
		shift = value;
	}
	/// <summary>
	/// Configures the target converter with the state of this one.
	/// </summary>
	/// <param name="target">The target converter.</param>
	public void CopyStateTo(PixelRowConverter3 target)
	{
		// Palettes, converters and SourceData are passed by reference and so are shared. Derived
		// fields are recomputed and revalidated, and the target's OnConfigured runs.
		target.Configure(TargetWidth, SourceStride, TargetStride, SourcePalette, TargetFormat, SourceRect, TargetPalette, SourceFormat, RowBytes, DitheringMethod, IndexedConverter, ColorConverter, ConversionMode, SourceData, ProcessingContext);
	}
	/// <summary>
	/// Configures the converter.
	/// </summary>
	public void Configure(int targetWidth, int sourceStride, int targetStride, IColorPalette sourcePalette, PixelDataFormat targetFormat, Rectangle sourceRect, IColorPalette targetPalette, PixelDataFormat sourceFormat, int rowBytes, DitheringMethods ditheringMethod, IIndexedColorConverter indexedConverter, IColorConverter colorConverter, int conversionMode, object sourceData, ConversionFlags processingContext)
	{
		TargetWidth = targetWidth;
		SourceStride = sourceStride;
		TargetStride = targetStride;
		TargetFormat = targetFormat;
		SourceRect = sourceRect;
		RowBytes = rowBytes;
		SourceFormat = sourceFormat;
		SourceBitsPerPixel = sourceFormat.BitsPerPixel;
		// Rectangle.Right is exclusive, so Right * bpp - 1 is the last bit of the last pixel. For
		// Left 3, Right 10 at 4 bpp: LeftBitOffset 12, RightBitLimit 39, bytes 1 to 4.
		LeftBitOffset = SourceRect.Left * SourceBitsPerPixel;
		RightBitLimit = SourceRect.Right * SourceBitsPerPixel - 1;
		FirstSourceByteIndex = LeftBitOffset / 8;
		LastSourceByteIndex = RightBitLimit / 8;
		// This is an inclusive byte count; the example above needs 4 bytes.
		int requiredBytes = LastSourceByteIndex - FirstSourceByteIndex + 1;
		SourceData = sourceData;
		ProcessingContext = processingContext;
		// A failed check here leaves the earlier fields already assigned. The initialized flag
		// keeps its old value.
		if (rowBytes < requiredBytes)
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312527528), StringDecoder.DecodeString(312527551) + requiredBytes.ToString() + StringDecoder.DecodeString(312527428));
		TargetBitsPerPixel = targetFormat.BitsPerPixel;
		// Rounds up to whole bytes: 24 bpp × 5 pixels is 120 bits, or 15 bytes. 1 bpp × 10 pixels
		// is 17 / 8 = 2 bytes.
		int requiredStride = (TargetBitsPerPixel * TargetWidth + 7) / 8;
		if (targetStride < requiredStride)
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312527385), StringDecoder.DecodeString(312527551) + requiredStride.ToString() + StringDecoder.DecodeString(312527404));
		// CalculateSpanBytes compares against this index to detect a span that covers a full row.
		LastRowByteIndex = (targetWidth * SourceBitsPerPixel - 1) / 8;
		rightBorderWithRelocation = (SourceRect.Right * TargetBitsPerPixel - 1) / 8;
		// Integer division gives 0 for sources deeper than 8 bpp.
		PixelsPerSourceByte = 8 / SourceBitsPerPixel;
		SourcePalette = sourcePalette;
		TargetPalette = targetPalette;
		DitheringMethod = ditheringMethod;
		IndexedConverter = indexedConverter;
		ConversionMode = conversionMode;
		ColorConverter = colorConverter;
		// The hook runs before initialized is set, so after a first Configure it sees every field
		// assigned while ConvertRegion would still throw.
		OnConfigured();
		initialized = true;
	}
	/// <summary>
	/// Converts the part of a source line with the specified width.
	/// </summary>
	public int ReadRegion(Rectangle bounds, byte[] src, int srcOffset, byte[] dest, int destOffset)
	{
		return ConvertRegion(bounds, src, srcOffset, dest, destOffset);
	}
	/// <summary>
	/// Converts the part of a source line with the specified width.
	/// </summary>
	public int ReadRegionFromRows(Rectangle bounds, byte[][] src, int srcOffset, byte[] dest, int destOffset)
	{
		return ConvertRegion(bounds, src, srcOffset, dest, destOffset);
	}
	/// <summary>
	/// Creates a destination color palette.
	/// </summary>
	/// <param name="srcPalette">The source palette.</param>
	/// <param name="bitsPerPixel">The bits per pixel.</param>
	/// <returns></returns>
	protected static IColorPalette ExpandPalette(IColorPalette srcPalette, int bitsPerPixel)
	{
		// 2^bpp entries, e.g. 16 for 4 bpp. A shorter palette is padded with 0 entries so every
		// index in range resolves. A palette that is long enough is returned as is.
		int lutSize = (int)Math.Pow(2, bitsPerPixel);
		IColorPalette result = srcPalette;
		if (srcPalette.EntriesCount < lutSize)
		{
			int[] srcPaletteEntries = srcPalette.Argb32Entries;
			int[] entries = new int[lutSize];
			Array.Copy(srcPaletteEntries, 0, entries, 0, srcPaletteEntries.Length);
			result = new ColorPalette(entries);
		}
		return result;
	}
	/// <summary>
	/// Converts indexed pixels.
	/// </summary>
	/// <param name="indexedColorConverter">The indexed color converter.</param>
	/// <param name="srcFormat">The source pixel format.</param>
	/// <param name="dstFormat">The destination pixel format.</param>
	/// <param name="width">The image width.</param>
	/// <param name="srcOffset">The source offset.</param>
	/// <returns></returns>
	protected byte[] ConvertIndexedPixels(IIndexedColorConverter indexedColorConverter, PixelDataFormat srcFormat, PixelDataFormat dstFormat, int width, int srcOffset)
	{
		object[] args = new object[] { this, indexedColorConverter, srcFormat, dstFormat, width, srcOffset };
		// The result is cast to byte[]; any other return type throws InvalidCastException.
		return (byte[])Resources.GetInterpreter().Invoke(Resources.OpenResource(), "@5Tl!1,CV-", args);
	}


	/// <summary>
	/// Converts rows held as separate channel planes.
	/// </summary>
	/// <param name="srcBuffer">The source buffer.</param>
	/// <param name="srcOffset">The source offset.</param>
	/// <param name="bitOffset">The bit offset.</param>
	/// <param name="width">The width.</param>
	/// <param name="height">The height.</param>
	/// <param name="dst">The destination.</param>
	/// <param name="dstOffset">The destination offset.</param>
	/// <param name="dstStride">Stride of the destination.</param>
	protected void ConvertRowsParallel(byte[][] srcBuffer, int srcOffset, int bitOffset, int width, int height, byte[] dst, int dstOffset, int dstStride)
	{
		RowCopyJob job = new RowCopyJob();

		job.DestOffset = dstOffset;
		job.DestRowStep = dstStride;
		job.SourceChannels = srcBuffer;

		job.SourceOffset = srcOffset;
		job.Owner = this;
		job.PixelWidth = width;
		job.Destination = dst;

		job.ChannelCount = TargetFormat.ChannelsCount;
		// The synchronizer exists only after InitializeMask. It is marked synchronized only when
		// rows convert concurrently below and share the cached palette.
		bool single = job.ChannelCount == 1;
		if (GetSynchronizer() != null)
			GetSynchronizer().IsSynchronized = !single;
		if (single)
		{
			// A single plane is already in row layout, so all rows convert in one call with no
			// interleaving.
			ConvertRow(job.SourceChannels[0], job.SourceOffset, bitOffset, job.PixelWidth, height, job.Destination, job.DestOffset, job.DestRowStep);
			return;
		}
		// Set only on the multi-channel path; it sizes each interleaved row buffer.
		job.DestStride = TargetStride;
		// One call per row. Rows write disjoint ranges at DestOffset + row × DestRowStep, so
		// ConvertRow must tolerate concurrent calls.
		Parallel.For(0, height, job.ConvertChannelRow);
	}
	/// <summary>
	/// Called when the converter has been configured.
	/// </summary>
	protected virtual void OnConfigured()
	{
	}
	/// <summary>
	/// Initializes the mask.
	/// </summary>
	protected void InitializeMask()
	{
		IColorPalette palette = TargetPalette;
		// A palette is required only for sources of 8 bpp or less. Deeper sources may pass a null
		// palette to the cache.
		if (SourceBitsPerPixel <= 8)
		{
			if (palette == null) throw new ArgumentNullException(StringDecoder.DecodeString(312528185), StringDecoder.DecodeString(312528091));
		}
		SetSynchronizer(new CachedColorPalette(palette, 262144, false));
		// 1 bpp gives mask 1, shift 7. 2 bpp gives mask 3, shift 6. 8 bpp gives mask 255, shift 0.
		// Above 8 bpp the shift is negative.
		int levels = (int)Math.Pow(2, SourceBitsPerPixel);
		SetMask(levels - 1);
		SetShift(8 - SourceBitsPerPixel);
	}
	/// <summary>
	/// Gets the size in bytes for the specified bounds.
	/// </summary>
	/// <param name="bitOffset">The bit offset.</param>
	/// <param name="width">The width.</param>
	/// <param name="height">The height.</param>
	/// <returns></returns>
	protected int CalculateSpanBytes(int bitOffset, int width, int height)
	{
		// Depths of 9 to 15 bits count as 16; other depths are kept.
		int dataBitsCount = TargetBitsPerPixel;
		if (dataBitsCount > 8)
		{
			if (dataBitsCount < 16) dataBitsCount = 16;
		}
		int bitsCount = SourceBitsPerPixel;
		if (bitsCount > 8)
		{
			if (bitsCount < 16) bitsCount = 16;
		}
		// Evaluated left to right: the target-bit offset becomes a pixel index, then a source-bit
		// offset. With target 24 bpp, source 8 bpp and offset 48: 2 pixels, 16 bits, left byte 2.
		// A width of 4 gives right byte 5 and size 4.
		int pixelsCount = bitOffset / dataBitsCount * bitsCount;
		int leftBorderInBytes = pixelsCount / 8;
		int rightBorderInBytes = (pixelsCount + width * bitsCount - 1) / 8;
		int srcSize = rightBorderInBytes - leftBorderInBytes + 1;
		// A full-width span over several rows uses RowBytes, so row padding is included.
		if ((leftBorderInBytes == 0) && (rightBorderInBytes == LastRowByteIndex) && (height > 1))
		{
			srcSize = RowBytes;
		}
		else
		{
			// Only when the target is at least twice the source depth: the span loses one byte
			// unless r ends a group of pixelsPerByte bytes or equals rightBorderWithRelocation.
			int pixelsPerByte = dataBitsCount / bitsCount;
			if (pixelsPerByte > 1)
			{
				int r = (bitOffset + width * dataBitsCount - 1) / 8;
				if ((r % pixelsPerByte < pixelsPerByte - 1) && (r != rightBorderWithRelocation))
					srcSize--;
			}
		}
		return srcSize;
	}
	/// <summary>
	/// Converts the specified region of the source buffer.
	/// </summary>
	/// <param name="bounds">The bounds.</param>
	/// <param name="srcBuffer">The source buffer.</param>
	/// <param name="srcOffset">The source offset.</param>
	/// <param name="dst">The destination.</param>
	/// <param name="dstOffset">The destination offset.</param>
	/// <returns></returns>
	private int ConvertRegion(Rectangle bounds, Array srcBuffer, int srcOffset, byte[] dst, int dstOffset)
	{
		// Configure must have run first.
		if (!initialized) throw new FrameworkException(StringDecoder.DecodeString(312528008));

		if (srcBuffer == null) throw new ArgumentNullException(StringDecoder.DecodeString(312528058));
		byte[][] srcBuffer2D = srcBuffer as byte[][];
		// For planes, only plane 0's length is checked; an empty outer array throws here.
		int srcBufferLength = (srcBuffer2D == null ? srcBuffer.Length : srcBuffer2D[0].Length);
		// srcOffset must lie in [0, length); the second test catches negative offsets.
		if (srcBufferLength - srcOffset <= 0 || srcBufferLength - srcOffset > srcBufferLength) throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312528049), StringDecoder.DecodeString(312527940));
		if (dst == null) throw new ArgumentNullException(StringDecoder.DecodeString(312527977));
		// dstOffset may equal dst.Length; the size check below rejects it if anything is written.
		if (dst.Length - dstOffset < 0 || dst.Length - dstOffset > dst.Length) throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312527996), StringDecoder.DecodeString(312527987));

		int dstSize = 0;
		int dstWidth, dstHeight;
		// Only the overlap with SourceRect converts. No overlap returns 0 and writes nothing.
		Rectangle inters = Rectangle.Intersect(SourceRect, bounds);
		dstWidth = inters.Width;
		dstHeight = inters.Height;
		if (dstWidth > 0 && dstHeight > 0)
		{
			int bitOffset = inters.Left * TargetBitsPerPixel;
			int rowOffset = (inters.Top - bounds.Top) * TargetStride;
			// For bounds.Left 0, inters.Left 2, 8 bpp, one row down, TargetStride 100 and
			// srcOffset 0, srcStart is 2 + 100 = 102.
			int srcStart = bitOffset / 8 - bounds.Left * TargetBitsPerPixel / 8 + rowOffset + srcOffset;
			int spanBytes = CalculateSpanBytes(bitOffset, dstWidth, dstHeight);
			// spanBytes also serves as the destination stride passed on.
			dstSize = spanBytes * dstHeight;
			if (dst.Length - dstOffset < dstSize) throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312528891), string.Format(StringDecoder.DecodeString(312527919), dstSize, dst.Length - dstOffset));
			byte[] srcBuffer1D = srcBuffer as byte[];
			if (srcBuffer1D != null) ConvertRow(srcBuffer1D, srcStart, bitOffset, dstWidth, dstHeight, dst, dstOffset, spanBytes);
			else ConvertRowsParallel(srcBuffer as byte[][], srcStart, bitOffset, dstWidth, dstHeight, dst, dstOffset, spanBytes);
		}
		return dstSize;
	}

	/// <summary>
	/// Holds per-call state for Parallel.For; each row is computed independently.
	/// </summary>
	private sealed class RowCopyJob
	{
		public int DestStride;
		public int DestOffset;
		public int DestRowStep;
		public byte[][] SourceChannels;
		public int SourceOffset;
		public int ChannelCount;
		public PixelRowConverter3 Owner;
		public int PixelWidth;
		public byte[] Destination;

		internal void ConvertChannelRow(int row)
		{
			// A fresh buffer per row keeps parallel rows from sharing memory. Positions no plane
			// fills stay 0.
			byte[] line = new byte[DestStride];
			int destOffset = DestOffset + row * DestRowStep;
			for (int channel = 0; channel < ChannelCount; channel++)
			{
				byte[] plane = SourceChannels[channel];
				// The interleaved offset divided by the channel count gives the plane offset.
				// Offset 0, row 2, stride 30, 3 channels: 60 / 3 = 20.
				int planeOffset = (SourceOffset + row * DestStride) / ChannelCount;
				// Stops where the plane runs out instead of reading past it.
				int limit = Math.Min(DestStride, (plane.Length - planeOffset) * ChannelCount);
				int index = channel;
				int planeIndex = planeOffset;
				// Channel c fills positions c, c + N, c + 2N and so on.
				while (index < limit)
				{
					line[index] = plane[planeIndex];
					index += ChannelCount;
					planeIndex++;
				}
			}
			// One interleaved row, starting at offset 0 and bit 0.
			Owner.ConvertRow(line, 0, 0, PixelWidth, 1, Destination, destOffset, DestRowStep);
		}
	}
}
