/*
 * Runs a Lanczos resample over an image of longs, each holding four 16-bit channels, then a second
 * pass that recomputes pixels from 7x7 patches. For each anchor, BuildPatchGrid samples every
 * second pixel. The three Compute*Weights methods score the eight cells around the centre by
 * distance, gradient and curvature. ComputeBlendWeights folds those scores into four quadrant
 * weights, and EvaluatePatch uses them to mix four interpolated samples into one pixel.
 */
using System;
using System.Collections.Generic;
using SelneNo.CoreExceptions;

internal sealed partial class KernelResampler : ISignalFilter
{
	/// <summary>
	/// These are the divisors in the exp(-d² / scale) weights below, and a larger scale pushes
	/// weights toward 1. They are static, so a setter changes them for every instance.
	/// </summary>
	private static double distanceScale;

	private static double contrastScale;

	private static double rangeScale;

	static KernelResampler()
	{
		SetDistanceScale(1981.000000001);
		SetContrastScale(127.500000001);
		SetRangeScale(46.000000001);
	}

	public static double GetDistanceScale()
	{
		return distanceScale;
	}

	public static void SetDistanceScale(double a)
	{
		distanceScale = a;
	}

	public static double GetContrastScale()
	{
		return contrastScale;
	}

	public static void SetContrastScale(double a)
	{
		contrastScale = a;
	}

	public static double GetRangeScale()
	{
		return rangeScale;
	}

	public static void SetRangeScale(double a)
	{
		rangeScale = a;
	}

