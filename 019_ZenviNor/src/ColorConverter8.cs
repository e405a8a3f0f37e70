/// <summary>
/// Converts colours between packed 32-bit ARGB integers, 16-bit RGB565 values and ZenviNor.Color,
/// and measures how far apart two colours are across all four channels. RGB565 encoding scales each
/// 8-bit channel down with rounding through ScaleChannel. Decoding widens the 5- and 6-bit fields
/// back to 8 bits by repeating their top bits.
/// </summary>
internal static class ColorConverter8
{
    public static ZenviNor.Color ArgbToColor(int bgra)
    {
        byte a = (byte)(bgra >> 24);
        byte r = (byte)(bgra >> 16);
        byte g = (byte)(bgra >> 8);
        byte b = (byte)bgra;
        return ZenviNor.Color.FromArgb(a, r, g, b);
    }

    public static int ColorToArgb(ZenviNor.Color color)
    {
        return color.A << 24 | color.R << 16 | color.G << 8 | color.B;
    }

    public static ZenviNor.Color Rgb565ToColor(ushort argb)
    {
        int num = (argb & 0xF800) >> 11;
        // Repeating the top bits maps 31 to 255 and 0 to 0; e.g. red field 16 gives 128 | 4 = 132.
        byte r = (byte)(num << 3 | num >> 2);
        num = (argb & 0x7E0) >> 5;
        byte g = (byte)(num << 2 | num >> 4);
        num = argb & 0x1F;
        byte b = (byte)(num << 3 | num >> 2);
        return ZenviNor.Color.FromArgb(r, g, b);
    }

    public static ushort ColorToRgb565(ZenviNor.Color color)
    {
        int num3 = ScaleChannel(color.R, 31) << 11;
        int num = ScaleChannel(color.G, 63) << 5;
        int num2 = ScaleChannel(color.B, 31);
        return (ushort)(num3 + num + num2);
    }

    public static int ColorDistanceSquared(ZenviNor.Color c1, ZenviNor.Color c2)
    {
        int num4 = c1.A - c2.A;
        int num = c1.R - c2.R;
        int num2 = c1.G - c2.G;
        int num3 = c1.B - c2.B;
        // The alpha difference counts like any colour difference; the maximum is 4 * 255 * 255 =
        // 260100.
        return num4 * num4 + num * num + num2 * num2 + num3 * num3;
    }

    private static int ScaleChannel(byte value, int multiplier)
    {
        int num4 = value * multiplier + 128;
        // Adding num4 >> 8 before the last shift turns a divide by 256 into a rounded divide by
        // 255; e.g. 255 with multiplier 31: 8033 + 31 = 8064, and 8064 >> 8 = 31.
        return num4 + (num4 >> 8) >> 8;
    }
}
