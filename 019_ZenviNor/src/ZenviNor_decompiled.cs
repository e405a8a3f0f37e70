/// <summary>
/// Holds a BMP image type, an SVG image type, a palette lookup builder and three row converters.
/// BmpImage keeps its size, depth, compression and resolution in a header object, so each
/// constructor builds that header first and then assigns the palette. Saving goes through
/// LoadPixelData, which writes the header, then the palette, then pixel rows produced by a nested
/// renderer that clips each rectangle and writes either raw bytes or converted pixels. SvgImage
/// keeps its width and height beside a parsed document, renders that document once on demand in
/// CacheData, and reuses the stored result when writing. The two YCbCr converters write three bytes
/// per pixel, row by row, while PixelDecoder passes the whole block to its Converter.
/// </summary>
internal sealed class BmpImage : ImageBase3
{
	/// <summary>
	/// The defaults are 32 bits per pixel, Rgb compression and a resolution of 0.0 on both axes, so
	/// no palette is needed.
	/// </summary>
	public BmpImage(string path)
		: this(path, 32, ZenviNor.FileFormats.Bmp.BitmapCompression.Rgb, 0.0, 0.0)
	{
	}

	public BmpImage(string path, ushort bitsPerPixel, ZenviNor.FileFormats.Bmp.BitmapCompression compression, double horizontalResolution, double verticalResolution)
	{
		if (path == null)
		{
			throw new System.ArgumentNullException(StringTable.GetString(-933971682));
		}
		// The file is opened through a loader. When the loaded image is itself a BmpImage, its
		// header data is passed on, so V4 or V5 header fields are carried into the new header.
		ImageLoader3 loader = new ImageLoader3(path);
		if (loader.GetImage() is BmpImage bmpImage)
		{
			Initialize(loader, bitsPerPixel, compression, horizontalResolution, verticalResolution, bmpImage.header.GetHeaderData());
		}
		else
		{
			Initialize(loader, bitsPerPixel, compression, horizontalResolution, verticalResolution, null);
		}
	}

	public BmpImage(System.IO.Stream stream)
		: this(stream, 32, ZenviNor.FileFormats.Bmp.BitmapCompression.Rgb, 0.0, 0.0)
	{
	}

	public BmpImage(System.IO.Stream stream, ushort bitsPerPixel, ZenviNor.FileFormats.Bmp.BitmapCompression compression, double horizontalResolution, double verticalResolution)
	{
		if (stream == null)
		{
			throw new System.ArgumentNullException(StringTable.GetString(-933971693));
		}
		// A stream source never passes header data, so the header starts from defaults plus the
		// given arguments.
		Initialize(new ImageLoader3(stream), bitsPerPixel, compression, horizontalResolution, verticalResolution, null);
	}

	public BmpImage(RasterImage rasterImage)
		: this(rasterImage, 32, ZenviNor.FileFormats.Bmp.BitmapCompression.Rgb, 0.0, 0.0)
	{
	}

	public BmpImage(RasterImage rasterImage, ushort bitsPerPixel, ZenviNor.FileFormats.Bmp.BitmapCompression compression, double horizontalResolution, double verticalResolution)
	{
		if (rasterImage == null)
		{
			throw new System.ArgumentNullException(StringTable.GetString(-933971484));
		}
		Initialize(new ImageLoader3(rasterImage), bitsPerPixel, compression, horizontalResolution, verticalResolution, null);
	}

	public BmpImage(int width, int height)
		: this(width, height, 32, null, ZenviNor.FileFormats.Bmp.BitmapCompression.Rgb, 0.0, 0.0)
	{
	}

	public BmpImage(int width, int height, ushort bitsPerPixel, ZenviNor.IColorPalette palette)
		: this(width, height, bitsPerPixel, palette, ZenviNor.FileFormats.Bmp.BitmapCompression.Rgb, 0.0, 0.0)
	{
	}

	public BmpImage(int width, int height, ushort bitsPerPixel, ZenviNor.IColorPalette palette, ZenviNor.FileFormats.Bmp.BitmapCompression compression, double horizontalResolution, double verticalResolution)
	{
		Initialize(width, height, bitsPerPixel, palette, compression, horizontalResolution, verticalResolution, null);
	}

	/// <summary>
	/// Takes an already built header without validating it. This is used by Create, and the source
	/// is attached only when one is given.
	/// </summary>
	private BmpImage(BmpInfoHeader header, ZenviNor.IColorPalette palette, StreamSource source)
		: base(palette)
	{
		this.header = header;
		if (source != null)
		{
			AttachSource(source);
		}
	}

	public override ImageFormat FileFormat
	{
		get
		{
			return ImageFormat.Bmp;
		}
	}

	/// <summary>
	/// Returns the data of the current header, which SaveData and the setters below also change.
	/// </summary>
	public BmpHeaderData GetHeader()
	{
		return header.GetHeaderData();
	}

	public override ColorFormatKind DataOffset
	{
		get
		{
			return header.GetDataOffset();
		}
	}

	public override int DataSize
	{
		get
		{
			return header.GetDataSize();
		}
	}

	public ZenviNor.FileFormats.Bmp.BitmapCompression GetCompression()
	{
		return header.GetCompression();
	}

	public override int Width
	{
		get
		{
			return header.GetWidth();
		}
	}

