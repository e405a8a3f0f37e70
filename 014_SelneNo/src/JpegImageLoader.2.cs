/*
 * Serves pixel requests for one JPEG image by choosing a region reader from the compression mode:
 * lossless, JPEG-LS, or the default tiled path. ARGB requests become 24-bit RGB raw-data requests,
 * wrapped in PartialLoaderAdapter2 and sent through LoadRawData under a lock. The decoder passed
 * to a constructor has to match the mode, because LoadRawData casts imageData to that mode's
 * decoder type.
 */
using System.Runtime.CompilerServices;
using SelneNo;
using SelneNo.FileFormats.Jpeg;

internal sealed class JpegImageLoader : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader, IDisposableRaster
{
    /// <summary>
    /// Passed to each PartialLoaderAdapter2; the PaletteImageLoader constructor leaves it false.
    /// </summary>
    private readonly bool loaderFlag;

    private LoadOptions loadOptions;

    private ImageDataSettingsBase imageData;

    private JpegCompressionMode compressionMode;

    private Point origin;

    private IImageSource decoderSettings;

    private MemoryTracker rawHandler;

    public JpegImageLoader(JpegDecoder a, LoadOptions b, bool c)
    {
        Initialize(a, b);
        loaderFlag = c;
    }

    public JpegImageLoader(JpegScanDecoder2 a, LoadOptions b, bool c)
    {
        Initialize(a, b);
        loaderFlag = c;
    }

    public JpegImageLoader(PaletteImageLoader a, LoadOptions b)
    {
        Initialize(a, b);
    }

    public Point GetOrigin()
    {
        return origin;
    }

    public void SetOrigin(Point a)
    {
        origin = a;
    }

    public IImageSource GetDecoderSettings()
    {
        return decoderSettings;
    }

    public void SetDecoderSettings(IImageSource a)
    {
        decoderSettings = a;
    }

    /// <summary>
    /// Raw data is reported as unavailable only for YCCK pixel data.
    /// </summary>
    public bool IsRawDataAvailable => imageData.GetPixelFormat() != PixelFormat.Ycck;

    public RawDataSettings RawDataSettings => imageData.GetRawDataSettings();

    public JpegCompressionMode GetCompressionMode()
    {
        return compressionMode;
    }

    public JpegDecodingContext GetColorModel()
    {
        return imageData.GetDataContainer();
    }

    [SpecialName]
    public MemoryTracker GetRawHandler()
    {
        return rawHandler;
    }

    [SpecialName]
    public void SetRawHandler(MemoryTracker a)
    {
        rawHandler = a;
    }

    public void LoadPartialArgb32Pixels(Rectangle a, IPartialArgb32PixelLoader b)
    {
        PartialLoaderAdapter2 partialRawDataLoader = new PartialLoaderAdapter2(b, loaderFlag);
        RawDataSettings rawDataSettings = new RawDataSettings();
        rawDataSettings.PixelDataFormat = PixelDataFormat.Rgb24Bpp;
        // Three bytes per pixel, so a region 100 pixels wide gives 300-byte lines.
        rawDataSettings.LineSize = a.Width * 3;
        RawDataSettings rawSettings = rawDataSettings;
        // The lock on this instance makes ARGB loads through this method run one at a time.
        lock (this)
        {
            LoadRawData(a, rawSettings, partialRawDataLoader);
        }
    }

    public void LoadRawData(Rectangle a, RawDataSettings b, IPartialRawDataLoader c)
    {
        IImageSource source = GetDecoderSettings();
        switch (compressionMode)
        {
            case JpegCompressionMode.Lossless:
                {
                    // Lossless mode needs imageData to be a JpegScanDecoder2; any other type
                    // throws InvalidCastException here.
                    gsg partialRawDataLoader2 = new gsg((JpegScanDecoder2)imageData, c, b, source, loadOptions);
                    RectangleTiler.ProcessRegion(a, partialRawDataLoader2, loadOptions);
                    break;
                }
            case JpegCompressionMode.JpegLs:
                {
                    PartialRasterLoader partialRawDataLoader = new PartialRasterLoader((PaletteImageLoader)imageData, c, b, source, loadOptions);
                    RectangleTiler.ProcessRegion(a, partialRawDataLoader, loadOptions);
                    break;
                }
            default:
                {
                    TiledRasterLoader tiledLoader = new TiledRasterLoader((JpegDecoder)imageData, c, b, source, loadOptions);
                    // Only the default path passes the raw handler set through SetRawHandler to
                    // its reader.
                    tiledLoader.SetLoader(GetRawHandler());
                    tiledLoader.ReadPartialRegion(a);
                    break;
                }
        }
    }

    private void Initialize(ImageDataSettingsBase a, LoadOptions b)
    {
        // Bundles this loader, the decoder and the options into the argument array given, together
        // with the resource stream, to the shared engine's nzs call.
        object[] args = new object[3] { this, a, b };
        ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "e%ii<`5T_l", args);
    }
}
