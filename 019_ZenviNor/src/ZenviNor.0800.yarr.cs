/*
 * Reads and writes the single value of a ZvqValueHolder as a 16-bit integer, cast to and from
 * ReaderHolder.ZvqItem.
 */
using System;

#nullable disable
internal sealed class ReferenceSerializer4 : ChunkWriterBase
{
  public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
  {
    ZvqValueHolder holder = element as ZvqValueHolder;
    if (holder == null)
      throw new ArgumentException(this.GetType().Name + ResourceStrings2.GetString(-923761864) + ((object) element).GetType().Name);
    // Two bytes are read, and any short converts to the enum, even one with no named member.
    holder.SetZvq((ReaderHolder.ZvqItem) reader.ReadInt16());
  }

  public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
  {
    if (!(element is ZvqValueHolder holder))
      throw new ArgumentException(this.GetType().Name + ResourceStrings2.GetString(-923761885) + ((object) element).GetType().Name);
    writer.WriteInt16((short) holder.GetZvq());
  }
}
