/*
 * Reads and writes a poly-Bézier record body made of the bounding rectangle, a point count and
 * that many points, which are handled by PointIO.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class PolyBezierRecordHandler : EmfRecordHandler2
{
    public PolyBezierRecordHandler()
    {
    }

    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, BinaryReader reader, EmfPlusObjectState metaState)
    {
        var polyBezier = new EmfPolyBezier(record);
        polyBezier.Bounds = RectangleSerializer.ReadRectangle(reader);
        int count = reader.ReadInt32();
        // The count is capped at the bytes left in the stream divided by 8; for example, 40 bytes
        // remaining allow at most 5 points. Negative counts are rejected, so a corrupt count
        // cannot drive an oversized read.
        if (count < 0 || count > (reader.BaseStream.Length - reader.BaseStream.Position) / 8L)
        {
            throw new InvalidDataException("count");
        }

        polyBezier.APoints = PointIO.ReadPoints(count, reader);
        record = polyBezier;
        return true;
    }

    public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, BinaryWriter writer, RecordWriteContext converter)
    {
        var polyBezier = record as EmfPolyBezier;
        RectangleSerializer.WriteRectangle(writer, polyBezier.Bounds);
        // The count is taken from the array length, so it always matches the points written after
        // it.
        writer.Write(polyBezier.APoints.Length);
        PointIO.WritePoints(writer, polyBezier.APoints);
    }
}
