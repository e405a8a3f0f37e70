/*
 * Thin wrapper over List<T> that appends items, reverses them in place, and returns a new array in
 * the current order.
 */
using System.Collections.Generic;

[MetadataAttribute("IntList and int value types are used in Java instead of Enum.")]
internal sealed class ReversibleList<T>
{
    private System.Collections.Generic.List<T> items;

    public ReversibleList()
    {
        items = new System.Collections.Generic.List<T>();
    }

    public void Add(T item)
    {
        items.Add(item);
    }

    public void Reverse()
    {
        items.Reverse();
    }

    public T[] ToArray()
    {
        return items.ToArray();
    }
}
