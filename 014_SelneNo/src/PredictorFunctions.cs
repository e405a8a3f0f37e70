/*
 * Pixel predictors over packed 32-bit values with four 8-bit channels. Each predictor takes the
 * left pixel, the row above and the current index, and Predictors maps a mode from 0 to 15 to one
 * of them. Modes 0, 14 and 15 all return the constant. Helpers either work on whole words with
 * byte-wise tricks (the averages) or split the four channels, clip each to 0..255 and repack them.
 */
using System;

internal static class PredictorFunctions
{
	/// <summary>
	/// Callers index this table with a 4-bit mode. Entries reading top[index - 1] or top[index + 1]
	/// need valid neighbours on that side of the top row.
	/// </summary>
	public static readonly BufferHandler[] Predictors = new BufferHandler[16]
	{
		PredictBlack,
		PredictLeft,
		PredictTop,
		PredictTopRight,
		PredictTopLeft,
		PredictAverageLeftTopRightTop,
		PredictAverageLeftTopLeft,
		PredictAverageLeftTop,
		PredictAverageTopLeftTop,
		PredictAverageTopTopRight,
		PredictAverage4,
		PredictSelect,
		PredictClampedFull,
		PredictClampedHalf,
		PredictBlack,
		PredictBlack
	};

	private static int AddSubtractFull(int a, int b, int c)
	{
		return Clip255(a + b - c);
	}

	private static int AddSubtractHalf(int a, int b)
	{
		return Clip255(a + (a - b) / 2);
	}

	private static int Average2(int a, int b)
	{
		// This is a per-byte floor average with no carry between bytes: masking drops each byte's
		// low bit before the shift, and a & b restores the shared part. For bytes 10 and 13 it
		// gives 3 + 8 = 11.
		return (int)((((uint)a ^ (uint)b) & 0xFEFEFEFEu) >> 1) + (a & b);
	}

	private static int Average3(int a, int b, int c)
	{
		// This is not the exact mean of three values: a and c are averaged first, and then that
		// result is averaged with b.
		return Average2(Average2(a, c), b);
	}

	private static int Average4(int a, int b, int c, int d)
	{
		return Average2(Average2(a, b), Average2(c, d));
	}

	private static int ClampedAddSubtractFull(int a, int b, int c)
	{
		long num = (long)((ulong)a & 0xFFFFFFFFuL);
		long num2 = (long)((ulong)b & 0xFFFFFFFFuL);
		long num3 = (long)((ulong)c & 0xFFFFFFFFuL);
		int i = AddSubtractFull((int)(num >> 24), (int)(num2 >> 24), (int)(num3 >> 24));
		int j = AddSubtractFull((int)(num >> 16) & 0xFF, (int)(num2 >> 16) & 0xFF, (int)(num3 >> 16) & 0xFF);
		int k = AddSubtractFull((int)((ulong)(num >> 8) & 0xFFUL), (int)((ulong)(num2 >> 8) & 0xFFUL), (int)((ulong)(num3 >> 8) & 0xFFUL));
		// Channels are split from the top byte down, each combined as a + b - c and clipped, then
		// repacked in the same order.
		int i2 = AddSubtractFull((int)(num & 0xFF), (int)(num2 & 0xFF), (int)((long)c & 0xFFL));
		return (i << 24) | (j << 16) | (k << 8) | i2;
	}

	private static int ClampedAddSubtractHalf(int a, int b, int c)
	{
		// Left and top are first averaged per byte, then each channel moves away from the top-left
		// channel by half their difference.
		long num = (long)((ulong)Average2(a, b) & 0xFFFFFFFFuL);
		long num2 = (long)((ulong)c & 0xFFFFFFFFuL);
		int i = AddSubtractHalf((int)(num >> 24), (int)(num2 >> 24));
		int j = AddSubtractHalf((int)((ulong)(num >> 16) & 0xFFUL), (int)((ulong)(num2 >> 16) & 0xFFUL));
		int k = AddSubtractHalf((int)((ulong)(num >> 8) & 0xFFUL), (int)((ulong)(num2 >> 8) & 0xFFUL));
		int i2 = AddSubtractHalf((int)(num & 0xFF), (int)(num2 & 0xFF));
		return (i << 24) | (j << 16) | (k << 8) | i2;
	}

