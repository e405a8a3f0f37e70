/*
 * Applies per-channel tone curves, then an optional master curve, to the ARGB pixels of a PSD
 * layer. The constructor finds the curves record among the resources and sets lastChannelIndex
 * from the image's color mode. ReadPixelRegion splits each pixel into channel bytes, maps them
 * through ApplyCurve and rebuilds the pixel with its original alpha. Curves are taken from the
 * record by index: index 0 is the master curve and channel n is at n + 1.
 */
using SelneNo.FileFormats.Psd.Layers.LayerResources;
using SelneNo.FileFormats.Psd;
using SelneNo.FileFormats.Psd.Layers.Adjustments;
using SelneNo.FileFormats.Psd.Layers.FillSettings;
using System;
using System.Linq;

[ConfigurationAttribute((FormatKind)1)]
[LabelAttribute]
internal sealed class ChannelCurveProcessor : PsdImageBase
{
    /// <summary>
    /// Holds the last ColorPaletteRecord found in the resources; it is never null once construction
    /// succeeds.
    /// </summary>
    [SerializedAttribute]
    private ColorPaletteRecord curvesRecord;
    /// <summary>
    /// The highest channel index that has its own curve; -1 means there are no channel curves.
    /// Color modes not listed in InitLastChannelIndex keep the default 0.
    /// </summary>
    [SerializedAttribute]
    private int lastChannelIndex;

    [DefaultConstructorAttribute]
    private ChannelCurveProcessor()
    {
    }

    /// <summary>
    /// If no curves record is found, FindCurvesRecord disposes this object and throws
    /// PsdFormatException2 before lastChannelIndex is set.
    /// </summary>
    internal ChannelCurveProcessor(PsdHeader header, ImageHeaderBase[] resources)
          : base(header, (SelneNo.IColorPalette)null, resources)
    {
        this.SetResources(resources);
        this.FindCurvesRecord(resources);
        this.InitLastChannelIndex();
    }

    /// <summary>
    /// Only Cmyk and Rgb images have a master curve; every other mode gets null.
    /// </summary>
    public ParameterBlock2 GetMasterCurve() => this.HasMasterCurve() ? this.curvesRecord.GetOrCreateObject(0) : (ParameterBlock2)null;

    /// <summary>
    /// Example for RGB: channels 0 to 3 pass validation and read record objects 1 to 4, while
    /// channel 4 throws ArgumentOutOfRangeException.
    /// </summary>
    public ParameterBlock2 GetChannelCurve(int channel)
    {
        this.ValidateChannel(channel);
        return this.curvesRecord.GetOrCreateObject(channel + 1);
    }

    internal override Pair2<int[], SelneNo.Rectangle> ReadPixelRegion(
      SelneNo.Rectangle area,
      int[] pixels,
      SelneNo.Point start,
      SelneNo.Point end)
    {
        // Both arrays have lastChannelIndex + 1 entries, and all curves are fetched once before
        // the pixel loop. With -1 both arrays are empty, so pixels only pass through
        // WriteColorPixel and GetArgbPixel.
        byte[] channels = new byte[this.lastChannelIndex + 1];
        ParameterBlock2[] channelCurves = new ParameterBlock2[this.lastChannelIndex + 1];
        for (int index = 0; index < channelCurves.Length; ++index)
            channelCurves[index] = this.GetChannelCurve(index);
        ParameterBlock2 masterCurve = this.GetMasterCurve();
        bool hasMaster = this.HasMasterCurve();
        for (int index = 0; index < pixels.Length; ++index)
        {
            this.WriteColorPixel(pixels[index], ref channels);
            for (int channel = 0; channel <= this.lastChannelIndex; ++channel)
                channels[channel] = this.ApplyCurve(channels[channel], channelCurves[channel]);
            if (hasMaster)
            {
                for (int channel = 0; channel <= this.lastChannelIndex; ++channel)
                    channels[channel] = this.ApplyCurve(channels[channel], masterCurve);
            }
            // Alpha is taken from the top byte of the original pixel, so the curves never change
            // it. The array is updated in place and returned.
            pixels[index] = this.GetArgbPixel(channels, (byte)((uint)pixels[index] >> 24));
        }
        return new Pair2<int[], SelneNo.Rectangle>(pixels, area);
    }

