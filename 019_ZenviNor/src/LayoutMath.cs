/*
 * Converts between layout units and works out placement for content laid out at an orientation of
 * 0, 90, 180 or 270 degrees. The unit helpers are pure arithmetic on points, at 72 points per
 * inch. The placement helpers read and write state on an IRenderOptions object and switch on its
 * orientation to choose which axis a step uses and in which direction. Before any method here
 * writes a new position, it copies the current one into the stroke, so the stroke always holds the
 * point just left. In the position steppers, a step along X is ScaleByPointSix of ScaleX and a
 * step along Y is ScaleByOneAndHalf of ScaleY.
 */
using System;

/// <summary>
/// Has only static members and no fields, so each result depends only on the arguments and the
/// objects passed in.
/// </summary>
internal sealed class LayoutMath
{
	/// <summary>
	/// Returns 4/3, about 1.3333, so 12 points correspond to 16 pixels.
	/// </summary>
	public static float PixelsPerPoint()
	{
		return 16f / 12f;
	}

	/// <summary>
	/// Uses 72 points per inch, so 0.5 inch gives 36 points.
	/// </summary>
	public static float InchesToPoints(float x)
	{
		return x * 72f;
	}

	/// <summary>
	/// 28.346457 is 72 divided by 2.54, so 2 cm gives about 56.69 points.
	/// </summary>
	public static float CentimetersToPoints(float x)
	{
		return x * 28.346457f;
	}

	/// <summary>
	/// Uses the per-centimetre factor divided by 10, so 10 mm gives about 28.35 points.
	/// </summary>
	public static float MillimetersToPoints(float x)
	{
		return x * 28.346457f / 10f;
	}

	/// <summary>
	/// Divides the per-centimetre factor by 100, so 100 tenths (10 mm) gives about 28.35 points.
	/// </summary>
	public static float TenthMillimetersToPoints(float x)
	{
		return x * 28.346457f / 100f;
	}

	/// <summary>
	/// Inverse of MillimetersToPoints: about 28.35 points gives 10 mm.
	/// </summary>
	public static float PointsToMillimeters(float x)
	{
		return x / 2.8346457f;
	}

	/// <summary>
	/// Only Millimeters and TenthMillimeters are converted, each after writing a resource string to
	/// standard output. Any other Brush6 value passes topX through unchanged, as a value already in
	/// points.
	/// </summary>
	public static float ConvertFromUnit(float topX, Brush6 units)
	{
		switch (units)
		{
		case Brush6.Millimeters:
			Console.Out.WriteLine(ResourceStrings2.GetString(-922788272));
			return MillimetersToPoints(topX);
		case Brush6.TenthMillimeters:
			Console.Out.WriteLine(ResourceStrings2.GetString(-922788300));
			return TenthMillimetersToPoints(topX);
		default:
			return topX;
		}
	}

	/// <summary>
	/// Float division, so x of 0 yields infinity rather than an exception; 96 gives 0.75.
	/// </summary>
	public static float SeventyTwoPerValue(float x)
	{
		return 72f / x;
	}

	/// <summary>
	/// 100 gives 24.
	/// </summary>
	public static float ApplyTwentyFourPercent(float x)
	{
		return x * 0.24f;
	}

	/// <summary>
	/// y is converted to float before dividing; x 2 and y 4 give 72 * 0.5 = 36.
	/// </summary>
	public static float SpreadAcrossCount(float x, int y)
	{
		return 72f * (x / y);
	}

	/// <summary>
	/// The factor for horizontal steps from ScaleX; 10 gives 6.
	/// </summary>
	public static float ScaleByPointSix(float x)
	{
		return x * 0.6f;
	}

	/// <summary>
	/// Inverse of ScaleByPointSix: 6 gives 10.
	/// </summary>
	public static float ScaleByFiveThirds(float x)
	{
		return x * 1.6666666f;
	}

	/// <summary>
	/// Equals 5x / (3y); x 3 and y 1 give 5.
	/// </summary>
	public static float RatioOfProduct(float x, float y)
	{
		return (120f * x) / (72f * y);
	}

	/// <summary>
	/// The factor for vertical steps from ScaleY; 2 gives 3.
	/// </summary>
	public static float ScaleByOneAndHalf(float x)
	{
		return x * 1.5f;
	}

	/// <summary>
	/// Inverse of ScaleByOneAndHalf: 3 gives 2.
	/// </summary>
	internal static float DivideByOneAndHalf(float x)
	{
		return x / 1.5f;
	}

	/// <summary>
	/// x times 1.5 times ang; x 2 and ang 4 give 12.
	/// </summary>
	public static float ScaledOneAndHalfProduct(float x, float ang)
	{
		return x * ScaleByOneAndHalf(ang);
	}

	public static float ScaledSixTenthsProduct(float y, float ang)
	{
		return y * ScaleByPointSix(ang);
	}

	/// <summary>
	/// Equals 2x / (3 ang); x 72 and ang 2 give 24.
	/// </summary>
	public static float ProportionOfProduct(float x, float ang)
	{
		return (48f * x) / (72f * ang);
	}

	/// <summary>
	/// 12 gives 4.
	/// </summary>
	public static float FortyEightOver(int heightP)
	{
		return 48f / (float)heightP;
	}

	public static float DivideByTen(float x)
	{
		return x / 10f;
	}

	public static float ScaleByPointZeroSeven(float x)
	{
		return x * 0.070866145f;
	}

	public static float ScaleByFourteenPoint(float x)
	{
		return x * 14.111111f;
	}

	public static float TenOver(float emus)
	{
		return 10f / emus;
	}

	public static float PointsPerValue(float points)
	{
		return 72f / points;
	}

	/// <summary>
	/// Same result as PointsPerValue, but takes an int; 96 gives 0.75.
	/// </summary>
	public static float PointsPerCount(int pixels)
	{
		return 72f / (float)pixels;
	}

