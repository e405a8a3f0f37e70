/*
 * Converts lengths between points, pixels, twips, EMUs, milli-points and metric or inch units,
 * plus a few angle, fixed-point and minute scalings, as stateless static methods. Points are the
 * pivot unit: most pixel and EMU conversions pass through PointsToPixelsAtDpi, PixelsToPoints or
 * PointsToEmu, and the parameterless variants assume 96 dpi. Integer results are produced by
 * FloatComparer.RoundToInt, FloorToInt or Math.Ceiling, so the helpers that share a unit pair
 * differ mainly in how they round and clamp.
 */
using System;
using System.Drawing;

[CodecMarker]
internal static class UnitConverter5
{
    public static double PointsToPixels(double points)
    {
        return PointsToPixelsAtDpi(points, 96);
    }

    /// <summary>
    /// A point is 1/72 inch, so pixels = points / 72 * dpi; for example, 12 pt at 96 dpi is 16 px.
    /// A dpi of zero divides nothing here but yields zero pixels.
    /// </summary>
    public static double PointsToPixelsAtDpi(double points, double dpi)
    {
        return points / 72 * dpi;
    }

    public static int PointsToPixelsInt(double points)
    {
        return FloatComparer.RoundToInt(PointsToPixels(points));
    }

    public static int PointsToPixelsRounded(double points, double dpi)
    {
        return FloatComparer.RoundToInt(PointsToPixelsAtDpi(points, dpi));
    }

    public static int PointsToPixelsFloored(double points, double dpi)
    {
        return FloatComparer.FloorToInt(PointsToPixelsAtDpi(points, dpi));
    }

    /// <summary>
    /// The result is clamped to at least 1, so 0.1 pt at 96 dpi (0.13 px) becomes 1 px, and zero or
    /// negative input also gives 1.
    /// </summary>
    public static int PointsToPixelsCeilingMin1(double points, double dpi)
    {
        return Math.Max((int)Math.Ceiling(PointsToPixelsAtDpi(points, dpi)), 1);
    }

    public static int PointsToPixelsCeiling(double points)
    {
        return PointsToPixelsCeilingMin1(points, 96);
    }

    /// <summary>
    /// Each axis is scaled in points, converted with its own dpi, rounded and clamped to at least 1
    /// px, so a non-empty size never collapses to zero. Unlike ScaleSizeFToSize, this rounds rather
    /// than taking the ceiling.
    /// </summary>
    public static Size ScaleSizeToPixels(SizeF requestedLogicalSize, float scale, double dpiX, double dpiY)
    {
        if (scale <= 0) throw new ArgumentOutOfRangeException("scale");
        if (dpiX <= 0) throw new ArgumentOutOfRangeException("dpi");
        if (dpiY <= 0) throw new ArgumentOutOfRangeException("dpi");

        return new Size(
            Math.Max(PointsToPixelsRounded((double)(requestedLogicalSize.Width * scale), dpiX), 1),
            Math.Max(PointsToPixelsRounded((double)(requestedLogicalSize.Height * scale), dpiY), 1));
    }

    public static Size ScaleSizeFToSize(SizeF requestedLogicalSize, float scale, double dpiX, double dpiY)
    {
        return new Size(
            ScaleToPixels(requestedLogicalSize.Width, scale, dpiX),
            ScaleToPixels(requestedLogicalSize.Height, scale, dpiY));
    }

    /// <summary>
    /// Each edge is converted on its own with ceiling and a floor of 0, so negative coordinates
    /// clamp to 0 and the width and height come from the converted edges, not from a converted
    /// size.
    /// </summary>
    public static Rectangle ScaleRectangleToPixels(RectangleF rect, float scale, double dpiX, double dpiY)
    {
        return Rectangle.FromLTRB(
            ScaleToPixelsMin(rect.Left, scale, dpiX, 0),
            ScaleToPixelsMin(rect.Top, scale, dpiY, 0),
            ScaleToPixelsMin(rect.Right, scale, dpiX, 0),
            ScaleToPixelsMin(rect.Bottom, scale, dpiY, 0));
    }

    public static int ScaleToPixels(float position, float scale, double dpi)
    {
        return ScaleToPixelsMin(position, scale, dpi, 1);
    }

