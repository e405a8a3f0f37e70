/*
 * Writes one page as JPEG by asking the handler's storage to export into the given stream. The
 * options come from the handler, are set to JPEG with the configured quality on first use, and are
 * then reused for later pages.
 */
using System.IO;
using GalnoRas.Viewer.Drawing;

internal sealed class JpegPageRenderer : JpgViewHandlerBase
{
    private ImageExportOptions exportOptions;
    private readonly PstViewHandler handler;

    private PstViewHandler GetHandler()
    {
        return handler;
    }

    protected internal override void WritePageStream(int index, Stream stream)
    {
        var imageOptions = GetExportOptions(index);

        GetHandler().GetStorage().gfu(stream, imageOptions);
    }

    private ImageExportOptions GetExportOptions(int index)
    {
        if (exportOptions == null)
        {
            exportOptions = GetHandler().BuildQueryOptions();
            exportOptions.SetFormat(Image2DFormat.Jpeg);
            exportOptions.SetQuality(options.Quality);
        }

        // The page index is taken as one-based: index 1 sets first page 0. Only this field changes
        // between calls.
        exportOptions.SetFirstPageIndex(index - 1);
        return exportOptions;
    }
}
