/*
 * Writes an image node's key and flags, then its items as ShortVector4 elements when enabled or as
 * FloatRect3 entries otherwise; an item array of the wrong type throws InvalidCastException.
 */
using System.IO;

internal sealed class ObjectStreamWriter4 : ValueSerializer3
{
    internal override void Write2(PacketHeader3 header, Stream stream)
    {
        ImageNode node = (ImageNode)header;
        // The writer is never disposed, so the caller's stream stays open afterwards.
        BinaryWriter binaryWriter = new BinaryWriter(stream);
        binaryWriter.Write(node.GetKey());
        binaryWriter.Write(node.Flags());
        if (node.IsEnabled())
        {
            ArrayWriters2.WriteElements((ShortVector4[])node.Items(), binaryWriter);
        }
        else
        {
            ArrayWriters2.WriteEntries((FloatRect3[])node.Items(), binaryWriter);
        }
    }
}
