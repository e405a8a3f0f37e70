/*
 * Holds a list of ValueObjectBase items. AddItem, RemoveItem and ClearItems change the list first
 * and then call each registered handler in turn. The inherited Add, Remove and Clear reach no
 * handler.
 */
using System.Collections.Generic;

/// <summary>
/// A list of values that notifies its listeners when items are added, removed or cleared.
/// </summary>
internal sealed class ObservableList : List<ValueObjectBase>
{
    /// <summary>
    /// These handler lists are internal fields that may be replaced or set to null, which is why
    /// the notify methods check them.
    /// </summary>
    internal List<IObserver> ItemAddedHandlers;
    internal List<IChangeListener> ItemRemovedHandlers;
    internal List<IValueSetter> ClearedHandlers;

    internal ObservableList()
    {
        ItemAddedHandlers = new List<IObserver>();
        ItemRemovedHandlers = new List<IChangeListener>();
        ClearedHandlers = new List<IValueSetter>();
    }

    public void AddItem(ValueObjectBase item)
    {
        Add(item);
        NotifyAdded(item);
    }

    public bool RemoveItem(ValueObjectBase item)
    {
        // Remove drops only the first equal item. Handlers run only when an item was actually
        // removed.
        if (Remove(item))
        {
            NotifyRemoved(item);
            return true;
        }

        return false;
    }

    public void ClearItems()
    {
        Clear();
        NotifyCleared();
    }

    public bool ContainsItem(ValueObjectBase item)
    {
        foreach (ValueObjectBase current in this)
        {
            // Equals is called on the stored item, so a null element in the list throws
            // NullReferenceException.
            if (current.Equals(item))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Hides the base indexer with a read-only one. Writing through a List&lt;ValueObjectBase&gt;
    /// reference still reaches the base setter.
    /// </summary>
    public new ValueObjectBase this[int index]
    {
        get
        {
            return base[index];
        }
    }

    private void NotifyAdded(ValueObjectBase item)
    {
        if (ItemAddedHandlers != null && ItemAddedHandlers.Count != 0)
        {
            foreach (IObserver handler in ItemAddedHandlers)
            {
                handler.OnChanged(this, new ChangeArgs(item));
            }
        }
    }

    private void NotifyRemoved(ValueObjectBase item)
    {
        if (ItemRemovedHandlers != null && ItemRemovedHandlers.Count != 0)
        {
            foreach (IChangeListener handler in ItemRemovedHandlers)
            {
                handler.atba(this, new ChangeArgs(item));
            }
        }
    }

    private void NotifyCleared()
    {
        if (ClearedHandlers != null && ClearedHandlers.Count != 0)
        {
            foreach (IValueSetter handler in ClearedHandlers)
            {
                handler.SetValue(this);
            }
        }
    }
}
