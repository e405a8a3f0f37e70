/*
 * Filters one tile of packed 32-bit colours, summing each colour's four byte lanes separately.
 * CopyTileData builds per-column sums over the first limit rows and per-row sums over the first
 * radius columns, then the sum of the top-left radius-by-limit block. ApplyFilter updates that
 * block sum through the two accumulators row by row and column by column, and scales each sum into
 * the output by filter and shift.
 */
using System.Collections.Generic;
using ZenviNor;

internal class ImageDownscaler : TileSourceBase
{
	/// <summary>
	/// radius bounds the window's column count and limit its row count; filter and shift turn a
	/// lane sum into an output value.
	/// </summary>
	private readonly int radius;
	private readonly int limit;
	private readonly int filter;
	private readonly int shift;
	public ImageDownscaler(int radius, int limit, int filter, int shift)
		: base(new DefaultTileFilter())
	{
		this.radius = radius;
		this.limit = limit;
		this.filter = filter;
		this.shift = shift;
	}
	protected override void CopyTileData(IList<int> srcColors, IList<int> dstColors)
	{
		Rectangle drawingRect = GetBounds();

		Size limits;
		ScanlineAccumulator botIndexes;
		IndexDeltaAccumulator rightIndexes;
		int[] allPixels;
		limits = ComputeEdgeSums(srcColors, drawingRect, out botIndexes, out rightIndexes);
		allPixels = ComputeInitialSums(srcColors, drawingRect, limits);

		ApplyFilter(dstColors, srcColors, drawingRect, botIndexes, rightIndexes, allPixels);
	}
	private Size ComputeEdgeSums(IList<int> srcColors, Rectangle sourceRectangle, out ScanlineAccumulator botIndexes, out IndexDeltaAccumulator rightIndexes)
	{
		int i, k, m;
		int[] rightRow;
		int[] botRow = new int[sourceRectangle.Width << 2];
		rightRow = new int[sourceRectangle.Height << 2];
		// Clamped so that a window larger than the tile sums the whole dimension: a limit of 5 on
		// a height of 3 gives 3.
		var botCount = limit < sourceRectangle.Height ? limit : sourceRectangle.Height;
		var rightCount = radius < sourceRectangle.Width ? radius : sourceRectangle.Width;
		var width = sourceRectangle.Width;

		for (k = 0; k < botCount; k++)
		{
			var offset = k * width;
			for (m = 0; m < width; m++)
			{
				var col = srcColors[m + offset];
				i = m << 2;
				botRow[i++] += (byte)(col >> 24);
				botRow[i++] += (byte)(col >> 16);
				botRow[i++] += (byte)(col >> 8);
				botRow[i] += (byte)col;
				if (m < rightCount)
				{
					i = k << 2;
					rightRow[i++] += (byte)(col >> 24);
					rightRow[i++] += (byte)(col >> 16);
					rightRow[i++] += (byte)(col >> 8);
					rightRow[i] += (byte)col;
				}
			}
		}

		var height = sourceRectangle.Height;
		// Rows past the first botCount only add to the per-row sums, because the per-column sums
		// cover just the top rows.
		for (k = botCount; k < height; k++)
		{
			var offset = k * width;
			for (m = 0; m < rightCount; m++)
			{
				var col = srcColors[m + offset];
				i = k << 2;
				rightRow[i++] += (byte)(col >> 24);
				rightRow[i++] += (byte)(col >> 16);
				rightRow[i++] += (byte)(col >> 8);
				rightRow[i] += (byte)col;
			}
		}

		botIndexes = new ScanlineAccumulator(botRow, sourceRectangle, srcColors, limit);
		rightIndexes = new IndexDeltaAccumulator(rightRow);

		return new Size(rightCount, botCount);
	}
	private int[] ComputeInitialSums(IList<int> srcColors, Rectangle sourceRectangle, Size limits)
	{
		int i;
		var filter = new int[4];
		int j, k, m;
		var width = sourceRectangle.Width;

		for (j = 0; j < limits.Height; j++)
		{
			var offset = j * width;
			for (k = 0; k < limits.Width; k++)
			{
				m = srcColors[k + offset];
				i = 0;
				filter[i++] += (byte)(m >> 24);
				filter[i++] += (byte)(m >> 16);
				filter[i++] += (byte)(m >> 8);
				filter[i] += (byte)m;
			}
		}
		return filter;
	}
	private void ApplyFilter(IList<int> dstColors, IList<int> srcColors, Rectangle sourceRectangle, ScanlineAccumulator botIndexes, IndexDeltaAccumulator rightIndexes, int[] pixels)
	{
		int i, x;
		var totalFilter = new int[4];
		int k;
		int height = sourceRectangle.Height;
		k = sourceRectangle.Width;

		for (x = 0; x < height; x++)
		{
			// Row 0 keeps the initial block sum. Later rows update it only while x + limit stays
			// below height - 1, so the last rows reuse the previous sum.
			if (x > 0 && x + limit < height - 1)
			{
				rightIndexes.AccumulateDeltas(x - 1, x - 1 + limit, ref pixels);
			}
			var offset = x * k;
			// Each row starts from the vertical sum and moves right in a copy, leaving pixels
			// intact for the next row.
			System.Array.Copy(pixels, 0, totalFilter, 0, pixels.Length);
			for (i = 0; i < k; i++)
			{
				if (i > 0 && i + radius < k - 1)
				{
					botIndexes.AddRowDelta(i - 1, i - 1 + radius, ref totalFilter);
				}
				if (shift > 0)
				{
					// The result is sum × filter / 2^shift. For example, with radius and limit 3,
					// shift 16 and filter 7282, nine lanes of 200 sum to 1800, and 1800 × 7282 >>
					// 16 = 200.
					int r = totalFilter[0] * filter >> shift;
					int g = totalFilter[1] * filter >> shift;
					int b = totalFilter[2] * filter >> shift;
					int a = totalFilter[3] * filter >> shift;
					dstColors[i + offset] = r << 24 | g << 16 | b << 8 | a;
				}
				else
				{
					// With a shift of zero or below, the source pixel is copied unchanged.
					dstColors[i + offset] = srcColors[i + x * k];
				}
			}
			botIndexes.ProcessNextRow();
		}
	}
}
