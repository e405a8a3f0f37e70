/*
 * Sizes histogram bins for a set of data points. The constructor derives a bin width from the
 * spread of the points, then a bin count from the value range. It then allocates labels, counts
 * and values of that length for other code to fill before ComputeExtremes runs.
 */
using System;
namespace Aspose.Cells.GridDesktop
{
	internal sealed class Histogram
	{
		private double min;
		private double max;
		private RenderSettings settings;
		internal int binCount;
		internal string[] labels;
		internal int[] counts;
		internal double[] values;
		internal int binWidth;
		internal int maxCount;
		internal int minCount;
		internal Histogram(double min, double max, DataPointCollection points, RenderSettings settings)
		{
			this.settings = settings;
			this.min = min;
			this.max = max;
			maxCount = 0;
			minCount = 0;
			binWidth = ComputeBinWidth(points);
			binCount = ComputeBinCount();
			labels = new string[binCount];
			counts = new int[binCount];
			values = new double[binCount];
		}
		private int ComputeBinCount()
		{
			if (settings.GetAxisScale() != null && settings.GetAxisScale().auhg() > 0)
			{
				return settings.GetAxisScale().auhg();
			}
			if (binWidth <= 0)
			{
				return 1;
			}
			// Example: a range of 100 with width 18 gives ceil(5.56) = 6 bins; an axis scale count
			// above zero overrides this.
			return (int)Math.Ceiling((max - min) / (double)binWidth);
		}
		internal void ComputeExtremes()
		{
			int[] array = counts;
			int length = array.Length;
			for (int i = 0; i < length; i++)
			{
				int count = array[i];
				if (count > maxCount)
				{
					maxCount = count;
				}
				if (count < minCount)
				{
					minCount = count;
				}
			}
		}
		internal double Mean(double[] data)
		{
			double sum = 0.0;
			foreach (double item in data)
			{
				sum += item;
			}
			// Population statistics: both Mean and Variance divide by the item count, so an empty
			// array gives NaN.
			return sum / (double)data.Length;
		}
		internal double Variance(double[] data, double mean)
		{
			double sum = 0.0;
			foreach (double item in data)
			{
				double value = Math.Pow(item - mean, 2.0);
				sum += value;
			}
			return sum / (double)data.Length;
		}
		internal int ComputeBinWidth(DataPointCollection points)
		{
			double[] array = new double[points.Count];
			for (int i = 0; i < points.Count; i++)
			{
				array[i] = points[i].bnrv();
			}
			double mean = Mean(array);
			double d = Math.Sqrt(Variance(array, mean));
			double cubeRoot = Math.Pow(points.Count, 1.0 / 3.0);
			// Scott's rule is 3.5 times the standard deviation over the cube root of n, rounded
			// up; e.g. a deviation of 10 over 8 points gives 3.5 * 10 / 2 = 17.5, so 18.
			return (int)Math.Ceiling(3.5 * d / cubeRoot);
		}
	}
}
