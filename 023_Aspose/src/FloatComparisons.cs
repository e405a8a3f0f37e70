/*
 * Tolerance-based comparisons and a few numeric helpers for doubles and floats, all static and
 * without state. There are two kinds of check. Absolute checks use power-of-two thresholds such as
 * 2^-23, 2^-19 and 2^-50. Ulp checks narrow to float and compare the integers that aUz.m returns
 * for each operand. The public ulp methods only fix a tolerance and a delta factor, then pass to a
 * few private cores. Most of those cores first call AreBothNearZero, so pairs close to zero get a
 * fixed answer or an absolute comparison. CubeRoot starts from a bit-level seed and refines it
 * with three Halley iterations.
 */
using System;
using static System.Math;

internal sealed class FloatComparisons
{
    /// <summary>
    /// If min exceeds max the result is min, because Min is applied first: Clamp(5, 10, 0) takes
    /// Min(5, 0) = 0, then Max(0, 10) = 10.
    /// </summary>
    public static double Clamp(double value, double min, double max)
    {
        return Math.Max(Math.Min(value, max), min);
    }

    /// <summary>
    /// This also clamps: anything below 2^-50, negatives included, becomes 0, and anything above 1
    /// - 2^-50 becomes 1. So -5 gives 0, 3 gives 1 and 0.5 is returned unchanged.
    /// </summary>
    public static double SnapToUnit(double value)
    {
        if(IsBelowDoubleEpsilon(value))
            return 0;

        if(IsAboveOneMinusDoubleEpsilon(value))
            return 1;

        return value;
    }

    /// <summary>
    /// 2^-23, the gap between 1 and the next larger float, is the absolute tolerance of the Single
    /// checks; 2^-19 below is sixteen times it.
    /// </summary>
    public static bool IsNearZeroSingle(double value)
    {
        return Math.Abs(value) < 1.1920928955078125E-07;
    }

    public static bool IsNearZeroCoarse(double value)
    {
        return Math.Abs(value) < 1.9073486328125E-06;
    }

    /// <summary>
    /// 2^23 = 8388608; from this magnitude up, adjacent floats are at least 1 apart.
    /// </summary>
    public static bool IsLargeMagnitude(double value)
    {
        return Math.Abs(value) > 8388608;
    }

    /// <summary>
    /// Magnitudes under 2^-69 count as tiny, and CubeRoot returns 0 for them.
    /// </summary>
    public static bool IsTinyMagnitude(double value)
    {
        return Math.Abs(value) < 1.6940658945086007E-21;
    }

    public static bool IsAboveNegativeEpsilon(double value)
    {
        return value > -1.1920928955078125E-07;
    }

    public static bool IsBelowOnePlusEpsilon(double value)
    {
        return value < 1.0 + 1.1920928955078125E-07;
    }

    public static bool IsBelowSingleEpsilon(double value)
    {
        return value < 1.1920928955078125E-07;
    }

    public static bool IsAboveOneMinusEpsilon(double value)
    {
        return value > 1.0 - 1.1920928955078125E-07;
    }

    public static bool IsNearEqualSingle(double fi, double fj)
    {
        return IsNearZeroSingle(fi - fj);
    }

    public static bool IsNearEqualCoarse(double fi, double fj)
    {
        return IsNearZeroCoarse(fi - fj);
    }

    public static bool IsNearEqualHalfEpsilon(double fi, double fj)
    {
        return IsNearZeroHalfEpsilon(fi - fj);
    }

    public static bool IsNearZeroHalfEpsilon(double fj)
    {
        return Math.Abs(fj) < 5.960464477539063E-08;
    }

    public static bool IsBelowEpsilon(double value)
    {
        return value < 1.1920928955078125E-07;
    }

    public static bool IsBelowCoarseEpsilon(double value)
    {
        return value < 1.9073486328125E-06;
    }

