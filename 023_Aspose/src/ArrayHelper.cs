/*
 * Static helpers for arrays: element-wise equality, hex and list formatting, binary search over an
 * int range, filling, copying, sequence search, and assertion checks that throw
 * InvalidOperationException on the first difference found. The methods share no state and work
 * independently of one another. The one-argument ToHexString passes the whole array to the
 * three-argument overload. All messages and format strings come from ResourceStrings.
 */
using System;
using System.Text;

[System.Diagnostics.DebuggerStepThrough]
internal static class ArrayHelper
{
	/// <summary>
	/// Shared by every caller; being zero-length, it cannot be changed through any reference.
	/// </summary>
	public static readonly byte[] EmptyBytes = new byte[0];

	/// <summary>
	/// Lengths are compared before any element, so two empty arrays are equal; a null argument
	/// throws NullReferenceException on .Length.
	/// </summary>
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

	public static bool ArraysEqual(int[] first, int[] second)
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

	/// <summary>
	/// Uses float !=, so NaN at the same position makes the arrays unequal, while 0.0 and -0.0
	/// count as equal.
	/// </summary>
	public static bool ArraysEqual(float[] first, float[] second)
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

	public static string ToHexString(byte[] data)
	{
		// A null array gives the fixed resource string instead of throwing, the same result as the
		// three-argument overload.
		if (data != null)
		{
			return ArrayHelper.ToHexString(data, 0, data.Length);
		}
		return ResourceStrings.GetString(-1405738302);
	}

	public static string ToHexString(byte[] data, int offset, int count)
	{
		if (data == null)
		{
			return ResourceStrings.GetString(-1405738302);
		}
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		// Each byte is formatted on its own; a count of zero or less gives an empty string, and
		// offset plus count beyond the array throws IndexOutOfRangeException.
		while (count > 0)
		{
			stringBuilder.AppendFormat(ResourceStrings.GetString(-1405738295), data[offset]);
			offset++;
			count--;
		}
		return stringBuilder.ToString();
	}

	public static string FormatFloats(float[] values)
	{
		// The capacity is a guess of ten characters per value. The separator goes before every
		// value except the first, so {1, 2.5} gives "[1", the separator, then "2.5]".
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(values.Length * 10);
		stringBuilder.Append('[');
		bool flag = true;
		float[] array = values;
		foreach (float value in array)
		{
			if (!flag)
			{
				stringBuilder.Append(ResourceStrings.GetString(-1405736713));
			}
			else
			{
				flag = false;
			}
			stringBuilder.Append(value);
		}
		stringBuilder.Append(']');
		return stringBuilder.ToString();
	}

	/// <summary>
	/// The range array[start..start+length-1] must be ascending. Returns the index of a match, or
	/// the complement of the insertion point. Example: {1,3,5} searched for 4 gives mid 1 (3&lt;4,
	/// low=2), then mid 2 (5&gt;4, high=1), and returns ~2 = -3. A length of 0 returns ~start.
	/// </summary>
	public static int BinarySearch(int[] array, int start, int length, int value)
	{
		int low = start;
		int high = start + length - 1;
		while (low <= high)
		{
			// + binds tighter than >>, so this is (low+high)/2.
			int middle = low + high >> 1;
			int current = array[middle];
			if (current == value)
			{
				return middle;
			}
			if (current < value)
			{
				low = middle + 1;
			}
			else
			{
				high = middle - 1;
			}
		}
		return ~low;
	}

	public static void Fill(byte[] array, byte value, int offset, int count)
	{
		for (int i = 0; i < count; i++)
		{
			array[i + offset] = value;
		}
	}

	/// <summary>
	/// Both arrays need at least count elements, and a count of zero or less returns true.
	/// </summary>
	public static bool ArePrefixEqual(byte[] first, byte[] second, int count)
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

