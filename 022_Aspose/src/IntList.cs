/*
 * Growable list of int backed by an array plus a count of used slots. The indexer, ToArray and the
 * range checks expose only the first count slots, and the removal methods zero any slot they
 * vacate. Add and Insert grow the array through EnsureCapacity, which doubles it and goes through
 * SetCapacity. The search, reverse and sort methods check that index and length fit within count,
 * then defer to System.Array or ArrayHelper3.
 */
using System;

internal sealed class IntList {
    private int[] items;
    private int count;

    public IntList() {
        // A default-constructed list starts with 16 slots.
        items = new int[16];
    }

    public IntList(int capacity) {
        if (capacity < 0) {
            throw new System.ArgumentOutOfRangeException(StringTable.DecodeString(2109587002));
        }

        // A capacity of zero is allowed; the first Add then grows the array to 16 through
        // EnsureCapacity.
        items = new int[capacity];
    }

    public int GetCapacity() {
        return items.Length;
    }

    /// <summary>
    /// An unchanged capacity does nothing. A capacity below count throws, which also rejects any
    /// negative value because count is never negative. A positive capacity reallocates and copies
    /// only the used slots. Zero, reachable only when count is 0, gives a fresh 16-slot array
    /// rather than an empty one.
    /// </summary>
    public void SetCapacity(int capacity) {
        if (capacity != items.Length) {
            if (capacity < count) {
                throw new System.ArgumentOutOfRangeException(StringTable.DecodeString(2109586977));
            }

            if (capacity > 0) {
                var array = new int[capacity];
                if (count > 0) {
                    System.Array.Copy(items, 0, array, 0, count);
                }

                items = array;
                return;
            }

            items = new int[16];
        }
    }

    public int GetCount() {
        return count;
    }

    public bool IsReadOnly() {
        return false;
    }

    public bool IsFixedSize() {
        return false;
    }

    public bool IsSynchronized() {
        return false;
    }

    public object GetSyncRoot() {
        return this;
    }

    public int this[int index] {
        get {
            if (index < 0 || index >= count) {
                throw new System.ArgumentOutOfRangeException(StringTable.DecodeString(2109586988));
            }

            return items[index];
        }
        set {
            if (index < 0 || index >= count) {
                throw new System.ArgumentOutOfRangeException(StringTable.DecodeString(2109587035));
            }

            items[index] = value;
        }
    }

    public int Add(int value) {
        if (count == items.Length) {
            EnsureCapacity(count + 1);
        }

        items[count] = value;
        // Returns the slot the value landed in, then increments count; the first Add returns 0.
        return count++;
    }

    public int BinarySearch(int index, int length, int value) {
        if (index < 0 || length < 0) {
            throw new System.ArgumentOutOfRangeException(index < 0 ? StringTable.DecodeString(2109504703) : StringTable.DecodeString(2109587014));
        }

        if (count - index < length) {
            throw new System.ArgumentException(StringTable.DecodeString(2109587058));
        }

        // The range has been checked against count; the result convention is ArrayHelper3's.
        return ArrayHelper3.BinarySearch(items, index, length, value);
    }

    public int BinarySearch(int value) {
        return BinarySearch(0, GetCount(), value);
    }

    public void Clear() {
        // Only the used slots are zeroed; the capacity is kept.
        global::System.Array.Clear(items, 0, count);
        count = 0;
    }

    public IntList Clone() {
        // The copy's capacity equals count, so a clone of an empty list has a zero-length array
        // that grows to 16 on its first Add.
        var copy = new IntList(count);
        copy.count = count;
        System.Array.Copy(items, 0, copy.items, 0, count);
        return copy;
    }

    public bool Contains(int value) {
        for (var i = 0; i < count; i++) {
            if (value == items[i]) {
                return true;
            }
        }

        return false;
    }

    private void EnsureCapacity(int minimum) {
        if (items.Length < minimum) {
            // For example, a full 16-slot list grows to 32 and a zero-length array grows to 16. If
            // doubling still falls short of minimum, minimum is used instead.
            var newCapacity = items.Length == 0 ? 16 : items.Length * 2;
            if (newCapacity < minimum) {
                newCapacity = minimum;
            }

            SetCapacity(newCapacity);
        }
    }

    public int IndexOf(int value) {
        return System.Array.IndexOf(items, value, 0, count);
    }

    public int IndexOf(int value, int startIndex) {
        // A startIndex equal to count is allowed; it searches an empty range and returns -1.
        if (startIndex > count) {
            throw new System.ArgumentOutOfRangeException(StringTable.DecodeString(2109587044));
        }

        return System.Array.IndexOf(items, value, startIndex, count - startIndex);
    }

    public int IndexOf(int value, int startIndex, int length) {
        if (startIndex + length > count) {
            throw new System.ArgumentOutOfRangeException(StringTable.DecodeString(2109586835));
        }

        return System.Array.IndexOf(items, value, startIndex, length);
    }

