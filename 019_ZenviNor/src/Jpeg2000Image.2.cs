/*
 * Models a JPEG 2000 raster that can be loaded from a file, stream or other raster, or created
 * empty, and written out as a raw codestream or a JP2 file. Every constructor ends in
 * InitializeImage or the size-only constructor, which fix width, height and bits per component. A
 * FileParameters object holds the codec, comments, XMP packet, settings, resolution and
 * compression ratios that the encoder reads. SaveData caches the pixels and calls WriteImage,
 * which splits ARGB pixels into three 8-bit planes, encodes them through the codec-specific writer
 * and then disposes the planes.
 */
#pragma warning disable
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;
using ZenviNor.CadExceptions;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Jpeg2000;
using ZenviNor.Xmp;

internal sealed class Jpeg2000Image : ImageBase3
{
    #region Fields

    // internal fields
    private DateTime timestamp;
    /// <summary>
    /// Set by the constructors and SetSize and returned by Width and Height; Stride is also derived
    /// from the width.
    /// </summary>
    private int imageWidth;
    private int imageHeight;
    /// <summary>
    /// Starts as an empty JP2data, and only GetMetadata and SetMetadata touch it here.
    /// </summary>
    private JP2data metadata = new JP2data();
    /// <summary>
    /// Created inline and never replaced in this class, so every constructor can write to it. It is
    /// the one store that the properties, GetOptions and SaveData read from.
    /// </summary>
    private FileParameters parameters = new FileParameters();
    /// <summary>
    /// Assigned only by the private JP2data constructor; it stays null for every other constructor.
    /// </summary>
    private SourceInfo source;
    #endregion

    #region Constructors

    /// <summary>
    /// Defaults to 24 bits per component.
    /// </summary>
    public Jpeg2000Image(string fileName) : this(fileName, 24)
    {
    }

    public Jpeg2000Image(string fileName, int bitsPerComponent)
    {
        if (fileName == null)
        {
            throw new ArgumentNullException("fileName");
        }

        // The loader is asked for its image info twice, once for width and once for height.
        // bitsPerComponent is stored as given with no check, unlike in the size-only constructor.
        ImageLoader3 loader = new ImageLoader3(fileName);
        InitializeImage(loader, loader.GetImageInfo().Width, loader.GetImageInfo().Height, bitsPerComponent);
    }

    public Jpeg2000Image(Stream stream) : this(stream, 24)
    {
    }

    public Jpeg2000Image(Stream stream, int bitsPerComponent)
    {
        if (stream == null)
        {
            throw new ArgumentNullException("stream");
        }

        ImageLoader3 loader = new ImageLoader3(stream);
        InitializeImage(loader, loader.GetImageInfo().Width, loader.GetImageInfo().Height, bitsPerComponent);
    }

    public Jpeg2000Image(int width, int height) : this(width, height, 24)
    {
    }

    /// <summary>
    /// Only options are copied here, including the compression ratios.
    /// </summary>
    public Jpeg2000Image(int width, int height, Jpeg2000ExportOptions options) : this(width, height, 24)
    {
        // Runs after the chained constructor has stored the size and 24 bits per component. A null
        // options object throws on the first call, and resolution is not taken from the options.
        this.parameters.SetComments(options.GetComments());
        this.parameters.SetCodec(options.GetCodec());
        this.parameters.SetSettings(options.Settings);
        this.parameters.SetXmpPacket(options.XmpPacket);
        this.parameters.SetIrreversible(options.GetIrreversible());
        this.parameters.SetCompressionRatios(options.GetCompressionRatios());
    }

    public Jpeg2000Image(int width, int height, int bpc)
    {
        // Any other depth throws before any field is set, and this constructor loads no pixel
        // data.
        if (bpc != 24)
        {
            throw new Jpeg2000Exception("Only 3-channel images with 8 bits per channel are supported.");
        }

        this.imageWidth = width;
        this.imageHeight = height;

        this.parameters.SetBitsPerComponent(bpc);
    }

