/*
 * Keeps an index of row buffers from the row collection's source, so rows can be found by key,
 * edited, and walked over a key range. The constructor works in one of two ways. In ascending mode
 * it loads every buffer, optionally skipping empty ones. Otherwise it loads only until it meets a
 * buffer holding a non-zero cell handle, and LoadRecord inserts the rest the first time they are
 * looked up. FindRecord puts a cache of the three most recently used rows in front of LoadRecord.
 * GetValue saves each row's cell cursor position in cellPositions, so rows rebuilt by GetRecord
 * resume there. The range enumerators turn a key range into a half-open index range over keys, and
 * fall back to a source cursor when keys lacks some of its entries.
 */
using System;

internal sealed class GlyphRangeSet : IKeyedSource, FormulaEngine
{

    /// <summary>
    /// Set once by the constructor's scan. It stays -1 when the scan finds no buffer with a
    /// non-zero handle, or when the source has fewer than two entries.
    /// </summary>
    private readonly int endValue;

    private readonly int startValue;

    [Tracked]
    private Worksheet2 worksheet;

    [Tracked]
    private RowCollection2 rows;

    [Tracked]
    private IMatrixSource source;

    /// <summary>
    /// Hint passed to BinarySearchHelper by LoadRecord. After a miss it holds the insertion point,
    /// pulled back below count once the set is fully loaded.
    /// </summary>
    private int lastIndex;

    /// <summary>
    /// Search hint into the source, updated by LoadRecord. After a miss it keeps the source's
    /// insertion point for the next lookup.
    /// </summary>
    private int sourceIndex;

    /// <summary>
    /// Each slot holds a buffer's sync root as int[]; its second-to-last element is the key read by
    /// KeyAt, and its last element is read by GetEntryValue. Only the first count slots are filled.
    /// count == keys.Length means LoadRecord never consults the source again.
    /// </summary>
    private int[][] keys;

    /// <summary>
    /// Kept parallel to keys, since InsertEntry shifts both arrays together; -1 means no cell
    /// cursor position has been saved.
    /// </summary>
    private int[] cellPositions;

    private int count;

    /// <summary>
    /// The three cache slots used by FindRecord; cacheState records which slots are filled and in
    /// what order they were last used.
    /// </summary>
    private Row firstCached = null;

    private Row secondCached = null;

    private Row thirdCached = null;

    /// <summary>
    /// 0 means the cache is empty and 1 means only the first slot is filled. With two slots, 2
    /// means the first was used more recently than the second, and 3 the reverse. States 4 to 9
    /// mean all three are filled, most recent first, in the orders 1-2-3, 1-3-2, 2-1-3, 2-3-1,
    /// 3-1-2 and 3-2-1.
    /// </summary>
    private int cacheState = 0;

    public int KeyAt(int index)
    {
        return keys[index][keys[index].Length - 2];
    }

    public IProgressTracker GetEnumerator()
    {
        return new IndexEnumerator(this);
    }

    public bool IsReadOnly
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Returns only the keys of filled slots, in stored order; slots past count are ignored.
    /// </summary>
    public int[] ToArray()
    {
        int[] result = new int[count];

        for (int i = 0; i < result.Length; i++)
        {
            int[] key = keys[i];
            result[i] = key[key.Length - 2];
        }

        return result;
    }

    public int GetEntryValue(int index)
    {
        return keys[index][keys[index].Length - 1];
    }

    public bool IsFixedSize
    {
        get
        {
            return true;
        }
    }

    public Worksheet2 Source
    {
        get { return this.worksheet; }
    }

    public int StartValue
    {
        get { return this.startValue; }
    }

    public int EndValue
    {
        get { return this.endValue; }
    }

