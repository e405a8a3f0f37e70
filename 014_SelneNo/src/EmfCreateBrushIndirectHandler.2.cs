/*
 * Reads and writes the body of an EMF create-brush-indirect record: an Int32 brush index, then a
 * log brush through EmfLogBrushSerializer, in the same order both ways. ReadRecord replaces the
 * generic record with a typed one built from it and returns true.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfCreateBrushIndirectHandler : EmfRecordHandler2
{
    public EmfCreateBrushIndirectHandler()
    {
    }

    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState state)
    {
        EmfCreateBrushIndirect result = new EmfCreateBrushIndirect(record);
        result.IhBrush = reader.ReadInt32();
        result.LogBrush = EmfLogBrushSerializer.ReadLogBrush(reader);
        record = result;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext context)
    {
        EmfCreateBrushIndirect source = record as EmfCreateBrushIndirect;
        writer.Write(source.IhBrush);
        EmfLogBrushSerializer.WriteLogBrush(writer, source.LogBrush);
    }
}
