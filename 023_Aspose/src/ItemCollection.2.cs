/*
 * CollectionBase list of Item2 values with typed add and remove wrappers.
 */
using System.Collections;

internal sealed class ItemCollection : CollectionBase
{
    public void AddItem(Item2 item)
    {
        base.List.Add(item);
    }

    public void RemoveItem(Item2 item)
    {
        base.List.Remove(item);
    }
}
