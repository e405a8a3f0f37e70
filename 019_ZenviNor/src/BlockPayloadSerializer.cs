/*
 * Reads and writes one shape's geometry as a rectangle, a point count, that many points, and then
 * one byte per point for the child values. Read builds a ShapeGeometry2 from the incoming shape,
 * fills it in stream order and hands it back through the ref parameter. Write emits the same
 * fields in the same order. No separate child count is written, so the child array must be as long
 * as the point array to read back correctly.
 */
using System;
using System.IO;

/// <summary>
/// Reads and writes shape geometry: bounds, points and one byte value per point.
/// </summary>
internal sealed class BlockPayloadSerializer : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 shape, BinaryReader reader, DecoderTables3 tables)
    {
        // The point count read here also sets how many child bytes are read, so both arrays come
        // from one stored length.
        var geometry = new ShapeGeometry2(shape);
        geometry.SetBounds(RectangleIO.ReadRect(reader));
        int count = reader.ReadInt32();
        geometry.SetPoints(PointIO.ReadPoints(count, reader));
        geometry.SetChildren(ReadOleBytes(count, reader));
        // Replaces the caller's shape with the filled geometry object; Read reports success
        // unconditionally.
        shape = geometry;
        return true;
    }

    /// <summary>
    /// BinaryReader.ReadBytes returns fewer bytes at end of stream, so the result is sized from the
    /// bytes actually read rather than from count.
    /// </summary>
    public static OleValue[] ReadOleBytes(int count, BinaryReader reader)
    {
        byte[] bytes = reader.ReadBytes(count);
        var values = new OleValue[bytes.Length];
        for (int i = 0; i < bytes.Length; i++)
        {
            values[i] = (OleValue)bytes[i];
        }

        return values;
    }

    public override void Write(ImageWrapper2 shape, BinaryWriter writer, ResourceHolder7 holder)
    {
        var geometry = shape as ShapeGeometry2;
        RectangleIO.WriteRect(writer, geometry.GetBounds());
        writer.Write(geometry.GetPoints().Length);
        PointIO.WritePoints(writer, geometry.GetPoints());
        // Child values are flattened to raw bytes; the point count written above is the only
        // length the reader will see for them.
        byte[] bytes = new byte[geometry.GetChildren().Length];
        Buffer.BlockCopy(geometry.GetChildren(), 0, bytes, 0, geometry.GetChildren().Length);
        writer.Write(bytes, 0, bytes.Length);
    }
}
