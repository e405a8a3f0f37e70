/*
 * Writes one page of the loaded multipage raster image to a stream as a PNG with truecolor and
 * alpha.
 */
using System.IO;

internal sealed class PngPageWriter3 : PngViewBase
{
    private readonly ApngDocumentLoader loader;
    private ApngDocumentLoader GetLoader() => this.loader;

    protected internal override void WritePageStream(int pageNumber, Stream output)
    {
        var pngOptions = new SelneNo.ImageOptions.PngOptions();
        // pageNumber is 1-based, so page 1 is saved from Pages[0].
        pngOptions.ColorType = SelneNo.FileFormats.Png.PngColorType.TruecolorWithAlpha;
        ((SelneNo.RasterCachedMultipageImage)this.GetLoader().Payload()).Pages[pageNumber - 1].Save(output, (SelneNo.ImageOptionsBase)pngOptions);
    }
}
