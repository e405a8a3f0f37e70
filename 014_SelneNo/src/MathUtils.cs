/*
 * Static integer, clamping, fill, copy and swap helpers; each works only on its arguments, with no
 * shared state.
 */
using System;
using System.Collections.Generic;

internal static class MathUtils
{
	public static int AlignUp(int value, int alignment)
	{
		// Alignment must be a power of two for the mask to work: AlignUp(13, 8) = 20 & ~7 = 16.
		return value + alignment - 1 & ~(alignment - 1);
	}

	public static int Log2(int value)
	{
		int result = 0;
		int remaining = value;
		// A binary search over shifts of 16, 8, 4, 2 and 1 gives floor(log2). For 40, >>4 leaves 2
		// (result 4), then >>1 leaves 1 (result 5). Inputs 0 and 1 give 0.
		for (int step = 4; step >= 0; step--)
		{
			int shift = 1 << step;
			int shifted = remaining >> shift;
			if (shifted != 0)
			{
				remaining = shifted;
				result += shift;
			}
		}
		return result;
	}

	public static byte ClampToByte(double value)
	{
		return (byte)Clamp(value, 0, 255);
	}

	public static int Clamp(double value, int min, int max)
	{
		// The cast truncates toward zero, so 3.7 gives 3 and ClampToByte(300.2) gives 255.
		return (int)((value < (double)min) ? min : ((value > (double)max) ? max : value));
	}

	public static double Clamp(double value, double min, double max)
	{
		if (value < min)
		{
			return min;
		}
		if (value > max)
		{
			return max;
		}
		return value;
	}

	public static int DivideCeiling(int value, int divisor)
	{
		// Rounds up for positive inputs: (7 + 3 − 1) / 3 = 3.
		return (value + divisor - 1) / divisor;
	}

	public static void FillList<T>(IList<T> list, T value, bool createNew, int start, int count)
	{
		// A count of −1 fills to the end; start 2 with count 3 touches indices 2 to 4. With
		// createNew, each slot gets its own new T and value is ignored.
		int end = ((count != -1) ? (count + start) : list.Count);
		for (int i = start; i < end; i++)
		{
			if (createNew)
			{
				list[i] = Activator.CreateInstance<T>();
			}
			else
			{
				list[i] = value;
			}
		}
	}

	public static void FillArray<T>(T[] array, T value, bool createNew, int start, int count)
	{
		int end = ((count != -1) ? (count + start) : array.Length);
		for (int i = start; i < end; i++)
		{
			if (createNew)
			{
				array[i] = Activator.CreateInstance<T>();
			}
			else
			{
				array[i] = value;
			}
		}
	}

	public static void FillArray<T>(T[] array, T value, bool createNew, int start)
	{
		FillArray(array, value, createNew, start, -1);
	}

	public static void FillArray<T>(T[] array, T value, bool createNew)
	{
		FillArray(array, value, createNew, 0, -1);
	}

	public static void FillArray<T>(T[] array, T value)
	{
		FillArray(array, value, false, 0, -1);
	}

	public static int Max(int a, int b)
	{
		if (b <= a)
		{
			return a;
		}
		return b;
	}

	public static int Min(int a, int b)
	{
		if (b <= a)
		{
			return b;
		}
		return a;
	}

	public static T[] CloneArray<T>(T[] source)
	{
		T[] array = new T[source.Length];
		Array.Copy(source, array, source.Length);
		return array;
	}

	public static double RoundSixDigits(double value)
	{
		return System.Math.Round(value, 6);
	}

	public static void Swap(ref byte first, ref byte second)
	{
		byte temp = second;
		second = first;
		first = temp;
	}

	public static void Swap(ref int first, ref int second)
	{
		int temp = second;
		second = first;
		first = temp;
	}

	public static void ReplaceBytes(byte[] target, IList<byte> source, int targetOffset, int sourceOffset, int length)
	{
		int count = ((length != -1) ? length : target.Length);
		// The source range is buffered before target's bytes overwrite it, so the two ranges end
		// up swapped. A length of −1 means target.Length.
		byte[] buffer = new byte[count];
		ArrayCopier.CopyList(source, sourceOffset, buffer, 0L, count);
		ArrayCopier.CopyList(target, targetOffset, source, sourceOffset, count);
		Array.Copy(buffer, 0, target, targetOffset, count);
	}

	public static void Swap(ref MotionVector first, ref MotionVector second)
	{
		MotionVector temp = second;
		second = first;
		first = temp;
	}
}
