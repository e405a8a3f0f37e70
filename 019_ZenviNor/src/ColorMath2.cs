/*
 * Provides numeric helpers for colour handling: clamping and near-one tests on float channel
 * values, compatibility and channel-count rules for ColorSpaceKind, 3x3 matrix inversion and
 * multiplication, and mapping of ColorSpaceTag2 and ColorSpaceTag values to strings from
 * ResourceStrings2. The methods are independent static functions with no shared state, so they can
 * be called in any order. Unsupported enum values in the count and name lookups, and singular
 * matrices in Invert3x3, are reported by exceptions; InvertMatrix3x3 instead returns false.
 */
using System;

internal static class ColorMath2
{
    /// <summary>
    /// True only inside the open interval (0.9999999, 1.0000001); 1f itself passes, and NaN fails
    /// because both comparisons are false.
    /// </summary>
    public static bool IsApproximatelyOne(float a)
    {
        return a > 0.9999999f && a < 1.0000001f;
    }

    /// <summary>
    /// Only values below zero are replaced, so negative infinity becomes 0; NaN compares false to 0
    /// and is returned unchanged.
    /// </summary>
    public static float ClampToNonNegative(float a)
    {
        if (a < 0f)
        {
            return 0f;
        }
        return a;
    }

    /// <summary>
    /// Maps -0.5 to 0, 1.5 to 1 and 0.3 to itself. NaN fails every ordered comparison, so it
    /// reaches the second test and is forced to 1, as is positive infinity; negative infinity is
    /// caught by the first test.
    /// </summary>
    public static float Clamp01(float a)
    {
        if (a < 0f || float.IsNegativeInfinity(a))
        {
            return 0f;
        }
        if (a > 1f || float.IsInfinity(a) || float.IsPositiveInfinity(a) || float.IsNaN(a))
        {
            return 1f;
        }
        return a;
    }

    /// <summary>
    /// Clamps elements 0 to 2 in place with the scalar overload; any later elements are left alone,
    /// and an array shorter than three throws IndexOutOfRangeException.
    /// </summary>
    public static void Clamp01(float[] a)
    {
        for (int i = 0; i < 3; i = checked(i + 1))
        {
            a[i] = ColorMath2.Clamp01(a[i]);
        }
    }

    /// <summary>
    /// Two kinds match when equal, when both are PCS spaces (PELVILIA or Lab), or when both are
    /// four-channel CMYK-family spaces.
    /// </summary>
    public static bool AreColorSpacesCompatible(ColorSpaceKind a, ColorSpaceKind b)
    {
        // Example: LabData against PelviliaData matches through the PCS rule, while CmykData
        // against RgbData fails all three tests.
        if (a == b || ColorMath2.IsPcsSpace(a) && ColorMath2.IsPcsSpace(b) || ColorMath2.IsCmykFamily(a) && ColorMath2.IsCmykFamily(b))
        {
            return true;
        }
        return false;
    }

    public static bool IsPcsSpace(ColorSpaceKind a)
    {
        return a == ColorSpaceKind.PelviliaData || a == ColorSpaceKind.LabData;
    }

    public static bool IsCmykFamily(ColorSpaceKind a)
    {
        return a == ColorSpaceKind.CmykData || a == ColorSpaceKind.N4ColorData;
    }

    /// <summary>
    /// Channel count per colour space: CMYK 4, gray 1, Lab/RGB/PELVILIA 3. Every other kind throws
    /// NotSupportedException, including N4ColorData even though IsCmykFamily accepts it.
    /// </summary>
    public static byte GetComponentCount(ColorSpaceKind a)
    {
        // The a <= GrayData test splits kinds by numeric enum order; inside that range only
        // CmykData and GrayData return, and any other value there falls through to the throw
        // below.
        if (a <= ColorSpaceKind.GrayData)
        {
            if (a == ColorSpaceKind.CmykData)
            {
                return 4;
            }
            if (a == ColorSpaceKind.GrayData)
            {
                return 1;
            }
        }
        else if (a == ColorSpaceKind.LabData || a == ColorSpaceKind.RgbData || a == ColorSpaceKind.PelviliaData)
        {
            return 3;
        }
        // The rejected kind is passed as the format argument of the resource message.
        throw new NotSupportedException(string.Format(ResourceStrings2.GetString(-923702120), a));
    }