    internal GlyphRangeSet(Worksheet2 worksheet, RowCollection2 rows, ChangeFlags flags)
    {
        this.worksheet = worksheet;

        this.rows = rows;

        this.source = rows.Source;

        // Sized to the source's full count so that InsertEntry can grow count without
        // reallocating.
        this.keys = new int[this.source.Count()][];

        this.count = 0;

        int start = -1, end = -1, index;

        ValueBuffer buffer = null;

        // With zero or one source entry nothing is loaded here; such a set is filled lazily by
        // LoadRecord, and start and end stay -1.
        if (this.keys.Length > 1)
        {
            // Ascending mode loads every buffer in cursor order, drops empty ones when SkipEmpty
            // is set, and then trims keys.
            if ((flags & ChangeFlags.Ascending) != 0)
            {
                bool skipEmpty = (flags & ChangeFlags.SkipEmpty) != 0;

                Cursor cursor = this.source.FindRangeBounded(-1, -1, false);

                while ((index = cursor.Next()) >= 0)
                {
                    buffer = this.source.GetBuffer(index);

                    if (skipEmpty && buffer.Count() <= 0)
                    {
                        continue;
                    }

                    this.keys[this.count++] = (int[])buffer.GetSyncRoot();
                }

                // After trimming, count equals keys.Length, which LoadRecord reads as fully
                // loaded.
                if (this.count < this.keys.Length)
                {
                    int[][] trimmed = new int[this.count][];

                    System.Array.Copy(this.keys, 0, trimmed, 0, this.count);

                    this.keys = trimmed;
                }

                // buffer still holds the last buffer the cursor returned, which may be an empty
                // one that was skipped. If it has content, its key becomes start, and also end
                // when one of its cells has a non-zero handle.
                if (this.count > 0)
                {
                    int position = this.count - 1;

                    if (buffer.Count() > 0)
                    {
                        // position now points at the entry before the last one, the next candidate
                        // for the backward scan.
                        position--;

                        start = buffer.Capacity();

                        Cursor cells = buffer.GetFullRange();

                        while ((index = cells.Next()) >= 0)
                        {
                            if ((int)buffer.GetHandle(index) == 0)
                            {
                                continue;
                            }

                            end = buffer.Capacity();
                            break;
                        }
                    }

                    // Scans backward for the first buffer with a non-zero handle. start takes the
                    // key of the first buffer examined here, and end takes the key of the one
                    // found. Example: four entries, the last is non-empty, and neither the last
                    // nor the third has a non-zero handle. Then start becomes the third entry's
                    // key and end the second entry's key.
                    if (end < 0 && position > -1)
                    {
                        buffer = this.source.GetBuffer(this.keys[position]);

                        start = buffer.Capacity();

                        while (true)
                        {
                            Cursor cells = buffer.GetFullRange();

                            while ((index = cells.Next()) >= 0)
                            {
                                if ((int)buffer.GetHandle(index) == 0)
                                {
                                    continue;
                                }

                                end = buffer.Capacity();
                                break;
                            }

                            if (end > -1)
                            {
                                break;
                            }

                            position--;

                            // Stops with end still -1 when no buffer has a non-zero handle.
                            if (position < 0)
                            {
                                break;
                            }

                            buffer = this.source.GetBuffer(this.keys[position]);
                        }

                    }
                }
            }
            else
            {
                // Flips the cursor's direction flag and loads only until a buffer with a non-zero
                // handle stops the loop. start is the key of the first non-empty buffer met, and
                // end is the key of the buffer that stopped the loop. Entries beyond it are left
                // for LoadRecord.
                Cursor cursor = source.FindRangeBounded(-1, -1, true);

                while ((index = cursor.Next()) >= 0)
                {
                    buffer = this.source.GetBuffer(index);

                    this.keys[this.count++] = (int[])buffer.GetSyncRoot();

                    if (buffer.Count() > 0)
                    {
                        if (start < 0)
                        {
                            start = buffer.Capacity();
                        }

                        Cursor cells = buffer.GetFullRange();

                        while ((index = cells.Next()) >= 0)
                        {
                            if ((int)buffer.GetHandle(index) == 0)
                            {
                                continue;
                            }

                            end = buffer.Capacity();
                            break;
                        }

                        if (end > -1)
                        {
                            break;
                        }
                    }
                }

                // Reverses the loaded slots in place, so their order is the opposite of the
                // cursor's. With count 5, slots 0 and 4 swap, slots 1 and 3 swap, and slot 2
                // stays.
                for (int i = (this.count >> 1) - 1; i > -1; i--)
                {
                    int[] swap = this.keys[i];

                    this.keys[i] = this.keys[this.count - 1 - i];

                    this.keys[this.count - 1 - i] = swap;
                }
            }
        }

        this.startValue = start;

        this.endValue = end;

        // All cell positions start at -1, meaning nothing has been saved yet.
        this.cellPositions = new int[this.keys.Length];

        for (int i = 0; i < this.cellPositions.Length; i++)
        {
            this.cellPositions[i] = -1;
        }

    }

