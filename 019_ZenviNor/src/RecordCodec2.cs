/*
 * Serializes a LabelSettings2 record in this order: a packed handle, a float thickness, and two
 * int32 enum values. These are followed by an int32 that is written as 0 and ignored on read, and
 * then the text as a count and its bytes. Both methods must keep this order.
 */
using System.IO;

internal static class RecordCodec2
{
    public static LabelSettings2 ReadRecord(BinaryReader reader)
    {
        var label = new LabelSettings2();
        label.SetTarget(PackedHandleSerializer.ReadPackedHandle(reader));
        label.SetThickness(reader.ReadSingle());
        label.SetFill((RecordKind4)reader.ReadInt32());
        label.SetBrush((BrushSettings)reader.ReadInt32());
        reader.ReadInt32();
        var length = reader.ReadInt32();
        label.SetText(BinaryHelpers.ReadUnicodeString(length, reader));
        return label;
    }

    public static void WriteRecord(LabelSettings2 label, BinaryWriter writer)
    {
        PackedHandleSerializer.WritePackedHandle(label.GetTarget(), writer);
        writer.Write(label.GetThickness());
        writer.Write((int)label.GetFill());
        writer.Write((int)label.GetBrush());
        writer.Write(0);
        byte[] bytes = BinaryHelpers.GetUnicodeBytes(label.GetText());
        // The count written is half the byte length, so 10 bytes give 5. ReadRecord passes that
        // count back as the string length.
        writer.Write(bytes.Length / 2);
        writer.Write(bytes, 0, bytes.Length);
    }
}
