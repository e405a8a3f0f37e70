/*
 * At the start of a strip, takes BitsPerSample from the source options when that tag is present,
 * otherwise a single 8, stores it in the output TIFF options and adds the resulting tag to the
 * data types list.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;

internal class TiffBitsPerSampleWriter : TiffTagWriter3
{
    public TiffBitsPerSampleWriter(RasterImage image, TiffOptions options, Rectangle rect)
        : base(image, options, rect)
    {
    }

    public override void OnBeginStrip()
    {
        var options = this.GetOptions();
        var tagAlphaExtra = new ushort[] { 8 };
        // The one-element default of 8 is replaced only when the source options carry the tag.
        if (options.IsTagPresent(TiffTags.BitsPerSample))
        {
            tagAlphaExtra = options.BitsPerSample;
        }

        var outputOptions = this.GetTiffOptions();
        outputOptions.BitsPerSample = tagAlphaExtra;

        var bitPerSample = outputOptions.GetTagByType(TiffTags.BitsPerSample);
        this.GetDataTypes().Add(bitPerSample);
    }
}
