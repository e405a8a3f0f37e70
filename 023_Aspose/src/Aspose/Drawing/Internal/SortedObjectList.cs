/*
 * Maps int keys to objects through two parallel arrays. Only slots below count are live, and keys
 * there stay in ascending order. Add and the indexer setter find the slot by binary search and go
 * through Insert, which grows storage through EnsureCapacity and SetCapacity. RemoveAt shifts
 * later entries down. Key lookups are binary searches, while value lookups scan the live range
 * linearly.
 */
using System;
using System.Diagnostics;

namespace Aspose.Drawing.Internal;

[DebuggerStepThrough]
internal sealed class SortedObjectList
{
  /// <summary>
  /// Ascending and unique within [0, count). Slots past count are spare capacity.
  /// </summary>
  private int[] keys;
  private object[] values;
  private int count;

  public SortedObjectList()
  {
    this.keys = new int[16];
    this.values = new object[16];
  }

  public SortedObjectList(int capacity)
  {
    if (capacity < 0)
      throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405742961));
    // A capacity of 0 gives empty arrays; the first Insert then grows them to 16 slots.
    this.keys = new int[capacity];
    this.values = new object[capacity];
  }

  public void Add(int key, object value)
  {
    int num = ArrayHelper.BinarySearch(this.keys, 0, this.count, key);
    if (num >= 0)
      throw new ArgumentException(ResourceStrings.GetString(-1405742958));
    // A missing key makes BinarySearch return the complement of its insertion point, so ~num puts
    // the key in order. A duplicate key has already thrown above.
    this.Insert(~num, key, value);
  }

  public int GetCapacity() => this.keys.Length;

  public void SetCapacity(int capacity)
  {
    if (capacity == this.keys.Length)
      return;
    if (capacity < this.count)
      throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405742942));
    // A capacity of 0 can only get past the count check on an empty list. It resets storage to 16
    // slots instead of empty arrays.
    if (capacity > 0)
    {
      int[] newKeys = new int[capacity];
      object[] newValues = new object[capacity];
      if (this.count > 0)
      {
        Array.Copy(this.keys, 0, newKeys, 0, this.count);
        Array.Copy(this.values, 0, newValues, 0, this.count);
      }
      this.keys = newKeys;
      this.values = newValues;
    }
    else
    {
      this.keys = new int[16];
      this.values = new object[16];
    }
  }

  public int GetCount() => this.count;

  public void Clear()
  {
    // Reallocating, rather than only zeroing count, also drops the references to old values.
    this.count = 0;
    this.keys = new int[16];
    this.values = new object[16];
  }

  public SortedObjectList Clone()
  {
    // The copy keeps capacity but starts empty; no keys or values are carried over.
    SortedObjectList clone = (SortedObjectList) this.MemberwiseClone();
    clone.count = 0;
    clone.keys = new int[this.keys.Length];
    clone.values = new object[this.values.Length];
    return clone;
  }

  public bool ContainsKey(int key) => this.IndexOfKey(key) >= 0;

  public bool HasKey(int key) => this.IndexOfKey(key) >= 0;

  public bool ContainsValue(object value) => this.IndexOfValue(value) >= 0;

  private void EnsureCapacity(int min)
  {
    // Capacity doubles, for example 16 to 32, unless min is larger.
    int capacity = this.keys.Length == 0 ? 16 : this.keys.Length * 2;
    if (capacity < min)
      capacity = min;
    this.SetCapacity(capacity);
  }

  public object GetValueAt(int index)
  {
    if (index < 0 || index >= this.count)
      throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405742935));
    return this.values[index];
  }

  public int GetKeyAt(int index)
  {
    if (index < 0 || index >= this.count)
      throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405742916));
    return this.keys[index];
  }

  public object this[int key]
  {
    get
    {
      int index = this.IndexOfKey(key);
      // A missing key and a stored null both read as null.
      return index >= 0 ? this.values[index] : (object) null;
    }
    set
    {
      int num = ArrayHelper.BinarySearch(this.keys, 0, this.count, key);
      // An existing key is overwritten in place; otherwise the key is inserted at its sorted
      // position.
      if (num >= 0)
        this.values[num] = value;
      else
        this.Insert(~num, key, value);
    }
  }

  public int IndexOfKey(int key)
  {
    int num = ArrayHelper.BinarySearch(this.keys, 0, this.count, key);
    return num >= 0 ? num : -1;
  }

  /// <summary>
  /// Compares with Equals through Array.IndexOf, only over live slots.
  /// </summary>
  public int IndexOfValue(object value) => Array.IndexOf<object>(this.values, value, 0, this.count);

  private void Insert(int index, int key, object value)
  {
    if (this.count == this.keys.Length)
      this.EnsureCapacity(this.count + 1);
    if (index < this.count)
    {
      // Moves the tail up one slot to open index. This needs the capacity check above to have run
      // first.
      Array.Copy(this.keys, index, this.keys, index + 1, this.count - index);
      Array.Copy(this.values, index, this.values, index + 1, this.count - index);
    }
    this.keys[index] = key;
    this.values[index] = value;
    ++this.count;
  }

  public void RemoveAt(int index)
  {
    if (index < 0 || index >= this.count)
      throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405742909));
    --this.count;
    if (index < this.count)
    {
      Array.Copy(this.keys, index + 1, this.keys, index, this.count - index);
      Array.Copy(this.values, index + 1, this.values, index, this.count - index);
    }
    // Clears the vacated last slot so the removed value is no longer referenced.
    this.keys[this.count] = 0;
    this.values[this.count] = (object) null;
  }

  public void Remove(int key)
  {
    int index = this.IndexOfKey(key);
    // An absent key is ignored without an error.
    if (index < 0)
      return;
    this.RemoveAt(index);
  }

  public void SetValueAt(int index, object value)
  {
    if (index < 0 || index >= this.count)
      throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405742890));
    // Only the value changes, so key order is unaffected.
    this.values[index] = value;
  }

  public void TrimToSize()
  {
    // On an empty list, SetCapacity(0) leaves 16 slots rather than none.
    this.SetCapacity(this.count);
  }
}
