/*
 * Stores a matrix as six single-precision floats in M11, M12, M21, M22, M31, M32 order; ReadMatrix
 * feeds six reads to the constructor in the same sequence, so the two methods must change
 * together.
 */
using SelneNo;

internal sealed class MatrixSerializer
{
    public static Matrix ReadMatrix(System.IO.BinaryReader reader)
    {
        return new Matrix(
                reader.ReadSingle(),
                reader.ReadSingle(),
                reader.ReadSingle(),
                reader.ReadSingle(),
                reader.ReadSingle(),
                reader.ReadSingle());
    }

    public static void WriteMatrix(System.IO.BinaryWriter writer, Matrix matrix)
    {
        writer.Write(matrix.M11);
        writer.Write(matrix.M12);
        writer.Write(matrix.M21);
        writer.Write(matrix.M22);
        writer.Write(matrix.M31);
        writer.Write(matrix.M32);
    }
}
