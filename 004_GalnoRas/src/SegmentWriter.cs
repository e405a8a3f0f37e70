/*
 * Writes a requested page as JPEG through the archive processor, converting the one-based page
 * number to the zero-based index it expects.
 */
using System.IO;

internal sealed class SegmentWriter : JpgViewBase
{
    readonly ArchiveProcessor archiveProcessor;

    private ArchiveProcessor GetArchiveProcessor() {
        return archiveProcessor;
    }

    protected internal override void WritePage(int pageNumber, System.IO.Stream stream)
    {
        GetArchiveProcessor().SaveJpgPage(pageNumber - 1, stream, ViewOptions);
    }
}
