/*
 * Expression node that takes its variable name from the second element of a split string array.
 * Measure parses or evaluates that name through NumberParser and passes the number through the
 * supplied scaler.
 */
using System;

internal sealed class TextValueEvaluator : ExpressionBase2
{
	private readonly IScaler scaler;

	private string variableName;

	internal TextValueEvaluator(string[] parts, IScaler scaler)
	{
		// Needs at least two parts; parts[0] and any parts after index 1 are ignored.
		if (parts.Length < 2)
		{
			throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076790910), StringTable2.Lookup(-2076790849));
		}
		variableName = parts[1];
		this.scaler = scaler;
	}

	internal TextValueEvaluator(string[] parts, IScaler scaler, string label)
		: this(parts, scaler)
	{
		SetLabel(label);
	}

	public override double Measure(ITextMeasurer2 measurer)
	{
		double value = NumberParser.ParseOrEvaluate(GetVariableName(), measurer);
		return scaler.Scale(value);
	}

	internal string GetVariableName()
	{
		return variableName;
	}

	internal void SetVariableName(string name)
	{
		variableName = name;
	}
}
