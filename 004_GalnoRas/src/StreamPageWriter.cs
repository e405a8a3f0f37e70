/*
 * Sends each rendered page to an array stream writer: one combined write in single-page mode, and
 * a numbered page write otherwise.
 */
using System.IO;

/// <summary>
/// (Internal use only) Writes rendered pages into streams.
/// </summary>
internal sealed class StreamPageWriter : HtmlViewerBase
{
    private readonly ArrayStreamWriter2 _writer;

    private ArrayStreamWriter2 GetWriter()
    {
        return _writer;
    }

    protected internal override void WritePage(int pageNumber, Stream stream)
    {
        // In single-page mode the page number is ignored.
        if (Settings.IsSinglePage())
        {
            GetWriter().WriteAll(stream);
            return;
        }
        GetWriter().WritePage(pageNumber, stream);
    }
}
