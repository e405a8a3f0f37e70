/// <summary>
/// Pairs an integer index with an ItemSource, both set only by the internal constructor and read
/// back through two getters.
/// </summary>
internal sealed class TypedItem
{
    private int index;
    private ItemSource source;

    internal TypedItem(int index, ItemSource source)
    {
        this.index = index;
        this.source = source;
    }

    public int GetIndex()
    {
        return this.index;
    }

    public ItemSource GetSource()
    {
        return this.source;
    }
}
