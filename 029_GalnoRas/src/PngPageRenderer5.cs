/*
 * Renders pages as PNG through a VectorImageRenderer, saving each page to the output stream. The
 * page orientation is also taken from the renderer.
 */
using System.IO;
using GalnoRas.Viewer;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using SelneNo.ImageOptions;

internal sealed class PngPageRenderer5 : HtmlViewPageBase
{
    private readonly VectorImageRenderer renderer;
    private VectorImageRenderer GetRenderer()
    {
        return renderer;
    }
    protected override FileType GetFileType()
    {
        return FileType.PNG;
    }
    protected override void RenderPage(int pageNumber, Stream output)
    {
        // A new PngOptions is created for every page, so no settings carry over from one page to
        // the next.
        GetRenderer().SavePage(pageNumber, output, new PngOptions());
    }
    protected override PageOrientation GetPageOrientation(int pageNumber)
    {
        return GetRenderer().fjz(pageNumber);
    }
}
