/*
 * Writes a page by building query options from the viewer and saving the viewer's view context to
 * the output stream with them.
 */
using System.IO;

internal sealed class PresentationStreamWriter : HtmlViewerBase
{
    private readonly MailViewer viewer;

    private MailViewer Viewer()
    {
        return viewer;
    }

    protected internal override void WritePage(int pageNumber, Stream output)
    {
        IndexRange dataResult = Viewer().CreateQueryOptions();
        Viewer().GetViewContext().Save(output, dataResult);
    }
}
