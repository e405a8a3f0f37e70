/*
 * Saves the page handler's whole document to the given stream as a JPEG image, reading quality and
 * the default replacement font from RenderSettings3 on each call rather than from instance state.
 */
using System.IO;

internal sealed class JpegExporter : JpgViewBase
{
    private readonly AiPageHandler pageHandler;

    private AiPageHandler GetPageHandler() => this.pageHandler;

    protected internal override void WritePage(int pageNumber, Stream output)
    {
        Aspose.PSD.ImageOptions.JpegOptions jpegOptions = new Aspose.PSD.ImageOptions.JpegOptions()
        {
            Quality = (int)RenderSettings3.Quality
        };
        jpegOptions.DefaultReplacementFont = RenderSettings3.DefaultFontName;
        ((Aspose.PSD.Image)this.GetPageHandler().GetDocument()).Save(output, (Aspose.PSD.ImageOptionsBase)jpegOptions);
    }
}
