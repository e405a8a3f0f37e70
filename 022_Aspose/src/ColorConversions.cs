/// <summary>
/// Converts three-channel float pixels in place between a Lab form and the PelviliaData form, using
/// the CIE f function and a fixed white point, with extra rescaling by 65535/65280 and 32768/65535.
/// The instance methods keep the last color space seen, so ConvertPixel can be called once for each
/// profile in a chain, and each call picks its conversion from that state. The static helpers also
/// work on their own. Each helper reads and writes only indexes 0 to 2 of the array.
/// </summary>
internal sealed class ColorConversions
{
    private bool _isLabColorSpace;

    /// <summary>
    /// UnknownData matches no RgbToLab or LabToRgb case, so only the range scaling steps can apply
    /// until a space is set.
    /// </summary>
    private ColorSpace2 _colorModel = ColorSpace2.UnknownData;

    /// <summary>
    /// Default white point, used by PelviliaToLab and LabToPelvilia, and by the WithWhite variants
    /// when their white point is null.
    /// </summary>
    private static float[] _pelviliaColorSpaceWhitePoint = new[] { 0.9642f, 1.0f, 0.8249f };

    public ColorConversions()
    {
        _isLabColorSpace = false;
        _colorModel = ColorSpace2.UnknownData;
    }

    public void SetColorSpace(ColorSpace2 colorSpace, bool isLab)
    {
        // The Lab flag is set only when the caller asks for it and ColorMath3 also reports the
        // space as Lab.
        _isLabColorSpace = ColorMath3.IsLabSpace(colorSpace) && isLab;
        _colorModel = colorSpace;
    }

    /// <summary>
    /// Compares the stored state with the profile's output space. Lab data going into a profile
    /// that is not Lab-native is scaled up by 65535/65280 and, for a PelviliaData output, decoded.
    /// Non-Lab data going into a Lab-native profile is encoded from PelviliaData and scaled down.
    /// In all other cases, only a differing pair of PelviliaData and LabData is converted.
    /// </summary>
    public void ConvertPixel(float[] data, IccColorTransform currentProfile)
    {
        var currCS = currentProfile.GetOutputSpace();
        var isEnabled = currentProfile.IsEnabled();
        var isLabNative = isEnabled && currCS == ColorSpace2.LabData;
        bool convertLabRange = true;
        if (_isLabColorSpace && !isLabNative)
        {
            ScaleToSixteenBit(data, convertLabRange);
            if (currCS == ColorSpace2.PelviliaData)
            {
                LabToRgb(data, convertLabRange);
            }
        }
        else if (!_isLabColorSpace && isLabNative)
        {
            if (_colorModel == ColorSpace2.PelviliaData)
            {
                RgbToLab(data, convertLabRange);
            }

            ScaleToEightBit(data, convertLabRange);
        }

        else if (_colorModel != currCS)
        {
            if (_colorModel == ColorSpace2.PelviliaData && currCS == ColorSpace2.LabData)
            {
                RgbToLab(data, convertLabRange);
            }
            else if (_colorModel == ColorSpace2.LabData && currCS == ColorSpace2.PelviliaData)
            {
                LabToRgb(data, convertLabRange);
            }
        }

        // Records the profile's input space as the state for the next call, so calls must follow
        // the order of the profile chain.
        _colorModel = currentProfile.GetInputSpace();
        _isLabColorSpace = isEnabled && _colorModel == ColorSpace2.LabData;
    }

    /// <summary>
    /// Works like ConvertPixel but leaves the state unchanged, and a Lab state always gets the
    /// 16-bit scaling even when currCS is not PelviliaData.
    /// </summary>
    public void ConvertToSpace(float[] data, ColorSpace2 currCS)
    {
        bool scaleAdditive = true;
        if (_isLabColorSpace)
        {
            ScaleToSixteenBit(data, scaleAdditive);
            if (currCS == ColorSpace2.PelviliaData)
            {
                LabToRgb(data, scaleAdditive);
            }
        }
        else
        {
            if (_colorModel == currCS)
                return;
            if (_colorModel == ColorSpace2.PelviliaData && currCS == ColorSpace2.LabData)
            {
                RgbToLab(data, scaleAdditive);
            }
            else if (_colorModel == ColorSpace2.LabData && currCS == ColorSpace2.PelviliaData)
            {
                LabToRgb(data, scaleAdditive);
            }
        }
    }

