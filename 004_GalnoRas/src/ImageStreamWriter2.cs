/*
 * Writes an image preview to a stream. GIFs are written from the raw source stream. Other images
 * pass their page array, plus rasterization options when vector rasterization is required.
 */
using System.IO;
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class ImageStreamWriter2 : HtmlViewerBase
{
    private readonly ImageViewHandler context;

    private ImageViewHandler GetContext()
    {
        return this.context;
    }

    /// <summary>
    /// The size passed along is the whole document's height and width, not a single page's.
    /// </summary>
    protected internal override void WritePage(int pageNumber, Stream stream)
    {
        if (GetContext().FileType() == GalnoRas.Viewer.FileType.GIF)
        {
            ImagePreviewWriter2.WriteImagePreview(stream, GetContext().GetDocument().Height, GetContext().GetDocument().Width, GetContext().OpenSourceStream());
            return;
        }
        SelneNo.Image[] array = (GetContext().GetDocument() as SelneNo.IMultipageImage).Pages;
        // Options are built only when the context says vector rasterization is needed; otherwise
        // null is passed.
        VectorRasterizationOptions opts = (GetContext().RequiresVectorRasterization() ? GetContext().CreateRasterizationOptions() : null);
        ImagePreviewWriter2.WriteImagePreview(stream, GetContext().GetDocument().Height, GetContext().GetDocument().Width, array, opts);
    }
}