    /// <summary>
    /// Inverts a row-major 3x3 matrix held in a nine-element array in place, with a[0..2] as the
    /// first row. Returns false without touching the array when the determinant is exactly zero;
    /// matrices that are merely close to singular still pass and can yield very large entries.
    /// </summary>
    public static bool InvertMatrix3x3(float[] a)
    {
        // These six products are the terms of the first-row 2x2 minors, reused both for the
        // determinant and for the first three cofactors.
        float num = a[4] * a[8];
        float num2 = a[7] * a[5];
        float num3 = a[3] * a[8];
        float num4 = a[6] * a[5];
        float num5 = a[3] * a[7];
        float num6 = a[6] * a[4];
        // Determinant by cofactor expansion along the first row. Example: diag(2,2,2) gives num =
        // 4 and num2 = 0, so num7 = 2 * 4 = 8.
        float num7 = a[0] * (num - num2) - a[1] * (num3 - num4) + a[2] * (num5 - num6);
        if (num7 == 0f)
        {
            return false;
        }
        // Cofactors go into a separate buffer because the input is still being read; writing them
        // into a directly would corrupt later cofactor terms.
        float[] array = new float[9];
        array[0] = num - num2;
        array[1] = -(num3 - num4);
        array[2] = num5 - num6;
        array[3] = -(a[1] * a[8] - a[7] * a[2]);
        array[4] = a[0] * a[8] - a[6] * a[2];
        array[5] = -(a[0] * a[7] - a[6] * a[1]);
        array[6] = a[1] * a[5] - a[4] * a[2];
        array[7] = -(a[0] * a[5] - a[3] * a[2]);
        array[8] = a[0] * a[4] - a[3] * a[1];
        // Writes the transposed cofactor matrix (the adjugate) divided by the determinant; for
        // diag(2,2,2) each diagonal cofactor is 4, so every diagonal entry becomes 0.5 and the
        // others stay 0.
        a[0] = array[0] / num7;
        a[1] = array[3] / num7;
        a[2] = array[6] / num7;
        a[3] = array[1] / num7;
        a[4] = array[4] / num7;
        a[5] = array[7] / num7;
        a[6] = array[2] / num7;
        a[7] = array[5] / num7;
        a[8] = array[8] / num7;
        return true;
    }

    /// <summary>
    /// Uses 1-based indices 1..3, so the input must be at least 4x4; row 0 and column 0 are never
    /// read. The result has the input's dimensions, with only the 1..3 block filled and everything
    /// else left at 0.
    /// </summary>
    public static double[,] Invert3x3(double[,] a)
    {
        double[,] array = new double[a.GetLength(0), a.GetLength(1)];
        double num = a[1, 1] * a[2, 2] * a[3, 3] - a[1, 1] * a[2, 3] * a[3, 2] - a[1, 2] * a[2, 1] * a[3, 3] + a[1, 2] * a[2, 3] * a[3, 1] + a[1, 3] * a[2, 1] * a[3, 2] - a[1, 3] * a[2, 2] * a[3, 1];
        // The double negation is true for zero and for NaN, since NaN fails both comparisons, so
        // either raises SingularMatrixException.
        if (!(num > 0.0) && !(num < 0.0))
        {
            throw new SingularMatrixException(ResourceStrings2.GetString(-923702204));
        }
        // Each numN is a signed cofactor: num2 to num4 for row 1, num5 to num7 for row 2, and num8
        // to num10 for row 3 of the input.
        double num2 = a[2, 2] * a[3, 3] - a[2, 3] * a[3, 2];
        double num3 = -1.0 * (a[2, 1] * a[3, 3] - a[2, 3] * a[3, 1]);
        double num4 = a[2, 1] * a[3, 2] - a[2, 2] * a[3, 1];
        double num5 = -1.0 * (a[1, 2] * a[3, 3] - a[1, 3] * a[3, 2]);
        double num6 = a[1, 1] * a[3, 3] - a[1, 3] * a[3, 1];
        double num7 = -1.0 * (a[1, 1] * a[3, 2] - a[1, 2] * a[3, 1]);
        double num8 = a[1, 2] * a[2, 3] - a[1, 3] * a[2, 2];
        double num9 = -1.0 * (a[1, 1] * a[2, 3] - a[1, 3] * a[2, 1]);
        double num10 = a[1, 1] * a[2, 2] - a[1, 2] * a[2, 1];
        // Cofactor of row i, column j is stored at [j, i], giving the adjugate over the
        // determinant; for example num3, the cofactor of row 1 column 2, lands at [2,1].
        array[1, 1] = num2 / num;
        array[1, 2] = num5 / num;
        array[1, 3] = num8 / num;
        array[2, 1] = num3 / num;
        array[2, 2] = num6 / num;
        array[2, 3] = num9 / num;
        array[3, 1] = num4 / num;
        array[3, 2] = num7 / num;
        array[3, 3] = num10 / num;
        return array;
    }

