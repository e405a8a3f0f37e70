/*
 * Picks a per-segment level for each of four segments by trial filtering. When the image provides
 * a 4×64 score table, AccumulateCosts filters a 512-byte work block at candidate levels around the
 * segment's current level and adds a similarity score per level. ChooseIntraModes then takes the
 * best-scoring level, and ResetCosts zeroes the table between passes. Without a table,
 * ChooseIntraModes instead raises each segment's quality to a table-driven floor and stores the
 * largest quality back on the image.
 */
using System.Collections.Generic;

internal sealed class ModeSelector
{
	private readonly FrameCoder coder;

	private readonly double[][] filterScores;

	public ModeSelector(FrameCoder coder)
	{
		this.coder = coder;
		// May be null, and every method branches on that.
		filterScores = coder.GetImage().axhm();
	}

	public void ChooseIntraModes()
	{
		int segment;
		ScanState state;
		int level;
		int index;
		int maxQuality;
		if (filterScores != null)
		{
			for (segment = 0; segment < 4; segment++)
			{
				int bestLevel = 0;
				// Level 0 gets a 0.001% bonus, so a filtered level has to score strictly better
				// than that to replace it. Ties go to the lowest level.
				double bestScore = 1.00001 * filterScores[segment][0];
				for (level = 1; level < 64; level++)
				{
					double score = filterScores[segment][level];
					if (score > bestScore)
					{
						bestScore = score;
						bestLevel = level;
					}
				}
				coder.GetImage().axhv()[segment].SetQuality(bestLevel);
			}
			return;
		}
		if (coder.GetImage().axhu() > 0)
		{
			maxQuality = 0;
			for (index = 0; index < 4; index++)
			{
				state = coder.GetImage().axhv()[index];
				int rate;
				// Multiplication binds tighter than shift, so this is (interval × entry) >> 3; for
				// example, 20 × 10 = 200 >> 3 = 25.
				int quantStep = state.GetRestartInterval() * state.GetAcTable().cbdh()[1] >> 3;
				rate = LookupRate(coder.GetImage().axgs().caba(), quantStep);
				if (rate > state.GetQuality())
				{
					state.SetQuality(rate);
				}
				if (maxQuality < state.GetQuality())
				{
					maxQuality = state.GetQuality();
				}
			}
			coder.GetImage().axgs().caaz((byte)maxQuality);
		}
	}

	public static int LookupRate(int sharpness, int step)
	{
		// Steps of 64 or more are clamped to column 63; for example, step 100 reads column 63.
		int column = (step < 64) ? step : 63;
		return ArithmeticTables.bktp[sharpness][column];
	}

	public void ResetCosts()
	{
		if (filterScores != null)
		{
			for (int segment = 0; segment < 4; segment++)
			{
				for (int level = 0; level < 64; level++)
				{
					filterScores[segment][level] = 0.0;
				}
			}
		}
	}

	public void AccumulateCosts()
	{
		int segment;
		int delta;
		int level;
		// The segment comes from the current row's block, and its quality is the centre of the
		// search.
		DrawingState2 block = coder.GetImage().axhc()[coder.GetRowIndex()];
		segment = block.GetLineJoin();
		int minDelta;
		int maxDelta;
		int baseLevel = coder.GetImage().axhv()[segment].GetQuality();
		minDelta = -coder.GetImage().axhv()[segment].GetBlockSize();
		maxDelta = coder.GetImage().axhv()[segment].GetBlockSize();
		// With block size 8, the deltas run -8..8 in steps of 4 (-8, -4, 0, 4, 8). A block size of
		// 1 spans only 2, so every delta -1, 0, 1 is tried.
		int step = (maxDelta - minDelta >= 4) ? 4 : 1;
		if (filterScores == null)
		{
			return;
		}
		if ((block.GetSampleCount() == 1) && block.GetEnabled())
		{
			return;
		}
		// Level 0 is scored on the unfiltered copy at the U offset, which is the same data every
		// filtered level starts from.
		filterScores[segment][0] += ComputeSimilarity(coder.GetWorkBuffer(), coder.GetCursor(), coder.GetWorkBuffer(), coder.GetWorkOffsetU());
		delta = minDelta;
		while (delta <= maxDelta)
		{
			level = baseLevel + delta;
			// Level 0 and levels of 64 or more are skipped, because slot 0 holds the unfiltered
			// score and the table has 64 columns.
			if (level > 0 && level < 64)
			{
				ApplyFilter(level);
				filterScores[segment][level] += ComputeSimilarity(coder.GetWorkBuffer(), coder.GetCursor(), coder.GetWorkBuffer(), coder.GetWorkOffsetY());
			}
			delta += step;
		}
	}

