using System;
using System.IO;
using System.Runtime.InteropServices;
using sd = System.Drawing;

/// <summary>
/// Describes the storage for pixel data – size (in pixels), color format - palette or bitfield, header. Methods allow access to these data.
/// </summary>
[CategoryAttribute(CategoryKind.Bitmap)]
internal sealed class RasterImage : PixelEditor
{
    /// <summary>
    /// Holds width, signed height, bits per pixel, compression and resolution in the header's own
    /// units; the public properties convert on read.
    /// </summary>
    [ArrayProperty]
    private BitmapInfoHeader header;
    private ExtraData extraData;

    /// <summary>Initializes a new instance from the specified file.</summary>
    /// <param name="file"> Name of file. </param>
    public RasterImage(string file) : this(file, (ushort)32, ColorModel2.Rgb, 0d, 0d)
    {
    }

    /// <summary>Initializes a new instance from the specified file with given
    /// bits per pixel, compression and resolution.</summary>
    /// <param name="file"> Name of file. </param>
    /// <param name="bitsPerPixel"> Number of bits per pixel. </param>
    /// <param name="compression"> Specifies the type of compression of a bitmap. </param>
    /// <param name="horizontalResolution"> The horizontal resolution, in dots per inch. </param>
    /// <param name="verticalResolution"> The vertical resolution, in dots per inch. </param>
    /// <exception cref="T:System.ArgumentNullException"><paramref name="file" /> is <see langword="null" />.</exception>
    public RasterImage(string file, ushort bitsPerPixel, ColorModel2 compression, double horizontalResolution, double verticalResolution)
    {
        if (file == null)
            throw new ArgumentNullException(ResourceStrings.GetString(-1405869014));

        // The source is disposed only when initialization throws; on success it is kept as bo_.
        StreamSource4 source = new StreamSource4(file);
        object decoded;
        try
        {
            decoded = source.d();
        }
        catch
        {
            source.Dispose();
            throw;
        }
        // A file that already decodes to a RasterImage passes its header on as a template, so the
        // new header keeps the source's header kind and its copied color fields.
        if (decoded is RasterImage existing)
            InitializeFromSource(source, bitsPerPixel, compression, horizontalResolution, verticalResolution, existing.header.jjq());
        else
            InitializeFromSource(source, bitsPerPixel, compression, horizontalResolution, verticalResolution, null);
    }

    /// <summary>Initializes a new instance from the specified stream.</summary>
    /// <param name="stream"> The stream that contains the image data. </param>
    public RasterImage(Stream stream) : this(stream, (ushort)32, ColorModel2.Rgb, 0d, 0d)
    {
    }

    /// <summary>Initializes a new instance from the specified stream with given
    /// bits per pixel, compression and resolution.</summary>
    /// <param name="stream"> The input stream, must not be null. </param>
    /// <param name="bitsPerPixel"> Number of bits per pixel. </param>
    /// <param name="compression"> Specifies the type of compression of a bitmap. </param>
    /// <param name="horizontalResolution"> The horizontal resolution, in dots per inch. </param>
    /// <param name="verticalResolution"> The vertical resolution, in dots per inch. </param>
    /// <exception cref="T:System.ArgumentNullException">stream cannot be null.</exception>
    public RasterImage(Stream stream, ushort bitsPerPixel, ColorModel2 compression, double horizontalResolution, double verticalResolution)
    {
        if (stream == null)
            throw new ArgumentNullException(ResourceStrings.GetString(-1405869007));

        InitializeFromSource(new StreamSource4(stream), bitsPerPixel, compression, horizontalResolution, verticalResolution, null);
    }

    /// <summary>Initializes a new instance from the provided buffer.</summary>
    /// <param name="buffer"> The buffer contains input image data. </param>
    public RasterImage(ImageSource2 buffer) : this(buffer, (ushort)32, ColorModel2.Rgb, 0d, 0d)
    {
    }

    /// <summary>Initializes a new instance from the provided buffer with given
    /// bits per pixel, compression and resolution.</summary>
    /// <param name="buffer"> The buffer contains input image data. </param>
    /// <param name="bitsPerPixel"> Number of bits per pixel. </param>
    /// <param name="compression"> Specifies the type of compression of a bitmap. </param>
    /// <param name="horizontalResolution"> The horizontal resolution, in dots per inch. </param>
    /// <param name="verticalResolution"> The vertical resolution, in dots per inch. </param>
    public RasterImage(ImageSource2 buffer, ushort bitsPerPixel, ColorModel2 compression, double horizontalResolution, double verticalResolution)
    {
        if (buffer == null)
            throw new ArgumentNullException(ResourceStrings.GetString(-1405868988));

        InitializeFromSource(new StreamSource4(buffer), bitsPerPixel, compression, horizontalResolution, verticalResolution, null);
    }