    public int Count
    {
        get
        {
            return count;
        }
    }

    internal ValueBuffer GetNode(int index)
    {
        return this.source.GetBuffer(this.keys[index]);
    }

    /// <summary>
    /// Builds a new Row on every call and restores the cell position that GetValue saved, or -1.
    /// </summary>
    internal Row GetRecord(int index)
    {
        Row row = new Row(this.worksheet, this.rows, GetNode(index), false);

        row.Cells.SetPosition(this.cellPositions[index]);

        return row;
    }

    internal Row CreateRecord(ValueBuffer buffer)
    {
        Row row = new Row(this.worksheet, this.rows, buffer, false);

        return row;
    }

    /// <summary>
    /// The caller must ensure that count &lt; keys.Length and that index is the insertion point.
    /// Example: with count 3 and index 1, slots 1 and 2 of both arrays move to 2 and 3, and the new
    /// key fills slot 1.
    /// </summary>
    internal ValueBuffer InsertEntry(int sourcePosition, int index)
    {
        ValueBuffer buffer = this.source.GetBuffer(sourcePosition);

        if (index < this.count)
        {
            Array.Copy(this.keys, index, this.keys, index + 1, this.count - index);

            Array.Copy(this.cellPositions, index, this.cellPositions, index + 1, this.count - index);
        }

        this.keys[index] = (int[])buffer.GetSyncRoot();

        this.cellPositions[index] = -1;

        this.count++;

        return buffer;
    }

    public ValueBuffer GetNodeByKey(int key)
    {
        Row row = FindRecord(key);

        return row == null ? null : row.Data;
    }

    /// <summary>
    /// Cached rows are checked most recent first, and a hit moves to the front of the order. A miss
    /// loads through LoadRecord into the free slot or into the least recently used one. A null load
    /// leaves the cache as it was. Example: in state 4 (order 1-2-3), a hit on the second slot
    /// gives state 6 (2-1-3); a miss replaces the third slot and gives state 8 (3-1-2).
    /// </summary>
    public Row FindRecord(int key)
    {
        Row loaded;

        switch (this.cacheState)
        {
            default:
                break;
            case 1:
                // A cached row matches when its buffer's Capacity() equals key; the constructor
                // also takes Capacity() as the key.
                if (this.firstCached.Data.Capacity() == key)
                {
                    return this.firstCached;
                }

                if ((loaded = this.LoadRecord(key)) != null)
                {
                    this.cacheState = 3;

                    this.secondCached = loaded;
                }

                return loaded;
            case 2:
                if (this.firstCached.Data.Capacity() == key)
                {
                    return this.firstCached;
                }
                if (this.secondCached.Data.Capacity() == key)
                {
                    this.cacheState = 3;
                    return this.secondCached;
                }

                if ((loaded = this.LoadRecord(key)) != null)
                {
                    this.cacheState = 8;

                    this.thirdCached = loaded;
                }

                return loaded;
            case 3:
                if (this.secondCached.Data.Capacity() == key)
                {
                    return this.secondCached;
                }
                if (this.firstCached.Data.Capacity() == key)
                {
                    this.cacheState = 2;
                    return this.firstCached;
                }

                if ((loaded = this.LoadRecord(key)) != null)
                {
                    this.cacheState = 9;

                    this.thirdCached = loaded;
                }

                return loaded;
            case 4:
                if (this.firstCached.Data.Capacity() == key)
                {
                    return this.firstCached;
                }
                if (this.secondCached.Data.Capacity() == key)
                {
                    this.cacheState = 6;
                    return this.secondCached;
                }

                if (this.thirdCached.Data.Capacity() == key)
                {
                    this.cacheState = 8;
                    return this.thirdCached;
                }

                if ((loaded = this.LoadRecord(key)) != null)
                {
                    this.cacheState = 8;

                    this.thirdCached = loaded;
                }

                return loaded;
            case 5:
                if (this.firstCached.Data.Capacity() == key)
                {
                    return this.firstCached;
                }

                if (this.thirdCached.Data.Capacity() == key)
                {
                    this.cacheState = 8;
                    return this.thirdCached;
                }

                if (this.secondCached.Data.Capacity() == key)
                {
                    this.cacheState = 6;
                    return this.secondCached;
                }

                if ((loaded = this.LoadRecord(key)) != null)
                {
                    this.cacheState = 6;

                    this.secondCached = loaded;
                }

                return loaded;
            case 6:
                if (this.secondCached.Data.Capacity() == key)
                {
                    return this.secondCached;
                }
                if (this.firstCached.Data.Capacity() == key)
                {
                    this.cacheState = 4;
                    return this.firstCached;
                }

                if (this.thirdCached.Data.Capacity() == key)
                {
                    this.cacheState = 9;
                    return this.thirdCached;
                }

                if ((loaded = this.LoadRecord(key)) != null)
                {
                    this.cacheState = 9;

                    this.thirdCached = loaded;
                }

                return loaded;
            case 7:
                if (this.secondCached.Data.Capacity() == key)
                {
                    return this.secondCached;
                }
                if (this.thirdCached.Data.Capacity() == key)
                {
                    this.cacheState = 9;
                    return this.thirdCached;
                }
                if (this.firstCached.Data.Capacity() == key)
                {
                    this.cacheState = 4;
                    return this.firstCached;
                }

                if ((loaded = this.LoadRecord(key)) != null)
                {
                    this.cacheState = 4;

                    this.firstCached = loaded;
                }

                return loaded;
            case 8:
                if (this.thirdCached.Data.Capacity() == key)
                {
                    return this.thirdCached;
                }
                if (this.firstCached.Data.Capacity() == key)
                {
                    this.cacheState = 5;
                    return this.firstCached;
                }
                if (this.secondCached.Data.Capacity() == key)
                {
                    this.cacheState = 7;
                    return this.secondCached;
                }

                if ((loaded = this.LoadRecord(key)) != null)
                {
                    this.cacheState = 7;

                    this.secondCached = loaded;
                }

                return loaded;
            case 9:
                if (this.thirdCached.Data.Capacity() == key)
                {
                    return this.thirdCached;
                }
                if (this.secondCached.Data.Capacity() == key)
                {
                    this.cacheState = 7;
                    return this.secondCached;
                }
                if (this.firstCached.Data.Capacity() == key)
                {
                    this.cacheState = 5;
                    return this.firstCached;
                }

                if ((loaded = this.LoadRecord(key)) != null)
                {
                    this.cacheState = 5;

                    this.firstCached = loaded;
                }

                return loaded;
        }

        // State 0, or any unlisted state: the loaded row goes into the first slot.
        loaded = this.LoadRecord(key);

        if (loaded != null)
        {
            this.cacheState = 1;

            this.firstCached = loaded;
        }

        return loaded;
    }