    /// <summary>
    /// With ordered bounds the value may lie up to 2^-23 outside either end. For minimum 0, maximum
    /// 1 and value -1e-8 the differences are 1e-8 and about -1, both below the threshold, so the
    /// result is true. Reversed bounds swap the roles of the two ends.
    /// </summary>
    public static bool IsNearlyBetweenSingle(double minimum, double value, double maximum)
    {
        return minimum <= maximum ? (IsBelowEpsilon(minimum - value) && IsBelowEpsilon(value - maximum)) : (IsBelowEpsilon(value - minimum) && IsBelowEpsilon(maximum - value));
    }

    public static bool IsNearlyBetweenCoarse(double minimum, double value, double maximum)
    {
        return minimum <= maximum ? (IsBelowCoarseEpsilon(minimum - value) && IsBelowCoarseEpsilon(value - maximum)) : (IsBelowCoarseEpsilon(value - minimum) && IsBelowCoarseEpsilon(maximum - value));
    }

    /// <summary>
    /// These wrappers narrow to float before comparing, so precision beyond float is lost and
    /// doubles outside float range become infinities.
    /// </summary>
    public static bool IsNearEqualSingleHalf(double fi, double fj)
    {
        return AreWithinSixteenUlps((float)fi, (float)fj);
    }

    public static bool IsNearEqualSingleEpsilon(double fi, double fj)
    {
        return AreUlpsCloseSixteen((float)fi, (float)fj);
    }

    public static bool AreWithinTwoUlps(float fi, float fj)
    {
        return AreNearOrWithinUlps(fi, fj, 2, 2);
    }

    public static bool AreDoubleWithinTwoUlps(double fi, double fj)
    {
        return AreWithinTwoUlps((float)fi, (float)fj);
    }

    public static bool AreWithinEightUlps(float fi, float fj)
    {
        return AreNearOrWithinUlps(fi, fj, 8, 8);
    }

    public static bool AreDoubleWithinEightUlps(double fi, double fj)
    {
        return AreWithinEightUlps((float)fi, (float)fj);
    }

    /// <summary>
    /// deltaInUlps is the allowed gap between the aUz.m integers, and deltaFactor sets the width of
    /// the near-zero band in AreBothNearZero.
    /// </summary>
    public static bool AreWithinUlps(float fi, float fj, int deltaInUlps, int deltaFactor)
    {
		// If aUz.kwn rejects either operand, the pair is unequal before any other test runs.
		if (!aUz.kwn(fi) || !aUz.kwn(fj))
        {
            return false;
        }
		if (AreBothNearZero(fi, fj, deltaFactor))
        {
            return true;
        }
		int I = aUz.m(fi);
		int J = aUz.m(fj);
		// True when the integers differ by less than deltaInUlps, so a delta of 16 accepts gaps of
		// 0 to 15.
		return (I < J + deltaInUlps) && (J < I + deltaInUlps);
    }

    public static bool AreDoubleWithinSixteenUlps(double fi, double fj)
    {
        return AreWithinUlps((float)fi, (float)fj, 16, 16);
    }

    /// <summary>
    /// Inside the near-zero band nothing counts as definitely greater. Outside it, fi's integer
    /// must lead fj's by at least deltaInUlps.
    /// </summary>
    public static bool IsDefinitelyGreaterUlps(float fi, float fj, int deltaInUlps, int deltaFactor)
    {
        if ( AreBothNearZero(fi, fj, deltaFactor) )
        {
            return false;
        }

		int I = aUz.m(fi);
		int J = aUz.m(fj);
		return (I >= J + deltaInUlps);
    }

    public static bool IsDefinitelyGreaterSixteenUlps(float fi, float fj)
    {
        return IsDefinitelyGreaterUlps(fi, fj, 16, 16);
    }

    public static bool AreDoubleDefinitelyGreaterSixteenUlps(double fi, double fj)
    {
        return IsDefinitelyGreaterSixteenUlps((float)fi, (float)fj);
    }

    public static bool IsDefinitelyLessSixteenUlps(float fi, float fj)
    {
        return AreUnequalUlps(fi, fj, 16, 16);
    }

