/// <summary>
/// Converts between inches and pixels at a fixed 96 dots per inch: 2 inches give 192 pixels, and 48
/// pixels give 0.5 inches.
/// </summary>
internal static class DpiConverter
{
    private static readonly float dotsPerInch = 96F;

    public static float ToPixels(float inches)
    {
        return dotsPerInch * inches;
    }

    public static float ToInches(float pixels)
    {
        return pixels / dotsPerInch;
    }
}