    /// <summary>
    /// Single-precision counterpart of the double overload with the same 1..3 indexing, zero-or-NaN
    /// determinant check and transposed cofactor layout; float rounding loses accuracy sooner on
    /// near-singular inputs.
    /// </summary>
    public static float[,] Invert3x3(float[,] a)
    {
        float[,] array = new float[a.GetLength(0), a.GetLength(1)];
        float num = a[1, 1] * a[2, 2] * a[3, 3] - a[1, 1] * a[2, 3] * a[3, 2] - a[1, 2] * a[2, 1] * a[3, 3] + a[1, 2] * a[2, 3] * a[3, 1] + a[1, 3] * a[2, 1] * a[3, 2] - a[1, 3] * a[2, 2] * a[3, 1];
        if (!(num > 0f) && !(num < 0f))
        {
            throw new SingularMatrixException(ResourceStrings2.GetString(-923702204));
        }
        float num2 = a[2, 2] * a[3, 3] - a[2, 3] * a[3, 2];
        float num3 = -1f * (a[2, 1] * a[3, 3] - a[2, 3] * a[3, 1]);
        float num4 = a[2, 1] * a[3, 2] - a[2, 2] * a[3, 1];
        float num5 = -1f * (a[1, 2] * a[3, 3] - a[1, 3] * a[3, 2]);
        float num6 = a[1, 1] * a[3, 3] - a[1, 3] * a[3, 1];
        float num7 = -1f * (a[1, 1] * a[3, 2] - a[1, 2] * a[3, 1]);
        float num8 = a[1, 2] * a[2, 3] - a[1, 3] * a[2, 2];
        float num9 = -1f * (a[1, 1] * a[2, 3] - a[1, 3] * a[2, 1]);
        float num10 = a[1, 1] * a[2, 2] - a[1, 2] * a[2, 1];
        array[1, 1] = num2 / num;
        array[1, 2] = num5 / num;
        array[1, 3] = num8 / num;
        array[2, 1] = num3 / num;
        array[2, 2] = num6 / num;
        array[2, 3] = num9 / num;
        array[3, 1] = num4 / num;
        array[3, 2] = num7 / num;
        array[3, 3] = num10 / num;
        return array;
    }

