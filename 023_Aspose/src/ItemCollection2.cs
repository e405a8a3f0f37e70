/*
 * Collection of IRemoveHandler items on CollectionBase; AddItem appends, RemoveItem removes the
 * first matching item.
 */
using System.Collections;

internal sealed class ItemCollection2 : CollectionBase
{
    public ItemCollection2()
    {
    }

    public void AddItem(IRemoveHandler item)
    {
        List.Add(item);
    }

    public void RemoveItem(IRemoveHandler item)
    {
        List.Remove(item);
    }
}
