/*
 * Reads and writes a fill-path record as a 32-bit byte size followed by the path data, both
 * handled through EmfPlusPathSerializer.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;


    internal static class EmfPlusFillPathSerializer
{
    public static EmfPlusFillPath Read(BinaryReader reader)
    {
        EmfPlusFillPath result = new EmfPlusFillPath();
        int size = reader.ReadInt32();
        result.FillPath = EmfPlusPathSerializer.ReadPath(reader, true, size);
        return result;
    }

    public static void Write(EmfPlusFillPath fillPath, BinaryWriter writer)
    {
        // The path is first written to a memory buffer so that its byte length is known and can be
        // written ahead of the path bytes, matching the size that Read passes to ReadPath.
        MemoryStream buffer = new MemoryStream();
        try
        {
            BinaryWriter pathWriter = new BinaryWriter(buffer);
            try
            {
                EmfPlusPathSerializer.WritePath(fillPath.FillPath, pathWriter, true);
                writer.Write((int) buffer.Length);
                writer.Write(buffer.ToArray());
            }
            finally
            {
                pathWriter.Dispose();
            }
        }
        finally
        {
            buffer.Dispose();
        }
    }
}
