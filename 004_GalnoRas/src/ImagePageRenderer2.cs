/*
 * Writes one page as an image preview. GIF files are previewed from the raw source stream; other
 * types use the document's frames, with rasterization options only when the handler asks for
 * vector rasterization.
 */
using SelneNo;
using SelneNo.ImageOptions;

using System.IO;

internal sealed class ImagePageRenderer2 : HtmlPageRenderer2
{
    private readonly ImageViewHandler _viewHandler;

    private ImageViewHandler GetViewHandler()
    {
        return this._viewHandler;
    }

    /// <summary>
    /// Creates an image
    /// </summary>
    /// <param name="pageNumber">Page number</param>
    /// <param name="stream">Output image stream</param>
    protected internal override void WritePage(int pageNumber, Stream stream)
    {
        if (GetViewHandler().FileType() == GalnoRas.Viewer.FileType.GIF)
        {
            ImagePreviewWriter2.WriteImagePreview(stream, GetViewHandler().GetDocument().Height, GetViewHandler().GetDocument().Width, GetViewHandler().OpenSourceStream());
        }
        else
        {
            // If the document is not an IMultipageImage, the as-cast gives null and reading Pages
            // throws NullReferenceException.
            var frames = (GetViewHandler().GetDocument() as IMultipageImage).Pages;
            VectorRasterizationOptions options = GetViewHandler().RequiresVectorRasterization() ? GetViewHandler().CreateRasterizationOptions() : null;
            ImagePreviewWriter2.WriteImagePreview(stream, GetViewHandler().GetDocument().Height, GetViewHandler().GetDocument().Width, frames, options);
        }
    }
}