	public override int Height
	{
		get
		{
			// A BMP header may hold a negative height, which marks rows stored top-down, so only
			// the magnitude is reported.
			return System.Math.Abs(header.GetHeight());
		}
	}

	public override int BitsPerPixel
	{
		get
		{
			return header.GetBitsPerPixel();
		}
	}

	public override double HorizontalResolution
	{
		get
		{
			return ResolutionConverter.ToDpi(header.GetXPixelsPerMeter());
		}
		set
		{
			// The current vertical value is passed back in so that only the horizontal axis
			// changes. Both values are stored as whole pixels per meter, so a value read back may
			// differ slightly from the one set.
			SetResolution(value, VerticalResolution);
		}
	}

	public override double VerticalResolution
	{
		get
		{
			return ResolutionConverter.ToDpi(header.GetYPixelsPerMeter());
		}
		set
		{
			SetResolution(HorizontalResolution, value);
		}
	}

	public override void SetResolution(double dpiX, double dpiY)
	{
		// Each dpi value is converted to pixels per meter and rounded to the nearest integer
		// before it is stored. For example, 3779.6 becomes 3780.
		header.SetXPixelsPerMeter((int)System.Math.Round(ResolutionConverter.ToPixelsPerMeter(dpiX)));
		header.SetYPixelsPerMeter((int)System.Math.Round(ResolutionConverter.ToPixelsPerMeter(dpiY)));
	}

	public override ParentFrame CreateDefaultOptions(object[] args)
	{
		return new BmpOptions();
	}

	public override IntSize CreateBitmap()
	{
		// Any depth not listed, including 32, falls back to 32 bpp RGB. A depth of 16 is treated
		// as RGB555.
		PixelFormatKind pixelFormat = PixelFormatKind.Format32bppRgb;
		int bitsPerPixel = BitsPerPixel;
		switch (bitsPerPixel)
		{
		case 1:
			pixelFormat = PixelFormatKind.Format1bppIndexed;
			break;
		case 4:
			pixelFormat = PixelFormatKind.Format4bppIndexed;
			break;
		case 8:
			pixelFormat = PixelFormatKind.Format8bppIndexed;
			break;
		case 16:
			pixelFormat = PixelFormatKind.Format16bppRgb555;
			break;
		case 24:
			pixelFormat = PixelFormatKind.Format24bppRgb;
			break;
		}
		IntSize bitmap = new IntSize(Width, Height, pixelFormat);
		// All pixels inside Bounds are loaded as ARGB32 and copied into the bitmap, using the
		// palette for the indexed formats.
		int[] pixels = LoadArgb32Pixels(Bounds);
		BitmapHelper.FillBitmap(bitmap, pixels, Bounds, GetPalette());
		return bitmap;
	}

	internal static BmpImage Create(BmpInfoHeader header, ZenviNor.IColorPalette palette, StreamSource source)
	{
		return new BmpImage(header, palette, source);
	}

	/// <summary>
	/// The order is header, palette, then pixel rows. The writer is created only after the first
	/// two are written, so the rows follow them in the stream.
	/// </summary>
	internal static void LoadPixelData(RasterImage image, ZenviNor.StreamContainer stream, BmpInfoHeader header, ZenviNor.IColorPalette palette, ZenviNor.Rectangle bounds)
	{
		header.WriteTo(stream);
		WritePalette(header, palette, stream);
		BmpDataWriter writer = BmpWriterFactory.Create(stream, header, palette);
		// The color info tells the renderer and the raw-data path how the target stores pixels:
		// the format and data size come from the header, and the conversion settings come from the
		// image.
		ColorSpaceInfo colorInfo = new ColorSpaceInfo();
		colorInfo.SetFormat(header.GetDataOffset());
		colorInfo.SetPalette(palette);
		colorInfo.SetConversionMode(image.GetConversionMode());
		colorInfo.SetUseCustomConverter(image.GetUseCustomConverter());
		colorInfo.SetDataMode(image.GetDataMode());
		colorInfo.SetDataSize(header.GetDataSize());
		BmpRegionRenderer renderer = new BmpRegionRenderer(image, writer, colorInfo, bounds);
		// The renderer visits image.Bounds piece by piece. BmpRegionRenderer.Process clips each
		// piece to the bounds passed in here.
		ImageRenderer3.Render(image.Bounds, (FillOperation)renderer, (IFrameSink)image);
		// For RLE8 and RLE4 the stream is left at the length that was written. For the other
		// compressions the length is set to the file size recorded in the header.
		if (!header.IsRle8() && !header.IsRle4())
		{
			stream.Length = header.GetFileSize();
		}
	}

	protected override bool IsFlagSupported(ExportImage.LayerInfo flag)
	{
		// Resolution and palette are stored in the BMP header, so both are reported as supported
		// on top of what the base type allows.
		if (flag == ExportImage.LayerInfo.Resolution || flag == ExportImage.LayerInfo.Palette)
		{
			return true;
		}
		return base.IsFlagSupported(flag);
	}

