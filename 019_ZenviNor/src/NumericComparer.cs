/*
 * Static tolerance tests for doubles and floats: absolute checks against fixed thresholds,
 * relative checks scaled by one argument, and step checks that compare the int values
 * MathUtil2.bzob returns. Several double overloads cast to float and delegate to float versions,
 * which route through a few private cores. Most of these cores first ask AreBothNearZero, so pairs
 * close to zero are judged by an absolute margin instead of the step test. The class also clamps
 * and snaps values and computes cube roots from a bit-based guess refined by Halley steps. It
 * holds no state.
 */
using System;

internal sealed class NumericComparer
{
	/// <summary>
	/// The upper bound is applied first, so when min exceeds max the result is min: Clamp(1, 4, 2)
	/// gives Min(1, 2) = 1, then Max(1, 4) = 4. A NaN value stays NaN because Math.Min and Math.Max
	/// propagate it.
	/// </summary>
	public static double Clamp(double value, double min, double max)
	{
		double upperBounded = Math.Min(value, max);
		return Math.Max(upperBounded, min);
	}

	/// <summary>
	/// Acts as a clamp to [0, 1] that also snaps values within 8.88e-16 of either end: -3 and 4e-16
	/// return 0, 5 returns 1, and 0.5 is returned unchanged.
	/// </summary>
	public static double SnapToUnit(double value)
	{
		if (IsBelowDoubleEpsilon(value))
		{
			return 0.0;
		}
		if (IsAboveOneMinusDoubleEpsilon(value))
		{
			return 1.0;
		}
		return value;
	}

	/// <summary>
	/// The threshold is 2^-23, the single-precision epsilon; IsZeroLoose uses 2^-19, sixteen times
	/// wider.
	/// </summary>
	public static bool IsZeroSingle(double value)
	{
		return Math.Abs(value) < 1.1920928955078125E-07;
	}

	public static bool IsZeroLoose(double value)
	{
		return Math.Abs(value) < 1.9073486328125E-06;
	}

	public static bool IsLargeMagnitude(double value)
	{
		return Math.Abs(value) > 8388608.0;
	}

	public static bool IsTinyValue(double value)
	{
		return Math.Abs(value) < 1.6940658945086007E-21;
	}

	public static bool IsNotNegativeSingle(double value)
	{
		return value > -1.1920928955078125E-07;
	}

	public static bool IsBelowOnePlusEpsilon(double value)
	{
		return value < 1.0000001192092896;
	}

	public static bool IsBelowSingleEpsilon(double value)
	{
		return value < 1.1920928955078125E-07;
	}

	public static bool IsAboveOneMinusEpsilon(double value)
	{
		return value > 0.9999998807907104;
	}

	/// <summary>
	/// Tests the difference, so (1.0, 1.0 + 1e-7) is equal while a gap of 2e-7 is not.
	/// </summary>
	public static bool AreEqualSingle(double first, double second)
	{
		return IsZeroSingle(first - second);
	}

	public static bool AreEqualLoose(double first, double second)
	{
		return IsZeroLoose(first - second);
	}

	public static bool AreEqualHalfEpsilon(double first, double second)
	{
		return IsNearZeroHalfEpsilon(first - second);
	}

	public static bool IsNearZeroHalfEpsilon(double value)
	{
		return Math.Abs(value) < 5.9604644775390625E-08;
	}

	public static bool IsLessThanSingleEpsilon(double value)
	{
		return value < 1.1920928955078125E-07;
	}

	public static bool IsBelowLooseEpsilon(double value)
	{
		return value < 1.9073486328125E-06;
	}

	/// <summary>
	/// True when middle lies between first and last within 2^-23, whichever end is larger. (0, 0.5,
	/// 1) passes both checks of the first branch, and (1, 0.5, 0) passes because middle - first and
	/// last - middle are both -0.5. A middle slightly past an end, within the tolerance, still
	/// passes.
	/// </summary>
	public static bool IsOrderedSingle(double first, double middle, double last)
	{
		if (first <= last)
		{
			return IsLessThanSingleEpsilon(first - middle) && IsLessThanSingleEpsilon(middle - last);
		}
		if (!IsLessThanSingleEpsilon(middle - first))
		{
			return false;
		}
		return IsLessThanSingleEpsilon(last - middle);
	}

