/*
 * Converts a generic EMF record into an EmfSetWindowOrgEx by reading its origin point through
 * PointIO, and writes the point back the same way.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfSetWindowOrgExHandler : EmfRecordHandler2
{
    public EmfSetWindowOrgExHandler() { }


    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState EmfContext)
    {
        EmfSetWindowOrgEx rec = new EmfSetWindowOrgEx(record);
        rec.Origin = PointIO.ReadPoint(reader);
        record = rec;
        return true;
    }


    public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext replayerContext)
    {
        // The as cast yields null for any other record type, which then throws
        // NullReferenceException when Origin is read.
        EmfSetWindowOrgEx rec = record as EmfSetWindowOrgEx;
        PointIO.WritePoint(writer, rec.Origin);
    }
}
