/// <summary>
/// A range measures 1 plus a third for each character after the first, so 0 to 4 gives about 2;
/// empty or reversed ranges give 0.
/// </summary>
internal sealed class SpacingCalculator : ParameterBase
{
	public SpacingCalculator()
	{
	}

	public override double Measure(string text, int start, int end)
	{
		if (start >= end)
		{
			return 0.0;
		}
		return 1.0 + (end - 1 - start) * 0.3333333f;
	}

	public override double GetValue()
	{
		return 1.0;
	}

	public override double GetUnit()
	{
		return 0.0;
	}

	public override string GetLabel()
	{
		return "x";
	}
}
