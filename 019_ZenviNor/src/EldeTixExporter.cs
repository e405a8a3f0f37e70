/// <summary>
/// Image exporter that never exports directly, asks for merged export, and writes the rendered
/// canvas as a JPEG stream using settings taken from the options.
/// </summary>
internal sealed class EldeTixExporter : ImageExporter2
{
    [global::System.Runtime.CompilerServices.SpecialName]
    protected override string GetFormatName()
    {
        return ResourceStrings2.GetString(-923405762);
    }

    protected override bool CanExportDirectly(CadRasterImage2 image, ImageBase options)
    {
        return false;
    }

    protected override bool IsMergedExport()
    {
        return true;
    }

    protected override void ExportImage(ImageExporter4.PageInfo page, RasterCanvas canvas, global::System.IO.Stream stream, ImageBase options, global::ZenviNor.Rectangle bounds)
    {
        // The options must be a JpegSettings instance; any other ImageBase makes this cast throw
        // InvalidCastException.
        JpegSettings settings = (JpegSettings)options;
        JpegImage.WriteJpegStream(canvas, stream, settings.GetOutputFilter(), settings.GetProgressHandler(), settings.GetXmpPacket() == null ? (ReportDocument)null : settings.GetXmpPacket().Clone(), null, settings, bounds);
    }
}
