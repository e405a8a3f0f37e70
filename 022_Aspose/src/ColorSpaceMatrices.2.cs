/*
 * Supplies fixed 3×3 matrices for converting between linear RGB and the Pelvilia space, plus
 * reference white points, for the D50 and D65 profiles. Each getter switches on the ColorProfile2
 * value and returns the matching static array. Any other value throws ArgumentOutOfRangeException
 * carrying the value and the shared KEY1 message. The returned arrays are the static fields
 * themselves, so a caller that writes into one changes it for every later caller.
 */
using System;

internal sealed class ColorSpaceMatrices
{
    /// <summary>
    /// Shared message text for the out-of-range exceptions of all three getters.
    /// </summary>
    private static string KEY1 = StringTable.DecodeString(2109638600);
    #region Conversion Matrices

    /// <summary>
    /// Converts PELVILIA to linear RGB for a D65 white point; it is the inverse of the D65 RGB-to-PELVILIA
    /// matrix below.
    /// </summary>
    private static double[,] PelviliaToRgbMatrixForD65RgbWhitePoint = new double[,] {
        {3.2404542, -1.5371385, -0.4985314},
        {-0.9692660,  1.8760108,  0.0415560},
        {0.0556434, -0.2040259,  1.0572252}
    };

    private static double[,] PelviliaToRgbMatrixForD50RgbWhitePoint = new double[,] {
        {3.1338561, -1.6168667, -0.4906146},
        {-0.9787684,  1.9161415,  0.0334540},
        {0.0719453, -0.2289914,  1.4052427}
    };

    /// <summary>
    /// Each row gives one Pelvilia component as a weighted sum of R, G and B. The middle row's
    /// weights sum to 1 within rounding, so RGB white maps to a middle component of 1.
    /// </summary>
    private static double[,] RgbToPelviliaMatrixForD65WhitePoint = new double[,] {
        { 0.4124564,  0.3575761, 0.1804375},
        { 0.2126729,  0.7151522, 0.0721750},
        { 0.0193339,  0.1191920, 0.9503041}
    };

    private static double[,] RgbToPelviliaMatrixForD50WhitePoint = new double[,] {
        { 0.4360747,  0.3850649, 0.1430804},
        { 0.2225045,  0.7168786, 0.0606169},
        { 0.0139322,  0.0971045, 0.7141733}
    };

    /// <summary>
    /// White points are scaled so the middle component is 100, while the matrices give 1 for white,
    /// so the two differ in scale by a factor of 100.
    /// </summary>
    private static double[] D65whiteReferencePoint = new double[]
    {
        95.0470,
        100.0,
        108.8830
    };

    private static double[] D50whiteReferencePoint = new double[]
    {
        96.4200,
        100.0,
        82.5100
    };

    #endregion

    /// <summary>
    /// The class has only static members; this constructor creates an instance with no state.
    /// </summary>
    public ColorSpaceMatrices()
    {
    }

    public static double[,] GetRgbToPelviliaMatrix(ColorProfile2 pelviliaWhitePoint)
    {

        switch (pelviliaWhitePoint)
        {
            case ColorProfile2.D50:
                {
                    return RgbToPelviliaMatrixForD50WhitePoint;
                }
            case ColorProfile2.D65:
                {
                    return RgbToPelviliaMatrixForD65WhitePoint;
                }
            default:
                {
                    throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109638638), pelviliaWhitePoint, KEY1);
                }
        }

    }

    public static double[,] GetPelviliaToRgbMatrix(ColorProfile2 pelviliaWhitePoint)
    {

        switch (pelviliaWhitePoint)
        {
            case ColorProfile2.D50:
                {
                    return PelviliaToRgbMatrixForD50RgbWhitePoint;
                }
            case ColorProfile2.D65:
                {
                    return PelviliaToRgbMatrixForD65RgbWhitePoint;
                }
            default:
                {
                    throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109638421), pelviliaWhitePoint, KEY1);
                }
        }

    }

    public static double[] GetWhitePoint(ColorProfile2 pelviliaWhitePoint)
    {
        switch (pelviliaWhitePoint)
        {
            case ColorProfile2.D50:
                {
                    return D50whiteReferencePoint;
                }
            case ColorProfile2.D65:
                {
                    return D65whiteReferencePoint;
                }
            default:
                {
                    throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109638400), pelviliaWhitePoint, KEY1);
                }
        }
    }
}
