/// <summary>
/// Formats a page-tagged prefix: page 3 with prefix "ab" gives "p3-ab-".
/// </summary>
internal sealed class PagePrefixFormatter : IMessageLookup
{
    private readonly string prefix;

    public PagePrefixFormatter(string prefix)
    {
        this.prefix = prefix;
    }

    public string GetMessage(int page)
    {
        return string.Format("p{0}-{1}-", page, this.prefix);
    }
}