    public static bool AreDoubleDefinitelyLessSixteenUlps(double fi, double fj)
    {
        return IsDefinitelyLessSixteenUlps((float)fi, (float)fj);
    }

    public static bool IsNotGreaterWithinUlps(float fi, float fj)
    {
        return AreApartUlps(fi, fj, 16);
    }

    public static bool IsDoubleNotGreaterWithinUlps(double fi, double fj)
    {
        return IsNotGreaterWithinUlps((float)fi, (float)fj);
    }

    /// <summary>
    /// Only when both magnitudes are below float's maximum are the values narrowed and compared in
    /// ulps. Larger values would become infinities if narrowed, so they take the relative test
    /// instead.
    /// </summary>
    public static bool IsRelativelyEqual(double fi, double fj)
    {
		if (Math.Abs(fi) < 3.4028234663852886E+38 && Math.Abs(fj) < 3.4028234663852886E+38)
        {
			return AreUlpsEqualSixteen((float)fi, (float)fj);
		}

		// At least one magnitude reaches float's maximum here, so the divisor is never zero. For
		// 1e39 and 1.000001e39 the relative gap is about 1e-6, under 2^-19 (about 1.9e-6), so they
		// compare equal.
		return Math.Abs(fi - fj) / Max(Math.Abs(fi), Math.Abs(fj)) < 1.9073486328125E-06;
    }

    public static bool IsNotGreaterSixteenUlps(float fi, float fj)
    {
        return IsWeaklyLessUlps(fi, fj, 16, 16);
    }

    public static bool IsLessSixteenUlps(float fi, float fj)
    {
        return IsLessUlps(fi, fj, 16, 16);
    }

    /// <param name="fi">left number</param>
    /// <param name="fj">center number</param>
    /// <param name="fk">right number</param>
    public static bool IsFloatNearlyBetweenUlps(float fi, float fj, float fk)
    {
        // The bounds may come in either order. Judged by IsLessUlps, the middle value must lie
        // within 2 ulps beyond the lower bound and within 2 ulps beyond the upper bound.
        if ( fi <= fk )
        {
            return IsLessUlps(fi, fj, 2, 2) && IsLessUlps(fj, fk, 2, 2);
        }
        else
        {
            return IsLessUlps(fj, fi, 2, 2) && IsLessUlps(fk, fj, 2, 2);
        }
    }

    public static bool IsDoubleNearlyBetweenUlps(double fi, double fj, double fk)
    {
        return IsFloatNearlyBetweenUlps((float)fi, (float)fj, (float)fk);
    }

    public static bool IsStrictlyBetween(double fi, double fj, double fk)
    {
        return ((fi - fj) * (fk - fj) <= 0);
    }

    /// <summary>
    /// fi counts as zero when it is exactly 0 or smaller than 2^-23 times the magnitude of fj. So
    /// fi = 1e-8 is zero against fj = 1, but not against fj = 0.01, whose bound is about 1.2e-9.
    /// </summary>
    public static bool IsNearZeroRelative(double fi, double fj)
    {
        return (fi == 0) || (Math.Abs(fi) < System.Math.Abs(fj * 1.1920928955078125E-07));
    }

    public static bool IsZeroOrOne(double value)
    {
        return (value == 0) || (value == 1);
    }

    /// <summary>
    /// The root is computed on the magnitude and the sign is restored afterwards, so CubeRoot(-8)
    /// comes out near -2.
    /// </summary>
    public static double CubeRoot(double d)
    {
        if (IsTinyMagnitude(d))
        {
            return 0;
        }

        var root = CubeRootPositive(Math.Abs(d));
        if (d < 0)
        {
            root = -root;
        }

        return root;
    }

    /// <summary>
    /// Double-precision versions of the Single checks, with 2^-50 as the absolute tolerance.
    /// </summary>
    public static bool IsNearZeroDoubleEpsilon(double value)
    {
        return Math.Abs(value) < 8.881784197001252E-16;
    }

