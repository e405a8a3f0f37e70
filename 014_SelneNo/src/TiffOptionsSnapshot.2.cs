/*
 * Captures the values of a TiffOptions object into fields in one constructor call, so later code
 * reads these fields instead of the options object. sampleFormat is the only field not marked
 * readonly.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.Enums;

/// <summary>
/// Snapshot of tiff options.
/// </summary>
internal sealed class TiffOptionsSnapshot
{
    public readonly TiffAlphaStorage alphaStorage;
    public readonly TiffByteOrder byteOrder;
    public readonly TiffPhotometrics photometric;
    public readonly TiffPredictor predictor;
    public readonly TiffPlanarConfigs planarConfig;
    public readonly string inkNames;
    public readonly int bitsPerPixel;
    public TiffSampleFormats[] sampleFormat;
    public readonly ushort samplesPerPixel;
    public readonly uint rowsPerStrip;
    public readonly uint imageWidth;
    public readonly System.IO.MemoryStream iccProfile;
    public readonly ushort[] bitsPerSample;
    public readonly TiffRational[] yCbCrCoefficients;
    public readonly ushort[] yCbCrSubsampling;
    public readonly IColorPalette palette;
    public readonly TiffFillOrders fillOrder;

    /// <summary>
    /// Every option is read with no null check, so a null argument throws NullReferenceException at
    /// the first property read.
    /// </summary>
    public TiffOptionsSnapshot(SelneNo.ImageOptions.TiffOptions image)
    {
        this.alphaStorage = image.AlphaStorage;
        this.byteOrder = image.ByteOrder;
        this.photometric = image.Photometric;
        this.inkNames = image.InkNames;
        this.bitsPerPixel = image.BitsPerPixel;
        this.sampleFormat = image.SampleFormat;
        this.samplesPerPixel = image.SamplesPerPixel;
        // This field is filled from CalculateBytesPerLine, so it holds that method's result rather
        // than a value read from another option.
        this.rowsPerStrip = image.CalculateBytesPerLine();
        this.imageWidth = image.ImageWidth;
        this.predictor = image.Predictor;
        this.planarConfig = image.PlanarConfiguration;
        // The stream, arrays and palette are stored as the options return them; no copy is made
        // here.
        this.iccProfile = image.IccProfile;
        this.bitsPerSample = image.BitsPerSample;
        this.yCbCrCoefficients = image.YCbCrCoefficients;
        this.yCbCrSubsampling = image.YCbCrSubsampling;
        this.palette = image.Palette;
        this.fillOrder = image.FillOrder;
    }
}
