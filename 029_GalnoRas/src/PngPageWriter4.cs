/*
 * PngPageWriter4 writes one page of a multipage raster image held by a DjvuImageHandler to a
 * stream, encoded as PNG.
 */
using System.IO;
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class PngPageWriter4 : PngViewBase
{
    private readonly DjvuImageHandler handler;

    private DjvuImageHandler GetHandler()
    {
        return handler;
    }

    /// <summary>
    /// pageNumber is 1-based: page 1 saves Pages[0]. A number outside 1..page count fails on
    /// indexing.
    /// </summary>
    protected internal override void WritePageStream(int pageNumber, Stream output)
    {
        SelneNo.ImageOptionsBase pngOptions = new PngOptions();
        ((RasterCachedMultipageImage)GetHandler().GetImage()).Pages[pageNumber - 1].Save(output, pngOptions);
    }
}
