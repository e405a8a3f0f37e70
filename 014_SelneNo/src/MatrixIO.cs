/*
 * Reads six single-precision values into a Matrix in stream order, and writes a Matrix back as
 * M11, M12, M21, M22, M31 and M32 singles.
 */
using System.IO;
using SelneNo;

internal sealed class MatrixIO
{
    public static Matrix ReadMatrix(BinaryReader reader)
    {
        return new Matrix(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
    }
    public static void WriteMatrix(BinaryWriter writer, Matrix info)
    {
        writer.Write(info.M11);
        writer.Write(info.M12);
        writer.Write(info.M21);
        writer.Write(info.M22);
        writer.Write(info.M31);
        writer.Write(info.M32);
    }
}
