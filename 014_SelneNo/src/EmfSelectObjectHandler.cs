/*
 * Converts a generic EMF record into an EmfSelectObject by reading one 32-bit object handle, and
 * writes that handle back out.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfSelectObjectHandler : EmfRecordHandler2
{
    public EmfSelectObjectHandler() { }


    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState EmfContext)
    {
        EmfSelectObject rec = new EmfSelectObject(record);
        rec.ObjectHandle = reader.ReadInt32();
        // The typed record replaces the caller's record through the ref parameter, and true is
        // returned unconditionally.
        record = rec;
        return true;
    }


    public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext replayerContext)
    {
        EmfSelectObject rec = record as EmfSelectObject;
        writer.Write(rec.ObjectHandle);
    }
}
