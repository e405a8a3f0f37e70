/*
 * Reads and writes a 16-byte header of three 32-bit values (first index, last index, count) and a
 * fourth field, wrapping the header in a ScanRecord.
 */
#nullable disable
internal sealed class ImageHeaderSerializer : RecordSerializer4
{
  public override bool Read(ref ImageWrapper2 exportedHeader, System.IO.BinaryReader reader, DecoderTables3 dataStreamManager)
  {
    ScanRecord record = new ScanRecord(exportedHeader);
    record.SetFirstIndex(reader.ReadInt32());
    record.SetLastIndex(reader.ReadInt32());
    record.SetCount(reader.ReadInt32());
    // The fourth field is read and discarded; Write always emits it as zero.
    reader.ReadInt32();
    exportedHeader = record;
    return true;
  }

  public override void Write(ImageWrapper2 exportedHeader, System.IO.BinaryWriter writer, ResourceHolder7 cachedSizes)
  {
    ScanRecord record = new ScanRecord(exportedHeader);
    writer.Write(record.GetFirstIndex());
    writer.Write(record.GetLastIndex());
    writer.Write(record.GetCount());
    writer.Write(0);
  }
}