	/// <summary>
	/// Only val takes part in the result; 1024 gives 0.5.
	/// </summary>
	public static float ScaleFrom2048(int d, float val)
	{
		return val / 2048f;
	}

	/// <summary>
	/// Uses the same numerator as the grid step in SnapToGrid; 4 gives 30.
	/// </summary>
	public static float OneTwentyOver(float angl)
	{
		return 120f / angl;
	}

	/// <summary>
	/// 6 gives 50.
	/// </summary>
	public static float HundredTimesOverTwelve(float angl)
	{
		return 100f * angl / 12f;
	}

	/// <summary>
	/// Moves b to a multiple of 120 / rotationFactor. A remainder above half a step rounds up, and
	/// an exact half rounds down. With rotationFactor 4 the step is 30: 47 leaves 17 and becomes
	/// 60, while 44 leaves 14 and becomes 30. The C# % operator keeps the sign of b, so -47 leaves
	/// -17 and becomes -30.
	/// </summary>
	public static float SnapToGrid(float b, int rotationFactor)
	{
		float num = 120f / (float)rotationFactor;
		float num2 = b % num;
		if (num2 > num / 2f)
		{
			return b + (num - num2);
		}
		return b - num2;
	}

	/// <summary>
	/// Scales by 5/3 before snapping: d 27 with step 4 becomes 45, which leaves exactly half of 30
	/// and so snaps down to 30.
	/// </summary>
	public static float SnapScaledValue(float d, int step)
	{
		return SnapToGrid(ScaleByFiveThirds(d), step);
	}

	public static float ScaleByFourHundred(float x)
	{
		return x * 400f;
	}

	public static float ScaleByForty(float x)
	{
		return x * 40f;
	}

	/// <summary>
	/// Sets only the brush X; the brush Y is kept. Columns are Rotation, plus Alignment when the
	/// orientation is above 90, times 0.6 ScaleX, added to BaseOffset. With BaseOffset 10, Rotation
	/// 2, Alignment 5 and ScaleX 10, orientation 0 gives 22 and orientation 180 gives 52.
	/// </summary>
	public static void PositionLabelTop(IRenderOptions options)
	{
		float num = 0f;
		num = ((options.GetOrientation() <= 90) ? (options.GetBaseOffset() + options.GetRotation() * ScaleByPointSix(options.GetScaleX())) : (options.GetBaseOffset() + (options.GetRotation() + options.GetAlignment()) * ScaleByPointSix(options.GetScaleX())));
		options.SetBrush(new Offset2D(num, options.GetBrush().GetY()));
	}

	/// <summary>
	/// Sets only the brush Y. Orientations 0 and 270 count Priority lines of 1.5 ScaleY forward
	/// from Opacity. Every other orientation counts them back from Effect Red minus Saturation.
	/// </summary>
	public static void PositionLabelLeft(IRenderOptions options)
	{
		float num = 0f;
		num = ((options.GetOrientation() != 0 && options.GetOrientation() != 270) ? (options.GetEffect().GetRed() - options.GetEffect().GetSaturation() - options.GetPriority() * ScaleByOneAndHalf(options.GetScaleY())) : (options.GetOpacity() + options.GetPriority() * ScaleByOneAndHalf(options.GetScaleY())));
		options.SetBrush(new Offset2D(options.GetBrush().GetX(), num));
	}

	/// <summary>
	/// Rebuilds the layer at origin (0,0) and keeps its height. The width is (Alignment - Rotation)
	/// columns of 0.6 ScaleX at 0 or 180, and otherwise Effect Blue less Priority lines and
	/// Opacity.
	/// </summary>
	public static void ArrangeBoxVertical(IRenderOptions options)
	{
		float num = 0f;
		num = ((options.GetOrientation() != 0 && options.GetOrientation() != 180) ? (options.GetEffect().GetBlue() - options.GetPriority() * ScaleByOneAndHalf(options.GetScaleY()) - options.GetOpacity()) : ((options.GetAlignment() - options.GetRotation()) * ScaleByPointSix(options.GetScaleX())));
		options.SetLayer(new FloatRect(0f, 0f, num, options.GetLayer().GetHeight()));
	}

	/// <summary>
	/// Counterpart of ArrangeBoxVertical that sets the height and keeps the width, with the two
	/// formulas swapped between orientation groups.
	/// </summary>
	public static void ArrangeBoxHorizontal(IRenderOptions options)
	{
		float num = 0f;
		num = ((options.GetOrientation() != 0 && options.GetOrientation() != 180) ? ((options.GetAlignment() - options.GetRotation()) * ScaleByPointSix(options.GetScaleX())) : (options.GetEffect().GetBlue() - options.GetPriority() * ScaleByOneAndHalf(options.GetScaleY())));
		options.SetLayer(new FloatRect(0f, 0f, options.GetLayer().GetWidth(), num));
	}

	/// <summary>
	/// At 0 or 180 the result is 2/3 of (adjustment Blue - 36) / ScaleY, rounded, minus Priority:
	/// Blue 108, ScaleY 2 and Priority 3 give 24 - 3 = 21. Otherwise it is the column span in
	/// points divided by the line height: Alignment 12, Rotation 2, ScaleX 10 and ScaleY 4 give 60
	/// / 6 = 10. Math.Round rounds exact halves to even.
	/// </summary>
	public static int ComputeOffsetRounded(IRenderOptions options, IColorAdjustment adjustment)
	{
		int result = 0;
		result = ((options.GetOrientation() == 0 || options.GetOrientation() == 180) ? ((int)Math.Round(ProportionOfProduct(adjustment.GetBlue() - 36f, options.GetScaleY())) - options.GetPriority()) : ((int)Math.Round((options.GetAlignment() - options.GetRotation()) * ScaleByPointSix(options.GetScaleX()) / ScaleByOneAndHalf(options.GetScaleY()))));
		return result;
	}

