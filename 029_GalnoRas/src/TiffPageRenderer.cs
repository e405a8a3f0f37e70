/*
 * Renders each TIFF page as a single frame converted to PNG with an alpha channel and returned as
 * a data URI. Page orientation comes from the same source.
 */
using SelneNo.FileFormats.Png;
using SelneNo.FileFormats.Tiff;
using SelneNo.ImageOptions;
using System.IO;

internal sealed class TiffPageRenderer : HtmlViewerBase2
{
    private readonly TiffPageSource source;
    private TiffPageSource GetSource() { return source; }

    protected override string GetPageContent(int pageNumber)
    {
        using (var stream = new MemoryStream())
        {
            // Page numbers start at 1, so page 1 reads Frames[0].
            TiffFrame tiffFrame = GetSource().Payload().Frames[pageNumber - 1];
            PngOptions pngOptions = new PngOptions();
            pngOptions.ColorType = PngColorType.TruecolorWithAlpha;
            tiffFrame.Save(stream, pngOptions);

            return ImageUtils.ToDataUri(stream, StringTable.Lookup(678471301));
        }
    }

    protected override PageOrientation GetPageState(int pageNumber) => GetSource().GetPageOrientation(pageNumber);
}