    public Jpeg2000Image(RasterImage source) : this(source, 24)
    {
    }

    public Jpeg2000Image(RasterImage source, int bitsPerComponent)
    {
        if (source == null)
        {
            throw new ArgumentNullException("source");
        }

        // Width and height come from the source raster itself.
        InitializeImage(source, source.Width, source.Height, bitsPerComponent);
    }

    private Jpeg2000Image(int width, int height, IBitmapSource source, int bitsPerComponent, string[] comments, XmpPacketWrapper xmpPacket)
    {
        // Pixel data and size are loaded first, and comments and XMP are stored after that.
        this.InitializeImage(source, width, height, bitsPerComponent);
        this.parameters.SetComments(comments);
        this.parameters.SetXmpPacket(xmpPacket);
    }

    private Jpeg2000Image(
        JP2data jp2Data,
        string[] comments,
        Jpeg2000Codec outputCodec,
        XmpPacketWrapper xmpPacket,
        SourceInfo sourceInfo,
        IBitmapSource source)

    {
        // Bits per component is the first component's bit depth times the component count, so
        // three 8-bit components give 24. Width and height also come from the first component
        // only.
        int bitsPerComponent = (int)(jp2Data.GetComponents()[0].GetBitDepth() * jp2Data.GetComponentCount());
        int width = (int)jp2Data.GetComponents()[0].GetWidth();
        int height = (int)jp2Data.GetComponents()[0].GetHeight();

        this.source = sourceInfo;
        this.parameters.SetComments(comments);
        this.parameters.SetCodec(outputCodec);
        // sourceInfo must not be null here. Only comments, codec, settings and XMP are stored;
        // this constructor does not set the irreversible flag or the compression ratios.
        this.parameters.SetSettings(sourceInfo.GetOptions().Settings);
        this.parameters.SetXmpPacket(xmpPacket);

        this.InitializeImage(source, width, height, bitsPerComponent);
    }
    #endregion

    #region Public Properties

    public override XmpPacketWrapper XmpPacket
    {
        get
        {
            XmpPacketWrapper result = this.parameters.GetXmpPacket();
            return result;
        }
        set
        {
            this.parameters.SetXmpPacket(value);
        }
    }

    public override ImageFormat SerializedFormat
    {
        get
        {
            ImageFormat result = ImageFormat.Jpeg2000;
            return result;
        }
    }

    public override ColorFormatKind PixelFormat
    {
        get
        {
            ColorFormatKind result = ColorFormatKind.GetRgb24();
            // Depths 24, 32 and 16 map to their own formats, and any other value falls back to
            // Rgb24.
            switch (this.parameters.GetBitsPerComponent())
            {
                case 24:
                    result = ColorFormatKind.GetRgb24();
                    break;
                case 32:
                    result = ColorFormatKind.GetArgb32();
                    break;
                case 16:
                    result = ColorFormatKind.GetRgb16();
                    break;
            }

            return result;
        }
    }

    /// <summary>
    /// Gets the bit depth of this image.
    /// </summary>
    public override int BitDepth
    {
        get
        {
            int result = this.parameters.GetBitsPerComponent();
            return result;
        }
    }


    public override int Width
    {
        get
        {
            int result = this.imageWidth;
            return result;
        }
    }

    public override int Height
    {
        get
        {
            int result = this.imageHeight;
            return result;
        }
    }


    public override int Stride
    {
        get
        {
            // Integer division by 8 gives bytes per pixel, with no row padding: width 100 at 24
            // bits gives 300.
            int result = (this.imageWidth * (this.parameters.GetBitsPerComponent() / 8));
            return result;
        }
    }

    public override double VerticalResolution
    {
        get
        {
            double result;
            // The fallback of 72 applies only when parameters is null.
            if (this.parameters != null)
            {
                result = this.parameters.GetVerticalResolution();
            }
            else
            {
                result = 72d;
            }

            return result;
        }
        set
        {
            // The setter also flags the resolution as specified, and WriteImage passes that flag
            // on to the encoder settings.
            this.parameters.SetResolutionSpecified(true);
            this.parameters.SetVerticalResolution(value);
        }
    }

