/*
 * Maps int keys to objects through two parallel arrays kept sorted by key, so lookups are binary
 * searches while inserts and removals shift the tail; count marks how many leading slots are live,
 * and growth doubles the capacity starting from 16.
 */
using System;
using System.Diagnostics;

[DebuggerStepThrough]
internal sealed class SortedKeyList
{
  private int[] keys;
  private object[] values;
  private int count;

  public SortedKeyList() : this(16)
  {
  }

  public SortedKeyList(int capacity)
  {
    if (capacity < 0)
      throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923523025));
    this.keys = new int[capacity];
    this.values = new object[capacity];
  }

  public void Add(int index, object value)
  {
    // A negative search result is the complement of the insertion point, which Insert uses; a key
    // that is already present throws here instead of being overwritten as the indexer setter does.
    int index1 = ArrayUtils.BinarySearch(this.keys, 0, this.count, index);
    if (index1 >= 0)
      throw new ArgumentException(ResourceStrings2.GetString(-923523020));
    this.Insert(~index1, index, value);
  }

  public int GetCapacity() => this.keys.Length;

  public void SetCapacity(int capacity)
  {
    if (capacity == this.keys.Length)
      return;
    if (capacity < this.count)
      throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923523068));
    // A capacity of zero, as from Trim on an empty list, resets to 16 slots instead of zero-length
    // arrays.
    if (capacity > 0)
    {
      int[] sourceArray = new int[capacity];
      object[] destinationArray = new object[capacity];
      if (this.count > 0)
      {
        Array.Copy((Array) this.keys, 0, (Array) sourceArray, 0, this.count);
        Array.Copy((Array) this.values, 0, (Array) destinationArray, 0, this.count);
      }
      this.keys = sourceArray;
      this.values = destinationArray;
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
    this.count = 0;
    this.keys = new int[16];
    this.values = new object[16];
  }

  public SortedKeyList Clone()
  {
    // The clone keeps only the capacity: its count is zero and its arrays are new and empty, so no
    // entries are copied.
    SortedKeyList list = (SortedKeyList) this.MemberwiseClone();
    list.count = 0;
    list.keys = new int[this.keys.Length];
    list.values = new object[this.values.Length];
    return list;
  }

  public bool ContainsKey(int key) => this.IndexOfKey(key) >= 0;

  public bool IsKeyPresent(int key) => this.IndexOfKey(key) >= 0;

  public bool ContainsValue(object value) => this.IndexOfValue(value) >= 0;

  private void EnsureCapacity(int min)
  {
    // Doubles the current length, for example 16 to 32, starts at 16 when a constructor capacity
    // of 0 left zero-length arrays, and never goes below min.
    int capacity = this.keys.Length == 0 ? 16 : this.keys.Length * 2;
    if (capacity < min)
      capacity = min;
    this.SetCapacity(capacity);
  }

  public object GetValueAt(int index)
  {
    if (index < 0 || index >= this.count)
      throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923523063));
    return this.values[index];
  }

  public int GetKeyAt(int index)
  {
    if (index < 0 || index >= this.count)
      throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923523042));
    return this.keys[index];
  }

  public object this[int key]
  {
    get
    {
      int index = this.IndexOfKey(key);
      // A missing key yields null, which cannot be told apart from a stored null value.
      return index >= 0 ? this.values[index] : (object) null;
    }
    set
    {
      int index = ArrayUtils.BinarySearch(this.keys, 0, this.count, key);
      if (index >= 0)
        this.values[index] = value;
      else
        this.Insert(~index, key, value);
    }
  }

  public int IndexOfKey(int key)
  {
    int num = ArrayUtils.BinarySearch(this.keys, 0, this.count, key);
    return num >= 0 ? num : -1;
  }

  /// <summary>
  /// Searches only the live prefix, so stale slots beyond count are never matched; equality follows
  /// Array.IndexOf.
  /// </summary>
  public int IndexOfValue(object value)
  {
    return Array.IndexOf<object>(this.values, value, 0, this.count);
  }

  private void Insert(int index, int key, object value)
  {
    // The list grows only when full and before shifting, so moving count - index entries one slot
    // to the right always fits.
    if (this.count == this.keys.Length)
      this.EnsureCapacity(this.count + 1);
    if (index < this.count)
    {
      Array.Copy((Array) this.keys, index, (Array) this.keys, index + 1, this.count - index);
      Array.Copy((Array) this.values, index, (Array) this.values, index + 1, this.count - index);
    }
    this.keys[index] = key;
    this.values[index] = value;
    ++this.count;
  }

  public void RemoveAt(int index)
  {
    if (index < 0 || index >= this.count)
      throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923522589));
    --this.count;
    if (index < this.count)
    {
      Array.Copy((Array) this.keys, index + 1, (Array) this.keys, index, this.count - index);
      Array.Copy((Array) this.values, index + 1, (Array) this.values, index, this.count - index);
    }
    // The vacated last slot is cleared so the array stops holding a reference to the removed
    // value.
    this.keys[this.count] = 0;
    this.values[this.count] = (object) null;
  }

  public void Remove(int key)
  {
    int index = this.IndexOfKey(key);
    // An absent key is ignored here, whereas RemoveAt throws on an index outside the live range.
    if (index < 0)
      return;
    this.RemoveAt(index);
  }

  public void SetValueAt(int index, object value)
  {
    if (index < 0 || index >= this.count)
      throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923522584));
    this.values[index] = value;
  }

  public void Trim() => this.SetCapacity(this.count);
}
