/*
 * A growable list of doubles kept in a backing array plus a live count, where only the first count
 * slots hold elements. Adding and inserting go through EnsureCapacity, which grows capacity by
 * doubling and reallocates through SetCapacity. Public range operations validate with CheckIndex,
 * CheckInsertIndex or CheckRange before handing the live span to System.Array methods. Removals
 * shift the tail left and zero the vacated slots. Equals and GetHashCode compare and hash
 * contents, not storage.
 */
using System;

internal sealed class DoubleList
{
    /// <summary>
    /// Backing store; its length is the capacity, and slots from count onward are slack that
    /// removals reset to zero.
    /// </summary>
    double[] items;

    int count;

    /// <summary>
    /// Shared zero-length array used by empty lists, so they allocate nothing; SetCapacity(0)
    /// returns to it.
    /// </summary>
    static readonly double[] EmptyItems = new double[0];

    /// <summary>
    /// Never assigned in this code, so it holds 0.0, the value written into a slot freed by
    /// RemoveAt.
    /// </summary>
    static double defaultValue;

    public DoubleList()
            {
      items = EmptyItems;
    }

    public DoubleList(int capacity)
            {
      ArgumentGuard.altt(capacity, "capacity");
      items = new double[capacity];
    }

    /// <summary>
    /// With copy false the list adopts the caller's array, so writes through either show in the
    /// other until growth reallocates.
    /// </summary>
    public DoubleList(double[] array, bool copy)
            {
      ArgumentGuard.alts(array, "array");
      count = array.Length;
      if (copy)
        {
        items = new double[count];
        array.CopyTo(items, 0);
      }
      else
        items = array;
    }

    public DoubleList(DoubleList list)
            {
      ArgumentGuard.alts(list, "list");
      // ToArray copies only the live elements, so the new list starts with capacity equal to
      // count.
      items = list.ToArray();
      count = list.count;
    }

    public static DoubleList Create()
    {
        return new DoubleList(16);
    }

    public void Add(double value)
            {
      // Grows before writing; at capacity 4 and count 4 the backing array becomes 8 long.
      EnsureCapacity(count + 1);
      var list = items;
      int num = count;
      count = num + 1;
      list[num] = value;
    }

    public void AddRange(double[] array)
{
      InsertRange(count, array);
    }

    public void AddRange(DoubleList list)
{
      InsertRange(count, list);
    }

    public int IndexOf(double value)
{
        return IndexOf(0, count, value);
    }
    public int IndexOf(int index, int length, double value)
            {
      CheckRange(index, length);
                        return ArrayComparer.auwy(items, index, length, value);
    }

    void CheckIndex(int index)
            {
                        ArgumentGuard.alts(index, 0, count - 1, "index");
    }

    void CheckInsertIndex(int index)
            {
                        ArgumentGuard.alts(index, 0, count, "index");
    }

    void CheckRange(int index, int length)
            {
      ArgumentGuard.altt(index, "index");
      ArgumentGuard.altt(length, "count");
      // Rejects a window running past the live elements: with count 5, index 3 and length 3 gives
      // 6 > 5 and throws.
      if (index + length > count)
        throw new ArgumentException("The given index or/and count specify an invalid offset length.");
                    }

    public void Clear()
            {
      // Zeros only the live part; capacity is kept.
      Array.Clear(items, 0, count);
      count = 0;
    }

    public bool Contains(double value)
{
      // An empty list answers false without searching.
      return count == 0 ? false : FindIndex(value) >= 0;
    }

    public void CopyTo(double[] array)
{
      CopyTo(array, 0);
    }

    public void CopyTo(double[] array, int arrayIndex)
            {
      Array.Copy(items, 0, array, arrayIndex, count);
    }

    public void CopyTo(int index, double[] array, int arrayIndex, int length)
            {
      CheckRange(index, length);
      Array.Copy(items, index, array, arrayIndex, length);
    }

    void EnsureCapacity(int min)
            {
            if (items.Length >= min)
                return;
            // Empty storage starts at 4, otherwise capacity doubles, and min wins if still larger:
            // length 8 and min 20 gives 16, raised to 20.
            int num = items.Length == 0 ? 4 : items.Length * 2;
            if (num < min)
                num = min;
            this.SetCapacity(num);
    }

    public DoubleList GetRange(int index, int length)
            {
                        CheckRange(index, length);
                        DoubleList list = new DoubleList(length);
                        Array.Copy(items, index, list.items, 0, length);
                        list.count = length;
                        return list;
    }

    public int FindIndex(double value)
            {
                        return IndexOf(value, 0);
    }

    public int IndexOf(double value, int startIndex)
            {
                        // Searches from startIndex to the end; startIndex equal to count gives an
                        // empty window and -1.
                        return IndexOf(value, startIndex, count - startIndex);
    }

    public int IndexOf(double value, int startIndex, int length)
            {
      CheckRange(startIndex, length);
                        return Array.IndexOf(items, value, startIndex, length);
    }

    public void Insert(int index, double value)
            {
      CheckInsertIndex(index);

      EnsureCapacity(count + 1);

      // Shifts the tail right by one to open the slot; Array.Copy handles the overlap.
      if (index < count)
        Array.Copy(items, index, items, index + 1, count - index);
      items[index] = value;
      count++;
    }

    public void InsertRange(int index, double[] array)
            {
      ArgumentGuard.alts(array, "array");
      InsertRangeCore(index, array, array.Length);
    }
    public void InsertRange(int index, DoubleList list)
            {
      ArgumentGuard.alts(list, "list");
      // Passes list.count, not the backing length, so the other list's slack is not inserted.
      InsertRangeCore(index, list.items, list.count);
    }

