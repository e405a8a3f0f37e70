/*
 * Chooses per-tile colour-transform coefficients and predictor modes for an image held as packed
 * ARGB ints in the encoder's index values. It writes a short header through the encoder's shared
 * bit writer, then passes the per-tile results in transformData to DeflateEncoder.CompressBlock.
 * Tiles are squares of 2^depth pixels visited in row-major order. Each candidate is scored against
 * histograms built from tiles already transformed, and is biased toward the left and upper tiles'
 * choices. ComputeColorTransforms rewrites pixel values in place, so it runs before the header and
 * compression in EncodeBlock.
 */
using System;
using System.Collections.Generic;

internal sealed partial class BlockEncoder
{
	private readonly BitWriter2 bitWriter;
	private readonly ImageStreamEncoder encoder;
	private readonly int[] transformData;
	private readonly int[] pixels;

	/// <summary>
	/// transformData must have room for every tile index the encode methods write. The bit writer
	/// is the encoder's own buffer, so these header bits follow whatever the encoder wrote before.
	/// </summary>
	public BlockEncoder(int transformSize, long pixelCount, ImageStreamEncoder encoder)
	{
		this.pixels = new int[pixelCount];
		this.transformData = new int[transformSize];
		this.encoder = encoder;
		this.bitWriter = encoder.GetBuffer();
	}

	public void EncodeBlock(int width, int height, int quality, CacheNode cache)
	{
		int num = this.encoder.GetDepth();
		// Tile counts round up: width 100 at depth 4 (16-pixel tiles) gives 7 tile columns.
		int num2 = IndexMath.CeilDivideByPowerOfTwo(width, num);
		int num3 = IndexMath.CeilDivideByPowerOfTwo(height, num);
		this.ComputeColorTransforms(width, height, num, quality);
		// The header is a flag of 1, a two-bit kind (1 here, 0 in EncodePlane, 2 in ResetModel),
		// then depth minus two in three bits, which limits depth to 2 through 9.
		this.bitWriter.WriteBits(1, 1);
		this.bitWriter.WriteBits(1, 2);
		this.bitWriter.WriteBits(num - 2, 3);
		DeflateEncoder.CompressBlock(this.transformData, this.encoder.GetTable(), this.encoder.tableSlots, num2, num3, quality, this.bitWriter, cache);
	}

	public void EncodePlane(int quality, bool exactMode, CacheNode cache)
	{
		int num = this.encoder.GetDepth();
		int num2 = IndexMath.CeilDivideByPowerOfTwo(this.encoder.GetWidth(), num);
		int num3 = IndexMath.CeilDivideByPowerOfTwo(this.encoder.GetHeight(), num);
		this.ComputePredictorModes(this.encoder.GetWidth(), this.encoder.GetHeight(), num, exactMode);
		this.bitWriter.WriteBits(1, 1);
		this.bitWriter.WriteBits(0, 2);
		this.bitWriter.WriteBits(num - 2, 3);
		DeflateEncoder.CompressBlock(this.transformData, this.encoder.GetTable(), this.encoder.tableSlots, num2, num3, quality, this.bitWriter, cache);
	}

	public void ResetModel()
	{
		this.bitWriter.WriteBits(1, 1);
		this.bitWriter.WriteBits(2, 2);
		// Kind 2 has no depth field; the whole width*height value array is decorrelated in place.
		CompressionEstimator.DecorrelateColors(this.encoder.GetIndices().GetValues(), 0, this.encoder.GetWidth() * this.encoder.GetHeight());
	}

