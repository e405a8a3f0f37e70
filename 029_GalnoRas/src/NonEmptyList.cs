/*
 * An ordered collection that always has at least one element. A non-null value given to the
 * constructor stands in as the only element while the backing list is null or empty. Once the list
 * holds anything, indexing, counting, sorting and enumeration use the list alone, and the
 * constructor value is no longer seen. Items can be added at either end or at an index, and every
 * add path rejects null. The list is created on first add with capacity 1. GetAt takes an item
 * out, FindIndex strips later duplicates, and SortWith sorts the list in place. The enumerator
 * reads through the indexer, so it sees changes made while enumerating.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal abstract class NonEmptyList<T0> : IOrderedCollection<T0>, IReadOnlyList<T0>, IReadOnlyCollection<T0>, IEnumerable<T0>, IEnumerable
{
    /// <summary>
    /// The fallback element, read only while items is null or empty.
    /// </summary>
    private readonly T0 value;
    /// <summary>
    /// Null until the first add. GetAt can empty it again, and then the fallback value shows as the
    /// single element once more.
    /// </summary>
    private List<T0> items;

    public NonEmptyList(T0 value)
    {
        if ((object)value == null)
        {
            throw new ArgumentNullException("value");
        }

        this.value = value;
    }

    public T0 GetSingleItem() { return this.value; }

    /// <summary>
    /// Returns the first element without removing it. For example, after constructing with v and
    /// calling AddLast(a), the result is a, not v.
    /// </summary>
    public T0 RemoveFirst()
    {
        if (EnumerableExtensions.IsEmptySequence(this.items))
        {
            return this.value;
        }

        return this.items[0];
    }

    public void AddFirst(T0 value)
    {
        if ((object)value == null)
        {
            throw new ArgumentNullException("value");
        }

        // The first add creates a list holding only the new value. The constructor value stays
        // outside it, so Count is 1 and this[0] is the new item.
        if (this.items == null)
        {
            this.items = new List<T0>(1) { value };
            return;
        }

        this.items.Insert(0, value);
    }

    /// <summary>
    /// Returns the last element without removing it; it falls back to the constructor value only
    /// while the list is empty.
    /// </summary>
    public T0 RemoveLast()
    {
        if (EnumerableExtensions.IsEmptySequence(this.items))
        {
            return this.value;
        }

        return this.items[this.items.Count - 1];
    }

    public void AddLast(T0 value)
    {
        if ((object)value == null)
        {
            throw new ArgumentNullException("value");
        }

        if (this.items == null)
        {
            this.items = new List<T0>(1) { value };
            return;
        }

        this.items.Add(value);
    }

    /// <summary>
    /// Counts the fallback as 1 only while the list is empty. For example, constructing with v and
    /// then calling AddLast(a) and AddLast(b) gives Count 2, with elements a and b.
    /// </summary>
    public int Count
    {
        get
        {
            if (EnumerableExtensions.IsEmptySequence(this.items))
            {
                return 1;
            }

            return this.items.Count;
        }
    }

    /// <summary>
    /// Behaves like AddFirst: the value is inserted at the front and nothing is overwritten.
    /// </summary>
    public void Replace(T0 value)
    {
        if ((object)value == null)
        {
            throw new ArgumentNullException("value");
        }

        if (this.items == null)
        {
            this.items = new List<T0>(1) { value };
            return;
        }

        this.items.Insert(0, value);
    }

    /// <summary>
    /// Behaves like AddLast.
    /// </summary>
    public void Append(T0 value)
    {
        if ((object)value == null)
        {
            throw new ArgumentNullException("value");
        }

        if (this.items == null)
        {
            this.items = new List<T0>(1) { value };
            return;
        }

        this.items.Add(value);
    }

    public T0 this[int index]
    {
        get
        {
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(index), index, "Negative index");
            }

            // With no list items, only index 0 is valid and it yields the fallback; otherwise
            // List<T> enforces the upper bound.
            if (EnumerableExtensions.IsEmptySequence(this.items))
            {
                if (index == 0)
                {
                    return this.value;
                }

                throw new ArgumentOutOfRangeException(nameof(index), index, "Range: 0-0");
            }

            return this.items[index];
        }
        set
        {
            if ((object)value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (index < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(index), index, "Negative index");
            }

            // With no list yet, Count reports 1, but only index 0 can be set, and it creates the
            // list rather than appending.
            if (this.items == null)
            {
                if (index == 0)
                {
                    this.items = new List<T0>(1) { value };
                    return;
                }

                throw new ArgumentOutOfRangeException(nameof(index), index, "Range: 0-0");
            }

            // Setting index Count appends, so the list can grow by one through the setter; for
            // example, on [a,b], this[2]=c gives [a,b,c].
            if (index == this.items.Count)
            {
                this.items.Add(value);
                return;
            }

            if (index > this.items.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index), index, "Range: 0-Count");
            }

            this.items[index] = value;
        }
    }

    public void Insert(int index, T0 value)
    {
        if ((object)value == null)
        {
            throw new ArgumentNullException("value");
        }

        if (index < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(index), index, "Negative index");
        }

        // Index 0 goes to Replace and any index at or past Count goes to Append, so an
        // out-of-range index is not rejected.
        if (index == 0)
        {
            this.Replace(value);
            return;
        }

        if (index >= this.Count)
        {
            this.Append(value);
            return;
        }

        if (this.items == null)
        {
            this.items = new List<T0>(1) { value };
            return;
        }

        this.items.Insert(index, value);
    }

    /// <summary>
    /// Removes and returns the item at index. For example, GetAt(0) on [a,b] returns a and leaves
    /// [b]. The fallback value can never be removed: with an empty list, index 0 passes the range
    /// check but then throws InvalidOperationException.
    /// </summary>
    public T0 GetAt(int index)
    {
        if (index < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(index), index, "Negative index");
        }

        int count = this.Count;
        if (index >= count)
        {
            throw new ArgumentOutOfRangeException(nameof(index), index, string.Format("Index='{0}', range: 0-{1}", index, count));
        }

        if (EnumerableExtensions.IsEmptySequence(this.items))
        {
            throw new InvalidOperationException("NonEmptyList is degenerated");
        }

        T0 val = this.items[index];
        this.items.RemoveAt(index);
        return val;
    }

    /// <summary>
    /// Keeps the first occurrence of each value, removes every later equal one and returns how many
    /// were removed. For example, [a,b,a,a] becomes [a,b] and the result is 2. A single element
    /// returns 0 without any comparison.
    /// </summary>
    public int FindIndex(IEqualityComparer<T0> equalityComparer)
    {
        if (this.Count == 1)
        {
            return 0;
        }
        if (equalityComparer == null)
        {
            equalityComparer = EqualityComparer<T0>.Default;
        }

        int num = 0;
        // Count is read again on each pass because removals shrink the list.
        for (int i = 0; i < this.Count - 1; i++)
        {
            T0 value = this[i];
            for (int j = i + 1; j < this.Count;)
            {
                T0 obj = this[j];
                if (equalityComparer.Equals(value, obj))
                {
                    // j is not advanced after a removal, because the next item has moved into
                    // position j.
                    this.GetAt(j);
                    num++;
                }
                else
                {
                    j++;
                }
            }
        }
        return num;
    }

    public void SortWith(IComparer<T0> comparer)
    {
        // Count of 2 or more implies a non-empty list, so items is never null when Sort runs.
        if (this.Count < 2)
        {
            return;
        }

        if (comparer == null)
        {
            comparer = Comparer<T0>.Default;
        }

        this.items.Sort(comparer);
    }

    public IEnumerator<T0> GetEnumerator()
    {
        return new NonEmptyList<T0>.ItemEnumerator(this);
    }
    IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator(); }

    private sealed class ItemEnumerator : IEnumerator<T0>, IDisposable, IEnumerator
    {
        private readonly NonEmptyList<T0> parent;
        private T0 current;
        private int pos;

        internal ItemEnumerator(NonEmptyList<T0> parent)
        {
            this.parent = parent;
            this.pos = 0;
            this.current = default(T0);
        }

        public void Dispose()
        {
        }

        public bool MoveNext()
        {
            if (this.pos < this.parent.Count)
            {
                this.current = this.parent[this.pos];
                this.pos++;
                return true;
            }

            // Past the end, pos is moved beyond Count, so further MoveNext calls return false
            // unless the list grows meanwhile; Current goes back to default.
            this.pos = this.parent.Count + 1;
            this.current = default(T0);
            return false;
        }
        public void Reset()
        {
            this.pos = 0;
            this.current = default(T0);
        }

        public T0 Current { get { return this.current; } }
        object IEnumerator.Current { get { return this.Current; } }
    }
}
