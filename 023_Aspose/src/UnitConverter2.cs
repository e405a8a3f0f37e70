/*
 * Stateless conversions between layout measurement units: points, pixels, twips, EMU, inches,
 * thousandths, 16.16 fixed point and angle units. Pixel conversions assume 96 DPI unless a dpi
 * argument is passed, and points are counted as 72 per inch. Many methods chain, so EMU-to-pixel
 * goes through points, and the rectangle, point and size helpers apply the scalar converters to
 * each edge or component. Methods returning int pass their double result through HexUtil.d, so
 * integer results depend on that helper.
 */
using System;
using System.Drawing;

internal static class UnitConverter2
{
    // EMU is "English Metric Unit", which means 1/914400 of an inch.
    // https://en.wikipedia.org/wiki/English_Metric_Unit

    const int EmuPerTwip = 635;

    /// <summary>
    /// 914400 EMU per inch divided by 1440 twips gives 635 per twip, and divided by 72 points gives
    /// 12700 per point, the two values used below.
    /// </summary>
    const int EmuPerInch = 914400;

    const int EmuPerPoint = 12700;

    //-------------------------------------
    // Point -> Pixel

    public static double PointsToPixels(double value)
    {
        return UnitConverter2.PointsToPixelsAt(value, 96d);
    }

    public static double PointsToPixelsAt(double value, double dpi)
    {
        // Divides before multiplying, so 12 pt at 96 DPI gives 12 / 72 × 96 = 16.
        return value / 72d * dpi;
    }

    public static int PointsToPixelsRounded(double value)
    {
        return HexUtil.d(UnitConverter2.PointsToPixels(value));
    }

    public static int PointsToPixelsRoundedAt(double value, double dpi)
    {
        return HexUtil.d(UnitConverter2.PointsToPixelsAt(value, dpi));
    }

    public static int PointsToPixelsMin1(double value, double dpi)
    {
        // Rounds up and never returns less than 1: 0.1 pt at 96 DPI is about 0.133 and becomes 1,
        // and zero or negative input also yields 1.
        return Math.Max((int)Math.Ceiling(UnitConverter2.PointsToPixelsAt(value, dpi)), 1);
    }

