/// <summary>
/// Evaluates one or two arguments into a MergeResult through ResultFactory.azrf. Kind-0 values are
/// passed as they are, and other values are passed in their AsScalar form. Any other argument
/// count, or a value that cannot be used, gives null.
/// </summary>
internal sealed class ResultCombiner : FormulaEvaluatorBase
{
	internal ResultCombiner()
		: base(StringTable.cgza(1247183844), false, ResultFactory.azrf())
	{
	}

	/// <summary>
	/// Always returns null with consumed set to 0, so this overload never takes anything from the
	/// arguments.
	/// </summary>
	internal override PropertyValue Evaluate(DecorationSet arguments, int index, bool first, bool second, out int consumed)
	{
		consumed = 0;
		return null;
	}

	protected override MergeResult Evaluate(DecorationSet arguments, bool strict)
	{
		switch (arguments.dkzk())
		{
		case 1:
		{
			Value2 value = arguments[0];
			// A value matching TextSymbol009 gives the argument-free result, which is the same one
			// the base constructor receives.
			if (value.MatchesValue(Value2.TextSymbol009))
			{
				return ResultFactory.azrf();
			}
			if (value.GetKind() == 0)
			{
				return ResultFactory.azrf(value);
			}
			CssLength scalar = value.AsScalar(true);
			if (scalar != null)
			{
				return ResultFactory.azrf(scalar);
			}
			break;
		}
		case 2:
		{
			Value2 firstValue = arguments[0];
			Value2 secondValue = arguments[1];
			if (firstValue.GetKind() == 0 && secondValue.GetKind() == 0)
			{
				return ResultFactory.azrf(firstValue, secondValue);
			}
			CssLength firstScalar = firstValue.AsScalar(true);
			CssLength secondScalar = secondValue.AsScalar(true);
			// If either value in a pair has no scalar form, the pair falls through to null.
			if (firstScalar != null && secondScalar != null)
			{
				return ResultFactory.azrf(firstScalar, secondScalar);
			}
			break;
		}
		}
		return null;
	}
}
