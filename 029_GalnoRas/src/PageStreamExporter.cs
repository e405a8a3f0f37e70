/*
 * Writes a page by passing the output stream and the page number unchanged to the loader payload's
 * SavePage.
 */
using System.IO;

internal sealed class PageStreamExporter : HtmlViewerBase
{
    private readonly ViewInfoLoader loader;

    private ViewInfoLoader GetLoader()
    {
        return this.loader;
    }

    protected internal override void WritePageStream(int pageNumber, Stream output)
    {
        this.GetLoader().Payload().SavePage(output, pageNumber);
    }
}
