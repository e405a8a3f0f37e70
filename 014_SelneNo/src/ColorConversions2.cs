/*
 * Converts colours between models: component arrays selected by a filter name to packed ARGB, HSV
 * to and from RGB, grey luminance, RGB doubles and CMYK. Most methods work on fractions in 0..1
 * and scale them by 255 to get byte channels, with ArgbColor carrying the results. ColorToCmyk
 * reuses SplitRgb and CmykToColor wraps CmykToArgb; the other methods stand alone.
 */
using System;

using SelneNo;

internal static class ColorConversions2
{
    public static int ToArgbFromModel(float[] components, string filterName)
    {
        float[] colors = ToRgbComponents(components, filterName);
        // Each fraction is scaled by 255 and truncated, so 0.999 gives 254. The three-argument
        // Color.FromArgb sets alpha to 255.
        return System.Drawing.Color.FromArgb((int)(colors[0] * 255), (int)(colors[1] * 255), (int)(colors[2] * 255)).ToArgb();
    }

    private static float[] ToRgbComponents(float[] components, string filterName)
    {
        // The filter name decides how many entries are read: one in the first branch (a grey value
        // copied to r, g and b), three in the second and four in the third.
        if (filterName == StringTable.GetString(1522695909))
        {
            float r = (float)Math.Max(0.0, Math.Min(1.0, components[0]));
            return new[] { r, r, r };
        }
        else if (filterName == StringTable.GetString(1522694869))
        {
            float r = (float)Math.Max(0.0, Math.Min(1.0, components[0]));
            float g = (float)Math.Max(0.0, Math.Min(1.0, components[1]));
            float b = (float)Math.Max(0.0, Math.Min(1.0, components[2]));
            return new[] { r, g, b };
        }
        else if (filterName == StringTable.GetString(1522694853))
        {
            // The fourth component darkens all three channels. Values here are not clamped; for
            // example (0, 1, 1, 0) gives r = 1, g = 0, b = 0.
            float r = (1.0F - components[0]) * (1.0F - components[3]);
            float g = (1.0F - components[1]) * (1.0F - components[3]);
            float b = (1.0F - components[2]) * (1.0F - components[3]);
            return new[] { r, g, b };
        }
        else
        {
            return null;
        }
    }

    public static ArgbColor HsvToColor(float h, float s, float v)
    {
        int c = 0;
        int c1 = 0;
        int c0 = 0;
        // With zero saturation all three channels equal v, so v = 0.5 gives 128 for each.
        if (s == 0F)
        {
            c = c1 = c0 = (int)(v * 255F + 0.5F);
        }
        else
        {
            float p;
            float q;
            float t;
            // Only the fractional part of h is used, and it is mapped to one of six sectors. For
            // example, h = 0.5, s = 1, v = 1 gives f = 3, f_f = 0, p = 0, q = 1 and t = 0, and
            // case 3 then yields (0, 255, 255).
            float f = (h - (float)Math.Floor(h)) * 6.0F;
            float f_f = f - (float)Math.Floor(f);
            p = v * (1.0F - s);
            q = v * (1.0F - s * f_f);
            t = v * (1.0F - s * (1.0F - f_f));
            switch ((int)f)
            {
                case 0:
                    c = (int)(v * 255.0F + 0.5F);
                    c1 = (int)(t * 255.0F + 0.5F);
                    c0 = (int)(p * 255.0F + 0.5F);
                    break;

                case 1:
                    c = (int)(q * 255.0F + 0.5F);
                    c1 = (int)(v * 255.0F + 0.5F);
                    c0 = (int)(p * 255.0F + 0.5F);
                    break;

                case 2:
                    c = (int)(p * 255.0F + 0.5F);
                    c1 = (int)(v * 255.0F + 0.5F);
                    c0 = (int)(t * 255.0F + 0.5F);
                    break;

                case 3:
                    c = (int)(p * 255.0F + 0.5F);
                    c1 = (int)(q * 255.0F + 0.5F);
                    c0 = (int)(v * 255.0F + 0.5F);
                    break;

                case 4:
                    c = (int)(t * 255.0F + 0.5F);
                    c1 = (int)(p * 255.0F + 0.5F);
                    c0 = (int)(v * 255.0F + 0.5F);
                    break;

                case 5:
                    c = (int)(v * 255.0F + 0.5F);
                    c1 = (int)(p * 255.0F + 0.5F);
                    c0 = (int)(q * 255.0F + 0.5F);
                    break;
            }
        }

        return ArgbColor.FromRgb(c, c1, c0);
    }

