/*
 * Reading replaces the incoming record with an end-of-file record built from it and reports
 * success; writing adds no bytes.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using System.IO;

internal sealed class EmfPlusEndOfFileHandler : EmfPlusRecordCodec
{
    public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, ReadContext context)
    {
        record = new EmfPlusEndOfFile(record);
        return true;
    }

    public override void WriteRecord(EmfPlusRecord record, BinaryWriter writer, ConfigHolder context)
    {
    }
}
