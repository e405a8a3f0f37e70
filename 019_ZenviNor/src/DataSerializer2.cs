/*
 * Reads, sizes and writes one IndexedShape2 entry as fixed fields (index, ordinal, style, color,
 * brush), followed by a count and that many 32-bit indices. ReadEntry and WriteEntry must keep the
 * same field order.
 */
using System.IO;

internal sealed class DataSerializer2
{
    public static IndexedShape2 ReadEntry(BinaryReader reader)
    {
        IndexedShape2 shape = new IndexedShape2();
        shape.SetIndex((ElementNode2)reader.ReadInt32());
        shape.SetOrdinal(reader.ReadInt32());
        shape.SetStyle((ColorValue3)reader.ReadInt32());
        shape.SetSize(ColorIo.ReadArgbColor(reader));
        shape.SetBrush((BrushInfo)reader.ReadInt32());
        int count = reader.ReadInt32();
        // A count of 0 leaves the shape's indices unset rather than storing an empty array.
        if (count > 0)
        {
            int[] indices = new int[count];
            for (int i = 0; i < indices.Length; i++)
            {
                indices[i] = reader.ReadInt32();
            }

            shape.SetIndices(indices);
        }

        return shape;
    }

    public static int GetEntrySize(IndexedShape2 shape)
    {
        // 20 covers the fixed fields that come before the count.
        int size = 20;
        int[] indices = shape.GetIndices();
        if (indices != null && indices.Length != 0)
        {
            // Adds the count word plus four bytes per index, so 3 indices give 20 + 16 = 36.
            size += (1 + indices.Length) * 4;
        }
        else
        {
            // Null or empty indices still cost the count word, for 24 in total.
            size += 4;
        }

        return size;
    }

    public static void WriteEntry(BinaryWriter writer, IndexedShape2 shape)
    {
        writer.Write((int)shape.GetIndex());
        writer.Write(shape.GetOrdinal());
        writer.Write((int)shape.GetStyle());
        ColorIo.WriteRgbColor(writer, shape.GetSize());
        writer.Write((int)shape.GetBrush());
        int[] indices = shape.GetIndices();
        if (indices != null && indices.Length != 0)
        {
            writer.Write(indices.Length);
            for (int i = 0; i < indices.Length; i++)
            {
                writer.Write(indices[i]);
            }

            return;
        }

        // Null and empty index arrays are both written as count 0.
        writer.Write(0);
    }
}
