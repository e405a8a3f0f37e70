/*
 * Holds a color as hue, saturation and lightness, each on a 0–255 scale, plus an alpha, and
 * converts to and from ArgbColor3. Lightness is the largest of the three channels, so the model
 * behaves like HSV. Each Shift helper converts a color in, adjusts one component, clamps it to
 * 0–255 and converts back out through ToRgb.
 */
using System;
using System.Diagnostics;

internal struct HslColor2
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private float hue;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private float saturation;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private float lightness;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int alpha;

    public float GetHue()
    {
        return hue;
    }

    public float GetSaturation()
    {
        return saturation;
    }

    public float GetLightness()
    {
        return lightness;
    }

    public int GetAlpha()
    {
        return alpha;
    }

    public HslColor2(float h, float s, float l)
    {
        alpha = 255;
        // The three-argument form sets full alpha 255. Both value constructors clamp each
        // component to 0–255.
        hue = FloatComparer.Clamp(h, 0f, 255f);
        saturation = FloatComparer.Clamp(s, 0f, 255f);
        lightness = FloatComparer.Clamp(l, 0f, 255f);
    }

    public HslColor2(int alpha, float h, float s, float l)
    {
        this.alpha = alpha;
        hue = FloatComparer.Clamp(h, 0f, 255f);
        saturation = FloatComparer.Clamp(s, 0f, 255f);
        lightness = FloatComparer.Clamp(l, 0f, 255f);
    }

    public HslColor2(ArgbColor3 color)
    {
        alpha = color.Alpha();
        hue = 0f;
        saturation = 0f;
        lightness = 0f;
        float num = color.Red2();
        float num2 = color.Green2();
        float num3 = color.Blue2();
        float num4 = Math.Max(num, Math.Max(num2, num3));
        // A color whose largest channel is 0 or less keeps all three components at zero, which
        // avoids dividing by that maximum below.
        if (!(num4 <= 0f))
        {
            float num5 = Math.Min(num, Math.Min(num2, num3));
            float num6 = num4 - num5;
            if (num4 > num5)
            {
                // The channel with the maximum picks the hue sector, in degrees. Example: RGB
                // (0,200,100) has green as its maximum and delta 200, so hue = (100−0)/200·60+120
                // = 150°.
                if (num2 == num4)
                {
                    hue = (num3 - num) / num6 * 60f + 120f;
                }
                else if (num3 == num4)
                {
                    hue = (num - num2) / num6 * 60f + 240f;
                }
                else if (num3 > num2)
                {
                    hue = (num2 - num3) / num6 * 60f + 360f;
                }
                else
                {
                    hue = (num2 - num3) / num6 * 60f;
                }
                if (hue < 0f)
                {
                    hue += 360f;
                }
            }
            else
            {
                hue = 0f;
            }
            // Degrees are rescaled to 0–255, so 150° becomes 106.25. Saturation is then
            // 200/200·255 = 255, and lightness is 200.
            hue *= 255f / 360f;
            saturation = num6 / num4 * 255f;
            lightness = num4;
        }
    }

    /// <summary>
    /// The value is stored as given, without the clamping that the constructors and ShiftLightness
    /// apply.
    /// </summary>
    public void SetLightness(float value)
    {
        lightness = value;
    }

    public ArgbColor3 ToRgb()
    {
        // With zero saturation, all three channels equal lightness, which gives a gray.
        double num = lightness;
        double num2 = lightness;
        double num3 = lightness;
        if (saturation != 0f)
        {
            double num4 = lightness;
            // num4 is the maximum channel, num5 the chroma and num6 the minimum. Each 60° sector
            // ramps one channel between minimum and maximum. Example: hue 106.25 gives 150°,
            // chroma 200 and minimum 0, so the 120–180 branch gives blue = 30·200/60 = 100, which
            // restores (0,200,100).
            double num5 = lightness * saturation / 255f;
            double num6 = lightness - num5;
            double num7 = hue * 360f / 255f;
            if (num7 < 60.0)
            {
                num = num4;
                num2 = num7 * num5 / 60.0 + num6;
                num3 = num6;
            }
            else if (num7 < 120.0)
            {
                num = -(num7 - 120.0) * num5 / 60.0 + num6;
                num2 = num4;
                num3 = num6;
            }
            else if (num7 < 180.0)
            {
                num = num6;
                num2 = num4;
                num3 = (num7 - 120.0) * num5 / 60.0 + num6;
            }
            else if (num7 < 240.0)
            {
                num = num6;
                num2 = -(num7 - 240.0) * num5 / 60.0 + num6;
                num3 = num4;
            }
            else if (num7 < 300.0)
            {
                num = (num7 - 240.0) * num5 / 60.0 + num6;
                num2 = num6;
                num3 = num4;
            }
            else if (num7 <= 360.0)
            {
                num = num4;
                num2 = num6;
                num3 = -(num7 - 360.0) * num5 / 60.0 + num6;
            }
            else
            {
                num = 0.0;
                num2 = 0.0;
                num3 = 0.0;
            }
        }
        // Each channel is clamped to 0–255 and rounded, and alpha passes through unchanged.
        return new ArgbColor3(alpha, FloatComparer.Round(FloatComparer.Clamp(num, 0.0, 255.0)), FloatComparer.Round(FloatComparer.Clamp(num2, 0.0, 255.0)), FloatComparer.Round(FloatComparer.Clamp(num3, 0.0, 255.0)));
    }

    public static ArgbColor3 ShiftHue(ArgbColor3 color, float delta)
    {
        HslColor2 item = new HslColor2(color);
        // The delta is on the 0–255 hue scale, not in degrees. The result is clamped rather than
        // wrapped, so hues do not cycle past the ends.
        item.hue += delta;
        item.hue = FloatComparer.Clamp(item.hue, 0f, 255f);
        return item.ToRgb();
    }

    public static ArgbColor3 ShiftSaturation(ArgbColor3 color, float delta)
    {
        HslColor2 val = new HslColor2(color);
        val.saturation += delta;
        val.saturation = FloatComparer.Clamp(val.saturation, 0f, 255f);
        return val.ToRgb();
    }

    public static ArgbColor3 ShiftLightness(ArgbColor3 color, float delta)
    {
        HslColor2 item = new HslColor2(color);
        item.lightness += delta;
        item.lightness = FloatComparer.Clamp(item.lightness, 0f, 255f);
        return item.ToRgb();
    }
}
