/*
 * Collects resources in insertion order; GetItems hands out the live list, so changes made through
 * it alter the store.
 */
using System.Collections.Generic;

sealed class ItemStore2
{
    readonly List<BinaryResourceBase> items;
    internal ItemStore2()
    {
        items = new List<BinaryResourceBase>();
    }
    internal void AddItem(BinaryResourceBase item)
    {
        items.Add(item);
    }
    internal System.Collections.Generic.IList<BinaryResourceBase> GetItems()
    {
        return items;
    }
}