    /// <summary>
    /// Validates scale and dpi before converting, then takes the ceiling so any fractional pixel
    /// counts as a whole one; minPosition is the lower clamp (1 for sizes, 0 for rectangle edges).
    /// </summary>
    public static int ScaleToPixelsMin(float position, float scale, double dpi, int minPosition)
    {
        if (scale <= 0) throw new ArgumentOutOfRangeException("scale");
        if (dpi <= 0) throw new ArgumentOutOfRangeException("dpi");

        return Math.Max((int)Math.Ceiling(PointsToPixelsAtDpi((double)(position * scale), dpi)), minPosition);
    }

    public static double PointsToMicrometers(double points)
    {
        return points / 0.0028346457984298468;
    }

    public static int PointsToMicrometersInt(double points)
    {
        return FloatComparer.RoundToInt(PointsToMicrometers(points));
    }

    public static double PixelsToPointsAt96(double px)
    {
        return PixelsToPoints(px, 96);
    }

    /// <summary>
    /// Uses edges via FromLTRB at 96 dpi, so 96 px wide becomes 72 pt wide.
    /// </summary>
    public static RectangleF PixelRectangleToPoints(RectangleF rect)
    {
        return RectangleF.FromLTRB(
            (float)PixelsToPointsAt96(rect.Left),
            (float)PixelsToPointsAt96(rect.Top),
            (float)PixelsToPointsAt96(rect.Right),
            (float)PixelsToPointsAt96(rect.Bottom));
    }

    public static double PixelsToPoints(double px, double dpi)
    {
        return px / dpi * 72;
    }

    /// <summary>
    /// A twip is 1/1440 inch, so 96 px at 96 dpi gives 1440 twips.
    /// </summary>
    public static int PixelsToTwips(double px, double dpi)
    {
        return FloatComparer.RoundToInt(px / dpi * 1440);
    }

    public static int PixelsToMilliPoints(double px, double dpi)
    {
        return FloatComparer.RoundToInt(px / dpi * 72000);
    }

    public static int ProportionalInt(double value, double divisor, double multiplier)
    {
        return FloatComparer.RoundToInt(value * multiplier / divisor);
    }

    public static double InchesToPoints(double inches)
    {
        return inches * 72;
    }

    public static double PointsToInches(double points)
    {
        return points / 72;
    }

    public static double MillimetersToPoints(double mm)
    {
        // 72 / 25.4 points per millimetre; the twip and centimetre factors below are the same
        // ratio times 20 and 10.
        return mm * 2.834645669291339;
    }

    public static int MillimetersToTwips(double mm)
    {
        return FloatComparer.RoundToInt(mm * 56.69291338582678);
    }

    public static Size MillimeterSizeToTwips(double widthInMm, double heightInMm)
    {
        return new Size(MillimetersToTwips(widthInMm), MillimetersToTwips(heightInMm));
    }

    public static int MillimetersToPixelsInt(double mm)
    {
        return FloatComparer.RoundToInt(MillimetersToPixelsAt96(mm));
    }

    public static double MillimetersToPixelsAt96(double mm)
    {
        return MillimetersToPixels(mm, 96);
    }

    public static double MillimetersToPixels(double mm, double dpi)
    {
        return mm * dpi / 25.4;
    }

    public static double ScaleByDefaultDpi(double value)
    {
        return ScaleBy(value, 96);
    }

    public static double ScaleBy(double value, double factor)
    {
        return value * factor;
    }

    public static double CentimetersToPoints(double cm)
    {
        return cm * 28.34645669291339;
    }

    public static int CentimetersToTwips(double cm)
    {
        return FloatComparer.RoundToInt(cm * 566.9291338582677);
    }

    /// <summary>
    /// Rounds to whole twips before converting, so the result keeps twip granularity: 1 cm is
    /// 566.93 twips before rounding, so it does not match a direct centimetre-to-EMU conversion
    /// exactly.
    /// </summary>
    public static int CentimetersToEmu(double cm)
    {
        return TwipsToEmu(CentimetersToTwips(cm));
    }

    public static double CentimetersToInches(double cm)
    {
        return cm / 2.54;
    }

    public static double PicasToPoints(double picas)
    {
        return picas * 12;
    }

    public static int ApplyPercentScale(int value)
    {
        // Multiplies by 240/100, so 50 becomes 120 before rounding.
        return FloatComparer.RoundToInt(value * 240d / 100d);
    }