	private static int Clip255(int a)
	{
		long num = (long)((ulong)a & 0xFFFFFFFFuL);
		// Values 0..255 pass unchanged. Others are inverted and shifted, so -5 becomes 0 and 300
		// becomes 255.
		if (num < 256)
		{
			return a;
		}
		return (int)(((long)(0xFFFFFFFFu & ~(uint)num) & 0xFFFFFFFFu) >> 24);
	}

	private static int PredictBlack(int left, int[] top, int index)
	{
		// Equals 0xFF000000: the top byte is all ones and the lower three bytes are zero.
		return -16777216;
	}

	private static int PredictLeft(int left, int[] top, int index)
	{
		return left;
	}

	private static int PredictAverage4(int left, int[] top, int index)
	{
		return Average4(left, top[index - 1], top[index], top[index + 1]);
	}

	private static int PredictSelect(int left, int[] top, int index)
	{
		return Select(top[index], left, top[index - 1]);
	}

	private static int PredictClampedFull(int left, int[] top, int index)
	{
		return ClampedAddSubtractFull(left, top[index], top[index - 1]);
	}

	private static int PredictClampedHalf(int left, int[] top, int index)
	{
		return ClampedAddSubtractHalf(left, top[index], top[index - 1]);
	}

	private static int PredictTop(int left, int[] top, int index)
	{
		return top[index];
	}

	private static int PredictTopRight(int left, int[] top, int index)
	{
		return top[index + 1];
	}

	private static int PredictTopLeft(int left, int[] top, int index)
	{
		return top[index - 1];
	}

	private static int PredictAverageLeftTopRightTop(int left, int[] top, int index)
	{
		return Average3(left, top[index], top[index + 1]);
	}

	private static int PredictAverageLeftTopLeft(int left, int[] top, int index)
	{
		return Average2(left, top[index - 1]);
	}

	private static int PredictAverageLeftTop(int left, int[] top, int index)
	{
		return Average2(left, top[index]);
	}

	private static int PredictAverageTopLeftTop(int left, int[] top, int index)
	{
		return Average2(top[index - 1], top[index]);
	}

	private static int PredictAverageTopTopRight(int left, int[] top, int index)
	{
		return Average2(top[index], top[index + 1]);
	}

	private static int Select(int a, int b, int c)
	{
		long num = (long)((ulong)a & 0xFFFFFFFFuL);
		long num2 = (long)((ulong)b & 0xFFFFFFFFuL);
		long num3 = (long)((ulong)c & 0xFFFFFFFFuL);
		// Sums, over the four channels, the distance from left to top-left minus the distance from
		// top to top-left. A total of zero or below returns top; otherwise it returns left.
		if ((long)(Sub3((int)(num >> 24), (int)(num2 >> 24), (int)(num3 >> 24)) + Sub3((int)(num >> 16) & 0xFF, (int)(num2 >> 16) & 0xFF, (int)(num3 >> 16) & 0xFF) + Sub3((int)((ulong)(num >> 8) & 0xFFUL), (int)((ulong)(num2 >> 8) & 0xFFUL), (int)((ulong)(num3 >> 8) & 0xFFUL)) + Sub3((int)(num & 0xFF), (int)(num2 & 0xFF), (int)((long)c & 0xFFL))) <= 0)
		{
			return (int)num;
		}
		return (int)num2;
	}

	private static int Sub3(int a, int b, int c)
	{
		return Math.Abs(b - c) - Math.Abs(a - c);
	}
}
