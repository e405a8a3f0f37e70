/*
 * Writes EMF+ records. Each record's type selects a codec from EmfPlusRecordHandlers, which is
 * passed with the record to the inherited WriteRecord. The overrides here supply the 12-byte
 * header layout and the size fields.
 */
using System;
using System.IO;
using SelneNo.FileFormats.Emf;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal sealed class EmfPlusRecordWriter : RecordWriterBase<EmfPlusRecord>
{
    /// <summary>
    /// Matches the EMF+ record header: a 2-byte type, 2-byte flags, a 4-byte Size and a 4-byte
    /// DataSize.
    /// </summary>
    public override int HeaderSize => 12;

    public void WriteRecords(EmfPlusRecord[] records)
    {
        for (int i = 0; i < records.Length; i++)
        {
            EmfPlusRecord record = records[i];
            EmfPlusRecordCodec codec = EmfPlusRecordHandlers.GetHandler(record.Type);
            WriteRecord(codec, record);
        }
    }

    protected override void WriteRecordHeader(BinaryWriter writer, EmfPlusRecord record)
    {
        writer.Write((short)record.Type);
        writer.Write(record.Flags);
        writer.Write(record.Size);
        writer.Write(record.DataSize);
    }

    protected override void SetRecordSize(EmfPlusRecord record, int dataSize)
    {
        // Size includes the header and DataSize does not: 20 data bytes give Size 32 and DataSize
        // 20.
        record.Size = dataSize + HeaderSize;
        record.DataSize = dataSize;
    }

    protected override void WriteMetaImage(MetaImage metaImage)
    {
        throw new NotSupportedException();
    }
}
