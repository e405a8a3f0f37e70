/*
 * Read wraps the image in a BoundsHolder5 carrying a rectangle from the reader and returns it
 * through ref; Write emits that rectangle, so it expects a BoundsHolder5.
 */
using System.IO;

internal sealed class GcmSerializer : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 image, System.IO.BinaryReader reader, DecoderTables3 tables)
    {
        var holder = new BoundsHolder5(image);
        holder.SetBounds(RectangleIO.ReadRect(reader));
        image = holder;
        return true;
    }

    public override void Write(ImageWrapper2 image, System.IO.BinaryWriter writer, ResourceHolder7 resources)
    {
        BoundsHolder5 holder = image as BoundsHolder5;
        RectangleIO.WriteRect(writer, holder.GetBounds());
    }
}