	/// <summary>
	/// Same between-ends test as IsOrderedSingle with the 2^-19 tolerance.
	/// </summary>
	public static bool IsOrderedLoose(double first, double middle, double last)
	{
		if (first <= last)
		{
			return IsBelowLooseEpsilon(first - middle) && IsBelowLooseEpsilon(middle - last);
		}
		if (!IsBelowLooseEpsilon(middle - first))
		{
			return false;
		}
		return IsBelowLooseEpsilon(last - middle);
	}

	/// <summary>
	/// The doubles are narrowed to float, so magnitudes beyond float range become infinity and
	/// detail below float precision is lost before comparing.
	/// </summary>
	public static bool AreNearlyEqualSingle(double first, double second)
	{
		return AreNearlyEqualSingle((float)first, (float)second);
	}

	public static bool AreWithinUlps(double first, double second)
	{
		return AreWithinUlps((float)first, (float)second);
	}

	public static bool AreNearlyEqualTight(float first, float second)
	{
		return AreNearlyEqualCore(first, second, 2, 2);
	}

	public static bool AreNearlyEqualTight(double first, double second)
	{
		return AreNearlyEqualTight((float)first, (float)second);
	}

	public static bool AreNearlyEqualMedium(float first, float second)
	{
		return AreNearlyEqualCore(first, second, 8, 8);
	}

	public static bool AreNearlyEqualMedium(double first, double second)
	{
		return AreNearlyEqualMedium((float)first, (float)second);
	}

	/// <summary>
	/// Returns false when MathUtil2.bznv rejects either value and true when both are near zero.
	/// Otherwise the bzob values must differ by less than ulps: with ulps 16, values 100 and 115
	/// overlap, but 100 and 116 do not.
	/// </summary>
	public static bool AreOverlapping(float first, float second, int ulps, int zeroUlps)
	{
		if (!MathUtil2.bznv(first) || !MathUtil2.bznv(second))
		{
			return false;
		}
		if (AreBothNearZero(first, second, zeroUlps))
		{
			return true;
		}
		int firstBits = MathUtil2.bzob(first);
		int secondBits = MathUtil2.bzob(second);
		return firstBits < secondBits + ulps && secondBits < firstBits + ulps;
	}

	public static bool AreOverlapping(double first, double second)
	{
		return AreOverlapping((float)first, (float)second, 16, 16);
	}

	/// <summary>
	/// One-sided: true only when first's bzob value is at least ulps above second's. A pair near
	/// zero never counts as above.
	/// </summary>
	public static bool IsAboveWithoutOverlap(float first, float second, int ulps, int zeroUlps)
	{
		if (AreBothNearZero(first, second, zeroUlps))
		{
			return false;
		}
		int firstBits = MathUtil2.bzob(first);
		int secondBits = MathUtil2.bzob(second);
		return firstBits >= secondBits + ulps;
	}

	public static bool IsStrictlyAbove(float first, float second)
	{
		return IsAboveWithoutOverlap(first, second, 16, 16);
	}

	public static bool IsStrictlyAbove(double first, double second)
	{
		return IsStrictlyAbove((float)first, (float)second);
	}

	/// <summary>
	/// IsApartCore measures the gap in both directions, so swapping the arguments gives the same
	/// result.
	/// </summary>
	public static bool IsAboveOrEqualByUlps(float first, float second)
	{
		return IsApartCore(first, second, 16, 16);
	}

	public static bool IsAboveOrEqualByUlps(double first, double second)
	{
		return IsAboveOrEqualByUlps((float)first, (float)second);
	}

	/// <summary>
	/// Like IsAboveOrEqualByUlps but without the bznv and near-zero checks: true when the bzob
	/// values are 16 or more apart in either direction.
	/// </summary>
	public static bool IsAboveOrTouching(float first, float second)
	{
		return IsApartByUlps(first, second, 16);
	}

