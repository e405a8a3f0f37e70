/*
 * Stores JPEG encoding settings, mostly as plain get/set pairs: quality, quantization and Huffman
 * tables, sampling, color space, metadata and output flags. It also builds the frame encoder
 * pipeline for the chosen color space. Quality is range-checked when set, and ScaleFromQuality
 * converts it into a table scale factor. The copy constructor sets the defaults first and then
 * copies only part of the source's settings.
 */
using System;

/// <summary>
/// Jpeg image options.
/// </summary>
internal class JpegOptions : EncoderBase, IExifContainer, IJpegOptions, IQualityOptions
{
    /// <summary>
    /// The parameterless constructor applies this quality through SetQuality.
    /// </summary>
    private const int DefaultQuality = 75;

    private int maxInputBytes;
    private int quality;
    private QuantizationTable quantTable;
    private string comment;
    private ExifMetadata exifData;
    private SamplingFactors samplingFactors;
    private ColorSpace colorSpace;
    private byte precision;
    private ProgressiveScript scanScript;
    private HuffmanTable dcTable;
    private HuffmanTable acTable;
    private int restartInterval;
    private ColorQuantizer quantizer;
    private ColorProfile colorProfile;
    private byte[] iccProfile;
    private byte[] exifBytes;
    private ScanInfo scanInfo;
    private bool optimized;
    private DensityUnit densityUnit;

    public JpegOptions()
    {
        // The default input limit is 104857600 bytes, which is 100 × 1024 × 1024.
        maxInputBytes = 104857600;
        colorSpace = ColorSpace.YCbCr;
        precision = 8;
        optimized = true;
        densityUnit = DensityUnit.Inch;
        SetQuality(DefaultQuality);
    }

    public JpegOptions(JpegOptions source)
        : base(source)
    {
        maxInputBytes = 104857600;
        colorSpace = ColorSpace.YCbCr;
        precision = 8;
        optimized = true;
        densityUnit = DensityUnit.Inch;

        // Quality is copied straight from the field, so SetQuality's range check is not run. The
        // input limit, restart interval, quantizer, color profile, ICC and EXIF bytes, scan info,
        // the optimized flag and the density unit are not copied, so they keep their defaults.
        quality = source.quality;
        SetSamplingFactors(source.GetSamplingFactors());
        SetDcTable(source.GetDcTable());
        SetAcTable(source.GetAcTable());
        SetColorSpace(source.GetColorSpace());
        SetComment(source.GetComment());
        ExifData = source.ExifData;
        SetQuantTable(source.GetQuantTable());
        SetPrecision(source.GetPrecision());
        ScanScript = source.ScanScript;
        SetResolutionSettings(source.GetResolutionSettings());
        Metadata = source.Metadata;
    }

    public int GetMaxInputBytes() => maxInputBytes;

    /// <summary>
    /// Zero or negative values are ignored and the current limit is kept.
    /// </summary>
    public void SetMaxInputBytes(int value) => maxInputBytes = value > 0 ? value : maxInputBytes;

    public QuantizationTable GetQuantTable() => quantTable;

    public void SetQuantTable(QuantizationTable value) => quantTable = value;

    public string GetComment() => comment;

    public void SetComment(string value) => comment = value;

    public ExifMetadata ExifData
    {
        get => exifData;
        set => exifData = value;
    }

    IExifMetadata IExifContainer.GetExif() => ExifData;

    /// <summary>
    /// Any IExifMetadata is passed through ExifMetadata.Wrap before it is stored, because the field
    /// holds the concrete ExifMetadata type.
    /// </summary>
    void IExifContainer.SetExif(IExifMetadata value) => ExifData = ExifMetadata.Wrap(value);

    public SamplingFactors GetSamplingFactors() => samplingFactors;

    public void SetSamplingFactors(SamplingFactors value) => samplingFactors = value;

    public ColorSpace GetColorSpace() => colorSpace;

