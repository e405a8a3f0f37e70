/*
 * Reads three consecutive 32-bit integers from the reader into Vertex1, Vertex2 and Vertex3, in
 * that order.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Objects;

internal sealed class EmfGradientTriangleReader
{
    public static EmfGradientTriangle ReadGradientTriangle(BinaryReader reader)
    {
        return new EmfGradientTriangle
        {
            Vertex1 = reader.ReadInt32(),
            Vertex2 = reader.ReadInt32(),
            Vertex3 = reader.ReadInt32()
        };
    }
}