    /// <summary>Initializes a new instance with the specified size.</summary>
    /// <param name="width"> The width of image to be created. </param>
    /// <param name="height"> The height of image to be created. </param>
    public RasterImage(int width, int height) : this(width, height, (ushort)32, null, ColorModel2.Rgb, 0d, 0d)
    {
    }

    /// <summary>Initializes a new instance using specified size, bits per pixel
    /// and palette.</summary>
    /// <param name="width"> The width of image to be created. </param>
    /// <param name="height"> The height of image to be created. </param>
    /// <param name="bitsPerPixel"> Number of bits per pixel. </param>
    /// <param name="palette"> Palette entries. </param>
    public RasterImage(int width, int height, ushort bitsPerPixel, ColorPalette3 palette) : this(width, height, bitsPerPixel, palette, ColorModel2.Rgb, 0d, 0d)
    {
    }

    /// <summary>Initializes a new instance with the specified size and optional
    /// palette entries.</summary>
    /// <param name="width"> The width of image to be created. </param>
    /// <param name="height"> The height of image to be created. </param>
    /// <param name="bitsPerPixel"> Number of bits per pixel. </param>
    /// <param name="palette"> Palette entries, required for 8 bits per pixel or less. </param>
    /// <param name="compression"> Specifies the type of compression of a bitmap. </param>
    /// <param name="horizontalResolution"> The horizontal resolution, in dots per inch. </param>
    /// <param name="verticalResolution"> The vertical resolution, in dots per inch. </param>
    public RasterImage(int width, int height, ushort bitsPerPixel, ColorPalette3 palette, ColorModel2 compression, double horizontalResolution, double verticalResolution)
    {
        Initialize(width, height, bitsPerPixel, palette, compression, horizontalResolution, verticalResolution, null);
    }

    /// <summary>
    /// Used by Create to wrap an already parsed header and palette; a null codec leaves bo_ unset.
    /// </summary>
    private RasterImage(BitmapInfoHeader header, ColorPalette3 palette, BitmapCodecBase codec) : base(palette)
    {
        this.header = header;
        if (codec != null)
            bo_ = (Context2)codec;
    }

    /// <summary>Non-public default constructor for serialization.</summary>
    [ConstructorMarker]
    private RasterImage() { }

    /// <summary>Gets the format of the image.</summary>
    public override ImageFormat2 Format
    {
        get
        {
            return ImageFormat2.Bmp;
        }
    }

    public BitmapHeaderBase GetPalette()
    {
        nbk(ErrorHelper.d((string)null));
        return header.jjq();
    }

    public override PixelFormat2 PixelFormat
    {
        get
        {
            nbk(ErrorHelper.d((string)null));
            return header.jjw();
        }
    }

    public override int ApplyAutoOrientation
    {
        get
        {
            nbk(ErrorHelper.d((string)null));
            return header.jkg();
        }
    }

    public ColorModel2 ColorModel()
    {
        nbk(ErrorHelper.d((string)null));
        return header.jjv();
    }

    public override int Width
    {
        get
        {
            return header.jjt();
        }
    }

    public override int Height
    {
        get
        {
            // The stored height may be negative (the bitmap format uses the sign to mark top-down
            // rows), so the absolute value is the row count.
            return Math.Abs(header.jka());
        }
    }

    public override int BitsPerPixel
    {
        get
        {
            nbk(ErrorHelper.d((string)null));
            return header.jju();
        }
    }

    public override double HorizontalResolution
    {
        get
        {
            nbk(ErrorHelper.d((string)null));
            return UnitConverter3.d(header.jkd());
        }
        set
        {
            SetResolution(value, VerticalResolution);
            nbk(ErrorHelper.d((string)null));
        }
    }

    public override double VerticalResolution
    {
        get
        {
            nbk(ErrorHelper.d((string)null));
            return UnitConverter3.d(header.t());
        }
        set
        {
            SetResolution(HorizontalResolution, value);
            nbk(ErrorHelper.d((string)null));
        }
    }

