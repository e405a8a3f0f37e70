/*
 * Converts between typographic, screen and document units with static arithmetic. Points are the
 * hub: pixel conversions go through points at 72 per inch, with 96 DPI when no DPI is given. Twips
 * (1440 per inch), EMU (12700 per point), millimetres and scaled integer forms build on the same
 * formulas. Methods returning int pass the double result to GeneralUtils.RoundToInt. Rectangle
 * helpers convert each edge or dimension separately.
 */
using System;
using System.Drawing;

internal static class UnitConverter2
{
    public static double PointsToPixels(double a) //method to convert from points to pixels
    {
        return PointsToPixelsAtDpi(a, 96);
    }

    public static double PointsToPixelsAtDpi(double a, double b) //method to convert from points to pixels
    {
        // Worked example: 12 pt at 96 DPI gives 12 / 72 * 96 = 16 px.
        return a / 72 * b;
    }

    public static int PointsToPixelsRounded(double a) //method to convert from points to pixels
    {
        return GeneralUtils.RoundToInt(PointsToPixels(a));
    }

    public static int PointsToPixelsRoundedAtDpi(double a, double b) //method to convert from points to pixels
    {
        return GeneralUtils.RoundToInt(PointsToPixelsAtDpi(a, b));
    }

    public static int PointsToPixelsMinOne(double a, double b) //method to convert from points to pixels
    {
        // The ceiling and lower bound guarantee at least one pixel. For example, 0.1 pt at 96 DPI
        // is 0.133 px, which becomes 1, and zero or negative input also yields 1.
        return Math.Max((int) Math.Ceiling(PointsToPixelsAtDpi(a, b)), 1);
    }

