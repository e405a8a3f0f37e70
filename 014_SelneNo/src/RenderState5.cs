/// <summary>
/// Holds the current page number and the page set.
/// </summary>
internal sealed class RenderState5
{
    private int currentPage;
    /// <summary>
    /// Created once and never replaced. The current page starts at 0.
    /// </summary>
    private ChannelBytes pageSet;

    public RenderState5()
    {
        this.pageSet = new ChannelBytes();
    }

    public int GetCurrentPage()
    {
        return this.currentPage;
    }

    public void SetCurrentPage(int value)
    {
        this.currentPage = value;
    }

    public ChannelBytes GetPageSet()
    {
        return this.pageSet;
    }
}
