/*
 * Ignores the page number and, on every call, writes all of the loader's pages to the stream,
 * passing height before width.
 */
using System.IO;

internal sealed class RasterPageExporter : HtmlViewerBase
{
    private readonly ApngDocumentLoader loader;

    private ApngDocumentLoader GetLoader()
    {
        return loader;
    }

    protected internal override void WritePageStream(int pageNumber, Stream output)
    {
        ImagePageWriter2.WriteImagePages(output, GetLoader().Payload().Height, GetLoader().Payload().Width, GetLoader().Payload().Pages);
    }
}
