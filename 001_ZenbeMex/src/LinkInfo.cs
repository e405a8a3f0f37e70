internal sealed class LinkInfo
{
    internal LinkInfo(string d, string e, string x)
    {
        this.url = d;
        this.title = e;
        this.anchor = x;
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
    /// This is a shallow copy. The strings are immutable and anchor is the only field that can
    /// change, so the clone's SetAnchor does not affect the original.
    /// </summary>
    internal LinkInfo Clone()
    {
        return (LinkInfo)base.MemberwiseClone();
    }

    private readonly string url;

    private readonly string title;

    private string anchor;
}
