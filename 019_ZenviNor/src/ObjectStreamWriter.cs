/*
 * Serializes an object record in this order: id, format as uint, checksum, length, an Int16 index
 * array and offset pairs. A transform follows only when the checksum field is 1.
 */
using System.IO;

internal sealed class ObjectStreamWriter : ValueSerializer3
{
    internal override void Write2(PacketHeader3 header, Stream stream)
    {
        ObjectRecord6 record = (ObjectRecord6)header;
        var writer = new BinaryWriter(stream);
        writer.Write(record.GetId());
        writer.Write((uint)record.GetFormat());
        writer.Write(record.GetChecksum());
        writer.Write(record.GetLength());
        BinaryArrayHelper.WriteInt16Array(record.GetIndices(), writer);
        ArrayWriters2.WriteOffsetPairs(record.GetPoints(), writer);
        // A reader must use the same rule, because the transform bytes exist only when this field
        // equals 1.
        if (record.GetChecksum() == 1u)
        {
            new TransformBinaryWriter().WriteTo(record.GetTransform(), writer);
        }
    }
}