	protected override void SaveData(System.IO.Stream stream)
	{
		if (GetPalette() != null)
		{
			uint previousColorsUsed = header.GetColorsUsed();
			// Compact or not, the palette is counted by the entries it holds, which is what
			// WritePalette writes. The pixel data offset then moves past 4 bytes per entry.
			header.SetColorsUsed((uint)GetPalette().EntriesCount);
			// The previous palette size is taken off the offset already in the header, so repeated
			// calls to SaveData keep the same offset.
			header.SetPixelDataOffset(header.GetPixelDataOffset() - previousColorsUsed * 4 + header.GetColorsUsed() * 4);
		}
		// The container is disposed in the finally block even if writing fails.
		ZenviNor.StreamContainer streamContainer = new ZenviNor.StreamContainer(stream);
		try
		{
			LoadPixelData(this, streamContainer, header, GetPalette(), Bounds);
		}
		finally
		{
			((System.IDisposable)streamContainer).Dispose();
		}
	}

	/// <summary>
	/// Only the header changes here. Width and Height read from it, so they report the new size
	/// right away.
	/// </summary>
	protected override void UpdateDimensions(int newWidth, int newHeight)
	{
		header.SetWidth(newWidth);
		header.SetHeight(newHeight);
	}

	protected override void ValidatePalette(ZenviNor.IColorPalette oldPalette, ZenviNor.IColorPalette newPalette)
	{
		// At 1, 4 and 8 bits per pixel, each pixel is an index into the palette, so the palette
		// must exist and hold at least one entry. Other depths leave the check to the base type.
		if (BitsPerPixel == 1 || BitsPerPixel == 4 || BitsPerPixel == 8)
		{
			if (newPalette == null)
			{
				throw new System.ArgumentNullException(StringTable.GetString(-933971463), StringTable.GetString(-933971470));
			}
			if (newPalette.EntriesCount == 0)
			{
				throw new System.ArgumentOutOfRangeException(StringTable.GetString(-933971535), StringTable.GetString(-933971574));
			}
		}
		base.ValidatePalette(oldPalette, newPalette);
	}

	private static void WritePalette(BmpInfoHeader header, ZenviNor.IColorPalette palette, ZenviNor.StreamContainer stream)
	{
		// The same rule applies when writing: an indexed depth with no palette throws before any
		// entry is written.
		if ((header.GetBitsPerPixel() == 1 || header.GetBitsPerPixel() == 4 || header.GetBitsPerPixel() == 8) && palette == null)
		{
			throw new System.ArgumentNullException(StringTable.GetString(-933971882), StringTable.GetString(-933971470));
		}
		if (palette != null)
		{
			// Each entry is written as 4 bytes in blue, green, red, reserved order, and the
			// reserved byte is set to 255. For example, color 0xFF336699 is written as 0x99, 0x66,
			// 0x33, 0xFF. The palette's own alpha is not written.
			byte[] entry = new byte[4];
			for (int i = 0; i < palette.EntriesCount; i++)
			{
				entry[3] = byte.MaxValue;
				int argb32Color = palette.GetArgb32Color(i);
				byte red = (byte)(argb32Color >> 16);
				byte green = (byte)(argb32Color >> 8);
				byte blue = (byte)argb32Color;
				entry[2] = red;
				entry[1] = green;
				entry[0] = blue;
				stream.Write(entry);
			}
		}
	}

	/// <summary>
	/// The source is attached before the header is built. If anything throws, the loader is
	/// disposed and the exception is rethrown, so a failed constructor does not keep the opened
	/// source.
	/// </summary>
	private void Initialize(ImageLoader3 loader, ushort bitsPerPixel, ZenviNor.FileFormats.Bmp.BitmapCompression compression, double horizontalResolution, double verticalResolution, BmpHeaderData headerData)
	{
		try
		{
			AttachSource(loader);
			Initialize(loader.GetImage().Width, loader.GetImage().Height, bitsPerPixel, loader.GetImage().GetPalette(), compression, horizontalResolution, verticalResolution, headerData);
		}
		catch
		{
			loader.Dispose();
			throw;
		}
	}

	private void Initialize(int width, int height, ushort bitsPerPixel, ZenviNor.IColorPalette palette, ZenviNor.FileFormats.Bmp.BitmapCompression compression, double horizontalResolution, double verticalResolution, BmpHeaderData headerData)
	{
		// A negative height is rejected here, so headers built by this path are never top-down.
		if (height < 0)
		{
			throw new ZenviNor.CadExceptions.ImageFormats.BmpImageException(StringTable.GetString(-933983335));
		}
		// Any depth of 8 or less needs a palette, not only 1, 4 and 8.
		if (bitsPerPixel <= 8 && palette == null)
		{
			throw new System.ArgumentException(StringTable.GetString(-933983628), StringTable.GetString(-933971925));
		}
		// Defaults are applied first, and then the explicit size, depth and compression are set on
		// top of them.
		BmpInfoHeader newHeader = new BmpInfoHeader(headerData);
		newHeader.InitializeDefaults();
		newHeader.SetHeight(height);
		newHeader.SetWidth(width);
		newHeader.SetBitsPerPixel(bitsPerPixel);
		newHeader.SetCompression(compression);
		// V4 and V5 header data is copied into the new header after the basic fields are set.
		if (headerData != null)
		{
			if (headerData is BmpV4HeaderData)
			{
				BmpV4HeaderData.CopyTo((BmpV4HeaderData)(object)headerData, (BmpV4HeaderData)(object)newHeader.GetHeaderData());
			}
			if (headerData is BmpV5HeaderData)
			{
				BmpV5HeaderData.CopyTo((BmpV5HeaderData)(object)headerData, (BmpV5HeaderData)(object)newHeader.GetHeaderData());
			}
		}
		// The resolution is set after the V4/V5 copy, so the given arguments are the last values
		// written for it.
		newHeader.SetXPixelsPerMeter((int)System.Math.Round(ResolutionConverter.ToPixelsPerMeter(horizontalResolution)));
		newHeader.SetYPixelsPerMeter((int)System.Math.Round(ResolutionConverter.ToPixelsPerMeter(verticalResolution)));
		// The header is assigned before the palette. From this point, header-backed properties
		// such as BitsPerPixel read the new header.
		header = newHeader;
		AssignPalette(palette);
	}

