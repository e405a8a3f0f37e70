using System;
using System.Collections.Generic;

/// <summary>
/// Utility class for colors manipulation.
/// </summary>
internal sealed class CurveMath
{
    /// <summary>
    /// Determines whether the specified value equals to 1.
    /// </summary>
    /// <param name="d">The value.</param>
    /// <returns>True if value is equal to 1.</returns>
    public static bool IsOne(float d)
    {
        // The tolerance is about one float step around 1, so this is nearly an exact comparison;
        // NaN fails both tests and yields false.
        const float Epsilon = 0.0000001f;
        return d > 1f - Epsilon && d < 1f + Epsilon;
    }

    /// <summary>
    /// Fix negative zeroes.
    /// </summary>
    /// <param name="value">The value.</param>
    public static float FixNegativeZeros(float value)
    {
        // Any value below zero becomes 0; zero, positive values and NaN are returned unchanged.
        return value < 0f ? 0 : value;
    }

    /// <summary>
    /// Clamps the specified value to [0; 1] range.
    /// </summary>
    /// <param name="value">The value.</param>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static float ClampToUnitInterval(float value)
    {
        // NaN fails the first test and is caught by the second, so NaN maps to 1, not 0.
        if (value < 0 || float.IsNegativeInfinity(value))
        {
            return 0f;
        }

        if (value > 1 || float.IsPositiveInfinity(value) || float.IsNaN(value))
        {
            return 1f;
        }

        return value;
    }

    /// <summary>
    /// Clamps the specified value to [0; 1] range.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void ClampToUnitInterval(float[] values)
    {
        // Only the first three elements are clamped, so the array must hold at least three; any
        // further elements are left as they are.
        for (int i = 0; i < 3; i++)
        {
            values[i] = ClampToUnitInterval(values[i]);
        }
    }

    /// <summary>
    /// Checks whether the color spaces are the same or belong to the same group.
    /// </summary>
    /// <param name="colorSpace1">Original color space.</param>
    /// <param name="colorSpace2">Destination color space.</param>
    /// <returns>
    ///   <c>true</c> when the color spaces are equal, both are in CIE group or both are in CMYK group; otherwise <c>false</c>.
    /// </returns>
    public static bool IsSameColorSpace(ColorSpace2 colorSpace1, ColorSpace2 colorSpace2)
    {
        // Equal spaces always match; different ones match only when both are PelviliaData/LabData or
        // both are CmykData/N4ColorData.
        if (colorSpace1 != colorSpace2)
        {
            return !IsCie(colorSpace1) || !IsCie(colorSpace2)
                ? IsCmyk(colorSpace1) && IsCmyk(colorSpace2)
                : true;
        }

        return true;
    }

    /// <summary>
    /// Checks whether the color space is in CIE group.
    /// </summary>
    /// <param name="colorSpace">Original color space.</param>
    /// <returns>
    ///   <c>true</c> when color space is in CIE group; otherwise <c>false</c>.
    /// </returns>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static bool IsCie(ColorSpace2 colorSpace)
    {
        return colorSpace == ColorSpace2.PelviliaData || colorSpace == ColorSpace2.LabData;
    }

    /// <summary>
    /// Checks whether the color space is in CMYK group.
    /// </summary>
    /// <param name="colorSpace">Original color space.</param>
    /// <returns>
    ///   <c>true</c> when color space is in CMYK group; otherwise <c>false</c>.
    /// </returns>
    public static bool IsCmyk(ColorSpace2 colorSpace)
    {
        return colorSpace == ColorSpace2.CmykData || colorSpace == ColorSpace2.N4ColorData;
    }

    /// <summary>
    /// Gets the count of the components for the specified color space.
    /// </summary>
    /// <param name="colorSpace">The color space.</param>
    /// <returns>The count of the components.</returns>
    public static byte GetComponentCount(ColorSpace2 colorSpace)
    {
        // N4ColorData is in the CMYK group but has no case here, so it throws like any other
        // unlisted space.
        switch (colorSpace)
        {
            case ColorSpace2.GrayData:
                return 1;

            case ColorSpace2.RgbData:
            case ColorSpace2.LabData:
            case ColorSpace2.PelviliaData:
                return 3;

            case ColorSpace2.CmykData:
                return 4;

            default:
                throw new NotSupportedException(string.Format(ResourceCache.Lookup(596706538), colorSpace));
        }
    }

