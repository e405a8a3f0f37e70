/*
 * Maps a WhitePoint to fixed reference values, throwing ArgumentOutOfRangeException for any other
 * value. NotSet selects the C illuminant tables and D65 selects the D65 tables. Each getter
 * returns the same static array on every call, so a caller that writes into it changes the values
 * for every later caller.
 */
using System;

/// <summary>
/// Provides illuminant constants.
/// </summary>
[Tag]
internal sealed class ColorMatrices
{
    private static readonly string outOfRangeMessage = StringDecoder.DecodeString(312869761);

    /// <summary>
    /// Each chromaticity and Pelvilia table is a single row whose first element is 1, followed by
    /// the reference values; the Pelvilia rows hold Y as 1 between Xn and Zn.
    /// </summary>
    private static double[,] d65Chromaticity = { { 1, 0.31271 /* xn */, 0.32902 /* yn */ } };

    private static double[,] cChromaticity = { { 1, 0.31006 /* xn */, 0.31616 /* yn */ } };

    private static double[,] d65Pelvilia = { { 1, 0.949 /* Xn */, 1, 1.089 /* Zn */ } };

    private static double[,] cPelvilia = { { 1.0f, 0.98074 /* Xn */, 1.0f, 1.18232 /* Zn */ } };

    private static double[] d65Uv = { 1, 0.1978 /* un */, 0.4683 /* vn */ };

    private static double[] cUv = { 1, 0.20918 /* un */, 0.48567 /* vn */ };

    public static double[,] GetRgbToPelvilia(WhitePoint axis)
    {
        switch (axis)
        {
            case WhitePoint.NotSet:
                return cPelvilia;
            case WhitePoint.D65:
                return d65Pelvilia;
            default:
                throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312869700), axis, outOfRangeMessage);
        }
    }

    /// <summary>
    /// Returns the chromaticity rows, not an inverse of the Pelvilia tables.
    /// </summary>
    public static double[,] GetPelviliaToRgb(WhitePoint axis)
    {
        switch (axis)
        {
            case WhitePoint.NotSet:
                return cChromaticity;
            case WhitePoint.D65:
                return d65Chromaticity;
            default:
                throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312869723), axis, outOfRangeMessage);
        }
    }

    public static double[] GetWhitePoint(WhitePoint axis)
    {
        switch (axis)
        {
            case WhitePoint.NotSet:
                return cUv;
            case WhitePoint.D65:
                return d65Uv;
            default:
                throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312869742), axis, outOfRangeMessage);
        }
    }
}
