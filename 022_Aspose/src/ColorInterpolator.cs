/// <summary>
/// Derives in-between colors from two endpoint colors, channel by channel for red, green and blue,
/// using integer division that drops remainders.
/// </summary>
internal static class ColorInterpolator {
    /// <summary>
    /// In three-color mode the first output is the midpoint and the second is an all-zero color;
    /// otherwise the two outputs lie one third and two thirds of the way along.
    /// </summary>
    public static void BlendPair(bool threeColorMode, Aspose.PSD.Color first, Aspose.PSD.Color second, out Aspose.PSD.Color blendA, out Aspose.PSD.Color blendB) {
        if (threeColorMode) {
            InterpolateHalf(first, second, out blendA);
            blendB = Aspose.PSD.Color.FromArgb(0, 0, 0, 0);
            return;
        }
        InterpolateThirds(first, second, out blendA, out blendB);
    }
    private static void InterpolateThirds(Aspose.PSD.Color first, Aspose.PSD.Color second, out Aspose.PSD.Color nearFirst, out Aspose.PSD.Color nearSecond) {
        // For example, red 0 and red 255 give 85 and 170.
        nearFirst = Aspose.PSD.Color.FromArgb((first.R * 2 + second.R) / 3, (first.G * 2 + second.G) / 3, (first.B * 2 + second.B) / 3);
        nearSecond = Aspose.PSD.Color.FromArgb((first.R + second.R * 2) / 3, (first.G + second.G * 2) / 3, (first.B + second.B * 2) / 3);
    }
    private static void InterpolateHalf(Aspose.PSD.Color first, Aspose.PSD.Color second, out Aspose.PSD.Color middle) {
        middle = Aspose.PSD.Color.FromArgb((first.R + second.R) / 2, (first.G + second.G) / 2, (first.B + second.B) / 2);
    }
}
