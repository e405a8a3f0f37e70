/*
 * Writes single pages of a multipage raster image as PNG with default options.
 */
using System.IO;
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class PngPageRenderer : ImageWriterBase
{
    private readonly DjvuPageProvider pageProvider;

    private DjvuPageProvider GetPageProvider()
    {
        return pageProvider;
    }

    protected internal override void RenderPage(int pageNumber, Stream output)
    {
        // Page numbers start at 1 and are moved to a zero-based index, so page 1 saves Pages[0].
        // The provider's image must be a RasterCachedMultipageImage, or the cast throws.
        var options = new PngOptions();
        ((RasterCachedMultipageImage)GetPageProvider().GetImage()).Pages[pageNumber - 1].Save(output, options);
    }
}
