/// <summary>
/// Supplies an HTML page template with the GIF handler's image as a data URI with the GIF
/// extension, and with the handler's page info as its responsive styles; both ignore the page
/// number.
/// </summary>
internal sealed class GifPageExporter : HtmlPageTemplate
{
    /// <summary>
    /// GIF handler field.
    /// </summary>
    private readonly GifHandler2 gifHandler;

    /// <summary>
    /// Gets the GIF handler.
    /// </summary>
    private GifHandler2 GetGifHandler()
    {
        return this.gifHandler;
    }

    protected override string GetImageSource(int pageNumber)
    {
        return ImageDataUris.BytesToDataUri(this.GetGifHandler().GetImageData(), GalnoRas.Viewer.FileType.GIF.Extension);
    }

    protected override PageInfo2 GetResponsiveStyles(int pageNumber)
    {
        return this.GetGifHandler().GetPageInfo();
    }
}
