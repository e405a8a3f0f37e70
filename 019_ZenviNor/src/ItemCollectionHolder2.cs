/*
 * Holds a thickness and a list of shape states. Its two copy operations each build a fresh holder
 * and copy every item: CreateSnapshot through Clone, and Duplicate through the item's own
 * Duplicate.
 */
using System.Collections.Generic;

internal sealed class ItemCollectionHolder2 : BoundsState
{
    private float thickness;
    private List<ShapeState> items;

    public ItemCollectionHolder2()
    {
        InitializeItems();
    }

    private void InitializeItems()
    {
        items = new List<ShapeState>();
    }

    public float Thickness()
    {
        return thickness;
    }

    public void SetThickness(float value)
    {
        thickness = value;
    }

    public override object CreateSnapshot()
    {
        ItemCollectionHolder2 copy = new ItemCollectionHolder2();
        copy.thickness = thickness;
        foreach (var item in items)
        {
            copy.items.Add((ShapeState)item.Clone());
        }

        return copy;
    }

    public override object Duplicate()
    {
        ItemCollectionHolder2 copy = new ItemCollectionHolder2();
        copy.thickness = thickness;
        foreach (var item in items)
        {
            copy.items.Add((ShapeState)item.Duplicate());
        }

        return copy;
    }

    /// <summary>
    /// Returns the live list, so changes made by callers alter this holder.
    /// </summary>
    public IList<ShapeState> GetItems()
    {
        return items;
    }

    public void SetItems(IList<ShapeState> value)
    {
        // The list is emptied before the loop, so a null argument leaves it empty and then throws
        // NullReferenceException.
        items.Clear();
        foreach (var x in value)
        {
            items.Add(x);
        }
    }
}
