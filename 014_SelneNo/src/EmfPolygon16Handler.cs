/// <summary>
/// Reads and writes the 16-bit polygon record as a bounds rectangle, a point count and then the
/// points.
/// </summary>
internal sealed class EmfPolygon16Handler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryReader reader, ReadContext context)
    {
        SelneNo.FileFormats.Emf.Emf.Records.EmfPolygon16 emfPolygon = new SelneNo.FileFormats.Emf.Emf.Records.EmfPolygon16(record);
        emfPolygon.Bounds = RectangleIO.ReadRectangle(reader);
        int count = reader.ReadInt32();
        // The fixed part is 28 bytes (8 for type and size, 16 for bounds, 4 for count) and each
        // point takes 4 bytes; for example, Size 48 allows (48 - 28) / 4 = 5 points, so a stated
        // count of 100 is cut to 5.
        int maxCount = (emfPolygon.Size - 28) / 4;
        count = System.Math.Min(count, maxCount);
        emfPolygon.APoints = PointIO.ReadPoints(count, reader);
        record = emfPolygon;
        return true;
    }

    public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryWriter writer, ConfigHolder config)
    {
        SelneNo.FileFormats.Emf.Emf.Records.EmfPolygon16 emfPolygon = record as SelneNo.FileFormats.Emf.Emf.Records.EmfPolygon16;
        RectangleIO.WriteRectangle(writer, emfPolygon.Bounds);
        SelneNo.Point[] aPoints = emfPolygon.APoints;
        // Writes the array's real length, so the count stays consistent with the points that
        // follow.
        writer.Write(aPoints.Length);
        PointIO.WritePoints(writer, aPoints);
    }
}
