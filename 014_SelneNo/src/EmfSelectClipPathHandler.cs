/*
 * Serializes the EMF select-clip-path record, whose body is one 32-bit value read as EmfRegionMode
 * and written back as int.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfSelectClipPathHandler : EmfRecordHandler2
{
    public EmfSelectClipPathHandler()
    {
    }

    public override bool ReadRecord(ref EmfRecord record, BinaryReader dataReader, EmfPlusObjectState state)
    {
        var rec = new EmfSelectClipPath(record);
        rec.RegionMode = (EmfRegionMode)dataReader.ReadInt32();
        // The caller receives the typed record through the ref argument.
        record = rec;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter dataWriter, RecordWriteContext context)
    {
        // The as cast yields null for any other record type, and the next line then throws
        // NullReferenceException.
        var rec = record as EmfSelectClipPath;
        dataWriter.Write((int)rec.RegionMode);
    }
}
