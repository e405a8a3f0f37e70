/*
 * Converts lengths among points, inches, millimeters, centimeters, picas, twips, pixels and Emu,
 * plus scaled-integer and 16.16 fixed-point encodings. Points are the hub: most conversions go
 * through PointsPerInch, and the private factor helpers derive the twips, Emu and metric factors
 * from it, so changing that public field changes them. The pixel conversions with a hard-coded 96,
 * and the fixed 20, 12 and 12700 multipliers, do not move with it. Rounded variants pass their
 * result through ConversionUtilities.RoundToInt. BookmarkSource separately exposes three bookmark
 * CSS properties of a style.
 */
using System;

internal static class UnitConversion
{
	/// <summary>
	/// Public and writable; every derived factor below reads it on each call.
	/// </summary>
	public static double PointsPerInch = 72.0;

	public static double PointsToPixels(double points)
	{
		return ScaleFromPoints(points, 96.0);
	}

	/// <summary>
	/// With 72 points per inch, 18 points at resolution 96 gives 18 / 72 * 96 = 24.
	/// </summary>
	public static double ScaleFromPoints(double points, double resolution)
	{
		double result = points / PointsPerInch;
		return result * resolution;
	}

	public static int PointsToPixelsRounded(double points)
	{
		return ConversionUtilities.RoundToInt(PointsToPixels(points));
	}

	public static int ScaleFromPointsRounded(double points, double resolution)
	{
		return ConversionUtilities.RoundToInt(ScaleFromPoints(points, resolution));
	}

	/// <summary>
	/// Rounds up and then floors at 1, so 0.1 point at 96 (about 0.133) and any zero or negative
	/// input all yield 1.
	/// </summary>
	public static int ScaleFromPointsAtLeastOne(double points, double resolution)
	{
		return Math.Max((int)Math.Ceiling(ScaleFromPoints(points, resolution)), 1);
	}

