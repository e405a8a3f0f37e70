/*
 * Saves one page as PNG using export options that are built once from the handler and then reused;
 * each call only changes the first page index.
 */
using System.IO;

internal sealed class PngPageExporter : PngViewBase
{
    private ImageExportOptions exportOptions;
    private readonly PstViewHandler handler;

    private PstViewHandler GetHandler()
    {
        return handler;
    }

    protected internal override void WritePageStream(int pageNumber, Stream output)
    {
        ImageExportOptions pageOptions = GetExportOptions(pageNumber);
        GetHandler().GetStorage().Save(output, pageOptions);
    }

    private ImageExportOptions GetExportOptions(int pageNumber)
    {
        if (exportOptions == null)
        {
            exportOptions = GetHandler().BuildQueryOptions();
            exportOptions.SetFormat(GalnoRas.Viewer.Drawing.Image2DFormat.Png);
        }
        // Converts the 1-based page number to a 0-based index on the shared cached options object,
        // which keeps the index from the most recent call.
        exportOptions.SetFirstPageIndex(pageNumber - 1);
        return exportOptions;
    }
}
