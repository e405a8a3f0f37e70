/*
 * Stores a rectangular region of integer samples into a bottom-up raster. The samples go into the
 * in-memory list from d(), or, when that is null, are written as 4-byte values at byte positions
 * through llr().
 */
using System;
using System.Collections.Generic;

internal sealed class RasterWriter : ITileSource
{
	public RasterWriter(int width, int height)
		: base(new GridPoint(width, height))
	{
	}

	public override void WriteSamples(ImageRegion region, int[] values, Extent source, Extent target)
	{
		int column = 0;
		int row = 0;
		int rowCount = region.c();
		int columnCount = region.t();
		int left = region.B();
		int top = region.n();
		int height = lls().GetY();
		int width = lls().GetX();
		IList<int> samples = d();
		if (samples != null)
		{
			for (row = 0; row < rowCount; row++)
			{
				// Rows are flipped vertically: with height 10 and top 2, region row 0 goes to
				// raster row 7.
				int rowOffset = (height - (row + top) - 1) * width;
				for (column = 0; column < columnCount; column++)
				{
					int x = column + left;
					// values is column-major, indexed by row plus column times rowCount.
					samples[x + rowOffset] = values[row + column * rowCount];
				}
			}
			return;
		}
		int index = 0;
		for (column = 0; column < columnCount; column++)
		{
			int x = column + left;
			for (row = 0; row < rowCount; row++)
			{
				int rowOffset = (height - (row + top) - 1) * width;
				// Each sample takes 4 bytes, and BitConverter writes them in the machine's byte
				// order.
				int position = (x + rowOffset) * 4;
				llr().KziFd(position, SeekMode.Begin);
				llr().KziFd(BitConverter.GetBytes(values[index++]), 0, 4);
			}
		}
	}
}
