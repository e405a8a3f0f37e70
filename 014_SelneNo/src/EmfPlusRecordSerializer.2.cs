/*
 * Writes EMF+ records through the shared record writer. For each record it looks up the handler
 * registered for the record's type and passes both to Convert, while this class supplies the
 * 12-byte header layout and the size fields.
 */
using SelneNo.FileFormats.Emf;
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using System;
using System.IO;

internal sealed class EmfPlusRecordSerializer : RecordWriterBase<EmfPlusRecord>
{
    public override int RecordSize
    {
        get { return 12; }
    }

    protected override void WriteHeader(BinaryWriter writer, EmfPlusRecord record)
    {
        writer.Write((short)record.Type);
        writer.Write(record.Flags);
        writer.Write(record.Size);
        writer.Write(record.DataSize);
    }

    protected override void UpdateSizes(EmfPlusRecord record, int dataSize)
    {
        // Size includes the header, so 20 data bytes give a Size of 32 and a DataSize of 20.
        record.Size = dataSize + RecordSize;
        record.DataSize = dataSize;
    }

    protected override void SerializeMetaImage(MetaImage embeddedMetaImage)
    {
        throw new NotSupportedException();
    }

    public void SerializeRecords(EmfPlusRecord[] records)
    {
        for (int i = 0; i < records.Length; i++)
        {
            EmfPlusRecord record = records[i];
            RecordHandler helper = RecordTypeRegistry.GetHelper(record.Type);
            Convert(helper, record);
        }
    }
}
