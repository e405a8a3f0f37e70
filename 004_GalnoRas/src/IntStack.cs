/*
 * LIFO stack of ints on an array whose top is items[count-1]. Push doubles capacity, starting at 4
 * from empty, and Pop resets the vacated slot. CopyTo and ToArray emit the top first, while Equals
 * and GetHashCode walk from the bottom. Only the first count slots are compared, so spare capacity
 * never affects equality.
 */
using System;

internal sealed class IntStack
{
    private int[] items;

    private int count;

    /// <summary>
    /// Never assigned, so it stays 0; Pop writes it into each freed slot.
    /// </summary>
    private static int defaultItem;

    public IntStack()
    {
        // All empty-constructed stacks share one zero-length array, which the first Push replaces
        // with a four-slot array.
        this.items = IntStack.emptyItems;
    }

    public IntStack(int capacity)
    {
        ArgumentGuard.CheckNotNegative(capacity, "capacity");
        this.items = new int[capacity];
    }

    public IntStack(int[] array)
    {
        ArgumentGuard.CheckNotNull(array, "array");
        this.count = array.Length;
        this.items = new int[this.count];
        array.CopyTo(this.items, 0);
    }

    public IntStack(IntStack stack)
    {
        ArgumentGuard.CheckNotNull(stack, "stack");
        this.count = stack.count;
        this.items = new int[this.count];
        Array.Copy(stack.items, 0, this.items, 0, this.count);
    }

    private static readonly int[] emptyItems = new int[0];

    private void ThrowIfEmpty()
    {
        if (this.count == 0)
        {
            throw new InvalidOperationException("The stack is empty.");
        }
    }

    public void Clear()
    {
        Array.Clear(this.items, 0, this.count);
        this.count = 0;
    }

    public bool Contains(int item)
    {
        if (this.count == 0)
        {
            return false;
        }
        // Searching backward from count-1 over count elements covers exactly the live slots and
        // ignores stale capacity.
        return Array.LastIndexOf<int>(this.items, item, this.count - 1, this.count) >= 0;
    }

    public void CopyTo(int[] array, int arrayIndex)
    {
        ArgumentGuard.CheckNotNull(array, "array");
        ArgumentGuard.CheckNotNegative(arrayIndex, "arrayIndex");
        // For example, count 3 at arrayIndex 2 needs an array of length at least 5.
        if (arrayIndex + this.count > array.Length)
        {
            throw new ArgumentException("The given array index specifies an invalid offset length.");
        }
        for (int i = 0; i < this.count; i++)
        {
            // Order is reversed: after pushing 1, 2, 3 the array receives 3, 2, 1.
            array[i + arrayIndex] = this.items[this.count - i - 1];
        }
    }

    public int Peek()
    {
        this.ThrowIfEmpty();
        return this.items[this.count - 1];
    }

    public int Pop()
    {
        this.ThrowIfEmpty();
        int index = this.count - 1;
        this.count = index;
        int item = this.items[index];
        this.items[this.count] = IntStack.defaultItem;
        return item;
    }

    public void Push(int item)
    {
        if (this.count == this.items.Length)
        {
            // Capacity grows 0, 4, 8, 16, so a full array is copied only at each doubling.
            int[] array = new int[(this.items.Length == 0) ? 4 : (this.items.Length * 2)];
            Array.Copy(this.items, 0, array, 0, this.count);
            this.items = array;
        }
        this.items[this.count++] = item;
    }

    public int[] ToArray()
    {
        int[] array = new int[this.count];
        this.CopyTo(array, 0);
        return array;
    }

    public void TrimExcess()
    {
        // Shrinks only when count is below 90% of capacity: with capacity 10 the threshold is 9,
        // so count 8 trims to length 8 while count 9 keeps 10.
        int num = (int)(this.items.Length * 0.9);
        if (this.count < num)
        {
            int[] array = new int[this.count];
            Array.Copy(this.items, 0, array, 0, this.count);
            this.items = array;
        }
    }

    public override bool Equals(object other)
    {
        if (other == null)
        {
            return false;
        }
        if (this == other)
        {
            return true;
        }
        // An exact type check, so only another IntStack can compare equal.
        if (other.GetType() != typeof(IntStack))
        {
            return false;
        }
        return this.SequenceEquals((IntStack)other);
    }

    private bool SequenceEquals(IntStack other)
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
        int num = this.Count();
        for (int i = 0; i < this.Count(); i++)
        {
            // The hash starts at count and folds live items bottom to top: items [1,2] give
            // 2*397+1=795, then 795*397+2=315617.
            num = num * 397 + this.items[i];
        }
        return num;
    }

    public int Count()
    {
        return this.count;
    }
}
