/*
 * Reads and writes the width and height of an Extent element as two 16-bit values, width first.
 * WriteChunk fills the element from the reader, and WriteHeader writes the values back through the
 * writer in the same order. Both throw ArgumentException when the element is not an Extent.
 */
using System;

internal sealed class PathAttributeWriter : ChunkWriterBase
{
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
      Extent extent = element as Extent;
      if (extent == null)
        throw new ArgumentException(this.GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
      extent.SetWidth(reader.ReadUInt16());
      extent.SetHeight(reader.ReadUInt16());
    }

    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
      Extent extent = element as Extent;
      if (extent == null)
        throw new ArgumentException(this.GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
      writer.WriteWord(extent.GetWidth());
      writer.WriteWord(extent.GetHeight());
    }
}
