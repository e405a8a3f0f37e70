/*
 * Converts between points, pixels at a given DPI (96 when none is given), twips, EMU, millimetres,
 * centimetres, picas, and several fixed integer scales such as eighths, twentieths, thousandths
 * and 65536ths. The class holds no state, and some methods are built from others:
 * TwentiethsToPixelsRounded, for example, calls TwentiethsToDouble and then PointsToPixelsRounded.
 * Methods that go through IoUtil.RoundToInt round their result, while methods that cast straight
 * to int truncate toward zero. The System.Drawing overloads apply the thousandths scale to each
 * field of a Rectangle, Point or Size.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Provides utility methods to convert measurement units.
/// </summary>
internal sealed class UnitConverter2
{
    #region Methods
    public static double PointsToPixels(double a)
    {
        // Points are divided by 72 per inch and multiplied by the DPI, so 12 points at 96 DPI
        // gives 16 pixels.
        return PointsToPixelsAtDpi(a, 96d);
    }

    public static double PointsToPixelsAtDpi(double a, double b)
    {
        return a / 72d * b;
    }

    public static int PointsToPixelsRounded(double a)
    {
        return IoUtil.RoundToInt(PointsToPixels(a));
    }

    public static int PointsToPixelsAtDpiRounded(double a, double b)
    {
        return IoUtil.RoundToInt(PointsToPixelsAtDpi(a, b));
    }

    public static int PointsToPixelsAtDpiCeiling(double a, double b)
    {
        // The result is clamped to at least 1, so 0.1 points (about 0.13 pixels), zero and
        // negative inputs all give 1.
        return Math.Max((int)Math.Ceiling(PointsToPixelsAtDpi(a, b)), 1);
    }

    public static double HundredthsMmToPoints(double a)
    {
        return a / 0.0028346457984298468;
    }

    public static int HundredthsMmToPointsRounded(double a)
    {
        return IoUtil.RoundToInt(HundredthsMmToPoints(a));
    }

    public static double PixelsToPoints(double a)
    {
        return PixelsToPointsAtDpi(a, 96d);
    }

    public static double PixelsToPointsAtDpi(double a, double b)
    {
        return a / b * 72d;
    }

    public static int PixelsToTwipsAtDpi(double a, double b)
    {
        // At 1440 twips per inch, 96 pixels at 96 DPI gives 1440 twips.
        return (int)(a / b * 1440d);
    }

    public static int ProportionalValue(double a, double b, double e)
    {
        // The division is done in double before the truncating cast, so (50, 200, 100) gives 25.
        return (int)(a * e / b);
    }

    public static double InchesToPoints(double a)
    {
        return a * 72d;
    }

    public static double MillimetersToPoints(double a)
    {
        return a * 2.834645669291339;
    }

    public static double PointsToInches(double a)
    {
        return a / 72d;
    }

    public static double MillimetersToPointsExact(double a)
    {
        return a * 2.834645669291339;
    }

    public static int MillimetersToTwipsTruncated(double a)
    {
        // The factor is 1440 / 25.4, so 10 mm gives 566.9, which truncates to 566.
        return (int)(a * 56.69291338582678);
    }

    public static int MillimetersToPixelsRounded(double a)
    {
        // 25.4 mm is one inch, which gives 96 pixels.
        return IoUtil.RoundToInt(a * 96d / 25.4);
    }

    public static double CentimetersToPoints(double a)
    {
        return a * 28.34645669291339;
    }

    public static double PicasToPoints(double a)
    {
        return a * 12;
    }

    public static int Scale240Percent(int a)
    {
        // For example, 10 becomes 24.
        return (int)(a * 240d / 100d);
    }

    public static double PointsToPicas(double a)
    {
        return a / 12d;
    }

    public static int TwiceAsInt(double a)
    {
        return (int)(a * 2);
    }

    public static double HalfOfInt(int a)
    {
        return a / 2d;
    }

    public static int ToEighths(double a)
    {
        // The cast truncates toward zero, so 1.3 gives 10 (from 10.4) and -1.3 gives -10.
        return (int)(a * 8);
    }

    public static double EighthsToDouble(int a)
    {
        return (double)a / 8;
    }

    public static int TimesTwoAndHalf(int a)
    {
        return (int)(a * 2.5d);
    }

    public static int TwentiethsRounded(double a)
    {
        return IoUtil.RoundToInt(a * 20);
    }

    public static double TwentiethsToDouble(int a)
    {
        return a / 20d;
    }

    public static double DivideByTwenty(double a)
    {
        return a / 20d;
    }

    public static double TwipsToMillimeters(int a)
    {
        return a / 56.69291338582678;
    }

    public static double Scale240ToDouble(int a)
    {
        return a / 240d;
    }

    public static int TwentiethsToPixelsRounded(int a)
    {
        // 240 twentieths is 12 points, which gives 16 pixels.
        return PointsToPixelsRounded(TwentiethsToDouble(a));
    }

    public static int InchesToTwips(double a)
    {
        return (int)(a * 1440d);
    }

    public static int EmuToTwips(int a)
    {
        // This is integer division, so any value between -634 and 634 gives 0.
        return a / 635;
    }

    public static int TwipsToEmu(int a)
    {
        return (int)(a * 635d);
    }

    public static int PointsToEmuRounded(double a)
    {
        // At 12700 EMU per point, 1.5 points gives 19050.
        return IoUtil.RoundToInt(a * 12700d);
    }

    public static double EmuToPoints(int a)
    {
        return a / 12700d;
    }

    public static double EmuToInches(int a)
    {
        return a / 914400d;
    }

    public static float EmuToPixelsSingle(int a)
    {
        // 12700 EMU is one point, which becomes about 1.333 pixels as a float.
        return (float)PointsToPixels(a / 12700d);
    }

    public static double EmuToCentimeters(int a)
    {
        // The denominator is slightly above 36000, so 360000 EMU comes out just under 10.
        return a / 36000.00000000001;
    }

    public static float ThousandthsToPointsAtDpi(float a, float b)
    {
        return b * a / 72000f;
    }

    public static double MillimetersToTwips(int a)
    {
        // The int is passed on as thousandths at 96 DPI, so 72000 gives 96.
        return ThousandthsToPointsAtDpi((float)a, 96f);
    }

    public static float ThousandthsFromPixelsAtDpi(float a, float b)
    {
        return a / b * 72000f;
    }

    public static float PixelsToThousandths(float a)
    {
        return a / 96f * 72000f;
    }

    public static Size SizeToPointsAtDpi(Size a, float b)
    {
        // Each dimension is divided by the DPI and multiplied by 72000, then truncated, so a width
        // of 96 at 96 DPI becomes 72000.
        return new Size(
            (int)ThousandthsFromPixelsAtDpi(a.Width, b),
            (int)ThousandthsFromPixelsAtDpi(a.Height, b));
    }

    public static Size SizeToPoints(Size a)
    {
        return new Size(
            (int)ThousandthsFromPixelsAtDpi(a.Width, 96f),
            (int)ThousandthsFromPixelsAtDpi(a.Height, 96f));
    }

    public static int FloatToThousandths(float a)
    {
        return (int)(a * 1000f);
    }

    public static float ThousandthsToFloat(int a)
    {
        return a / 1000f;
    }

    public static int FiftiethsFromFloat(float a)
    {
        return (int)(a * 50f);
    }

    public static float FiftiethsToFloat(int a)
    {
        return a / 50f;
    }

    public static int FiveHundredthsFromFloat(float a)
    {
        return (int)(a * 500f);
    }
    public static float FiveHundredthsToFloat(int a)
    {
        return a / 500f;
    }

    /// <summary>
    /// Converts the specified <see cref="Rectangle"/> to <see cref="RectangleF"/>.
    /// </summary>
    /// <param name="a">Measurement value.</param>
    public static RectangleF RectangleToFloat(Rectangle a)
    {
        // Every field is divided by 1000, so an X of 1500 becomes 1.5.
        return new RectangleF(ThousandthsToFloat(a.X), ThousandthsToFloat(a.Y), ThousandthsToFloat(a.Width), ThousandthsToFloat(a.Height));
    }

    /// <summary>
    /// Converts the specified <see cref="Point"/> to <see cref="PointF"/>.
    /// </summary>
    /// <param name="a">Measurement value.</param>
    public static PointF PointToFloat(Point a)
    {
        return new PointF(ThousandthsToFloat(a.X), ThousandthsToFloat(a.Y));
    }

    /// <summary>
    /// Converts the specified <see cref="Size"/> to <see cref="SizeF"/>.
    /// </summary>
    /// <param name="a">Measurement value.</param>
    public static SizeF SizeToFloat(Size a)
    {
        return new SizeF(ThousandthsToFloat(a.Width), ThousandthsToFloat(a.Height));
    }

    /// <summary>
    /// Converts the specified <see cref="RectangleF"/> to <see cref="Rectangle"/>.
    /// </summary>
    /// <param name="a">Measurement value.</param>
    public static Rectangle RectangleFToInt(RectangleF a)
    {
        // Every field is multiplied by 1000 and truncated, so 1.2345 becomes 1234.
        return new Rectangle(FloatToThousandths(a.X), FloatToThousandths(a.Y), FloatToThousandths(a.Width), FloatToThousandths(a.Height));
    }

    /// <summary>
    /// Converts the specified <see cref="PointF"/> to <see cref="Point"/>.
    /// </summary>
    /// <param name="a">Measurement value.</param>
    public static Point PointFToInt(PointF a)
    {
        return new Point(FloatToThousandths(a.X), FloatToThousandths(a.Y));
    }

    public static float ThousandthsToPicasFloat(int a)
    {
        // 12000 thousandths gives 1.
        return a / 1000f / 12f;
    }
    /// <summary>
    /// Returns the specified <see cref="Color"/> as a fully opaque <see cref="System.Drawing.Color"/>.
    /// </summary>
    public static Color OpaqueColor(Color a)
    {
        // The alpha channel is replaced by 255 while R, G and B are kept.
        return System.Drawing.Color.FromArgb(255, a.R, a.G, a.B);
    }
    #endregion

    #region Utils
    public static double FixedPointToDouble(int a)
    {
        // 65536 becomes 1.0 and 32768 becomes 0.5.
        return a / (double)65536;
    }

    public static int DoubleToFixedPoint(double a)
    {
        // The upper bound is 32768 - 1/65536, so a clamped maximum times 65536 is exactly
        // 2147483647.
        if (a > 32767.99998474121)
            a = 32767.99998474121;
        else if (a < -32768.99998474121)
            a = -32768.99998474121;
        // For example, 1.5 becomes 98304.
        return IoUtil.RoundToInt(a * 65536);
    }
    #endregion
}
