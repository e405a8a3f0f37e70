/// <summary>
/// Holds a SectionStartType and a PageCountLimit value, each reached through a plain getter and
/// setter that perform no checks.
/// </summary>
internal sealed class PageBinding : IntListSource
{
    private SectionStartType page;
    private PageCountLimit layout;

    public SectionStartType GetPage()
    {
        return page;
    }

    public void SetPage(SectionStartType value)
    {
        page = value;
    }

    public PageCountLimit GetLayout()
    {
        return layout;
    }

    public void SetLayout(PageCountLimit value)
    {
        layout = value;
    }
}
