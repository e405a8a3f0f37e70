/*
 * Reads and writes the payload of an EmfPolylineTo record as a bounding rectangle, a 32-bit point
 * count and then the points. ReadPayload swaps the passed record for the typed one, and
 * WritePayload emits the same fields in the same order.
 */
using System;
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

/// <summary>
/// EmfPolylineTo serializer
/// </summary>
internal sealed class EmfPolylineToCodec : EmfRecordHandler2
{
    /// <summary>
    /// Initializes a new instance of the <see cref="EmfPolylineToCodec"/> class.
    /// </summary>
    public EmfPolylineToCodec()
        : base()
    {
    }

    public override bool ReadPayload(ref EmfRecord record, System.IO.BinaryReader reader, EmfPlusObjectState context)
    {
        EmfPolylineTo recordTyped = new EmfPolylineTo(record);
        recordTyped.Bounds = RectangleSerializer.ReadRectangle(reader);
        Int32 pointsCount = reader.ReadInt32();
        recordTyped.APoints = PointIO.ReadPoints(pointsCount, reader);
        record = recordTyped;
        return true;
    }

    public override void WritePayload(EmfRecord record, System.IO.BinaryWriter writer, RecordWriteContext context)
    {
        EmfPolylineTo recordTyped = record as EmfPolylineTo;
        RectangleSerializer.WriteRectangle(writer, recordTyped.Bounds);
        // The count comes from the array length, so it always matches the number of points written
        // after it.
        writer.Write(recordTyped.APoints.Length);
        PointIO.WritePoints(writer, recordTyped.APoints);
    }
}