	/// <summary>
	/// Null input throws. The Lanczos result goes to RefineEdges with c as the stride and g as the
	/// row count, and that array is returned.
	/// </summary>
	public long[] __n1893d7d9668b574cb6bedc0f(long[] a, int b, int c, int g)
	{
		if (a == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312824555));
		}
		FilterResampler n = new FilterResampler(new LanczosKernel());
		long[] l = n.__n1893d7d9668b574cb6bedc0f(a, b, c, g);
		RefineEdges(l, c, g);
		return l;
	}

	private unsafe void RefineEdges(long[] a, int b, int c)
	{
		ResultWriter g = new ResultWriter();
		g.Owner = this;
		g.Stride = b;
		// A patch reads 13 rows and 13 columns from its anchor, so the last anchor is 13 short of
		// the edge. Stride 100 gives anchors 0..87. Under 13 rows or columns, nothing is refined.
		g.Depth = c - 12;
		g.Breadth = g.Stride - 12;
		// Every patch reads this copy, which is taken before any patch is evaluated.
		g.Source = new long[a.Length];
		System.Array.Copy(a, g.Source, a.Length);
		NativeMemory.vui(a, null, new NativeMemory.LongPointerAction(g.WriteRow));
	}

	/// <summary>
	/// Cell [j, i] holds the pixel at row g + 2i, column c + 2j, its centre (column + 0.5, row +
	/// 0.5), and its four channels from the high 16 bits down, so the first index is x. For
	/// example, anchor c = 10, g = 4 puts column 14, row 6 at [2, 1] as (14.5, 6.5).
	/// </summary>
	private PatchGrid BuildPatchGrid(long[] a, int b, int c, int g)
	{
		if (a == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312824574));
		}
		SixValueSettings[,] array = new SixValueSettings[7, 7];
		for (int i = 0; i < 7; i++)
		{
			int num = g + i + i;
			for (int j = 0; j < 7; j++)
			{
				int num2 = c + j + j;
				long num3 = a[num * b + num2];
				SixValueSettings val = new SixValueSettings();
				val.SetValueOne(num2 + 0.5);
				val.SetValueTwo(num + 0.5);
				val.SetValueThree((ushort)(num3 >> 48));
				val.SetValueFour((ushort)(num3 >> 32));
				val.SetValueFive((ushort)(num3 >> 16));
				val.SetValueSix((ushort)num3);
				array[j, i] = val;
			}
		}
		return new PatchGrid(array);
	}

	private List<double> ComputeSpatialWeights(PatchGrid a)
	{
		if (a == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312824565));
		}
		// Index 0 is padding. Cells (x, y) over 2..4 fill 1..9 row by row: 1 (2,2), 2 (3,2), 3
		// (4,2), 4 (2,3), 5 is the centre (3,3), 6 (4,3), 7 (2,4), 8 (3,4), 9 (4,4). The gradient
		// and range lists share this layout.
		List<double> list = new List<double> { 0.0 };
		double x;
		double y;
		a.GetCellCenter(3, 3, out x, out y);
		checked
		{
			for (int i = 2; i < 5; i++)
			{
				for (int j = 2; j < 5; j++)
				{
					a.GetCellCenter(j, i, out var x2, out var y2);
					list.Add(Math.Exp((0.0 - ((x2 - x) * (x2 - x) + (y2 - y) * (y2 - y))) / GetDistanceScale()));
				}
			}
			list[5] = 0.0;
			return list;
		}
	}

	private List<double[]> ComputeGradientWeights(PatchGrid a)
	{
		if (a == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312824456));
		}
		List<double[]> list = new List<double[]>();
		list.Add(new double[4]);
		for (int i = 2; i < 5; i++)
		{
			for (int j = 2; j < 5; j++)
			{
				double[] array = a.ComputeGradientMagnitude(j, i);
				for (int k = 0; k < array.Length; k = checked(k + 1))
				{
					// A gradient of 0 scores 1, while a magnitude of 11.3 gives exp(-127.7 /
					// 127.5) ≈ 0.37.
					array[k] = Math.Exp((0.0 - (array[k] * array[k])) / GetContrastScale());
				}
				list.Add(array);
			}
		}
		list[5] = new double[4];
		return list;
	}

	private List<double[]> ComputeRangeWeights(PatchGrid a)
	{
		if (a == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312824479));
		}
		double[] array = new double[4];
		double[] array2 = new double[4];
		double[] array12 = new double[4];
		double[] array13 = new double[4];
		double[] array3 = a.GetCellValues(3, 3);
		double[] array4 = a.GetCellValues(2, 2);
		double[] array5 = a.GetCellValues(4, 4);
		double[] array6 = a.GetCellValues(3, 2);
		double[] array7 = a.GetCellValues(3, 4);
		double[] array8 = a.GetCellValues(4, 2);
		double[] array9 = a.GetCellValues(2, 4);
		double[] array10 = a.GetCellValues(2, 3);
		double[] array11 = a.GetCellValues(4, 3);
		for (int i = 0; i < 4; i++)
		{
			// Compares twice the centre with both cells on one line: diagonal, vertical,
			// anti-diagonal, horizontal.
			array[i] = 2.0 * array3[i] - array4[i] - array5[i];
			array2[i] = 2.0 * array3[i] - array6[i] - array7[i];
			array12[i] = 2.0 * array3[i] - array8[i] - array9[i];
			array13[i] = 2.0 * array3[i] - array10[i] - array11[i];
			array[i] = Math.Exp((0.0 - array[i] * array[i]) / GetRangeScale());
			array2[i] = Math.Exp((0.0 - array2[i] * array2[i]) / GetRangeScale());
			array12[i] = Math.Exp((0.0 - array12[i] * array12[i]) / GetRangeScale());
			array13[i] = Math.Exp((0.0 - array13[i] * array13[i]) / GetRangeScale());
		}
		// Opposite neighbours share the weight of the line through them and the centre. Entries 1
		// and 9 take the diagonal, 2 and 8 the vertical, 3 and 7 the anti-diagonal, and 4 and 6
		// the horizontal. A second difference of 0 scores 1, and 10 gives exp(-100 / 46) ≈ 0.11.
		return new List<double[]>
		{
			new double[4],
			array,
			array2,
			array12,
			array13,
			new double[4],
			array13,
			array12,
			array2,
			array
		};
	}

	private void ComputeBlendWeights(PatchGrid a, double[] b, double[] c, double[] g, double[] l)
	{
		if (a == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312824466));
		}
		List<double> list = ComputeSpatialWeights(a);
		List<double[]> list2 = ComputeGradientWeights(a);
		List<double[]> list3 = ComputeRangeWeights(a);
		List<double[]> list4 = new List<double[]>();
		// Entries 0 and 5 stay zero because their spatial weight is zero; every other entry is the
		// per-channel product of the three weights.
		for (int j = 0; j < list.Count; j++)
		{
			double num = list[j];
			double[] array = list2[j];
			double[] array2 = list3[j];
			double[] array3 = new double[4];
			for (int k = 0; k < 4; k++)
			{
				array3[k] = num * array[k] * array2[k];
			}
			list4.Add(array3);
		}
		for (int i = 0; i < 4; i++)
		{
			// Each edge cell sits in two quadrants and counts twice, so b + c + g + l is 1 per
			// channel. If every weight underflows to 0, num6 is 0 and all four are taken as 0.25.
			double num6 = list4[1][i] + list4[3][i] + list4[7][i] + list4[9][i] + 2.0 * (list4[2][i] + list4[4][i] + list4[6][i] + list4[8][i]);
			if (num6 == 0.0)
			{
				b[i] = c[i] = g[i] = l[i] = 0.25;
				continue;
			}
			// b collects the larger-x, larger-y cells, c the larger-x, smaller-y cells, g the
			// smaller-x, smaller-y cells, and l the smaller-x, larger-y cells. For example, equal
			// neighbour weights w give num6 = 12w, and each quadrant gets 3w / 12w = 0.25.
			b[i] = (list4[6][i] + list4[8][i] + list4[9][i]) / num6;
			c[i] = (list4[2][i] + list4[3][i] + list4[6][i]) / num6;
			g[i] = (list4[1][i] + list4[2][i] + list4[4][i]) / num6;
			l[i] = (list4[4][i] + list4[7][i] + list4[8][i]) / num6;
		}
	}

	/// <summary>
	/// Interpolates the block at cell (3,3) at its centre and at points shifted by -1 in y, in both
	/// axes, and in x, then mixes them with b, c, g and l in that order. Width and Height carry the
	/// floored centre as the target pixel, and the other four fields carry the channels.
	/// </summary>
	private BitmapHeader EvaluatePatch(PatchGrid a)
	{
		PatchEvaluator c = new PatchEvaluator();
		c.Grid = a;
		double[] array = new double[4];
		double[] array2 = new double[4];
		double[] array7 = new double[4];
		double[] array8 = new double[4];
		ComputeBlendWeights(c.Grid, array, array2, array7, array8);
		c.Grid.GetCellCenter(3, 3, out var x, out var y);
		ChannelFunction channelFunction = new ChannelFunction(c.SampleCenter);
		ChannelFunction channelFunction2 = new ChannelFunction(c.SampleBelow);
		ChannelFunction channelFunction3 = new ChannelFunction(c.SampleLowerLeft);
		ChannelFunction channelFunction4 = new ChannelFunction(c.SampleLeft);
		double[] array3 = channelFunction.Invoke(x, y);
		double[] array4 = channelFunction2.Invoke(x, y);
		double[] array5 = channelFunction3.Invoke(x, y);
		double[] array6 = channelFunction4.Invoke(x, y);
		BitmapHeader result = new BitmapHeader();
		result.SetWidth((int)Math.Floor(x));
		result.SetHeight((int)Math.Floor(y));
		// Flooring and then clamping to 0..65535 lets each channel fit the 16 bits ResultWriter
		// packs it into.
		result.SetBitsPerPixel((ushort)Math.Max(Math.Min((int)Math.Floor(array[0] * array3[0] + array2[0] * array4[0] + array7[0] * array5[0] + array8[0] * array6[0]), 65535), 0));
		result.SetPlanes((ushort)Math.Max(Math.Min((int)Math.Floor(array[1] * array3[1] + array2[1] * array4[1] + array7[1] * array5[1] + array8[1] * array6[1]), 65535), 0));
		result.SetCompression((ushort)Math.Max(Math.Min((int)Math.Floor(array[2] * array3[2] + array2[2] * array4[2] + array7[2] * array5[2] + array8[2] * array6[2]), 65535), 0));
		result.SetScanlineAlign((ushort)Math.Max(Math.Min((int)Math.Floor(array[3] * array3[3] + array2[3] * array4[3] + array7[3] * array5[3] + array8[3] * array6[3]), 65535), 0));
		return result;
	}
}
