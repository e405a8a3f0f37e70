/*
 * Static helpers that cast plain objects to System.Array and read their elements and lengths, fill
 * typed arrays over a range, and compare byte arrays by content. Each cast throws
 * InvalidCastException when the value is some other type.
 */
using System;

sealed class ArrayHelper
{
	internal static bool IsArray(object value)
	{
		return value is Array;
	}

	internal static Array AsArray(object value)
	{
		return (Array)value;
	}

	internal static object GetElement(object value, int index)
	{
		return ((Array)value).GetValue(index);
	}

	internal static int GetTotalLength(object value)
	{
		return ((Array)value).Length;
	}

	internal static int GetDimensionLength(object value, int dimension)
	{
		return ((Array)value).GetLength(dimension);
	}

	internal static Array CreateArray(int length)
	{
		// Returns an array whose slots hold Array references, all null; for example, length 3
		// gives three empty slots.
		return new Array[length];
	}

	internal static double[] ToDoubleArray(Array value)
	{
		// Succeeds only for a one-dimensional double array; other array types throw.
		return (double[])value;
	}

	internal static int GetUpperBound(Array value, int dimension)
	{
		return value.GetUpperBound(dimension);
	}

	/// <summary>
	/// Fills the half-open range from start to end minus one, so start 2 and end 5 writes indexes
	/// 2, 3 and 4. A start at or past end writes nothing. The overloads below repeat this for other
	/// element types.
	/// </summary>
	internal static void Fill(byte[] array, int start, int end, byte value)
	{
		while (start < end)
		{
			array[start] = value;
			++start;
		}
	}

	internal static void Fill(short[] array, int start, int end, short value)
	{
		while (start < end)
		{
			array[start] = value;
			++start;
		}
	}

	internal static void Fill(char[] array, int start, int end, char value)
	{
		while (start < end)
		{
			array[start] = value;
			++start;
		}
	}

	internal static void Fill(int[] array, int start, int end, int value)
	{
		while (start < end)
		{
			array[start] = value;
			++start;
		}
	}

	internal static void Fill(float[] array, int start, int end, float value)
	{
		while (start < end)
		{
			array[start] = value;
			++start;
		}
	}

	internal static void Fill(long[] array, int start, int end, long value)
	{
		while (start < end)
		{
			array[start] = value;
			++start;
		}
	}

	internal static void Fill(double[] array, int start, int end, double value)
	{
		while (start < end)
		{
			array[start] = value;
			++start;
		}
	}

	internal static void Fill(bool[] array, int start, int end, bool value)
	{
		while (start < end)
		{
			array[start] = value;
			++start;
		}
	}

	internal static void Fill(object[] array, int start, int end, object value)
	{
		while (start < end)
		{
			array[start] = value;
			++start;
		}
	}

	internal static bool ArrayEquals(byte[] first, byte[] second)
	{
		// The same reference, including two nulls, counts as equal; one null or a length
		// difference does not.
		if (first == second)
		{
			return true;
		}
		if (first == null || second == null || first.Length != second.Length)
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
}