    public override double HorizontalResolution
    {
        get
        {
            double result;
            if (this.parameters != null)
            {
                result = this.parameters.GetHorizontalResolution();
            }
            else
            {
                result = 72d;
            }

            return result;
        }
        set
        {
            this.parameters.SetResolutionSpecified(true);
            this.parameters.SetHorizontalResolution(value);
        }
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Gets the comments.
    /// </summary>
    public string[] GetComments()
    {
        return this.parameters.GetComments();
    }

    /// <summary>
    /// Sets the comments.
    /// </summary>
    public void SetComments(string[] value)
    {
        this.parameters.SetComments(value);
    }

    /// <summary>
    /// Gets the output codec.
    /// </summary>
    public Jpeg2000Codec GetCodec()
    {
        Jpeg2000Codec result = this.parameters.GetCodec();
        return result;
    }

    #endregion

    #region Internal Properties
    /// <summary>
    /// The timestamp is only stored and returned here; nothing else in this class reads it.
    /// </summary>
    internal DateTime GetTimestamp()
    {
        DateTime result = this.timestamp;
        return result;
    }

    internal void SetTimestamp(DateTime value)
    {
        this.timestamp = value;
    }

    internal JP2data GetMetadata()
    {
        JP2data result = this.metadata;
        return result;
    }

    internal void SetMetadata(JP2data value)
    {
        this.metadata = value;
    }

    internal SourceInfo GetSource()
    {
        SourceInfo result = this.source;
        return result;
    }
    #endregion

    #region Internal Methods

    // internal methods
    internal static Jpeg2000Image Create(int width, int height, IBitmapSource source, int bitsPerComponent, string[] comments, XmpPacketWrapper xmpPacket)
    {
        Jpeg2000Image result = new Jpeg2000Image(width, height, source, bitsPerComponent, comments, xmpPacket);
        return result;
    }

    internal static Jpeg2000Image Create(
        JP2data jp2Data,
        string[] comments,
        XmpPacketWrapper xmpPacket,
        Jpeg2000Codec outputCodec,
        SourceInfo sourceInfo,
        IBitmapSource source)

    {
        // The public argument order puts xmpPacket before outputCodec, and the two are reordered
        // for the private constructor.
        Jpeg2000Image result = new Jpeg2000Image(jp2Data, comments, outputCodec, xmpPacket, sourceInfo, source);
        return result;
    }

    internal static void WriteImage(RasterImage image, Stream stream, FileParameters parameters, Rectangle bounds)
    {
        // Cancellation is checked before any work, again after the component info is built, and
        // once per row while pixels are copied.
        IOperationToken token = CancellationHelper.GetCurrentToken();
        if (token != null && token.IsCanceled)
        {
            throw new OperationInterruptedException("Write operation has been canceled.");
        }

        SizParams sizParams = SizParams.Create();

        // The component planes are allocated before the try block, so their data is disposed in
        // finally even if encoding throws.
        ImageComponentParameterWrapper icpp = ComponentParameters(image, bounds);
        GC.Collect();
        try
        {
            // The multiple component transform flag is 1 for three or more components and 0
            // otherwise.
            sizParams.SetMultipleComponentTransform((icpp.GetComponentCount() >= 3) ? (byte)1 : (byte)0); // 1 - for RGB images
            sizParams.SetComments(parameters.GetComments());
            sizParams.SetResolutionSpecified(parameters.GetResolutionSpecified());
            sizParams.SetSettings(parameters.GetSettings());
            sizParams.SetIrreversible(parameters.GetIrreversible());
            if (parameters.GetCompressionRatios() != null)
            {
                // The layer count is reset to 0 and raised once per ratio, so it ends equal to the
                // number of ratios. Ratios {20, 10} give rates[0] = 20, rates[1] = 10 and a count
                // of 2. The rate array must be long enough for every ratio, and without ratios the
                // layer settings are left untouched.
                sizParams.SetLayerCount(0);
                for (int k = 0; k < parameters.GetCompressionRatios().Length; k++)
                {
                    sizParams.GetLayerRates()[k] = parameters.GetCompressionRatios()[k];
                    sizParams.SetLayerCount(sizParams.GetLayerCount() + 1);
                }
            }

            // The decoder options built from the image's color context are disposed when encoding
            // ends, whichever codec runs.
            using (DecoderOptions options = image.ColorContext.CreateDecoderOptions())
            {
                Jpeg2000Codec codec = parameters.GetCodec();
                // J2K writes a bare codestream and Jp2 wraps it in a JP2 file, and both apply the
                // color profile before saving. Any other codec value writes no image data.
                switch (codec)
                {
                    case Jpeg2000Codec.J2K:
                        CodestreamBox box1 = BoxFactory.CreateBox(CodecType.Image);
                        CodestreamWriter.Construct(box1.GetCodestream(), sizParams, icpp);
                        CodestreamWriter.Encode(box1.GetCodestream(), icpp, stream, options);
                        CodestreamWriter.ApplyColorProfile(box1.GetCodestream(), stream, image.ColorContext);
                        CodestreamWriter.Save(box1.GetCodestream(), stream);
                        break;
                    case Jpeg2000Codec.Jp2:
                        CodestreamBox box2 = BoxFactory.CreateBox(CodecType.JP2);
                        Jp2Writer.Construct(box2.GetJp2File(), sizParams, icpp);
                        Jp2Writer.Encode(box2.GetJp2File(), icpp, stream, options);
                        CodestreamWriter.ApplyColorProfile(box2.GetJp2File().GetCodestream(), stream, image.ColorContext);
                        Jp2Writer.Save(box2.GetJp2File(), stream);
                        break;
                }
            }
        }
        finally
        {
            foreach (ImageComponent p in icpp.GetComponents())
            {
                p.GetData().Dispose();
            }
        }

        // The XMP packet is appended after the saved data only for J2K output; for Jp2, this
        // method does not write it.
        if (parameters.GetXmpPacket() != null && parameters.GetCodec() == Jpeg2000Codec.J2K)
        {
            XmpImageWrapper wrapper = new XmpImageWrapper(parameters.GetXmpPacket());
            wrapper.WriteAtTheEnding(stream, true);
        }
    }

    #endregion

    #region Protected Methods

    // protected methods
    public override ParentFrame GetOptions()
    {
        // A new options object is built on each call, and it does not include resolution or bits
        // per component.
        Jpeg2000ExportOptions options = new Jpeg2000ExportOptions();
        options.SetCodec(this.parameters.GetCodec());
        options.SetComments(this.parameters.GetComments());
        options.SetCompressionRatios(this.parameters.GetCompressionRatios());
        options.SetIrreversible(this.parameters.GetIrreversible());
        options.Settings = this.parameters.GetSettings();
        options.XmpPacket = this.parameters.GetXmpPacket();
        ParentFrame result = options;
        return result;
    }

    protected override void SetSize(int width, int height)
    {
        this.imageWidth = width;
        this.imageHeight = height;
    }

    protected override bool NeedsCaching(ExportImage.LayerInfo info)
    {
        // Pixel data and dimensions are always cached, and the base class decides for every other
        // layer.
        bool result = (info == ExportImage.LayerInfo.PixelData || info == ExportImage.LayerInfo.Dimensions) || base.NeedsCaching(info);
        return result;
    }

    protected override void SaveData(Stream stream)
    {
        // CacheData runs before WriteImage reads pixels from this image, and the whole Bounds
        // rectangle is written.
        CacheData();
        StreamContainer streamContainer = new StreamContainer(stream);
        try
        {
            WriteImage(this, streamContainer.Stream, this.parameters, this.Bounds);
        }
        finally
        {
            // The container is disposed in finally even if encoding throws.
            streamContainer.Dispose();
        }
    }

    private static ImageComponentParameterWrapper ComponentParameters(RasterImage image, Rectangle bounds)
    {
        int i;

        // Builds three unsigned 8-bit planes of the full bounds size without subsampling. Plane
        // positions outside the image keep whatever value the planes held when created.
        ComponentInfo[] info = new ComponentInfo[3];
        for (i = 0; i < 3; i++)
        {
            info[i] = new ComponentInfo();
            info[i].SetBitDepth(8);
            info[i].SetPrecision(8);
            info[i].SetSigned(0);
            info[i].SetSubsamplingX(1);
            info[i].SetSubsamplingY(1);
            info[i].SetWidth((uint)bounds.Width);
            info[i].SetHeight((uint)bounds.Height);
        }

        IOperationToken token = CancellationHelper.GetCurrentToken();
        if (token != null && token.IsCanceled)
        {
            throw new OperationInterruptedException("Write operation has been canceled.");
        }

        ImageComponentParameterWrapper icpp = ImageComponentParameterWrapper.Create(3, info, ColorSpaceType.SRGB, image.ColorContext);
        icpp.SetOffsetX(0);
        icpp.SetOffsetY(0);
        icpp.SetWidth((uint)bounds.Width);
        icpp.SetHeight((uint)bounds.Height);

        // Only the overlap of bounds and the image is copied, and an empty overlap leaves every
        // plane as created.
        Rectangle relative = Rectangle.Intersect(bounds, image.Bounds);
        if (relative.Width > 0 && relative.Height > 0)
        {
            // The overlap is read in image coordinates and then shifted into plane coordinates.
            // Example: image bounds at (0, 0) of size 100 by 100 and bounds (10, 20, 50, 50) give
            // overlap (10, 20, 50, 50) and offset (-10, -20). The pixel at row 20, column 10
            // therefore goes to plane index 0.
            Point offset = new Point(image.Bounds.X - bounds.X, image.Bounds.Y - bounds.Y);

            int[] samples = GetSamples(image, relative);
            relative.X += offset.X;
            relative.Y += offset.Y;

            // Planes are row-major with bounds.Width values per row, so ptr is row times width
            // plus column.
            int index = relative.Y * bounds.Width;

            int samplePtr = 0;
            IList<int> ca = icpp.GetComponents()[0].GetData().GetValues();
            IList<int> cb = icpp.GetComponents()[1].GetData().GetValues();
            IList<int> cc = icpp.GetComponents()[2].GetData().GetValues();
            for (int y = 0; y < relative.Height; y++)
            {
                if (token != null && token.IsCanceled)
                {
                    throw new OperationInterruptedException("Write operation has been canceled.");
                }

                int ptr = index + relative.X;
                for (int x = 0; x < relative.Width; x++)
                {
                    int sample = samples[samplePtr];
                    // Each sample is packed ARGB, with red in bits 16-23, green in bits 8-15 and
                    // blue in bits 0-7; the alpha byte is dropped.
                    int red = (sample >> 16) & 0xff;
                    int green = (sample >> 8) & 0xff;
                    int blue = sample & 0xff;

                    ca[ptr] = red;
                    cb[ptr] = green;
                    cc[ptr] = blue;
                    samplePtr++;
                    ptr++;
                }

                index += bounds.Width;
            }
        }

        return icpp;
    }

    private static int[] GetSamples(RasterImage image, Rectangle bounds)
    {
        int[] data = image.ReadArgb32Pixels(bounds);
        // UndoAlpha is given a rectangle of the read size anchored at (0, 0), not the image
        // bounds.
        DithererBgra32.UndoAlpha(image, data, new Rectangle(0, 0, bounds.Width, bounds.Height));
        return data;
    }

    private void InitializeImage(IBitmapSource source, int width, int height, int bitsPerComponent)
    {
        // Pixel data is loaded from the source before size and depth are stored.
        LoadRawDataFrom(source);
        this.imageWidth = width;
        this.imageHeight = height;
        this.parameters.SetBitsPerComponent(bitsPerComponent);
    }
    #endregion
}
