/*
 * Two separate pieces live here. The first is a serializer that, for two writer kinds, writes a
 * tagged header, then a collection's elements one by one, then two zero bytes, and defers to the
 * base class for any other writer. The second is a per-chart store of ArrayFormula points kept in
 * ascending order of their aool key. Its lookups first try the list position equal to the key,
 * which hits when keys run densely from zero, and otherwise fall back to a recursive range search.
 * The inserting form of that search places a new point where the search ends, so the order holds.
 * Point counts come from the chart, and TrimExtraPoints uses that count to cut stored points by
 * position.
 */
using System;
using System.Collections;

internal sealed class CollectionSerializer : AsnContextTag {

        internal override void Serialize(TaggedWriter stream) {

            // Only these two writer kinds get this layout; every other writer falls through to the
            // base serialization.
            if (stream is Asn1ObjectWriter || stream is UndefinedMarker) {

                stream.WriteTaggedInt(160, bdap);
                stream.WriteByte(128);
                // When bdat() is true no content is written, but the header before it and the two
                // zero bytes after it still are.
                if (!bdat()) {

                    // With bdaq set, bdar is written as a single entity; otherwise it must be one
                    // of the collection types below, and its members are written individually.
                    if (!bdaq) {
                        IEnumerable collection;
                        // A BlobValue is iterated as a ChunkedByteArray, reused if it already is
                        // one and otherwise built from bjvb(). ElementSet and AttributeSet2 are
                        // iterated directly. Any other type throws what StreamUtil.aylc builds
                        // from its type name, after the header bytes have already been written.
                        if (bdar is BlobValue) {
                            if (bdar is ChunkedByteArray)
                                collection = (ChunkedByteArray)bdar;
                            else
                                collection = new ChunkedByteArray(((BlobValue)bdar).bjvb());
                        }
                        else if (bdar is ElementSet)
                            collection = (ElementSet)bdar;
                        else if (bdar is AttributeSet2)
                            collection = (AttributeSet2)bdar;
                        else
                            throw StreamUtil.aylc(StreamUtil.GetTypeName(bdar));

                        // The foreach casts each element to SerializableBase, so a collection
                        // yielding anything else fails with InvalidCastException partway through
                        // writing.
                        foreach (SerializableBase i in collection) {
                            stream.WriteEntity(i);
                        }
                    }
                    else {
                        stream.WriteEntity(bdar);
                    }
                }

                // These two zero bytes end the output on every path through this branch, including
                // the one that writes no content.
                stream.WriteByte(0);
                stream.WriteByte(0);

            }
            else {
                base.Serialize(stream);
            }
        }
    }


/// <summary>
/// Points are held in ascending aool order with one point per key. InsertOrUpdate and GetOrInsert
/// keep that order, and the range searches in GetOrInsert and TryFindPoint depend on it.
/// </summary>
internal sealed class PointCollection {
#pragma warning disable 169
         /// <summary>
         /// Holds only ArrayFormula instances and is reachable internally, so code that adds to it
         /// directly must keep the ascending, unique key order.
         /// </summary>
         internal System.Collections.ArrayList items;
#pragma warning restore 169
        [Tracked]
        private ElementSpec chart;

        internal PointCollection(ElementSpec chart) {
            this.chart = chart;
            items = new System.Collections.ArrayList();
        }

        [ItemName("ChartPoint")]
    public System.Collections.IEnumerator GetPoints() {
            return items.GetEnumerator();
        }

        public void ClearPoints() {
            items.Clear();
        }

        /// <summary>
        /// Matches by key, not position, and removes only the first match; a key that is not
        /// present leaves the list unchanged.
        /// </summary>
        public void RemoveByKey(int index) {
            for (int i = 0; i< items.Count; i++)
                if (((ArrayFormula)items[i]).aool == index) {
                    items.RemoveAt(i);
                    return;
                }

        }


