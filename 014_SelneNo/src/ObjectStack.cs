/*
 * Extends Stack<object> with typed peeks at any depth, popping down to a TextHolder marker, and
 * bulk pushes. Depth indexes count from the top. Index 0 is the item Pop would return next,
 * because the stack enumerator yields the top first.
 */
using System;
using System.Collections.Generic;

internal sealed partial class ObjectStack : Stack<object>
{
    public string PopString()
    {
        return Pop().ToString();
    }

    public object PopResolvedValue()
    {
        object value = Pop();
        // Byte segments and named commands are replaced by their text and name; other values come
        // back unchanged.
        if (value is ByteSegment2 segment)
        {
            return segment.GetText();
        }
        if (value is NamedCommand command)
        {
            return command.Name;
        }
        return value;
    }

    /// <summary>
    /// Pops items down to the first TextHolder, which is consumed, and returns them bottom-to-top.
    /// With M, a, b, c pushed in that order, the result is [a, b, c] and M is gone. With no marker
    /// the whole stack is emptied.
    /// </summary>
    public object[] PopUntilMarker()
    {
        Stack<object> items = new Stack<object>();
        while (Count > 0)
        {
            object item = Pop();
            if (item is TextHolder)
            {
                break;
            }
            items.Push(item);
        }
        return items.ToArray();
    }

    /// <summary>
    /// Unlike PopUntilMarker, this leaves the TextHolder on the stack.
    /// </summary>
    public void DiscardUntilMarker()
    {
        while (Count > 0)
        {
            if (Peek() is TextHolder)
            {
                break;
            }
            Pop();
        }
    }

    public void PushAll(IEnumerable<object> items)
    {
        if (items == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312983899));
        }
        PushAll<object>(items);
    }

    public void PushAll<T>(IEnumerable<T> items)
    {
        if (items == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312983918));
        }
        // Items are pushed in enumeration order, so the last one ends on top.
        foreach (T item in items)
        {
            Push(item);
        }
    }

    /// <summary>
    /// Takes count items through PopRange and pushes the ArrayValue's items back twice, one full
    /// pass after the other.
    /// </summary>
    public void PushRepeated(int count)
    {
        ArrayValue values = new ArrayValue(PopRange(count));
        PushAll((IEnumerable<object>)values);
        PushAll((IEnumerable<object>)values);
    }

    /// <summary>
    /// Copies the item at the given depth onto the top; index 1 duplicates the second item from the
    /// top.
    /// </summary>
    public void PushValueAt(int index)
    {
        Push(GetValueAt(index));
    }

    public bool TopIsType<T>()
    {
        object value;
        if (!TryGetValueAt(0, out value))
        {
            return false;
        }
        return value is T;
    }

    public bool IsTypeAt<T>(int index)
    {
        object value;
        if (!TryGetValueAt(index, out value))
        {
            return false;
        }
        return value is T;
    }

    public bool IsTypeAt<T1, T2>(int index)
    {
        return IsTypeAt(index, new Type[] { typeof(T1), typeof(T2) });
    }

    public bool IsTypeAt(int index, Type[] types)
    {
        if (types == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312983909));
        }
        object value;
        if (!TryGetValueAt(index, out value))
        {
            return false;
        }
        Type valueType = value.GetType();
        // Compares exact runtime types, so a subclass of a listed type does not match, unlike the
        // is test in IsTypeAt<T>.
        return CollectionHelpers.AnyMatch<Type>(types, type => type == valueType);
    }

    public bool MatchAt(int index, ItemPredicate<object, bool> predicate)
    {
        if (predicate == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312983928));
        }
        object value;
        if (!TryGetValueAt(index, out value))
        {
            return false;
        }
        return predicate(value);
    }

    /// <summary>
    /// Walks from the top; an index below 0, or at least Count, gives false.
    /// </summary>
    private bool TryGetValueAt(int index, out object value)
    {
        value = null;
        int position = 0;
        using (Stack<object>.Enumerator enumerator = GetEnumerator())
        {
            for (; enumerator.MoveNext(); position++)
            {
                if (position != index)
                {
                    continue;
                }
                value = enumerator.Current;
                return true;
            }
        }
        return false;
    }

    private object GetValueAt(int index)
    {
        object value;
        if (!TryGetValueAt(index, out value))
        {
            throw new ApplicationException(string.Format(StringDecoder.DecodeString(312983823), index));
        }
        return value;
    }
}
