/*
 * Reads and writes the body of an EMF 16-bit poly-Bezier record. That body is a bounds rectangle,
 * a point count and the points. While reading, the count is clamped to what the record's declared
 * size can hold.
 */
using System;
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfPolyBezier16Handler : EmfRecordHandlerBase
{
    #region Overrides of EmfRecordHandlerBase

    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext state)
    {
        var polyBezier = new EmfPolyBezier16(record);
        polyBezier.Bounds = RectangleIO.ReadRectangle(reader);
        var count = reader.ReadInt32();
        // The first 28 bytes of the record are fixed fields, and each 16-bit point takes 4 bytes.
        // Example: a Size of 44 allows (44 - 28) / 4 = 4 points, so a stored count of 10 is cut to
        // 4.
        var max = (polyBezier.Size - 28) / 4;
        // The clamp keeps a stored count that is too large from reading past the record into the
        // next one.
        count = Math.Min(count, max);
        polyBezier.APoints = PointIO.ReadPoints(count, reader);
        record = polyBezier;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder state)
    {
        var polyBezier16 = record as EmfPolyBezier16;
        
        RectangleIO.WriteRectangle(writer, polyBezier16.Bounds);
        // The count is taken from the actual array length, so after a clamped read the written
        // count matches the points kept.
        writer.Write(polyBezier16.APoints.Length);
        PointIO.WritePoints(writer, polyBezier16.APoints);
    }

    #endregion
}
