/*
 * Exposes a fixed-size, long-indexed list whose elements live in a ChunkedBuffer, behind both the
 * generic and non-generic list interfaces. Searches, copies and fills first check their ranges
 * against the buffer length. They then walk the buffer with a ChunkEnumerator, which starts at a
 * given index, or a BatchedEnumerator, which is given a range end, and stop after count elements.
 * Copies take a buffer-to-buffer path for another SegmentedList, a bulk path for T0[] and
 * element-by-element indexing for any other IList. Element access, capacity and the dirty flag all
 * forward to the one buffer, which Dispose releases.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed partial class SegmentedList<T0> : ICloneable, IList<T0>, ICollection<T0>, IEnumerable<T0>, IEnumerable, IList, ICollection, IDisposable
{
    /// <summary>
    /// Holds every element; all reads, writes, searches and copies below go through it, and Dispose
    /// releases it.
    /// </summary>
    private readonly ChunkedBuffer<T0> buffer;
    /// <summary>
    /// Kept so that GetRange and Clone can create new lists with the same settings.
    /// </summary>
    private readonly QueueSettings settings;
    /// <summary>
    /// A private lock object handed out through SyncRoot; no member here takes it.
    /// </summary>
    private readonly object syncRoot;

    /// <summary>
    /// Creates a list of length elements, each starting as defaultValue. A null queueSettings is
    /// replaced by QueueSettings.CreateDefault() before the buffer is built from it.
    /// </summary>
    public SegmentedList(long length, T0 defaultValue, QueueSettings queueSettings)
    {
        syncRoot = new object();
        settings = queueSettings ?? QueueSettings.CreateDefault();
        buffer = new ChunkedBuffer<T0>(length, settings, defaultValue);
    }

    /// <summary>
    /// Scans the whole list with object.Equals, so a null item matches null elements and value
    /// types compare through their Equals; the first match ends the scan.
    /// </summary>
    public bool Contains(T0 item) {
        foreach (T0 current in this) {
            if (object.Equals(item, current)) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Stops at the first element the predicate accepts; an empty list returns false without
    /// calling match.
    /// </summary>
    public bool Exists(Predicate<T0> match) {
        if (match == null) {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923755124), ResourceStrings2.GetString(-923755119));
        }
        foreach (T0 current in this) {
            if (match.Invoke(current)) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns false at the first rejected element; an empty list returns true, since no element
    /// fails.
    /// </summary>
    public bool TrueForAll(Predicate<T0> match) {
        if (match == null) {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923755156), ResourceStrings2.GetString(-923755119));
        }
        foreach (T0 current in this) {
            if (!match.Invoke(current)) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Collects matches in list order into a new array; no matches gives an empty array, not null.
    /// </summary>
    public T0[] FindAll(Predicate<T0> match) {
        if (match == null) {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923755189), ResourceStrings2.GetString(-923755119));
        }
        List<T0> found = new List<T0>();
        foreach (T0 current in this) {
            if (match.Invoke(current)) {
                found.Add(current);
            }
        }
        return found.ToArray();
    }
    public long FindIndex(Predicate<T0> match) {
        return FindIndexInRange(0L, CountItems(), match);
    }
    /// <summary>
    /// Searches from startIndex to the end; a startIndex equal to the count yields a zero-length
    /// range and so returns -1.
    /// </summary>
    public long FindIndex(long startIndex, Predicate<T0> match) {
        return FindIndexInRange(startIndex, CountItems() - startIndex, match);
    }
    /// <summary>
    /// The checks run in this order: startIndex must lie in 0..count, count must not be negative,
    /// the range must end within the list, and match must be set. A zero count returns -1 before
    /// any enumerator is built.
    /// </summary>
    public long FindIndexInRange(long startIndex, long count, Predicate<T0> match) {
        if (startIndex < 0L || startIndex > CountItems()) {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923755184), ResourceStrings2.GetString(-923755227));
        }
        if (count < 0L) {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923754781), ResourceStrings2.GetString(-923697758));
        }
        if (startIndex + count > CountItems()) {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923754776), ResourceStrings2.GetString(-923754755));
        }
        if (match == null) {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923754823), ResourceStrings2.GetString(-923755119));
        }
        if (count == 0L) {
            return -1L;
        }
        // Walks forward from startIndex and counts down, so at most count elements are tested; for
        // startIndex 3 and count 2 it tests indexes 3 and 4, then returns -1 if neither matches.
        RingEnumerator<T0> enumerator = new ChunkEnumerator<T0>(buffer, startIndex, true);
        while (enumerator.MoveNext()) {
            if (match.Invoke(enumerator.Current)) {
                // GetIndex reports the enumerator's own position, so the result is an absolute
                // list index, not an offset into the range.
                return enumerator.GetIndex();
            }
            if ((count = count - 1L) == 0L) {
                break;
            }
        }

        return -1L;
    }

    public long FindLastIndex(Predicate<T0> match)
    {
        return FindLastIndexInRange(0L, CountItems(), match);
    }

    /// <summary>
    /// Unlike List&lt;T&gt;.FindLastIndex, startIndex here is the first index of the range, which
    /// then runs to the end of the list.
    /// </summary>
    public long FindLastIndex(long startIndex, Predicate<T0> match)
    {
        return FindLastIndexInRange(startIndex, CountItems() - startIndex, match);
    }

    public long FindLastIndexInRange(long startIndex, long count, Predicate<T0> match) {
        if (startIndex < 0L || startIndex > CountItems()) {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923754866), ResourceStrings2.GetString(-923755227));
        }
        if (count < 0L) {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923754861), ResourceStrings2.GetString(-923697758));
        }
        if (startIndex + count > CountItems()) {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923754856), ResourceStrings2.GetString(-923754755));
        }
        if (match == null) {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923754899), ResourceStrings2.GetString(-923755119));
        }
        if (count == 0L) {
            return -1L;
        }
        // The enumerator is given the range end, startIndex + count, rather than its start; for
        // startIndex 2 and count 3 it receives 5, and the countdown still limits the test to count
        // elements.
        RingEnumerator<T0> enumerator = new BatchedEnumerator<T0>(buffer, startIndex + count, true);
        while (enumerator.MoveNext()) {
            if (match.Invoke(enumerator.Current)) {
                return enumerator.GetIndex();
            }
            if ((count = count - 1L) == 0L) {
                break;
            }
        }

        return -1L;
    }
    /// <summary>
    /// The long result is cast to int; -1 stays -1.
    /// </summary>
    public int IndexOf(T0 item) {
        return (int)IndexOfInRange(item, 0L, CountItems());
    }
    public long IndexOfFrom(T0 item, long startIndex) {
        return IndexOfInRange(item, startIndex, CountItems() - startIndex);
    }
    /// <summary>
    /// Same validation and countdown as FindIndexInRange, with object.Equals in place of a
    /// predicate, so there is no null check on the item.
    /// </summary>
    public long IndexOfInRange(T0 item, long startIndex, long count) {
        if (startIndex < 0L || startIndex > CountItems()) {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923754894), ResourceStrings2.GetString(-923755227));
        }
        if (count < 0L) {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923754937), ResourceStrings2.GetString(-923697758));
        }
        if (startIndex + count > CountItems()) {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923754932), ResourceStrings2.GetString(-923754755));
        }
        if (count == 0L) {
            return -1L;
        }
        RingEnumerator<T0> enumerator = new ChunkEnumerator<T0>(buffer, startIndex, true);
        while (enumerator.MoveNext()) {
            if (object.Equals(enumerator.Current, item)) {
                return enumerator.GetIndex();
            }
            if ((count = count - 1L) == 0L) {
                break;
            }
        }

        return -1L;
    }
    public long LastIndexOf(T0 item) {
        return LastIndexOfInRange(item, 0L, CountItems());
    }
    public long LastIndexOfFrom(T0 item, long startIndex) {
        return LastIndexOfInRange(item, startIndex, CountItems() - startIndex);
    }
    /// <summary>
    /// Mirrors IndexOfInRange but hands BatchedEnumerator the range end, startIndex + count, as
    /// FindLastIndexInRange does.
    /// </summary>
    public long LastIndexOfInRange(T0 item, long startIndex, long count) {
        if (startIndex < 0L || startIndex > CountItems()) {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923754927), ResourceStrings2.GetString(-923755227));
        }
        if (count < 0L) {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923754970), ResourceStrings2.GetString(-923697758));
        }
        if (startIndex + count > CountItems()) {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923754965), ResourceStrings2.GetString(-923754755));
        }
        if (count == 0L) {
            return -1L;
        }
        RingEnumerator<T0> enumerator = new BatchedEnumerator<T0>(buffer, startIndex + count, true);
        while (enumerator.MoveNext()) {
            if (object.Equals(enumerator.Current, item)) {
                return enumerator.GetIndex();
            }
            if ((count = count - 1L) == 0L) {
                break;
            }
        }

        return -1L;
    }
    public void CopyAllTo(IList<T0> target) {
        CopyRangeTo(0L, target, 0L, CountItems());
    }
    /// <summary>
    /// Copies the first count elements into target, starting at target index 0.
    /// </summary>
    public void CopyAllTo(IList<T0> target, int count) {
        CopyRangeTo(0L, target, 0L, count);
    }
    public void CopyRangeTo(IList<T0> target, int targetIndex, int count) {
        CopyRangeTo(0L, target, targetIndex, count);
    }
    /// <summary>
    /// Copies count elements from sourceIndex into target starting at targetIndex, overwriting
    /// existing entries. The target is never grown, so its current length must already cover
    /// targetIndex + count.
    /// </summary>
    public void CopyRangeTo(long sourceIndex, IList<T0> target, long targetIndex, long count) {
        if (target == null) {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923754960), ResourceStrings2.GetString(-923755003));
        }
        if (sourceIndex < 0L) {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923754524), ResourceStrings2.GetString(-923754519));
        }
        if (targetIndex < 0L) {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923754583), ResourceStrings2.GetString(-923754562));
        }
        if (count < 0L) {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923754685), ResourceStrings2.GetString(-923760671));
        }
        if (sourceIndex + count > LongCount()) {
            throw new ArgumentException(ResourceStrings2.GetString(-923323261), ResourceStrings2.GetString(-923754680));
        }
        // Another SegmentedList is copied buffer to buffer, and its LongCount is used for the room
        // check.
        if (target is SegmentedList<T0> targetList) {
            if (targetIndex + count > targetList.LongCount()) {
                throw new ArgumentException(ResourceStrings2.GetString(-923323261), ResourceStrings2.GetString(-923758345));
            }
            ChunkedBuffer<T0>.CopyBetween(buffer, sourceIndex, targetList.buffer, targetIndex, count);
        } else if (target is T0[] targetArray) {
            if (targetIndex + count > targetArray.Length) {
                throw new ArgumentException(ResourceStrings2.GetString(-923323261), ResourceStrings2.GetString(-923758345));
            }
            buffer.Write(sourceIndex, targetArray, targetIndex, count);
        } else {
            if (targetIndex + count > target.Count) {
                throw new ArgumentException(ResourceStrings2.GetString(-923323261), ResourceStrings2.GetString(-923758345));
            }

            // Any other IList is filled one element at a time through its int indexer, so
            // targetIndex is cast to int here.
            int index = (int)targetIndex;
            while (count-- > 0L)
            {
                target[index++] = GetAt(sourceIndex++);
            }
        }
    }
    /// <summary>
    /// Counterpart of CopyRangeTo that writes into this list. The range targetIndex..targetIndex +
    /// count must fit the current length, and source must hold sourceIndex + count items.
    /// </summary>
    public void CopyRangeFrom(long targetIndex, IList<T0> source, long sourceIndex, long count) {
        if (source == null) {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923758437), ResourceStrings2.GetString(-923758496));
        }
        if (targetIndex < 0L) {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923758524), ResourceStrings2.GetString(-923754519));
        }
        if (sourceIndex < 0L) {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923758519), ResourceStrings2.GetString(-923758498));
        }
        if (count < 0L) {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923758563), ResourceStrings2.GetString(-923760671));
        }
        if (targetIndex + count > LongCount()) {
            throw new ArgumentException(ResourceStrings2.GetString(-923323261), ResourceStrings2.GetString(-923754680));
        }
        if (source is SegmentedList<T0> sourceList) {
            if (sourceIndex + count > sourceList.LongCount()) {
                throw new ArgumentException(ResourceStrings2.GetString(-923323261), ResourceStrings2.GetString(-923758110));
            }
            ChunkedBuffer<T0>.CopyBetween(sourceList.buffer, sourceIndex, buffer, targetIndex, count);
        } else if (source is T0[] sourceArray) {
            if (sourceIndex + count > sourceArray.Length) {
                throw new ArgumentException(ResourceStrings2.GetString(-923323261), ResourceStrings2.GetString(-923758110));
            }
            buffer.Read(targetIndex, sourceArray, sourceIndex, count);
        } else {
            if (sourceIndex + count > source.Count) {
                throw new ArgumentException(ResourceStrings2.GetString(-923323261), ResourceStrings2.GetString(-923758110));
            }

            // Plain lists are read by enumeration rather than by index: the first sourceIndex
            // items are skipped, then count items are written. For sourceIndex 2 and count 2 over
            // a, b, c, d, e, items a and b are skipped, and c and d land at targetIndex and
            // targetIndex + 1.
            foreach (T0 item in source)
            {
                // Handles a count of zero before any item is written.
                if (count <= 0L) {
                    break;
                }
                if (sourceIndex <= 0L) {
                    SetAt(targetIndex++, item);
                    if ((count = count - 1L) <= 0L) {
                        break;
                    }
                } else {
                    sourceIndex--;
                }
            }
        }
    }

    /// <summary>
    /// Builds a new list of count elements with this list's settings and fills it from index; the
    /// source list is left unchanged.
    /// </summary>
    public SegmentedList<T0> GetRange(int index, int count) {
        if (index < 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923758208), ResourceStrings2.GetString(-923758187));
        }
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923758251), ResourceStrings2.GetString(-923760671));
        }
        if (index + count > CountItems())
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923323261), ResourceStrings2.GetString(-923758246));
        }
        SegmentedList<T0> range = new SegmentedList<T0>(count, settings);
        CopyRangeTo(index, range, 0L, count);
        return range;
    }

    /// <summary>
    /// Produces a list of the same length and settings and copies every element into it.
    /// </summary>
    public object Clone()
    {
        SegmentedList<T0> copy = new SegmentedList<T0>(CountItems(), settings);
        CopyAllTo(copy);
        return copy;
    }
    /// <summary>
    /// Validates the range, then passes index, count and readOnly on to the buffer's span
    /// enumeration.
    /// </summary>
    public IEnumerable<BufferSlice<T0>> EnumerateChunks(long index, long count, bool readOnly) {
        if (index < 0L) {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923757831), ResourceStrings2.GetString(-923757874));
        }
        if (count < 0L) {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923757950), ResourceStrings2.GetString(-923697758));
        }
        if (index + count > LongCount()) {
            throw new ArgumentException(ResourceStrings2.GetString(-923359587), ResourceStrings2.GetString(-923757929));
        }
        return buffer.EnumerateSpans(index, count, readOnly);
    }
    /// <summary>
    /// Casts the long length to int, so lists longer than int.MaxValue need LongCount.
    /// </summary>
    public int CountItems()
    {
        return (int)buffer.GetLength();
    }
    public long LongCount()
    {
        return buffer.GetLength();
    }
    /// <summary>
    /// Capacity and the dirty flag below are read and written on buffer.Chunks, not on the list
    /// itself.
    /// </summary>
    public long LongCapacity()
    {
        return buffer.Chunks.GetLength();
    }

    public void SetLongCapacity(long capacity)
    {
        buffer.Chunks.SetLength(capacity);
    }

    public bool GetDirty()
    {
        return buffer.Chunks.GetEnabled();
    }

    public void SetDirty(bool dirty)
    {
        buffer.Chunks.SetEnabled(dirty);
    }

    public int Count {
        get
        {
            return CountItems();
        }
    }
    public object SyncRoot
    {
        get
        {
            return syncRoot;
        }
    }
    /// <summary>
    /// Reports false: the members shown here never lock syncRoot
    /// themselves.
    /// </summary>
    public bool IsSynchronized
    {
        get
        {
            return false;
        }
    }
    public bool IsReadOnly
    {
        get
        {
            return false;
        }
    }
    public bool IsFixedSize
    {
        get
        {
            return true;
        }
    }
    /// <summary>
    /// The cast throws InvalidCastException for an item of the wrong type. The returned value is
    /// the last index after the add, which IList.Add reports as the new item's position.
    /// </summary>
    public int Add(object item)
    {
        Add((T0)item);
        return CountItems() - 1;
    }
    public void CopyTo(T0[] array, int arrayIndex)
    {
        if (array == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923758037), ResourceStrings2.GetString(-923755003));
        }
        // Copies the whole list, so the array needs room for CountItems() elements from
        // arrayIndex.
        CopyRangeTo(0L, array, arrayIndex, CountItems());
    }
    public void CopyTo(Array array, int arrayIndex)
    {
        // An array that is not a T0[] becomes null through the as cast, so it triggers the
        // ArgumentNullException in CopyTo(T0[], int).
        CopyTo(array as T0[], arrayIndex);
    }
    /// <summary>
    /// Removes every equal element, not just the first. Each found index is inserted at the front,
    /// so the indexes end up in descending order. Removing the highest first keeps the lower ones
    /// valid: matches at 2 and 5 give [5, 2].
    /// </summary>
    public bool Remove(T0 item)
    {
        List<int> indexes = new List<int>();
        int index = -1;
        do {
            // Searching resumes one past the last hit; once index + 1 reaches the count the range
            // is empty, and the -1 result ends the loop.
            index = (int)IndexOfFrom(item, index + 1);
            if (index >= 0) {
                indexes.Insert(0, index);
            }
        } while (index >= 0);

        foreach (int found in indexes) {
            RemoveAt(found);
        }
        return indexes.Count > 0;
    }

    public void Remove(object item)
    {
        Remove((T0)item);
    }
    public void Insert(int index, object item)
    {
        Insert(index, (T0)item);
    }
    public bool Contains(object item)
    {
        return Contains((T0)item);
    }

    public int IndexOf(object item)
    {
        return IndexOf((T0)item);
    }
    public void Dispose()
    {
        buffer.Dispose();
    }
    public IEnumerator<T0> GetEnumerator()
    {
        return new ChunkEnumerator<T0>(buffer, true);
    }
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public void ForEach(Action<T0> action)
    {
        if (action == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923757629), ResourceStrings2.GetString(-923757624));
        }
        foreach (T0 item in this)
        {
            action.Invoke(item);
        }
    }
    /// <summary>
    /// The int index widens to long for the buffer.
    /// </summary>
    public T0 this[int index]
    {
        get {
            return buffer.ReadAt(index);
        }
        set {
            buffer.WriteAt(index, value);
        }
    }
    public T0 GetAt(long index)
    {
        return buffer.ReadAt(index);
    }

    public void SetAt(long index, T0 value)
    {
        buffer.WriteAt(index, value);
    }

    object IList.this[int index]
    {
        get {
            return (object)this[index];
        }
        set {
            this[index] = (T0)value;
        }
    }

    /// <summary>
    /// Delegates to buffer.ResetAll rather than changing the length.
    /// </summary>
    public void Clear()
    {
        buffer.ResetAll();
    }
    public void Fill(T0 value)
    {
        FillRange(value, 0, CountItems());
    }
    /// <summary>
    /// Validated like the searches; a zero count returns before an enumerator is created.
    /// </summary>
    public void FillRange(T0 value, int startIndex, int count)
    {
        if (startIndex < 0 || startIndex > CountItems())
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923757662), ResourceStrings2.GetString(-923755227));
        }
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923757641), ResourceStrings2.GetString(-923697758));
        }
        if (startIndex + count > CountItems())
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923757636), ResourceStrings2.GetString(-923754755));
        }
        if (count == 0)
        {
            return;
        }
        // This enumerator is built with the flag false, where the read paths pass true. Each
        // visited slot is overwritten until count reaches zero.
        ChunkEnumerator<T0> enumerator = new ChunkEnumerator<T0>(buffer, (long)startIndex, false);
        while (enumerator.MoveNext())
        {
            enumerator.Write(value);
            if ((count = count - 1) == 0)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Does nothing when length already equals LongCount; a negative length throws, and any other
    /// value is passed to buffer.EnsureCapacity.
    /// </summary>
    public void Truncate(long length)
    {
        if (length != LongCount())
        {
            if (length < 0L)
            {
                throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923757695), ResourceStrings2.GetString(-923757674));
            }
            buffer.EnsureCapacity(length);
        }
    }

    /// <summary>
    /// Applies the Reset(int, int) overload to the full range from 0 to CountItems().
    /// </summary>
    public void Reset()
    {
        Reset(0, CountItems());
    }
}