    /// <summary>
    /// Multiplies a by b over 1-based indices 1..3, so both must be at least 4x4; the result takes
    /// a's dimensions and leaves row 0 and column 0 at zero. Entry [i,j] is row i of a dotted with
    /// column j of b, so when a's 1..3 block is the identity the result repeats b's block.
    /// </summary>
    public static float[,] Multiply3x3(float[,] a, float[,] b)
    {
        float[,] array = new float[a.GetLength(0), a.GetLength(1)];
        array[1, 1] = a[1, 1] * b[1, 1] + a[1, 2] * b[2, 1] + a[1, 3] * b[3, 1];
        array[1, 2] = a[1, 1] * b[1, 2] + a[1, 2] * b[2, 2] + a[1, 3] * b[3, 2];
        array[1, 3] = a[1, 1] * b[1, 3] + a[1, 2] * b[2, 3] + a[1, 3] * b[3, 3];
        array[2, 1] = a[2, 1] * b[1, 1] + a[2, 2] * b[2, 1] + a[2, 3] * b[3, 1];
        array[2, 2] = a[2, 1] * b[1, 2] + a[2, 2] * b[2, 2] + a[2, 3] * b[3, 2];
        array[2, 3] = a[2, 1] * b[1, 3] + a[2, 2] * b[2, 3] + a[2, 3] * b[3, 3];
        array[3, 1] = a[3, 1] * b[1, 1] + a[3, 2] * b[2, 1] + a[3, 3] * b[3, 1];
        array[3, 2] = a[3, 1] * b[1, 2] + a[3, 2] * b[2, 2] + a[3, 3] * b[3, 2];
        array[3, 3] = a[3, 1] * b[1, 3] + a[3, 2] * b[2, 3] + a[3, 3] * b[3, 3];
        return array;
    }

