/*
 * Writes the loader's cached multipage image through ImagePageWriter2, passing the image's height,
 * width and page collection, which are read from the same loaded image.
 */
using System.IO;

internal sealed class CachedImageExporter : HtmlResourceViewBase
{
    private readonly ApngDocumentLoader loader;

    private ApngDocumentLoader GetLoader()
    {
        return loader;
    }

    protected internal override void WritePageStream(int pageNumber, Stream outputStream)
    {
        ImagePageWriter2.WriteImagePages(
            outputStream,
            ((SelneNo.Image)GetLoader().GetImage()).Height,
            ((SelneNo.Image)GetLoader().GetImage()).Width,
            ((SelneNo.RasterCachedMultipageImage)GetLoader().GetImage()).Pages);
    }
}
