/*
 * Reads and writes an EMF PolylineTo record as bounds, a point count and the points. Reading
 * builds an EmfPolylineTo from the generic record and hands it back through the ref parameter.
 */
using System.IO;

using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class PolylineToRecordHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        EmfPolylineTo polyline = new(record);
        polyline.Bounds = RectangleIO.ReadRectangle(reader);
        int count = reader.ReadInt32();
        // Caps the stated count at what the record size holds: 8 bytes per point after 28 bytes of fixed fields.
        count = System.Math.Min(count, (polyline.Size - 28) / 8);
        polyline.APoints = PointSerializer.ReadPoints(count, reader);
        record = polyline;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
    {
        EmfPolylineTo polyline = record as EmfPolylineTo;
        RectangleIO.WriteRectangle(writer, polyline.Bounds);
        // The count written is the array's real length, so a record that was capped when read
        // stays consistent when written back.
        writer.Write(polyline.APoints.Length);
        PointSerializer.WritePoints(writer, polyline.APoints);
    }
}