	/// <summary>
	/// Writes one rectangle of an image into the BMP data writer. It also reports row and region
	/// sizes so that callers can estimate memory.
	/// </summary>
	private sealed class BmpRegionRenderer : ObjectBase, FillOperation, IMemoryEstimator
	{
		private readonly RasterImage image;

		private readonly BmpDataWriter writer;

		private readonly ColorSpaceInfo colorInfo;

		private readonly ZenviNor.Rectangle bounds;

		public BmpRegionRenderer(RasterImage image, BmpDataWriter writer, ColorSpaceInfo colorInfo, ZenviNor.Rectangle bounds)
		{
			this.image = image;
			this.writer = writer;
			this.colorInfo = colorInfo;
			this.bounds = bounds;
		}

		public DecoderOptions Surface
		{
			get
			{
				return image.Surface;
			}
			set
			{
				throw new System.NotSupportedException();
			}
		}

		public void Process(ZenviNor.Rectangle rectangle)
		{
			// The rectangle is clipped to the bounds being saved. A rectangle with no overlap
			// writes nothing.
			rectangle = ZenviNor.Rectangle.Intersect(bounds, rectangle);
			if (rectangle.Width > 0 && rectangle.Height > 0)
			{
				BmpScanlineWriter scanlineWriter = new BmpScanlineWriter(writer);
				// Raw bytes are passed through only when the writer needs no conversion, can take
				// raw data, and the image has raw data in a compatible layout. In every other case
				// pixels go through the ARGB pipeline.
				if (!writer.RequiresConversion() && image.IsRawDataAvailable && image.IsRawDataCompatible && writer.CanWriteRaw())
				{
					RegionSink sink = new RegionSink(image, colorInfo, bounds, (ClipRegion2)scanlineWriter);
					try
					{
						image.LoadRawData(rectangle, bounds, colorInfo, (ClipRegion2)sink);
					}
					finally
					{
						((System.IDisposable)sink).Dispose();
					}
				}
				else
				{
					PixelPipeline pipeline = new PixelPipeline(image, bounds, (IPixelSink)scanlineWriter, image.GetDataLoadOptions());
					try
					{
						// With a transparent color set, pixels of that color are replaced by the
						// background color before they reach the pipeline.
						if (image.HasTransparentColor)
						{
							IPixelSink filter = new BackgroundFilter(image.TransparentColor.ToArgb(), image.BackgroundColor.ToArgb(), pipeline);
							image.LoadPixels(rectangle, filter);
						}
						else
						{
							image.LoadPixels(rectangle, pipeline);
						}
					}
					finally
					{
						((System.IDisposable)pipeline).Dispose();
					}
				}
			}
		}

		public ulong GetRegionSize(ZenviNor.Rectangle rectangle)
		{
			BmpLayout.RowInfo rowInfo = writer.GetRowInfo(rectangle);
			// The region size is the writer's row stride times the row count. For example, a
			// stride of 12 bytes over 10 rows gives 120.
			return (ulong)(rowInfo.Stride * rectangle.Height);
		}

		public ulong GetRowSize(ZenviNor.Rectangle rectangle)
		{
			BmpLayout.RowInfo rowInfo = writer.GetRowInfo(rectangle);
			return (ulong)rowInfo.Stride;
		}

