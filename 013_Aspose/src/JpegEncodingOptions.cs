/*
 * Holds the settings used when encoding JPEG output: quality, memory limit, color model,
 * precision, resampling filters, metadata and raw byte blocks. Quality is kept in two places: the
 * quality field and the base-class metadata, which is written through ValueConverter. GetQuality
 * prefers the metadata value, falls back to the field, and returns 75 when the result is outside 1
 * to 100. ScaleFromQuality turns that quality into a scale factor. BuildComponents chooses the
 * component format from the color model.
 */
using System;

/// <summary>
/// Provides Jpeg encoding options.
/// </summary>
[Codec(MarkerKind.Options)]
internal class JpegEncodingOptions : ImageBase, IEncodeOptions, INodeAccessor, IImageSource
{
    /// <summary>
    /// Fallback quality. GetQuality reads it only when the base metadata holds no quality value.
    /// TrySetQuality updates it together with the metadata.
    /// </summary>
    private int quality;
    private int memoryLimit;
    private JfifInfo scanScript;
    private string description;
    private ColorModel colorSpace;
    private byte precision;
    private bool enabled;
    private DensityUnit densityUnit;
    private TiffDirectory metadata;
    private ProcessMode samplingFactors;
    private MetadataOptions metadata2;
    private PixelBuffer downscaleFilter;
    private PixelBuffer upscaleFilter;
    private int padding;
    private ChannelSelection headerInfo;
    private ImageRegion region;
    private byte[] previewBytes;
    private byte[] trailerBytes;
    private BitShiftMode compressor;