	/// <summary>
	/// The common prefix is checked before the lengths. {1,9} against {1,2,3} reports a mismatch at
	/// index 1, while {1,2} against {1,2,3} reports the lengths.
	/// </summary>
	public static void AssertCharsEqual(char[] actual, char[] expected)
	{
		int length = System.Math.Min(actual.Length, expected.Length);
		for (int i = 0; i < length; i++)
		{
			if (actual[i] != expected[i])
			{
				throw new System.InvalidOperationException(string.Format(ResourceStrings.GetString(-1405738277), i, actual[i], expected[i]));
			}
		}
		if (actual.Length != expected.Length)
		{
			throw new System.InvalidOperationException(string.Format(ResourceStrings.GetString(-1405738450), actual.Length, expected.Length));
		}
	}

	public static void AssertBytesEqual(byte[] actual, byte[] expected)
	{
		int length = System.Math.Min(actual.Length, expected.Length);
		for (int i = 0; i < length; i++)
		{
			if (actual[i] != expected[i])
			{
				throw new System.InvalidOperationException(string.Format(ResourceStrings.GetString(-1405738277), i, actual[i], expected[i]));
			}
		}
		if (actual.Length != expected.Length)
		{
			throw new System.InvalidOperationException(string.Format(ResourceStrings.GetString(-1405738450), actual.Length, expected.Length));
		}
	}

	public static void AssertShortsEqual(short[] actual, short[] expected)
	{
		int length = System.Math.Min(actual.Length, expected.Length);
		for (int i = 0; i < length; i++)
		{
			if (actual[i] != expected[i])
			{
				throw new System.InvalidOperationException(string.Format(ResourceStrings.GetString(-1405738277), i, actual[i], expected[i]));
			}
		}
		if (actual.Length != expected.Length)
		{
			throw new System.InvalidOperationException(string.Format(ResourceStrings.GetString(-1405738450), actual.Length, expected.Length));
		}
	}

	public static void AssertFloatsWithin(float[] actual, float[] expected, float tolerance)
	{
		int length = System.Math.Min(actual.Length, expected.Length);
		for (int i = 0; i < length; i++)
		{
			// The test is strict, so a difference exactly equal to tolerance passes.
			if (System.Math.Abs(actual[i] - expected[i]) > tolerance)
			{
				string format = ResourceStrings.GetString(-1405738402);
				throw new System.InvalidOperationException(string.Format(format, i, actual[i], expected[i], tolerance));
			}
		}
		if (actual.Length != expected.Length)
		{
			throw new System.InvalidOperationException(string.Format(ResourceStrings.GetString(-1405738450), actual.Length, expected.Length));
		}
	}

	public static void AssertBytesLengthMatch(byte[] actual, byte[] expected)
	{
		if (actual.Length != expected.Length)
		{
			throw new System.InvalidOperationException(string.Format(ResourceStrings.GetString(-1405738450), actual.Length, expected.Length));
		}
	}

	/// <summary>
	/// The result always has the requested length. A 3-byte source with length 5 gives those 3
	/// bytes plus 2 zeros, and a longer source is cut.
	/// </summary>
	public static byte[] CopyPrefix(byte[] source, int length)
	{
		byte[] array = new byte[length];
		if (length > source.Length)
		{
			length = source.Length;
		}
		System.Array.Copy(source, array, length);
		return array;
	}

	public static int[] ToIntArray(System.Collections.ArrayList list)
	{
		int[] array = new int[list.Count];
		for (int i = 0; i < array.Length; i++)
		{
			// Each element must be a boxed int, or the unboxing throws InvalidCastException.
			array[i] = (int)list[i];
		}
		return array;
	}

	public static int IndexOfSequence(byte[] data, int offset, int count, byte[] pattern)
	{
		// The window is clipped to the end of data. For data {1,2,3,2,3}, offset 1, count 4 and
		// pattern {2,3}, last is 3 and the result is 1. An empty pattern matches at offset.
		int end = offset + count;
		if (data.Length < end)
		{
			end = data.Length;
		}
		int last = end - pattern.Length;
		for (int i = offset; i <= last; i++)
		{
			int j;
			for (j = 0; j < pattern.Length && data[i + j] == pattern[j]; j++)
			{
			}
			if (j == pattern.Length)
			{
				return i;
			}
		}
		return -1;
	}
}