		public ulong GetOverheadSize()
		{
			int rowInfoSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(BmpLayout.RowInfo));
			// This counts four int fields and one long: 4 × 4 + 8 = 24 bytes, plus the size of
			// RowInfo.
			int fieldsSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(int)) * 4 + System.Runtime.InteropServices.Marshal.SizeOf(typeof(long));
			return (ulong)(rowInfoSize + fieldsSize);
		}

		/// <summary>
		/// Adapts both sink interfaces to the BMP writer: ARGB pixel arrays go to WritePixels, and
		/// raw byte arrays go to WriteBytes from offset 0.
		/// </summary>
		internal sealed class BmpScanlineWriter : IPixelSink, ClipRegion2
		{
			private readonly BmpDataWriter writer;

			public BmpScanlineWriter(BmpDataWriter writer)
			{
				this.writer = writer;
			}

			public void Process(ZenviNor.Rectangle rectangle, int[] pixels, ZenviNor.Point start, ZenviNor.Point end)
			{
				writer.WritePixels(rectangle, pixels);
			}

			public void Process(ZenviNor.Rectangle rectangle, byte[] data, ZenviNor.Point start, ZenviNor.Point end)
			{
				writer.WriteBytes(rectangle, data, 0);
			}

			/// <summary>
			/// The overload that takes load options is not supported and throws.
			/// </summary>
			public void Process(ZenviNor.Rectangle rectangle, byte[] data, ZenviNor.Point start, ZenviNor.Point end, LoadOptions loadOptions)
			{
				throw new System.NotSupportedException();
			}
		}
	}
}
/// <summary>
/// Builds a 256-entry table that maps one packed byte of palette indices to the BGR bytes of every
/// pixel it holds.
/// </summary>
internal sealed class PaletteLookupBuilder : PaletteBuilderBase
{
	protected override byte[][] BuildLookupTable(int[] palette)
	{
		byte[][] table = new byte[256][];
		for (int i = 0; i < 256; i++)
		{
			table[i] = new byte[BytesPerPixel * PixelsPerByte];
			int offset = 0;
			for (int j = 0; j < PixelsPerByte; j++)
			{
				// Indices are read from the high bits down. For example, with BitsPerIndex 4 and
				// IndexMask 15, byte 0xA3 yields index 10 at a shift of 4 and then index 3 at a
				// shift of 0.
				int index = (i >> 8 - (j + 1) * BitsPerIndex) & IndexMask;
				int color = palette[index];
				byte red = (byte)(color >> 16);
				byte green = (byte)(color >> 8);
				byte blue = (byte)color;
				// The colors are stored as blue, green, red, three bytes per pixel, in the same
				// order as the pixels inside the byte.
				table[i][offset++] = blue;
				table[i][offset++] = green;
				table[i][offset++] = red;
			}
		}
		return table;
	}
}
/// <summary>
/// Converts rows of 4-byte pixels into 3-byte pixels by adding precomputed table terms for the
/// first three source bytes.
/// </summary>
internal sealed class YCbCrLookupConverter : BitmapConverterBase
{
	protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
	{
		for (int row = 0; row < rows; row++)
		{
			int sourceIndex = sourceOffset + SourceStride * row;
			int destinationIndex = row * destinationStride + destinationOffset;
			for (int column = 0; column < width; column++)
			{
				byte first = source[sourceIndex++];
				byte second = source[sourceIndex++];
				byte third = source[sourceIndex++];
				// The fourth source byte is skipped.
				sourceIndex++;
				// Each output byte adds three table entries, one per input byte, and drops the 16
				// fraction bits with the shift. No clamping is applied here.
				destination[destinationIndex++] = (byte)((LookupTable[first] + LookupTable[second + 256] + LookupTable[third + 512]) >> 16);
				destination[destinationIndex++] = (byte)((LookupTable[first + 768] + LookupTable[second + 1024] + LookupTable[third + 1280]) >> 16);
				destination[destinationIndex++] = (byte)((LookupTable[first + 1280] + LookupTable[second + 1536] + LookupTable[third + 1792]) >> 16);
			}
		}
	}
}
/// <summary>
/// An SVG image whose data lives in an SvgDocument. The stored width and height are what Width and
/// Height return.
/// </summary>
internal sealed class SvgImage : MultiLayerMarker
{
	/// <summary>
	/// This becomes true once CacheData has ensured a render result exists. Nothing in this type
	/// sets it back to false.
	/// </summary>
	private bool isCached;

	public override bool IsCached => isCached;

	public SvgImage(string path)
	{
		isCached = false;
		if (path == null)
		{
			throw new System.ArgumentNullException(StringTable.GetString(-933762940));
		}
		Initialize(new ImageLoader3(path));
	}

	public SvgImage(System.IO.Stream stream)
	{
		isCached = false;
		if (stream == null)
		{
			throw new System.ArgumentNullException(StringTable.GetString(-933762919));
		}
		// The whole stream is parsed up front, and the document is built directly from the parsed
		// data.
		ZenviNor.StreamContainer container = new ZenviNor.StreamContainer(stream);
		SvgData data = ReadDocument(container);
		SvgDocument svgDocument = new SvgDocument(data, null);
		Initialize((IBitmapSource)svgDocument, svgDocument.GetWidth(), svgDocument.GetHeight());
	}

	public SvgImage(int width, int height)
		: this(new SvgOptions(), width, height)
	{
	}

	/// <summary>
	/// Builds a minimal document: a root element with one child whose attributes hold the width and
	/// height. The given options are kept as they are, and no loader is attached.
	/// </summary>
	public SvgImage(SvgOptions options, int width, int height)
	{
		isCached = false;
		svgOptions = options;
		this.width = width;
		this.height = height;
		SvgData data = new SvgData
		{
			Root = new SvgElement()
		};
		data.Root.SetName(StringTable.GetString(-934225882));
		SvgElement element = new SvgElement();
		element.SetName(StringTable.GetString(-933972133));
		element.SetAttributes(new System.Data.PropertyCollection());
		element.GetAttributes().Add(StringTable.GetString(-934201196), width);
		element.GetAttributes().Add(StringTable.GetString(-934201215), height);
		data.Root.GetChildren().Add(0, element);
		document = new SvgDocument(data, null);
	}

	private SvgImage(int width, int height, IBitmapSource source)
	{
		isCached = false;
		Initialize(source, width, height);
	}

	public override int BitsPerPixel
	{
		get
		{
			// The image is vector data, so it has no pixel depth.
			throw new System.NotSupportedException();
		}
	}

	public override int Height
	{
		get
		{
			return height;
		}
	}

	public override int Width
	{
		get
		{
			return width;
		}
	}

