/*
 * Converts lengths and other quantities between typographic points, screen pixels, inches, twips,
 * EMUs, fixed-point values and other scaled integer forms, with no state kept between calls. Pixel
 * conversions use 72 points per inch and default to 96 pixels per inch when no resolution is
 * passed. Most int-returning methods compute a double and hand it to DataHelper.buvv for the
 * integer result. Several convert by chaining other methods here, such as pixels to points to
 * EMUs. The rectangle, point and size helpers apply a scalar conversion to each coordinate
 * separately.
 */
using System;
using System.Drawing;

internal static class MathHelper
{
    public static double PointsToPixels(double value)
    {
        return PointsToPixels(value, 96.0);
    }

    public static double PointsToPixels(double points, double resolution)
    {
        // Example: 12 points at 96 per inch is 12 / 72 * 96 = 16 pixels; a zero resolution gives 0
        // rather than an error.
        return (points / 72.0) * resolution;
    }

    public static int PointsToPixelsRounded(double points)
    {
        return DataHelper.buvv(PointsToPixels(points));
    }

    public static int PointsToPixelsRounded(double points, double resolution)
    {
        return DataHelper.buvv(PointsToPixels(points, resolution));
    }

    public static int PointsToPixelsAtLeastOne(double points, double resolution)
    {
        // Ceiling rounds any fractional pixel up and Max keeps the result at least 1, so both 0.3
        // points at 96 per inch (0.4 px) and 0 points give 1.
        return System.Math.Max((int)System.Math.Ceiling(PointsToPixels(points, resolution)), 1);
    }

    public static Size ScaleSizeToPixels(SizeF size, float scale, double resolution)
    {
        // Both checks run before any conversion, so a zero or negative scale or resolution never
        // reaches PointsToPixelsRounded.
        if (scale <= 0f)
        {
            throw new ArgumentOutOfRangeException("scale should be greater that zero");
        }

        if (resolution <= 0.0)
        {
            throw new ArgumentOutOfRangeException("resolution should be greater that zero");
        }

        // Scale is applied in points before conversion: a 10 x 5 point size at scale 2 and 72 per
        // inch becomes 20 x 10 pixels.
        return new Size(PointsToPixelsRounded(size.Width * scale, resolution), PointsToPixelsRounded(size.Height * scale, resolution));
    }

    public static double PointsToDocUnits(double points)
    {
        // Dividing by this factor, 1 point gives about 352.8 units.
        return points / 0.0028346457984298468;
    }

    public static int PointsToDocUnitsRounded(double points)
    {
        return DataHelper.buvv(PointsToDocUnits(points));
    }

    public static double PixelsToPoints(double pixels)
    {
        return PixelsToPoints(pixels, 96.0);
    }

    public static float PixelsToPointsFloat(double pixels)
    {
        return (float)PixelsToPoints(pixels, 96.0);
    }

    public static RectangleF PixelRectangleToPoints(RectangleF value)
    {
        // Each edge is converted at 96 per inch, so a 96-pixel-wide rectangle becomes 72 points
        // wide.
        return RectangleF.FromLTRB((float)PixelsToPoints((double)value.Left), (float)PixelsToPoints((double)value.Top), (float)PixelsToPoints((double)value.Right), (float)PixelsToPoints((double)value.Bottom));
    }

    public static double PixelsToPoints(double pixels, double resolution)
    {
        return (pixels / resolution) * 72.0;
    }

    public static int InchesToTwips(double value, double resolution)
    {
        // Divides by resolution and multiplies by 1440, the number of twips per inch: 48 at
        // resolution 96 gives 720.
        return DataHelper.buvv(value / resolution * 1440.0);
    }

    /// <summary>
    /// Multiplies before dividing: value 3, divisor 4 and multiplier 10 give 30 / 4 = 7.5 before
    /// DataHelper.buvv.
    /// </summary>
    public static int ScaleRatioRounded(double value, double divisor, double multiplier)
    {
        return DataHelper.buvv(value * multiplier / divisor);
    }

    public static double InchesToPoints(double inches)
    {
        return inches * 72.0;
    }

    public static double PointsToInches(double points)
    {
        return points / 72.0;
    }

    public static double MillimetersToPoints(double milimeters)
    {
        // Points per millimetre, 72 / 25.4.
        return milimeters * 2.834645669291339;
    }

    public static int CentimetersToTwipsRounded(double centimeters)
    {
        // Twips per centimetre, 1440 / 2.54, so 2.54 cm gives 1440.
        return DataHelper.buvv(centimeters * 56.69291338582678);
    }

    public static int MillimetersToPixelsRounded(double milimeters)
    {
        return DataHelper.buvv(MillimetersToPixels(milimeters));
    }

