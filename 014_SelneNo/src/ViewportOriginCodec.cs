/*
 * Handles the viewport-origin EMF record. ReadRecord wraps the incoming record in an
 * EmfSetViewportOrgEx, fills its Origin from one point read from the stream, and replaces the
 * caller's record through ref; WriteRecord writes that point back.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class ViewportOriginCodec : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        var r = new EmfSetViewportOrgEx(record);
        r.Origin = PointSerializer.ReadPoint(reader);
        record = r;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
    {
        var r = record as EmfSetViewportOrgEx;
        PointSerializer.WritePoint(writer, r.Origin);
    }
}
