/*
 * Writes a page as an image preview, giving the writer the page loader image's height and width
 * and, through a cast to a cached multipage raster image, its full page collection.
 */
using System.IO;

#pragma warning disable 1591

internal sealed class MultipageImageSaver : HtmlViewerBase
{
    #region Fields

    private readonly ApngPageLoader _pageLoader;

    #endregion

    #region Private methods

    private ApngPageLoader GetPageLoader()
    {
        return _pageLoader;
    }

    #endregion

    #region Protected methods

    protected internal override void WritePage(int pageIndex, Stream stream)
    {
        ImagePreviewWriter2.WriteImagePreview(
            stream,
            ((SelneNo.Image)GetPageLoader().GetImage()).Height,
            ((SelneNo.Image)GetPageLoader().GetImage()).Width,
            ((SelneNo.RasterCachedMultipageImage)GetPageLoader().GetImage()).Pages);
    }

    #endregion
}
