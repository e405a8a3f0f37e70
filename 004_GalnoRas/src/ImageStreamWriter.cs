/// <summary>
/// Writes rendered document pages as JPEG images to streams.
/// </summary>
internal sealed class ImageStreamWriter : JpgViewBase
{
    private readonly ViewerPageHandler pageHandler;

    private ViewerPageHandler GetPageHandler()
    {
        return pageHandler;
    }

    /// <summary>
    /// Renders the given page as a JPEG image into the stream.
    /// </summary>
    /// <param name="pageNumber">The page to render.</param>
    /// <param name="stream">The output stream.</param>
    protected internal override void WritePage(int pageNumber, System.IO.Stream stream)
    {
        VCardHtmlRenderer renderer = GetPageHandler().GetDocument();
        // The document comes from the page handler on every call, and the page is rendered at the
        // quality set in the options.
        renderer.RenderPageJpeg(stream, (int)Options.Quality, pageNumber);
    }
}
