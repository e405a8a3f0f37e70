/*
 * Reads and writes the rectangle list of an EMF+ draw-rects record as an Int32 count followed by
 * the rectangles. The compressed flag chooses between the two rectangle serializers, and the count
 * check assumes 8 or 16 bytes per rectangle.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Records;


internal sealed class EmfPlusDrawRectsCodec : EmfPlusRecordCodec
{
    public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, ReadContext context)
    {
        var drawRects = new EmfPlusDrawRects(record);
        var count = reader.ReadInt32();
        int rectangleSize = drawRects.Compressed ? 8 : 16;
        Stream baseStream = reader.BaseStream;
        // Rejects negative counts and, on seekable streams, counts that the remaining bytes cannot
        // hold. With 40 bytes left and compression on, at most 5 rectangles pass.
        if (count < 0 || (baseStream.CanSeek && count > (baseStream.Length - baseStream.Position) / rectangleSize))
        {
            throw new InvalidDataException("Invalid rectangle count.");
        }

        if (drawRects.Compressed)
        {
            drawRects.RectData = RectangleSerializer.ReadRectangles(count, reader);
        }
        else
        {
            drawRects.RectData = RectangleFSerializer2.ReadRectangleFArray(count, reader);
        }

        // The generic record passed by ref is replaced with the typed record that carries the
        // rectangles.
        record = drawRects;
        return true;
    }

    public override void WriteRecord(EmfPlusRecord record, BinaryWriter writer, ConfigHolder config)
    {
        EmfPlusDrawRects module = record as EmfPlusDrawRects;
        // The count comes from RectData.Length, so it always matches the rectangles written after
        // it.
        writer.Write(module.RectData.Length);

        if (module.Compressed)
        {
            RectangleSerializer.WriteRectangles(module.RectData, writer);
        }
        else
        {
            RectangleFSerializer2.WriteRectangleFArray(module.RectData, writer);
        }
    }
}
