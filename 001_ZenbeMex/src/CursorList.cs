/*
 * Keeps an ordered list and a cursor index that starts at -1, before the first item. Insertions
 * and removals adjust the cursor so it keeps naming the same item where possible. Current,
 * RemoveCurrent and the non-empty insert paths throw InvalidOperationException unless the cursor
 * is on an item.
 */
using System;
using System.Collections.Generic;

internal sealed class CursorList<T>
{
    private readonly List<T> _list = new List<T>();

    private int _index = -1;

    public CursorList()
    {
    }

    /// <summary>
    /// On an empty list the item is appended and the cursor stays put; otherwise the cursor is
    /// bumped after the insert so it still names the same item, e.g. 2 becomes 3.
    /// </summary>
    internal void InsertBeforeCursor(T item)
    {
        if (_list.Count == 0)
        {
            Append(item);
            return;
        }
        EnsureValidCursor();

        _list.Insert(_index, item);

        _index++;
    }

    internal void InsertAfterCursor(T item)
    {
        if (_list.Count == 0)
        {
            Append(item);
            return;
        }
        if (_index == _list.Count - 1)
        {
            EnsureValidCursor();
            Append(item);
            return;
        }

        EnsureValidCursor();

        _list.Insert(_index + 1, item);
    }

    internal void Append(T item)
    {
        _list.Add(item);
    }

    /// <summary>
    /// The next item slides into the cursor's slot; only removing the last item steps the cursor
    /// back, so removing the sole item leaves it at -1.
    /// </summary>
    internal void RemoveCurrent()
    {
        EnsureValidCursor();

        _list.RemoveAt(_index);
        if (_index > _list.Count - 1)
        {
            _index--;
        }
    }

    internal int Position()
    {
        return _index;
    }

    internal int Count()
    {
        return _list.Count;
    }

    internal T Current()
    {
        EnsureValidCursor();
        return _list[_index];
    }

    internal T this[int index]
    {
        get { return _list[index]; }
    }

    /// <summary>
    /// MemberwiseClone is shallow, so the copy shares _list but has its own cursor.
    /// </summary>
    internal CursorList<T> Clone()
    {
        return (CursorList<T>)MemberwiseClone();
    }

    internal void Reset()
    {
        _index = -1;
    }

    internal void MoveTo(int pos)
    {
        if (pos < 0 || pos >= _list.Count)
        {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076979097));
        }
        _index = pos;
    }

    internal void MoveToFirst()
    {
        if (_list.Count == 0)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2076979044));
        }
        MoveTo(0);
    }

    /// <summary>
    /// From -1 the first call lands on 0; with Count 2 and cursor 1 it moves to 2 and returns
    /// false, and later calls return false without moving.
    /// </summary>
    internal bool MoveNext()
    {
        if (_list.Count == 0 || _index >= _list.Count)
        {
            return false;
        }
        _index++;
        return _index < _list.Count;
    }

    internal bool Find(T item)
    {
        var i = _list.IndexOf(item);
        if (i == -1)
        {
            return false;
        }
        _index = i;
        return true;
    }

    private void EnsureValidCursor()
    {
        if (_index < 0 || _index >= _list.Count)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2076975397));
        }
    }
}