    public static Size ScaleSizeF(SizeF size, float scale, double dpi)
    {
        // Scale and dpi must both be positive; zero or negative values throw
        // ArgumentOutOfRangeException before any conversion happens.
        if (scale <= 0f)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405623628));
        }
        if (dpi <= 0d)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405623621));
        }
        // Scaling is applied in points before the pixel step: 100 × 50 pt at scale 2 and 96 DPI
        // gives about 266.67 and 133.33, each passed through HexUtil.d.
        return new Size(
            PointsToPixelsRoundedAt((double)(size.Width * scale), dpi),
            PointsToPixelsRoundedAt((double)(size.Height * scale), dpi));
    }

    public static double ToMillimeterUnits(double value)
    {
        // Dividing by this constant multiplies by about 352.78, so an input of 1 yields roughly
        // 352.78.
        return value / 0.0028346457984298468;
    }

    public static int ToMillimeterUnitsRounded(double value)
    {
        return HexUtil.d(ToMillimeterUnits(value));
    }

    //-------------------------------------
    // Pixel -> Point

    public static double PixelsToPoints(double value)
    {
        // Inverse of PointsToPixels at 96 DPI, so 96 becomes 72.
        return ToPointsAt(value, 96d);
    }

    public static float PixelsToPointsFloat(double value)
    {
        return (float)ToPointsAt(value, 96d);
    }

    public static RectangleF PixelRectToPoints(RectangleF rect)
    {
        // Converting the four edges means width and height follow from the converted edges rather
        // than being scaled on their own.
        return RectangleF.FromLTRB(
            (float)PixelsToPoints(rect.Left),
            (float)PixelsToPoints(rect.Top),
            (float)PixelsToPoints(rect.Right),
            (float)PixelsToPoints(rect.Bottom));
    }

    public static double ToPointsAt(double value, double dpi)
    {
        return (value / dpi) * 72d;
    }

    public static int ToTwipsAt(double value, double dpi)
    {
        // 96 at 96 DPI is one inch, giving 1440.
        return HexUtil.d(value / dpi * 1440d); // Twip = 1/1440 inch
    }

    public static int ScaleRounded(double value, double divisor, double factor)
    {
        // Multiplies before dividing; with value 10, factor 3 and divisor 4, the value passed to
        // HexUtil.d is 7.5.
        return HexUtil.d(value * factor / divisor);
    }

    public static double InchesToPoints(double value)
    {
        return value * 72d; // points per inch
    }

    public static double PointsToInches(double value)
    {
        return value / 72d;
    }

    public static double CentimetersToPoints(double value)
    {
        return value * 2.834645669291339d;
    }

    public static int CentimetersToTwips(double value)
    {
        return HexUtil.d(value * 56.69291338582678); // 1440 / 25.4
    }

    public static int MillimetersToPixelsRounded(double value)
    {
        return HexUtil.d(MillimetersToPixels(value));
    }

    public static double MillimetersToPixels(double value)
    {
        // 25.4 gives 96, one inch at 96 DPI.
        return value * 96d / 25.4;
    }

    public static double InchesToPixels(double value)
    {
        return value * 96d; // pixels per inch at 96 DPI
    }

    public static double CentimetersToPointsFactor(double value)
    {
        return value * 28.34645669291339;
    }

    public static double PicasToPoints(double value)
    {
        return value * 12d; // points per pica
    }

    public static int PercentToScaledUnits(int value)
    {
        // 50 becomes 50 × 240 / 100 = 120.
        return HexUtil.d(value * 240d / 100d);
    }

    public static double PointsToPicas(double value)
    {
        return value / 12d; // points per pica
    }

    public static int PointsToHalfPoints(double value)
    {
        // 10.5 becomes 21.
        return HexUtil.d(value * 2d); // 0.5-pt half point
    }

    public static double HalfPointsToPoints(int value)
    {
        return value / 2d;
    }

    public static int PointsToEighths(double value)
    {
        // 1.5 becomes 12.
        return HexUtil.d(value * 8d);
    }

    public static double EighthsToPoints(int value)
    {
        return value / 8d; // one-eighth of a point
    }

    public static int ScaleByTwoPointFive(int value)
    {
        // 4 becomes 10.
        return HexUtil.d(value * 2.5d);
    }

    public static int PointsToTwentieths(double value)
    {
        // 12 becomes 240; TwentiethsToPoints reverses this.
        return HexUtil.d(value * 20d); // twentieth of a point
    }

    public static double TwentiethsToPoints(int value)
    {
        return value / 20d; // twentieth of a point
    }

    public static double DivideByTwenty(double value)
    {
        return value / 20d;
    }

    public static double CentimetersFromTwips(int value)
    {
        return value / 56.69291338582678;
    }

    public static double FortiethsToPoints(int value)
    {
        return value / 240d;
    }

    public static int TwentiethsToPixelsRounded(int value)
    {
        // 240 becomes 12 points and then 16 pixels at 96 DPI.
        return PointsToPixelsRounded(TwentiethsToPoints(value));
    }

    public static int PointsToTwipsRounded(double value)
    {
        return HexUtil.d(value * 1440d);
    }

    //-------------------------------------
    // EMU <-> Twip

    public static int EmuToTwipsRounded(int value)
    {
        // 1270 EMU gives 2; values between multiples of 635 leave fractions that are handed to
        // HexUtil.d.
        return HexUtil.d(value / (double)EmuPerTwip);
    }

    public static int TwipsToEmu(int value)
    {
        return HexUtil.d(value * (double)EmuPerTwip);
    }

    //-------------------------------------
    // EMU <-> Point

    public static int PointsToEmu(double value)
    {
        // 1 point becomes 12700 EMU.
        return HexUtil.d(value * EmuPerPoint);
    }

    public static RectangleF RectPointsToEmu(RectangleF rect)
    {
        // Each edge goes through HexUtil.d as an int before becoming a float, so fractional EMU
        // are not kept.
        return RectangleF.FromLTRB(PointsToEmu(rect.Left), PointsToEmu(rect.Top), PointsToEmu(rect.Right), PointsToEmu(rect.Bottom));
    }

    public static double EmuToPoints(int value)
    {
        return value / (double)EmuPerPoint;
    }

    public static double EmuToPointsExact(double value)
    {
        return value / (double)EmuPerPoint;
    }

    public static RectangleF RectEmuToPoints(RectangleF rect)
    {
        // Uses width and height instead of right and bottom; because the scaling is linear, both
        // forms give the same rectangle.
        return new RectangleF(
            (float)EmuToPointsExact(rect.Left),
            (float)EmuToPointsExact(rect.Top),
            (float)EmuToPointsExact(rect.Width),
            (float)EmuToPointsExact(rect.Height));
    }

    public static double TwipsToEmuValue(int value)
    {
        // Treats the input as 96-DPI pixels: 96 becomes 72 points and then 914400.
        return PointsToEmu(PixelsToPoints((double)value));
    }

    public static double ScaledEmu(int value, double dpi)
    {
        // 300 at 300 DPI is 72 points, giving 914400.
        return PointsToEmu(ToPointsAt((double)value, dpi));
    }

    public static RectangleF ScaleRect(RectangleF rect, double dpi)
    {
        // Casting each edge to int drops its fraction before conversion, so 10.9 is converted as
        // 10.
        return RectangleF.FromLTRB(
            (float)UnitConverter2.ScaledEmu((int)rect.Left, dpi),
            (float)UnitConverter2.ScaledEmu((int)rect.Top, dpi),
            (float)UnitConverter2.ScaledEmu((int)rect.Right, dpi),
            (float)UnitConverter2.ScaledEmu((int)rect.Bottom, dpi));
    }

    public static RectangleF RectTwipsToEmu(RectangleF rect)
    {
        // Each component is truncated to int and then converted through TwipsToEmuValue.
        return new RectangleF(
            (float)TwipsToEmuValue((int)rect.Left),
            (float)TwipsToEmuValue((int)rect.Top),
            (float)TwipsToEmuValue((int)rect.Width),
            (float)TwipsToEmuValue((int)rect.Height));
    }

    //-------------------------------------
    // EMU -> Inch

    public static double EmuToInches(int value)
    {
        // 914400 gives 1.
        return value / (double)EmuPerInch;
    }

    //-------------------------------------
    // EMU -> Pixel

    public static float EmuToPixelsFloat(int value)
    {
        // 12700 EMU is 1 point, about 1.333 pixels at 96 DPI.
        return (float)UnitConverter2.PointsToPixels(value / (double)EmuPerPoint);
    }

    public static RectangleF RectEmuToPixels(RectangleF rect)
    {
        // Edges are truncated to int before conversion, as in ScaleRect.
        return RectangleF.FromLTRB(
            EmuToPixelsFloat((int)rect.Left),
            EmuToPixelsFloat((int)rect.Top),
            EmuToPixelsFloat((int)rect.Right),
            EmuToPixelsFloat((int)rect.Bottom));
    }

    public static double ThirtySixThousandthsToDegrees(int value)
    {
        // The divisor is a hair above 36000, so 36000 yields a value just below 1.
        return value / 36000.00000000001;
    }

    public static int PointsScaledThousandths(double value, double factor)
    {
        return HexUtil.d(factor * value / 72000d);
    }

    public static int PixelsToThousandthsRounded(int value)
    {
        // Passes 96 as the factor, so 750 gives 750 × 96 / 72000 = 1.
        return PointsScaledThousandths((double)value, 96d);
    }

    //-------------------------------------
    // Thousandths

    public static int InchesToThousandths(double value)
    {
        // 1.25 becomes 1250; ThousandthsToInches maps 1250 back to 1.25.
        return HexUtil.d(value * 1000d);
    }

    public static float ThousandthsToInches(int value)
    {
        return value / 1000f;
    }

    public static int MultiplyByFifty(int value)
    {
        return value * 50;
    }

    public static int DivideByFifty(int value)
    {
        // Integer division truncates toward zero: 149 gives 2 and -149 gives -2.
        return value / 50;
    }

    public static int ScaleByFiveHundred(double value)
    {
        // 0.5 becomes 250; DivideByFiveHundred maps 250 back to 0.5.
        return HexUtil.d(value * 500d);
    }

    public static float DivideByFiveHundred(int value)
    {
        return value / 500f;
    }

    public static RectangleF IntRectToFloat(Rectangle rect)
    {
        // Each component is divided by 1000, so (1000, 2000, 500, 250) becomes (1, 2, 0.5, 0.25).
        return new RectangleF(ThousandthsToInches(rect.X), ThousandthsToInches(rect.Y), ThousandthsToInches(rect.Width), ThousandthsToInches(rect.Height));
    }

    public static PointF PointToPointF(Point point)
    {
        return new PointF(ThousandthsToInches(point.X), ThousandthsToInches(point.Y));
    }

    public static SizeF SizeToSizeF(Size size)
    {
        return new SizeF(ThousandthsToInches(size.Width), ThousandthsToInches(size.Height));
    }

    public static Rectangle RectFToIntRect(RectangleF rect)
    {
        // Inverse of IntRectToFloat, multiplying each component by 1000 through
        // InchesToThousandths.
        return new Rectangle(InchesToThousandths(rect.X), InchesToThousandths(rect.Y), InchesToThousandths(rect.Width), InchesToThousandths(rect.Height));
    }

    public static Point PointFToPoint(PointF point)
    {
        return new Point(InchesToThousandths(point.X), InchesToThousandths(point.Y));
    }

    public static float ThousandthsToPicas(int value)
    {
        // 12000 becomes 12 and then 1.
        return (float)(value / 1000f) / 12f;
    }

    public static ColorValue NormalizeMatrix(ColorValue value)
    {
        // Returns the same value when jex() is true; otherwise builds a new ColorValue from its
        // v(), c() and t() results.
        return value.jex() ? value : new ColorValue(value.v(), value.c(), value.t());
    }

    //-------------------------------------
    // Fixed point

    public static double FixedPointToDouble(int value)
    {
        // 98304 becomes 1.5.
        return value / 65536d; // fixed point 16.16
    }

    public static int DoubleToFixedPoint(double value)
    {
        // The upper bound times 65536 is 2147483647, the Int32 maximum, so an input such as 40000
        // is clamped to that bound first.
        if (value > 32767.99998474121)
            value = 32767.99998474121;
        else if (value < -32768.99998474121)
            value = -32768.99998474121;

        return HexUtil.d(value * 65536d); // fixed point 16.16
    }

    //-------------------------------------
    // Angle

    public static double SixtyThousandthsToDegrees(double value)
    {
        // 5400000 is divided down to 90, which is then passed to AngleConverter2.DegreesToRadians.
        return AngleConverter2.DegreesToRadians(value / 60000d);
    }

    public static double DegreesToSixtyThousandths(double value)
    {
        // Applies AngleConverter2.RadiansToDegrees first, then multiplies by 60000.
        return AngleConverter2.RadiansToDegrees(value) * 60000d;
    }

    public static double DegreesToAngleUnits(double value)
    {
        // 90 becomes 5400000; DegreesFromAngleUnits divides it back.
        return value * 60000d;
    }

    public static double DegreesFromAngleUnits(double value)
    {
        return value / 60000d;
    }
}
