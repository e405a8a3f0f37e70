/// <summary>
/// Read wraps the incoming value in a new BoundsHolder7 that carries a rectangle read from the
/// stream, and replaces the caller's reference with it. Write writes that holder's bounds.
/// </summary>
internal sealed class WrappedValueSerializer : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 value, System.IO.BinaryReader reader, DecoderTables3 tables)
    {
        BoundsHolder7 holder = new BoundsHolder7(value);
        holder.SetBounds(RectangleIO.ReadRect(reader));
        value = holder;
        return true;
    }

    public override void Write(ImageWrapper2 value, System.IO.BinaryWriter writer, ResourceHolder7 resources)
    {
        BoundsHolder7 holder = value as BoundsHolder7;
        RectangleIO.WriteRect(writer, holder.GetBounds());
    }
}
