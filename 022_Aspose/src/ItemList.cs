/// <summary>
/// Read-only view over a list of CoverageTable items: a count, an indexer that throws on
/// out-of-range indexes, and ToArray, which returns a new array.
/// </summary>
internal sealed class ItemList : RecordBase
{
    private System.Collections.Generic.List<CoverageTable> items = new System.Collections.Generic.List<CoverageTable>();

    internal ItemList(long ntid)
        : base(ntid)
    {
    }

    public int Count()
    {
        return this.items.Count;
    }

    public CoverageTable this[int listIndex]
    {
        get
        {
            return this.items[listIndex];
        }
    }

    public CoverageTable[] ToArray()
    {
        return this.items.ToArray();
    }
}
