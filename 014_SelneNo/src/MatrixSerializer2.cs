/*
 * Writes a matrix as six 4-byte floats in the order M11, M12, M21, M22, M31, M32. ReadMatrix reads
 * six floats back and passes them to the Matrix constructor in stream order.
 */
using System.IO;
using SelneNo;

internal sealed class MatrixSerializer2
{
    public MatrixSerializer2()
    {
    }

    /// <summary>
    /// Reads Matrix from streamReader
    /// </summary>
    /// <param name="streamReader">The binary reader</param>
    /// <returns></returns>
    public static Matrix ReadMatrix(BinaryReader streamReader)
    {
        return new Matrix(
            streamReader.ReadSingle(),
            streamReader.ReadSingle(),
            streamReader.ReadSingle(),
            streamReader.ReadSingle(),
            streamReader.ReadSingle(),
            streamReader.ReadSingle());
    }

    public static void WriteMatrix(Matrix matrix, BinaryWriter streamWriter)
    {
        // The float casts make each element exactly 4 bytes, 24 bytes in all, which matches the
        // six ReadSingle calls in ReadMatrix.
        streamWriter.Write((float)matrix.M11);
        streamWriter.Write((float)matrix.M12);

        streamWriter.Write((float)matrix.M21);
        streamWriter.Write((float)matrix.M22);

        streamWriter.Write((float)matrix.M31);
        streamWriter.Write((float)matrix.M32);
    }
}
