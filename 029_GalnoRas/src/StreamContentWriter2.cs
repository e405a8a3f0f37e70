/*
 * Saves a page to the output stream through the handler's SaveJpgPage, passing the 1-based page
 * number as a 0-based index.
 */
using System.IO;

internal sealed class StreamContentWriter2 : JpgViewHandlerBase
{
    private ArchiveViewHandler GetHandler()
    {
        return handler;
    }

    protected internal override void WritePageStream(int pageNumber, Stream output)
    {
        GetHandler().SaveJpgPage(pageNumber - 1, output, options);
    }

    private readonly ArchiveViewHandler handler;
}