    public static bool IsNearEqualDoubleEpsilon(double fi, double fj)
    {
        return IsNearZeroDoubleEpsilon(fi - fj);
    }

    public static bool IsBelowDoubleEpsilon(double value)
    {
        return value < 8.881784197001252E-16;
    }

    public static bool IsAboveOneMinusDoubleEpsilon(double value)
    {
        return value > 0.9999999999999991;
    }

    public static bool IsPositiveBelowDoubleEpsilon(double value)
    {
        return value < 8.881784197001252E-16;
    }

    /// <summary>
    /// fj must lie between fi and fk, which may come in either order, with up to 2^-50 of slack at
    /// each end.
    /// </summary>
    public static bool IsNearlyBetweenDouble(double fi, double fj, double fk)
    {
        return fi <= fk ? (IsPositiveBelowDoubleEpsilon(fi-fj) && IsPositiveBelowDoubleEpsilon(fj-fk)) : (IsPositiveBelowDoubleEpsilon(fj-fi) && IsPositiveBelowDoubleEpsilon(fk-fj));
    }

    public static bool IsRelativelyZeroDouble(double fi, double fj)
    {
        return (fi == 0) || (System.Math.Abs(fi) < System.Math.Abs(fj * 2.220446049250313E-16));
    }

    public static bool IsNearEqualLooseDouble(double fi, double fj)
    {
        return System.Math.Abs(fi - fj) < 7.62939453125E-06;
    }

    public static bool IsRelativelyZeroCoarse(double fi, double fj)
    {
        return (fi == 0) || (System.Math.Abs(fi) < System.Math.Abs(fj * 7.62939453125E-06));
    }

    /// <summary>
    /// Allows gaps of up to 255 integer steps. A delta factor of 1024 widens the near-zero band to
    /// 512 × 2^-23 = 2^-14, about 6.1e-5.
    /// </summary>
    public static bool IsNearlyEqualSingleLarge(float fi, float fj)
    {
        return AreNearOrWithinUlps(fi, fj, 256, 1024);
    }

    public static bool IsDoubleNearlyEqualLarge(double fi, double fj)
    {
        return IsNearlyEqualSingleLarge((float)fi, (float)fj);
    }

    public static bool IsBelowCoarseDouble(double value)
    {
        return value < 7.62939453125E-06;
    }

    public static bool IsNearlyBetweenCoarseDouble(double fi, double fj, double fk)
    {
        return fi <= fk ? (IsBelowCoarseDouble(fi-fj) && IsBelowCoarseDouble(fj-fk)) : (IsBelowCoarseDouble(fj-fi) && IsBelowCoarseDouble(fk-fj));
    }

    public static bool IsNearEqualMidEpsilon(double fi, double fj)
    {
        return Math.Abs(fi - fj) < 3.0517578125E-05;
    }

    /// <summary>
    /// Refines an initial estimate of the cube root of a positive value with three Halley steps.
    /// </summary>
    private static double CubeRootPositive(double d)
    {
        // Halley's method roughly triples the number of correct digits per step. The step count is
        // fixed and no convergence test is made.
        var estimate = EstimateCubeRoot(d);
        estimate = HalleyStep(estimate, d);
        estimate = HalleyStep(estimate, d);
        estimate = HalleyStep(estimate, d);
        return estimate;
    }

    private static double HalleyStep(double v, double d)
    {
        var cube = v * v * v;
        // Computes v(v³ + 2d)/(2v³ + d), which leaves v unchanged when v³ = d. For d = 8 and v =
        // 1.9: v³ = 6.859, and 1.9 × 22.859 / 21.718 ≈ 1.9998.
        return v * (cube + d + d) / (cube + cube + d);
    }

