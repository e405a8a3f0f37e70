/// <summary>
/// Converts between inches and pixels at a fixed 96 pixels per inch, so 2 inches gives 192 pixels
/// and 48 pixels gives 0.5 inches.
/// </summary>
internal static class DpiConverter
{
    private static readonly float Resolution = 96f;

    public static float InchesToPixels(float value)
    {
        return Resolution * value;
    }

    public static float PixelsToInches(float value)
    {
        return value / Resolution;
    }
}
