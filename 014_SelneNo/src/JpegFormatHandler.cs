/*
 * Export handler for JPEG. It reports that it cannot export and that export should stop, while
 * RenderRaster passes the JPEG options and their Jfif data to JpegImage.Save.
 */
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Jpeg;
using SelneNo.ImageOptions;

sealed class JpegFormatHandler : ImageExporterBase
{
    protected override string GetFormatName() => StringDecoder.DecodeString(312535611);

    protected override bool CanExport(Image image, ImageOptionsBase saveOptions) { return false; }

    protected override bool ShouldStopExport() => true;

    protected override void RenderRaster(ExporterBase.PageContext context, RasterImage image, Stream stream, ImageOptionsBase saveOptions, Rectangle changedArea)
    {
        // saveOptions must be JpegOptions, or this cast throws InvalidCastException.
        var options = (JpegOptions)saveOptions;
        JpegImage.Save(image, stream, options.Jfif, null, options, changedArea);
    }
}
