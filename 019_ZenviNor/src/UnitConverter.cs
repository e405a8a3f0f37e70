/// <summary>
/// Divides a value by a fixed 40, and converts millimeters to pixels at b pixels per inch.
/// </summary>
internal static class UnitConverter
{
    private static float unitDivisor = 40f;

    internal static float ConvertToUnits(float a)
    {
        return a / unitDivisor;
    }

    internal static float MillimetersToPixels(float a, int b)
    {
        // For example, 25.4 mm at 96 gives 96 pixels.
        return (float)(a * b / 25.4);
    }
}
