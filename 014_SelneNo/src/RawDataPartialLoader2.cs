using System.IO;
using SelneNo;

/// <summary>
/// Raw data partial loader.
/// </summary>
internal sealed class RawDataPartialLoader2 : RasterImageRegion, IPartialRawDataLoader
{
    /// <summary>
    /// Raw data settings.
    /// </summary>
    readonly RawDataSettings rawDataSettings;

    /// <summary>
    /// The partial raw data loader that receives the raw data.
    /// </summary>
    readonly IPartialRawDataLoader partialRawDataLoaderDecoratee;

    /// <summary>
    /// Initializes a new instance of the <see cref="RawDataPartialLoader2"/> class.
    /// </summary>
    /// <param name="image">Input raster image.</param>
    /// <param name="bounds">Image bounds rectangle.</param>
    /// <param name="rawDataSettings">Raw data settings.</param>
    /// <param name="partialRawDataLoader">Partial raw data loader.</param>
    public RawDataPartialLoader2(RasterImage image, Rectangle bounds, RawDataSettings rawDataSettings,
        IPartialRawDataLoader partialRawDataLoader) : base(image, bounds)
    {
        this.rawDataSettings = rawDataSettings;
        partialRawDataLoaderDecoratee = partialRawDataLoader;
    }

    /// <summary>
    /// Processes the specified rectangle with decoded by reference pixels.
    /// </summary>
    /// <param name="rectangle">Processed area.</param>
    /// <param name="pixelsBytes">The raw pixel bytes.</param>
    /// <param name="imageSizeIfInterlacingIsUsed">The size of the image.</param>
    /// <param name="areaOffset">The area offset.</param>
    public void Process(Rectangle rectangle, byte[] pixelsBytes, Point imageSizeIfInterlacingIsUsed, Point areaOffset)
    {
        // Without load options, the full overload receives null for them.
        this.Process(rectangle, pixelsBytes, imageSizeIfInterlacingIsUsed, areaOffset, null);
    }

    public void Process(Rectangle rectangle, byte[] pixelsBytes, Point imageSizeIfInterlacingIsUsed, Point areaOffset,
        LoadOptions loadOptions)
    {
        // Used for the update some raw data settings like as ExportGrayscaleToPalette
        var source = new Resources(new dje(() => this.Image), this.GetSourceStream, loadOptions, false, false);
        // This second Resources wraps the same image and stream, and it is handed only to the
        // dithering handler created below.
        Resources source2 = new Resources(new dje(() => this.Image), () => this.GetSourceStream(), loadOptions, false, false);

        var rawDataLoader = new azl(source);
        Stream rawData = new MemoryStream(pixelsBytes, false);

        // Extract settings required operation
        var dithering = (source.PixelDataFormat == PixelDataFormat.Indexed) && ((LoadSettings)source.SourceLoadOptions).Dithering;

        var currentRawDataSettings = this.rawDataSettings;

        // Update settings required operation
        // when the raw data format was not determined.
        if (this.Image is cko coreImage &&
            ((currentRawDataSettings.PixelDataFormat == PixelDataFormat.Grayscale
              && currentRawDataSettings.BitsPerComponent == 0)
             || (currentRawDataSettings.PixelDataFormat == PixelDataFormat.Indexed
                 && (source.PixelDataFormat == PixelDataFormat.ResultIndexed || source.PixelDataFormat == PixelDataFormat.ResultGrayscale))))
        {
            currentRawDataSettings = rawDataLoader.UpdateRawDataSettings(rawData, currentRawDataSettings);
            // An undefined format ends processing, and nothing is passed to the inner loader for
            // this rectangle.
            if (currentRawDataSettings.PixelDataFormat == PixelDataFormat.Undefined)
            {
                return;
            }

            // The handler is created once per image and reused for later regions. Its subsampling
            // mode is fixed by the source format seen when it is first created.
            if (coreImage.DitheringHandler == null)
            {
                coreImage.DitheringHandler = new ita(
                    SelneNo.Extensions.GetFactory(), () => this.GetSourceStream(), source2);
                coreImage.DitheringHandler.SubsamplingMode =
                    (source.PixelDataFormat == PixelDataFormat.ResultIndexed ||
                     source.PixelDataFormat == PixelDataFormat.ResultGrayscale)
                        ? SubsamplingMode.ResultSize
                        : SubsamplingMode.Original;
            }

            bool exportGrayscaleToPalette = false;
            // The first region stores a copy of the settings. Later regions overwrite only the
            // format and bit depth, so the other stored fields keep their first values.
            if (coreImage.RawDataSettings == null)
            {
                coreImage.RawDataSettings = new RawDataSettings(currentRawDataSettings);
            }
            else
            {
                var newPixelDataFormat = currentRawDataSettings.PixelDataFormat;
                var currPixelDataFormat = coreImage.RawDataSettings.PixelDataFormat;
                if (newPixelDataFormat == PixelDataFormat.Grayscale &&
                    currPixelDataFormat == PixelDataFormat.Indexed)
                {
                    // This is only set when the stored format is Indexed and the new one is
                    // Grayscale. Both operands of the non-short-circuit | are evaluated.
                    exportGrayscaleToPalette =
                        (((isw)source.SourceLoadOptions).isxx() |
                         ((LoadSettings)source.SourceLoadOptions).Dithering);
                }

                coreImage.RawDataSettings.PixelDataFormat = currentRawDataSettings.PixelDataFormat;
                coreImage.RawDataSettings.BitsPerComponent = currentRawDataSettings.BitsPerComponent;
            }

            // Update palette if exists (Dithering or black & white conversion)
            // otherwise convert grayscale to indexed using complete standard grayscale palette
            if (exportGrayscaleToPalette && currentRawDataSettings.Palette != null)
            {
                coreImage.Palette = currentRawDataSettings.Palette;
            }
        }

        // The updated settings are local, so the rawDataSettings field keeps its constructor value
        // for the next call.
        nkv.it(currentRawDataSettings.PixelDataFormat, new amq(new eam(this.partialRawDataLoaderDecoratee, rawDataLoader, rawData)), rectangle, dithering);
    }
}