    public static double PointsToPicas(double points)
    {
        return points / 12;
    }

    public static int PointsToHalfPoints(double points)
    {
        // Uses IntegerHelper.ToInt instead of FloatComparer.RoundToInt like its neighbours, so its
        // rounding of odd quarter values can differ from PointsToEighths and PointsToTwips.
        return IntegerHelper.ToInt(points * 2);
    }

    public static double HalfPointsToPoints(int halfPoints)
    {
        return halfPoints / 2d;
    }

    public static int PointsToEighths(double points)
    {
        return FloatComparer.RoundToInt(points * 8);
    }

    public static double EighthsToPoints(int eighthPoints)
    {
        return eighthPoints / 8d;
    }

    public static int ScaleByTwoPointFive(int value)
    {
        return FloatComparer.RoundToInt(value * 2.5);
    }

    public static int PointsToTwips(double points)
    {
        return FloatComparer.RoundToInt(points * 20);
    }

    public static double TwipsToPoints(int twips)
    {
        return twips / 20d;
    }

    public static double TwipsToInches(int twips)
    {
        return twips / 1440d;
    }

    public static double TwipsToPointsDouble(double twips)
    {
        return twips / 20;
    }

    public static double DivideBy240(double value)
    {
        return value / 240;
    }

    public static double TwipsToMillimeters(int twips)
    {
        return twips / 56.69291338582678;
    }

    public static double TwipsToCentimeters(int twips)
    {
        return twips / 566.9291338582677;
    }

    public static double DivideBy240Int(int value)
    {
        return value / 240d;
    }

    public static int TwipsToPixelsInt(int twips)
    {
        // Goes twips to points to 96-dpi pixels, so 1440 twips is 72 pt and 96 px.
        return PointsToPixelsInt(TwipsToPoints(twips));
    }

    public static int InchesToTwips(double inches)
    {
        return FloatComparer.RoundToInt(inches * 1440);
    }

    public static Size InchSizeToTwips(double widthInInches, double heightInInches)
    {
        return new Size(InchesToTwips(widthInInches), InchesToTwips(heightInInches));
    }

    /// <summary>
    /// 635 EMU per twip (914400 EMU per inch divided by 1440 twips per inch).
    /// </summary>
    public static int EmuToTwips(int emu)
    {
        return FloatComparer.RoundToInt(emu / 635d);
    }

    public static int TwipsToEmu(int twips)
    {
        return FloatComparer.RoundToInt(twips * 635d);
    }

    /// <summary>
    /// 12700 EMU per point (914400 / 72); the int input is promoted to double before multiplying.
    /// </summary>
    public static int PointsToEmuInt(int points)
    {
        return FloatComparer.RoundToInt(points * 12700d);
    }

    public static int PointsToEmu(double points)
    {
        return FloatComparer.RoundToInt(points * 12700);
    }

    public static RectangleF PointRectangleToEmu(RectangleF rect)
    {
        return RectangleF.FromLTRB(
            (float)PointsToEmu(rect.Left),
            (float)PointsToEmu(rect.Top),
            (float)PointsToEmu(rect.Right),
            (float)PointsToEmu(rect.Bottom));
    }

    public static SizeF PointSizeToEmu(SizeF size)
    {
        return new SizeF((float)PointsToEmu(size.Width), (float)PointsToEmu(size.Height));
    }

    public static double EmuToPointsInt(int emu)
    {
        return emu / 12700d;
    }

    public static double EmuToPoints(double emu)
    {
        return emu / 12700;
    }

    /// <summary>
    /// Unlike the LTRB helpers, this converts Width and Height directly and builds the result from
    /// location and size.
    /// </summary>
    public static RectangleF EmuRectangleToPoints(RectangleF rect)
    {
        return new RectangleF(
            (float)EmuToPoints(rect.Left),
            (float)EmuToPoints(rect.Top),
            (float)EmuToPoints(rect.Width),
            (float)EmuToPoints(rect.Height));
    }

    public static double PixelsToEmu(int px)
    {
        return PointsToEmu(PixelsToPointsAt96((double)px));
    }

    public static double PixelsToEmuAtDpi(int px, double dpi)
    {
        return PointsToEmu(PixelsToPoints(px, dpi));
    }

