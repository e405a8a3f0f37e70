/*
 * Writes one page of a loaded multipage raster image to a stream as JPEG.
 */
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class PageImageWriter2 : JpgViewHandlerBase
{
    private readonly ApngDocumentLoader loader;

    private ApngDocumentLoader GetLoader()
    {
        return loader;
    }

    protected internal override void WritePageStream(int pageNumber, System.IO.Stream output)
    {
        JpegOptions jpegOptions = new JpegOptions();

        // pageNumber is 1-based, so page 1 is Pages[0]; the quality comes from options, cast to
        // int.
        jpegOptions.Quality = (int)options.Quality;
        ((RasterCachedMultipageImage)GetLoader().GetImage()).Pages[pageNumber - 1].Save(output, jpegOptions);
    }
}
