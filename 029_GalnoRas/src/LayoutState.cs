/// <summary>
/// Holds layout settings for a header describer, a footer describer, a cached QuoteStyle and two
/// flags, each behind a plain getter and setter pair. Nothing is validated or derived. The
/// describers start null and the flags false until a setter runs.
/// </summary>
internal sealed class LayoutState
{
    private IDescriber headerLayout;
    private IDescriber footerLayout;
    private QuoteStyle cachedFormat;
    private bool isCompact;
    private bool isHighlighted;

    public LayoutState()
    { }

    public IDescriber GetHeaderLayout()
    {
        return headerLayout;
    }

    public void SetHeaderLayout(IDescriber value)
    {
        headerLayout = value;
    }

    public IDescriber GetFooterLayout()
    {
        return footerLayout;
    }

    public void SetFooterLayout(IDescriber value)
    {
        footerLayout = value;
    }

    public QuoteStyle GetCachedFormat()
    {
        return cachedFormat;
    }

    public void SetCachedFormat(QuoteStyle value)
    {
        cachedFormat = value;
    }

    public bool GetIsCompact()
    {
        return isCompact;
    }

    public void SetIsCompact(bool value)
    {
        isCompact = value;
    }

    public bool GetIsHighlighted()
    {
        return isHighlighted;
    }

    public void SetIsHighlighted(bool value)
    {
        isHighlighted = value;
    }
}