    private byte ApplyCurve(byte value, ParameterBlock2 curve)
    {
        // Maps the value onto the curve's lower-to-upper range, raises it to the power 1/factor,
        // then rescales it into the alternate range, clamps it there and truncates it to a byte.
        // Example: bounds 0 to 255, alternate bounds 0 to 255, factor 2 and value 128 give 128/255
        // ≈ 0.502, then 0.502^0.5 ≈ 0.7085, then ×255 ≈ 180.7, which is stored as 180.
        double normalized = ((double)value - (double)curve.GetLowerBound()) / ((double)curve.GetUpperBound() - (double)curve.GetLowerBound());
        double clamped = Math.Min(byte.MaxValue, Math.Max(0.0, normalized));
        double corrected = Math.Pow(clamped, (double)(1f / curve.GetFactor()));
        double scaled = corrected * ((double)curve.GetAltUpperBound() - (double)curve.GetAltLowerBound()) + (double)curve.GetAltLowerBound();
        return (byte)Math.Min((double)curve.GetAltUpperBound(), Math.Max((double)curve.GetAltLowerBound(), scaled));
    }

    private bool HasMasterCurve()
    {
        return this.GetImageSource().GetColorMode() == SelneNo.FileFormats.Psd.ColorModes.Cmyk || this.GetImageSource().GetColorMode() == SelneNo.FileFormats.Psd.ColorModes.Rgb;
    }

    /// <summary>
    /// Any channel up to lastChannelIndex passes, including negative values. Above it, modes
    /// without channel curves throw PsdFormatException2, the other listed modes throw
    /// ArgumentOutOfRangeException, and modes not listed return without throwing.
    /// </summary>
    private void ValidateChannel(int channel)
    {
        if (channel <= this.lastChannelIndex)
            return;
        switch (this.GetImageSource().GetColorMode())
        {
            case SelneNo.FileFormats.Psd.ColorModes.Bitmap:
            case SelneNo.FileFormats.Psd.ColorModes.Indexed:
            case SelneNo.FileFormats.Psd.ColorModes.Multichannel:
                throw new PsdFormatException2(StringTable.GetString(1522728265));
            case SelneNo.FileFormats.Psd.ColorModes.Grayscale:
                throw new ArgumentOutOfRangeException(StringTable.GetString(1522728426));
            case SelneNo.FileFormats.Psd.ColorModes.Rgb:
                throw new ArgumentOutOfRangeException(StringTable.GetString(1522728365));
            case SelneNo.FileFormats.Psd.ColorModes.Cmyk:
                throw new ArgumentOutOfRangeException(StringTable.GetString(1522728034));
            case SelneNo.FileFormats.Psd.ColorModes.Duotone:
                throw new ArgumentOutOfRangeException(StringTable.GetString(1522727982));
            case SelneNo.FileFormats.Psd.ColorModes.Lab:
                throw new ArgumentOutOfRangeException(StringTable.GetString(1522728163));
        }
    }

    private void InitLastChannelIndex()
    {
        switch (this.GetImageSource().GetColorMode())
        {
            case SelneNo.FileFormats.Psd.ColorModes.Bitmap:
            case SelneNo.FileFormats.Psd.ColorModes.Indexed:
            case SelneNo.FileFormats.Psd.ColorModes.Multichannel:
                this.lastChannelIndex = -1;
                break;
            case SelneNo.FileFormats.Psd.ColorModes.Grayscale:
            case SelneNo.FileFormats.Psd.ColorModes.Duotone:
                this.lastChannelIndex = 0;
                break;
            case SelneNo.FileFormats.Psd.ColorModes.Rgb:
                this.lastChannelIndex = 3;
                break;
            case SelneNo.FileFormats.Psd.ColorModes.Cmyk:
                this.lastChannelIndex = 4;
                break;
            case SelneNo.FileFormats.Psd.ColorModes.Lab:
                this.lastChannelIndex = 2;
                break;
        }
    }

    private void FindCurvesRecord(ImageHeaderBase[] resources)
    {
        // The loop does not stop at the first match, so when there are several records the last
        // one wins.
        for (int index = 0; index < resources.Length; ++index)
        {
            if (resources[index] is ColorPaletteRecord)
                this.curvesRecord = (ColorPaletteRecord)resources[index];
        }
        if (this.curvesRecord == null)
        {
            this.Dispose();
            throw new PsdFormatException2(StringTable.GetString(1522728109));
        }
    }
}
