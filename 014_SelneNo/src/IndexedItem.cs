/// <summary>
/// ImageLoadException subclass that adds a public Index, set only by the two-argument constructor.
/// </summary>
internal sealed class IndexedItem : ImageLoadException
{
    public int Index;

    public IndexedItem()
    {
    }

    public IndexedItem(int index, IIndexProvider source) : base(source)
    {
        this.Index = index;
    }
}
