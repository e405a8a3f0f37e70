/// <summary>
/// Lookup, copy and bulk-insert helpers for SortedStore and IIndexedCollection that work whether
/// the data sits in one segment or in a chain of segments. TryFind and CopyTo take a direct path
/// when yno() reports a single segment; otherwise they walk nodes with yoe, starting from ynq.
/// ToArray sizes its result from ynm and fills it through CopyTo. InsertSorted copies items into
/// spans handed out by abht and commits each chunk with abhr.
/// </summary>
internal static class ListStoreExtensions
{
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static System.Nullable<NodeRef2> TryFind<T>(this in SortedStore<T> store, T value) where T : System.IEquatable<T>
    {
        if (store.yno())
        {
            Filter<T> filter = store.ynp();
            // A result of -1 from bizt means the value is not in this segment.
            int num = FontResolver.bizt(filter.cubc(), value);
            if (num != -1)
            {
                return new System.Nullable<NodeRef2>(store.yoc(num));
            }

            // Single segment with no match returns null without walking any chain.
            return default;
        }

        return TryFindInSegments(in store, value);
    }

    private static System.Nullable<NodeRef2> TryFindInSegments<T>(in SortedStore<T> store, T value) where T : System.IEquatable<T>
    {
        // prev starts equal to next and takes next's value after each miss; yod receives it
        // together with the index inside the matching segment.
        NodeRef2 next = store.ynq();
        NodeRef2 prev = next;
        Filter<T> t;
        while (store.yoe(ref next, out t, true))
        {
            int num = FontResolver.bizt(t.cubc(), value);
            if (num != -1)
            {
                return new System.Nullable<NodeRef2>(store.yod(num, prev));
            }

            // A null successor ends the search at the last segment.
            NodeRef2 following = next.dode();
            if (following == null)
            {
                return default;
            }

            prev = next;
        }

        return default;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void CopyTo<T>(this in SortedStore<T> store, SpanView<T> destination)
    {
        // Throws through bvqi before any copying when the element count from ynm exceeds the
        // destination length.
        if (store.ynm() > destination.Length())
        {
            ThrowHelper2.bvqi(ArgumentName.destination);
        }

        if (store.yno())
        {
            store.ynp().cubc().CopyTo(destination);
        }
        else
        {
            CopySegmentsTo(in store, destination);
        }
    }

    private static void CopySegmentsTo<T>(in SortedStore<T> store, SpanView<T> destination)
    {
        NodeRef2 next = store.ynq();
        while (store.yoe(ref next, out Filter<T> item, true))
        {
            ItemList<T> segment = item.cubc();
            segment.CopyTo(destination);
            NodeRef2 following = next.dode();
            if (following == null)
            {
                return;
            }

            // Moves the destination past the segment just written so segments land back to back;
            // lengths 3 and 2 fill slots 0–2 and then 3–4.
            destination = destination.Slice(segment.GetLength());
        }
    }

    public static T[] ToArray<T>(this in SortedStore<T> store)
    {
        // Sized from ynm, so an empty store yields an empty array.
        T[] array = new T[store.ynm()];
        CopyTo(in store, array);
        return array;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void InsertSorted<T>(this IIndexedCollection<T> collection, ItemList<T> items)
    {
        // Requests a span with argument 0; when every item fits, the items are copied once and
        // committed in one abhr call.
        SpanView<T> span = collection.abht(0);
        if (items.GetLength() <= span.Length())
        {
            items.CopyTo(span);
            collection.abhr(items.GetLength());
        }
        else
        {
            InsertSegments(collection, in items, span);
        }
    }

    private static void InsertSegments<T>(IIndexedCollection<T> collection, in ItemList<T> items, SpanView<T> span)
    {
        ItemList<T> ret = items;
        while (true)
        {
            // Copies as much as the current span holds. For example, 10 items into a 4-slot span
            // commit 4, leaving 6, so the next abht call receives 6.
            int num = System.Math.Min(span.Length(), ret.GetLength());
            ret.Slice(0, num).CopyTo(span);
            collection.abhr(num);
            ret = ret.Slice(num);
            if (ret.GetLength() <= 0)
            {
                break;
            }

            span = collection.abht(ret.GetLength());
        }
    }
}
