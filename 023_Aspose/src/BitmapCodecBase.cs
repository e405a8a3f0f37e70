/*
 * Decodes one region of a bitmap's pixel data in one of two ways. RunDecode hands bytes converted
 * to a target pixel format to an IProcessor. RunIntDecode hands int pixels to an IRegionMapper.
 * Each path builds a nested writer whose shared base reads the region's raw bytes: plain rows
 * through the owner's row layout, RLE8 or RLE4 streams expanded into a buffer the size of the
 * region, or block-compressed data read whole. The writer then converts the bytes, applies the
 * surface's extra data and passes the result on. SetSurface must run before either decode, since
 * both read the surface.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

internal abstract class BitmapCodecBase : EncodingLayout, Context2, ICodecBase
{
	/// <summary>
	/// May be null; CreateConverter then falls back to no conversion state and a default rendering
	/// intent.
	/// </summary>
	private readonly DecodeOptions options;
	/// <summary>
	/// Replaced on each SetSurface call and read by both decode paths and by both ApplyExtraData
	/// helpers.
	/// </summary>
	private ContentHolder<RasterImage> surface;

	/// <summary>
	/// Unpacks raw row bytes into int pixels for data that is not block-compressed; IntPixelWriter
	/// passes rowLength as the raw buffer length divided by the region height.
	/// </summary>
	public abstract void ReadPixelRows(int[] pixels, byte[] data, ImageRegion region, int rowLength);

	protected BitmapCodecBase(BitmapInfoHeader header, ByteSource source, ColorPalette3 palette, DecodeOptions options)
		: base(header, source, palette)
	{
		this.options = options;
	}

	public RasterImage GetSurface()
	{
		return surface.GetValue();
	}

	public void SetSurface(RasterImage image)
	{
		surface = new ContentHolder<RasterImage>(image);
	}

	/// <summary>
	/// Copies the header's palette and stride into a new context and maps the header bit count to a
	/// pixel format; any bit count other than 1, 2, 4, 8, 16, 24 or 32 throws
	/// NotSupportedException.
	/// </summary>
	public CallContext CreateContext()
	{
		CallContext context = new CallContext();
		BitmapInfoHeader header = this.GetHeader();
		context.SetPalette(this.GetPalette());
		context.SetStride(header.GetStride());
		switch (header.GetBitCount())
		{
		case 1:
			context.SetPixelFormat(PixelFormat2.GetIndexed1());
			break;
		case 2:
			context.SetPixelFormat(PixelFormat2.GetIndexed2());
			break;
		case 4:
			context.SetPixelFormat(PixelFormat2.GetIndexed4());
			break;
		case 8:
			context.SetPixelFormat(PixelFormat2.GetIndexed8());
			break;
		case 16:
			// For 16 bits per pixel, Bgr565 is chosen when GetSurface on this instance, cast to
			// Rgb16Converter, returns true; otherwise Bgr555.
			context.SetPixelFormat(((Rgb16Converter)(object)this).GetSurface() ? PixelFormat2.GetBgr565() : PixelFormat2.GetBgr555());
			break;
		case 24:
			context.SetPixelFormat(PixelFormat2.GetBgr24());
			break;
		case 32:
			context.SetPixelFormat(PixelFormat2.GetBgra32());
			break;
		default:
			throw new NotSupportedException(ResourceStrings.GetString(-1405867259) + header.GetBitCount() + ResourceStrings.GetString(-1405867256));
		}
		return context;
	}

	/// <summary>
	/// True for every header that is not block-compressed; subclasses can override it.
	/// </summary>
	public virtual bool IsReversed()
	{
		return !this.GetHeader().IsBlockCompressed();
	}

	/// <summary>
	/// The writer gets the surface's full width, not the region's, so GetRowByteCount can tell when
	/// a request covers whole rows.
	/// </summary>
	public void RunDecode(ImageRegion region, CallContext context, IProcessor processor)
	{
		RasterImage image = this.GetSurface();
		BitmapPixelWriter writer = new BitmapPixelWriter(this, context, processor, ((BindingSource)image).Width());
		writer.SetDataSource(image.GetDataSource());
		RenderDispatcher.Dispatch(region, writer, (IFilterSink)(object)options);
	}

	public void RunIntDecode(ImageRegion region, IRegionMapper mapper)
	{
		IntPixelWriter writer = new IntPixelWriter(this, mapper);
		writer.SetDataSource(this.GetSurface().GetDataSource());
		RenderDispatcher.Dispatch(region, writer, (IFilterSink)(object)options);
	}

	/// <summary>
	/// Hook called by BitmapPixelWriter with the raw bytes before conversion; the int path never
	/// calls it.
	/// </summary>
	public virtual void OnRawBytesDecoded(byte[] data)
	{
	}

	/// <summary>
	/// Byte-output writer: it caches the target format, palette and conversion settings from the
	/// CallContext at construction, so later changes to that context do not reach it.
	/// </summary>
	private sealed class BitmapPixelWriter : PixelReaderBase, IStreamSizer, CoverageBase, IDataSourceHolder
	{
		private readonly IProcessor processor;
		private readonly int imageWidth;
		private readonly PixelFormat2 targetFormat;
		private readonly ColorPalette3 targetPalette;
		private readonly ScanMode scanMode;
		private readonly IBlockProcessor blockProcessor;
		private readonly ProofingFlags proofingFlags;
		private readonly int renderFlags;
		private readonly int fullRowLength;

		public BitmapPixelWriter(BitmapCodecBase codec, CallContext context, IProcessor processor, int imageWidth)
			: base(codec)
		{
			this.processor = processor;
			this.imageWidth = imageWidth;
			targetFormat = context.GetPixelFormat();
			targetPalette = context.GetPalette();
			scanMode = context.GetScanMode();
			blockProcessor = context.GetBlockProcessor();
			proofingFlags = context.GetProofingFlags();
			renderFlags = context.GetRenderFlags();
			fullRowLength = context.GetStride();
		}

		/// <summary>
		/// The order matters: raw bytes are read and passed to the hook, then converted into a
		/// buffer sized for the target format, and only then patched with extra data, which expects
		/// converted pixels.
		/// </summary>
		public void WriteDecodedRows(ImageRegion region)
		{
			byte[] raw = ReadRowBytes(region);
			owner.OnRawBytesDecoded(raw);
			BitmapInfoHeader header = owner.GetHeader();
			// Converted rows are packed at the target row byte count, which can differ from the
			// raw row length when bit depths differ.
			byte[] converted = new byte[GetRowByteCount(region) * region.GetHeight()];
			CreateConverter(header, region).DecodeBytes(region, raw, 0, converted, 0);
			ApplyExtraData(converted, region);
			processor.Process(region, converted, region.GetLocation(), new Extent(region.GetRight(), region.GetBottom()));
		}

		/// <summary>
		/// Memory for one region: raw source bytes plus converted bytes, with the converted stride
		/// taken from a temporary header built from the full image width and the target bit depth.
		/// </summary>
		public ulong GetSizeFor(ImageRegion region)
		{
			ulong rawSize = SizeCalc.TotalSize<byte>(owner.GetRowLayout(region).RowLength * region.GetHeight());
			BitmapInfoHeader target = new BitmapInfoHeader();
			target.Reset();
			target.SetWidth(owner.GetHeader().GetWidth());
			target.SetBitCount((ushort)targetFormat.GetBitsPerPixel());
			ulong convertedSize = SizeCalc.TotalSize<byte>(target.GetStride() * region.GetHeight());
			return rawSize + convertedSize;
		}

		/// <summary>
		/// Same sum as GetSizeFor but for one row, so the total grows by this amount per added row.
		/// </summary>
		public ulong GetOffsetFor(ImageRegion region)
		{
			ulong rawSize = SizeCalc.TotalSize<byte>(owner.GetRowLayout(region).RowLength);
			BitmapInfoHeader target = new BitmapInfoHeader();
			target.Reset();
			target.SetWidth(owner.GetHeader().GetWidth());
			target.SetBitCount((ushort)targetFormat.GetBitsPerPixel());
			ulong convertedSize = SizeCalc.TotalSize<byte>(target.GetStride());
			return rawSize + convertedSize;
		}

		public ulong GetTotalSize()
		{
			// Fixed overhead per writer: the marshaled size of the layout struct, four ints and a
			// long (24 bytes), and two bytes.
			int layoutSize = Marshal.SizeOf(typeof(EncodingLayout.FileHeaderStruct));
			int fieldsSize = Marshal.SizeOf(typeof(int)) * 4 + Marshal.SizeOf(typeof(long));
			int flagsSize = Marshal.SizeOf(typeof(byte)) * 2;
			return (ulong)(layoutSize + fieldsSize + flagsSize);
		}

		/// <summary>
		/// Builds the converter from source layout and palette to the target format, passing along
		/// conversion state and rendering intent only when options exist.
		/// </summary>
		private BitPackedCodecBase CreateConverter(BitmapInfoHeader header, ImageRegion region)
		{
			object state = null;
			RenderingIntent intent = default(RenderingIntent);
			if (owner.options != null)
			{
				state = owner.options.ConversionState;
				intent = owner.options.RenderingIntent;
			}
			EncodingLayout.FileHeaderStruct layout = owner.GetRowLayout(region);
			return ColorConverterRegistry.ConvertCore(region.GetWidth(), region.GetHeight(), layout.RowLength, owner.GetPalette(), header.GetPixelFormat(), region, targetPalette, targetFormat, GetRowByteCount(region), scanMode, blockProcessor, proofingFlags, renderFlags, state, intent);
		}

		/// <summary>
		/// For a full-width region it returns the context stride, which includes any row padding.
		/// Otherwise it counts the bytes from the one holding the left pixel up to the byte
		/// boundary after the right edge. Example: 4 bits per pixel, left 3, right 10 gives skipped
		/// 12/8 = 1 and end (40+7)/8 = 5, so 4 bytes.
		/// </summary>
		private int GetRowByteCount(ImageRegion region)
		{
			int left = region.GetLeft();
			int right = region.GetRight();
			if (left == 0 && right == imageWidth)
			{
				return fullRowLength;
			}
			int bitsPerPixel = targetFormat.GetBitsPerPixel();
			int skipped = bitsPerPixel * left / 8;
			return (bitsPerPixel * right + 7) / 8 - skipped;
		}

		private void ApplyExtraData(byte[] data, ImageRegion region)
		{
			RasterImage image = owner.GetSurface();
			ExtraData extra = image.GetExtraData();
			PixelFormat2 format = targetFormat;
			// Extra data is applied only to 32-bit RGB or BGR targets, and only when it reports
			// that it applies to this image.
			if (extra != null && extra.AppliesTo((BindingSource)image) && format.GetBitsPerPixel() == 32 && (format.GetColorModel() == ColorSpace3.Rgb || format.GetColorModel() == ColorSpace3.Bgr))
			{
				extra.Apply(data, region);
			}
		}
	}

	/// <summary>
	/// Derives from the global type of the same name and adds access to the owning codec, whose
	/// header, source and layout every reader below uses.
	/// </summary>
	private class PixelReaderBase : global::PixelReaderBase
	{
		protected readonly BitmapCodecBase owner;

		protected PixelReaderBase(BitmapCodecBase owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Returns raw bytes for the region. RLE8 yields one byte per pixel and RLE4 two pixels per
		/// byte, both laid out row by row relative to the region's top-left. Block-compressed data
		/// comes back as read, and plain rows are copied using the owner's row layout.
		/// </summary>
		protected byte[] ReadRowBytes(ImageRegion region)
		{
			BitmapInfoHeader header = owner.GetHeader();
			if (header.GetCompression() == ColorModel2.Rle8)
			{
				// RLE8 is accepted only with 8 bits per pixel; any other bit count throws.
				if (header.GetBitCount() != 8)
				{
					throw new NotSupportedException(string.Format(ResourceStrings.GetString(-1405867343), header.GetBitCount()));
				}
				byte[] result = new byte[region.GetWidth() * region.GetHeight()];
				using (SubStream stream = new SubStream(owner.GetSource().GetStream(), (object)null))
				{
					// Decoding starts at the inner stream's current position, so that stream must
					// already sit at the start of the compressed data.
					stream.Position = stream.GetInnerStream().Position;
					int startRow;
					int step;
					// A non-negative header height means rows are stored bottom-up, so decoding
					// starts at the last row and steps upward. A negative height means top-down
					// from row 0.
					if (header.GetHeight() >= 0)
					{
						startRow = header.GetHeight() - 1;
						step = -1;
					}
					else
					{
						startRow = 0;
						step = 1;
					}
					DecodeRle8(stream, result, region, header.GetWidth(), startRow, step);
				}
				return result;
			}
			if (header.GetCompression() == ColorModel2.Rle4)
			{
				// RLE4 is accepted only with 4 bits per pixel.
				if (header.GetBitCount() != 4)
				{
					throw new NotSupportedException(string.Format(ResourceStrings.GetString(-1405867450), header.GetBitCount()));
				}
				// RLE4 packs two pixels per byte, so a row takes (width + 1) / 2 bytes.
				byte[] result = new byte[(region.GetWidth() + 1) / 2 * region.GetHeight()];
				using (SubStream stream = new SubStream(owner.GetSource().GetStream(), (object)null))
				{
					stream.Position = stream.GetInnerStream().Position;
					int startRow;
					int step;
					if (header.GetHeight() >= 0)
					{
						startRow = header.GetHeight() - 1;
						step = -1;
					}
					else
					{
						startRow = 0;
						step = 1;
					}
					DecodeRle4(stream, result, region, header.GetWidth(), startRow, step);
				}
				return result;
			}
			if (header.IsBlockCompressed())
			{
				return ReadCompressedBlock(region);
			}
			// Plain rows: each of the region's rows is RowLength bytes read at Offset plus row
			// index times Stride.
			EncodingLayout.FileHeaderStruct layout = owner.GetRowLayout(region);
			byte[] rows = new byte[layout.RowLength * region.GetHeight()];
			ReadRows(rows, layout.RowLength, layout.Offset, layout.Stride, region.GetHeight());
			return rows;
		}

		/// <summary>
		/// Reads two-byte records until y passes the region in the step direction or an
		/// end-of-bitmap record appears. Pixels outside the region are consumed but not stored, and
		/// runs and literals stop at the image width. The output must start zeroed, since skipped
		/// pixels keep whatever the buffer holds.
		/// </summary>
		private static void DecodeRle8(Stream stream, byte[] output, ImageRegion region, int width, int startRow, int step)
		{
			int x = 0;
			int y = startRow;
			// Bottom-up decoding stops once y drops below the region top; top-down stops once y
			// passes the region bottom.
			while (!(step < 0 && y < region.GetTop() || step > 0 && y > region.GetBottom()))
			{
				int first = stream.ReadByte();
				int second = stream.ReadByte();
				// A stream that ends mid-record throws InvalidDataException rather than returning
				// a partly filled buffer.
				if (first == -1 || second == -1)
				{
					throw new InvalidDataException(ResourceStrings.GetString(-1405867057));
				}
				// A nonzero first byte repeats the second byte that many times.
				if (first != 0)
				{
					int runLength = first & 255;
					for (int i = 0; i < runLength && x != width; i++, x++)
					{
						if (region.Contains(x, y))
						{
							int index = (y - region.GetTop()) * region.GetWidth() + (x - region.GetLeft());
							output[index] = (byte)second;
						}
					}
				}
				else if (second == 0)
				{
					x = 0;
					y += step;
				}
				else if (second == 1)
				{
					break;
				}
				else if (second == 2)
				{
					int deltaX = stream.ReadByte();
					int deltaY = stream.ReadByte();
					x += deltaX & 255;
					y += (deltaY & 255) * step;
					if (x >= width)
					{
						throw new IndexOutOfRangeException(ResourceStrings.GetString(-1405867047));
					}
				}
				else
				{
					// Literal of n bytes, padded to an even length: n = 3 reads (24+15)/16*2 = 4
					// bytes, and n = 4 also reads 4.
					int literalLength = second & 255;
					byte[] literal = new byte[(literalLength * 8 + 15) / 16 * 2];
					stream.Read(literal, 0, literal.Length);
					for (int i = 0; i < literalLength && x != width; i++, x++)
					{
						if (region.Contains(x, y))
						{
							int index = (y - region.GetTop()) * region.GetWidth() + (x - region.GetLeft());
							output[index] = literal[i];
						}
					}
				}
			}
		}

		/// <summary>
		/// Same record handling as DecodeRle8, but each pixel is a nibble placed by WriteRle4Run or
		/// ReadRle4Literal.
		/// </summary>
		private static void DecodeRle4(Stream stream, byte[] output, ImageRegion region, int width, int startRow, int step)
		{
			int x = 0;
			int y = startRow;
			while (!(step < 0 && y < region.GetTop() || step > 0 && y > region.GetBottom()))
			{
				int first = stream.ReadByte();
				int second = stream.ReadByte();
				if (first == -1 || second == -1)
				{
					throw new InvalidDataException(ResourceStrings.GetString(-1405867057));
				}
				if (first != 0)
				{
					WriteRle4Run(output, region, width, first, second, ref x, y);
				}
				else if (second == 0)
				{
					x = 0;
					y += step;
				}
				else if (second == 1)
				{
					break;
				}
				else if (second == 2)
				{
					int deltaX = stream.ReadByte();
					int deltaY = stream.ReadByte();
					x += deltaX & 255;
					y += (deltaY & 255) * step;
					if (x >= width)
					{
						throw new IndexOutOfRangeException(ResourceStrings.GetString(-1405867047));
					}
				}
				else
				{
					ReadRle4Literal(stream, output, region, width, second, ref x, y);
				}
			}
		}

		/// <summary>
		/// Reads count nibbles padded to a whole number of 16-bit words. Count 5 reads (20+15)/16*2
		/// = 4 bytes, and count 3 reads 2. It takes each byte's high nibble and then its low
		/// nibble, stopping after count pixels or at the image width.
		/// </summary>
		private static void ReadRle4Literal(Stream stream, byte[] output, ImageRegion region, int width, int countByte, ref int x, int y)
		{
			int count = countByte & 255;
			int length = (count * 4 + 15) / 16 * 2;
			byte[] data = new byte[length];
			stream.Read(data, 0, data.Length);
			int written = 0;
			for (int i = 0; i < length; i++)
			{
				if (x == width)
				{
					break;
				}
				byte high = (byte)(data[i] >> 4);
				if (region.Contains(x, y))
				{
					// Each output row holds (region width + 1) / 2 bytes. An even column offset
					// from the region's left edge goes in the high nibble and an odd one in the
					// low nibble, OR-ed into the zeroed buffer.
					int index = (y - region.GetTop()) * ((region.GetWidth() + 1) / 2) + (x - region.GetLeft()) / 2;
					if (((x - region.GetLeft()) & 1) == 0)
					{
						output[index] = (byte)(high << 4 | output[index]);
					}
					else
					{
						output[index] = (byte)(output[index] | high);
					}
				}
				x++;
				written++;
				if (written >= count)
				{
					break;
				}
				byte low = (byte)(data[i] & 15);
				if (region.Contains(x, y))
				{
					int index = (y - region.GetTop()) * ((region.GetWidth() + 1) / 2) + (x - region.GetLeft()) / 2;
					if (((x - region.GetLeft()) & 1) == 0)
					{
						output[index] = (byte)(low << 4 | output[index]);
					}
					else
					{
						output[index] = (byte)(output[index] | low);
					}
				}
				x++;
				written++;
				if (written >= count)
				{
					break;
				}
			}
		}

		/// <summary>
		/// Repeats the two nibbles of value in turn, high first. Value 0x3A with count 3 gives 3,
		/// A, 3.
		/// </summary>
		private static void WriteRle4Run(byte[] output, ImageRegion region, int width, int countByte, int value, ref int x, int y)
		{
			int count = countByte & 255;
			byte high = (byte)(value >> 4);
			byte low = (byte)(value & 15);
			for (int i = 0; i < count; i++)
			{
				if (x == width)
				{
					break;
				}
				if (region.Contains(x, y))
				{
					int index = (y - region.GetTop()) * ((region.GetWidth() + 1) / 2) + (x - region.GetLeft()) / 2;
					bool highNibble = ((x - region.GetLeft()) & 1) == 0;
					// Which nibble of value comes next follows the position within the run, while
					// where it lands follows x's parity relative to the region, so the two are
					// independent.
					byte nibble = i % 2 == 0 ? high : low;
					if (highNibble)
					{
						output[index] = (byte)(nibble << 4 | output[index]);
					}
					else
					{
						output[index] = (byte)(output[index] | nibble);
					}
				}
				x++;
			}
		}

		/// <summary>
		/// Reads exactly the size that DxtCodec.ComputeDxt1Size returns for the region, starting at
		/// the inner stream's current position.
		/// </summary>
		private byte[] ReadCompressedBlock(ImageRegion region)
		{
			byte[] data = new byte[DxtCodec.ComputeDxt1Size(region.GetWidth(), region.GetHeight())];
			using (SubStream stream = new SubStream(owner.GetSource().GetStream(), (object)null))
			{
				stream.Position = stream.GetInnerStream().Position;
				stream.Read(data, 0, data.Length);
			}
			return data;
		}

		/// <summary>
		/// Seeks before every row, so rows with a gap or a negative stride are read correctly.
		/// </summary>
		private void ReadRows(byte[] buffer, int rowLength, long offset, long stride, int rows)
		{
			using (SubStream stream = new SubStream(owner.GetSource().GetStream(), (object)null))
			{
				for (int row = 0; row < rows; row++)
				{
					stream.Position = offset;
					stream.Read(buffer, rowLength * row, rowLength);
					offset += stride;
				}
			}
		}
	}

	/// <summary>
	/// Int-output writer that decodes into one int per pixel and hands the result to the mapper; it
	/// does no format conversion and never calls the raw-bytes hook.
	/// </summary>
	private sealed class IntPixelWriter : PixelReaderBase, IStreamSizer, CoverageBase, IDataSourceHolder
	{
		private readonly IRegionMapper mapper;

		public IntPixelWriter(BitmapCodecBase codec, IRegionMapper mapper)
			: base(codec)
		{
			this.mapper = mapper;
		}

		public void WriteIntRows(ImageRegion region)
		{
			int count = region.GetWidth() * region.GetHeight();
			// A positive element limit is enforced before allocating; a limit of zero or less
			// means no check.
			if (MemoryLimits.GetMaxElementCount() > 0 && count > MemoryLimits.GetMaxElementCount())
			{
				throw new OutOfMemoryException();
			}
			int[] pixels = new int[count];
			byte[] raw = ReadRowBytes(region);
			// For RLE8 this equals the region width and for RLE4 (width + 1) / 2; for plain rows
			// it is the layout row length.
			int rowLength = raw.Length / region.GetHeight();
			DecodePixels(pixels, raw, region, rowLength);
			ApplyExtraData(pixels, region);
			mapper.MapRegion(region, pixels, region.GetLocation(), new Extent(region.GetRight(), region.GetBottom()));
		}

		public ulong GetSizeFor(ImageRegion region)
		{
			ulong pixelSize = SizeCalc.TotalSize<int>(region.GetWidth() * region.GetHeight());
			ulong rawSize = SizeCalc.TotalSize<byte>(owner.GetRowLayout(region).RowLength * region.GetHeight());
			return pixelSize + rawSize;
		}

		public ulong GetOffsetFor(ImageRegion region)
		{
			ulong pixelSize = SizeCalc.TotalSize<int>(region.GetWidth());
			ulong rawSize = SizeCalc.TotalSize<byte>(owner.GetRowLayout(region).RowLength);
			return pixelSize + rawSize;
		}

		public ulong GetTotalSize()
		{
			// Fixed overhead of one int plus one byte.
			return SizeCalc.TotalSize<int>(1) + SizeCalc.TotalSize<byte>(1);
		}

		private void DecodePixels(int[] pixels, byte[] raw, ImageRegion region, int rowLength)
		{
			// Block-compressed data goes through DxtCodec.Encode with the header's compression
			// value; everything else goes through the subclass's ReadPixelRows.
			if (owner.GetHeader().IsBlockCompressed())
			{
				DxtCodec.Encode(owner.GetHeader().GetCompression(), pixels, raw, region);
				return;
			}
			owner.ReadPixelRows(pixels, raw, region, rowLength);
		}

		private void ApplyExtraData(int[] pixels, ImageRegion region)
		{
			RasterImage image = owner.GetSurface();
			ExtraData extra = image.GetExtraData();
			if (extra != null && extra.AppliesTo((BindingSource)image))
			{
				PixelDecoder decoder = owner as PixelDecoder;
				// Extra data is skipped when the owner is a PixelDecoder whose file header type is
				// 17225.
				if (decoder == null || decoder.GetHeader().GetFileHeader().Type != 17225)
				{
					extra.Apply(pixels, region);
				}
			}
		}
	}
}
