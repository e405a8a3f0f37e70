/*
 * Read wraps the incoming value in a PointHolder3, sets its location from the reader and replaces
 * the caller's reference with the wrapper. Write casts back to PointHolder3 and writes only that
 * location.
 */
using System.IO;

internal sealed class TypedDataSerializer : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 value, BinaryReader reader, DecoderTables3 tables)
    {
        PointHolder3 holder = new PointHolder3(value);
        holder.SetLocation(ArrayIo2.dpue(reader));
        value = holder;
        return true;
    }

    public override void Write(ImageWrapper2 value, BinaryWriter writer, ResourceHolder7 resources)
    {
        PointHolder3 holder = value as PointHolder3;
        ArrayIo2.dpuf(writer, holder.GetLocation());
    }
}
