/// <summary>
/// Reads and writes a polygon record body in one fixed order: a bounding rectangle, a 32-bit point
/// count, then the points. The read side hands the filled polygon back through the ref parameter.
/// </summary>
internal sealed class EmfPolygonHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryReader reader, ReadContext context)
    {
        SelneNo.FileFormats.Emf.Emf.Records.EmfPolygon polygon = new SelneNo.FileFormats.Emf.Emf.Records.EmfPolygon(record);
        polygon.Bounds = RectangleIO.ReadRectangle(reader);
        int pointCount = reader.ReadInt32();
        System.IO.Stream baseStream = reader.BaseStream;
        // Each point is counted as 8 bytes, so with 80 bytes left any count above 10 is rejected.
        // Streams that cannot seek skip this upper bound.
        if (pointCount < 0 || (baseStream.CanSeek && pointCount > (baseStream.Length - baseStream.Position) / 8))
        {
            throw new System.IO.InvalidDataException("Polygon point count exceeds the record data.");
        }
        polygon.APoints = PointSerializer.ReadPoints(pointCount, reader);
        // Replaces the caller's record with the polygon built from it.
        record = polygon;
        bool result = true;
        return result;
    }
    
    public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryWriter writer, ConfigHolder config)
    {
        SelneNo.FileFormats.Emf.Emf.Records.EmfPolygon polygon = default;
        SelneNo.FileFormats.Emf.Emf.Records.EmfPolygon candidate = record as SelneNo.FileFormats.Emf.Emf.Records.EmfPolygon;
        polygon = candidate;
        RectangleIO.WriteRectangle(writer, polygon.Bounds);
        writer.Write(polygon.APoints.Length);
        PointSerializer.WritePoints(writer, polygon.APoints);
    }
}