    /// <summary>
    /// Initializes a new instance of the <see cref="JpegEncodingOptions"/> class.
    /// </summary>
    [Constructor]
    public JpegEncodingOptions()
    {
        quality = 75;
        // Default limit of 100 * 1024 * 1024 bytes. SetMemoryLimit keeps it unless it is given a
        // positive value.
        memoryLimit = 104857600;
        this.colorSpace = ColorModel.YCbCr;
        this.precision = 8;
        this.enabled = true;
        this.densityUnit = DensityUnit.Inch;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="JpegEncodingOptions"/> class from other <see cref="JpegEncodingOptions"/> object.
    /// </summary>
    /// <param name="optionsBase">The options to copy.</param>
    public JpegEncodingOptions(JpegEncodingOptions optionsBase)
        : base(optionsBase)
    {
        quality = 75;
        memoryLimit = 104857600;
        this.colorSpace = ColorModel.YCbCr;
        this.precision = 8;
        this.enabled = true;
        this.densityUnit = DensityUnit.Inch;

        // The defaults above are assigned first and then overwritten from the source. The quality
        // field is copied directly, so it is not validated here. Fields that are not copied, such
        // as memoryLimit, padding, region, preview and trailer bytes, keep the defaults.
        quality = optionsBase.quality;
        this.SetSamplingFactors(optionsBase.GetSamplingFactors());
        this.SetDownscaleFilter(optionsBase.GetDownscaleFilter());
        this.SetUpscaleFilter(optionsBase.GetUpscaleFilter());
        this.SetColorSpace(optionsBase.GetColorSpace());
        this.SetDescription(optionsBase.GetDescription());
        this.Metadata = optionsBase.Metadata;
        this.SetScanScript(optionsBase.GetScanScript());
        this.SetPrecision(optionsBase.GetPrecision());
        this.Metadata2 = optionsBase.Metadata2;
        base.SetSource(optionsBase.GetSource());
        // The cast reaches the base-class Metadata that the new property below hides. This is
        // where the quality value lives, so the copy's GetQuality reads the same metadata quality
        // as the source.
        base.Metadata = ((ImageBase)optionsBase).Metadata;
    }

    /// <summary>
    /// Gets the max length of image data in bytes.
    /// </summary>
    public int GetMemoryLimit()
    {
        return memoryLimit;
    }

    /// <summary>
    /// Sets the max length of image data in bytes. Values not greater than zero are ignored.
    /// </summary>
    public void SetMemoryLimit(int value)
    {
        // A value of zero or less leaves the limit unchanged. For example, SetMemoryLimit(0) keeps
        // 104857600.
        memoryLimit = value > 0 ? value : memoryLimit;
    }

    public JfifInfo GetScanScript()
    {
        return scanScript;
    }

    public void SetScanScript(JfifInfo value)
    {
        scanScript = value;
    }

    public string GetDescription()
    {
        return description;
    }

    public void SetDescription(string value)
    {
        description = value;
    }

    /// <summary>
    /// Hides the base Metadata with a separate TiffDirectory field. The INodeAccessor members read
    /// and write this field, not the base metadata that holds quality.
    /// </summary>
    [Exposed]
    public new TiffDirectory Metadata
    {
        get { return this.metadata; }
        set { this.metadata = value; }
    }

    ClipRegion INodeAccessor.Node()
    {
        return this.Metadata;
    }

    void INodeAccessor.Node(ClipRegion value)
    {
        // The incoming ClipRegion is passed through TiffDirectory.AsDirectory before it is stored.
        this.Metadata = TiffDirectory.AsDirectory(value);
    }

    public ProcessMode GetSamplingFactors()
    {
        return this.samplingFactors;
    }

    public void SetSamplingFactors(ProcessMode value)
    {
        this.samplingFactors = value;
    }

    /// <summary>
    /// Gets the desired colors of resulting image. Default value is <see cref="ColorModel.YCbCr"/>.
    /// </summary>
    public ColorModel GetColorSpace()
    {
        return this.colorSpace;
    }

    public void SetColorSpace(ColorModel value)
    {
        this.colorSpace = value;
    }

    public byte GetPrecision()
    {
        return this.precision;
    }

    public void SetPrecision(byte value)
    {
        this.precision = value;
    }

    /// <summary>
    /// Gets the quality of jpeg. Possible values from 1 to 100.
    /// </summary>
    /// <returns>The quality.</returns>
    public int GetQuality()
    {
        // A quality found in the base metadata takes precedence over the field. For example,
        // metadata 90 with field 75 returns 90, and metadata 0 fails validation and returns 75.
        int? val = ValueConverter.d(base.Metadata);
        int result = val.HasValue ? val.GetValueOrDefault() : quality;

        if (!IsValidQuality(result))
        {
            return 75;
        }

        return result;
    }

    /// <summary>
    /// Sets the quality of jpeg. Possible values from 1 to 100.
    /// </summary>
    public void SetQuality(int value)
    {
        // TrySetQuality stores nothing when validation fails, so the throw leaves the earlier
        // quality in place.
        if (!TrySetQuality(value))
        {
            throw new ArgumentOutOfRangeException(StringTable.d(2013419450), StringTable.d(2013419425));
        }
    }

    public int GetScale()
    {
        // For example, the default quality 75 gives 200 - 150 = 50.
        return ScaleFromQuality(this.GetQuality());
    }

    [Exposed]
    public MetadataOptions Metadata2
    {
        get { return this.metadata2; }
        set { this.metadata2 = value; }
    }

    public PixelBuffer GetDownscaleFilter()
    {
        return this.downscaleFilter;
    }

    public void SetDownscaleFilter(PixelBuffer value)
    {
        this.downscaleFilter = value;
    }

    public PixelBuffer GetUpscaleFilter()
    {
        return this.upscaleFilter;
    }

    public void SetUpscaleFilter(PixelBuffer value)
    {
        this.upscaleFilter = value;
    }

    public int GetPadding()
    {
        return this.padding;
    }

    public void SetPadding(int value)
    {
        this.padding = value;
    }

    public ChannelSelection GetHeaderInfo()
    {
        return this.headerInfo;
    }

    public void SetHeaderInfo(ChannelSelection value)
    {
        this.headerInfo = value;
    }

    public ImageRegion GetRegion()
    {
        return this.region;
    }

    public void SetRegion(ImageRegion value)
    {
        this.region = value;
    }

    public byte[] GetPreviewBytes()
    {
        return this.previewBytes;
    }

    public void SetPreviewBytes(byte[] value)
    {
        this.previewBytes = value;
    }

    public byte[] GetTrailerBytes()
    {
        return this.trailerBytes;
    }

    public void SetTrailerBytes(byte[] value)
    {
        this.trailerBytes = value;
    }

    public BitShiftMode GetCompressor()
    {
        return this.compressor;
    }

    public void SetCompressor(BitShiftMode value)
    {
        this.compressor = value;
    }

    public bool IsEnabled()
    {
        return this.enabled;
    }

    /// <summary>
    /// Writes the same flag that IsEnabled returns, which starts as true.
    /// </summary>
    public void SetReadOnly(bool value)
    {
        this.enabled = value;
    }

    public DensityUnit GetDensityUnit()
    {
        return this.densityUnit;
    }

    public void SetDensityUnit(DensityUnit value)
    {
        this.densityUnit = value;
    }

    //Validates Quality Value
    internal static bool IsValidQuality(System.Nullable<int> quality)
    {
        // True only when quality has a value from 1 to 100 inclusive. Null, 0 and 101 give false.
        // The comparisons are lifted nullable checks, so both HasValue and the range must hold.
        if (quality.HasValue)
        {
            System.Nullable<int> val = quality;
            int num = 0;
            if ((val.GetValueOrDefault() > num) & val.HasValue)
            {
                val = quality;
                num = 100;
                return (val.GetValueOrDefault() <= num) & val.HasValue;
            }
        }
        return false;
    }

    internal static int ScaleFromQuality(int qualityVar)
    {
        // Clamps the input into 1 to 100 first, so 0 behaves like 1 and 150 behaves like 100.
        qualityVar = (qualityVar <= 0) ? 1 : qualityVar;
        qualityVar = (qualityVar > 100) ? 100 : qualityVar;

        if (qualityVar >= 50)
        {
            // From 50 upward the scale falls linearly: 50 gives 100, 75 gives 50 and 100 gives 0.
            return 200 - (qualityVar << 1);
        }

        // Below 50 the scale is 5000 / quality with integer division. For example, 1 gives 5000,
        // 25 gives 200 and 49 gives 102, which meets the linear branch near 100.
        int result = (50 * 100) / qualityVar;
        return result;
    }

    /// <summary>
    /// Gets the color values.
    /// </summary>
    /// <returns>List{ObjectColor}.</returns>
    internal override ComponentList BuildComponents()
    {
        ComponentList data = new ComponentList();

        // Grayscale adds a second entry from ColorTransforms.v(false) after its format. Rgb maps
        // to a BGR byte-order format. Any other enum value throws, naming the color model.
        switch (GetColorSpace())
        {
            case ColorModel.Grayscale:
                data.d(ColorFormat.Grayscale8);
                data.d(ColorTransforms.v(false));
                break;

            case ColorModel.YCbCr:
                data.d(ColorFormat.YCbCr24Format());
                break;

            case ColorModel.Cmyk:
                data.d(ColorFormat.Cmyk32Format());
                break;

            case ColorModel.Ycck:
                data.d(ColorFormat.Ycck32Format());
                break;

            case ColorModel.Rgb:
                data.d(ColorFormat.Bgr24Format());
                break;

            default:
                throw new ArgumentOutOfRangeException(StringTable.d(2013431209), GetColorSpace().ToString());
        }

        return data;
    }

    internal bool TrySetQuality(int? value)
    {
        // The argument must be non-null, because reading Value on a null int? throws
        // InvalidOperationException.
        if (IsValidQuality(value.Value))
        {
            this.quality = value.Value;
            // When no base metadata exists, a new document is created so the quality is still
            // recorded. Writing to both the field and the metadata keeps GetQuality consistent
            // with this call.
            MarkupDocument document = base.Metadata ?? new MarkupDocument();
            ValueConverter.d(document, value.Value);
            base.Metadata = document;
            return true;
        }
        return false;
    }
}
