/*
 * Serializes a bounds rectangle: Read wraps the incoming value in a BoundsHolder3 and fills its
 * bounds from the reader, and Write emits the bounds of such a holder.
 */
using System.IO;

sealed class ObjectSerializer : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 value, BinaryReader reader, DecoderTables3 tables)
    {
        BoundsHolder3 holder = new BoundsHolder3(value);
        holder.SetBounds(RectangleIO.ReadRect(reader));
        value = holder;
        return true;
    }

    public override void Write(ImageWrapper2 value, BinaryWriter writer, ResourceHolder7 resources)
    {
        // Write expects the BoundsHolder3 wrapper that Read produces.
        BoundsHolder3 holder = value as BoundsHolder3;
        RectangleIO.WriteRect(writer, holder.GetBounds());
    }
}
