/*
 * Reads and writes EMF+ boundary path data behind an Int32 size prefix, passing the path itself to
 * EmfPlusPathSerializer.
 */
using System.IO;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal static class BoundaryPathSerializer
{
    public static EmfPlusBoundaryPathData ReadBoundaryPathData(BinaryReader reader)
    {
        EmfPlusBoundaryPathData emfPlusBoundaryPathData = new EmfPlusBoundaryPathData();
        int dataSize = reader.ReadInt32();
        long position = reader.BaseStream.Position;
        emfPlusBoundaryPathData.BoundaryPathData = EmfPlusPathSerializer.ReadPath(reader, true, dataSize);
        // Reading more bytes than the prefix declares throws. Reading fewer is accepted, and the
        // stream is left where the path ended.
        if ((int)(reader.BaseStream.Position - position) > dataSize)
        {
            throw new EmfException(StringTable.GetString(1522682700));
        }

        return emfPlusBoundaryPathData;
    }

    public static void WriteBoundaryPathData(EmfPlusBoundaryPathData data, BinaryWriter writer)
    {
        byte[] array;
        // The path is written to a memory buffer first, so its byte length is known before it is
        // written as the prefix; ToArray still works after the inner writer closes the stream.
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter pathWriter = new BinaryWriter(stream))
            {
                EmfPlusPathSerializer.WritePath(data.BoundaryPathData, pathWriter, true);
            }

            array = stream.ToArray();
        }

        writer.Write(array.Length);
        writer.Write(array, 0, array.Length);
    }
}
