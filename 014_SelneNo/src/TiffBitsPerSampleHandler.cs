/*
 * Supplies the BitsPerSample tag when a strip begins. It uses the value from the TIFF options if
 * that tag is set there, otherwise a single 8, and then adds the built tag to the data types.
 */
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;

internal class TiffBitsPerSampleHandler : TiffTagBuilder
{
    public override void OnBeginStrip()
    {
        TiffOptions tiffOptions = GetTiffOptions();

        var bitsPerSample = new ushort[] { 8 };
        if (tiffOptions.IsTagPresent(TiffTags.BitsPerSample))
        {
            bitsPerSample = tiffOptions.BitsPerSample;
        }

        var options = GetOptions();
        options.BitsPerSample = bitsPerSample;
        var tag = options.GetTagByType(TiffTags.BitsPerSample);

        GetDataTypes().Add(tag);
    }
}
