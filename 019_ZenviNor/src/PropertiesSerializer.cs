/*
 * After the shared header, writes the shape's brush, width and height, then the coordinate array
 * and the segment array through helper writers, and always returns true.
 */
using System.IO;

internal sealed class PropertiesSerializer : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
    {
        BinaryPayloadWriter.WriteHeader(key, writer);
        ShapeDescriptor shape = (ShapeDescriptor)key;
        new BrushWriter2().WriteTo(writer, shape.GetBrush());
        writer.Write(shape.GetWidth());
        writer.Write(shape.GetHeight());
        BinaryArrayHelper.WriteUInt32Array(writer, shape.GetCoordinates());
        ArrayWriters.WriteGgoArray(writer, shape.GetSegments());
        return true;
    }
}
