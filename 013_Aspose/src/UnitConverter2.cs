/*
 * Stateless conversions between points, pixels, inches, millimeters, twips, EMU, picas and several
 * fixed scales. The shared ratios are 72 points per inch, 96 pixels per inch by default, 20 twips
 * per point and 12700 EMU per point. Several methods chain others; for example,
 * TwipsToPixelsRounded goes through points. Methods that return integers pass their double result
 * to HexCodec.d, and the rectangle, point and size helpers apply one scalar conversion to each
 * field.
 */
using System;
using Aspose.Drawing;

internal static class UnitConverter2
{
    /// <summary>
    /// Converts the unit from Point to Pixel.
    /// </summary>
    /// <param name="value">Value in Point</param>
    /// <returns>Value in Pixel</returns>
    public static double PointsToPixels(double value)
    {
        // Fixes the DPI at 96, so 72 points become 96 pixels.
        return UnitConverter2.PointsToPixelsAtDpi(value, 96);
    }

    public static double PointsToPixelsAtDpi(double value, double dpi)
    {
        // Divides by 72 points per inch, then multiplies by dpi: 12 points at 96 DPI gives 12 / 72
        // * 96 = 16.
        return (value / ((double)72)) * dpi;
    }

    public static int PointsToPixelsRounded(double value)
    {
        return HexCodec.d(PointsToPixels(value));
    }

    public static int PointsToPixelsAtDpiRounded(double value, double dpi)
    {
        return HexCodec.d(PointsToPixelsAtDpi(value, dpi));
    }

    /// <summary>
    /// Rounds up and never returns below 1: 0.1 point at 96 DPI gives 0.133, whose ceiling is 1,
    /// and zero or negative input also gives 1.
    /// </summary>
    public static int PointsToPixelsAtLeastOne(double value, double dpi)
    {
        return Math.Max((int)Math.Ceiling(PointsToPixelsAtDpi(value, dpi)), 1);
    }

    /// <summary>
    /// Modifies size using dpi and scale factor.
    /// </summary>
    /// <param name="size">The size to modify.</param>
    /// <param name="scale">Scale factor that is multiplied by received size.</param>
    /// <param name="dpi">The dpi value.</param>
    /// <returns>Modified value.</returns>
    public static Size ScaleSize(SizeF size, float scale, double dpi)
    {
        // Scale and dpi must be positive; zero or negative values throw before any conversion.
        if (scale <= 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.d(2013455121));
        }

