/*
 * Mixes two colours using only their red, green and blue channels; input alpha is never read.
 * Blend picks the rule from the dark-mode flag: either an even average plus an all-zero second
 * colour, or two weighted thirds.
 */
using ZenviNor;

internal static class ColorBlender2
{
    public static void Blend(bool darkModeEnabled, Color color1, Color color2, out Color mixedXorColor, out Color mixedOrColor)
    {
        if (darkModeEnabled)
        {
            MixHalf(color1, color2, out mixedXorColor);
            mixedOrColor = Color.FromArgb(0x00, 0x00, 0x00, 0x00);
        }
        else
        {
            MixThirds(color1, color2, out mixedXorColor, out mixedOrColor);
        }
    }

    private static void MixThirds(Color color1, Color color2, out Color mixedXorColor, out Color mixedOrColor)
    {
        // Integer division truncates: with red 255 and 0, the first result gets 510/3 = 170 and
        // the second gets 255/3 = 85.
        mixedXorColor = Color.FromArgb((byte)((color1.R * 2 + color2.R) / 3), (byte)((color1.G * 2 + color2.G) / 3), (byte)((color1.B * 2 + color2.B) / 3));
        mixedOrColor = Color.FromArgb((byte)((color1.R + color2.R * 2) / 3), (byte)((color1.G + color2.G * 2) / 3), (byte)((color1.B + color2.B * 2) / 3));
    }

    private static void MixHalf(Color color1, Color color2, out Color mixedAndColor)
    {
        // With red 255 and 0 this gives 255/2 = 127, the half rounded down.
        mixedAndColor = Color.FromArgb((byte)((color1.R + color2.R) / 2), (byte)((color1.G + color2.G) / 2), (byte)((color1.B + color2.B) / 2));
    }
}