    public static double MillimetersToPixels(double milimeters)
    {
        return milimeters * 96.0 / 25.4;
    }

    public static double InchesToPixels(double inches)
    {
        return inches * 96.0;
    }

    public static double CentimetersToPoints(double centimeters)
    {
        // 72 / 2.54 points per centimetre, ten times the millimetre factor.
        return centimeters * 28.34645669291339;
    }

    public static double PicasToPoints(double picas)
    {
        return picas * 12.0;
    }

    public static int ScaleByPercent(int value)
    {
        // Multiplies by 2.4, so 100 gives 240.
        return DataHelper.buvv(value * 240.0 / 100.0);
    }

    public static double PointsToPicas(double points)
    {
        return points / 12.0;
    }

    public static int PointsToHalfPoints(double points)
    {
        return DataHelper.buvv(points * 2.0);
    }

    public static double HalfPointsToPoints(int value)
    {
        return value / 2.0;
    }

    public static int PointsToEighths(double points)
    {
        return DataHelper.buvv(points * 8.0);
    }

    public static double EighthsToPoints(int value)
    {
        return value / 8.0;
    }

    public static int ScaleByTwoAndHalf(int value)
    {
        return DataHelper.buvv(value * 2.5);
    }

    public static int PointsToTwips(double value)
    {
        return DataHelper.buvv(value * 20.0);
    }

    public static double TwipsToPoints(int value)
    {
        return value / 20.0;
    }

    public static double TwipsToPoints(double value)
    {
        return value / 20.0;
    }

    public static double TwipsToCentimeters(int value)
    {
        return value / 56.69291338582678;
    }

    public static double QuarterPointsToPoints(int value)
    {
        // Divides by 240, so 480 gives 2.0.
        return value / 240.0;
    }

    public static int TwipsToPointsRounded(int value)
    {
        // Goes from twips to points to pixels at 96 per inch, so the result is in pixels: 1440
        // twips is 72 points and 96 pixels.
        return PointsToPixelsRounded(TwipsToPoints(value));
    }

    public static int DaysToMinutes(double value)
    {
        return DataHelper.buvv(value * 1440.0);
    }

    public static int EmuToTwips(int value)
    {
        // 635 EMUs make one twip (12700 per point / 20 twips per point), so 1270 gives 2.
        return DataHelper.buvv(value / 635.0);
    }

    public static int TwipsToEmu(int value)
    {
        return DataHelper.buvv(value * 635.0);
    }

    public static int PointsToEmu(double value)
    {
        return DataHelper.buvv(value * 12700.0);
    }

    public static RectangleF RectangleToEmu(RectangleF value)
    {
        // Each edge becomes an integer EMU count and is stored back as float, so fractional EMUs
        // are lost while the left-top-right-bottom layout is kept.
        return RectangleF.FromLTRB((float)PointsToEmu((double)value.Left), (float)PointsToEmu((double)value.Top), (float)PointsToEmu((double)value.Right), (float)PointsToEmu((double)value.Bottom));
    }

    public static double EmuToPoints(int value)
    {
        return value / 12700.0;
    }

    public static double EmuToPoints(double value)
    {
        return value / 12700.0;
    }

    public static RectangleF RectangleEmuToPoints(RectangleF value)
    {
        // Unlike the LTRB helpers, this converts Width and Height directly, which gives the same
        // result because the conversion is linear.
        return new RectangleF((float)EmuToPoints((double)value.Left), (float)EmuToPoints((double)value.Top), (float)EmuToPoints((double)value.Width), (float)EmuToPoints((double)value.Height));
    }

    public static double PixelsToEmu(int value)
    {
        return PointsToEmu(PixelsToPoints((double)value));
    }

    public static double PixelsToEmu(int value, double resolution)
    {
        return PointsToEmu(PixelsToPoints(value, resolution));
    }

    public static RectangleF RectangleToEmuWithDpi(RectangleF value, double resolution)
    {
        // Each coordinate is truncated to whole pixels before conversion, so 10.9 is treated as
        // 10.
        var left = (float)PixelsToEmu((int)value.Left, resolution);
        var top = (float)PixelsToEmu((int)value.Top, resolution);
        var right = (float)PixelsToEmu((int)value.Right, resolution);
        var bottom = (float)PixelsToEmu((int)value.Bottom, resolution);
        return RectangleF.FromLTRB(left, top, right, bottom);
    }

    public static RectangleF RectanglePixelsToEmu(RectangleF value)
    {
        // Uses the same truncation as above at 96 per inch, but applies it to Width and Height
        // rather than to the right and bottom edges.
        return new RectangleF((float)PixelsToEmu((int)value.Left), (float)PixelsToEmu((int)value.Top), (float)PixelsToEmu((int)value.Width), (float)PixelsToEmu((int)value.Height));
    }