    private Row LoadRecord(int key)
    {
        // Searches the loaded keys, starting from the previous index as a hint.
        this.lastIndex = BinarySearchHelper.BinarySearchIndexedRange(this, key, this.lastIndex);

        if (this.lastIndex > -1)
        {
            return GetRecord(this.lastIndex);
        }

        // Turns a miss into the insertion point. Example: with keys 10, 20, 30, a search for 25
        // returns -3, which becomes 2.
        this.lastIndex = -this.lastIndex - 1;

        // When the set is fully loaded, the key does not exist. An insertion point equal to count
        // is pulled back by one so the hint stays inside the filled slots.
        if (this.count == this.keys.Length)
        {
            if (this.lastIndex == this.count)
            {
                this.lastIndex--;
            }

            return null;
        }

        // When the set is only partly loaded, the key is looked up in the source; if found, its
        // buffer is inserted at the insertion point computed above.
        this.sourceIndex = this.source.SearchRange(key, this.sourceIndex);

        if (this.sourceIndex < 0)
        {
            // The key is absent from the source too; the source's insertion point is kept as the
            // next hint.
            this.sourceIndex = -this.sourceIndex - 1;

            return null;
        }

        // The new row gets no saved cell position, because InsertEntry has just set its slot to
        // -1.
        return new Row(this.worksheet, this.rows, InsertEntry(this.sourceIndex, this.lastIndex), false);
    }

    public CellEditor GetValue(int key, int column)
    {
        Row row = FindRecord(key);

        if (row == null)
        {
            return null;
        }

        CellEditor editor = row.Cells.GetEditor(column, true, false);

        // The row's index is looked up by key, so the cursor position is saved for the row
        // FindRecord just found or loaded.
        int index = BinarySearchHelper.BinarySearchIndexedRange(this, key, this.lastIndex);

        if (index > -1)
        {
            cellPositions[index] = row.Cells.GetPosition();
        }

        return editor;
    }

