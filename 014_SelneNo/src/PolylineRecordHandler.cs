/*
 * Reads the EMF polyline record as a bounding rectangle, a 32-bit point count and then the points.
 * Writing follows the same order and takes the count from the length of the point array, so it
 * always matches the points written.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class PolylineRecordHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        var emfPolyline = new EmfPolyline(record) {Bounds = RectangleIO.ReadRectangle(reader)};
        var num = reader.ReadInt32();
        emfPolyline.APoints = PointSerializer.ReadPoints(num, reader);
        record = emfPolyline;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder context)
    {
        var record2 = record as EmfPolyline;
        RectangleIO.WriteRectangle(writer, record2.Bounds);
        writer.Write(record2.APoints.Length);
        PointSerializer.WritePoints(writer, record2.APoints);
    }
}
