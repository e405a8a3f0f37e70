/*
 * Collects ColumnItem objects without duplicates, keyed by ToGlyphKey(). The dictionary checks
 * membership, the list keeps first-seen order, and the first item for a key wins. GetItems returns
 * the live list itself.
 */
using System.Collections.Generic;

internal sealed class ItemRegistry
{
    public ItemRegistry()
    {
    }

    public void Add(ColumnItem list)
    {
        if (mDict.ContainsKey(list.ToGlyphKey()) == false)
        {
            mDict.Add(list.ToGlyphKey(), list);
            mList.Add(list);
        }
    }

    public void AddRange(IList<ColumnItem> nodes)
    {
        foreach (ColumnItem node in nodes)
        {
            Add(node);
        }
    }

    public List<ColumnItem> GetItems()
    {
        return mList;
    }

    private readonly Dictionary<Identifier, ColumnItem> mDict =
        new Dictionary<Identifier, ColumnItem>();

    private readonly List<ColumnItem> mList = new List<ColumnItem>();
}