	public static bool IsAboveOrTouching(double first, double second)
	{
		return IsAboveOrTouching((float)first, (float)second);
	}

	/// <summary>
	/// A magnitude not below float's maximum, including infinity and NaN, would not fit a float, so
	/// such values take a relative test instead. That test is |first - second| / max(|first|,
	/// |second|) &lt; 2^-19; for example, 1e39 and 1.000001e39 give about 1e-6 and match. Any NaN
	/// makes that test false. Otherwise both values are cast to float and compared within 16 bzob
	/// steps.
	/// </summary>
	public static bool AreRelativelyEqual(double first, double second)
	{
		if (!(Math.Abs(first) < 3.4028234663852886E+38) || !(Math.Abs(second) < 3.4028234663852886E+38))
		{
			return Math.Abs(first - second) / Math.Max(Math.Abs(first), Math.Abs(second)) < 1.9073486328125E-06;
		}
		return AreRelativelyEqual((float)first, (float)second);
	}

	public static bool IsBelowByUlps(float first, float second)
	{
		return IsBelowByMarginCore(first, second, 16, 16);
	}

	/// <summary>
	/// True when first is below second or less than 16 steps above it; near zero, the margin is 16
	/// × 2^-23 instead.
	/// </summary>
	public static bool IsAboveWithinUlps(float first, float second)
	{
		return IsBelowWithToleranceCore(first, second, 16, 16);
	}

	/// <summary>
	/// Same between-ends test as IsOrderedSingle, but each pair is judged by
	/// IsBelowWithToleranceCore with a margin of 2.
	/// </summary>
	public static bool IsOrderedWithinUlps(float first, float middle, float last)
	{
		if (first <= last)
		{
			return IsBelowWithToleranceCore(first, middle, 2, 2) && IsBelowWithToleranceCore(middle, last, 2, 2);
		}
		if (!IsBelowWithToleranceCore(middle, first, 2, 2))
		{
			return false;
		}
		return IsBelowWithToleranceCore(last, middle, 2, 2);
	}

	public static bool IsOrderedWithinUlps(double first, double middle, double last)
	{
		return IsOrderedWithinUlps((float)first, (float)middle, (float)last);
	}

	/// <summary>
	/// The product is zero or negative when first and last straddle pivot or either equals it: (1,
	/// 2, 3) gives -1 and true, while (3, 2, 4) gives 2 and false.
	/// </summary>
	public static bool IsOppositeSide(double first, double pivot, double last)
	{
		return (first - pivot) * (last - pivot) <= 0.0;
	}

	/// <summary>
	/// Asymmetric: first is compared with second scaled by 2^-23, and a zero first always matches.
	/// For example, (1e-8, 1) is true, while any nonzero first with second equal to 0 is false.
	/// </summary>
	public static bool AreEqualRelativeSingle(double first, double second)
	{
		if (first == 0.0)
		{
			return true;
		}
		return Math.Abs(first) < Math.Abs(second * 1.1920928955078125E-07);
	}

	public static bool IsOneOrZero(double value)
	{
		if (value == 0.0)
		{
			return true;
		}
		return value == 1.0;
	}

	/// <summary>
	/// Values below the tiny threshold return 0. Otherwise the root of the magnitude is computed
	/// and the sign is restored, so -8 gives -2.
	/// </summary>
	public static double CubeRoot(double value)
	{
		if (IsTinyValue(value))
		{
			return 0.0;
		}
		double root = CubeRootCore(Math.Abs(value));
		if (value < 0.0)
		{
			root = 0.0 - root;
		}
		return root;
	}

	public static bool IsNearZeroDouble(double value)
	{
		return Math.Abs(value) < 8.881784197001252E-16;
	}

	public static bool AreEqualDouble(double first, double second)
	{
		return IsNearZeroDouble(first - second);
	}

