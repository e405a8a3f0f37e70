/// <summary>
/// Holds four fixed 3x3 matrices that convert linear RGB to LMS to Oklab and back, plus a
/// three-component vector struct.
/// </summary>
internal static class ColorSpaceMatrices
{
    /// <summary>
    /// Each inner brace group is one row of a [3,3] array; readonly fixes only the array reference,
    /// not its elements.
    /// </summary>
    private static readonly double[,] LinearRgbToLms = new double[,] { { 0.4122214708, 0.5363325363, 0.0514459929 }, { 0.2119034982, 0.6806995451, 0.1073969566 }, { 0.0883024619, 0.2817188376, 0.6299787005 } };
    private static readonly double[,] LmsToOklab = new double[,] { { 0.2104542553, 0.793617785, -0.0040720468 }, { 1.9779984951, -2.428592205, 0.4505937099 }, { 0.0259040371, 0.7827717662, -0.808675766 } };
    /// <summary>
    /// The reverse chain runs Oklab to LMS, then LMS to linear RGB.
    /// </summary>
    private static readonly double[,] OklabToLms = new double[,] { { 1, 0.3963377774, 0.2158037573 }, { 1, -0.1055613458, -0.0638541728 }, { 1, -0.0894841775, -1.291485548 } };
    private static readonly double[,] LmsToLinearRgb = new double[,] { { 4.0767416621, -3.3077115913, 0.2309699292 }, { -1.2684380046, 2.6097574011, -0.3413193965 }, { -0.0041960863, -0.7034186147, 1.707614701 } };

    internal struct ColorVector
    {
        public double X;
        public double Y;
        public double Z;
    }
}
