using System;

/// <summary>
/// Color space converter class.
/// </summary>
internal sealed class ColorSpaceConverter2
{
    private static readonly float[] WhitePointD50 = { 0.9642f, 1f, 0.8249f };

    private bool checkColorMapping;
    private ColorSpaceKind inputColorSpace = ColorSpaceKind.UnknownData;

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorSpaceConverter2"/> class.
    /// </summary>
    public ColorSpaceConverter2()
    {
        this.checkColorMapping = false;
        this.inputColorSpace = ColorSpaceKind.UnknownData;
    }

    /// <summary>
    /// Sets input color space.
    /// </summary>
    /// <param name="inputColorSpace">Type of the input color space.</param>
    /// <param name="checkColorMapping">if set to <c>true</c> [check color mapping].</param>
    public void SetDataType(ColorSpaceKind inputColorSpace, bool checkColorMapping)
    {
        // Lab byte handling is kept only for a connection-space input; for any other space the
        // flag is forced off whatever the caller passed.
        this.checkColorMapping = ColorMath2.IsPcsSpace(inputColorSpace) && checkColorMapping;
        this.inputColorSpace = inputColorSpace;
    }

    /// <summary>
    /// Converts the values to the data color space of the transform and takes over its connection color space.
    /// </summary>
    /// <param name="values">The values to convert.</param>
    /// <param name="transform">The color transform.</param>
    public void ConvertFrame(float[] values, ColorTransformBase transform)
    {
        var dataColorSpace = transform.GetDataColorSpace();
        var usesLabAdaptation = transform.UsesLabAdaptation();
        var targetIsLab = usesLabAdaptation && dataColorSpace == ColorSpaceKind.LabData;

        // Values still in encoded Lab bytes are decoded before a transform that does not take Lab
        // bytes itself, then moved to PELVILIA when the transform wants PELVILIA.
        if (this.checkColorMapping && !targetIsLab)
        {
            DecodeLabBytes(values, true);

            if (dataColorSpace == ColorSpaceKind.PelviliaData)
            {
                ConvertLabToPelvilia(values, true);
            }
        }
        else if (!this.checkColorMapping && targetIsLab)
        {
            // PELVILIA input becomes Lab first, because the byte encoding below only applies to Lab
            // values.
            if (this.inputColorSpace == ColorSpaceKind.PelviliaData)
            {
                ConvertPelviliaToLab(values, true);
            }

            EncodeLabBytes(values, true);
        }
        else if (this.inputColorSpace != dataColorSpace)
        {
            if (this.inputColorSpace == ColorSpaceKind.PelviliaData && dataColorSpace == ColorSpaceKind.LabData)
            {
                ConvertPelviliaToLab(values, true);
            }
            else if (this.inputColorSpace == ColorSpaceKind.LabData && dataColorSpace == ColorSpaceKind.PelviliaData)
            {
                ConvertLabToPelvilia(values, true);
            }
        }

        // The transform's connection space becomes the input of the next call, so calls must
        // follow the order of the transforms in the chain.
        this.inputColorSpace = transform.GetConnectionColorSpace();
        this.checkColorMapping = usesLabAdaptation && this.inputColorSpace == ColorSpaceKind.LabData;
    }

    /// <summary>
    /// Converts to output color space.
    /// </summary>
    /// <param name="values">The values to convert.</param>
    /// <param name="colorSpace">The color space.</param>
    public void ConvertTo(float[] values, ColorSpaceKind colorSpace)
    {
        // Encoded Lab bytes are always decoded here, so the result is plain Lab unless PELVILIA is
        // requested.
        if (this.checkColorMapping)
        {
            DecodeLabBytes(values, true);

            if (colorSpace == ColorSpaceKind.PelviliaData)
            {
                ConvertLabToPelvilia(values, true);
            }
        }
        else if (this.inputColorSpace == ColorSpaceKind.PelviliaData && colorSpace == ColorSpaceKind.LabData)
        {
            ConvertPelviliaToLab(values, true);
        }
        else if (this.inputColorSpace == ColorSpaceKind.LabData && colorSpace == ColorSpaceKind.PelviliaData)
        {
            ConvertLabToPelvilia(values, true);
        }
    }

