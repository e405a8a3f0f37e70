/*
 * Writes the requested pages as PDF by handing the page numbers, the output stream and ViewOptions
 * to the archive processor.
 */
using System.IO;

internal sealed class StreamProcessor : ImageExporterBase
{
    private readonly ArchiveProcessor processor;

    private ArchiveProcessor GetProcessor()
    {
        return processor;
    }

    protected internal override void WriteData(int[] pages, Stream output)
    {
        GetProcessor().SavePdfPages(pages, output, ViewOptions);
    }
}
