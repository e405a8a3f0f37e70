/*
 * Wraps a private List<T0> so that every public change passes through hooks a subclass supplies.
 * Add, Insert and the indexer setter report a null item through ErrorReporter3.epis, then call
 * EnsureWritable, OnItemAdding, the list mutation and OnChanged, in that order. Clear, Remove and
 * RemoveAt call EnsureWritable and OnChanged but skip the null check and OnItemAdding. Reads,
 * searches and enumeration go straight to the inner list. Subclasses decide writability through
 * IsReadOnly and EnsureWritable.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using ZenbeMex;

abstract class GuardedList<T0> : IList<T0>
{
    /// <summary>
    /// The attribute keeps the debugger from expanding this field. The field is protected, so
    /// subclasses can change it directly without any of the hooks.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected readonly List<T0> items;

    public GuardedList(IEnumerable<T0> source = null)
    {
        // A null source gives an empty list. Otherwise the elements are copied, so later changes
        // to the source sequence are not seen here.
        items = source == null ? new List<T0>() : new List<T0>(source);
    }

    /// <summary>
    /// Runs after each public change. Remove calls it only when an element was actually removed.
    /// </summary>
    protected virtual void OnChanged()
    {
    }

    /// <summary>
    /// Receives the new element after EnsureWritable and before it is stored.
    /// </summary>
    protected virtual void OnItemAdding(T0 item)
    {
    }

    public T0 this[int index]
    {
        get { return items[index]; }
        set
        {
            if (value == null)
                ErrorReporter3.epis(StringTable.cgza(1247080929));

            // Add and Insert use the same order of steps as this setter.
            EnsureWritable();
            OnItemAdding(value);
            items[index] = value;
            OnChanged();
        }
    }

    public int Count
    {
        get { return items.Count; }
    }

    public void Add(T0 item)
    {
        if (item == null)
            ErrorReporter3.epis(StringTable.cgza(1247183669));

        EnsureWritable();
        
        OnItemAdding(item);
        items.Add(item);
        OnChanged();
    }

    public void Clear()
    {
        EnsureWritable();
        items.Clear();
        OnChanged();
    }

    public bool Contains(T0 item)
    {
        return items.Contains(item);
    }

    public void CopyTo(T0[] array, int arrayIndex)
    {
        items.CopyTo(array, arrayIndex);
    }

    /// <summary>
    /// Returns List's struct enumerator directly, which avoids the boxed interface enumerator.
    /// Changing the list during enumeration makes List invalidate it.
    /// </summary>
    public List<T0>.Enumerator EnumerateItems()
    {
        return (items).GetEnumerator();
    }

    public int IndexOf(T0 item)
    {
        return items.IndexOf(item);
    }

    public void Insert(int index, T0 item)
    {
        if (item == null)
            ErrorReporter3.epis(StringTable.cgza(1247183669));

        EnsureWritable();
        OnItemAdding(item);
        items.Insert(index, item);
        OnChanged();
    }

    public bool Remove(T0 item)
    {
        // The writability check runs even when the item is not present.
        EnsureWritable();
        bool removed = items.Remove(item);
        if (removed)
            OnChanged();
        return removed;
    }

    public void RemoveAt(int index)
    {
        EnsureWritable();
        items.RemoveAt(index);
        OnChanged();
    }

    IEnumerator<T0> IEnumerable<T0>.GetEnumerator()
    {
        return (items).GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return (items).GetEnumerator();
    }

    /// <summary>
    ///     Returns a string that represents the current object.
    /// </summary>
    /// <returns>A string that represents the current object.</returns>
    string GetDebugDisplay()
    {
        // Fills a string-table format with Count and IsReadOnly.
        return string.Format(StringTable.cgza(1246178198), Count, IsReadOnly);
    }

    public abstract bool IsReadOnly { get; }

    protected abstract void EnsureWritable();

    private sealed class ListSnapshot
    {
        private GuardedList<T0> owner;

        public ListSnapshot(GuardedList<T0> owner)
        {
            this.owner = owner;
        }

        public T0[] CopyItems()
        {
            return owner.items.ToArray();
        }
    }
}