    /// <summary>
    /// An editor already open on the column takes precedence: it is repositioned and its Cell is
    /// returned. Otherwise the column's index in the row selects what row.Data.Extract reads. A
    /// missing key or missing column gives null.
    /// </summary>
    public CellValue2 LookupEntry(int key, CellValue2 value, int option)
    {
        Row row = this.FindRecord(key);
        if (row == null)
        {
            return null;
        }

        CellEditor editor;

        if ((editor = row.Cells.FindEditor((int)value.Column)) != null)
        {
            editor.Reposition();
            return editor.Cell;
        }

        int num;

        if ((num = row.Cells.IndexOf(value.Column)) < 0)
        {
            return null;
        }

        return row.Data.Extract(num, value, option);
    }

    /// <summary>
    /// Negative start and end together mean the whole set.
    /// </summary>
    public CellItem CreateRangeIterator(int start, int end, bool forward)
    {
        if (forward)
        {
            return new ForwardRangeEnumerator(this, start, end);
        }

        return new BackwardRangeEnumerator(this, start, end);
    }


    /// <summary>
    /// Resolves a key range into the half-open index range [lowIndex, highIndex) over owner.keys,
    /// and sets length to the number of entries in the range. When the loaded keys hold fewer of
    /// those entries than the source, enumerator is a source cursor and indexOnly is false.
    /// </summary>
    private abstract class RangeEnumeratorBase : CellItem
    {
        protected GlyphRangeSet owner;

        protected Cursor enumerator;

        protected readonly int rangeStart;

        protected readonly int rangeEnd;

        protected readonly int length;

        protected int lowIndex;

        protected int highIndex;

        protected int currentBase;

        protected int position;

        /// <summary>
        /// The value from the source cursor, or -1 when no cursor is used.
        /// </summary>
        protected int currentValue;

        protected ValueBuffer currentNode;

        protected Row currentRecord;

        /// <summary>
        /// Snapshot of owner.count at construction; later inserts do not change it.
        /// </summary>
        private int ownerCount;

        private bool indexOnly;

        protected abstract void Advance();

