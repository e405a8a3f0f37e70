/// <summary>
/// Reads regions of a TIFF raster and converts their pixels to the target pixel format.
/// </summary>
/// <seealso cref="ZenviNor.FileFormats.Tiff.FileManagement.TiffStreamReader" />
internal abstract class TiffRasterDecoder : RasterLayerBase2 
{
    #region Fields

    /// <summary>
    /// The source stream reader
    /// </summary>
    protected readonly ZenviNor.FileFormats.Tiff.FileManagement.TiffStreamReader Reader;

    /// <summary>
    /// The pixel format of the stored data
    /// </summary>
    protected readonly RenderOptions6 Source;

    /// <summary>
    /// The pixel format to convert to
    /// </summary>
    protected readonly RenderOptions6 Target;

    /// <summary>
    /// The receiver of the converted pixels
    /// </summary>
    protected readonly IRenderOptions2 Output;

    /// <summary>
    /// Palette information taken from the source decoder. It may be null, in which case no palette
    /// data is passed to the converter.
    /// </summary>
    protected readonly EntityAppearance ColorMap;

    /// <summary>
    /// Bytes per pixel of the stored data, plus the target's bytes per pixel when a conversion is
    /// needed. Whole-byte division drops sub-byte depths: 4 bits gives 0 and 12 bits gives 1.
    /// </summary>
    private readonly ulong dblSize;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffRasterDecoder"/> class.
    /// </summary>
    /// <param name="stream">The source stream.</param>
    /// <param name="dataPixelFormatProvider">The pixel format to convert to.</param>
    /// <param name="paletteProvider">The receiver of the converted pixels.</param>
    /// <param name="source">The source image.</param>
    protected TiffRasterDecoder(ZenviNor.FileFormats.Tiff.FileManagement.TiffStreamReader stream, RenderOptions6 dataPixelFormatProvider, IRenderOptions2 paletteProvider, TiffTileDecoderBase source) : base(source.GetDirectory(), source.GetImageData().GetData())
    {
        Reader = stream;
        Source = source.GetTileInfo();
        Target = dataPixelFormatProvider;
        Output = paletteProvider;
        ColorMap = source.GetDecoderInfo();
        // For a 24-bit source this is 24 / 8 = 3.
        dblSize = (ulong)(Source.GetExportSettings().fgpd() / 8);

        // Probes with a 1x1 area to learn whether source and target formats differ. The probe
        // relies on Source, Target and ColorMap being set in the lines above, so this order must
        // be kept.
        if (CreateChannel(new ZenviNor.Rectangle(0, 0, 1, 1)) != null)
        {
            // When conversion happens both buffers exist at once, so the sizes add. For example, a
            // 24-bit source with a 32-bit target gives 3 + 4 = 7.
            dblSize += (ulong)(dataPixelFormatProvider.GetExportSettings().fgpd() / 8);
        }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Reads, converts and passes on the pixels of the requested area.
    /// </summary>
    /// <param name="area">The area of interest to process.</param>
    public override void SetBounds(ZenviNor.Rectangle area)
    {
        // Read must come before convert; when no conversion is needed, the raw buffer is passed on
        // unchanged.
        byte[] buffer = ReadRegion(area);
        buffer = ConvertRegion(buffer, area);

        // The end point is exclusive: Right and Bottom lie one past the last pixel.
        Output.__n8567f48c0bd443bd24383e40(area, buffer, area.Location, new ZenviNor.Point(area.Right, area.Bottom), ColorMap);
    }

    /// <summary>
    /// Gets the data pixel size.
    /// </summary>
    public override ulong MeasureArea()
    {
        return dblSize;
    }
    #endregion

    #region Methods

    /// <summary>
    /// Returns the stored pixels of the area in the source format.
    /// </summary>
    protected abstract byte[] ReadRegion(ZenviNor.Rectangle area);

    /// <summary>
    /// Converts the pixels of the area to the target pixel format.
    /// </summary>
    /// <param name="buffer">The buffer.</param>
    /// <param name="area">The area.</param>
    protected byte[] ConvertRegion(byte[] buffer, ZenviNor.Rectangle area)
    {
        // A null channel means the formats already match, or that there is no target.
        var channel = CreateChannel(area);
        if (channel == null)
        {
            return buffer;
        }

        // The output size is the target row length times the number of rows.
        var res = new byte[/*pitch*/BytesInOneLine(area) * area.Height];
        channel.WriteRegion(
            area,
            buffer, 0,
            res, 0);

        return res;
    }

    /// <summary>
    /// Returns the number of target-format bytes covering columns Left to Right-1. Starting from
    /// the byte that holds Left and rounding Right up keeps partial bytes. For example, with 4 bits
    /// per pixel, Left 3 and Right 10: 12/8 = 1 and (40+7)/8 = 5, giving 4 bytes.
    /// </summary>
    private int BytesInOneLine(ZenviNor.Rectangle area)
    {
        int bytesInOneLine;
        int left = area.Left, right = area.Right;
        // When the area spans the full layer width, the target's channel count is returned instead
        // of the computed row length.
        if (left == 0 && right == GetLayerSettings().begq)
        {
            return Target.GetChannelCount();
        }

        var bitsPerPixel = Target.GetExportSettings().fgpd();
        var pitch = (bitsPerPixel * left) / 8;
        bytesInOneLine = ((bitsPerPixel * right + 7) / 8) - pitch;
        return bytesInOneLine;
    }


    /// <summary>
    /// Creates the color channel flow.
    /// </summary>
    /// <param name="area">The area.</param>
    private PixelRowWriter CreateChannel(ZenviNor.Rectangle area)
    {
        if (Target == null)
        {
            return null;
        }

        // Formats match when the settings are equal and the palettes are the very same reference.
        // An equal but separate palette still leads to a conversion.
        if (Source.GetExportSettings() == Target.GetExportSettings() &&
            (object)Source.GetColorPalette() == (object)Target.GetColorPalette())
        {
            return null;
        }

        object paletteData = null;
        if (ColorMap != null)
        {
            paletteData = ColorMap.GetTag();
        }
        // The source row length is rounded up to whole bytes. For example, 1 bit times 10 pixels
        // gives (10+7)/8 = 2 bytes.
        return ConverterRegistry.CreateConverter(
            area.Width,
            area.Height,
            (Source.GetExportSettings().fgpd() * area.Width + 7) / 8,
            Source.GetColorPalette(),
            Source.GetExportSettings(),
            area,
            Target.GetColorPalette(),
            Target.GetExportSettings(),
            BytesInOneLine(area),
            Target.GetQuantizer(),
            Target.GetEncoder(),
            Target.GetFilter(),
            Target.GetPixelDepth(),
            paletteData);
    }

    #endregion
}