	private void ComputeColorTransforms(int width, int height, int bits, int quality)
	{
		int num = 1 << bits;
		int num2 = IndexMath.CeilDivideByPowerOfTwo(width, bits);
		int num3 = IndexMath.CeilDivideByPowerOfTwo(height, bits);
		int[] redHistogram = new int[256];
		int[] blueHistogram = new int[256];
		PackedColor2 previousX = default(PackedColor2);
		PackedColor2 previousY = default(PackedColor2);
		previousY.Clear();
		previousX.Clear();
		IList<int> values = this.encoder.GetIndices().GetValues();
		for (int i = 0; i < num3; i++)
		{
			for (int j = 0; j < num2; j++)
			{
				int num4 = j * num;
				int num5 = i * num;
				int num6 = MathUtil3.Min(num4 + num, width);
				int num7 = MathUtil3.Min(num5 + num, height);
				int num8 = i * num2 + j;
				// First-row tiles keep previousY as cleared. Later rows reload it from the tile
				// directly above, which is one tile row back in transformData.
				if (i != 0)
				{
					previousY.SetRgb(this.transformData[num8 - num2]);
				}
				// previousX is never reset between rows, so the first tile of a row is biased
				// toward the last tile of the row before it.
				previousX = this.GetBestColorTransformForTile(j, i, bits, previousX, previousY, quality, width, height, redHistogram, blueHistogram);
				this.transformData[num8] = previousX.ToArgb();
				// The chosen transform is applied to this tile's pixels before they are counted,
				// so the histograms describe transformed data.
				this.ApplyColorTransform(width, height, num4, num5, num, previousX);
				for (int k = num5; k < num7; k++)
				{
					int num9 = k * width + num4;
					int num10;
					for (num10 = num9 + num6 - num4; num9 < num10; num9++)
					{
						int num11 = values[num9];
						// A pixel is skipped if it equals both left neighbours, or if it and its
						// two left neighbours repeat the row above. Only the remaining pixels feed
						// the red (bits 16-23) and blue (bits 0-7) histograms that later tiles
						// score against.
						if (num9 >= 2 && num11 == values[num9 - 2] && num11 == values[num9 - 1])
						{
							continue;
						}
						if (num9 >= width + 2 && values[num9 - 2] == values[num9 - width - 2] && values[num9 - 1] == values[num9 - width - 1] && num11 == values[num9 - width])
						{
							continue;
						}
						redHistogram[(num11 >> 16) & 0xFF]++;
						blueHistogram[num11 & 0xFF]++;
					}
				}
			}
		}
	}

	/// <summary>
	/// Clips the tile at the right and bottom edges, then transforms it row by row; each row start
	/// is width values after the previous one.
	/// </summary>
	private void ApplyColorTransform(int width, int height, int startX, int startY, int tileSize, PackedColor2 transform)
	{
		int num = 0;
		int num2 = MathUtil3.Min(tileSize, width - startX);
		int num3 = MathUtil3.Min(tileSize, height - startY);
		num += startY * width + startX;
		while (num3-- > 0)
		{
			CompressionEstimator.RestoreColorChannels(transform, this.encoder.GetIndices().GetValues(), num, num2);
			num += width;
		}
	}

	private PackedColor2 GetBestColorTransformForTile(int tileX, int tileY, int bits, PackedColor2 previousX, PackedColor2 previousY, int quality, int width, int height, int[] redHistogram, int[] blueHistogram)
	{
		int num = 1 << bits;
		int num2 = tileY * num;
		int num3 = tileX * num;
		int num4 = MathUtil3.Min(num3 + num, width) - num3;
		int num5 = MathUtil3.Min(num2 + num, height) - num2;
		int offset = num2 * width + num3;
		PackedColor2 result = default(PackedColor2);
		result.Clear();
		// Green-to-red is settled first. Each search fills its own fields of result.
		this.GetBestGreenToRed(offset, width, num4, num5, previousX, previousY, quality, redHistogram, ref result);
		this.GetBestGreenRedToBlue(offset, width, num4, num5, previousX, previousY, quality, blueHistogram, ref result);
		return result;
	}

	private void GetBestGreenRedToBlue(int offset, int width, int tileWidth, int tileHeight, PackedColor2 previousX, PackedColor2 previousY, int quality, int[] accumulated, ref PackedColor2 result)
	{
		// Rounds: 1 below quality 25, 4 for quality 25 to 50, and every entry of StepSizes above
		// 50. Each round tries every offset pair in SByteJaggedTable, scaled by the step, around
		// the current best.
		int num = (quality < 25) ? 1 : ((quality > 50) ? ConstantTables.StepSizes.Length : 4);
		int num2 = 0;
		int num3 = 0;
		float num4 = (float)this.GetBlueCost(offset, width, tileWidth, tileHeight, previousX, previousY, num2, num3, accumulated);
		for (int i = 0; i < num; i++)
		{
			int num5 = ConstantTables.StepSizes[i];
			for (int j = 0; j < ConstantTables.SByteJaggedTable.Length; j++)
			{
				int num6 = ConstantTables.SByteJaggedTable[j][0] * num5 + num2;
				int num7 = ConstantTables.SByteJaggedTable[j][1] * num5 + num3;
				float num8 = (float)this.GetBlueCost(offset, width, tileWidth, tileHeight, previousX, previousY, num6, num7, accumulated);
				if (num8 < num4)
				{
					num4 = num8;
					num2 = num6;
					num3 = num7;
				}
				if (quality < 25 && i == 4)
				{
					break;
				}
			}
			// If a step of 2 still leaves both coefficients at zero, the search ends early.
			if (num5 == 2 && num2 == 0 && num3 == 0)
			{
				break;
			}
		}
		result.GreenToBlue = (byte)num2;
		result.RedToBlue = (byte)num3;
	}