        if (dpi <= 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.d(2013455108));
        }

        // The size is multiplied by scale in float before widening: 72 by 36 points at scale 2 and
        // 96 DPI gives 192 by 96 before HexCodec.d.
        int width = PointsToPixelsAtDpiRounded((double)(size.Width * scale), dpi);
        int height = PointsToPixelsAtDpiRounded((double)(size.Height * scale), dpi);
        return new Size(width, height);
    }

    public static double MillimetersToPointsScaled(double value)
    {
        // Divides by this constant, so 1 yields about 352.8.
        return value / 0.0028346457984298468;
    }

    public static int MillimetersToPointsScaledRounded(double value)
    {
        return HexCodec.d(MillimetersToPointsScaled(value));
    }

    /// <summary>
    /// Converts the unit from Pixel to Point.
    /// </summary>
    /// <param name="value">Value in Pixel</param>
    /// <returns>Value in Point</returns>
    public static double PixelsToPoints(double value)
    {
        // Reverses PointsToPixels at 96 DPI: 96 pixels give 72 points.
        return ToPointsAtDpi(value, 96);
    }

    public static float PixelsToPointsFloat(double value)
    {
        return (float)ToPointsAtDpi(value, 96);
    }

    public static RectangleF RectangleToPoints(RectangleF rect)
    {
        // Converts each edge and rebuilds from left, top, right and bottom, so width and height
        // follow from the converted edges.
        return RectangleF.FromLTRB((float)PixelsToPoints(rect.Left), (float)PixelsToPoints(rect.Top), (float)PixelsToPoints(rect.Right), (float)PixelsToPoints(rect.Bottom));
    }

    public static double ToPointsAtDpi(double value, double dpi)
    {
        // Divides by dpi before multiplying by 72: 192 pixels at 192 DPI give 72 points.
        return (value / dpi) * 72;
    }

    public static int InchesToTwipsAtDpi(double value, double dpi)
    {
        // Uses 1440 twips per inch, so value 96 at dpi 96 gives 1440 before HexCodec.d.
        return HexCodec.d((value / dpi) * 1440);
    }

    public static int ScaleRounded(double value, double divisor, double multiplier)
    {
        // Divisor is the second argument and multiplier the third; multiplying first gives
        // ScaleRounded(10, 4, 3) = 7.5 before HexCodec.d.
        return HexCodec.d((value * multiplier) / divisor);
    }

    public static double InchesToPoints(double value)
    {
        return value * 72;
    }

    public static double PointsToInches(double value)
    {
        return value / 72;
    }

    public static double MillimetersToPoints(double value)
    {
        // The factor equals 72 / 25.4, so 25.4 yields 72.
        return value * 2.834645669291339;
    }

    public static int CentimetersToTwips(double value)
    {
        // The factor equals 1440 / 25.4, so 25.4 yields 1440 before HexCodec.d.
        return HexCodec.d(value * 56.69291338582678);
    }

    public static int MillimetersToPixelsRounded(double value)
    {
        return HexCodec.d(MillimetersToPixels(value));
    }

    public static double MillimetersToPixels(double value)
    {
        // 25.4 yields 96, the default pixels per inch.
        return (value * 96) / 25.4;
    }

    public static double InchesToPixels(double value)
    {
        return value * 96;
    }

    public static double CentimetersToPoints(double value)
    {
        // The factor equals 72 / 2.54, so 2.54 yields 72.
        return value * 28.34645669291339;
    }

    public static double PicasToPoints(double value)
    {
        return value * 12;
    }

    public static int PercentScaleRounded(int value)
    {
        // Scales by 2.4: 50 gives 120 before HexCodec.d; PercentNormalized divides by 240.
        return HexCodec.d((value * 240d) / 100.0);
    }

    public static double PointsToPicas(double value)
    {
        return value / 12;
    }

    public static int HalfPointsRounded(double value)
    {
        // 10.5 gives 21 before HexCodec.d; HalfPointsToPoints reverses it.
        return HexCodec.d(value * 2.0);
    }

    public static double HalfPointsToPoints(int value)
    {
        // Dividing by 2d keeps the fraction, so 21 gives 10.5 rather than integer 10.
        return value / 2d;
    }

    public static int EighthPointsRounded(double value)
    {
        return HexCodec.d(value * 8.0);
    }

    public static double EighthPointsToPoints(int value)
    {
        return value / 8d;
    }

    public static int PointsToQuarterUnits(int value)
    {
        // 4 gives 10 before HexCodec.d.
        return HexCodec.d(value * 2.5);
    }

    public static int PointsToTwips(double value)
    {
        // Uses 20 twips per point: 1.5 points give 30.
        return HexCodec.d(value * 20.0);
    }

    public static double TwipsToPoints(int value)
    {
        // Dividing by 20d avoids integer division: 30 gives 1.5.
        return value / 20d;
    }

    public static double TwipsToPointsExact(double value)
    {
        return (value / 20);
    }

    public static double TwipsToCentimeters(int value)
    {
        // Reverses the CentimetersToTwips factor, so 1440 yields 25.4.
        return value / 56.69291338582678;
    }

    public static double PercentNormalized(int value)
    {
        return value / 240.0;
    }

    public static int TwipsToPixelsRounded(int value)
    {
        // Goes through points: 1440 twips give 72 points, then 96 pixels at 96 DPI.
        return PointsToPixelsRounded(TwipsToPoints(value));
    }

    public static int InchesToTwipsRounded(double value)
    {
        return HexCodec.d(value * 1440);
    }

    public static int EmuToTwipsRounded(int value)
    {
        // 635 equals 12700 / 20, the EMU and twips per point used here, so 12700 gives 20.
        return HexCodec.d(value / 635.0);
    }

    public static int TwipsToEmuRounded(int value)
    {
        return HexCodec.d(value * 635.0);
    }

    public static int PointsToEmuRounded(double value)
    {
        // Uses 12700 per point: 1 point gives 12700 before HexCodec.d.
        return HexCodec.d(value * 12700.0);
    }

    /// <summary>
    /// Converts the unit from Point to EMU.
    /// </summary>
    /// <param name="rect">Value in Point</param>
    /// <returns>Value in EMU</returns>
    public static RectangleF RectangleToEmuRounded(RectangleF rect)
    {
        // Each edge becomes an int from PointsToEmuRounded and is widened back to float.
        return RectangleF.FromLTRB(PointsToEmuRounded(rect.Left), PointsToEmuRounded(rect.Top), PointsToEmuRounded(rect.Right), PointsToEmuRounded(rect.Bottom));
    }

    public static double EmuToPoints(int value)
    {
        return value / 12700.0;
    }

    public static double EmuToPointsExact(double value)
    {
        return value / 12700.0;
    }

    public static RectangleF RectangleEmuToPoints(RectangleF rect)
    {
        // Converts width and height directly rather than right and bottom; because the conversion
        // is a plain division, both give the same box.
        return new RectangleF((float)EmuToPointsExact(rect.Left), (float)EmuToPointsExact(rect.Top), (float)EmuToPointsExact(rect.Width), (float)EmuToPointsExact(rect.Height));
    }

    public static double TwipsToEmu(int value)
    {
        // Treats the input as 96-DPI pixels: 1 gives 0.75 points and then 9525 before HexCodec.d,
        // and the int result widens to double.
        return PointsToEmuRounded(PixelsToPoints(value));
    }

    public static double DpiPixelsToEmu(int value, double dpi)
    {
        // 96 at 96 DPI gives 72 points, then 914400 before HexCodec.d.
        return PointsToEmuRounded(ToPointsAtDpi(value, dpi));
    }

    public static RectangleF RectangleToPointsAtDpi(RectangleF rect, double dpi)
    {
        // Each edge is truncated to int before conversion, so 10.9 is handled as 10; the results
        // are EMU values from DpiPixelsToEmu.
        return RectangleF.FromLTRB((float)DpiPixelsToEmu((int)rect.Left, dpi), (float)DpiPixelsToEmu((int)rect.Top, dpi), (float)DpiPixelsToEmu((int)rect.Right, dpi), (float)DpiPixelsToEmu((int)rect.Bottom, dpi));
    }

    public static RectangleF RectangleTwipsToEmu(RectangleF rect)
    {
        // Truncates each field to int and converts width and height, not right and bottom, through
        // TwipsToEmu.
        return new RectangleF((float)TwipsToEmu((int)rect.Left), (float)TwipsToEmu((int)rect.Top), (float)TwipsToEmu((int)rect.Width), (float)TwipsToEmu((int)rect.Height));
    }

    /// <summary>
    /// Converts the unit from Emus to Inch.
    /// </summary>
    /// <param name="value">Value in Emu</param>
    /// <returns>Value in inch</returns>
    public static double EmuToInches(int value)
    {
        // 914400 equals 72 * 12700, so 914400 gives 1.
        return value / 914400.0;
    }

    public static float EmuToPointsFloat(int value)
    {
        // The result is in 96-DPI pixels: value / 12700 gives points and PointsToPixels scales
        // them, so 12700 gives about 1.333.
        return (float)PointsToPixels((double)value / 12700);
    }

    public static RectangleF RectangleEmuToPointsFloat(RectangleF rect)
    {
        return RectangleF.FromLTRB(EmuToPointsFloat((int)rect.Left), EmuToPointsFloat((int)rect.Top), EmuToPointsFloat((int)rect.Right), EmuToPointsFloat((int)rect.Bottom));
    }

    public static double EmuToAngleUnits(int value)
    {
        // Divides by a constant just above 36000, so 36000 gives just under 1.
        return value / 36000.00000000001;
    }

    public static int PointsScaledRounded(double value, double dpi)
    {
        // 72000 at 96 DPI gives 96 before HexCodec.d.
        return HexCodec.d(dpi * value / 72000.0);
    }

    public static int DpiScaledRounded(int value)
    {
        return PointsScaledRounded(value, 96d);
    }

    public static int ThousandthsRounded(double value)
    {
        // 1.5 gives 1500; the rectangle, point and size helpers below use this method and
        // ThousandthsToUnits on every field.
        return HexCodec.d(value * 1000.0);
    }

    public static float ThousandthsToUnits(int value)
    {
        return value / 1000F;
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

    public static int FiveHundredsRounded(double value)
    {
        // 2.5 gives 1250; FiveHundredthsToUnits divides back by 500.
        return HexCodec.d(value * 500);
    }

    public static float FiveHundredthsToUnits(int value)
    {
        return value / 500F;
    }

    public static RectangleF RectangleToRectangleF(Rectangle rect)
    {
        return new RectangleF(ThousandthsToUnits(rect.X), ThousandthsToUnits(rect.Y), ThousandthsToUnits(rect.Width), ThousandthsToUnits(rect.Height));
    }

    public static PointF PointToPointF(Point point)
    {
        return new PointF(ThousandthsToUnits(point.X), ThousandthsToUnits(point.Y));
    }

    public static SizeF SizeToSizeF(Size size)
    {
        return new SizeF(ThousandthsToUnits(size.Width), ThousandthsToUnits(size.Height));
    }

    public static Rectangle RectangleFToRectangle(RectangleF rect)
    {
        return new Rectangle(ThousandthsRounded(rect.X), ThousandthsRounded(rect.Y), ThousandthsRounded(rect.Width), ThousandthsRounded(rect.Height));
    }

    public static Point PointFToPoint(PointF point)
    {
        return new Point(ThousandthsRounded(point.X), ThousandthsRounded(point.Y));
    }

    public static float ThousandthsToPicas(int value)
    {
        // Divides by 1000 and then by 12: 12000 gives 1.
        return (float)(value / 1000F) / 12;
    }

    public static Mu Normalize(Mu unit)
    {
        // When jfe() is false, returns a new Mu built from v(), c() and t(); otherwise returns the
        // same instance.
        if (!unit.jfe())
        {
            return new Mu(unit.v(), unit.c(), unit.t());
        }

        return unit;
    }

    /// <summary>
    /// Converts integer from 16.16 fixed-point value to double.
    /// </summary>
    public static double FixedPointToDouble(int value)
    {
        // Reads 16.16 fixed point: 65536 gives 1.0 and 98304 gives 1.5.
        return value / 65536.0;
    }

    /// <summary>
    /// Converts double to 16.16 fixed-point int value.
    /// </summary>
    public static int DoubleToFixedPoint(double value)
    {
        // This bound times 65536 is 2147483647, int.MaxValue, so larger inputs are clamped to it
        // before scaling.
        if (value > 32767.99998474121)
        {
            value = 32767.99998474121;
        }
        else if (value < -32768.99998474121)
        {
            value = -32768.99998474121;
        }

        return HexCodec.d(value * 65536.0);
    }

    /// <summary>
    /// Converts an angle from ODF format to degrees.
    /// </summary>
    /// <param name="value">ODF angle.</param>
    public static double AngleUnitsToDegrees(double value)
    {
        // Divides by 60000 first, then passes the result to AngleConverter.ToRadians.
        return AngleConverter.ToRadians(value / 60000.0);
    }

    /// <summary>
    /// Converts an angle from degrees to ODF format.
    /// </summary>
    /// <param name="value">Degrees.</param>
    public static double DegreesToAngleUnits(double value)
    {
        const double DUnit = 60000.0;

        // Applies AngleConverter.ToDegrees before scaling by 60000, the reverse order of
        // AngleUnitsToDegrees.
        double result = AngleConverter.ToDegrees(value) * DUnit;

        return result;
    }

    public static double DegreesToAngleUnitsScaled(double value)
    {
        // Plain scaling with no AngleConverter step: 1.5 gives 90000, and AngleUnitsToDegreesRaw
        // divides back.
        return value * 60000.0;
    }

    public static double AngleUnitsToDegreesRaw(double value)
    {
        return value / 60000.0;
    }
}
