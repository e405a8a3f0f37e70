/*
 * Stores FileEntry items in an AttributeMap keyed by each item's GetPath() value. The indexer
 * casts the stored value back, and enumeration yields the values, not the keys.
 */
using System.Collections;

internal sealed class NamedItemCollection : IEnumerable
{
    private readonly AttributeMap items;

    public NamedItemCollection()
    {
        items = new AttributeMap(false);
    }

    public int GetCount() => items.Count;

    public void AddItem(FileEntry item)
    {
        items.Add(item.GetPath(), item);
    }

    public bool ContainsKey(string key)
    {
        return items.Contains(key);
    }

    public FileEntry this[string key] => (FileEntry) items[key];

    IEnumerator IEnumerable.GetEnumerator()
    {
        return items.GetValueList().GetEnumerator();
    }
}
