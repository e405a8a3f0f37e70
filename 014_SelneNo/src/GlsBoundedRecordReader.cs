/*
 * Reads an EMF GLS bounded record (bounds, declared size, data) and replaces the generic record
 * with the typed one. On seekable streams the read is capped to the bytes left, so Data can be
 * shorter than CbData.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class GlsBoundedRecordReader : EmfRecordHandler2 {
  public GlsBoundedRecordReader() {
  }

  public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState state) {
    EmfGlsBoundedRecord boundedRecord = new EmfGlsBoundedRecord(record);
    boundedRecord.Bounds = RectangleSerializer.ReadRectangle(reader);
    int dataSize = reader.ReadInt32();
    boundedRecord.CbData = dataSize;
    if (dataSize > 0) {
      if (reader.BaseStream.CanSeek) {
        long remaining = reader.BaseStream.Length - reader.BaseStream.Position;
        dataSize = (int)System.Math.Max(0L, System.Math.Min(dataSize, remaining));
      }

      boundedRecord.Data = reader.ReadBytes(dataSize);
    }

    record = boundedRecord;
    return true;
  }
}
