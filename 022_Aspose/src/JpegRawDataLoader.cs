/*
 * Serves pixel data from a JPEG image held in one of three decoder forms. LoadRawData picks a
 * reader by compression mode. Lossless and JPEG-LS readers are run through
 * PixelPipeline.ProcessRegion, and other modes get a PartialRawDataReader given the progress
 * setting and the region. LoadPartialArgb32Pixels requests 24-bit RGB rows and converts them to
 * ARGB through RgbToArgbLoader. The constructors pass their payload and options to Initialize,
 * which forwards them with this instance to the embedded resource host.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Jpeg;

internal sealed class JpegRawDataLoader : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader, IInfoHolder
{
    private LoadOptions loadOptions;
    private ImageDescriptorBase descriptor;
    private JpegCompressionMode compressionMode;
    private Point origin;
    private IImageSourceHolder clipRegion;
    private BlockKind blockKind;

    /// <summary>
    /// Each constructor accepts one decoder type, and LoadRawData later casts the descriptor to the
    /// type its compression mode expects.
    /// </summary>
    public JpegRawDataLoader(JpegScanDecoder payload, LoadOptions options)
    {
        Initialize(payload, options);
    }

    public JpegRawDataLoader(JpegScanDecoder3 payload, LoadOptions options)
    {
        Initialize(payload, options);
    }

    public JpegRawDataLoader(BitmapLoader payload, LoadOptions options)
    {
        Initialize(payload, options);
    }

    public Point GetOrigin()
    {
        return origin;
    }

    public void SetOrigin(Point value)
    {
        origin = value;
    }

    public void LoadPartialArgb32Pixels(
            Rectangle desRect, IPartialArgb32PixelLoader partialLoader)
    {
        // Rows are requested as Rgb24Bpp with 3 bytes per pixel, so a 100-pixel-wide rectangle
        // gives 300-byte lines.
        RgbToArgbLoader converter = new RgbToArgbLoader(partialLoader);
        RawDataSettings rawSettings = new RawDataSettings();
        rawSettings.PixelDataFormat = PixelDataFormat.Rgb24Bpp;
        rawSettings.LineSize = desRect.Width * 3;
        // The lock serializes ARGB loads on this instance; direct LoadRawData calls are not
        // locked.
        lock (this)
        {
            LoadRawData(desRect, rawSettings, converter);
        }
    }

    public void LoadRawData(Rectangle sourceRect, RawDataSettings settings, IPartialRawDataLoader partialLoader)
    {
        IImageSourceHolder imageSource = GetClipRegion();
        LosslessJpegRawDataReader fragmentColumnOrderReader;
        JpegLsRawDataReader fragmentColumnOrderReader2;
        // Lossless expects a JpegScanDecoder3, JPEG-LS a BitmapLoader, and any other mode a
        // JpegScanDecoder. A descriptor of another type makes the cast throw InvalidCastException.
        if (compressionMode == JpegCompressionMode.Lossless)
        {
            fragmentColumnOrderReader = new LosslessJpegRawDataReader((JpegScanDecoder3)descriptor, partialLoader, settings, imageSource, loadOptions);
            PixelPipeline.ProcessRegion(sourceRect, (IRegionSetter)fragmentColumnOrderReader, (IProgressReporter)loadOptions);
        }
        else if (compressionMode == JpegCompressionMode.JpegLs)
        {
            fragmentColumnOrderReader2 = new JpegLsRawDataReader((BitmapLoader)descriptor, partialLoader, settings, imageSource, loadOptions);
            PixelPipeline.ProcessRegion(sourceRect, (IRegionSetter)fragmentColumnOrderReader2, (IProgressReporter)loadOptions);
        }
        else
        {
            PartialRawDataReader dataFragmentRectangleOrderReader = new PartialRawDataReader((JpegScanDecoder)descriptor, partialLoader, settings, imageSource, loadOptions);
            dataFragmentRectangleOrderReader.SetProgressCallback(Options);
            dataFragmentRectangleOrderReader.SetRegion(sourceRect);
        }
    }

    public IImageSourceHolder GetClipRegion()
    {
        return clipRegion;
    }

    public void SetClipRegion(IImageSourceHolder value)
    {
        clipRegion = value;
    }

    public bool IsRawDataAvailable
    {
        get
        {
            // Raw data is reported available for every pixel format except Ycck.
            PixelFormat pixelFormat = descriptor.GetFormat();
            return pixelFormat != PixelFormat.Ycck;
        }
    }

    public RawDataSettings RawDataSettings
    {
        get
        {
            return descriptor.GetRawSettings();
        }
    }

    public JpegCompressionMode GetCompressionMode()
    {
        return compressionMode;
    }

    public FrameHeader2 GetColorSpace()
    {
        return descriptor.GetDescriptor();
    }

    public BlockKind Options
    {
        get
        {
            return blockKind;
        }
        set
        {
            blockKind = value;
        }
    }

    /// <summary>
    /// Packs this loader, the payload and the options, in that order, into the argument array for
    /// the host's Invoke call on the embedded resource stream.
    /// </summary>
    private void Initialize(ImageDescriptorBase payload, LoadOptions options)
    {
        object[] arguments = new object[3];
        arguments[0] = this;
        arguments[1] = payload;
        arguments[2] = options;
        EmbeddedResourceHost.GetHostInstance().Invoke(EmbeddedResourceHost.GetResourceStream(), "9N\"ki;c6J?", arguments);
    }

}