	public override ImageFormat FileFormat
	{
		get
		{
			return ImageFormat.Svg;
		}
	}

	internal ExportImage GetCachedImage()
	{
		if (document == null)
		{
			return null;
		}
		return document.GetImage();
	}

	/// <summary>
	/// Returns null when there is no document, or when the document has no stored render result
	/// yet.
	/// </summary>
	internal RenderResult GetDataSource()
	{
		RenderResult result = null;
		if (document != null)
		{
			result = document.GetRenderResult();
		}
		return result;
	}

	internal SvgDocument GetDocument()
	{
		return document;
	}

	/// <summary>
	/// Only a call with exactly three arguments, a Color followed by two values convertible to int,
	/// builds SVG raster options. Any other call falls back to the base options. For example, a
	/// page width of "640" or 480.6 converts to 640 or 481.
	/// </summary>
	public override ParentFrame CreateOptions(object[] args)
	{
		if (args.Length != 3)
		{
			return base.CreateOptions(args);
		}
		ZenviNor.Color backgroundColor;
		try
		{
			backgroundColor = (ZenviNor.Color)args[0];
		}
		catch
		{
			return base.CreateOptions(args);
		}
		int pageWidth;
		try
		{
			pageWidth = System.Convert.ToInt32(args[1]);
		}
		catch (System.Exception)
		{
			return base.CreateOptions(args);
		}
		int pageHeight;
		try
		{
			pageHeight = System.Convert.ToInt32(args[2]);
		}
		catch (System.Exception)
		{
			return base.CreateOptions(args);
		}
		SvgRasterOptions rasterOptions = new SvgRasterOptions();
		rasterOptions.SetBackgroundColor(backgroundColor);
		rasterOptions.SetPageWidth(pageWidth);
		rasterOptions.SetPageHeight(pageHeight);
		return rasterOptions;
	}

	public override void CacheData()
	{
		VerifyNotDisposed();
		// The render runs at most once. A render result already stored on the document is kept,
		// and the debug log is written on every call.
		if (!isCached)
		{
			if (GetDocument().GetRenderResult() == null)
			{
				GetDocument().SetRenderResult(GetDocument().Render());
			}
			isCached = true;
		}
		DebugLog.Write(StringTable.GetString(-933762926), LogLevel.Debug);
	}

	protected override ExportImage ResolveRegion(ParentFrame frame, ZenviNor.Rectangle region, RasterizationOptionsBase options)
	{
		bool isVector = options is VectorRasterizationOptions;
		ExportImage result;
		// Non-vector options with a visible region resolve to this image. Otherwise vector options
		// also give this image, and anything else gives the cached image.
		if (!isVector && region.IsVisible)
		{
			result = this;
		}
		else
		{
			ExportImage image = (isVector ? this : GetCachedImage());
			// Raster options are applied under the lock on this object, which SaveData also takes
			// while writing.
			if ((object)image == (object)GetCachedImage())
			{
				lock (this)
				{
					ApplyContext(frame.GetRasterOptions());
				}
			}
			DebugLog.Write(StringTable.GetString(-933761159), LogLevel.Debug);
			result = image;
		}
		return result;
	}

	protected override void SaveData(System.IO.Stream stream)
	{
		System.IO.Stream target = stream;
		string tempPath = string.Empty;
		try
		{
			// When a source container is attached, the SVG is written to a randomly named temp
			// file first, and then copied into the caller's stream from position 0.
			bool useTempFile = SourceContainer != null;
			if (useTempFile)
			{
				tempPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
				target = new System.IO.FileStream(tempPath, System.IO.FileMode.Create);
			}
			SvgOptions options;
			lock (this)
			{
				SvgOptions saveOptions = new SvgOptions();
				SvgRasterOptions rasterOptions = new SvgRasterOptions();
				// The page size is set to the image's current size.
				rasterOptions.SetPageSize((ZenviNor.SizeF)Size);
				saveOptions.SetRasterOptions(rasterOptions);
				options = saveOptions;
				WriteImage(target, this, options, Bounds);
			}
			if (useTempFile)
			{
				target.Position = 0L;
				StreamCopier.Copy(target, stream, StringTable.GetString(-933761186));
			}
			DebugLog.Write(StringTable.GetString(-933761234), LogLevel.Debug);
		}
		finally
		{
			try
			{
				// Only the temp stream is disposed and its file deleted. The caller's stream stays
				// open, and any error during this cleanup is ignored.
				if (target != stream)
				{
					target.Dispose();
					System.IO.File.Delete(tempPath);
				}
			}
			catch
			{
			}
		}
	}

	public override void Resize(int newWidth, int newHeight, InterpolationMode2 mode)
	{
		// The document gets both the new size and the old size. The stored width and height are
		// then read back from the document rather than taken from the arguments.
		document.Resize(newWidth, newHeight, width, height);
		width = document.GetWidth();
		height = document.GetHeight();
		DebugLog.Write(StringTable.GetString(-933761226), LogLevel.Debug);
	}

	public override void Resize(int newWidth, int newHeight, BrushStyle style)
	{
		// This overload ignores the brush style and resizes with no interpolation.
		ResizeCore(newWidth, newHeight, InterpolationMode2.None);
	}

	public override void RotateFlip(ZenviNor.RotateFlipType rotateFlipType)
	{
		throw new System.NotSupportedException();
	}

