/*
 * Keeps IBoundedValue items in a typed list built on CollectionBase. Items go in through AddItem,
 * come back cast through the indexer, and ContainsType scans them for a runtime type.
 */
using System;

internal sealed class ItemCollection : System.Collections.CollectionBase {
    public ItemCollection() {
    }

    public void AddItem(IBoundedValue item) {
        List.Add(item);
    }

    [System.Runtime.CompilerServices.IndexerName("Item")]
    public IBoundedValue this[int index] {
        get {
            return (IBoundedValue)List[index];
        }
    }

    public bool ContainsType(System.Type type) {
        foreach (IBoundedValue item in this)
            if (item.GetType() == type)
                return true;
        return false;
    }
}