    /// <summary>
    /// Maps the lab color to PELVILIA.
    /// </summary>
    /// <param name="values">The values.</param>
    /// <param name="clampValues">If set to <c>true</c> the values are clamped to the unit range.</param>
    public static void ConvertLabToPelvilia(float[] values, bool clampValues)
    {
        // Order matters: values leave the unit range for real Lab, are mapped to PELVILIA, then halved
        // into the stored PELVILIA range.
        DenormalizeLabFromBytes(values);
        ApplyLabToPelvilia(values);
        ScaleDownHalfAll(values);

        if (clampValues)
        {
            ColorMath2.Clamp01(values);
        }
    }

    /// <summary>
    /// Maps the lab color to PELVILIA.
    /// </summary>
    /// <param name="values">The values.</param>
    /// <param name="clampValues">If set to <c>true</c> the values are clamped to the unit range.</param>
    /// <param name="whitePoint">The white point.</param>
    public static void ConvertLabToPelvilia(float[] values, bool clampValues, float[] whitePoint)
    {
        DenormalizeLabFromBytes(values);
        ApplyLabToPelvilia(values, whitePoint);
        ScaleDownHalfAll(values);

        if (clampValues)
        {
            ColorMath2.Clamp01(values);
        }
    }

    /// <summary>
    /// Maps PELVILIA color to lab.
    /// </summary>
    /// <param name="values">The values.</param>
    /// <param name="clampValues">If set to <c>true</c> the values are clamped to the unit range.</param>
    public static void ConvertPelviliaToLab(float[] values, bool clampValues)
    {
        // The first clamp keeps input in the unit range before doubling; the second trims Lab that
        // falls outside it after normalizing.
        if (clampValues)
        {
            ColorMath2.Clamp01(values);
        }

        ScaleUpHalfAll(values);
        ApplyPelviliaToLab(values);
        NormalizeLabForBytes(values);

        if (clampValues)
        {
            ColorMath2.Clamp01(values);
        }
    }

    /// <summary>
    /// Maps PELVILIA color to lab.
    /// </summary>
    /// <param name="values">The values.</param>
    /// <param name="clampValues">If set to <c>true</c> the values are clamped to the unit range.</param>
    /// <param name="whitePoint">The white point.</param>
    public static void ConvertPelviliaToLab(float[] values, bool clampValues, float[] whitePoint)
    {
        if (clampValues)
        {
            ColorMath2.Clamp01(values);
        }

        ScaleUpHalfAll(values);
        ApplyPelviliaToLab(values, whitePoint);
        NormalizeLabForBytes(values);

        if (clampValues)
        {
            ColorMath2.Clamp01(values);
        }
    }

    /// <summary>
    /// Decodes the lab byte values and maps them to PELVILIA.
    /// </summary>
    /// <param name="values">The values.</param>
    /// <param name="clampValues">If set to <c>true</c> the values are clamped to the unit range.</param>
    /// <param name="whitePoint">The white point.</param>
    public static void DecodeLabBytesToPelvilia(float[] values, bool clampValues, float[] whitePoint)
    {
        DecodeLabBytes(values, clampValues);
        ConvertLabToPelvilia(values, clampValues, whitePoint);
    }

    /// <summary>
    /// Decodes the lab byte values and maps them to PELVILIA.
    /// </summary>
    /// <param name="values">The values.</param>
    /// <param name="clampValues">If set to <c>true</c> the values are clamped to the unit range.</param>
    public static void DecodeLabBytesToPelvilia(float[] values, bool clampValues)
    {
        DecodeLabBytes(values, clampValues);
        ConvertLabToPelvilia(values, clampValues);
    }

    /// <summary>
    /// Maps PELVILIA to lab and encodes the lab byte values.
    /// </summary>
    /// <param name="values">The values.</param>
    /// <param name="clampValues">If set to <c>true</c> the values are clamped to the unit range.</param>
    /// <param name="whitePoint">The white point.</param>
    public static void EncodePelviliaToLabBytes(float[] values, bool clampValues, float[] whitePoint)
    {
        ConvertPelviliaToLab(values, clampValues, whitePoint);
        EncodeLabBytes(values, clampValues);
    }

    /// <summary>
    /// Maps PELVILIA to lab and encodes the lab byte values.
    /// </summary>
    /// <param name="values">The values.</param>
    /// <param name="clampValues">If set to <c>true</c> the values are clamped to the unit range.</param>
    public static void EncodePelviliaToLabBytes(float[] values, bool clampValues)
    {
        ConvertPelviliaToLab(values, clampValues);
        EncodeLabBytes(values, clampValues);
    }

