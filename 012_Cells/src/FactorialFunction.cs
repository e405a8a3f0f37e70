/// <summary>
/// Accumulates total! divided by the product of each argument's factorial: every value is added to
/// total and its factorial is multiplied into denominator. For arguments 2 and 3, Result gives
/// 5!/(2!·3!) = 120/12 = 10. Reset restores total 0 and denominator 1 and ignores its parameters.
/// The count overload applies the same step count times, or once when count is 1 or less.
/// BoolValue.ayqy serves as the zero value in both overloads.
/// </summary>
internal sealed class FactorialFunction : Accumulator
{
	private int total;

	private double denominator = 1.0;

	public FactorialFunction()
		: base(false, true, false)
	{
	}

	public override void Reset(int first, int second)
	{
		this.total = 0;
		this.denominator = 1.0;
	}

	protected override bool IsAssociative()
	{
		return true;
	}

	protected override bool IsCommutative()
	{
		return true;
	}

	protected override Cell2 ZeroValue()
	{
		return BoolValue.ayqy;
	}

	protected override Cell2 ZeroValue(int count)
	{
		return BoolValue.ayqy;
	}

	protected override Cell2 Accumulate(double value, bool flag)
	{
		// Arguments are truncated to int. A negative stops with BoolValue.ayqy instead of being
		// accumulated.
		int number = (int)value;
		if (number < 0)
		{
			return BoolValue.ayqy;
		}
		total += number;
		denominator *= StatisticsHelper.Factorial(number);
		return null;
	}

	protected override Cell2 Accumulate(double value, int count)
	{
		int number = (int)value;
		if (number < 0)
		{
			return BoolValue.ayqy;
		}
		if (count > 1)
		{
			do
			{
				total += number;
				denominator *= StatisticsHelper.Factorial(number);
			}
			while (--count != 0);
		}
		else
		{
			total += number;
			denominator *= StatisticsHelper.Factorial(number);
		}
		return null;
	}

	public override Cell2 Result
	{
		get
		{
			return new NumberValue(StatisticsHelper.Factorial(total) / denominator);
		}
	}
}
