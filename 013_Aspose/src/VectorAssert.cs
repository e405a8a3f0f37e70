/*
 * Compares floats, and Dimensions2 width and height pairs, singly or as arrays. Values match when
 * their absolute difference is below a tolerance, 1e-5 by default.
 */
using System;

internal sealed class VectorAssert
{
	public VectorAssert()
	{
	}

	public static bool AreApproxEqual(float first, float second)
	{
		return VectorAssert.AreWithinTolerance(first, second, 1E-05f);
	}

	public static bool AreWithinTolerance(float first, float second, float tolerance)
	{
		// The test is strict, so a tolerance of 0 never matches and a NaN on either side gives
		// false. With the default tolerance, 0.5 and 0.500004 match.
		if (Math.Abs(first - second) < tolerance)
		{
			return true;
		}
		return false;
	}

	public static bool AreVectorsEqual(Dimensions2 first, Dimensions2 second)
	{
		return VectorAssert.AreApproxEqual(first.GetWidth(), second.GetWidth()) && VectorAssert.AreApproxEqual(first.GetHeight(), second.GetHeight());
	}

	public static bool AreVectorsWithinTolerance(Dimensions2 first, Dimensions2 second, float tolerance)
	{
		return VectorAssert.AreWithinTolerance(first.GetWidth(), second.GetWidth(), tolerance) && VectorAssert.AreWithinTolerance(first.GetHeight(), second.GetHeight(), tolerance);
	}

	/// <summary>
	/// Null arrays throw, arrays of different length are unequal, and two empty arrays compare
	/// equal. Otherwise every element pair must match on both width and height.
	/// </summary>
	public static bool AreVectorArraysEqual(Dimensions2[] first, Dimensions2[] second)
	{
		if (first == null)
		{
			throw new ArgumentNullException(StringTable.Get(2013427954));
		}
		if (second == null)
		{
			throw new ArgumentNullException(StringTable.Get(2013427961));
		}
		if (first.Length != second.Length)
		{
			return false;
		}
		for (int i = 0; i < first.Length; i++)
		{
			if (!VectorAssert.AreVectorsEqual(first[i], second[i]))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Same rules as the array check above, with a tolerance chosen by the caller.
	/// </summary>
	public static bool AreVectorArraysWithinTolerance(Dimensions2[] first, Dimensions2[] second, float tolerance)
	{
		if (first == null)
		{
			throw new ArgumentNullException(StringTable.Get(2013427948));
		}
		if (second == null)
		{
			throw new ArgumentNullException(StringTable.Get(2013427923));
		}
		if (first.Length != second.Length)
		{
			return false;
		}
		for (int i = 0; i < first.Length; i++)
		{
			if (!VectorAssert.AreVectorsWithinTolerance(first[i], second[i], tolerance))
			{
				return false;
			}
		}
		return true;
	}
}
