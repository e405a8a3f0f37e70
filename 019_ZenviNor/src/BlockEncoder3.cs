/*
 * Scores candidate predictions for a block held by EncoderContext and turns the scores into a
 * per-block level; it also clusters an image's levels into at most four segments. EncodeMacroblock
 * combines the better of two candidates from EvaluateChromaModes, an optional per-position search
 * and the better of two candidates from EvaluateLumaModes. It stores the inverted blend as the
 * block's check byte and counts it in a histogram. TryQuantizeImage builds a level histogram and
 * runs a short one-dimensional k-means on it. It then tags each pixel with its cluster and center,
 * may majority-smooth the cluster map, and rescales the centers per segment.
 */
using System;

internal sealed class BlockEncoder3
{
	private readonly EncoderContext context;

	public BlockEncoder3(EncoderContext encoderContext)
	{
		context = encoderContext;
	}

	public static void EncodeLuma(EncoderContext encoderContext)
	{
		// Neighbour arrays are passed only when blka() or blkc() is non-zero; otherwise null takes
		// their place.
		int hasTop = ((encoderContext.blka() != 0) ? 1 : 0);
		byte[] top = ((hasTop != 0) ? encoderContext.blko() : null);
		hasTop = ((encoderContext.blkc() != 0) ? 1 : 0);
		byte[] left = ((hasTop != 0) ? encoderContext.bljw() : null);
		encoderContext.blje().faax().ctzq(encoderContext.blkq(), encoderContext.blkw(), top, encoderContext.bljs(), left, encoderContext.bljy());
	}

	public static void EmitSymbols(EncoderContext encoderContext)
	{
		encoderContext.blje().faax().ctzs(encoderContext.blkq(), encoderContext.blkw(), encoderContext.blji(), encoderContext.bljk());
	}

	public static void EncodeChromaBlock(EncoderContext encoderContext)
	{
		int hasTop = ((encoderContext.blka() != 0) ? 1 : 0);
		byte[] top = ((hasTop != 0) ? encoderContext.blko() : null);
		hasTop = ((encoderContext.blkc() != 0) ? 1 : 0);
		byte[] left = ((hasTop != 0) ? encoderContext.blki() : null);
		encoderContext.blje().faax().ctzr(encoderContext.blkq(), encoderContext.blkw(), top, encoderContext.blke(), left, encoderContext.blkk());
	}

	public void EncodeMacroblock(int[] histogram, ref int totalScore, ref int lumaScore)
	{
		context.blln(0);
		context.bllr(false);
		SetCurrentKeyLength(0);
		int score = EvaluateChromaModes();
		// The per-position search runs only when ezzr() is at least 5, and it replaces score only
		// if its combined result is higher.
		if (context.blje().ezzr() >= 5)
		{
			score = FindBestPrediction(score);
		}
		int luma = EvaluateLumaModes();
		// Three-to-one weighted mean with rounding: score 100 and luma 60 give (300 + 60 + 2) >> 2
		// = 90, which InvertLevel turns into 165. Because InvertLevel clamps to 0–255, histogram
		// needs 256 entries.
		score = (3 * score + luma + 2) >> 2;
		score = InvertLevel(score);
		histogram[score]++;
		context.blje().faal()[context.blky()].SetCheckByte((byte)score);
		totalScore += score;
		lumaScore += luma;
	}

	public int FindBestPrediction(int bestScore)
	{
		byte[] modes = new byte[16];
		int modeCount = 2;
		ScoreBuffer total = new ScoreBuffer();
		int current = 0;
		context.blls();
		ScoreBuffer[] scores;
		do
		{
			int best = -1;
			scores = new ScoreBuffer[modeCount];
			int sourceOffset = context.blkm() + CodecTables.Table30[context.bljg()];
			EmitSymbols(context);
			for (int i = 0; i < modeCount; i++)
			{
				scores[current] = new ScoreBuffer();
				context.blje().faax().ctzn(context.blkq(), sourceOffset, context.blkq(), context.blkw() + CodecTables.Table42[i], 0, 1, scores[current]);
				int score = scores[current].ComputeScaledValue();
				if (score > best)
				{
					best = score;
					modes[context.bljg()] = (byte)i;
					// After a new best, current flips, so the next candidate goes into the other
					// slot and the best buffer stays at scores[current ^ 1]. If i=0 wins, i=1
					// writes scores[1], and a loss there leaves scores[0] as the best.
					current ^= 1;
				}
			}
			// total keeps the largest primary and secondary seen over all positions, not their
			// sum.
			MergeScores(scores[current ^ 1], total);
		}
		while (context.bllk(0));
		int totalScore = total.ComputeScaledValue();
		if (totalScore > bestScore)
		{
			context.bllo(modes);
			bestScore = totalScore;
		}
		return bestScore;
	}

