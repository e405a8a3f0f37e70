/*
 * Counts the bytes of packed 32-bit pixels into 256-bin histograms and scores them to pick an
 * Ordering. It also has small helpers that clamp, weigh and test packed channel bytes.
 * ComputeBestOrder walks the image and feeds each counted pixel, and its
 * IndexMath.AddPackedChannels result, to CountBytes and CountBytePairs. It then sums
 * CompressionEstimator entropy estimates per candidate and picks the lowest sum.
 */
namespace ZenviNor
{
	internal sealed class HistogramHelpers
	{
		/// <summary>
		/// Masks the int to its unsigned 32 bits so the top-byte index stays within 0..255; for
		/// example -1 becomes 0xFFFFFFFF and bumps bin 255 in all four histograms.
		/// </summary>
		public static void CountBytes(int value, long[] highHistogram, long[] secondHistogram, long[] thirdHistogram, long[] lowHistogram)
		{
			long bits = 0xFFFFFFFFL & value;
			highHistogram[bits >> 24]++;
			secondHistogram[(bits >> 16) & 0xFF]++;
			thirdHistogram[(bits >> 8) & 0xFF]++;
			lowHistogram[bits & 0xFF]++;
		}

		/// <summary>
		/// Each index is the low byte of a difference, which depends only on the two bytes
		/// involved. For 0x302010 the first histogram gets byte 2 minus byte 1 (0x30-0x20 = 0x10)
		/// and the second gets byte 0 minus byte 1 (0x10-0x20 wraps to 0xF0).
		/// </summary>
		public static void CountBytePairs(long value, long[] firstHistogram, long[] secondHistogram)
		{
			long shifted = value >> 8;
			firstHistogram[((value >> 16) - shifted) & 0xFF]++;
			secondHistogram[(value - shifted) & 0xFF]++;
		}

		/// <summary>
		/// Callers must pass at least width*height pixels in row order. Row 0 and column 0 are
		/// never counted, and neither is a pixel equal to the one above or one whose
		/// AddPackedChannels result with the last counted pixel is zero; lastPixel only advances on
		/// counted pixels. Always returns true.
		/// </summary>
		public static bool ComputeBestOrder(int width, int height, System.Collections.Generic.IList<int> pixels, bool allowLast, out Ordering bestOrder, out int isUniform)
		{
			int rowStride = width;
			long[][] histograms = new long[13][];
			for (int i = 0; i < histograms.Length; i++)
			{
				histograms[i] = new long[256];
			}
			int previousRow = 0;
			int currentRow = rowStride;
			for (int row = 1; row < height; row++)
			{
				int lastPixel = pixels[currentRow];
				for (int column = 1; column < width; column++)
				{
					int pixel = pixels[currentRow + column];
					int delta = IndexMath.AddPackedChannels(pixel, lastPixel);
					if (delta != 0 && pixel != pixels[previousRow + column])
					{
						lastPixel = pixel;
						CountBytes(pixel, histograms[0], histograms[4], histograms[2], histograms[6]);
						CountBytes(delta, histograms[1], histograms[5], histograms[3], histograms[7]);
						CountBytePairs(pixel, histograms[8], histograms[10]);
						CountBytePairs(delta, histograms[9], histograms[11]);
						// Only the low byte after the shift picks one of the 256 bins of histogram
						// 12.
						int hash = (pixel + (pixel >> 19)) * 969276327 >> 24;
						histograms[12][hash & 0xFF]++;
					}
				}
				previousRow = currentRow;
				currentRow += rowStride;
			}
			double[] entropies = new double[13];
			double[] scores = new double[5];
			int lastCandidate = allowLast ? 4 : 3;
			// Adds one count to bin 0 of every histogram fed from the AddPackedChannels result, so
			// none of those is entirely empty when estimated, even if no pixel was counted.
			histograms[9][0]++;
			histograms[11][0]++;
			histograms[5][0]++;
			histograms[3][0]++;
			histograms[7][0]++;
			histograms[1][0]++;
			for (int l = 0; l < 13; l++)
			{
				entropies[l] = CompressionEstimator.EstimateEntropy(histograms[l], 256, out var _);
			}
			// Scores 0 and 1 sum the four byte histograms of the pixel and of its
			// AddPackedChannels result. Scores 2 and 3 replace bytes 2 and 0 with the two
			// pair-difference histograms. Score 4 uses the hash histogram alone.
			scores[0] = entropies[0] + entropies[4] + entropies[2] + entropies[6];
			scores[1] = entropies[1] + entropies[5] + entropies[3] + entropies[7];
			scores[2] = entropies[0] + entropies[8] + entropies[2] + entropies[10];
			scores[3] = entropies[1] + entropies[9] + entropies[3] + entropies[11];
			scores[4] = entropies[12] - 1.0;
			// Lowest score wins, and the strict comparison keeps the earlier candidate on a tie.
			// Candidate 4 is considered only when allowLast is true.
			int best = 0;
			for (int m = 1; m <= lastCandidate; m++)
			{
				if (scores[best] > scores[m])
				{
					best = m;
				}
			}
			bestOrder = (Ordering)best;
			isUniform = 1;
			byte[][] histogramPairs = new byte[5][]
			{
				new byte[2] { 4, 6 },
				new byte[2] { 5, 7 },
				new byte[2] { 8, 10 },
				new byte[2] { 9, 11 },
				new byte[2] { 4, 6 }
			};
			long[] firstHistogram = histograms[histogramPairs[best][0]];
			long[] secondHistogram = histograms[histogramPairs[best][1]];
			// isUniform stays 1 only if both chosen histograms have counts in bin 0 alone; bin 0
			// itself is not checked.
			for (int n = 1; n < 256; n++)
			{
				if ((firstHistogram[n] | secondHistogram[n]) != 0L)
				{
					isUniform = 0;
					break;
				}
			}
			return true;
		}

