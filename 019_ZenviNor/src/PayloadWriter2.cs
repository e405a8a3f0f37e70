/*
 * Serialises a clip-rectangle record's region through Vector4Serializer. The BinaryWriter is never
 * disposed, so the caller's stream stays open.
 */
using System.IO;

internal sealed class PayloadWriter2 : ValueSerializer3
{
    internal override void Write2(PacketHeader3 header, Stream stream)
    {
        EmfPlusClipRectRecord record = (EmfPlusClipRectRecord)header;
        BinaryWriter writer = new BinaryWriter(stream);
        new Vector4Serializer().WriteTo(record.GetRegion(), writer);
    }
}
