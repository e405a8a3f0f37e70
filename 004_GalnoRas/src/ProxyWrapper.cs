/// <summary>
/// A small handle that pairs an index with an owning stream object and passes requests for the
/// owner and the content on to it.
/// </summary>
internal sealed class ProxyWrapper : IOwnedItem, IContentProvider
{
    private readonly int index;
    private readonly BufferedStream owner;

    internal ProxyWrapper(int index, BufferedStream owner)
    {
        this.index = index;
        this.owner = owner;
    }

    public IContentProvider GetOwner()
    {
        return this.owner.GetContentProvider();
    }

    /// <summary>
    /// Each call creates a new ViewItem from the index and the owner's current source.
    /// </summary>
    public PdfObject GetContent()
    {
        return new ViewItem(this.index, this.owner.GetSource());
    }
}
