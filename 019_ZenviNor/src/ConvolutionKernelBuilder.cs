/*
 * Builds a size-by-size kernel whose only nonzero cells lie on a straight line through the grid at
 * the configured angle. Each cell on the line gets weight exp(-factor·d²), and the kernel is then
 * divided by the sum of those weights.
 */
using System;

/// <summary>
/// Builds a convolution kernel along a rotated line
/// </summary>
internal sealed class ConvolutionKernelBuilder : ImageFilterBase2
{
	protected override Complex3[,] CreateKernel()
	{
		GradientSettings settings = (GradientSettings)amab;
		int size = settings.GetIndex();
		double radius = settings.GetOpacity();
		double angle = Math.PI * settings.GetAngle() / (double)180; //the angle in radians
		double sin = Math.Sin(angle);
		double cos = Math.Cos(angle);
		double sum = 0;
		// The shifts centre the line. For example, with angle 0 and size 3, shiftX=0 and shiftY=1,
		// so the line is cells (0,1), (1,1) and (2,1).
		double shiftX = (size - 1d - cos * (size - 1d)) / 2d;
		double shiftY = (size - 1d - sin * (size - 1d)) / 2d;
		double factor = 1.0d / (2.0d * radius * radius * Math.PI);

		Complex3[,] kernel = new Complex3[size, size];
		for (int i = 0; i < size; i++)
		{
			int distance = size - i;
			int x = (int)Math.Round(cos * i + shiftX);
			int y = (int)Math.Round(sin * i + shiftY);
			// When two steps round to the same cell, subtracting the old value first keeps sum
			// counting that cell once.
			sum -= kernel[x, y].eswl;
			kernel[x, y] = new Complex3(Math.Exp(-factor * (distance * distance)), 0d);
			sum += kernel[x, y].eswl;
		}

		if (sum == 0)
		{
			sum = 1;
		}
		for (int row = 0; row < size; row++)
		{
			for (int column = 0; column < size; column++)
			{
				kernel[column, row] /= sum;
			}
		}

		return kernel;
	}
}
