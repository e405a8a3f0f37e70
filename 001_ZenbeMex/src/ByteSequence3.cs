/*
 * Holds a byte array that is read and written as ASCII text, with conversion routed through the
 * nested ByteSequenceSchema singleton. Factory methods accept existing instances, data providers,
 * encoded bytes or a value source and convert them through that schema. Equality and hashing are
 * both computed from the byte contents, so equal contents give equal hashes.
 */
using System;
using System.IO;

internal sealed class ByteSequence3 : BinaryValue2
{
  private readonly byte[] data;

  public ByteSequence3(string text)
    : this(AsciiEncoder.Encode(text), false)
  {
  }

  /// <summary>
  /// The public byte constructor copies the array, so later changes by the caller do not reach this
  /// instance.
  /// </summary>
  public ByteSequence3(byte[] data)
    : this(data, true)
  {
  }

  internal ByteSequence3(byte[] data, bool copy)
  {
    if (data == null)
      throw new ArgumentNullException(StringTable.GetString(1245987416));
    this.data = copy ? ByteUtil.Clone(data) : data;
  }

  public static ByteSequence3 FromObject(object value)
  {
    if (value == null)
      return (ByteSequence3) null;
    ByteSequence3 sequence = value as ByteSequence3;
    if (sequence != null)
      return sequence;
    IDataProvider provider = value as IDataProvider;
    // A provider that is itself an Asn1Object is not unwrapped here; only a non-Asn1Object
    // provider whose data handle is already a ByteSequence3 is.
    if (provider != null && !(value is Asn1Object) && provider.GetDataHandle() is ByteSequence3 inner)
      return inner;
    byte[] bytes = value as byte[];
    if (bytes != null)
    {
      try
      {
        // Raw bytes are decoded as an encoded value; an IOException from decoding becomes an
        // ArgumentException carrying its message.
        return (ByteSequence3) ByteSequence3.ByteSequenceSchema.Instance.FromBytes(bytes);
      }
      catch (IOException ex)
      {
        throw new ArgumentException(StringTable.GetString(1245987413) + ex.Message);
      }
    }
    else
      throw new ArgumentException(StringTable.GetString(1246005819) + StringUtil.GetTypeName(value));
  }

  public static ByteSequence3 FromSource(ValueSource2 source, bool isExplicit)
  {
    return (ByteSequence3) ByteSequence3.ByteSequenceSchema.Instance.ConvertWith(source, isExplicit);
  }

  public static ByteSequence3 FromElement(DocumentHandleBase element)
  {
    if (element == null)
      throw new ArgumentNullException(StringTable.GetString(1245987353));
    // A non-null element of another type yields null rather than throwing.
    return element as ByteSequence3;
  }

  public static ByteSequence3 FromSourceLazy(ValueSource2 source, bool isExplicit)
  {
    return (ByteSequence3) ByteSequence3.ByteSequenceSchema.Instance.Evaluate(source, isExplicit);
  }

  public override string ToStringValue()
  {
    return AsciiEncoder.Decode(this.data);
  }

  protected override bool ContentEquals(Asn1Object other)
  {
    ByteSequence3 sequence = other as ByteSequence3;
    return sequence != null && ByteUtil.AreEqual(this.data, sequence.data);
  }

  protected override int ComputeHash()
  {
    return ByteUtil.ComputeHashCode(this.data);
  }

  internal override IWeighted CreateSegment(int start)
  {
    return (IWeighted) new OctetSegmentImpl(0, 12, this.data);
  }

  internal override IWeighted CreateRange(int start, int offset, int length)
  {
    return (IWeighted) new OctetSegmentImpl(offset, length, this.data);
  }

  internal sealed override ByteSequence CreateEnumerator()
  {
    return (ByteSequence) new ByteSlice(0, 12, this.data);
  }

  internal sealed override ByteSequence CreateSpan(int offset, int length)
  {
    return (ByteSequence) new ByteSlice(offset, length, this.data);
  }

  /// <summary>
  /// Wraps the array without copying, so the caller must not change it afterwards.
  /// </summary>
  internal static ByteSequence3 FromRaw(byte[] bytes)
  {
    return new ByteSequence3(bytes, false);
  }

  internal sealed class ByteSequenceSchema : TypedValueBase
  {
    internal static readonly TypedValueBase Instance = (TypedValueBase) new ByteSequence3.ByteSequenceSchema();

    private ByteSequenceSchema()
      : base(typeof (ByteSequence3), 12)
    {
    }
  }
}
