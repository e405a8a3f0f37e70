/*
 * Copies the values of a TiffOptions into fields at construction, so a writer reads one fixed set
 * of settings. The arrays, the palette and the MemoryStream are reference types, so the snapshot
 * shares those objects with the options rather than copying them.
 */
using System.IO;

using SelneNo;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;

/// <summary>
/// Represents writing options
/// </summary>
internal sealed class TiffOptionsSnapshot
{
    public readonly TiffAlphaStorage AlphaStorage;
    public readonly TiffByteOrder ByteOrder;
    public readonly TiffPhotometrics Photometric;
    public readonly TiffPredictor Predictor;
    public readonly TiffPlanarConfigs PlanarConfig;
    public readonly string InkNames;
    public readonly int BitsPerPixel;
    /// <summary>
    /// This field is not readonly, unlike its neighbours, so it can be replaced after construction.
    /// </summary>
    public TiffSampleFormats[] SampleFormats;
    public readonly ushort SamplesPerPixel;
    public readonly uint StripRows;
    public readonly uint ImageWidth;
    public readonly MemoryStream IccProfile;
    /// <summary>
    /// This assignment shares the same array as the options, so changing its elements through
    /// either object is seen by both.
    /// </summary>
    public readonly ushort[] BitsPerSample;
    public readonly TiffRational[] YCbCrCoefficients;
    public readonly ushort[] YCbCrSubsampling;
    public readonly IColorPalette Palette;
    public readonly TiffFillOrders FillOrder;

    public TiffOptionsSnapshot(TiffOptions options)
    {
        this.AlphaStorage = options.AlphaStorage;
        this.ByteOrder = options.ByteOrder;
        this.Photometric = options.Photometric;
        this.InkNames = options.InkNames;
        this.BitsPerPixel = options.BitsPerPixel;
        this.SampleFormats = options.SampleFormat;
        this.SamplesPerPixel = options.SamplesPerPixel;
        // Taken from GetRowsPerStrip() at construction rather than from a stored property.
        this.StripRows = options.GetRowsPerStrip();
        this.ImageWidth = options.ImageWidth;
        this.Predictor = options.Predictor;
        this.PlanarConfig = options.PlanarConfiguration;
        this.IccProfile = options.IccProfile;
        this.BitsPerSample = options.BitsPerSample;
        this.YCbCrCoefficients = options.YCbCrCoefficients;
        this.YCbCrSubsampling = options.YCbCrSubsampling;
        this.Palette = options.Palette;
        this.FillOrder = options.FillOrder;
    }
}
