/*
 * Reports the page count and the per-page width and height of a DjVu document. It loads the image
 * from the opened stream and reads its Pages array, where page numbers are 1-based.
 */
using GalnoRas.Viewer.Options;

sealed class DjvuPageProvider : ImageLoader5<SelneNo.FileFormats.Djvu.DjvuImage>
{
    protected override int GetPageCount()
    {
        // A null Pages array is reported as zero pages rather than throwing.
        if (((SelneNo.RasterCachedMultipageImage)GetImage()).Pages == null)
        {
            return 0;
        }
        return ((SelneNo.RasterCachedMultipageImage)GetImage()).Pages.Length;
    }

    protected override SelneNo.FileFormats.Djvu.DjvuImage LoadImage(BaseViewOptions _) =>
        ImageLoader.LoadImage(OpenStream(), LicenseLoader2.HasBaseLicense(), ProductInfo5.GetInstance4().GetEvaluationNotice()) as SelneNo.FileFormats.Djvu.DjvuImage;

    protected override IntPair3 GetPageSize(int pageNumber)
    {
        // pageNumber is 1-based, so page 1 reads array index 0.
        var page = ((SelneNo.RasterCachedMultipageImage)GetImage()).Pages[pageNumber - 1];
        return new IntPair3(page.Width, page.Height);
    }
}
