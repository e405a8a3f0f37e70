/*
 * Converts lengths between points, pixels, inches, millimeters, centimeters, picas, twips, EMUs
 * and several scaled integer forms, plus 16.16 fixed point and angle units. Most ratios derive
 * from the shared PointsPerInch field through private helpers such as PointsPerMillimeter and
 * TwipsPerInch, while the pixel paths fix 96 dpi. Rounded variants wrap a double conversion in
 * CommonHelpers.RoundToInt. The rectangle, point and size helpers apply the scalar conversions to
 * each component.
 */
using System;
using Aspose.Drawing;

internal static class UnitConverter 
{
    /// <summary>
    /// Shared, writable ratio behind every helper that reads it, including the private
    /// per-millimeter, twip and EMU factors. Methods with literal constants, such as
    /// MillimetersToPixels, InchesToPixels or RoundedTwips, ignore it.
    /// </summary>
    public static double PointsPerInch = 72d;

    /// <summary>
    /// Fixes 96 dpi, so 72 points becomes 96 pixels and 9 points becomes 12.
    /// </summary>
    public static double PointsToPixels(double points)
    {
        return PointsAtDpi(points, 96d);
    }

    public static double PointsAtDpi(double points, double dpi)
    {
        return points / PointsPerInch * dpi;
    }

    public static int RoundedPointsToPixels(double points)
    {
        return CommonHelpers.RoundToInt(PointsToPixels(points));
    }

    public static int RoundedPointsAtDpi(double points, double dpi)
    {
        return CommonHelpers.RoundToInt(PointsAtDpi(points, dpi));
    }

    /// <summary>
    /// Never returns less than 1: 0.5 points at 96 dpi is about 0.67 and ceils to 1, and zero or
    /// negative input also yields 1.
    /// </summary>
    public static int CeilingPointsAtDpi(double points, double dpi)
    {
        return Math.Max((int)Math.Ceiling(PointsAtDpi(points, dpi)), 1);
    }

    /// <summary>
    /// Throws when scale or dpi is zero or negative; otherwise each side is scaled as points, then
    /// rounded to pixels. For example, 100 x 50 at scale 1.5 and 96 dpi gives 200 x 100.
    /// </summary>
    public static Size ScaleSize(SizeF size, float scale, double dpi)
    {
        if (scale <= 0f)
        {
            throw new ArgumentOutOfRangeException(StringTable.d(2013325361));
        }
        if (dpi <= 0d)
        {
            throw new ArgumentOutOfRangeException(StringTable.d(2013325348));
        }
        return new Size(RoundedPointsAtDpi((double)(size.Width * scale), dpi), RoundedPointsAtDpi((double)(size.Height * scale), dpi));
    }

    /// <summary>
    /// Divides by the float points-per-thousandth-millimeter factor (about 0.002835), so 1 point
    /// becomes roughly 352.8.
    /// </summary>
    public static double ToScaledUnits(double value)
    {
        return value / ThousandthMillimeterScale();
    }

    public static int RoundedScaledUnits(double value)
    {
        return CommonHelpers.RoundToInt(ToScaledUnits(value));
    }

    public static double PixelsToPoints(double pixels)
    {
        return PixelsAtDpiToPoints(pixels, 96d);
    }

    /// <summary>
    /// Converts each edge from 96 dpi pixels; a 96-wide rectangle at the origin becomes 72 points
    /// wide.
    /// </summary>
    public static RectangleF RectangleToPoints(RectangleF pixels)
    {
        return RectangleF.FromLTRB((float)PixelsToPoints((double)pixels.Left), (float)PixelsToPoints((double)pixels.Top), (float)PixelsToPoints((double)pixels.Right), (float)PixelsToPoints((double)pixels.Bottom));
    }

    public static double PixelsAtDpiToPoints(double pixels, double dpi)
    {
        return pixels / dpi * PointsPerInch;
    }

    /// <summary>
    /// Divides value by dpi and multiplies by 1440 twips per inch; for example, 96 at 96 dpi gives
    /// 1440.
    /// </summary>
    public static int TwipsFromInches(double value, double dpi)
    {
        return CommonHelpers.RoundToInt(value / dpi * TwipsPerInch());
    }

    /// <summary>
    /// Multiplies before dividing; 10 from 72 to 96 gives 13.33 before RoundToInt.
    /// </summary>
    public static int ProportionalRounded(double value, double fromDpi, double toDpi)
    {
        return CommonHelpers.RoundToInt(value * toDpi / fromDpi);
    }

