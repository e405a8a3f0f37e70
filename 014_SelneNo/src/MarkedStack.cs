/*
 * Object stack that treats TextLabel2 items as marks: PopUntilMark and ClearToMark work down to
 * the nearest mark. The lookup helpers count from the top, since Stack enumerates top first, so
 * index 0 is the top item.
 */
using System;
using System.Collections.Generic;

internal sealed partial class MarkedStack : Stack<object>
{
    public string PopString()
    {
        // Throws if the top item is null.
        return Pop().ToString();
    }

    /// <summary>
    /// ByteText items come back as their text and KeyHolder items as their dqhf field; anything
    /// else comes back as it is.
    /// </summary>
    public object PopValue()
    {
        object value = Pop();
        if (value is ByteText)
        {
            return ((ByteText)value).ToText();
        }
        if (value is KeyHolder)
        {
            return ((KeyHolder)value).dqhf;
        }
        return value;
    }

    /// <summary>
    /// Pops down to the nearest mark and discards it, returning the items in their original
    /// bottom-to-top order: bottom A, mark, B, C (top) gives [B, C] and leaves A. With no mark, the
    /// whole stack is emptied.
    /// </summary>
    public object[] PopUntilMark()
    {
        Stack<object> items = new Stack<object>();
        while (Count > 0)
        {
            object item = Pop();
            if (item is TextLabel2)
            {
                break;
            }
            items.Push(item);
        }
        return items.ToArray();
    }

    /// <summary>
    /// Unlike PopUntilMark, this leaves the mark itself on the stack.
    /// </summary>
    public void ClearToMark()
    {
        while (Count > 0)
        {
            if (Peek() is TextLabel2)
            {
                break;
            }
            Pop();
        }
    }

    public void PushRange(IEnumerable<object> items)
    {
        if (items == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522704083));
        }
        // Pushes in enumeration order, so the last item ends up on top.
        this.PushRange<object>(items);
    }

    public void PushRange<T>(IEnumerable<T> items)
    {
        if (items == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522704068));
        }
        foreach (T item in items)
        {
            Push(item);
        }
    }

    public void DuplicateItem(int count)
    {
        // Pushes the list built by bquf(count) twice, one copy directly after the other.
        ObjectArrayList items = new ObjectArrayList(bquf(count));
        PushRange((IEnumerable<object>)items);
        PushRange((IEnumerable<object>)items);
    }

    public void PushItemAt(int index)
    {
        // Pushes the same object again; an index past the bottom throws ApplicationException.
        Push(GetItemAt(index));
    }

    public bool IsTopOfType<T>()
    {
        object item;
        return TryGetItemAt(0, out item) && item is T;
    }

    public bool IsOfTypeAt<T>(int index)
    {
        object item;
        return TryGetItemAt(index, out item) && item is T;
    }

    /// <summary>
    /// Matches the exact runtime type only, whereas IsOfTypeAt&lt;T&gt; also accepts subclasses.
    /// </summary>
    public bool IsOfTypeAt<T1, T2>(int index)
    {
        return IsOfTypeAt(index, new Type[] { typeof(T1), typeof(T2) });
    }

    public bool IsOfTypeAt(int index, Type[] types)
    {
        if (types == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522704073));
        }
        object item;
        if (!TryGetItemAt(index, out item))
        {
            return false;
        }
        // A null item at that index makes GetType throw.
        Type itemType = item.GetType();
        return CollectionExtensions2.Any<Type>(types, new Selector<Type, bool>(t => t == itemType));
    }

    public bool IsMatchAt(int index, Selector<object, bool> predicate)
    {
        if (predicate == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522704050));
        }
        object item;
        return TryGetItemAt(index, out item) && predicate.Invoke(item);
    }

    /// <summary>
    /// Walks from the top in O(index) time; negative or too large indexes return false.
    /// </summary>
    private bool TryGetItemAt(int index, out object item)
    {
        item = null;
        int position = 0;
        foreach (object current in this)
        {
            if (position == index)
            {
                item = current;
                return true;
            }
            position++;
        }
        return false;
    }

    private object GetItemAt(int index)
    {
        object item;
        if (TryGetItemAt(index, out item))
        {
            return item;
        }
        throw new ApplicationException(string.Format(StringTable.GetString(1522704039), index));
    }
}
