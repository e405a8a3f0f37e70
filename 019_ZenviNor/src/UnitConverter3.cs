/// <summary>
/// Converts lengths between points, pixels, inches, millimeters, centimeters, picas, twips, EMUs
/// and several scaled integer encodings using fixed factors, with 72 points per inch and 96 dpi as
/// the default pixel density. Many helpers chain through points, and the integer variants pass a
/// double result to BinaryUtil.RoundToInt. Rectangle helpers apply a scalar conversion to each edge
/// or to position and size. Every method is static and keeps no state, so calls can be made in any
/// order.
/// </summary>
internal static class UnitConverter3 {
    public static double PointsToPixels(double value) {
        return PointsToPixelsAtDpi(value, 96d);
    }

    /// <summary>
    /// Divides by 72 points per inch, then multiplies by dpi; 36 points at 144 dpi give 0.5 * 144 =
    /// 72 pixels.
    /// </summary>
    public static double PointsToPixelsAtDpi(double value, double dpi) {
        return (value / 72) * dpi;
    }

    public static int PointsToPixelsRounded(double value) {
        return BinaryUtil.RoundToInt(PointsToPixels(value));
    }

    public static int PointsToPixelsRoundedAtDpi(double value, double dpi) {
        return BinaryUtil.RoundToInt(PointsToPixelsAtDpi(value, dpi));
    }

    /// <summary>
    /// Rounds up rather than to nearest and never returns less than 1, so 0.1 point at 96 dpi
    /// (about 0.133 pixel) gives 1, and zero or negative input also gives 1.
    /// </summary>
    public static int PointsToPixelsAtLeastOne(double value, double dpi) {
        return System.Math.Max((int)System.Math.Ceiling(PointsToPixelsAtDpi(value, dpi)), 1);
    }

