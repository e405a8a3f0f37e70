/*
 * Reads and writes the single Int32 stack index of an EmfPlusRestore record; reading wraps the
 * generic record in an EmfPlusRestore and hands it back through the ref parameter.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using System.IO;

/// <summary>
/// Represents EmfPlusRestore record handler.
/// </summary>
internal sealed class EmfPlusRestoreHandler : EmfPlusRecordCodec
{
    public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, ReadContext context)
    {
        var restore = new EmfPlusRestore(record);
        restore.StackIndex = reader.ReadInt32();
        record = restore;
        return true;
    }

    public override void WriteRecord(EmfPlusRecord record, BinaryWriter writer, ConfigHolder context)
    {
        // The record passed in must be an EmfPlusRestore, since the cast gives null otherwise.
        var restore = record as EmfPlusRestore;
        writer.Write(restore.StackIndex);
    }
}
