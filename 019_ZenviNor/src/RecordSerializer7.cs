/*
 * Casts the packet to TransformRecord2, which throws InvalidCastException for any other type. It
 * then writes that packet's target through TransformBinaryWriter onto the stream.
 */
using System.IO;

internal sealed class RecordSerializer7 : ValueSerializer3
{
    internal override void Write2(PacketHeader3 packet, Stream stream)
    {
        TransformRecord2 header = (TransformRecord2)packet;
        BinaryWriter output = new BinaryWriter(stream);

        TransformBinaryWriter writer = new TransformBinaryWriter();
        writer.WriteTo(header.GetTarget(), output);
    }
}
