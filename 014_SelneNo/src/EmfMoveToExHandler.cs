/*
 * Handles the EMR_MOVETOEX record body as a single point. ReadRecord wraps the incoming record in
 * an EmfMoveToEx that carries the point read by PointSerializer. WriteRecord writes that point
 * back.
 */
using SelneNo.FileFormats.Emf.Emf.Records;
using System.IO;

/// <summary>
/// Represents emf EMR_MOVETOEX record handler.
/// </summary>
/// <seealso cref="EmfRecordHandlerBase" />
internal sealed class EmfMoveToExHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        record = new EmfMoveToEx(record) { Offset = PointSerializer.ReadPoint(reader) };
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
    {
        var recMoveToEx = record as EmfMoveToEx;
        PointSerializer.WritePoint(writer, recMoveToEx.Offset);
    }
}
