/*
 * A growable stack of ints backed by an array, where items[0] is the bottom and items[count-1] is
 * the top. Push doubles the capacity, starting from 4, when the array is full, and Pop resets the
 * vacated slot. CopyTo and ToArray emit the top first, while Equals and GetHashCode walk the live
 * slots bottom first.
 */
using System;

internal sealed class IntStack
{
    private int[] items;
    private int count;
    /// <summary>
    /// Value written into slots freed by Pop; it is never assigned here, so it stays 0.
    /// </summary>
    private static int emptySlot;

    public IntStack()
    {
        // Shares one static empty array until the first Push allocates a real one.
        this.items = EmptyItems;
    }

    public IntStack(int capacity)
    {
        ArgumentGuard.RequireNonNegative(capacity, StringTable2.Lookup(-2076872793));
        this.items = new int[capacity];
    }

    public IntStack(int[] values)
    {
        ArgumentGuard.Require(values, StringTable2.Lookup(-2076872752));
        // Keeps the given order, so the last element of values becomes the top.
        this.count = values.Length;
        this.items = new int[this.count];
        values.CopyTo(this.items, 0);
    }

    public IntStack(IntStack other)
    {
        ArgumentGuard.Require(other, StringTable2.Lookup(-2076876362));
        // Copies only the live slots, so the new capacity equals other's count.
        this.count = other.count;
        this.items = new int[this.count];
        Array.Copy(other.items, 0, this.items, 0, this.count);
    }

    private static readonly int[] EmptyItems = new int[0];

    private void EnsureNotEmpty()
    {
        if (this.count == 0)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2076876382));
        }
    }

    public void Clear()
    {
        // Zeroes only the live slots and keeps the capacity.
        Array.Clear(this.items, 0, this.count);
        this.count = 0;
    }

    public bool Contains(int value)
    {
        if (this.count == 0)
        {
            return false;
        }
        // Searches backward from the top over the count live slots only, so spare capacity, which
        // may hold zeros, is never matched.
        return Array.LastIndexOf(this.items, value, this.count - 1, this.count) >= 0;
    }

    public void CopyTo(int[] array, int index)
    {
        ArgumentGuard.Require(array, StringTable2.Lookup(-2076872752));
        ArgumentGuard.RequireNonNegative(index, StringTable2.Lookup(-2076876344));
        // For count 3 and index 2, the array needs a length of at least 5.
        if (index + this.count > array.Length)
        {
            throw new ArgumentException(StringTable2.Lookup(-2076876289));
        }
        for (int i = 0; i < this.count; i++)
        {
            // Writes the top first: a stack holding 1, 2, 3 with 3 on top yields 3, 2, 1 starting
            // at index.
            array[i + index] = this.items[this.count - i - 1];
        }
    }

    public int Peek()
    {
        this.EnsureNotEmpty();
        return this.items[this.count - 1];
    }

    public int Pop()
    {
        this.EnsureNotEmpty();
        this.count--;
        int value = this.items[this.count];
        this.items[this.count] = emptySlot;
        return value;
    }

    public void Push(int value)
    {
        if (this.count == this.items.Length)
        {
            // Capacity grows 0 → 4 → 8 → 16, with live items copied across before the old array is
            // dropped.
            int[] grown = new int[this.items.Length == 0 ? 4 : this.items.Length * 2];
            Array.Copy(this.items, 0, grown, 0, this.count);
            this.items = grown;
        }
        this.items[this.count++] = value;
    }

    public int[] ToArray()
    {
        int[] result = new int[this.count];
        this.CopyTo(result, 0);
        return result;
    }

    public void TrimExcess()
    {
        // Shrinks to exactly count only when less than 90% is used. With capacity 10 the threshold
        // is 9, so 8 items trim to capacity 8, but 9 items are left as they are.
        int threshold = (int)(this.items.Length * 0.9);
        if (this.count < threshold)
        {
            int[] trimmed = new int[this.count];
            Array.Copy(this.items, 0, trimmed, 0, this.count);
            this.items = trimmed;
        }
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (this == obj)
        {
            return true;
        }
        if (obj.GetType() != typeof(IntStack))
        {
            return false;
        }
        return this.EqualsCore((IntStack)obj);
    }

    private bool EqualsCore(IntStack other)
    {
        if (other == null)
        {
            return false;
        }
        if (this == other)
        {
            return true;
        }
        if (this.Count() != other.Count())
        {
            return false;
        }

        // Compares the live slots bottom first and ignores capacity, so stacks with the same items
        // but different array lengths are equal.
        for (int i = 0; i < this.Count(); i++)
        {
            if (this.items[i] != other.items[i])
            {
                return false;
            }
        }
        return true;
    }

    public override int GetHashCode()
    {
        int hash = this.Count();
        for (int i = 0; i < this.Count(); i++)
        {
            // Multiplying by 397 makes the hash order-sensitive. Starting from count 2, the stack
            // 1, 2 gives (2*397+1)*397+2 = 315617, while 2, 1 gives 316013. The arithmetic wraps
            // on overflow in the default unchecked context.
            hash = hash * 397 + this.items[i].GetHashCode();
        }
        return hash;
    }

    public int Count()
    {
        return this.count;
    }
}
