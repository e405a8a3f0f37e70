using System.Text;

/// <summary>
/// Collection of tagged items.
/// </summary>
internal sealed class TagCollection : RecordBase
{
    /// <summary>
    /// The items.
    /// </summary>
    private System.Collections.Generic.List<UshortBlock> items;

    /// <summary>
    /// Initializes a new instance of the <see cref="TagCollection"/> class.
    /// </summary>
    /// <param name="timeStamp">The time stamp.</param>
    internal TagCollection(long timeStamp)
        : base(timeStamp)
    {
        // Starts empty and nothing shown adds to it, so GetCount is 0 and FindByTag returns null
        // until items are filled elsewhere.
        this.items = new System.Collections.Generic.List<UshortBlock>();
    }

    /// <summary>
    /// Gets the number of items.
    /// </summary>
    /// <returns>The <see cref="int"/>.</returns>
    public int GetCount()
    {
        return this.items.Count;
    }

    /// <summary>
    /// Gets the item at the specified index.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns>The <see cref="UshortBlock"/>.</returns>
    [System.Runtime.CompilerServices.IndexerName("Entry")]
    public UshortBlock this[int index]
    {
        get
        {
            // Throws ArgumentOutOfRangeException for an index outside 0..GetCount()-1.
            return this.items[index];
        }
    }

    /// <summary>
    /// Gets all items.
    /// </summary>
    /// <returns>The <see cref="UshortBlock"/> array.</returns>
    public UshortBlock[] GetItems()
    {
        // Returns a copy, so changing the array does not change the collection.
        return this.items.ToArray();
    }

    /// <summary>
    /// Finds the item with the given tag.
    /// </summary>
    /// <param name="tag">The tag.</param>
    /// <returns>The <see cref="UshortBlock"/>.</returns>
    /// <exception cref="System.ArgumentException">Tag must be 4 chars long.</exception>
    public UshortBlock FindByTag(string tag)
    {
        // A null tag throws NullReferenceException here; only tags of exactly four characters get
        // as far as the search.
        if (tag.Length != 4)
        {
            throw new System.ArgumentException(StringTable.GetString(1522870938));
        }

        foreach (var item in this.items)
        {
            // An ordinal, case-sensitive match; the first matching item wins if tags repeat.
            if (item.Label().Equals(tag))
            {
                return item;
            }
        }

        // Null means no item carries the tag; callers must check for it.
        return null;
    }

    /// <summary>
    /// Tag entry.
    /// </summary>
    private sealed class TagEntry
    {
#pragma warning disable 1591

        public string tag = System.String.Empty;

        public ushort code;

#pragma warning restore 1591
    }
}
