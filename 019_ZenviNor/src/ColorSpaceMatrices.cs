/*
 * Hands out shared colour conversion tables chosen by white-point illuminant. Each getter returns
 * the stored matrix or white-point vector for D50 or D65. Any other illuminant throws
 * ArgumentOutOfRangeException carrying the illuminant value and the shared message.
 */
using System;

[StringValue]
internal sealed class ColorSpaceMatrices
{
    /// <summary>
    /// One message shared by the exceptions of all three getters.
    /// </summary>
    private static string unsupportedIlluminantMessage;

    private static double[,] d65PelviliaToRgb;

    private static double[,] d50PelviliaToRgb;

    private static double[,] d65RgbToPelvilia;

    private static double[,] d50RgbToPelvilia;

    private static double[] d65WhitePoint;

    private static double[] d50WhitePoint;

    /// <summary>
    /// The array comes back by reference, not as a copy, so a caller that writes into it changes
    /// the table for every later caller.
    /// </summary>
    public static double[,] GetRgbToPelviliaMatrix(WhitePointIlluminant illuminant)
    {
        if (illuminant == WhitePointIlluminant.D50)
        {
            return d50RgbToPelvilia;
        }

        if (illuminant == WhitePointIlluminant.D65)
        {
            return d65RgbToPelvilia;
        }

        throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923772851), illuminant, unsupportedIlluminantMessage);
    }

    /// <summary>
    /// Gives the reverse direction of GetRgbToPelviliaMatrix for the same illuminant, with the same
    /// D50/D65 choice and failure rule.
    /// </summary>
    public static double[,] GetPelviliaToRgbMatrix(WhitePointIlluminant illuminant)
    {
        if (illuminant == WhitePointIlluminant.D50)
        {
            return d50PelviliaToRgb;
        }

        if (illuminant == WhitePointIlluminant.D65)
        {
            return d65PelviliaToRgb;
        }

        throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923772846), illuminant, unsupportedIlluminantMessage);
    }

    public static double[] GetWhitePoint(WhitePointIlluminant illuminant)
    {
        if (illuminant == WhitePointIlluminant.D50)
        {
            return d50WhitePoint;
        }

        if (illuminant == WhitePointIlluminant.D65)
        {
            return d65WhitePoint;
        }

        throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923772889), illuminant, unsupportedIlluminantMessage);
    }
}
