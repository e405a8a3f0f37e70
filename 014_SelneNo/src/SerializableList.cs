/*
 * Keeps typed T0 option objects next to the raw object list they were built from, and raises a
 * change notification after each edit. The list constructor builds one T0 per raw item.
 * ToObjectList turns the typed items back into option dictionaries, so later edits show up only in
 * typedItems and its output.
 */
using System;
using System.Collections.Generic;

[Label]
internal sealed class SerializableList<T0> : ChangeNotifier
    where T0 : ImageOptionsBase2, new()
{
    protected internal readonly List<object> items;
    protected internal readonly List<T0> typedItems;

    public SerializableList(List<object> basicObjects)
    {
        items = basicObjects;
        typedItems = new List<T0>();
        foreach (var item in items)
        {
            // Activator looks for a T0 constructor that takes the raw item. The new() constraint
            // guarantees only a parameterless one, so a T0 without the one-argument form throws
            // MissingMethodException here.
            var customObject = (T0)Activator.CreateInstance(typeof(T0), item);

            typedItems.Add(customObject);
        }
    }

    public SerializableList()
    {
        typedItems = new List<T0>();
        items = new List<object>();
    }

    public int GetCount()
    {
        return typedItems.Count;
    }

    public T0 GetItem(int index)
    {
        return typedItems[index];
    }

    public void SetItem(int index, T0 item)
    {
        typedItems[index] = item;
        RaiseChanged();
    }

    public void Add(T0 item)
    {
        typedItems.Add(item);
        RaiseChanged();
    }

    /// <summary>
    /// Copies the other list's typed items and leaves items unchanged.
    /// </summary>
    public void ReplaceWith(SerializableList<T0> item)
    {
        typedItems.Clear();
        typedItems.AddRange(item.typedItems);
        RaiseChanged();
    }

    protected internal List<object> ToObjectList()
    {
        var result = new List<object>();
        foreach (var item in typedItems)
        {
            result.Add(item.GetOptionsDictionary());
        }

        return result;
    }
}
