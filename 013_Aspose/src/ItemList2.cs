/*
 * Wraps a List of Item created in the constructor, so Add3, Count and Items never meet null. Items
 * returns the live list, so callers' changes alter it directly.
 */
using System.Collections.Generic;

internal sealed class ItemList2
{
    private System.Collections.Generic.List<Item> m_entityList;

    public ItemList2()
        : base()
    {
        this.SetItems(new System.Collections.Generic.List<Item>());
    }

    public void Add3(Item item)
    {
        this.Items().Add(item);
    }

    public int Count()
    {
        return this.Items().Count;
    }

    public System.Collections.Generic.List<Item> Items()
    {
        return this.m_entityList;
    }

    private void SetItems(System.Collections.Generic.List<Item> items)
    {
        this.m_entityList = items;
    }
}
