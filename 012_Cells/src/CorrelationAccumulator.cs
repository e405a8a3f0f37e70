/*
 * Computes the Pearson correlation coefficient from running sums of x, y, xy, x² and y² and a pair
 * count. Reset clears the sums, Add and AddRepeated feed pairs and always return null, and
 * Correlation reads the sums. CanAccept and CanReject always return false.
 */
using System;

internal sealed class CorrelationAccumulator : IFunctionResolver
{
	private double sumX;

	private double sumY;

	private double sumXY;

	private double sumXX;

	private double sumYY;

	private int count;

	public override void Reset()
	{
		sumX = 0.0;
		sumY = 0.0;
		sumXY = 0.0;
		sumXX = 0.0;
		sumYY = 0.0;
		count = 0;
	}

	public override bool CanAccept(double a, double b)
	{
		return false;
	}

	public override bool CanReject(double a, double b)
	{
		return false;
	}

	public override Cell2 Add(double a, double b)
	{
		count++;
		sumX += a;
		sumY += b;
		sumXY += a * b;
		sumXX += a * a;
		sumYY += b * b;
		return null;
	}

	public override Cell2 AddRepeated(double a, double b, int e)
	{
		// Adds the pair e times in one step; for a=2, b=3, e=4 count rises by 4, sumX by 8, sumXY
		// by 24, sumXX by 16, sumY by 12 and sumYY by 36.
		count += e;
		double num = a * (double)e;
		sumX += num;
		sumXY += num * b;
		sumXX += num * a;
		num = b * (double)e;
		sumY += num;
		sumYY += num * b;
		return null;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override Cell2 Correlation()
	{
		double num = ((double)count * sumXX - sumX * sumX) * ((double)count * sumYY - sumY * sumY);
		// The product is zero when there are no pairs or when all x or all y values are equal, and
		// the division-by-zero error value is returned instead of dividing.
		if (num == 0.0)
		{
			return ErrorValue.DivByZero;
		}
		return new NumberValue(((double)count * sumXY - sumX * sumY) / Math.Sqrt(num));
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override Cell2 EmptyResult()
	{
		return ErrorValue.DivByZero;
	}
}
