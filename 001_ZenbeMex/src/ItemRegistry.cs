/// <summary>
/// Stores chart series groups keyed by integer id and enumerates them in the dictionary's value
/// order. CreateItem assigns the next unused id above the last one issued. Add throws if the id is
/// already present, because it uses Dictionary.Add. Copy clones every group into a fresh dictionary
/// and keeps the same owner.
/// </summary>
internal sealed class ItemRegistry : BaseEntity, System.Collections.Generic.IEnumerable<ChartSeriesGroup>, System.Collections.IEnumerable
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Collections.Generic.Dictionary<int, ChartSeriesGroup> items = new System.Collections.Generic.Dictionary<int, ChartSeriesGroup>();

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int lastId = -1;

    public ItemRegistry() { }

    internal ItemRegistry Copy()
    {
        // MemberwiseClone would share the items dictionary, so a new one is filled with clones;
        // lastId is copied unchanged.
        ItemRegistry d = (ItemRegistry)MemberwiseClone();
        d.items = new System.Collections.Generic.Dictionary<int, ChartSeriesGroup>();
        foreach (ChartSeriesGroup x in items.Values) { d.Add(x.Clone()); }

        d.SetOwner(this.GetOwner());
        return d;
    }

    public System.Collections.Generic.IEnumerator<ChartSeriesGroup> GetEnumerator() { return items.Values.GetEnumerator(); }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }

    internal void Add(ChartSeriesGroup d) { items.Add(d.GetId(), d); }

    internal ChartSeriesGroup CreateItem()
    {
        ChartSeriesGroup d = new ChartSeriesGroup();
        d.SetId(GetNextId());
        Add(d);
        return d;
    }

    private int GetNextId()
    {
        // Example: lastId -1, keys {0,1,3}: tries 0 and 1 (taken), returns 2 and sets lastId to 2;
        // the next call skips 3 and returns 4.
        int d = lastId;
        bool e;
        do
        {
            e = false;
            d++;
            foreach (int y in items.Keys) { if (y == d) { e = true; break; } }
        }
        while (e);
        lastId = d;
        return d;
    }

    /// <summary>
    /// Removing does not lower lastId, so ids below it are not handed out again by CreateItem.
    /// </summary>
    internal void Remove(int d) { items.Remove(d); }

    internal void Clear() { items.Clear(); }

    internal int GetCount() { return items.Count; }
}
