/*
 * Keeps StoredItem objects in a CollectionBase list, and the indexer casts each stored object back
 * to StoredItem.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class ElementCollection : CollectionBase
{
    internal ElementCollection() : base()
    {
    }

    public void Add(StoredItem value)
    {
        List.Add((object)value);
    }

    public StoredItem this[int index]
    {
        get
        {
            return (StoredItem)List[index];
        }
    }
}
