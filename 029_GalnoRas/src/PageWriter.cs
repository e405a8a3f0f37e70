/*
 * Writes one PNG page by turning the 1-based page number into the 0-based index that SavePngPage
 * receives, using the inherited pngOptions.
 */
using System.IO;

internal sealed class PageWriter : PngViewBase
{
    private readonly ArchiveViewHandler handler;

    private ArchiveViewHandler GetHandler()
    {
        return handler;
    }

    protected internal override void WritePageStream( int pageNumber, Stream output )
    {
        GetHandler().SavePngPage( pageNumber - 1, output, pngOptions );
    }
}
