/*
 * Reads and writes the single Int32 SavedDc field of an EMF restore-DC record. ReadRecord replaces
 * the passed record with an EmfRestoreDc built from it and returns true.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfRestoreDcHandler : EmfRecordHandler2
{
    public EmfRestoreDcHandler()
    {
    }

    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState state)
    {
        EmfRestoreDc result = new EmfRestoreDc(record);
        result.SavedDc = reader.ReadInt32();
        record = result;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext context)
    {
        EmfRestoreDc source = record as EmfRestoreDc;
        writer.Write(source.SavedDc);
    }
}
