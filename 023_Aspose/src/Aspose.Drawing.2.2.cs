using System;
using System.Collections.Generic;

internal sealed partial class ArraySource<T0> : IArrayView<T0>, IArrayWriter, System.ICloneable, System.Collections.Generic.IList<T0>, System.Collections.Generic.ICollection<T0>, System.Collections.Generic.IEnumerable<T0>, System.Collections.IEnumerable, System.Collections.IList, System.Collections.ICollection, System.IDisposable
{
    /// <summary>
    /// All element storage, sizing and copying go through this object; the list itself only
    /// validates arguments and forwards.
    /// </summary>
    private readonly BitSource2<T0> storage;
    private readonly CacheOptions options;
    private readonly object syncRoot;

    /// <summary>
    /// Initializes a new instance of the <see cref="ArraySource{T0}"/> class.
    /// </summary>
    public ArraySource(long d) : this(d, DefaultValues.d<T0>(), CacheOptions.d())
    {
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="ArraySource{T0}"/> class.
    /// </summary>
    public ArraySource(long d, T0 v) : this(d, v, CacheOptions.d())
    {
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="ArraySource{T0}"/> class.
    /// </summary>
    public ArraySource(long d, CacheOptions v) : this(d, DefaultValues.d<T0>(), v)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ArraySource{T0}"/> class.
    /// </summary>
    public ArraySource(long d, T0 v, CacheOptions c)
    {
        syncRoot = new object();
        // A null options argument falls back to CacheOptions.d(), so options is never null and can
        // be passed on to GetRange and Clone.
        options = c != null ? c : CacheOptions.d();
        storage = new BitSource2<T0>(d, options, v);
    }

    /// <summary>
    /// Determines whether an element is in the list.
    /// </summary>
    /// <param name="d">The object to locate. The value can be null for reference types.</param>
    /// <returns>true if the object is found; otherwise, false.</returns>
    public bool Contains(T0 d)
    {
        foreach (T0 br in this)
        {
            // object.Equals handles null on either side, so a null item matches null elements
            // instead of throwing.
            if (object.Equals(d, br))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Determines whether the list contains an element that matches the conditions defined by the specified predicate.
    /// </summary>
    /// <param name="d">The delegate that defines the conditions of the element to search for.</param>
    /// <returns>true if the list contains one or more elements that match the conditions defined by
    /// the specified predicate; false otherwise.</returns>
    public bool Exists(System.Predicate<T0> d)
    {
        if (d == null) throw new ArgumentNullException(ResourceStrings.GetString(-1405848812), ResourceStrings.GetString(-1405848805));
        foreach (T0 br in this)
        {
            if (d(br))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Determines whether every element in the list matches the conditions defined by the specified predicate.
    /// </summary>
    /// <param name="d">The delegate that defines the conditions to check against the elements.</param>
    /// <returns>true if every element matches the conditions defined by the specified predicate; otherwise, false.
    /// If the list has no elements, the return value is true.</returns>
    public bool TrueForAll(System.Predicate<T0> d)
    {
        if (d == null) throw new ArgumentNullException(ResourceStrings.GetString(-1405848780), ResourceStrings.GetString(-1405848805));
        foreach (T0 br in this)
        {
            if (!d(br))
                return false;
        }
        return true;
    }

    /// <summary>
    /// Searches for the first element that matches the conditions defined by the specified predicate.
    /// </summary>
    /// <param name="d">The delegate that defines the conditions of the element to search for.</param>
    /// <returns>The first element that matches the conditions, if found; otherwise, the default value.</returns>
    public T0 Find(System.Predicate<T0> d)
    {
        if (d == null) throw new ArgumentNullException(ResourceStrings.GetString(-1405848773), ResourceStrings.GetString(-1405848805));
        foreach (T0 br in this)
        {
            if (d(br))
                return br;
        }
        // When nothing matches, the default of T0 comes back, which cannot be told apart from a
        // matching element that equals the default.
        return DefaultValues.d<T0>();
    }

    public T0[] FindAll(System.Predicate<T0> d)
    {
        if (d == null) throw new ArgumentNullException(ResourceStrings.GetString(-1405848747), ResourceStrings.GetString(-1405848805));
        // Matches are gathered in list order, and no match gives an empty array rather than null.
        System.Collections.Generic.List<T0> objects = new System.Collections.Generic.List<T0>();
        foreach (T0 br in this)
        {
            if (d(br))
                objects.Add(br);
        }
        return objects.ToArray();
    }

    /// <summary>
    /// Searches for an element that matches the conditions defined by the specified predicate, and returns the
    /// zero-based index of the first occurrence within the entire list.
    /// </summary>
    /// <param name="d">The delegate that defines the conditions of the element to search for.</param>
    /// <returns>The zero-based index of the first occurrence of an element that matches the conditions defined by match,
    /// if found; otherwise, –1.</returns>
    public long FindIndex(System.Predicate<T0> d)
    {
        return this.FindIndexInRange(0, CountInt(), d);
    }

    /// <summary>
    /// Searches for an element that matches the conditions defined by the specified predicate, and returns the
    /// zero-based index of the first occurrence within the range of elements that
    /// extends from index to the last element.
    /// </summary>
    /// <param name="d">The index.</param>
    /// <param name="v">The delegate that defines the conditions of the element to search for.</param>
    /// <returns>The zero-based index of the first occurrence of an element that matches the conditions defined by match,
    /// if found; otherwise, –1.
    /// </returns>
    public long FindIndexFrom(long d, System.Predicate<T0> v)
    {
        // The count is everything from d to the end; for example, with 10 elements and d = 3,
        // seven elements are searched.
        return this.FindIndexInRange(d, CountInt() - d, v);
    }

    /// <summary>
    /// Searches for an element that matches the conditions defined by the specified predicate,
    /// and returns the zero-based index of the first occurrence within the range of elements
    /// that starts at the specified index.
    /// </summary>
    /// <param name="d">The start index.</param>
    /// <param name="v">The number of elements to search.</param>
    /// <param name="c">The delegate that defines the conditions of the element to search for.</param>
    /// <returns>the zero-based index of the first occurrence of an element that matches the conditions defined by match,
    /// if found; otherwise, –1.</returns>
    public long FindIndexInRange(long d, long v, System.Predicate<T0> c)
    {
        // Checks run in this order: start must be an existing index, count non-negative, range
        // inside the list, predicate non-null. An empty list therefore always fails the first
        // check.
        if (d < 0 || d >= CountInt())
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405848744), ResourceStrings.GetString(-1405848721));
        if (v < 0)
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405858643), ResourceStrings.GetString(-1405628533));
        if (d + v > CountInt())
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405858640), ResourceStrings.GetString(-1405858617));
        if (c == null)
            throw new ArgumentNullException(ResourceStrings.GetString(-1405858813), ResourceStrings.GetString(-1405848805));

        // A zero count returns before any cursor is built.
        if (v == 0)
            return -1L;

        var itr = new BlockCursor<T0>(storage, d, true);
        // MoveNext runs before the count test, and the post-decrement tests the old value, so at
        // most v elements are examined. The result is the cursor's own position, not a counter
        // kept here.
        while (itr.MoveNext() && v-- > 0)
            if (c(itr.Current))
                return itr.GetPosition();

        return -1L;
    }