        internal RangeEnumeratorBase(GlyphRangeSet owner, int start, int end, bool forward)
        {
            this.owner = owner;

            currentBase = -1;

            ownerCount = owner.count;

            // For the whole set, length is the source's full count (keys was sized to it), even
            // when fewer entries are loaded.
            if (start < 0 && end < 0)
            {
                this.length = owner.keys.Length;

                this.lowIndex = 0;

                this.highIndex = ownerCount;

                // The set is partly loaded, so a source cursor is needed. One bound is the IndexOf
                // of the cursor's first value; the other is the IndexOf of FindBound at the
                // opposite end.
                if (ownerCount < length)
                {
                    this.indexOnly = false;

                    this.enumerator = owner.source.FindRangeBounded(-1, -1, forward);

                    this.currentValue = enumerator.Next();

                    if (forward)
                    {
                        this.rangeEnd = owner.source.IndexOf(currentValue);

                        this.rangeStart = owner.source.IndexOf(owner.source.FindBound(-1, false));
                    }
                    else
                    {
                        this.rangeStart = owner.source.IndexOf(currentValue);

                        this.rangeEnd = owner.source.IndexOf(owner.source.FindBound(-1, true));
                    }
                }
                else
                {
                    // The set is fully loaded, so indexes suffice; rangeStart and rangeEnd keep
                    // the negative arguments.
                    this.indexOnly = true;

                    this.currentValue = -1;

                    this.rangeStart = start;

                    this.rangeEnd = end;
                }

                return;
            }

            this.currentValue = -1;

            // num counts the source's values in the range: -1 means the source was not consulted,
            // and 0 means the range is empty.
            int num = -1, first = start, last = end;

            // The set is partly loaded, so the source cursor is walked once to count the range's
            // values and note the positions of its first and last values.
            if (ownerCount < owner.keys.Length)
            {
                this.enumerator = owner.source.ResolveRange(start, end, forward);

                if (this.enumerator != null)
                {
                    this.currentValue = this.enumerator.Next();

                    if (this.currentValue < 0)
                    {
                        num = 0;
                    }
                    else
                    {
                        if (forward)
                        {
                            last = owner.source.IndexOf(currentValue);
                        }
                        else
                        {
                            first = owner.source.IndexOf(currentValue);
                        }

                        // Counts every value; currentValue ends as the last one, which gives the
                        // other end of the range.
                        for (num = 1; ; num++)
                        {
                            int next = this.enumerator.Next();

                            if (next < 0)
                            {
                                break;
                            }

                            this.currentValue = next;
                        }

                        if (forward)
                        {
                            first = owner.source.IndexOf(currentValue);
                        }
                        else
                        {
                            last = owner.source.IndexOf(currentValue);
                        }
                    }
                }
                else
                {
                    num = 0;
                }
            }
            else
            {
                this.indexOnly = true;
            }

            // The source has nothing in the range, so the index range is empty and length is 0.
            if (num == 0)
            {
                this.length = 0;

                this.rangeStart = start;

                this.rangeEnd = end;

                this.lowIndex = -1;

                this.highIndex = -1;

                this.indexOnly = true;

                return;
            }

            this.highIndex = -1;

            // A negative start means index 0; otherwise lowIndex is the insertion point when start
            // is not loaded. When end == start the range is that single key: one index wide on a
            // hit, empty on a miss.
            if (start < 0)
            {
                this.lowIndex = 0;
            }
            else
            {
                this.lowIndex = BinarySearchHelper.BinarySearchIndexedRange(owner, start, -1);

                if (this.lowIndex < 0)
                {
                    this.lowIndex = -this.lowIndex - 1;

                    if (end == start)
                    {
                        this.highIndex = this.lowIndex;
                    }
                }
                else
                {
                    if (end == start)
                    {
                        this.highIndex = this.lowIndex + 1;
                    }
                }
            }

            if (end < 0)
            {
                this.highIndex = this.ownerCount;
            }

            // The end is exclusive: a hit moves one past it, and a miss uses its insertion point.
            // Example: with keys 10, 20, 30, start 15 and end 30 give lowIndex 1 and highIndex 3,
            // covering 20 and 30.
            if (this.highIndex < 0)
            {
                this.highIndex = BinarySearchHelper.BinarySearchIndexedRange(owner, end, -1);

                if (this.highIndex < 0)
                {
                    this.highIndex = -this.highIndex - 1;
                }
                else
                {
                    this.highIndex++;
                }
            }

            // Fully loaded: length is the index span, and the bounds become the keys at its two
            // ends. An empty span keeps the given start and end.
            if (num < 0)
            {
                int span = this.highIndex - this.lowIndex;

                if (span <= 1)
                {
                    if (span == 1)
                    {
                        first = owner.KeyAt(this.lowIndex);

                        last = first;
                    }
                }
                else
                {
                    first = owner.KeyAt(this.lowIndex);

                    last = owner.KeyAt(this.highIndex - 1);
                }

                this.length = span;
            }
            else
            {
                // length comes from the source's count. If the index range holds fewer loaded
                // entries than that, the cursor is reset to its first value and used; otherwise
                // the cursor is dropped.
                this.length = num;

                if (this.highIndex - this.lowIndex < this.length)
                {
                    this.indexOnly = false;

                    this.enumerator.Reset();

                    this.currentValue = this.enumerator.Next();
                }
                else
                {
                    this.indexOnly = true;

                    this.enumerator = null;

                    this.currentValue = -1;
                }
            }

            // These hold keys when the set is fully loaded, but source IndexOf results when the
            // source was walked.
            this.rangeStart = first;

            this.rangeEnd = last;
        }
    }

    private sealed class BackwardRangeEnumerator : RangeEnumeratorBase
    {
        internal BackwardRangeEnumerator(GlyphRangeSet owner, int start, int end) : base(owner, start, end, false)
        {
            // Starts one below lowIndex; for an empty range, where lowIndex is -1, this is -2.
            this.position = this.lowIndex - 1;
        }
    }

    private sealed class ForwardRangeEnumerator : RangeEnumeratorBase
    {
        internal ForwardRangeEnumerator(GlyphRangeSet owner, int start, int end) : base(owner, start, end, true)
        {
            // Starts at highIndex, the exclusive upper bound of the range.
            this.position = this.highIndex;
        }
    }
}
