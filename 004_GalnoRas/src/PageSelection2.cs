/// <summary>
/// Pairs one page number, which starts at 0, with a list of page indices. The constructor installs
/// an empty list, so GetPages returns an empty list until SetPages replaces it.
/// </summary>
internal sealed class PageSelection2
{
    private int pageNumber;

    private System.Collections.Generic.List<int> pages;

    public PageSelection2()
    {
        SetPages(new System.Collections.Generic.List<int>());
    }

    public int GetPageNumber()
    {
        return pageNumber;
    }

    public void SetPageNumber(int value)
    {
        pageNumber = value;
    }

    public System.Collections.Generic.List<int> GetPages()
    {
        return pages;
    }

    public void SetPages(System.Collections.Generic.List<int> value)
    {
        pages = value;
    }
}
