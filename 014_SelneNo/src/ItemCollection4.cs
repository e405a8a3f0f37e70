using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Security;
using System.Xml.Serialization;

/// <summary>
/// A list of parameter bags that raises a change notification when modified.
/// </summary>
[TagAttribute]
internal sealed class ItemCollection4<T> : ChangeNotifier
    where T : ParameterBag, new()
{
    protected internal readonly List<object> sourceItems;
    protected internal readonly List<T> items;

    public ItemCollection4(List<object> source)
    {
        sourceItems = source;
        items = new List<T>();

        foreach (var value in sourceItems)
        {
            // T must have a constructor taking the source value, otherwise Activator throws.
            var item = (T)Activator.CreateInstance(typeof(T), new object[] { value });
            items.Add(item);
        }
    }

    public ItemCollection4()
    {
        items = new List<T>();
        sourceItems = new List<object>();
    }

    /// <summary>
    /// Get the number of items.
    /// </summary>
    public int Count()
    {
        var count = this.items.Count;
        return count;
    }

    /// <summary>
    /// Get an item.
    /// </summary>
    public T GetItem(int index)
    {
        var item = this.items[index];
        return item;
    }

    /// <summary>
    /// Set an item.
    /// </summary>
    public void SetItem(int index, T item)
    {
        // Notification follows the change, so handlers see the new contents.
        this.items[index] = item;
        this.RaiseChanged();
    }

    /// <summary>
    /// Add an item.
    /// </summary>
    public void Add(T item)
    {
        this.items.Add(item);
        this.RaiseChanged();
    }

    public void CopyFrom(ItemCollection4<T> other)
    {
        // Items are shared with other by reference, not cloned.
        this.items.Clear();
        this.items.AddRange(other.items);
        this.RaiseChanged();
    }

    /// <summary>
    /// Get the values of the items as a list of objects.
    /// </summary>
    protected internal List<object> ToObjectList()
    {
        // The list is rebuilt from items, not sourceItems, so it reflects Add and SetItem.
        List<object> result = new List<object>();
        foreach (var item in items)
        {
            result.Add(item.GetValues());
        }

        return result;
    }
}
