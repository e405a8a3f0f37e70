/// <summary>
/// Holds four load switches: headers, footers, embedded content and markup stripping. The
/// constructor stores each value through a private setter, and nothing else calls those setters, so
/// the flags cannot change after construction. Default is one shared instance with only footers
/// allowed. Because no instance can change, every caller can use Default without copying it.
/// </summary>
internal sealed class FileLoadFlags
{
    public static readonly FileLoadFlags Default = new FileLoadFlags(false, true, false, false);

    public FileLoadFlags(bool allowHeaders, bool allowFooters, bool allowEmbedded, bool stripMarkup)
    {
        SetAllowHeaders(allowHeaders);
        this.SetAllowFooters(allowFooters);
        this.SetAllowEmbedded(allowEmbedded);
        SetStripMarkup(stripMarkup);
    }

    public bool AllowHeaders()
    {
        return this.allowHeaders;
    }

    private void SetAllowHeaders(bool value)
    {
        allowHeaders = value;
    }

    public bool AllowFooters()
    {
        return this.allowFooters;
    }

    private void SetAllowFooters(bool value)
    {
        this.allowFooters = value;
    }

    public bool AllowEmbedded()
    {
        return this.allowEmbedded;
    }

    private void SetAllowEmbedded(bool value)
    {
        this.allowEmbedded = value;
    }

    public bool StripMarkup()
    {
        return this.stripMarkup;
    }

    private void SetStripMarkup(bool value)
    {
        this.stripMarkup = value;
    }

    private bool allowHeaders;
    private bool allowFooters;
    private bool allowEmbedded;
    private bool stripMarkup;
}
