/*
 * Stores a TargetHolder4 record as one 32-bit ProcessingTarget value. Read swaps the passed item
 * for a new holder that wraps it. Write casts back and assumes the item is that holder type.
 */
using System.IO;

internal sealed class CodeSerializer : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 item, BinaryReader reader, DecoderTables3 tables)
    {
        TargetHolder4 holder = new TargetHolder4(item);
        holder.SetTarget((ProcessingTarget)reader.ReadInt32());
        item = holder;
        return true;
    }

    public override void Write(ImageWrapper2 item, BinaryWriter writer, ResourceHolder7 resources)
    {
        TargetHolder4 holder = item as TargetHolder4;
        writer.Write((int)holder.GetTarget());
    }
}
