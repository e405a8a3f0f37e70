/*
 * Each ProcessNextRow call pairs every pixel of the next source row with the pixel rowOffset rows
 * below it and passes both, with the column, to RowDecoderBase.azcq and the shared accumulator.
 * AccumulateDifference then adds differences between accumulator slots into an array the caller
 * supplies.
 */
using System.Collections.Generic;
using SelneNo;

internal sealed class ImageRowProcessor : RowDecoderBase
{
	private readonly int width;

	private readonly int rowOffset;

	private readonly IList<long> source;

	private readonly long[] accumulator;

	private readonly Rectangle bounds;

	private int currentRow;

	public ImageRowProcessor(long[] a, Rectangle b, IList<long> c, int g)
	{
		accumulator = a;
		source = c;
		rowOffset = g;
		bounds = b;
		currentRow = 0;
		width = b.Width;
	}

	public void ProcessNextRow()
	{
		int num = currentRow + rowOffset;
		Rectangle rectangle = bounds;
		// Stops once the lower row would pass the bounds height, which keeps the lower index
		// inside source.
		if (num >= rectangle.Height)
		{
			return;
		}
		int num2 = currentRow * width;
		int width2 = rectangle.Width;
		for (int i = 0; i < width2; i++)
		{
			int num3 = i + num2;
			RowDecoderBase.azcq(source[num3], source[num3 + rowOffset * width], (IList<long>)accumulator, i);
		}
		currentRow++;
	}

	public void AccumulateDifference(int a, int b, long[] c)
	{
		for (int i = 0; i < 4; i++)
		{
			// Each slot holds four values, so with a = 0 and b = 1 indexes 4..7 are compared
			// against 0..3.
			long num = accumulator[i + (b << 2)] - accumulator[i + (a << 2)];
			if (num != 0)
			{
				c[i] += num;
			}
		}
	}
}