    /// <summary>
    /// Bitfield compressions always report true; other color models depend only on whether extra
    /// data was attached.
    /// </summary>
    public override bool ApplySketchEffect
    {
        get
        {
            switch (ColorModel())
            {
                case ColorModel2.Bitfields:
                case ColorModel2.AlphaBitfields:
                    return true;
            }

            return GetExtraData() != null;
        }
    }

    internal ExtraData GetExtraData()
    {
        return extraData;
    }

    internal void SetExtraData(ExtraData data)
    {
        extraData = data;
    }

    public override void SetResolution(double xDpi, double yDpi)
    {
        // Resolution is stored as whole units after conversion, so a read back may differ slightly
        // from the value set.
        header.c((int)Math.Round(UnitConverter3.v(xDpi)));
        header.t((int)Math.Round(UnitConverter3.v(yDpi)));
        nbk(ErrorHelper.d((string)null));
    }

    public override DirectoryBase CreateReader(object[] columns)
    {
        return new BitmapOptions();
    }

    internal static RasterImage Create(BitmapInfoHeader header, ColorPalette3 palette, BitmapCodecBase codec)
    {
        return new RasterImage(header, palette, codec);
    }

    /// <summary>
    /// Order matters: header, then palette, then pixel rows, matching the file layout that the
    /// pixel data offset assumes.
    /// </summary>
    internal static void WriteImage(ImageSource2 source, ByteSource writer, BitmapInfoHeader header, ColorPalette3 palette, ImageRegion region)
    {
        header.v(writer);

        WritePalette(header, palette, writer);

        ImageEncoderBase encoder = FrameInfo.d(writer, header, palette);
        CallContext context = new CallContext();
        context.d(header.jjw());
        context.d(palette);
        context.d(source.mys());
        context.d(source.myt());
        context.d(source.myr());
        context.v(header.jkg());
        RegionWriter regionWriter = new RegionWriter(source, encoder, context, region);
        RenderDispatcher.d(((BindingSource)source).jFiFd(), regionWriter, (IFilterSink)source);
        // When neither header check holds, the writer is moved to the offset the header reports,
        // so the written length follows the header rather than the bytes written.
        if (!header.jjx() && !header.jkb())
            writer.KziFv((long)header.jjs());
    }

    public override sd.Bitmap ToBitmap()
    {
        // Any bit depth not listed below, including 32, falls back to 32 bits per pixel RGB.
        sd.Imaging.PixelFormat format = sd.Imaging.PixelFormat.Format32bppRgb;
        int bitsPerPixel = BitsPerPixel;
        switch (bitsPerPixel)
        {
            case 1:
                format = sd.Imaging.PixelFormat.Format1bppIndexed;
                break;
            case 4:
                format = sd.Imaging.PixelFormat.Format4bppIndexed;
                break;
            case 8:
                format = sd.Imaging.PixelFormat.Format8bppIndexed;
                break;
            case 16:
                format = sd.Imaging.PixelFormat.Format16bppRgb555;
                break;
            case 24:
                format = sd.Imaging.PixelFormat.Format24bppRgb;
                break;
        }

        sd.Bitmap bmp = new sd.Bitmap(Width, Height, format);
        // Pixels are read as 32-bit ARGB values over the bound region and written into the
        // platform bitmap together with the palette.
        int[] bits = v(((BindingSource)this).jFiFd());
        BitmapTransforms.WriteArgbPixels(bmp, bits, ((BindingSource)this).jFiFd(), nbb());
        nbk(ErrorHelper.d((string)null));
        return bmp;
    }

    protected override void OnSurfaceChanged()
    {
        // A surface change invalidates the cached step only when extra data exists and the context
        // is a cursor.
        if (GetExtraData() != null && bo_ is ICursor cursor)
        {
            ((IImageStep)cursor).hxiFd(null);
        }
    }

