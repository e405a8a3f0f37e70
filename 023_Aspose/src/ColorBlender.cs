/// <summary>
/// Blends two endpoint colors into intermediate colors.
/// </summary>
internal static class ColorBlender
{
    /// <summary>
    /// Derives the intermediate colors between two endpoint colors.
    /// </summary>
    public static void BlendColors(bool ability, Color2 color1, Color2 color2, out Color2 value1, out Color2 value2)
    {
        // When set, only one intermediate color is made, the midpoint, and the second output is
        // fully transparent black.
        if (ability)
        {
            Increase(color1, color2, out value1);
            value2 = Color2.FromArgb(0, 0, 0, 0);
            return;
        }
        Calculate(color1, color2, out value1, out value2);
    }

    /// <summary>
    /// Gets the colors at one third and two thirds between the two endpoint colors.
    /// </summary>
    private static void Calculate(Color2 color1, Color2 color2, out Color2 value1, out Color2 value2)
    {
        // Weights two parts of the first endpoint to one of the second; for red 255 and 0 this
        // gives 170, and the second value gives 85.
        value1 = Color2.FromArgb((byte)((color1.GetRed() * 2 + color2.GetRed()) / 3), (byte)((color1.GetGreen() * 2 + color2.GetGreen()) / 3), (byte)((color1.GetBlue() * 2 + color2.GetBlue()) / 3));
        value2 = Color2.FromArgb((byte)((color1.GetRed() + color2.GetRed() * 2) / 3), (byte)((color1.GetGreen() + color2.GetGreen() * 2) / 3), (byte)((color1.GetBlue() + color2.GetBlue() * 2) / 3));
    }

    /// <summary>
    /// Gets the average of the two endpoint colors.
    /// </summary>
    private static void Increase(Color2 color1, Color2 color2, out Color2 value)
    {
        // Integer division rounds down, so red 255 and 0 average to 127, not 128.
        value = Color2.FromArgb((byte)((color1.GetRed() + color2.GetRed()) / 2), (byte)((color1.GetGreen() + color2.GetGreen()) / 2), (byte)((color1.GetBlue() + color2.GetBlue()) / 2));
    }
}