        /// <summary>
        /// The result comes from the chart, not from the stored points. It is zero when avvi() is
        /// null, otherwise the size of the list bhyh returns, minus each entry whose bgpo() is
        /// false when bwpr() holds. One is added when avwa() is set and the chart kind is PieOfPie
        /// or BarOfPie. Example: 5 entries, 2 failing bgpo() with bwpr() true, on a BarOfPie chart
        /// with avwa() set gives 5 - 2 + 1 = 4.
        /// </summary>
        public int CountPoints() {
            int count = 0;

                   if (chart.avvi() != null) {
                         bool has = false;
                         System.Collections.ArrayList aseries = chart.avvi().bhyh(true, chart.avuy().abqy().bwpg(), ref has, false);

                            count += aseries.Count;

                              if (chart.avuy().abqy().bwpr()) {
                                for (int i = 0; i < aseries.Count; i++)
                                 if (!((CellResult2)aseries[i]).bgpo())
                                    count--;
                             }

                             if (chart.avwa() != null) {
                                 if ((chart.avvy() == BuildOptions.PieOfPie) || (chart.avvy() == BuildOptions.BarOfPie))  {
                                     count ++;
                                 }
                             }
                    }
            return count;
        }



    /// <summary>
    /// Reading this indexer can add a point. A missing key is inserted in sorted position, and only
    /// for such a new point, when chart.avxv() is non-null, its aopx() receives chart.avxu().
    /// Existing points are returned untouched.
    /// </summary>
    [System.Runtime.CompilerServices.IndexerName("ItemRaw")]
    public ArrayFormula this[int index] {
            get {
                bool isnew;

                ArrayFormula point = GetOrInsert(index, out isnew);
                if (isnew) {
                    if (chart.avxv() != null) {
                        point.aopx().awst(chart.avxu(), null);
                    }

                }
                return point;
            }
        }

    /// <summary>
    /// Linear insert that keeps keys sorted and unique. The point goes before the first larger key,
    /// replaces a point with an equal key, or is appended when every key is smaller. Example: keys
    /// [2,5]; inserting 4 gives [2,4,5], and inserting 5 replaces the old 5.
    /// </summary>
    internal void InsertOrUpdate(ArrayFormula point) {
            for (int i = 0; i < items.Count; i ++) {
                ArrayFormula type = (ArrayFormula) items[i];
                if (type.aool > point.aool) {
                    items.Insert(i, point);
                    return;
                } else if (type.aool == point.aool) {
                    items[i] = point;
                    return;
                }

            }
            items.Add(point);
        }


    /// <summary>
    /// Same lookup-or-insert as the indexer, but without the extra step the indexer applies to a
    /// newly built point.
    /// </summary>
    internal ArrayFormula GetOrCreatePoint(int index)
    {
        return GetOrInsert(index, out var _);
    }

    /// <summary>
    /// An empty list gets the new point directly, since the range search would otherwise read
    /// items[0] with end = -1. The fast path checks position key, which holds the point whenever
    /// keys 0..key are all present; on a miss, the whole list is searched. builtNew starts true and
    /// is cleared only when an existing point is returned.
    /// </summary>
    private ArrayFormula GetOrInsert(int key, out bool builtNew)
    {

            builtNew = true;

                if (items.Count == 0)
                {
                    ArrayFormula point = new ArrayFormula(chart, key);
                    items.Add(point);
                    return point;
                }
                else if (items.Count > key)
                {
                    ArrayFormula p = (ArrayFormula)items[key];
                    if (key == p.aool)
                    {
                        builtNew = false;
                        return p;
                    }
                }

                return GetOrInsert(key, 0, items.Count - 1, out builtNew);
    }

