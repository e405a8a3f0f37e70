/*
 * Serializes an EmfCommentRecord: the shared header, then the comment identifier, then the body.
 * The record's runtime type picks one of four writers, and that writer's result is returned.
 */
using System.IO;

internal sealed class ItemSerializer4 : BinaryPayloadWriter
{
  internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
  {
    BinaryPayloadWriter.WriteHeader(key, writer);
    EmfCommentRecord record = (EmfCommentRecord) key;
    writer.Write(record.GetCommentIdentifier());
    switch (GetRecordKind(record))
    {
      case 0:
        return new ExtraDataWriter().WriteExtraData(record, writer);
      case 726027589:
        return new ContentBinaryWriter().WriteEntry(record, writer);
      case 1128875079:
        return new RecordWriter25().WriteRecord(record, writer);
      default:
        return new ValueWriter10().WriteValue(record, writer);
    }
  }

  /// <summary>
  /// GraphicBlock is tested first, then EntityListRecord, then RecordWithTarget; any other record
  /// maps to 1 and the default writer.
  /// </summary>
  private uint GetRecordKind(EmfCommentRecord record)
  {
    if ((object) record is GraphicBlock)
      return 0;
    return (object) record is EntityListRecord ? 726027589U : ((object) record is RecordWithTarget ? 1128875079U : 1U);
  }
}
