/*
 * Record handler that replaces a generic EMF record with an EmfSaveDc built from it. It reads
 * nothing from the reader and always reports success, and writing does nothing.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

/// <summary>
/// Turns a generic record into a save-state record.
/// </summary>
internal sealed class EmfSaveDcHandler : EmfRecordHandler2
{
    public EmfSaveDcHandler()
    {
    }

    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState state)
    {
        EmfSaveDc saveDc = new EmfSaveDc(record);
        // record is passed by ref, so the caller's variable now points to the new object.
        record = saveDc;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext context)
    {
    }
}
