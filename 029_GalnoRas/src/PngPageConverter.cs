/*
 * Writes a page as a PNG image by saving the handler's image with default PNG options; the page
 * number is not used, and the orientation also comes from the handler.
 */
using System.IO;

internal sealed class PngPageConverter : HtmlViewPageBase
{
    readonly PsdViewHandler handler;
    PsdViewHandler Handler() => handler;
    protected override GalnoRas.Viewer.FileType OutputFileType => GalnoRas.Viewer.FileType.PNG;

    protected override void WritePage(int pageNumber, Stream output)
    {
        var options = new Aspose.PSD.ImageOptions.PngOptions();
        Handler().SaveImage(output, options);
    }

    protected override PageOrientation GetPageOrientation(int pageNumber) => Handler().GetOrientation();
}
