/// <summary>
/// Pairs a content source with a content target. Both are set once in the constructor, read through
/// two accessor methods and stored as given, including null.
/// </summary>
internal sealed class SourceTargetPair
{
    private ContentSource source;
    private ContentTarget target;

    public SourceTargetPair(ContentSource source, ContentTarget target)
    {
        this.source = source;
        this.target = target;
    }

    public ContentSource Source()
    {
        return this.source;
    }

    public ContentTarget Target()
    {
        return this.target;
    }
}
