/*
 * Chooses a colour transform for each square block of the image in the tile encoder's index
 * buffer, then hands the resulting grid to EntropyEncoder.apfg. Blocks have a side of 1 << cursor
 * pixels and are visited in row order. For each block a blue value is searched first, then a green
 * and red pair; the result is stored in blockTransforms and at once applied to that block's
 * pixels. Candidates are scored against histograms gathered from earlier blocks, with bonuses for
 * repeating neighbouring choices or zero.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Djvu;

internal sealed partial class BlockEncoder2
{
	private readonly ProbabilityTable probabilityTable;

	private readonly TileEncoder tileEncoder;

	/// <summary>
	/// One entry per block at row * blocksAcross + column; the constructor's width argument must be
	/// at least the block count.
	/// </summary>
	private readonly int[] blockTransforms;

	private readonly int[] pixels;

	public BlockEncoder2(int width, long pixelCount, TileEncoder bands)
	{
		pixels = new int[pixelCount];
		blockTransforms = new int[width];
		tileEncoder = bands;
		probabilityTable = bands.GetDataBuffer();
	}

	public void EncodeRegion(int width, int height, int ctxtid, MemoryTracker stats)
	{
		// With cursor 4, blocks are 16 by 16, and num2 and num3 count them across and down.
		int num = tileEncoder.GetCursor();
		int num2 = IndexTables.CeilShift(width, num);
		int num3 = IndexTables.CeilShift(height, num);
		// ctxtid becomes the search strength, which sets how many refinement passes are made.
		SelectColorTransforms(width, height, num, ctxtid);
		probabilityTable.ctvg(1, 1);
		probabilityTable.ctvg(1, 2);
		probabilityTable.ctvg(num - 2, 3);
		EntropyEncoder.apfg(blockTransforms, tileEncoder.GetControlBuffer(), tileEncoder.abve, num2, num3, ctxtid, probabilityTable, stats);
	}

	public void EncodeRegionFiltered(int ctxt_mask, bool progressive, MemoryTracker stats)
	{
		// Same flow as EncodeRegion, but sized from the encoder itself, filled by cfls, and with 0
		// instead of 1 as the second ctvg setting.
		int num = tileEncoder.GetCursor();
		int num2 = IndexTables.CeilShift(tileEncoder.GetWidth(), num);
		int num3 = IndexTables.CeilShift(tileEncoder.GetHeight(), num);
		cfls(tileEncoder.GetWidth(), tileEncoder.GetHeight(), num, progressive);
		probabilityTable.ctvg(1, 1);
		probabilityTable.ctvg(0, 2);
		probabilityTable.ctvg(num - 2, 3);
		EntropyEncoder.apfg(blockTransforms, tileEncoder.GetControlBuffer(), tileEncoder.abve, num2, num3, ctxt_mask, probabilityTable, stats);
	}

	public void Flush()
	{
		probabilityTable.ctvg(1, 1);
		probabilityTable.ctvg(2, 2);
		EntropyEstimator.SubtractGreenPixels(tileEncoder.GetIndexBuffer().bxln(), 0, tileEncoder.GetWidth() * tileEncoder.GetHeight());
	}

	private void SelectColorTransforms(int w, int h, int level, int mbsize)
	{
		// array and array2 build up histograms of bits 16-23 and 0-7 of already transformed pixels
		// across all earlier blocks.
		int num = 1 << level;
		int num2 = IndexTables.CeilShift(w, level);
		int num3 = IndexTables.CeilShift(h, level);
		int[] array = new int[256];
		int[] array2 = new int[256];
		RgbTriple current = default(RgbTriple);
		RgbTriple prev = default(RgbTriple);
		// current carries the previous block's transform in scan order and prev the block above;
		// on row 0, prev stays reset.
		prev.Reset();
		current.Reset();
		System.Collections.Generic.IList<int> list = tileEncoder.GetIndexBuffer().bxln();
		for (int i = 0; i < num3; i++)
		{
			for (int j = 0; j < num2; j++)
			{
				int num4 = j * num;
				int num5 = i * num;
				int num6 = MathUtils.Min(num4 + num, w);
				int num7 = MathUtils.Min(num5 + num, h);
				int num8 = i * num2 + j;
				if (i != 0)
				{
					prev.SetFromRgb(blockTransforms[num8 - num2]);
				}
				current = FindBestTransform(j, i, level, current, prev, mbsize, w, h, array, array2);
				blockTransforms[num8] = current.ToArgb();
				ApplyColorTransform(w, h, num4, num5, num, current);
				for (int k = num5; k < num7; k++)
				{
					int num9 = k * w + num4;
					int l;
					for (l = num9 + num6 - num4; num9 < l; num9++)
					{
						int num10 = list[num9];
						// A pixel is left out when it equals both preceding pixels in buffer
						// order, or when it and its left pair match the three pixels above, so
						// runs add little to the histograms.
						if (num9 >= 2 && num10 == list[num9 - 2] && num10 == list[num9 - 1])
						{
							continue;
						}
						if (num9 >= w + 2 && list[num9 - 2] == list[num9 - w - 2] && list[num9 - 1] == list[num9 - w - 1] && num10 == list[num9 - w])
						{
							continue;
						}
						int num11 = num10 >> 16;
						array[num11 & 0xFF]++;
						array2[num10 & 0xFF]++;
					}
				}
			}
		}
	}

	/// <summary>
	/// Clips the block to the image and transforms it row by row; e.g. size 16 at col0 96 in a
	/// 100-wide image covers 4 columns.
	/// </summary>
	private void ApplyColorTransform(int w, int h, int col0, int row0, int size, RgbTriple ctx)
	{
		int num = 0;
		int num2 = MathUtils.Min(size, w - col0);
		int num3 = MathUtils.Min(size, h - row0);
		num += row0 * w + col0;
		while (num3-- > 0)
		{
			EntropyEstimator.ApplyCrossColorTransform(ctx, tileEncoder.GetIndexBuffer().bxln(), num, num2);
			num += w;
		}
	}

	private RgbTriple FindBestTransform(int xpos, int ypos, int level, RgbTriple prev, RgbTriple prevm1, int mb_size, int width, int height, int[] distv, int[] distu)
	{
		int num = 1 << level;
		int num2 = ypos * num;
		int num3 = xpos * num;
		int num4 = MathUtils.Min(num3 + num, width) - num3;
		int num5 = MathUtils.Min(num2 + num, height) - num2;
		int startoff = num2 * width + num3;
		RgbTriple best = default(RgbTriple);
		best.Reset();
		SearchBlue(startoff, width, num4, num5, prev, prevm1, mb_size, distv, ref best);
		SearchGreenAndRed(startoff, width, num4, num5, prev, prevm1, mb_size, distu, ref best);
		return best;
	}

	private void SearchGreenAndRed(int startoff, int w, int colw, int rowh, RgbTriple ctx0, RgbTriple ctxm1, int strength, int[] grid, ref RgbTriple best)
	{
		// Strength below 25 gives one pass, above 50 one pass per zzy step, otherwise 4. Each pass
		// tries every zzx offset times the step around the current best, and a cheaper point
		// becomes the centre at once.
		int num = (strength < 25) ? 1 : ((strength > 50) ? CodeTables.zzy.Length : 4);
		int num2 = 0;
		int num3 = 0;
		float num4 = (float)EstimateGreenRedCost(startoff, w, colw, rowh, ctx0, ctxm1, num2, num3, grid);
		for (int num5 = 0; num5 < num; num5++)
		{
			int num6 = CodeTables.zzy[num5];
			for (int i = 0; i < CodeTables.zzx.Length; i++)
			{
				int num7 = CodeTables.zzx[i][0] * num6 + num2;
				int num8 = CodeTables.zzx[i][1] * num6 + num3;
				float num9 = (float)EstimateGreenRedCost(startoff, w, colw, rowh, ctx0, ctxm1, num7, num8, grid);
				if (num9 < num4)
				{
					num4 = num9;
					num2 = num7;
					num3 = num8;
				}
			}
			// A step-2 pass that still leaves (0, 0) as best ends the search.
			if (num6 == 2 && num2 == 0 && num3 == 0)
			{
				break;
			}
		}
		best.Green = (byte)num2;
		best.Red = (byte)num3;
	}

	private void SearchBlue(int startoff, int w, int colw, int rowh, RgbTriple ctx0, RgbTriple ctxm1, int strength, int[] grid, ref RgbTriple best)
	{
		// Halves the step from 32 on each pass; strength 256 gives 4 + 7 = 11 passes, ending early
		// once the step reaches zero.
		int num = 4 + (7 * strength >> 8);
		int num2 = 0;
		double num3 = EstimateBlueCost(startoff, w, colw, rowh, ctx0, ctxm1, num2, grid);
		for (int i = 0; i < num; i++)
		{
			int num4 = 32 >> i;
			if (num4 == 0)
			{
				break;
			}
			// Only current ± step is tried; strength 128 allows 4 + 3 = 7 passes, with steps 32
			// down to 1 and then a stop at 0.
			for (int j = -num4; j <= num4; j += 2 * num4)
			{
				int num5 = j + num2;
				double num6 = EstimateBlueCost(startoff, w, colw, rowh, ctx0, ctxm1, num5, grid);
				if (num6 < num3)
				{
					num3 = num6;
					num2 = num5;
				}
			}
		}
		best.Blue = (byte)num2;
	}

	/// <summary>
	/// Scores each of the 14 predictors on one block using four per-byte residual histograms, and
	/// keeps the first one whose cost, rounded to 6 decimals, is strictly lowest.
	/// </summary>
	private int SelectPredictor(int w, int h, int col0, int row0, int level, int[][] hist)
	{
		int result = 0;
		int num = 14;
		int num2 = col0 << level;
		int num3 = row0 << level;
		int num4 = 1 << level;
		int num5 = MathUtils.Min(num4, h - num3);
		int num6 = MathUtils.Min(num4, w - num2);
		double num7 = 3.4028234663852886E+38;
		for (int i = 0; i < num; i++)
		{
			int num8 = 0;
			IntCallback predictor = PixelPredictors.predictors[i];
			int[][] array = new int[4][];
			for (int j = 0; j < array.Length; j++)
			{
				array[j] = new int[256];
			}
			for (int k = 0; k < num5; k++)
			{
				int num9 = num3 + k;
				int num12 = num8;
				num8 = num12 + w;
				for (int l = 0; l < num6; l++)
				{
					int num10 = num2 + l;
					int num11;
					// Edge pixels skip the predictor: the image's top row uses the left pixel
					// (0xFF000000 at the very first), and the left column uses pixels[num12 +
					// num10].
					if (num9 == 0)
					{
						num11 = ((num10 == 0) ? (-16777216) : pixels[num8 + num10 - 1]);
					}
					else if (num10 == 0)
					{
						num11 = pixels[num12 + num10];
					}
					else
					{
						num11 = predictor(pixels[num8 + num10 - 1], pixels, num12 + num10);
					}
					AddToHistogram(array, (uint)IndexTables.SwapRedBlue(pixels[num8 + num10], num11));
				}
			}
			double num14 = EstimatePredictorCost(hist, array);
			if (global::System.Math.Round(num14, 6) < global::System.Math.Round(num7, 6))
			{
				num7 = num14;
				result = i;
			}
		}
		return result;
	}

	/// <summary>
	/// Each match cuts 3: s equal to either neighbour's Green, sm equal to either neighbour's Red,
	/// s zero, sm zero; (0, 0) beside two zero neighbours gains 18.
	/// </summary>
	private double EstimateGreenRedCost(int w, int h, int xpos, int ypos, RgbTriple ctx0, RgbTriple ctxm1, int s, int sm, int[] grid)
	{
		int[] array = new int[256];
		EntropyEstimator.bbuy(tileEncoder.GetIndexBuffer(), w, h, xpos, ypos, (byte)s, (byte)sm, array);
		double num = EstimateCost(grid, array);
		if ((byte)s == ctx0.Green)
		{
			num -= 3.0;
		}
		if ((byte)s == ctxm1.Green)
		{
			num -= 3.0;
		}
		if ((byte)sm == ctx0.Red)
		{
			num -= 3.0;
		}
		if ((byte)sm == ctxm1.Red)
		{
			num -= 3.0;
		}
		if (s == 0)
		{
			num -= 3.0;
		}
		if (sm == 0)
		{
			num -= 3.0;
		}
		return num;
	}

	private double EstimateBlueCost(int w, int h, int xpos, int ypos, RgbTriple ctx0, RgbTriple ctxm1, int s, int[] grid)
	{
		int[] array = new int[256];
		EntropyEstimator.bbuz(tileEncoder.GetIndexBuffer(), w, h, xpos, ypos, (byte)s, array);
		double num = EstimateCost(grid, array);
		if ((byte)s == ctx0.Blue)
		{
			num -= 3.0;
		}
		if ((byte)s == ctxm1.Blue)
		{
			num -= 3.0;
		}
		if (s == 0)
		{
			num -= 3.0;
		}
		return num;
	}

	private double EstimateCost(int[] grid, int[] hist)
	{
		return (double)EntropyEstimator.EstimateHistogramCost(hist, grid) + ComputeBonus(hist, 3, 2.4);
	}

	private double ComputeBonus(int[] hist, int d, double f)
	{
		// Weights bin 0 by d and bins i and 256 - i (for i from 1 to 15) by f, shrinking f by 0.6
		// each step, then negates and scales by 0.1: 10 zeros at d 3 give -3.
		double num = d * hist[0];
		for (int i = 1; i < 16; i++)
		{
			num += f * (double)(hist[i] + hist[256 - i]);
			f *= 0.6;
		}
		return (float)(-0.1 * num);
	}

	private double EstimatePredictorCost(int[][] hist0, int[][] hist1)
	{
		double num = 0.0;
		for (int i = 0; i < 4; i++)
		{
			num += ComputeBonus(hist1[i], 1, 0.94);
			num += (double)EntropyEstimator.EstimateHistogramCost(hist1[i], hist0[i]);
		}
		return global::System.Math.Round(num, 6);
	}

	private void AddToHistogram(int[][] hist, uint v)
	{
		// The unsigned shift keeps the top byte within 0-255; the other three bytes are masked.
		hist[0][v >> 24]++;
		hist[1][((int)v >> 16) & 0xFF]++;
		hist[2][((int)v >> 8) & 0xFF]++;
		hist[3][(int)v & 0xFF]++;
	}
}
