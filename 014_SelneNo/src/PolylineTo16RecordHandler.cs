using System;
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

/// <summary>
/// Converter class for <see cref="EmfPolylineTo16"/> Emf record
/// </summary>
internal sealed class PolylineTo16RecordHandler : EmfRecordHandlerBase
{
    /// <summary>
    /// Parses an Emf record to a typed record.
    /// </summary>
    /// <param name="record">The untyped record.</param>
    /// <param name="reader">The binary reader.</param>
    /// <param name="context">The importing context.</param>
    /// <returns><b>true</b> if this instance of the <see cref="EmfPolylineTo16"/> was converted successfully; otherwise, <b>false</b>.</returns>
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        var polyline = new EmfPolylineTo16(record);
        polyline.Bounds = RectangleIO.ReadRectangle(reader);
        var count = reader.ReadInt32();

        // Caps the stated point count at what the record size can hold. Each point here takes 4
        // bytes after 28 bytes of fixed fields. For example, Size 68 allows (68 - 28) / 4 = 10
        // points.
        var maxPointCount = (polyline.Size - 28) / 4;
        count = Math.Min(count, maxPointCount);
        polyline.APoints = PointIO.ReadPoints(count, reader);

        record = polyline;
        return true;
    }

    /// <summary>
    /// Fills an Emf record with data from a typed record.
    /// </summary>
    /// <param name="record">The untyped record.</param>
    /// <param name="writer">The binary writer.</param>
    /// <param name="context">The exporting context.</param>
    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder context)
    {
        var polyline = record as EmfPolylineTo16;
        RectangleIO.WriteRectangle(writer, polyline.Bounds);
        // Writes the array's own length, so the count always matches the points written even if
        // the count was capped on read.
        writer.Write(polyline.APoints.Length);
        PointIO.WritePoints(writer, polyline.APoints);
    }
}
