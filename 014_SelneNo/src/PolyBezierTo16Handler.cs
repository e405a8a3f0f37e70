/*
 * Reads and writes a poly-Bézier-to record: its bounds, a point count and then the points. When
 * reading, the count is capped by what the record size can hold.
 */
using SelneNo.FileFormats.Emf.Emf.Records;

/// <summary>
/// Handler for EMF Poly Bezier To 16
/// </summary>
internal sealed class PolyBezierTo16Handler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, System.IO.BinaryReader reader, ReadContext context)
    {
        var emfPolyBezierTo16 = new EmfPolyBezierTo16(record)
        {
            Bounds = RectangleIO.ReadRectangle(reader)
        };

        var numberOfPoints = reader.ReadInt32();
        // This is the record size minus the 28 bytes before the points, divided by 4 bytes per
        // point. For example, a size of 52 allows (52-28)/4 = 6 points.
        var maxPointsInStream = (emfPolyBezierTo16.Size - 28) / 4;

        // Caps the stated count so that reading never takes more points than the record size
        // leaves room for.
        numberOfPoints = System.Math.Min(numberOfPoints, maxPointsInStream);

        emfPolyBezierTo16.APoints = PointIO.ReadPoints(numberOfPoints, reader);
        record = emfPolyBezierTo16;
        return true;
    }

    public override void WriteRecord(EmfRecord record, System.IO.BinaryWriter writer, ConfigHolder context)
    {
        var emfPolyBezierTo16 = record as EmfPolyBezierTo16;
        RectangleIO.WriteRectangle(writer, emfPolyBezierTo16.Bounds);
        // Writes the array length rather than any stored count, so the count always matches the
        // points written after it.
        writer.Write(emfPolyBezierTo16.APoints.Length);
        PointIO.WritePoints(writer, emfPolyBezierTo16.APoints);
    }
}
