/*
 * Reads and writes a record body of one 32-bit object handle; ReadRecord swaps the passed record
 * for an EmfDeleteObject built from it, and WriteRecord needs that type, as its as-cast yields
 * null otherwise.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

/// <summary>
/// Class for loading Delete graphic object record
/// </summary>
internal sealed class EmfDeleteObjectHandler : EmfRecordHandler2
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState streamLoader)
    {
        var structure = new EmfDeleteObject(record);
        structure.ObjectHandle = reader.ReadInt32();
        record = structure;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext imageSaver)
    {
        var structure = record as EmfDeleteObject;

        writer.Write(structure.ObjectHandle);
    }
}
