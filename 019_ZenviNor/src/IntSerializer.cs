/*
 * Stores a 32-bit selected index. Read wraps the item in a SelectionHolder holding
 * reader.ReadInt32's value and returns it through ref, always reporting true. Write writes the
 * holder's index.
 */
using System.IO;

internal sealed class IntSerializer : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 item, BinaryReader reader, DecoderTables3 tables)
    {
        SelectionHolder holder = new SelectionHolder(item);
        holder.SetSelectedIndex(reader.ReadInt32());
        item = holder;
        return true;
    }

    public override void Write(ImageWrapper2 item, BinaryWriter writer, ResourceHolder7 resources)
    {
        SelectionHolder holder = item as SelectionHolder;
        writer.Write(holder.GetSelectedIndex());
    }
}
