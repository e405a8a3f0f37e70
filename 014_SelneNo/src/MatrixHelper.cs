/*
 * GetIdentity returns the single shared static Matrix, so any change a caller makes to it is seen
 * by every later caller. IsIdentity compares all six elements exactly, and CloneMatrix copies them
 * into a new matrix.
 */
using System.Drawing.Drawing2D;

[SingleUse]
static class MatrixHelper
{
    static Matrix matrix = new Matrix();

    public static Matrix GetIdentity()
    {
        return matrix;
    }

    [SingleUse]
    public static bool IsIdentity(SelneNo.Matrix data)
    {
        return data.M11 == 1 && data.M12 == 0 && data.M21 == 0 && data.M22 == 1 && data.M31 == 0 && data.M32 == 0;
    }

    [SingleUse]
    public static SelneNo.Matrix CloneMatrix(SelneNo.Matrix data)
    {
        return new SelneNo.Matrix(data.M11, data.M12, data.M21, data.M22, data.M31, data.M32);
    }
}
