/*
 * Static array helpers: element-wise equality for char, byte and float arrays, a range binary
 * search, range fill, prefix comparison, and byte swap and reverse. Arguments are used directly,
 * with no null checks.
 */
using System;

namespace Aspose.Cells.GridDesktop;

internal sealed class BufferUtil
{
	public static bool ArraysEqual(char[] first, char[] second)
	{
		if (first.Length != second.Length)
		{
			return false;
		}
		for (int i = 0; i < first.Length; i++)
		{
			if (first[i] != second[i])
			{
				return false;
			}
		}
		return true;
	}

	public static bool ArraysEqual(byte[] first, byte[] second)
	{
		if (first.Length != second.Length)
		{
			return false;
		}
		for (int i = 0; i < first.Length; i++)
		{
			if (first[i] != second[i])
			{
				return false;
			}
		}
		return true;
	}

	public static bool ArraysEqual(float[] first, float[] second)
	{
		if (first.Length != second.Length)
		{
			return false;
		}
		for (int i = 0; i < first.Length; i++)
		{
			// Uses the float != operator, so a NaN element never matches and 0.0 matches -0.0.
			if (first[i] != second[i])
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Searches values[start..start+length) and assumes that range is in ascending order; with
	/// duplicates, any matching index may be returned.
	/// </summary>
	public static int BinarySearch(int[] values, int start, int length, int target)
	{
		int low = start;
		int high = start + length - 1;
		while (low <= high)
		{
			int middle = (low + high) >> 1;
			int value = values[middle];
			if (value == target)
			{
				return middle;
			}
			if (value < target)
			{
				low = middle + 1;
			}
			else
			{
				high = middle - 1;
			}
		}
		// A miss returns the complement of the insertion point: for {1,3,5} and target 4, low ends
		// at 2, so the result is ~2 = -3.
		return ~low;
	}

	public static void Fill(byte[] data, byte value, int start, int count)
	{
		for (int i = 0; i < count; i++)
		{
			data[i + start] = value;
		}
	}

	/// <summary>
	/// Both arrays need at least count elements; a count of zero or less returns true.
	/// </summary>
	public static bool PrefixEquals(byte[] first, byte[] second, int count)
	{
		for (int i = 0; i < count; i++)
		{
			if (first[i] != second[i])
			{
				return false;
			}
		}
		return true;
	}

	public static void Swap(ref byte first, ref byte second)
	{
		byte b = first;
		first = second;
		second = b;
	}

	internal static void Reverse(byte[] data)
	{
		Array.Reverse(data);
	}
}
