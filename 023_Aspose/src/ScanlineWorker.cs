/*
 * Walks an indexed image row by row, pairing each pixel with the one rowDistance rows below and
 * resolving both through the palette.
 */
using System.Collections.Generic;

internal sealed class ScanlineWorker : PixelDeltaAccumulator
{
	private readonly int width;

	private readonly int rowDistance;

	private readonly IList<int> indices;

	private readonly int[] palette;

	private readonly ImageRegion region;

	/// <summary>
	/// Next row to compare; advances by one per ProcessNextRow call.
	/// </summary>
	private int row;

	public ScanlineWorker(int[] palette, ImageRegion region, IList<int> indices, int rowDistance)
	{
		this.palette = palette;
		this.indices = indices;
		this.rowDistance = rowDistance;
		this.region = region;
		row = 0;
		width = region.c();
	}

	public void ProcessNextRow()
	{
		int targetRow = row + rowDistance;
		ImageRegion currentRegion = region;
		// Stops once the paired row would fall past the region height.
		if (targetRow >= currentRegion.t())
		{
			return;
		}
		int rowStart = row * width;
		currentRegion = region;
		int count = currentRegion.c();
		for (int i = 0; i < count; i++)
		{
			int index = i + rowStart;
			AccumulateArgbDelta(indices[index], indices[index + rowDistance * width], palette, i);
		}
		row++;
	}

	public void AccumulateRowDifference(int fromIndex, int toIndex, int[] totals)
	{
		for (int i = 0; i < 4; i++)
		{
			// The palette holds four ints per entry, so index 2 reads palette[8] through
			// palette[11].
			int delta = palette[i + (toIndex << 2)] - palette[i + (fromIndex << 2)];
			if (delta != 0)
			{
				totals[i] += delta;
			}
		}
	}
}
