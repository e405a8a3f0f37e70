/// <summary>
/// Converts angles between degrees and radians by a constant factor, so 180 degrees becomes pi.
/// </summary>
internal static class AngleConverter {
    public static double ToRadians(double degrees) {
        return 0.017453292519943295 * degrees;
    }
    public static double ToDegrees(double radians) {
        return 57.29577951308232 * radians;
    }
}
