/*
 * Keeps named child nodes in insertion order and reports itself as a BSON object. AddEntry wraps
 * the name in a PixelBuffer as primary, stores the node as secondary and makes this list the
 * node's parent.
 */
using System;
using System.Collections.Generic;

internal sealed class ItemList4 : NodeBase, IEnumerable<ResourceHolder3>
{
    private readonly List<ResourceHolder3> _items = new List<ResourceHolder3>();

    public ItemList4()
    {
    }

    public void AddEntry(string name, NodeBase value)
    {
        List<ResourceHolder3> items = _items;
        ResourceHolder3 holder = new ResourceHolder3();
        holder.SetPrimary(new PixelBuffer(name, false));
        holder.SetSecondary(value);
        items.Add(holder);
        value.SetParent(this);
    }

    public override BsonType Evaluate()
    {
        return BsonType.Object;
    }

    public IEnumerator<ResourceHolder3> GetEnumerator()
    {
        return (IEnumerator<ResourceHolder3>)_items.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