	private void GetBestGreenToRed(int offset, int width, int tileWidth, int tileHeight, PackedColor2 previousX, PackedColor2 previousY, int quality, int[] accumulated, ref PackedColor2 result)
	{
		// Binary-style search around the current best: step 32 halves each round, with 4 to 10
		// rounds depending on quality (quality 100 gives 4 + 700>>8 = 6), ending once the step
		// reaches zero.
		int num = 4 + ((7 * quality) >> 8);
		int num2 = 0;
		double num3 = this.GetRedCost(offset, width, tileWidth, tileHeight, previousX, previousY, num2, accumulated);
		for (int i = 0; i < num; i++)
		{
			int num4 = 32 >> i;
			if (num4 == 0)
			{
				break;
			}
			// Each round tests only best minus step and best plus step. With best 0, the first
			// round tries -32 and 32; negative results wrap when cast to byte.
			for (int num5 = -num4; num5 <= num4; num5 += 2 * num4)
			{
				int num6 = num5 + num2;
				double num7 = this.GetRedCost(offset, width, tileWidth, tileHeight, previousX, previousY, num6, accumulated);
				if (num7 < num3)
				{
					num3 = num7;
					num2 = num6;
				}
			}
		}
		result.GreenToRed = (byte)num2;
	}

	/// <summary>
	/// Runs each of the 14 entries in Predictors.Predictors2 over the tile. It builds four channel
	/// histograms of each pixel combined with its prediction, and returns the index with the lowest
	/// cost; the start value is float.MaxValue, so the first predictor always sets the initial
	/// best.
	/// </summary>
	private int GetBestPredictorForTile(int width, int height, int tileX, int tileY, int bits, int[][] accumulated)
	{
		int num = 14;
		int num2 = tileX << bits;
		int num3 = tileY << bits;
		int num4 = 1 << bits;
		int num5 = MathUtil3.Min(num4, height - num3);
		int num7 = MathUtil3.Min(num4, width - num2);
		double num8 = 3.4028234663852886E+38;
		int result = 0;
		for (int i = 0; i < num; i++)
		{
			int num9 = 0;
			ProcessBlockHandler predictor = Predictors.Predictors2[i];
			int[][] array = new int[4][];
			for (int j = 0; j < array.Length; j++)
			{
				array[j] = new int[256];
			}
			for (int k = 0; k < num5; k++)
			{
				int num10 = num3 + k;
				int num11 = num9;
				num9 = num11 + width;
				for (int l = 0; l < num7; l++)
				{
					int num12 = num2 + l;
					int num13;
					// The first image row uses the pixel to the left, or a fixed constant at
					// column 0. The first column uses the value at the previous-row offset.
					// Everywhere else the predictor gets the left pixel, the array and that
					// offset.
					if (num10 == 0)
					{
						num13 = ((num12 == 0) ? (-16777216) : this.pixels[num9 + num12 - 1]);
					}
					else if (num12 == 0)
					{
						num13 = this.pixels[num11 + num12];
					}
					else
					{
						num13 = predictor(this.pixels[num9 + num12 - 1], this.pixels, num11 + num12);
					}
					this.AddToHistograms(array, (uint)IndexMath.AddPackedChannels(this.pixels[num9 + num12], num13));
				}
			}
			double num14 = this.EstimatePredictorCost(accumulated, array);
			// Costs are compared after rounding to 6 decimals with strict less-than, so a tie
			// keeps the lower index.
			if (Math.Round(num14, 6) < Math.Round(num8, 6))
			{
				num8 = num14;
				result = i;
			}
		}
		return result;
	}

