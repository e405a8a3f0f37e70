/*
 * Static helpers for colour-profile arithmetic: clamping and tolerance tests on float channel
 * values, grouping and channel counts for colour-space signatures, 3×3 matrix inversion and
 * multiplication, and lookup of display names for box types and profile classes. No method keeps
 * state; each works only on its arguments. The flat-array inverse overwrites its argument, while
 * the two-dimensional variants return new arrays. The two-dimensional matrix methods address
 * elements with indices 1 to 3, so each dimension of their arrays must be at least 4 long.
 */
using System;
using System.Runtime.CompilerServices;
internal sealed class ColorMath2
{
    public static bool IsApproximatelyOne(float value)
    {
        // Strict open interval around 1, with no equality at the bounds; NaN fails both
        // comparisons and so returns false, as do both infinities.
        if (0.9999999f < value && value < 1.0000001f)
        {
            return true;
        }

        return false;
    }

    public static float ClampNonNegative(float value)
    {
        // Only values below zero are replaced; NaN is not less than zero and so is returned
        // unchanged, as is negative zero.
        if (value < 0)
        {
            return 0;
        }

        return value;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static float ClampUnit(float value)
    {
        // Negative values, including negative infinity, map to 0; for example -0.2 gives 0.
        if (value < 0 || float.IsNegativeInfinity(value))
        {
            return 0;
        }

        // NaN fails every comparison, so it is caught here and mapped to 1 rather than 0; for
        // example 1.5 gives 1, NaN gives 1, and 0.4 passes through unchanged.
        if (value > 1 || float.IsPositiveInfinity(value) || float.IsNaN(value))
        {
            return 1;
        }

        return value;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ClampUnit(float[] values)
    {
        // Only the first three entries are clamped, in place. Arrays shorter than three throw
        // IndexOutOfRangeException, and entries past index 2 are left as they are.
        for (int i = 0; i < 3; i++)
        {
            values[i] = ClampUnit(values[i]);
        }
    }

    /// <summary>
    /// Symmetric test. PELVILIA and Lab count as one family, and CMYK and 4-colour data count as
    /// another. Any other pair must match exactly.
    /// </summary>
    public static bool AreSameColorFamily(ColorSpaceSignature firstColorSpace, ColorSpaceSignature secondColorSpace)
    {
        // Identical signatures match at once, whatever they are; otherwise a mixed pair such as
        // (PelviliaData, LabData) also matches.
        if (firstColorSpace == secondColorSpace
            || (IsPelviliaOrLab(firstColorSpace) && IsPelviliaOrLab(secondColorSpace)))
        {
            return true;
        }

        // Reached only when the pair differs and is not a PELVILIA/Lab pair: (CmykData,
        // N4ColorData) returns true, while (RgbData, LabData) falls through to false.
        if (IsCmykFamily(firstColorSpace))
        {
            return IsCmykFamily(secondColorSpace);
        }

        return false;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsPelviliaOrLab(ColorSpaceSignature colorSpace)
    {
        return colorSpace == ColorSpaceSignature.PelviliaData
            || colorSpace == ColorSpaceSignature.LabData;
    }

    public static bool IsCmykFamily(ColorSpaceSignature colorSpace)
    {
        return colorSpace == ColorSpaceSignature.CmykData || colorSpace == ColorSpaceSignature.N4ColorData;
    }

    public static byte GetComponentCount(ColorSpaceSignature colorSpace)
    {
        // Gives the channels per pixel: three for Lab, RGB and PELVILIA, four for CMYK and one for
        // gray.
        switch (colorSpace)
        {
            case ColorSpaceSignature.LabData:
            case ColorSpaceSignature.RgbData:
            case ColorSpaceSignature.PelviliaData:
                return 3;
            case ColorSpaceSignature.CmykData:
                return 4;
            case ColorSpaceSignature.GrayData:
                return 1;
        }

        // Every signature not listed above ends here, with the signature formatted into the
        // exception message.
        throw new NotSupportedException(string.Format(StringDecoder.DecodeString(312488500), colorSpace));
    }

    /// <summary>
    /// Inverts in place a row-major 3×3 matrix held in nine floats, where row r, column c is
    /// matrix[r * 3 + c], by dividing the adjugate by the determinant. Returns false and leaves the
    /// array untouched only when the determinant is exactly zero; very small determinants are still
    /// divided by.
    /// </summary>
    public static bool TryInvertMatrix3x3(float[] matrix)
    {
        // These are the first-row cofactor terms: det is the minor of element (0,0), min1 of (0,1)
        // and plus1 of (0,2). They feed both the determinant and the first column of the inverse.
        float det = matrix[4] * matrix[8] - matrix[7] * matrix[5];
        float min1 = matrix[3] * matrix[8] - matrix[6] * matrix[5];
        float plus1 = matrix[3] * matrix[7] - matrix[6] * matrix[4];

        // Cofactor expansion along the first row. Example: for diag(2, 4, 5), det = 20 and min1 =
        // plus1 = 0, so determinant = 2 * 20 = 40.
        float determinant = matrix[0] * det - matrix[1] * min1 + matrix[2] * plus1;
        if (determinant == 0)
        {
            return false;
        }

        // All nine cofactors are gathered before any element is overwritten, because each cofactor
        // reads entries that the in-place writes below replace.
        float[] tempMatrix = new float[9];

        tempMatrix[0] = det;
        tempMatrix[1] = -min1;
        tempMatrix[2] = plus1;
        tempMatrix[3] = -(matrix[1] * matrix[8] - matrix[7] * matrix[2]);
        tempMatrix[4] = matrix[0] * matrix[8] - matrix[6] * matrix[2];
        tempMatrix[5] = -(matrix[0] * matrix[7] - matrix[6] * matrix[1]);
        tempMatrix[6] = matrix[1] * matrix[5] - matrix[4] * matrix[2];
        tempMatrix[7] = -(matrix[0] * matrix[5] - matrix[3] * matrix[2]);
        tempMatrix[8] = matrix[0] * matrix[4] - matrix[3] * matrix[1];

        // Writing the cofactors transposed (matrix[1] takes tempMatrix[3], and so on) forms the
        // adjugate, and dividing by the determinant gives the inverse. For diag(2, 4, 5) the
        // diagonal becomes 20/40 = 0.5, 10/40 = 0.25 and 8/40 = 0.2.
        matrix[0] = tempMatrix[0] / determinant;
        matrix[1] = tempMatrix[3] / determinant;
        matrix[2] = tempMatrix[6] / determinant;
        matrix[3] = tempMatrix[1] / determinant;
        matrix[4] = tempMatrix[4] / determinant;
        matrix[5] = tempMatrix[7] / determinant;
        matrix[6] = tempMatrix[2] / determinant;
        matrix[7] = tempMatrix[5] / determinant;
        matrix[8] = tempMatrix[8] / determinant;

        return true;
    }

    /// <summary>
    /// Returns a new inverse and leaves the input unchanged. The result has the input's dimensions,
    /// and any entry outside the 1..3 block stays zero.
    /// </summary>
    public static double[,] InvertMatrix3x3(double[,] matrix)
    {
        double[,] result = new double[matrix.GetLength(0), matrix.GetLength(1)];

        // Full six-term expansion of the determinant over the 1..3 block.
        double det = matrix[1, 1] * matrix[2, 2] * matrix[3, 3] -
                     matrix[1, 1] * matrix[2, 3] * matrix[3, 2] -
                     matrix[1, 2] * matrix[2, 1] * matrix[3, 3] +
                     matrix[1, 2] * matrix[2, 3] * matrix[3, 1] +
                     matrix[1, 3] * matrix[2, 1] * matrix[3, 2] -
                     matrix[1, 3] * matrix[2, 2] * matrix[3, 1];
        // The negated test fails for both zero and NaN, so either raises ImagingException; a tiny
        // but non-zero determinant is accepted.
        if (!(det > 0 || det < 0))
        {
            throw new ImagingException(StringDecoder.DecodeString(312489424));
        }

        // v1 to v9 are the cofactors C11, C12, C13, C21, …, C33 in row order, each with its
        // checkerboard sign already applied.
        double v1 = matrix[2, 2] * matrix[3, 3] - matrix[2, 3] * matrix[3, 2];
        double v2 = -1 * (matrix[2, 1] * matrix[3, 3] - matrix[2, 3] * matrix[3, 1]);
        double v3 = matrix[2, 1] * matrix[3, 2] - matrix[2, 2] * matrix[3, 1];
        double v4 = -1 * (matrix[1, 2] * matrix[3, 3] - matrix[1, 3] * matrix[3, 2]);
        double v5 = matrix[1, 1] * matrix[3, 3] - matrix[1, 3] * matrix[3, 1];
        double v6 = -1 * (matrix[1, 1] * matrix[3, 2] - matrix[1, 2] * matrix[3, 1]);
        double v7 = matrix[1, 2] * matrix[2, 3] - matrix[1, 3] * matrix[2, 2];
        double v8 = -1 * (matrix[1, 1] * matrix[2, 3] - matrix[1, 3] * matrix[2, 1]);
        double v9 = matrix[1, 1] * matrix[2, 2] - matrix[1, 2] * matrix[2, 1];

        // Stored transposed (result[1,2] takes C21 from v4) to form adjugate / det. Example: for a
        // diagonal of 2, 4, 5, det = 40 and result[1,1] = 20/40 = 0.5.
        result[1, 1] = v1 / det;
        result[1, 2] = v4 / det;
        result[1, 3] = v7 / det;
        result[2, 1] = v2 / det;
        result[2, 2] = v5 / det;
        result[2, 3] = v8 / det;
        result[3, 1] = v3 / det;
        result[3, 2] = v6 / det;
        result[3, 3] = v9 / det;

        return result;
    }

    /// <summary>
    /// Single-precision counterpart of the double overload, with the same 1..3 indexing, the same
    /// zero/NaN check and a new result array.
    /// </summary>
    public static float[,] InvertMatrix3x3(float[,] matrix)
    {
        float[,] result = new float[matrix.GetLength(0), matrix.GetLength(1)];

        float det = matrix[1, 1] * matrix[2, 2] * matrix[3, 3] -
                    matrix[1, 1] * matrix[2, 3] * matrix[3, 2] -
                    matrix[1, 2] * matrix[2, 1] * matrix[3, 3] +
                    matrix[1, 2] * matrix[2, 3] * matrix[3, 1] +
                    matrix[1, 3] * matrix[2, 1] * matrix[3, 2] -
                    matrix[1, 3] * matrix[2, 2] * matrix[3, 1];
        if (!(det > 0 || det < 0))
        {
            throw new ImagingException(StringDecoder.DecodeString(312489424));
        }

        float v1 = matrix[2, 2] * matrix[3, 3] - matrix[2, 3] * matrix[3, 2];
        float v2 = -1 * (matrix[2, 1] * matrix[3, 3] - matrix[2, 3] * matrix[3, 1]);
        float v3 = matrix[2, 1] * matrix[3, 2] - matrix[2, 2] * matrix[3, 1];
        float v4 = -1 * (matrix[1, 2] * matrix[3, 3] - matrix[1, 3] * matrix[3, 2]);
        float v5 = matrix[1, 1] * matrix[3, 3] - matrix[1, 3] * matrix[3, 1];
        float v6 = -1 * (matrix[1, 1] * matrix[3, 2] - matrix[1, 2] * matrix[3, 1]);
        float v7 = matrix[1, 2] * matrix[2, 3] - matrix[1, 3] * matrix[2, 2];
        float v8 = -1 * (matrix[1, 1] * matrix[2, 3] - matrix[1, 3] * matrix[2, 1]);
        float v9 = matrix[1, 1] * matrix[2, 2] - matrix[1, 2] * matrix[2, 1];

        result[1, 1] = v1 / det;
        result[1, 2] = v4 / det;
        result[1, 3] = v7 / det;
        result[2, 1] = v2 / det;
        result[2, 2] = v5 / det;
        result[2, 3] = v8 / det;
        result[3, 1] = v3 / det;
        result[3, 2] = v6 / det;
        result[3, 3] = v9 / det;

        return result;
    }

    /// <summary>
    /// Returns the product a × b over the 1..3 block, in that order: result[i,j] is the sum over k
    /// of a[i,k] * b[k,j], so swapping the arguments changes the result. The result takes its
    /// dimensions from a. Example: if a holds the identity in that block, the result's block equals
    /// b's.
    /// </summary>
    public static float[,] MultiplyMatrix3x3(float[,] a, float[,] b)
    {
        float[,] result = new float[a.GetLength(0), a.GetLength(1)];

        result[1, 1] = (a[1, 1] * b[1, 1]) + (a[1, 2] * b[2, 1]) + (a[1, 3] * b[3, 1]);
        result[1, 2] = (a[1, 1] * b[1, 2]) + (a[1, 2] * b[2, 2]) + (a[1, 3] * b[3, 2]);
        result[1, 3] = (a[1, 1] * b[1, 3]) + (a[1, 2] * b[2, 3]) + (a[1, 3] * b[3, 3]);
        result[2, 1] = (a[2, 1] * b[1, 1]) + (a[2, 2] * b[2, 1]) + (a[2, 3] * b[3, 1]);
        result[2, 2] = (a[2, 1] * b[1, 2]) + (a[2, 2] * b[2, 2]) + (a[2, 3] * b[3, 2]);
        result[2, 3] = (a[2, 1] * b[1, 3]) + (a[2, 2] * b[2, 3]) + (a[2, 3] * b[3, 3]);
        result[3, 1] = (a[3, 1] * b[1, 1]) + (a[3, 2] * b[2, 1]) + (a[3, 3] * b[3, 1]);
        result[3, 2] = (a[3, 1] * b[1, 2]) + (a[3, 2] * b[2, 2]) + (a[3, 3] * b[3, 2]);
        result[3, 3] = (a[3, 1] * b[1, 3]) + (a[3, 2] * b[2, 3]) + (a[3, 3] * b[3, 3]);

        return result;
    }

    public static string GetColorSpaceName(BoxType3 tagType)
    {
        // Maps each listed box type to a display name decoded at call time; any type without a
        // case throws NotSupportedException.
        switch (tagType)
        {
            case BoxType3.Data:
                return StringDecoder.DecodeString(312489343);
            case BoxType3.Chromaticity:
                return StringDecoder.DecodeString(312489350);
            case BoxType3.ColorantTable:
                return StringDecoder.DecodeString(312489401);
            case BoxType3.ColorantOrder:
                return StringDecoder.DecodeString(312489361);
            case BoxType3.LutBToA:
                return StringDecoder.DecodeString(312489186);
            case BoxType3.Measurement:
                return StringDecoder.DecodeString(312489200);
            case BoxType3.DeviceSettings:
                return StringDecoder.DecodeString(312489260);
            case BoxType3.Lut16:
                return StringDecoder.DecodeString(312489269);
            case BoxType3.Lut8:
                return StringDecoder.DecodeString(312489157);
            case BoxType3.LutAToB:
                return StringDecoder.DecodeString(312489172);
            case BoxType3.DateTime:
                return StringDecoder.DecodeString(312489217);
            case BoxType3.Dict:
                return StringDecoder.DecodeString(312489230);
            case BoxType3.CrdInfo:
                return StringDecoder.DecodeString(312489281);
            case BoxType3.TextDescription:
                return StringDecoder.DecodeString(312489894);
            case BoxType3.Curve:
                return StringDecoder.DecodeString(312489327);
            case BoxType3.MultiLocalizedUnicode:
                return StringDecoder.DecodeString(312489114);
            case BoxType3.MultiProcessElements:
                return StringDecoder.DecodeString(312489146);
            case BoxType3.NamedColor2:
                return StringDecoder.DecodeString(312489052);
            case BoxType3.ParametricCurve:
                return StringDecoder.DecodeString(312489062);
            case BoxType3.ProfileSequenceDesc:
                return StringDecoder.DecodeString(312488972);
            case BoxType3.ProfileSequenceIdentifier:
                return StringDecoder.DecodeString(312489006);
            case BoxType3.ResponseCurveSet16:
                return StringDecoder.DecodeString(312489012);
            case BoxType3.S15Fixed16Array:
                return StringDecoder.DecodeString(312489945);
            case BoxType3.Screening:
                return StringDecoder.DecodeString(312489983);
            case BoxType3.Signature:
                return StringDecoder.DecodeString(312489867);
            case BoxType3.Text:
                return StringDecoder.DecodeString(312489879);
            case BoxType3.U16Fixed16Array:
                return StringDecoder.DecodeString(312489804);
            case BoxType3.UInt16Array:
                return StringDecoder.DecodeString(312489826);
            case BoxType3.UInt32Array:
                return StringDecoder.DecodeString(312489740);
            case BoxType3.UInt64Array:
                return StringDecoder.DecodeString(312489750);
            case BoxType3.UInt8Array:
                return StringDecoder.DecodeString(312489760);
            case BoxType3.ViewingConditions:
                return StringDecoder.DecodeString(312489677);
            case BoxType3.Pelvilia:
                return StringDecoder.DecodeString(312489681);
            case BoxType3.UcrBg:
                return StringDecoder.DecodeString(312489810);
        }

        throw new NotSupportedException(StringDecoder.DecodeString(312489714));
    }

    public static string GetColorSpaceName(AlgorithmTag profileClass)
    {
        // Same pattern for profile classes: the seven listed classes have names, and any other
        // value throws NotSupportedException.
        switch (profileClass)
        {
            case AlgorithmTag.NamedColor:
                return StringDecoder.DecodeString(312489477);
            case AlgorithmTag.DeviceLink:
                return StringDecoder.DecodeString(312489567);
            case AlgorithmTag.Abstract:
                return StringDecoder.DecodeString(312489583);
            case AlgorithmTag.ColorSpace:
                return StringDecoder.DecodeString(312489595);
            case AlgorithmTag.Input:
                return StringDecoder.DecodeString(312489621);
            case AlgorithmTag.Display:
                return StringDecoder.DecodeString(312489634);
            case AlgorithmTag.Output:
                return StringDecoder.DecodeString(312489649);
        }

        throw new NotSupportedException(StringDecoder.DecodeString(312489519));
    }
}
