/*
 * Reads and writes the body of an EMF create-color-space record: a 32-bit IhCS value followed by a
 * logical color space, in the same order in both directions.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfCreateColorSpaceHandler : EmfRecordHandler2
{
    public EmfCreateColorSpaceHandler()
    {
    }

    public override bool ReadRecord(ref EmfRecord record, BinaryReader dataReader, EmfPlusObjectState state)
    {
        var _record = new EmfCreateColorSpace(record);
        _record.IhCS = dataReader.ReadInt32();
        _record.Lcs = WmfColorSpaceSerializer.ReadLogColorSpace(dataReader);
        // Replacing the ref argument hands the typed record with its parsed fields back to the
        // caller.
        record = _record;

        // Always reports success; a short stream shows up as an exception from the reader.
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter dataWriter, RecordWriteContext context)
    {
        var _record = new EmfCreateColorSpace(record);
        dataWriter.Write(_record.IhCS);
        WmfColorSpaceSerializer.WriteLogColorSpace(dataWriter, _record.Lcs);
    }
}
