/*
 * Reads and writes an image wrapper's rectangle: Read wraps the incoming value in BoundsHolder2,
 * sets the rectangle read from the stream and replaces the argument, while Write expects that
 * holder type back.
 */
using System.IO;

internal sealed class AqeSerializer : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 value, BinaryReader reader, DecoderTables3 tables)
    {
        BoundsHolder2 holder = new BoundsHolder2(value);
        holder.SetBounds(RectangleIO.ReadRect(reader));
        value = holder;
        return true;
    }

    public override void Write(ImageWrapper2 value, BinaryWriter writer, ResourceHolder7 resources)
    {
        BoundsHolder2 holder = value as BoundsHolder2;
        RectangleIO.WriteRect(writer, holder.GetBounds());
    }
}
