/*
 * Keeps a growable list of ints in an array whose length is the capacity, with size counting the
 * live elements at the front. Every read, search, sort and reverse is bounded by size, not by
 * capacity. Removals shift later elements left and zero the vacated slots. Growth goes through
 * EnsureCapacity and SetCapacity, which reallocate and copy the live prefix.
 */
using System;

internal sealed class IntList
{
    /// <summary>
    /// Backing store: its length is the capacity, and only indices below size hold list elements.
    /// </summary>
    private int[] items;
    private int size;

    public IntList()
    {
        this.items = new int[16];
    }

    /// <summary>
    /// Zero is allowed and yields an empty array, which the first Add grows to 16.
    /// </summary>
    public IntList(int initialCapacity)
    {
        if (initialCapacity < 0) throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923709102));
        this.items = new int[initialCapacity];
    }

	public int GetCapacity()
	{
        return this.items.Length;
    }

	/// <summary>
	/// A new capacity below size throws. A value of 0 (reachable only when the list is empty)
	/// allocates 16 slots instead of an empty array, so TrimToSize on an empty list ends with
	/// capacity 16.
	/// </summary>
	public void SetCapacity(int value)
    {
        if (value == this.items.Length) return;
        if (value < this.size) throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923709145));
		if (value > 0)
        {
            int[] newElements = new int[value];
            if (this.size > 0)
                Array.Copy(this.items, 0, newElements, 0, this.size);
            this.items = newElements;
            return;
        }
        this.items = new int[16];
    }

	public int GetCount()
	{
        return this.size;
    }

	public bool IsFixedSize() { return false; }
	public bool IsReadOnly() { return false; }
	public bool IsSynchronized() { return false; }
	public object SyncRoot() { return this; }
    [System.Runtime.CompilerServices.IndexerName("Item")]
    public int this[int index]
    {
        get
        {
            // The bounds check uses size, so slots between size and capacity cannot be read or
            // written.
            if ((index < 0) || (index >= this.size))
                throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923709140));
            return this.items[index];
        }
        set
        {
            if ((index < 0) || (index >= this.size))
                throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923709135));
            this.items[index] = value;
        }
    }

	/// <summary>
	/// Returns the index the value was stored at, which is the old size.
	/// </summary>
	public int Add(int value)
	{
        if (this.size == this.items.Length)
            this.EnsureCapacity(this.size + 1);
        this.items[this.size] = value;
        int pos = this.size;
        this.size = pos + 1;
        return pos;
    }

	public int BinarySearch(int index, int count, int value)
	{
        if (index < 0) throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923332547));
        if (count < 0) throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923359587));
        // The range index..index+count must lie inside the live elements, e.g. with size 5, index
        // 3 and count 3 throws.
        if (this.size - index < count) throw new ArgumentException(ResourceStrings2.GetString(-923527429));
        return ArrayUtils2.BinarySearch(this.items, index, count, value);
    }

	public int BinarySearch(int value)
	{
        return this.BinarySearch(0, this.GetCount(), value);
    }

	public void Clear()
	{
        Array.Clear(this.items, 0, this.size);
        this.size = 0;
    }

	/// <summary>
	/// The clone's capacity equals the source's size exactly, so cloning an empty list gives
	/// capacity 0.
	/// </summary>
	public IntList Clone()
	{
        IntList ret = new IntList(this.size);
        ret.size = this.size;
        Array.Copy(this.items, 0, ret.items, 0, this.size);
        return ret;
    }

	public bool Contains(int value)
	{
        for (int i = 0; i < this.size; i++)
        {
            if (value == this.items[i]) return true;
        }
        return false;
    }

    /// <summary>
    /// Capacity doubles, or starts at 16 from 0, unless min is larger: a full list of 16 asked for
    /// 17 grows to 32.
    /// </summary>
    private void EnsureCapacity(int min)
    {
        if (this.items.Length < min)
        {
            int num = (this.items.Length == 0) ? 16 : (this.items.Length * 2);
            if (num < min) num = min;
            this.SetCapacity(num);
        }
    }

	public int IndexOf(int value)
	{
        return Array.IndexOf(this.items, value, 0, this.size);
    }

	public int IndexOf(int value, int startIndex)
	{
        // startIndex equal to size is accepted and searches zero elements, returning -1.
        if (startIndex > this.size) throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923709178));
		return Array.IndexOf(this.items, value, startIndex, this.size - startIndex);
    }

	public int IndexOf(int value, int startIndex, int count)
	{
        if (startIndex + count > this.size) throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923709173));
        return Array.IndexOf(this.items, value, startIndex, count);
    }

	/// <summary>
	/// index equal to size appends; otherwise elements from index onward shift right by one before
	/// the write.
	/// </summary>
	public void Insert(int index, int value)
	{
        if (index < 0 || index > this.size) throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923709168));
        if (this.size == this.items.Length)
            this.EnsureCapacity(this.size + 1);
        if (index < this.size)
            Array.Copy(this.items, index, this.items, index + 1, this.size - index);
        this.items[index] = value;
        this.size++;
    }

	public int LastIndexOf(int value)
	{
        // On an empty list this passes startIndex -1 and count 0, and the overload below returns
        // -1 before validating.
        return this.LastIndexOf(value, this.size - 1, this.size);
    }

	public int LastIndexOf(int value, int startIndex)
	{
        if (startIndex >= this.size) throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923708699));
        return this.LastIndexOf(value, startIndex, startIndex + 1);
    }

	public int LastIndexOf(int value, int startIndex, int count)
	{
        if (this.size == 0) return -1;
        // The search runs backward from startIndex over count elements, so count may not exceed
        // startIndex + 1: startIndex 4 allows at most 5, covering indices 0 to 4.
        if ((startIndex < 0) || (count < 0) || (startIndex >= this.size) || (startIndex + 1 < count))
            throw new ArgumentOutOfRangeException((startIndex < 0 || startIndex >= this.size) ? ResourceStrings2.GetString(-923527495) : ResourceStrings2.GetString(-923359587));
        return Array.LastIndexOf(this.items, value, startIndex, count);
    }

	public void Remove(int value)
	{
        int index = this.IndexOf(value);
        if (index >= 0)
            this.RemoveAt(index);
    }

	public void RemoveAt(int index)
	{
        if (index < 0 || index >= this.size) throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923708694));
        // The tail shifts left over the removed slot, and the freed last slot is zeroed so no
        // stale value remains beyond size.
        this.size--;
        if (index < this.size)
            Array.Copy(this.items, index + 1, this.items, index, this.size - index);
        this.items[this.size] = 0;
    }

	public void RemoveRange(int index, int count)
	{
        if (index < 0 || count < 0) throw new ArgumentOutOfRangeException((index < 0) ? ResourceStrings2.GetString(-923332547) : ResourceStrings2.GetString(-923359587));
		if (this.size - index < count) throw new ArgumentException(ResourceStrings2.GetString(-923527429));
        // Worked example: size 6, index 1, count 2 copies indices 3..5 to 1..3, sets size to 4,
        // then zeroes slots 4 and 5.
        if (count <= 0) return;
        int oldSize = this.size;
        this.size -= count;
        if (index < this.size)
            Array.Copy(this.items, index + count, this.items, index, this.size - index);
        while (oldSize > this.size)
            this.items[--oldSize] = 0;
    }

	public void Reverse()
	{
        this.Reverse(0, this.GetCount());
    }

	public void Reverse(int index, int count)
	{
        if (index < 0 || count < 0) throw new ArgumentOutOfRangeException((index < 0) ? ResourceStrings2.GetString(-923332547) : ResourceStrings2.GetString(-923359587));
		if (this.size - index < count) throw new ArgumentException(ResourceStrings2.GetString(-923527429));
        Array.Reverse(this.items, index, count);
    }

	public void Sort()
	{
        this.Sort(0, this.GetCount());
    }

	public void Sort(int index, int count)
	{
        if (index < 0 || count < 0) throw new ArgumentOutOfRangeException((index < 0) ? ResourceStrings2.GetString(-923332547) : ResourceStrings2.GetString(-923359587));
		if (this.size - index < count) throw new ArgumentException(ResourceStrings2.GetString(-923527429));
        Array.Sort(this.items, index, count);
    }

	public int[] ToArray()
	{
        int[] newElements = new int[this.size];
        Array.Copy(this.items, 0, newElements, 0, this.size);
        return newElements;
    }

	public void TrimToSize()
	{
        // Shrinks the capacity to the live count, except that an empty list ends with 16 (see
        // SetCapacity).
        this.SetCapacity(this.size);
    }

	/// <summary>
	/// Joins the elements with single spaces, e.g. 1, 2, 3 gives "1 2 3", and returns an empty
	/// string for an empty list.
	/// </summary>
	public override string ToString()
	{
        System.Text.StringBuilder ret = new System.Text.StringBuilder();
        for (int i = 0; i < this.GetCount(); i++)
        {
            ret.Append(this[i]);
            if (i < this.GetCount() - 1) ret.Append(' ');
        }
		return ret.ToString();
    }
}
