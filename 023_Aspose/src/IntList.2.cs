/*
 * Growable list of ints backed by an array, in which count marks how many leading slots are in
 * use. Indexing and the range methods check their bounds against count rather than capacity, then
 * hand the work to Array methods. The removal methods and Clear zero the freed slots, and growth
 * doubles the capacity.
 */
using System;

internal sealed class IntList
{
    private int[] items;

    private int count;

    /// <summary>
    /// The default capacity is 16.
    /// </summary>
    public IntList()
    {
        this.items = new int[16];
    }

    /// <summary>
    /// length sets the starting capacity; 0 is allowed, and the first Add then grows the list to
    /// 16.
    /// </summary>
    public IntList(int length) 
    {
        if (length < 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405742041));
        }
        this.items = new int[length];
    }

    public int Capacity() 
    {
        return this.items.Length;
    }

    /// <summary>
    /// A value below count throws. A positive value copies the live items into a new array. A zero
    /// or negative value, which gets past the check only when the list is empty, gives a 16-slot
    /// array rather than an empty one.
    /// </summary>
    public void Capacity(int value)
    {
        if (value != this.items.Length)
        {
            if (value < this.count)
            {
                throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405742038));
            }
            if (value > 0)
            {
                int[] array = new int[value];
                if (this.count > 0)
                {
                    Array.Copy(this.items, 0, array, 0, this.count);
                }
                this.items = array;
                return;
            }
            this.items = new int[16];
        }
    }

    public int Count()
    {
        return this.count;
    }

    public bool IsFixedSize()
    {
        return false;
    }

    public bool IsReadOnly()
    {
        return false;
    }

    public bool IsSynchronized()
    {
        return false;
    }

    public object SyncRoot()
    {
        return this;
    }

    /// <summary>
    /// Slots beyond count cannot be reached, even when they are within capacity.
    /// </summary>
    public int this[int index]
    {
        get
        {
            if (index < 0 || index >= this.count)
            {
                throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405742031));
            }
            return this.items[index];
        }
        set
        {
            if (index < 0 || index >= this.count)
            {
                throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405742012));
            }
            this.items[index] = value;
        }
    }

    /// <summary>
    /// Returns the new item's index, which is the count before the add.
    /// </summary>
    public int Add(int item)
    {
        if (this.count == this.items.Length)
        {
            this.EnsureCapacity(this.count + 1);
        }
        this.items[this.count] = item;
        return this.count++;
    }

    /// <summary>
    /// Checks the range against count, so the search never reads unused slots.
    /// </summary>
    public int BinarySearch(int startIndex, int count, int value) 
    {
        if (startIndex < 0 || count < 0)
        {
            throw new ArgumentOutOfRangeException(startIndex < 0 ? ResourceStrings.GetString(-1405741985) : ResourceStrings.GetString(-1405742005));
        }
        if (this.count - startIndex < count)
        {
            throw new ArgumentException(ResourceStrings.GetString(-1405741981));
        }
        return ArrayHelper.BinarySearch(this.items, startIndex, count, value);
    }

    public int BinarySearch(int value)
    {
        return BinarySearch(0, this.Count(), value);
    }

    public void Clear()
    {
        // Only the used slots are zeroed, because the rest are already zero.
        Array.Clear(this.items, 0, this.count);
        this.count = 0;
    }

    /// <summary>
    /// The clone's capacity equals count exactly, so an empty list clones to zero capacity, which
    /// grows to 16 on the first Add.
    /// </summary>
    public IntList Clone() 
    {
        IntList i = new IntList(this.count);
        i.count = this.count;
        Array.Copy(this.items, 0, i.items, 0, this.count);
        return i;
    }

    public bool Contains(int item)
    {
        for (int j = 0; j < this.count; j++)
        {
            if (item == this.items[j])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Capacity doubles, with 16 used for an empty array, and min wins if it is larger still; a
    /// full list of 16 grows to 32.
    /// </summary>
    private void EnsureCapacity(int min)
    {
        if (this.items.Length < min)
        {
            int num = (this.items.Length == 0) ? 16 : (this.items.Length * 2);
            if (num < min)
            {
                num = min;
            }
            this.Capacity(num);
        }
    }

    public int IndexOf(int item)
    {
        return Array.IndexOf(this.items, item, 0, this.count);
    }

    /// <summary>
    /// index equal to count gives an empty search range and returns -1; Array.IndexOf itself
    /// rejects a negative index.
    /// </summary>
    public int IndexOf(int item, int index) 
    {
        if (index > this.count)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405741955));
        }
        return Array.IndexOf(this.items, item, index, this.count - index);
    }

    /// <summary>
    /// Only the upper end is checked here; Array.IndexOf rejects negative values.
    /// </summary>
    public int IndexOf(int item, int index, int count) 
    {
        if (index + count > this.count)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405741696));
        }
        return Array.IndexOf(this.items, item, index, count);
    }

    /// <summary>
    /// index equal to count appends. Otherwise the tail shifts right by one through an overlapping
    /// Array.Copy, so inserting 9 at 1 into [1, 2, 3] gives [1, 9, 2, 3].
    /// </summary>
    public void Insert(int index, int value) 
    {
        if (index < 0 || index > this.count)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405741673));
        }
        if (this.count == this.items.Length)
        {
            this.EnsureCapacity(this.count + 1);
        }
        if (index < this.count)
        {
            Array.Copy(this.items, index, this.items, index + 1, this.count - index);
        }
        this.items[index] = value;
        this.count++;
    }

    /// <summary>
    /// An empty list returns -1 through the early guard in the three-argument overload, before
    /// startIndex -1 could be rejected.
    /// </summary>
    public int LastIndexOf(int item)
    {
        return this.LastIndexOf(item, this.count - 1, this.count);
    }

    public int LastIndexOf(int item, int index) 
    {
        if (index >= this.count)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405741670));
        }
        // Searches from index back to the start, which is index + 1 elements.
        return this.LastIndexOf(item, index, index + 1);
    }

    public int LastIndexOf(int value, int startIndex, int count)
    {
        if (this.count == 0)
        {
            return -1;
        }
        if (startIndex < 0 || count < 0)
        {
            throw new ArgumentOutOfRangeException(startIndex < 0 ? ResourceStrings.GetString(-1405741663) : ResourceStrings.GetString(-1405742005));
        }
        // count may not exceed startIndex + 1, so the window from startIndex - count + 1 up to
        // startIndex never starts below 0.
        if (startIndex >= this.count || count > startIndex + 1)
        {
            throw new ArgumentOutOfRangeException(startIndex >= this.count ? ResourceStrings.GetString(-1405741663) : ResourceStrings.GetString(-1405742005));
        }
        return Array.LastIndexOf(this.items, value, startIndex, count);
    }

    /// <summary>
    /// Removes only the first occurrence; a missing item is ignored.
    /// </summary>
    public void Remove(int item)
    {
        int num = this.IndexOf(item);
        if (num >= 0)
        {
            this.RemoveAt(num);
        }
    }

    public void RemoveAt(int index)
    {
        if (index < 0 || index >= this.count)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405741634));
        }
        // count drops first, the tail shifts left, and the vacated last slot is zeroed;
        // RemoveAt(0) on [4, 5, 6] leaves [5, 6] with slot 2 set to 0.
        this.count--;
        if (index < this.count)
        {
            Array.Copy(this.items, index + 1, this.items, index, this.count - index);
        }
        this.items[this.count] = 0;
    }

    public void RemoveRange(int index, int count) 
    {
        if (index < 0 || count < 0)
        {
            throw new ArgumentOutOfRangeException(index < 0 ? ResourceStrings.GetString(-1405741985) : ResourceStrings.GetString(-1405742005));
        }
        if (this.count - index < count)
        {
            throw new ArgumentException(ResourceStrings.GetString(-1405741981));
        }
        // With count 5, RemoveRange(1, 2) leaves count 3: items 3 and 4 move to slots 1 and 2,
        // then slots 4 and 3 are zeroed.
        if (count > 0)
        {
            int i = this.count;
            this.count -= count;
            if (index < this.count)
            {
                Array.Copy(this.items, index + count, this.items, index, this.count - index);
            }
            while (i > this.count)
            {
                this.items[--i] = 0;
            }
        }
    }

    public void Reverse()
    {
        this.Reverse(0, this.Count());
    }

    public void Reverse(int index, int count) 
    {
        if (index < 0 || count < 0)
        {
            throw new ArgumentOutOfRangeException(index < 0 ? ResourceStrings.GetString(-1405741985) : ResourceStrings.GetString(-1405742005));
        }
        // Same validation as in RemoveRange: the range must lie within count.
        if (this.count - index < count)
        {
            throw new ArgumentException(ResourceStrings.GetString(-1405741981));
        }
        Array.Reverse(this.items, index, count);
    }

    public void Sort()
    {
        this.Sort(0, this.Count());
    }

    public void Sort(int index, int count) 
    {
        if (index < 0 || count < 0)
        {
            throw new ArgumentOutOfRangeException(index < 0 ? ResourceStrings.GetString(-1405741985) : ResourceStrings.GetString(-1405742005));
        }
        // Only used slots are sorted, so unused zeros never mix in.
        if (this.count - index < count)
        {
            throw new ArgumentException(ResourceStrings.GetString(-1405741981));
        }
        Array.Sort(this.items, index, count);
    }

    public int[] ToArray()
    {
        int[] array = new int[this.count];
        Array.Copy(this.items, 0, array, 0, this.count);
        return array;
    }

    public void TrimToSize()
    {
        // On an empty list this goes through the Capacity setter and gives 16 slots, not 0.
        this.Capacity(this.count);
    }

    /// <summary>
    /// Values are separated by single spaces, for example "1 2 3".
    /// </summary>
    public override string ToString()
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        for (int i = 0; i < this.Count(); i++)
        {
            stringBuilder.Append(this[i]);
            if (i < this.Count() - 1)
            {
                stringBuilder.Append(' ');
            }
        }
        return stringBuilder.ToString();
    }
}