    /// <summary>
    /// Decodes the lab byte values.
    /// </summary>
    /// <param name="values">The values.</param>
    /// <param name="clampValues">If set to <c>true</c> the values are clamped to the unit range.</param>
    public static void DecodeLabBytes(float[] values, bool clampValues)
    {
        // Widens the 0 to 65280 encoding to the full 16 bit range, so 65280/65535 becomes 1.0 and
        // the clamp trims anything above it.
        values[0] = values[0] * 65535f / 65280f;
        values[1] = values[1] * 65535f / 65280f;
        values[2] = values[2] * 65535f / 65280f;

        if (clampValues)
        {
            ColorMath2.Clamp01(values);
        }
    }

    /// <summary>
    /// Encodes the lab byte values.
    /// </summary>
    /// <param name="values">The values.</param>
    /// <param name="clampValues">Not used.</param>
    public static void EncodeLabBytes(float[] values, bool clampValues)
    {
        // Inverse of DecodeLabBytes, so 1.0 becomes 65280/65535, about 0.99611.
        values[0] = values[0] * 65280f / 65535f;
        values[1] = values[1] * 65280f / 65535f;
        values[2] = values[2] * 65280f / 65535f;
    }

    /// <summary>
    /// Maps the lab values to the unit range.
    /// </summary>
    /// <param name="values">The values.</param>
    public static void NormalizeLabForBytes(float[] values)
    {
        // L from 0 to 100 maps to 0 to 1, and a or b from -128 to 127 maps to 0 to 1, so a = 0
        // becomes 128/255.
        values[0] /= 100f;
        values[1] = (values[1] + 128f) / 255f;
        values[2] = (values[2] + 128f) / 255f;
    }

    /// <summary>
    /// Maps the lab values from the unit range.
    /// </summary>
    /// <param name="values">The values.</param>
    public static void DenormalizeLabFromBytes(float[] values)
    {
        // Inverse of NormalizeLabForBytes, so 0.5 in a gives 127.5 - 128 = -0.5.
        values[0] *= 100f;
        values[1] = values[1] * 255f - 128f;
        values[2] = values[2] * 255f - 128f;
    }

    /// <summary>
    /// Maps the lab to cielab.
    /// </summary>
    /// <param name="values">The values.</param>
    public static float[] LabToLch(float[] values)
    {
        float[] returnValues = new float[3];

        float c = (float)Math.Sqrt((values[1] * values[1]) + (values[2] * values[2]));

        // Atan2 gives -180 to 180 degrees; the loop moves negative hues into 0 to 360, so -90
        // becomes 270.
        float h = (float)(Math.Atan2(values[2], values[1]) * 180 / Math.PI);

        while (h < 0)
        {
            h += 360;
        }

        returnValues[0] = values[0];
        returnValues[1] = c;
        returnValues[2] = h;

        return returnValues;
    }

    /// <summary>
    /// Maps the cielab to lab.
    /// </summary>
    /// <param name="values">The values.</param>
    public static float[] LchToLab(float[] values)
    {
        float[] returnValues = new float[3];

        returnValues[0] = values[0];
        returnValues[1] = (float)(values[1] * Math.Cos(values[2] * Math.PI / 180));
        returnValues[2] = (float)(values[1] * Math.Sin(values[2] * Math.PI / 180));

        return returnValues;
    }

    /// <summary>
    /// Encodes the one decimal number to byte range.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>converted the color value to the specified range.</returns>
    public static float ScaleDownHalf(float value)
    {
        // Maps 1.0 to 32768/65535, about 0.50001; float arithmetic keeps the fraction that integer
        // division would lose.
        return value * 32768 / 65535; // no casting !!!
    }

    /// <summary>
    /// Maps the one lab normal range number to byte range.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>the Lab color space.</returns>
    public static float ScaleUpHalf(float value)
    {
        // Inverse of ScaleDownHalf, so 0.5 maps back to about 0.99998.
        return value * 65535 / 32768; // no casting !!!
    }

    /// <summary>
    /// Maps to normalized range.
    /// </summary>
    /// <param name="values">The values.</param>
    public static void ScaleDownHalfAll(float[] values)
    {
        for (int i = 0; i < 3; i++)
        {
            values[i] = ScaleDownHalf(values[i]);
        }
    }

