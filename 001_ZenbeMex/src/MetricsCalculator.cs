/*
 * Aggregate that adds doubles and divides the sum by a count. It returns the ezsc measure both as
 * the start value and when the running measure fails its ezsd check, skips nulls, and keeps MaxOf
 * at least 2.
 */
using System;

internal sealed class MetricsCalculator : AggregateFunction
{
	public MetricsCalculator()
	{
	}

	protected override Measure AccumulateDouble(Measure os0, double double1)
	{
		return new Measure(os0.ezsf() + double1);
	}

	protected override int MaxOf(int int0, MeasureContext nyp)
	{
		return Math.Max(base.MaxOf(int0, nyp), 2);
	}

	protected override Measure AccumulateInt(Measure os0, int int1)
	{
		if (!os0.ezsd())
		{
			return Measure.ezsc;
		}
		return new Measure(os0.ezsf() / int1);
	}

	protected override Measure CreateZero()
	{
		return Measure.ezsc;
	}

	protected override bool ShouldCountNull()
	{
		return false;
	}
}