    public static Size ScaleSizeFToSize(SizeF a, float b, double c)
    {
        // Both the scale factor and the DPI must be positive, otherwise
        // ArgumentOutOfRangeException is thrown before any arithmetic.
        if (b <= 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522891309));
        }

        if (c <= 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522891286));
        }

        // Scale is applied in points before conversion. A 72x36 size with scale 2 at 96 DPI gives
        // 144x72 pt, which becomes 192x96 px.
        return new Size(PointsToPixelsRoundedAtDpi(a.Width * b, c), PointsToPixelsRoundedAtDpi(a.Height * b, c));
    }

    public static double HundredthsMmToPoints(double a)
    {
        return a / 0.0028346457984298468;
    }

    public static int HundredthsMmToPixels(double a)
    {
        return GeneralUtils.RoundToInt(HundredthsMmToPoints(a));
    }

    public static double PixelsToPoints(double a) //method to convert from pixels to points
    {
        return PixelsToPointsAtDpi(a, 96);
    }

    public static float PixelsToPointsSingle(double a) //method to convert from pixels to points
    {
        return (float) PixelsToPointsAtDpi(a, 96);
    }

    public static RectangleF PixelsRectangleToPoints(RectangleF a) //method to convert from pixels to points
    {
        // Uses FromLTRB, so each edge is converted and width and height come out of the converted
        // edges.
        return RectangleF.FromLTRB((float) PixelsToPoints(a.Left), (float) PixelsToPoints(a.Top), (float) PixelsToPoints(a.Right), (float) PixelsToPoints(a.Bottom));
    }

    public static double PixelsToPointsAtDpi(double a, double b) //method to convert from pixels to points
    {
        // 96 px at 96 DPI gives 72 pt. A zero DPI divides a double by zero and yields infinity or
        // NaN rather than throwing.
        return a / b * 72;
    }

    public static int PixelsToTwipsAtDpi(double a, double b) //method to convert from pixels to twips
    {
        // 96 px at 96 DPI gives 1440 twips.
        return GeneralUtils.RoundToInt(a / b * 1440);
    }

    public static int ScaleAndRound(double a, double b, double c)
    {
        // The second argument is the divisor and the third is the multiplier: (10, 4, 6) gives 10
        // * 6 / 4 = 15.
        return GeneralUtils.RoundToInt(a * c / b);
    }

    public static double InchesToPoints(double a) //method to convert from inches
    {
        return a * 72;
    }

    public static double PointsToInches(double a)
    {
        return a / 72;
    }

    public static double MillimetersToPoints(double a)
    {
        return a * (72 / 25.4);
    }

    public static int MillimetersToTwips(double a)
    {
        // 1440 * 10 is integer 14400, then divided by 254.0 gives about 56.69 twips per mm, so
        // 25.4 mm gives 1440.
        return GeneralUtils.RoundToInt(a * (1440 * 10 / 254d));
    }

    public static int MillimetersToPixelsRounded(double a)
    {
        return GeneralUtils.RoundToInt(MillimetersToPixels(a));
    }

    public static double MillimetersToPixels(double a)
    {
        // 25.4 mm gives 96 px, one inch at the fixed 96 DPI.
        return a * 96 / 25.4;
    }

    public static double InchesToPixels(double a)
    {
        return a * 96;
    }

    public static double CentimetersToPoints(double a) //method to convert from cm to points
    {
        return a * (72 / 2.54);
    }

    public static double PicasToPoints(double a)
    {
        return a * 12;
    }

    public static int HundredthsInchToTwips(int a)
    {
        // Worked example: 100 gives 100 * 240 / 100 = 240.
        return GeneralUtils.RoundToInt(a * 240d / 100d);
    }

    public static double PointsToPicas(double a)
    {
        return a / 12;
    }

    public static int ToHalfUnitsRounded(double a)
    {
        return GeneralUtils.RoundToInt(a * 2);
    }

    public static double HalfUnitsToUnits(int a)
    {
        return a / 2.0;
    }

    public static int EighthPointsRounded(double a)
    {
        return GeneralUtils.RoundToInt(a * 8);
    }

    public static double EighthPointsToPoints(int a)
    {
        return a / 8.0;
    }

    public static int ScaleByTwoPointFiveRounded(int a)
    {
        return GeneralUtils.RoundToInt(a * 2.5);
    }

    public static int TwentiethsRounded(double a) //method to convert from points to twips(1/20 of points)
    {
        return GeneralUtils.RoundToInt(a * 20);
    }

    public static double TwentiethsToPoints(int a) //method to convert from twips to points
    {
        return a / 20.0;
    }

    public static double TwentiethsToPoints(double a) //method to convert from twips to points
    {
        return a / 20.0;
    }

    public static double TwipsToMillimeters(int a)
    {
        return a / (1440 * 10 / 254d);
    }

    public static double ScaledTwipsToUnits(int a)
    {
        return a / 240d;
    }

    public static int TwentiethsToPixelsRounded(int a) //method to convert from Twips to pixel
    {
        // 20 twentieths is 1 pt, which is 1.333 px before rounding.
        return PointsToPixelsRounded(TwentiethsToPoints(a));
    }

    public static int InchesToTwips(double a)
    {
        return GeneralUtils.RoundToInt(a * 1440);
    }

    public static int EmuToTwips(int a)
    {
        // 635 EMU is exactly one twip, so TwipsToEmu reverses this up to rounding.
        return GeneralUtils.RoundToInt(a / 635d);
    }

    public static int TwipsToEmu(int a)
    {
        return GeneralUtils.RoundToInt(a * 635d);
    }

    public static int PointsToEmu(double a) //method to convert from points to EMU
    {
        return GeneralUtils.RoundToInt(a * 12700);
    }

    public static RectangleF PointsRectangleToEmu(RectangleF a) //method to convert from points to EMU
    {
        // Each edge is rounded to a whole EMU and then stored back as float.
        return RectangleF.FromLTRB((float) PointsToEmu(a.Left), (float) PointsToEmu(a.Top), (float) PointsToEmu(a.Right), (float) PointsToEmu(a.Bottom));
    }

    public static double EmuToPoints(int a) //method to convert from EMU to Points
    {
        return a / 12700d;
    }

    public static double EmuToPoints(double a) //method to convert from EMU to Points
    {
        return a / 12700d;
    }

    public static RectangleF EmuRectangleToPoints(RectangleF a)
    {
        // Unlike most rectangle helpers here, this one keeps the position-and-size form and
        // converts width and height directly rather than the right and bottom edges.
        return new RectangleF((float) EmuToPoints(a.Left), (float) EmuToPoints(a.Top), (float) EmuToPoints(a.Width), (float) EmuToPoints(a.Height));
    }

    public static double PixelsToEmu(int a)
    {
        // 1 px becomes 0.75 pt and then 9525 EMU. The double result is always a whole number
        // because PointsToEmu returns int.
        return PointsToEmu(PixelsToPoints(a));
    }

    public static double PixelsToEmuAtDpi(int a, double b)
    {
        return PointsToEmu(PixelsToPointsAtDpi(a, b));
    }

    public static RectangleF PixelsRectangleToEmuAtDpi(RectangleF a, double b)
    {
        // Each edge is cast to int first, which truncates toward zero, so 1.9 becomes 1 before
        // conversion.
        return RectangleF.FromLTRB((float) PixelsToEmuAtDpi((int) a.Left, b), (float) PixelsToEmuAtDpi((int) a.Top, b), (float) PixelsToEmuAtDpi((int) a.Right, b), (float) PixelsToEmuAtDpi((int) a.Bottom, b));
    }

    public static RectangleF PixelsRectangleToEmu(RectangleF a)
    {
        return new RectangleF((float) PixelsToEmu((int) a.Left), (float) PixelsToEmu((int) a.Top), (float) PixelsToEmu((int) a.Width), (float) PixelsToEmu((int) a.Height));
    }

    public static double EmuToInches(int a) //method to convert from EMU to in 
    {
        return a / 914400d; //914400 - 1 inche
    }

    public static float EmuToPixelsSingle(int a)
    {
        // 12700 EMU is 1 pt, which becomes about 1.333 px at 96 DPI.
        return (float) PointsToPixels(a / 12700d);
    }

    public static RectangleF EmuRectangleToPixels(RectangleF a)
    {
        return RectangleF.FromLTRB(EmuToPixelsSingle((int) a.Left), EmuToPixelsSingle((int) a.Top), EmuToPixelsSingle((int) a.Right), EmuToPixelsSingle((int) a.Bottom));
    }

    public static double HundredthsDegreeToDegrees(int a)
    {
        return a / 36000.00000000001;
    }

    public static int ThousandthsPointToPixelsAtDpi(double a, double b)
    {
        // 72000 thousandths of a point at 96 DPI gives 96 px.
        return GeneralUtils.RoundToInt(b * a / 72000.0);
    }

    public static int ThousandthsPointToPixels(int a)
    {
        return ThousandthsPointToPixelsAtDpi(a, 96);
    }

    public static int ThousandthsRounded(double a)
    {
        return GeneralUtils.RoundToInt(a * 1000);
    }

    public static float ThousandthsToUnits(int a)
    {
        return a / 1000f;
    }

    public static int MultiplyByFifty(int a)
    {
        return a * 50;
    }

    public static int FiftiethsToUnits(int a)
    {
        // Integer division truncates toward zero: 99 gives 1 and -99 gives -1.
        return a / 50;
    }

    public static int FiveHundredthsRounded(double a)
    {
        return GeneralUtils.RoundToInt(a * 500);
    }

    public static float FiveHundredthsToUnits(int a)
    {
        return a / 500f;
    }

    public static RectangleF ThousandthsRectangleToRectangleF(Rectangle a)
    {
        return new RectangleF(ThousandthsToUnits(a.X), ThousandthsToUnits(a.Y), ThousandthsToUnits(a.Width), ThousandthsToUnits(a.Height));
    }

    public static PointF ThousandthsPointToPointF(Point a)
    {
        return new PointF(ThousandthsToUnits(a.X), ThousandthsToUnits(a.Y));
    }

    public static SizeF ThousandthsSizeToSizeF(Size a)
    {
        return new SizeF(ThousandthsToUnits(a.Width), ThousandthsToUnits(a.Height));
    }

    public static Rectangle ToThousandthsRectangle(RectangleF a)
    {
        return new Rectangle(ThousandthsRounded(a.X), ThousandthsRounded(a.Y), ThousandthsRounded(a.Width), ThousandthsRounded(a.Height));
    }

    public static Point ToThousandthsPoint(PointF a)
    {
        return new Point(ThousandthsRounded(a.X), ThousandthsRounded(a.Y));
    }

    public static float ThousandthsToPicas(int a)
    {
        // 12000 gives 12 pt and then 1 pica.
        return a/1000f/12;
    }

    public static ArgbColor CloneIfInvalid(ArgbColor color)
    {
        // A non-empty color is rebuilt from its red, green and blue channels only. An empty color
        // is returned as is.
        if (!color.IsEmpty())
        {
            return new ArgbColor(color.GetRed(), color.GetGreen(), color.GetBlue());
        }

        return color;
    }

    public static double FixedPointToDouble(int a)
    {
        // 16.16 fixed point: 65536 gives 1.0 and 98304 gives 1.5.
        return a/(double) (1 << 16); //0x00010000
    }

    public static int DoubleToFixedPoint(double a)
    {
        // Input is clamped before scaling. The upper bound times 65536 is just under 2147483647,
        // keeping large positives near the int maximum. 1.5 gives 98304.
        a = a > 32767.99998474121d ? 32767.99998474121d : (a < -32768.99998474121d ? -32768.99998474121d : a);
        return GeneralUtils.RoundToInt(a*(1 << 16)); //0x00010000
    }

    public static double OoxmlUnitsToNormalizedDegrees(double a)
    {
        // Divides by 60000 units per degree and then passes the degrees to
        // AngleConverter.ToRadians: 5400000 gives 90 before that call.
        return AngleConverter.ToRadians(a/60000d);
    }

    public static double DegreesToNormalizedOoxmlUnits(double a)
    {
        // Passes the input through AngleConverter.ToDegrees first, then scales by 60000.
        return AngleConverter.ToDegrees(a)*60000;
    }

    public static double DegreesToOoxmlUnits(double a)
    {
        return a*60000;
    }

    public static double OoxmlUnitsToDegrees(double a)
    {
        return a/60000d;
    }
}
