/// <summary>
/// Serialises an ImageWrapper2 as one 4-byte integer index; Read wraps the value in an IndexHolder
/// holding that index, and Write emits it back.
/// </summary>
internal sealed class WrapperSerializer : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 value, System.IO.BinaryReader reader, DecoderTables3 tables) {
        IndexHolder holder = new IndexHolder(value);
        holder.SetIndex(reader.ReadInt32());
        value = holder;
        return true;
    }
    
    public override void Write(ImageWrapper2 value, System.IO.BinaryWriter writer, ResourceHolder7 resources) {
        writer.Write((value as IndexHolder).GetIndex());
    }
}
