/*
 * Converts between TransformMatrix and the System.Drawing Matrix, and renders matrices, points and
 * floating-point numbers as hexadecimal text of their raw bytes. Each number goes through
 * BitConverter.GetBytes, so the byte order is the machine's, and StringHelper.ToHex turns the four
 * or eight bytes into text. Matrix and point values are then placed into format strings from the
 * string table.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal static class BinaryValueEncoder
{
    public static Matrix ToSystemMatrix(TransformMatrix matrix)
    {
        return new Matrix(matrix.GetM11(), matrix.GetM12(), matrix.GetM21(), matrix.GetM22(), matrix.GetDx(), matrix.GetDy());
    }

    public static TransformMatrix FromSystemMatrix(Matrix matrix)
    {
        // Matrix.Elements returns a new array in the order M11, M12, M21, M22, Dx, Dy, which
        // matches the TransformMatrix constructor's argument order.
        float[] elem = matrix.Elements;

        return new TransformMatrix(elem[0], elem[1], elem[2], elem[3], elem[4], elem[5]);
    }

    public static string FormatMatrix(TransformMatrix m)
    {
        return string.Format(StringTable2.Lookup(-2076885271), new object[]
        {
            StringHelper.ToHex(System.BitConverter.GetBytes(m.GetM11()), 0, 4, true),
            StringHelper.ToHex(System.BitConverter.GetBytes(m.GetM12()), 0, 4, true),
            StringHelper.ToHex(System.BitConverter.GetBytes(m.GetM21()), 0, 4, true),
            StringHelper.ToHex(System.BitConverter.GetBytes(m.GetM22()), 0, 4, true),
            StringHelper.ToHex(System.BitConverter.GetBytes(m.GetDx()), 0, 4, true),
            StringHelper.ToHex(System.BitConverter.GetBytes(m.GetDy()), 0, 4, true)
        });
    }

    public static string FormatPoint(PointF p)
    {
        return string.Format(StringTable2.Lookup(-2076916273), StringHelper.ToHex(System.BitConverter.GetBytes(p.X), 0, 4, true), StringHelper.ToHex(System.BitConverter.GetBytes(p.Y), 0, 4, true));
    }

    public static string FormatSingle(float f)
    {
        return StringHelper.ToHex(System.BitConverter.GetBytes(f), 0, 4, true);
    }

    public static string FormatDouble(double d)
    {
        return StringHelper.ToHex(System.BitConverter.GetBytes(d), 0, 8, true);
    }
}
