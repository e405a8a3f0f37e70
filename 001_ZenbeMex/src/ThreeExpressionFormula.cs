/*
 * Evaluates a formula from three expression strings. Each string is parsed against the measurer
 * through NumberParser, and the three numbers are passed to the interpolator. The setters let the
 * expressions be replaced after construction.
 */
using System;

internal sealed class ThreeExpressionFormula : FormulaBase
{
	private readonly IInterpolator interpolator;

	private string firstExpression;

	private string secondExpression;

	private string thirdExpression;

	internal ThreeExpressionFormula(string[] parts, IInterpolator interpolator)
	{
		// parts[0] is skipped, so four entries are required. For { "f", "a", "b", "c" } the
		// expressions are a, b and c.
		if (parts.Length < 4)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1247248882), StringTable.GetString(1247248927));
		}
		firstExpression = parts[1];
		secondExpression = parts[2];
		thirdExpression = parts[3];
		this.interpolator = interpolator;
	}

	internal ThreeExpressionFormula(string[] parts, IInterpolator interpolator, string text)
		: this(parts, interpolator)
	{
		SetText(text);
	}

	public override double Evaluate(IMeasurer measurer)
	{
		// The expressions are parsed on every call, so a replaced expression takes effect on the
		// next Evaluate.
		double first = NumberParser.ParseOrFallback(FirstExpression(), measurer);
		double second = NumberParser.ParseOrFallback(SecondExpression(), measurer);
		double third = NumberParser.ParseOrFallback(ThirdExpression(), measurer);
		return interpolator.Interpolate(first, second, third);
	}

	internal string FirstExpression()
	{
		return firstExpression;
	}

	internal void FirstExpression(string value)
	{
		firstExpression = value;
	}

	internal string SecondExpression()
	{
		return secondExpression;
	}

	internal void SecondExpression(string value)
	{
		secondExpression = value;
	}

	internal string ThirdExpression()
	{
		return thirdExpression;
	}

	internal void ThirdExpression(string value)
	{
		thirdExpression = value;
	}
}
