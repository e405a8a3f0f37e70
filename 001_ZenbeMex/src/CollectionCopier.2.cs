/// <summary>
/// Copies a collection, which must be non-null at construction, into a new array sized to its Count
/// at the moment ToArray is called.
/// </summary>
internal sealed class CollectionCopier<TItem, TExtra>
{
    private readonly System.Collections.Generic.ICollection<TItem> items;

    public CollectionCopier(System.Collections.Generic.ICollection<TItem> items)
    {
        this.items = items ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077862737));
    }

    public TItem[] ToArray()
    {
        TItem[] result = new TItem[items.Count];
        items.CopyTo(result, 0);
        return result;
    }
}
