/*
 * Reads and writes a BoundedElement2's fields as one fixed sequence: a flags word, two words, a
 * point, two more words, a point, then bitmap info. WriteChunk fills the element from the stream
 * and WriteHeader emits the same order, so the two methods must change together.
 */
using System;

internal sealed class BlockSerializer : ChunkWriterBase
{
  public override void WriteChunk(Element5 a, BinaryStreamReader2 b, PositionedRecord c)
  {
    BoundedElement2 element = a as BoundedElement2;
    // Any other element type is rejected with an ArgumentException that names this serializer and
    // the element's type.
    if (element == null)
      throw new ArgumentException(this.GetType().Name + ResourceStrings2.GetString(-923761864) + a.GetType().Name);
    element.dsoy((ChunkFlags) b.ReadUInt16());
    element.dspa(b.ReadUInt16());
    element.dspc(b.ReadUInt16());
    element.dspe(b.ReadPoint());
    element.dspg(b.ReadUInt16());
    element.dspi(b.ReadUInt16());
    element.dspk(b.ReadPoint());
    CommonSerializer.ReadBitmapInfo(element.dspl(), b, element.dsox(), c.GetOffset());
  }

  public override void WriteHeader(Element5 a, BinaryRecordWriter7 b)
  {
    BoundedElement2 element = a as BoundedElement2;
    if (element == null)
      throw new ArgumentException(this.GetType().Name + ResourceStrings2.GetString(-923761885) + a.GetType().Name);
    b.WriteWord((int) element.dsox());
    b.WriteWord(element.dsoz());
    b.WriteWord(element.dspb());
    b.WritePointYX(element.dspd());
    b.WriteWord(element.dspf());
    b.WriteWord(element.dsph());
    b.WritePointYX(element.dspj());
    CommonSerializer.WriteBitmapInfo(element.dspl(), b);
  }
}