	public static void MergeScores(ScoreBuffer source, ScoreBuffer target)
	{
		if (source.GetSecondary() > target.GetSecondary())
		{
			target.SetSecondary(source.GetSecondary());
		}
		if (source.GetPrimary() > target.GetPrimary())
		{
			target.SetPrimary(source.GetPrimary());
		}
	}

	public static bool TryQuantizeImage(CompressionOptions options, StreamKeyState keyState, ImageData image)
	{
		bool result = true;
		// Runs only when options are interlaced, GetFirstOffset() exceeds 1, or ezzr() is zero;
		// true is returned either way.
		if (options.Interlaced || keyState.GetFirstOffset() > 1 || image.ezzr() == 0)
		{
			int height = image.faaf();
			int pixelCount = height * image.faad();
			PixelBuffer5 buffer = new PixelBuffer5(image, 0, height);
			buffer.Decode();
			// Integer division turns the buffer totals into per-pixel averages.
			image.ezzu(buffer.GetPosition() / pixelCount);
			image.ezzw(buffer.GetOffset() / pixelCount);
			ClusterLevels(buffer.Table(), options, keyState, image);
		}
		return result;
	}

	private static void ClusterLevels(int[] histogram, CompressionOptions options, StreamKeyState keyState, ImageData image)
	{
		int levelCount = ((keyState.GetFirstOffset() < 4) ? keyState.GetFirstOffset() : 4);
		int[] centers = new int[4];
		int[] assignment = new int[256];
		int mean = 0;
		int minLevel = 0;
		while (minLevel <= 255 && histogram[minLevel] == 0)
		{
			minLevel++;
		}
		int maxLevel = 255;
		while (maxLevel > minLevel && histogram[maxLevel] == 0)
		{
			maxLevel--;
		}
		int[] counts = new int[4];
		int[] sums = new int[4];
		int range = maxLevel - minLevel;
		for (int j = 0; j < levelCount; j++)
		{
			// Centers start at the midpoints of levelCount equal slices of the occupied range.
			// Levels 0–255 with four clusters give 31, 95, 159 and 223.
			centers[j] = minLevel + (2 * j + 1) * range / (2 * levelCount);
		}
		for (int k = 0; k < 6; k++)
		{
			for (int l = 0; l < levelCount; l++)
			{
				counts[l] = 0;
				sums[l] = 0;
			}
			int cluster = 0;
			for (int m = minLevel; m <= maxLevel; m++)
			{
				if (histogram[m] == 0)
				{
					continue;
				}
				// Levels are scanned upward and centers stay sorted, so the nearest center is
				// found by moving only forward. A tie stays on the lower cluster.
				while (cluster + 1 < levelCount && Math.Abs(m - centers[cluster + 1]) < Math.Abs(m - centers[cluster]))
				{
					cluster++;
				}
				assignment[m] = cluster;
				sums[cluster] += m * histogram[m];
				counts[cluster] += histogram[m];
			}
			int displacement = 0;
			mean = 0;
			int weight = 0;
			for (int n = 0; n < levelCount; n++)
			{
				// A cluster with no pixels keeps its old center and is left out of the rounded
				// weighted mean.
				if (counts[n] != 0)
				{
					int center = (sums[n] + counts[n] / 2) / counts[n];
					displacement += Math.Abs(centers[n] - center);
					centers[n] = center;
					mean += center * counts[n];
					weight += counts[n];
				}
			}
			mean = (mean + weight / 2) / weight;
			// Ends the rounds early once the centers moved less than 5 levels in total.
			if (displacement < 5)
			{
				break;
			}
		}
		for (int pixel = 0; pixel < image.faad() * image.faaf(); pixel++)
		{
			DecoderState decoderState = image.faal()[pixel];
			int level = decoderState.__nf4e34cb20560fffe333a8f6b();
			// Each pixel gets its cluster index as key length and that cluster's center as check
			// byte, using the last round's assignment.
			decoderState.SetKeyLength((byte)assignment[level]);
			decoderState.SetCheckByte((byte)centers[assignment[level]]);
		}
		if (levelCount > 1 && (options.Flags & 1) != 0)
		{
			SmoothSegmentMap(image);
		}
		UpdateSegmentLevels(centers, mean, keyState, image);
	}