	/// <summary>
	/// Sets the line offset for the four orientations; any other value leaves the line offset
	/// unchanged.
	/// </summary>
	public static void ShiftByRotation(IRenderOptions options, IColorAdjustment adjustment)
	{
		switch (options.GetOrientation())
		{
		case 0:
			options.SetLineOffset(options.GetOpacity() + (options.GetPriority() + options.GetStyle()) * ScaleByOneAndHalf(options.GetScaleY()));
			break;
		case 90:
			options.SetLineOffset(options.GetBaseOffset() + options.GetRotation() * ScaleByPointSix(options.GetScaleX()) + options.GetStyle() * ScaleByOneAndHalf(options.GetScaleY()));
			break;
		case 180:
			options.SetLineOffset(options.GetOpacity() + options.GetPriority() * ScaleByOneAndHalf(options.GetScaleY()));
			break;
		case 270:
			options.SetLineOffset(options.GetBaseOffset() + options.GetRotation() * ScaleByOneAndHalf(options.GetScaleY()));
			break;
		}
	}

	/// <summary>
	/// Sets only the pen X; the pen Y is kept. At 0 or 180 it copies the brush X. At 90 it adds
	/// 0.75 of a line height and at 270 it subtracts it, so ScaleY 4 moves it by 4.5. Any other
	/// orientation gives 0.
	/// </summary>
	public static void SetLabelX(IRenderOptions options)
	{
		float num = 0f;
		num = ((options.GetOrientation() != 0 && options.GetOrientation() != 180) ? ((options.GetOrientation() != 90) ? ((options.GetOrientation() == 270) ? (options.GetBrush().GetX() - 0.75f * ScaleByOneAndHalf(options.GetScaleY())) : 0f) : (options.GetBrush().GetX() + 0.75f * ScaleByOneAndHalf(options.GetScaleY()))) : options.GetBrush().GetX());
		options.SetPen(new Offset2D(num, options.GetPen().GetY()));
	}

	/// <summary>
	/// Sets only the pen Y. At 0 it is the brush Y plus 0.75 line, at 90 or 270 it is the brush Y,
	/// at 180 it is the brush Y minus 0.75 line, and any other orientation gives 0.
	/// </summary>
	public static void SetLabelY(IRenderOptions options)
	{
		float num = 0f;
		num = ((options.GetOrientation() != 0) ? ((options.GetOrientation() == 90 || options.GetOrientation() == 270) ? options.GetBrush().GetY() : ((options.GetOrientation() == 180) ? (options.GetBrush().GetY() - 0.75f * ScaleByOneAndHalf(options.GetScaleY())) : 0f)) : (options.GetBrush().GetY() + 0.75f * ScaleByOneAndHalf(options.GetScaleY())));
		options.SetPen(new Offset2D(options.GetPen().GetX(), num));
	}

	/// <summary>
	/// Returns false once the position has passed the miter limit in the travel direction: X above
	/// it at 90, Y above at 0, X below at 270, Y below at 180. A position equal to the limit, or
	/// any other orientation, returns true.
	/// </summary>
	public static bool IsBeyondEdge(IRenderOptions options)
	{
		bool result = true;
		switch (options.GetOrientation())
		{
		case 90:
			if (options.GetPosition().GetX() > options.GetMiterLimit())
			{
				return false;
			}
			break;
		case 0:
			if (options.GetPosition().GetY() > options.GetMiterLimit())
			{
				return false;
			}
			break;
		case 270:
			if (options.GetPosition().GetX() < options.GetMiterLimit())
			{
				return false;
			}
			break;
		case 180:
			if (options.GetPosition().GetY() < options.GetMiterLimit())
			{
				return false;
			}
			break;
		}
		return result;
	}

	public static bool CanFitInside(IImageData image, IRenderOptions options)
	{
		bool result = true;
		double num;
		double num2;
		// Bits-per-pixel 0, or 3 when the effect is hidden, measures the extent by stride times
		// scale and allows a small overshoot. Every other image uses height times scale with a
		// strict comparison.
		if (image.GetBitsPerPixel() == 0 || (image.GetBitsPerPixel() == 3 && !options.GetEffect().IsVisible()))
		{
			if (options.GetOrientation() == 0 || options.GetOrientation() == 180)
			{
				// Position Y 100, stride 20, scale 2, Red 150 and Saturation 10 give 100 + 40 -
				// 140 = 0, which is within 0.01, so the image fits.
				num = options.GetPosition().GetY() + image.GetStride() * image.GetScale() - (options.GetEffect().GetRed() - options.GetEffect().GetSaturation());
				if (num > 0.01f)
				{
					return false;
				}
			}
			else
			{
				// The 90 and 270 orientations measure along X against Effect Alpha minus Hue, with
				// a tolerance of about 1e-5.
				num2 = options.GetPosition().GetX() + image.GetStride() * image.GetScale() - (options.GetEffect().GetAlpha() - options.GetEffect().GetHue());
				if (num2 > 1.0000000116860975E-05)
				{
					return false;
				}
			}
		}
		else if (options.GetOrientation() == 0 || options.GetOrientation() == 180)
		{
			num = options.GetPosition().GetY() + image.GetHeight() * image.GetScale();
			if (num > (double)(options.GetEffect().GetRed() - options.GetEffect().GetSaturation()))
			{
				return false;
			}
		}
		else
		{
			num2 = options.GetPosition().GetX() + image.GetHeight() * image.GetScale();
			if (num2 > (double)(options.GetEffect().GetAlpha() - options.GetEffect().GetHue()))
			{
				return false;
			}
		}
		return result;
	}

