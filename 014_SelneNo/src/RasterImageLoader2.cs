using System.IO;
using SelneNo;
using SelneNo.FileFormats.Jpeg;

/// <summary>
/// Jpeg-related decoding.
/// </summary>
internal sealed class RasterImageLoader2 : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader, IPixelSource
{
    /// <summary>
    /// Only the two decoder constructors set this flag; the constructor taking RasterImage3 leaves
    /// it false.
    /// </summary>
    private readonly bool handleArgb32PixelLoadInternally;

    private LoadOptions loadOptions;

    private RasterDataBase rasterData;

    private JpegCompressionMode compressionMode;

    public Point RectangleShift { get; set; }

    public IColorProfileSource Container { get; set; }

    /// <summary>
    /// Gets a value indicating whether raw data is available. Returns false, if the pixel format is YCCK.
    /// </summary>
    public bool IsRawDataAvailable => rasterData.GetPixelFormat() != PixelFormat.Ycck;

    /// <summary>
    /// Gets the raw data interpretations settings.
    /// </summary>
    public RawDataSettings RawDataSettings => rasterData.GetRawDataSettings();

    public JpegCompressionMode CompressionMode => compressionMode;

    public JpegDecodeState DecoderState => rasterData.GetPalette();

    public BufferPool2 MemoryMgr { get; set; }

    /// <summary>
    /// Initializes a new instance with a tile decoder.
    /// </summary>
    /// <param name="decoder">The decoder.</param>
    /// <param name="loadOptions">The load options.</param>
    /// <param name="handleArgb32PixelLoadInternally">if set to <c>true</c> [handle argb32 pixel load internally].</param>
    public RasterImageLoader2(JpegTileDecoder decoder, LoadOptions loadOptions, bool handleArgb32PixelLoadInternally)
    {
        // Initialize runs before the flag is assigned, so the flag still holds false while
        // Initialize runs.
        Initialize(decoder, loadOptions);
        this.handleArgb32PixelLoadInternally = handleArgb32PixelLoadInternally;
    }

    /// <summary>
    /// Initializes a new instance with a jpeg decoder.
    /// </summary>
    /// <param name="decoder">The decoder.</param>
    /// <param name="loadOptions">The load options.</param>
    /// <param name="handleArgb32PixelLoadInternally">if set to <c>true</c> [handle argb32 pixel load internally].</param>
    public RasterImageLoader2(JpegDecoder decoder, LoadOptions loadOptions, bool handleArgb32PixelLoadInternally)
    {
        Initialize(decoder, loadOptions);
        this.handleArgb32PixelLoadInternally = handleArgb32PixelLoadInternally;
    }

    /// <summary>
    /// Initializes a new instance with raster data.
    /// </summary>
    /// <param name="image">The raster data.</param>
    /// <param name="loadOptions">The load options.</param>
    public RasterImageLoader2(RasterImage3 image, LoadOptions loadOptions)
    {
        Initialize(image, loadOptions);
    }

    /// <summary>
    /// Loads partial image data of image in interpreted format - Argb32PixelData.
    /// </summary>
    /// <param name="rectangle">Required rectangle.</param>
    /// <param name="loader">The loader to use.</param>
    public void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader loader)
    {
        PartialArgbLoaderAdapter loaderWrapper = new PartialArgbLoaderAdapter(loader, handleArgb32PixelLoadInternally);
        // Rgb24Bpp uses three bytes per pixel, so each line is width × 3 bytes; a 100-pixel-wide
        // rectangle gives 300-byte lines.
        RawDataSettings settings = new RawDataSettings { PixelDataFormat = PixelDataFormat.Rgb24Bpp, LineSize = rectangle.Width * 3 };
        // The lock serializes ARGB loads on this instance. LoadRawData called directly takes no
        // lock.
        lock (this)
        {
            LoadRawData(rectangle, settings, loaderWrapper);
        }
    }

    /// <summary>
    /// Loads raw data of image in interpreted format.
    /// </summary>
    /// <param name="rectangle">Required rectangle.</param>
    /// <param name="settings">An expected data format and colour depth etc.</param>
    /// <param name="loader">The loader to use.</param>
    public void LoadRawData(Rectangle rectangle, RawDataSettings settings, IPartialRawDataLoader loader)
    {
        IColorProfileSource container = Container;
        // Each branch casts rasterData to the type its mode needs. Data of another type for that
        // mode throws InvalidCastException.
        if (compressionMode == JpegCompressionMode.Lossless)
        {
            LosslessDecoder reader = new LosslessDecoder((JpegDecoder)rasterData, loader, settings, container, loadOptions);
            // loadOptions must implement IProgressSource2 on the tiled paths, or the cast throws;
            // a null loadOptions passes through as null.
            TileProcessor.Process(rectangle, reader, (IProgressSource2)loadOptions);
        }
        else if (compressionMode == JpegCompressionMode.JpegLs)
        {
            RawDataLoader2 reader = new RawDataLoader2((RasterImage3)rasterData, loader, settings, container, loadOptions);
            TileProcessor.Process(rectangle, reader, (IProgressSource2)loadOptions);
        }
        else
        {
            JpegTileLoader reader = new JpegTileLoader((JpegTileDecoder)rasterData, loader, settings, container, loadOptions);
            // Only the lossy path is given MemoryMgr. The lossless and JPEG-LS readers never
            // receive it.
            reader.SetDecoderState(MemoryMgr);
            reader.Load(rectangle);
        }
    }

    #region Auxiliary Methods

    private void Initialize(RasterDataBase data, LoadOptions options)
    {
        // This instance, the data and the options are passed in that order to an invoker created
        // from a resource stream.
        object[] arguments = new object[] { this, data, options };
        BridgeInvoker invoker = Resources.CreateInvoker();
        Stream stream = Resources.OpenResource();
        invoker.Invoke(stream, "(cO9/1,CU8", arguments);
    }

    #endregion
}