    private static double EstimateCubeRoot(double d)
    {
        // Reads bytes 4 to 7 of the machine-order bytes as a uint. On little-endian hosts these
        // hold the sign, the exponent and the top mantissa bits, so dividing by three roughly
        // divides the exponent by three.
        var i = BitConverter.GetBytes(d);
        var l = BitConverter.ToUInt32(i, 4) / 3 + 715094163;

        var ll = BitConverter.GetBytes((UInt32)l);
        var o = BitConverter.GetBytes(0.0);
        // The seed keeps only the upper 32 bits and its lower half stays zero; the Halley steps
        // then refine it.
        Array.Copy(ll, 0, o, 4, ll.Length);
        return BitConverter.ToDouble(o, 0);
    }

    private static bool AreWithinSixteenUlps(float fi, float fj)
    {
        return AreNearOrWithinUlps(fi, fj, 16, 16);
    }

    private static bool AreUlpsCloseSixteen(float fi, float fj)
    {
        return AreUlpsWithin(fi, fj, 16);
    }

    private static bool AreUlpsEqualSixteen(float fi, float fj)
    {
        return AreUlpsWithin(fi, fj, 16);
    }

    /// <summary>
    /// A pair inside the near-zero band is equal outright, so 1e-9 and -1e-9 match whatever aUz.m
    /// returns for them.
    /// </summary>
    private static bool AreNearOrWithinUlps(float fi, float fj, int deltaInUlps, int deltaFactor)
    {
        if ( AreBothNearZero(fi, fj, deltaFactor) )
        {
            return true;
        }
        return AreUlpsWithin(fi, fj, deltaInUlps);
    }

    /// <summary>
    /// Unlike AreWithinUlps, this consults neither aUz.kwn nor the near-zero band.
    /// </summary>
    private static bool AreUlpsWithin(float fi, float fj, int deltaInUlps)
    {
		int I = aUz.m(fi);
		int J = aUz.m(fj);
		return (I < J + deltaInUlps) && (J < I + deltaInUlps);
    }

    private static bool AreUnequalUlps(float fi, float fj, int deltaInUlps, int deltaFactor)
    {
		if (!aUz.kwn(fi) || !aUz.kwn(fj))
        {
            return false;
        }
		if (AreBothNearZero(fi, fj, deltaFactor))
        {
            return false;
        }
		int I = aUz.m(fi);
		int J = aUz.m(fj);
		// The two terms together hold when the integers differ by deltaInUlps or more in either
		// direction.
		return (I >= J + deltaInUlps) || !(J < I + deltaInUlps);
    }

    private static bool AreApartUlps(float fi, float fj, int deltaInUlps)
    {
		int I = aUz.m(fi);
		int J = aUz.m(fj);
		return (I >= J + deltaInUlps) || !(J < I + deltaInUlps);
    }

    private static bool IsWeaklyLessUlps(float fi, float fj, int deltaInUlps, int deltaFactor)
    {
        if (AreBothNearZero(fi, fj, deltaFactor))
        {
            // Near zero the integers are not used: fi must sit at least deltaInUlps × 2^-23 below
            // fj.
            return fi <= (fj - 1.1920929E-07f * deltaInUlps);
        }

		int I = aUz.m(fi);
		int J = aUz.m(fj);
		return (I <= J - deltaInUlps);
    }

    private static bool IsLessUlps(float fi, float fj, int deltaInUlps, int deltaFactor)
    {
        if (AreBothNearZero(fi, fj, deltaFactor))
        {
            // Near zero, fi may exceed fj by just under deltaInUlps × 2^-23 and still count as
            // less.
            return fi < (fj + 1.1920929E-07f * deltaInUlps);
        }

		int I = aUz.m(fi);
		int J = aUz.m(fj);
		return (I < J + deltaInUlps);
    }

    private static bool AreBothNearZero(float fi, float fj, int delta)
    {
        // Both magnitudes must be within 2^-23 × delta / 2. A delta of 16 gives 2^-20, about
        // 9.5e-7, and a delta of 2 gives 2^-23.
        float verySmallFloatDelta = 1.1920929E-07f * delta / 2;
        return Math.Abs(fi) <= verySmallFloatDelta && Math.Abs(fj) <= verySmallFloatDelta;
    }
}