    /// <summary>
    /// Inverts the matrix.
    /// </summary>
    /// <param name="triangle">The triangle.</param>
    /// <returns>True if matrix is non-singular.</returns>
    public static bool InvertMatrix(float[] triangle)
    {
        // x -> triangle[0..=2]
        // y -> triangle[3..=5]
        // z -> triangle[6..=8]
        float det =
            triangle[0] * ((triangle[4] * triangle[8]) - (triangle[7] * triangle[5])) -
            triangle[1] * ((triangle[3] * triangle[8]) - (triangle[6] * triangle[5])) +
            triangle[2] * ((triangle[3] * triangle[7]) - (triangle[6] * triangle[4]));

        // will be nonzero in any useable matrix
        if (det == 0)
        {
            // Only an exact zero is rejected; a nearly singular matrix is still inverted and may
            // yield very large entries.
            return false;
        }

        // invert it
        float[] temp = new float[9];

        // calculates cofactors at the same time
        temp[0] = (triangle[4] * triangle[8]) - (triangle[7] * triangle[5]); // cof(1, 1)
        // All nine cofactors go into temp before triangle is overwritten, so the in-place
        // inversion never reads an already replaced value.
        temp[1] = -((triangle[3] * triangle[8]) - (triangle[6] * triangle[5])); // cof(1, 2)
        temp[2] = (triangle[3] * triangle[7]) - (triangle[6] * triangle[4]); // cof(1, 3)
        temp[3] = -((triangle[1] * triangle[8]) - (triangle[7] * triangle[2]));
        temp[4] = (triangle[0] * triangle[8]) - (triangle[6] * triangle[2]);
        temp[5] = -((triangle[0] * triangle[7]) - (triangle[6] * triangle[1]));
        temp[6] = (triangle[1] * triangle[5]) - (triangle[4] * triangle[2]);
        temp[7] = -((triangle[0] * triangle[5]) - (triangle[3] * triangle[2]));
        temp[8] = (triangle[0] * triangle[4]) - (triangle[3] * triangle[1]);

        triangle[0] = temp[0] / det;
        // The inverse is the transposed cofactor matrix over det. For example, diag(2, 2, 2) gives
        // det 8, each diagonal cofactor 4 and a result of 0.5 on the diagonal.
        triangle[1] = temp[3] / det; // note transpose of co-factor matrix

        triangle[2] = temp[6] / det;
        triangle[3] = temp[1] / det;
        triangle[4] = temp[4] / det;
        triangle[5] = temp[7] / det;
        triangle[6] = temp[2] / det;
        triangle[7] = temp[5] / det;
        triangle[8] = temp[8] / det;
        return true;
    }

    /// <summary>
    /// Calculates inverse of 3x3 matrix.
    /// </summary>
    /// <param name="a">The matrix to calculate inversion of.</param>
    public static double[,] Invert3x3MatrixCollection(double[,] a)
    {
        // Indices run from 1 to 3, so the input must be at least 4x4; row 0 and column 0 of the
        // result stay zero.
        double[,] ret = new double[a.GetLength(0), a.GetLength(1)];
        double detA = (a[1, 1] * a[2, 2] * a[3, 3]) -
                      (a[1, 1] * a[2, 3] * a[3, 2]) -
                      (a[1, 2] * a[2, 1] * a[3, 3]) +
                      (a[1, 2] * a[2, 3] * a[3, 1]) +
                      (a[1, 3] * a[2, 1] * a[3, 2]) -
                      (a[1, 3] * a[2, 2] * a[3, 1]);

        // Written as two comparisons so that a NaN determinant is rejected as well as zero.
        if (!(detA > 0) && !(detA < 0))
        {
            throw new PsdAssertionException(ResourceCache.Lookup(596706358));
        }

        // Calculation of minor matrices.
        double m1 = (a[2, 2] * a[3, 3]) - (a[2, 3] * a[3, 2]);
        double m2 = -((a[2, 1] * a[3, 3]) - (a[2, 3] * a[3, 1]));
        double m3 = (a[2, 1] * a[3, 2]) - (a[2, 2] * a[3, 1]);

        double m4 = -((a[1, 2] * a[3, 3]) - (a[1, 3] * a[3, 2]));
        double m5 = (a[1, 1] * a[3, 3]) - (a[1, 3] * a[3, 1]);
        double m6 = -((a[1, 1] * a[3, 2]) - (a[1, 2] * a[3, 1]));

        double m7 = (a[1, 2] * a[2, 3]) - (a[1, 3] * a[2, 2]);
        double m8 = -((a[1, 1] * a[2, 3]) - (a[1, 3] * a[2, 1]));
        double m9 = (a[1, 1] * a[2, 2]) - (a[1, 2] * a[2, 1]);

        // Calculation of algebraic addition.
        ret[1, 1] = m1 / detA;
        // Row i of the result takes the cofactors of column i of the input, which is the transpose
        // the inverse needs.
        ret[1, 2] = m4 / detA;
        ret[1, 3] = m7 / detA;

        ret[2, 1] = m2 / detA;
        ret[2, 2] = m5 / detA;
        ret[2, 3] = m8 / detA;

        ret[3, 1] = m3 / detA;
        ret[3, 2] = m6 / detA;
        ret[3, 3] = m9 / detA;
        return ret;
    }