    /// <summary>
    /// Each edge is truncated to int before conversion, so fractional pixel coordinates lose their
    /// fraction; edges, not size, are converted.
    /// </summary>
    public static RectangleF PixelRectangleToEmuAtDpi(RectangleF rect, double dpi)
    {
        return RectangleF.FromLTRB(
            (float)PixelsToEmuAtDpi((int)rect.Left, dpi),
            (float)PixelsToEmuAtDpi((int)rect.Top, dpi),
            (float)PixelsToEmuAtDpi((int)rect.Right, dpi),
            (float)PixelsToEmuAtDpi((int)rect.Bottom, dpi));
    }

    /// <summary>
    /// Converts location and size rather than edges, after truncating each to int, at 96 dpi.
    /// </summary>
    public static RectangleF PixelRectangleToEmu(RectangleF rect)
    {
        return new RectangleF(
            (float)PixelsToEmu((int)rect.Left),
            (float)PixelsToEmu((int)rect.Top),
            (float)PixelsToEmu((int)rect.Width),
            (float)PixelsToEmu((int)rect.Height));
    }

    public static double EmuToInches(int emu)
    {
        return emu / 914400d;
    }

    /// <summary>
    /// 12700 EMU is 1 pt, which at 96 dpi is 1.333 px; 914400 EMU (one inch) gives 96 px.
    /// </summary>
    public static float EmuToPixels(int emu)
    {
        return (float)PointsToPixels(emu / 12700d);
    }

    public static RectangleF EmuRectangleToPixels(RectangleF rect)
    {
        return RectangleF.FromLTRB(
            EmuToPixels((int)rect.Left),
            EmuToPixels((int)rect.Top),
            EmuToPixels((int)rect.Right),
            EmuToPixels((int)rect.Bottom));
    }

    public static float AngleUnitsToDegrees(float angle)
    {
        return angle / 36000f;
    }

    public static double AngleUnitsToDegreesDouble(int angle)
    {
        return angle / 36000.00000000001;
    }

    public static int DegreesToAngleUnits(double degrees)
    {
        return FloatComparer.RoundToInt(degrees * 36000.00000000001);
    }

    public static RectangleF RectangleDegreesToAngleUnits(RectangleF rect)
    {
        return RectangleF.FromLTRB(
            (float)DegreesToAngleUnits(rect.Left),
            (float)DegreesToAngleUnits(rect.Top),
            (float)DegreesToAngleUnits(rect.Right),
            (float)DegreesToAngleUnits(rect.Bottom));
    }

    /// <summary>
    /// The point value is narrowed to float before dividing by 72, so very large milli-point values
    /// lose precision before the pixel rounding.
    /// </summary>
    public static int MilliPointsToPixels(double milliPoints, double dpi)
    {
        double inches = (float)(milliPoints / 1000d) / 72d;
        return FloatComparer.RoundToInt(inches * dpi);
    }

    public static int MilliPointsToPixelsAt96(int milliPoints)
    {
        return MilliPointsToPixels((double)milliPoints, 96);
    }

    public static int PointsToMilliPoints(double points)
    {
        return FloatComparer.RoundToInt(points * 1000);
    }

    public static int IntToMilliPoints(int value)
    {
        return FloatComparer.RoundToInt(value * 1000);
    }

    public static float MilliPointsToPoints(int milliPoints)
    {
        return milliPoints / 1000f;
    }

    /// <summary>
    /// The inverse uses integer division, which truncates: 149 fiftieths becomes 2.
    /// </summary>
    public static int PercentToFiftieths(int percent)
    {
        return percent * 50;
    }

    public static int FiftiethsToPercent(int fiftieths)
    {
        return fiftieths / 50;
    }

    /// <summary>
    /// Adds one to the quotient whenever there is a remainder, so for positive input 100 gives 2
    /// and 101 gives 3.
    /// </summary>
    public static int CeilingDivideBy50(int value)
    {
        int remainder = value % 50 == 0 ? 0 : 1;
        return value / 50 + remainder;
    }

    public static int ScaleBy500(double value)
    {
        return FloatComparer.RoundToInt(value * 500);
    }

    public static float FiveHundredthsToPercent(int value)
    {
        return value / 500f;
    }