	/// <summary>
	/// Cost is the tile's histogram cost under these coefficients, minus 3 for each of six cases: a
	/// match with the left or upper tile on either coefficient, and each coefficient being zero.
	/// That is at most 18.
	/// </summary>
	private double GetBlueCost(int offset, int width, int tileWidth, int tileHeight, PackedColor2 previousX, PackedColor2 previousY, int greenToBlue, int redToBlue, int[] accumulated)
	{
		int[] array = new int[256];
		CompressionEstimator.CollectBlueHistogram(this.encoder.GetIndices(), offset, width, tileWidth, tileHeight, (byte)greenToBlue, (byte)redToBlue, array);
		double num = this.GetCombinedCost(accumulated, array);
		// Matches are compared after casting to byte, so a candidate of -1 matches a stored 255.
		if ((byte)greenToBlue == previousX.GreenToBlue)
		{
			num -= 3.0;
		}
		if ((byte)greenToBlue == previousY.GreenToBlue)
		{
			num -= 3.0;
		}
		if ((byte)redToBlue == previousX.RedToBlue)
		{
			num -= 3.0;
		}
		if ((byte)redToBlue == previousY.RedToBlue)
		{
			num -= 3.0;
		}
		if (greenToBlue == 0)
		{
			num -= 3.0;
		}
		if (redToBlue == 0)
		{
			num -= 3.0;
		}
		return num;
	}

	private double GetRedCost(int offset, int width, int tileWidth, int tileHeight, PackedColor2 previousX, PackedColor2 previousY, int greenToRed, int[] accumulated)
	{
		int[] array = new int[256];
		CompressionEstimator.CollectRedHistogram(this.encoder.GetIndices(), offset, width, tileWidth, tileHeight, (byte)greenToRed, array);
		double num = this.GetCombinedCost(accumulated, array);
		if ((byte)greenToRed == previousX.GreenToRed)
		{
			num -= 3.0;
		}
		if ((byte)greenToRed == previousY.GreenToRed)
		{
			num -= 3.0;
		}
		if (greenToRed == 0)
		{
			num -= 3.0;
		}
		return num;
	}

	private double GetCombinedCost(int[] accumulated, int[] histogram)
	{
		double num = CompressionEstimator.EstimateHistogramCost(histogram, accumulated);
		// Adds a bias that lowers the cost when the histogram is concentrated near zero.
		return num + this.GetPredictionBias(histogram, 3, 2.4);
	}

	/// <summary>
	/// Buckets i and 256-i count as the same distance, and the weight shrinks by 0.6 for each
	/// distance from 1 to 15. For example, centre weight 3, h[0]=10 and h[1]+h[255]=5 at weight 2.4
	/// give 42, returned as -4.2 after the float cast.
	/// </summary>
	private double GetPredictionBias(int[] histogram, int centerWeight, double weight)
	{
		double num = centerWeight * histogram[0];
		for (int i = 1; i < 16; i++)
		{
			num += weight * (double)(histogram[i] + histogram[256 - i]);
			weight *= 0.6;
		}
		return (float)(-0.1 * num);
	}

	/// <summary>
	/// Sums the bias and the histogram cost over all four channel histograms, rounded to 6
	/// decimals.
	/// </summary>
	private double EstimatePredictorCost(int[][] accumulated, int[][] histograms)
	{
		double num = 0.0;
		int num2 = 0;
		while (num2 < 4)
		{
			num += this.GetPredictionBias(histograms[num2], 1, 0.94);
			num += CompressionEstimator.EstimateHistogramCost(histograms[num2], accumulated[num2]);
			num2++;
		}
		return Math.Round(num, 6);
	}

	/// <summary>
	/// Histogram 0 takes bits 24-31, 1 takes bits 16-23, 2 takes bits 8-15 and 3 takes bits 0-7.
	/// </summary>
	private void AddToHistograms(int[][] histograms, uint argb)
	{
		histograms[0][(int)(argb >> 24)]++;
		histograms[1][(int)(argb >> 16) & 0xFF]++;
		histograms[2][(int)(argb >> 8) & 0xFF]++;
		histograms[3][(int)argb & 0xFF]++;
	}
}
