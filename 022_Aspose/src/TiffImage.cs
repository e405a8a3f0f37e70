/*
 * Represents one TIFF frame built on a cached raster image. Its TiffOptions, width, height, EXIF,
 * XMP and Photoshop resource blocks are kept alongside the pixels. The constructors either wrap a
 * stream, path or raster image as the DataLoader, or create an image of a given size with no pixel
 * source. Resolution, background colour and palette read and write through the options. Saving
 * goes through WriteTiff, which works on a copy of the options. It reserves room for the IFD,
 * streams pixel rows through a StripPixelLoader and its StripWriter after that room, then seeks
 * back and writes the IFD with the strip offsets and counts that were actually produced.
 */
using Aspose.PSD;
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.Exif;
using Aspose.PSD.FileFormats.Tiff;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;
using Aspose.PSD.ImageOptions;
using Aspose.PSD.Xmp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed partial class TiffImage : RasterCachedImage
{
    /// <summary>
    /// Source of most properties through GetOptions; set to null on release, after which the
    /// resolution getters fall back to the base values.
    /// </summary>
    private TiffOptions options;
    private int height;
    private int width;
    private ExifData exifData;
    private XmpPacketWrapper xmpData;
    /// <summary>
    /// Built from the options in the private constructor; GetTags and SetTags read and write its
    /// resource blocks.
    /// </summary>
    private readonly TiffPhotoshopResources resources;
    private bool hasTransparentColor;

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffImage"/> class.
    /// </summary>        
    public TiffImage(Stream stream)
        : this(stream, new TiffOptions(TiffExpectedFormat.Default))
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffImage"/> class.
    /// </summary>        
    public TiffImage(Stream stream, TiffOptions options)
        : this(options)
    {
        // This check runs only after the chained private constructor has already handed options to
        // TiffPhotoshopResources.
        if (options == null)
            throw new ArgumentNullException(StringTable.DecodeString(2109698710));
        // The wrapper becomes the DataLoader, and width, height and palette are copied from the
        // wrapped image.
        Initialize(new RasterImageWrapper(stream), options);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffImage"/> class.
    /// </summary>        
    public TiffImage(string path)
        : this(path, new TiffOptions(TiffExpectedFormat.Default))
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffImage"/> class.
    /// </summary>        
    public TiffImage(string path, TiffOptions options)
        : this(options)
    {
        if (options == null)
            throw new ArgumentNullException(StringTable.DecodeString(2109698717));
        Initialize(new RasterImageWrapper(path), options);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffImage"/> class.
    /// </summary>        
    public TiffImage(RasterImage image)
        : this(image, new TiffOptions(TiffExpectedFormat.Default))
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffImage"/> class.
    /// </summary>        
    public TiffImage(RasterImage image, TiffOptions options)
        : this(options)
    {
        if (options == null)
            throw new ArgumentNullException(StringTable.DecodeString(2109698696));
        Initialize(new RasterImageWrapper(image), options);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffImage"/> class.
    /// </summary>        
    public TiffImage(TiffOptions options, int width, int height)
        : this(options)
    {
        if (options == null)
            throw new ArgumentNullException(StringTable.DecodeString(2109698743));

        // No DataLoader is set here, so pixels must be pushed in afterwards, as CreateCopy does
        // through OffsetPixelWriter.
        this.options = options;
        this.width = width;
        this.height = height;
    }

    /// <summary>
    /// Reached through Create; a null loader leaves DataLoader untouched.
    /// </summary>
    private TiffImage(TiffOptions options, int width, int height, IRasterImageArgb32PixelLoader loader)
        : this(options)
    {
        if (options == null)
            throw new ArgumentNullException(StringTable.DecodeString(2109698722));

        this.options = options;
        this.width = width;
        this.height = height;

        if (loader != null)
            DataLoader = loader;
    }

    private TiffImage(TiffOptions options)
    {
        UseRawData = false;

        aohv(new ImageTransformer(this));

        // Every public constructor passes through here, so resources exist even when the options
        // are later rejected as null.
        resources = new TiffPhotoshopResources(options);
    }        
    
    /// <summary>Background color</summary>
    public override Color BackgroundColor
    {
        // The colour is stored in the options, not on this instance, and GetOptions calls
        // VerifyNotDisposed first.
        get { return GetOptions().aodj(); }
        set { GetOptions().aodj(value); }
    }

    /// <summary>Gets a value indicating whether this instance has alpha.</summary>
    public override bool HasAlpha
    {
        get
        {
            // True for any alpha storage other than Unspecified, so associated alpha also makes
            // HasTransparentColor true.
            return GetOptions().IsExtraSamplesPresent && !(GetOptions().AlphaStorage == TiffAlphaStorage.Unspecified);
        }
    }

    /// <summary>Gets a value indicating whether this instance has a transparent color.</summary>
    public override bool HasTransparentColor
    {
        get
        {
            // The getter derives its value only from the options.
            return GetOptions().IsExtraSamplesPresent && (GetOptions().AlphaStorage == TiffAlphaStorage.Associated);
        }
        set { hasTransparentColor = value; }
    }

    /// <summary>Gets or sets a XMP packet wrapper.</summary>
    public override XmpPacketWrapper XmpData
    {
        get { return xmpData; }
        set { xmpData = value; }
    }

    /// <summary>Gets bit per pixel</summary>
    public override int BitsPerPixel
    {
        get
        {
            VerifyNotDisposed();
            return GetOptions().BitsPerPixel;
        }
    }

    /// <summary>Gets the options.</summary>
    public TiffOptions GetOptions()
    {
        VerifyNotDisposed();
        return options;
    }

    /// <summary>Gets the height</summary>
    public override int Height
    {
        get { return height; }
    }

    /// <summary>Gets the width</summary>
    public override int Width
    {
        get { return width; }
    }

    /// <summary>Gets the EXIF data.</summary>
    /// <returns>The EXIF data.</returns>
    public ExifData GetExifData()
    {
        return exifData;
    }

    public void SetExifData(ExifData data)
    {
        this.exifData = data;
    }

    public override double HorizontalResolution
    {
        get
        {
            // Falls back to the base resolution when the options are gone or have no Xresolution
            // tag.
            TiffRational x = null;
            if (options != null)
            {
                x = options.Xresolution;
            }
            return x != null ? x.ValueD : base.HorizontalResolution;
        }

        set
        {
            if (options != null)
            {
                // The double is turned into a rational and stored only in the options; the base
                // value is set only when there are no options.
                options.Xresolution = TiffRational.ApproximateFraction(value);
                return;
            }

            base.HorizontalResolution = value;
        }
    }

    public override double VerticalResolution
    {
        get
        {
            // Same fallback rule as HorizontalResolution, using Yresolution.
            TiffRational x = null;
            if (options != null)
            {
                x = options.Yresolution;
            }
            return x != null ? x.ValueD : base.VerticalResolution;
        }

        set
        {
            if (options != null)
            {
                // As with the horizontal setter, the base value changes only when there are no
                // options.
                options.Yresolution = TiffRational.ApproximateFraction(value);
                return;
            }

            base.VerticalResolution = value;
        }
    }

    public List<VectorPathData> GetTags()
    {
        return resources.GetResourceBlocks();
    }

    public void SetTags(List<VectorPathData> value)
    {
        resources.SetResourceBlocks(value);
    }

    /// <summary>
    /// A frame attached to a container reports that container's root instead of its own.
    /// </summary>
    internal override BlockKind GetRootContainer()
    {
        if (Container == null)
        {
            return base.GetRootContainer();
        }
        return Container.GetRootContainer();
    }

    /// <summary>
    /// Makes pixels square by upsampling the axis with the lower resolution; nothing happens unless
    /// both resolution tags exist. For example, X 300/1 and Y 150/1 give coef 2: a height of 100
    /// becomes 200 and Y is rewritten as 300/1. Rationals equal in value but with different terms,
    /// such as 300/1 and 600/2, take the else branch with coef 1.
    /// </summary>
    public void SyncResolutionWithPixels()
    {
        TiffDataType x = GetOptions().GetTagByType(TiffTags.Xresolution);
        TiffDataType y = GetOptions().GetTagByType(TiffTags.Yresolution);

        if (x != null && y != null)
        {
            // Only the first rational of each tag is compared and rewritten.
            TiffRational res1 = ((TiffRational[])x.Value)[0];
            TiffRational res2 = ((TiffRational[])y.Value)[0];

            if (res1.Nominator != res2.Nominator || res1.Denominator != res2.Denominator)
            {
                if (res1.Value > res2.Value)
                {
                    var coef = res1.ValueD / res2.ValueD;
                    var newHeight = (int)(Height * coef);

                    Resize(Width, newHeight, ResizeType.LanczosResample);

                    ((TiffRational[])y.Value)[0] = new TiffRational(res1.Nominator, res1.Denominator);
                }
                else
                {
                    var coef = res2.ValueD / res1.ValueD;
                    var newWidth = (int)(Width * coef);

                    Resize(newWidth, Height, ResizeType.LanczosResample);

                    ((TiffRational[])x.Value)[0] = new TiffRational(res2.Nominator, res2.Denominator);
                }

                // Signals the change after both the resize and the tag rewrite.
                NotifyChanged(true);
            }
        }
    }

    /// <summary>
    /// Copies the options and shares the source's container. When the source has a DataLoader, the
    /// copy shares it instead of copying pixels; otherwise the pixels are pushed into the copy.
    /// Only XMP is carried over, not EXIF.
    /// </summary>
    public static TiffImage CreateCopy(TiffImage source)
    {
        if (source == null)
            throw new ArgumentNullException(StringTable.DecodeString(2109698729));

        var options = new TiffOptions(source.options);
        var tiff = new TiffImage(options, source.width, source.height);
        // The new image has no container yet, so the SetContainer override does not throw.
        tiff.SetContainer(source.GetRootContainer(), false);
        if (source.DataLoader != null)
        {
            tiff.DataLoader = source.DataLoader;
        }
        else
        {
            source.LoadPartialArgb32Pixels(source.Bounds, new OffsetPixelWriter(tiff));
        }

        //copy only xmp packet
        if (source.XmpData != null)
            tiff.XmpData = source.XmpData.avor();

        return tiff;
    }

    /// <summary>
    /// Unlike CreateCopy, uses the caller's options object directly, always pushes the pixels and
    /// copies no XMP.
    /// </summary>
    public static TiffImage CreateCopyWithOptions(TiffImage source, TiffOptions options)
    {
        if (source == null)
            throw new ArgumentNullException(StringTable.DecodeString(2109698772));
        if (options == null)
            throw new ArgumentNullException(StringTable.DecodeString(2109698755));

        var tiff = new TiffImage(options, source.width, source.height);
        tiff.SetContainer(source.GetRootContainer(), false);
        source.LoadPartialArgb32Pixels(source.Bounds, new OffsetPixelWriter(tiff));

        return tiff;
    }

    internal void ApplyLoaderOptions()
    {
        // Only a TiffRasterImageLoader receives the options, as a fresh copy; any other loader is
        // left as it is.
        TiffRasterImageLoader loader = DataLoader as TiffRasterImageLoader;
        if (loader != null)
        {
            loader.SetTiffOptions(new TiffOptions(this.GetOptions()));
        }
    }

    internal static TiffImage Create(TiffOptions options, int width, int height, IRasterImageArgb32PixelLoader loader)
    {
        return new TiffImage(options, width, height, loader);
    }

    /// <summary>Saves image data to the specified stream.</summary>
    /// <param name="image">Image to save.</param>
    /// <param name="writer">Destination stream.</param>
    /// <param name="leaveOpen">Specifies whether the writer should leave stream open.</param>
    /// <param name="options">TIFF options.</param>
    /// <param name="exifData">The EXIF data.</param>
    /// <param name="xmpPacket">The XMP packet.</param>
    /// <param name="rectangle">Specifies the rectangle of the source image
    /// that contains pixel information to save.</param>
    internal static void WriteTiff(RasterImage image, TiffStreamWriter writer, bool leaveOpen, TiffOptions options, ExifData exifData, XmpPacketWrapper xmpPacket, Rectangle rectangle)
    {
        // The caller's options are locked only while they are copied; every later step changes the
        // copy, which is disposed in the finally block.
        lock (options)
        {
            options = new TiffOptions(options);
        }
        try
        {
            options.Validate();
            // An empty rectangle means the whole image.
            if (rectangle.IsEmpty)
                rectangle = image.Bounds;

            options.ImageWidth = (uint)rectangle.Width;
            options.ImageLength = (uint)rectangle.Height;
            // uint.MaxValue marks one strip holding all rows of the rectangle.
            options.RowsPerStrip = options.RowsPerStrip == uint.MaxValue ? (uint)rectangle.Height : options.RowsPerStrip;

            // JPEG forces a single strip. Subsampling defaults to 2,2 for YCbCr and 1,1 otherwise,
            // and planar configuration defaults to contiguous, but values already present in the
            // tags are kept.
            if (options.Compression == TiffCompressions.Jpeg)
            {
                options.RowsPerStrip = (uint)rectangle.Height;
                if (options.Photometric == TiffPhotometrics.Ycbcr)
                {
                    if (!options.IsTagPresent(TiffTags.YcbcrSubSampling))
                        options.YCbCrSubsampling = new ushort[] { 2, 2 };
                }
                else
                {
                    if (!options.IsTagPresent(TiffTags.YcbcrSubSampling))
                        options.YCbCrSubsampling = new ushort[] { 1, 1 };
                }
                if (!options.IsTagPresent(TiffTags.PlanarConfig))
                {
                    options.PlanarConfiguration = TiffPlanarConfigs.Contiguous;
                }
            }
            // OJPEG also forces a single strip and adds the two interchange tags with zero
            // placeholders; they are patched once the data position is known.
            if (options.Compression == TiffCompressions.Ojpeg)
            {
                options.RowsPerStrip = (uint)rectangle.Height;
                LongArrayTiffTag ojpegFrames = new LongArrayTiffTag(TiffTags.JpegInerchangeFormat);
                ojpegFrames.SetValues(new uint[1]);
                options.AddTag(ojpegFrames);

                LongArrayTiffTag ojpeglengths = new LongArrayTiffTag(TiffTags.JpegInterchangeFormatLength);
                ojpeglengths.SetValues(new uint[1]);
                options.AddTag(ojpeglengths);
            }
            // YCbCr without JPEG gets the same 2,2 subsampling default.
            if (options.Photometric == TiffPhotometrics.Ycbcr && !options.IsTagPresent(TiffTags.YcbcrSubSampling))
            {
                options.YCbCrSubsampling = new ushort[] { 2, 2 };
            }
            // Single placeholder entries make these tags exist so the IFD size can be measured;
            // the real values replace them after the pixels are written.
            options.StripByteCounts = new uint[1] { 0 };
            options.StripOffsets = new uint[1] { 0 };
            // If no RowsPerStrip tag exists at this point, the uint.MaxValue sentinel is stored.
            if (!options.IsTagPresent(TiffTags.RowsPerStrip))
                options.RowsPerStrip = uint.MaxValue;

            var pm = TiffHandlerFactory.CreateHandler(options);
            var pmb = yb.kob(options, image, rectangle);
            var pnd = new TiffTagWriter(pmb, pm, true);
            pnd.WriteTags(options);
            // The tags produced through TiffTagWriter become the option tags used to build the
            // IFD.
            options.Tags = pmb.jfz(false).ToArray();

            TiffDataType[] exifTags;
            TiffDataType[] gpsTags;
            // EXIF and GPS tags are written only when EXIF data is supplied.
            if (exifData != null)
            {
                exifTags = exifData.ExifTags;
                gpsTags = exifData.GPSTags;
            }
            else
            {
                exifTags = null;
                gpsTags = null;
            }
            
            TiffDataType[] xmpPackageTag = null;
            // An XMP packet in the options takes priority over the xmpPacket argument.
            if (options.XmpData != null)
            {
                xmpPacket = options.XmpData;
            }

            // The XMP text is stored UTF-8 encoded in an XmlPacket tag.
            if (xmpPacket != null)
            {
                var xmp = new dpd(TiffTags.XmlPacket);
                var xmpStr = xmpPacket.avoq();
                var obj = Encoding.UTF8.GetBytes(xmpStr);
                
                xmp.aajc(obj);
                xmpPackageTag = new TiffDataType[]
                {
                    xmp
                };
            }

            var ifd = new TiffIfd(options.Tags, exifTags, gpsTags, xmpPackageTag);

            //Remember current stream position.
            long cur = writer.Position;

            //Skip IFD.
            long skip = ifd.GetIfdSize();

            // Pixel data starts right after the reserved IFD space; for example cur 8 and an IFD
            // size of 200 put the first strip at 208.
            using (StripPixelLoader ojpegProcess = CreatePixelLoader(options, (uint)(cur + skip), writer, rectangle.Width, rectangle.Height, image.GetRootContainer()))
            {
                // Only the overlap of the rectangle with the image is loaded; with no overlap no
                // pixels are read, but pending rows are still flushed.
                var intersection = Rectangle.Intersect(rectangle, image.Bounds);

                using (var rowLoader = new PartialRasterLoader(image, rectangle, ojpegProcess, image.Palette, true))
                {
                    if (intersection.Width > 0 && intersection.Height > 0)
                    {
                        // The raw CMYK path is taken only when the image exposes CMYK or CMYKA raw
                        // data, raw use is enabled and the output photometric is Separated.
                        if (image.IsRawDataAvailable && image.UseRawData && options.Photometric == TiffPhotometrics.Separated &&
                            image.RawDataFormat != null &&
                            (image.RawDataFormat == PixelDataFormat.Cmyka || image.RawDataFormat == PixelDataFormat.Cmyk))
                        {
                            var settings = new RawDataSettings { PixelDataFormat = PixelDataFormat.Cmyk };
                            // One line holds every channel of every pixel; with ChannelsCount 4
                            // and a width of 100 that is 400 bytes.
                            settings.LineSize = settings.PixelDataFormat.ChannelsCount * intersection.Width;
                            var rawLoader = new RawCmykLoader(ojpegProcess, settings);
                            image.LoadRawData(intersection, settings, rawLoader);
                        }
                        else
                        {
                            // Loaders wrap one another: the colour-key replacer wraps rowLoader,
                            // and the background blend, when used, wraps the outermost loader.
                            IPartialArgb32PixelLoader args = rowLoader;
                            if (image.HasTransparentColor)
                            {
                                var transparentColor = image.TransparentColor;
                                args = new ColorKeyReplacer(transparentColor.ToArgb(), image.BackgroundColor.ToArgb(), args);
                            }
                            // Alpha with no alpha storage declared is blended onto the background
                            // colour from the options.
                            if (image.HasAlpha && options.AlphaStorage == TiffAlphaStorage.Unspecified)
                            {
                                args = new BackgroundBlendLoader(options.aodj().ToArgb(), args);
                            }

                            image.LoadPartialArgb32Pixels(intersection, args);
                        }
                    }

                    // Rows still held by rowLoader reach the strip loader before the strip values
                    // are read below.
                    rowLoader.FlushPendingRows();
                }

                //Update strip information and (possibly) RowsPerStrip
                //with information calculated during actual image write.
                options.StripByteCounts = ojpegProcess.GetStripByteCounts();
                // These arrays now hold the offsets and counts produced while writing, replacing
                // the placeholders.
                options.StripOffsets = ojpegProcess.GetStripOffsets();
                options.RowsPerStrip = ojpegProcess.GetStripWriter().avbd();

                //Collect tags to rewrite in the file.
                List<TiffDataType> tagsToRewrite = new List<TiffDataType>
                {
                    options.GetTagByType(TiffTags.RowsPerStrip),
                    options.GetTagByType(TiffTags.StripByteCounts),
                    options.GetTagByType(TiffTags.StripOffsets)
                };

                if (options.Compression == TiffCompressions.Ojpeg)
                {
                    // The JPEG stream starts where the IFD space ends, and its length runs to the
                    // end of the first strip. For example end 208, offset 300 and count 1000 give
                    // 300 - 208 + 1000 = 1092.
                    uint end = (uint)(cur + skip);

                    var ojpegFrames = options.GetTagByType(TiffTags.JpegInerchangeFormat) as LongArrayTiffTag;

                    if (ojpegFrames != null && ojpegFrames.GetValues() != null)
                        ojpegFrames.GetValues()[0] = end;
                    var ojpeglengths = options.GetTagByType(TiffTags.JpegInterchangeFormatLength) as LongArrayTiffTag;
                    if (ojpeglengths != null && ojpeglengths.GetValues() != null)
                        ojpeglengths.GetValues()[0] = options.StripOffsets[0] - end + options.StripByteCounts[0];

                    tagsToRewrite.Add(ojpegFrames);
                    tagsToRewrite.Add(ojpeglengths);
                }

                //Rewrite tags.
                ifd.ReplaceTags(tagsToRewrite.ToArray());

                //Write final IFD.
                long next = ojpegProcess.GetStripWriter().avbe();
                // Locking SyncRoot keeps the seek back to cur and the IFD write together on the
                // shared writer.
                lock (writer.SyncRoot)
                {
                    writer.Position = cur;
                    ifd.WriteIfd(writer, next, leaveOpen);
                }
            }
        }
        finally
        {
            // Disposes the local copy, never the caller's options.
            options?.Dispose();
        }
    }

    /// <summary>
    /// A frame can be attached to a container only once.
    /// </summary>
    internal override void SetContainer(BlockKind container, bool value)
    {
        if (Container != null)
        {
            throw new NotSupportedException(StringTable.DecodeString(2109621969));
        }
        base.SetContainer(container, value);
    }

    /// <summary>
    /// Falls back to the palette in the options when the base image has none.
    /// </summary>
    internal override IColorPalette GetPalette()
    {
        IColorPalette x = base.GetPalette();
        if (x == null && GetOptions() != null)
        {
            return GetOptions().Palette;
        }
        return x;
    }

    /// <summary>
    /// If the base image refuses the palette, it is stored in the options only when the options
    /// already hold a palette.
    /// </summary>
    internal override bool TrySetPalette(IColorPalette palette)
    {
        bool x = base.TrySetPalette(palette);
        if (!x)
        {
            x = GetOptions().Palette != null;
            if (x)
            {
                GetOptions().Palette = palette;
            }
        }
        return x;
    }

    /// <summary>Releases all resources used by this image instance.</summary>
    protected override void ReleaseManagedResources()
    {
        options = null;

        base.ReleaseManagedResources();
    }

    /// <summary>Saves image data to the specified stream.</summary>
    /// <param name="stream">Destination stream.</param>
    protected override void SaveData(Stream stream)
    {
        // Little-endian by default; a frame inside a TiffMultiPageImage uses that container's byte
        // order.
        VerifyNotDisposed();
        TiffByteOrder byteOrder = TiffByteOrder.LittleEndian;
        TiffMultiPageImage multiPage = Container as TiffMultiPageImage;
        if (multiPage != null)
        {
            byteOrder = multiPage.GetByteOrder();
        }
        using (var d = new StreamContainer(stream))
        {
            TiffStreamWriter c = TiffReaderFactory.znk(d, byteOrder);
            // Passes true for leaveOpen and saves the full bounds with this frame's options, EXIF
            // and XMP.
            WriteTiff(this, c, true, options, exifData, XmpData, Bounds);
        }
    }

    /// <summary>
    /// Keeps the stored size in step with a resize and signals the change.
    /// </summary>
    protected override void UpdateDimensions(int newWidth, int newHeight)
    {
        width = newWidth;
        height = newHeight;
        NotifyChanged(true);
    }

    private void Initialize(RasterImageWrapper wrapper, TiffOptions tiffOptions)
    {
        DataLoader = wrapper;
        options = tiffOptions;
        width = wrapper.GetImage().Width;
        height = wrapper.GetImage().Height;
        Palette = wrapper.GetImage().Palette;
        // EXIF and XMP are taken over only when the wrapped image is a TiffMultiPageImage.
        TiffMultiPageImage c = wrapper.GetImage() as TiffMultiPageImage;
        if (c != null)
        {
            SetExifData(c.GetExifData());
            XmpData = c.XmpData;
        }
    }

    /// <summary>
    /// OJPEG compression gets the OJPEG-specific loader; every other compression uses the plain
    /// strip loader.
    /// </summary>
    private static StripPixelLoader CreatePixelLoader(TiffOptions options, uint uOffset, TiffStreamWriter writer, int width, int height, BlockKind container)
    {
        TiffCompressions left = options.Compression;
        StripPixelLoader aup;
        if (left == TiffCompressions.Ojpeg)
        {
            aup = new OjpegPixelLoader(options, uOffset, writer, width, height, container);
        }
        else
        {
            aup = new StripPixelLoader(options, uOffset, writer, width, height, container);
        }
        return aup;
    }

    private partial class StripPixelLoader : DisposableObject, IPartialArgb32PixelLoader
    {
        private readonly StripWriter writer;
        private TiffRasterBase raster;
        private RawDataSettings rawDataSettings;

        /// <summary>
        /// Builds the raster and a StripWriter starting at the given offset, with bit reversal when
        /// the raster's fill order is Lsb2Msb.
        /// </summary>
        public StripPixelLoader(TiffOptions options, uint offset, TiffStreamWriter streamWriter, int width, int height, BlockKind container)
        {
            raster = fio.agsf(options, width, height, container);
            uint defaultStripSize = options.RowsPerStrip;
            writer = StripWriter.Create(options, streamWriter, offset, (uint)raster.zhs(),
                defaultStripSize, raster.asny().FillOrder == TiffFillOrders.Lsb2Msb);
        }

        /// <summary>
        /// Running out of memory while encoding rows is rethrown as a FrameworkException that keeps
        /// the original exception.
        /// </summary>
        public void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
        {
            try
            {
                raster.WriteInt32Rows(pixels, rectangle, writer);
            }
            catch (OutOfMemoryException outOfMemoryException)
            {
                throw new FrameworkException(StringTable.DecodeString(2109698834), outOfMemoryException);
            }
        }

        /// <summary>
        /// The raster belongs to this loader and is disposed here.
        /// </summary>
        protected override void ReleaseManagedResources()
        {
            raster.Dispose();
            raster = null;

            base.ReleaseManagedResources();
        }
    }

    private sealed class BufferedStripWriter : StripWriter, IPageFlusher, IOffsetWriter
    {
        private readonly MemoryStream buffer = new MemoryStream();

        /// <summary>Initializes a new instance of the <see cref="BufferedStripWriter"/> class.</summary>
        public BufferedStripWriter(TiffOptions options, TiffStreamWriter streamWriter, uint offset, uint rowCount, uint defaultStripSize, bool reverseBits) 
            : base(options, streamWriter, offset, rowCount, defaultStripSize, reverseBits)
        {
        }
    }

    /// <summary>
    /// Forwards raw CMYK or CMYKA bytes to the strip loader; any other format throws
    /// NotSupportedException.
    /// </summary>
    private sealed class RawCmykLoader : IPartialRawDataLoader
    {
        private readonly StripPixelLoader pixelLoader;
        private readonly RawDataSettings settings;

        public RawCmykLoader(StripPixelLoader loader, RawDataSettings settings)
        {
            pixelLoader = loader;
            this.settings = settings;
        }

        public void Process(Rectangle r, byte[] buffer, Point point, Point point2)
        {
            Process(r, buffer, point, point2, null);
        }

        public void Process(Rectangle requestRectangle, byte[] buffer, Point point, Point point2, LoadOptions loadOptions)
        {
            if (settings.PixelDataFormat == PixelDataFormat.Cmyk || settings.PixelDataFormat == PixelDataFormat.Cmyka)
            {
                pixelLoader.WriteRawData(requestRectangle, buffer, settings, point, point2);
            }
            else
            {
                throw new NotSupportedException(string.Format(StringTable.DecodeString(2109698816), settings.PixelDataFormat));
            }
        }
    }

    private sealed class OjpegPixelLoader : StripPixelLoader
    {
        private bool headerWritten;
        private int currentStrip = -1;

        public OjpegPixelLoader(TiffOptions options, uint uOffset, TiffStreamWriter writer, int width, int height, BlockKind container)
            : base(options, uOffset, writer, width, height, container)
        {
        }
    }

    /// <summary>TIFF Strip storage</summary>
    private partial class StripWriter : IPageFlusher, IOffsetWriter
    {
        private readonly TiffStreamWriter streamWriter;
        private readonly uint rowsPerStrip;
        private readonly uint[] stripOffsets;
        private readonly uint[] stripByteCounts;
        private readonly uint rowCount;
        private readonly bool reverseBits;
        private uint currentOffset;
        private uint currentStrip;
        private uint currentRow;
        private uint writtenBytes;

        /// <summary>
        /// The strip count is the rows divided by rows per strip, rounded up. For example, 100 rows
        /// with 30 per strip give 3 + 1 = 4 strips, and separate planes with 3 samples make that
        /// 12. A rows-per-strip of 0 means one strip for all rows, and uint.MaxValue gives 0 with
        /// remainder 100, so also one strip.
        /// </summary>
        public StripWriter(TiffOptions options, TiffStreamWriter writer, uint offset, uint rows, uint stripRows, bool reverse)
        {
            this.reverseBits = reverse;
            this.streamWriter = writer;
            this.currentOffset = offset;
            if (stripRows == 0)
            {
                stripRows = rows;
            }
            this.rowsPerStrip = stripRows;
            uint totalStripsCount = rows / stripRows;
            if (rows % stripRows != 0)
            {
                totalStripsCount++;
            }
            totalStripsCount = options.PlanarConfiguration == TiffPlanarConfigs.Contiguous ? totalStripsCount : totalStripsCount * options.SamplesPerPixel;
            this.stripOffsets = new uint[totalStripsCount];
            this.stripByteCounts = new uint[totalStripsCount];
            
            // Only the first strip's offset is known before any data is written.
            this.stripOffsets[0] = offset;
            this.rowCount = rows;
        }
    }
}
