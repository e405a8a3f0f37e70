/*
 * Reads and writes one layout item in a fixed order: style and content as 32-bit integers, the
 * bounds rectangle, index, z-order, two unused 32-bit values, then optional fields. ReadItem and
 * WriteItem must keep this order in step.
 */
using System.IO;

internal static class ItemBinarySerializer
{
    public static ElementLayout ReadItem(BinaryReader reader)
    {
        ElementLayout result = new ElementLayout();
        result.SetStyle((EntityFlags)reader.ReadInt32());
        result.SetContent((ContentInfo)reader.ReadInt32());
        result.SetBounds(RectangleFSerializer.ReadRectangleF(reader));
        result.SetIndex(Int32Serializer.ReadInt(reader));
        result.SetZOrder(Int32Serializer.ReadInt(reader));
        // Both integers are read and discarded; WriteItem writes zeros in their place.
        reader.ReadInt32();
        reader.ReadInt32();
        // Receives the style read at the start, so the style must be set before this call.
        result.SetLayout(OptionalFieldCodec.ReadOptionalFields(result.GetStyle(), reader));
        return result;
    }

    public static void WriteItem(ElementLayout item, BinaryWriter writer)
    {
        writer.Write((int)item.GetStyle());
        writer.Write((int)item.GetContent());
        RectangleFSerializer.WriteRectangleF(item.GetBounds(), writer);
        Int32Serializer.WriteInt(item.GetIndex(), writer);
        Int32Serializer.WriteInt(item.GetZOrder(), writer);
        writer.Write(0);
        writer.Write(0);
        OptionalFieldCodec.WriteOptionalFields(item.GetLayout(), item.GetStyle(), writer);
    }
}
