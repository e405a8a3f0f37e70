using System;
using ZenviNor;
using ZenviNor.FileFormats.Tiff.Enums;

/// <summary>
/// TIFF frame that holds its own compression options.
/// </summary>
internal class TiffCodecOptions : TiffFrameBase
{
    private TiffImageOptions tiffOptions;

    public TiffCodecOptions(RasterCanvas a, TiffImageOptions b, Rectangle c) : base(a, b, c)
    {
        // The options passed to the base constructor are not kept here; this frame starts with
        // uncompressed black-and-white options until they are set.
        tiffOptions = new TiffImageOptions(TiffExpectedFormat.TiffNoCompressionBw);
    }

    /// <summary>
    /// TIFF conversion parameters.
    /// </summary>
    /// <returns>The TIFF options.</returns>
    public TiffImageOptions GetCompressionOptions()
    {
        return tiffOptions;
    }

    public void SetCompressionOptions(TiffImageOptions value)
    {
        // Null is rejected, so the getter never returns null.
        if (value == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923769694));
        tiffOptions = value;
    }
}
