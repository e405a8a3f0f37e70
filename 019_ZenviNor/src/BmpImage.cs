/*
 * Represents a BMP raster image whose format details live in a BmpImageHeader: width, height, bit
 * depth, compression, pixels-per-meter resolution and the extended info header. Every public
 * constructor ends in the same header-building Initialize. Each either wraps a file, stream or
 * canvas in an ImageProxy that becomes the pixel data source, or starts blank from a width, height
 * and palette. Getters read the header directly, and resizes and resolution changes are written
 * back into it. Saving writes the header, then the palette, then the pixel data tile by tile
 * through the nested RegionRenderer and PixelWriter into a packed bitmap writer.
 */
using System;
using System.Runtime.InteropServices;
using ZenviNor;
using ZenviNor.FileFormats.Bmp;

internal sealed class BmpImage : CachedImage3
{
	private BmpImageHeader header;

	public BmpImage(string fileName, ushort bitsPerPixel, BitmapCompression compression, double defaultResolutionX, double defaultResolutionY)
	{
		if (fileName == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923695238));
		}
		ImageProxy proxy = new ImageProxy(fileName);
		// When the proxied file is itself a BmpImage, its extended info header is passed on so
		// that Initialize can copy its fields into the new header.
		if (proxy.GetImage() is BmpImage bmpImage)
		{
			Initialize(proxy, bitsPerPixel, compression, defaultResolutionX, defaultResolutionY, bmpImage.header.GetInfoHeader());
		}
		else
		{
			Initialize(proxy, bitsPerPixel, compression, defaultResolutionX, defaultResolutionY, (ExtendedHeaderBlock)null);
		}
	}

	public BmpImage(System.IO.Stream fileStream, ushort bitsPerPixel, BitmapCompression compression, double defaultResolutionX, double defaultResolutionY)
	{
		if (fileStream == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923695281));
		}
		Initialize(new ImageProxy(fileStream), bitsPerPixel, compression, defaultResolutionX, defaultResolutionY, (ExtendedHeaderBlock)null);
	}

	public BmpImage(RasterCanvas sourceImage, ushort bitsPerPixel, BitmapCompression compression, double defaultResolutionX, double defaultResolutionY)
	{
		if (sourceImage == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923695276));
		}
		Initialize(new ImageProxy(sourceImage), bitsPerPixel, compression, defaultResolutionX, defaultResolutionY, (ExtendedHeaderBlock)null);
	}

	public BmpImage(int width, int height, ushort bitsPerPixel, IColorPalette palette, BitmapCompression compression, double defaultResolutionX, double defaultResolutionY)
	{
		Initialize(width, height, bitsPerPixel, palette, compression, defaultResolutionX, defaultResolutionY, (ExtendedHeaderBlock)null);
	}

	/// <summary>
	/// Only FromHeader uses this constructor; it takes a ready header and skips Initialize, and it
	/// sets a data source only when a preview is given.
	/// </summary>
	private BmpImage(BmpImageHeader informationHeader, IColorPalette palette, BitmapRenderer preview) : base(palette)
	{
		header = informationHeader;
		if (preview != null)
		{
			SetDataSource(preview);
		}
	}

	public override ImageFormat5 GetFileFormat()
	{
		return ImageFormat5.Bmp;
	}

	public ExtendedHeaderBlock GetSourceImage()
	{
		return header.GetInfoHeader();
	}

	public override ColorValue GetDefaultOptions()
	{
		return header.GetPixelFormat();
	}

	public override int GetRowStride()
	{
		return header.GetRowStride();
	}

	public BitmapCompression Compression()
	{
		return header.GetCompression();
	}

	public override int GetDpiX()
	{
		// Returns the header width in pixels, not a resolution.
		return header.GetWidth();
	}

	public override int GetDpiY()
	{
		// BMP heights may be negative for top-down row order, so the absolute value gives the row
		// count.
		return Math.Abs(header.GetHeight());
	}

	public override int Depth()
	{
		return header.GetBitsPerPixel();
	}

	public override double GetHorizontalResolution()
	{
		// Reads the header's integer pixels-per-meter value and converts it with UnitConverter7.
		return UnitConverter7.InchesToMeters(header.GetXPixelsPerMeter());
	}

	public override void SetHorizontalResolution(double value)
	{
		// Reads the other axis back from the header so that it stays unchanged, though it has
		// already been rounded by an earlier write.
		SetResolution(value, GetVerticalResolution());
	}

	public override double GetVerticalResolution()
	{
		return UnitConverter7.InchesToMeters(header.GetYPixelsPerMeter());
	}

	public override void SetVerticalResolution(double value)
	{
		SetResolution(GetHorizontalResolution(), value);
	}

	public override void SetResolution(double X, double Y)
	{
		// The header stores whole numbers, so each value is rounded; a result of 2834.6 is stored
		// as 2835.
		header.SetXPixelsPerMeter((int)Math.Round(UnitConverter7.MetersToInches(X)));
		header.SetYPixelsPerMeter((int)Math.Round(UnitConverter7.MetersToInches(Y)));
	}

	public override ImageBase CreateDataSource(object[] args)
	{
		return new BitmapSaveOptions();
	}

	public override RasterImage3 CreateRasterData()
	{
		// This default covers every depth not listed below, such as 32.
		PixelFormat3 format = PixelFormat3.Format32bppRgb;
		switch (Depth())
		{
		case 1:
			format = PixelFormat3.Format1bppIndexed;
			break;
		case 4:
			format = PixelFormat3.Format4bppIndexed;
			break;
		case 8:
			format = PixelFormat3.Format8bppIndexed;
			break;
		case 16:
			format = PixelFormat3.Format16bppRgb555;
			break;
		case 24:
			format = PixelFormat3.Format24bppRgb;
			break;
		}
		RasterImage3 rasterImage = new RasterImage3(GetDpiX(), GetDpiY(), format);
		// All pixels in the image bounds are read as ARGB integers and then written into the new
		// raster together with the palette.
		int[] pixels = ReadPixels(GetBounds());
		BitmapIo.WritePixels(rasterImage, pixels, GetBounds(), GetPalette());
		return rasterImage;
	}

	internal static BmpImage FromHeader(BmpImageHeader informationHeader, IColorPalette palette, BitmapRenderer preview)
	{
		return new BmpImage(informationHeader, palette, preview);
	}

	internal static void WriteImage(RasterCanvas image, StreamContainer streamContainer, BmpImageHeader informationHeader, IColorPalette palette, Rectangle rect)
	{
		// The order matters: the header, then the palette, then the pixel data. The writer created
		// next continues from the stream position the palette leaves.
		informationHeader.Write(streamContainer);
		WritePalette(informationHeader, palette, streamContainer);
		PackedBitmapBase imageData = BitmapReaderFactory.CreateReader(streamContainer, informationHeader, palette);
		RenderOptions6 imageSaveOptions = new RenderOptions6();
		imageSaveOptions.SetExportSettings(informationHeader.GetPixelFormat());
		imageSaveOptions.SetColorPalette(palette);
		imageSaveOptions.SetFilter(image.GetPixelFormat());
		imageSaveOptions.SetPixelDepth(image.GetBitsPerPixel());
		imageSaveOptions.SetEncoder(image.GetMetadata());
		imageSaveOptions.SetChannelCount(informationHeader.GetRowStride());
		// TileWriter2 walks the image bounds and calls the renderer for each region; the renderer
		// clips each one to rect.
		TileWriter2.WriteTiles(image.GetBounds(), new RegionRenderer(image, imageData, imageSaveOptions, rect), image);
		// For uncompressed output the stream length is set to the header's file size. For
		// run-length or other compressed headers the length is left as written.
		if (!informationHeader.IsRunLengthCompressed() && !informationHeader.IsCompressed())
		{
			streamContainer.Length = informationHeader.GetFileSize();
		}
	}

	protected override bool RequiresExclusiveLock(CadRasterImage2.OperationKind format)
	{
		// These two operation kinds always need an exclusive lock for BMP images; every other kind
		// follows the base rule.
		if (format == CadRasterImage2.OperationKind.DirectBmp || format == CadRasterImage2.OperationKind.JpegBmp)
		{
			return true;
		}
		return base.RequiresExclusiveLock(format);
	}

	protected override void SaveData(System.IO.Stream stream)
	{
		// The palette size feeds both the colour count and the pixel data offset. Compact or not,
		// the palette is counted by the entries it holds, which is what WritePalette writes, so 256
		// entries put the pixel data 256 * 4 = 1024 bytes after the header.
		if (GetPalette() != null)
		{
			header.SetColorsUsed((uint)GetPalette().EntriesCount);
			// The offset is 14, plus the info header's GetChecksum value, plus 4 bytes per palette
			// entry; a 16-entry palette adds 64 bytes.
			header.SetPixelDataOffset(14U + header.GetInfoHeader().GetChecksum() + header.GetColorsUsed() * 4);
		}
		// The container is disposed in the finally block even when writing throws.
		StreamContainer streamContainer = new StreamContainer(stream);
		try
		{
			WriteImage(this, streamContainer, header, GetPalette(), GetBounds());
		}
		finally
		{
			((System.IDisposable)streamContainer)?.Dispose();
		}
	}

	protected override void NotifyResized(int width, int height)
	{
		// Keeps the header in step with a resize, because the size getters read only the header.
		header.SetWidth(width);
		header.SetHeight(height);
	}

	protected override void OnPaletteChanging(IColorPalette image, IColorPalette container)
	{
		// Indexed depths of 1, 4 or 8 bits cannot hold pixels without a palette. For these depths
		// a null or empty palette is rejected before the base class applies the change.
		if (Depth() == 1 || Depth() == 4 || Depth() == 8)
		{
			if (container == null)
			{
				throw new ArgumentNullException(ResourceStrings2.GetString(-923695271), ResourceStrings2.GetString(-923695314));
			}
			if (container.EntriesCount == 0)
			{
				throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923690783), ResourceStrings2.GetString(-923690762));
			}
		}
		base.OnPaletteChanging(image, container);
	}

	private static void WritePalette(BmpImageHeader ih, IColorPalette palette, StreamContainer lz)
	{
		// Indexed depths require a palette. At other depths a palette is optional and is written
		// only when present.
		if (ih.GetBitsPerPixel() == 1 || ih.GetBitsPerPixel() == 4 || ih.GetBitsPerPixel() == 8)
		{
			if (palette == null)
			{
				throw new ArgumentNullException(ResourceStrings2.GetString(-923690878), ResourceStrings2.GetString(-923695314));
			}
		}
		if (palette == null)
		{
			return;
		}
		// One 4-byte buffer is reused for every entry; every field is rewritten on each pass, so
		// no bytes from the previous entry remain.
		byte[] array = new byte[4];
		for (int i = 0; i < palette.EntriesCount; i++)
		{
			array[3] = byte.MaxValue;
			int argb32Color = palette.GetArgb32Color(i);
			// Entries are written in BMP order: blue, green, red, then 255 in the fourth byte. For
			// example, 0xFF112233 becomes the bytes 0x33, 0x22, 0x11, 0xFF.
			byte b = (byte)(argb32Color >> 16);
			byte b2 = (byte)(argb32Color >> 8);
			byte b3 = (byte)argb32Color;
			array[2] = b;
			array[1] = b2;
			array[0] = b3;
			lz.Write(array);
		}
	}

	private void Initialize(ImageProxy image, ushort bitsPerPixel, BitmapCompression compression, double defaultResolutionX, double defaultResolutionY, ExtendedHeaderBlock exif)
	{
		// The proxy is owned by this image once SetDataSource succeeds. If any later step throws,
		// the proxy is disposed here and the exception is rethrown.
		try
		{
			SetDataSource(image);
			// Width, height and palette come from the proxied image, while the bit depth and
			// compression come from the caller.
			Initialize(image.GetImage().GetDpiX(), image.GetImage().GetDpiY(), bitsPerPixel, image.GetImage().GetPalette(), compression, defaultResolutionX, defaultResolutionY, exif);
		}
		catch
		{
			image.Dispose();
			throw;
		}
	}

	private void Initialize(int width, int height, ushort bitsPerPixel, IColorPalette palette, BitmapCompression compression, double defaultResolutionX, double defaultResolutionY, ExtendedHeaderBlock exifData)
	{
		if (height < 0)
		{
			throw new ZenviNor.CadExceptions.ImageFormats.BmpImageException(ResourceStrings2.GetString(-923690857));
		}
		// Depths of 8 bits or less are indexed, so a palette must be supplied.
		if (bitsPerPixel <= 8 && palette == null)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923690894), ResourceStrings2.GetString(-923691002));
		}
		BmpImageHeader ih = new BmpImageHeader(exifData);
		// Defaults are filled in first, then overwritten field by field by the caller's values.
		ih.InitializeDefaults();
		ih.SetHeight(height);
		ih.SetWidth(width);
		ih.SetBitsPerPixel(bitsPerPixel);
		ih.SetCompression(compression);
		if (exifData != null)
		{
			if (exifData is BitmapV4Header exifStream)
			{
				// The cast assumes the new header's info header is the same kind as exifData; the
				// matching fields are copied across.
				BitmapV4Header.CopyFrom(exifStream, (BitmapV4Header)ih.GetInfoHeader());
			}
			if (exifData is ImageHeaderReader6 exifIfd)
			{
				ImageHeaderReader6.CopyFields(exifIfd, (ImageHeaderReader6)ih.GetInfoHeader());
			}
		}
		ih.SetXPixelsPerMeter((int)Math.Round(UnitConverter7.MetersToInches(defaultResolutionX)));
		ih.SetYPixelsPerMeter((int)Math.Round(UnitConverter7.MetersToInches(defaultResolutionY)));
		// Depth and the other getters read this field, so it is assigned before SetPalette.
		header = ih;
		SetPalette(palette);
	}

	/// <summary>
	/// Adapts the image to TileWriter2. It supplies byte-size measurements for a region, and for
	/// each region it renders the clipped pixels into the packed bitmap through PixelWriter.
	/// </summary>
	private sealed class RegionRenderer : IBoundsMeasurable, IBoundsAware, IDataHolder
	{
		private RasterCanvas image;

		private PackedBitmapBase buffer;

		private RenderOptions6 options;

		private Rectangle clipBounds;

		public RegionRenderer(RasterCanvas image, PackedBitmapBase imageData, RenderOptions6 imageSaveOptions, Rectangle rect)
		{
			this.image = image;
			buffer = imageData;
			options = imageSaveOptions;
			clipBounds = rect;
		}

		public CacheNode GetData()
		{
			return image.GetMemoryStrategy();
		}

		public void SetData(CacheNode value)
		{
			// Data can only be read through this adapter.
			throw new NotSupportedException();
		}

		public void SetBounds(Rectangle rect)
		{
			// Regions outside the save rectangle are clipped away, and an empty intersection
			// writes nothing.
			rect = Rectangle.Intersect(clipBounds, rect);
			if (rect.Width <= 0 || rect.Height <= 0)
			{
				return;
			}
			BmpImage.RegionRenderer.PixelWriter writer = new BmpImage.RegionRenderer.PixelWriter(buffer);
			// This fast path writes whole scanlines straight from the image. It is taken only when
			// the buffer has no header flag but has pixel data, and the image reports itself empty
			// and auto-saved.
			if (!buffer.HasHeaderFlag() && image.GetIsEmpty() && image.IsAutoSaved() && buffer.HasPixelData())
			{
				using (ScanlineWriter scanlineWriter = new ScanlineWriter(image, options, clipBounds, writer))
				{
					image.WriteRegion(rect, clipBounds, options, scanlineWriter);
				}
				return;
			}
			using (ClippedImageLayer layer = new ClippedImageLayer(image, clipBounds, writer, image.GetColorPalette()))
			{
				if (image.HasBackgroundColor())
				{
					// With a background colour set, drawing goes through a ColorIndexRemapper
					// built from the ARGB values of both background colours, which then passes
					// pixels on to the layer.
					IRegionFiller filler = new ColorIndexRemapper(image.GetBackgroundColor2().ToArgb(), image.GetBackgroundColor().ToArgb(), layer);
					image.Draw(rect, filler);
				}
				else
				{
					image.Draw(rect, layer);
				}
			}
		}

		public ulong MeasureWidth(Rectangle rect)
		{
			// Gives the byte size of a region as bytes per line times rows; 100 bytes per line
			// over 20 rows gives 2000.
			return (ulong)(buffer.GetScanlineInfo(rect).BytesPerLine * rect.Height);
		}

		public ulong MeasureHeight(Rectangle rect)
		{
			return (ulong)buffer.GetScanlineInfo(rect).BytesPerLine;
		}

		public ulong MeasureArea()
		{
			// Four ints and one long come to 24 bytes. The ScanlineInfo marshalled size is added
			// to that to give a fixed per-region overhead.
			int num = Marshal.SizeOf(typeof(int)) * 4 + Marshal.SizeOf(typeof(long));
			return (ulong)(Marshal.SizeOf(typeof(BitmapDecoderBase.ScanlineInfo)) + num);
		}

		/// <summary>
		/// Forwards pixel values or raw row bytes into the packed bitmap. The source and
		/// destination points are not used.
		/// </summary>
		internal sealed class PixelWriter : IRegionFiller, IRenderOptions2
		{
			private PackedBitmapBase target;

			public PixelWriter(PackedBitmapBase imageData)
			{
				target = imageData;
			}

			public void FillRegion(Rectangle rect, int[] values, Point sourcePoint, Point destinationPoint)
			{
				target.WritePixels(rect, values);
			}

			public void WriteRow(Rectangle rect, byte[] values, Point sourcePoint, Point destinationPoint)
			{
				target.WriteRowSegment(rect, values, 0);
			}
		}
	}
}