    /// <summary>
    /// Calculates inverse of 3x3 matrix.
    /// </summary>
    /// <param name="a">The matrix to calculate inversion of.</param>
    public static float[,] Invert3x3MatrixCollection(float[,] a)
    {
        // Same 1-based layout as the double overload: the input must be at least 4x4 and index 0
        // stays zero in the result.
        float[,] ret = new float[a.GetLength(0), a.GetLength(1)];
        float detA = (a[1, 1] * a[2, 2] * a[3, 3]) -
                      (a[1, 1] * a[2, 3] * a[3, 2]) -
                      (a[1, 2] * a[2, 1] * a[3, 3]) +
                      (a[1, 2] * a[2, 3] * a[3, 1]) +
                      (a[1, 3] * a[2, 1] * a[3, 2]) -
                      (a[1, 3] * a[2, 2] * a[3, 1]);

        // Written as two comparisons so that a NaN determinant is rejected as well as zero.
        if (!(detA > 0) && !(detA < 0))
        {
            throw new PsdAssertionException(ResourceCache.Lookup(596706358));
        }

        // Calculation of minor matrices.
        float m1 = (a[2, 2] * a[3, 3]) - (a[2, 3] * a[3, 2]);
        float m2 = -((a[2, 1] * a[3, 3]) - (a[2, 3] * a[3, 1]));
        float m3 = (a[2, 1] * a[3, 2]) - (a[2, 2] * a[3, 1]);

        float m4 = -((a[1, 2] * a[3, 3]) - (a[1, 3] * a[3, 2]));
        float m5 = (a[1, 1] * a[3, 3]) - (a[1, 3] * a[3, 1]);
        float m6 = -((a[1, 1] * a[3, 2]) - (a[1, 2] * a[3, 1]));

        float m7 = (a[1, 2] * a[2, 3]) - (a[1, 3] * a[2, 2]);
        float m8 = -((a[1, 1] * a[2, 3]) - (a[1, 3] * a[2, 1]));
        float m9 = (a[1, 1] * a[2, 2]) - (a[1, 2] * a[2, 1]);

        // Calculation of algebraic addition.
        ret[1, 1] = m1 / detA;
        ret[1, 2] = m4 / detA;
        ret[1, 3] = m7 / detA;

        ret[2, 1] = m2 / detA;
        ret[2, 2] = m5 / detA;
        ret[2, 3] = m8 / detA;

        ret[3, 1] = m3 / detA;
        ret[3, 2] = m6 / detA;
        ret[3, 3] = m9 / detA;
        return ret;
    }

    /// <summary>
    /// Multiplies two 3x3 matrices stored at indices 1 to 3. The result takes the dimensions of
    /// aValue, both inputs must be at least 4x4, and row 0 and column 0 stay zero.
    /// </summary>
    public static float[,] MultiplyMatrixCollection(float[,] aValue, float[,] bValue)
    {
        float[,] sum = new float[aValue.GetLength(0), aValue.GetLength(1)];
        sum[1, 1] = (aValue[1, 1] * bValue[1, 1]) + (aValue[1, 2] * bValue[2, 1]) + (aValue[1, 3] * bValue[3, 1]);
        sum[1, 2] = (aValue[1, 1] * bValue[1, 2]) + (aValue[1, 2] * bValue[2, 2]) + (aValue[1, 3] * bValue[3, 2]);
        sum[1, 3] = (aValue[1, 1] * bValue[1, 3]) + (aValue[1, 2] * bValue[2, 3]) + (aValue[1, 3] * bValue[3, 3]);

        sum[2, 1] = (aValue[2, 1] * bValue[1, 1]) + (aValue[2, 2] * bValue[2, 1]) + (aValue[2, 3] * bValue[3, 1]);
        sum[2, 2] = (aValue[2, 1] * bValue[1, 2]) + (aValue[2, 2] * bValue[2, 2]) + (aValue[2, 3] * bValue[3, 2]);
        sum[2, 3] = (aValue[2, 1] * bValue[1, 3]) + (aValue[2, 2] * bValue[2, 3]) + (aValue[2, 3] * bValue[3, 3]);

        sum[3, 1] = (aValue[3, 1] * bValue[1, 1]) + (aValue[3, 2] * bValue[2, 1]) + (aValue[3, 3] * bValue[3, 1]);
        sum[3, 2] = (aValue[3, 1] * bValue[1, 2]) + (aValue[3, 2] * bValue[2, 2]) + (aValue[3, 3] * bValue[3, 2]);
        sum[3, 3] = (aValue[3, 1] * bValue[1, 3]) + (aValue[3, 2] * bValue[2, 3]) + (aValue[3, 3] * bValue[3, 3]);

        return sum;
    }

