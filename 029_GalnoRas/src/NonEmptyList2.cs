/*
 * A list that always holds at least one non-null item. The head lives in _first and the remaining
 * items in a List created on demand, so Count reads a missing or empty _rest as one item and index
 * i above 0 maps to _rest[i - 1]. Every adding member refuses null, and GetAt, which removes,
 * refuses to drop the only item. RemoveFirst and RemoveLast return the end items without removing
 * them. AddFirst and AddLast overwrite the end items. Replace inserts at the front.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;

internal sealed class NonEmptyList2<T0> : IOrderedCollection<T0>, IReadOnlyList<T0>, IReadOnlyCollection<T0>, IEnumerable<T0>, IEnumerable
{
    private T0 _first;

    /// <summary>
    /// Stays null after the single-item constructor until a member that adds items needs it.
    /// </summary>
    private List<T0> _rest;

    public NonEmptyList2(T0 first)
    {
        if (first == null)
        {
            throw new ArgumentNullException("first");
        }
        _first = first;
    }

    public NonEmptyList2(IEnumerable<T0> collection)
    {
        if (collection == null)
        {
            throw new ArgumentNullException("collection");
        }
        // num counts the non-null items kept and num2 every item seen, so the two exceptions
        // separate an empty collection from one holding only nulls. For example {null, x, null}
        // keeps only x.
        int num = 0;
        using (IEnumerator<T0> enumerator = collection.GetEnumerator())
        {
            int num2 = 0;
            while (enumerator.MoveNext())
            {
                num2++;
                T0 current = enumerator.Current;
                if (current == null)
                {
                    continue;
                }
                if (num == 0)
                {
                    _first = current;
                    // _rest is created along with the first kept item, so a collection with one
                    // non-null item still gets an empty backing list.
                    _rest = new List<T0>();
                }
                else
                {
                    _rest.Add(current);
                }
                num++;
            }
            if (num2 == 0)
            {
                throw new ArgumentException(Resources.Strings.ListEx_CollectionMustBeNonEmpty, "collection");
            }
            if (num == 0)
            {
                throw new ArgumentException(Resources.Strings.ListEx_CollectionMustContainNonNullItem, "collection");
            }
        }
    }

    /// <summary>
    /// Returns the head and leaves the list unchanged.
    /// </summary>
    public T0 RemoveFirst()
    {
        return _first;
    }

    /// <summary>
    /// Overwrites the head rather than adding before it, so Count does not change.
    /// </summary>
    public void AddFirst(T0 value)
    {
        if (value == null)
        {
            throw new ArgumentNullException("value");
        }
        _first = value;
    }

    /// <summary>
    /// Returns the last item without removing it; with no rest items that is the head.
    /// </summary>
    public T0 RemoveLast()
    {
        if (_rest == null || _rest.Count == 0)
        {
            return _first;
        }
        return _rest[_rest.Count - 1];
    }

    /// <summary>
    /// Overwrites the last item, which is the head when there are no rest items; Count does not
    /// change.
    /// </summary>
    public void AddLast(T0 value)
    {
        if (value == null)
        {
            throw new ArgumentNullException("value");
        }
        if (_rest == null || _rest.Count == 0)
        {
            _first = value;
        }
        else
        {
            _rest[_rest.Count - 1] = value;
        }
    }

    public int Count
    {
        get
        {
            if (_rest == null || _rest.Count == 0)
            {
                return 1;
            }
            return _rest.Count + 1;
        }
    }

    /// <summary>
    /// Puts item at the front and moves the old head to _rest[0]; for example [a, b] with
    /// Replace(x) becomes [x, a, b].
    /// </summary>
    public void Replace(T0 item)
    {
        if (item == null)
        {
            throw new ArgumentNullException("item");
        }
        if (_rest == null)
        {
            _rest = new List<T0>(1);
        }
        _rest.Insert(0, _first);
        _first = item;
    }

    public void PrependList(NonEmptyList2<T0> items)
    {
        // A null argument is ignored and a single-item argument goes through Replace. Otherwise
        // its head becomes ours, its rest goes to the front of _rest, and our old head follows;
        // for example [a, b] prepended with [x, y, z] becomes [x, y, z, a, b].
        if (items == null)
        {
            return;
        }
        if (items.Count == 1)
        {
            Replace(items[0]);
            return;
        }
        T0 first = _first;
        _first = items._first;
        if (_rest == null)
        {
            _rest = new List<T0>(items.Count - 1);
        }
        _rest.InsertRange(0, items._rest);
        _rest.Insert(items._rest.Count, first);
    }

    public void Add(T0 item)
    {
        if (item == null)
        {
            throw new ArgumentNullException("item");
        }
        if (_first == null)
        {
            _first = item;
            return;
        }
        // A single-item list gets its backing list here.
        if (_rest == null)
        {
            _rest = new List<T0>(1);
        }
        _rest.Add(item);
    }

    public void AppendList(NonEmptyList2<T0> items)
    {
        // A null argument is ignored and a single-item argument goes through Add. Otherwise its
        // head and then its rest are appended in order.
        if (items == null)
        {
            return;
        }
        if (items.Count == 1)
        {
            Add(items[0]);
            return;
        }
        if (_rest == null)
        {
            _rest = new List<T0>(items.Count - 1);
        }
        _rest.Add(items._first);
        _rest.AddRange(items._rest);
    }

    public T0 this[int index]
    {
        get
        {
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index", index, Resources.Strings.ArgumentOutOfRange_NeedNonNegNum);
            }
            // Index 0 returns the head before the upper bound is checked; any other index must be
            // below Count.
            if (index == 0)
            {
                return _first;
            }
            if (index >= Count)
            {
                throw new ArgumentOutOfRangeException("index", index, Resources.Strings.ArgumentOutOfRange_Index);
            }
            return _rest[index - 1];
        }
        set
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index", index, Resources.Strings.ArgumentOutOfRange_NeedNonNegNum);
            }
            if (index == 0)
            {
                _first = value;
                return;
            }
            // Setting at index Count appends through Add instead of throwing, so the setter can
            // grow the list by one.
            if (index == Count)
            {
                Add(value);
                return;
            }
            if (index > Count)
            {
                throw new ArgumentOutOfRangeException("index", index, Resources.Strings.ArgumentOutOfRange_Index);
            }
            _rest[index - 1] = value;
        }
    }

    public void Insert(int index, T0 item)
    {
        if (item == null)
        {
            throw new ArgumentNullException("item");
        }
        if (index < 0)
        {
            throw new ArgumentOutOfRangeException("index", index, Resources.Strings.ArgumentOutOfRange_NeedNonNegNum);
        }
        // Index 0 prepends through Replace and an index at or beyond Count appends. Any other
        // index lands before the item now there; for example [a, b, c] with Insert(1, x) becomes
        // [a, x, b, c].
        if (index == 0)
        {
            Replace(item);
        }
        else if (index >= Count)
        {
            Add(item);
        }
        else
        {
            _rest.Insert(index - 1, item);
        }
    }

    /// <summary>
    /// Removes and returns the item at index. Throwing on a single-item list keeps the list
    /// non-empty; removing index 0 promotes _rest[0] to head.
    /// </summary>
    public T0 GetAt(int index)
    {
        if (index < 0)
        {
            throw new ArgumentOutOfRangeException("index", index, Resources.Strings.ArgumentOutOfRange_NeedNonNegNum);
        }
        int count = Count;
        if (index >= count)
        {
            throw new ArgumentOutOfRangeException("index", index, string.Format(Resources.Strings.ListEx_IndexMustBeLess, index, count));
        }
        if (count == 1)
        {
            throw new InvalidOperationException(Resources.Strings.ListEx_CannotRemoveFromListWithSingleItem);
        }
        if (index == 0)
        {
            T0 first = _first;
            _first = _rest[0];
            _rest.RemoveAt(0);
            return first;
        }
        T0 result = _rest[index - 1];
        _rest.RemoveAt(index - 1);
        return result;
    }

    /// <summary>
    /// Removes every later duplicate of each item, using default equality when comparer is null,
    /// and returns how many were removed; first occurrences keep their place. For example [a, b, a,
    /// a] loses two items and becomes [a, b].
    /// </summary>
    public int FindIndex(IEqualityComparer<T0> comparer)
    {
        if (Count == 1)
        {
            return 0;
        }
        if (comparer == null)
        {
            comparer = EqualityComparer<T0>.Default;
        }
        int num = 0;
        // Count is re-read on each pass, so the loops shrink as items go.
        for (int i = 0; i < Count - 1; i++)
        {
            T0 x = this[i];
            int j = i + 1;
            while (j < Count)
            {
                T0 y = this[j];
                if (comparer.Equals(x, y))
                {
                    GetAt(j);
                    num++;
                }
                else
                {
                    // j advances only when nothing was removed, because GetAt shifts the next item
                    // into position j.
                    j++;
                }
            }
        }
        return num;
    }

    public void WriteTo(ItemFormatter itemQuavalior, TextWriter writer, string itemSeparator)
    {
        if (writer == null)
        {
            throw new ArgumentNullException("writer");
        }
        if (itemQuavalior == null)
        {
            // A null formatter falls back to each item's ToString, and a null separator becomes
            // empty.
            itemQuavalior = ((T0 i) => i.ToString());
        }
        if (itemSeparator == null)
        {
            itemSeparator = string.Empty;
        }
        // The head is written without a separator, then each rest item after itemSeparator; for
        // example [a, b, c] with ", " writes a, b, c.
        writer.Write(itemQuavalior(RemoveFirst()));
        // A count of one also covers a missing _rest, so _rest is only read when it holds items.
        if (Count <= 1)
        {
            return;
        }
        for (int i = 0; i < _rest.Count; i++)
        {
            T0 arg = _rest[i];
            writer.Write(itemSeparator);
            writer.Write(itemQuavalior(arg));
        }
    }

    public string ToText(ItemFormatter itemQuavalior)
    {
        // A pooled builder is rented and the writer is disposed in finally. The text returned is
        // what ReturnBuilder gives back, with items run together because no separator is passed.
        StringBuilder stringBuilder = StringBuilderPool.RentBuilder();
        StringWriter writer = new StringWriter(stringBuilder);
        try
        {
            WriteTo(itemQuavalior, writer, null);
        }
        finally
        {
            ((IDisposable)writer).Dispose();
        }
        return StringBuilderPool.ReturnBuilder(stringBuilder);
    }

    public void SortWith(IComparer<T0> comparer)
    {
        // With fewer than two items there is nothing to sort, and _rest may be null.
        if (Count < 2)
        {
            return;
        }
        if (comparer == null)
        {
            comparer = Comparer<T0>.Default;
        }
        // The head joins _rest so all items sort together, then the first item after sorting
        // becomes the head again. List.Sort is unstable, so equal items may swap places.
        _rest.Insert(0, _first);
        _rest.Sort(comparer);
        _first = _rest[0];
        _rest.RemoveAt(0);
    }

    public IEnumerator<T0> GetEnumerator()
    {
        return new ListEnumerator(this);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// Reads through the owner's indexer on each step with no version check, so changes made during
    /// enumeration show in what it yields.
    /// </summary>
    private sealed class ListEnumerator : IEnumerator<T0>, IDisposable, IEnumerator
    {
        private readonly NonEmptyList2<T0> _owner;

        private T0 _current;

        private int _count;

        internal ListEnumerator(NonEmptyList2<T0> owner)
        {
            _owner = owner;
            _count = 0;
            _current = default(T0);
        }

        public void Dispose()
        {
        }

        public bool MoveNext()
        {
            if (_count < _owner.Count)
            {
                _current = _owner[_count];
                _count++;
                return true;
            }
            // Once past the end, _count moves beyond Count and Current reverts to default, so
            // later calls return false while the list does not grow.
            _count = _owner.Count + 1;
            _current = default(T0);
            return false;
        }

        public void Reset()
        {
            // Reset starts again from the head.
            _count = 0;
            _current = default(T0);
        }

        public T0 Current => _current;

        object IEnumerator.Current => Current;
    }

    /// <summary>
    /// Formats one item for WriteTo and ToText.
    /// </summary>
    public delegate string ItemFormatter(T0 item);
}
