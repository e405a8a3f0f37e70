/*
 * Provides a typed list of Item on top of CollectionBase; the indexer casts stored entries back to
 * Item.
 */
using System.Collections;
using System.Runtime.CompilerServices;

internal sealed class ItemCollection4 : CollectionBase 
{
    public ItemCollection4() 
    {
    }

    public Item this[int index] 
    {
        get 
        {
            return (Item)this.List[index];
        }

        set 
        {
            this.List[index] = value;
        }
    }

    public void Add(Item item) 
    {
        this.List.Add(item);
    }
}
