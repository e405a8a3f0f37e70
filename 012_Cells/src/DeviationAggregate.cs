/*
 * Computes deviation-type statistics over the values gathered by AggregateBase, reading its buffer
 * arvv and its count arvw. The function code chooses both how the base is configured and which
 * computation Evaluate runs.
 */
using System.Runtime.CompilerServices;

internal sealed class DeviationAggregate : AggregateBase
{
	private FunctionCode function;

	public DeviationAggregate(FunctionCode code, bool flag)
		: base(64, IncludesTextValues(code), IncludesExtraValues(code), flag)
	{
		function = code;
	}

	public DeviationAggregate(int capacity, FunctionCode code, bool flag)
		: base(capacity, IncludesTextValues(code), IncludesExtraValues(code), flag)
	{
		function = code;
	}

	/// <summary>
	/// Only STDEVA and STDEVPA pass true to the base.
	/// </summary>
	private static bool IncludesTextValues(FunctionCode code)
	{
		if (code != FunctionCode.STDEVPA && code != FunctionCode.STDEVA)
		{
			return false;
		}
		return true;
	}

	private static bool IncludesExtraValues(FunctionCode code)
	{
		return false;
	}

	[SpecialName]
	public override IPdfValue Evaluate()
	{
		switch (function)
		{
		case FunctionCode.STDEV:
		case FunctionCode.DSTDEV:
		case FunctionCode.STDEVA:
		case FunctionCode.STDEV_S:
			// Fewer than two values returns Defaults.acps, while the population group below needs
			// one.
			if (arvw > 1)
			{
				return new NumberResult(StatsMath.cawx(arvv, 0, arvw));
			}
			return Defaults.acps;
		case FunctionCode.STDEVP:
		case FunctionCode.DSTDEVP:
		case FunctionCode.STDEVPA:
		case FunctionCode.STDEV_P:
			if (arvw > 0)
			{
				return new NumberResult(StatsMath.cawy(arvv, 0, arvw));
			}
			return Defaults.acps;
		case FunctionCode.AVEDEV:
			if (arvw > 0)
			{
				return new NumberResult(StatsMath.caxa(arvv, 0, arvw));
			}
			return Defaults.acpw;
		case FunctionCode.MEDIAN:
			return Median();
		case FunctionCode.DEVSQ:
			// DEVSQ, SKEW and KURT pass the count on without checking it here.
			return new NumberResult(StatsMath.cawz(arvv, 0, arvw));
		case FunctionCode.SKEW:
			return StatsMath.caxb(arvv, 0, arvw);
		case FunctionCode.KURT:
			return StatsMath.caxc(arvv, 0, arvw);
		default:
			// Any code not listed returns null.
			return null;
		}
	}

	private IPdfValue Median()
	{
		if (arvw > 0)
		{
			// Sorts in place, so the buffer order is changed. For example, 1,3,2,8 sorts to
			// 1,2,3,8 and gives (2+3)/2 = 2.5, and 5,1,4 gives 4.
			System.Array.Sort(arvv, 0, arvw);
			if (arvw % 2 == 0)
			{
				int middle = arvw / 2;
				return new NumberResult((arvv[middle - 1] + arvv[middle]) / 2.0);
			}
			return new NumberResult(arvv[arvw / 2]);
		}
		// Empty input gives the same value as AVEDEV.
		return Defaults.acpw;
	}
}