	public override void SetPalette(ZenviNor.IColorPalette palette, bool updateColors)
	{
		throw new System.NotSupportedException();
	}

	internal override void AttachContext(object context)
	{
		// The context goes to the cached image first, if there is one, and then to the base type.
		if (GetCachedImage() != null)
		{
			GetCachedImage().AttachContext(context);
		}
		base.AttachContext(context);
	}

	protected override void ReleaseManagedResources()
	{
		if (document != null)
		{
			// The image held by the document is disposed before the base type releases its own
			// resources.
			System.IDisposable disposable = document.GetImage();
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
		base.ReleaseManagedResources();
		DebugLog.Write(StringTable.GetString(-933761252), LogLevel.Debug);
	}

	internal static SvgImage Create(int width, int height, IBitmapSource source)
	{
		return new SvgImage(width, height, source);
	}

	private void Initialize(ImageLoader3 loader)
	{
		Initialize((IBitmapSource)loader, loader.GetImage().Width, loader.GetImage().Height);
	}

	/// <summary>
	/// The width and height are stored before the type check, and fresh default options replace any
	/// earlier ones. A source that is not an SvgDocument throws ImageLoadException.
	/// </summary>
	private void Initialize(IBitmapSource source, int newWidth, int newHeight)
	{
		width = newWidth;
		height = newHeight;
		svgOptions = new SvgOptions();
		document = source as SvgDocument;
		if (document == null)
		{
			throw new ImageLoadException(StringTable.GetString(-933761035));
		}
		DebugLog.Write(StringTable.GetString(-933761138), LogLevel.Debug);
	}

	internal static void WriteImage(System.IO.Stream stream, SvgImage image, SvgOptions options, ZenviNor.Rectangle region)
	{
		SvgWriter writer = new SvgWriter(stream, options.GetFormatSettings());
		// A render result stored by CacheData is reused. Otherwise the document is rendered again,
		// and the new result is not stored.
		RenderResult result = ((image.GetDataSource() != null) ? image.GetDataSource() : image.document.Render());
		writer.Write(result, options.GetRenderMode(), image, options.GetRasterOptions());
		DebugLog.Write(StringTable.GetString(-933761128), LogLevel.Debug);
	}

	/// <summary>
	/// Turns a raster image into SVG text. The options must carry SvgRasterOptions with a positive
	/// page width and height, or an ArgumentException is thrown.
	/// </summary>
	internal static void WriteSvgText(System.IO.Stream stream, RasterImage image, SvgOptions options, ZenviNor.Rectangle region)
	{
		SvgRasterOptions rasterOptions = options.GetRasterOptions() as SvgRasterOptions;
		if (rasterOptions == null)
		{
			throw new System.ArgumentException(StringTable.GetString(-933761439));
		}
		if (rasterOptions.GetPageWidth() <= 0f || rasterOptions.GetPageHeight() <= 0f)
		{
			throw new System.ArgumentException(StringTable.GetString(-933761503));
		}
		SvgRendererBase renderer = new RasterToSvgRenderer(image, LoadOptions2.Raster);
		RenderResult result = renderer.Render(rasterOptions, region);
		SvgFormatSettings formatSettings = options.GetFormatSettings();
		// Encoding.UTF8.GetBytes writes no byte order mark, so the stream receives only the
		// serialized text.
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes(SvgSerializer.Serialize(result, false, formatSettings, options.GetRenderMode()));
		stream.Write(bytes, 0, bytes.Length);
		DebugLog.Write(StringTable.GetString(-933761128), LogLevel.Debug);
	}

	internal void ApplyContext(RasterOptions rasterOptions)
	{
		document.ApplyContext(rasterOptions);
		DebugLog.Write(StringTable.GetString(-933761526), LogLevel.Debug);
	}

	internal static SvgData ReadDocument(ZenviNor.StreamContainer container)
	{
		DebugLog.Write(StringTable.GetString(-933761305), LogLevel.Debug);
		SvgData data = null;
		container.SeekBegin();
		// The whole stream is read from the start into memory and decoded as UTF-8, repeating the
		// Read until the buffer is full or the stream ends. A parse failure is passed on.
		container.Stream.Position = 0L;
		byte[] buffer = new byte[container.Stream.Length];
		int offset = 0;
		int read;
		while (offset < buffer.Length && (read = container.Stream.Read(buffer, offset, buffer.Length - offset)) > 0)
		{
			offset += read;
		}
		using (System.IO.MemoryStream stream = new System.IO.MemoryStream(buffer))
		{
			using (System.IO.StreamReader streamReader = new System.IO.StreamReader((System.IO.Stream)stream, System.Text.Encoding.UTF8))
			{
				string text = streamReader.ReadToEnd();
				SvgData parsed = SvgParser.Parse(text);
				parsed.SetFileName(GetFileName(container.Stream));
				data = parsed;
			}
		}
		DebugLog.Write(StringTable.GetString(-933761332), LogLevel.Debug);
		return data;
	}

	/// <summary>
	/// Returns a file name only for a FileStream, or for a PooledStream whose base stream
	/// eventually is one. Any other stream gives an empty string.
	/// </summary>
	private static string GetFileName(System.IO.Stream stream)
	{
		if (stream is System.IO.FileStream fileStream)
		{
			return fileStream.Name;
		}
		if (stream is PooledStream pooledStream)
		{
			return GetFileName(pooledStream.BaseStream);
		}
		return string.Empty;
	}

	internal override RenderResult RenderImage(ParentFrame frame, LoadOptions2 loadOptions, ZenviNor.Rectangle region)
	{
		// A new renderer is created on each call, using the raster options taken from the frame.
		return new SvgImageRenderer(this, loadOptions).Render(frame.GetRasterOptions(), region);
	}
}
/// <summary>
/// Checks that a converter and a sample format are available, then hands whole blocks of rows to
/// that converter.
/// </summary>
internal sealed class PixelDecoder : FloatConverterBase
{
	protected override void CheckSettings()
	{
		if (Converter == null)
		{
			throw new System.ArgumentNullException(StringTable.GetString(-934185261));
		}
		SampleFormat format = SampleFormat.None;
		if (ColorProfile != null)
		{
			format = ImageLoader.GetSampleFormat(ColorProfile);
		}
		// A missing or unknown sample format is allowed only in permissive runtime mode. In any
		// other mode it throws.
		if (format == SampleFormat.None && RuntimeInfo.GetMode() != RuntimeMode.Permissive)
		{
			throw new System.ArgumentNullException(StringTable.GetString(-934185261), StringTable.GetString(-934186825));
		}
	}

