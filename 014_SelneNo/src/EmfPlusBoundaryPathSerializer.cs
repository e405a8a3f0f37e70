/*
 * Reads and writes an EMF+ boundary path as an Int32 byte count followed by the path bytes.
 * PathRecordCodec is called with the same flag on both sides, so the output of WriteBoundaryPath
 * is what ReadBoundaryPath consumes.
 */
using System.IO;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal static class EmfPlusBoundaryPathSerializer
{
    public static EmfPlusBoundaryPathData ReadBoundaryPath(BinaryReader reader)
    {
        EmfPlusBoundaryPathData boundaryPathData = new EmfPlusBoundaryPathData();
        int size = reader.ReadInt32();
        long position = reader.BaseStream.Position;
        boundaryPathData.BoundaryPathData = PathRecordCodec.ReadPath(reader, true, size);
        // Only an overrun throws; a path shorter than size passes, and the stream stays where the
        // codec left it.
        if ((int) (reader.BaseStream.Position - position) > size)
        {
            throw new EmfException(StringDecoder.DecodeString(312939150));
        }

        return boundaryPathData;
    }

    public static void WriteBoundaryPath(EmfPlusBoundaryPathData boundaryPathData, BinaryWriter writer)
    {
        byte[] pathBytes;
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter pathWriter = new BinaryWriter(
                       ((Stream) stream)))
            {
                PathRecordCodec.WritePath(boundaryPathData.BoundaryPathData, pathWriter,
                    true);
            }

            // Buffering first makes the length known before the prefix is written; ToArray still
            // works after the writer has closed the stream.
            pathBytes = stream.ToArray();
        }

        writer.Write(pathBytes.Length);
        writer.Write(pathBytes, 0, pathBytes.Length);
    }
}
