/*
 * Rounds the first argument to the floor of the second argument's value in digits.
 */
using System;

internal sealed class RoundFunction : FunctionBase
{
	public RoundFunction()
	{
	}

	protected override FieldValueBase ComputeRounded(NodeList3 args)
	{
		double num = args[0].GetNumber();
		int num2 = (int)Math.Floor(args[1].GetNumber());
		double factor;
		double x;
		// For example, digits -2 give a factor of 100, so 1234.5 becomes 12 × 100 = 1200.
		if (num2 < 0)
		{
			factor = Math.Pow(10.0, -num2);
			num2 = 0;
			x = Math.Round(num / factor) * factor;
		}
		else
		{
			// Math.Round allows at most 15 digits.
			x = num2 > 15 ? num : Math.Round(num, num2);
		}
		return NumericFormat.Create(args[0], args[1], x, num2);
	}

	protected override int MinArgs()
	{
		return 2;
	}

	protected override int MaxArgs()
	{
		return 2;
	}

	protected override bool IsValidArgKind(ArgKind kind)
	{
		return kind == ArgKind.dfxw;
	}
}