    public void Insert(int index, int value) {
        if (index < 0 || index > count) {
            throw new System.ArgumentOutOfRangeException(StringTable.DecodeString(2109586846));
        }

        // Growing first gives the shift below room for one more slot.
        if (count == items.Length) {
            EnsureCapacity(count + 1);
        }

        if (index < count) {
            // Shifts the tail up one slot to open the gap at index.
            System.Array.Copy(items, index, items, index + 1, count - index);
        }

        items[index] = value;
        count++;
    }

    public int LastIndexOf(int value) {
        // For an empty list this passes -1 and 0, and the three-argument overload returns -1
        // before it validates anything.
        return LastIndexOf(value, count - 1, count);
    }

    public int LastIndexOf(int value, int startIndex) {
        if (startIndex >= count) {
            throw new System.ArgumentOutOfRangeException(StringTable.DecodeString(2109586821));
        }

        // Searches backward from startIndex down to index 0.
        return LastIndexOf(value, startIndex, startIndex + 1);
    }

    public int LastIndexOf(int value, int startIndex, int length) {
        if (count == 0) {
            return -1;
        }

        if (startIndex < 0 || length < 0) {
            throw new System.ArgumentOutOfRangeException(startIndex < 0 ? StringTable.DecodeString(2109586864) : StringTable.DecodeString(2109587014));
        }

        // Searches length items backward, ending at startIndex; for example, startIndex 4 and
        // length 3 checks slots 4, 3 and 2.
        if (startIndex < count && length <= startIndex + 1) {
            return System.Array.LastIndexOf(items, value, startIndex, length);
        }

        throw new System.ArgumentOutOfRangeException(startIndex >= count ? StringTable.DecodeString(2109586864) : StringTable.DecodeString(2109587014));
    }

    public void Remove(int value) {
        // Removes only the first occurrence; a missing value is ignored.
        var index = IndexOf(value);
        if (index >= 0) {
            RemoveAt(index);
        }
    }

    public void RemoveAt(int index) {
        if (index < 0 || index >= count) {
            throw new System.ArgumentOutOfRangeException(StringTable.DecodeString(2109586849));
        }

        count--;
        if (index < count) {
            // Shifts the tail down over the removed slot, then zeroes the vacated last slot.
            System.Array.Copy(items, index + 1, items, index, count - index);
        }

        items[count] = 0;
    }

    public void RemoveRange(int index, int length) {
        if (index < 0 || length < 0) {
            throw new System.ArgumentOutOfRangeException(index < 0 ? StringTable.DecodeString(2109504703) : StringTable.DecodeString(2109587014));
        }

        if (count - index < length) {
            throw new System.ArgumentException(StringTable.DecodeString(2109587058));
        }

        // A zero length passes validation and changes nothing.
        if (length <= 0) {
            return;
        }

        var oldCount = count;
        // For example, removing index 1 with length 2 from 5 items: count becomes 3, slots 3 and 4
        // move to 1 and 2, and the loop zeroes slots 4 and 3.
        count -= length;
        if (index < count) {
            System.Array.Copy(items, index + length, items, index, count - index);
        }

        while (oldCount > count) {
            items[--oldCount] = 0;
        }
    }

    public void Reverse() {
        Reverse(0, GetCount());
    }

    public void Reverse(int index, int length) {
        if (index < 0 || length < 0) {
            throw new System.ArgumentOutOfRangeException(index < 0 ? StringTable.DecodeString(2109504703) : StringTable.DecodeString(2109587014));
        }

        if (count - index < length) {
            throw new System.ArgumentException(StringTable.DecodeString(2109587058));
        }

        System.Array.Reverse(items, index, length);
    }

    public void Sort() {
        Sort(0, GetCount());
    }

    public void Sort(int index, int length) {
        if (index < 0 || length < 0) {
            throw new System.ArgumentOutOfRangeException(index < 0 ? StringTable.DecodeString(2109504703) : StringTable.DecodeString(2109587014));
        }

        if (count - index < length) {
            throw new System.ArgumentException(StringTable.DecodeString(2109587058));
        }

        System.Array.Sort(items, index, length);
    }

    public int[] ToArray() {
        var array = new int[count];
        System.Array.Copy(items, 0, array, 0, count);
        return array;
    }

    public void TrimToSize() {
        // On an empty list this calls SetCapacity(0), which leaves 16 slots rather than none.
        SetCapacity(count);
    }

    public override string ToString() {
        // Values are joined by single spaces with no trailing space; an empty list gives an empty
        // string.
        var stringBuilder = new System.Text.StringBuilder();
        for (var i = 0; i < GetCount(); i++) {
            stringBuilder.Append(this[i]);
            if (i < GetCount() - 1) {
                stringBuilder.Append(' ');
            }
        }

        return stringBuilder.ToString();
    }
}
