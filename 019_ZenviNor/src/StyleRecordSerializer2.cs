/*
 * Reads and writes a DefinitionNode's fields. WriteChunk reads a 16-bit value into dsom and, when
 * the record offset exceeds 4, an unsigned value into dsoo; WriteHeader writes dsol. Both throw
 * ArgumentException for other element types.
 */
using System;

internal sealed class StyleRecordSerializer2 : ChunkWriterBase
  {
    public override void WriteChunk(Element5 a, BinaryStreamReader2 b, PositionedRecord c)
    {
      DefinitionNode node = a as DefinitionNode;
      if (node == null)
        throw new ArgumentException(this.GetType().Name + ResourceStrings2.GetString(-923761864) + a.GetType().Name);
      node.dsom((ang) b.ReadInt16());
      if (c.GetOffset() <= 4L)
        return;
      node.dsoo(b.ReadUInt16());
    }

    public override void WriteHeader(Element5 a, BinaryRecordWriter7 b)
    {
      DefinitionNode node = a as DefinitionNode;
      if (node == null)
        throw new ArgumentException(this.GetType().Name + ResourceStrings2.GetString(-923761885) + a.GetType().Name);
      b.WriteInt16((byte) (short) node.dsol());
    }
  }