	/// <summary>
	/// SnapToUnit uses this test with a threshold of 4 × 2^-52; every negative value passes it.
	/// </summary>
	public static bool IsBelowDoubleEpsilon(double value)
	{
		return value < 8.881784197001252E-16;
	}

	public static bool IsAboveOneMinusDoubleEpsilon(double value)
	{
		return value > 0.9999999999999991;
	}

	public static bool IsBelowDoubleEpsilonAlt(double value)
	{
		return value < 8.881784197001252E-16;
	}

	public static bool IsOrderedDouble(double first, double middle, double last)
	{
		if (first <= last)
		{
			return IsBelowDoubleEpsilonAlt(first - middle) && IsBelowDoubleEpsilonAlt(middle - last);
		}
		if (!IsBelowDoubleEpsilonAlt(middle - first))
		{
			return false;
		}
		return IsBelowDoubleEpsilonAlt(last - middle);
	}

	/// <summary>
	/// Same asymmetric test as AreEqualRelativeSingle, scaled by the double epsilon 2^-52.
	/// </summary>
	public static bool AreEqualRelativeDouble(double first, double second)
	{
		if (first == 0.0)
		{
			return true;
		}
		return Math.Abs(first) < Math.Abs(second * 2.220446049250313E-16);
	}

	/// <summary>
	/// Uses an absolute tolerance of 2^-17; AreEqualAbsoluteCoarse uses 2^-15.
	/// </summary>
	public static bool AreEqualWithinAbsolute(double first, double second)
	{
		return Math.Abs(first - second) < 7.62939453125E-06;
	}

	public static bool AreEqualRelativeLoose(double first, double second)
	{
		if (first == 0.0)
		{
			return true;
		}
		return Math.Abs(first) < Math.Abs(second * 7.62939453125E-06);
	}

	/// <summary>
	/// Allows a gap of 256 steps and treats both values as zero when each is within 1024 × 2^-23 /
	/// 2 of zero, which is about 6.1e-5.
	/// </summary>
	public static bool AreNearlyEqualWide(float first, float second)
	{
		return AreNearlyEqualCore(first, second, 256, 1024);
	}

	public static bool AreNearlyEqualWide(double first, double second)
	{
		return AreNearlyEqualWide((float)first, (float)second);
	}

	public static bool IsBelowLooseAbsolute(double value)
	{
		return value < 7.62939453125E-06;
	}

	public static bool IsOrderedAbsolute(double first, double middle, double last)
	{
		if (first <= last)
		{
			return IsBelowLooseAbsolute(first - middle) && IsBelowLooseAbsolute(middle - last);
		}
		if (!IsBelowLooseAbsolute(middle - first))
		{
			return false;
		}
		return IsBelowLooseAbsolute(last - middle);
	}

	public static bool AreEqualAbsoluteCoarse(double first, double second)
	{
		return Math.Abs(first - second) < 3.0517578125E-05;
	}

	/// <summary>
	/// Three Halley iterations from the bit-based guess; near the root, each iteration roughly
	/// triples the correct digits.
	/// </summary>
	private static double CubeRootCore(double value)
	{
		double estimate = InitialCubeRootGuess(value);
		estimate = HalleyStep(estimate, value);
		estimate = HalleyStep(estimate, value);
		return HalleyStep(estimate, value);
	}

	/// <summary>
	/// Halley update for x^3 = value: x(x^3 + 2v) / (2x^3 + v). With v = 8 and x = 1 it gives 17/10
	/// = 1.7; at x = 2 it returns 2 unchanged.
	/// </summary>
	private static double HalleyStep(double estimate, double value)
	{
		double cube = estimate * estimate * estimate;
		return estimate * (cube + value + value) / (cube + cube + value);
	}

	/// <summary>
	/// Reads the double's upper four bytes as a uint (the high word on little-endian machines),
	/// divides it by three and adds a fixed offset. The result is written back as the upper bytes
	/// of an otherwise zero double, giving a rough estimate. CubeRoot passes a magnitude, so the
	/// sign bit is clear here.
	/// </summary>
	private static double InitialCubeRootGuess(double value)
	{
		byte[] array = BitConverter.GetBytes(BitConverter.ToUInt32(BitConverter.GetBytes(value), 4) / 3u + 715094163u);
		byte[] array2 = BitConverter.GetBytes(0.0);
		Array.Copy(array, 0, array2, 4, array.Length);
		return BitConverter.ToDouble(array2, 0);
	}

