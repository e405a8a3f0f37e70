/*
 * Reads and writes the body of a 16-bit EMF polyline record: bounds, a point count, then the
 * points. Reading swaps the generic record for an EmfPolyline16 through the ref parameter.
 */
using SelneNo.FileFormats.Emf.Emf.Records;
using System.IO;

internal sealed class EmfPolyline16Handler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        var polyline16 = new EmfPolyline16(record);
        polyline16.Bounds = RectangleIO.ReadRectangle(reader);
        int pointCount = reader.ReadInt32();
        // Points start 28 bytes into the record and take 4 bytes each. A Size of 48 therefore caps
        // the count at 5, even if 100 is stored.
        int maxPoints = (polyline16.Size - 28) / 4;
        pointCount = System.Math.Min(pointCount, maxPoints);
        polyline16.APoints = PointIO.ReadPoints(pointCount, reader);
        record = polyline16;
        return true;
    }

    public override void WriteRecord(EmfRecord emfRecord, BinaryWriter writer, ConfigHolder config)
    {
        EmfPolyline16 polyline = emfRecord as EmfPolyline16;
        RectangleIO.WriteRectangle(writer, polyline.Bounds);
        writer.Write(polyline.APoints.Length);
        PointIO.WritePoints(writer, polyline.APoints);
    }
}
