/// <summary>
/// Returns the distribution's upper-tail value at the input under a fixed parameter, or 0 when that
/// result is not a number.
/// </summary>
internal sealed class RatioEvaluator : FunctionBase3
{
	private double parameter;

	public RatioEvaluator(double parameter)
	{
		this.parameter = parameter;
	}

	protected override double EvaluateValue(double value)
	{
		Cell2 result = StatisticalDistributions.UpperTail(value, parameter);
		if (!result.IsNumber())
		{
			return 0d;
		}
		return ((NumberValue)result).GetValue();
	}
}
