/*
 * Reads a brush record body: a style and a usage, each checked against its enum, then an image.
 * The image falls back to a bitmap reader when the DIB read throws or ends past the record. On
 * success the record is replaced by the ReferenceRecord4; on false it stays as passed in.
 */
using System;
using System.IO;

internal sealed class BrushRecordReader2 : RecordReaderBase
{
    /// <inheritdoc />
    internal override bool ReadFrom(ref ShapeRecord5 record, Stream stream)
    {
        ReferenceRecord4 brush = new ReferenceRecord4(record);
        BinaryReader reader = new BinaryReader(stream);

        ushort style = reader.ReadUInt16();
        if (!Enum.IsDefined(typeof(BrushStyle), style))
        {
            return false;
        }

        // Style 3 maps to BS_PATTERN and every other defined style to BS_DIBPATTERNPT; pattern
        // brushes then store usage 0.
        brush.SetPrimary(style != 3 ? BrushStyle.BS_DIBPATTERNPT : BrushStyle.BS_PATTERN);

        ushort usage = reader.ReadUInt16();
        if (!Enum.IsDefined(typeof(ParameterMode), usage))
        {
            return false;
        }

        brush.SetSecondary((ParameterMode)(brush.GetPrimary() != BrushStyle.BS_PATTERN ? usage : 0));

        int position = (int)reader.BaseStream.Position;
        // The image size is flags times two minus 10, so flags 20 allows 30 bytes.
        ImageBlock image = TryReadImage(reader, position, (int)brush.GetFlags() * 2 - 10);
        if (image != null && reader.BaseStream.Position <= (long)(brush.GetOffset() + brush.GetFlags() * 2u))
        {
            brush.SetTertiary(image);
        }
        else
        {
            reader.BaseStream.Seek(position, SeekOrigin.Begin);
            brush.SetTertiary(new DwfBitmapReader().ReadEntity(reader));
        }

        record = brush;
        return true;
    }

    private ImageBlock TryReadImage(BinaryReader reader, int position, int size)
    {
        try
        {
            return (ImageBlock)new DibImageBlock(position, size).ReadEntity(reader);
        }
        catch (Exception)
        {
            // Rewinding lets the fallback reader start from the same position.
            reader.BaseStream.Seek(position, SeekOrigin.Begin);
            return null;
        }
    }
}
