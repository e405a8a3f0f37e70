/*
 * Reads and writes an EmfPlusBoundaryPointData as an Int32 point count followed by that many
 * points.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal static class BoundaryPointDataIO
{
    public static EmfPlusBoundaryPointData ReadBoundaryPointData(BinaryReader binaryReader)
    {
        EmfPlusBoundaryPointData data = new EmfPlusBoundaryPointData();
        int boundaryPointDataSize = binaryReader.ReadInt32();
        if (boundaryPointDataSize > 0)
        {
            Stream baseStream = binaryReader.BaseStream;
            // Each point takes eight bytes, so the count may be at most a right-hand side of
            // remaining bytes divided by 8; 40 bytes left allows at most 5 points.
            if (baseStream != null && baseStream.CanSeek
                && boundaryPointDataSize > (baseStream.Length - baseStream.Position) / 8)
            {
                throw new EndOfStreamException();
            }

            // A count of zero or less skips this and leaves BoundaryPointData unset.
            data.BoundaryPointData = PointFSerializer.ReadPointFArray(boundaryPointDataSize, binaryReader);
        }

        return data;
    }

    public static void WriteBoundaryPointData(EmfPlusBoundaryPointData data, BinaryWriter writer)
    {
        // The count goes first; an empty array writes only a zero count.
        writer.Write(data.BoundaryPointData.Length);
        if (data.BoundaryPointData.Length == 0)
        {
            return;
        }

        PointFSerializer.WritePointFArray(data.BoundaryPointData, writer);
    }
}
