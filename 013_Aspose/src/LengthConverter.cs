using System;

internal static class LengthConverter
{
    /// <summary>
    ///   Convert inches to meters
    /// </summary>
    public static double InchesToMeters(double pixels)
    {
        // One inch is exactly 0.0254 meters, e.g. 10 inches give 0.254 meters.
        return pixels * 0.0254;
    }
    /// <summary>
    ///   Convert meters to inches
    /// </summary>
    public static double MetersToInches(double inches)
    {
        return inches / 0.0254;
    }
}
