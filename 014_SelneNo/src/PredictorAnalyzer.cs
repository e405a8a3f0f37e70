/*
 * Builds histograms over pixels and their combined differences to estimate the cost of each encode
 * strategy and pick the cheapest. ChooseFilter drives the two Accumulate methods and
 * EntropyEstimator; the remaining helpers score or test pixel differences on their own.
 */
using System.Collections.Generic;

internal sealed class PredictorAnalyzer
{
	public PredictorAnalyzer()
	{
	}

	public static void AccumulateByteHistogram(int pixel, long[] hpr, long[] hpg, long[] hpb, long[] hpa)
	{
		// Masking to an unsigned value keeps the top-byte index in 0 to 255: pixel -1 lands in
		// hpr[255].
		long num = pixel & 0xFFFFFFFFu;
		hpr[num >> 24]++;
		hpg[(num >> 16) & 0xFF]++;
		hpb[(num >> 8) & 0xFF]++;
		hpa[num & 0xFF]++;
	}

	public static void AccumulateWordHistogram(long pixel, long[] hpr, long[] hpb)
	{
		// Only the low 8 bits of each difference survive, so bits 8 to 15 are subtracted from bits
		// 16 to 23 and from bits 0 to 7: 0x103020 gives 0xE0 and 0xF0.
		long num = pixel >> 8;
		hpr[(pixel >> 16) - num & 0xFF]++;
		hpb[pixel - num & 0xFF]++;
	}

	public static bool ChooseFilter(int width, int height, IList<int> pixel, bool useAlpha, out EncodeStrategy modeBest, out int imgHasAlpha)
	{
		int num = width;
		long[][] array = new long[13][];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = new long[256];
		}
		int num2 = 0;
		int num3 = num;
		for (int j = 1; j < height; j++)
		{
			int num4 = pixel[num3];
			for (int k = 1; k < width; k++)
			{
				int num5 = pixel[num3 + k];
				int num6 = Jpeg2000Helpers.MergeByteLanes(num5, num4);
				// A pixel is skipped when its combined value is zero or it equals the pixel above;
				// num4 advances only on pixels that are counted.
				if (num6 != 0 && num5 != pixel[num2 + k])
				{
					num4 = num5;
					AccumulateByteHistogram(num5, array[0], array[4], array[2], array[6]);
					AccumulateByteHistogram(num6, array[1], array[5], array[3], array[7]);
					AccumulateWordHistogram(num5, array[8], array[10]);
					AccumulateWordHistogram(num6, array[9], array[11]);
					int num7 = (num5 + (num5 >> 19)) * 969276327 >> 24;
					array[12][num7 & 0xFF]++;
				}
			}
			num2 = num3;
			num3 += num;
		}
		double[] array15 = new double[13];
		double[] array16 = new double[5];
		EncodeStrategy maxStrategy = (useAlpha ? EncodeStrategy.Palette : EncodeStrategy.SpatialSubtractGreen);
		array[9][0]++;
		array[11][0]++;
		array[5][0]++;
		array[3][0]++;
		array[7][0]++;
		array[1][0]++;
		for (int l = 0; l < 13; l++)
		{
			int result;
			array15[l] = EntropyEstimator.EstimateSparseCost(array[l], 256, out result);
		}
		array16[0] = array15[0] + array15[4] + array15[2] + array15[6];
		array16[1] = array15[1] + array15[5] + array15[3] + array15[7];
		array16[2] = array15[0] + array15[8] + array15[2] + array15[10];
		array16[3] = array15[1] + array15[9] + array15[3] + array15[11];
		array16[4] = array15[12] - 1.0;
		modeBest = EncodeStrategy.Direct;
		// Scanning upward from Direct keeps the earlier strategy on ties; without useAlpha the
		// search stops at SpatialSubtractGreen.
		for (EncodeStrategy strategy = EncodeStrategy.Spatial; strategy <= maxStrategy; strategy++)
		{
			if (array16[(int)modeBest] > array16[(int)strategy])
			{
				modeBest = strategy;
			}
		}
		imgHasAlpha = 1;
		byte[][] array17 = new byte[5][]
		{
			new byte[2] { 4, 6 },
			new byte[2] { 5, 7 },
			new byte[2] { 8, 10 },
			new byte[2] { 9, 11 },
			new byte[2] { 4, 6 }
		};
		// imgHasAlpha stays 1 only if both histograms tied to the chosen mode have counts at value
		// 0 alone.
		long[] array18 = array[array17[(int)modeBest][0]];
		long[] array19 = array[array17[(int)modeBest][1]];
		for (int m = 1; m < 256; m++)
		{
			if ((array18[m] | array19[m]) != 0L)
			{
				imgHasAlpha = 0;
				break;
			}
		}
		return true;
	}

	public static int ClampPredictorLevel(int methodNumber, int tilesLog)
	{
		// Caps tilesLog at 6 below method 4, at 5 for method 4 and at 4 above it: method 5 with
		// tilesLog 6 gives 4.
		int num = ((methodNumber < 4) ? 6 : ((methodNumber > 4) ? 4 : 5));
		if (tilesLog > num)
		{
			return num;
		}
		return tilesLog;
	}

	public static int ComputeColorScore(int pix, int prev)
	{
		int num = Jpeg2000Helpers.MergeByteLanes(pix, prev);
		// Each byte is folded to its distance from 0 modulo 256, and the low three weigh 9 times
		// the top one: bytes 2, 255 and 0 with top byte 128 give 3 * 9 + 128 = 155.
		int num2 = (FoldDelta(num & 0xFF) + FoldDelta((num >> 8) & 0xFF) + FoldDelta((num >> 16) & 0xFF)) * 9 + FoldDelta((num >> 24) & 0xFF);
		return num2;
	}

	public static bool HasColorVariance(int[] data, int width)
	{
		int num = 0;
		byte b = 0;
		for (int i = 0; i < width; i++)
		{
			int num2 = Jpeg2000Helpers.MergeByteLanes(data[i], num);
			byte b2 = (byte)(num2 >> 16);
			byte b3 = (byte)(num2 >> 8);
			byte b4 = (byte)num2;
			if (b2 != 0)
			{
				b |= (byte)((b2 < 128) ? 1 : 2);
			}
			if (b3 != 0)
			{
				b |= (byte)((b3 < 128) ? 8 : 16);
			}
			if (b4 != 0)
			{
				b |= (byte)((b4 < 128) ? 64 : 128);
			}
			num = data[i];
		}
		// The lanes use bit pairs 1/2, 8/16 and 64/128, spaced so b & (b << 1) is nonzero only
		// when one lane saw both a nonzero value below 128 and one at or above it.
		return (b & (b << 1)) != 0;
	}

	private static int FoldDelta(int c)
	{
		if (c > 128)
		{
			return 256 - c;
		}
		return c;
	}
}
