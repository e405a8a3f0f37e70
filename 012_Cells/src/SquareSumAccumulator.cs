/// <summary>
/// Adds up squares of value pairs into one running sum, returns it as a NumberValue, and gives
/// ErrorValue.DivByZero as the empty result. AddWeightedSquares multiplies a pair's squares by e,
/// e.g. (3, 0, 2) adds 18; a (0, 0) pair returns BoolValue.ayqy and adds nothing. Reset clears the
/// sum so the instance can be reused.
/// </summary>
internal sealed class SquareSumAccumulator : IFunctionResolver
{
	private double sum;

	public override void Reset()
	{
		sum = 0.0;
	}

	public override bool IsAllZero(double a, double b)
	{
		if (a == 0.0)
		{
			return b == 0.0;
		}
		return false;
	}

	public override bool IsBothZero(double a, double b)
	{
		if (a == 0.0)
		{
			return b == 0.0;
		}
		return false;
	}

	public override Cell2 AddSquares(double a, double b)
	{
		sum += a * a + b * b;
		return null;
	}

	public override Cell2 AddWeightedSquares(double a, double b, int e)
	{
		if (a == 0.0)
		{
			if (b == 0.0)
			{
				return BoolValue.ayqy;
			}
			sum += b * b * (double)e;
		}
		else if (b == 0.0)
		{
			sum += a * a * (double)e;
		}
		else
		{
			double aSquared = a;
			aSquared *= aSquared;
			double bSquared = b;
			bSquared *= bSquared;
			sum += (aSquared + bSquared) * (double)e;
		}
		return null;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override Cell2 GetResult()
	{
		return new NumberValue(sum);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override Cell2 EmptyResult()
	{
		return ErrorValue.DivByZero;
	}
}
