/*
 * Reads and writes the body of an end-container record, which is one 32-bit stack index placed
 * after the record header.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using System.IO;

internal sealed class EmfPlusEndContainerCodec : EmfPlusRecordSerializer
{
    public EmfPlusEndContainerCodec()
    { }
    public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, EmfPlusObjectState data)
    {
        EmfPlusEndContainer emfPlus = new EmfPlusEndContainer(record);
        emfPlus.StackIndex = reader.ReadInt32();
        // The typed record replaces the caller's generic one through the ref parameter.
        record = emfPlus;
        return true;
    }

    public override void InitializeWrite(EmfPlusRecord record, BinaryWriter writer, RecordWriteContext currentState)
    {
        // The record passed in must be an EmfPlusEndContainer.
        EmfPlusEndContainer emfPlus = record as EmfPlusEndContainer;
        writer.Write(emfPlus.StackIndex);
    }
}
