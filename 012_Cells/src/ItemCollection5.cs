/*
 * Keeps an ordered list of chart items and links it to its owning series. Each item is created
 * with the shared ChartContext and with this collection as its parent. Items are appended through
 * FindRow or FindRowByName, read back by position, copied out in sorted order, or reset in place.
 */
using System.Collections;

internal sealed class ItemCollection5 : CollectionBase, IRowCollection
{
    #region Fields
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    [Tracked]
    private ChartSeries3 series;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    [Tracked]
    private ChartContext context;
    #endregion

    /// <summary>
    /// Both references are stored as given, and every item created later receives the same context.
    /// </summary>
    internal ItemCollection5(ChartContext ws, ChartSeries3 pTypes)
    {
        this.context = ws;
        this.series = pTypes;
    }

    internal ChartContext GetItemFactory()
    {
        return this.context;
    }

    #region Properties

    public ChartSeries3 GetListOwner()
    {
        return this.series;
    }

    /// <summary>
    /// Returns the same series as GetListOwner, seen through IPageModel.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public IPageModel GetRow()
    {
        return this.series;
    }
    #endregion

    /// <summary>
    /// An index past the end throws ArgumentOutOfRangeException from the inner ArrayList.
    /// </summary>
    [System.Runtime.CompilerServices.IndexerName("Indexer")]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IRowSettings this[int index]
    {
        get
        {
            return (IRowSettings)this.InnerList[index];
        }
    }

    internal CollectionItem GetItemAt(int index)
    {
        return (CollectionItem)this.InnerList[index];
    }

    /// <summary>
    /// Adds an item for the given kind.
    /// </summary>
    /// <returns>The index of the added item.</returns>
    public int FindRow(TrendlineKind condition)
    {
        CollectionItem addFmt = new CollectionItem(context, this);
        addFmt.SetAlignment(condition);
        this.InnerList.Add(addFmt);
        return this.InnerList.Count - 1;
    }

    /// <summary>
    /// Returns the live inner list, so changes made through it change this collection.
    /// </summary>
    internal IList GetInnerList()
    {
        return this.InnerList;
    }

    /// <summary>
    /// Adds an item for the given kind and title.
    /// </summary>
    /// <returns>The index of the added item.</returns>
    public int FindRowByName(TrendlineKind condition, string formula1)
    {
        CollectionItem addFmt = new CollectionItem(context, this);
        addFmt.SetAlignment(condition);
        addFmt.SetTitle(formula1);
        this.InnerList.Add(addFmt);
        return this.InnerList.Count - 1;
    }

    /// <summary>
    /// Get the sorted item list.
    /// </summary>
    /// <returns>A sorted item list</returns>
    public ArrayList GetSortedItems()
    {
        // Sorts a new list with ItemComparer, so the collection keeps its insertion order.
        ArrayList newList = new ArrayList();
        newList.AddRange(this.InnerList);
        newList.Sort(new ItemComparer());
        return newList;
    }

    internal void ResetItems()
    {
        // Each entry is cast to CollectionItem and reset through alwx().
        foreach (CollectionItem fm in this.InnerList)
        {
            fm.alwx();
        }
    }
}
