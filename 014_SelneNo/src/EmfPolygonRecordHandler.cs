/*
 * Reads and writes a polygon record in this order: a bounds rectangle, a 32-bit point count, then
 * the points. ReadRecord swaps the caller's record for the new EmfPolygon through ref. WriteRecord
 * takes the count from the points array length.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfPolygonRecordHandler : EmfRecordHandler2
{
    public EmfPolygonRecordHandler()
    {
    }

    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState state)
    {
        var r = new EmfPolygon(record);
        r.Bounds = RectangleSerializer.ReadRectangle(reader);
        var count = reader.ReadInt32();
        // Rejects a negative count. On a seekable stream it also rejects a count larger than the
        // bytes left. For example, with 10 bytes left a count of 11 throws. Non-seekable streams
        // get only the sign check.
        if (count < 0 || (reader.BaseStream.CanSeek && count > reader.BaseStream.Length - reader.BaseStream.Position))
        {
            throw new InvalidDataException("Polygon point count is out of range.");
        }
        r.APoints = PointIO.ReadPoints(count, reader);
        record = r;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext context)
    {
        var r = record as EmfPolygon;
        RectangleSerializer.WriteRectangle(writer, r.Bounds);
        writer.Write(r.APoints.Length);
        PointIO.WritePoints(writer, r.APoints);
    }
}