    /// <summary>
    /// Searches items[begin..end] for key and, if nothing matches, inserts a new point where it
    /// belongs. Ranges of one or two elements are compared directly. Larger ranges test both ends,
    /// then the middle, and recurse on the part strictly between the middle and an end, since those
    /// endpoints are already known not to match. Example: keys [1,3,5,7,9], key 6: mid index 2
    /// holds 5, so the search recurses on index 3 alone, where 7 &gt; 6 puts the new point at index
    /// 3.
    /// </summary>
    private ArrayFormula GetOrInsert(int key, int begin, int end, out bool builtNew)
    {
            builtNew = true;

            ArrayFormula p2, p1;
            switch (end - begin)
            {
                case 0:

                    p1 = (ArrayFormula)items[begin];
                    // A single element decides alone: a larger key goes right after it, a smaller
                    // key right before it. Callers narrow the range so that either position falls
                    // between neighbours already ruled out.
                    if (key > p1.aool)
                    {
                        p2 = new ArrayFormula(chart, key);
                        if (end == items.Count - 1)
                        {
                            items.Add(p2);
                        }
                        else
                        {
                            items.Insert(end + 1, p2);
                        }
                        return p2;
                    }
                    else if (key == p1.aool)
                    {
                        builtNew = false;
                        return p1;
                    }
                    else
                    {
                        ArrayFormula p = new ArrayFormula(chart, key);
                        items.Insert(begin, p);
                        return p;
                    }

                case 1:

                    ArrayFormula begP = (ArrayFormula)items[begin];

                    p1 = (ArrayFormula)items[end];
                    if (key > p1.aool)
                    {
                        ArrayFormula newP = new ArrayFormula(chart, key);
                        if (end == items.Count - 1)
                        {
                            items.Add(newP);
                        }
                        else
                        {
                            items.Insert(end + 1, newP);
                        }
                        return newP;
                    }
                    else if (key == p1.aool)
                    {
                        builtNew = false;
                        return p1;
                    }
                    else
                    {
                        // A key strictly between the two elements goes at index end, just before
                        // the larger one.
                        if (key > begP.aool && key < p1.aool)
                        {
                            ArrayFormula p = new ArrayFormula(chart, key);
                            items.Insert(end, p);
                            return p;
                        }
                        else if (key == begP.aool)
                        {
                            builtNew = false;
                            return begP;
                        }
                        else
                        {
                            ArrayFormula p = new ArrayFormula(chart, key);
                            items.Insert(begin, p);
                            return p;
                        }
                    }
                default:

                    ArrayFormula begC = (ArrayFormula)items[begin];

                    p2 = (ArrayFormula)items[end];
                    if (key > p2.aool)
                    {
                        ArrayFormula newP = new ArrayFormula(chart, key);
                        if (end == items.Count - 1)
                        {
                            items.Add(newP);
                        }
                        else
                        {
                            items.Insert(end + 1, newP);
                        }
                        return newP;
                    }
                    else
                    {
                        if (key == p2.aool)
                        {
                            builtNew = false;
                            return p2;
                        }
                        else if (key > begC.aool && key < p2.aool)
                        {
                            int mid = (end + begin) / 2;
                            ArrayFormula p = (ArrayFormula)items[mid];
                            if (key > p.aool)
                            {
                                // When mid and end are adjacent, key lies strictly between them,
                                // so the point is inserted at end without recursing.
                                if (end - mid == 1)
                                {
                                    ArrayFormula newObj = new ArrayFormula(chart, key);
                                    items.Insert(end, newObj);
                                    return newObj;
                                }
                                else
                                {
                                    return GetOrInsert(key, mid + 1, end - 1, out builtNew);
                                }
                            }
                            else if (key == p.aool)
                            {
                                builtNew = false;
                                return p;
                            }
                            else
                            {
                                // When begin and mid are adjacent, key lies strictly between them
                                // and is inserted at index mid.
                                if (mid - begin == 1)
                                {
                                    ArrayFormula newP = new ArrayFormula(chart, key);
                                    items.Insert(mid, newP);
                                    return newP;
                                }
                                else
                                {
                                    return GetOrInsert(key, begin + 1, mid - 1, out builtNew);
                                }
                            }
                        }
                        else if (key == begC.aool)
                        {
                            builtNew = false;
                            return begC;
                        }
                        else
                        {
                            // Here key is below items[begin], so the new point goes in front of
                            // it.
                            ArrayFormula p = new ArrayFormula(chart, key);
                            items.Insert(begin, p);
                            return p;
                        }
                    }
            }
    }

    /// <summary>
    /// Number of points actually stored, which can differ from the chart-derived CountPoints().
    /// </summary>
    internal int StoredCount()
    {
        return items.Count;
    }

