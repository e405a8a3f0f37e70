/*
 * Reads and writes an EMF record's eight-byte header, the record type and then its size, both as
 * 32-bit integers. The two methods take their arguments in opposite order.
 */
using SelneNo.FileFormats.Emf.Emf.Records;
using System.IO;

internal static class EmfRecordHeaderIO
{
  public static void ReadRecordHeader(EmfRecord record, BinaryReader reader)
  {
    record.Type = (SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType) reader.ReadInt32();
    record.Size = reader.ReadInt32();
  }

  public static void WriteRecordHeader(BinaryWriter writer, EmfRecord record)
  {
    writer.Write((int) record.Type);
    writer.Write(record.Size);
  }
}
