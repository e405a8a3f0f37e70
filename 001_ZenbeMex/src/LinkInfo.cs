/// <summary>
/// Holds a link's url, title and anchor; only the anchor can change after construction.
/// </summary>
internal sealed class LinkInfo
{
    internal LinkInfo(string url, string title, string anchor)
    {
        this.url = url;
        this.title = title;
        this.anchor = anchor;
    }

    internal string GetUrl()
    {
        return this.url;
    }

    internal string GetTitle()
    {
        return this.title;
    }

    internal string GetAnchor()
    {
        return this.anchor;
    }

    internal void SetAnchor(string value)
    {
        this.anchor = value;
    }

    /// <summary>
    /// MemberwiseClone makes a shallow copy, so setting the anchor on a clone leaves the original's
    /// anchor unchanged.
    /// </summary>
    internal LinkInfo Clone()
    {
        return (LinkInfo)base.MemberwiseClone();
    }

    private readonly string url;

    private readonly string title;

    private string anchor;
}
