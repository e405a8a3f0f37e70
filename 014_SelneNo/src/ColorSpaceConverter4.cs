/*
 * Converts pixel colors between packed ARGB integers, separate red, green and blue byte planes,
 * and CIELAB values. SplitArgbChannels splits a buffer into planes, and MergeArgbChannels packs
 * planes back with full alpha. RgbToLab and LabToRgb convert one color at a time through linear
 * sRGB and XYZ scaled to the D65 white point. Only bounds.Width times bounds.Height entries are
 * touched, starting at index zero, and the bounds position is never used.
 */
using System;
using System.Collections.Generic;
using SelneNo;

internal static class ColorSpaceConverter4
{
    /// <summary>
    /// Alpha is dropped, and each byte cast keeps only the low 8 bits after the shift. For example,
    /// 0xFF112233 gives r 0x11, g 0x22 and b 0x33.
    /// </summary>
    public static void SplitArgbChannels(IList<int> argb, Rectangle bounds, out byte[] r, out byte[] g, out byte[] b)
    {
        var columnsCount = bounds.Width * bounds.Height;
        r = new byte[columnsCount];
        g = new byte[columnsCount];
        b = new byte[columnsCount];

        for (var i = 0; i < columnsCount; i++)
        {
            var pixel = argb[i];
            r[i] = (byte)(pixel >> 16);
            g[i] = (byte)(pixel >> 8);
            b[i] = (byte)(pixel);
        }
    }

    /// <summary>
    /// White (255,255,255) becomes linear 1, and XYZ divided by the white point is about 1, so L is
    /// 100 and a and the last output are about 0. Black gives 16/116 from the linear branch, so L
    /// is 0.
    /// </summary>
    public static void RgbToLab(byte r, byte g, byte b, out float l, out float a, out float color)
    {
        var red = r / 255.0f;
        var green = g / 255.0f;
        var blue = b / 255.0f;
        // Removes the sRGB gamma. Values up to 0.04045 use the linear segment, and larger ones use
        // the 2.4 power curve.
        red = red > 0.04045f ? (float)Math.Pow((red + .055f) / 1.055f, 2.4f) : red / 12.92f;
        green = green > 0.04045f ? (float)Math.Pow((green + .055f) / 1.055f, 2.4f) : green / 12.92f;
        blue = blue > 0.04045f ? (float)Math.Pow((blue + .055f) / 1.055f, 2.4f) : blue / 12.92f;
        var redPelvilia = red * 0.4124f + green * 0.3576f + blue * 0.1805f;
        var greenPelvilia = red * 0.2126f + green * 0.7152f + blue * 0.0722f;
        var bluePelvilia = red * 0.0193f + green * 0.1192f + blue * 0.9505f;
        redPelvilia /= 0.95047f;
        greenPelvilia /= 1.0f;
        bluePelvilia /= 1.08883f;
        // 0.13793103 is 16/116. The linear branch below 0.008856 keeps small values finite and
        // continuous with the cube root.
        var x = redPelvilia > 0.008856f ? (float)Math.Pow(redPelvilia, 1f / 3) : 7.787f * redPelvilia + 0.13793103f;
        var y = greenPelvilia > 0.008856f ? (float)Math.Pow(greenPelvilia, 1f / 3) : 7.787f * greenPelvilia + 0.13793103f;
        var z = bluePelvilia > 0.008856f ? (float)Math.Pow(bluePelvilia, 1f / 3) : 7.787f * bluePelvilia + 0.13793103f;
        l = 116f * y - 16f;
        a = 500f * (x - y);
        color = 200f * (y - z);
    }

    /// <summary>
    /// Inverts RgbToLab. Out-of-gamut results are clamped to 0 to 255, and the byte cast then drops
    /// the fraction, so 254.9 becomes 254.
    /// </summary>
    public static void LabToRgb(float l, float a, float b, out byte r, out byte g, out byte color)
    {
        var endY = (l + 16f) / 116.0f;
        float x, y, z;
        var endX = endY + a / 500f;
        var endZ = endY - b / 200f;
        var endX3 = endX * endX * endX;
        var endY3 = endY * endY * endY;
        var endZ3 = endZ * endZ * endZ;
        x = endX3 > 0.008856f ? endX3 : (endX - 0.13793103f) / 7.787f;
        y = endY3 > 0.008856f ? endY3 : (endY - 0.13793103f) / 7.787f;
        z = endZ3 > 0.008856f ? endZ3 : (endZ - 0.13793103f) / 7.787f;
        x = x * 0.95047f;
        y *= 1.0f;
        z *= 1.08883f;
        var red = x * 3.2406f + y * -1.5372f + z * -0.4986f;
        var green = x * -0.9689f + y * 1.8758f + z * 0.0415f;
        var blue = x * 0.0557f + y * -0.204f + z * 1.057f;
        red = red > 0.0031308f ? 1.055f * (float)Math.Pow(red, 1f / 2.4f) - 0.055f : 12.92f * red;
        green = green > 0.0031308f ? 1.055f * (float)Math.Pow(green, 1f / 2.4f) - 0.055f : 12.92f * green;
        blue = blue > 0.0031308f ? 1.055f * (float)Math.Pow(blue, 1f / 2.4f) - 0.055f : 12.92f * blue;
        r = (byte)GeometryHelper3.Clamp(red * 255f, 0f, 255f);
        g = (byte)GeometryHelper3.Clamp(green * 255f, 0f, 255f);
        color = (byte)GeometryHelper3.Clamp(blue * 255f, 0f, 255f);
    }

    /// <summary>
    /// argb and all three planes must hold at least width times height items. Alpha is forced to
    /// 0xFF.
    /// </summary>
    public static void MergeArgbChannels(byte[] red, byte[] green , byte[] blue, IList<int> argb, Rectangle bounds)
    {
        var len = bounds.Width * bounds.Height;
        for (var i = 0; i < len; i++)
        {
            argb[i] = unchecked((int)0xff000000) | (red[i] << 16) | (green[i] << 8) | blue[i];
        }
    }
}