    /// <summary>
    /// Linear scan by key that does not depend on the sort order; it returns null when the key is
    /// absent.
    /// </summary>
    internal ArrayFormula FindPoint(int index)
    {
        for (int i = 0; i < items.Count; i ++)
        {
            ArrayFormula p = (ArrayFormula)items[i];
            if (p.aool == index)
            {
                return p;
            }
        }

        return null;
    }

    /// <summary>
    /// Read-only twin of GetOrInsert: it has the same empty check and fast path, but a miss returns
    /// null and nothing is added.
    /// </summary>
    internal ArrayFormula TryFindPoint(int key)
    {
        if (items.Count == 0)
        {
            return null;
        }

        if (this.items.Count > key)
        {
            ArrayFormula p = (ArrayFormula)this.items[key];
            if (key == p.aool)
            {
                return p;
            }
        }
        return TryFindPoint(key, 0, items.Count - 1);
    }

    /// <summary>
    /// Mirrors the inserting search and returns null wherever that one would insert. Example: keys
    /// [1,3,5,7,9], key 4: mid index 2 holds 5, and 4 &lt; 5, so the search recurses on index 1
    /// alone, finds 3 and returns null.
    /// </summary>
    private ArrayFormula TryFindPoint(int key, int begin, int end)
    {
        int mid;
        ArrayFormula p2, p1;
        switch (end - begin)
        {
            case 0:

                ArrayFormula begO = (ArrayFormula)items[begin];
                if (key == begO.aool)
                {
                    return begO;
                }
                else
                {
                    return null;
                }

            case 1:

                ArrayFormula begP = (ArrayFormula)items[begin];

                p1 = (ArrayFormula)items[end];
                if (key == begP.aool)
                {
                    return begP;
                }
                else if (key == p1.aool)
                {
                    return p1;
                }
                else
                {
                    return null;
                }

            default:

                ArrayFormula begC = (ArrayFormula)items[begin];

                p2 = (ArrayFormula)items[end];
                if (key > p2.aool)
                {
                    return null;
                }
                else if (key == p2.aool)
                {
                    return p2;
                }
                else if (key > begC.aool && key < p2.aool)
                {
                    mid = (end + begin) / 2;
                    ArrayFormula p = (ArrayFormula)items[mid];
                    if (key > p.aool)
                    {
                        if (end - mid == 1)
                        {
                            return null;
                        }
                        else
                        {
                            return TryFindPoint(key, mid + 1, end - 1);
                        }
                    }
                    else if (key == p.aool)
                    {
                        return p;
                    }
                    else
                    {
                        if (mid - begin == 1)
                        {
                            return null;
                        }
                        else
                        {
                            return TryFindPoint(key, begin + 1, mid - 1);
                        }
                    }
                }
                else if (key == begC.aool)
                {
                    return begC;
                }
                else
                {
                    return null;
                }

        }
    }

    /// <summary>
    /// Positional access, not by key; an index outside 0..StoredCount()-1 makes ArrayList throw.
    /// </summary>
    internal ArrayFormula GetPointAt(int index)
    {
        return (ArrayFormula)items[index];
    }

    /// <summary>
    /// Cuts the stored list down to the chart-derived count by position, so, given the sort order,
    /// the highest keys are dropped. Example: CountPoints() = 3 with keys [0,1,4,6,8] stored leaves
    /// [0,1,4].
    /// </summary>
    internal void TrimExtraPoints()
    {
        int count = CountPoints() ;
        if (count < items.Count)
        {
            items.RemoveRange(count, items.Count - count);
        }
    }

    /// <summary>
    /// Each source point becomes a new point with the same key bound to this chart, and aopc then
    /// copies its contents under styleFlag. Points are appended without a search, so ascending
    /// order holds only if this collection starts empty or all its keys are below the source's.
    /// </summary>
    internal void CopyPointsFrom(PointCollection data, CopyContext styleFlag)
    {
        for (int i = 0; i < data.StoredCount(); i++)
        {
            ArrayFormula p = data.GetPointAt(i);
            ArrayFormula newP = new ArrayFormula(chart, p.aool);
            items.Add(newP);
            newP.aopc(p, styleFlag);
        }
    }
}
