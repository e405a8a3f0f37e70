/*
 * Converts between raw bytes and an EntityIndex. Reading hands the bytes to TriangleMesh.Load
 * through a ByteReader. Writing runs Encode with a VertexLayout and emits only the first GetLength
 * bytes of the writer's buffer. CreateWriter chooses the writer: a TriangleMesh gets one of two
 * mesh writers depending on component format, and any other index must pass
 * HasSupportedElementTypes before an ItemWriter2 is used.
 */
using System;
using System.IO;

internal sealed partial class ImageBytesConverter
{
    public static EntityIndex ReadImage(byte[] data)
    {
        return TriangleMesh.Load(new ByteReader(data), true);
    }

    public static byte[] ToByteArray(EntityIndex index)
    {
        // Uses a freshly built default VertexLayout.
        return ToByteArray(index, new VertexLayout());
    }

    public static byte[] ToByteArray(EntityIndex index, VertexLayout layout)
    {
        BitWriter9 writer = Encode(index, layout);
        // When the buffer is exactly full it is returned without copying, so the caller gets the
        // writer's own array. Otherwise only the used part is copied; for example, a 4096-byte
        // buffer with length 3000 yields a 3000-byte array.
        if (writer.GetBuffer().Length == writer.GetLength())
        {
            return writer.GetBuffer();
        }

        byte[] result = new byte[writer.GetLength()];
        Array.Copy(writer.GetBuffer(), result, writer.GetLength());
        return result;
    }

    public static void WriteToStream(EntityIndex index, VertexLayout layout, Stream stream)
    {
        BitWriter9 writer = Encode(index, layout);
        // Writes only the used length, never the unused tail of the buffer.
        stream.Write(writer.GetBuffer(), 0, writer.GetLength());
    }

    private static EntryListBase CreateWriter(EntityIndex index, VertexLayout layout)
    {
        TriangleMesh mesh = index as TriangleMesh;
        if (mesh != null)
        {
            StyleDrawableBase meshWriter;
            // Component format 0 selects ColorIndexWriter, and any other value selects
            // CompactImageWriter.
            if (layout.GetComponentFormat() == 0)
            {
                meshWriter = new ColorIndexWriter();
            }
            else
            {
                meshWriter = new CompactImageWriter();
            }

            meshWriter.SetHost(mesh);
            return meshWriter;
        }

        // A non-mesh index with an unsupported element type fails here with
        // InvalidOperationException before any writer is created.
        if (!HasSupportedElementTypes(index, layout))
        {
            throw new InvalidOperationException(ResourceStrings2.GetString(-923581082));
        }

        ItemWriter2 itemWriter = new ItemWriter2();
        itemWriter.SetSource(index);
        return itemWriter;
    }

    /// <summary>
    /// Returns true only when every entity has one of the seven listed element types and each
    /// FLOAT32 entity has a positive layout offset. An index with no entities passes.
    /// </summary>
    private static bool HasSupportedElementTypes(EntityIndex index, VertexLayout layout)
    {
        for (int i = 0; i < index.GetEntityCount(); i++)
        {
            DataAccessor accessor = index.GetEntityAt(i);
            ArrayElementType elementType = accessor.Owner();
            if (elementType != ArrayElementType.FLOAT32
                && elementType != ArrayElementType.UINT32
                && elementType != ArrayElementType.UINT16
                && elementType != ArrayElementType.UINT8
                && elementType != ArrayElementType.Int32
                && elementType != ArrayElementType.Int16
                && elementType != ArrayElementType.Int8)
            {
                return false;
            }

            if (elementType == ArrayElementType.FLOAT32 && layout.GetOffset(accessor) <= 0)
            {
                return false;
            }
        }

        return true;
    }
}