    public static double InchesToPoints(double inches)
    {
        return inches * PointsPerInch;
    }

    public static double PointsToInches(double points)
    {
        return points / PointsPerInch;
    }

    public static double MillimetersToPoints(double millimeters)
    {
        return millimeters * PointsPerMillimeter();
    }

    public static int RoundedMillimetersToTwips(double millimeters)
    {
        return CommonHelpers.RoundToInt(millimeters * TwipsPerMillimeter());
    }

    public static int RoundedMillimetersToPixels(double millimeters)
    {
        return CommonHelpers.RoundToInt(MillimetersToPixels(millimeters));
    }

    /// <summary>
    /// Uses literal 96 and 25.4, so 25.4 mm is 96 pixels whatever PointsPerInch holds.
    /// </summary>
    public static double MillimetersToPixels(double millimeters)
    {
        return millimeters * 96d / 25.4;
    }

    public static double InchesToPixels(double inches)
    {
        return inches * 96d;
    }

    public static double CentimetersToPoints(double centimeters)
    {
        return centimeters * PointsPerCentimeter();
    }

    public static double PicasToPoints(double picas)
    {
        return picas * 12d;
    }

    /// <summary>
    /// 50 percent gives 120; RawScaledToUnit divides by the same 240.
    /// </summary>
    public static int RoundedPercentTo240ths(int percent)
    {
        return CommonHelpers.RoundToInt(percent * 240d / 100d);
    }

    public static double PointsToPicas(double points)
    {
        return points / 12d;
    }

    public static int RoundedHalfPoints(double points)
    {
        // 10.3 points gives 20.6 half points before RoundToInt.
        return CommonHelpers.RoundToInt(points * 2d);
    }

    public static double HalfPointsToPoints(int halfPoints)
    {
        return halfPoints / 2d;
    }

    public static int RoundedEighthPoints(double points)
    {
        return CommonHelpers.RoundToInt(points * 8d);
    }

    public static double EighthPointsToPoints(int eighthPoints)
    {
        return eighthPoints / 8d;
    }

    public static int RoundedTwoAndHalf(int value)
    {
        // 3 gives 7.5, whose rounding is left to CommonHelpers.RoundToInt.
        return CommonHelpers.RoundToInt(value * 2.5);
    }

    public static int RoundedTwips(double points)
    {
        return CommonHelpers.RoundToInt(points * 20d);
    }

    public static double TwipsToPoints(int twips)
    {
        return twips / 20d;
    }

    public static double TwipsToPointsExact(double twips)
    {
        return twips / 20d;
    }

    public static double TwipsToMillimeters(int twips)
    {
        return twips / TwipsPerMillimeter();
    }

    public static double RawScaledToUnit(int value)
    {
        return value / 240d;
    }

    public static int RoundedTwipsToPixels(int twips)
    {
        return RoundedPointsToPixels(TwipsToPoints(twips));
    }

    public static int RoundedInchesToTwips(double inches)
    {
        return CommonHelpers.RoundToInt(inches * TwipsPerInch());
    }

    /// <summary>
    /// One twip is 635 EMUs because a point is 12700 EMUs and 20 twips; 1270 EMUs gives 2 twips.
    /// </summary>
    public static int RoundedEmuToTwips(int emus)
    {
        return CommonHelpers.RoundToInt(emus / 635d);
    }

    public static int RoundedTwipsToEmu(int twips)
    {
        return CommonHelpers.RoundToInt(twips * 635d);
    }

    public static int RoundedPointsToEmu(double points)
    {
        return CommonHelpers.RoundToInt(points * 12700d);
    }

    /// <summary>
    /// Each edge is rounded to a whole EMU before being stored as float, so fractions of an EMU are
    /// lost.
    /// </summary>
    public static RectangleF RectangleToEmu(RectangleF rect)
    {
        return RectangleF.FromLTRB(RoundedPointsToEmu((double)rect.Left), RoundedPointsToEmu((double)rect.Top), RoundedPointsToEmu((double)rect.Right), RoundedPointsToEmu((double)rect.Bottom));
    }

    public static double EmuToPoints(int emus)
    {
        return emus / 12700d;
    }

    public static double EmuToPointsDouble(double emus)
    {
        return emus / 12700d;
    }