	private static bool AreNearlyEqualSingle(float first, float second)
	{
		return AreNearlyEqualCore(first, second, 16, 16);
	}

	private static bool AreWithinUlps(float first, float second)
	{
		return AreWithinUlpsCore(first, second, 16);
	}

	private static bool AreRelativelyEqual(float first, float second)
	{
		return AreWithinUlpsCore(first, second, 16);
	}

	/// <summary>
	/// The near-zero test runs first, so small values of either sign count as equal even when the
	/// step test alone would reject them.
	/// </summary>
	private static bool AreNearlyEqualCore(float first, float second, int ulps, int zeroUlps)
	{
		if (AreBothNearZero(first, second, zeroUlps))
		{
			return true;
		}
		return AreWithinUlpsCore(first, second, ulps);
	}

	/// <summary>
	/// Strict on both sides: values exactly ulps apart are not equal.
	/// </summary>
	private static bool AreWithinUlpsCore(float first, float second, int ulps)
	{
		int num = MathUtil2.bzob(first);
		int num2 = MathUtil2.bzob(second);
		return num < num2 + ulps && num2 < num + ulps;
	}

	/// <summary>
	/// Rejected or near-zero pairs are never apart; otherwise the gap must reach ulps in either
	/// direction.
	/// </summary>
	private static bool IsApartCore(float first, float second, int ulps, int zeroUlps)
	{
		if (!MathUtil2.bznv(first) || !MathUtil2.bznv(second))
		{
			return false;
		}
		if (AreBothNearZero(first, second, zeroUlps))
		{
			return false;
		}
		int firstBits = MathUtil2.bzob(first);
		int secondBits = MathUtil2.bzob(second);
		return firstBits >= secondBits + ulps || secondBits >= firstBits + ulps;
	}

	private static bool IsApartByUlps(float first, float second, int ulps)
	{
		int num = MathUtil2.bzob(first);
		int num2 = MathUtil2.bzob(second);
		return num >= num2 + ulps || num2 >= num + ulps;
	}

	/// <summary>
	/// Near zero this switches to an absolute margin of ulps × 2^-23: with ulps 16, first must be
	/// about 1.9e-6 or more below second. Otherwise first's bzob value must be at least ulps below
	/// second's.
	/// </summary>
	private static bool IsBelowByMarginCore(float first, float second, int ulps, int zeroUlps)
	{
		if (AreBothNearZero(first, second, zeroUlps))
		{
			return first <= second - 1.1920929E-07f * ulps;
		}
		int num = MathUtil2.bzob(first);
		int num2 = MathUtil2.bzob(second);
		return num <= num2 - ulps;
	}

	/// <summary>
	/// Tolerant counterpart: near zero, first may exceed second by less than ulps × 2^-23;
	/// otherwise its bzob value must stay under second's plus ulps.
	/// </summary>
	private static bool IsBelowWithToleranceCore(float first, float second, int ulps, int zeroUlps)
	{
		if (AreBothNearZero(first, second, zeroUlps))
		{
			return first < second + 1.1920929E-07f * ulps;
		}
		int num = MathUtil2.bzob(first);
		int num2 = MathUtil2.bzob(second);
		return num < num2 + ulps;
	}

	/// <summary>
	/// The half-width is ulps × 2^-23 / 2, so 16 gives 8 × 2^-23 ≈ 9.5e-7; both magnitudes must be
	/// at or under it.
	/// </summary>
	private static bool AreBothNearZero(float first, float second, int ulps)
	{
		float num = 1.1920929E-07f * ulps / 2f;
		if (Math.Abs(first) <= num)
		{
			return Math.Abs(second) <= num;
		}
		return false;
	}
}
