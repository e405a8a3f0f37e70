/*
 * Takes a one-time snapshot of a TiffImageOptions object: the constructor copies each option into
 * a public field, and every field except SampleFormats is readonly. Array and stream fields keep
 * the references the options return, so their contents can still change through those references.
 */
using System.IO;
using ZenviNor.FileFormats.Tiff;
using ZenviNor.FileFormats.Tiff.Enums;

internal sealed class TiffInfo
{
    public readonly TiffAlphaStorage AlphaStorage;
    public readonly TiffByteOrder ByteOrder;
    public readonly TiffPhotometrics Photometric;
    public readonly TiffPredictor Predictor;
    public readonly TiffPlanarConfigs PlanarConfig;
    public readonly string InkNames;
    public readonly int BitsPerPixel;
    /// <summary>
    /// Not readonly, unlike the other fields, so callers may assign a different array after
    /// construction.
    /// </summary>
    public TiffSampleFormats[] SampleFormats;
    public readonly ushort SamplesPerPixel;
    public readonly uint RowsCount;
    public readonly uint ColumnsCount;
    public readonly MemoryStream IccProfile;
    public readonly ushort[] BitsPerSample;
    public readonly TiffRational[] YcbcrCoefficients;
    public readonly ushort[] YcbcrSubSampling;
    public readonly ZenviNor.IColorPalette Palette;
    public readonly TiffFillOrders FillOrder;
    
    public TiffInfo(TiffImageOptions options) 
    {
        this.AlphaStorage = options.GetAlphaStorage();
        this.ByteOrder = options.GetByteOrder();
        this.Photometric = options.GetPhotometric();
        this.InkNames = options.GetInkNames();
        this.BitsPerPixel = options.GetBitsPerPixel();
        this.SampleFormats = options.GetSampleFormats();
        this.SamplesPerPixel = options.GetSamplesPerPixel();
        this.RowsCount = options.GetExtraSamplesCount();
        this.ColumnsCount = options.GetImageWidth();
        this.Predictor = options.GetPredictor();
        this.PlanarConfig = options.GetPlanarConfig();
        this.IccProfile = options.GetIccProfile();
        this.BitsPerSample = options.GetBitsPerSample();
        this.YcbcrCoefficients = options.GetYcbcrCoefficients();
        this.YcbcrSubSampling = options.GetYcbcrSubSampling();
        this.Palette = options.GetColorPalette();
        this.FillOrder = options.GetFillOrder();
    }
}
