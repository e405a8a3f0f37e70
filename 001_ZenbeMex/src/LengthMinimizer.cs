/*
 * Aggregates the smallest double extent, starting from Measure.ezsc; once the running measure
 * passes ezsd, each value is combined by Math.Min, otherwise the value replaces it.
 */
using System;

internal sealed class LengthMinimizer : AggregateFunction
{
	public LengthMinimizer() : base()
	{
	}
	protected override Measure AccumulateDouble(Measure self, double extent)
	{
		if (self.ezsd())
		{
			return new Measure(Math.Min(self.ezse(), extent));
		}

		return new Measure(extent);
	}
	/// <summary>
	/// Integer extents are ignored: a measure passing ezsd is kept, otherwise the result becomes
	/// zero.
	/// </summary>
	protected override Measure AccumulateInt(Measure self, int extent)
	{
		if (self.ezsd())
		{
			return self;
		}

		return new Measure(0d);
	}

	protected override Measure CreateZero()
	{
		return Measure.ezsc;
	}
	protected override FieldResult DefaultItem()
	{
		return new MeasureContext(0d);
	}
}
