/*
 * Produces the HTML content of a page as a PNG data URI by saving the handler's payload image into
 * a memory stream with a default replacement font. Both methods ignore the page number and rely on
 * the handler alone, and the orientation also comes from the handler.
 */
using System.IO;
using GalnoRas.Viewer;

internal sealed class PngPageRenderer : HtmlViewerBase2
{
    private readonly AiFileHandler _handler;

    private AiFileHandler GetHandler()
    {
        return this._handler;
    }

    protected override string GetPageContent(int pageNumber)
    {
        MemoryStream memoryStream = new MemoryStream();
        string result;
        try
        {
            Aspose.PSD.ImageOptions.PngOptions pngOptions = new Aspose.PSD.ImageOptions.PngOptions();
            pngOptions.DefaultReplacementFont = ExportFlags.DefaultFontName;
            ((Aspose.PSD.Image)this.GetHandler().Payload()).Save(memoryStream, pngOptions);
            result = ImageUtils.ToDataUriByType(memoryStream.ToArray(), FileType.PNG);
        }
        finally
        {
            // Disposing in finally releases the buffer even when Save throws; on success the bytes
            // were already copied out by ToArray.
            memoryStream.Dispose();
        }
        return result;
    }

    protected override PageOrientation GetPageState(int pageNumber)
    {
        return this.GetHandler().GetOrientation();
    }
}
