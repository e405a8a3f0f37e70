/// <summary>
/// Three independent helpers. ForwardMapper maps character codes to indices through the font's
/// adde() table, giving 0 for codes the table lacks, and builds forward and reverse maps from two
/// caches. ReadOnlyList keeps its items in a List and enumerates them front to back or back to
/// front, according to a flag fixed at construction. MarkerAttribute4 is an empty attribute for
/// properties, fields, parameters and return values.
/// </summary>
internal sealed class ForwardMapper : ElementOptions
{
    public ForwardMapper(GlyphMapperBase h) : base(h)
    {
    }

    public override int GetMappedIndex(int charCode)
    {
        // A code the font's adde() table does not contain maps to 0 instead of being looked up.
        if (!base.cgtm().Font().adde().afnr(charCode))
        {
            return 0;
        }
        return base.cgtm().Font().adde()[charCode];
    }

    public override IndexedList2<int> BuildForwardMap()
    {
        // Keys are afnv(i) and values are the mapped index of afnu(i) for each CharGlyphCache
        // entry. Example: an entry with afnv 5 and afnu 65 sets slot 5 to the font's index for 65,
        // or to 0 when the font lacks 65.
        IndexedList2<int> val = new IndexedList2<int>(base.cgtm().CharGlyphCache().afoc());
        for (int i = 0; i < base.cgtm().CharGlyphCache().afoc(); i++)
        {
            int key = base.cgtm().CharGlyphCache().afnv(i);
            int k = base.cgtm().CharGlyphCache().afnu(i);
            int val2 = GetMappedIndex(k);
            val[key] = val2;
        }
        return val;
    }

    public override IndexedList2<int> BuildReverseMap()
    {
        // Keys here are mapped indices, so values that map to the same index overwrite each other
        // and the last one in cache order wins; several unmapped values all land on key 0.
        IndexedList2<int> val = new IndexedList2<int>(base.cgtm().GlyphCache().afoc());
        for (int i = 0; i < base.cgtm().GlyphCache().afoc(); i++)
        {
            int num = base.cgtm().GlyphCache().afnv(i);
            int key = GetMappedIndex(num);
            val[key] = num;
        }
        return val;
    }
}
internal class ReadOnlyList<T> : System.Collections.Generic.IEnumerable<T>, System.Collections.IEnumerable
{
    internal ReadOnlyList(T value)
        : this(false)
    {
        items.Add(value);
    }

    internal ReadOnlyList(bool isReversed)
    {
        this.isReversed = isReversed;
    }

    internal ReadOnlyList(System.Collections.Generic.IEnumerable<T> collection, bool isReversed)
        : this(isReversed)
    {
        items.AddRange(collection);
    }

    /// <summary>
    /// List.GetRange copies the slice into a new list first and throws for an index or count
    /// outside the source.
    /// </summary>
    internal ReadOnlyList(System.Collections.Generic.List<T> list, int index, int count, bool isReversed)
        : this(list.GetRange(index, count), isReversed)
    {
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Collections.Generic.List<T> items = new System.Collections.Generic.List<T>();

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly bool isReversed;

    global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// Each enumerator reads the live items list. Items added after GetEnumerator can still be
    /// reached going forward, because the end index is taken from Count on every step.
    /// </summary>
    public System.Collections.Generic.IEnumerator<T> GetEnumerator()
    {
        return new ReadOnlyList<T>.ReversibleEnumerator(items, isReversed);
    }

    internal bool IsReversed()
    {
        return isReversed;
    }

    internal int Count()
    {
        return items.Count;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never), System.Runtime.CompilerServices.IndexerName("Item")]
    internal T this[int index]
    {
        get
        {
            return items[index];
        }
    }

    internal void Add(T item)
    {
        items.Add(item);
    }

    private sealed class ReversibleEnumerator : System.Collections.Generic.IEnumerator<T>, System.IDisposable, System.Collections.IEnumerator
    {
        internal ReversibleEnumerator(System.Collections.Generic.List<T> list, bool isReversed)
        {
            this.list = list;
            reversed = isReversed;
        }

        /// <summary>
        /// Forward over three items gives positions 0, 1 and 2, then false at the end index;
        /// reversed gives 2, 1 and 0. An empty list returns false at once. After the final false
        /// the position stays on the last element.
        /// </summary>
        public bool MoveNext()
        {
            if (list.Count == 0)
            {
                return false;
            }
            if (position == -1)
            {
                position = GetStartIndex();
                return true;
            }
            if (position == GetEndIndex())
            {
                return false;
            }
            if (IsReversedOrder())
            {
                position -= 1;
            }
            else
            {
                position += 1;
            }
            return true;
        }

        public void Reset()
        {
            position = -1;
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly System.Collections.Generic.List<T> list;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly bool reversed;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int position = -1;

        public void Dispose()
        {
        }

        public T Current
        {
            get
            {
                // Throws only before the first MoveNext or after Reset; the message comes from
                // StringTable2.
                if (position == -1)
                {
                    throw new System.InvalidOperationException(StringTable2.Lookup(-2077218948));
                }
                return list[position];
            }
        }

        private int GetStartIndex()
        {
            if (!IsReversedOrder())
            {
                return 0;
            }
            return list.Count - 1;
        }

        private int GetEndIndex()
        {
            if (!IsReversedOrder())
            {
                return list.Count - 1;
            }
            return 0;
        }

        private bool IsReversedOrder()
        {
            return reversed;
        }

        object global::System.Collections.IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }
    }
}
[System.AttributeUsage(System.AttributeTargets.Property | System.AttributeTargets.Field | System.AttributeTargets.Parameter | System.AttributeTargets.ReturnValue, Inherited = false)]
internal sealed class MarkerAttribute4 : System.Attribute
{
    public MarkerAttribute4() { }
}
