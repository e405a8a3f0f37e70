/// <summary>
/// Viewer that supplies the state of each page by passing its page number to the stored
/// DjvuImageHandler through GetHtmlPage.
/// </summary>
internal sealed class PageProvider : HtmlViewerBase2
{
    private readonly DjvuImageHandler _handler;

    private DjvuImageHandler GetHandler()
    {
        return _handler;
    }

    protected override PageOrientation GetPageState(int pageNumber)
    {
        return GetHandler().GetHtmlPage(pageNumber);
    }
}