    void InsertRangeCore(int index, double[] array, int length)
            {
      CheckInsertIndex(index);
      if (length == 0)
        return;
      EnsureCapacity(count + length);
      // Opens a gap of length slots at index by moving the tail right.
      if (index < count)
        Array.Copy(items, index, items, index + length, count - index);

      // Inserting a list into itself; length then equals count and the source has just been
      // shifted, so the gap is filled from the prefix and the moved tail. For [a,b,c] at index 1:
      // the shift gives [a,b,c,_,b,c], the prefix copy gives [a,a,c,_,b,c], and the tail copy
      // gives [a,a,b,c,b,c].
      if (items == array)
        {
                Array.Copy(items, 0, items, index, index);
                    Array.Copy(items, index + length, items, index * 2, count - index);
      }
      else
        Array.Copy(array, 0, items, index, length);
      count += length;
    }

    public int LastIndexOf(double value)
            {
                        // An empty list returns -1 directly, since CheckIndex would reject
                        // startIndex -1.
                        return count == 0 ? -1 : LastIndexOf(value, count - 1);
    }

    public int LastIndexOf(double value, int startIndex)
            {
                        // Searches backward from startIndex down to the first element.
                        return LastIndexOf(value, startIndex, startIndex + 1);
    }

    public int LastIndexOf(double value, int startIndex, int length)
            {
      CheckIndex(startIndex);
                        // Checks that the backward window stays at or above index 0: with count 5
                        // and startIndex 2, num is 2, so length 3 passes (5 <= 5) and length 4
                        // throws.
                        int num = count - 1 - startIndex;
      CheckRange(num, length);
                        return Array.LastIndexOf(items, value, startIndex, length);
    }

    public bool Remove(double value)
{
      int num = FindIndex(value);
      if (num >= 0)
        {
        RemoveAt(num);
        return true;
      }

      return false;
    }

    public void RemoveAt(int index)
            {
      CheckIndex(index);
      // Decrementing first makes count the index of the old last slot, which is cleared after the
      // shift.
      count--;
      if (index < count)
        Array.Copy(items, index + 1, items, index, count - index);
      items[count] = defaultValue;
    }

    public void RemoveRange(int index, int length)
            {
      CheckRange(index, length);
      if (length == 0)
        return;
      count -= length;
      if (index < count)
        Array.Copy(items, index + length, items, index, count - index);
      // Zeros the length slots vacated at the old end.
      Array.Clear(items, count, length);
    }

    public void Reverse()
{
      Reverse(0, count);
    }

    public void Reverse(int index, int length)
            {
      CheckRange(index, length);
                        Array.Reverse(items, index, length);
    }

    public void Sort()
{
      Sort(0, count);
    }

    public void Sort(int index, int length)
            {
      CheckRange(index, length);
                        Array.Sort<double>(items, index, length);
    }

    public double[] ToArray()
            {
      var list = new double[count];
      Array.Copy(items, 0, list, 0, count);
      return list;
    }

    public override string ToString()
            {
      var stringBuilder = new System.Text.StringBuilder();
      for (int num = 0; num < count; num++)
            {
        if (num != 0)
          stringBuilder.Append(' ');
        stringBuilder.Append(items[num]);
      }

      return stringBuilder.ToString();
    }

    public void TrimExcess()
            {
      // Shrinks only when count is below 90% of capacity: at capacity 10, count 8 shrinks to 8,
      // while count 9 keeps 10.
      int num = (int)(items.Length * 0.9);
      if (count < num)
        this.SetCapacity(count);
    }

    public int GetCapacity()
    {
        return items.Length;
    }

    public void SetCapacity(int value)
            {
      // Returns early when the capacity is unchanged; otherwise a new capacity of 0 switches to
      // EmptyItems and any larger one copies the live elements.
      if (value == items.Length)
        return;
      ArgumentGuard.altt(value, "value");
      if (value < count)
        throw new ArgumentOutOfRangeException("value", "The specified capacity is less than the current size.");
      if (value > 0)
        {
        var list = new double[value];
        if (count > 0)
          Array.Copy(items, 0, list, 0, count);
        items = list;
      }
      else
        items = EmptyItems;
                    }

    public int GetCount()
    {
        return count;
    }

    public double this[int index]
    {
        get
        {
            // Bounds are the live count, not the capacity.
            CheckIndex(index);
            return items[index];
        }

        set
        {
            CheckIndex(index);
            items[index] = value;
        }
    }

    internal bool ContentEquals(DoubleList other)
    {

      if (other == null)
        return false;
      // Reference identity short-circuits, so a list equals itself even when it holds NaN.
      if (this == other)
        return true;
      if (this.GetCount() != other.GetCount())
        return false;

      for (int i = 0; i < this.GetCount(); i++)
        {
        // Uses double comparison, so NaN elements make distinct lists unequal while 0.0 and -0.0
        // match.
        if (this[i] != other[i])
          return false;
      }
      return true;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        if (this == obj)
            return true;
        // Requires the exact runtime type DoubleList.
        return obj.GetType() == typeof(DoubleList) && this.ContentEquals((DoubleList)obj);
    }

    public override int GetHashCode()
    {
        // Hashes contents to agree with Equals; 0.0 and -0.0 hash alike since they compare equal.
        unchecked
        {
            int hash = 17;
            for (int i = 0; i < count; i++)
                hash = hash * 31 + (items[i] == 0 ? 0 : items[i].GetHashCode());
            return hash;
        }
    }
}
