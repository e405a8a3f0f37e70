/*
 * Holds an image together with a mean and a pixel count. Nested ARGB loaders add a result for each
 * chunk into a running sum. StatisticsLoaderBase passes each chunk to Accumulate, which the
 * threshold or default variant supplies.
 */
using System;
using Aspose.PSD;

internal sealed partial class PixelStatisticsLoader : IPixelRegion
{
	private readonly RasterImage image;
	private float mean;
	private long pixelCount;

	public PixelStatisticsLoader(RasterImage image)
	{
		this.image = image;
	}

	private abstract partial class StatisticsLoaderBase : IPartialArgb32PixelLoader
	{
		private double sum;

		protected abstract double Accumulate(int[] pixels, int start, int count);

		protected StatisticsLoaderBase()
		{
		}

		public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
		{
			// The count is capped at the rectangle area: a 4×3 rectangle with a 20-element array
			// sums only the first 12 pixels.
			Sum(Sum() + Accumulate(pixels, 0, Math.Min(pixels.Length, pixelsRectangle.Width * pixelsRectangle.Height)));
		}
	}

	private sealed partial class ThresholdStatistics : StatisticsLoaderBase
	{
		private readonly int threshold;

		public ThresholdStatistics(int threshold)
		{
			this.threshold = threshold;
		}
	}

	private sealed partial class DefaultStatistics : StatisticsLoaderBase
	{
		public DefaultStatistics()
		{
		}
	}
}
