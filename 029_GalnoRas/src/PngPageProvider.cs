/*
 * Renders the PSD handler's image into memory as PNG and returns it as a data URI. The page number
 * is ignored, so every page gives the same image. Orientation comes straight from the handler.
 */
using System.IO;

internal sealed class PngPageProvider : HtmlViewerBase2
{
    private readonly
        PsdViewHandler image;

    private PsdViewHandler GetHandler()
    {
        return image;
    }

    protected override string GetPageContent(int pageNumber)
    {
        using (var stream = new MemoryStream())
        {
            var options = new Aspose.PSD.ImageOptions.PngOptions();
            GetHandler().SaveImage(stream, options);
            // ToArray copies all the written bytes whatever the stream's position is.
            var data = stream.ToArray();
            var result = ImageUtils.ToDataUriByType(data, GalnoRas.Viewer.FileType.PNG);
            return result;
        }
    }

    protected override PageOrientation GetPageState(int pageNumber)
    {
        return GetHandler().GetOrientation();
    }
}
