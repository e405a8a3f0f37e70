/*
 * Converts colors between Color and packed 32-bit ARGB or 16-bit RGB565 values, and measures
 * squared channel distance; ToRgb565 scales 8-bit channels down through a private rounding helper.
 */
using SelneNo;

internal static class ColorConverter3
{
    public static Color FromArgbInt(int argb)
    {
        var alpha = (byte)(argb >> 0x18);
        var red = (byte)(argb >> 0x10);
        var green = (byte)(argb >> 8);
        var blue = (byte)argb;

        return Color.FromArgb(alpha, red, green, blue);
    }

    public static int ToArgbInt(Color color)
    {
        return (color.A << 0x18) | (color.R << 0x10) | (color.G << 8) | color.B;
    }

    public static Color FromRgb565(ushort value)
    {
        int num = (value & 0xf800) >> 11;
        // Copies the top bits into the low bits so the full range reaches 0–255, e.g. 5-bit 31
        // gives 248|7 = 255.
        var r = (byte)((num << 3) | (num >> 2));
        num = (value & 0x7e0) >> 5;
        var g = (byte)((num << 2) | (num >> 4));
        num = value & 0x1f;
        var b = (byte)((num << 3) | (num >> 2));
        return Color.FromArgb(r, g, b);
    }

    public static ushort ToRgb565(Color color)
    {
        int num0 = MultipleWithRoundAndScaleBack(color.R, 0x1f) << 11;
        int num1 = MultipleWithRoundAndScaleBack(color.G, 0x3f) << 5;
        int num2 = MultipleWithRoundAndScaleBack(color.B, 0x1f);

        return (ushort)(num0 + num1 + num2);
    }

    public static int ColorDistanceSquared(Color first, Color second)
    {
        int alpha = first.A - second.A;
        int num = first.R - second.R;
        int num2 = first.G - second.G;
        int num3 = first.B - second.B;
        return ((((alpha * alpha) + (num * num)) + (num2 * num2)) + (num3 * num3));
    }

    static int MultipleWithRoundAndScaleBack(byte value, int scale)
    {
        // Computes round(value*scale/255) without division; for 255 and 31, temp = 8033 and
        // (8033+31)>>8 = 31.
        int temp = (value * scale) + 0x80;
        return ((temp + (temp >> 8)) >> 8);
    }
}
