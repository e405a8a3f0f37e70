using System.Collections.Generic;

/// <summary>
/// Record holding items that are looked up by name.
/// </summary>
internal sealed class NamedItemCollection2 : TaggedRecord
{
    private LookupTable2 activeItem;
    private Dictionary<string, LookupTable2> itemsByName;

    /// <summary>
    /// Initializes new instance of <see cref="NamedItemCollection2"/> class.
    /// </summary>
    /// <param name="length">The length.</param>
    /// <param name="begin">The begin.</param>
    internal NamedItemCollection2(long length, string begin)
        : base(length, begin)
    {
        // The default comparer is ordinal and case-sensitive, so names differing only in case are
        // different keys.
        itemsByName = new Dictionary<string, LookupTable2>();
    }

    /// <summary>
    /// Gets the active item.
    /// </summary>
    public LookupTable2 GetActiveItem()
    {
        return this.activeItem;
    }

    /// <summary>
    /// Gets the item with the specified name; null if there is none.
    /// </summary>
    /// <param name="name">The name.</param>
    public LookupTable2 this[string name]
    {
        get
        {
            // A missing name gives null rather than throwing. A null name throws
            // ArgumentNullException from the dictionary.
            if (!this.itemsByName.ContainsKey(name))
            {
                return null;
            }

            return this.itemsByName[name];
        }
    }

    /// <summary>
    /// Gets the items by name.
    /// </summary>
    public Dictionary<string, LookupTable2> GetItemsByName()
    {
        // Returns the live dictionary; entries added through it are visible to the indexer.
        return this.itemsByName;
    }
}
