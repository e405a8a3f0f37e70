/*
 * Keeps a resizable array of per-entry byte blocks and searches the sorted integer values read
 * from them. It also serializes a string table into fixed-size records that spill into
 * continuation records, and emits a workbook's records to a byte sink in a fixed order. In
 * BlockListBase, Blocks and LastIndex are shared by every member: inserts and removals move whole
 * block references, and GetValue and the abstract SetItem overloads read and write inside a block.
 * SharedStringTableWriter needs Attach before Write, because Write reads the store and counts that
 * Attach sets and clears them when it finishes. WorkbookWriter3 either replays raw records
 * verbatim or builds records from its sheet and writes them in sequence.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;

internal abstract class BlockListBase : IndexedCollectionBase {
    /// <summary>
    /// One byte array per entry. Only slots 0..LastIndex are live; removals leave old references in
    /// the slots above that.
    /// </summary>
    internal byte[][] Blocks;
    /// <summary>
    /// Extra slots added whenever the outer array must grow; also the fallback amount for TryGrow's
    /// negative arguments.
    /// </summary>
    internal int DefaultGrowth;
    /// <summary>
    /// Byte length, already passed through SumWidths, given to new blocks when the caller passes a
    /// negative size.
    /// </summary>
    private readonly int defaultBlockSize;

    protected abstract void SetItem(int idx, int value);

    protected abstract void SetItem(int idx, BorderInfo value);

    /// <summary>
    /// Index of the last live entry, so -1 means empty and Count is LastIndex + 1.
    /// </summary>
    protected int LastIndex = -1;

    public BlockListBase(int initialCapacity, int growRate, int defSize)
    {
        Blocks = new byte[initialCapacity][];
        DefaultGrowth = growRate;
        defaultBlockSize = SumWidths(defSize);
    }

    /// <summary>
    /// Copies the blocks one by one into new arrays, so the two lists share no byte arrays. The
    /// outer array keeps the source's length, and slots above LastIndex stay null.
    /// </summary>
    protected BlockListBase(BlockListBase deepClone)
    {
        defaultBlockSize = deepClone.defaultBlockSize;
        Blocks = new byte[deepClone.Blocks.Length][];
        LastIndex = deepClone.LastIndex;
        DefaultGrowth = deepClone.DefaultGrowth;
        if (LastIndex > -1)
        {
            for (int i = LastIndex; i > -1; i--)
            {
                byte[] theBuf = deepClone.Blocks[i];
                byte[] cl = new byte[theBuf.Length];
                Array.Copy(theBuf, 0, cl, 0, theBuf.Length);
                Blocks[i] = cl;
            }
        }
    }

    /// <summary>
    /// Only the first argument is stored; maxGrowSize is not used here.
    /// </summary>
    public override void SetGrowth(int bufGrowNum, int maxGrowSize)
    {
        DefaultGrowth = bufGrowNum;
    }

    internal override byte[] GetPage(int idx)
    {
        return Blocks[idx];
    }

    /// <summary>
    /// Every entry has its own block, so an entry always starts at offset 0 of its page.
    /// </summary>
    internal override int GetPageEntryOffset(int idx)
    {
        return 0;
    }

    internal override int DecodeEntry(int idx)
    {
        return Blocks[idx].Length;
    }

    public override int Count
    {
        get
        {
            return LastIndex + 1;
        }
    }

    /// <summary>
    /// Searches from index 0 with v as the upper bound. BinarySearchRange then clips that bound to
    /// LastIndex and to 0 + v - GetValue(0).
    /// </summary>
    public override int FindFirst(int v)
    {
        if (LastIndex < 0)
        {
            return -1;
        }
        return BinarySearchRange(v, 0, v);
    }

    /// <summary>
    /// Looks up the value at startIndex (clamped to 0..LastIndex), then searches only on the side
    /// where the value can lie. The span on that side is the gap between the two values, which
    /// assumes successive values rise by at least one. Results use the same encoding as
    /// BinarySearchRange: a miss returns -(insertion point) - 1.
    /// </summary>
    public override int BinarySearch(int value, int startIndex)
    {
        if (LastIndex < 0)
        {
            return -1;
        }
        if (startIndex > LastIndex)
        {
            startIndex = LastIndex;
        }
        else if (startIndex < 0)
        {
            startIndex = 0;
        }
        int l = GetValue(startIndex);
        if (l == value)
        {
            return startIndex;
        }
        if (l > value)
        {
            if (startIndex == 0)
            {
                return -1;
            }
            return BinarySearchRange(value, startIndex - (l - value), startIndex - 1);
        }
        // The value is larger than the last entry, so the insertion point is LastIndex + 1,
        // encoded as -LastIndex - 2.
        if (startIndex == LastIndex)
        {
            return (-LastIndex) - 2;
        }
        return BinarySearchRange(value, startIndex + 1, startIndex + value - l);
    }

    /// <summary>
    /// Finds value among entries startIndex..endIndex. Returns the index on a hit; on a miss
    /// returns -(i) - 1, where i is the index the value would be inserted at. A negative or
    /// too-large endIndex means LastIndex. Example with values [2, 5, 9] and value 6: the end is
    /// clipped to min(2, 0 + 6 - 2) = 2, and 6 &lt; 9. The start moves to max(1, 2 - (9 - 6)) = 1
    /// and the end drops to 1. That single entry is 5, which is below 6, so the result is -1 - 2 =
    /// -3, meaning insertion at 2.
    /// </summary>
    public override int BinarySearchRange(int value, int startIndex, int endIndex)
    {
        if (startIndex < 0)
        {
            startIndex = 0;
        }
        else if (startIndex > LastIndex)
        {
            return (-LastIndex) - 2;
        }
        int l = GetValue(startIndex);
        if (value == l)
        {
            return startIndex;
        }
        if (value < l)
        {
            return ((-startIndex) - 1);
        }
        if (endIndex < 0 || endIndex > LastIndex)
        {
            endIndex = LastIndex;
        }
        if (startIndex == endIndex)
        {
            return ((-endIndex) - 2);
        }
        // Indices are whole steps and values rise by at least one per step, so the value cannot
        // lie more than value - l positions past startIndex.
        endIndex = Math.Min(endIndex, startIndex + value - l);
        l = GetValue(endIndex);
        if (value == l)
        {
            return endIndex;
        }
        if (value > l)
        {
            return ((-endIndex) - 2);
        }
        // Binary search algorithm    
        startIndex = Math.Max(startIndex + 1, endIndex - (l - value));
        endIndex--;
        if (endIndex < startIndex)
        {
            return ((-startIndex) - 1);
        }
        else if (endIndex == startIndex)
        {
            l = GetValue(endIndex);
            if (value < l)
            {
                return ((-endIndex) - 1);
            }
            else if (value == l)
            {
                return endIndex;
            }
            else
            {
                return ((-endIndex) - 2);
            }
        }
        while (true)
        {
            // The midpoint is taken with a shift, which rounds down; splitIndex equals startIndex
            // only when one or two candidates remain.
            int splitIndex = (startIndex + endIndex) >> 1;
            l = GetValue(splitIndex);
            if (splitIndex == startIndex)
            {
                if (value == l)
                {
                    return splitIndex;
                }
                else if (value < l)
                {
                    return ((-startIndex) - 1);
                }
                else
                {
                    if (startIndex < endIndex)
                    {
                        l = GetValue(endIndex);
                        if (value == l)
                        {
                            return endIndex;
                        }
                        else if (value < l)
                        {
                            return ((-endIndex) - 1);
                        }
                    }
                    return ((-endIndex) - 2);
                }
            }
            else if (value < l)
            {
                endIndex = splitIndex - 1;
                if (endIndex == startIndex)
                {
                    l = GetValue(endIndex);
                    if (value == l)
                    {
                        return endIndex;
                    }
                    else if (value < l)
                    {
                        // Here value is below the entry at splitIndex - 1, so it belongs at
                        // splitIndex - 1, encoded as -(splitIndex - 1) - 1 = -splitIndex.
                        return -splitIndex;
                    }
                    else
                    {
                        return ((-splitIndex) - 1);
                    }
                }
                // Narrows the start using the value gap, in the same way as the initial bound.
                startIndex = Math.Max(startIndex, splitIndex - (l - value));
            }
            else
            {
                if (value == l)
                {
                    return splitIndex;
                }
                startIndex = splitIndex + 1;
                if (endIndex == startIndex)
                {
                    l = GetValue(endIndex);
                    if (value == l)
                    {
                        return endIndex;
                    }
                    else if (value > l)
                    {
                        return ((-endIndex) - 2);
                    }
                    else
                    {
                        return ((-startIndex) - 1);
                    }
                }
                // Narrows the end by the value gap, as at the start of the search.
                endIndex = Math.Min(endIndex, splitIndex + value - l);
            }
        }
    }

    public override bool IsValidIndex(int index)
    {
        if (index > -1 && index <= LastIndex)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Scans one entry at a time from startIndex, moving down when value is smaller and up when it
    /// is larger. It returns the index on a match, or -(insertion point) - 1 once the scan passes
    /// where value would go. A startIndex above LastIndex is clamped to LastIndex; an empty list
    /// returns -1.
    /// </summary>
    public override int FindBackward(int value, int startIndex)
    {
        if (startIndex > LastIndex)
        {
            if (LastIndex < 0)
            {
                return -1;
            }
            startIndex = LastIndex;
        }
        int l = GetValue(startIndex);
        if (l == value)
        {
            return startIndex;
        }
        if (value < l)
        {
            do
            {
                startIndex--;
                if (startIndex < 0)
                {
                    return -1;
                }
                l = GetValue(startIndex);
                if (l == value)
                {
                    return startIndex;
                }
            }
            while (l >= value);
            // The scan stopped on an entry below value, so value would be inserted just after it,
            // at startIndex + 1.
            return ((-startIndex) - 2);
        }
        do
        {
            startIndex++;
            if (startIndex > LastIndex)
            {
                return ((-LastIndex) - 2);
            }
            l = GetValue(startIndex);
            if (l == value)
            {
                return startIndex;
            }
        }
        while (l <= value);
        return ((-startIndex) - 1);
    }

    /// <summary>
    /// With greater set, steps to the next lower index: a negative index starts at LastIndex, and
    /// index 0 yields -1. Otherwise steps up: a negative index starts at 0 (or yields -1 when
    /// empty), and LastIndex yields -1.
    /// </summary>
    public override int GetAdjacentIndex(int index, bool greater)
    {
        if (greater)
        {
            if (index < 0)
            {
                return LastIndex;
            }
            if (index > 0)
            {
                return index - 1;
            }
            return -1;
        }
        else
        {
            if (index < 0)
            {
                if (LastIndex < 0)
                {
                    return -1;
                }
                return 0;
            }
            if (index < LastIndex)
            {
                return index + 1;
            }
            return -1;
        }
    }

    public override Cursor GetCursor()
    {
        return new CyclicCursor(this, -1, 0, -1, LastIndex, 1);
    }

    /// <summary>
    /// A negative start or end widens the range to the first or last entry and passes -1 instead of
    /// an entry offset. Setting reverse selects ForwardResult rather than CyclicCursor.
    /// </summary>
    public override Cursor GetCursorRange(int startIndex, int endIndex, bool reverse)
    {
        int cs;
        if (startIndex < 0)
        {
            startIndex = 0;
            cs = -1;
        }
        else
        {
            cs = GetEntry(startIndex).GetOffset();
        }
        int ce;
        if (endIndex < 0)
        {
            endIndex = LastIndex;
            ce = -1;
        }
        else
        {
            ce = GetEntry(endIndex).GetOffset();
        }
        if (reverse)
        {
            return new ForwardResult(this, cs, startIndex, ce, endIndex, 1);
        }
        return new CyclicCursor(this, cs, startIndex, ce, endIndex, 1);
    }

    public override int Touch(int v)
    {
        return v;
    }

    public override int Prepare(int v)
    {
        return v;
    }

    /// <summary>
    /// Deletes |direction| slots in both branches; only the position differs. For a negative
    /// direction the removed slots end at idx: with idx 3, direction -2 and LastIndex 5, slots 4..5
    /// move to 2..3 and LastIndex becomes 3. For a positive direction they start at idx: with idx
    /// 1, direction 2 and LastIndex 5, slots 3..5 move to 1..3 and LastIndex becomes 3.
    /// </summary>
    public override void ShiftBlocks(int idx, int direction)
    {
        if (direction < 0)
        {
            if (idx > -1 && idx < LastIndex)
            {
                Array.Copy(Blocks, idx + 1, Blocks, idx + direction + 1, LastIndex - idx);
            }
            LastIndex += direction;
            if (LastIndex < 0)
            {
                LastIndex = -1;
            }
        }
        else
        {
            if (idx < 0)
            {
                idx = 0;
            }
            idx = idx + direction;
            if (idx <= LastIndex)
            {
                Array.Copy(Blocks, idx, Blocks, idx - direction, LastIndex - idx + 1);
            }
            LastIndex -= direction;
        }
    }

    /// <summary>
    /// Removes the inclusive range and returns how many entries went. A negative start means 0 and
    /// a negative end means LastIndex. Example with LastIndex 5 and range 1..2: slots 3..5 move
    /// down to 1..3, the method returns 2 and LastIndex becomes 3. The tail is moved only when
    /// entries remain after endIndex.
    /// </summary>
    public override int RemoveRange(int startIndex, int endIndex)
    {
        if (startIndex < 0)
        {
            startIndex = 0;
        }
        if (endIndex < 0)
        {
            endIndex = LastIndex;
        }
        else if (endIndex < LastIndex)
        {
            Array.Copy(Blocks, endIndex + 1, Blocks, startIndex, LastIndex - endIndex);
        }
        int rem = endIndex - startIndex + 1;
        LastIndex -= rem;
        return rem;
    }

    public override int GetRangeLength(int startIndex, int endIndex)
    {
        if (startIndex < 0)
        {
            startIndex = 0;
        }
        if (endIndex < 0)
        {
            endIndex = LastIndex;
        }
        return endIndex - startIndex + 1;
    }

    /// <summary>
    /// Writes toValue through SetItem to every entry from startIndex through LastIndex; a
    /// startIndex above LastIndex changes nothing.
    /// </summary>
    public override void SetAll(int startIndex, int toValue)
    {
        for (; startIndex <= LastIndex; startIndex++)
        {
            SetItem(startIndex, toValue);
        }
    }

    /// <summary>
    /// Empties the list. A new outer array is made only for a positive capacity; otherwise the
    /// existing array and its old block references are kept.
    /// </summary>
    public override void Reset(int capacity)
    {
        LastIndex = -1;
        if (capacity > 0)
        {
            Blocks = new byte[capacity][];
        }
    }

    public override int Capacity
    {
        get
        {
            return Blocks.Length;
        }
    }

    /// <summary>
    /// Only ever enlarges the array, and copies just the live slots.
    /// </summary>
    public override void EnsureCapacity(int capacity)
    {
        if (capacity <= Blocks.Length)
        {
            return;
        }
        byte[][] newBuf = new byte[capacity][];
        Array.Copy(Blocks, 0, newBuf, 0, LastIndex + 1);
        Blocks = newBuf;
    }

    /// <summary>
    /// Shrinks the outer array and returns true only when it reallocates. A freeValue below -1 is a
    /// percentage of the current length: -11 with length 200 gives 200 / 100 * 10 = 20. A freeValue
    /// of -1 means DefaultGrowth. The array is left alone unless it has more than freeValue spare
    /// slots. The new size is Count plus increaseValueRate (DefaultGrowth when negative), and it
    /// must come out smaller than the current length. Example: length 200, Count 50, freeValue 20
    /// and rate 10 give a new array of 60.
    /// </summary>
    public override bool TryGrow(int freeValue, int increaseValueRate)
    {
        if (freeValue < -1)
        {
            freeValue = (int)((Blocks.Length / 100.0F) * (-freeValue - 1));
        }
        else if (freeValue < 0)
        {
            freeValue = DefaultGrowth;
        }
        if (Blocks.Length <= LastIndex + 1 + freeValue)
        {
            return false;
        }
        int newCapacity = LastIndex + 1 + (increaseValueRate < 0 ? DefaultGrowth : increaseValueRate);
        if (Blocks.Length <= newCapacity)
        {
            return false;
        }
        byte[][] newBuf = new byte[newCapacity][];
        Array.Copy(Blocks, 0, newBuf, 0, LastIndex + 1);
        Blocks = newBuf;
        return true;
    }

    /// <summary>
    /// First tries to shrink the outer array, ignoring the result, then trims each live block. A
    /// maxFreeSize below -1 switches to percentage mode: -21 gives rate 0.8, so a block is cut when
    /// its used length is under 80% of its size. Otherwise a block is cut when its unused tail
    /// exceeds maxFreeSize. Either way the block shrinks to its used length plus minFreeSize.
    /// </summary>
    public override void Compact(int freeValue, int freeValueRate, int maxFreeSize, int minFreeSize)
    {
        TryGrow(freeValue, freeValueRate);
        int i;

        byte[] bs;
        int realsize;
        bool resize;

        bool perc = false;


        float rate = 0;

        if (maxFreeSize < -1)
        {
            rate = 1.0F + ((maxFreeSize + 1) / 100.0F);
            perc = true;
        }
        else if (maxFreeSize < 0)
        {
            // The -1 and positive arguments are converted through BitWidth and ComputeBitWidth
            // before being compared with byte counts; 0 is used as given.
            maxFreeSize = BitWidth();
        }
        else if (maxFreeSize > 0)
        {
            maxFreeSize = ComputeBitWidth(maxFreeSize);
        }

        if (minFreeSize < 0)
        {
            minFreeSize = BitWidth();
        }
        else if (minFreeSize > 0)
        {
            minFreeSize = ComputeBitWidth(minFreeSize);
        }

        if (!perc)
        {
            // Outside percentage mode, the slack left after trimming never exceeds the slack that
            // triggers a trim.
            if (minFreeSize > maxFreeSize)
            {
                minFreeSize = maxFreeSize;
            }
        }
        for (i = 0; i <= LastIndex; i++)
        {
            bs = Blocks[i];
            // The length RunLengthBetween reports for the whole block is taken as its used size;
            // only that many leading bytes survive a trim.
            realsize = RunLengthBetween(bs, 0, bs.Length);
            resize = false;
            if (perc)
            {
                if (realsize < (int)(bs.Length * rate))
                {
                    resize = true;
                }
            }
            else
            {
                if ((bs.Length - realsize) > maxFreeSize)
                {
                    resize = true;
                }
            }
            if (resize)
            {
                byte[] temp = new byte[realsize + minFreeSize];
                Array.Copy(bs, 0, temp, 0, realsize);
                Blocks[i] = temp;
            }
        }
    }

    /// <summary>
    /// Replaces the block at index with one that is minsize bytes longer and copies its first
    /// byteLength bytes. A negative minsize is used as its absolute value; a non-negative one has
    /// BitWidth() added. The block's position does not change, so index is returned.
    /// </summary>
    internal override int InsertValue(int index, int startPoint, int byteLength, int preserveLen, int minsize)
    {
        byte[] bok;
        byte[] bs = Blocks[index];
        if (minsize < 0)
        {
            minsize = -minsize;
        }
        else
        {
            minsize = minsize + BitWidth();
        }
        bok = new byte[bs.Length + minsize];
        Array.Copy(bs, 0, bok, 0, byteLength);
        Blocks[index] = bok;
        return index;
    }

    /// <summary>
    /// Replaces the block at srcLen with one exactly byteLength + minsize long, keeping the first
    /// byteLength bytes; a negative minsize means BitWidth(). The block's position is returned
    /// unchanged.
    /// </summary>
    internal override int InsertValueTracked(int srcLen, int fromIndex, int byteLength, int preserveLen, int minsize, bool expanding)
    {
        if (minsize < 0)
        {
            minsize = BitWidth();
        }
        byte[] bs = Blocks[srcLen];
        byte[] bok = new byte[byteLength + minsize];
        Array.Copy(bs, 0, bok, 0, byteLength);
        Blocks[srcLen] = bok;
        return srcLen;
    }

    /// <summary>
    /// LastIndex is raised first, so in what follows it is the index of the new last entry, and a
    /// negative index appends there. Example: LastIndex 2, length 3, inserting at 1 with
    /// DefaultGrowth 4. LastIndex becomes 3, which is not below 3, so a 7-slot array is made; slot
    /// 0 is copied and slots 1..2 move to 2..3, leaving slot 1 free for the new block.
    /// </summary>
    public override int Insert(int index, BorderInfo item, int defRealSize)
    {
        LastIndex++;
        if (index < 0)
        {
            index = LastIndex;
        }
        if (LastIndex >= Blocks.Length)
        {
            byte[][] temp = new byte[LastIndex + DefaultGrowth][];
            if (index > 0)
            {
                Array.Copy(Blocks, 0, temp, 0, index);
            }
            if (index < LastIndex)
            {
                Array.Copy(Blocks, index, temp, index + 1, LastIndex - index);
            }
            Blocks = temp;
        }
        else
        {
            if (index < LastIndex)
            {
                // Array.Copy handles overlapping source and target, so the tail can be shifted up
                // in place.
                Array.Copy(Blocks, index, Blocks, index + 1, LastIndex - index);
            }
        }
        if (defRealSize < 0)
        {
            defRealSize = defaultBlockSize;
        }
        else
        {
            defRealSize = SumWidths(defRealSize);
        }
        // The block must exist before SetItem writes the item into it.
        Blocks[index] = new byte[defRealSize];
        SetItem(index, item);
        return index;
    }

    /// <summary>
    /// Opens the gap for all items at once and then fills each slot with a fresh block before
    /// SetItem writes into it. A negative insertIndex appends after the last entry.
    /// </summary>
    public override int InsertRange(int insertIndex, BorderInfo[] items, int defRealSize)
    {
        if (insertIndex < 0)
        {
            insertIndex = LastIndex + 1;
        }
        MakeGap(insertIndex, items.Length);
        if (defRealSize < 0)
        {
            defRealSize = defaultBlockSize;
        }
        else
        {
            defRealSize = SumWidths(defRealSize);
        }
        for (int i = 0; i < items.Length; i++)
        {
            Blocks[insertIndex + i] = new byte[defRealSize];
            SetItem(insertIndex + i, items[i]);
        }
        return insertIndex;
    }

    /// <summary>
    /// Opens count empty slots at index and raises LastIndex by count. When the array lacks room it
    /// grows to LastIndex + count + DefaultGrowth. Example: LastIndex 4 and length 6, a gap of 2 at
    /// 1. Since 6 &gt;= 6 a larger array is made; slot 0 is copied and slots 1..4 go to 3..6, and
    /// LastIndex becomes 6. Slots in the gap keep whatever reference they held until the caller
    /// fills them.
    /// </summary>
    protected void MakeGap(int index, int count)
    {
        if (LastIndex + count >= Blocks.Length)
        {
            byte[][] temp = new byte[LastIndex + count + DefaultGrowth][];
            if (index > 0)
            {
                Array.Copy(Blocks, 0, temp, 0, index);
            }
            if (index <= LastIndex)
            {
                Array.Copy(Blocks, index, temp, index + count, LastIndex - index + 1);
            }
            Blocks = temp;
        }
        else
        {
            if (index <= LastIndex)
            {
                Array.Copy(Blocks, index, Blocks, index + count, LastIndex - index + 1);
            }
        }
        LastIndex += count;
    }
}



internal sealed class ArrayListHolder : LabelBase {
    internal ArrayList Items;

    public ArrayListHolder() {
        // The display text comes from the string pool by a fixed key.
        Text = StringPool.Lookup(-187953216);
    }
}

/// <summary>
/// Writes the string table as one record, stored in payload with a 4-byte header, plus as many
/// continuation records as the data needs. It then writes an index of the stream and record offsets
/// of every bucketSize-th string.
/// </summary>
internal sealed class SharedStringTableWriter : PayloadRecord {
    private const byte SstRecordId = 252;
    private const byte ContinueRecordId = 60;

    /// <summary>
    /// Total count written in the header; Attach makes it at least stringCount.
    /// </summary>
    private uint totalCount;
    private int stringCount;
    /// <summary>
    /// Sampling interval for the offset index: one entry per bucketSize strings, never fewer than 8
    /// strings apart.
    /// </summary>
    private uint bucketSize;
    private ArrayList bucketEntries;
    /// <summary>
    /// Write position in payload. It includes the 4-byte header, so a fresh record starts at 4.
    /// </summary>
    internal int Position;
    private Regex unicodePattern;
    private IItemStore strings;
    private RowIndexEntry currentEntry;

    internal SharedStringTableWriter() {
        SetKind((short)SstRecordId);
        SetSize((short)8);
        bucketEntries = new ArrayList();
        unicodePattern = new Regex(StringPool.Lookup(-188055725));
    }

    /// <summary>
    /// Takes the string store and its counts; must run before Write. Example: 2000 strings give
    /// 2000 / 128 + 1 = 16, so every 16th string is indexed; 300 strings give 3, raised to the
    /// minimum of 8.
    /// </summary>
    internal void Attach(IItemStore mSharedString) {
        strings = mSharedString;
        stringCount = mSharedString.GetSize();
        totalCount = mSharedString.GetVersion();
        if (totalCount < stringCount) {
            totalCount = (uint) stringCount;
        }
        bucketSize = (uint) Math.Max(stringCount / 128 +  1, 8);
    }

    internal uint GetRowCapacity() {
        return totalCount;
    }

    internal void SetRowCapacity(uint uniqueCount) {
        totalCount = uniqueCount;
    }

    internal uint GetRowCount() {
        return (uint) stringCount;
    }

    internal void SetRowCount(uint count) {
        stringCount = (int) count;
    }

    /// <summary>
    /// Stores Position - 4, the number of data bytes after the header, in bytes 2..3 as a 16-bit
    /// length, then writes the header and data. The payload is not cleared, so the caller sets the
    /// record id and Position for the next record.
    /// </summary>
    internal void FinishRecord(ByteSink2 stream) {
        Array.Copy(BitConverter.GetBytes((ushort) (Position - 4)), 0, payload, 2,
            2);
        stream.WriteBytes(payload, Position);
    }

    internal override void Write(ByteSink2 stream) {
        // 8228 bytes hold the 4-byte header plus at most 8224 data bytes; the second header byte
        // stays zero from allocation.
        payload = new byte[8228];
        payload[0] = SstRecordId;
        Position = 4;

        Array.Copy(BitConverter.GetBytes(totalCount), 0, payload, Position, 4);
        Array.Copy(BitConverter.GetBytes(stringCount), 0, payload, Position + 4, 4);
        Position = Position + 8;

        // Strings are written in store order. Indices 0, bucketSize, 2*bucketSize and so on record
        // their starting offset into currentEntry for the index table.
        for (int i = 0; i < stringCount; i++) {
            CellStyleRef str = strings.GetItem(i);
            bool includesPhoneticInfo = i % bucketSize == 0;
            WriteStringEntry(str, includesPhoneticInfo, stream);
            if (includesPhoneticInfo) {
                bucketEntries.Add(currentEntry);
            }
        }

        FinishRecord(stream);
        // The buffer and store are released after writing, so Attach has to supply the store again
        // before another Write.
        payload = null;
        strings = null;
        IndexTableRecord indexRecord = new IndexTableRecord();
        indexRecord.WriteEntries(stream, bucketEntries);
        bucketEntries.Clear();
        bucketEntries = null;
        Position = stringCount = 0;
        totalCount = 0;
    }

    /// <summary>
    /// Appends one string entry. It writes a 2-byte character count and an option byte, then the
    /// optional phonetic-size and rich-text-size fields, then the characters, phonetic bytes and
    /// rich-text bytes. Each part starts a continuation record when it does not fit. The
    /// includesPhoneticInfo argument only decides whether the entry's offset is captured.
    /// </summary>
    internal void WriteStringEntry(CellStyleRef str, bool includesPhoneticInfo,
        ByteSink2 stream) {
        byte[] aBs;
        byte[] bBs;
        byte[] rtf = null;
        byte[] rph = null;
        // Size of the fixed fields (2-byte count plus option byte); grown below by 4 for the
        // rich-text size field and 2 for the phonetic size field.
        int minLen = 3;

        bool canSplit = true;

        // Options. compressed unicode,wordccnt, phonetic, richtext
        byte flags = 0;

        int sLen = 1;
        if (str == null) {
            // A null entry is written as a one-character, one-byte string holding 0x72.
            bBs = new byte[1];
            bBs[0] = 0x72;
        }
        else {
            String newstr = str.Text;
            // Longer text is cut to 32767 characters, the most a signed 16-bit count can hold.
            if (newstr.Length > 32767) {
                newstr = newstr.Substring(0, 32767);
            }
            sLen = newstr.Length;
            if (str.IsReadOnly()) {
                ExtendedRecord xstr = (ExtendedRecord) str;
                rtf = xstr.GetData2();
                if (rtf != null) {
                    minLen += 4;
                    flags |= 0x4;
                }
                if (str.IsBase()) {
                    flags |= 0x8;
                    minLen += 2;
                    rph = xstr.PhoneticData;
                }
            }
            else if (str.IsBase()) {
                flags |= 0x8;
                minLen += 2;
                rph = ((RelocatableSection) str).PhoneticData;
            }
            // Text matching the pool's pattern is written two bytes per character with bit 0x1
            // set. Such text cannot be split at an arbitrary byte, so canSplit is cleared; other
            // text is written one byte per character as ASCII.
            if (unicodePattern.Match(newstr).Success) {
                if (newstr.Length == 1) {
                    bBs = BitConverter.GetBytes((short) newstr[0]);
                }
                else {
                    bBs =
                        System.Text.Encoding.Unicode.GetBytes(newstr);
                }
                canSplit = false;
                flags |= 0x1;
            }
            else {
                bBs =
                    System.Text.Encoding.ASCII.GetBytes(newstr);
            }
        }
        // Starts a new record when the fixed fields would not fit, so the count, option byte and
        // size fields always stay in one record.
        if (Position + minLen >= payload.Length) {
            FinishRecord(stream);
            // Continue record ID
            payload[0] = ContinueRecordId;
            Position = 4;
        }
        if (includesPhoneticInfo) {
            currentEntry = new RowIndexEntry();
            // The payload has not been flushed yet, so the entry's absolute position is the stream
            // position plus its offset in the pending record.
            currentEntry.StreamOffset = (uint) (stream.GetPosition() + Position);
            currentEntry.RecordOffset = (ushort) Position;
        }
        if (rtf != null) {
            // With rich text, the whole entry is measured: 3 fixed bytes, characters, 2 + phonetic
            // bytes and 4 + rich-text bytes. If it would overflow, a new record is started first.
            int tempLen = 3 + bBs.Length;
            if (rph != null) {
                tempLen += 2 + rph.Length;
            }
            tempLen += 4 + rtf.Length;
            if (Position + tempLen > payload.Length) {
                FinishRecord(stream);
                payload[0] = ContinueRecordId;
                Position = 4;
            }
        }

        // Only the low two bytes of the character count are copied.
        Array.Copy(BitConverter.GetBytes(sLen), 0, payload, Position, 2);
        Position = Position + 2;
        payload[Position++] = flags;
        if (rph != null) {
            // Length of phonetic data in 4-byte units
            Array.Copy(BitConverter.GetBytes(rph.Length / 4), 0, payload,
                Position, 2);
            Position = Position + 2;
        }
        if (rtf != null) {
            Array.Copy(BitConverter.GetBytes(rtf.Length), 0, payload,
                Position, 4);
            Position = Position + 4;
        }
        if (bBs.Length + Position > payload.Length) {
            // String goes over two records
            if (canSplit) {
                // Fills the current record to the end, then continues in new records. Each
                // continuation starts with an option byte of 0 at offset 4 and carries up to 8223
                // bytes. Example: 19000 bytes left after the first record need two full 8223-byte
                // chunks and a last one of 2554, leaving Position at 5 + 2554.
                int chunk = payload.Length - Position;
                Array.Copy(bBs, 0, payload, Position, chunk);
                Position = Position + chunk;

                FinishRecord(stream);

                // Continue record ID
                payload[0] = ContinueRecordId;
                Position = 4;

                int index = chunk;
                chunk = bBs.Length - chunk;
                while (chunk + 1 > 8224) {
                    // Compression flag is in continue record

                    payload[4] = 0;
                    Array.Copy(bBs, index, payload, 5, 8223);
                    chunk -= 8223;
                    index += 8223;
                    Position = 8228;
                    FinishRecord(stream);
                }
                payload[4] = 0;
                Array.Copy(bBs, index, payload, 5, chunk);
                Position = 5 + chunk;
            }
            else {
                int chunk = payload.Length - Position;
                // The byte count is kept even, so no two-byte character is split across records.
                if (chunk % 2 == 1) {
                    chunk--;
                }
                Array.Copy(bBs, 0, payload, Position, chunk);
                Position = Position + chunk;

                FinishRecord(stream);

                // Continue record ID
                payload[0] = ContinueRecordId;
                Position = 4;

                int index = chunk;
                chunk = bBs.Length - chunk;
                // Continuation records here carry option byte 0x1 and an even 8222 bytes each,
                // which ends Position at 8227.
                while (chunk + 2 > 8224) {
                    // Compression flag is in continue record, so
                    // below array index needs a offset of 1
                    payload[4] = 0x1;
                    Array.Copy(bBs, index, payload, 5, 8222);
                    chunk -= 8222;
                    index += 8222;
                    Position = 8227;
                    FinishRecord(stream);
                }
                payload[4] = 0x1;
                Array.Copy(bBs, index, payload, 5, chunk);
                Position = 5 + chunk;
            }
        }
        else {
            Array.Copy(bBs, 0, payload, Position, bBs.Length);
            Position = Position + bBs.Length;
        }


        if (rph != null) {
            if (rph.Length + Position > payload.Length) {
                // Phonetic Data is split by mandatory CONTINUE record(s)

                // Number of bytes that will fit in the first record
                int bytesThatFit = (payload.Length - Position) / 4 * 4;
                if (bytesThatFit != 0) {
                    Array.Copy(rph, 0, payload, Position, bytesThatFit);
                    Position = Position + bytesThatFit;

                    FinishRecord(stream);
                    payload[0] = ContinueRecordId;
                    Array.Copy(rph, bytesThatFit, payload, 4,
                        rph.Length - bytesThatFit);
                    Position = (rph.Length - bytesThatFit) + 4;
                }
                else {
                    // No whole 4-byte group fits, so the phonetic data starts at the beginning of
                    // a new record.
                    FinishRecord(stream);
                    payload[0] = ContinueRecordId;
                    Array.Copy(rph, 0, payload, 4, rph.Length);
                    Position = rph.Length + 4;
                }
            }
            else {
                Array.Copy(rph, 0, payload, Position, rph.Length);
                Position = Position + rph.Length;
            }
        }

        if (rtf != null) {
            if (rtf.Length + Position > payload.Length) {
                // Rich text data is split by mandatory CONTINUE
                // record(s)

                // Number of bytes that will fit in the first
                // record
                int bytesThatFit = payload.Length - Position;
                Array.Copy(rtf, 0, payload, Position, bytesThatFit);
                Position = Position + bytesThatFit;

                FinishRecord(stream);
                payload[0] = ContinueRecordId;

                Position = 4;
                int index = bytesThatFit;
                bytesThatFit = rtf.Length - bytesThatFit;

                while (bytesThatFit > 8224) {
                    Array.Copy(rtf, index, payload, 4, 8224);
                    bytesThatFit -= 8224;
                    index += 8224;
                    Position = 8228;
                    FinishRecord(stream);
                }
                Array.Copy(rtf, index, payload, 4, bytesThatFit);
                Position = 4 + bytesThatFit;
            }
            else {
                Array.Copy(rtf, 0, payload, Position, rtf.Length);
                Position = Position + rtf.Length;
            }
        }
    }
}

/// <summary>
/// Writes the records for the sheet it was constructed with.
/// </summary>
internal sealed class WorkbookWriter3 {
    private SheetGraphic sheet;

    internal WorkbookWriter3(SheetGraphic source) {
        sheet = source;
    }

    private void WriteRecords(ArrayList rList, ByteSink2 stream) {
        foreach (byte[] record in rList) {
            stream.WriteBytes(record);
        }
    }

    internal void WriteWorkbook(ByteSink2 stream) {
        // Stored raw records take priority and are written verbatim, and nothing else is written.
        if (sheet.RawRecords != null) {
            WriteRecords(sheet.RawRecords, stream);
            return;
        }
        // Records are built only when a source exists and is not published; otherwise nothing is
        // written.
        if (sheet.Source != null && !sheet.Source.IsPublished()) {
            ViewRecord viewRecord = new ViewRecord(sheet.Fields);
            viewRecord.Write(stream);
            WriteColumnInfo(stream);
            WriteDefinedNames(stream);

            ChunkedDataBuffer buffer = new ChunkedDataBuffer();
            // One buffer is reloaded for the columns and then the rows, and each load is written
            // before the next.
            buffer.LoadChunks(sheet.Columns);
            buffer.Write(stream);
            buffer.LoadChunks(sheet.Rows);
            buffer.Write(stream);

            // The count stored in the flags record is Entries.Count cast to a 16-bit value.
            sheet.Flags.EntryCount =
                (short) sheet.Entries.Count;
            new FlagsRecord(sheet.Flags).Write(stream);
            if (sheet.Flags.ExtraRecords != null)
            {
                WriteRecords(sheet.Flags.ExtraRecords, stream);
            }

            for (int i = 0;
                 i < sheet.Entries.Count; i++) {
                IHeaderSource cfb = sheet.Entries[i];
                // Skips entries whose Kind is 1 and whose Index is -1.
                if (cfb.Kind != 1 || cfb.Index != -1) {
                    BufferedMessage pkr = new BufferedMessage(cfb);
                    XfRecordWriter xfWriter = new XfRecordWriter(cfb);

                    // The length field needs the size of the record written after the section, so
                    // the xf writer is built up front and written last.
                    pkr.WriteLengthField(xfWriter.GetSize());
                    pkr.Write(stream);

                    DrawState cha = cfb.State;
                    new SectionHeader(cha).Write(stream);
                    for (int j = 0; j < cha.Commands.Count; j++) {
                        CellValue4 cfd = cha.Commands[j];

                        new HeaderRecord(cfd, sheet.ActiveFieldItem()).Write(stream);
                        if (cfd.Children.Count > 0) {
                            new ItemListRecord(cfd.Children).Write(stream);
                        }
                    }
                    xfWriter.Write(stream);
                }
            }
            // Any exception while filling or writing the settings record is caught and discarded,
            // and writing goes on with the trailing records.
            try {
                SettingsRecord sty = new SettingsRecord();
                sheet.Settings.Name = sheet.GetCellName();
                // Byte 10 of the settings data is chosen in priority order: the sort order when
                // pinned, then 4 when drawn or when linked fields exist, then 5 when data fields
                // exist. Otherwise it is left as it is.
                if (sheet.IsPinned) {
                    sheet.Settings.Data[10] = (byte)sheet.SortOrder;
                }
                else if (sheet.IsDrawn || CellLinker.HasLinkedFields(sheet.AllFields())) {
                    sheet.Settings.Data[10] = 4;
                } 
                else if (CellLinker.HasDataFields(sheet.DataFields())) {
                    sheet.Settings.Data[10] = 5;
                }
              
                sty.Load(sheet.Settings);
                sty.Write(stream);
            }
            catch (Exception ex) {
            }
            if (sheet.TrailingRecords != null) {
                WriteRecords(sheet.TrailingRecords, stream);
            }
            new RecordHeader6(sheet.ExtendedInfo).Write(stream);

            // When pending records exist, they are written instead of the generated block below,
            // and the method returns.
            if (sheet.PendingRecords.Count > 0) {
                ColumnInfo5 parentSheet = null;
                for (int k = 0; k < sheet.PendingRecords.Count;
                     k++) {
                    byte[] bok = sheet.PendingRecords[k];
                    if (bok[0] ==
                        (byte)0) {
                        // Records starting 0,30 and 0,2 are regenerated from the sheet; other
                        // records with first byte 0 are copied.
                        if (bok[1] == 30) {
                            BlockWriter2.WriteRecord(stream, 0, 30, sheet, null, null);
                            continue;
                        }
                        if (bok[1] == 2) {
                            BlockWriter2.WriteRecord(stream, 0, 2, sheet, null, null);
                            continue;
                        }
                        BlockWriter2.WriteRecord(stream,
                            sheet.PendingRecords[k]);
                        continue;
                    }
                    if (bok[0] == 23) {
                        if (bok[1] == 0) {
                            // A record starting 23,0 has a 16-bit name length at offset 8 and the
                            // name from offset 10. The named field is remembered for the 23,25
                            // records that follow.
                            int index = 8;
                            int nameLength =
                                BitConverter.ToInt16(bok, index);
                            if (nameLength > 0) {
                                index += 2;
                                String sName = CellLinker.ReadString(ref index,
                                    nameLength, bok);
                                parentSheet =
                                    sheet.AllFields()
                                        .FindByName(sName);
                            }
                            BlockWriter2.WriteRecord(stream, sheet.PendingRecords[k]);
                            continue;
                        }
                        if (bok[1] == 25) {
                            // 23,25 records are regenerated against the field named by the most
                            // recent 23,0 record, or with no field if none has named one yet.
                            BlockWriter2.WriteRecord(stream, 23, 25, sheet, null, parentSheet);
                            continue;
                        }
                        BlockWriter2.WriteRecord(stream, sheet.PendingRecords[k]);
                        continue;
                    }
                    BlockWriter2.WriteRecord(stream, sheet.PendingRecords[k]);
                }
                return;
            }

            BlockWriter2.WriteBegin(stream, sheet);
            for (int j = 0; j < sheet.AllFields().GetCount(); j++) {
                ColumnInfo5 chc = sheet.AllFields()[j];
                // Only fields with a format or a condition get their stored record data followed
                // by a generated 23,25 record.
                if (chc.HasFormat() || chc.HasCondition()) {
                    BlockWriter2.WriteRecord(stream, chc.GetRecordData());

                    BlockWriter2.WriteRecord(stream, 23, 25, sheet, null, chc);
                }
            }
            BlockWriter2.WriteEnd(stream, sheet);
        }
    }

    /// <summary>
    /// For each field, writes a column record, then its item records when it has items, then the
    /// extra-info record, in that order.
    /// </summary>
    internal void WriteColumnInfo(ByteSink2 stream) {
        foreach (ColumnInfo5 chc in sheet.AllFields().Items) {
            ColumnRecord xsh = new ColumnRecord();
            xsh.Load(chc.Info);
            xsh.Write(stream);
            if (chc.PivotItems != null) {
                if (chc.PivotItems.GetCount() != 0) {
                    WriteItems(stream, chc.PivotItems);
                }
            }
            RensaViotRecord study = new RensaViotRecord();
            study.Load(chc.ExtraInfo);
            study.Write(stream);
        }
    }

    private void WriteItems(ByteSink2 stream, PivotItemCollection record) {
        // One packet object is rebuilt and written for each item.
        StringMessagePacket packet = new StringMessagePacket();
        foreach (NavigationItem item in record.Items) {
            packet.BuildFromMessage(item);
            packet.Write(stream);
        }
        ColumnInfo5 cca = record.Owner;
        // An auto-show field with bit 0 of its flags set gets a single packet built with 1 and
        // nothing more.
        if (cca.IsAutoShow() && (cca.Info.Flags & 0x1) != 0) {
            packet.Build(
                (short)1,
                0,
                65535,
                null);
            packet.Write(stream);
            return;
        } 
        if (cca.HasFlag(BranchFlag.None)) {
            return;
        }
        {
            // Bits 1 to 13 of the flags each produce a packet built with the bit number plus one.
            // Flags 10 (bits 1 and 3) yield packets 2 and 4; bit 0 is not checked here.
            int colors = cca.Info.Flags;
            for (int i = 1; i < 14; i++) {
                if ((colors >> i & 1) != 0) {
                    packet.Build(
                        (short) (i + 1),
                         0,
                        65535,
                         null);
                    packet.Write(stream);
                }
            }
        }
    }

    internal void WriteDefinedNames(ByteSink2 stream) {
        CacheItemStore rowItems = sheet.Fields.RowItems;
        CacheItemStore columnItems = sheet.Fields.ColumnItems;
        CacheItemStore pageItems = sheet.Fields.PageItems;
        CacheItemStore dataItems = sheet.Fields.DataItems;

        int mjCount = rowItems.GetCount();
        int mnCount = columnItems.GetCount();

        // One blob is reused for the row and then the column items, each written right after it is
        // filled; empty lists are skipped.
        ShortArrayBlob blob = new ShortArrayBlob();
        PageRecord pageRecord;
        if (mjCount != 0) {
            blob.WriteShorts(rowItems);
            blob.Write(stream);
        }
        if (mnCount != 0) {
            blob.WriteShorts(columnItems);
            blob.Write(stream);
        }
        if (pageItems.GetCount() != 0) {
            pageRecord = new PageRecord();
            pageRecord.Load(pageItems);
            pageRecord.Write(stream);
        }
        if (dataItems.GetCount() != 0) {
            DataItemRecord dataRecord = new DataItemRecord();
            // Each data item is loaded into the same record object and written separately, giving
            // one record per item.
            for (int i = 0; i < dataItems.GetCount(); i++) {
                dataRecord.Load(dataItems[i].Value);
                dataRecord.Write(stream);
            }
        }
    }
}