    /// <summary>
    /// Scales X, Y, Width and Height directly instead of going through edges; the result agrees
    /// because the mapping is linear.
    /// </summary>
    public static RectangleF RectangleFromEmu(RectangleF rect)
    {
        return new RectangleF((float)EmuToPointsDouble(rect.Left), (float)EmuToPointsDouble(rect.Top), (float)EmuToPointsDouble(rect.Width), (float)EmuToPointsDouble(rect.Height));
    }

    /// <summary>
    /// The input goes through PixelsToPoints at 96 dpi before EMU scaling, so 96 becomes 72 points
    /// and then 914400.
    /// </summary>
    public static double TwipsToEmuDouble(int value)
    {
        return RoundedPointsToEmu(PixelsToPoints((double)value));
    }

    public static double PixelsAtDpiToEmu(int pixels, double dpi)
    {
        return RoundedPointsToEmu(PixelsAtDpiToPoints((double)pixels, dpi));
    }

    /// <summary>
    /// Each edge is truncated to an int before conversion, so 10.9 is treated as 10.
    /// </summary>
    public static RectangleF RectangleToEmuAtDpi(RectangleF rect, double dpi)
    {
        return RectangleF.FromLTRB((float)PixelsAtDpiToEmu((int)rect.Left, dpi), (float)PixelsAtDpiToEmu((int)rect.Top, dpi), (float)PixelsAtDpiToEmu((int)rect.Right, dpi), (float)PixelsAtDpiToEmu((int)rect.Bottom, dpi));
    }

    public static RectangleF RectangleFromTwipsToEmu(RectangleF rect)
    {
        return new RectangleF((float)TwipsToEmuDouble((int)rect.Left), (float)TwipsToEmuDouble((int)rect.Top), (float)TwipsToEmuDouble((int)rect.Width), (float)TwipsToEmuDouble((int)rect.Height));
    }

    /// <summary>
    /// EmuPerInch is 12700 times PointsPerInch, 914400 at the default, so 914400 EMUs is 1 inch.
    /// </summary>
    public static double EmuToInches(int emus)
    {
        return emus / EmuPerInch();
    }

    /// <summary>
    /// Goes through points at 96 dpi, so 12700 EMUs gives about 1.333 pixels.
    /// </summary>
    public static float EmuToPixelsFloat(int emus)
    {
        return (float)PointsToPixels(emus / 12700d);
    }

    public static RectangleF RectangleFromEmuToPixels(RectangleF rect)
    {
        return RectangleF.FromLTRB(EmuToPixelsFloat((int)rect.Left), EmuToPixelsFloat((int)rect.Top), EmuToPixelsFloat((int)rect.Right), EmuToPixelsFloat((int)rect.Bottom));
    }

    public static double EmuToMillimeters(int emus)
    {
        return emus / EmuPerMillimeter();
    }

    /// <summary>
    /// value is in thousandths of a point, 72000 per inch at the default, so 72000 at 96 dpi gives
    /// 96.
    /// </summary>
    public static int RoundedDpiScaled(double value, double dpi)
    {
        return CommonHelpers.RoundToInt(dpi * value / ThousandthPointsPerInch());
    }

    public static int RoundedDpiScaledTo96(int value)
    {
        return RoundedDpiScaled((double)value, 96d);
    }

    public static int RoundedThousandths(double value)
    {
        return CommonHelpers.RoundToInt(value * 1000d);
    }

    public static float ThousandthsToFloat(int value)
    {
        return value / 1000f;
    }

    public static int FiftyTimes(int value)
    {
        // Plain int multiplication, so values beyond about 42.9 million wrap in an unchecked
        // context.
        return value * 50;
    }

    public static int FiftiethsToUnit(int value)
    {
        // Integer division truncates toward zero: 149 gives 2 and -149 gives -2.
        return value / 50;
    }

    public static int RoundedFiveHundredths(double value)
    {
        return CommonHelpers.RoundToInt(value * 500d);
    }

    public static float FiveHundredthsToFloat(int value)
    {
        return value / 500f;
    }

    /// <summary>
    /// Treats each integer component as thousandths, so an X of 1500 becomes 1.5.
    /// </summary>
    public static RectangleF RectangleIntToFloat(Rectangle rect)
    {
        return new RectangleF(ThousandthsToFloat(rect.X), ThousandthsToFloat(rect.Y), ThousandthsToFloat(rect.Width), ThousandthsToFloat(rect.Height));
    }

