/// <summary>
/// A PDF renderer that writes all requested pages in one call by handing the output stream and page
/// numbers to dkq on the loader's payload.
/// </summary>
internal sealed class PageIndexWriter : PdfViewRenderer
{
    private readonly ViewInfoLoader loader;

    private ViewInfoLoader GetLoader()
    {
        return loader;
    }

    protected internal override void RenderPages(int[] pageNumbers, System.IO.Stream output)
    {
        GetLoader().Payload().dkq(output, pageNumbers);
    }
}
