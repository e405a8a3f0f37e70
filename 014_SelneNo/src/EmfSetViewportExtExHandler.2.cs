/*
 * Reads and writes the single extent of a SetViewportExtEx EMF record through SizeIO, so both
 * directions share the same size layout.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

/// <summary>
/// Represents EMF record handler 
/// </summary>
internal sealed class EmfSetViewportExtExHandler : EmfRecordHandler2
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState objectState)
    {
        // The typed record is built from the incoming record and then replaces it through the ref
        // parameter.
        EmfSetViewportExtEx setViewportExtEx = new EmfSetViewportExtEx(record);
        setViewportExtEx.Extent = SizeIO.ReadSize(reader);
        record = setViewportExtEx;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext writeContext)
    {
        EmfSetViewportExtEx setViewportExtEx = record as EmfSetViewportExtEx;
        SizeIO.WriteSize(writer, setViewportExtEx.Extent);
    }
}
