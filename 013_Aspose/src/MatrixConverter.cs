/// <summary>
/// Converts six affine values, an_ through as_ in order, into a drawing Matrix, and returns null
/// for null input. Sanitize builds a new value set in which any infinite or NaN entry takes its
/// identity-matrix value: 1 for the first and fourth entries, 0 for the others. For example
/// {NaN,0,0,∞,5,6} becomes {1,0,0,1,5,6}.
/// </summary>
internal static class MatrixConverter
{
    public static Aspose.Drawing.Drawing2D.Matrix ToMatrix(AffineValues values)
    {
        Aspose.Drawing.Drawing2D.Matrix matrix = null;
        if (values != null)
        {
            values = Sanitize(values);
            matrix = new Aspose.Drawing.Drawing2D.Matrix
            (
                values.an_,
                values.ao_,
                values.ap_,
                values.aq_,
                values.ar_,
                values.as_
            );
        }

        return matrix;
    }

    private static AffineValues Sanitize(AffineValues src)
    {
        var a = ValueOrDefault(src.an_, 1f);
        var b = ValueOrDefault(src.ao_, 0f);
        var c = ValueOrDefault(src.ap_, 0f);
        var d = ValueOrDefault(src.aq_, 1f);
        var e = ValueOrDefault(src.ar_, 0f);
        var f = ValueOrDefault(src.as_, 0f);

        return new AffineValues(a, b, c, d, e, f);
    }

    private static float ValueOrDefault(float a, float b)
    {
        if (float.IsInfinity(a) || float.IsNaN(a))
        {
            a = b;
        }

        return a;
    }
}
