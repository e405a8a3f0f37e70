/*
 * Stores a rectangle for an item. Read wraps the incoming item in a BoundsHolder8 that carries the
 * rectangle read from the stream and hands it back through ref, and Write emits that holder's
 * bounds.
 */
using System.IO;

internal sealed class HandleSerializer : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 item, BinaryReader reader, DecoderTables3 tables)
    {
        BoundsHolder8 holder = new BoundsHolder8(item);
        holder.SetBounds(RectangleIO.ReadRect(reader));
        item = holder;
        return true;
    }

    public override void Write(ImageWrapper2 item, BinaryWriter writer, ResourceHolder7 resources)
    {
        BoundsHolder8 holder = item as BoundsHolder8;
        RectangleIO.WriteRect(writer, holder.GetBounds());
    }
}