	/// <summary>
	/// Returns false only when the end point plus the context extent lies past the inner limit (Red
	/// - Saturation, Alpha - Hue) but not past the outer limit (Red, Alpha). With Red 150 and
	/// Saturation 10, a sum of 145 returns false, and sums of 139 or 151 return true.
	/// </summary>
	public static bool IsOutsidePage(IGraphicsContext context, IRenderOptions options)
	{
		float num = context.GetEndPoint().GetY();
		float num2 = context.GetEndPoint().GetX();
		if (num + context.GetScaleX() > options.GetEffect().GetRed() - options.GetEffect().GetSaturation() || num2 + context.GetRotation() > options.GetEffect().GetAlpha() - options.GetEffect().GetHue())
		{
			if (num + context.GetScaleX() > options.GetEffect().GetRed() || num2 + context.GetRotation() > options.GetEffect().GetAlpha())
			{
				return true;
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Advances diff from the current position along the travel axis (X+ at 90, Y- at 180, Y+ at 0,
	/// X- at 270) and resets the other coordinate to the brush's. Any other orientation leaves both
	/// coordinates at 0.
	/// </summary>
	public static void MoveForward(IRenderOptions options, float diff)
	{
		options.SetStroke(new Offset2D(options.GetPosition().GetX(), options.GetPosition().GetY()));
		float num = 0f;
		float num2 = 0f;
		switch (options.GetOrientation())
		{
		case 90:
			num = options.GetPosition().GetX() + diff;
			num2 = options.GetBrush().GetY();
			break;
		case 180:
			num2 = options.GetPosition().GetY() - diff;
			num = options.GetBrush().GetX();
			break;
		case 0:
			num2 = options.GetPosition().GetY() + diff;
			num = options.GetBrush().GetX();
			break;
		case 270:
			num = options.GetPosition().GetX() - diff;
			num2 = options.GetBrush().GetY();
			break;
		}
		options.SetPosition(new Offset2D(num, num2));
	}

	/// <summary>
	/// Checks whether the distance already covered from the brush along the orientation's axis,
	/// plus the shape width, still fits the layer width. With brush X 10, position X 50, shape
	/// width 30 and layer width 80, orientation 0 gives 70 &lt;= 80, so it returns true. Other
	/// orientations return false.
	/// </summary>
	public static bool CanExtendAfter(IRenderOptions options, FloatRect shape)
	{
		bool result = false;
		switch (options.GetOrientation())
		{
		case 90:
			if (options.GetBrush().GetY() - options.GetPosition().GetY() + (float)shape.GetWidth() <= (float)options.GetLayer().GetWidth())
			{
				return true;
			}
			break;
		case 0:
			if (options.GetPosition().GetX() - options.GetBrush().GetX() + (float)shape.GetWidth() <= (float)options.GetLayer().GetWidth())
			{
				return true;
			}
			break;
		case 270:
			if (options.GetPosition().GetY() - options.GetBrush().GetY() + (float)shape.GetWidth() <= (float)options.GetLayer().GetWidth())
			{
				return true;
			}
			break;
		case 180:
			if (options.GetBrush().GetX() - options.GetPosition().GetX() + (float)shape.GetWidth() <= (float)options.GetLayer().GetWidth())
			{
				return true;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Moves diff along the travel axis with the same direction table as NudgePosition. Any other
	/// orientation leaves the position as it was, but the stroke is still updated.
	/// </summary>
	public static void OffsetPosition(IRenderOptions options, float diff)
	{
		options.SetStroke(new Offset2D(options.GetPosition().GetX(), options.GetPosition().GetY()));
		float num = 0f;
		float num2 = 0f;
		switch (options.GetOrientation())
		{
		case 90:
			num = diff;
			break;
		case 180:
			num2 = 0f - diff;
			break;
		case 0:
			num2 = diff;
			break;
		case 270:
			num = 0f - diff;
			break;
		}
		options.SetPosition(new Offset2D(options.GetPosition().GetX() + num, options.GetPosition().GetY() + num2));
	}

	/// <summary>
	/// Keeps the travel coordinate and resets the cross coordinate to the brush's: Y at 90 or 270,
	/// X at 0 or 180.
	/// </summary>
	public static void AlignToOrigin(IRenderOptions options)
	{
		options.SetStroke(new Offset2D(options.GetPosition().GetX(), options.GetPosition().GetY()));
		float num = options.GetPosition().GetX();
		float num2 = options.GetPosition().GetY();
		switch (options.GetOrientation())
		{
		case 90:
			num2 = options.GetBrush().GetY();
			break;
		case 180:
			num = options.GetBrush().GetX();
			break;
		case 0:
			num = options.GetBrush().GetX();
			break;
		case 270:
			num2 = options.GetBrush().GetY();
			break;
		}
		options.SetPosition(new Offset2D(num, num2));
	}

	/// <summary>
	/// Moves diff whole steps. With diff 3 and ScaleX 10, orientation 0 adds 18 to X. At 90 Y
	/// decreases by diff line heights, and at 270 it increases.
	/// </summary>
	public static void AdvanceByCount(IRenderOptions options, int diff)
	{
		options.SetStroke(new Offset2D(options.GetPosition().GetX(), options.GetPosition().GetY()));
		float num = 0f;
		float num2 = 0f;
		switch (options.GetOrientation())
		{
		case 90:
			num2 -= (float)diff * ScaleByOneAndHalf(options.GetScaleY());
			break;
		case 180:
			num -= (float)diff * ScaleByPointSix(options.GetScaleX());
			break;
		case 0:
			num += (float)diff * ScaleByPointSix(options.GetScaleX());
			break;
		case 270:
			num2 += (float)diff * ScaleByOneAndHalf(options.GetScaleY());
			break;
		}
		options.SetPosition(new Offset2D(options.GetPosition().GetX() + num, options.GetPosition().GetY() + num2));
	}

	/// <summary>
	/// Moves one step opposite to the direction AdvanceByCount uses for the same orientation, so
	/// AdvanceByCount with 1 followed by this returns to the starting point.
	/// </summary>
	public static void RetreatAlongAxis(IRenderOptions options)
	{
		options.SetStroke(new Offset2D(options.GetPosition().GetX(), options.GetPosition().GetY()));
		float num = 0f;
		float num2 = 0f;
		switch (options.GetOrientation())
		{
		case 90:
			num2 += ScaleByOneAndHalf(options.GetScaleY());
			break;
		case 180:
			num += ScaleByPointSix(options.GetScaleX());
			break;
		case 0:
			num -= ScaleByPointSix(options.GetScaleX());
			break;
		case 270:
			num2 -= ScaleByOneAndHalf(options.GetScaleY());
			break;
		}
		options.SetPosition(new Offset2D(options.GetPosition().GetX() + num, options.GetPosition().GetY() + num2));
	}

	/// <summary>
	/// Same directions as AdvanceByCount, but diff is used as a raw distance instead of a count of
	/// steps.
	/// </summary>
	public static void ShiftPosition(IRenderOptions options, float diff)
	{
		options.SetStroke(new Offset2D(options.GetPosition().GetX(), options.GetPosition().GetY()));
		float num = 0f;
		float num2 = 0f;
		switch (options.GetOrientation())
		{
		case 90:
			num2 -= diff;
			break;
		case 180:
			num -= diff;
			break;
		case 0:
			num += diff;
			break;
		case 270:
			num2 += diff;
			break;
		}
		options.SetPosition(new Offset2D(options.GetPosition().GetX() + num, options.GetPosition().GetY() + num2));
	}

	/// <summary>
	/// Sets a single coordinate measured from the effect bounds and keeps the other. At 90 Y is Red
	/// - Saturation - tHeight, at 180 X is Alpha - Hue - tHeight, at 0 X is Hue + tHeight, and at
	/// 270 Y is tHeight.
	/// </summary>
	public static void ResizeFromEdge(IRenderOptions options, float tHeight)
	{
		options.SetStroke(new Offset2D(options.GetPosition().GetX(), options.GetPosition().GetY()));
		float num = options.GetPosition().GetX();
		float num2 = options.GetPosition().GetY();
		switch (options.GetOrientation())
		{
		case 90:
			num2 = options.GetEffect().GetRed() - options.GetEffect().GetSaturation() - tHeight;
			break;
		case 180:
			num = options.GetEffect().GetAlpha() - options.GetEffect().GetHue() - tHeight;
			break;
		case 0:
			num = options.GetEffect().GetHue() + tHeight;
			break;
		case 270:
			num2 = tHeight;
			break;
		}
		options.SetPosition(new Offset2D(num, num2));
	}

	/// <summary>
	/// Direction table: +X at 90, -Y at 180, +Y at 0, -X at 270; diff 5 at 180 lowers Y by 5.
	/// </summary>
	public static void NudgePosition(IRenderOptions options, float diff)
	{
		options.SetStroke(new Offset2D(options.GetPosition().GetX(), options.GetPosition().GetY()));
		float num = 0f;
		float num2 = 0f;
		switch (options.GetOrientation())
		{
		case 90:
			num += diff;
			break;
		case 180:
			num2 -= diff;
			break;
		case 0:
			num2 += diff;
			break;
		case 270:
			num -= diff;
			break;
		}
		options.SetPosition(new Offset2D(options.GetPosition().GetX() + num, options.GetPosition().GetY() + num2));
	}

	/// <summary>
	/// At 270 X is Alpha - (2 Hue - BaseOffset) - diff: Alpha 200, Hue 20, BaseOffset 10 and diff 5
	/// give 200 - 30 - 5 = 165.
	/// </summary>
	public static void ResizeFromStart(IRenderOptions options, float diff)
	{
		options.SetStroke(new Offset2D(options.GetPosition().GetX(), options.GetPosition().GetY()));
		float num = options.GetPosition().GetX();
		float num2 = options.GetPosition().GetY();
		switch (options.GetOrientation())
		{
		case 90:
			num = options.GetEffect().GetHue() + diff;
			break;
		case 180:
			num2 = options.GetEffect().GetRed() - options.GetPriority() * ScaleByOneAndHalf(options.GetScaleY()) - diff;
			break;
		case 0:
			num2 = options.GetEffect().GetSaturation() + options.GetPriority() * ScaleByOneAndHalf(options.GetScaleY()) + diff;
			break;
		case 270:
			num = options.GetEffect().GetAlpha() - (options.GetEffect().GetHue() + (options.GetEffect().GetHue() - options.GetBaseOffset())) - diff;
			break;
		}
		options.SetPosition(new Offset2D(num, num2));
	}

	/// <summary>
	/// Matches ResizeFromStart at 0 and 270. At 90 it adds Priority lines to Hue, and at 180 it
	/// counts Priority + Style lines up from Saturation before subtracting diff.
	/// </summary>
	public static void ResizeFromEnd(IRenderOptions options, float diff)
	{
		options.SetStroke(new Offset2D(options.GetPosition().GetX(), options.GetPosition().GetY()));
		float num = options.GetPosition().GetX();
		float num2 = options.GetPosition().GetY();
		switch (options.GetOrientation())
		{
		case 90:
			num = options.GetEffect().GetHue() + options.GetPriority() * ScaleByOneAndHalf(options.GetScaleY()) + diff;
			break;
		case 180:
			num2 = options.GetEffect().GetSaturation() + (options.GetPriority() + options.GetStyle()) * ScaleByOneAndHalf(options.GetScaleY()) - diff;
			break;
		case 0:
			num2 = options.GetEffect().GetSaturation() + options.GetPriority() * ScaleByOneAndHalf(options.GetScaleY()) + diff;
			break;
		case 270:
			num = options.GetEffect().GetAlpha() - (options.GetEffect().GetHue() + (options.GetEffect().GetHue() - options.GetBaseOffset())) - diff;
			break;
		}
		options.SetPosition(new Offset2D(num, num2));
	}

	/// <summary>
	/// Scales top and left by the node's Opacity2 and the effect scales, then rotates them by the
	/// effect angle plus 90. At angle 0, top moves X and left moves Y: position (10,20) with top 5,
	/// left 3 and unit scales gives (15,23).
	/// </summary>
	public static Offset2D ComputeRotatedPoint(CanvasNode node, IGraphicsState2 state, float top, float left)
	{
		Offset2D position = node.GetPosition();
		float angle = state.GetEffects().GetAngle();
		float num = (float)node.GetOpacity2() * state.GetEffects().GetHorizontalScale();
		float num2 = (float)node.GetOpacity2() * state.GetEffects().GetVerticalScale();
		float y = position.GetY();
		y += ScaleByCosine(angle + 90f, top * num);
		y += ScaleBySine(angle + 90f, left * num2);
		float num3 = position.GetX();
		num3 += ScaleBySine(angle + 90f, top * num);
		num3 += ScaleByCosine(angle + 90f, left * num2);
		return new Offset2D(num3, y);
	}

	/// <summary>
	/// Differs from ComputeRotatedPoint only in negating left in the Y term, so the same inputs
	/// give (15,17).
	/// </summary>
	public static Offset2D ComputeRotatedPointMirrored(CanvasNode node, IGraphicsState2 state, float top, float left)
	{
		Offset2D position = node.GetPosition();
		float angle = state.GetEffects().GetAngle();
		float num = (float)node.GetOpacity2() * state.GetEffects().GetHorizontalScale();
		float num2 = (float)node.GetOpacity2() * state.GetEffects().GetVerticalScale();
		float y = position.GetY();
		y += ScaleByCosine(angle + 90f, top * num);
		y += ScaleBySine(angle + 90f, (0f - left) * num2);
		float num3 = position.GetX();
		num3 += ScaleBySine(angle + 90f, top * num);
		num3 += ScaleByCosine(angle + 90f, left * num2);
		return new Offset2D(num3, y);
	}

	/// <summary>
	/// Builds a thin strip 2 * 0.1 * 0.6 ScaleX across (1.2 for ScaleX 10) and ww + 0.5 long,
	/// placed from pp by orientation, and tests whether the current position lies in it. At 0 and
	/// 270 the strip sits at the far edge of rect1. For any other orientation the copy of rect1
	/// itself is tested.
	/// </summary>
	public static bool IsRectClear(IRenderOptions options, FloatRect rect1, Offset2D pp, float ww, float hh)
	{
		FloatRect rect2 = new FloatRect(rect1.GetX(), rect1.GetY(), rect1.GetWidth(), rect1.GetHeight());
		hh += 1f;
		float num = 0.1f * ScaleByPointSix(options.GetScaleX());
		ww += 0.5f;
		switch (options.GetOrientation())
		{
		case 90:
			rect2.SetX((float)pp.GetX());
			rect2.SetY((float)pp.GetY() - num);
			rect2.SetWidth(ww);
			rect2.SetHeight(2f * num);
			break;
		case 180:
			rect2.SetX((float)pp.GetX() - num);
			rect2.SetY((float)pp.GetY());
			rect2.SetWidth(2f * num);
			rect2.SetHeight(ww);
			break;
		case 0:
			rect2.SetX((float)pp.GetX() + (float)rect1.GetWidth() - num);
			rect2.SetY((float)pp.GetY());
			rect2.SetWidth(2f * num);
			rect2.SetHeight(ww);
			break;
		case 270:
			rect2.SetX((float)pp.GetX());
			rect2.SetY((float)pp.GetY() + rect1.GetSize().GetHeight() - num);
			rect2.SetWidth(ww);
			rect2.SetHeight(2f * num);
			break;
		}
		return rect2.Contains(options.GetPosition());
	}

	/// <summary>
	/// Same strip as IsRectClear, but its half-thickness is 0.1 of the Width argument rather than
	/// being derived from ScaleX.
	/// </summary>
	public static bool IsRectClearWithSize(IRenderOptions options, int ang, FloatRect rect1, Offset2D pp, float ww, float hh, float Width)
	{
		FloatRect rect2 = new FloatRect(rect1.GetX(), rect1.GetY(), rect1.GetWidth(), rect1.GetHeight());
		hh += 1f;
		Width = 0.1f * Width;
		ww += 0.5f;
		switch (options.GetOrientation())
		{
		case 90:
			rect2.SetX((float)pp.GetX());
			rect2.SetY((float)pp.GetY() - Width);
			rect2.SetWidth(ww);
			rect2.SetHeight(2f * Width);
			break;
		case 180:
			rect2.SetX((float)pp.GetX() - Width);
			rect2.SetY((float)pp.GetY());
			rect2.SetWidth(2f * Width);
			rect2.SetHeight(ww);
			break;
		case 0:
			rect2.SetX((float)pp.GetX() + (float)rect1.GetWidth() - Width);
			rect2.SetY((float)pp.GetY());
			rect2.SetWidth(2f * Width);
			rect2.SetHeight(ww);
			break;
		case 270:
			rect2.SetX((float)pp.GetX());
			rect2.SetY((float)pp.GetY() + rect1.GetSize().GetHeight() - Width);
			rect2.SetWidth(ww);
			rect2.SetHeight(2f * Width);
			break;
		}
		return rect2.Contains(options.GetPosition());
	}

	/// <summary>
	/// Like IsRectClear with a strip ww + 1 long. At 90 and 180 the strip is shifted back by
	/// rect1's width from pp.
	/// </summary>
	public static bool IsRectClearOffset(IRenderOptions options, FloatRect rect1, Offset2D pp, float ww, float hh)
	{
		FloatRect rect2 = new FloatRect(rect1.GetX(), rect1.GetY(), rect1.GetWidth(), rect1.GetHeight());
		hh += 1f;
		float num = 0.1f * ScaleByPointSix(options.GetScaleX());
		ww += 1f;
		switch (options.GetOrientation())
		{
		case 90:
			rect2.SetX((float)pp.GetX());
			rect2.SetY((float)pp.GetY() - (float)rect1.GetWidth() + num);
			rect2.SetWidth(ww);
			rect2.SetHeight(2f * num);
			break;
		case 180:
			rect2.SetX((float)pp.GetX() - (float)rect1.GetWidth() - num);
			rect2.SetY((float)pp.GetY());
			rect2.SetWidth(2f * num);
			rect2.SetHeight(ww);
			break;
		case 0:
			rect2.SetX((float)pp.GetX() + (float)rect1.GetWidth() - num);
			rect2.SetY((float)pp.GetY());
			rect2.SetWidth(2f * num);
			rect2.SetHeight(ww);
			break;
		case 270:
			rect2.SetX((float)pp.GetX());
			rect2.SetY((float)pp.GetY() + rect1.GetSize().GetHeight() - num);
			rect2.SetWidth(ww);
			rect2.SetHeight(2f * num);
			break;
		}
		return rect2.Contains(options.GetPosition());
	}

	/// <summary>
	/// Same geometry as IsRectClearOffset, but it switches on the angle argument instead of the
	/// options orientation, and takes the half-thickness as 0.1 of Width.
	/// </summary>
	public static bool IsRectClearShifted(IRenderOptions options, int angle, FloatRect rect1, Offset2D cp, float ww, float hh, float Width)
	{
		FloatRect rect2 = new FloatRect(rect1.GetX(), rect1.GetY(), rect1.GetWidth(), rect1.GetHeight());
		Width = 0.1f * Width;
		hh += 1f;
		ww += 1f;
		switch (angle)
		{
		case 90:
			rect2.SetX((float)cp.GetX());
			rect2.SetY((float)cp.GetY() - (float)rect1.GetWidth() + Width);
			rect2.SetWidth(ww);
			rect2.SetHeight(2f * Width);
			break;
		case 180:
			rect2.SetX((float)cp.GetX() - (float)rect1.GetWidth() - Width);
			rect2.SetY((float)cp.GetY());
			rect2.SetWidth(2f * Width);
			rect2.SetHeight(ww);
			break;
		case 0:
			rect2.SetX((float)cp.GetX() + (float)rect1.GetWidth() - Width);
			rect2.SetY((float)cp.GetY());
			rect2.SetWidth(2f * Width);
			rect2.SetHeight(ww);
			break;
		case 270:
			rect2.SetX((float)cp.GetX());
			rect2.SetY((float)cp.GetY() + rect1.GetSize().GetHeight() - Width);
			rect2.SetWidth(ww);
			rect2.SetHeight(2f * Width);
			break;
		}
		return rect2.Contains(options.GetPosition());
	}

	/// <summary>
	/// X is always the current position's. Y adds vRange, and at 90 also subtracts pHeight and
	/// flipPHeight. Any other orientation returns the default (0,0).
	/// </summary>
	public static Offset2D ComputeAnchorPoint(IRenderOptions options, float vRange, float pHeight, float flipPHeight)
	{
		Offset2D result = default(Offset2D);
		switch (options.GetOrientation())
		{
		case 90:
			result = new Offset2D(options.GetPosition().GetX(), options.GetPosition().GetY() + vRange - pHeight - flipPHeight);
			break;
		case 180:
			result = new Offset2D(options.GetPosition().GetX(), options.GetPosition().GetY() + vRange);
			break;
		case 0:
			result = new Offset2D(options.GetPosition().GetX(), options.GetPosition().GetY() + vRange);
			break;
		case 270:
			result = new Offset2D(options.GetPosition().GetX(), options.GetPosition().GetY() + vRange);
			break;
		}
		return result;
	}

	/// <summary>
	/// Each of the four orientations returns the current position unchanged; any other orientation
	/// returns Offset2D.Empty.
	/// </summary>
	public static Offset2D ComputeBasePoint(IRenderOptions options, float vRange, float pHeight, float flipPHeight)
	{
		Offset2D result = Offset2D.Empty;
		switch (options.GetOrientation())
		{
		case 90:
			result = new Offset2D(options.GetPosition().GetX(), options.GetPosition().GetY());
			break;
		case 180:
			result = new Offset2D(options.GetPosition().GetX(), options.GetPosition().GetY());
			break;
		case 0:
			result = new Offset2D(options.GetPosition().GetX(), options.GetPosition().GetY());
			break;
		case 270:
			result = new Offset2D(options.GetPosition().GetX(), options.GetPosition().GetY());
			break;
		}
		return result;
	}

	public static FloatRect MakeRect(float x, float y, float width, float height)
	{
		return new FloatRect(x, y, width, height);
	}

	/// <summary>
	/// Together with GetSecondaryExtent, swaps Green and Blue with the orientation so callers get
	/// the extent along the matching axis.
	/// </summary>
	public static float GetPrimaryExtent(IRenderOptions options)
	{
		if (options.GetOrientation() == 0 || options.GetOrientation() == 180)
		{
			return options.GetEffect().GetGreen();
		}
		return options.GetEffect().GetBlue();
	}

	public static float GetSecondaryExtent(IRenderOptions options)
	{
		if (options.GetOrientation() == 0 || options.GetOrientation() == 180)
		{
			return options.GetEffect().GetBlue();
		}
		return options.GetEffect().GetGreen();
	}

	/// <summary>
	/// For bits-per-pixel 0 the sign flips: origin minus extent at 180 and 270, extent minus origin
	/// otherwise. Other images pick the extent and origin axis from whether the effect is visible.
	/// </summary>
	public static float ComputeLeadingGap(IRenderOptions options, IImageData image)
	{
		if (image.GetBitsPerPixel() == 0)
		{
			switch (options.GetOrientation())
			{
			case 270:
				return image.GetOrigin().GetX() - GetSecondaryExtent(options);
			case 180:
				return image.GetOrigin().GetX() - GetPrimaryExtent(options);
			case 90:
				return GetSecondaryExtent(options) - image.GetOrigin().GetX();
			default:
				return GetPrimaryExtent(options) - image.GetOrigin().GetX();
			}
		}
		if (options.GetEffect().IsVisible())
		{
			return GetSecondaryExtent(options) - image.GetOrigin().GetY();
		}
		return GetPrimaryExtent(options) - image.GetOrigin().GetX();
	}

	/// <summary>
	/// Mirrors ComputeLeadingGap with the extents swapped. It uses origin Y wherever
	/// ComputeLeadingGap uses X, except in the visible-effect branch.
	/// </summary>
	public static float ComputeTrailingGap(IRenderOptions options, IImageData image)
	{
		if (image.GetBitsPerPixel() == 0)
		{
			switch (options.GetOrientation())
			{
			case 270:
				return image.GetOrigin().GetY() - GetPrimaryExtent(options);
			case 180:
				return image.GetOrigin().GetY() - GetSecondaryExtent(options);
			case 90:
				return GetPrimaryExtent(options) - image.GetOrigin().GetY();
			default:
				return GetSecondaryExtent(options) - image.GetOrigin().GetY();
			}
		}
		if (options.GetEffect().IsVisible())
		{
			return GetPrimaryExtent(options) - image.GetOrigin().GetX();
		}
		return GetSecondaryExtent(options) - image.GetOrigin().GetY();
	}

	/// <summary>
	/// The arguments are in x1, x2, y1, y2 order, so (0,3,0,4) gives 5.
	/// </summary>
	public static float DistanceBetweenPoints(float x1, float x2, float y1, float y2)
	{
		return Hypotenuse(x2 - x1, y2 - y1);
	}

	public static float Hypotenuse(float x, float y)
	{
		return (float)Math.Sqrt((float)Math.Pow(x, 2.0) + (float)Math.Pow(y, 2.0));
	}

	public static float AngleSpanBetween(float x1, float y1, float x2, float y2)
	{
		return AngleDegrees(x2 - x1, y2 - y1);
	}

	/// <summary>
	/// Atan of y/x gives -90..90 degrees, rounded to a whole degree. (1,1) and (-1,-1) both give
	/// 45. x of 0 makes y/x infinite, which gives 90 or -90.
	/// </summary>
	public static float AngleDegrees(float x, float y)
	{
		return (int)Math.Round((float)Math.Atan(y / x) * 180f / 3.1415927f);
	}

	/// <summary>
	/// Goes through SineDegrees, so multiples of 180 give an exact 0.
	/// </summary>
	public static float ScaleBySine(float angl, float x)
	{
		return x * (float)SineDegrees(angl);
	}

	public static float ScaleByTangent(float angl, float x)
	{
		return x * (float)Math.Tan(angl * (float)Math.PI / 180f);
	}

	public static float ScaleByCosine(float angl, float y)
	{
		return y * (float)CosineDegrees(angl);
	}

	public static float DivideByTangent(float angl, float y)
	{
		return y / (float)Math.Tan(angl * (float)Math.PI / 180f);
	}

	/// <summary>
	/// lineWidth becomes either a percentage of newWidth or millimetres converted to points. Each
	/// entry is then scaled: lineWidth 50 with newWidth 4 gives 2, and entry 300 with oldWidthPt 2
	/// gives 3. A null array throws when its Length is read.
	/// </summary>
	public static float[] ComputeScaledArray(float[] dashStyleUIPoints, float lineWidth, bool relativeScale, float newWidth, float oldWidthPt)
	{
		float[] array = new float[dashStyleUIPoints.Length];
		lineWidth = (relativeScale ? (lineWidth * newWidth / 100f) : MillimetersToPoints(lineWidth));
		for (int i = 0; i < dashStyleUIPoints.Length; i++)
		{
			array[i] = dashStyleUIPoints[i] * lineWidth / 100f / oldWidthPt;
		}
		return array;
	}

	/// <summary>
	/// Null input returns null. Zero entries become 1 instead of being divided: [0, 6] with ang 3
	/// gives [1, 2].
	/// </summary>
	public static float[] DivideArrayNonZero(float[] garray, float ang)
	{
		if (garray != null)
		{
			float[] array = new float[garray.Length];
			for (int i = 0; i < garray.Length; i++)
			{
				if (garray[i] == 0f)
				{
					array[i] = 1f;
				}
				else
				{
					array[i] = garray[i] / ang;
				}
			}
			return array;
		}
		return null;
	}

	/// <summary>
	/// (0,0) to (3,4) at 50 percent gives 2.5.
	/// </summary>
	public static float ComputePercentOfDistance(Offset2D start, Offset2D end, float percent)
	{
		return percent * DistanceBetween(start, end) / 100f;
	}

	public static float DistanceBetween(Offset2D start, Offset2D end)
	{
		return (float)Math.Sqrt(Math.Pow(end.GetX() - start.GetX(), 2.0) + Math.Pow(end.GetY() - start.GetY(), 2.0));
	}

	/// <summary>
	/// Returns an exact 0 at 90, 270, -90 and so on, where Math.Cos would return a tiny nonzero
	/// value, so quarter-turn rotations land exactly on an axis.
	/// </summary>
	public static double CosineDegrees(float degrees)
	{
		if ((degrees + 90f) % 180f == 0f)
		{
			return 0.0;
		}
		return Math.Cos(degrees * Math.PI / 180.0);
	}

	/// <summary>
	/// Returns an exact 0 at multiples of 180 for the same reason.
	/// </summary>
	public static double SineDegrees(float degrees)
	{
		if (degrees % 180f == 0f)
		{
			return 0.0;
		}
		return Math.Sin(degrees * Math.PI / 180.0);
	}
}
