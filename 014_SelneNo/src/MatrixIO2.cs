/*
 * Stores a matrix as six single-precision floats in M11, M12, M21, M22, M31, M32 order, narrowing
 * each component to float on write.
 */
using System.IO;
using SelneNo;

internal sealed class MatrixIO2
{
    public static Matrix ReadMatrix(BinaryReader r)
    {
        // Arguments are evaluated left to right, so the reads follow the written order.
        return new Matrix(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
    }

    public static void WriteMatrix(Matrix p, BinaryWriter w)
    {
        w.Write((float)p.M11);
        w.Write((float)p.M12);
        w.Write((float)p.M21);
        w.Write((float)p.M22);
        w.Write((float)p.M31);
        w.Write((float)p.M32);
    }
}
