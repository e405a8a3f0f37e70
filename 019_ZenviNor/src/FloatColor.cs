/// <summary>
/// Holds an ARGB color as four floats and does per-channel arithmetic on them, with conversions to
/// and from the byte-based Color3. From a Color3 it builds one of two forms: channels scaled to
/// about 0..1, or a premultiplied form where alpha stays in 0..255 and each color channel is scaled
/// by alpha/255. ToByteColor converts back to a Color3. In normalized mode it multiplies each
/// channel by alpha; otherwise it caps each channel at alpha. Every channel is then clamped to a
/// byte.
/// </summary>
internal struct FloatColor
{
    private float alpha;

    private float red;

    private float green;

    private float blue;

    public FloatColor(float a, float r, float g, float b)
    {
        alpha = a;
        red = r;
        green = g;
        blue = b;
    }

    public FloatColor(float v)
    {
        alpha = v;
        red = v;
        green = v;
        blue = v;
    }

    /// <summary>
    /// Both branches copy only target's alpha, into all four channels. The invert flag decides
    /// whether that alpha is kept as it is or multiplied by 255.
    /// </summary>
    public FloatColor(FloatColor target, bool invert)
    {
        if (invert)
        {
            alpha = target.alpha;
            red = target.alpha;
            green = target.alpha;
            blue = target.alpha;
        }
        else
        {
            alpha = target.alpha * 255f;
            red = target.alpha * 255f;
            green = target.alpha * 255f;
            blue = target.alpha * 255f;
        }
    }

    public FloatColor(Color3 color, bool isNormalized)
    {
        if (isNormalized)
        {
            // Multiplying by 0.003921569 maps a 0..255 byte to about 0..1; for example, 255 gives
            // 1.0 and 128 gives about 0.502.
            alpha = (float)color.GetAlpha() * 0.003921569f;
            red = (float)color.GetRed() * 0.003921569f;
            green = (float)color.GetGreen() * 0.003921569f;
            blue = (float)color.GetBlue() * 0.003921569f;
        }
        else
        {
            alpha = color.GetAlpha();
            // Premultiplies by alpha: alpha 128 with red 200 gives red 200*128/255 ≈ 100.4, while
            // alpha itself stays 128.
            red = (float)color.GetRed() * alpha / 255f;
            green = (float)color.GetGreen() * alpha / 255f;
            blue = (float)color.GetBlue() * alpha / 255f;
        }
    }

    public static FloatColor operator *(FloatColor v1, FloatColor v2)
    {
        return new FloatColor(v1.alpha * v2.alpha, v1.red * v2.red, v1.green * v2.green, v1.blue * v2.blue);
    }

    public static FloatColor operator *(FloatColor v1, float f)
    {
        return new FloatColor(v1.alpha * f, v1.red * f, v1.green * f, v1.blue * f);
    }

    public static FloatColor operator /(FloatColor v1, float f)
    {
        return new FloatColor(v1.alpha / f, v1.red / f, v1.green / f, v1.blue / f);
    }

    public static FloatColor operator +(FloatColor v1, FloatColor v2)
    {
        return new FloatColor(v1.alpha + v2.alpha, v1.red + v2.red, v1.green + v2.green, v1.blue + v2.blue);
    }

    public static FloatColor operator -(FloatColor v1, FloatColor v2)
    {
        return new FloatColor(v1.alpha - v2.alpha, v1.red - v2.red, v1.green - v2.green, v1.blue - v2.blue);
    }

    public bool IsEmpty()
    {
        // The color counts as empty only when all four channels are exactly zero.
        if (alpha == 0f && red == 0f && green == 0f)
        {
            return blue == 0f;
        }

        return false;
    }

    public int ToArgbInt(bool normalized)
    {
        // A single flag controls both the scaling by 255 and the rounding in ClampToByte.
        return ToByteColor(normalized, normalized).ToArgb();
    }

    public Color3 ToByteColor(bool normalized, bool saturate)
    {
        return new Color3(ClampToByte(alpha, normalized, saturate), ClampToByte(normalized ? (red * alpha) : global::System.Math.Min(red, alpha), normalized, saturate), ClampToByte(normalized ? (green * alpha) : global::System.Math.Min(green, alpha), normalized, saturate), ClampToByte(normalized ? (blue * alpha) : global::System.Math.Min(blue, alpha), normalized, saturate));
    }

    private static byte ClampToByte(float value, bool normalized, bool saturate)
    {
        // In normalized mode the value is first scaled by 255. The result is then clamped to
        // 0..255 and either rounded (when saturate is set) or truncated by the cast; for example,
        // 0.5 becomes 127.5, which gives 128 when rounded and 127 when truncated.
        float num = global::System.Math.Min(normalized ? (value * 255f) : value, 255f);
        float num2 = global::System.Math.Max(num, 0f);
        return (byte)(saturate ? global::System.Math.Round((double)num2) : num2);
    }
}
