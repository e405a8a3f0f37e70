/*
 * Averages the alpha coverage of a RasterImage over the regions passed to
 * __ncde202f9ef21f9d6f31775b1. Each region gets a new sampler, and the image feeds that sampler
 * ARGB pixels through Process. A sampler sums alpha/255 per pixel, and pixels equal to the image's
 * transparent color count as 0. The calculator adds each region's sum and area to running totals,
 * which GetAverageAlpha divides. A region starting at (0,0) resets the totals, so it must come
 * first in each pass.
 */
using System;
using SelneNo;

/// <summary>
/// Calculates the average alpha coverage of a raster image, region by region.
/// </summary>
internal sealed class AlphaCoverageCalculator : IRegionInvalidator
{
	/// <summary>
	/// Construct alpha coverage calculator for the image.
	/// </summary>
	/// <param name="image">
	/// Image to calculate coverage for.
	/// </param>
	public AlphaCoverageCalculator(RasterImage image)
	{
		this.image = image;
	}

	public float GetAverageAlpha()
	{
		// Before any region is processed both totals are 0, and 0f/0f gives NaN. Example: pixels
		// with alpha 255 and 0 sum to 1.0 over 2 pixels, giving 0.5.
		return this.alphaSum / (float)this.pixelCount;
	}

	public void __ncde202f9ef21f9d6f31775b1(Rectangle region)
	{
		float sum = 0f;
		AlphaCoverageCalculator.AlphaSamplerBase sampler;
		if (this.image.HasTransparentColor)
		{
			Color color = this.image.TransparentColor;
			sampler = new AlphaCoverageCalculator.TransparentKeyAlphaSampler(color.ToArgb());
		}
		else
		{
			sampler = new AlphaCoverageCalculator.OpaqueAlphaSampler();
		}
		this.image.LoadPartialArgb32Pixels(region, sampler);
		sum = (float)sampler.GetSum();
		// The region at the origin starts a new pass, replacing the totals from earlier passes
		// instead of adding to them.
		if (region.X == 0 && region.Y == 0)
		{
			this.alphaSum = sum;
			// The area comes from the region's size, not from how many pixels the sampler actually
			// read.
			this.pixelCount = (long)region.Width * (long)region.Height;
			return;
		}
		this.alphaSum += sum;
		this.pixelCount += (long)region.Width * (long)region.Height;
	}

	private sealed class OpaqueAlphaSampler : AlphaCoverageCalculator.AlphaSamplerBase
	{
		protected override double SampleAlpha(int[] pixels, int start, int count)
		{
			double sum = 0.0;
			int first = start;
			int end = start + count;
			for (int index = first; index < end; index++)
			{
				int alpha = pixels[index] >> 24 & 255;
				sum += (double)alpha;
			}
			return sum / 255.0;
		}
	}

	private sealed class TransparentKeyAlphaSampler : AlphaCoverageCalculator.AlphaSamplerBase
	{
		public TransparentKeyAlphaSampler(int transparentArgb)
		{
			this.transparentArgb = transparentArgb;
		}

		protected override double SampleAlpha(int[] pixels, int start, int count)
		{
			double sum = 0.0;
			int first = start;
			int end = start + count;
			for (int index = first; index < end; index++)
			{
				int alpha = ((this.transparentArgb != pixels[index]) ? (pixels[index] >> 24 & 255) : 0);
				sum += (double)alpha;
			}
			return sum / 255.0;
		}

		private readonly int transparentArgb;
	}

	private abstract class AlphaSamplerBase : IPartialArgb32PixelLoader
	{
		protected abstract double SampleAlpha(int[] pixels, int start, int count);

		public double GetSum()
		{
			return this.sum;
		}

		private void SetSum(double value)
		{
			this.sum = value;
		}

		public void Process(Rectangle imagePortion, int[] data, Point topLeft, Point bottomRight)
		{
			// Process may be called several times for one region, and each call adds to the
			// running sum. Each call reads at most Width*Height values of data, even if the array
			// is longer.
			SetSum(GetSum() + SampleAlpha(data, 0, Math.Min(data.Length, imagePortion.Width * imagePortion.Height)));
		}

		private double sum;
	}

	private readonly RasterImage image;

	private float alphaSum;

	private long pixelCount;
}