    public static float[] ColorToHsv(int color)
    {
        int minc;
        int maxc;
        float h;
        // The byte casts keep only the low 24 bits, so alpha is ignored.
        var r = (byte)(color >> 16);
        var g = (byte)(color >> 8);
        var b = (byte)(color);
        maxc = r > g ? r : g;
        if (b > maxc)
        {
            maxc = b;
        }

        minc = r < g ? r : g;
        if (b < minc)
        {
            minc = b;
        }

        float s;
        float v = maxc / 255f;
        // Black (maxc 0) gets s = 0 so that there is no division by zero; hue is then also 0.
        if (maxc != 0)
        {
            s = (float)(maxc - minc) / maxc;
        }
        else
        {
            s = 0;
        }

        if (s == 0)
        {
            h = 0;
        }
        else
        {
            float cR = (float)(maxc - r) / (maxc - minc);
            float cG = (float)(maxc - g) / (maxc - minc);
            float cB = (float)(maxc - b) / (maxc - minc);

            // For example, (255, 128, 0) gives cG = 127/255 and cB = 1, so h = 0.502, which is
            // about 0.084 after dividing by 6. The red branch can go negative, hence the +1 below.
            if (r == maxc)
            {
                h = cB - cG;
            }
            else if (g == maxc)
            {
                h = 2 + cR - cB;
            }
            else
            {
                h = 4 + cG - cR;
            }

            h /= 6;
            if (h < 0)
            {
                h = h + 1;
            }
        }

        return new float[] { h, s, v };
    }

    public static ArgbColor GrayToColor(double luminance)
    {
        // (255 * luminance) rounded to the integer.
        var color = (int)Math.Round(luminance * 255);
        return ArgbColor.FromRgb(color, color, color);
    }

    public static double ColorToGray(ArgbColor color)
    {
        if (color == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522694836));
        }

        // The weights sum to 1, so white gives 1.0 and black gives 0.0.
        return ((0.3 * color.GetRed()) + (0.59 * color.GetGreen()) + (0.11 * color.GetBlue())) / 255;
    }

    public static ArgbColor ColorFromRgbDoubles(double r, double g, double b)
    {
        // The value is truncated but not clamped, so inputs outside 0..1 pass channel values
        // outside 0..255 to FromRgb.
        return ArgbColor.FromRgb((int)(255 * r), (int)(255 * g), (int)(255 * b));
    }

    public static void SplitRgb(ArgbColor color, out double r, out double g, out double b)
    {
        if (color == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522694841));
        }

        r = color.GetRed() / 255d;
        g = color.GetGreen() / 255d;
        b = color.GetBlue() / 255d;
    }

    public static ArgbColor CmykToColor(double c, double m, double y, double k)
    {
        return new ArgbColor(CmykToArgb(c, m, y, k));
    }

    public static int CmykToArgb(double c, double m, double y, double k)
    {
        // Each channel is clamped to 0..255 before shifting, so it cannot spill into a
        // neighbouring byte. For example, (0, 1, 1, 0) gives 0xFFFF0000.
        int r = ClampToByte(255 * (1 - c) * (1 - k));
        int g = ClampToByte(255 * (1 - m) * (1 - k));
        int b = ClampToByte(255 * (1 - y) * (1 - k));
        return unchecked((int)0xff000000) | (r << 16) | (g << 8) | (b);
    }

    public static void ColorToCmyk(ArgbColor color, out double c, out double m, out double y, out double k)
    {
        if (color == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522694818));
        }

        double r;
        double g;
        double b;

        SplitRgb(color, out r, out g, out b);

        c = 1 - r;
        m = 1 - g;
        y = 1 - b;

        // K takes the common part of C, M and Y, and at least one of them becomes 0; the rest are
        // scaled by 1/(1-K), for example (0.2, 0.5, 0.8) becomes C=0, M=0.375, Y=0.75 and K=0.2.
        k = Math.Min(Math.Min(c, m), y);
        // Pure black gives k = 1; the divisor then stays 1 and C, M and Y all become 0 with no
        // division by zero.
        double d = k < 1 ? 1 - k : 1;
        c = Math.Min(1, Math.Max(0, (c - k) / d));
        m = Math.Min(1, Math.Max(0, (m - k) / d));
        y = Math.Min(1, Math.Max(0, (y - k) / d));
    }

    private static byte ClampToByte(double value)
    {
        return (byte)Clamp(value, 0, 255);
    }

    private static double Clamp(double value, double min, double max)
    {
        if (value < min)
        {
            value = min;
        }
        else if (value > max)
        {
            value = max;
        }

        return value;
    }
}
