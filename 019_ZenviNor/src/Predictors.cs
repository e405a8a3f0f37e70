/*
 * Predicts a packed 32-bit ARGB pixel from a value a and the entries around index c in array b,
 * with callers picking the predictor by its index in Predictors2. Averaging and clamping work on
 * each byte separately, so a carry or borrow never spills into the next channel.
 */
using System;

internal static class Predictors
{
	/// <summary>
	/// Sixteen slots; indices 0, 14 and 15 all return the same constant.
	/// </summary>
	public static readonly ProcessBlockHandler[] Predictors2 = new ProcessBlockHandler[16]
	{
		new ProcessBlockHandler(PredictBlack),
		new ProcessBlockHandler(PredictLeft),
		new ProcessBlockHandler(PredictTop),
		new ProcessBlockHandler(PredictTopRight),
		new ProcessBlockHandler(PredictTopLeft),
		new ProcessBlockHandler(PredictAverageLeftTopRightTop),
		new ProcessBlockHandler(PredictAverageLeftTopLeft),
		new ProcessBlockHandler(PredictAverageLeftTop),
		new ProcessBlockHandler(PredictAverageTopLeftTop),
		new ProcessBlockHandler(PredictAverageTopTopRight),
		new ProcessBlockHandler(PredictAverageFour),
		new ProcessBlockHandler(PredictSelect),
		new ProcessBlockHandler(PredictClampFull),
		new ProcessBlockHandler(PredictClampHalf),
		new ProcessBlockHandler(PredictBlack),
		new ProcessBlockHandler(PredictBlack)
	};

	private static int AddSubtractFull(int a, int b, int c)
	{
		return ClampByte(a + b - c);
	}

	private static int AddSubtractHalf(int a, int b)
	{
		// Division truncates toward zero, so a=10 and b=3 give 10 + 7/2 = 13 before clamping.
		return ClampByte(a + (a - b) / 2);
	}

	private static int Average2(int a, int b)
	{
		// Masking off each byte's low bit before the shift keeps bits from crossing bytes, giving
		// floor((a+b)/2) per byte. For example, 3 and 6 give ((3^6)&0xFE)>>1 = 2, plus 3&6 = 2,
		// which is 4.
		int half = (int)(((a ^ b) & 0xFEFEFEFEL) >> 1);
		return half + (a & b);
	}

	private static int Average3(int a, int b, int c)
	{
		// a and c are averaged first, so b counts for half of the result.
		return Average2(Average2(a, c), b);
	}

	private static int Average4(int a, int b, int c, int d)
	{
		return Average2(Average2(a, b), Average2(c, d));
	}

	private static int ClampAddSubtractFull(int a, int b, int c)
	{
		// Widening to long with the mask reads each channel as unsigned, so shifting by 24 gives
		// an alpha of 0 to 255 rather than a sign-extended value.
		long first = 0xFFFFFFFFL & a;
		long second = 0xFFFFFFFFL & b;
		long third = 0xFFFFFFFFL & c;
		int alpha = AddSubtractFull((int)(first >> 24), (int)(second >> 24), (int)(third >> 24));
		int red = AddSubtractFull((int)(first >> 16) & 0xFF, (int)(second >> 16) & 0xFF, (int)(third >> 16) & 0xFF);
		int green = AddSubtractFull((int)((first >> 8) & 0xFF), (int)((second >> 8) & 0xFF), (int)((third >> 8) & 0xFF));
		int blue = AddSubtractFull((int)(first & 0xFF), (int)(second & 0xFF), (int)(third & 0xFF));
		return alpha << 24 | red << 16 | green << 8 | blue;
	}

	private static int ClampAddSubtractHalf(int a, int b, int c)
	{
		// Averages a and b per byte first, then moves each channel away from c by half of the gap.
		long average = 0xFFFFFFFFL & Average2(a, b);
		long other = 0xFFFFFFFFL & c;
		int alpha = AddSubtractHalf((int)(average >> 24), (int)(other >> 24));
		int red = AddSubtractHalf((int)((average >> 16) & 0xFF), (int)((other >> 16) & 0xFF));
		int green = AddSubtractHalf((int)((average >> 8) & 0xFF), (int)((other >> 8) & 0xFF));
		int blue = AddSubtractHalf((int)(average & 0xFF), (int)(other & 0xFF));
		return alpha << 24 | red << 16 | green << 8 | blue;
	}

	private static int ClampByte(int a)
	{
		long value = 0xFFFFFFFFL & a;
		// In-range values pass through unchanged. Above 255 the complement's top byte is 0xFF, and
		// below 0 it is 0, so 300 gives 255 and -5 gives 0.
		if (value < 256)
		{
			return a;
		}
		return (int)((0xFFFFFFFFL & ~value) >> 24);
	}

	private static int PredictBlack(int a, int[] b, int c)
	{
		// -16777216 is 0xFF000000: alpha byte 255 and all colour bytes zero.
		return -16777216;
	}

	private static int PredictLeft(int a, int[] b, int c)
	{
		return a;
	}

	private static int PredictAverageFour(int a, int[] b, int c)
	{
		return Average4(a, b[c - 1], b[c], b[c + 1]);
	}

	private static int PredictSelect(int a, int[] b, int c)
	{
		return Select(b[c], a, b[c - 1]);
	}

	private static int PredictClampFull(int a, int[] b, int c)
	{
		return ClampAddSubtractFull(a, b[c], b[c - 1]);
	}

	private static int PredictClampHalf(int a, int[] b, int c)
	{
		return ClampAddSubtractHalf(a, b[c], b[c - 1]);
	}

	private static int PredictTop(int a, int[] b, int c)
	{
		return b[c];
	}

	private static int PredictTopRight(int a, int[] b, int c)
	{
		return b[c + 1];
	}

	private static int PredictTopLeft(int a, int[] b, int c)
	{
		return b[c - 1];
	}

	private static int PredictAverageLeftTopRightTop(int a, int[] b, int c)
	{
		return Average3(a, b[c], b[c + 1]);
	}

	private static int PredictAverageLeftTopLeft(int a, int[] b, int c)
	{
		return Average2(a, b[c - 1]);
	}

	private static int PredictAverageLeftTop(int a, int[] b, int c)
	{
		return Average2(a, b[c]);
	}

	private static int PredictAverageTopLeftTop(int a, int[] b, int c)
	{
		return Average2(b[c - 1], b[c]);
	}

	private static int PredictAverageTopTopRight(int a, int[] b, int c)
	{
		return Average2(b[c], b[c + 1]);
	}

	private static int Select(int a, int b, int c)
	{
		long first = 0xFFFFFFFFL & a;
		long second = 0xFFFFFFFFL & b;
		long third = 0xFFFFFFFFL & c;
		int sum = ManhattanDelta((int)(first >> 24), (int)(second >> 24), (int)(third >> 24))
			+ ManhattanDelta((int)((first >> 16) & 0xFF), (int)((second >> 16) & 0xFF), (int)((third >> 16) & 0xFF))
			+ ManhattanDelta((int)((first >> 8) & 0xFF), (int)((second >> 8) & 0xFF), (int)((third >> 8) & 0xFF))
			+ ManhattanDelta((int)(first & 0xFF), (int)(second & 0xFF), (int)(third & 0xFF));
		// Returns a when b's total channel distance to c is no larger than a's; otherwise returns
		// b. With one channel where a=10, b=20 and c=18, the sum is 2-8 = -6, so a is returned.
		return (int)((sum <= 0) ? first : second);
	}

	private static int ManhattanDelta(int a, int b, int c)
	{
		return Math.Abs(b - c) - Math.Abs(a - c);
	}
}