	private static int InvertLevel(int level)
	{
		level = 255 - level;
		return MathUtil3.ClampToInt(level, 0, 255);
	}

	private int EvaluateChromaModes()
	{
		int modeCount = 2;
		int best = -1;
		int result = 0;
		EncodeChromaBlock(context);
		for (int i = 0; i < modeCount; i++)
		{
			ScoreBuffer score = new ScoreBuffer();
			context.blje().faax().ctzn(context.blkq(), context.blkm(), context.blkq(), context.blkw() + CodecTables.Table40[i], 0, 16, score);
			int value = score.ComputeScaledValue();
			if (value > best)
			{
				best = value;
				result = i;
			}
		}
		context.blln((byte)result);
		return best;
	}

	private int EvaluateLumaModes()
	{
		int modeCount = 2;
		int best = -1;
		int result = 0;
		EncodeLuma(context);
		for (int i = 0; i < modeCount; i++)
		{
			ScoreBuffer score = new ScoreBuffer();
			context.blje().faax().ctzn(context.blkq(), context.blkm() + 16, context.blkq(), context.blkw() + CodecTables.Table41[i], 16, 24, score);
			int value = score.ComputeScaledValue();
			if (value > best)
			{
				best = value;
				result = i;
			}
		}
		context.bllp(result);
		return best;
	}

	private void SetCurrentKeyLength(byte length)
	{
		context.blje().faal()[context.blky()].SetKeyLength(length);
	}

	private static void UpdateSegmentLevels(int[] centers, int mean, StreamKeyState keyState, ImageData image)
	{
		int count = keyState.GetFirstOffset();
		int minCenter = centers[0];
		int maxCenter = centers[0];
		if (count > 1)
		{
			for (int i = 0; i < count; i++)
			{
				if (minCenter > centers[i])
				{
					minCenter = centers[i];
				}
				if (maxCenter < centers[i])
				{
					maxCenter = centers[i];
				}
			}
		}
		if (maxCenter == minCenter)
		{
			// Widening an empty range to 1 avoids dividing by zero, as happens when only one
			// segment exists.
			maxCenter = minCenter + 1;
		}
		for (int j = 0; j < count; j++)
		{
			// Both values scale the center range to 255, offset measured from mean and level from
			// the lowest center. Centers spanning 40 to 220 with mean 130 give center 100 an
			// offset of -42 and a level of 85.
			int offset = 255 * (centers[j] - mean) / (maxCenter - minCenter);
			int level = 255 * (centers[j] - minCenter) / (maxCenter - minCenter);
			image.fabe()[j].bxpc(MathUtil3.ClampToInt(offset, -127, 127));
			image.fabe()[j].bxpe(MathUtil3.ClampToInt(level, 0, 255));
		}
	}

	private static void SmoothSegmentMap(ImageData image)
	{
		int width = image.faad();
		int height = image.faaf();
		// A separate buffer keeps every vote on unsmoothed neighbours; border rows and columns
		// never change.
		byte[] smoothed = new byte[width * height];
		int y = 1;
		while (y < height - 1)
		{
			int x = 1;
			while (x < width - 1)
			{
				int[] votes = new int[4];
				int index = x + width * y;
				int majority = image.faal()[index].GetKeyLength();
				votes[image.faal()[index - width - 1].GetKeyLength()]++;
				votes[image.faal()[index - width].GetKeyLength()]++;
				votes[image.faal()[index - width + 1].GetKeyLength()]++;
				votes[image.faal()[index - 1].GetKeyLength()]++;
				votes[image.faal()[index + 1].GetKeyLength()]++;
				votes[image.faal()[index + width - 1].GetKeyLength()]++;
				votes[image.faal()[index + width].GetKeyLength()]++;
				votes[image.faal()[index + width + 1].GetKeyLength()]++;
				// A segment held by at least 5 of the 8 neighbours replaces the pixel's own; only
				// one segment can reach 5.
				for (int segment = 0; segment < 4; segment++)
				{
					if (votes[segment] >= 5)
					{
						majority = segment;
						break;
					}
				}
				smoothed[x + y * width] = (byte)majority;
				x++;
			}
			y++;
		}
		y = 1;
		while (y < height - 1)
		{
			int x = 1;
			while (x < width - 1)
			{
				int target = x + width * y;
				image.faal()[target].SetKeyLength(smoothed[x + y * width]);
				x++;
			}
			y++;
		}
	}
}
