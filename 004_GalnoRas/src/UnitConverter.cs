/// <summary>
/// Extension methods convert lengths between points, inches, millimetres and pixels, using points
/// at 72 per inch as the pivot. Pixel conversions treat the oneInchInInches argument as pixels per
/// inch and truncate toward zero with an int cast. The nullable overloads return 0 for null.
/// </summary>
internal static class UnitConverter
{
    static readonly double PointsPerInch = 72;

    /// <summary>
    /// Despite its name, this is used as millimetres per point. Dividing millimetres by it gives
    /// points, and multiplying points by it gives millimetres; 10 mm divided by it is about 28.35
    /// points.
    /// </summary>
    static readonly double PointPerMm = 0.35277777910232544;

    public static int NullablePointsToPixels(this float? numberInPoints, int oneInchInInches)
    {
        if (numberInPoints != null)
        {
            return PointsToPixels((double)numberInPoints, oneInchInInches);
        }
        return 0;
    }

    public static int PointsToPixelsFloat(this float numberInPoints, int oneInchInInches)
    {
        return ((double)numberInPoints).PointsToPixels(oneInchInInches);
    }

    public static int NullablePointsToPixels(this double? numberInPoints, int oneInchInInches)
    {
        if (numberInPoints != null)
        {
            return PointsToPixels((double)numberInPoints, oneInchInInches);
        }
        return 0;
    }

    public static int PointsToPixels(this double numberInPoints, int oneInchInInches)
    {
        double numberInches = numberInPoints / PointsPerInch;
        // For example, 36 points at 96 gives 0.5 inch × 96 = 48 pixels. The cast truncates, so 1
        // point at 96 (1.333) gives 1.
        return (int)(numberInches * oneInchInInches);
    }

    public static double PixelsToPoints(this int numberIn1KInches, int oneInchInInches)
    {
        // This inverts the pixel conversion: 48 at 96 gives 0.5 inch, which is 36 points. A zero
        // oneInchInInches yields infinity or NaN from the double division.
        double numberInInches = ((double)numberIn1KInches / oneInchInInches);
        return numberInInches * PointsPerInch;
    }

    public static double InchesToPoints(this float numberInInches)
    {
        return ((double)numberInInches).InchesToPointsDouble();
    }

    public static double InchesToPointsDouble(this double numberInInches)
    {
        return numberInInches * PointsPerInch;
    }

    public static double NullableToInches(this float? numberInPoints)
    {
        if (numberInPoints == null)
        {
            return 0;
        }
        return ((double)numberInPoints.Value).PointsToInchesDouble();
    }

    public static double PointsToInches(this float numberInPoints)
    {
        return ((double)numberInPoints).PointsToInchesDouble();
    }

    public static double PointsToInchesDouble(this double numberInPoints)
    {
        return numberInPoints / PointsPerInch;
    }

    public static int InchesToPixels(this double numberInInches, int oneInchInInches)
    {
        return (int)(numberInInches * oneInchInInches);
    }

    public static double PointsToMillimetres(this float numberInPoints)
    {
        return ((double)numberInPoints).MillimetresToPoints();
    }

    public static double MillimetresToPoints(this double numberInMilimeters)
    {
        return numberInMilimeters / PointPerMm;
    }

    public static double PointsToMillimetresDouble(this double numberInPoints)
    {
        return numberInPoints * PointPerMm;
    }

    public static int MillimetresToPixels(this double numberInMmm, int oneInchInInches)
    {
        double numberInPoints = numberInMmm / PointPerMm;
        // The conversion routes through points. For example, 10 mm at 96 is about 28.35 points, or
        // 0.3937 inch, which is 37.8 and truncates to 37 pixels.
        return numberInPoints.PointsToPixels(oneInchInInches);
    }

    public static double MillimetresToInches(this double numberInMmm)
    {
        // The 25.4 mm per inch literal is a float, widened to double for the division; 304.8 mm
        // per foot below is handled the same way.
        return numberInMmm / 25.4f;
    }

    public static double MillimetresToMetres(this double numberInMmm)
    {
        return numberInMmm / 1000d;
    }

    public static double MillimetresToCentimetres(this double numberInMmm)
    {
        return numberInMmm / 10d;
    }

    public static double MillimetresToFeet(this double numberInMmm)
    {
        return numberInMmm / 304.8f;
    }
}
