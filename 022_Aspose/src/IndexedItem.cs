// ReSharper disable once CheckNamespace
internal sealed class IndexedItem : ValueNodeBase
{
    private int index;

    public IndexedItem()
        : base(1)
    {
    }

    /// <summary>
    /// Chains to the parameterless constructor, which passes 1 to the base, and then stores the
    /// index.
    /// </summary>
    public IndexedItem(int a)
        : this()
    {
        this.index = a;
    }
}
