/*
 * Writes a handler's image payload as page output. A GIF goes through the HTML page writer
 * together with a freshly opened source stream. Any other payload is cast to a multipage image,
 * and its pages are written with rasterization options only when the image is vector. A payload
 * that is not multipage makes the cast yield null.
 */
using System.IO;
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class MultipageImageSaver : HtmlViewerBase
{
    private readonly ImageDocumentHandler _handler;

    private ImageDocumentHandler GetHandler()
    {
        return _handler;
    }

    protected internal override void WritePageStream(int pageNumber, Stream stream)
    {
        if (GetHandler().GetFileType() == GalnoRas.Viewer.FileType.GIF)
        {
            ImagePageWriter2.WriteHtmlPages(stream, GetHandler().Payload().Height, GetHandler().Payload().Width, GetHandler().OpenStream());
            return;
        }

        Image[] pages = (GetHandler().Payload() as IMultipageImage).Pages;
        VectorRasterizationOptions options = GetHandler().IsVector() ? GetHandler().CreateRasterizationOptions() : null;
        ImagePageWriter2.WriteImagePagesWithOptions(stream, GetHandler().Payload().Height, GetHandler().Payload().Width, pages, options);
    }
}
