/*
 * Reads and writes the EMF poly-polygon record with 16-bit points in this order: bounds, polygon
 * count, total point count, one point count per polygon, then all points. Reading checks the
 * counts against the bytes left in a seekable stream before reading the arrays. Writing follows
 * the same order and recomputes the total from the point groups.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

/// <summary>
/// Handles <see cref="EmfPolyPolygon16"/> record
/// </summary>	
internal sealed class EmfPolyPolygon16Handler : EmfRecordHandler2
{
    public EmfPolyPolygon16Handler()
    {
    }

    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState objectState)
    {
        var polyPolygon16Record = new EmfPolyPolygon16(record)
        {
            Bounds = RectangleSerializer.ReadRectangle(reader),
        };
        //polygons Count 4 bytes
        var polygonsCount = reader.ReadInt32();
        //count points 4 bytes
        reader.ReadInt32();

        // Each polygon count takes 4 bytes; the product is taken in long so a huge count cannot
        // wrap around.
        if (polygonsCount < 0 || !HasRemainingBytes(reader, (long)polygonsCount * 4L))
        {
            throw new InvalidDataException("Invalid polygon count in EMR_POLYPOLYGON16 record.");
        }

        var absolutePolygonsPointsCounts = BinaryHelpers.ReadIntArray(polygonsCount, reader);

        long totalPointsCount = 0;
        foreach (var pointsCount in absolutePolygonsPointsCounts)
        {
            if (pointsCount < 0)
            {
                throw new InvalidDataException("Invalid point count in EMR_POLYPOLYGON16 record.");
            }

            // Summed in long, so many large counts cannot overflow the total.
            totalPointsCount += pointsCount;
        }

        //each 16-bit point takes 4 bytes
        if (!HasRemainingBytes(reader, totalPointsCount * 4L))
        {
            throw new InvalidDataException("Invalid point count in EMR_POLYPOLYGON16 record.");
        }
        //Read all points
        polyPolygon16Record.APoints = PointSerializer.ReadPointGroups(absolutePolygonsPointsCounts, reader);

        record = polyPolygon16Record;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext context)
    {
        var polyPolygonRecord = record as EmfPolyPolygon16;
        RectangleSerializer.WriteRectangle(writer, polyPolygonRecord.Bounds);
        writer.Write(polyPolygonRecord.APoints.Length);
        writer.Write(BinaryHelpers.CountPoints(polyPolygonRecord.APoints));
        BinaryHelpers.WritePointCounts(writer, polyPolygonRecord.APoints);
        PointSerializer.WritePointGroups(writer, polyPolygonRecord.APoints);
    }

    private static bool HasRemainingBytes(BinaryReader reader, long byteCount)
    {
        var stream = reader.BaseStream;
        // A stream that cannot seek has no known length, so the check passes and any shortfall
        // shows up as an end-of-stream error while reading.
        if (!stream.CanSeek)
        {
            return true;
        }

        return byteCount <= stream.Length - stream.Position;
    }
}