    /// <summary>
    /// Searches for the last element that matches the conditions defined by the specified predicate,
    /// and returns the zero-based index of the last occurrence within the entire list.
    /// </summary>
    /// <param name="d">The delegate that defines the conditions of the element to search for.</param>
    /// <returns>If found, the zero-based index of the last occurrence of an element that matches the conditions defined
    /// by match; otherwise, –1.</returns>

    public long FindLastIndex(System.Predicate<T0> d)
    {
        return this.FindLastIndexInRange(0, CountInt(), d);
    }

    /// <summary>
    /// Searches for an element that matches the conditions defined by the specified predicate, and returns the
    /// zero-based index of the last occurrence within the range of elements that
    /// extends from index to the last element.
    /// </summary>
    /// <param name="d">The start index.</param>
    /// <param name="v">The delegate that defines the conditions of the element to search for.</param>
    /// <returns>The zero-based index of the last occurrence of an element that matches the conditions defined by match,
    /// if found; otherwise, –1.</returns>
    public long FindLastIndexFrom(long d, System.Predicate<T0> v)
    {
        return this.FindLastIndexInRange(d, CountInt() - d, v);
    }

    public long FindLastIndexInRange(long d, long v, System.Predicate<T0> c)
    {
        if (d < 0 || d >= CountInt())
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405858794), ResourceStrings.GetString(-1405848721));
        if (v < 0)
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405858787), ResourceStrings.GetString(-1405628533));
        if (d + v > CountInt())
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405858784), ResourceStrings.GetString(-1405858617));
        if (c == null)
            throw new ArgumentNullException(ResourceStrings.GetString(-1405858761), ResourceStrings.GetString(-1405848805));

        if (v == 0)
            return -1L;

        // Unlike the forward search, this cursor is built from the end of the range, d + v, rather
        // than its start.
        var itr = new CountingEnumerator<T0>(storage, d + v, true);
        while (itr.MoveNext() && v-- > 0)
            if (c(itr.Current))
                return itr.GetPosition();

        return -1L;
    }

    /// <summary>
    /// Searches for the specified object and returns the zero-based index of the first occurrence within the entire list.
    /// </summary>
    /// <param name="d">The object to locate. The value can be null for reference types.</param>
    /// <returns>The zero-based index of the first occurrence of item within the list, if found; otherwise, –1.</returns>
    public int IndexOf(T0 d)
    {
        // The long result is narrowed to int, matching the int index the non-generic IList
        // contract requires.
        return CountInt() == 0 ? -1 : (int)this.IndexOfInRange(d, 0, CountInt());
    }

    /// <summary>
    /// Searches for the specified object and returns the zero-based index of the first
    /// occurrence within the range of elements that extends from a
    /// specified index to the last element.
    /// </summary>
    /// <param name="d">The object to locate.</param>
    /// <param name="v">The start index.</param>
    /// <returns></returns>
    public long IndexOfFrom(T0 d, long v)
    {
        // Searches from v to the end; v must still be an existing index.
        return this.IndexOfInRange(d, v, CountInt() - v);
    }

    /// <summary>
    /// Searches for the specified object and returns the zero-based index of the first
    /// occurrence within the range of elements that starts at a specified index.
    /// </summary>
    /// <param name="d">The object to locate.</param>
    /// <param name="v">The start index.</param>
    /// <param name="c">The number of elements to search.</param>
    /// <returns></returns>
    public long IndexOfInRange(T0 d, long v, long c)
    {
        if (v < 0 || v >= CountInt())
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405858758), ResourceStrings.GetString(-1405848721));
        if (c < 0)
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405858751), ResourceStrings.GetString(-1405628533));
        if (v + c > CountInt())
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405858732), ResourceStrings.GetString(-1405858617));

        if (c == 0)
            return -1L;

        // Same pattern as the predicate search: at most c elements from v, compared with
        // object.Equals.
        var itr = new BlockCursor<T0>(storage, v, true);
        while (itr.MoveNext() && c-- > 0)
            if (object.Equals(itr.Current, d))
                return itr.GetPosition();

        return -1L;
    }

    /// <summary>
    /// Searches for the specified object and returns the zero-based index of the last occurrence within the entire list.
    /// </summary>
    /// <param name="d">The object to locate. The value can be null for reference types.</param>
    /// <returns>The zero-based index of the last occurrence of item within the entire list, if found; otherwise, –1.</returns>
    public long LastIndexOf(T0 d)
    {
        return this.LastIndexOfInRange(d, 0, CountInt());
    }

    /// <summary>
    /// Searches for the specified object and returns the zero-based index of the last occurrence
    /// within the range of elements that extends from a specified index
    /// to the last element.
    /// </summary>
    /// <param name="d">The object to locate. The value can be null for reference types.</param>
    /// <param name="v">The start index.</param>
    /// <returns></returns>
    public long LastIndexOfFrom(T0 d, long v)
    {
        return this.LastIndexOfInRange(d, v, CountInt() - v);
    }

    /// <summary>
    /// Searches for the specified object and returns the zero-based index of the last occurrence
    /// within the range of elements that starts at a specified index.
    /// </summary>
    /// <param name="d">The object to locate. The value can be null for reference types.</param>
    /// <param name="v">The start index.</param>
    /// <param name="c">The number of elements to search.</param>
    /// <returns></returns>
    public long LastIndexOfInRange(T0 d, long v, long c)
    {
        if (v < 0 || v >= CountInt())
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405858725), ResourceStrings.GetString(-1405848721));
        if (c < 0)
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405858706), ResourceStrings.GetString(-1405628533));
        if (v + c > CountInt())
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405858699), ResourceStrings.GetString(-1405858617));

        if (c == 0)
            return -1L;

        // As in FindLastIndexInRange, the cursor starts at the range end v + c.
        var itr = new CountingEnumerator<T0>(storage, v + c, true);
        while (itr.MoveNext() && c-- > 0)
            if (object.Equals(itr.Current, d))
                return itr.GetPosition();

        return -1L;
    }

    public void CopyToList(System.Collections.Generic.IList<T0> d)
    {
        this.CopyRangeTo(0, d, 0, CountInt());
    }

    public void CopyToListCount(System.Collections.Generic.IList<T0> d, int v)
    {
        this.CopyRangeTo(0, d, 0, v);
    }

    public void CopyToListRange(System.Collections.Generic.IList<T0> d, int v, int c)
    {
        // Source always starts at element 0; v is the destination index and c the count.
        this.CopyRangeTo(0, d, v, c);
    }

    /// <summary>
    /// d is the source start in this list, v the destination, c the destination start, t the count.
    /// For example, d = 2, c = 5, t = 3 copies elements 2..4 into v[5..7].
    /// </summary>
    public void CopyRangeTo(long d, System.Collections.Generic.IList<T0> v, long c, long t)
    {
        if (v == null)
            throw new ArgumentNullException(ResourceStrings.GetString(-1405858696), ResourceStrings.GetString(-1405858417));
        if (d < 0L)
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405858388), ResourceStrings.GetString(-1405858381));
        if (c < 0L)
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405858317), ResourceStrings.GetString(-1405858554));
        if (t < 0L)
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405858483), ResourceStrings.GetString(-1405848123));
        // Source bounds use the full long count. The destination bound is checked separately for
        // each destination kind below.
        if (d + t > CountLong())
            throw new ArgumentException(ResourceStrings.GetString(-1405624886), ResourceStrings.GetString(-1405858480));

        // Another ArraySource is copied storage to storage; this list's storage is passed first as
        // the source.
        if (v is ArraySource<T0>)
        {
            ArraySource<T0> span = (ArraySource<T0>)v;
            if (c + t > span.CountLong())
                throw new ArgumentException(ResourceStrings.GetString(-1405624886), ResourceStrings.GetString(-1405858127));

            BitSource2<T0>.d(storage, d, span.storage, c, t);
        }
        else if (v is T0[])
        {
            T0[] array = v as T0[];
            if (c + t > array.Length)
                throw new ArgumentException(ResourceStrings.GetString(-1405624886), ResourceStrings.GetString(-1405858127));

            // Arrays get a bulk copy through storage instead of per-element indexing.
            storage.v(d, array, c, t);
        }
        else
        {
            if (c + t > v.Count)
                throw new ArgumentException(ResourceStrings.GetString(-1405624886), ResourceStrings.GetString(-1405858127));
            // Any other IList is written one element at a time; its index is narrowed to int
            // because IList<T> indexes by int.
            int i = (int)c;
            while (t-- > 0L)
                v[i++] = this.GetItemAt(d++);
        }
    }

    /// <summary>
    /// Mirror of CopyRangeTo. d is the destination start in this list, v the source, c the source
    /// start, t the count.
    /// </summary>
    public void CopyRangeFrom(long d, System.Collections.Generic.IList<T0> v, long c, long t)
    {
        if (v == null)
            throw new ArgumentNullException(ResourceStrings.GetString(-1405858267), ResourceStrings.GetString(-1405858264));
        if (d < 0L)
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405858228), ResourceStrings.GetString(-1405858381));
        if (c < 0L)
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405858221), ResourceStrings.GetString(-1405858202));
        if (t < 0L)
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405857881), ResourceStrings.GetString(-1405848123));
        if (d + t > CountLong())
            throw new ArgumentException(ResourceStrings.GetString(-1405624886), ResourceStrings.GetString(-1405858480));
        if (v is ArraySource<T0>)
        {
            ArraySource<T0> span = v as ArraySource<T0>;
            if (c + t > span.CountLong())
                throw new ArgumentException(ResourceStrings.GetString(-1405624886), ResourceStrings.GetString(-1405857878));
            // The storage arguments are in the reverse order from CopyRangeTo, so the other list's
            // storage is the source here.
            BitSource2<T0>.d(span.storage, c, storage, d, t);
        }
        else if (v is T0[])
        {
            T0[] array = v as T0[];
            if (c + t > array.Length)
                throw new ArgumentException(ResourceStrings.GetString(-1405624886), ResourceStrings.GetString(-1405857878));

            storage.c(d, array, c, t);
        }
        else
        {
            if (c + t > v.Count)
                throw new ArgumentException(ResourceStrings.GetString(-1405624886), ResourceStrings.GetString(-1405857878));
            // The general path enumerates v instead of indexing it. The first c items are skipped
            // by counting down c, then items are written from d onward.
            foreach (T0 item in v)
            {
                if (t <= 0)
                    break;
                if (c > 0L)
                    c--;
                else
                {
                    this.SetItemAt(d++, item);
                    // The loop stops once t items have been written.
                    if (--t <= 0)
                        break;
                }
            }
        }
    }

    public void CopyFromTypedArray(long d, T0[] v, int c, int t)
    {
        WriteArray(d, v, c, t);
    }

    public void CopyToTypedArray(long d, T0[] v, int c, int t)
    {
        ReadArray(d, v, c, t);
    }

    public void WriteArray(long d, System.Array v, int c, int t)
    {
        // The System.Array is cast to IList<T0>; an array that cannot be viewed that way fails the
        // cast, and a null array reaches CopyRangeFrom's null check.
        this.CopyRangeFrom(d, (System.Collections.Generic.IList<T0>)v, c, t);
    }

    public void ReadArray(long d, System.Array v, int c, int t)
    {
        this.CopyRangeTo(d, (System.Collections.Generic.IList<T0>)v, c, t);
    }

    /// <summary>
    /// Copies a range of elements into a new list.
    /// </summary>
    /// <param name="d">The start index.</param>
    /// <param name="v">The number of elements to copy.</param>
    /// <returns></returns>
    public ArraySource<T0> GetRange(long d, long v)
    {
        if (d < 0L)
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405858040), ResourceStrings.GetString(-1405858017));
        if (v < 0L)
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405857953), ResourceStrings.GetString(-1405848123));
        if (d + v > CountInt())
            throw new ArgumentException(ResourceStrings.GetString(-1405624886), ResourceStrings.GetString(-1405857950));

        // The new list gets the same cache options and exactly v elements, so CopyRangeTo takes
        // the storage-to-storage path and the bounds check passes.
        ArraySource<T0> list = new ArraySource<T0>(v, options);
        this.CopyRangeTo(d, list, 0L, v);
        return list;
    }

    public object Clone()
    {
        // The copy has its own storage, sized to the current count, and reuses this list's
        // options.
        ArraySource<T0> copy = new ArraySource<T0>((long)CountInt(), options);
        this.CopyToList(copy);
        return copy;
    }

    public System.Collections.Generic.IEnumerable<BufferView<T0>> GetWindows(long d, long v, bool c)
    {
        if (d < 0L)
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405859645), ResourceStrings.GetString(-1405859626));
        if (v < 0L)
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405859830), ResourceStrings.GetString(-1405628533));
        if (d + v > CountLong())
            throw new ArgumentException(ResourceStrings.GetString(-1405742005), ResourceStrings.GetString(-1405859823));

        // After the range check, d, v and the flag c go to storage unchanged.
        return storage.t(d, v, c);
    }

    public int CountInt()
    {
        // Narrows the stored long count to int. CountLong returns the same value unnarrowed, and
        // the copy methods check bounds against that.
        return (int)storage.b();
    }

    public long CountLong()
    {
        return storage.b();
    }

    public long GetOffset()
    {
        return storage.ffg.c();
    }

    public void SetOffset(long d)
    {
        storage.ffg.n(d);
    }

    public bool IsFlagged()
    {
        return storage.ffg.m();
    }

    public void SetFlagged(bool d)
    {
        storage.ffg.O(d);
    }

    /// <summary>
    /// Gets the number of elements.
    /// </summary>
    /// <value>The number of elements.</value>
    public int Count
    {
        get
        {
            return this.CountInt();
        }
    }

    public object SyncRoot
    {
        get
        {
            return syncRoot;
        }
    }

    public bool IsSynchronized
    {
        get
        {
            return false;
        }
    }

    public bool IsReadOnly { get { return false; } }

    public bool IsFixedSize { get { return true; } }

    /// <summary>
    /// Adds an <see cref="Object"/> to the end of the list.
    /// </summary>
    /// <param name="d">The object to be added.</param>
    /// <returns>The index at which the <paramref name="d"/>
    /// has been added.</returns>
    public int Add(object d)
    {
        // The cast throws for a value that is not a T0. The returned index is the last position
        // after the add.
        Add((T0)d);
        return CountInt() - 1;
    }

    /// <summary>
    /// Copies all the elements of the list to the specified one-dimensional array.
    /// </summary>
    /// <param name="d">The one-dimensional array that is the destination
    /// of the elements copied from the list.</param>
    /// <param name="v">The index in the destination array at which copying begins.</param>
    public void CopyTo(T0[] d, int v)
    {
        if (d == null)
            throw new ArgumentNullException(ResourceStrings.GetString(-1405859723), ResourceStrings.GetString(-1405858417));
        // Copies every element, writing d[v] onward; the destination must have room for v + Count
        // elements.
        ReadArray(0L, d, v, CountInt());
    }

    /// <summary>
    /// Copies all the elements of the list to the specified
    /// one-dimensional Array starting at the specified destination Array index.
    /// </summary>
    /// <param name="d">The Array that is the destination of the elements copied
    /// from the list.</param>
    /// <param name="v">The index in the destination array at which copying begins.</param>
    public void CopyTo(System.Array d, int v)
    {
        // An array of another element type becomes null through `as`, so it is reported as a null
        // argument rather than a cast error.
        CopyTo(d as T0[], v);
    }

    /// <summary>
    /// Removes every occurrence, not just the first, and returns true if at least one was removed.
    /// </summary>
    public bool Remove(T0 d)
    {
        System.Collections.Generic.List<int> objects = new System.Collections.Generic.List<int>();
        int item = -1;
        do
        {
            // Stops before IndexOfFrom is called with a start equal to the count, which would
            // throw.
            if (item + 1 >= this.CountInt())
                break;
            item = (int)this.IndexOfFrom(d, item + 1);
            if (item >= 0)
                objects.Insert(0, item);
        }
        while (item >= 0);

        foreach (int item2 in objects)
            RemoveAt(item2);

        return objects.Count > 0;
    }

    public void Remove(object d)
    {
        // The object overloads cast to T0 and throw for values of another type; null cast to a
        // value-type T0 throws too.
        Remove((T0)d);
    }

    public void Insert(int d, object v)
    {
        Insert(d, (T0)v);
    }

    public bool Contains(object d)
    {
        return Contains((T0)d);
    }

    public int IndexOf(object d)
    {
        return IndexOf((T0)d);
    }

    /// <summary>
    /// Releases the underlying storage.
    /// </summary>
    public void Dispose()
    {
        storage.Dispose();
    }

    /// <summary>
    /// Returns an enumerator that iterates through a collection.
    /// </summary>
    ///
    /// <returns>
    /// An enumerator object that can be used to iterate through the collection.
    /// </returns>
    public System.Collections.Generic.IEnumerator<T0> GetEnumerator()
    {
        // Read and search paths build their cursor with true; FillRange builds one with false and
        // writes through it.
        return new BlockCursor<T0>(storage, true);
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    public void ForEach(System.Action<T0> d)
    {
        if (d == null)
            throw new ArgumentNullException(ResourceStrings.GetString(-1405859379), ResourceStrings.GetString(-1405859376));
        foreach (T0 bv in this)
        {
            d(bv);
        }
    }

    public T0 this[int d]
    {
        get
        {
            // The int index goes to storage as-is; range checking is left to storage.
            return storage.e(d);
        }
        set
        {
            storage.N(d, value);
        }
    }

    public T0 GetItemAt(long d)
    {
        return storage.e(d);
    }

    public void SetItemAt(long d, T0 v)
    {
        storage.N(d, v);
    }

    /// <summary>
    /// Removes all elements from the list.
    /// </summary>
    public void Clear()
    {
        storage.g();
    }

    public void Fill(T0 d)
    {
        this.FillRange(d, 0, CountInt());
    }

    public void FillRange(T0 d, int v, int c)
    {
        // Validation matches the search methods, so filling an empty list throws even for a zero
        // count.
        if (v < 0 || v >= CountInt())
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405859350), ResourceStrings.GetString(-1405848721));
        if (c < 0)
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405859343), ResourceStrings.GetString(-1405628533));
        if (v + c > CountInt())
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405859580), ResourceStrings.GetString(-1405858617));

        if (c == 0)
            return;

        // Writes c elements starting at v through a single cursor.
        BlockCursor<T0> itr = new BlockCursor<T0>(storage, v, false);
        while (itr.MoveNext() && c-- > 0)
            itr.Write(d);
    }


    /// <summary>
    /// Sets the number of elements of this instance.
    /// </summary>
    /// <param name="d">The new number of elements.</param>
    /// <exception cref="System.ArgumentOutOfRangeException">d</exception>
    public void Resize(long d)
    {
        // Resizing to the current size returns before touching storage. Any other non-negative
        // size goes to storage.O.
        if (d == CountLong())
            return;
        if (d < 0L)
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405859573), ResourceStrings.GetString(-1405859554));
        storage.O(d);
    }

    public void ReverseAll()
    {
        this.Reverse(0, CountInt());
    }
}
