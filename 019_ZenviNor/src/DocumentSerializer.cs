/*
 * Reads and writes an Outline as its bounds rectangle, a 32-bit point count and then the points,
 * with Write using the same order that Read expects.
 */
using System;
using System.IO;

internal sealed class DocumentSerializer : RecordSerializer4
{
    public override System.Boolean Read(ref ImageWrapper2 target, System.IO.BinaryReader reader, DecoderTables3 tables)
    {
        var outline = new Outline(target);
        outline.SetBounds(RectangleIO.ReadRect(reader));
        var count = reader.ReadInt32();
        // Rejects a negative count before any points are read. On seekable streams it also rejects
        // a count larger than the number of remaining bytes.
        if (count < 0 || (reader.BaseStream.CanSeek && count > reader.BaseStream.Length - reader.BaseStream.Position))
        {
            throw new System.IO.InvalidDataException("Invalid point count.");
        }

        outline.SetPoints(ArrayIo2.ReadPoints(count, reader));
        target = outline;
        return true;
    }

    public override void Write(ImageWrapper2 source, System.IO.BinaryWriter writer, ResourceHolder7 resources)
    {
        Outline outline = default;
        if ((source is Outline matched))
        {
            outline = matched;
        }

        RectangleIO.WriteRect(writer, outline.Bounds());
        writer.Write(outline.Points().Length);
        ArrayIo2.WritePoints(writer, outline.Points());
    }
}
