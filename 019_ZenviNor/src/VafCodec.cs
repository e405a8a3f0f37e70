/*
 * Both methods accept only an IndexedSource2. Any other element throws ArgumentException naming
 * this codec and the element's type. WriteChunk reads a 16-bit word into the index, and
 * WriteHeader writes the length as a word.
 */
using System;

internal sealed class VafCodec : ChunkWriterBase
{
  public override void WriteChunk(Element5 a, BinaryStreamReader2 b, PositionedRecord c)
  {
    IndexedSource2 source = a as IndexedSource2;
    // With a null element the message build calls a.GetType(), so it throws NullReferenceException
    // instead.
    if (source == null)
      throw new ArgumentException(this.GetType().Name + ResourceStrings2.GetString(-923761864) + a.GetType().Name);
    source.SetIndex(b.ReadUInt16());
  }

  public override void WriteHeader(Element5 a, BinaryRecordWriter7 b)
  {
    IndexedSource2 source;
    if ((source = a as IndexedSource2) == null)
      throw new ArgumentException(this.GetType().Name + ResourceStrings2.GetString(-923761885) + a.GetType().Name);
    b.WriteWord(source.GetLength());
  }
}
