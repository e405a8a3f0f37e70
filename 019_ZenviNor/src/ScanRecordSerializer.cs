/*
 * Reads and writes a scan record as a float scale and three Int32 values (offset, flags, count),
 * then the points. The record's UsesCompactPoints selects one of two point formats, the same way
 * on reading and writing.
 */
using System.IO;

internal sealed class ScanRecordSerializer : HeaderCodec
{
  public override bool Read(ref CadEntityFlags entity, BinaryReader reader, DecoderTables3 tables)
  {
    // The record is built from the incoming entity and then replaces it through the ref parameter.
    ScanRecordData record = new ScanRecordData(entity);
    record.SetScale(reader.ReadSingle());
    int offset = reader.ReadInt32();
    record.SetFlags(reader.ReadInt32());
    int count = reader.ReadInt32();
    // The format is chosen after scale and flags have been set on the record.
    if (record.UsesCompactPoints())
      record.SetPoints(PointFStreams.ReadPoints(offset, count, reader));
    else
      record.SetPoints(PointFIO.ReadPointFSegment(offset, count, reader));
    entity = record;
    return true;
  }

  public override void Write(CadEntityFlags entity, BinaryWriter writer, ResourceHolder7 resources)
  {
    ScanRecordData record = entity as ScanRecordData;
    writer.Write((float) record.GetScale());
    // The offset field is always written as 0, and the compact writer also gets offset 0, so
    // reading back begins at the start.
    writer.Write(0);
    writer.Write(record.GetFlags());
    writer.Write(record.GetPoints().Length);
    if (record.UsesCompactPoints())
    {
      PointFStreams.WritePoints(record.GetPoints(), 0, writer);
      return;
    }
    PointFIO.WritePointFArray(record.GetPoints(), writer);
  }
}
