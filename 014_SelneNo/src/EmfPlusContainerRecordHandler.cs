/*
 * Reads and writes an EMF+ begin-container record without parameters, whose body is a single
 * 32-bit stack index. Reading replaces the generic record with the typed one.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal sealed class EmfPlusContainerRecordHandler : EmfPlusRecordSerializer
{
    public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, EmfPlusObjectState state)
    {
        EmfPlusBeginContainerNoParams container = new EmfPlusBeginContainerNoParams(record);
        container.StackIndex = reader.ReadInt32();
        record = container;
        return true;
    }

    public override void InitializeWrite(EmfPlusRecord record, BinaryWriter writer, RecordWriteContext context)
    {
        // The as-cast gives null for any other record type, so the record passed here must be the
        // typed one ReadRecord produced.
        EmfPlusBeginContainerNoParams container = record as EmfPlusBeginContainerNoParams;
        writer.Write(container.StackIndex);
    }
}
