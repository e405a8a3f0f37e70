/*
 * Converts between AffineMatrix and the System.Drawing Matrix, and renders matrices, points and
 * floating-point numbers as hexadecimal text of their raw bytes so the exact bit patterns are
 * shown.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal static class MatrixConverter
{
    public static Matrix ToMatrix(AffineMatrix d)
    {
        return new Matrix(d.GetM11(), d.GetM12(), d.GetM21(), d.GetM22(), d.GetOffsetX(), d.GetOffsetY());
    }

    public static AffineMatrix ToMatrixValue(Matrix d)
    {
        // Matrix.Elements gives M11, M12, M21, M22, OffsetX, OffsetY in that order, which matches
        // the argument order ToMatrix uses, so the two methods round-trip.
        float[] e = d.Elements;
        return new AffineMatrix(e[0], e[1], e[2], e[3], e[4], e[5]);
    }

    public static string FormatMatrix(AffineMatrix d)
    {
        // Each component becomes its four bytes in machine byte order, and all six are
        // hex-formatted with offset 0 and length 4.
        return string.Format(StringTable.Get(1247023980),
            StringHelper.ToHexString(BitConverter.GetBytes(d.GetM11()), 0, 4, true),
            StringHelper.ToHexString(BitConverter.GetBytes(d.GetM12()), 0, 4, true),
            StringHelper.ToHexString(BitConverter.GetBytes(d.GetM21()), 0, 4, true),
            StringHelper.ToHexString(BitConverter.GetBytes(d.GetM22()), 0, 4, true),
            StringHelper.ToHexString(BitConverter.GetBytes(d.GetOffsetX()), 0, 4, true),
            StringHelper.ToHexString(BitConverter.GetBytes(d.GetOffsetY()), 0, 4, true));
    }

    public static string FormatPoint(PointF d)
    {
        return string.Format(StringTable.Get(1247143554),
            StringHelper.ToHexString(BitConverter.GetBytes(d.X), 0, 4, true),
            StringHelper.ToHexString(BitConverter.GetBytes(d.Y), 0, 4, true));
    }

    public static string FormatSingle(float d)
    {
        return StringHelper.ToHexString(BitConverter.GetBytes(d), 0, 4, true);
    }

    public static string FormatDouble(double d)
    {
        // A double has eight bytes, so the length is 8 here instead of the 4 used for floats.
        return StringHelper.ToHexString(BitConverter.GetBytes(d), 0, 8, true);
    }
}