    /// <summary>
    /// The integer rectangle is taken as milli-points and divided by 1000, so X = 1500 becomes 1.5
    /// pt; RectangleFToRectangle below reverses it with rounding.
    /// </summary>
    public static RectangleF RectangleToRectangleF(Rectangle rect)
    {
        return new RectangleF(MilliPointsToPoints(rect.X), MilliPointsToPoints(rect.Y), MilliPointsToPoints(rect.Width), MilliPointsToPoints(rect.Height));
    }

    public static PointF PointToPointF(Point point)
    {
        return new PointF(MilliPointsToPoints(point.X), MilliPointsToPoints(point.Y));
    }

    public static SizeF SizeToSizeF(Size size)
    {
        return new SizeF(MilliPointsToPoints(size.Width), MilliPointsToPoints(size.Height));
    }

    public static Rectangle RectangleFToRectangle(RectangleF rect)
    {
        return new Rectangle(PointsToMilliPoints(rect.X), PointsToMilliPoints(rect.Y), PointsToMilliPoints(rect.Width), PointsToMilliPoints(rect.Height));
    }

    public static Point PointFToPoint(PointF point)
    {
        return new Point(PointsToMilliPoints(point.X), PointsToMilliPoints(point.Y));
    }

    public static float MilliPointsToPicas(int milliPoints)
    {
        return (float)(milliPoints / 1000f) / 12f;
    }

    /// <summary>
    /// The int is read as 16.16 fixed point: 65536 is 1.0 and 32768 is 0.5.
    /// </summary>
    public static double FixedToDouble(int value)
    {
        return value / 65536d;
    }

    /// <summary>
    /// The clamp bounds are the 16.16 range limits: 32767.99998474121 is 32768 minus 1/65536, whose
    /// product with 65536 is int.MaxValue, and -32768 * 65536 is int.MinValue, so the
    /// multiplication below cannot exceed the int range.
    /// </summary>
    public static int DoubleToFixed(double value)
    {
        if (value > 32767.99998474121)
        {
            value = 32767.99998474121;
        }
        else if (value < -32768)
        {
            value = -32768;
        }
        return FloatComparer.RoundToInt(value * 65536);
    }

    public static double MilliMinutesToMinutes(double value)
    {
        return FloatComparer.NormalizeResult(value / 60000);
    }

    public static double MinutesToMilliMinutes(double value)
    {
        return FloatComparer.NormalizeValue(value) * 60000;
    }

    public static double ScaleToMinuteUnits(double value)
    {
        return value * 60000;
    }

    public static double MinuteUnitsToFraction(double value)
    {
        return value / 60000;
    }

    /// <summary>
    /// Snaps a milli-point value to the pixel grid of the given scale, used as dpi, by converting
    /// to rounded pixels and back. For example, 10000 mp at 96 is 13.33 px; once rounded to an
    /// integer such as 13, it converts back to 9750 mp.
    /// </summary>
    public static int ScaleWithRounding(int value, float scale)
    {
        double px = MilliPointsToPixels((double)value, (double)scale);
        return PixelsToMilliPoints(px, (double)scale);
    }

    public static double InchesToCentimeters(double inches)
    {
        return inches * 2.54;
    }

    public static double PixelsToMillimeters(double px, double dpi)
    {
        // Goes through points, so 96 px at 96 dpi is 72 pt and 25.4 mm.
        return PixelsToPoints(px, dpi) / 2.834645669291339;
    }

    public static double PixelsToMicrometers(double px, double dpi)
    {
        return PixelsToPoints(px, dpi) / 0.0028346457984298468;
    }

    public static double PointsToMillimeters(double points)
    {
        return points / 2.834645669291339;
    }

    /// <summary>
    /// The coordinates of ElementRef come from its GetX and GetY and are narrowed to float.
    /// </summary>
    public static PointF CoordinateToPointF(ElementRef point)
    {
        return new PointF((float)point.GetX(), (float)point.GetY());
    }

    public static double PointsToCentimeters(double points)
    {
        return points * 2.54 / 72;
    }

    /// <summary>
    /// Rounds up to the next whole twip expressed in EMU: 1000 EMU is 1.575 twips, whose ceiling is
    /// 2, giving 1270. Exact multiples of 635 are returned unchanged.
    /// </summary>
    public static double RoundEmuToTwipMultiple(double emu)
    {
        return Math.Ceiling(emu / 635) * 635;
    }
}