    /// <summary>
    /// Converts type signature to string
    /// </summary>
    /// <param name="signature">Type signature</param>
    public static string ToSignatureString(ChunkId signature)
    {
        // Each listed signature maps to a fixed resource string; any unlisted value throws rather
        // than returning a fallback.
        switch (signature)
        {
            case ChunkId.Chromaticity:
                return ResourceCache.Lookup(596706332);

            case ChunkId.ColorantOrder:
                return ResourceCache.Lookup(596706423);

            case ChunkId.ColorantTable:
                return ResourceCache.Lookup(596706415);

            case ChunkId.CrdInfo:
                return ResourceCache.Lookup(596706375);

            case ChunkId.Curve:
                return ResourceCache.Lookup(596707253);

            case ChunkId.Data:
                return ResourceCache.Lookup(596707237);

            case ChunkId.Dictionary:
                return ResourceCache.Lookup(596707220);

            case ChunkId.DateTime:
                return ResourceCache.Lookup(596707207);

            case ChunkId.DeviceSettings:
                return ResourceCache.Lookup(596707314);

            case ChunkId.Lut16:
                return ResourceCache.Lookup(596707307);

            case ChunkId.Lut8:
                return ResourceCache.Lookup(596707291);

            case ChunkId.LutAToB:
                return ResourceCache.Lookup(596707274);

            case ChunkId.LutBToA:
                return ResourceCache.Lookup(596707128);

            case ChunkId.Measurement:
                return ResourceCache.Lookup(596707094);

            case ChunkId.MultiLocalizedUnicode:
                return ResourceCache.Lookup(596707072);

            case ChunkId.MultiProcessElements:
                return ResourceCache.Lookup(596707168);

            case ChunkId.NamedColor2:
                return ResourceCache.Lookup(596707138);

            case ChunkId.ParametricCurve:
                return ResourceCache.Lookup(596707004);

            case ChunkId.ProfileSequenceDescription:
                return ResourceCache.Lookup(596706962);

            case ChunkId.ProfileSequenceIdentifier:
                return ResourceCache.Lookup(596707060);

            case ChunkId.ResponseCurveSet16:
                return ResourceCache.Lookup(596707050);

            case ChunkId.S15Fixed16Array:
                return ResourceCache.Lookup(596707023);

            case ChunkId.Screening:
                return ResourceCache.Lookup(596706853);

            case ChunkId.Signature:
                return ResourceCache.Lookup(596706833);

            case ChunkId.Text:
                return ResourceCache.Lookup(596706829);

            case ChunkId.TextDescription:
                return ResourceCache.Lookup(596706940);

            case ChunkId.U16Fixed16Array:
                return ResourceCache.Lookup(596706898);

            case ChunkId.UcrBg:
                return ResourceCache.Lookup(596706888);

            case ChunkId.UInt16Array:
                return ResourceCache.Lookup(596707768);

            case ChunkId.UInt32Array:
                return ResourceCache.Lookup(596707730);

            case ChunkId.UInt64Array:
                return ResourceCache.Lookup(596707724);

            case ChunkId.UInt8Array:
                return ResourceCache.Lookup(596707814);

            case ChunkId.ViewingConditions:
                return ResourceCache.Lookup(596707795);

            case ChunkId.Pelvilia:
                return ResourceCache.Lookup(596707639);

            default:
                throw new NotSupportedException(ResourceCache.Lookup(596707624));
        }
    }

    /// <summary>
    /// Converts profile class to string
    /// </summary>
    /// <param name="profileClass">Profile class</param>
    public static string ToSignatureString(ProfileClass profileClass)
    {
        // Each listed class maps to a fixed resource string; any unlisted value throws.
        switch (profileClass)
        {
            case ProfileClass.Input:
                return ResourceCache.Lookup(596707595);

            case ProfileClass.Display:
                return ResourceCache.Lookup(596707704);

            case ProfileClass.Output:
                return ResourceCache.Lookup(596707671);

            case ProfileClass.DeviceLink:
                return ResourceCache.Lookup(596707653);

            case ProfileClass.Abstract:
                return ResourceCache.Lookup(596707509);

            case ProfileClass.ColorSpace:
                return ResourceCache.Lookup(596707489);

            case ProfileClass.NamedColor:
                return ResourceCache.Lookup(596707483);

            default:
                throw new NotSupportedException(ResourceCache.Lookup(596707573));
        }
    }
}
