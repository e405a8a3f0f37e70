/*
 * Writes the X and Y offsets of a WorldTransformRecord to the stream as two 4-byte floats. Any
 * other record type makes the cast throw.
 */
using System.IO;

internal sealed class Point2DWriter : ValueSerializer3
{
    internal override void Write2(PacketHeader3 emfPlusRecord, Stream pointStream)
    {
        WorldTransformRecord rectf = (WorldTransformRecord)emfPlusRecord;

        BinaryWriter writer = new BinaryWriter(pointStream);
        writer.Write((float)rectf.GetOffsetX());
        writer.Write((float)rectf.GetOffsetY());
    }

}
