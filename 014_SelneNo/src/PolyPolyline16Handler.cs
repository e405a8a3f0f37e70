/*
 * Reads and writes the EMF poly-polyline record with 16-bit points. Reading takes the bounds, a
 * group count, a skipped total-point field, the per-group point counts, then the grouped points.
 * Before each array is read, its size is checked against the bytes left in the stream, so a
 * corrupt header raises InvalidDataException instead of an oversized read. Writing emits the same
 * layout and recomputes the total from the stored groups.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

/// <summary>
/// ReadPolyPolyline16Record
/// </summary>
sealed class PolyPolyline16Handler : EmfRecordHandler2
{
    public override bool TryRead(ref EmfRecord record, BinaryReader stream, EmfPlusObjectState state)
    {
        var polyline = new EmfPolyPolyline16(record) { Bounds = RectangleSerializer.ReadRectangle(stream) };
        var num = stream.ReadInt32();
        stream.ReadInt32();
        // Each count takes 4 bytes, so e.g. 40 bytes left allows at most 10 counts. A non-seekable
        // stream reports long.MaxValue, which leaves this bound open.
        if (num < 0 || num > GetRemainingLength(stream) / 4)
        {
            throw new InvalidDataException();
        }

        int[] pointCounts = BinaryHelpers.ReadIntArray(num, stream);
        // Summed in a long so many large counts cannot overflow before the remaining-length check.
        long totalPoints = 0;
        foreach (var count in pointCounts)
        {
            if (count < 0)
            {
                throw new InvalidDataException();
            }

            totalPoints += count;
        }

        // A 16-bit point is two 2-byte coordinates, 4 bytes, so the total point count must fit in
        // remaining/4.
        if (totalPoints > GetRemainingLength(stream) / 4)
        {
            throw new InvalidDataException();
        }

        polyline.APoints = PointSerializer.ReadPointGroups(pointCounts, stream);
        record = polyline;
        return true;
    }

    static long GetRemainingLength(BinaryReader stream)
    {
        var baseStream = stream.BaseStream;
        return baseStream.CanSeek ? baseStream.Length - baseStream.Position : long.MaxValue;
    }

    public override void Write(EmfRecord record, BinaryWriter stream, RecordWriteContext context)
    {
        var polyline = record as EmfPolyPolyline16;
        RectangleSerializer.WriteRectangle(stream, polyline.Bounds);
        stream.Write(polyline.APoints.Length);
        stream.Write(BinaryHelpers.CountPoints(polyline.APoints));
        BinaryHelpers.WritePointCounts(stream, polyline.APoints);
        PointSerializer.WritePointGroups(stream, polyline.APoints);
    }
}
