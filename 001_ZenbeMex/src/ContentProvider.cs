/// <summary>
/// Wraps a pair and passes its first value to ContentFactory2.ctho for content items and its second
/// value to ContentFactory2.cthp for certificate entries.
/// </summary>
internal sealed class ContentProvider
{
    private readonly ValuePair5 source;

    public ContentProvider(ValuePair5 source)
    {
        this.source = source;
    }

    public IMatchEnumerator<ContentItem2> GetContentItems()
    {
        return ContentFactory2.ctho(this.source.GetFirst());
    }

    public IMatchEnumerator<CertificateInfo> GetContentEntries()
    {
        return ContentFactory2.cthp(this.source.GetSecond());
    }

    public ValuePair5 GetSource()
    {
        return this.source;
    }
}
