/*
 * Holds an int-keyed hash table for reference values, a shared empty enumerable, and a hyperlink
 * diff. The table keeps parallel arrays: buckets hold the head slot of each chain, and next links
 * slots within a chain and also chains freed slots. A hashCodes entry of -1 marks a slot as free,
 * which lookups, ContainsValue and enumeration rely on, and a version counter bumped by every
 * change lets enumerators detect edits. The hyperlink comparer aligns two element arrays with
 * NodeAligner, walks the aligned pairs, and tags each element as inserted, deleted, changed or
 * unchanged, renaming it and suffixing its description in place.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class IntKeyDictionary<T0>
  where T0 : class
{
  /// <summary>
  /// Head slot index for each bucket, or -1 for an empty bucket.
  /// </summary>
  private int[] buckets;
  private int[] hashCodes;
  /// <summary>
  /// Next slot in the same chain or, for a freed slot, the next free slot; -1 ends either list.
  /// </summary>
  private int[] next;
  private int[] keys;
  private List<T0> values;
  /// <summary>
  /// Number of slots ever used, freed ones included; the live entry count is count minus freeCount.
  /// </summary>
  private int count;
  private int version;
  /// <summary>
  /// Most recently freed slot, which Insert reuses first; -1 when no slot is free.
  /// </summary>
  private int freeList;
  private int freeCount;
  private IntKeyDictionary<T0>.DictionaryEnumerable enumerable;
  private readonly int emptyKey;
  private readonly T0 emptyValue;

  /// <summary>
  /// A capacity of zero leaves buckets null, and the first Insert then calls Initialize(0).
  /// </summary>
  public IntKeyDictionary(int capacity)
  {
    ArgumentGuard.NotNegative(capacity, "capacity");
    if (capacity <= 0)
      return;
    this.Initialize(capacity);
  }

  /// <summary>
  /// Sizes the new table from the source's live count, and the null test in the chained call lets
  /// the NotNull check in the body see a null source.
  /// </summary>
  public IntKeyDictionary(IntKeyDictionary<T0> dictionary)
    : this(dictionary != null ? dictionary.LiveCount() : 0)
  {
    ArgumentGuard.NotNull(dictionary, "dictionary");
    // Copies live entries only, in slot order, so freed slots of the source are not carried over.
    IntKeyDictionary<T0>.Enumerator2 enumerator = dictionary.CreateEnumerator();
    while (enumerator.MoveNext())
      this.Add(enumerator.CurrentKey(), enumerator.CurrentValue());
  }

  public void Add(int key, T0 value) => this.Insert(key, value, true);

  /// <summary>
  /// Only the first count slots are cleared, since slots beyond count were never written; freeList
  /// and freeCount reset because every slot becomes unused.
  /// </summary>
  public void Clear()
  {
    if (this.count == 0)
      return;
    IntKeyDictionary<T0>.FillWithEmpty(this.buckets);
    Array.Clear(this.hashCodes, 0, this.count);
    Array.Clear(this.next, 0, this.count);
    Array.Clear(this.keys, 0, this.count);
    // values is a List, so it is cleared element by element to drop the references it holds.
    for (int index = 0; index < this.count; ++index)
      this.values[index] = default (T0);
    this.freeList = -1;
    this.count = 0;
    this.freeCount = 0;
    ++this.version;
  }

  /// <summary>
  /// -1 is the empty marker for bucket heads and chain ends.
  /// </summary>
  private static void FillWithEmpty(int[] array)
  {
    int length = array.Length;
    for (int index = 0; index < length; ++index)
      array[index] = -1;
  }

  public bool ContainsKey(int key) => this.FindEntry(key) >= 0;

  /// <summary>
  /// Linear scan over used slots that skips freed ones (hashCodes below zero); a null value matches
  /// a stored null.
  /// </summary>
  public bool ContainsValue(T0 value)
  {
    for (int index = 0; index < this.count; ++index)
    {
      if (this.hashCodes[index] >= 0 && IntKeyDictionary<T0>.ValuesEqual(this.values[index], value))
        return true;
    }
    return false;
  }

  public IntKeyDictionary<T0>.Enumerator2 CreateEnumerator() => new IntKeyDictionary<T0>.Enumerator2(this);

  /// <summary>
  /// Walks the chain of the key's bucket and returns the slot index, or -1 when the key is absent
  /// or nothing was ever inserted.
  /// </summary>
  private int FindEntry(int key)
  {
    if (this.buckets != null)
    {
      int hash = IntKeyDictionary<T0>.GetHash(key);
      for (int index = this.buckets[hash % this.buckets.Length]; index >= 0; index = this.next[index])
      {
        if (this.hashCodes[index] == hash && IntKeyDictionary<T0>.KeysEqual(this.keys[index], key))
          return index;
      }
    }
    return -1;
  }

  /// <summary>
  /// All arrays and the values list share one length from FloatComparer.GetPrime, and values is
  /// padded with defaults so slots can be assigned by index without Add.
  /// </summary>
  private void Initialize(int capacity)
  {
    int length = FloatComparer.GetPrime(capacity);
    this.buckets = new int[length];
    IntKeyDictionary<T0>.FillWithEmpty(this.buckets);
    this.hashCodes = new int[length];
    this.next = new int[length];
    this.keys = new int[length];
    this.values = new List<T0>(length);
    for (int index = 0; index < length; ++index)
      this.values.Add(default (T0));
    this.freeList = -1;
  }

  /// <summary>
  /// With add true a duplicate key throws; with add false, as the indexer setter passes, the
  /// existing value is overwritten.
  /// </summary>
  private void Insert(int key, T0 value, bool add)
  {
    if (this.buckets == null)
      this.Initialize(0);
    int hash = IntKeyDictionary<T0>.GetHash(key);
    int index1 = this.buckets[hash % this.buckets.Length];
    while (index1 >= 0)
    {
      if (this.hashCodes[index1] == hash && IntKeyDictionary<T0>.KeysEqual(this.keys[index1], key))
      {
        if (add)
          throw new InvalidOperationException("A value with the specified key has already been added.");
        this.values[index1] = value;
        ++this.version;
        return;
      }
      index1 = this.next[index1];
    }
    int index2;
    // A freed slot is reused before the table grows.
    if (this.freeCount > 0)
    {
      index2 = this.freeList;
      this.freeList = this.next[index2];
      --this.freeCount;
    }
    else
    {
      // The table is full only when every slot up to the array length has been used and none is
      // free.
      if (this.count == this.hashCodes.Length)
        this.Resize();
      index2 = this.count;
      ++this.count;
    }
    // Recomputed because Resize may have changed buckets.Length. The new slot becomes the chain
    // head: for example, hash 10 with 7 buckets lands in bucket 3, its next takes bucket 3's old
    // head, and bucket 3 then points to it.
    int index3 = hash % this.buckets.Length;
    this.hashCodes[index2] = hash;
    this.next[index2] = this.buckets[index3];
    this.keys[index2] = key;
    this.values[index2] = value;
    this.buckets[index3] = index2;
    ++this.version;
  }

  /// <summary>
  /// Grows to FloatComparer.GetPrime(count * 2) and rebuilds every chain from the stored hashes, so
  /// keys are not hashed again; Resize runs only when no slot is free, so every copied slot is
  /// live.
  /// </summary>
  private void Resize()
  {
    int length1 = FloatComparer.GetPrime(this.count * 2);
    int[] numArray1 = new int[length1];
    IntKeyDictionary<T0>.FillWithEmpty(numArray1);
    int[] numArray2 = new int[length1];
    Array.Copy(this.hashCodes, 0, numArray2, 0, this.count);
    int[] numArray3 = new int[length1];
    int[] numArray4 = new int[length1];
    Array.Copy(this.keys, 0, numArray4, 0, this.count);
    this.keys = numArray4;
    // Pads values up to the new array length so the new slots can be assigned by index.
    for (int index = this.count; index < length1; ++index)
      this.values.Add(default (T0));
    for (int index = 0; index < this.count; ++index)
    {
      // Rechains in slot order, pushing each slot onto its bucket's head, so each chain ends up in
      // reverse slot order.
      int num = numArray2[index] % length1;
      numArray3[index] = numArray1[num];
      numArray1[num] = index;
    }
    this.buckets = numArray1;
    this.hashCodes = numArray2;
    this.next = numArray3;
  }

  /// <summary>
  /// num2 trails one slot behind the current one so a removed slot can be unlinked from the middle
  /// of a chain as well as from its head.
  /// </summary>
  public bool Remove(int key)
  {
    if (this.buckets != null)
    {
      int hash = IntKeyDictionary<T0>.GetHash(key);
      int index1 = hash % this.buckets.Length;
      int num2 = -1;
      for (int index2 = this.buckets[index1]; index2 >= 0; index2 = this.next[index2])
      {
        if (this.hashCodes[index2] == hash && IntKeyDictionary<T0>.KeysEqual(this.keys[index2], key))
        {
          if (num2 < 0)
            this.buckets[index1] = this.next[index2];
          else
            this.next[num2] = this.next[index2];
          // -1 marks the slot as free for enumeration and ContainsValue, and the slot is pushed
          // onto the free list through next.
          this.hashCodes[index2] = -1;
          this.next[index2] = this.freeList;
          this.keys[index2] = this.emptyKey;
          this.values[index2] = this.emptyValue;
          this.freeList = index2;
          ++this.freeCount;
          ++this.version;
          return true;
        }
        num2 = index2;
      }
    }
    return false;
  }

  /// <summary>
  /// Masking the sign bit keeps the hash non-negative, so it works as a modulo bucket index and can
  /// never equal the -1 free marker.
  /// </summary>
  private static int GetHash(int key) => PrimitiveHashCodes.ComputeHash(key) & int.MaxValue;

  private static bool KeysEqual(int first, int second) => first == second;

  private static bool ValuesEqual(T0 first, T0 second)
  {
    if (first != null)
      return first.Equals(second);
    return second == null;
  }

  public static bool IsNull(T0 value) => value == null;

  public int LiveCount() => this.count - this.freeCount;

  /// <summary>
  /// One enumerable is cached per dictionary, and each GetEnumerator call on it starts a fresh
  /// enumerator.
  /// </summary>
  public IEnumerable<T0> AsEnumerable()
  {
    if (this.enumerable == null)
      this.enumerable = new IntKeyDictionary<T0>.DictionaryEnumerable(this);
    return this.enumerable;
  }

  /// <summary>
  /// A missing key reads as default (null) instead of throwing; setting a key adds or overwrites
  /// it.
  /// </summary>
  public T0 this[int key]
  {
    get
    {
      int index = this.FindEntry(key);
      return index < 0 ? default (T0) : this.values[index];
    }
    set => this.Insert(key, value, false);
  }

  /// <summary>
  /// Walks the slots directly, uses index -1 for both not started and finished, and fails once the
  /// dictionary's version differs from the one captured at creation.
  /// </summary>
  public sealed class Enumerator2
  {
    private readonly IntKeyDictionary<T0> dictionary;
    private readonly int version;
    private int index;

    internal Enumerator2(IntKeyDictionary<T0> dictionary)
    {
      this.dictionary = dictionary;
      this.version = dictionary.version;
      this.index = -1;
    }

    public bool MoveNext()
    {
      this.CheckVersion();
      // Skips freed slots; after the last slot the index returns to -1, so CurrentKey and
      // CurrentValue throw until Reset and MoveNext run again.
      while (++this.index < this.dictionary.count)
      {
        if (this.dictionary.hashCodes[this.index] >= 0)
          return true;
      }
      this.index = -1;
      return false;
    }

    public void Reset()
    {
      this.CheckVersion();
      this.index = -1;
    }

    [ExposedMember]
    private void CheckVersion()
    {
      if (this.version != this.dictionary.version)
        throw new InvalidOperationException("The dictionary has been changed, the enumeration can not proceed.");
    }

    [ExposedMember]
    private void CheckStarted()
    {
      if (this.index == -1)
        throw new InvalidOperationException("An enumeration should be started before accessing current key or value.");
    }

    [ExposedMember]
    public int CurrentKey()
    {
      this.CheckStarted();
      return this.dictionary.keys[this.index];
    }

    [ExposedMember]
    public T0 CurrentValue()
    {
      this.CheckStarted();
      return this.dictionary.values[this.index];
    }
  }

  private sealed class DictionaryEnumerable : IEnumerable<T0>, System.Collections.IEnumerable
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IntKeyDictionary<T0> dictionary;

    internal DictionaryEnumerable(IntKeyDictionary<T0> dictionary) => this.dictionary = dictionary;

    IEnumerator<T0> IEnumerable<T0>.GetEnumerator() => new IntKeyDictionary<T0>.DictionaryEnumerable.DictionaryIterator(this.dictionary);

    global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator() => new IntKeyDictionary<T0>.DictionaryEnumerable.DictionaryIterator(this.dictionary);

    /// <summary>
    /// Adapts Enumerator2 to IEnumerator&lt;T0&gt;: Current yields values only, and Dispose has
    /// nothing to release.
    /// </summary>
    internal sealed class DictionaryIterator : IEnumerator<T0>, IDisposable, System.Collections.IEnumerator
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private readonly IntKeyDictionary<T0>.Enumerator2 enumerator;

      internal DictionaryIterator(IntKeyDictionary<T0> dictionary) => this.enumerator = dictionary.CreateEnumerator();

      bool System.Collections.IEnumerator.MoveNext() => this.enumerator.MoveNext();

      void System.Collections.IEnumerator.Reset() => this.enumerator.Reset();

      void IDisposable.Dispose()
      {
      }

      public T0 CurrentItem() => this.enumerator.CurrentValue();

      T0 IEnumerator<T0>.Current
      {
        [ExposedMember]
        get => this.CurrentItem();
      }

      object System.Collections.IEnumerator.Current => this.CurrentItem();
    }
  }
}

/// <summary>
/// One shared instance whose enumerator is always EmptyEnumerator.Instance.
/// </summary>
internal sealed class EmptyEnumerable : global::System.Collections.IEnumerable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly global::System.Collections.IEnumerable Instance = new EmptyEnumerable();

    public global::System.Collections.IEnumerator GetEnumerator() => EmptyEnumerator.Instance;
}

internal static class HyperlinkComparer
{
  /// <summary>
  /// Any exception from the comparison is logged and replaced by ComparisonException3, so callers
  /// see a single exception type.
  /// </summary>
  internal static List<ComparisonElement> Compare(
    ComparisonElement[] a,
    ComparisonElement[] b,
    GalnoRas.Comparison.Options.CompareOptions c)
  {
    try
    {
      return HyperlinkComparer.CompareCore(a, b, c);
    }
    catch (Exception ex)
    {
      Exception exception = ex;
      LoggerHub.LogError("Fatal error in hyperlink comparer " + exception.Message, exception);
      throw new ComparisonException3();
    }
  }

  private static List<ComparisonElement> CompareCore(
    ComparisonElement[] a,
    ComparisonElement[] b,
    GalnoRas.Comparison.Options.CompareOptions c)
  {
    // Alignment runs only when both sides have hyperlinks. Otherwise a one-sided input is marked
    // wholly Deleted or Inserted, and two empty inputs give an empty list.
    if (BoolArrays.AllTrue(new bool[2]{ a.Length != 0, b.Length != 0 }))
    {
      List<ComparisonElement>[] source = HyperlinkComparer.AlignNodes(a, b, c);
      ComparisonElement[] a1 = new ComparisonElement[0];
      ComparisonElement[] a2 = new ComparisonElement[0];
      // A null alignment compares two empty arrays, which yields an empty result.
      if (source == null)
        return HyperlinkComparer.CompareAligned(a1, a2);
      a1 = source[0].ToArray();
      a2 = source[1].ToArray();
      return HyperlinkComparer.CompareAligned(a1, a2);
    }
    if (a.Length != 0)
      return HyperlinkComparer.MarkAll(a, GalnoRas.Comparison.Options.ChangeType.Deleted);
    return b.Length == 0 ? new List<ComparisonElement>() : HyperlinkComparer.MarkAll(b, GalnoRas.Comparison.Options.ChangeType.Inserted);
  }

  /// <summary>
  /// Walks the aligned pairs up to b's count, reading a at the same index. If all three of Address,
  /// SubAddress and Description differ, the pair is treated as replaced (new element Inserted, old
  /// Deleted); if only some differ it is StyleChanged; if none differ it is unchanged. A pair with
  /// a missing side goes to AddUnmatched.
  /// </summary>
  private static List<ComparisonElement> CompareAligned(IList<ComparisonElement> a, IList<ComparisonElement> b)
  {
    int num1 = 0;
    List<ComparisonElement> exoList = new List<ComparisonElement>();
    // num1 numbers the result names and advances with the loop, plus once more per replacement. A
    // replacement at index 0 names Hyperlink_0 and Hyperlink_1, and the next pair then uses 2.
    for (int index = 0; index < b.Count; ++num1, ++index)
    {
      ComparisonElement exo1 = a[index];
      ComparisonElement exo2 = b[index];
      if (BoolArrays.AllTrue(new bool[2]
      {
        exo1 != null,
        exo2 != null
      }))
      {
        if (BoolArrays.AllTrue(new bool[3]
        {
          !exo1.Address.Equals(exo2.Address),
          !exo1.SubAddress.Equals(exo2.SubAddress),
          !exo1.Description.Equals(exo2.Description)
        }))
        {
          exo2.Type = GalnoRas.Comparison.Options.ChangeType.Inserted;
          exo2.Name = "Hyperlink_" + num1.ToString();
          exo2.Description = exo2.Description + " <" + GalnoRas.Comparison.Options.ChangeType.Inserted.ToString() + ">";
          exoList.Add(exo2);
          exo1.Type = GalnoRas.Comparison.Options.ChangeType.Deleted;
          ++num1;
          exo1.Name = "Hyperlink_" + num1.ToString();
          exo1.Description = exo1.Description + " <" + GalnoRas.Comparison.Options.ChangeType.Deleted.ToString() + ">";
          exoList.Add(exo1);
        }
        else if (BoolArrays.AnyTrue(new bool[3]
        {
          !exo1.Address.Equals(exo2.Address),
          !exo1.SubAddress.Equals(exo2.SubAddress),
          !exo1.Description.Equals(exo2.Description)
        }))
        {
          exo2.Type = GalnoRas.Comparison.Options.ChangeType.StyleChanged;
          exo2.Name = "Hyperlink_" + num1.ToString();
          exo2.Description = exo2.Description + " <" + GalnoRas.Comparison.Options.ChangeType.StyleChanged.ToString() + ">";
          exoList.Add(exo2);
        }
        else
        {
          // An unchanged link keeps b's element with its existing type, name and description.
          exoList.Add(exo2);
        }
      }
      else
      {
        exoList = HyperlinkComparer.AddUnmatched(exo1, exo2, exoList, num1);
      }
    }
    return exoList;
  }

  private static List<ComparisonElement>[] AlignNodes(
    ComparisonElement[] a,
    ComparisonElement[] b,
    GalnoRas.Comparison.Options.CompareOptions c)
  {
    LoggerHub.LogTrace("Start aligning nodes");
    return new NodeAligner<ComparisonElement>().Align(a, b, c);
  }

  /// <summary>
  /// b is added before a, both under the same position number l; the list c is changed in place and
  /// also returned.
  /// </summary>
  private static List<ComparisonElement> AddUnmatched(ComparisonElement a, ComparisonElement b, List<ComparisonElement> c, int l)
  {
    if (b != null)
    {
      b.Type = GalnoRas.Comparison.Options.ChangeType.Inserted;
      b.Name = "Hyperlink_" + l.ToString();
      b.Description = b.Description + " <" + GalnoRas.Comparison.Options.ChangeType.Inserted.ToString() + ">";
      c.Add(b);
      LoggerHub.LogTrace(b.GetType().Name + " was added as " + b.Type.ToString() + " with position " + l.ToString() + ".");
    }
    if (a == null)
      return c;
    a.Type = GalnoRas.Comparison.Options.ChangeType.Deleted;
    a.Name = "Hyperlink_" + l.ToString();
    a.Description = a.Description + " <" + GalnoRas.Comparison.Options.ChangeType.Deleted.ToString() + ">";
    c.Add(a);
    LoggerHub.LogTrace(a.GetType().Name + " was added as " + a.Type.ToString() + " with position " + l.ToString() + ".");
    return c;
  }

  /// <summary>
  /// Unlike the paired paths, no Name is assigned here: only the type and the bracketed description
  /// suffix change.
  /// </summary>
  private static List<ComparisonElement> MarkAll(
    IEnumerable<ComparisonElement> a,
    GalnoRas.Comparison.Options.ChangeType b)
  {
    List<ComparisonElement> exoList = new List<ComparisonElement>();
    foreach (ComparisonElement exo in a)
    {
      exo.Type = b;
      exo.Description = exo.Description + " <" + b.ToString() + ">";
      exoList.Add(exo);
      LoggerHub.LogTrace("Add " + exo.GetType().Name + b.ToString());
    }
    return exoList;
  }
}