    /// <summary>
    /// The palette entry count and pixel data offset are recomputed before writing so they match
    /// the palette currently set.
    /// </summary>
    protected override void WriteToStream(Stream stream)
    {
        if (nbb() != null)
        {
            BitmapInfoHeader dib = header;
            if (nbb().w0iFd() != 0)
            {
                dib.v((uint)nbb().w0iFd());
            }
            else
            {
                // With no reported entry count the palette is taken to be full, e.g. 8 bits per
                // pixel gives 1 << 8 = 256 entries.
                dib.v(1u << BitsPerPixel);
            }
            // Each palette entry takes 4 bytes on disk, e.g. 256 entries give 1024 bytes.
            uint palSize = dib.jkf() * 4;
            // 14 is the size of the bitmap file header; the offset adds the info header size and
            // the palette size, e.g. 14 + 40 + 1024 = 1078.
            uint offBits = 14 + ((FileHeader3)dib.jjq()).d() + palSize;
            dib.d(offBits);
        }

        using (ByteSource bw = new ByteSource(stream))
        {
            WriteImage(this, bw, header, nbb(), ((BindingSource)this).jFiFd());
        }
    }

    protected override void SetDimensions(int width, int height)
    {
        header.d(width);
        header.v(height);
        nbk(ErrorHelper.d((string)null));
    }

