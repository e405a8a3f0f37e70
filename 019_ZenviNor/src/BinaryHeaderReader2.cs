/*
 * Reads one binary record into a new node built from the incoming header: a 32-bit code, a unit,
 * an extent, then a value whose layout the node chooses through HasShortValue. The ref header is
 * replaced by that node, and the method always returns true.
 */
using System.IO;

internal sealed class BinaryHeaderReader2 : StreamHeaderCodec
{
    internal override bool ReadInto(ref PacketHeader3 header, Stream stream)
    {
        ElementNode5 cadObject = new ElementNode5(header);
        BinaryReader reader = new BinaryReader(stream);
        cadObject.SetCode(reader.ReadUInt32());
        cadObject.SetUnit((MeasurementUnit)reader.ReadInt32());
        cadObject.SetExtent((FloatRect3)new Vector3Reader().ReadPayload(reader));
        if (cadObject.HasShortValue())
        {
            cadObject.SetValue((ShortVector4)new ShortRectangleReader().ReadPayload(reader));
        }
        else
        {
            cadObject.SetValue((FloatRect3)new Vector3Reader().ReadPayload(reader));
        }

        header = cadObject;
        return true;
    }
}
