/*
 * Typed list over CollectionBase that adds ItemCollection6 items and casts stored objects back in
 * the indexer.
 */
using System.Collections.Generic;
using System.Collections;

internal sealed class RiaCollection : CollectionBase
{
    public void AddItem(ItemCollection6 item)
    {
        this.List.Add(item);
    }

    public ItemCollection6 this[int index]
    {
        get { return (ItemCollection6)this.List[index]; }
    }
}
