/*
 * Builds a size-by-size complex kernel whose only nonzero cells lie along one line through the
 * grid at the angle from the options. Each cell is weighted by a Gaussian falloff, and the whole
 * kernel is then divided by the sum of those weights.
 */
using System;

internal sealed class GaussianKernelBuilder : ImageCanvasFilter
{
	protected override Complex[,] BuildKernel()
	{
		// Options must be ScaleSettings, which supply the size via GetIndex, sigma via GetScale5
		// and the angle in degrees via GetOffset.
		if (!(options is ScaleSettings settings))
		{
			throw new ArgumentException("Gaussian kernel options were not provided.");
		}
		int size = settings.GetIndex();
		Complex[,] kernel = new Complex[size, size];
		double sigma = settings.GetScale5();
		double d = Math.PI * (double)settings.GetOffset() / 180.0;
		double sin = Math.Sin(d);
		double cos = Math.Cos(d);
		// The offsets center the line in the grid: at 0 degrees cos is 1 and sin is 0, so for size
		// 5 offsetX is 0, offsetY is 2, and the cells run along x = 0..4 at y = 2.
		double offsetX = ((double)(size - 1) - cos * (double)(size - 1)) / 2.0;
		double offsetY = ((double)(size - 1) - sin * (double)(size - 1)) / 2.0;
		double factor = 1.0 / (2.0 * sigma * sigma * Math.PI);
		double sum = 0.0;
		for (int i = 0; i < size; i++)
		{
			// Weight falls with size - i, so step i = 0 has the largest distance and gets the
			// smallest weight.
			int distance = size - i;
			int x = (int)Math.Round(cos * (double)i + offsetX);
			int y = (int)Math.Round(sin * (double)i + offsetY);
			// Subtracting the old value first keeps sum correct when rounding maps two steps to
			// the same cell, which is then overwritten.
			sum -= kernel[x, y].Real;
			kernel[x, y] = new Complex(Math.Exp(-factor * (double)(distance * distance)), 0.0);
			sum += kernel[x, y].Real;
		}
		// A zero sum is replaced by 1 so the division below never divides by zero.
		if (sum == 0.0)
		{
			sum = 1.0;
		}
		for (int j = 0; j < size; j++)
		{
			for (int k = 0; k < size; k++)
			{
				ref Complex reference = ref kernel[k, j];
				reference /= sum;
			}
		}
		return kernel;
	}
}
