/*
 * Wraps CollectionBase's inner list with add and remove methods typed to IPushable.
 */
using System.Collections;

internal sealed class ItemCollection9 : CollectionBase
{
    public void AddItem(IPushable item)
    {
        List.Add(item);
    }

    public void RemoveItem(IPushable item)
    {
        List.Remove(item);
    }
}
