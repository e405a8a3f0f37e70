    /// <summary>
    /// Static helpers that convert an angle between degrees and radians, each with a single
    /// multiplication by a fixed factor.
    /// </summary>
    internal sealed class AngleConversion
    {
        public static double ToRadians(double degrees)
        {
            return 0.017453292519943295 * degrees;
        }

		public static double ToDegrees(double radians)
        {
            return 57.29577951308232 * radians;
        }
    }
