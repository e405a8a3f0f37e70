/*
 * Keeps items in an object array owned by the subclass, where the first count slots are in use and
 * each slot's integer key is read through KeyAt. Subclasses supply the array through GetItems,
 * SetItems and CreateItems. The base class grows, shrinks and moves the array contents with
 * Array.Copy and keeps count up to date. FindIndex uses a binary search, so it depends on the keys
 * being ordered.
 */
using System;

internal abstract class ObjectListBase : IKeyedSource
{
    internal int count;

    public abstract int KeyAt(int index);

    protected abstract object[] GetItems();

    protected abstract void SetItems(object[] items);

    protected abstract object[] CreateItems(int capacity);

    public int Count()
    {
        return this.count;
    }

    public IProgressTracker GetEnumerator()
    {
        return new IndexEnumerator(this);
    }

    public bool IsReadOnly()
    {
        return true;
    }

    public virtual int[] ToArray()
    {
        int[] keys = new int[this.count];
        for (int i = 0; i < keys.Length; i++)
        {
            keys[i] = this.KeyAt(i);
        }
        return keys;
    }

    public int FindIndex(int key, int start, int end)
    {
        // An empty list returns -1; a start at or past the end returns -count - 1, so count 5 and
        // start 7 give -6; a negative end means the last item.
        if (this.count < 1)
        {
            return -1;
        }
        if (start < 0)
        {
            start = 0;
        }
        else if (start >= this.count)
        {
            return -this.count - 1;
        }
        if (end < 0)
        {
            end = this.count - 1;
        }
        return BinarySearchHelper.BinarySearchIndexedBounded(this, key, start, end);
    }

    public virtual void ShiftItems(int index, int delta)
    {
        // Both branches shrink the list. A negative delta removes -delta items ending at index:
        // count 10, index 4, delta -2 moves items 5-9 to 3-7 and leaves count 8.
        if (delta < 0)
        {
            index++;
            if (this.count > index)
            {
                Array.Copy(this.GetItems(), index, this.GetItems(), index + delta, this.count - index);
            }
            this.count += delta;
            return;
        }
        // A positive delta removes delta items starting at index: count 10, index 2, delta 3 gives
        // count 7 and moves items 5-9 down to 2-6.
        this.count -= delta;
        if (this.count > index)
        {
            Array.Copy(this.GetItems(), index + delta, this.GetItems(), index, this.count - index);
        }
    }

    public virtual int RemoveItems(int start, int end)
    {
        // end is inclusive, and a negative end removes everything from start without copying. With
        // count 10, range 2-4 moves items 5-9 down to slot 2, returns 3 and leaves count 7.
        if (start < 0)
        {
            start = 0;
        }
        if (end < 0)
        {
            end = this.count;
        }
        else
        {
            end++;
            if (this.count > end)
            {
                Array.Copy(this.GetItems(), end, this.GetItems(), start, this.count - end);
            }
        }
        end -= start;
        this.count -= end;
        return end;
    }

    public int GetRangeLength(int start, int end)
    {
        // Applies the same bound rules as RemoveItems but only returns the length and changes
        // nothing.
        if (start < 0)
        {
            start = 0;
        }
        if (end < 0)
        {
            end = this.count;
        }
        else
        {
            end++;
        }
        return end - start;
    }

    public virtual void EnsureCapacity(int capacity)
    {
        if (this.GetItems().Length < capacity)
        {
            // Grows to at least double the current length, so repeated calls reallocate rarely; an
            // empty array jumps straight to capacity.
            object[] items = this.CreateItems(Math.Max(capacity, this.GetItems().Length << 1));
            Array.Copy(this.GetItems(), 0, items, 0, this.count);
            this.SetItems(items);
        }
    }

    public virtual void Reset(int capacity)
    {
        this.count = 0;
        // The array is replaced only to make it smaller; a capacity of -1, or one at least the
        // current length, keeps the current array.
        if (capacity > -1 && capacity < this.GetItems().Length)
        {
            this.SetItems(this.CreateItems(capacity));
        }
    }

    public virtual bool TryGrow(int threshold, int extra)
    {
        // Reallocation here only ever produces a smaller array: it trims spare room when more than
        // threshold slots are unused.
        if (threshold == -1 || extra < 0)
        {
            return false;
        }
        object[] items = this.GetItems();
        // A threshold below -1 is a percentage of the length: length 200 and threshold -11 give 10
        // percent, which is 20 slots.
        if (threshold < -1)
        {
            threshold = (int)((float)items.Length / 100f * (float)(-threshold - 1));
        }
        if (items.Length <= this.count + threshold)
        {
            return false;
        }
        // The new length is count plus extra: with length 200, count 50, threshold 20 and extra
        // 10, the array becomes 60 long and true is returned.
        extra += this.count;
        if (items.Length <= extra)
        {
            return false;
        }
        object[] newItems = this.CreateItems(extra);
        Array.Copy(items, 0, newItems, 0, this.count);
        this.SetItems(newItems);
        return true;
    }

    public virtual int InsertItem(int index, object item)
    {
        if (index < 0)
        {
            index = this.count;
        }
        object[] items = this.GetItems();
        if (this.count == items.Length)
        {
            // A full array doubles, or starts at 16 when empty, and the items are copied around a
            // one-slot gap at index.
            object[] newItems = this.CreateItems((this.count > 0) ? (this.count << 1) : 16);
            if (index > 0)
            {
                Array.Copy(items, 0, newItems, 0, index);
            }
            if (index < this.count)
            {
                Array.Copy(items, index, newItems, index + 1, this.count - index);
            }
            this.SetItems(newItems);
            items = newItems;
        }
        else if (index < this.count)
        {
            Array.Copy(items, index, items, index + 1, this.count - index);
        }
        items[index] = item;
        this.count++;
        return index;
    }

    public virtual int InsertItems(int index, object[] source, int sourceIndex, int length)
    {
        if (index < 0)
        {
            index = this.count;
        }
        object[] items = this.GetItems();
        // Needs room for count + length; otherwise it grows to that size or to double the length,
        // whichever is larger.
        if (this.count + length > items.Length)
        {
            object[] newItems = this.CreateItems(Math.Max(this.count + length, items.Length << 1));
            if (index > 0)
            {
                Array.Copy(items, 0, newItems, 0, index);
            }
            if (index < this.count)
            {
                Array.Copy(items, index, newItems, index + length, this.count - index);
            }
            this.SetItems(newItems);
            items = newItems;
        }
        else if (index < this.count)
        {
            Array.Copy(items, index, items, index + length, this.count - index);
        }
        Array.Copy(source, sourceIndex, items, index, length);
        this.count += length;
        // Returns the insert position, which is the old count when index was negative.
        return index;
    }
}
