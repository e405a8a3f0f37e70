/// <summary>
/// Base for TIFF loaders that read a rectangle of raw pixels, convert them when needed, and hand
/// them with the rectangle's corners to the partial loader. Subclasses supply the raw bytes;
/// conversion runs only when target settings exist and differ from the image's own in pixel format
/// or palette, otherwise the data passes through unchanged. A 1x1 converter probe in the
/// constructor sets the row stride: source bytes per pixel, plus target bytes per pixel when
/// converting. Full-width target rows use the target line size; narrower ones span the bytes
/// touched, so 4 bits per pixel from left 3 to right 10 gives (40 + 7) / 8 - 12 / 8 = 4 bytes.
/// </summary>
internal abstract class TiffRawDataLoaderBase<TImage> : TiffDecoderBase<TImage> where TImage : TiffImageBase
{
    #region Constructors and Destructors

    protected TiffRawDataLoaderBase(SelneNo.FileFormats.Tiff.FileManagement.TiffStreamReader reader, SelneNo.RawDataSettings targetSettings, SelneNo.IPartialRawDataLoader partialLoader, TImage image, SelneNo.Rectangle bounds) : base(image, reader, bounds, image.Frame.GetFrameInfo())
    {
        this.SourceSettings = image.SelfRawDataSettings;
        this.TargetSettings = targetSettings;
        this.PartialLoader = partialLoader;
        this.rowStride = (ulong)(this.SourceSettings.PixelDataFormat.BitsPerPixel / 8);
        if (this.CreateConverter(new SelneNo.Rectangle(0, 0, 1, 1)) != null)
        {
            this.rowStride += (ulong)(targetSettings.PixelDataFormat.BitsPerPixel / 8);
        }
    }

    #endregion

    #region Public Methods and Operators

    public override void ProcessRegion(SelneNo.Rectangle rectangle)
    {
        var data = this.ReadRawTileData(rectangle);
        data = this.ConvertTileData(data, rectangle);
        this.PartialLoader.Process(rectangle, data, rectangle.Location, new SelneNo.Point(rectangle.Right, rectangle.Bottom), this.LoadOptions);
    }

    public override ulong GetRowStride()
    {
        return this.rowStride;
    }

    #endregion

    #region Methods

    protected abstract byte[] ReadRawTileData(SelneNo.Rectangle rectangle);

    protected byte[] ConvertTileData(byte[] data, SelneNo.Rectangle rectangle)
    {
        var converter = this.CreateConverter(rectangle);
        if (converter == null)
        {
            return data;
        }

        var result = new byte[this.GetTargetLineSize(rectangle) * rectangle.Height];
        converter.ReadRegion(rectangle, data, 0, result, 0);
        return result;
    }

    protected byte[] CreateTileBuffer(SelneNo.Rectangle rectangle)
    {
        var width = rectangle.Width;
        var buffer = new byte[BitUtils.BitsToBytes(width * this.GetDecoderOptions().BitsPerPixel) * rectangle.Height];
        return buffer;
    }

    private int GetTargetLineSize(SelneNo.Rectangle rectangle)
    {
        var start = 0;
        var left = rectangle.Left;
        var right = rectangle.Right;
        if (left == 0 && right == this.GetDecoderOptions().Width)
        {
            return this.TargetSettings.LineSize;
        }

        var bitsPerPixel = this.TargetSettings.PixelDataFormat.BitsPerPixel;
        var startByte = bitsPerPixel * left / 8;
        start = startByte;
        var lineSize = ((bitsPerPixel * right) + 7) / 8 - start;
        return lineSize;
    }

    private PixelRowConverter3 CreateConverter(SelneNo.Rectangle rectangle)
    {
        var target = this.TargetSettings;
        if (target == null)
        {
            return null;
        }

        var source = this.SourceSettings;
        if (source.PixelDataFormat == target.PixelDataFormat && PaletteUtils.PalettesEqual(source.ColorPalette, target.ColorPalette))
        {
            return null;
        }

        var options = this.LoadOptions;
        object license = null;
        ConversionFlags flags = default(ConversionFlags);
        if (options != null)
        {
            license = options.VentureLicense;
            flags = options.PluginLicenseState;
        }

        return PixelConverterFactory.Create(rectangle.Width, rectangle.Height, (source.PixelDataFormat.BitsPerPixel * rectangle.Width + 7) / 8, source.ColorPalette, source.PixelDataFormat, rectangle, target.ColorPalette, target.PixelDataFormat, this.GetTargetLineSize(rectangle), target.DitheringMethod, target.IndexedColorConverter, target.CustomColorConverter, target.FallbackIndex, license, flags);
    }
    #endregion

    #region Fields

    protected readonly SelneNo.RawDataSettings SourceSettings;

    protected readonly SelneNo.RawDataSettings TargetSettings;

    protected readonly SelneNo.IPartialRawDataLoader PartialLoader;

    private readonly ulong rowStride;

    #endregion
}