    protected override void ValidateAndSetPalette(ColorPalette3 oldPalette, ColorPalette3 newPalette)
    {
        // Indexed depths (1, 4 and 8 bits) cannot be stored without colors, so a null or empty
        // palette is rejected here before the base class stores it.
        if (BitsPerPixel == 1 || BitsPerPixel == 4 || BitsPerPixel == 8)
        {
            if (newPalette == null)
                throw new ArgumentNullException(ResourceStrings.GetString(-1405868981), ResourceStrings.GetString(-1405868962));

            if (newPalette.w0iFd() == 0)
                throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405868647), ResourceStrings.GetString(-1405868628));
        }

        base.ValidateAndSetPalette(oldPalette, newPalette);
    }

    protected override bool SupportsFeature(ary feature) => feature == ary.v || feature == ary.n || base.SupportsFeature(feature);

    /// <summary>Writes the palette entries of a bitmap to the output.</summary>
    /// <param name="header"> Header of the bitmap. </param>
    /// <param name="colors"> Palette of bitmap. </param>
    /// <param name="writer"> Output where <paramref name="colors" /> will be saved. </param>
    private static void WritePalette(BitmapInfoHeader header, ColorPalette3 colors, ByteSource writer)
    {
        // Indexed depths require a palette; other depths write one only if supplied.
        if (header.jju() == 1 || header.jju() == 4 || header.jju() == 8)
        {
            if (colors == null)
                throw new ArgumentNullException(ResourceStrings.GetString(-1405868800), ResourceStrings.GetString(-1405868777));
        }

        if (colors != null)
        {
            byte[] br = new byte[4];
            for (int ar = 0; ar < colors.w0iFd(); ar++)
            {
                // The fourth byte of each entry is always written as 255.
                br[3] = 255;
                int cr = colors.w0iFv(ar);
                // The low byte of the packed color goes to byte 0 and bits 16-23 to byte 2, giving
                // the on-disk entry order.
                byte byteBlue = (byte)(cr >> 16);
                byte byteGreen = (byte)(cr >> 8);
                byte byteRed = (byte)cr;
                br[2] = byteBlue;
                br[1] = byteGreen;
                br[0] = byteRed;
                writer.KziFd(br);
            }
        }
    }

    private void InitializeFromSource(StreamSource4 source, ushort bitsPerPixel, ColorModel2 compression, double horizontalResolution, double verticalResolution, BitmapHeaderBase headerTemplate)
    {
        try
        {
            bo_ = (Context2)source;
            Initialize(source.d().Width, source.d().Height, bitsPerPixel, source.d().nbb(), compression, horizontalResolution, verticalResolution, headerTemplate);
        }
        catch
        {
            source.Dispose();
            throw;
        }
    }

    private void Initialize(int width, int height, ushort bitsPerPixel, ColorPalette3 palette, ColorModel2 compression, double horizontalResolution, double verticalResolution, BitmapHeaderBase headerTemplate)
    {
        // Negative heights are rejected here even though the header itself can carry a signed
        // height.
        if (height < 0) throw new xo(ResourceStrings.GetString(-1405868728));
        // Depths of 8 bits or less are indexed and need a palette from the caller.
        if (bitsPerPixel <= 8)
        {
            if (palette == null)
            {
                throw new ArgumentException(ResourceStrings.GetString(-1405868683), ResourceStrings.GetString(-1405868359));
            }
        }

        BitmapInfoHeader bd = new BitmapInfoHeader(headerTemplate, compression, bitsPerPixel);
        bd.jjy();

        {
            bd.v(height);
            bd.d(width);
            bd.d(bitsPerPixel);
            bd.d(compression);
            // A template from an existing file carries its V4 or alpha color fields over into the
            // new header.
            if (headerTemplate != null)
            {
                if (headerTemplate is BitmapV4Header rgbQuads)
                    BitmapV4Header.CopyFields(rgbQuads, (BitmapV4Header)bd.jjq());
                if (headerTemplate is IPaletteSetterAlt rgbaQuads)
                    IPaletteSetterAlt.d(rgbaQuads, (IPaletteSetterAlt)bd.jjq());
            }

            bd.c((int)Math.Round(UnitConverter3.v(horizontalResolution)));
            bd.t((int)Math.Round(UnitConverter3.v(verticalResolution)));
        }

        // The header is assigned before the palette so that palette validation reads the new bit
        // depth.
        header = bd;
        d(palette);
    }

    private sealed class RegionWriter : IStreamSizer, CoverageBase, IDataSourceHolder
    {
        private readonly ImageSource2 source;
        private readonly ImageEncoderBase encoder;
        private readonly CallContext context;
        private readonly ImageRegion region;

        public RegionWriter(ImageSource2 source, ImageEncoderBase encoder, CallContext context, ImageRegion region)
        {
            this.source = source;
            this.encoder = encoder;
            this.context = context;
            this.region = region;
        }

        public MemoryBudget DataSource
        {
            get
            {
                return source.nbd();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public void WriteRegion(ImageRegion area)
        {
            // The requested area is clipped to the writer's region; an empty intersection writes
            // nothing.
            area = ImageRegion.Intersect(region, area);
            if (area.c() > 0 && area.t() > 0)
            {
                RowSink sink = new RowSink(encoder);
                // The byte tile path is taken only when all four source and encoder checks pass;
                // otherwise rows go through a pixel filter.
                if (!encoder.ima() && source.CEiFd() && source.rFiFv() && encoder.kmm())
                {
                    using (ByteTileSource tiles = new ByteTileSource(source, context, region, sink, false, 0))
                    {
                        source.d(area, region, context, (IProcessor)tiles);
                    }
                }
                else
                {
                    BitmapOptions options = new BitmapOptions();
                    options.SetResolution(context.d().GetBitsPerPixel());
                    options.tGiFd(context.jtn());
                    using (PixelFilter filter = new PixelFilter(source, region, sink, options, false, 0))
                    {
                        // When this check holds, rows are converted between the two reported
                        // layouts before reaching the filter.
                        if (source.rFiFt())
                        {
                            IRegionMapper converter = new RowConverter(source.rFiFd().jxc(), ((BindingSource)source).sFiFd().jxc(), filter);
                            source.d(area, converter, true);
                            return;
                        }

                        source.d(area, (IRegionMapper)filter, true);
                    }
                }
            }
        }

        public ulong GetSizeFor(ImageRegion area)
        {
            // Size is the per-row byte count from the encoder times the number of rows in the
            // area.
            return (ulong)(((EncodingLayout)encoder).d(area).c * area.t());
        }

        public ulong GetOffsetFor(ImageRegion area)
        {
            return (ulong)((EncodingLayout)encoder).d(area).c;
        }

        public ulong GetTotalSize()
        {
            // Total size is the file header struct plus four ints and one long.
            int headerSize = Marshal.SizeOf(typeof(EncodingLayout.FileHeaderStruct));
            int fieldsSize = Marshal.SizeOf(typeof(int)) * 4 + Marshal.SizeOf(typeof(long));
            return (ulong)(headerSize + fieldsSize);
        }

        private sealed class RowSink : IRegionMapper, IProcessor
        {
            private readonly ImageEncoderBase encoder;

            public RowSink(ImageEncoderBase encoder)
            {
                this.encoder = encoder;
            }

            public void MapRegion(ImageRegion region, int[] pixels, Extent sourceExtent, Extent targetExtent)
            {
                encoder.d(region, pixels);
            }

            public void Process(ImageRegion region, byte[] data, Extent sourceExtent, Extent targetExtent)
            {
                encoder.d(region, data, 0);
            }

            public void Process(ImageRegion region, byte[] data, Extent sourceExtent, Extent targetExtent, DecodeOptions options)
            {
                // The variant taking decode options is not supported by this sink.
                throw new NotSupportedException();
            }
        }
    }
}