    public void SetColorSpace(ColorSpace value) => colorSpace = value;

    public byte GetPrecision() => precision;

    public void SetPrecision(byte value) => precision = value;

    public int GetQuality() => quality;

    /// <summary>
    /// Sets image quality. The value must lie between 1 and 100.
    /// </summary>
    /// <exception cref="ArgumentOutOfRangeException">
    /// When the value is not between 1 and 100.
    /// </exception>
    public void SetQuality(int value)
    {
        if ((value > 100) || (value < 1))
        {
            throw new ArgumentOutOfRangeException(ResourceDecoder.GetString(-1300547059));
        }

        quality = value;
    }

    public int GetScaledQuality() => ScaleFromQuality(GetQuality());

    public ProgressiveScript ScanScript
    {
        get => scanScript;
        set => scanScript = value;
    }

    public HuffmanTable GetDcTable() => dcTable;

    public void SetDcTable(HuffmanTable value) => dcTable = value;

    public HuffmanTable GetAcTable() => acTable;

    public void SetAcTable(HuffmanTable value) => acTable = value;

    public int GetRestartInterval() => restartInterval;

    public void SetRestartInterval(int value) => restartInterval = value;

    public ColorQuantizer GetQuantizer() => quantizer;

    public void SetQuantizer(ColorQuantizer value) => quantizer = value;

    public ColorProfile GetColorProfile() => colorProfile;

    public void SetColorProfile(ColorProfile value) => colorProfile = value;

    public byte[] GetIccProfile() => iccProfile;

    public void SetIccProfile(byte[] value) => iccProfile = value;

    public byte[] GetExifBytes() => exifBytes;

    public void SetExifBytes(byte[] value) => exifBytes = value;

    public ScanInfo GetScanInfo() => scanInfo;

    public void SetScanInfo(ScanInfo value) => scanInfo = value;

    public bool IsOptimized() => optimized;

    public void SetOptimized(bool value) => optimized = value;

    public DensityUnit GetDensityUnit() => densityUnit;

    public void SetDensityUnit(DensityUnit value) => densityUnit = value;

    /// <summary>
    /// Clamps quality to 1..100, then uses 200 − 2q from 50 up and 5000 / q below 50. So 75 gives
    /// 50, 50 gives 100, 25 gives 200, 10 gives 500, 1 gives 5000 and 100 gives 0: lower quality
    /// yields a larger scale.
    /// </summary>
    internal static int ScaleFromQuality(int quality)
    {
        if (quality <= 0)
        {
            quality = 1;
        }

        if (quality > 100)
        {
            quality = 100;
        }

        if (quality >= 50)
        {
            return 200 - (quality * 2);
        }

        return 5000 / quality;
    }

    internal override FrameEncoder BuildPipeline()
    {
        var compressionInfo = new FrameEncoder();

        // Each color space adds its matching DCT setup, and grayscale also adds a GifCompressInfo
        // stage. Any other value throws ArgumentOutOfRangeException carrying the color space's
        // name.
        switch (GetColorSpace())
        {
            case ColorSpace.Grayscale:
                compressionInfo.Add(DctDecompressInfo.Default);
                compressionInfo.Add(GifCompressInfo.GetInstance(false));
                break;
            case ColorSpace.YCbCr:
                compressionInfo.Add(DctDecompressInfo.GetInstance());
                break;
            case ColorSpace.Cmyk:
                compressionInfo.Add(DctDecompressInfo.GetInstanceAdobeCmyk());
                break;
            case ColorSpace.Ycck:
                compressionInfo.Add(DctDecompressInfo.GetInstanceYccK());
                break;
            case ColorSpace.Rgb:
                compressionInfo.Add(DctDecompressInfo.GetInstanceRgb());
                break;
            default:
                throw new ArgumentOutOfRangeException(ResourceDecoder.GetString(-1300498934), GetColorSpace().ToString());
        }

        return compressionInfo;
    }
}