	private void ApplyFilter(int level)
	{
		int limit;
		int interiorLimit = coder.GetImage().axic(level);
		// Level 20 with an interior limit of 5 gives limit 45.
		limit = 2 * level + interiorLimit;
		int yOffset = coder.GetWorkOffsetY();
		int thresholdMode;
		// The 512-byte block has a 32-byte stride: a 16-wide plane at columns 0..15 and two 8-wide
		// planes starting at columns 16 and 24.
		int uOffset = coder.GetWorkOffsetY() + 16;
		int vOffset = coder.GetWorkOffsetY() + 24;
		// Restores the unfiltered data before each trial, so levels never compound on one another.
		System.Array.Copy(coder.GetWorkBuffer(), coder.GetWorkOffsetU(), coder.GetWorkBuffer(), yOffset, 512);
		if (coder.GetImage().axgs().caaw())
		{
			QuantizerParams.cabk(coder.GetWorkBuffer(), yOffset, 32, limit);
			QuantizerParams.cabr(coder.GetWorkBuffer(), yOffset, 32, limit);
			return;
		}
		// The threshold mode is 2 from level 40 up, 1 from 15 to 39, and 0 below 15; for example,
		// level 20 gives 1.
		thresholdMode = ((level >= 40) ? 2 : ((level >= 15) ? 1 : 0));
		QuantizerParams.cabh((IList<byte>)coder.GetWorkBuffer(), yOffset, 32, limit, interiorLimit, thresholdMode);
		QuantizerParams.cabj(coder.GetWorkBuffer(), coder.GetWorkBuffer(), uOffset, vOffset, 32, limit, interiorLimit, thresholdMode);
		QuantizerParams.cabo(coder.GetWorkBuffer(), yOffset, 32, limit, interiorLimit, thresholdMode);
		QuantizerParams.cabq(coder.GetWorkBuffer(), coder.GetWorkBuffer(), uOffset, vOffset, 32, limit, interiorLimit, thresholdMode);
	}

	private double ComputeSimilarity(byte[] first, int firstOffset, byte[] second, int secondOffset)
	{
		// All windows add into one shared set of sums, so the result is a single pooled score.
		// Pixels in overlapping windows are counted once per window.
		Matrix6 stats = default(Matrix6);
		int y = 3;
		int x;
		// Window centres 3..12 on both axes keep the 16×16 plane's 7×7 windows fully inside it.
		while (y < 13)
		{
			x = 3;
			while (x < 13)
			{
				AccumulateStats(first, firstOffset, 32, second, secondOffset, 32, y, x, 16, 16, ref stats);
				x++;
			}
			y++;
		}
		y = 1;
		// Centres 1..6 on the two 8×8 planes, where edge windows are clipped; for example, centre
		// 1 covers rows 0..4.
		while (y < 7)
		{
			x = 1;
			while (x < 7)
			{
				AccumulateStats(first, firstOffset + 16, 32, second, secondOffset + 16, 32, y, x, 8, 8, ref stats);
				AccumulateStats(first, firstOffset + 24, 32, second, secondOffset + 24, 32, y, x, 8, 8, ref stats);
				x++;
			}
			y++;
		}
		return SimilarityFromStats(stats);
	}

	private void AccumulateStats(byte[] first, int firstOffset, int firstStride, byte[] second, int secondOffset, int secondStride, int centerX, int centerY, int width, int height, ref Matrix6 stats)
	{
		int column;
		int firstValue;
		int secondValue;
		// The window is 7×7 around the centre, clipped to the plane; in a 16-wide plane, centre 12
		// covers 9..15.
		int top = ((centerY - 3 < 0) ? 0 : (centerY - 3));
		int row;
		int bottom = ((centerY + 3 > height - 1) ? (height - 1) : (centerY + 3));
		int left = ((centerX - 3 < 0) ? 0 : (centerX - 3));
		int right = ((centerX + 3 > width - 1) ? (width - 1) : (centerX + 3));
		firstOffset += top * firstStride;
		secondOffset += top * secondStride;
		row = top;
		while (row <= bottom)
		{
			for (column = left; column <= right; column++)
			{
				firstValue = first[firstOffset + column];
				secondValue = second[secondOffset + column];
				// M11 counts pixels, M12 and M21 sum each input, M22 and OffsetY sum their
				// squares, and OffsetX sums the products.
				stats.M11++;
				stats.M12 += firstValue;
				stats.M21 += secondValue;
				stats.M22 += firstValue * firstValue;
				stats.OffsetX += firstValue * secondValue;
				stats.OffsetY += secondValue * secondValue;
			}
			row++;
			firstOffset += firstStride;
			secondOffset += secondStride;
		}
	}

	/// <summary>
	/// Computes the structural-similarity form using sums scaled by the pixel count instead of
	/// means. Identical inputs give 1.
	/// </summary>
	private double SimilarityFromStats(Matrix6 stats)
	{
		double firstVariance;
		double secondVariance;
		double firstSumSquared = stats.M12 * stats.M12;
		double secondSumSquared = stats.M21 * stats.M21;
		double sumProduct = stats.M12 * stats.M21;
		double countSquared = (double)stats.M11 * (double)stats.M11;
		firstVariance = stats.M22 * (double)stats.M11 - firstSumSquared;
		secondVariance = stats.OffsetY * (double)stats.M11 - secondSumSquared;
		double c1;
		double c2;
		double denominator;
		double covariance = stats.OffsetX * (double)stats.M11 - sumProduct;
		// Rounding can push these differences slightly below zero, so they are clamped.
		if (firstVariance < 0.0)
		{
			firstVariance = 0.0;
		}
		if (secondVariance < 0.0)
		{
			secondVariance = 0.0;
		}
		c1 = 6.5025 * countSquared;
		c2 = 58.5225 * countSquared;
		double numerator = (2.0 * sumProduct + c1) * (2.0 * covariance + c2);
		denominator = (firstSumSquared + secondSumSquared + c1) * (firstVariance + secondVariance + c2);
		// A zero denominator is replaced by a tiny positive score rather than dividing.
		if (denominator == 0.0)
		{
			return 1E-11;
		}
		return numerator / denominator;
	}
}
