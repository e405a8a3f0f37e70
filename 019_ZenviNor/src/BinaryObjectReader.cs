/*
 * Reads a shape record as a bounds rectangle, an Int32 count, then that many points and segment
 * bytes, and replaces the passed image with the new shape.
 */
using System.IO;
internal sealed class BinaryObjectReader : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 image, BinaryReader reader, DecoderTables3 tables)
    {
        ShapeState2 shape = new ShapeState2(image);
        shape.SetBounds(RectangleIO.ReadRect(reader));
        int count = reader.ReadInt32();
        shape.SetPoints(ArrayIo2.ReadPoints(count, reader));
        shape.SetSegments(BlockPayloadSerializer.ReadOleBytes(count, reader));
        image = shape;
        return true;
    }
}