	public static PixelPoint ScaleSizeToPixels(FloatPoint size, float scale, double resolution)
	{
		// Both checks run before any conversion; the scale is applied in float before the product
		// is widened to double.
		if (scale <= 0f)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923530624));
		}
		if (resolution <= 0.0)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923530603));
		}
		return new PixelPoint(ScaleFromPointsRounded((double)(size.GetX() * scale), resolution), ScaleFromPointsRounded((double)(size.GetY() * scale), resolution));
	}

	public static double PointsToMicrometers(double points)
	{
		// PointsPerMicrometer is computed in float, so one millimeter (about 2.835 points) comes
		// back only approximately as 1000.
		return points / PointsPerMicrometer();
	}

	public static int PointsToMicrometersRounded(double points)
	{
		return ConversionUtilities.RoundToInt(PointsToMicrometers(points));
	}

	/// <summary>
	/// Treats the value as being at 96 per inch, so 96 becomes 72 points.
	/// </summary>
	public static double DipToPoints(double value)
	{
		return ToPoints(value, 96.0);
	}

	public static FloatRect DipToPointsMargin(FloatRect margin)
	{
		return FloatRect.FromLTRB((float)DipToPoints((double)margin.GetLeft()), (float)DipToPoints((double)margin.GetTop()), (float)DipToPoints((double)margin.GetRight()), (float)DipToPoints((double)margin.GetBottom()));
	}

	public static double ToPoints(double value, double resolution)
	{
		return value / resolution * PointsPerInch;
	}

	public static int RatioToTwipsRounded(double value, double divisor)
	{
		// TwipsPerInch is 1440 at 72 points per inch, so value 1 over divisor 2 gives 720.
		return ConversionUtilities.RoundToInt(value / divisor * TwipsPerInch());
	}

	public static int ScaleRatioRounded(double value, double divisor, double factor)
	{
		double product = value * factor;
		return ConversionUtilities.RoundToInt(product / divisor);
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

	public static int MillimetersToTwipsRounded(double millimeters)
	{
		return ConversionUtilities.RoundToInt(millimeters * TwipsPerMillimeter());
	}

	public static int MillimetersToPixelsRounded(double millimeters)
	{
		return ConversionUtilities.RoundToInt(MillimetersToPixels(millimeters));
	}

	/// <summary>
	/// Uses a fixed 96 per inch and 25.4 millimeters per inch, independent of PointsPerInch; 25.4
	/// millimeters give 96.
	/// </summary>
	public static double MillimetersToPixels(double millimeters)
	{
		return millimeters * 96.0 / 25.4;
	}

	public static double InchesToPixels(double inches)
	{
		return inches * 96.0;
	}

	public static double CentimetersToPoints(double centimeters)
	{
		return centimeters * PointsPerCentimeter();
	}

	public static double PicasToPoints(double picas)
	{
		return picas * 12.0;
	}

	/// <summary>
	/// Multiplies by 2.4, so 100 gives 240; UnscalePercent240 divides by 240 instead, so it does
	/// not undo this.
	/// </summary>
	public static int ScalePercent240Rounded(int value)
	{
		return ConversionUtilities.RoundToInt((double)value * 240.0 / 100.0);
	}

	public static double PointsToPicas(double points)
	{
		return points / 12.0;
	}

	public static int PointsToHalfPointsRounded(double points)
	{
		return ConversionUtilities.RoundToInt(points * 2.0);
	}

	public static double HalfPointsToPoints(int halfPoints)
	{
		return (double)halfPoints / 2.0;
	}

	public static int PointsToEighthPointsRounded(double points)
	{
		return ConversionUtilities.RoundToInt(points * 8.0);
	}

	public static double EighthPointsToPoints(int eighthPoints)
	{
		return (double)eighthPoints / 8.0;
	}

	public static int ScaleByTwoPointFiveRounded(int value)
	{
		return ConversionUtilities.RoundToInt((double)value * 2.5);
	}

	public static int PointsToTwipsRounded(double points)
	{
		return ConversionUtilities.RoundToInt(points * 20.0);
	}

	public static double TwipsToPoints(int twips)
	{
		return (double)twips / 20.0;
	}

	public static double TwipsToPoints(double twips)
	{
		return twips / 20.0;
	}

	public static double TwipsToMillimeters(int twips)
	{
		return (double)twips / TwipsPerMillimeter();
	}

	public static double UnscalePercent240(int value)
	{
		return (double)value / 240.0;
	}

	/// <summary>
	/// 1440 twips become 72 points and then 96 pixels.
	/// </summary>
	public static int TwipsToPixelsRounded(int twips)
	{
		return PointsToPixelsRounded(TwipsToPoints(twips));
	}

	public static int InchesToTwipsRounded(double inches)
	{
		return ConversionUtilities.RoundToInt(inches * TwipsPerInch());
	}

	public static int EmuToTwipsRounded(int emu)
	{
		// 635 is 12700 per point divided by 20 twips per point, so 1270 gives 2.
		return ConversionUtilities.RoundToInt((double)emu / 635.0);
	}

	public static int TwipsToEmuRounded(int twips)
	{
		return ConversionUtilities.RoundToInt((double)twips * 635.0);
	}

	public static int PointsToEmuRounded(double points)
	{
		return ConversionUtilities.RoundToInt(points * 12700.0);
	}

	public static FloatRect MarginToEmuRounded(FloatRect margin)
	{
		return FloatRect.FromLTRB(PointsToEmuRounded((double)margin.GetLeft()), PointsToEmuRounded((double)margin.GetTop()), PointsToEmuRounded((double)margin.GetRight()), PointsToEmuRounded((double)margin.GetBottom()));
	}

	public static double EmuToPoints(int emu)
	{
		return (double)emu / 12700.0;
	}

	public static double EmuToPoints(double emu)
	{
		return emu / 12700.0;
	}

	public static FloatRect MarginEmuToPoints(FloatRect margin)
	{
		// Converts X, Y, width and height through the four-value constructor, unlike the
		// FromLTRB-based margin helpers.
		return new FloatRect((float)EmuToPoints((double)margin.GetLeft()), (float)EmuToPoints((double)margin.GetTop()), (float)EmuToPoints((double)margin.GetWidth()), (float)EmuToPoints((double)margin.GetHeight()));
	}

	public static double PixelsToEmu(int pixels)
	{
		// 96 pixels become 72 points and then 914400 after rounding; the rounded integer is
		// returned widened to double.
		return PointsToEmuRounded(DipToPoints((double)pixels));
	}

	public static double PixelsToEmuAtDpi(int pixels, double resolution)
	{
		return PointsToEmuRounded(ToPoints(pixels, resolution));
	}

	public static FloatRect MarginPixelsToEmuAtDpi(FloatRect margin, double resolution)
	{
		// Each edge is truncated to int before conversion, so fractional pixel edges lose their
		// fraction.
		return FloatRect.FromLTRB((float)PixelsToEmuAtDpi((int)margin.GetLeft(), resolution), (float)PixelsToEmuAtDpi((int)margin.GetTop(), resolution), (float)PixelsToEmuAtDpi((int)margin.GetRight(), resolution), (float)PixelsToEmuAtDpi((int)margin.GetBottom(), resolution));
	}

	public static FloatRect MarginPixelsToEmu(FloatRect margin)
	{
		return new FloatRect((float)PixelsToEmu((int)margin.GetLeft()), (float)PixelsToEmu((int)margin.GetTop()), (float)PixelsToEmu((int)margin.GetWidth()), (float)PixelsToEmu((int)margin.GetHeight()));
	}

	public static double EmuToInches(int emu)
	{
		return (double)emu / EmuPerInch();
	}

	public static float EmuToPixels(int emu)
	{
		// 12700 becomes 1 point and then about 1.333 pixels.
		return (float)PointsToPixels((double)emu / 12700.0);
	}

	public static FloatRect MarginEmuToPixels(FloatRect margin)
	{
		return FloatRect.FromLTRB(EmuToPixels((int)margin.GetLeft()), EmuToPixels((int)margin.GetTop()), EmuToPixels((int)margin.GetRight()), EmuToPixels((int)margin.GetBottom()));
	}

	public static double EmuToMillimeters(int emu)
	{
		return (double)emu / EmuPerMillimeter();
	}

	public static int ScaleToThousandthsRounded(double value, double factor)
	{
		// ThousandthsPerInch is 72000, so with factor 96 a value of 750 gives 72000 / 72000 = 1.
		return ConversionUtilities.RoundToInt(factor * value / ThousandthsPerInch());
	}

	public static int PixelsToThousandthsRounded(int pixels)
	{
		return ScaleToThousandthsRounded((double)pixels, 96.0);
	}

	public static int ToThousandthsRounded(double value)
	{
		return ConversionUtilities.RoundToInt(value * 1000.0);
	}

	public static float ThousandthsToFloat(int value)
	{
		return (float)value / 1000f;
	}

	public static int TimesFifty(int value)
	{
		return value * 50;
	}

	public static int DivideByFifty(int value)
	{
		// Integer division truncates toward zero, so 149 gives 2 and -149 gives -2.
		return value / 50;
	}

	public static int ToFiveHundredthsRounded(double value)
	{
		return ConversionUtilities.RoundToInt(value * 500.0);
	}

	public static float FiveHundredthsToFloat(int value)
	{
		return (float)value / 500f;
	}

	public static FloatRect ToFloatMargin(IntRectangle margin)
	{
		return new FloatRect(ThousandthsToFloat(margin.GetLeft()), ThousandthsToFloat(margin.GetTop()), ThousandthsToFloat(margin.GetWidth()), ThousandthsToFloat(margin.GetHeight()));
	}

	public static Offset2D ToFloatPair(IntPoint point)
	{
		return new Offset2D(ThousandthsToFloat(point.GetX()), ThousandthsToFloat(point.GetY()));
	}

	public static FloatPoint ToFloatSize(PixelPoint size)
	{
		return new FloatPoint(ThousandthsToFloat(size.GetX()), ThousandthsToFloat(size.GetY()));
	}

	public static IntRectangle ToDoubleMargin(FloatRect margin)
	{
		return new IntRectangle(ToThousandthsRounded((double)margin.GetX()), ToThousandthsRounded((double)margin.GetY()), ToThousandthsRounded((double)margin.GetWidth()), ToThousandthsRounded((double)margin.GetHeight()));
	}

	public static IntPoint ToDoublePair(Offset2D point)
	{
		return new IntPoint(ToThousandthsRounded((double)point.GetX()), ToThousandthsRounded((double)point.GetY()));
	}

	public static float ThousandthsToPicas(int value)
	{
		// 12000 gives 12 after the first division and 1 after the second.
		float result = ((float)value / 1000f) / 12f;
		return result;
	}

	public static ArgbColor NormalizeValue(ArgbColor color)
	{
		// An empty color is returned as it is; otherwise a new color is built from red, green and
		// blue only, so no other component of the input is carried over.
		if (color.IsEmpty())
		{
			return color;
		}
		return new ArgbColor(color.GetRed(), color.GetGreen(), color.GetBlue());
	}

	public static double FixedPointToDouble(int value)
	{
		// Reads a 16.16 fixed-point value: 65536 gives 1.0 and 98304 gives 1.5.
		return (double)value / 65536.0;
	}

	public static int DoubleToFixedPoint(double a)
	{
		// The upper bound times 65536 is exactly 2147483647, so clamping keeps large inputs from
		// exceeding int.MaxValue before rounding.
		if (a > 32767.99998474121)
		{
			a = 32767.99998474121;
		}
		else if (a < -32768.99998474121)
		{
			a = -32768.99998474121;
		}
		return ConversionUtilities.RoundToInt(a * 65536.0);
	}

	public static double MillisecondsToMinutes(double value)
	{
		// Divides by 60000 and then passes the result through AngleMath.ToRadians;
		// MinutesToMilliseconds applies ToDegrees first and then multiplies, so the two invert
		// each other.
		return AngleMath.ToRadians(value / 60000.0);
	}

	public static double MinutesToMilliseconds(double value)
	{
		return AngleMath.ToDegrees(value) * 60000.0;
	}

	/// <summary>
	/// This pair skips the angle conversion and only scales by 60000.
	/// </summary>
	public static double MinutesToMillisecondsRaw(double value)
	{
		return value * 60000.0;
	}

	public static double MillisecondsToMinutesRaw(double value)
	{
		return value / 60000.0;
	}

	public static float PointsPerHundredth()
	{
		// At 72 points per inch these are 0.72 and 0.072, computed in float.
		return (float)PointsPerInch * 0.01f;
	}

	public static float PointsPerThousandth()
	{
		return (float)PointsPerInch * 0.001f;
	}

	/// <summary>
	/// At 72 points per inch this is about 2.835; the tenth, hundredth and thousandth variants
	/// below scale it in float.
	/// </summary>
	private static double PointsPerMillimeter()
	{
		return PointsPerInch / 25.4;
	}

	public static float PointsPerTenthOfMillimeter()
	{
		return (float)PointsPerMillimeter() * 0.1f;
	}

	public static float PointsPerHundredthOfMillimeter()
	{
		return (float)PointsPerMillimeter() * 0.01f;
	}

	public static float PointsPerMicrometer()
	{
		return (float)PointsPerMillimeter() * 0.001f;
	}

	private static double PointsPerCentimeter()
	{
		return PointsPerMillimeter() * 10.0;
	}

	/// <summary>
	/// At 72 points per inch these give 1440 twips per inch, about 56.69 twips per millimeter,
	/// 914400 Emu per inch and 36000 Emu per millimeter.
	/// </summary>
	private static double TwipsPerInch()
	{
		return 20.0 * PointsPerInch;
	}

	private static double TwipsPerMillimeter()
	{
		return 20.0 * PointsPerMillimeter();
	}

	private static double EmuPerInch()
	{
		return 12700.0 * PointsPerInch;
	}

	private static double EmuPerMillimeter()
	{
		return 12700.0 * PointsPerMillimeter();
	}

	private static int ThousandthsPerInch()
	{
		// Truncates to int, giving 72000 at 72 points per inch.
		return (int)(1000.0 * PointsPerInch);
	}
}
internal sealed partial class BookmarkSource : StyleBase
{
	/// <summary>
	/// Builds a source over the given style; the getters below read its CSS properties through
	/// GetLength and GetValue.
	/// </summary>
	internal static BookmarkSource Create(CssStyle style)
	{
		return new BookmarkSource(style);
	}

	public CssLength GetBookmarkLevel()
	{
		return GetLength(CssProperty.BookmarkLevel);
	}

	/// <summary>
	/// Target and label are wrapped by NamedEntry5.Create and EntryList2.Create rather than
	/// returned raw.
	/// </summary>
	public NamedEntry5 GetBookmarkTarget()
	{
		return NamedEntry5.Create(GetValue(CssProperty.BookmarkTarget));
	}

	public EntryList2 GetBookmarkLabel()
	{
		return EntryList2.Create(GetValue(CssProperty.BookmarkLabel));
	}
}
