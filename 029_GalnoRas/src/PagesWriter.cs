/*
 * Writes the requested pages to a stream: it builds image export options from the handler,
 * restricts them to the given page numbers, and saves the handler's storage with those options.
 */
using System.IO;

internal sealed class PagesWriter : PdfViewRenderer
{
    private readonly PstViewHandler handler;

    private PstViewHandler Handler()
    {
        return handler;
    }

    protected internal override void RenderPages(int[] pages, Stream destinationStream)
    {
        ImageExportOptions options = Handler().BuildQueryOptions();
        options.SetPages(pages);
        Handler().GetStorage().Save(destinationStream, options);
    }
}
