using System;
using System.Collections.Generic;

/// <summary>
/// Helps to perform checks necessary for the transform.
/// </summary>
internal static class DimensionValidator
{
	/// <summary>
	/// Checks for all fields to be equal, throws exception if not.
	/// </summary>
	/// <param name="first">First subband.</param>
	/// <param name="second">Second subband.</param>
	internal static void RequireSameDimensions(IDimensionSource first, IDimensionSource second)
	{
		// Fields are checked in the order X, Y, width, height; the first mismatch throws.
		if (first.GetX() != second.GetX())
		{
			throw new ArgumentException(StringTable2.Lookup(-2076933150));
		}
		if (first.GetY() != second.GetY())
		{
			throw new ArgumentException(StringTable2.Lookup(-2076933578));
		}
		if (first.GetWidth() != second.GetWidth())
		{
			throw new ArgumentException(StringTable2.Lookup(-2076933564));
		}
		if (first.GetHeight() != second.GetHeight())
		{
			throw new ArgumentException(StringTable2.Lookup(-2076933489));
		}
	}

	/// <summary>
	/// Checks list of subbands to be not null, not empty and have all required parameters equal
	/// </summary>
	/// <param name="list">List of subbands to check</param>
	/// <param name="skipped">Index of the field that is not checked: 0 for X coordinate, 1 for Y coordinate, 2 for width, 3 for height</param>
	/// <exception cref="ArgumentException">If sub bands do not have equal parameters or list is null or empty</exception>
	internal static void RequireAligned<T>(List<Tensor<T>> list, int skipped) where T : struct
	{
		// A null or empty list is rejected before the skipped index is validated.
		if (list == null || list.Count == 0)
		{
			throw new ArgumentException(StringTable2.Lookup(-2076933412));
		}
		if (skipped < 0 || skipped > 3)
		{
			throw new ArgumentException(StringTable2.Lookup(-2076933398));
		}
		// Every item is compared with the first one, not with its neighbour, so a one-item list
		// always passes. With skipped = 2 the widths may differ.
		Tensor<T> sBand = list[0];
		for (int i = 1; i < list.Count; i++)
		{
			Tensor<T> cur = list[i];
			if (skipped != 0 && sBand.GetX() != cur.GetX())
			{
				throw new ArgumentException(StringTable2.Lookup(-2076932851));
			}
			if (skipped != 1 && sBand.GetY() != cur.GetY())
			{
				throw new ArgumentException(StringTable2.Lookup(-2076932781));
			}
			if (skipped != 2 && sBand.GetWidth() != cur.GetWidth())
			{
				throw new ArgumentException(StringTable2.Lookup(-2076932765));
			}
			if (skipped != 3 && sBand.GetHeight() != cur.GetHeight())
			{
				throw new ArgumentException(StringTable2.Lookup(-2076932688));
			}
		}
	}
}
