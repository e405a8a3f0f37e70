/*
 * Keeps the caller's list by reference, and each GetItems call returns a fresh array copy.
 */
using System.Collections.Generic;

internal sealed class ItemCollection10
{
    private List<ItemPair2> items = new List<ItemPair2>();

    internal ItemCollection10(List<ItemPair2> items)
    {
        this.items = items;
    }

    public ItemPair2[] GetItems()
    {
        return this.items.ToArray();
    }
}
