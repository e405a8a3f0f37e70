/*
 * A TiffFrameWriter2 that also keeps its own TiffOptions. The constructor's options argument goes
 * to the base, while the field starts as a new TiffNoCompressionBw preset; SetTiffOptions replaces
 * it and rejects null. The class also declares static ItemMatcher fields and static predicates
 * that each test a TiffDataType for one TIFF tag id.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.ImageOptions;

internal class TiffExporter : TiffFrameWriter2
{
    private TiffOptions tiffOptions;

    /// <summary>
    /// These are static, so all instances share one set of matchers.
    /// </summary>
    static ItemMatcher<TiffDataType> imageWidthMatcher;
    static ItemMatcher<TiffDataType> imageLengthMatcher;
    static ItemMatcher<TiffDataType> bitsMatcher;
    static ItemMatcher<TiffDataType> compressionMatcher;
    static ItemMatcher<TiffDataType> photometricMatcher;
    static ItemMatcher<TiffDataType> stripOffsetsMatcher;
    static ItemMatcher<TiffDataType> rowsPerStripMatcher;
    static ItemMatcher<TiffDataType> stripByteCountsMatcher;
    static ItemMatcher<TiffDataType> xResolutionMatcher;
    static ItemMatcher<TiffDataType> yResolutionMatcher;
    static ItemMatcher<TiffDataType> resolutionUnitMatcher;

    public TiffExporter(RasterImage image, TiffOptions options, Rectangle bounds)
        : base(image, options, bounds)
    {
        tiffOptions = new TiffOptions(TiffExpectedFormat.TiffNoCompressionBw);
    }

    public TiffOptions GetTiffOptions()
    {
        return tiffOptions;
    }

    public void SetTiffOptions(TiffOptions value)
    {
        // Because null is rejected here and the constructor assigns a value, GetTiffOptions never
        // returns null.
        if (value == null)
            throw new ArgumentNullException("value");
        tiffOptions = value;
    }

    /// <summary>
    /// Each predicate compares only TagId and ignores the tag's data and type.
    /// </summary>
    static bool IsImageWidth(TiffDataType tag)
    {
        return tag.TagId == TiffTags.ImageWidth;
    }

    static bool IsImageLength(TiffDataType tag)
    {
        return tag.TagId == TiffTags.ImageLength;
    }

    /// <summary>
    /// This predicate accepts two tags, BitsPerSample and SamplesPerPixel, so one predicate covers
    /// both.
    /// </summary>
    static bool IsBitsTag(TiffDataType tag)
    {
        return tag.TagId == TiffTags.BitsPerSample || tag.TagId == TiffTags.SamplesPerPixel;
    }

    static bool IsCompression(TiffDataType tag)
    {
        return tag.TagId == TiffTags.Compression;
    }

    static bool IsPhotometric(TiffDataType tag)
    {
        return tag.TagId == TiffTags.Photometric;
    }

    static bool IsStripOffsets(TiffDataType tag)
    {
        return tag.TagId == TiffTags.StripOffsets;
    }

    static bool IsRowsPerStrip(TiffDataType tag)
    {
        return tag.TagId == TiffTags.RowsPerStrip;
    }

    static bool IsStripByteCounts(TiffDataType tag)
    {
        return tag.TagId == TiffTags.StripByteCounts;
    }

    static bool IsXResolution(TiffDataType tag)
    {
        return tag.TagId == TiffTags.Xresolution;
    }

    static bool IsYResolution(TiffDataType tag)
    {
        return tag.TagId == TiffTags.Yresolution;
    }

    static bool IsResolutionUnit(TiffDataType tag)
    {
        return tag.TagId == TiffTags.ResolutionUnit;
    }
}