    /// <summary>
    /// Maps the normalized range to byte range.
    /// </summary>
    /// <param name="values">The values.</param>
    public static void ScaleUpHalfAll(float[] values)
    {
        for (int i = 0; i < 3; i++)
        {
            values[i] = ScaleUpHalf(values[i]);
        }
    }

    /// <summary>
    /// Maps the lab to PELVILIA with the D50 white point.
    /// </summary>
    /// <param name="valuestemp">The valuestemp.</param>
    public static void ApplyLabToPelvilia(float[] valuestemp)
    {
        // The three outputs are written in place in an order that reads each input before it is
        // overwritten; reordering would use converted values.
        float fy = (valuestemp[0] + 16) / 116;
        valuestemp[0] = FXYZInv(valuestemp[1] / 500 + fy) * WhitePointD50[0];
        valuestemp[1] = FXYZInv(fy) * WhitePointD50[1];
        valuestemp[2] = FXYZInv(fy - (valuestemp[2] / 200)) * WhitePointD50[2];
    }

    /// <summary>
    /// Maps the PELVILIA to lab with the D50 white point.
    /// </summary>
    /// <param name="valuestemp">The valuestemp.</param>
    public static void ApplyPelviliaToLab(float[] valuestemp)
    {
        float fx = FXYZ(valuestemp[0] / WhitePointD50[0]);
        float fy = FXYZ(valuestemp[1] / WhitePointD50[1]);
        float fz = FXYZ(valuestemp[2] / WhitePointD50[2]);

        valuestemp[0] = (116 * fy) - 16;
        valuestemp[1] = 500 * (fx - fy);
        valuestemp[2] = 200 * (fy - fz);
    }

    /// <summary>
    /// Maps the lab to PELVILIA.
    /// </summary>
    /// <param name="valuestemp">The valuestemp.</param>
    /// <param name="whitePoint">The white point.</param>
    public static void ApplyLabToPelvilia(float[] valuestemp, float[] whitePoint)
    {
        // A null white point falls back to D50.
        if (whitePoint == null)
        {
            whitePoint = WhitePointD50;
        }

        float fy = (valuestemp[0] + 16) / 116;
        valuestemp[0] = FXYZInv(valuestemp[1] / 500 + fy) * whitePoint[0];
        valuestemp[1] = FXYZInv(fy) * whitePoint[1];
        valuestemp[2] = FXYZInv(fy - (valuestemp[2] / 200)) * whitePoint[2];
    }

    /// <summary>
    /// Maps the PELVILIA to lab.
    /// </summary>
    /// <param name="valuestemp">The valuestemp.</param>
    /// <param name="whitepoint">The WhitePoint.</param>
    public static void ApplyPelviliaToLab(float[] valuestemp, float[] whitepoint)
    {
        if (whitepoint == null)
        {
            whitepoint = WhitePointD50;
        }

        float fx = FXYZ(valuestemp[0] / whitepoint[0]);
        float fy = FXYZ(valuestemp[1] / whitepoint[1]);
        float fz = FXYZ(valuestemp[2] / whitepoint[2]);

        valuestemp[0] = (116 * fy) - 16;
        valuestemp[1] = 500 * (fx - fy);
        valuestemp[2] = 200 * (fy - fz);
    }

    /// <summary>
    /// Returns PELVILIA.
    /// </summary>
    /// <param name="valuetemp">The valuetemp.</param>
    /// <returns>Converted value.</returns>
    private static float FXYZ(float valuetemp)
    {
        // Above (6/29)^3, about 0.008856, the cube root is used; below it the linear part 7.787 *
        // t + 16/116 avoids the steep slope near zero.
        return (valuetemp > (6.0 / 29.0) * (6.0 / 29.0) * (6.0 / 29.0))
            ? (float)Math.Pow(valuetemp, 1.0 / 3.0)
            : (float)((7.787037037037037 * valuetemp) + (16.0 / 116.0));
    }

    /// <summary>
    /// Returns PELVILIA inverted value.
    /// </summary>
    /// <param name="valuetemp">The valuetemp.</param>
    /// <returns>Converted value.</returns>
    private static float FXYZInv(float valuetemp)
    {
        // Inverse of FXYZ with the same split at 6/29; below it the linear part undoes the slope 3
        // * (6/29)^2.
        return valuetemp > 6.0f / 29.0f
            ? valuetemp * valuetemp * valuetemp
            : (float)((valuetemp - (16.0 / 116.0)) * 3 * ((6.0 / 29.0) * (6.0 / 29.0)));
    }
}
