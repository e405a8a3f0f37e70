/*
 * Presents a fixed-length list of T stored in a stream: item i lives at offset plus i times
 * sizer.d(), and every get or set seeks baseStream there before calling the reader or writer
 * delegate. The public constructors can write the initial items from offset onward, and the length
 * never changes afterward, so adding, inserting, removing and clearing all throw
 * NotSupportedException. Enumeration, IndexOf, Contains and CopyTo all go through the indexer, so
 * each item costs a seek and a read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

internal class StreamList<T>:IList<T>, ICollection<T>, IEnumerable<T>, IEnumerable, IStreamList<T>, IArrayStream {
  protected readonly Stream baseStream;
  private readonly ItemSizer<T> sizer;
  private readonly StreamWriter2<T> writer;
  private readonly StreamReader2<T> reader;
  private readonly long offset;
  private readonly long count;
  /// <summary>
  /// Writes count copies of value only when init is true; otherwise the bytes already in the stream
  /// stand as the items. The post-decrement runs the loop exactly count times.
  /// </summary>
  public StreamList(long count, T value, Stream stream, long fileOffset, bool init):this(stream, fileOffset) {
    if (count<0L)
      throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596800459), ResourceCache.Lookup(596800318));
    this.count=count;
    writer=new StreamWriter2<T>(stream);
    reader=new StreamReader2<T>(stream);
    long position=fileOffset;
    if (init) {
      while (count-->0L) {
        sizer.v(value, stream, position);
        position+=sizer.d();
      }
    }
  }
  /// <summary>
  /// Writes items[start] through items[start+count-1] in order, each placed right after the
  /// previous one.
  /// </summary>
  public StreamList(IList<T> items, int start, long count, Stream stream, long fileOffset):this(stream, fileOffset) {
    if (null==items)
      throw new ArgumentNullException(ResourceCache.Lookup(596800285), ResourceCache.Lookup(596800256));
    if (start<0)
      throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596800353), ResourceCache.Lookup(596800340));
    if (count<0L)
      throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596800147), ResourceCache.Lookup(596718238));
    this.count=count;
    writer=new StreamWriter2<T>(stream);
    reader=new StreamReader2<T>(stream);
    long position=fileOffset;
    while (count-->0L) {
      sizer.v(items[start++], stream, position);
      position+=sizer.d();
    }
  }
  /// <summary>
  /// Setup shared by both public constructors, which then set count and the reader and writer.
  /// </summary>
  private StreamList(Stream stream, long fileOffset) {
    baseStream=stream;
    sizer=ValueTypeCache.GetOrCreate<T>();
    offset=fileOffset;
  }
  /// <summary>
  /// Read-only exactly when the stream cannot be written.
  /// </summary>
  public bool IsReadOnly {
    get {return !baseStream.CanWrite;}
  }
  public int Count {
    get {return (int)count;}
  }
  public long StreamLength() {
    return baseStream.Length;
  }
  public T this[int index] {
    get {
      // Index 3 with offset 100 and sizer.d() of 8 seeks to position 124.
      baseStream.Position=offset+index*sizer.d();
      return reader.d().Invoke();
    }
    set {
      baseStream.Position=offset+index*sizer.d();
      writer.d().Invoke(value);
    }
  }
  IEnumerator IEnumerable.GetEnumerator() {
    return GetEnumerator();
  }
  public IEnumerator<T> GetEnumerator() {
    return new Enumerator(this);
  }
  /// <summary>
  /// Linear scan through the enumerator using object.Equals, so a null item matches a null entry;
  /// returns the first match or -1.
  /// </summary>
  public int IndexOf(T item) {
    int index=0;
    foreach (T current in this) {
      if (object.Equals(item, current))
        return index;
      index++;
    }
    return -1;
  }
  public bool Contains(T item) {
    return IndexOf(item)>=0;
  }
  /// <summary>
  /// The length is fixed, so every size-changing member throws NotSupportedException.
  /// </summary>
  public void Add(T item) {
    throw new NotSupportedException(ResourceCache.Lookup(596800134));
  }
  public void Insert(int index, T item) {
    throw new NotSupportedException(ResourceCache.Lookup(596800134));
  }
  public void RemoveAt(int index) {
    throw new NotSupportedException(ResourceCache.Lookup(596800134));
  }
  public bool Remove(T item) {
    throw new NotSupportedException(ResourceCache.Lookup(596800134));
  }
  public void Clear() {
    throw new NotSupportedException(ResourceCache.Lookup(596800134));
  }
  /// <summary>
  /// Rejects a null array, a negative start or too little room: 5 items at arrayIndex 3 need an
  /// array length of at least 8.
  /// </summary>
  public void CopyTo(T[] array, int arrayIndex) {
    if (null==array)
      throw new ArgumentNullException(ResourceCache.Lookup(596800198), ResourceCache.Lookup(596817028));
    if (arrayIndex<0)
      throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596800205), ResourceCache.Lookup(596800048));
    if (arrayIndex+count>array.Length)
      throw new ArgumentException(ResourceCache.Lookup(596713677), ResourceCache.Lookup(596817878));
    for (int i=0;i<count;i++) {
      array[arrayIndex++]=this[i];
    }
  }
  /// <summary>
  /// Seeks to the byte position of item index, then hands the array slice to StreamExtensions.
  /// </summary>
  public void ReadItems(long index, T[] array, int arrayOffset, int length) {
    baseStream.Seek(offset+index*sizer.d(), SeekOrigin.Begin);
    StreamExtensions.WriteArray(baseStream, array, arrayOffset, length);
  }
  public void WriteItems(long index, T[] array, int arrayOffset, int length) {
    baseStream.Seek(offset+index*sizer.d(), SeekOrigin.Begin);
    StreamExtensions.ReadArray(baseStream, array, arrayOffset, length);
  }
  /// <summary>
  /// Non-generic entry points: the Array argument is cast to T[], which throws InvalidCastException
  /// for an incompatible array.
  /// </summary>
  public void ReadArray(long index, Array array, int arrayOffset, int length) {
    ReadItems(index, (T[])(object)array, arrayOffset, length);
  }
  public void WriteArray(long index, Array array, int arrayOffset, int length) {
    WriteItems(index, (T[])(object)array, arrayOffset, length);
  }
  private void CheckIndex(int index) {
    if (index<0)
      throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596800125), ResourceCache.Lookup(596800096));
    if (index>=count)
      throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596800939), ResourceCache.Lookup(596800926));
  }
  /// <summary>
  /// Captures the list's count when created; each MoveNext reads list[index] from the stream again,
  /// never past that count.
  /// </summary>
  private sealed class Enumerator:IEnumerator<T>, IEnumerator, IDisposable {
    private readonly IList<T> list;
    private readonly int count;
    private T current;
    private int index;
    public Enumerator(IList<T> list) {
      this.list=list;
      count=list.Count;
      index=-1;
    }
    /// <summary>
    /// Before the first MoveNext, or after Reset, Current returns DefaultValues.d&lt;T&gt;() rather
    /// than throwing.
    /// </summary>
    public T Current {
      get {
        if (index<0||index>=count)
          return DefaultValues.d<T>();
        return current;
      }
    }
    object IEnumerator.Current {
      get {return Current;}
    }
    public bool MoveNext() {
      // Stops at the last index without advancing, so Current still returns the last item after
      // MoveNext has returned false.
      if (index>=count-1)
        return false;
      index++;
      current=list[index];
      return true;
    }
    public void Reset() {
      index=-1;
    }
    public void Dispose() {
    }
  }
}