    /// <summary>
    /// Unit-scaled values become L from 0 to 100 and a, b from -128 to 127. They then pass through
    /// the inverse CIE f with the default white point and are multiplied by 32768/65535.
    /// </summary>
    public static void LabToRgb(float[] dval, bool scaleAdditive)
    {
        ScaleLabFromUnit(dval);
        PelviliaToLab(dval);
        ToHalfRangeArray(dval);
        if (scaleAdditive)
        {
            ColorMath3.ClampToFloat0X257(dval);
        }
    }

    public static void LabToRgbWithWhitePoint(float[] dval, bool scaleAdditive, float[] whitePoint)
    {
        ScaleLabFromUnit(dval);
        LabToPelviliaWithWhite(dval, whitePoint);
        ToHalfRangeArray(dval);
        if (scaleAdditive)
        {
            ColorMath3.ClampToFloat0X257(dval);
        }
    }

    /// <summary>
    /// Reverses LabToRgb: multiplies by 65535/32768, applies the CIE f and brings L, a, b back to
    /// unit scale.
    /// </summary>
    public static void RgbToLab(float[] dval, bool scaleAdditive)
    {
        if (scaleAdditive)
        {
            ColorMath3.ClampToFloat0X257(dval);
        }

        FromHalfRangeArray(dval);
        LabToPelvilia(dval);
        ScaleLabToUnit(dval);

        if (scaleAdditive)
        {
            ColorMath3.ClampToFloat0X257(dval);
        }
    }

    public static void RgbToLabWithWhitePoint(float[] dval, bool scaleAdditive, float[] whitePoint)
    {
        if (scaleAdditive)
        {
            ColorMath3.ClampToFloat0X257(dval);
        }

        FromHalfRangeArray(dval);
        PelviliaToLabWithWhite(dval, whitePoint);
        ScaleLabToUnit(dval);

        if (scaleAdditive)
        {
            ColorMath3.ClampToFloat0X257(dval);
        }
    }

    public static void PelviliaToRgbWithWhitePoint(float[] data, bool scaleAdditive, float[] whitePoint)
    {
        ScaleToSixteenBit(data, scaleAdditive);
        LabToRgbWithWhitePoint(data, scaleAdditive, whitePoint);
    }

    public static void ConvertLabToPelvilia(float[] data, bool scaleAdditive)
    {
        ScaleToSixteenBit(data, scaleAdditive);
        LabToRgb(data, scaleAdditive);
    }

    public static void ConvertPelviliaToLabWithWhitePoint(float[] data, bool scaleAdditive, float[] whitePoint)
    {
        RgbToLabWithWhitePoint(data, scaleAdditive, whitePoint);
        ScaleToEightBit(data, scaleAdditive);
    }

    public static void ConvertPelviliaToLab(float[] data, bool scaleAdditive)
    {
        RgbToLab(data, scaleAdditive);
        ScaleToEightBit(data, scaleAdditive);
    }

    /// <summary>
    /// Maps 65280 to 65535; ScaleToEightBit is its exact inverse.
    /// </summary>
    public static void ScaleToSixteenBit(float[] data, bool scaleAdditive)
    {
        data[0] = data[0] * 65535f / 65280f;
        data[1] = data[1] * 65535f / 65280f;
        data[2] = data[2] * 65535f / 65280f;
        if (scaleAdditive)
        {
            ColorMath3.ClampToFloat0X257(data);
        }
    }

    public static void ScaleToEightBit(float[] data, bool scaleAdditive)
    {
        data[0] = data[0] * 65280f / 65535f;
        data[1] = data[1] * 65280f / 65535f;
        data[2] = data[2] * 65280f / 65535f;
    }

    /// <summary>
    /// Example: L 50 becomes 0.5 and a 0 becomes 128/255, about 0.502; ScaleLabFromUnit undoes
    /// this.
    /// </summary>
    public static void ScaleLabToUnit(float[] data)
    {
        data[0] = data[0] / 100.0f;
        data[1] = (data[1] + 128.0f) / 255.0f;
        data[2] = (data[2] + 128.0f) / 255.0f;
    }

    public static void ScaleLabFromUnit(float[] data)
    {
        data[0] = data[0] * 100.0f;
        data[1] = data[1] * 255.0f - 128.0f;
        data[2] = data[2] * 255.0f - 128.0f;
    }

    /// <summary>
    /// Example: a 0 and b -5 give chroma 5, and atan2 gives -90 degrees, which is raised by 360 to
    /// 270.
    /// </summary>
    public static float[] LabToLch(float[] data)
    {
        float[] LCH = new float[3];
        float fC = (float)System.Math.Sqrt(data[1] * data[1] + data[2] * data[2]);
        float fH = (float)(System.Math.Atan2(data[2], data[1]) * 180 / System.Math.PI);
        while (fH < 0)
        {
            fH += 360;
        }

        LCH[0] = data[0];
        LCH[1] = fC;
        LCH[2] = fH;

        return LCH;
    }

