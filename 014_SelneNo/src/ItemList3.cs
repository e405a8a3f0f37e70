/*
 * Wraps a parsed value as a read-only list of named items. The constructor adds a single item
 * holding the value's string form only when the value is a pair node, so every list built here
 * holds zero or one item. Create is the only way to build one.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class ItemList3 : ValueNodeBase
{
    #region Fields

    private readonly List<ItemList3.Item> items;

    #endregion

    #region Constructors

    private ItemList3(ValueBase value) : base(value)
    {
        items = new List<ItemList3.Item>();
        if (IsPairNode())
        {
            items.Add(ItemList3.Item.Create(GetStringValue()));
        }
    }

    #endregion

    #region Methods

    internal static ItemList3 Create(ValueBase value)
    {
        return new ItemList3(value);
    }

    public bool IsEmpty()
    {
        return items.Count == 0;
    }

    public int GetCount()
    {
        return items.Count;
    }

    #endregion

    #region Properties

    /// <summary>
    /// IndexerName exposes this indexer as ItemAt to languages that need a named member. An index
    /// outside 0 to GetCount()-1 throws from the underlying List.
    /// </summary>
    [IndexerName("ItemAt")]
    public ItemList3.Item this[int index]
    {
        get
        {
            return items[index];
        }
    }

    #endregion

    #region Nested Types

    public sealed class Item
    {
        #region Fields

        private readonly string name;

        #endregion

        #region Constructors

        private Item(string name)
        {
            this.name = name;
        }

        #endregion

        #region Methods

        internal static ItemList3.Item Create(string name)
        {
            return new ItemList3.Item(name);
        }

        internal string GetName()
        {
            return name;
        }

        #endregion
    }

    #endregion
}
