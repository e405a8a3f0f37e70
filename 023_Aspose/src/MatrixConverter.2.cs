/*
 * Builds a System.Drawing Matrix from the six elements of an AngleResult, first replacing any NaN
 * or infinite element with the identity value for its position; a null input yields null.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;

internal static class MatrixConverter
{
    public static Matrix ToMatrix(AngleResult d)
    {
        Matrix h = null;
        if (d != null)
        {
            d = Sanitize(d);
            h = new Matrix(d.ah_, d.ai_, d.aj_, d.ak_, d.al_, d.am_);
        }

        return h;
    }


    /// <summary>
    /// Returns a new AngleResult: the first and fourth elements fall back to 1 and the rest to 0,
    /// so (NaN, 0, 0, ∞, 5, 7) becomes (1, 0, 0, 1, 5, 7).
    /// </summary>
    private static AngleResult Sanitize(AngleResult d)
    {
        float ir = ValueOrDefault(d.ah_, 1f);
        float h = ValueOrDefault(d.ai_, 0f);
        float br = ValueOrDefault(d.aj_, 0f);
        float dr = ValueOrDefault(d.ak_, 1f);
        float er = ValueOrDefault(d.al_, 0f);
        float gr = ValueOrDefault(d.am_, 0f);
        return new AngleResult(ir, h, br, dr, er, gr);
    }

    private static float ValueOrDefault(float value, float fallback)
    {
        if (float.IsInfinity(value) || float.IsNaN(value))
        {
            value = fallback;
        }

        return value;
    }
}
