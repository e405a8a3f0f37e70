/*
 * Writes one archive page to a stream as PNG.
 */
using System.IO;

internal sealed class PageStreamWriter : ImageWriterBase
{
    private readonly ArchiveProcessor processor;

    private ArchiveProcessor GetProcessor()
    {
        return this.processor;
    }

    protected internal override void WritePage(int pageNumber, Stream output)
    {
        // pageNumber is 1-based, so page 1 becomes index 0.
        GetProcessor().SavePngPage(pageNumber - 1, output, bvap);
    }
}
