/*
 * Holds a float array as the value of a tag chunk. The chunk reports four bytes per element and
 * the Float data type, and reads, writes and copies that array.
 */
using System;
using System.Runtime.CompilerServices;

[ArrayLayout(ClassKind.Array)]
internal sealed class FloatArrayValue : ArrayTag
{
  private float[] values;

  public FloatArrayValue(TiffTag tag)
    : base((ushort) tag)
  {
  }

  [ConstructorMarker]
  public FloatArrayValue(ushort tag)
    : base(tag)
  {
  }

  [Length]
  public float[] Values
  {
    get => this.values;
    set => this.values = value;
  }

  [SpecialName]
  public override byte ElementSize()
  {
    return 4;
  }

  [SpecialName]
  public override Array AsArray()
  {
    return this.Values;
  }

  [SpecialName]
  public override DataType GetDataType()
  {
    return DataType.Float;
  }

  [SpecialName]
  public override object BoxedValue()
  {
    return (object) this.Values;
  }

  [SpecialName]
  public override void SetBoxedValue(object value)
  {
    // Null is accepted and clears Values. Any value other than a float[] throws ArgumentException.
    if (value != null && !(value is float[]))
      throw new ArgumentException(ResourceCache.Lookup(596805213));
    this.Values = value as float[];
  }

  public override long ReadFrom(BinaryPayloadWriter writer)
  {
    if (writer == null)
      throw new ArgumentNullException(ResourceCache.Lookup(596806054));
    byte inlineSize = writer.aEiFc();
    ulong dataSize = ((Chunk) this).IliFd();
    float[] values = this.Values;
    // When the data size fits within writer.aEiFc(), nothing is written and 0 is returned.
    if (dataSize <= (ulong) inlineSize)
      return 0L;
    // A null or empty array is replaced by a single 0f, so at least one value is written.
    if (values == null || values.Length < 1)
      values = new float[1];
    writer.WriteSingles(values);
    return (long) ((Chunk) this).IliFd();
  }

  protected override void ReadRange(ByteSource2 source, long offset, long count)
  {
    long size = Chunk.d(count, (ulong) this.ElementSize());
    // If the byte size is at most source.aEiFc(), offset is used as given. Otherwise it is turned
    // into a position with npiFv, and the read is skipped, leaving Values unchanged, when
    // position + size passes source.d().
    if (size <= (long) source.aEiFc())
    {
      this.Values = source.mqd(offset, count);
    }
    else
    {
      long position = source.npiFv(offset);
      if (position + size > source.d())
        return;
      this.Values = source.mqd(position, count);
    }
  }

  protected override Chunk CreateCopy()
  {
    return new FloatArrayValue(this.ivw());
  }

  protected override void CopyTo(Chunk target)
  {
    ((FloatArrayValue) target).Values = ArrayCloner.d(this.Values);
    base.CopyTo(target);
  }

  protected override void WriteTo(BinaryPayloadWriter writer)
  {
    writer.WriteSingles(this.Values);
    // The values are written first, then Chunk.d is called with the data size.
    Chunk.d(writer, ((Chunk) this).IliFd());
  }
}
