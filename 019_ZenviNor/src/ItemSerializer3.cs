/*
 * Reads and writes an item as two little-endian 32-bit integers, source then count, in the same
 * order both ways.
 */
using System.IO;

internal static class ItemSerializer3
{
    public static void ReadItem(ImageWrapper2 item, BinaryReader reader)
    {
        item.SetSource((HandlerKey)reader.ReadInt32());
        item.SetCount(reader.ReadInt32());
    }

    public static void WriteItem(BinaryWriter writer, ImageWrapper2 item)
    {
        writer.Write((int)item.GetSource());
        writer.Write(item.GetCount());
    }
}