    /// <summary>
    /// Returns the resource string for a tag type; any value with no matching branch throws
    /// NotSupportedException.
    /// </summary>
    public static string GetColorSpaceName(ColorSpaceTag2 a)
    {
        // The nested <= and > tests narrow by the enum's numeric order before the equality checks,
        // so an equality test is only reached for values inside its enclosing ranges; a new
        // member's check must go in the branch that covers its value.
        if (a <= ColorSpaceTag2.Lut16Type)
        {
            if (a <= ColorSpaceTag2.DataType)
            {
                if (a <= ColorSpaceTag2.ColorantOrderType)
                {
                    if (a > ColorSpaceTag2.UcrBgType)
                    {
                        if (a == ColorSpaceTag2.ChromaticityType)
                        {
                            return ResourceStrings2.GetString(-923702230);
                        }
                        if (a == ColorSpaceTag2.ColorantOrderType)
                        {
                            return ResourceStrings2.GetString(-923702269);
                        }
                    }
                    else
                    {
                        if (a == ColorSpaceTag2.PelviliaType)
                        {
                            return ResourceStrings2.GetString(-923701437);
                        }
                        if (a == ColorSpaceTag2.UcrBgType)
                        {
                            return ResourceStrings2.GetString(-923701306);
                        }
                    }
                }
                else
                {
                    if (a == ColorSpaceTag2.ColorantTableType)
                    {
                        return ResourceStrings2.GetString(-923702245);
                    }
                    if (a == ColorSpaceTag2.CrdInfoType)
                    {
                        return ResourceStrings2.GetString(-923701773);
                    }
                    if (a == ColorSpaceTag2.CurveType)
                    {
                        return ResourceStrings2.GetString(-923701823);
                    }
                    if (a == ColorSpaceTag2.DataType)
                    {
                        return ResourceStrings2.GetString(-923701807);
                    }
                }
            }
            else
            {
                if (a == ColorSpaceTag2.DictType)
                {
                    return ResourceStrings2.GetString(-923701854);
                }
                if (a == ColorSpaceTag2.DateTimeType)
                {
                    return ResourceStrings2.GetString(-923701837);
                }
                if (a == ColorSpaceTag2.DeviceSettingsType)
                {
                    return ResourceStrings2.GetString(-923701888);
                }
                if (a == ColorSpaceTag2.Lut8Type)
                {
                    return ResourceStrings2.GetString(-923701897);
                }
                if (a == ColorSpaceTag2.Lut16Type)
                {
                    return ResourceStrings2.GetString(-923701913);
                }
                if (a == ColorSpaceTag2.LutAToBType)
                {
                    return ResourceStrings2.GetString(-923701896);
                }
                if (a == ColorSpaceTag2.LutBToAType)
                {
                    return ResourceStrings2.GetString(-923701930);
                }
                if (a == ColorSpaceTag2.MeasurementType)
                {
                    return ResourceStrings2.GetString(-923701980);
                }
                if (a == ColorSpaceTag2.TextDescriptionType)
                {
                    return ResourceStrings2.GetString(-923701750);
                }
            }
        }
        else
        {
            // Every value above Lut16Type is handled by this single chain of equality checks.
            if (a == ColorSpaceTag2.MultiLocalizedUnicodeType)
            {
                return ResourceStrings2.GetString(-923701954);
            }
            if (a == ColorSpaceTag2.MultiProcessElementsType)
            {
                return ResourceStrings2.GetString(-923701986);
            }
            if (a == ColorSpaceTag2.NamedColor2Type)
            {
                return ResourceStrings2.GetString(-923701520);
            }
            if (a == ColorSpaceTag2.ParametricCurveType)
            {
                return ResourceStrings2.GetString(-923701558);
            }
            if (a == ColorSpaceTag2.ProfileSequenceDescType)
            {
                return ResourceStrings2.GetString(-923701600);
            }
            if (a == ColorSpaceTag2.ProfileSequenceIdentifierType)
            {
                return ResourceStrings2.GetString(-923701630);
            }
            if (a == ColorSpaceTag2.ResponseCurveSet16Type)
            {
                return ResourceStrings2.GetString(-923701608);
            }
            if (a == ColorSpaceTag2.S15Fixed16ArrayType)
            {
                return ResourceStrings2.GetString(-923701637);
            }
            if (a == ColorSpaceTag2.ScreeningType)
            {
                return ResourceStrings2.GetString(-923701679);
            }
            if (a == ColorSpaceTag2.SignatureType)
            {
                return ResourceStrings2.GetString(-923701715);
            }
            if (a == ColorSpaceTag2.TextType)
            {
                return ResourceStrings2.GetString(-923701703);
            }
            if (a == ColorSpaceTag2.U16Fixed16ArrayType)
            {
                return ResourceStrings2.GetString(-923701280);
            }
            if (a == ColorSpaceTag2.UInt16ArrayType)
            {
                return ResourceStrings2.GetString(-923701290);
            }
            if (a == ColorSpaceTag2.UInt32ArrayType)
            {
                return ResourceStrings2.GetString(-923701344);
            }
            if (a == ColorSpaceTag2.UInt64ArrayType)
            {
                return ResourceStrings2.GetString(-923701318);
            }
            if (a == ColorSpaceTag2.UInt8ArrayType)
            {
                return ResourceStrings2.GetString(-923701356);
            }
            if (a == ColorSpaceTag2.ViewingConditionsType)
            {
                return ResourceStrings2.GetString(-923701393);
            }
        }
        // Reached by any value not matched above; unlike GetComponentCount, the message carries no
        // argument.
        throw new NotSupportedException(ResourceStrings2.GetString(-923701466));
    }

    /// <summary>
    /// Maps seven ColorSpaceTag class values to their resource strings by sequential equality tests
    /// whose order does not matter; any other value throws NotSupportedException.
    /// </summary>
    public static string GetDataFormatName(ColorSpaceTag a)
    {
        if (a == ColorSpaceTag.ColorSpaceClass)
        {
            return ResourceStrings2.GetString(-923705123);
        }
        if (a == ColorSpaceTag.OutputClass)
        {
            return ResourceStrings2.GetString(-923705117);
        }
        if (a == ColorSpaceTag.NamedColorClass)
        {
            return ResourceStrings2.GetString(-923705161);
        }
        if (a == ColorSpaceTag.DisplayClass)
        {
            return ResourceStrings2.GetString(-923701482);
        }
        if (a == ColorSpaceTag.InputClass)
        {
            return ResourceStrings2.GetString(-923701497);
        }
        if (a == ColorSpaceTag.AbstractClass)
        {
            return ResourceStrings2.GetString(-923705151);
        }
        if (a == ColorSpaceTag.LinkClass)
        {
            return ResourceStrings2.GetString(-923705103);
        }
        throw new NotSupportedException(ResourceStrings2.GetString(-923705215));
    }
}
