/*
 * Serves document pages as PNG resources. Page info comes from the page provider, and each page is
 * written by saving the matching image frame as PNG.
 */
using System.IO;
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class PngPageRenderer4 : ImageHtmlTemplate
{
    private readonly DjvuPageProvider pageProvider;

    private DjvuPageProvider GetPageProvider()
    {
        return this.pageProvider;
    }

    protected override GalnoRas.Viewer.FileType GetFileType()
    {
        return GalnoRas.Viewer.FileType.PNG;
    }

    protected override PageInfo2 GetPageResourceKind(int pageNumber)
    {
        return GetPageProvider().GetPageInfo(pageNumber);
    }

    protected override void WritePageResource(int pageNumber, Stream pageStream)
    {
        Image[] pages = ((RasterCachedMultipageImage)GetPageProvider().GetImage()).Pages;
        // Page numbers are one-based, so page 1 is frame 0.
        pages[pageNumber - 1].Save(pageStream, new PngOptions());
    }
}