    /// <summary>
    /// A non-positive scale or dpi is rejected before converting; each coordinate is multiplied by
    /// scale first, so (10, 20) at scale 1.5 and 96 dpi becomes 15 and 30 points, then 20 and 40
    /// pixels.
    /// </summary>
    public static PixelPoint CreateScaledSize(FloatPoint point, float scale, double dpi) {
        if (scale <= 0f) {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923705435));
        }

        if (dpi <= 0) {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923705430));
        }

        return new PixelPoint(PointsToPixelsRoundedAtDpi(point.GetX() * scale, dpi), PointsToPixelsRoundedAtDpi(point.GetY() * scale, dpi));
    }

    public static double PointsToMillimeters(double value) {
        return value / 0.0028346457984298468;
    }

    public static int PointsToMillimetersRounded(double value) {
        return BinaryUtil.RoundToInt(PointsToMillimeters(value));
    }

    public static double PixelsToPoints(double value) {
        return PixelsToPointsAtDpi(value, 96d);
    }

    public static FloatRect PixelsToPointsRect(FloatRect rect) {
        return FloatRect.FromLTRB((float)PixelsToPoints(rect.GetLeft()), (float)PixelsToPoints(rect.GetTop()), (float)PixelsToPoints(rect.GetRight()), (float)PixelsToPoints(rect.GetBottom()));
    }

    /// <summary>
    /// Nothing checks dpi here, so a dpi of zero yields an infinite or NaN double instead of an
    /// exception.
    /// </summary>
    public static double PixelsToPointsAtDpi(double value, double dpi) {
        const double pointsPerInch = 72.0D;
        return value / dpi * pointsPerInch;
    }

    /// <summary>
    /// The value is divided by divisor before the 1440 factor is applied, so 300 with divisor 300
    /// gives 1440.
    /// </summary>
    public static int InchesToTwips(double value, double divisor) {
        return BinaryUtil.RoundToInt(value / divisor * 1440d);
    }

    /// <summary>
    /// The parameters come as value, denominator, numerator; ScaleByRatio(10, 4, 6) computes 10 * 6
    /// / 4 = 15.
    /// </summary>
    public static int ScaleByRatio(double value, double denominator, double numerator) {
        return BinaryUtil.RoundToInt((value * numerator) / denominator);
    }

    public static double InchesToPoints(double value) {
        return value * 72f;
    }

    public static double PointsToInches(double value) {
        return value / 72.0f;
    }

    public static double MillimetersToPoints(double value) {
        // The factor is 72 / 25.4, so 25.4 millimeters give 72 points; MillimetersToTwips uses
        // 1440 / 25.4 the same way.
        return value * 2.834645669291339;
    }

    public static int MillimetersToTwips(double value) {
        return BinaryUtil.RoundToInt(value * 56.69291338582678);
    }

    public static int MillimetersToPixelsRounded(double value) {
        return BinaryUtil.RoundToInt(MillimetersToPixels(value));
    }

    public static double MillimetersToPixels(double value) {
        return (value * 96d) / 25.4;
    }

    public static double InchesToPixels(double value) {
        return value * 96.0f;
    }

    public static double CentimetersToPoints(double value) {
        return value * 28.34645669291339;
    }

    public static double PicasToPoints(double value) {
        return value * 12.0f;
    }

    public static int PercentOf240(int value) {
        return BinaryUtil.RoundToInt(value * 240.0 / 100.0);
    }

    public static double PointsToPicas(double value) {
        return value / 12.0;
    }

    public static int PointsToHalfPoints(double value) {
        return BinaryUtil.RoundToInt(value * 2.0);
    }

    public static double HalfPointsToPoints(int value) {
        return value / 2.0;
    }

    public static int PointsToEighthPoints(double value) {
        return BinaryUtil.RoundToInt(value * 8.0);
    }

    public static double EighthPointsToPoints(int value) {
        return value / 8.0;
    }

    public static int ScaleByTwoPointFive(int value) {
        return BinaryUtil.RoundToInt((value * 5.0) / 2.0);
    }

    public static int PointsToTwentieths(double value) {
        return BinaryUtil.RoundToInt(value * 20.0);
    }

    public static double TwentiethsScaled(double value) {
        return value * 20.0;
    }

    public static double TwentiethsToPoints(int value) {
        return value / 20.0;
    }

    public static double TwentiethsToPointsLinear(double value) {
        return value / 20.0;
    }

    public static double TwipsToMillimeters(int value) {
        return value / 56.69291338582678;
    }

    public static double Scale240ToUnit(int value) {
        return value / 240.0;
    }

    /// <summary>
    /// Divides by 20 and then converts points to pixels at 96 dpi, so 1440 becomes 72 points and
    /// then 96 pixels.
    /// </summary>
    public static int TwentiethsToPointsRounded(int value) {
        return PointsToPixelsRounded(TwentiethsToPoints(value));
    }

    public static int InchesToTwipsRounded(double value) {
        return BinaryUtil.RoundToInt(value * 1440.0);
    }

    /// <summary>
    /// There are 635 EMUs per twip and 12700 per point, so 12700 EMUs round to 20 twips; TwipsToEmu
    /// multiplies back.
    /// </summary>
    public static int EmuToTwipsRounded(int value) {
        return BinaryUtil.RoundToInt(value / 635.0);
    }

    public static int TwipsToEmu(int value) {
        return BinaryUtil.RoundToInt(value * 635.0);
    }

    public static int PointsToEmu(double value) {
        return BinaryUtil.RoundToInt(value * 12700.0);
    }

    public static FloatRect PointsToEmuRect(FloatRect rect) {
        return FloatRect.FromLTRB(PointsToEmu(rect.GetLeft()), PointsToEmu(rect.GetTop()), PointsToEmu(rect.GetRight()), PointsToEmu(rect.GetBottom()));
    }

    public static double EmuToPoints(int value) {
        return value / 12700.0;
    }

    public static double EmuToPointsLinear(double value) {
        return value / 12700.0;
    }

    public static FloatRect EmuToPointsRect(FloatRect rect) {
        // This FloatRect is built from position and size, so width and height are converted as
        // lengths rather than as right and bottom edges.
        return new FloatRect((float)EmuToPointsLinear(rect.GetLeft()), (float)EmuToPointsLinear(rect.GetTop()), (float)EmuToPointsLinear(rect.GetWidth()), (float)EmuToPointsLinear(rect.GetHeight()));
    }

    public static double PixelsToEmu(int value) {
        // PointsToEmu has already rounded to whole EMUs even though the return type is double; one
        // pixel is 0.75 point and so 9525 EMUs.
        return PointsToEmu(PixelsToPoints(value));
    }

    public static double PixelsToEmuAtDpi(int value, double dpi) {
        return PointsToEmu(PixelsToPointsAtDpi(value, dpi));
    }

    public static FloatRect PixelsToEmuRectAtDpi(FloatRect rect, double dpi) {
        // Each edge is truncated to int before converting, so 10.9 pixels are treated as 10.
        return FloatRect.FromLTRB((float)PixelsToEmuAtDpi((int)rect.GetLeft(), dpi), (float)PixelsToEmuAtDpi((int)rect.GetTop(), dpi), (float)PixelsToEmuAtDpi((int)rect.GetRight(), dpi), (float)PixelsToEmuAtDpi((int)rect.GetBottom(), dpi));
    }

    public static FloatRect PixelsToEmuRect(FloatRect rect) {
        return new FloatRect((float)PixelsToEmu((int)rect.GetLeft()), (float)PixelsToEmu((int)rect.GetTop()), (float)PixelsToEmu((int)rect.GetWidth()), (float)PixelsToEmu((int)rect.GetHeight()));
    }

    public static double EmuToInches(int value) {
        return value / 914400.0;
    }

    public static float EmuToPixels(int value) {
        // Goes from EMUs to points and then to pixels at 96 dpi, so 9525 EMUs give 1 pixel.
        return (float)PointsToPixels(value / 12700.0);
    }

    public static FloatRect EmuToPixelsRect(FloatRect rect) {
        return FloatRect.FromLTRB(EmuToPixels((int)rect.GetLeft()), EmuToPixels((int)rect.GetTop()), EmuToPixels((int)rect.GetRight()), EmuToPixels((int)rect.GetBottom()));
    }

    public static double EmuToMillimeters(int value) {
        // Uses 36000 EMUs per millimeter, which is 914400 EMUs per inch divided by 25.4.
        return value / 36000.00000000001;
    }

    public static int ScaleToMillipoints(double value, double dpi) {
        // Multiplies by dpi and divides by 72000; PixelsToMillipoints fixes dpi at 96, so 750
        // gives 96 * 750 / 72000 = 1.
        return BinaryUtil.RoundToInt(dpi * value / 72000.0);
    }

    public static int PixelsToMillipoints(int value) {
        return ScaleToMillipoints(value, 96d);
    }

    public static int ToThousandths(double value) {
        return BinaryUtil.RoundToInt(value * 1000);
    }

    public static float ThousandthsToUnits(int value) {
        return value / 1000f;
    }

    public static int ScaleByFifty(int value) {
        return value * 50;
    }

    public static int FiftiethsToUnits(int value) {
        // Integer division truncates toward zero, so 149 gives 2 and -149 gives -2.
        return value / 50;
    }

    public static int ToFiveHundredths(double value) {
        return BinaryUtil.RoundToInt(value * 500);
    }

    public static float FiveHundredthsToUnits(int value) {
        return value / 500f;
    }

    public static FloatRect RectToThousandths(IntRectangle rect) {
        // Divides left, top, width and height each by 1000; BoxToThousandths and PointFToKnz go
        // the other way, multiplying by 1000 and rounding.
        return new FloatRect(ThousandthsToUnits(rect.GetLeft()), ThousandthsToUnits(rect.GetTop()), ThousandthsToUnits(rect.GetWidth()), ThousandthsToUnits(rect.GetHeight()));
    }

    public static Offset2D PointToThousandths(IntPoint point) {
        return new Offset2D(ThousandthsToUnits(point.GetX()), ThousandthsToUnits(point.GetY()));
    }

    public static FloatPoint SizeToThousandths(PixelPoint point) {
        return new FloatPoint(ThousandthsToUnits(point.GetX()), ThousandthsToUnits(point.GetY()));
    }

    public static IntRectangle BoxToThousandths(FloatRect rect) {
        return new IntRectangle(ToThousandths(rect.GetX()), ToThousandths(rect.GetY()), ToThousandths(rect.GetWidth()), ToThousandths(rect.GetHeight()));
    }

    public static IntPoint PointFToKnz(Offset2D point) {
        return new IntPoint(ToThousandths(point.GetX()), ToThousandths(point.GetY()));
    }

    public static float ThousandthsToPicas(int value) {
        return (value / 1000f) / 12f;
    }

    public static ArgbColor3 NormalizeSpan(ArgbColor3 color) {
        // An empty color is returned unchanged; any other is rebuilt from the values of Red2,
        // Green2 and Blue2 through the three-argument constructor.
        if (color.IsEmpty()) {
            return color;
        }

        return new ArgbColor3(color.Red2(), color.Green2(), color.Blue2());
    }

    public static double FixedPointToDouble(int value) {
        return value / 65536.0;
    }

    public static int DoubleToFixedPoint(double value) {
        // These limits are the largest and smallest 16.16 fixed-point values an int can hold, so
        // after clamping value * 65536 stays in range: the maximum maps to 2147483647 and the
        // minimum to -2147483648; 1.5 becomes 98304, and 40000 is clamped to 2147483647.
        const double maxValue = 0x00007FFF + (65535.0 / 65536.0);
        const double minValue = -0x00008000;

        if (value > maxValue) {
            value = maxValue;
        } else if (value < minValue) {
            value = minValue;
        }

        return BinaryUtil.RoundToInt(value * 65536.0);
    }

    public static double MillisecondsToMinutes(double value) {
        // The input divided by 60000 goes through AngleConversion.DegreesToRadians, and
        // MinutesToMilliseconds applies RadiansToDegrees and then multiplies by 60000, so 5400000
        // becomes 90 and then π/2, and back again; the Linear pair only divides or multiplies by
        // 60000.
        return AngleConversion.DegreesToRadians(value / 60000);
    }

    public static double MinutesToMilliseconds(double value) {
        return AngleConversion.RadiansToDegrees(value) * 60000;
    }

    public static double MinutesToMillisecondsLinear(double value) {
        return value * 60000;
    }

    public static double MillisecondsToMinutesLinear(double value) {
        return value / 60000;
    }
}
