/*
 * Counts pixel values over a region into five 256-bin histograms: row 0 for luminance, rows 1 to 3
 * for the red, green and blue bytes, and row 4 for the top byte. ProcessPixels pulls the rows from
 * the provider, and CollectRows updates the bins and the running pixel total that GetBinCounts and
 * GetPixelCount report. Nothing resets them, so both keep growing if ProcessPixels runs again.
 */
using SelneNo;
using System;
using System.Collections.Generic;

internal sealed class HistogramCollector : ArgbPixelProcessor2
{
	/// <summary>
	/// Indexed [histogram, value]. GetBinCounts hands out this array itself, so callers see later
	/// counts too.
	/// </summary>
	private int[,] binCounts;

	private int pixelCount;

	public HistogramCollector(RasterImage a, Rectangle b)
		: base(a, b)
	{
		SetBinCounts(new int[5, 256]);
	}

	public int[,] GetBinCounts()
	{
		return binCounts;
	}

	private void SetBinCounts(int[,] a)
	{
		binCounts = a;
	}

	public int GetPixelCount()
	{
		return pixelCount;
	}

	private void SetPixelCount(int a)
	{
		pixelCount = a;
	}

	protected override bool RequiresFullRedraw()
	{
		return true;
	}

	protected override bool __nb4e55f839bc79f72e8a9ebce()
	{
		return true;
	}

	protected override void ProcessPixels(ResultProvider<IEnumerable<PixelRow>> a)
	{
		CollectRows(a());
	}

	private void CollectRows(IEnumerable<PixelRow> a)
	{
		IEnumerator<PixelRow> enumerator = a.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				PixelRow row = enumerator.Current;
				int[] array = row.bmmc();
				int num = 0;
				while (true)
				{
					if (num < array.Length)
					{
						int num2 = array[num];
						int num3 = (num2 >> 24) & 0xFF;
						int num4 = (num2 >> 16) & 0xFF;
						int num5 = (num2 >> 8) & 0xFF;
						int num6 = num2 & 0xFF;
						// The weights sum to 1, so the index stays in 0..255. For example,
						// 0xFF102030 gives channels 16, 32 and 48, and 3.40 + 22.89 + 3.47 =
						// 29.75, which truncates to bin 29.
						int num7 = (int)(0.2126 * (double)num4 + 0.7152 * (double)num5 + 0.0722 * (double)num6);
						ref var reference = ref GetBinCounts()[0, num7];
						reference++;
						int[,] array2 = GetBinCounts();
						int num8 = 1;
						int num9 = num4;
						ref var reference2 = ref array2[num8, num9];
						reference2++;
						int[,] array3 = GetBinCounts();
						int num10 = 2;
						int num11 = num5;
						ref var reference3 = ref array3[num10, num11];
						reference3++;
						int[,] array4 = GetBinCounts();
						int num12 = 3;
						int num13 = num6;
						ref var reference4 = ref array4[num12, num13];
						reference4++;
						int[,] array5 = GetBinCounts();
						int num14 = 4;
						int num15 = num3;
						ref var reference5 = ref array5[num14, num15];
						reference5++;
						num++;
						continue;
					}
					SetPixelCount(GetPixelCount() + row.bmmc().Length);
					break;
				}
			}
		}
		finally
		{
			IDisposable disposable = enumerator;
			disposable?.Dispose();
		}
	}
}
