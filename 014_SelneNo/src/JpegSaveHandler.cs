/*
 * Exports raster images as JPEG by overriding the format hooks of RasterizingExporter. It reports
 * the format name, refuses per-page export and allows multiple frames.
 */
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Jpeg;
using SelneNo.ImageOptions;


/// <summary>
/// Implements type-specified methods for <see cref="JpegImage"/>
/// </summary>
internal sealed class JpegSaveHandler : RasterizingExporter
{

    protected override string FormatName()
    {
        return "jpg";
    }

    protected override bool CanExportPage(Image image, ImageOptionsBase settings)
    {
        // Always false, so page-wise export is never chosen for this format.
        return false;
    }

    protected override bool SupportsMultipleFrames()
    {
        return true;
    }

    protected override void ExportRaster(RenderHost.ExportContext context, RasterImage imageToSave, System.IO.Stream stream, ImageOptionsBase exportOptions,
        Rectangle boundsRectangle)
    {
        // The cast throws if the options are not JpegOptions; the JFIF settings are passed
        // separately alongside the full options.
        JpegOptions jpegExportOptions = (JpegOptions)exportOptions;

        JpegImage.dmyg(imageToSave, stream, jpegExportOptions.Jfif, null, jpegExportOptions, boundsRectangle);
    }
}
