/*
 * Compares floats, points and point arrays within a tolerance. Every overload ends in
 * AreNearlyEqual, which treats two values as equal when their absolute difference is strictly
 * below epsilon (1E-05 by default). Points compare X and Y separately, and arrays compare index by
 * index after a length check.
 */
using ZenviNor;
using System;

internal sealed class ApproxEquality

{

	public static bool AreNearlyEqual(float a, float b)
	{
		return ApproxEquality.AreNearlyEqual(a, b, 1E-05f);
	}

	public static bool AreNearlyEqual(float a, float b, float epsilon)
	{
		// The comparison is strict, so a difference of exactly epsilon counts as unequal. A NaN on
		// either side also yields false.
		if (Math.Abs(a - b) < epsilon)
		{
			return true;
		}
		return false;
	}

	public static bool ArePointsEqual(PointF a, PointF b)
	{
		if (!ApproxEquality.AreNearlyEqual(a.X, b.X) || !ApproxEquality.AreNearlyEqual(a.Y, b.Y))
		{
			return false;
		}
		return true;
	}

	public static bool ArePointsEqual(PointF a, PointF b, float epsilon)
	{
		if (!ApproxEquality.AreNearlyEqual(a.X, b.X, epsilon) || !ApproxEquality.AreNearlyEqual(a.Y, b.Y, epsilon))
		{
			return false;
		}
		return true;
	}

	public static bool AreArraysEqual(PointF[] a, PointF[] b)
	{
		if (a == null)
		{
			throw new ArgumentNullException("array1");
		}
		if (b == null)
		{
			throw new ArgumentNullException("array2");
		}
		// Arrays of different lengths are unequal without looking at any element. Two empty arrays
		// skip the loop and return true.
		if (a.Length != b.Length)
		{
			return false;
		}
		for (int i = 0; i < a.Length; i++)
		{
			if (!ApproxEquality.ArePointsEqual(a[i], b[i]))
			{
				return false;
			}
		}
		return true;
	}

	public static bool AreArraysEqual(PointF[] a, PointF[] b, float acceptableError)
	{
		if (a == null)
		{
			throw new ArgumentNullException("a");
		}
		if (b == null)
		{
			throw new ArgumentNullException("b");
		}
		if (a.Length != b.Length)
		{
			return false;
		}
		for (int i = 0; i < a.Length; i++)
		{
			if (!ApproxEquality.ArePointsEqual(a[i], b[i], acceptableError))
			{
				return false;
			}
		}
		return true;
	}
}