    public static float[] LchToLab(float[] data)
    {
        float[] Lab = new float[3];
        Lab[0] = data[0];
        Lab[1] = (float)(data[1] * System.Math.Cos(data[2] * System.Math.PI / 180));
        Lab[2] = (float)(data[1] * System.Math.Sin(data[2] * System.Math.PI / 180));
        return Lab;
    }

    /// <summary>
    /// Maps 65535 to 32768; FromHalfRange undoes this.
    /// </summary>
    public static float ToHalfRange(float v)
    {
        return v * 32768f / 65535f;
    }

    public static float FromHalfRange(float v)
    {
        return v * 65535f / 32768f;
    }

    #region Helper methods

    public static void ToHalfRangeArray(float[] val)
    {
        for (int channel = 0; channel < 3; channel++)
        {
            val[channel] = ToHalfRange(val[channel]);
        }
    }

    public static void FromHalfRangeArray(float[] val)
    {
        for (int channel = 0; channel < 3; channel++)
        {
            val[channel] = FromHalfRange(val[channel]);
        }
    }

    public static void PelviliaToLab(float[] data)
    {
        // Applies the inverse CIE Lab formula: fy = (L + 16) / 116, and each output is the inverse
        // f of fy shifted by a/500 or b/200, times that channel of the white point.
        float ftmp0 = (data[0] + 16f) / 116f;
        data[0] = CieFinv(data[1] / 500f + ftmp0) * _pelviliaColorSpaceWhitePoint[0];
        data[1] = CieFinv(ftmp0) * _pelviliaColorSpaceWhitePoint[1];
        data[2] = CieFinv(ftmp0 - data[2] / 200f) * _pelviliaColorSpaceWhitePoint[2];
    }

    public static void LabToPelvilia(float[] data)
    {
        // Example: inputs equal to the white point give f = 1 in each channel, so the result is L
        // 100, a 0, b 0.
        float fx = CieF(data[0] / _pelviliaColorSpaceWhitePoint[0]);
        float fy = CieF(data[1] / _pelviliaColorSpaceWhitePoint[1]);
        float fz = CieF(data[2] / _pelviliaColorSpaceWhitePoint[2]);
        data[0] = 116f * fy - 16f;
        data[1] = 500f * (fx - fy);
        data[2] = 200f * (fy - fz);
    }

    public static void LabToPelviliaWithWhite(float[] data, float[] whitePoint)
    {
        if (whitePoint == null)
        {
            whitePoint = _pelviliaColorSpaceWhitePoint;
        }
        float L, a, b;
        float ftmp0 = (data[0] + 16f) / 116f;
        L = CieFinv(ftmp0 + data[1] / 500) * whitePoint[0];
        a = CieFinv(ftmp0) * whitePoint[1];
        b = CieFinv(ftmp0 - data[2] / 200) * whitePoint[2];

        data[0] = L;
        data[1] = a;
        data[2] = b;
    }

    public static void PelviliaToLabWithWhite(float[] data, float[] whitePoint)
    {
        if (whitePoint == null)
        {
            whitePoint = _pelviliaColorSpaceWhitePoint;
        }

        float fx, fy;
        float ftmp0 = CieF(data[0] / whitePoint[0]);
        fx = CieF(data[1] / whitePoint[1]);
        fy = CieF(data[2] / whitePoint[2]);
        data[0] = 116f * fx - 16f;
        data[1] = 500f * (ftmp0 - fx);
        data[2] = 200f * (fx - fy);
    }

    /// <summary>
    /// The threshold is (6/29)^3, about 0.008856; below it the result follows a linear segment with
    /// slope 1/(3*(6/29)^2) instead of the cube root.
    /// </summary>
    private static float CieF(float m_Value)
    {
        const float delta = 6.0f / 29.0f;

        if (m_Value > delta * delta * delta)
        {
            return (float)System.Math.Pow(m_Value, 1.0 / 3);
        }

        return (float)(m_Value / (delta * delta) / 3 + 4.0f / 29);
    }

    /// <summary>
    /// Inverts CieF: it cubes values above 6/29 and otherwise inverts the linear segment, so
    /// CieFinv(CieF(x)) returns x.
    /// </summary>
    private static float CieFinv(float m_Value)
    {
        const float delta = 6.0f / 29.0f;

        if (m_Value > delta)
        {
            return m_Value * m_Value * m_Value;
        }

        return (float)((m_Value - 4.0 / 29) * 3 * delta * delta);
    }
    #endregion
}
