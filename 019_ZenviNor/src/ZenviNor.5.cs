/*
 * Supports reading and writing CAD drawing data through helpers that share no state with one
 * another. A layout reader pulls a layout object's fields from the stream in a fixed order. Empty
 * virtual hooks at set points let subclasses read extra fields, and trailing object handles are
 * then resolved into formatted strings. Other classes pack layer flag bits, frame a section with a
 * 20-byte header ahead of its body, adapt sorted dictionaries to a generic serializer, and expose
 * fixed-length struct arrays stored directly in a stream. The rest covers a chained transform base
 * and a holder that disposes a tagged object and its contents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ZenviNor;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class LayoutRecord:DwgObjectReader
{
  /// <summary>
  /// The layout being filled. ApplyObjectHandle replaces it outright, so later reads go into
  /// whichever object was applied last.
  /// </summary>
  protected CadLayout layout;
  /// <summary>
  /// A per-object number drawn from the shared static counter. Interlocked.Increment gives
  /// concurrent constructions distinct values, and the first is 1.
  /// </summary>
  private int instanceId;
  private static int instanceCounter=0;
  /// <summary>
  /// Set from the owner flag in ReadBody. When true, ReadTail skips the hard-owner handle, so
  /// ReadBody must run before ReadTail.
  /// </summary>
  protected bool hardOwnerInherited;

  public LayoutRecord(
    CadLayout layout,
    AcDbObjectType objectType,
    DimensionData ownedObjectBase)
    : base(layout, objectType, ownedObjectBase)
  {
    this.layout = layout;
    this.instanceId = Interlocked.Increment(ref LayoutRecord.instanceCounter);
  }

  public CadLayout GetLayout() => this.layout;

  public void SetLayout(CadLayout layout) => this.layout = layout;

  public int GetInstanceId() => this.instanceId;

  /// <summary>
  /// Registers the layout in the document's object table only after the base class has read the
  /// common data.
  /// </summary>
  public override void ReadCommonData(CadDocument2 document)
  {
    base.ReadCommonData(document);
    document.GetObjectTable().Add(this.layout);
  }

  /// <summary>
  /// Fields are consumed strictly in stream order. Reordering a line, or a hook that reads the
  /// wrong amount, shifts every later field. The Numreactors value read here sets how many reactor
  /// handles ReadTail later consumes.
  /// </summary>
  public override void ReadBody()
  {
    CadLayout layout = this.layout;
    long num1 = this.GetHandle2();
    // The handle is formatted with a resource-supplied format string, the same one used for every
    // handle in ReadTail.
    layout.ObjectHandle = num1.ToString(ResourceStrings2.GetString(-923316904));
    this.ReadExtendedData(this.layout.XdataContainer);
    this.GetHelpReader().ReadObjectSize();
    this.layout.Numreactors = this.ReadInt();
    this.hardOwnerInherited = this.GetHelpReader().ReadOwnerFlag();
    this.layout.StorageFlag = this.GetHelpReader().ReadStorageFlag();
    this.layout.PageSetupName = this.ReadText();
    this.layout.PrinterOrConfigurationFileName = this.ReadText();
    this.layout.PlotLayoutFlag = (CadPlotLayoutFlag) this.ReadShort();
    this.layout.LeftSideSize = this.ReadDoubleField();
    this.layout.BottomSize = this.ReadDoubleField();
    this.layout.RightSideSize = this.ReadDoubleField();
    this.layout.TopSize = this.ReadDoubleField();
    this.layout.PlotPaperSize.Width = this.ReadDoubleField();
    this.layout.PlotPaperSize.Height = this.ReadDoubleField();
    this.layout.PaperSize = this.ReadText();
    // The point readers fill the existing point objects in place rather than assigning new ones.
    this.ReadDoubleBitPoint2D(this.layout.PlotOrigin);
    this.layout.PlotPaperUnits = (CadPlotPaperUnits) this.ReadShort();
    this.layout.PlotRotation = (CadPlotRotation) this.ReadShort();
    this.layout.PlotType = (CadPlotType) this.ReadShort();
    this.ReadDoubleBitPoint2D(this.layout.PlotWindowArea1);
    this.ReadDoubleBitPoint2D(this.layout.PlotWindowArea2);
    // Subclass hook. The base does nothing here, so the custom scale fields follow the plot window
    // area directly.
    this.OnReadPlotSettings();
    this.layout.CustomPrintScaleNumerator = this.ReadDoubleField();
    this.layout.CustomPrintScaleDenominator = this.ReadDoubleField();
    this.layout.CurrentStyleSheet = this.ReadText();
    this.layout.StandardScaleType = (CadPlotStandardScaleType) this.ReadShort();
    this.layout.StandardScaleTypeFactor = this.ReadDoubleField();
    this.ReadDoubleBitPoint2D(this.layout.PaperImageOrigin);
    this.OnReadLayoutTail();
    this.layout.LayoutName = this.ReadText();
    this.layout.TabOrder = this.ReadShort();
    this.layout.ControlFlag = (CadLayoutControlFlag) this.ReadShort();
    this.Read3DPointInto(this.layout.UcsOrigin);
    this.ReadPoint2DInto(this.layout.MinLimits);
    this.ReadPoint2DInto(this.layout.MaxLimits);
    this.Read3DPointInto(this.layout.InsertionBasePoint);
    this.Read3DPointInto(this.layout.UcsXAxis);
    this.Read3DPointInto(this.layout.UcsYAxis);
    this.layout.Elevation = this.ReadDoubleField();
    this.layout.UcsOrthographicType = (CadLayoutUcsOrthographicType) this.ReadShort();
    this.Read3DPointInto(this.layout.MinExtents);
    this.Read3DPointInto(this.layout.MaxExtents);
    this.OnReadUcsData();
    // Handle references come last, after all the value fields.
    this.ReadTail();
  }

  /// <summary>
  /// Rebinds this reader to the supplied object. The cast throws InvalidCastException if the object
  /// is not a CadLayout.
  /// </summary>
  public override void ApplyObjectHandle(CadOwnedObjectBase ownedObject)
  {
    base.ApplyObjectHandle(ownedObject);
    this.layout = (CadLayout) ownedObject;
  }

  public override CadOwnedObjectBase GetOwnerObject() => this.layout;

  protected override void ReadTail()
  {
    // Returns before reading any handle when the position is past the stream length minus 24. For
    // a length of 1000, position 977 returns at once while 976 goes on.
    if (this.GetPosition() > this.GetStream().GetLength() - 24L)
      return;
    CadLayout layout1 = this.layout;
    // Each handle reference is resolved relative to this object through ComputeRelativeHandle and
    // stored as a formatted string. The soft owner comes first.
    long num1 = this.ComputeRelativeHandle(this.ReadObjectRef());
    layout1.SoftOwner = num1.ToString(ResourceStrings2.GetString(-923316904));
    // Reads exactly Numreactors handles and appends them to the existing Reactors list. A count of
    // zero or less reads none.
    for (int index = 0; index < this.layout.Numreactors; ++index)
    {
      List<string> reactors = this.layout.Reactors;
      long num2 = this.ComputeRelativeHandle(this.ReadObjectRef());
      string str = num2.ToString(ResourceStrings2.GetString(-923316904));
      reactors.Add(str);
    }
    // The hard-owner handle is present only when the owner flag read in ReadBody was false.
    if (!this.hardOwnerInherited)
    {
      CadLayout layout2 = this.layout;
      long num3 = this.ComputeRelativeHandle(this.ReadObjectRef());
      layout2.HardOwner = num3.ToString(ResourceStrings2.GetString(-923316904));
    }
    this.OnReadOwnerExtras();
    this.OnReadTableHandles();
    // The four closing handles are read in a fixed order: block table record, last active
    // viewport, then the two UCS table record handles.
    CadLayout layout3 = this.layout;
    long num4 = this.ComputeRelativeHandle(this.ReadObjectRef());
    layout3.BlockTableRecordHandle = num4.ToString(ResourceStrings2.GetString(-923316904));
    CadLayout layout4 = this.layout;
    long num5 = this.ComputeRelativeHandle(this.ReadObjectRef());
    layout4.LastActiveViewportHandle = num5.ToString(ResourceStrings2.GetString(-923316904));
    CadLayout layout5 = this.layout;
    long num6 = this.ComputeRelativeHandle(this.ReadObjectRef());
    layout5.UcsTableRecordHandleWhenOrthographicUcs = num6.ToString(ResourceStrings2.GetString(-923316904));
    CadLayout layout6 = this.layout;
    long num7 = this.ComputeRelativeHandle(this.ReadObjectRef());
    layout6.UcsTableRecordHandleWhenUcsNamed = num7.ToString(ResourceStrings2.GetString(-923316904));
    this.OnReadFinalFields();
  }

  protected virtual void OnReadPlotSettings()
  {
  }

  protected virtual void OnReadLayoutTail()
  {
  }

  protected virtual void OnReadUcsData()
  {
  }

  protected virtual void OnReadOwnerExtras()
  {
  }

  protected virtual void OnReadTableHandles()
  {
  }

  protected virtual void OnReadFinalFields()
  {
  }

  /// <summary>
  /// Every string in this record is read through ReadLabel.
  /// </summary>
  internal override string ReadText() => this.ReadLabel();
}
/// <summary>
/// Maps four stream bits to the layer table's flag word and the negate-color setting, and writes
/// them back in the same order.
/// </summary>
internal sealed class FlagsCodec : LayerRecord3
{
  protected override void OnBeforeLoad()
  {
    // Bit order on the stream is flag 1, negate color, flag 2, flag 4. For bits 1,0,1,0 the flags
    // become 1|2 = 3 and NegateColor is false.
    short num = this.ReadBit() ? (short) 1 : (short) 0;
    this.NegateColor = this.ReadBit();
    if (this.ReadBit())
      num |= (short) 2;
    if (this.ReadBit())
      num |= (short) 4;
    this.GetLayerTable().Flags = num;
  }

  /// <summary>
  /// Writes the bits in the order OnBeforeLoad reads them, so a value written here loads back
  /// unchanged. Flag bits other than 1, 2 and 4 are not written.
  /// </summary>
  protected override void OnAfterLoad()
  {
    short flags = this.GetLayerTable().Flags;
    bool flag1 = ((int) flags & 1) > 0;
    bool flag2 = ((int) flags & 2) > 0;
    bool flag3 = ((int) flags & 4) > 0;
    this.reader.WriteBit(flag1);
    this.reader.WriteBit(this.IsColorNegative());
    this.reader.WriteBit(flag2);
    this.reader.WriteBit(flag3);
  }
}
/// <summary>
/// Reads or writes a section as a 20-byte header followed by a body that CadObjectSectionWriter
/// handles. The section sits at the offset kept as the document state's file size.
/// </summary>
internal sealed class SectionWriter2:HandlerBase
{
  private Stream stream;
  private ObjectCollection3 layerTable;
  private DwgDocumentState documentState;
  /// <summary>
  /// Taken from the document state's file size at construction. ReadBody seeks here.
  /// </summary>
  private long sectionOffset;

  public SectionWriter2(Stream stream, DwgDocumentState documentState)
  {
    this.layerTable = documentState.GetLayerTable();
    this.sectionOffset = documentState.GetFileSize();
    this.documentState = documentState;
    this.stream = stream;
  }

  public override void ReadBody()
  {
    this.stream.Seek(this.sectionOffset, SeekOrigin.Begin);
    // The header holds four 32-bit integers at offsets 0, 4, 8 and 12: signature, decompressed
    // size, compressed size and compression type. They are followed by 4 bytes that are skipped.
    byte[] numArray = ByteConverter.ReadBytes(this.stream, 20);
    this.layerTable.GetTable().SetSignature(ByteConverter.ReadInt32At(numArray, 0));
    this.layerTable.GetTable().SetDecompressedSize(ByteConverter.ReadInt32At(numArray, 4));
    this.layerTable.GetTable().SetCompressedSize(ByteConverter.ReadInt32At(numArray, 8));
    this.layerTable.GetTable().SetCompressionType(ByteConverter.ReadInt32At(numArray, 12));
    // The body is read from wherever the header read left the stream.
    new CadObjectSectionWriter(this.stream, this.layerTable).ReadBody();
  }

  public override void Process(BitWriter5 bitWriter)
  {
    // The body is built in memory first because its compressed and uncompressed lengths must be
    // known before the header that precedes it can be written.
    MemoryStream acdata = new MemoryStream();
    MemoryStream memoryStream = new MemoryStream();
    CadObjectSectionWriter writer = new CadObjectSectionWriter(acdata, this.layerTable);
    writer.Process(bitWriter);
    this.layerTable.GetTable().SetCompressedSize(writer.GetCompressedLength());
    this.layerTable.GetTable().SetDecompressedSize(writer.GetUncompressedLength());
    // Signature and compression type are fixed constants on write, replacing whatever ReadBody
    // stored.
    this.layerTable.GetTable().SetSignature(1097010747);
    this.layerTable.GetTable().SetCompressionType(2);
    ByteConverter.WriteInteger(memoryStream, this.layerTable.GetTable().GetSignature(), 4);
    ByteConverter.WriteInteger(memoryStream, this.layerTable.GetTable().GetDecompressedSize(), 4);
    ByteConverter.WriteInteger(memoryStream, this.layerTable.GetTable().GetCompressedSize(), 4);
    ByteConverter.WriteInteger(memoryStream, this.layerTable.GetTable().GetCompressionType(), 4);
    // Four zero bytes pad the header to the 20 bytes that ReadBody expects.
    memoryStream.Write(new byte[4], 0, 4);
    // The position is recorded before anything is written, so the stored value points at the start
    // of this header, where ReadBody later seeks.
    this.documentState.SetFileSize(this.stream.Position);
    memoryStream.WriteTo(this.stream);
    acdata.WriteTo(this.stream);
  }
}
internal sealed class SortedDictionaryAdapter<TKey,TValue>:DictionarySerializer<TKey,TValue,SortedDictionary<TKey,TValue>>
{
  /// <summary>
  /// A null dictionary counts as empty, and GetEntries likewise yields nothing for it.
  /// </summary>
  protected override int GetCount(SortedDictionary<TKey, TValue> dictionary)
  {
    return dictionary != null ? dictionary.Count : 0;
  }

  protected override IEnumerable<KeyValuePair<TKey, TValue>> GetEntries(
    SortedDictionary<TKey, TValue> dictionary)
  {
    if (dictionary == null)
      yield break;
    foreach (KeyValuePair<TKey, TValue> entry in dictionary)
      yield return entry;
  }

  /// <summary>
  /// The capacity is ignored because SortedDictionary takes no capacity.
  /// </summary>
  protected override object CreateContainer(int capacity)
  {
    return new SortedDictionary<TKey, TValue>();
  }

  /// <summary>
  /// Uses the indexer, so a repeated key replaces the earlier value instead of throwing. The
  /// resulting dictionary enumerates in key order.
  /// </summary>
  protected override void AddEntry(object container, TKey key, TValue value)
  {
    ((SortedDictionary<TKey, TValue>) container)[key] = value;
  }

  protected override SortedDictionary<TKey, TValue> FinishContainer(object container)
  {
    return (SortedDictionary<TKey, TValue>) container;
  }
}
/// <summary>
/// A fixed-size byte sink. Writing past the array's end throws IndexOutOfRangeException. GetBuffer
/// returns the whole array, so only the first GetPosition bytes hold written data.
/// </summary>
internal sealed class ByteBuffer3
{
  private byte[] buffer;
  private int position;

  public ByteBuffer3(int size) => this.buffer = new byte[size];

  public void WriteByte(byte value)
  {
    this.buffer[this.position] = value;
    this.position += 1;
  }

  public byte[] GetBuffer() => this.buffer;

  public int GetPosition() => this.position;
}
internal sealed partial class StreamBackedList<T>:IList<T>,ICollection<T>,IEnumerable<T>,IEnumerable
{
  private readonly Stream stream;
  private readonly StructStreamAccessor<T> accessor;
  private readonly long baseOffset;
  /// <summary>
  /// Fixed element count. No member changes it after construction, and every size-changing IList
  /// method throws NotSupportedException.
  /// </summary>
  private readonly long count;

  /// <summary>
  /// Fills count consecutive slots with the same value, each slot one struct size after the last. A
  /// negative count throws before anything is written, and zero writes nothing.
  /// </summary>
  public StreamBackedList(long count, T value, Stream stream, long offset)
    : this(stream, offset)
  {
    if (count < 0L)
      throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923744138), ResourceStrings2.GetString(-923744133));
    this.count = count;
    long position = offset;
    for (; count-- > 0L; position += this.accessor.GetStructSize())
      this.accessor.WriteStruct(value, stream, position);
  }

  /// <summary>
  /// Copies count items starting at items[startIndex] into consecutive slots from offset onward.
  /// </summary>
  public StreamBackedList(IList<T> items, int startIndex, long count, Stream stream, long offset)
    : this(stream, offset)
  {
    if (items == null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923744168), ResourceStrings2.GetString(-923744211));
    if (startIndex < 0)
      throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923744244), ResourceStrings2.GetString(-923744239));
    if (count < 0L)
      throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923743778), ResourceStrings2.GetString(-923697758));
    this.count = count;
    long position = offset;
    for (; count-- > 0L; position += this.accessor.GetStructSize())
      this.accessor.WriteStruct(items[startIndex++], stream, position);
  }

  /// <summary>
  /// Writability follows the stream, and only element writes through the indexer depend on it.
  /// </summary>
  public bool IsReadOnly => !this.stream.CanWrite;

  public int Count => (int) this.count;

  public T this[int index]
  {
    get
    {
      this.ValidateIndex(index);
      // Element i lives at baseOffset + i * struct size. With a 16-byte struct and a base offset
      // of 64, index 2 is read from 96.
      return this.accessor.ReadStruct(this.stream, this.baseOffset + (long) index * this.accessor.GetStructSize());
    }
    set
    {
      this.ValidateIndex(index);
      this.accessor.WriteStruct(value, this.stream, this.baseOffset + (long) index * this.accessor.GetStructSize());
    }
  }

  IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

  public IEnumerator<T> GetEnumerator() => new StreamBackedList<T>.ListEnumerator(this);

  /// <summary>
  /// Linear scan that reads each element from the stream and compares it with object.Equals, so a
  /// null item matches a null element. Returns the first matching index or -1.
  /// </summary>
  public int IndexOf(T item)
  {
    int num = 0;
    using (IEnumerator<T> enumerator = this.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        T current = enumerator.Current;
        if (object.Equals((object) item, (object) current))
          return num;
        ++num;
      }
    }
    return -1;
  }

  public bool Contains(T item) => this.IndexOf(item) >= 0;

  public void Add(T item) => throw new NotSupportedException(ResourceStrings2.GetString(-923743837));

  public void Insert(int index, T item) => throw new NotSupportedException(ResourceStrings2.GetString(-923743837));

  public void RemoveAt(int index) => throw new NotSupportedException(ResourceStrings2.GetString(-923743837));

  public bool Remove(T item) => throw new NotSupportedException(ResourceStrings2.GetString(-923743837));

  public void Clear() => throw new NotSupportedException(ResourceStrings2.GetString(-923743837));

  public void CopyTo(T[] array, int arrayIndex)
  {
    if (array == null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923743901), ResourceStrings2.GetString(-923755003));
    if (arrayIndex < 0)
      throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923743896), ResourceStrings2.GetString(-923743875));
    // The check runs in long so arrayIndex + count cannot overflow. A 10-slot array with
    // arrayIndex 8 and count 3 throws.
    if ((long) arrayIndex + this.count > (long) array.Length)
      throw new ArgumentException(ResourceStrings2.GetString(-923323261), ResourceStrings2.GetString(-923758345));
    for (int index = 0; index < this.count; ++index)
      array[arrayIndex++] = this[index];
  }

  /// <summary>
  /// Valid indexes run from 0 to count - 1, and anything outside that range throws
  /// ArgumentOutOfRangeException.
  /// </summary>
  private void ValidateIndex(int index)
  {
    if (index < 0)
      throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923743944), ResourceStrings2.GetString(-923743987));
    if ((long) index >= this.count)
      throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923743530), ResourceStrings2.GetString(-923743525));
  }

  private sealed partial class ListEnumerator : IEnumerator<T>, IDisposable, IEnumerator
  {
    private readonly IList<T> list;
    /// <summary>
    /// The count is captured at creation, so enumeration visits exactly that many elements.
    /// </summary>
    private readonly int itemCount;
    private T current;
    private int index;

    public ListEnumerator(IList<T> list)
    {
      this.list = list;
      this.itemCount = list.Count;
      this.index = -1;
    }

    object IEnumerator.Current => this.Current;

    /// <summary>
    /// Advances until the index reaches itemCount - 1. For an empty list that limit is -1, so the
    /// first call returns false.
    /// </summary>
    public bool MoveNext()
    {
      if (this.index >= this.itemCount - 1)
        return false;
      ++this.index;
      this.current = this.list[this.index];
      return true;
    }

    /// <summary>
    /// Resetting to -1 makes the next MoveNext start again at element 0.
    /// </summary>
    public void Reset() => this.index = -1;

    public void Dispose()
    {
    }
  }
}
/// <summary>
/// Base for a chain of transforms. Each stage holds the shared codec context and the next stage
/// given to its constructor.
/// </summary>
internal abstract class TransformBase<T>
{
  protected CodecContext context;
  protected TransformBase<T> next;

  internal TransformBase(CodecContext context, TransformBase<T> next)
  {
    this.context = context;
    this.next = next;
  }

  internal abstract void TransformBlock(T[] block);

  internal abstract int CalculateOutputLength(int offset, int length);
}
/// <summary>
/// Tracks an offset, a length and an arbitrary tag, and the tag is released when the holder is
/// disposed.
/// </summary>
internal sealed class ResourceHolder2:DisposableObject
{
  private long offset;
  private long length;
  private object tag;

  public long GetOffset() => this.offset;

  public void SetOffset(long value) => this.offset = value;

  public long GetLength() => this.length;

  public void SetLength(long value) => this.length = value;

  public object GetTag() => this.tag;

  public void SetTag(object value) => this.tag = value;

  /// <summary>
  /// If the tag is a sequence, each disposable element is disposed first, then the tag itself if it
  /// is disposable. The tag is then cleared, so a second call does nothing.
  /// </summary>
  public void ReleaseItems()
  {
    if (this.GetTag() == null)
      return;
    object tagValue = this.GetTag();
    if (tagValue is IEnumerable enumerable)
    {
      foreach (object obj in enumerable)
      {
        if (obj is IDisposable disposable)
          disposable.Dispose();
      }
    }
    if (tagValue is IDisposable disposable1)
      disposable1.Dispose();
    this.SetTag((object) null);
  }

  /// <summary>
  /// Tagged items are released before the base class releases its own resources.
  /// </summary>
  protected override void ReleaseManagedResources()
  {
    this.ReleaseItems();
    base.ReleaseManagedResources();
  }
}
