/*
 * Offers a shared GDI+ identity matrix and helpers that test or copy SelneNo matrices element by
 * element. Callers receive the same identity instance each time, so changes to it affect all of
 * them.
 */
using System.Drawing.Drawing2D;
using Matrix = SelneNo.Matrix;

internal static class MatrixHelper3
{
    private static readonly System.Drawing.Drawing2D.Matrix unitMatrix = new System.Drawing.Drawing2D.Matrix();

    public static System.Drawing.Drawing2D.Matrix GetIdentityMatrix()
    {
        return unitMatrix;
    }

    public static bool IsIdentity(Matrix matrix)
    {
        return matrix.M11 == 1f && matrix.M12 == 0f && matrix.M21 == 0f && matrix.M22 == 1f && matrix.M31 == 0f && matrix.M32 == 0f;
    }

    public static Matrix CloneMatrix(Matrix matrix)
    {
        return new Matrix(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.M31, matrix.M32);
    }
}
