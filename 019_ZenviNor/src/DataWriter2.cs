/*
 * Writes a HashKeyItem's key to the stream through a BinaryWriter that is never disposed, so the
 * stream stays open.
 */
using System.IO;

internal sealed class DataWriter2 : ValueSerializer3
{
    internal override void Write2(PacketHeader3 header, Stream stream)
    {
        HashKeyItem item = (HashKeyItem) header;
        new BinaryWriter(stream).Write(item.GetKey());
    }
}
