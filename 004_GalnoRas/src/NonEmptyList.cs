/*
 * Keeps a list that never holds fewer than one item, with no nulls, as a separate first item plus
 * a lazily created rest list. Count is always one plus the size of rest. Every operation keeps
 * first filled and rejects null items, and RemoveAt refuses to remove the last remaining item.
 * Indexing maps position 0 to first and position i to rest[i - 1].
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

internal sealed class NonEmptyList<T> : IEnumerable<T>, IReadOnlyCollection<T>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private T first;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<T> rest;


    /// <summary>
    /// This constructor leaves rest null, so the members below treat a null rest the same as an
    /// empty one.
    /// </summary>
    public NonEmptyList(T first)
    {
        if (first is null)
            throw new ArgumentNullException("first");

        this.first = first;
    }

    /// <summary>
    /// Null items are skipped, so [null, a, null, b] gives first = a and rest = [b]. An empty input
    /// and an all-null input throw different exceptions, because totalCount counts every item while
    /// nonNullCount counts only the kept ones.
    /// </summary>
    public NonEmptyList(IEnumerable<T> items)
    {
        if (items is null)
            throw new ArgumentNullException("items");

        int nonNullCount = 0;
        int totalCount = 0;

        using (IEnumerator<T> enumerator = items.GetEnumerator())
            for (; enumerator.MoveNext(); totalCount++)
            {
                T item = enumerator.Current;
                if (item is null)
                    continue;

                if (nonNullCount == 0)
                {
                    first = item;
                    rest = new List<T>();
                }
                else
                {
                    rest.Add(item);
                }

                nonNullCount++;
            }

        if (totalCount == 0)
            throw new ArgumentException("Input enumeration is empty", "items");

        if (nonNullCount == 0)
            throw new ArgumentException("Input enumeration has no non-null items", "items");
    }

    public T First()
    {
        return first;
    }

    public void SetFirst(T value)
    {
        if (value is null)
            throw new ArgumentNullException("value");

        first = value;
    }

    public T Last()
    {
        if (SequenceUtilities.IsNullOrEmpty(rest))
            return first;

        return rest[rest.Count - 1];
    }

    public void SetLast(T value)
    {
        if (value is null)
            throw new ArgumentNullException("value");

        if (SequenceUtilities.IsNullOrEmpty(rest))
        {
            first = value;
            return;
        }

        rest[rest.Count - 1] = value;
    }

    public int Count
    {
        get
        {
            if (rest is null || rest.Count == 0)
                return 1;

            return rest.Count + 1;
        }
    }

    /// <summary>
    /// The old first moves to rest[0]. For [a, b], Prepend(x) gives [x, a, b].
    /// </summary>
    public void Prepend(T one)
    {
        if (one is null)
            throw new ArgumentNullException("one");

        if (rest is null)
            rest = new List<T>(1);

        rest.Insert(0, first);
        first = one;
    }

    /// <summary>
    /// A null list is ignored rather than rejected. Example: this = [a, b] and list = [x, y, z].
    /// Then first becomes x, rest goes from [b] to [y, z, b] after InsertRange, and inserting a at
    /// position 2 gives [x, y, z, a, b].
    /// </summary>
    public void PrependList(NonEmptyList<T> list)
    {
        if (list is null)
            return;

        if (list.Count == 1)
        {
            Prepend(list[0]);
            return;
        }

        T oldFirst = first;

        first = list.first;

        if (rest is null)
            rest = new List<T>(list.Count);

        rest.InsertRange(0, list.rest);
        rest.Insert(list.rest.Count, oldFirst);
    }

    public void Append(T one)
    {
        if (one is null)
            throw new ArgumentNullException("one");

        if (first is null)
        {
            first = one;
            return;
        }

        if (rest is null)
            rest = new List<T>(1);

        rest.Add(one);
    }

    /// <summary>
    /// The other list's items are copied after the existing ones in order, so [a] with [x, y] gives
    /// [a, x, y].
    /// </summary>
    public void AppendList(NonEmptyList<T> list)
    {
        if (list is null)
            return;

        if (list.Count == 1)
        {
            Append(list[0]);
            return;
        }

        if (rest is null)
            rest = new List<T>(list.Count - 1);

        rest.Add(list.first);
        rest.AddRange(list.rest);
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public T this[int i]
    {
        get
        {
            if (i < 0)
                throw new ArgumentOutOfRangeException("index", i, "Index is 0-based and thus cannot be negative");

            if (i == 0)
                return first;

            if (i >= Count)
                throw new ArgumentOutOfRangeException("index", i, "Index exceeds the amount of all items " +
                    "within this collection");

            return rest[i - 1];
        }
        // Setting index Count appends, so the setter can grow the list by one. Anything past that
        // throws. The exceptions name "index" although the parameter is i.
        set
        {
            if (value is null)
                throw new ArgumentNullException("value");

            if (i < 0)
                throw new ArgumentOutOfRangeException("index", i, "Index is 0-based and thus cannot be negative");

            if (i == 0)
            {
                first = value;
                return;
            }

            if (i == Count)
            {
                Append(value);
                return;
            }

            if (i > Count)
                throw new ArgumentOutOfRangeException("index", i, "Index exceeds the amount of all items " +
                    "within this collection");

            rest[i - 1] = value;
        }
    }

    /// <summary>
    /// Unlike the setter, any index at or beyond Count appends instead of throwing. Indexes from 1
    /// to Count - 1 only occur when Count &gt; 1, so rest exists on that path.
    /// </summary>
    public void InsertAt(int index, T one)
    {
        if (one is null)
            throw new ArgumentNullException("one");

        if (index < 0)
            throw new ArgumentOutOfRangeException("index", index, "Index is 0-based and thus cannot be negative");

        if (index == 0)
        {
            Prepend(one);
            return;
        }

        if (index >= Count)
        {
            Append(one);
            return;
        }

        rest.Insert(index - 1, one);
    }

    public T RemoveAt(int index)
    {
        if (index < 0)
            throw new ArgumentOutOfRangeException("index", index, "Index is 0-based and thus cannot be negative");

        int count = Count;
        if (index >= count)
            throw new ArgumentOutOfRangeException("index", index, string.Format("Specified 0-based index '{0}' " +
                "exceeds the amount of all items ('{1}') within this collection", index, count));

        // This check keeps the list non-empty.
        if (count == 1)
            throw new InvalidOperationException("Cannot remove an item, because it is the last item in " +
                "this collection");

        // Removing position 0 promotes rest[0] to first, so [a, b, c] becomes [b, c].
        if (index == 0)
        {
            T removedFirst = first;

            first = rest[0];
            rest.RemoveAt(0);

            return removedFirst;
        }

        T removed = rest[index - 1];

        rest.RemoveAt(index - 1);

        return removed;
    }

    /// <summary>
    /// Keeps the first occurrence of each value and returns how many items were removed. Count is
    /// re-read on every pass, and j is not advanced after a removal. For [a, b, a, a], the i = 0
    /// pass removes both later a items and returns 2.
    /// </summary>
    public int RemoveDuplicates(IEqualityComparer<T> comparer)
    {
        if (Count == 1)
            return 0;

        if (comparer is null)
            comparer = EqualityComparer<T>.Default;

        int removedCount = 0;

        for (int i = 0; i < Count - 1; i++)
        {
            T current = this[i];

            for (int j = i + 1; j < Count; )
            {
                T other = this[j];

                if (comparer.Equals(current, other))
                {
                    RemoveAt(j);
                    removedCount++;
                    continue;
                }

                j++;
            }
        }

        return removedCount;
    }

    /// <summary>
    /// A null formatter falls back to ToString, and a null separator falls back to ", ". The
    /// separator goes before each rest item, so [a, b, c] is written as "a, b, c".
    /// </summary>
    public void WriteTo(ItemFormatter formatter, TextWriter output, string separator)
    {
        if (output is null)
            throw new ArgumentNullException("output");

        if (formatter is null)
            formatter = item => item.ToString();

        if (separator is null)
            separator = ", ";

        output.Write(formatter(First()));

        if (Count > 1)
        {
            for (int i = 0; i < rest.Count; i++)
            {
                T item = rest[i];

                output.Write(separator);
                output.Write(formatter(item));
            }
        }
    }

    /// <summary>
    /// Gets a builder from StringBuilderPool.xwu(), writes into it through a StringWriter with the
    /// default separator, and returns what the xwu overload taking that builder returns.
    /// </summary>
    public string Format(ItemFormatter formatter)
    {
        StringBuilder builder = StringBuilderPool.xwu();

        using (StringWriter writer = new StringWriter(builder))
            WriteTo(formatter, writer, null);

        return StringBuilderPool.xwu(builder);
    }

    /// <summary>
    /// Inserts first at rest[0] so all items are sorted together, then splits the smallest back out
    /// as first. The Count &lt; 2 guard also covers a null rest. List.Sort is not stable, so equal
    /// items may change order.
    /// </summary>
    public void Sort(IComparer<T> comparer)
    {
        if (Count < 2)
            return;

        if (comparer is null)
            comparer = Comparer<T>.Default;

        rest.Insert(0, first);
        rest.Sort(comparer);

        first = rest[0];
        rest.RemoveAt(0);
    }

    public IEnumerator<T> GetEnumerator()
    {
        return new Enumerator2(this);
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public delegate string ItemFormatter(T item);

    /// <summary>
    /// Each MoveNext reads through the indexer and re-checks Count, so it sees the list as it is at
    /// that moment. After the end, index is parked past Count and Current returns default.
    /// </summary>
    private sealed class Enumerator2 : IEnumerator<T>, System.Collections.IEnumerator
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NonEmptyList<T> list;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T current;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int index;

        internal Enumerator2(NonEmptyList<T> list)
        {
            this.list = list;
            index = 0;
            current = default(T);
        }

        public void Dispose() { }

        public bool MoveNext()
        {
            if (index < list.Count)
            {
                current = list[index];
                index++;

                return true;
            }

            index = list.Count + 1;
            current = default(T);

            return false;
        }

        public void Reset()
        {
            index = 0;
            current = default(T);
        }

        public T Current
        {
            get
            {
                return current;
            }
        }

        object System.Collections.IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }
    }
}

/// <summary>
/// Holds a fixed lookup from 0 to "No" and 1 to "Yes".
/// </summary>
internal sealed class YesNoLabels2 : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> labels = new Dictionary<int, string>
    {
        { 0, "No" },
        { 1, "Yes" }
    };
}
