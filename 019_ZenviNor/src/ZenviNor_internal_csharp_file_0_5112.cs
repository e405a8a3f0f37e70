/*
 * Tracks drawables handed to an abstract canvas, giving each a fixed index in first-seen order,
 * and turns recorded state stamps into a slot layout for subclasses. GetOrAddIndex stamps a new
 * entry's rank with GetStateIndex and calls OnEntryAdded, and UpdatePriority later stamps its
 * priority the same way. ApplyOrder merges entries taken by rank against a copy sorted by
 * priority. It assigns slots through the nested FreeList, reports released entries through
 * OnItemMoved, and then hands the index-to-slot array to ApplyIndices. The other members are
 * abstract drawing primitives, plus helpers that forward rectangles and float coordinates to them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenviNor;

internal abstract class CanvasRendererBase
{
    private int cursorX;

    private int cursorY;

    /// <summary>
    /// Incremented once per newly added drawable in GetOrAddIndex; adding a drawable that is
    /// already known leaves it unchanged.
    /// </summary>
    private int count;

    /// <summary>
    /// Kept in insertion order, so an entry's position equals its Index; ComputeOrder relies on
    /// this when it reads entries by position.
    /// </summary>
    private List<IndexEntry> entries = new List<IndexEntry>();

    /// <summary>
    /// Maps a drawable back to its entry position so that GetOrAddIndex returns the same index when
    /// the same drawable is seen again.
    /// </summary>
    private Dictionary<ShallowCopyable, int> indexByItem = new Dictionary<ShallowCopyable, int>();

    public abstract void MoveToPoint(int p0, int p1);

    public abstract void SetExtent(int p0, int p1);

    public abstract void BeginFill(int p0, int p1);

    public abstract void SetFillExtent(int p0, int p1);

    public abstract void MoveTo(int p0, int p1);

    public abstract void LineTo(int p0, int p1);

    public abstract void DrawRoundedRectangle(Rectangle p0, float p1, float p2);

    public abstract void DrawArc(Rectangle p0, float p1, float p2);

    public abstract void DrawRectangle(Rectangle p0);

    public abstract void FillRectangle(Rectangle p0, float p1, float p2);

    public abstract void DrawPolygon(Point[] p0, Rectangle p1);

    public abstract void FillPolygon(Point[] p0, Rectangle p1);

    public abstract void DrawPolygons(Point[][] p0, Rectangle p1);

    public abstract void DrawCurve(Point[] p0);

    public abstract void FillCurve(Point[] p0);

    public abstract void BeginPath();

    public abstract void EndPath();

    public abstract void ClipToRectangle(Rectangle p0);

    public abstract void DrawText(string[] p0, Point[] p1);

    public abstract void DrawString(string p0, Point p1, float p2);

    public abstract void DrawImage(StreamBundle p0, Rectangle p1, Rectangle p2);

    public abstract bool TryDrawImageData(byte[] p0, Rectangle p1);

    public abstract void DrawShape(ShapeBuilder p0);

    public abstract void Save();

    public abstract void Restore();

    public abstract void SetFontSize(int p0);

    public abstract void SetLineWidth(int p0);

    public abstract void DrawItem(AffineMatrix7 p0);

    public abstract void DrawItemWithStyle(AffineMatrix7 p0, InsertMode p1);

    public abstract void SetOpacity(int p0);

    public abstract void SetStrokeStyle(int p0);

    public abstract void SetFillStyle(int p0);

    public abstract void SetTextAlign(int p0);

    public abstract void ApplyTransform(GraphicGroup p0);

    public abstract void BeginGroup();

    public abstract void EndGroup();

    public abstract int GetStateIndex();

    public abstract void OnEntryAdded(object p0, int p1);

    protected CanvasRendererBase()
    {
        count = 0;
    }

    protected abstract void ApplyIndices(int[] p0);

    protected abstract void OnItemMoved(int p0, int p1);

    public int CursorX()
    {
        return cursorX;
    }

    public int CursorY()
    {
        return cursorY;
    }

    public int Count()
    {
        return count;
    }

    /// <summary>
    /// Sends the rectangle as two calls, origin first and then size, so subclasses never receive
    /// the Rectangle itself here.
    /// </summary>
    public void OutlineRectangle(Rectangle rect)
    {
        MoveToPoint(rect.X, rect.Y);
        SetExtent(rect.Width, rect.Height);
    }

    public void FillRectangle(Rectangle rect)
    {
        BeginFill(rect.X, rect.Y);
        SetFillExtent(rect.Width, rect.Height);
    }

    public void MoveTo(float x, float y)
    {
        // The int casts truncate toward zero, so (2.7f, -2.7f) becomes (2, -2).
        MoveTo((int)x, (int)y);
    }

    public void LineTo(float x, float y)
    {
        LineTo((int)x, (int)y);
    }

    public virtual void Reset()
    {
        // With fresh collections the next GetOrAddIndex starts again at index 0, and indices
        // handed out earlier no longer resolve.
        entries = new List<IndexEntry>();
        indexByItem = new Dictionary<ShallowCopyable, int>();
        cursorX = 0;
        cursorY = 0;
    }

    public virtual void ApplyOrder()
    {
        // OnItemMoved callbacks fire inside ComputeOrder, so subclasses see every move before
        // ApplyIndices receives the finished slot array.
        int[] array = ComputeOrder();
        ApplyIndices(array);
    }

    public int GetOrAddIndex(ShallowCopyable drawable)
    {
        if (indexByItem.TryGetValue(drawable, out var value))
        {
            return value;
        }

        // The new index is the current entry count, so the third distinct drawable gets 2; rank
        // records the state index at first sight.
        int index = entries.Count;
        IndexEntry item = new IndexEntry(drawable, index);
        item.SetRank(GetStateIndex());
        entries.Add(item);
        indexByItem[drawable] = index;
        // OnEntryAdded runs after both collections hold the entry, so a subclass can already
        // resolve the index through GetKey.
        OnEntryAdded(drawable, index);
        count++;
        return index;
    }

    public void UpdatePriority(ShallowCopyable drawable)
    {
        // The dictionary indexer throws KeyNotFoundException for a drawable that was never passed
        // to GetOrAddIndex.
        int index = indexByItem[drawable];
        GetEntry(index).SetPriority(GetStateIndex());
    }

    public void UpdatePriority(int idx)
    {
        // Overwrites any earlier priority, so only the latest state index takes part in
        // ComputeOrder.
        GetEntry(idx).SetPriority(GetStateIndex());
    }

    protected void SetCursor(int x, int y)
    {
        cursorX = x;
        cursorY = y;
    }

    protected void SetCursor(Point pt)
    {
        cursorX = pt.X;
        cursorY = pt.Y;
    }

    protected ShallowCopyable GetKey(int idx)
    {
        return entries[idx].Key();
    }

    private IndexEntry GetEntry(int idx)
    {
        return entries[idx];
    }

    /// <summary>
    /// Example: A (rank 0, priority 2) and B (rank 1, priority -1) give the sorted copy B, A. B is
    /// met first, is not placed yet, and is skipped. A and B then take slots 1 and 2. The last loop
    /// releases A with OnItemMoved(2, 0), and the result is [1, 2, 0].
    /// </summary>
    private int[] ComputeOrder()
    {
        // Maps each entry's Index to its slot; the one extra element past the last index is never
        // written here.
        int[] array = new int[entries.Count + 1];
        int num = 0;
        int num2 = 0;
        int num3 = 0;
        // Sorted ascending by priority. List.Sort is unstable, so equal priorities may come out in
        // any order. Entries never given a priority keep -1 and sort first.
        List<IndexEntry> list = new List<IndexEntry>(entries);
        list.Sort(new PriorityComparer());
        IndexEntry[] array2 = new IndexEntry[entries.Count + 1];
        // Keyed by each entry's Guid; holds the slots that entry was given, oldest first, so
        // releases take them in that order.
        Dictionary<Guid, List<int>> dictionary = new Dictionary<Guid, List<int>>();
        FreeList freeList = new FreeList();
        // Merge step: the next entry in insertion order is placed when its rank is below the next
        // sorted priority. Otherwise the sorted entry is released if it was placed already, or
        // skipped if it was not.
        while (num < entries.Count && num2 < list.Count)
        {
            IndexEntry entry = GetEntry(num);
            IndexEntry entry2 = list[num2];
            if (entry.Rank() < entry2.Priority())
            {
                num++;
                // With before true, the search starts at slot 1, and Release then records that
                // same slot as taken.
                int num4 = freeList.Allocate(before: true);
                array2[num4] = entry;
                array[entry.Index()] = num4;
                freeList.Release(before: true);
                List<int> value = null;
                if (dictionary.TryGetValue(entry.Id(), out value))
                {
                    value.Add(num4);
                    continue;
                }

                value = new List<int>();
                value.Add(num4);
                dictionary.Add(entry.Id(), value);
                continue;
            }

            if (dictionary.TryGetValue(entry2.Id(), out var value2))
            {
                int num5 = value2[0];
                value2.RemoveAt(0);
                if (value2.Count == 0)
                {
                    dictionary.Remove(entry2.Id());
                }

                // num3 counts the releases so far, so successive moves report priority+0,
                // priority+1 and so on.
                OnItemMoved(entry2.Priority() + num3++, entry2.Index());
                array2[num5] = null;
                freeList.Free(num5);
            }

            num2++;
        }

        // Entries still waiting once the sorted copy is used up are placed with before false, so
        // the search starts at slot 0.
        while (num < entries.Count)
        {
            IndexEntry entry3 = GetEntry(num);
            int num6 = freeList.Allocate(before: false);
            array2[num6] = entry3;
            array[entry3.Index()] = num6;
            freeList.Release(before: false);
            List<int> value3 = null;
            if (dictionary.TryGetValue(entry3.Id(), out value3))
            {
                value3.Add(num6);
            }
            else
            {
                value3 = new List<int>();
                value3.Add(num6);
                dictionary.Add(entry3.Id(), value3);
            }

            num++;
        }

        // Releases the sorted entries still pending; any that were never placed produce no
        // OnItemMoved call.
        while (num2 < entries.Count)
        {
            IndexEntry entry4 = list[num2];
            if (dictionary.TryGetValue(entry4.Id(), out var value4))
            {
                int num7 = value4[0];
                value4.RemoveAt(0);
                if (value4.Count == 0)
                {
                    dictionary.Remove(entry4.Id());
                }

                OnItemMoved(entry4.Priority() + num3++, entry4.Index());
                array2[num7] = null;
                freeList.Free(num7);
            }

            num2++;
        }

        return array;
    }

    /// <summary>
    /// Orders by ascending priority and reports equal priorities as 0.
    /// </summary>
    private sealed class PriorityComparer : IComparer<IndexEntry>
    {
        public int Compare(IndexEntry a, IndexEntry b)
        {
            if (a.Priority() < b.Priority())
            {
                return -1;
            }

            return (a.Priority() == b.Priority()) ? 0 : 1;
        }
    }

    /// <summary>
    /// Holds sorted inclusive runs of slots currently taken. Allocate inspects only the first run,
    /// so it returns either the start candidate or the slot right after that run.
    /// </summary>
    private sealed class FreeList
    {
        private List<FreeRange> ranges = new List<FreeRange>();

        /// <summary>
        /// Example: with runs [1..3] and before true, candidate 1 is not below Low 1, so 4 is
        /// returned; with runs [2..3], 1 is returned.
        /// </summary>
        public int Allocate(bool before)
        {
            int num = (before ? 1 : 0);
            if (ranges.Count == 0)
            {
                return num;
            }

            FreeRange range = ranges[0];
            if (range.Low() > num)
            {
                return num;
            }

            return range.High() + 1;
        }

        public void Release(bool before)
        {
            // Recomputes the slot that Allocate just returned, so Release must follow that
            // Allocate with the same flag before the runs change.
            int freeIndex = Allocate(before);
            if (ranges.Count == 0)
            {
                ranges.Add(new FreeRange(freeIndex, freeIndex));
                return;
            }

            FreeRange range = ranges[0];
            if (freeIndex < range.Low())
            {
                // A slot directly below the first run widens it, so slot 0 with run [1..3] gives
                // [0..3]; a farther slot becomes its own run in front.
                if (freeIndex == range.Low() - 1)
                {
                    range.SetLow(range.Low() - 1);
                }
                else
                {
                    ranges.Insert(0, new FreeRange(freeIndex, freeIndex));
                }

                return;
            }

            // Grows the first run by one. If it now ends right below the next run's Low, the two
            // runs are joined into one.
            int num2 = range.High();
            range.SetHigh(num2 + 1);
            if (ranges.Count <= 1)
            {
                return;
            }

            int num3 = ranges[1].Low();
            if (num3 == range.High() + 1)
            {
                range.SetHigh(ranges[1].High());
                ranges.RemoveAt(1);
            }
        }

        public void Free(int idx)
        {
            RangeComparer comparer = new RangeComparer();
            // RangeComparer matches the run that contains idx, which is then trimmed at the
            // matching end or split around idx.
            int num = ranges.BinarySearch(new FreeRange(idx, idx), comparer);
            FreeRange range = ranges[num];
            if (idx == range.Low())
            {
                FreeRange range2 = range;
                int num2 = range2.Low();
                range2.SetLow(num2 + 1);
            }
            else if (idx == range.High())
            {
                FreeRange range3 = range;
                int num2 = range3.High();
                range3.SetHigh(num2 - 1);
            }
            else
            {
                // Split example: removing 5 from [3..7] inserts [3..4] before the run and leaves
                // the run itself as [6..7].
                ranges.Insert(num, new FreeRange(range.Low(), idx - 1));
                range.SetLow(idx + 1);
            }
        }
    }

    /// <summary>
    /// Returns 0 when a and b overlap, so a single-point probe finds the run that contains
    /// it.
    /// </summary>
    private sealed class RangeComparer : IComparer<FreeRange>
    {
        public int Compare(FreeRange a, FreeRange b)
        {
            if (a.Low() > b.High() || a.High() < b.Low())
            {
                return (a.Low() < b.Low()) ? (-1) : 1;
            }

            return 0;
        }
    }

    /// <summary>
    /// Per-drawable record. Index is its position in entries, Rank is the state index when it was
    /// added, and Priority is the state index from the latest UpdatePriority. Both stamps start at
    /// -1.
    /// </summary>
    private sealed class IndexEntry
    {
        private Guid id;

        private ShallowCopyable key;

        private int index;

        private int rank;

        private int priority;

        private bool marked;

        public IndexEntry(ShallowCopyable drawable, int i)
        {
            SetKey(drawable);
            SetIndex(i);
            SetRank(-1);
            SetPriority(-1);
            SetMarked(flg: false);
            // A fresh Guid per entry keys the slot lists in ComputeOrder, so every entry keeps its
            // own slots.
            id = Guid.NewGuid();
        }

        public ShallowCopyable Key()
        {
            return key;
        }

        public void SetKey(ShallowCopyable val)
        {
            key = val;
        }

        public int Index()
        {
            return index;
        }

        public void SetIndex(int val)
        {
            index = val;
        }

        public int Rank()
        {
            return rank;
        }

        public void SetRank(int val)
        {
            rank = val;
        }

        public int Priority()
        {
            return priority;
        }

        public void SetPriority(int val)
        {
            priority = val;
        }

        public bool IsMarked()
        {
            return marked;
        }

        public void SetMarked(bool flg)
        {
            marked = flg;
        }

        public Guid Id()
        {
            return id;
        }
    }

    /// <summary>
    /// Bounds are inclusive, so a run [2..4] covers slots 2, 3 and 4.
    /// </summary>
    private sealed class FreeRange
    {
        private int low;

        private int high;

        public FreeRange(int startFreeIndex, int endFreeIndex)
        {
            SetLow(startFreeIndex);
            SetHigh(endFreeIndex);
        }

        public int Low()
        {
            return low;
        }

        public void SetLow(int val)
        {
            low = val;
        }

        public int High()
        {
            return high;
        }

        public void SetHigh(int val)
        {
            high = val;
        }
    }
}

[StringValue]
internal sealed class DataDecoder : IBlobDecoder
{
    [SpecialName]
    public int GetVersion()
    {
        return 1025;
    }

    /// <summary>
    /// Wraps the given bytes in a PaddedByteStream, while GetVersion reports a fixed value.
    /// </summary>
    public BinaryRecord Decode(byte[] bytes)
    {
        return new PaddedByteStream(bytes);
    }
}

/// <summary>
/// Reports the CompressedText chunk type and answers every read with a new FontNameRecord2, using
/// neither the stream nor the filter argument.
/// </summary>
internal sealed class TextChunkFactory : PngChunkReader
{
    [SpecialName]
    public override PngChunkType ReadChunkType()
    {
        return PngChunkType.CompressedText;
    }

    protected override Chunk ReadChunkData(BigEndianStream bmp, int filter)
    {
        return new FontNameRecord2();
    }
}