		/// <summary>
		/// Caps value at 6 when level is below 4, at 5 when level is exactly 4, and at 4 above
		/// that; level 7 with value 9 returns 4. No lower bound is applied.
		/// </summary>
		public static int ClampValue(int level, int value)
		{
			int limit = ((level < 4) ? 6 : ((level <= 4) ? 5 : 4));
			if (value > limit)
			{
				return limit;
			}
			return value;
		}

		/// <summary>
		/// Folded magnitudes of bytes 0-2 are summed and weighted by 9, then the folded top byte is
		/// added. For bytes 0x02, 0xFE, 0x00 and top byte 0x01 the result is (2+2+0)*9+1 = 37; the
		/// maximum is 3584.
		/// </summary>
		public static int ComputeWeightedScore(int first, int second)
		{
			int delta = IndexMath.AddPackedChannels(first, second);
			return (ToMagnitude(delta & 0xFF) + ToMagnitude((delta >> 8) & 0xFF) + ToMagnitude((delta >> 16) & 0xFF)) * 9 + ToMagnitude((delta >> 24) & 0xFF);
		}

		/// <summary>
		/// Byte 2, byte 1 and byte 0 each set bit pair 0/1, 3/4 or 6/7, marking a non-zero value
		/// below 128 or at least 128. Each pixel is compared with the one before it, and the first
		/// with 0; the top byte is ignored. The result is true only when one lane saw both kinds,
		/// because the gaps between pairs keep flags &amp; (flags &lt;&lt; 1) from mixing lanes.
		/// </summary>
		public static bool HasAdjacentBits(int[] pixels, int count)
		{
			int previous = 0;
			byte flags = 0;
			for (int i = 0; i < count; i++)
			{
				int delta = IndexMath.AddPackedChannels(pixels[i], previous);
				byte high = (byte)(delta >> 16);
				byte middle = (byte)(delta >> 8);
				byte low = (byte)delta;
				if (high != 0)
				{
					flags |= (byte)((high < 128) ? 1 : 2);
				}
				if (middle != 0)
				{
					flags |= (byte)((middle < 128) ? 8 : 16);
				}
				if (low != 0)
				{
					flags |= (byte)((low < 128) ? 64 : 128);
				}
				previous = pixels[i];
			}
			return (flags & (flags << 1)) != 0;
		}

		/// <summary>
		/// Values above 128 map to 256 - value, so 250 gives 6; 128 and below pass through
		/// unchanged.
		/// </summary>
		private static int ToMagnitude(int value)
		{
			if (value > 128)
			{
				return 256 - value;
			}
			return value;
		}
	}
}
