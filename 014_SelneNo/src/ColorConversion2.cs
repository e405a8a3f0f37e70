using System;
using SelneNo;

#pragma warning disable 

internal static class ColorConversion2
{
    /// <summary>
    /// Convert a packed color to rgba color.
    /// </summary>
    /// <param name="packed">The packed color.</param>
    /// <returns>RGBA color</returns>
    public static Color FromPackedArgb(int packed)
    {
        // The top byte is passed as Color.FromArgb's first argument, which is alpha, so this
        // reverses ToPackedArgb despite the variable names. For example, 0x80FF0000 gives alpha
        // 0x80 and red 0xFF.
        byte r = (byte)(packed >> 24);
        byte g = (byte)(packed >> 16);
        byte b = (byte)(packed >> 8);
        byte a = (byte)(packed);
        return Color.FromArgb(r, g, b, a);
    }
    /// <summary>
    /// Convert color to a packed rgba format (integer)
    /// </summary>
    /// <param name="color">The color.</param>
    /// <returns>Packed rgba color.</returns>

    public static int ToPackedArgb(Color color)
    {
	    // Alpha lands in bits 24 to 31, so any alpha of 128 or more makes the int negative. Opaque
	    // white packs to 0xFFFFFFFF, which is -1.
	    return color.A << 24 | color.R << 16 | color.G << 8 | color.B;
    }

    /// <summary>
    /// Convert a rgb565 to rgba color.
    /// </summary>
    /// <param name="color">Packed rgb565 color</param>
    /// <returns>RGBA color</returns>
    public static Color FromRgb565(ushort color)
    {
        // Each channel is widened by copying its top bits into the low bits, so 0 maps to 0 and
        // full scale maps to 255. Red 31 gives 248 | 7 = 255, and green 63 gives 252 | 3 = 255.
        int rgb565 = (color & ((byte)0x1f << 11)) >> 11;
        byte r = (byte)((rgb565 << 3) | (rgb565 >> 2));
        rgb565 = (color & ((byte)0x3f << 5)) >> 5;
        byte g = (byte)((rgb565 << 2) | (rgb565 >> 4));
        rgb565 = (color & ((byte)0x1f << 0));
        byte b = (byte)((rgb565 << 3) | (rgb565 >> 2));
        // The three-argument FromArgb makes the colour opaque, since RGB565 carries no alpha.
        return Color.FromArgb(r, g, b);
    }

    /// <summary>
    /// Convert an rgb color to rgb565.
    /// </summary>
    /// <param name="color">RGB color</param>
    /// <returns>RGB565</returns>
    public static ushort ToRgb565(Color color)
    {
        // Each scaled field is at most its mask, so the shifted fields never overlap and the
        // addition acts as a bitwise OR. The largest result is 0xFFFF, and alpha is dropped.
        int r = ScaleChannel(color.R, 0x1f) << 11;
        int g = ScaleChannel(color.G, 0x3f) << 5;
        int b = ScaleChannel(color.B, 0x1f);
        return (ushort)(r + g + b);
    }

    /// <summary>
    /// Compare colors
    /// </summary>
    /// <param name="a">Color a</param>
    /// <param name="b">Color b</param>
    public static int GetColorDistance(Color a, Color b)
    {
        // This is the squared distance over all four channels, with no square root, so it only
        // ranks colours. Its maximum, 4 * 255 * 255 = 260100, fits in an int.
        int ad = a.A - b.A;
        int rd = a.R - b.R;
        int gd = a.G - b.G;
        int bd = a.B - b.B;

        return ad * ad + rd * rd + gd * gd + bd * bd;
    }

    /// <summary>
    /// Approximates v * m / 255 rounded to nearest, without a division. For example, v = 128 and m
    /// = 31 give x = 4096 and 4112 &gt;&gt; 8 = 16, which is 15.56 rounded. v = 0 returns 0, and v
    /// = 255 returns m.
    /// </summary>
    private static int ScaleChannel(byte v, int m)
    {
        int x = v * m + 128;
        return ((x + (x >> 8)) >> 8);
    }
}