    public static PointF PointIntToFloat(Point point)
    {
        return new PointF(ThousandthsToFloat(point.X), ThousandthsToFloat(point.Y));
    }

    public static SizeF SizeIntToFloat(Size size)
    {
        return new SizeF(ThousandthsToFloat(size.Width), ThousandthsToFloat(size.Height));
    }

    public static Rectangle RoundedThousandthsRectangle(RectangleF rect)
    {
        return new Rectangle(RoundedThousandths((double)rect.X), RoundedThousandths((double)rect.Y), RoundedThousandths((double)rect.Width), RoundedThousandths((double)rect.Height));
    }

    public static Point PointFToRoundedThousandths(PointF point)
    {
        return new Point(RoundedThousandths((double)point.X), RoundedThousandths((double)point.Y));
    }

    /// <summary>
    /// value is divided by 1000, then by 12, so 12000 gives 1.
    /// </summary>
    public static float ThousandthsToPicas(int value)
    {
        return (float)(value / 1000f) / 12f;
    }

    /// <summary>
    /// A non-empty color is rebuilt from Red2, Green2 and Blue; an empty color is returned
    /// unchanged.
    /// </summary>
    public static ArgbColor2 NormalizeTriplet(ArgbColor2 color)
    {
        if (!color.IsEmpty())
        {
            return new ArgbColor2(color.Red2(), color.Green2(), color.Blue());
        }
        return color;
    }

    /// <summary>
    /// Reads a 16.16 fixed-point value: 65536 is 1.0 and 98304 is 1.5.
    /// </summary>
    public static double FixedPointToDouble(int value)
    {
        return value / 65536d;
    }

    public static int DoubleToFixedPoint(double value)
    {
        // The upper clamp is 32768 minus 1/65536, which scales to exactly 2147483647, the int
        // maximum.
        if (value > 32767.99998474121)
        {
            value = 32767.99998474121;
        }
        else if (value < -32768.99998474121)
        {
            value = -32768.99998474121;
        }
        return CommonHelpers.RoundToInt(value * 65536d);
    }

    /// <summary>
    /// 60000 units per degree: 5400000 becomes 90 before AngleConverter2.d is applied.
    /// </summary>
    public static double SixtyThousandthsToAngle(double value)
    {
        return AngleConverter2.d(value / 60000d);
    }

    public static double AngleToSixtyThousandths(double angle)
    {
        return AngleConverter2.v(angle) * 60000d;
    }

    public static double DegreesToSixtyThousandths(double degrees)
    {
        return degrees * 60000d;
    }

    public static double SixtyThousandthsToDegrees(double value)
    {
        return value / 60000d;
    }

    /// <summary>
    /// 0.72 at the default ratio, computed in float.
    /// </summary>
    public static float HundredthPointScale()
    {
        return (float)PointsPerInch * 0.01f;
    }

    public static float ThousandthPointScale()
    {
        return (float)PointsPerInch * 0.001f;
    }

    private static double PointsPerMillimeter()
    {
        return PointsPerInch / 25.4;
    }

    /// <summary>
    /// About 0.2835 points per tenth of a millimeter, evaluated in float from the double ratio.
    /// </summary>
    public static float TenthMillimeterScale()
    {
        return (float)PointsPerMillimeter() * 0.1f;
    }

    public static float HundredthMillimeterScale()
    {
        return (float)PointsPerMillimeter() * 0.01f;
    }

    public static float ThousandthMillimeterScale()
    {
        return (float)PointsPerMillimeter() * 0.001f;
    }

    private static double PointsPerCentimeter()
    {
        return PointsPerMillimeter() * 10d;
    }

    private static double TwipsPerInch()
    {
        return 20d * PointsPerInch;
    }

    private static double TwipsPerMillimeter()
    {
        return 20d * PointsPerMillimeter();
    }

    private static double EmuPerInch()
    {
        return 12700d * PointsPerInch;
    }

    private static double EmuPerMillimeter()
    {
        return 12700d * PointsPerMillimeter();
    }

    /// <summary>
    /// 72000 at the default; the cast truncates any fraction if PointsPerInch is changed.
    /// </summary>
    private static int ThousandthPointsPerInch()
    {
        return (int)(1000d * PointsPerInch);
    }
}
