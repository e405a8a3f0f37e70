/*
 * Read wraps the image in a DrawingStyle, reads a point and then three 32-bit integers for index,
 * opacity and scale, and returns the style through ref. Write emits the same fields in the same
 * order, so it expects a DrawingStyle.
 */
using System.IO;

internal sealed class JnoSerializer : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 image, System.IO.BinaryReader reader, DecoderTables3 tables)
    {
        var style = new DrawingStyle(image);
        style.SetPosition(ArrayIo2.ReadPoint(reader));
        style.SetIndex(reader.ReadInt32());
        style.SetOpacity(reader.ReadInt32());
        style.SetScale(reader.ReadInt32());
        image = style;
        return true;
    }

    public override void Write(ImageWrapper2 image, System.IO.BinaryWriter writer, ResourceHolder7 resources)
    {
        DrawingStyle style = image as DrawingStyle;
        ArrayIo2.WritePoint(writer, style.GetPosition());
        writer.Write(style.GetIndex());
        writer.Write(style.GetOpacity());
        writer.Write(style.GetScale());
    }
}
