/// <summary>
/// Sums squared differences between actual and expected values, optionally scaled by an integer
/// weight, and SumSquaredError reports the running total as a NumberValue. Reset zeroes the total.
/// The accumulate methods return null after adding, except that equal weighted values return
/// BoolValue.ayqy and add nothing.
/// </summary>
internal sealed class SquaredErrorAccumulator : IFunctionResolver
{
	private double sumOfSquares;

	public override void Reset()
	{
		sumOfSquares = 0.0;
	}

	public override bool IsMatch(double left, double right)
	{
		return left == right;
	}

	public override bool IsSame(double left, double right)
	{
		return left == right;
	}

	public override Cell2 AccumulateSquaredError(double actual, double expected)
	{
		actual -= expected;
		sumOfSquares += actual * actual;
		return null;
	}

	public override Cell2 AccumulateWeightedError(double actual, double expected, int weight)
	{
		if (actual == expected)
		{
			return BoolValue.ayqy;
		}
		actual -= expected;
		sumOfSquares += actual * actual * (double)weight;
		return null;
	}

	public override Cell2 SumSquaredError()
	{
		return new NumberValue(sumOfSquares);
	}

	public override Cell2 ResultKind()
	{
		return ErrorValue.DivByZero;
	}
}