	protected override void DecodeRows(byte[] source, int sourceOffset, int sourceLength, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
	{
		// The source and destination channel counts are passed to the converter, which converts
		// all rows in a single call.
		Converter.Convert(ChannelCount, source, sourceOffset, sourceLength, width, rows, OutputChannelCount, destination, destinationOffset);
	}
}
/// <summary>
/// Converts YCbCr rows to RGB using integer tables in 16.16 fixed point. The luma weights are
/// 0.299, 0.587 and 0.114.
/// </summary>
internal sealed class YCbCrToRgbConverter : ColorLookupBase
{
	public YCbCrToRgbConverter()
	{
		RedWeight = 0.299;
		GreenWeight = 0.587;
		BlueWeight = 0.114;
		BuildTable();
	}

	private void BuildTable()
	{
		// With these weights, the coefficients are Cr→R 1.402, Cb→G 0.344136, Cr→G 0.714136 and
		// Cb→B 1.772.
		double crToRed = 2.0 - 2.0 * RedWeight;
		double cbToGreen = BlueWeight * (2.0 - 2.0 * BlueWeight) / GreenWeight;
		double crToGreen = RedWeight * (2.0 - 2.0 * RedWeight) / GreenWeight;
		double cbToBlue = 2.0 - 2.0 * BlueWeight;
		// The table has seven sections of 256 entries. The first three hold luma scaled by 65536
		// for red, green and blue. The rest hold the chroma terms centered on 128, with the two
		// green terms negated.
		ConversionTable = new int[1792];
		for (int i = 0; i < 256; i++)
		{
			ConversionTable[i] = 65536 * i;
			ConversionTable[i + 256] = 65536 * i;
			ConversionTable[i + 512] = 65536 * i;
			ConversionTable[i + 768] = ToFixedPoint(crToRed) * (i - 128);
			ConversionTable[i + 1024] = (0 - ToFixedPoint(cbToGreen)) * (i - 128);
			ConversionTable[i + 1280] = (0 - ToFixedPoint(crToGreen)) * (i - 128);
			ConversionTable[i + 1536] = ToFixedPoint(cbToBlue) * (i - 128);
		}
	}

	private static int ToFixedPoint(double value)
	{
		// Rounds to the nearest fixed-point step. For example, 1.402 × 65536 = 91881.47, which
		// becomes 91881.
		return (int)(value * 65536.0 + 0.5);
	}

	protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
	{
		for (int row = 0; row < rows; row++)
		{
			int sourceIndex = sourceOffset + SourceStride * row;
			int destinationIndex = destinationOffset + destinationStride * row;
			for (int column = 0; column < width; column++)
			{
				byte luma = source[sourceIndex++];
				byte cb = source[sourceIndex++];
				byte cr = source[sourceIndex++];
				// For example, Y=100, Cb=128, Cr=200 gives red (6553600 + 91881 × 72) >> 16 = 200,
				// green (6553600 − 46802 × 72) >> 16 = 48, and blue 100.
				int red = (ConversionTable[luma] + ConversionTable[cr + 768]) >> 16;
				int green = (ConversionTable[luma + 256] + ConversionTable[cb + 1024] + ConversionTable[cr + 1280]) >> 16;
				int blue = (ConversionTable[luma + 512] + ConversionTable[cb + 1536]) >> 16;
				// The sums can fall outside 0 to 255, and the arithmetic shift rounds negative
				// values down, so each channel is clamped before it is stored as a byte.
				if (red < 0)
				{
					red = 0;
				}
				else if (red > 255)
				{
					red = 255;
				}
				if (green < 0)
				{
					green = 0;
				}
				else if (green > 255)
				{
					green = 255;
				}
				if (blue < 0)
				{
					blue = 0;
				}
				else if (blue > 255)
				{
					blue = 255;
				}
				destination[destinationIndex++] = (byte)red;
				destination[destinationIndex++] = (byte)green;
				destination[destinationIndex++] = (byte)blue;
			}
		}
	}
}