    public static double EmuToInches(int value)
    {
        // 914400 EMUs per inch, which is 12700 times 72.
        return value / 914400.0;
    }

    public static float EmuToPixels(int value)
    {
        // Converts to points first, then to pixels at 96 per inch: 9525 EMUs is 0.75 points and 1
        // pixel.
        return (float)PointsToPixels(value / 12700.0);
    }

    public static RectangleF RectangleEmuToPixels(RectangleF rectangle)
    {
        return RectangleF.FromLTRB(EmuToPixels((int)rectangle.Left), EmuToPixels((int)rectangle.Top), EmuToPixels((int)rectangle.Right), EmuToPixels((int)rectangle.Bottom));
    }

    public static double AngleHundredthsToDegrees(int value)
    {
        return value / 36000.00000000001;
    }

    public static int ScaleToThousandths(double value, double resolution)
    {
        // Example: resolution 96 and value 750 give 72000 / 72000 = 1.
        return DataHelper.buvv(((resolution * value) / 72000.0));
    }

    public static int PixelsToThousandths(int value)
    {
        return ScaleToThousandths((double)value, 96.0);
    }

    public static int InchesToThousandths(double value)
    {
        return DataHelper.buvv(value * 1000.0);
    }

    public static float ThousandthsToInches(int value)
    {
        return value / 1000f;
    }

    public static int ScaleByFifty(int value)
    {
        return value * 50;
    }

    public static int DivideByFifty(int value)
    {
        // Integer division truncates toward zero: 149 gives 2 and -149 gives -2.
        return value / 50;
    }

    public static int ToHalfThousandths(double value)
    {
        return DataHelper.buvv(value * 500.0);
    }

    public static float FromHalfThousandths(int value)
    {
        return value / 500f;
    }

    public static RectangleF ThousandthsRectangleToFloat(Rectangle value)
    {
        return new RectangleF(ThousandthsToInches(value.X), ThousandthsToInches(value.Y), ThousandthsToInches(value.Width), ThousandthsToInches(value.Height));
    }

    public static PointF ThousandthsPointToFloat(Point value)
    {
        return new PointF(ThousandthsToInches(value.X), ThousandthsToInches(value.Y));
    }

    public static SizeF ThousandthsSizeToFloat(Size value)
    {
        return new SizeF(ThousandthsToInches(value.Width), ThousandthsToInches(value.Height));
    }

    public static Rectangle FloatRectangleToThousandths(RectangleF value)
    {
        return new Rectangle(InchesToThousandths(value.X), InchesToThousandths(value.Y), InchesToThousandths(value.Width), InchesToThousandths(value.Height));
    }

    public static Point FloatPointToThousandths(PointF value)
    {
        return new Point(InchesToThousandths(value.X), InchesToThousandths(value.Y));
    }

    public static float ThousandthsToPicas(int value)
    {
        // Converts thousandths to whole units, then divides by 12: 12000 gives 1.0.
        return (value / 1000.0f) / 12.0f;
    }

    public static ArgbColor Normalize(ArgbColor value)
    {
        // An empty color is returned as is; any other color is rebuilt from its red, green and
        // blue alone.
        if (value.IsEmpty())
        {
            return value;
        }

        return new ArgbColor(value.GetRed(), value.GetGreen(), value.GetBlue());
    }

    public static double FixedPointToDouble(int fpValue)
    {
        // 16.16 fixed point: 65536 is 1.0 and 98304 is 1.5.
        return fpValue / 65536.0;
    }

    public static int DoubleToFixedPoint(double value)
    {
        // The upper limit times 65536 is exactly 2147483647 (int.MaxValue), so clamping to it
        // keeps the largest input within int range.
        const double maxValue = 32768.0 - 1.0 / 65536.0;
        const double minValue = -32768.99998474121;
        if (value > maxValue)
        {
            value = maxValue;
        }
        else if (value < minValue)
        {
            value = minValue;
        }

        return DataHelper.buvv(value * 65536);
    }

    public static double ToMinuteUnit(double value)
    {
        // Divides by 60000 first and then applies AngleConverter.bpcy, while FromMinuteUnit
        // applies bpcz first and then multiplies, so the two run their steps in opposite order.
        return AngleConverter.bpcy(value / 60000.0);
    }

    public static double FromMinuteUnit(double value)
    {
        return AngleConverter.bpcz(value) * 60000.0;
    }

    public static double MinutesToMilliseconds(double value)
    {
        return value * 60000.0;
    }

    public static double MillisecondsToMinutes(double value)
    {
        return value / 60000.0;
    }
}
