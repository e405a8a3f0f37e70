/*
 * Keeps an ordered list of ItemGridList items and an owner ContextValidator. The owner can be set
 * from outside only through AssignOwnerIfUnset, because SetOwner is private.
 */
using System.Collections.Generic;

internal abstract class ItemContainerBase
{
    public ContextValidator GetOwner()
    {
        return owner;
    }
    private void SetOwner(ContextValidator value)
    {
        owner = value;
    }

    private ContextValidator owner;
    public int GetItemCount()
    {
        return items.Count;
    }

    private List<ItemGridList> items = new List<ItemGridList>();


    public ItemGridList GetItem(int index)
    {
        return items[index];
    }

    public void AddItem(ItemGridList value)
    {
        items.Add(value);
    }

    /// <summary>
    /// Once an owner is set, later calls are ignored, even with a different value. Passing null
    /// while no owner is set leaves it unset.
    /// </summary>
    public void AssignOwnerIfUnset(ContextValidator metadataValue)
    {
        if (GetOwner() == null)
        {
            SetOwner(metadataValue);
        }
    }
}
