/*
 * Binds chunk reading and header writing to EntityReference2. WriteChunk hands a point read from
 * the reader to fgdn, and WriteHeader writes fgdm's point with WritePointYX. Any other element
 * type raises ArgumentException naming both this serializer and the element's type.
 */
using System;

internal sealed class EntityReferenceSerializer : ChunkWriterBase
{
 public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
 {
  EntityReference2 reference = element as EntityReference2;
  if (reference == null)
  {
   throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
  }
  reference.fgdn(reader.ReadPoint());
 }
 public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
 {
  EntityReference2 reference = element as EntityReference2;
  if (reference == null)
  {
   throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
  }
  writer.WritePointYX(reference.fgdm());
 }
}
