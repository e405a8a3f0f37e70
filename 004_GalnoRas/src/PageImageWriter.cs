/// <summary>
/// Renders one page of the handler's document as a PNG image into the output stream. The page
/// number is passed on unchanged.
/// </summary>
internal sealed class PageImageWriter : ImageWriterBase
{
    private readonly ViewerPageHandler pageHandler;

    private ViewerPageHandler GetPageHandler()
    {
        ViewerPageHandler result = pageHandler;
        return result;
    }

    protected internal override void RenderPage(int pageNumber, System.IO.Stream output)
    {
        GetPageHandler().GetDocument().RenderPageImage(output, GalnoRas.Viewer.Drawing.Image2DFormat.Png, pageNumber);
    }
}
